namespace QuadeTia.HtmlEditorControl.Domain.BOs.Entities
{
    #region Namespaces

    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Reflection;
    using System.Text.RegularExpressions;

    using App.TableCellStyles;

    using mshtml;

    using QuadeTia.HtmlEditorControl.Domain.BOs.DTOs;
    using QuadeTia.HtmlEditorControl.FrameworkExtensions;
    using QuadeTia.HtmlEditorControl.FrameworkExtensions.ZeroBorderTableUtils;

    using IHTMLTableRow = mshtml.IHTMLTableRow;
    using IHTMLTableCell = mshtml.IHTMLTableCell;

    #endregion

    /// <summary>
    /// Table element class wrapper to support the DOM tree events
    /// </summary>
    public class TableElement : IHtmlEditorElement
    {
        #region Nested Types

        /// <summary>
        /// A simple property that consists of an info about the <see cref="System.Reflection.PropertyInfo"/> and the assigned <c>Value</c>.
        /// </summary>
        /// <remarks>Is used by <see cref="TableElement.ApplyCommonStyles"/> to apply common styles.</remarks>
        private class StyleProperty
        {
            /// <summary>
            /// Gets or sets the info about style property
            /// </summary>
            /// <remarks>Must be one of the settable <see cref="IHTMLStyle"/> properties.</remarks>
            public PropertyInfo PropertyInfo { get; set; }


            /// <summary>
            /// Gets or sets the value of the style property
            /// </summary>
            public object Value { get; set; }
        }

        #endregion

        #region Fields

        /// <summary>
        /// used to build up the CSS style string
        /// </summary>
        private readonly CSSStyleBuilder _CSSStyleBuilder = new CSSStyleBuilder();

        /// <summary>
        /// Article background
        /// </summary>
        private string _backGround;

        /// <summary>
        /// The _initialized
        /// </summary>
        private bool _initialized;

        /// <summary>
        /// Article's background color
        /// </summary>
        private string _bgColor;

        /// <summary>
        /// Wether border collapse css style present
        /// </summary>
        private bool? _borderCollapse;

        /// <summary>
        /// Table border Color
        /// </summary>
        private string _borderColor;

        /// <summary>
        /// Table border style
        /// </summary>
        private string _borderStyle;

        /// <summary>
        /// Table border width
        /// </summary>
        private int? _borderWidth;

        /// <summary>
        /// Table caption text
        /// </summary>
        private string _caption;

        /// <summary>
        /// Table cell padding
        /// </summary>
        private int? _cellPadding;

        /// <summary>
        /// Table cell spacing
        /// </summary>
        private int? _cellSpacing;

        /// <summary>
        /// User defined classname
        /// </summary>
        private string _cssClassName;

        /// <summary>
        /// Article Height
        /// </summary>
        private int? _height;

        /// <summary>
        /// Height Unit
        /// </summary>
        private string _heightUnit;

        /// <summary>
        /// Article ID
        /// </summary>
        private string _id;

        /// <summary>
        /// Article name
        /// </summary>
        private string _name;

        /// <summary>
        /// Onclick javascript function call
        /// </summary>
        private string _onClickJavascript;

        /// <summary>
        /// summary
        /// </summary>
        private string _summaryDescription;

        /// <summary>
        /// Tooltip Title
        /// </summary>
        private string _title;

        /// <summary>
        /// Article Width
        /// </summary>
        private int? _width;

        /// <summary>
        /// Width Unit
        /// </summary>
        private string _widthUnit;

        /// <summary>
        /// Table border size
        /// </summary>
        private int? _borderAttr;

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets CellElement.
        /// </summary>
        public TableCellElement CellElement { private get; set; }


        /// <summary>
        /// Gets or sets the tooltip title
        /// </summary>
        public string Title
        {
            get
            {
                return this._title;
            }

            set
            {
                this._title = value;

                // This setter pattern is shared by every tracked property below. A change is
                // recorded only after construction, and that record decides whether
                // UpdateTheActiveHtmlElement writes the value.
                if (this._initialized)
                {
                    this.TitleChanged = true;
                }
            }
        }

        /// <summary>
        /// Gets or sets AllRowsContentHtml.
        /// </summary>
        private List<string[]> AllRowsContentHtml { get; set; }


        /// <summary>
        /// Gets or sets AllRowsContentTableData.
        /// </summary>
        private List<TableData[]> AllRowsContentTableData { get; set; }



        /// <summary>
        /// Gets or sets AllRowsContentTableBodyData.
        /// </summary>
        private List<TableData[]> AllRowsContentTableBodyData { get; set; }



        /// <summary>
        /// Converts to html string.
        /// </summary>
        /// <returns>String representation.</returns>
        public string ToHtmlString()
        {
            // An element-less instance returns an empty string without writing anything.
            if (this.TheActiveHTMLElement == null)
            {
                return string.Empty;
            }

            // Converting writes all pending changes into the live DOM first, so the returned HTML
            // reflects the dialog's values.
            this.UpdateTheActiveHtmlElement();

            return this.TheActiveHTMLElement.outerHTML;
        }

        /// <summary>
        /// Gets or sets a value whether the title has to be changed
        /// </summary>
        private bool TitleChanged { get; set; }


        /// <summary>
        /// Gets or sets the CSS style
        /// </summary>
        public string CSSStyle { get; set; }

        /// <summary>
        /// Gets or sets the css classname
        /// </summary>
        public string CSSClassName
        {
            get
            {
                return this._cssClassName;
            }

            set
            {
                this._cssClassName = value;

                if (this._initialized)
                {
                    this.CSSClassNameChanged = true;
                }
            }
        }

        /// <summary>
        /// Gets or sets a value whether the CSSClassName has to be changed
        /// </summary>
        private bool CSSClassNameChanged { get; set; }

        /// <summary>
        /// Gets or sets the onclick javascript function
        /// </summary>
        public string OnClickJavascript
        {
            get
            {
                return this._onClickJavascript;
            }

            set
            {
                this._onClickJavascript = value;

                if (this._initialized)
                {
                    this.OnClickJavascriptChanged = true;
                }
            }
        }

        /// <summary>
        /// Gets or sets a value whether OnClickJavascript has to be changed
        /// </summary>
        private bool OnClickJavascriptChanged { get; set; }

        /// <summary>
        /// Gets or sets the active Table element
        /// </summary>
        [CLSCompliant(false)]
        public IHTMLElement TheActiveHTMLElement { get; set; }

        /// <summary>
        /// Gets or sets the article ID
        /// </summary>
        public string ID
        {
            get
            {
                return this._id;
            }

            set
            {
                this._id = value;

                if (this._initialized)
                {
                    this.IDChanged = true;
                }
            }
        }

        /// <summary>
        /// Gets or sets a value whether ID has to be changed
        /// </summary>
        private bool IDChanged { get; set; }

        /// <summary>
        /// Gets or sets the article name
        /// </summary>
        public string Name
        {
            get
            {
                return this._name;
            }

            set
            {
                this._name = value;

                if (this._initialized)
                {
                    this.NameChanged = true;
                }
            }
        }

        /// <summary>
        /// Gets or sets a value whether name has to be changed
        /// </summary>
        private bool NameChanged { get; set; }

        /// <summary>
        /// Gets or sets the number of rows
        /// </summary>
        public int Rows { get; set; }

        /// <summary>
        /// Gets or sets the number of columns.
        /// </summary>
        public int Columns { get; set; }

