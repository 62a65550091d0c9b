/*
 * Wraps one MSHTML table cell (td or th). The constructor reads the cell's attributes and inline
 * style into properties, and the property setters called after construction raise matching Changed
 * flags. Writing back goes through FillCssBuilder, which starts from the cell's parsed cssText and
 * overrides only the flagged properties. UpdateTheActiveHtmlElement and ApplyBorderStyles push
 * those values to the active cell or, when OverrideSettingsToAllCells is true, to every cell of
 * the enclosing table. ToHtmlString renders the active cell alone, so values must be set after
 * construction to reach the DOM.
 */
using System;
using System.Collections.Generic;
using mshtml;
using QuadeTia.HtmlEditorControl.FrameworkExtensions;

namespace QuadeTia.HtmlEditorControl.Domain.BOs.Entities
{
    /// <summary>
    /// Class, id, name, title, onclick and noWrap are written to the cell directly in
    /// DoUpdateElement; colors, borders, size and alignment go into its inline style text.
    /// </summary>
    public class TableCellElement : IHtmlEditorElement
    {
        /// <summary>
        /// False while the constructor and ResetStyles load values, so setters skip their Changed
        /// flags; once true, every flagged setter marks its value as user-changed.
        /// </summary>
        private bool _initialized;
        private string _title;
        private string _cssStyle;
        private string _cssClassName;
        private string _bgColor;
        private string _borderStyle;
        private string _onClickJavascript;
        private string _id;
        private string _name;
        /// <summary>
        /// Border widths in whole pixels; null means the style held no integer width such as "3px".
        /// </summary>
        private int? _borderWidth, _borderWidthTop, _borderWidthBottom, _borderWidthLeft, _borderWidthRight;
        private int? _width;
        private string _widthUnit;
        private int? _height;
        private string _heightUnit;
        private string _borderColor;

        /// <summary>
        /// Changed flags record which properties were set after construction; values are written
        /// out only for flagged properties, on top of the parsed original style text.
        /// </summary>
        private bool AlignChanged { get; set; }
        private bool TitleChanged { get; set; }
        private bool CssStyleChanged { get; set; }
        private bool CssClassNameChanged { get; set; }
        private bool BgColorChanged { get; set; }
        private bool BorderStyleChanged { get; set; }
        private bool OnClickJavascriptChanged { get; set; }
        private bool IdChanged { get; set; }
        private bool NameChanged { get; set; }
        private bool ValignChanged { get; set; }
        private bool BorderWidthChanged { get; set; }
        private bool BorderWidthTopChanged { get; set; }
        private bool BorderWidthBottomChanged { get; set; }
        private bool BorderWidthLeftChanged { get; set; }
        private bool BorderWidthRightChanged { get; set; }
        private bool CellPaddingChanged { get; set; }
        private bool WidthChanged { get; set; }
        private bool WidthUnitChanged { get; set; }
        private bool HeightChanged { get; set; }
        private bool HeightUnitChanged { get; set; }
        private bool BorderColorChanged { get; set; }
        private bool HorizontalAlignChanged { get; set; }
        private bool VerticalAlignChanged { get; set; }
        private bool NoWrapChanged { get; set; }
        /// <summary>
        /// Read from the style's textAlign and written back as text-align, separate from the align
        /// attribute.
        /// </summary>
        private string _horizontalAlign;
        private string _verticalAlign;
        private bool _noWrap;



