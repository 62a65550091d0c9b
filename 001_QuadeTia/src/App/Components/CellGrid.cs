namespace App.Components
{
    using System.Collections.Generic;

    using Grid;
    using mshtml;

    /// <summary>
    /// This class describes full row-cell directions map for table cells.
    /// All cells will be selected fully even if they are merged to up to down
    /// or from left to right or both.
    /// <para>Anather benefit is that tables with differen colls in rows can be handled easly.</para>
    /// </summary>
    internal class CellGrid
    {
        #region Privates

        /// <summary>
        /// The _size cell
        /// </summary>
        private readonly int _sizeCell;

        /// <summary>
        /// The _size row
        /// </summary>
        private readonly int _sizeRow;

        /// <summary>
        /// Gets the two dimensional array of full row-cell directions map for table cells
        /// <para>Each row has a static Count of Colls so in this space (size) there are some positions 
        /// that reffer to nothing because of having merged cols in their rows. they are null</para>
        /// <para>
        ///     Position[0,0] is the most Top Lift. so to get the last Row you should loop through the Length
        ///     of Position index 1 and for get the last Cell you should loop through Length of
        ///     Position index 0.
        /// </para>
        /// </summary>
        private GridPoint[,] _positions;

        /// <summary>
        ///     Gets all possible cell-position mappings
        ///     <para>a dictionary of Positions to their Relative HTMLTabelCells</para>
        /// </summary>
        private Dictionary<GridPoint, HTMLTableCell> _positionMap;

        /// <summary>
        ///     Gets all possible cell-position reverse mappings
        ///     <para>a dictionary of HTMLTableCells to their Relative Positions</para>
        /// </summary>
        private Dictionary<HTMLTableCell, List<GridPoint>> _cellMap;
        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="CellGrid" /> class.
        /// </summary>
        /// <param name="sizeCell">The size cell.</param>
        /// <param name="sizeRow">The size row.</param>
        public CellGrid(int sizeCell, int sizeRow)
        {
            _sizeCell = sizeCell;
            _sizeRow = sizeRow;

            // The array dimensions are [sizeCell, sizeRow], so GetLength(0) is the column count
            // and GetLength(1) is the row count. Empty slots stay null until filled.
            Positions = new GridPoint[sizeCell, sizeRow];
            PositionMap = new Dictionary<GridPoint, HTMLTableCell>();
            // The maps start empty, and this class never fills them, so the code that builds the
            // grid must fill both maps consistently.
            CellMap = new Dictionary<HTMLTableCell, List<GridPoint>>();
        }
        #endregion
        #region Props

        /// <summary>
        ///     Gets the two dimensional array of full row-cell directions map for table cells
        ///     <para>Each row has a static Count of Colls so in this space (size) there are some positions 
        ///     that reffer to nothing because of having merged cols in their rows. they are null</para>
        ///     <para>
        ///         Position[0,0] is the most Top Lift. so to get the last Row you should loop through the Length
        ///         of Position index 1 and for get the last Cell you should loop through Length of
        ///         Position index 0.
        ///     </para>
        /// </summary>
        /// <value>The positions.</value>
        public GridPoint[,] Positions
        {
            get
            {
                return _positions;
            }

            private set
            {
                _positions = value;
            }
        }

        /// <summary>
        ///     Gets all possible cell-position mappings
        ///     <para>a dictionary of Positions to their Relative HTMLTabelCells</para>
        /// </summary>
        /// <value>The position map.</value>
        public Dictionary<GridPoint, HTMLTableCell> PositionMap
        {
            get
            {
                return _positionMap;
            }

            private set
            {
                _positionMap = value;
            }
        }

        /// <summary>
        ///     Gets all possible cell-position reverse mappings
        ///     <para>a dictionary of HTMLTableCells to their Relative Positions</para>
        /// </summary>
        /// <value>The cell map.</value>
        public Dictionary<HTMLTableCell, List<GridPoint>> CellMap
        {
            get
            {
                return _cellMap;
            }

            private set
            {
                _cellMap = value;
            }
        }

        /// <summary>
        /// Gets the count of cells.
        /// </summary>
        /// <value>The count of cells.</value>
        public int SizeCell
        {
            get
            {
                return _sizeCell;
            } 
        }

        /// <summary>
        /// Gets the count of rows.
        /// </summary>
        /// <value>The count of rows.</value>
        public int SizeRow
        {
            get
            {
                return _sizeRow;
            }
        }
        #endregion

        #region Class Members
        /// <summary>
        /// Gets the positions for cells.
        /// </summary>
        /// <param name="cells">The cells to get the positions for.</param>
        /// <returns>A collection of Positions</returns>
        public List<GridPoint> GetPositionsForCells(IEnumerable<HTMLTableCell> cells)
        {
            var list = new List<GridPoint>();
            foreach (var tableCell in cells)
            {
                // Each cell must already be in CellMap, or the lookup throws KeyNotFoundException.
                // A merged cell adds all of its points, so the result can hold more points than
                // there are cells.
                list.AddRange(this.CellMap[tableCell]);
            }

            return list;
        } 
        #endregion
    }
}
