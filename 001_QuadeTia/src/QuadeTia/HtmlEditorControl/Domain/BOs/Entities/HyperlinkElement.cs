/*
 * Models one hyperlink for editing. The constructor fills the properties from a live MSHTML
 * element, either an anchor or an image, or else from a fragment of selected HTML; getTheUrl
 * normalises an anchor's href and records whether it is a local file or relative to BaseURL.
 * UpdateTheActiveHtmlElement writes the properties back onto the live anchor, while ToHtmlString
 * renders them as new anchor markup. IsBaseUrlALocalFolder classifies BaseURL on its own.
 */
#region

using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using App.TextEncoding;
using CssHtmlUtils;
using mshtml;

#endregion

// ReSharper disable once CheckNamespace
namespace QuadeTia.HtmlEditorControl.Domain.BOs.Entities
{
    public class HyperlinkElement : IHtmlEditorElement
    {
        /// <summary>
        /// Leaves every property null or false. BaseURL has a private setter, so for an instance
        /// made here IsBaseUrlALocalFolder always returns null.
        /// </summary>
        public HyperlinkElement()
        {
        }

        [System.CLSCompliant(false)]
        public HyperlinkElement(IHTMLElement theIHtmlElement, string selectedHtml, string baseUrl)
        {
            BaseURL = baseUrl;

            TheActiveHTMLElement = theIHtmlElement;

            // The attribute reads below assign a property only when the value is non-null and
            // non-empty, so a missing attribute leaves its property null; only Title and Target
            // are trimmed.
            if (theIHtmlElement != null && theIHtmlElement.tagName.Equals("a", StringComparison.OrdinalIgnoreCase))
            {
                HrefUrl = getTheUrl(theIHtmlElement, baseUrl);

                object o = theIHtmlElement.getAttribute("title", 0);
                if (o != null && o.ToString() != string.Empty)
                {
                    Title = o.ToString().Trim();
                }

                string s = theIHtmlElement.className;
                if (!string.IsNullOrEmpty(s))
                {
                    CSSClassName = s;
                }

                // The style value is taken by parsing the element's outerHTML text for the style
                // attribute, rather than through getAttribute.
                string style = CssHelper.GetAttributeValue(theIHtmlElement.outerHTML, "style");
                if (!string.IsNullOrEmpty(style))
                {
                    CSSStyle = style;
                }

                o = theIHtmlElement.getAttribute("onclick", 0);
                if (o != null && o.ToString() != string.Empty)
                {
                    OnClickJavascript = o.ToString();
                }

                o = theIHtmlElement.getAttribute("id", 0);
                if (o != null && o.ToString() != string.Empty)
                {
                    ID = o.ToString();
                }

                o = theIHtmlElement.getAttribute("name", 0);
                if (o != null && o.ToString() != string.Empty)
                {
                    Name = o.ToString();
                }

                o = theIHtmlElement.getAttribute("target", 0);
                if (o != null && o.ToString() != string.Empty)
                {
                    Target = o.ToString().Trim();
                }

                // The inner markup is cleaned with all three filters switched on, so InnerHtml
                // holds the cleaned HTML, not the raw innerHTML.
                InnerHtml = HtmlDocumentFactory.CleanDocument(new HtmlCleanupOptions(theIHtmlElement.innerHTML)
                    {
                        FilterForInlineSpellCheck = true,
                        FilterForTableCellMerging = true,
                        FilterForZeroBorderTable = true
                    });
            }
            else if (theIHtmlElement != null && theIHtmlElement.tagName.Equals("img", StringComparison.OrdinalIgnoreCase))
            {
                // For an image, the whole tag becomes InnerHtml, making the image the link
                // content; HrefUrl stays null and no attributes are read.
                InnerHtml = HtmlDocumentFactory.CleanDocument(new HtmlCleanupOptions(theIHtmlElement.outerHTML)
                    {
                        FilterForInlineSpellCheck = true,
                        FilterForTableCellMerging = true,
                        FilterForZeroBorderTable = true
                    });
            }
            else
            {
                // A null or whitespace-only selection leaves HrefUrl and InnerHtml null.
                if (selectedHtml != null && selectedHtml.Trim() != string.Empty)
                {
                    var doc = HtmlDocumentFactory.CreateDocument(selectedHtml);

                    // Only the first anchor with an href anywhere in the fragment is used, and its
                    // inner HTML replaces the selection, so text outside it is dropped. For
                    // example, "see <a href='p.htm'>page</a>" gives HrefUrl p.htm and InnerHtml
                    // page.
                    var node = doc.DocumentNode.SelectSingleNode("//a[@href]");
                    bool isHrefFound = false;
                    if (node != null)
                    {
                        var attr = node.Attributes["href"];
                        if (attr != null)
                        {
                            HrefUrl = attr.Value;
                            isHrefFound = true;
                        }

                        InnerHtml = node.InnerHtml;
                    }

                    // Without such an anchor, the whole selection becomes the link text and
                    // HrefUrl stays null.
                    if (!isHrefFound)
                    {
                        InnerHtml = selectedHtml;
                    }
                }
            }
        }

