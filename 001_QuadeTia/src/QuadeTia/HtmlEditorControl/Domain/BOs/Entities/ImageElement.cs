/*
 * Maps an mshtml img element into plain properties that can be edited, written back onto the same
 * element, or rendered as an img tag string. The constructor reads each attribute. getTheUrl runs
 * first: it normalizes src and sets the IsLocalFilePath and IsRelativePathOrUrl flags. When the
 * element has no height or width, those flags decide whether the pixel size is read from the image
 * file on disk. UpdateTheActiveHtmlElement pushes the properties back onto TheActiveHTMLElement.
 * ToHtmlString builds markup and rewrites CSSStyle as a side effect. GetBase64DataUrlForLocalImage
 * is static and independent of any instance.
 */
using System;

namespace QuadeTia.HtmlEditorControl.Domain.BOs.Entities
{
    using System.Drawing;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Text;
    using System.Web;
    using System.IO;
    using System.Windows.Forms;
    using System.Xml.Serialization;
    using mshtml;
    using CssHtmlUtils;
    using ns7;

    /// <summary>
    /// Represents the Image object.
    /// </summary>
    public class ImageElement : IHtmlEditorElement
    {
        /// <summary>
        /// Default Parameterless Constructor
        /// </summary>
        public ImageElement()
        {
            // Parameterless Constructor
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ImageElement"/> class.
        /// </summary>
        [System.CLSCompliant(false)]
        public ImageElement(IHTMLElement theIHtmlElement, string baseUrl)
        {
            // BaseURL must be assigned before the src and size logic below, because
            // IsBaseUrlALocalFolder reads it when the dimensions are looked up on disk.
            BaseURL = baseUrl;
            TheActiveHTMLElement = theIHtmlElement;

            // For a null or non-img element, every property except BaseURL and
            // TheActiveHTMLElement stays at its default, and the write-back method repeats this
            // same tag check.
            if (theIHtmlElement != null && theIHtmlElement.tagName.Equals("img", StringComparison.OrdinalIgnoreCase))
            {
                //src
                SrcUrl = getTheUrl(theIHtmlElement, baseUrl);

                //alt
                var _alt = theIHtmlElement.getAttribute("alt", 0);
                // getAttribute yields null for a missing attribute, and an empty value is skipped
                // as well, so AlternativeText stays null rather than becoming an empty string.
                if (_alt != null && _alt.ToString() != string.Empty)
                {
                    AlternativeText = _alt.ToString();
                }

                //class
                var _class = theIHtmlElement.className; // className
                if (!string.IsNullOrEmpty(_class))
                {
                    CSSClassName = _class;
                }
                //style
                var _style = CssHelper.GetAttributeValue(theIHtmlElement.outerHTML, "style");
                // The style text is taken from the element's outer markup through CssHelper rather
                // than from the style object, so CSSStyle holds whatever style attribute text that
                // helper returns.
                if (!string.IsNullOrEmpty(_style))
                {
                    CSSStyle = _style;
                }

                //title
                var _title = theIHtmlElement.getAttribute("title", 0); //title
                if (_title != null && _title.ToString() != string.Empty)
                {
                    Title = _title.ToString();
                }

                //OnClickJavascript
                var _click = theIHtmlElement.getAttribute("onclick", 0); //onclick
                if (_click != null && _click.ToString() != string.Empty)
                {
                    OnClickJavascript = _click.ToString();
                }

                //height
                var isStyleHeightAssigned = false;
                // The inline style height wins over the height attribute; for style="height:30px"
                // height="40", Height becomes "30px" and the attribute is never read.
                if (theIHtmlElement.style != null)
                {
                    var _styleHeight = theIHtmlElement.style.height; //height
                    if (_styleHeight != null && _styleHeight.ToString() != string.Empty)
                    {
                        Height = _styleHeight.ToString();
                        isStyleHeightAssigned = true;
                    }
                }
                if (!isStyleHeightAssigned)
                {
                    var _height = theIHtmlElement.getAttribute("height", 0); //height
                    if (_height != null && _height.ToString() != string.Empty)
                    {
                        Height = _height.ToString();
                        // Despite its name, this flag also records a height taken from the
                        // attribute, and the size lookup further down relies on that.
                        isStyleHeightAssigned = true;
                    }
                }

                //width
                var isStyleWidthAssigned = false;
                if (theIHtmlElement.style != null)
                {
                    var _styleWidth = theIHtmlElement.style.width; //width 
                    if (_styleWidth != null && _styleWidth.ToString() != string.Empty)
                    {
                        Width = _styleWidth.ToString();
                        isStyleWidthAssigned = true;
                    }
                }
                if (!isStyleWidthAssigned)
                {
                    var _width = theIHtmlElement.getAttribute("width", 0); //width 
                    if (_width != null && _width.ToString() != string.Empty)
                    {
                        Width = _width.ToString();
                        isStyleWidthAssigned = true;
                    }
                }

                // The disk lookup only runs when neither dimension was found; if just one was
                // found, the other simply stays null.
                if (!isStyleHeightAssigned && !isStyleWidthAssigned)
                {
                    if (IsLocalFilePath)
                    {
                        bool? isTheBaseUrlALocalFolder;
                        string absoluteFilePath;
                        System.Drawing.Size? dimensions;
                        // A relative path had the BaseURL prefix stripped in getTheUrl, so
                        // Path.Combine puts it back to get a path that File.Exists can test.
                        if (IsRelativePathOrUrl)
                        {
                            isTheBaseUrlALocalFolder = IsBaseUrlALocalFolder();
                            // IsBaseUrlALocalFolder returns null when it cannot tell, and only a
                            // definite true lets the lookup proceed.
                            if (!string.IsNullOrEmpty(BaseURL) && isTheBaseUrlALocalFolder.HasValue && isTheBaseUrlALocalFolder.Value)
                            {
                                absoluteFilePath = Path.Combine(BaseURL, SrcUrl);
                                if (File.Exists(absoluteFilePath))
                                {
                                    dimensions = ImageTools.ImageFileSizeReader.GetImageSize(absoluteFilePath);
                                    if (dimensions.HasValue)
                                    {
                                        // Invariant culture keeps the numbers as plain digits, so
                                        // a width of 1200 becomes "1200" in every locale.
                                        Width = dimensions.Value.Width.ToString(CultureInfo.InvariantCulture);
                                        Height = dimensions.Value.Height.ToString(CultureInfo.InvariantCulture);
                                    }
                                }
                            }
                        }
                        else
                        {
                            // An absolute local path is used as-is; if the file is missing or the
                            // reader returns no size, Width and Height stay null.
                            if (File.Exists(SrcUrl))
                            {
                                dimensions = ImageTools.ImageFileSizeReader.GetImageSize(SrcUrl);
                                if (dimensions.HasValue)
                                {
                                    Width = dimensions.Value.Width.ToString(CultureInfo.InvariantCulture);
                                    Height = dimensions.Value.Height.ToString(CultureInfo.InvariantCulture);
                                }
                            }
                        }
                    }
                }

                //align
                var _align = theIHtmlElement.getAttribute("align", 0); //align
                if (_align != null && _align.ToString() != string.Empty)
                {
                    Align = _align.ToString();
                }

                //border
                var _border = theIHtmlElement.getAttribute("border", 0); //border
                if (_border != null && _border.ToString() != string.Empty)
                {
                    // Border stays null when the attribute is absent or empty, which later makes
                    // both the write-back and the rendering omit it.
                    Border = IntegerParser.ConvertToInt(_border);
                }

                //id
                var _id = theIHtmlElement.getAttribute("id", 0); //id
                if (_id != null && _id.ToString() != string.Empty)
                {
                    ID = _id.ToString();
                }
                //name
                var _name = theIHtmlElement.getAttribute("name", 0); //name
                if (_name != null && _name.ToString() != string.Empty)
                {
                    Name = _name.ToString();
                }

                try
                {
                    // BorderColor is set only when all four sides report the same color text. A
                    // null style object or a color string that ColorTranslator.FromHtml cannot
                    // parse throws; the throw is swallowed here and leaves BorderColor null.
                    if (theIHtmlElement.style.borderLeftColor.ToString() == theIHtmlElement.style.borderRightColor.ToString() &&
                    theIHtmlElement.style.borderLeftColor.ToString() == theIHtmlElement.style.borderTopColor.ToString() &&
                    theIHtmlElement.style.borderLeftColor.ToString() == theIHtmlElement.style.borderBottomColor.ToString())
                    {
                        BorderColor = ColorTranslator.FromHtml(theIHtmlElement.style.borderBottomColor.ToString()); // border color       
                    }
                }
                catch
                {
                    //Eat the Exception
                }
                try
                {
                    // As with the color, mixed per-side border styles leave BorderStyle null; any
                    // exception from the style object is swallowed.
                    if (theIHtmlElement.style.borderBottomStyle == theIHtmlElement.style.borderLeftStyle &&
                    theIHtmlElement.style.borderBottomStyle == theIHtmlElement.style.borderRightStyle &&
                    theIHtmlElement.style.borderBottomStyle == theIHtmlElement.style.borderTopStyle)
                    {
                        BorderStyle = theIHtmlElement.style.borderBottomStyle; //  border-style
                    }
                }
                catch
                {
                    //Eat the Exception
                }
            }
        }

        /// <summary>
        /// Reads each and every byte of the local image file, calculates its Base64 equivalent value and returns a string data url.
        /// </summary>
        /// <param name="imagePath">The local path of the image file.</param>
        public static string GetBase64DataUrlForLocalImage(string imagePath)
        {
            //validate the input
            string fileExtension = Path.GetExtension(imagePath);
            // Path.GetExtension returns null only when the path itself is null; a name without an
            // extension gives an empty string and passes through.
            if (fileExtension == null)
            {
                return null;
            }
            // Example: "photo.JPG" gives ".JPG", then ".jpg", then "jpg" after the dot is removed,
            // and finally "jpeg", the form the data URL's image type uses.
            fileExtension = fileExtension.ToLower();
            if (fileExtension.StartsWith("."))
            {
                fileExtension = fileExtension.Replace(".", "");
            }

            if (fileExtension == "jpg")
                fileExtension = "jpeg";
            // The whole file content is encoded through CssHelper and placed after the base64
            // marker, giving a string such as data:image/png;base64,... .
            string base64EncodedText = CssHelper.FileToBase64(imagePath);

            string result = string.Format("data:image/{0};base64,{1}", fileExtension, base64EncodedText);

            return result;
        }

        /// <summary>
        /// Gets the BaseURL attribute value.
        /// </summary>
        public string BaseURL { get; private set; }

        /// <summary>
        /// Indicates whether the image source has
        /// local file path source or not.
        /// </summary>
        public bool IsLocalFilePath { get; private set; }

        /// <summary>
        /// Indicates whether the image source starts with the base url.
        /// </summary>
        public bool IsRelativePathOrUrl { get; private set; }

        /// <summary>
        /// Gets or sets the size of the border, this property is different from the BorderWidth property.
        /// </summary>
        public int? Border { get; set; }

        /// <summary>
        /// Gets or sets the src url.
        /// </summary>
        public string SrcUrl { get; set; }

        /// <summary>
        /// Gets or sets the alignment.
        /// </summary>
        public string Align { get; set; }

        /// <summary>
        /// Gets or sets the title of the image.
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// Gets or sets the alt text.
        /// </summary>
        public string AlternativeText { get; set; }

        /// <summary>
        /// Gets or sets the css style.
        /// </summary>
        public string CSSStyle { get; set; }

        /// <summary>
        /// Gets or sets the css class name
        /// </summary>
        public string CSSClassName { get; set; }

        /// <summary>
        /// This javascript function will be executed when the user clicks, taps, this image element.
        /// The value of this property equals the 'onclick' attribute value
        /// </summary>
        public string OnClickJavascript { get; set; }

        /// <summary>
        /// Gets or sets the border style.
        /// </summary>
        public string BorderStyle { get; set; }

        /// <summary>
        /// Gets or sets the border color.
        /// </summary>
        public System.Drawing.Color? BorderColor { get; set; }

        /// <summary>
        /// Returns a string that represents the height. Possible values are: 40, 30px, 5em auto.
        /// </summary>
        public string Height { get; set; }

        /// <summary>
        /// Gets/Sets width, as a string.
        /// Possible Values: 40, 30px, 3em, auto(means automatically adjust depending upon the container width
        /// </summary>
        public string Width { get; set; }

        /// <summary>
        /// Gets or sets the underlying HTML element.
        /// </summary>
        [CLSCompliant(false)]
        public IHTMLElement TheActiveHTMLElement { get; set; }

        /// <summary>
        /// Gets or sets the text of the ID attribute of the HTML element.
        /// </summary>
        public string ID { get; set; }

        /// <summary>
        /// Gets or sets the name of the HTML element. This property corresponds to name attribute.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Writes the property values back to the underlying HTML element.
        /// </summary>
        public void UpdateTheActiveHtmlElement()
        {
            // Write-back only acts on an img element; otherwise nothing is changed.
            if (TheActiveHTMLElement != null && TheActiveHTMLElement.tagName.Equals("img", StringComparison.OrdinalIgnoreCase))
            {
                //Src
                if (!string.IsNullOrEmpty(this.SrcUrl))
                {
                    // Each text property follows one rule: a non-empty value sets the attribute
                    // and a null or empty value removes it, so clearing a property removes it from
                    // the markup.
                    TheActiveHTMLElement.setAttribute("src", this.SrcUrl, 0);
                }
                else
                {
                    TheActiveHTMLElement.removeAttribute("src", 0);
                }

                //align
                if (!string.IsNullOrEmpty(this.Align))
                {
                    TheActiveHTMLElement.setAttribute("align", this.Align, 1);
                }
                else
                {
                    TheActiveHTMLElement.removeAttribute("align", 0);
                }

                //class                
                if (!string.IsNullOrEmpty(this.CSSClassName))
                {
                    TheActiveHTMLElement.setAttribute("class", this.CSSClassName, 1);
                }
                else
                {
                    TheActiveHTMLElement.removeAttribute("class", 0);
                }

                //style                
                if (!string.IsNullOrEmpty(this.CSSStyle))
                {
                    TheActiveHTMLElement.setAttribute("style", this.CSSStyle, 1);
                }
                else
                {
                    TheActiveHTMLElement.removeAttribute("style", 0);
                }

                //onclick
                if (!string.IsNullOrEmpty(this.OnClickJavascript))
                {
                    TheActiveHTMLElement.setAttribute("onclick", this.OnClickJavascript, 1);
                }
                else
                {
                    TheActiveHTMLElement.removeAttribute("onclick", 0);
                }

                //id
                if (!string.IsNullOrEmpty(this.ID))
                {
                    TheActiveHTMLElement.setAttribute("id", this.ID, 1);
                }
                else
                {
                    TheActiveHTMLElement.removeAttribute("id", 0);
                }

                //name
                if (!string.IsNullOrEmpty(this.Name))
                {
                    TheActiveHTMLElement.setAttribute("name", this.Name, 1);
                }
                else
                {
                    TheActiveHTMLElement.removeAttribute("name", 0);
                }

                //title
                if (!string.IsNullOrEmpty(this.Title))
                {
                    TheActiveHTMLElement.setAttribute("title", this.Title, 1);
                }
                else
                {
                    TheActiveHTMLElement.removeAttribute("title", 0);
                }

                //alt
                TheActiveHTMLElement.setAttribute("alt", (this.AlternativeText ?? ""), 1);

                //height
                TheActiveHTMLElement.style.removeAttribute("height", 0);
                if (!string.IsNullOrEmpty(this.Height))
                {
                    TheActiveHTMLElement.setAttribute("height", this.Height, 1);
                }
                else
                {
                    TheActiveHTMLElement.removeAttribute("height", 0);
                }

                //width
                TheActiveHTMLElement.style.removeAttribute("width", 0);
                if (!string.IsNullOrEmpty(this.Width))
                {
                    TheActiveHTMLElement.setAttribute("width", this.Width, 1);
                }
                else
                {
                    TheActiveHTMLElement.removeAttribute("width", 0);
                }

                //border size
                if (this.Border.HasValue)
                {
                    // The border attribute receives the integer itself; a null Border removes the
                    // attribute.
                    TheActiveHTMLElement.setAttribute("border", this.Border.Value, 1);
                }
                else
                {
                    TheActiveHTMLElement.removeAttribute("border", 0);
                }




                //border color

                if (this.BorderColor.HasValue)
                {
                    // The borderColor shorthand sets all four sides at once, matching the
                    // constructor, which only reads a color when all four sides agree.
                    TheActiveHTMLElement.style.borderColor = ColorTranslator.ToHtml(this.BorderColor.Value);
                }
                else
                {
                    TheActiveHTMLElement.style.removeAttribute("border-color", 0);
                }

                //border style
                if (!string.IsNullOrEmpty(this.BorderStyle))
                {

                    // borderStyle is likewise a shorthand for all four sides, so a style read back
                    // by the constructor round-trips unchanged.
                    TheActiveHTMLElement.style.borderStyle = this.BorderStyle;
                }
                else
                {
                    TheActiveHTMLElement.style.removeAttribute("border-style", 0);
                }
            }
        }

        /// <summary>
        /// Renders the image as an HTML img tag.
        /// </summary>
        /// <returns>The HTML markup of the image.</returns>
        public string ToHtmlString()
        {
            // Attribute values are HTML-encoded before being inserted into the tag.
            List<string> allTheAttributes = new List<string>();
            // Attributes are emitted in a fixed order: src, title, align, alt, class, onclick,
            // height, width, id, name, border, then style last, because the steps in between can
            // still change CSSStyle.
            if (!string.IsNullOrEmpty(this.SrcUrl))
            {
                allTheAttributes.Add(string.Format("src=\"{0}\"", HttpUtility.HtmlEncode(this.SrcUrl)));
            }
            if (!string.IsNullOrEmpty(this.Title))
            {
                allTheAttributes.Add(string.Format("title=\"{0}\"", HttpUtility.HtmlEncode(this.Title)));
            }
            if (!string.IsNullOrEmpty(this.Align))
            {
                allTheAttributes.Add(string.Format("align=\"{0}\"", HttpUtility.HtmlEncode(this.Align)));
            }

            // alt is always emitted, so the list is never empty and the output is at least <img
            // alt="" />.
            allTheAttributes.Add(string.Format("alt=\"{0}\"", HttpUtility.HtmlEncode(this.AlternativeText ?? string.Empty)));

            if (!string.IsNullOrEmpty(this.CSSClassName))
            {
                allTheAttributes.Add(string.Format("class=\"{0}\"", HttpUtility.HtmlEncode(this.CSSClassName)));
            }
            if (!string.IsNullOrEmpty(this.OnClickJavascript))
            {
                allTheAttributes.Add(string.Format("onclick=\"{0}\"", HttpUtility.HtmlEncode(this.OnClickJavascript)));
            }
            if (!string.IsNullOrEmpty(this.Height))
            {
                allTheAttributes.Add(string.Format("height=\"{0}\"", HttpUtility.HtmlEncode(this.Height)));
                // This assigns to the CSSStyle property itself, so rendering changes the object.
                // For Height "40" and CSSStyle "height:10px;color:red", the tag gets height="40"
                // and the stored style loses its height entry.
                CSSStyle = CssHelper.RemoveStyleProperty(CSSStyle, "height");
            }
            if (!string.IsNullOrEmpty(this.Width))
            {
                allTheAttributes.Add(string.Format("width=\"{0}\"", HttpUtility.HtmlEncode(this.Width)));
                CSSStyle = CssHelper.RemoveStyleProperty(CSSStyle, "width");
            }

            if (!string.IsNullOrEmpty(this.ID))
            {
                allTheAttributes.Add(string.Format("id=\"{0}\"", HttpUtility.HtmlEncode(this.ID)));
            }
            if (!string.IsNullOrEmpty(this.Name))
            {
                allTheAttributes.Add(string.Format("name=\"{0}\"", HttpUtility.HtmlEncode(this.Name)));
            }

            if (this.Border.HasValue)
            {
                // Border is an integer, so it is formatted without HTML encoding.
                allTheAttributes.Add(string.Format("border=\"{0}\"", this.Border.Value));
            }

            if (this.BorderColor.HasValue)
            {
                // Border color and style have no attribute form here; they are merged into
                // CSSStyle through CssHelper, again changing the stored property.
                CSSStyle = CssHelper.SetStyleProperty(CSSStyle, "border-color", ColorTranslator.ToHtml(this.BorderColor.Value));
            }

            if (!string.IsNullOrEmpty(this.BorderStyle))
            {
                CSSStyle = CssHelper.SetStyleProperty(CSSStyle, "border-style", this.BorderStyle);
            }

            // The style attribute is written only after all the changes above, and is dropped
            // entirely if the resulting style text is empty.
            if (!string.IsNullOrEmpty(CSSStyle))
            {
                allTheAttributes.Add(string.Format("style=\"{0}\"", HttpUtility.HtmlEncode(CSSStyle)));
            }

            // Example: SrcUrl "a.png" and Width "40", with nothing else set, render as <img
            // src="a.png" alt="" width="40" />.
            string strAllTheAttributes = string.Join(" ", allTheAttributes.ToArray());

            StringBuilder resultString = new StringBuilder("<img");
            resultString.Append(" ").Append(strAllTheAttributes).Append(" />");

            return resultString.ToString();

        }

        /// <summary>
        /// Reads the src attribute and normalizes it to a path or url.
        /// </summary>
        private string getTheUrl(IHTMLElement passedElement, string baseUrl)
        {
            try
            {
                // A missing src returns an empty string, leaving both path flags false.
                var tempStr = passedElement.getAttribute("src", 0); // src

                if (tempStr == null)
                {
                    return string.Empty;
                }

                string result = tempStr.ToString();
                // The editor may report src with an "about:" prefix; "about:images/a.png" becomes
                // "images/a.png".
                if (result.ToLower().StartsWith("about:", StringComparison.OrdinalIgnoreCase))
                {
                    result = result.Remove(0, "about:".Length);
                }
                // A src starting with three slashes after "http:" has that prefix dropped, leaving
                // the rest of the path.
                if (result.ToLower().StartsWith("http:///", StringComparison.OrdinalIgnoreCase))
                {
                    result = result.Remove(0, "http:///".Length);
                }
                if (result.ToLower().StartsWith("file:///", StringComparison.OrdinalIgnoreCase))
                {
                    this.IsLocalFilePath = true;
                    result = CssHelper.FileUriToPath(result);
                }

                if (!string.IsNullOrEmpty(baseUrl) && result.ToLower().StartsWith(baseUrl.ToLower()))
                {
                    this.IsRelativePathOrUrl = true;
                    result = result.Replace(baseUrl, string.Empty);
                }
                // Flags set before a failure stay set, because the catch below only replaces the
                // returned value with an empty string.
                return result;
            }
            catch
            {
                //Suppress any exception.
                return string.Empty;
            }
        }

        /// <summary>
        /// Attempts finding out, whether the BaseURL is a URL or a local file path.
        /// </summary>
        public bool? IsBaseUrlALocalFolder()
        {
            // Three answers are possible: null means unknown, false means a URL, and true means an
            // existing folder.
            if (string.IsNullOrEmpty(this.BaseURL))
            {
                return null;
            }
            if (this.BaseURL.Contains(@"://"))
            {
                return false;
            }
            // Only backslash paths are checked on disk; "C:/site" with forward slashes falls
            // through and returns null even if the folder exists.
            if (this.BaseURL.Contains(@"\"))
            {
                if (Directory.Exists(this.BaseURL))
                {
                    return true;
                }
            }
            return null; //we don't know
        }
    }
}
