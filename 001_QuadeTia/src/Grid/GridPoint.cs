/*
 * Stores a cell/row coordinate and computes the bounding corners of a list of coordinates,
 * treating each axis on its own.
 */
using System.Collections.Generic;

namespace Grid
{
    class GridPoint
    {
        public int Cell { get; private set; }
        public int Row { get; private set; }

        public GridPoint(int cell, int row)
        {
            Cell = cell;
            Row = row;
        }

        public override string ToString()
        {
            return Cell + ":" + Row;
        }

        /// <summary>
        /// Takes the smallest Cell and the smallest Row separately, so the result may not be in the
        /// list: for 3:1 and 1:5 it returns 1:1. Returns null for an empty list.
        /// </summary>
        public static GridPoint Min(List<GridPoint> points)
        {
            GridPoint point = null;

            if (points.Count > 0)
            {
                // Works on a copy of the first point so that the private setters below never
                // change the caller's points.
                point = new GridPoint(points[0].Cell, points[0].Row);

                foreach (GridPoint p in points)
                {
                    if (p.Cell <= point.Cell)
                        point.Cell = p.Cell;

                    if (p.Row <= point.Row)
                        point.Row = p.Row;
                }
            }

            return point;
        }

        /// <summary>
        /// Keeps the largest value of each axis separately: for 3:1 and 1:5 it returns 3:5. Returns
        /// null for an empty list.
        /// </summary>
        public static GridPoint Max(List<GridPoint> points)
        {
            GridPoint point = null;

            if (points.Count > 0)
            {
                point = new GridPoint(points[0].Cell, points[0].Row);

                foreach (GridPoint p in points)
                {
                    if (p.Cell >= point.Cell)
                        point.Cell = p.Cell;

                    if (p.Row >= point.Row)
                        point.Row = p.Row;
                }
            }

            return point;
        }
    }
}