        [CLSCompliant(false)]
        public TableCellElement(IHTMLElement theIHtmlElement)
        {
            // Cleared before ResetStyles so neither the defaults nor the values read below raise
            // Changed flags; both branches set it true at the end.
            _initialized = false;
            ResetStyles();

            // Only td and th are read; for anything else, including null, the defaults stay,
            // TheActiveHTMLElement stays null, GetElementsForUpdating yields nothing and
            // ToHtmlString would throw NullReferenceException.
            if (theIHtmlElement != null && (theIHtmlElement.tagName.Equals("td", StringComparison.OrdinalIgnoreCase) ||
                                            theIHtmlElement.tagName.Equals("th", StringComparison.OrdinalIgnoreCase)))
            {
                TheActiveHTMLElement = theIHtmlElement;
                if (!String.IsNullOrEmpty(TheActiveHTMLElement.className))
                {
                    CSSClassName = TheActiveHTMLElement.className;
                }
                if (theIHtmlElement.style != null && !String.IsNullOrEmpty(theIHtmlElement.style.cssText))
                {
                    CSSStyle = theIHtmlElement.style.cssText;
                }
                // getAttribute returns an object that may be null; null and empty text both leave
                // the default in place.
                object theTitle = theIHtmlElement.getAttribute("title", 0);
                if (theTitle != null && theTitle.ToString() != String.Empty)
                {
                    Title = theTitle.ToString();
                }
                object theId = theIHtmlElement.getAttribute("id", 0);
                if (theId != null && theId.ToString() != String.Empty)
                {
                    ID = theId.ToString();
                }
                object theName = theIHtmlElement.getAttribute("name", 0);
                if (theName != null && theName.ToString() != String.Empty)
                {
                    Name = theName.ToString();
                }
                object theAlign = theIHtmlElement.getAttribute("align", 0);
                if (theAlign != null && theAlign.ToString() != String.Empty)
                {
                    Align = theAlign.ToString();
                }
                object theOnclick = theIHtmlElement.getAttribute("onclick", 0);
                if (theOnclick != null && theOnclick.ToString() != String.Empty)
                {
                    OnClickJavascript = theOnclick.ToString();
                }
                object theVAlign = theIHtmlElement.getAttribute("valign", 0);
                if (theVAlign != null && theVAlign.ToString() != String.Empty)
                {
                    VAlign = theVAlign.ToString();
                }
                int theBorderWidth;
                // The shorthand goes through the BorderWidth setter, so "2px" sets 2 on every
                // side; "thin" or "1.5px" fails TryParse and leaves all four null.
                if(!String.IsNullOrEmpty(theIHtmlElement.style.borderWidth) && int.TryParse(theIHtmlElement.style.borderWidth.Replace("px", String.Empty), out theBorderWidth))
                {
                    BorderWidth = theBorderWidth;                    
                }
                // Each side is then replaced by its own parsed value, so a side without an integer
                // pixel width ends up null even when the shorthand parsed.
                BorderWidthBottom = GetWidthForObj(theIHtmlElement.style.borderBottomWidth);
                BorderWidthTop = GetWidthForObj(theIHtmlElement.style.borderTopWidth);
                BorderWidthLeft = GetWidthForObj(theIHtmlElement.style.borderLeftWidth);
                BorderWidthRight = GetWidthForObj(theIHtmlElement.style.borderRightWidth);

                if (!String.IsNullOrEmpty(theIHtmlElement.style.borderColor))
                {
                    BorderColor = theIHtmlElement.style.borderColor;
                }
                if (!String.IsNullOrEmpty(theIHtmlElement.style.borderStyle))
                {
                    BorderStyle = theIHtmlElement.style.borderStyle;
                }
                if (theIHtmlElement.style.backgroundColor != null && theIHtmlElement.style.backgroundColor.ToString() != String.Empty)
                {
                    BgColor = theIHtmlElement.style.backgroundColor.ToString();
                }

                int theCellPadding;
                // Only one integer padding parses: "4px" gives 4, while "4px 2px" fails TryParse
                // and sets nothing.
                if (!String.IsNullOrEmpty(theIHtmlElement.style.padding) && int.TryParse(theIHtmlElement.style.padding.Replace("px", String.Empty), out theCellPadding))
                {
                    CellPadding = theCellPadding;
                }

                int theWidth;
                // A percent width sets unit "%" and parses "50%" to 50; any other non-null width
                // counts as pixels, so "120px" gives 120, while "auto" sets unit "px" but leaves
                // Width null.
                if (theIHtmlElement.style.width != null)
                {
                    if (theIHtmlElement.style.width.ToString().Contains("%"))
                    {
                        WidthUnit = "%";
                        if (int.TryParse(theIHtmlElement.style.width.ToString().Replace("%", String.Empty), out theWidth))
                        {
                            Width = theWidth;
                        }
                    }
                    else
                    {
                        WidthUnit = "px";
                        if(int.TryParse(theIHtmlElement.style.width.ToString().Replace("px", String.Empty), out theWidth))
                        {
                           Width = theWidth;
                        }                        
                    }
                }

                // Same rules as width: "25%" gives 25 with "%", "40px" gives 40 with "px".
                int theHeight;
                if (theIHtmlElement.style.height != null)
                {
                    if (theIHtmlElement.style.height.ToString().Contains("%"))
                    {
                        HeightUnit = "%";
                        if (int.TryParse(theIHtmlElement.style.height.ToString().Replace("%", String.Empty), out theHeight))
                        {
                            Height = theHeight;
                        }
                    }
                    else
                    {
                        HeightUnit = "px";
                        if (int.TryParse(theIHtmlElement.style.height.ToString().Replace("px", String.Empty), out theHeight))
                        {
                            Height = theHeight;
                        }                        
                    }
                }

                if (!String.IsNullOrEmpty(theIHtmlElement.style.textAlign))
                {
                    HorizontalAlign = theIHtmlElement.style.textAlign;
                }

                // Unlike textAlign, any non-null value is kept, even when its text is empty.
                if (theIHtmlElement.style.verticalAlign != null)
                {
                    VerticalAlign = theIHtmlElement.style.verticalAlign.ToString();
                }

                // noWrap is reachable only through IHTMLTableCell; if the cast fails NoWrap keeps
                // its default false.
                var theTableCell = TheActiveHTMLElement as IHTMLTableCell;
                if (theTableCell != null)
                {
                    NoWrap = theTableCell.noWrap;
                }
                InnerHtml =  theIHtmlElement.innerHTML;
                // From here on every flagged setter records a change.
                _initialized = true;
            }
            else
            {
                _initialized = true;
            }
        }