        /// <summary>
        /// Gets or sets the cell padding
        /// </summary>
        public int? CellPadding
        {
            get
            {
                return this._cellPadding;
            }

            set
            {
                this._cellPadding = value;

                if (this._initialized)
                {
                    this.CellPaddingChanged = true;
                }
            }
        }

        /// <summary>
        /// Gets or sets a value whether the CellPadding has to be changed
        /// </summary>
        private bool CellPaddingChanged { get; set; }

        /// <summary>
        /// Gets or sets the cell spacing
        /// </summary>
        public int? CellSpacing
        {
            get
            {
                return this._cellSpacing;
            }

            set
            {
                this._cellSpacing = value;

                if (this._initialized)
                {
                    this.CellSpacingChanged = true;
                }
            }
        }

        /// <summary>
        /// Gets or sets a value whether the CellSpacing has to be changed
        /// </summary>
        private bool CellSpacingChanged { get; set; }

        /// <summary>
        /// Gets or sets the table border size.
        /// </summary>
        public int? BorderAttr
        {
            get
            {
                return this._borderAttr;
            }

            set
            {
                this._borderAttr = value;

                if (this._initialized)
                {
                    this.BorderAttrChanged = true;
                }
            }
        }

        /// <summary>
        /// Gets or sets a value whether the border has to be changed
        /// </summary>
        private bool BorderAttrChanged { get; set; }

        /// <summary>
        /// Gets or sets the border width
        /// </summary>
        public int? BorderWidth
        {
            get
            {
                return this._borderWidth;
            }

            set
            {
                this._borderWidth = value;

                if (this._initialized)
                {
                    this.BorderWidthChanged = true;
                }
            }
        }

        /// <summary>
        /// Gets or sets a value whether the BorderWidth has to be changed
        /// </summary>
        private bool BorderWidthChanged { get; set; }

        /// <summary>
        /// Gets or sets the table width
        /// </summary>
        public int? Width
        {
            get
            {
                return this._width;
            }

            set
            {
                this._width = value;

                if (this._initialized)
                {
                    this.WidthChanged = true;
                }
            }
        }

        /// <summary>
        /// Gets or sets a value whether the width has to be changed
        /// </summary>
        private bool WidthChanged { get; set; }

        /// <summary>
        /// Gets or sets the width unit
        /// </summary>
        public string WidthUnit
        {
            get
            {
                return this._widthUnit;
            }

            set
            {
                this._widthUnit = value;

                if (this._initialized)
                {
                    this.WidthUnitChanged = true;
                }
            }
        }

        /// <summary>
        /// Gets or sets a value whether the WidthUnit has to be changed
        /// </summary>
        private bool WidthUnitChanged { get; set; }

        /// <summary>
        /// Gets or sets the table height
        /// </summary>
        public int? Height
        {
            get
            {
                return this._height;
            }

            set
            {
                this._height = value;

                if (this._initialized)
                {
                    this.HeightChanged = true;
                }
            }
        }

        /// <summary>
        /// Gets or sets a value whether the Height has to be changed
        /// </summary>
        private bool HeightChanged { get; set; }

        /// <summary>
        /// Gets or sets the height unit
        /// </summary>
        public string HeightUnit
        {
            get
            {
                return this._heightUnit;
            }

            set
            {
                this._heightUnit = value;

                if (this._initialized)
                {
                    this.HeightUnitChanged = true;
                }
            }
        }

        /// <summary>
        /// Gets or sets a value whether HeightUnit has to be changed
        /// </summary>
        private bool HeightUnitChanged { get; set; }

        /// <summary>
        /// Gets or sets the border color
        /// </summary>
        public string BorderColor
        {
            get
            {
                return this._borderColor;
            }

            set
            {
                this._borderColor = value;

                if (this._initialized)
                {
                    this.BorderColorChanged = true;
                }
            }
        }

        /// <summary>
        /// Gets or sets a value whether BorderColor has to be changed
        /// </summary>
        private bool BorderColorChanged { get; set; }

        /// <summary>
        /// Gets or sets the border style
        /// </summary>
        public string BorderStyle
        {
            get
            {
                return this._borderStyle;
            }

            set
            {
                this._borderStyle = value;

                if (this._initialized)
                {
                    this.BorderStyleChanged = true;
                }
            }
        }

        /// <summary>
        /// Gets or sets a value whether BorderStyle has to be changed
        /// </summary>
        private bool BorderStyleChanged { get; set; }

        /// <summary>
        /// Gets or sets the background color for the table
        /// </summary>
        public string BgColor
        {
            get
            {
                return this._bgColor;
            }

            set
            {
                this._bgColor = value;

                if (this._initialized)
                {
                    this.BgColorChanged = true;
                }
            }
        }