        /// <summary>
        /// Turns the href attribute into the value shown for editing and sets IsLocalFilePath and
        /// IsRelativePathOrUrl. When href is missing or any step throws, it returns an empty string
        /// and leaves both flags unchanged.
        /// </summary>
        private string getTheUrl(IHTMLElement passedElement, string baseUrl)
        {
            try
            {
                var localFilePath = false;
                bool relative = false;
                object value = passedElement.getAttribute("href", 0);
                if (value == null)
                {
                    return string.Empty;
                }

                string attVal = value.ToString();

                if (attVal.ToLower().StartsWith("about:", StringComparison.OrdinalIgnoreCase))
                {
                    attVal = attVal.Remove(0, "about:".Length);
                }

                if (attVal.ToLower().StartsWith("http:///", StringComparison.OrdinalIgnoreCase))
                {
                    attVal = attVal.Remove(0, "http:///".Length);
                }

                if (attVal.ToLower().StartsWith("file:///", StringComparison.OrdinalIgnoreCase))
                {
                    localFilePath = true;
                    attVal = attVal.Replace("file:///", string.Empty);
                    attVal = attVal.Replace("/", "\\");
                    attVal = HttpUtility.UrlDecode(attVal);
                }

                // This prefix match ignores case. With base "C:\Site\", the value
                // "C:\Site\img\a.htm" becomes "img\a.htm" and is marked relative.
                if (!string.IsNullOrEmpty(baseUrl) && attVal.ToLower().StartsWith(baseUrl.ToLower()))
                {
                    relative = true;
                    attVal = attVal.Substring(Math.Min(baseUrl.Length, attVal.Length));
                }
                else if (!string.IsNullOrEmpty(baseUrl) && !attVal.ToLower().StartsWith("http://") &&
                         !attVal.ToLower().StartsWith("https://") &&
                         !Regex.IsMatch(attVal, @"^[a-zA-Z]:\\", RegexOptions.Multiline | RegexOptions.Singleline))
                {
                    // Any value that is not http, https or a drive-letter path such as "C:\"
                    // counts as relative, but only when a base URL was given; with an empty base,
                    // nothing is marked relative.
                    relative = true;
                }

                IsLocalFilePath = localFilePath;
                IsRelativePathOrUrl = relative;

                return attVal;
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Determines whether base URL represents a local folder or a web address
        /// </summary>
        /// <returns>True if base URL is a local folder, false if it's a web address. Null, if it cannot be determined.</returns>
        public bool? IsBaseUrlALocalFolder()
        {
            if (string.IsNullOrEmpty(BaseURL))
            {
                return null;
            }

            if (BaseURL.Contains("://"))
            {
                return false;
            }

            // True requires both a backslash and a folder that exists on disk at the time of the
            // call. So "C:\Missing", if it does not exist, or "pages/site" with forward slashes,
            // falls through to null.
            if (BaseURL.Contains("\\") && Directory.Exists(BaseURL))
            {
                return true;
            }

            return null;
        }

        public string BaseURL { get; private set; }
        /// <summary>
        /// Both flags are written only by getTheUrl, so they stay false unless the anchor branch of
        /// the constructor ran.
        /// </summary>
        public bool IsLocalFilePath { get; private set; }
        public bool IsRelativePathOrUrl { get; private set; }
        public string HrefUrl { get; set; }
        public string Target { get; set; }
        public string Title { get; set; }
        public string InnerHtml { get; set; }
        public string CSSStyle { get; set; }
        public string CSSClassName { get; set; }
        public string OnClickJavascript { get; set; }

        [System.CLSCompliant(false)]
        public IHTMLElement TheActiveHTMLElement { get; set; }

        public string ID { get; set; }
        public string Name { get; set; }

        public void UpdateTheActiveHtmlElement()
        {
            // Does nothing unless the active element is an anchor, so a link built from an image
            // or from a selection is not written back here.
            if (TheActiveHTMLElement != null && TheActiveHTMLElement.tagName.Equals("a", StringComparison.OrdinalIgnoreCase))
            {
                string innerHTML = InnerHtml;
                if (innerHTML == null)
                {
                    innerHTML = HrefUrl;
                }
                else
                {
                    innerHTML = innerHTML.Trim();
                    if (innerHTML.Equals(string.Empty))
                    {
                        innerHTML = HrefUrl;
                    }
                }

                TheActiveHTMLElement.innerHTML = innerHTML;

                if (!string.IsNullOrEmpty(HrefUrl))
                {
                    string temp = HrefUrl.StartsWith("www.", true, CultureInfo.InvariantCulture)
                              ? string.Format("http://{0}", HrefUrl)
                              : HrefUrl;

                    TheActiveHTMLElement.setAttribute("href", temp, 0);
                }
                else
                {
                    TheActiveHTMLElement.removeAttribute("href", 0);
                }

                // Each remaining attribute is set when its property is non-empty and removed
                // otherwise, so clearing a property deletes that attribute from the live element.
                if (!string.IsNullOrEmpty(CSSClassName))
                {
                    TheActiveHTMLElement.setAttribute("class", CSSClassName, 1);
                }
                else
                {
                    TheActiveHTMLElement.removeAttribute("class", 0);
                }

                if (!string.IsNullOrEmpty(CSSStyle))
                {
                    TheActiveHTMLElement.setAttribute("style", CSSStyle, 1);
                }
                else
                {
                    TheActiveHTMLElement.removeAttribute("style", 0);
                }

                if (!string.IsNullOrEmpty(OnClickJavascript))
                {
                    TheActiveHTMLElement.setAttribute("onclick", OnClickJavascript, 1);
                }
                else
                {
                    TheActiveHTMLElement.removeAttribute("onclick", 0);
                }

                if (!string.IsNullOrEmpty(ID))
                {
                    TheActiveHTMLElement.setAttribute("id", ID, 1);
                }
                else
                {
                    TheActiveHTMLElement.removeAttribute("id", 0);
                }

                if (!string.IsNullOrEmpty(Name))
                {
                    TheActiveHTMLElement.setAttribute("name", Name, 1);
                }
                else
                {
                    TheActiveHTMLElement.removeAttribute("name", 0);
                }

                if (!string.IsNullOrEmpty(Target))
                {
                    TheActiveHTMLElement.setAttribute("target", Target, 1);
                }
                else
                {
                    TheActiveHTMLElement.removeAttribute("target", 0);
                }

                if (!string.IsNullOrEmpty(Title))
                {
                    TheActiveHTMLElement.setAttribute("title", Title, 1);
                }
                else
                {
                    TheActiveHTMLElement.removeAttribute("title", 0);
                }
            }
        }

        /// <summary>
        /// Builds new anchor markup from the properties rather than from the live element.
        /// Attributes come out in the fixed order href, title, class, style, onclick, id, name,
        /// target, and empty ones are skipped.
        /// </summary>
        public string ToHtmlString()
        {
            var properties = new List<string>();
            if (!string.IsNullOrEmpty(HrefUrl))
            {
                var hrefTempVal = HrefUrl.StartsWith("www.", true, CultureInfo.InvariantCulture)
                              ? string.Format("http://{0}", HrefUrl)
                              : HrefUrl;
                // Values are HTML-encoded so that quotes and angle brackets stay inside the attribute.
                properties.Add(string.Format("href=\"{0}\"", HttpUtility.HtmlEncode(hrefTempVal)));
            }

            if (!string.IsNullOrEmpty(Title))
            {
                properties.Add(string.Format("title=\"{0}\"", HttpUtility.HtmlEncode(Title)));
            }

            if (!string.IsNullOrEmpty(CSSClassName))
            {
                properties.Add(string.Format("class=\"{0}\"", HttpUtility.HtmlEncode(CSSClassName)));
            }

            if (!string.IsNullOrEmpty(CSSStyle))
            {
                properties.Add(string.Format("style=\"{0}\"", HttpUtility.HtmlEncode(CSSStyle)));
            }

            if (!string.IsNullOrEmpty(OnClickJavascript))
            {
                properties.Add(string.Format("onclick=\"{0}\"", HttpUtility.HtmlEncode(OnClickJavascript)));
            }

            if (!string.IsNullOrEmpty(ID))
            {
                properties.Add(string.Format("id=\"{0}\"", HttpUtility.HtmlEncode(ID)));
            }

            if (!string.IsNullOrEmpty(Name))
            {
                properties.Add(string.Format("name=\"{0}\"", HttpUtility.HtmlEncode(Name)));
            }

            if (!string.IsNullOrEmpty(Target))
            {
                properties.Add(string.Format("target=\"{0}\"", HttpUtility.HtmlEncode(Target)));
            }

            string atts = string.Join(" ", properties.ToArray());

            // The link text uses the same fallback as UpdateTheActiveHtmlElement and is inserted
            // without encoding. For example, with HrefUrl "p.htm", Title "Home" and no InnerHtml,
            // the result is <a href="p.htm" title="Home">p.htm</a>.
            string innerHTML = InnerHtml;
            if (innerHTML == null)
            {
                innerHTML = HrefUrl;
            }
            else
            {
                innerHTML = innerHTML.Trim();
                if (innerHTML.Equals(string.Empty))
                {
                    innerHTML = HrefUrl;
                }
            }

            var html = new StringBuilder("<a");
            // The space is appended even when there are no attributes, giving "<a >text</a>"; if
            // InnerHtml and HrefUrl are both null, the result is "<a ></a>".
            html.Append(" ").Append(atts).Append(">").Append(innerHTML).Append("</a>");

            return html.ToString();
        }
    }
}