        /// <summary>
        /// Strips "px" and parses the rest as an integer: "3px" gives 3, while null, empty, "thin",
        /// "1.5px" or "50%" give null.
        /// </summary>
        private static int? GetWidthForObj(object widthObj)
        {
            int? theWidth = null;
            int theIntWidth;
            if (widthObj != null && !String.IsNullOrEmpty(widthObj.ToString()) && int.TryParse(widthObj.ToString().Replace("px", String.Empty), out theIntWidth))
            {
                theWidth = theIntWidth;
            }
            return theWidth;

        }

        public string Title
        {
            get { return _title; }
            set
            {
                _title = value;
                if (_initialized == true)
                {
                    TitleChanged = true;
                }
            }
        }

        public string CSSStyle
        {
            get { return _cssStyle; }
            set
            {
                _cssStyle = value;
                if (_initialized == true)
                {
                    CssStyleChanged = true;
                }
            }
        }

        public string CSSClassName
        {
            get { return _cssClassName; }
            set
            {
                _cssClassName = value;
                if (_initialized == true)
                {
                    CssClassNameChanged = true;
                }
            }
        }

        public string OnClickJavascript
        {
            get { return _onClickJavascript; }
            set
            {
                _onClickJavascript = value;
                if (_initialized == true)
                {
                    OnClickJavascriptChanged = true;
                }
            }
        }

        /// <summary>
        /// Public setter: assigning another element retargets later updates without re-reading any
        /// values.
        /// </summary>
        [CLSCompliant(false)]
        public IHTMLElement TheActiveHTMLElement { get; set; }

        public string ID
        {
            get { return _id; }
            set
            {
                _id = value;
                if (_initialized == true)
                {
                    IdChanged = true;
                }
            }
        }
        public string Name
        {
            get { return _name; }
            set
            {
                _name = value;
                if (_initialized == true)
                {
                    NameChanged = true;
                }
            }
        }
        private string InnerHtml { get; set; }

        private string Align
        {
            set
            {
                if (_initialized == true)
                {
                    AlignChanged = true;
                }
            }
        }

        private string VAlign
        {
            set
            {
                if (_initialized == true)
                {
                    ValignChanged = true;
                }
            }
        }


        /// <summary>
        /// Also assigns all four sides, so after construction one assignment raises five Changed
        /// flags. The private getter lets ApplyBorderStyles read it when copying.
        /// </summary>
        public int? BorderWidth
        {
            private get { return _borderWidth; }
            set
            {
                _borderWidth = value;
                BorderWidthBottom = value;
                BorderWidthTop = value;
                BorderWidthLeft = value;
                BorderWidthRight = value;

                if (_initialized == true)
                {
                    BorderWidthChanged = true;
                }
            }
        }