        /// <summary>
        /// Gets or sets a value whether the BgColor has to be changed
        /// </summary>
        private bool BgColorChanged { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the table borders collapse
        /// </summary>
        public bool? BorderCollapse
        {
            get
            {
                return this._borderCollapse;
            }

            set
            {
                this._borderCollapse = value;

                if (this._initialized)
                {
                    this.BorderCollapseChanged = true;
                }
            }
        }

        /// <summary>
        /// Gets or sets a value whether the BorderCollapse has to be changed
        /// </summary>
        private bool BorderCollapseChanged { get; set; }

        /// <summary>
        /// Gets or sets the SummaryDescription.
        /// </summary>
        public string SummaryDescription
        {
            get
            {
                return this._summaryDescription;
            }

            set
            {
                this._summaryDescription = value;

                if (this._initialized)
                {
                    this.SummaryDescriptionChanged = true;
                }
            }
        }

        /// <summary>
        /// Gets or sets a value whether the SummaryDescription has to be changed
        /// </summary>
        private bool SummaryDescriptionChanged { get; set; }

        /// <summary>
        /// Gets or sets the table caption text
        /// </summary>
        public string Caption
        {
            get
            {
                return this._caption;
            }

            set
            {
                this._caption = value;

                if (this._initialized)
                {
                    this.CaptionChanged = true;
                }
            }
        }

        /// <summary>
        /// Gets or sets a value whether the Caption has to be changed
        /// </summary>
        private bool CaptionChanged { get; set; }

        /// <summary>
        /// Gets or sets TableCellAttributeText.
        /// </summary>
        private string TableCellAttributeText { get; set; }


        /// <summary>
        /// Gets or sets a value indicating whether to border to all
        /// </summary>
        public bool BorderToAll { private get; set; }

        /// <summary>
        /// Gets or sets the back ground.
        /// </summary>
        /// <value>The back ground.</value>
        public string BackGround
        {
            get
            {
                return this._backGround;
            }

            set
            {
                this._backGround = value;

                if (this._initialized)
                {
                    this.BackGroundChanged = true;
                }
            }
        }

        /// <summary>
        /// Gets or sets a value whether the BackGround has to be changed.
        /// </summary>
        /// <value><c>true</c> if [back ground changed]; otherwise, <c>false</c>.</value>
        private bool BackGroundChanged { get; set; }

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="TableElement"/> class.
        /// </summary>
        /// <param name="theIHtmlElement">IHTMLElement instance</param>
        [CLSCompliant(false)]
        public TableElement(IHTMLElement theIHtmlElement)
        {
            // Keeps the constructor's own property assignments, and those made by ResetValues,
            // from setting any Changed flag. Only values the dialog sets afterwards are written
            // back.
            this._initialized = false;
            this.ResetValues();

            if (theIHtmlElement != null && theIHtmlElement.tagName.Equals("table", StringComparison.OrdinalIgnoreCase))
            {
                this.TheActiveHTMLElement = theIHtmlElement;

                var summaryAttribute = theIHtmlElement.getAttribute("summary", 0);
                if (summaryAttribute != null && summaryAttribute.ToString() != string.Empty)
                {
                    this.SummaryDescription = summaryAttribute.ToString();
                }

                var onClickAttribute = theIHtmlElement.getAttribute("onclick", 0);
                if (onClickAttribute != null && onClickAttribute.ToString() != string.Empty)
                {
                    this.OnClickJavascript = onClickAttribute.ToString();
                }

                var cssClassName = theIHtmlElement.className;
                if (!string.IsNullOrEmpty(cssClassName))
                {
                    this.CSSClassName = cssClassName;
                }

                // The zero-border marker is undone first. The style, border and size reads that
                // follow therefore see the table's own values and not the marker's.
                if (ZeroBorderTableService.HasZeroBorderMarker(this.TheActiveHTMLElement))
                {
                    if (theIHtmlElement.style != null && !string.IsNullOrEmpty(theIHtmlElement.style.cssText))
                    {
                        // CSSStyle comes from the stored original style, not from the current
                        // cssText. It is only read when the element has inline style text.
                        this.CSSStyle = ZeroBorderTableService.GetOriginalStyle(theIHtmlElement);
                    }

                    ZeroBorderTableService.RestoreDomZeroBorderTable(this.TheActiveHTMLElement);
                }
                else if (theIHtmlElement.style != null && !string.IsNullOrEmpty(theIHtmlElement.style.cssText))
                {
                    this.CSSStyle = theIHtmlElement.style.cssText;
                }

                var titleAttribute = theIHtmlElement.getAttribute("title", 0);
                if (titleAttribute != null && titleAttribute.ToString() != string.Empty)
                {
                    this.Title = titleAttribute.ToString();
                }

                var idAttribute = theIHtmlElement.getAttribute("id", 0);
                if (idAttribute != null && idAttribute.ToString() != string.Empty)
                {
                    this.ID = idAttribute.ToString();
                }

                var nameAttribute = theIHtmlElement.getAttribute("name", 0);
                if (nameAttribute != null && nameAttribute.ToString() != string.Empty)
                {
                    this.Name = nameAttribute.ToString();
                }

                // Takes the first run of digits of the inline border width. Example: "2px 0 0"
                // gives 2. The border attribute or the helpers below may override it.
                if (theIHtmlElement.style.borderWidth != null)
                {
                    var rgx = new Regex(@"\d+");
                    var match = rgx.Match(theIHtmlElement.style.borderWidth);

                    if (match.Success)
                    {
                        this.BorderWidth = Convert.ToInt32(match.Groups[0].Value);
                    }
                }

                // Border sources in priority order: the HTML border attribute, then a uniform
                // border width, then the table border width. Each one is consulted only if the
                // ones before it found nothing.
                var resolved = false;

                // Таблица с border="..." (атрибут HTML)
                var borderAttribute = theIHtmlElement.getAttribute("border", 0);
                int borderInt;
                // A border attribute that does not parse as an integer is ignored and the helpers
                // are tried instead.
                if (borderAttribute != null && int.TryParse(borderAttribute.ToString(), out borderInt))
                {
                    this.BorderAttr = borderInt;
                    resolved = true;
                }

                if (!resolved)
                {
                    int? borderWidth = TableCellHelper.GetUniformBorderWidth(TheActiveHTMLElement.outerHTML);
                    if (borderWidth != null)
                    {
                        this.BorderWidth = borderWidth;
                        resolved = true;
                    }
                }

                if (!resolved)
                {
                    int? borderWidth = TableCellHelper.GetTableBorderWidth(TheActiveHTMLElement.outerHTML);
                    if (borderWidth != null)
                    {
                        this.BorderWidth = borderWidth;
                    }
                }

                var cellPaddingAttribute = theIHtmlElement.getAttribute("cellpadding", 0);
                int cellPaddingInt;
                if (cellPaddingAttribute != null && int.TryParse(cellPaddingAttribute.ToString(), out cellPaddingInt))
                {
                    this.CellPadding = cellPaddingInt;
                }

                var cellSpacingAttribute = theIHtmlElement.getAttribute("cellspacing", 0);
                int cellSpacingInt;
                if (cellSpacingAttribute != null && int.TryParse(cellSpacingAttribute.ToString(), out cellSpacingInt))
                {
                    this.CellSpacing = cellSpacingInt;
                }

                // Width and height are read from the inline style only. width and height
                // attributes are not read.
                this.getHeightWidth();

                var backGroundAttr = theIHtmlElement.getAttribute("background", 0);
                if (backGroundAttr != null && backGroundAttr.ToString() != string.Empty)
                {
                    this.BackGround = backGroundAttr.ToString();
                }

                var table = theIHtmlElement as IHTMLTable;
                if (table != null)
                {
                    // Rows counts every row, including those in thead and tfoot. Columns starts
                    // from the span-aware width and getRows may raise it to the largest raw cell
                    // count in a row.
                    this.Rows = table.rows.length;
                    this.Columns = GetNumOfColumnsForTable(table);

                    this.AllRowsContentHtml = new List<string[]>();
                    this.AllRowsContentTableData = new List<TableData[]>();
                    this.AllRowsContentTableBodyData = new List<TableData[]>();

                    // When tbody sections exist, only tbody rows and thead rows are collected.
                    // Rows of tfoot are not read into the row lists.
                    if (table.tBodies.length > 0)
                    {
                        foreach (IHTMLTableSection tbody in table.tBodies)
                        {
                            this.getRows(theIHtmlElement, this.AllRowsContentTableBodyData, tbody.rows);
                        }

                        if (table.tHead != null)
                        {
                            this.getRows(theIHtmlElement, this.AllRowsContentTableData, table.tHead.rows);
                        }
                    }
                    else
                    {
                        // Without tbody sections all rows are treated as body rows.
                        this.getRows(theIHtmlElement, this.AllRowsContentTableBodyData, table.rows);
                    }
                }

                var backgroundColor = theIHtmlElement.style.backgroundColor;
                if (backgroundColor != null)
                {
                    this.BgColor = backgroundColor.ToString();
                }

                if (theIHtmlElement.style.borderColor != null)
                {
                    this.BorderColor = theIHtmlElement.style.borderColor;
                }

                if (theIHtmlElement.style.borderStyle != null)
                {
                    this.BorderStyle = theIHtmlElement.style.borderStyle;
                }

                // Only the first caption is read, and only when it is written exactly as
                // "<caption>" with no attributes. Without Singleline, '.' does not match a line
                // break, so a caption that spans lines is not found.
                var captionMatch = Regex.Match(theIHtmlElement.innerHTML, "<caption>(.*?)</caption>", RegexOptions.IgnoreCase
                                                                                         | RegexOptions.Multiline
                                                                                         | RegexOptions.IgnorePatternWhitespace);

                var caption = captionMatch.Groups[1].Value.Trim();
                if (!string.IsNullOrEmpty(caption))
                {
                    this.Caption = caption;
                }

                if (theIHtmlElement.style.cssText != null)
                {
                    // Captures the text between "border-collapse" and the next ';'. A declaration
                    // without a following ';' is not matched, and BorderCollapse keeps its reset
                    // value.
                    var collapseMatch = Regex.Match(theIHtmlElement.style.cssText, "border-collapse(.*?);", RegexOptions.IgnoreCase
                                                                                        | RegexOptions.Multiline
                                                                                        | RegexOptions.IgnorePatternWhitespace);

                    var borderCollapse = collapseMatch.Groups[1].Value.Trim();
                    // Any value containing "collapse" counts, including "collapse !important".
                    // Other values leave BorderCollapse unchanged.
                    if (borderCollapse.Contains("collapse"))
                    {
                        this.BorderCollapse = true;
                    }
                }
            }
            else
            {
                // For a new table the flag is set before the defaults are assigned. This marks the
                // 3x3 size, the border width of 1 and the "solid" style as changed, so they are
                // written out on update.
                this._initialized = true;
                this.Rows = 3;
                this.Columns = 3;
                this.BorderWidth = 1;
                this.BorderStyle = "solid";
            }

            // From here on every property setter marks its value as changed.
            this._initialized = true;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Returns the first TableCellElement
        /// </summary>
        /// <returns>First TableCellElement from remembered element or null.</returns>
        public TableCellElement GetFirstCellElement()
        {
            // A cell wrapper set from outside takes precedence. Otherwise a new wrapper for cell
            // [0,0] is built on each call and is not stored, so settings made on it are not kept
            // between calls.
            if (this.CellElement != null)
            {
                return this.CellElement;
            }

            if (this.TheActiveHTMLElement != null)
            {
                var table = this.TheActiveHTMLElement as IHTMLTable;
                if (table != null && table.rows.length > 0)
                {
                    var firstRow = (IHTMLTableRow) table.rows.item(0);
                    if (firstRow.cells.length > 0)
                    {
                        var cell = (IHTMLElement) firstRow.cells.item(0);
                        // OverrideSettingsToAllCells makes the first-cell wrapper stand in for
                        // every cell when its settings are applied.
                        var result = new TableCellElement(cell) { OverrideSettingsToAllCells = true };
                        return result;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Updates the TableElements properties in respect to the set properties of the model class
        /// </summary>
        public void UpdateTheActiveHtmlElement()
        {
            if (this.TheActiveHTMLElement != null)
            {
                var element = (IHTMLElement)this.TheActiveHTMLElement;
                var table = element as IHTMLTable;
                var table3 = element as IHTMLTable3;
                // Both table interfaces are required. If either cast fails, no attribute, style or
                // structure change is written.
                if (table == null || table3 == null)
                {
                    return;
                }

                // The whole inline style is rebuilt on every update, starting from CSSStyle and
                // then overwriting only the properties whose Changed flag is set. Any style edited
                // directly in the DOM since construction is replaced.
                element.style.cssText = this.buildCSSStyle();

                if (this.BackGroundChanged)
                {
                    // A null background removes the attribute. An empty string is written as an
                    // empty attribute.
                    if (this.BackGround != null)
                    {
                        table.background = this.BackGround;
                    }
                    else
                    {
                        element.removeAttribute("background", 1);
                    }
                }

                this.ApplyCaption(table);

                if (this.CellPaddingChanged)
                {
                    if (CellPadding != null)
                    {
                        // A null padding or spacing removes the attribute, so the browser default
                        // applies again.
                        table.cellPadding = CellPadding;
                    }
                    else
                    {
                        element.removeAttribute("cellpadding", 1);
                    }
                }

                if (this.CellSpacingChanged)
                {
                    if (CellSpacing != null)
                    {
                        table.cellSpacing = CellSpacing;
                    }
                    else
                    {
                        element.removeAttribute("cellspacing", 1);
                    }
                }

                if (this.CSSClassNameChanged)
                {
                    element.className = CSSClassName;
                }

                if (this.IDChanged)
                {
                    element.id = this.ID;
                }

                if (this.NameChanged)
                {
                    // An empty or null name removes the attribute rather than writing name="".
                    if (!string.IsNullOrEmpty(this.Name))
                    {
                        element.setAttribute("name", this.Name);
                    }
                    else
                    {
                        element.removeAttribute("name");
                    }
                }

                if (this.OnClickJavascriptChanged)
                {
                    if (this.OnClickJavascript != null)
                    {
                        element.onclick = this.OnClickJavascript;
                    }
                    else
                    {
                        element.removeAttribute("onclick");
                    }
                }

                this.ApplySummary(element, table3);

                if (this.TitleChanged)
                {
                    if (this.Title != null)
                    {
                        element.title = this.Title;
                    }
                    else
                    {
                        element.removeAttribute("title");
                    }
                }

                if (this.CellElement != null)
                {
                    // The cell settings are written before rows and columns change, so they apply
                    // to cells that exist before the resize.
                    this.CellElement.UpdateTheActiveHtmlElement();
                }

                // Rows are applied before columns. ApplyColumns then measures the table after rows
                // were added or removed, so newly added rows that reach full width also get the
                // extra columns.
                this.ApplyRows(element, table);
                this.ApplyColumns(table);

                if (this.BorderAttrChanged)
                {
                    if (this.BorderAttr != null)
                    {
                        // The border attribute is written after the CSS border properties. The two
                        // are stored separately and both stay on the element.
                        table.border = this.BorderAttr;
                    }
                    else
                    {
                        element.removeAttribute("border");
                    }
                }

                // Borders go last, so the first cell they may target is read from the table after
                // rows and columns were added or removed.
                this.ApplyBorders();
            }
        }

        /// <summary>
        /// Applies the border styles passed with <see cref="BorderColor"/>, <see cref="BorderStyle"/> and <see cref="BorderWidth"/>.
        /// </summary>
        /// <remarks><para>All borders are applied to the first table cell when <see cref="BorderToAll"/> is set.</para></remarks>
        private void ApplyBorders()
        {
            if (!this.BorderColorChanged && !this.BorderStyleChanged && !this.BorderWidthChanged)
            {
                return;
            }

            // Without BorderToAll, border changes reach the table only through the CSS written by
            // buildCSSStyle.
            if (this.BorderToAll)
            {
                TableCellElement cellElement = this.GetFirstCellElement();
                // A table with no cells gets no cell borders.
                if (cellElement == null)
                {
                    return;
                }

                if (this.BorderColorChanged)
                {
                    cellElement.BorderColor = this.BorderColor;
                }

                if (this.BorderStyleChanged)
                {
                    cellElement.BorderStyle = this.BorderStyle;
                }

                if (this.BorderWidthChanged)
                {
                    cellElement.BorderWidth = this.BorderWidth;
                }

                cellElement.ApplyBorderStyles();
            }
        }

        /// <summary>
        /// Applies the newly specified <see cref="Rows"/> value to the opened table.
        /// </summary>
        private void ApplyRows(IHTMLElement element, IHTMLTable table)
        {
            int oldRows = table.rows.length;
            int newRows = this.Rows;
            // A negative count throws before the table is touched, so no row is added or removed.
            if (newRows < 0)
            {
                throw new ArgumentOutOfRangeException("Number of rows cannot be less than zero.");
            }

            // An unchanged count leaves the rows untouched, including their spans.
            if (oldRows == newRows)
            {
                // Nothing to do
                return;
            }

            if (oldRows < newRows)
            {
                // Append necessary rows taking into account existing rows spans
                extendTableRows(element, table, newRows);
                return;
            }

            // Remove excessive rows taking into account existing rows spans
            ShrinkTableRows(table, newRows);
        }

        /// <summary>
        /// Removes excessive rows from <see cref="table"/>.
        /// </summary>
        private static void ShrinkTableRows(IHTMLTable table, int newRows)
        {
            int oldRows = table.rows.length;
            // Delete rows from the bottom, it's generally easier because no
            // rowSpan updates will be needed for rows placed above.
            int extraRows = oldRows - newRows;
            // Removes oldRows - newRows rows, always the last one each time. Example: shrinking 5
            // rows to 3 deletes rows 4 and then 3.
            for (int i = 0; i < extraRows; i++)
            {
                table.deleteRow(-1);
            }
        }

        /// <summary>
        /// Appends rows to <see cref="table"/>.
        /// </summary>
        /// <param name="element">
        /// The <see cref="element"/> representing <see cref="IHTMLTable"/> interface and containing whole information about the table.
        /// </param>
        /// <param name="table">
        /// Table to modify.
        /// </param>
        /// <param name="newRows">
        /// New number of rows in the table.
        /// </param>
        /// <remarks><para>Inserted cells get the styles and attributes common to all existing cells.</para></remarks>
        private static void extendTableRows(IHTMLElement element, IHTMLTable table, int newRows)
        {
            IList<StyleProperty> commonStyles = GetCommonStyles(element as IHTMLTable);
            IList<IHTMLDOMAttribute> commonAttributes = GetCommonAttributes(element as IHTMLTable);

            // Prepare some rows for the new cells
            int oldRows = table.rows.length;
            // New rows are inserted empty, at the next index, so they follow the existing rows in
            // order.
            for (int i = oldRows; i < newRows; i++)
            {
                table.insertRow(i);
            }

            // If the table contained no rows, nothing to do anymore
            if (oldRows <= 0)
            {
                return;
            }

            // The map is built after the empty rows were inserted. The last old row's count
            // therefore includes columns covered by row spans from above. Example: if the last old
            // row holds cells with colSpan 2 and 1, cols is 3, and each new row gets three cells
            // of colSpan 1.
            int[] map = GetRowsColumnsMap(table);
            int cols = map[oldRows - 1];

            // Now traverse the new rows and fill them with cells
            foreach (object roWoString in table.rows)
            {
                var row = roWoString as IHTMLTableRow;
                if (row != null && row.rowIndex >= oldRows)
                {
                    // New cells copy only the styles and attributes shared by every existing cell,
                    // so differing formatting is not carried over.
                    for (int j = 0; j < cols; j++)
                    {
                        object cellObj = row.insertCell();
                        ApplyCommonStyles(cellObj as IHTMLElement, commonStyles);
                        ApplyCommonAttributes(cellObj as IHTMLElement, commonAttributes);
                    }
                }
            }
        }

        /// <summary>
        /// Applies the newly specified <see cref="Columns"/> value to the opened table.
        /// </summary>
        private void ApplyColumns(IHTMLTable table)
        {
            int oldCols = GetNumOfColumnsForTable(table);
            int newCols = this.Columns;
            // A negative count throws before any column is changed.
            if (newCols < 0)
            {
                throw new ArgumentOutOfRangeException("Number of columns cannot be less than zero");
            }

            if (oldCols == newCols)
            {
                // Nothing to do
                return;
            }

            if (oldCols < newCols)
            {
                // Append necessary columns taking into account existing rows spans
                ExtendTableCols(table, newCols, oldCols);
                return;
            }

            // Remove excessive columns taking into account existing rows spans
            ShrinkTableCols(table, newCols);
        }

        private static int GetNumOfColumnsForTable(IHTMLTable table)
        {
            int result = 0;
            foreach (int value in GetRowsColumnsMap(table))
            {
                // The widest row in the span-aware map is the column count. A table with no rows
                // gives 0.
                result = (result > value) ? result : value;
            }

            return result;
        }

        /// <summary>
        /// Constructs a map of cols per row, calculated in respect to spans.
        /// </summary>
        /// <param name="table">Table to construct the map for.</param>
        /// <returns>Map of cols per row</returns>
        private static int[] GetRowsColumnsMap(IHTMLTable table)
        {
            // Holds one slot per row. Each slot is the number of columns that row covers, counting
            // colSpan and the cells from earlier rows that reach down into it through rowSpan.
            var resultMap = new int[table.rows.length];
            for (int i = 0; i < resultMap.Length; i++)
            {
                resultMap[i] = 0;
            }

            foreach (object rowObj in table.rows)
            {
                var row = rowObj as IHTMLTableRow;
                if (row != null)
                {
                    int rowIndex = row.rowIndex;

                    foreach (object cellObj in row.cells)
                    {
                        var cell = cellObj as IHTMLTableCell;
                        if (cell == null)
                        {
                            continue;
                        }

                        // A cell adds its colSpan to its own row and to every following row its
                        // rowSpan covers, stopping at the last row. Example: a cell at row 0 with
                        // rowSpan 2 and colSpan 2 adds 2 to rows 0 and 1. A rowSpan reaching past
                        // the table adds only to rows that exist.
                        for (int j = rowIndex; j < rowIndex + cell.rowSpan && j < resultMap.Length; j++)
                        {
                            resultMap[j] += cell.colSpan;
                        }
                    }
                }
            }

            return resultMap;
        }

        /// <summary>
        /// Removes excessive cols from the table <see cref="table"/>.
        /// </summary>
        private static void ShrinkTableCols(IHTMLTable table, int colsNew)
        {
            // Construct a list of row spans of cells in the previous rows
            var rowSpans = new Dictionary<int, int>();

            foreach (object rowObj in table.rows)
            {
                var row = rowObj as IHTMLTableRow;
                if (row == null)
                {
                    continue;
                }

                // cols starts with the columns taken in this row by cells spanning down from rows
                // above, because those cells are not in row.cells.
                int cols = 0;
                if (rowSpans.ContainsKey(row.rowIndex))
                {
                    cols += rowSpans[row.rowIndex];
                }

                int cellsCount = row.cells.length;
                // Zero columns empties every row. deleteCell with no argument removes a cell each
                // time until the row's original cell count is used up.
                if (colsNew == 0)
                {
                    // Remove all cells
                    for (int i = 0; i < cellsCount; i++)
                    {
                        row.deleteCell();
                    }

                    continue;
                }

                // Update row spans of cells that stick out the new table
                IHTMLTableCell lastCell = null;
                foreach (object cellObj in row.cells)
                {
                    lastCell = cellObj as IHTMLTableCell;
                    if (lastCell == null)
                    {
                        continue;
                    }

                    // Records how many columns this cell occupies in each lower row it spans into.
                    // Those rows then start their count already offset.
                    for (int j = row.rowIndex + 1; j < row.rowIndex + lastCell.rowSpan; j++)
                    {
                        if (rowSpans.ContainsKey(j))
                        {
                            rowSpans[j] += lastCell.colSpan;
                        }
                        else
                        {
                            rowSpans.Add(j, lastCell.colSpan);
                        }
                    }

                    cols += lastCell.colSpan;
                    // Stops at the first cell that reaches or passes the new width. That cell is
                    // kept and every cell after it is removed.
                    if (cols >= colsNew)
                    {
                        break;
                    }
                }

                // A row whose cells all fail the cell cast is left unchanged.
                if (lastCell == null)
                {
                    continue;
                }

                // Cells are removed from the end of the row, one for each cell after lastCell. If
                // the row never reached the new width, lastCell is the last cell and nothing is
                // removed.
                for (int i = lastCell.cellIndex + 1; i < cellsCount; i++)
                {
                    row.deleteCell(-1);
                }

                if (lastCell.colSpan > 1)
                {
                    // Trims a spanning cell so the row ends exactly at the new width. Example: new
                    // width 2, cells with colSpan 1 and 3: cols becomes 4, and the colSpan 3 cell
                    // becomes 2 - (4 - 3) = 1.
                    lastCell.colSpan = colsNew - (cols - lastCell.colSpan);
                }
            }
        }

        /// <summary>
        /// Appends cols to the table <see cref="table"/>.
        /// </summary>
        private static void ExtendTableCols(IHTMLTable table, int colsNew, int colsOld)
        {
            IList<StyleProperty> commonStyles = GetCommonStyles(table);
            IList<IHTMLDOMAttribute> commonAttributes = GetCommonAttributes(table);
            int[] rowsMap = GetRowsColumnsMap(table);

            foreach (object rowObj in table.rows)
            {
                var row = rowObj as IHTMLTableRow;
                // Only rows whose span-aware width equals the old column count are widened. Rows
                // that are narrower or wider because of spans are skipped, and each widened row
                // gets colsNew - colsOld cells appended at its end.
                if (row == null || rowsMap[row.rowIndex] != colsOld)
                {
                    // Don't touch rows, rowspans of which overlap borders of the table
                    continue;
                }

                for (int i = colsOld; i < colsNew; i++)
                {
                    // -1 appends after the last cell of the row.
                    object cellObj = row.insertCell(-1);
                    ApplyCommonStyles(cellObj as IHTMLElement, commonStyles);
                    ApplyCommonAttributes(cellObj as IHTMLElement, commonAttributes);
                }
            }
        }

        private static void ApplyCommonAttributes(IHTMLElement element, IEnumerable<IHTMLDOMAttribute> commonAttributes)
        {
            foreach (IHTMLDOMAttribute attr in commonAttributes)
            {
                object currentValue = element.getAttribute(attr.nodeName, 0);
                object value = attr.nodeValue;
                // Attributes already holding the same string value are skipped. Every other
                // attribute is set from the shared one's value.
                if (currentValue != null && value != null && currentValue.ToString() == value.ToString())
                {
                    continue;
                }

                element.setAttribute(attr.nodeName, attr.nodeValue);
            }
        }

        /// <summary>
        /// Applies the styles to the <see cref="element"/> if some of the styles are not specified.
        /// </summary>
        /// <param name="element">Table cell instance or other element to apply styles to.</param>
        /// <param name="commonStyles">List of styles to apply to <see cref="element"/>.</param>
        private static void ApplyCommonStyles(IHTMLElement element, IEnumerable<StyleProperty> commonStyles)
        {
            IHTMLStyle elementStyle = element.style;
            foreach (StyleProperty prop in commonStyles)
            {
                // Reads the new cell's current value through the same reflected property that was
                // sampled from the existing cells.
                object currentValue = prop.PropertyInfo.GetValue(elementStyle, null);
                object value = prop.Value;
                // A value that already matches as a string is not written again. A null on either
                // side always leads to a write.
                if (currentValue != null && value != null && currentValue.ToString() == value.ToString())
                {
                    continue;
                }

                prop.PropertyInfo.SetValue(elementStyle, prop.Value, null);
            }
        }

        /// <summary>
        /// Returns a list of properties styles, all cells of the table have. These styles could be applyed later to the table cells inserted later.
        /// </summary>
        /// <param name="table">The table, which cells styles should be examined.</param>
        /// <returns>List of <see cref="StyleProperty"/> objects holding info about the styles, common for all cells.</returns>
        /// <remarks>Because there is no table cell above or to the left of the cell inserted, we will use this "cloning" <example>Table[0,0] => InsertRow() => InsertCel()</example>. Only the settable properties are being of concern here.</remarks>
        private static IList<StyleProperty> GetCommonStyles(IHTMLTable table)
        {
            // null marks "no cell seen yet". The first cell seeds the list and every later cell
            // can only narrow it, so the result is the set of styles all cells share.
            List<StyleProperty> commonStyles = null;

            foreach (object rowObj in table.rows)
            {
                var row = rowObj as IHTMLTableRow;
                if (row == null)
                {
                    continue;
                }

                foreach (object cellObj in row.cells)
                {
                    var cell = cellObj as IHTMLElement;
                    if (cell == null)
                    {
                        continue;
                    }

                    IHTMLStyle style = cell.style;
                    if (commonStyles == null)
                    {
                        commonStyles = InitCommonStyles(style);
                        continue;
                    }

                    var styleToRemove = new List<StyleProperty>();
                    foreach (StyleProperty prop in commonStyles)
                    {
                        object value = prop.PropertyInfo.GetValue(style, null);
                        // Values are compared as case-insensitive strings. A property that is null
                        // on any later cell is dropped from the shared set.
                        if (value == null || string.Compare(value.ToString(), prop.Value.ToString(), StringComparison.OrdinalIgnoreCase) != 0)
                        {
                            styleToRemove.Add(prop);
                        }
                    }

                    // Removal is collected first and done after the loop, because a list cannot be
                    // changed while it is being enumerated.
                    foreach (StyleProperty styl in styleToRemove)
                    {
                        commonStyles.Remove(styl);
                    }
                }
            }

            // A table without cells yields an empty list, so cells inserted into it get no copied
            // styles.
            return commonStyles ?? new List<StyleProperty>();
        }

        /// <summary>
        /// Provides an initial filling with styles in <see cref="GetCommonStyles"/> method to retrieve the common cell styles.
        /// </summary>
        /// <param name="style">A style of any table cell.</param>
        /// <returns>List of all style properties values that are set for the given <see cref="style"/> instance.</returns>
        /// <remarks> <para>Only <see cref="PropertyInfo.CanWrite"/> properties are being picked up.</para></remarks>
        private static List<StyleProperty> InitCommonStyles(IHTMLStyle style)
        {
            var commonStyles = new List<StyleProperty>();
            Type styleType = typeof(IHTMLStyle);
            foreach (PropertyInfo propertyInfo in styleType.GetProperties())
            {
                // Only readable and writable IHTMLStyle properties are candidates, because they
                // are copied back later through SetValue. The "font" property is always skipped.
                if (!(propertyInfo.CanRead && propertyInfo.CanWrite) || propertyInfo.Name == "font")
                {
                    continue;
                }

                var value = propertyInfo.GetValue(style, null);
                // Properties that read as null on the seed cell are never part of the shared set.
                if (value != null)
                {
                    commonStyles.Add(new StyleProperty {PropertyInfo = propertyInfo, Value = value});
                }
            }

            return commonStyles;
        }

        /// <summary>
        /// Returns a list of attributes, that are common for all cells of the table.
        /// </summary>
        /// <param name="table">The table, which cells styles should be examined.</param>
        /// <returns>List of <see cref="IHTMLDOMAttribute"/> objects holding info about the attributes, common for all cells.</returns>
        /// <remarks>Because there is no table cell above or to the left of the cell inserted, we will use this "cloning" <example>Table[0,0] => InsertRow() => InsertCel()</example>.</remarks>
        private static IList<IHTMLDOMAttribute> GetCommonAttributes(IHTMLTable table)
        {
            List<IHTMLDOMAttribute> commonAttributes = null;

            foreach (object rowObj in table.rows)
            {
                var row = rowObj as IHTMLTableRow;
                if (row == null)
                {
                    continue;
                }

                foreach (object cellObj in row.cells)
                {
                    var cell = cellObj as IHTMLElement;
                    if (cell == null)
                    {
                        continue;
                    }

                    // The first cell's specified attributes seed the set. Later cells drop any
                    // attribute they lack or hold with a different value, compared
                    // case-insensitively.
                    if (commonAttributes == null)
                    {
                        commonAttributes = InitCommonAttributes(cell as IHTMLDOMNode);
                        continue;
                    }

                    var attributesToRemove = new List<IHTMLDOMAttribute>();
                    foreach (IHTMLDOMAttribute attribute in commonAttributes)
                    {
                        object value = cell.getAttribute(attribute.nodeName, 0);
                        // An attribute whose seed value is null is dropped as soon as a second
                        // cell is seen.
                        if (value == null || attribute.nodeValue == null || string.Compare(value.ToString(), attribute.nodeValue.ToString(), StringComparison.OrdinalIgnoreCase) != 0)
                        {
                            attributesToRemove.Add(attribute);
                        }
                    }

                    foreach (IHTMLDOMAttribute attribute in attributesToRemove)
                    {
                        commonAttributes.Remove(attribute);
                    }
                }
            }

            // A table without cells gives an empty list rather than null, so callers can enumerate
            // it directly.
            return commonAttributes ?? new List<IHTMLDOMAttribute>();
        }

        /// <summary>
        /// Provides an initial filling with styles in <see cref="GetCommonAttributes"/> method to retrieve the common cell attributes.
        /// </summary>
        /// <param name="htmldomNode">A cell of the table.</param>
        /// <returns>List of all attributes that are set for the given <see cref="htmldomNode"/> instance.</returns>
        private static List<IHTMLDOMAttribute> InitCommonAttributes(IHTMLDOMNode htmldomNode)
        {
            var commonAttributes = new List<IHTMLDOMAttribute>();
            foreach (IHTMLDOMAttribute attribute in (IHTMLAttributeCollection)htmldomNode.attributes)
            {
                // Only attributes written explicitly on the cell are kept. Defaults reported by
                // the attribute collection are left out.
                if (attribute.specified)
                {
                    commonAttributes.Add(attribute);
                }
            }

            return commonAttributes;
        }

        /// <summary>
        /// Updates the Summary attribute of the table if link based summary has been changed
        /// </summary>
        private void ApplySummary(IHTMLElement element, IHTMLTable3 table3)
        {
            if (!this.SummaryDescriptionChanged)
            {
                return;
            }

            if (this.SummaryDescription == null)
            {
                // A null summary removes the attribute. Otherwise the summary is written as is.
                element.removeAttribute("summary");
            }
            else if (table3.summary != null || this.SummaryDescription != string.Empty)
            {
                table3.summary = this.SummaryDescription;
            }

            if (this.SummaryDescription == null)
            {
                element.removeAttribute("summary");
                return;
            }

            if (this.SummaryDescription != string.Empty || table3.summary != null)
            {
                table3.summary = this.SummaryDescription;
                return;
            }

            element.removeAttribute("summary");
        }

        /// <summary>
        /// Updated the table caption.
        /// </summary>
        /// <param name="table">Table to apply the settings to.</param>
        private void ApplyCaption(IHTMLTable table)
        {
            if (!this.CaptionChanged)
            {
                return;
            }

            // A null caption deletes the caption element. An empty string keeps the caption
            // element and gives it empty text.
            if (this.Caption == null)
            {
                table.deleteCaption();
                return;
            }

            // An existing caption is reused, so the table never gets a second one.
            IHTMLTableCaption caption = table.caption ?? table.createCaption();
            var captionElement = caption as IHTMLElement;
            if (captionElement != null)
            {
                // innerText stores the caption as plain text. Markup in Caption shows as literal
                // characters.
                captionElement.innerText = this.Caption;
            }
        }

        /// <summary>
        /// Parses the height and width attributes of our TableElement
        /// </summary>
        private void getHeightWidth()
        {
            if (this.TheActiveHTMLElement.style.width != null)
            {
                // Group 1 is the leading digits of the value. Example: "50%" gives Width 50. A
                // value without digits, such as "auto", leaves Width and WidthUnit unset.
                string width = Regex.Match(this.TheActiveHTMLElement.style.width.ToString(), @"([\d]+)(.*)", RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.Singleline).Groups[1].Value;
                if (!string.IsNullOrEmpty(width))
                {
                    try
                    {
                        int parsedWidth;
                        if (int.TryParse(width, out parsedWidth))
                        {
                            this.Width = parsedWidth;
                        }

                        // The unit is kept only when it is one of the listed units directly after
                        // the digits. Example: "50%" gives "%", while "12vw" leaves WidthUnit
                        // null.
                        string widthUnit = Regex.Match(this.TheActiveHTMLElement.style.width.ToString(), @"([\d]+)((px|%|pt|pc|mm|cm|in|em|ex){0,1})", RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.Singleline).Groups[2].Value;
                        if (!string.IsNullOrEmpty(widthUnit))
                        {
                            this.WidthUnit = widthUnit;
                        }
                    }
                    catch
                    {
                    }
                }
            }

            if (this.TheActiveHTMLElement.style.height != null)
            {
                // Same rules as for width. Example: "200px" gives Height 200 and HeightUnit "px".
                string height = Regex.Match(this.TheActiveHTMLElement.style.height.ToString(), @"([\d]+)(.*)", RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.Singleline).Groups[1].Value;
                if (!string.IsNullOrEmpty(height))
                {
                    try
                    {
                        int parsedHeight;
                        if (int.TryParse(height, out parsedHeight))
                        {
                            this.Height = parsedHeight;
                        }

                        string heightUnit = Regex.Match(this.TheActiveHTMLElement.style.height.ToString(), @"([\d]+)((px|%|pt|pc|mm|cm|in|em|ex){0,1})", RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.Singleline).Groups[2].Value;
                        if (!string.IsNullOrEmpty(heightUnit))
                        {
                            this.HeightUnit = heightUnit;
                        }
                    }
                    catch
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Parses all the rows from a IHTMLTableRowMetrics inside the TableElement (can be used for tHead, tBody and tFoot)
        /// </summary>
        /// <param name="theIHtmlElement">IHTMLELement instance</param>
        /// <param name="lstTableData">Structure holding table data like spans and html content</param>
        /// <param name="rows">All table rows.
        /// </param>
        private void getRows(IHTMLElement theIHtmlElement, ICollection<TableData[]> lstTableData, IEnumerable rows)
        {
            foreach (object trWoString in rows)
            {
                var tr = trWoString as IHTMLTableRow;
                if (tr == null)
                {
                    continue;
                }

                // This raises Columns to the raw cell count of the widest row, ignoring colSpan.
                if (this.Columns < tr.cells.length)
                {
                    this.Columns = tr.cells.length;
                }

                var rowContents = new string[tr.cells.length];
                var rowTableData = new TableData[tr.cells.length];

                for (int j = 0; j < tr.cells.length; j++)
                {
                    var cellConvertedToTableCell = tr.cells.item(j) as IHTMLTableCell;
                    if (cellConvertedToTableCell == null)
                    {
                        // A cell that fails the cast leaves null entries at its index in both
                        // arrays.
                        continue;
                    }

                    rowContents[j] = ((IHTMLElement) cellConvertedToTableCell).innerHTML;
                    // A cell counts as a header when its outer HTML starts with "<th".
                    bool cellIsHeader = Regex.IsMatch(((IHTMLElement) cellConvertedToTableCell).outerHTML, "^<th", RegexOptions.IgnoreCase
                                                                                                                    | RegexOptions.Multiline | RegexOptions.IgnorePatternWhitespace);

                    rowTableData[j] = new TableData(rowContents[j])
                                          {
                                              RowSpan = cellConvertedToTableCell.rowSpan,
                                              ColSpan = cellConvertedToTableCell.colSpan,
                                              IsHeader = cellIsHeader,
                                              Style = ((IHTMLElement) cellConvertedToTableCell).style.cssText
                                          };

                    // Only the first match is ever stored. It is the first "<td ... >" tag in the
                    // whole table that has a space before its closing '>', not necessarily a tag
                    // in this row.
                    if (String.IsNullOrEmpty(this.TableCellAttributeText))
                    {
                        this.TableCellAttributeText = Regex.Match(theIHtmlElement.innerHTML, "<td (.*?) >", RegexOptions.IgnoreCase
                                                                                                            | RegexOptions.Multiline
                                                                                                            | RegexOptions.IgnorePatternWhitespace).Groups[1].Value.Trim();
                    }
                }

                // Every section's rows go into AllRowsContentHtml, while lstTableData receives
                // only the rows of the section being read.
                this.AllRowsContentHtml.Add(rowContents);
                lstTableData.Add(rowTableData);
            }
        }

        /// <summary>
        /// Convert the current to css style
        /// </summary>
        /// <returns>
        /// the css text
        /// </returns>
        private string buildCSSStyle()
        {
            // The same builder is reused across updates, so each call starts by resetting it from
            // CSSStyle.
            var cssStyleBuilder = this._CSSStyleBuilder;

            this.FillCssBuilder(cssStyleBuilder);

            return cssStyleBuilder.CSSText;
        }

        /// <summary>
        /// Fills the css builder.
        /// </summary>
        /// <param name="cssStyleBuilder">The css style builder.</param>
        private void FillCssBuilder(CSSStyleBuilder cssStyleBuilder)
        {
            cssStyleBuilder.Parse(this.CSSStyle);
            if (this.WidthChanged || this.WidthUnitChanged)
            {
                // Width and unit are joined without a separator. Example: Width 50 and WidthUnit
                // "%" give "50%". A null unit gives a bare number, and a null width gives an empty
                // value.
                cssStyleBuilder.SetProperty("width", this.Width.HasValue ? string.Format("{0}{1}", this.Width.Value, this.WidthUnit) : string.Empty);
            }

            if (this.HeightChanged || this.HeightUnitChanged)
            {
                cssStyleBuilder.SetProperty("height", this.Height.HasValue ? string.Format("{0}{1}", this.Height.Value, this.HeightUnit) : string.Empty);
            }

            if (this.BgColorChanged)
            {
                cssStyleBuilder.SetProperty("background-color", string.IsNullOrEmpty(this.BgColor) ? string.Empty : this.BgColor);
            }

            if (this.BorderColorChanged)
            {
                cssStyleBuilder.SetProperty("border-color", string.IsNullOrEmpty(this.BorderColor) ? string.Empty : this.BorderColor);
            }

            if (this.BorderStyleChanged)
            {
                cssStyleBuilder.SetProperty("border-style", string.IsNullOrEmpty(this.BorderStyle) ? string.Empty : this.BorderStyle);
            }

            if (this.BorderWidthChanged)
            {
                // The border width is written as a bare number with no unit. Example: 2 gives "2".
                // InvariantCulture keeps the digits independent of the user's locale.
                cssStyleBuilder.SetProperty("border-width", this.BorderWidth.HasValue ? this.BorderWidth.Value.ToString(CultureInfo.InvariantCulture) : string.Empty);
            }

            if (this.BorderCollapseChanged)
            {
                // Only true writes "collapse". false and null both write an empty value.
                cssStyleBuilder.SetProperty("border-collapse", this.BorderCollapse.HasValue && this.BorderCollapse.Value ? "collapse" : string.Empty);
            }
        }

        /// <summary>
        /// Initializes the properties of the element
        /// </summary>
        /// <remarks> <para>This must be done while being created from a dialog.</para></remarks>
        private void ResetValues()
        {
            // The flag is saved and restored so that resetting the fields never marks them as
            // changed, whatever state the object is in.
            bool wasInitilized = this._initialized;
            this._initialized = false;
            this.BorderWidth = null;
            this.CellPadding = null;
            this.CellSpacing = null;
            this.Width = null;
            this.WidthUnit = null;
            this.Height = null;
            this.HeightUnit = null;
            this.Caption = null;
            this.BorderColor = string.Empty;
            this.BorderStyle = null;
            this.BorderCollapse = null;
            this.BorderWidth = null;
            this.BgColor = string.Empty;
            this.SummaryDescription = null;
            // BorderCollapse ends up false, not null, because this is the last assignment to it.
            this.BorderCollapse = false;
            this.ID = string.Empty;
            this.Name = string.Empty;
            this.CSSClassName = string.Empty;
            this.CSSStyle = string.Empty;
            this.BackGround = null;
            this.Title = null;

            this._initialized = wasInitilized;
        }

        /// <summary>
        /// Gets the table as CSS text without the properties defined.
        /// </summary>
        /// <param name="propertiesToExclude">The properties to exclude sa a sequence of camel cases.</param>
        /// <returns>The css text of all field properties without the ones specied in expclude.</returns>
        /// <remarks>The common property names are i.e. Rows, Columns, Width, Height, Caption, BorderColor, BorderStyle, CellPadding, CellSpacing, BorderWidth etc.
        /// Properties with <c>null</c> are being skipped.</remarks>
        public string GetCssStyleWithoutProperties(IEnumerable<string> propertiesToExclude)
        {
            // Maps property names to CSS names. Names mapped to null are attributes or structure
            // and have nothing to remove from the style. The column entry is keyed "Cols", not
            // "Columns".
            var propertyMap = new Dictionary<string, string>
                                  {
                                      { "Rows", null },
                                      { "Cols", null },
                                      { "Width", "width" },
                                      { "Height", "height" },
                                      { "Caption", null },
                                      { "BorderWidth", "border-width" },
                                      { "CellPadding", null },
                                      { "CellSpacing", null },
                                      { "BorderColor", "border-color" },
                                      { "BorderStyle", "border-style" },
                                      { "BgColor", "background-color" },
                                      { "BorderCollapse", "border-collapse" },
                                      { "SummaryDescription", null },
                                      { "ID", null },
                                      { "Name", null },
                                      { "CSSClassName", null },
                                      { "BackGround", null }
                                  };

            var cssStyleBuilder = new CSSStyleBuilder();
            this.FillCssBuilder(cssStyleBuilder);

            foreach (string propNames in propertiesToExclude)
            {
                string cssPropName;
                // Names not in the map are ignored without error.
                if (propertyMap.TryGetValue(propNames, out cssPropName))
                {
                    if (!string.IsNullOrEmpty(cssPropName))
                    {
                        cssStyleBuilder.SetProperty(cssPropName, null);
                    }
                }
            }

            return cssStyleBuilder.CSSText;
        }

        /// <summary>
        /// Sets the transferred table properties to their initial values
        /// </summary>
        /// <param name="propertiesAffected">Enumerable of names of the properties to reset.</param>
        public void ResetValues(IEnumerable<string> propertiesAffected)
        {
            foreach (var property in propertiesAffected)
            {
                // Each name must match a public property of this class. Assigning null to a
                // non-nullable property such as Rows stores its default value, 0. After
                // construction every such reset also sets that property's Changed flag.
                this.GetType().GetProperty(property).SetValue(this, null, null);
            }
        }

        #endregion
    }
}