        private int? BorderWidthTop
        {
            get { return _borderWidthTop; }
            set
            {
                _borderWidthTop = value;
                if (_initialized == true)
                {
                    BorderWidthTopChanged = true;
                }
            }
        }

        private int? BorderWidthBottom
        {
            get { return _borderWidthBottom; }
            set
            {
                _borderWidthBottom = value;
                if (_initialized == true)
                {
                    BorderWidthBottomChanged = true;
                }
            }
        }

        private int? BorderWidthLeft
        {
            get { return _borderWidthLeft; }
            set
            {
                _borderWidthLeft = value;
                if (_initialized == true)
                {
                    BorderWidthLeftChanged = true;
                }
            }
        }

        private int? BorderWidthRight
        {
            get { return _borderWidthRight; }
            set
            {
                _borderWidthRight = value;
                if (_initialized == true)
                {
                    BorderWidthRightChanged = true;
                }
            }
        }

        private int? CellPadding
        {
            set
            {
                if (_initialized == true)
                {
                    CellPaddingChanged = true;
                }
            }
        }

        /// <summary>
        /// A bare number; FillCssBuilder appends WidthUnit, so 120 with "px" becomes "120px", and
        /// with the default empty unit just "120".
        /// </summary>
        public int? Width
        {
            get { return _width; }
            set
            {
                _width = value;
                if (_initialized == true)
                {
                    WidthChanged = true;
                }
            }
        }

        public string WidthUnit
        {
            get { return _widthUnit; }
            set
            {
                _widthUnit = value;
                if (_initialized == true)
                {
                    WidthUnitChanged = true;
                }
            }
        }

        public int? Height
        {
            get { return _height; }
            set
            {
                _height = value;
                if (_initialized == true)
                {
                    HeightChanged = true;
                }
            }
        }

        public string HeightUnit
        {
            get { return _heightUnit; }
            set
            {
                _heightUnit = value;
                if (_initialized == true)
                {
                    HeightUnitChanged = true;
                }
            }
        }

        /// <summary>
        /// Private getter: read only inside this class, when ApplyBorderStyles copies the color to
        /// each cell's working object.
        /// </summary>
        public string BorderColor
        {
            private get { return _borderColor; }
            set
            {
                _borderColor = value;
                if (_initialized == true)
                {
                    BorderColorChanged = true;
                }
            }
        }

        public string BorderStyle
        {
            private get { return _borderStyle; }
            set
            {
                _borderStyle = value;
                if (_initialized == true)
                {
                    BorderStyleChanged = true;
                }
            }
        }

        public string BgColor
        {
            get { return _bgColor; }
            set
            {
                _bgColor = value;
                if (_initialized == true)
                {
                    BgColorChanged = true;
                }
            }
        }

        public string HorizontalAlign
        {
            get { return _horizontalAlign; }
            set
            {
                _horizontalAlign = value;
                if(_initialized)
                {
                    HorizontalAlignChanged = true;
                }
            }
        }
        public string VerticalAlign
        {
            get { return _verticalAlign; }
            set
            {
                _verticalAlign = value;
                if (_initialized)
                {
                    VerticalAlignChanged = true;
                }
            }
        }
        public bool NoWrap
        {
            get { return _noWrap; }
            set
            {
                _noWrap = value;
                if(_initialized)
                {
                    NoWrapChanged = true;
                }
            }
        }

        /// <summary>
        /// False targets just the active cell, true every cell of the enclosing table; ResetStyles
        /// sets it false and ToHtmlString turns it off while rendering.
        /// </summary>
        public bool OverrideSettingsToAllCells { get; set; }

        /// <summary>
        /// The style text is built once from this cell's values, and that same text replaces the
        /// cssText of each target, so with OverrideSettingsToAllCells every cell gets this cell's
        /// whole style, not just the changed properties.
        /// </summary>
        public void UpdateTheActiveHtmlElement()
        {
            var theStyleProperties = GetStyleProperties();
            IEnumerable<IHTMLElement> theCollectionToWorkWith = GetElementsForUpdating();

            foreach (var theHtmlElement in theCollectionToWorkWith)
            {
                DoUpdateElement(theHtmlElement,theStyleProperties);
            }
        }

        /// <summary>
        /// Unlike UpdateTheActiveHtmlElement, each target is re-read into its own TableCellElement
        /// and only the border values flagged here are copied onto it; its own style is then
        /// rebuilt, so each cell keeps its other styles. The copies happen after that object's
        /// constructor, so they raise its flags.
        /// </summary>
        public void ApplyBorderStyles()
        {
            IEnumerable<IHTMLElement> theCollectionToWorkWith = GetElementsForUpdating();
            foreach (var thehtmlElement in theCollectionToWorkWith)
            {
                var theWorkingHtmlObject = new TableCellElement(thehtmlElement);
                if (BorderColorChanged)
                {
                    theWorkingHtmlObject.BorderColor = BorderColor;
                }
                if (BorderStyleChanged)
                {
                    theWorkingHtmlObject.BorderStyle = BorderStyle;
                }
                // BorderWidth is copied first because it also sets all four sides; the per-side
                // copies after it then override any single side changed here.
                if (BorderWidthChanged)
                {
                    theWorkingHtmlObject.BorderWidth = BorderWidth;
                }
                if (BorderWidthBottomChanged)
                {
                    theWorkingHtmlObject.BorderWidthBottom = BorderWidthBottom;
                }
                if (BorderWidthTopChanged)
                {
                    theWorkingHtmlObject.BorderWidthTop = BorderWidthTop;
                }
                if (BorderWidthLeftChanged)
                {
                    theWorkingHtmlObject.BorderWidthLeft = BorderWidthLeft;
                }
                if (BorderWidthRightChanged)
                {
                    theWorkingHtmlObject.BorderWidthRight = BorderWidthRight;
                }
                var theCssStyle = theWorkingHtmlObject.GetStyleProperties();
                // Only cssText is written; class, id, title and the other attributes stay as they
                // were.
                thehtmlElement.style.cssText = theCssStyle;
            }
        }

        /// <summary>
        /// An iterator: nothing runs until enumeration, and the DOM is walked while the caller is
        /// updating cells. Yields nothing without an active element or when it is not an
        /// IHTMLTableCell.
        /// </summary>
        private IEnumerable<IHTMLElement> GetElementsForUpdating()
        {
            var theTableCell = TheActiveHTMLElement;
            if(theTableCell != null)
            {
                var theIhtmlCell = theTableCell as IHTMLTableCell;
                if (theIhtmlCell != null)
                {
                    if (!OverrideSettingsToAllCells)
                    {
                        yield return theTableCell;
                    }
                    else
                    {
                        // Walks up from the cell to the first table or body element; reaching
                        // body, or running out of parents, leaves no IHTMLTable and nothing is
                        // yielded.
                        IHTMLElement theTable = theTableCell;
                        while (theTable != null)
                        {
                            if (theTable.tagName.Equals("table", StringComparison.OrdinalIgnoreCase) ||
                                theTable.tagName.Equals("body", StringComparison.OrdinalIgnoreCase))
                            {
                                break;
                            }
                            theTable = theTable.parentElement;
                        }
                        var theIhtmlTable = theTable as IHTMLTable;

                        if (theIhtmlTable != null)
                        {
                            // Every row of that table is visited and every cell in it yielded, the
                            // active cell included.
                            var theTableRows = theIhtmlTable.rows;
                            foreach (object theRowObj in theTableRows)
                            {
                                var theTableRow = theRowObj as IHTMLTableRow;
                                if (theTableRow != null)
                                {
                                    foreach (object theCellObj in theTableRow.cells)
                                    {
                                        var theCell = theCellObj as IHTMLElement;
                                        if (theCell != null)
                                        {
                                            yield return theCell;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The same style text replaces the cell's whole cssText. noWrap, the class, the id, the
        /// name, the title and the onclick change only when the user changed them.
        /// </summary>
        private void DoUpdateElement(IHTMLElement theHtmlElement,string styleProperties)
        {
            // Elements that are not table cells are skipped entirely.
            var theHtmlCell = theHtmlElement as IHTMLTableCell;
            if (theHtmlCell == null)
            {
                return;
            }
            theHtmlElement.style.cssText = styleProperties;
            if (NoWrapChanged)
            {
                theHtmlCell.noWrap = NoWrap;
            }
            if (CssClassNameChanged)
            {
                theHtmlElement.className = CSSClassName;
            }
            if (IdChanged)
            {
                theHtmlElement.id = ID;
            }
            if (NameChanged)
            {
                // A null or empty name removes the attribute, while title and onclick are removed
                // only when null, so an empty string is written as it is.
                if (!String.IsNullOrEmpty(Name))
                {
                    theHtmlElement.setAttribute("name", Name);
                }
                else
                {
                    theHtmlElement.removeAttribute("name");
                }
            }
            if (TitleChanged)
            {
                if (Title != null)
                {
                    theHtmlElement.title = Title;
                }
                else
                {
                    theHtmlElement.removeAttribute("title");
                }
            }
            if (OnClickJavascriptChanged)
            {
                if (OnClickJavascript != null)
                {
                    theHtmlElement.onclick = OnClickJavascript;
                }
                else
                {
                    theHtmlElement.removeAttribute("onclick");
                }
            }
        }

        /// <summary>
        /// Needs a non-null TheActiveHTMLElement. The override is turned off so only the active
        /// cell is updated, and outerHTML is captured with the changes applied; those changes stay
        /// on the live element. The override flag is then restored and the innerHTML read
        /// beforehand is written back.
        /// </summary>
        public string ToHtmlString()
        {        
            var theInnerHTmlBeforeApplying = TheActiveHTMLElement.innerHTML;
            var theOldOverrideSetting = OverrideSettingsToAllCells;
            OverrideSettingsToAllCells = false;
            UpdateTheActiveHtmlElement();
            var theHtmlString = TheActiveHTMLElement.outerHTML;
            OverrideSettingsToAllCells = theOldOverrideSetting;
            TheActiveHTMLElement.innerHTML = theInnerHTmlBeforeApplying;
            return theHtmlString;
        }

        /// <summary>
        /// Assigns defaults with _initialized forced false so no Changed flag is raised, then
        /// restores the previous value; the constructor relies on this for a clean start.
        /// </summary>
        private void ResetStyles()
        {
            var theInitialized = _initialized;
            _initialized = false;
            BgColor = null;
            CSSClassName = String.Empty;
            CSSStyle = String.Empty;
            Width = null;
            WidthUnit = String.Empty;
            Height = null;
            HeightUnit = String.Empty;
            HorizontalAlign = String.Empty;
            VerticalAlign = String.Empty;
            VAlign = String.Empty;
            NoWrap = false;
            OverrideSettingsToAllCells = false;
            BorderColor = null;
            BorderStyle = null;
            BorderWidth = null;
            BorderWidthBottom = null;
            BorderWidthLeft = null;
            BorderWidthRight = null;
            BorderWidthTop = null;
            _initialized = theInitialized;
        }

        /// <summary>
        /// Returns the CSSText of a fresh CSSStyleBuilder filled by FillCssBuilder.
        /// </summary>
        private string GetStyleProperties()
        {
            var theCssStyleBuilder = new CSSStyleBuilder();
            FillCssBuilder(theCssStyleBuilder);
            return theCssStyleBuilder.CSSText;
        }

        private void FillCssBuilder(CSSStyleBuilder cssStyleBuilder)
        {
            //fill in the existing css text for default values.
            cssStyleBuilder.Parse(CSSStyle);
            // Border properties come first, then background, size and alignment, each only when
            // flagged and with an empty string when the value was cleared.
            SetBorderStyleValuesForBuilder(cssStyleBuilder);
            if (BgColorChanged)
            {
                cssStyleBuilder.SetProperty("background-color",(!String.IsNullOrEmpty(BgColor))?BgColor:String.Empty);
            }
            // Either half of a size flags the pair: Width 50 with "%" gives "50%", and a null
            // Width passes an empty string whatever the unit.
            if (WidthChanged || WidthUnitChanged)
            {
                cssStyleBuilder.SetProperty("width", (Width.HasValue) ? String.Format("{0}{1}", Width, WidthUnit) : String.Empty);
            }
            if (HeightChanged || HeightUnitChanged)
            {
                cssStyleBuilder.SetProperty("height", (Height.HasValue) ? String.Format("{0}{1}", Height, HeightUnit) : String.Empty);
            }
            if (HorizontalAlignChanged)
            {
                cssStyleBuilder.SetProperty("text-align", (!String.IsNullOrEmpty(HorizontalAlign))?HorizontalAlign:String.Empty);
            }
            if (VerticalAlignChanged)
            {
                cssStyleBuilder.SetProperty("vertical-align", (!String.IsNullOrEmpty(VerticalAlign)) ? VerticalAlign : String.Empty);
            }
        }

        private void SetBorderStyleValuesForBuilder(CSSStyleBuilder cssStyleBuilder)
        {
            if (BorderStyleChanged)
            {
                cssStyleBuilder.SetProperty("border-style", (String.IsNullOrEmpty(BorderStyle)) ? String.Empty : BorderStyle);
            }
            // Any one width flag writes all five width properties, shorthand first and then each
            // side; e.g. only BorderWidthTop set to 3 gives border-width "", top "3px" and the
            // other sides their parsed values.
            if (BorderWidthChanged || BorderWidthLeftChanged || BorderWidthRightChanged || BorderWidthTopChanged || BorderWidthBottomChanged)
            {
                SetWidthForAttribute(cssStyleBuilder, "border-width",BorderWidth);
                SetWidthForAttribute(cssStyleBuilder,"border-left-width",BorderWidthLeft); 
                SetWidthForAttribute(cssStyleBuilder,"border-right-width",BorderWidthRight); 
                SetWidthForAttribute(cssStyleBuilder,"border-top-width",BorderWidthTop); 
                SetWidthForAttribute(cssStyleBuilder,"border-bottom-width",BorderWidthBottom); 
            }
            if (BorderColorChanged)
            {
                cssStyleBuilder.SetProperty("border-color", (!String.IsNullOrEmpty(BorderColor)) ? BorderColor : String.Empty);
            }
        }

        private static void SetWidthForAttribute(CSSStyleBuilder cssStyleBuilder, string styleName, int? width)
        {
            // 3 becomes "3px"; null becomes an empty string.
            cssStyleBuilder.SetProperty(styleName, (width.HasValue) ? String.Format("{0}px", width.Value) : String.Empty);
        }

        /// <summary>
        /// Builds the full style, then passes null to SetProperty for each CSS property mapped from
        /// the given names, e.g. ["Width", "BgColor"] hits width and background-color. Names mapped
        /// to null (CSSClassName, WidthUnit, HeightUnit, NoWrap) or absent from the table, matched
        /// by exact case, change nothing.
        /// </summary>
        public string GetCssStyleWithoutProperties(IEnumerable<string> propertiesToExclude)
        {
            var thePropertyToStyleMapping = new Dictionary<string,string>(){
                                                                          {"BgColor","background-color"},
                                                                          {"CSSClassName",null},
                                                                          {"Width","width"},
                                                                          {"WidthUnit",null},
                                                                          {"Height","height"},
                                                                          {"HeightUnit",null},
                                                                          {"HorizontalAlign","text-align"},
                                                                          {"VerticalAlign","vertical-align"},
                                                                          {"NoWrap",null}
                                                                      };
            var theCssStyleBuilder = new CSSStyleBuilder();
            FillCssBuilder(theCssStyleBuilder);
            string theCssStyle;
            foreach (var theProperty in propertiesToExclude)
            {
                if(thePropertyToStyleMapping.TryGetValue(theProperty,out theCssStyle) && !String.IsNullOrEmpty(theCssStyle))
                {
                    theCssStyleBuilder.SetProperty(theCssStyle, null);
                }
            }           
            return theCssStyleBuilder.CSSText;
        }

        /// <summary>
        /// Sets each named property to null by reflection. GetProperty(string) finds only public
        /// properties, so a private or unknown name gives null and SetValue throws
        /// NullReferenceException. After construction each cleared property raises its Changed
        /// flag, so the next update writes it out as cleared.
        /// </summary>
        public void ResetStyles(IEnumerable<string> propertiesAffected)
        {
            foreach (var theProperty in propertiesAffected)
            {
                GetType().GetProperty(theProperty).SetValue(this, null, null);
            }
        }
    }
}
