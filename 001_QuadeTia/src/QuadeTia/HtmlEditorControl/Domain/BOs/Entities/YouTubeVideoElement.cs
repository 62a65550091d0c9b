/*
 * Maps a YouTube iframe in the MSHTML editor document to editable properties and back. The element
 * constructor reads src, class, size and inline style from an existing iframe.
 * UpdateTheActiveHtmlElement writes the properties back onto that same wrapped element, while
 * ToHtmlString builds new markup from them. Both output paths rebuild src in the embed form: they
 * pull the video id out of URL with the same regular expression and take the scheme from URL
 * through UrlScheme. Width and Height are kept apart from CSSStyle and are written as attributes.
 */
using System;
using System.Collections.Generic;
using System.Text;
using mshtml;
using System.Text.RegularExpressions;
using System.Web;
using CssHtmlUtils;

namespace QuadeTia.HtmlEditorControl.Domain.BOs.Entities
{
    public class YouTubeVideoElement : IHtmlEditorElement
    {
        #region Constructors

        /// <summary>
        /// Leaves every property null, so ToHtmlString emits only frameborder and allowfullscreen
        /// until URL and the other properties are set.
        /// </summary>
        public YouTubeVideoElement() { }

        [CLSCompliant(false)]
        public YouTubeVideoElement(IHTMLElement theIHTMLElement)
        {
            // The element is kept even when it is not a YouTube iframe; in that case every other
            // property stays null.
            TheActiveHTMLElement = theIHTMLElement;
            if (theIHTMLElement != null && theIHTMLElement.tagName.Equals("iframe", StringComparison.OrdinalIgnoreCase))
            {
                object attributeValue = theIHTMLElement.getAttribute("src");
                if (attributeValue != null)
                {
                    string val = attributeValue.ToString();
                    // A case-insensitive substring test on the raw src, so any iframe whose src
                    // contains youtube.com anywhere qualifies, including the embed form this class
                    // writes.
                    if (val.ToLower().Contains("youtube.com"))
                    {
                        URL = val;
                        string className = theIHTMLElement.className;
                        if (!string.IsNullOrEmpty(className))
                        {
                            CSSClassName = className;
                        }

                        // The inline style width wins over the width attribute:
                        // style="width:560px" with width="300" gives Width "560px". The attribute
                        // is read only when the style value is null or empty.
                        bool IsSet = false;
                        object widthObject;
                        if (theIHTMLElement.style != null)
                        {
                            widthObject = theIHTMLElement.style.width;
                            if (widthObject != null)
                            {
                                if (widthObject.ToString() != string.Empty)
                                {
                                    Width = widthObject.ToString();
                                    IsSet = true;
                                }
                            }
                        }
                        if (!IsSet)
                        {
                            widthObject = theIHTMLElement.getAttribute("width");
                            if (widthObject != null)
                                if (widthObject.ToString() != string.Empty)
                                {
                                    Width = widthObject.ToString();
                                }
                        }


                        // Height follows the same order as width: the inline style first, then the
                        // attribute as a fallback.
                        bool IsSetHeight = false;
                        object heightObject;
                        if (theIHTMLElement.style != null)
                        {
                            heightObject = theIHTMLElement.style.height;
                            if (heightObject != null)
                            {
                                if (heightObject.ToString() != string.Empty)
                                {
                                    Height = heightObject.ToString();
                                    IsSetHeight = true;
                                }
                            }
                        }
                        if (!IsSetHeight)
                        {
                            heightObject = theIHTMLElement.getAttribute("height");
                            if (heightObject != null)
                                if (heightObject.ToString() != string.Empty)
                                {
                                    Height = heightObject.ToString();
                                }
                        }

                        // The style attribute is read from outerHTML with height and width
                        // stripped out, so CSSStyle holds only the remaining declarations and size
                        // is carried by Width and Height.
                        string p = CssHelper.GetAttributeValue(theIHTMLElement.outerHTML, "style");
                        if (!string.IsNullOrEmpty(p))
                        {
                            p = CssHelper.RemoveStyleProperty(p, "height");
                            p = CssHelper.RemoveStyleProperty(p, "width");
                            CSSStyle = p;
                        }

                    }
                }
            }
        }
        #endregion Constructors

        #region IHtmlEditorElement Members

        [CLSCompliant(false)]
        public IHTMLElement TheActiveHTMLElement { get; set; }
        /// <summary>
        /// Writes the properties back only when the wrapped element is still an iframe whose
        /// current src contains youtube.com; otherwise the element is left unchanged.
        /// </summary>
        public void UpdateTheActiveHtmlElement()
        {
            if (TheActiveHTMLElement != null && TheActiveHTMLElement.tagName.Equals("iframe", StringComparison.OrdinalIgnoreCase))
            {
                object attributeValue = TheActiveHTMLElement.getAttribute("src");
                if (attributeValue != null)
                {
                    string val = attributeValue.ToString();
                    if (val.ToLower().Contains("youtube.com"))
                    {
                        var m = string.Empty;
                        try
                        {
                            m = Regex.Match(URL, @"youtu(?:\.be|be\.com)/(?:.*v(?:/|=)|(?:.*/)?)([a-zA-Z0-9-_]+)", RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.Singleline).Groups[1].Value;
                        }
                        catch { }

                        string u = UrlScheme() + "://www.youtube.com/embed/" + m;
                        TheActiveHTMLElement.setAttribute("src", u, 0);

                        // Size is cleared from the inline style before the attribute is set or
                        // removed, so after this step width and height are not left in both
                        // places.
                        TheActiveHTMLElement.style.removeAttribute("height", 0);
                        if (!string.IsNullOrEmpty(Height))
                        {
                            TheActiveHTMLElement.setAttribute("height", Height, 1);
                        }
                        else
                        {
                            TheActiveHTMLElement.removeAttribute("height", 0);
                        }

                        TheActiveHTMLElement.style.removeAttribute("width", 0);
                        if (!string.IsNullOrEmpty(Width))
                        {
                            TheActiveHTMLElement.setAttribute("width", Width, 1);
                        }
                        else
                        {
                            TheActiveHTMLElement.removeAttribute("width", 0);
                        }

                        // Setting cssText replaces the whole inline style, and an empty CSSStyle
                        // removes the style attribute entirely.
                        if (!string.IsNullOrEmpty(CSSStyle))
                        {
                            TheActiveHTMLElement.style.cssText = CSSStyle;
                        }
                        else
                        {
                            TheActiveHTMLElement.removeAttribute("style", 0);
                        }

                        // An empty class name removes the attribute instead of leaving class="".
                        if (!string.IsNullOrEmpty(CSSClassName))
                        {
                            TheActiveHTMLElement.className = CSSClassName;
                        }
                        else
                        {
                            TheActiveHTMLElement.removeAttribute("class", 0);
                        }
                    }
                }
            }
        }
        public string ID { get; set; }
        public string Name { get; set; }
        public string CSSStyle { get; set; }
        public string CSSClassName { get; set; }
        public string OnClickJavascript { get; set; }
        public string Title { get; set; }
        /// <summary>
        /// Builds iframe markup with a closing tag; the src is always rebuilt on the embed path from the
        /// extracted id. Attribute values are HTML-encoded.
        /// </summary>
        public string ToHtmlString()
        {
            // Stays null when URL is null, because Match then throws and the catch ignores it; src
            // is skipped in that case anyway.
            string p = null;

            try
            {
                p = Regex.Match(URL, @"youtu(?:\.be|be\.com)/(?:.*v(?:/|=)|(?:.*/)?)([a-zA-Z0-9-_]+)", RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.Singleline).Groups[1].Value;

            }
            catch { }

            // Attributes are collected in a fixed order and joined with single spaces, so the same
            // property values always give the same markup.
            var allValidAttributes = new List<string>();

            if (!string.IsNullOrEmpty(URL))
            {
                // The scheme follows URL, so an https URL keeps https, while a relative or
                // unparsable URL falls back to http.
                allValidAttributes.Add(string.Format("src=\"{0}{1}{2}{3}\"", UrlScheme(), "://", "www.youtube.com/embed/", p));
            }

            if (!string.IsNullOrEmpty(Title))
            {
                allValidAttributes.Add(string.Format("title=\"{0}\"", HttpUtility.HtmlEncode(Title)));
            }

            if (!string.IsNullOrEmpty(CSSClassName))
            {
                allValidAttributes.Add(string.Format("class=\"{0}\"", HttpUtility.HtmlEncode(CSSClassName)));
            }


            if (!string.IsNullOrEmpty(Height))
            {
                allValidAttributes.Add(string.Format("height=\"{0}\"", HttpUtility.HtmlEncode(Height)));
                // This also removes height from the instance's own CSSStyle, so the size lives
                // only in the attribute and any later call sees the trimmed style.
                CSSStyle = CssHelper.RemoveStyleProperty(CSSStyle, "height");

            }

            if (!string.IsNullOrEmpty(Width))
            {
                allValidAttributes.Add(string.Format("width=\"{0}\"", HttpUtility.HtmlEncode(Width)));
                CSSStyle = CssHelper.RemoveStyleProperty(CSSStyle, "width");

            }


            if (!string.IsNullOrEmpty(ID))
            {
                allValidAttributes.Add(string.Format("id=\"{0}\"", HttpUtility.HtmlEncode(ID)));
            }

            if (!string.IsNullOrEmpty(Name))
            {
                allValidAttributes.Add(string.Format("name=\"{0}\"", HttpUtility.HtmlEncode(Name)));
            }

            // Emitted after the removals above, so it no longer contains height or width whenever
            // Height or Width was set.
            if (!string.IsNullOrEmpty(CSSStyle))
            {
                allValidAttributes.Add(string.Format("style=\"{0}\"", HttpUtility.HtmlEncode(CSSStyle)));
            }

            // frameborder and allowfullscreen are added whatever the property values are.
            allValidAttributes.Add("frameborder=\"0\"");
            allValidAttributes.Add("allowfullscreen=\"allowfullscreen\"");

            string elementAttribtues = string.Join(" ", allValidAttributes.ToArray());

            var sb = new StringBuilder("<iframe");

            sb.Append(" ").Append(elementAttribtues).Append("></iframe>");


            return sb.ToString();
        }


        #endregion

        /// <summary>
        /// The scheme of URL; http when URL is null or not absolute, since the Uri constructor then
        /// throws.
        /// </summary>
        private string UrlScheme()
        {
            try
            {
                return new Uri(URL).Scheme;
            }
            catch (Exception)
            {
                return "http";
            }
        }

        /// <summary>
        /// The address as given; both output paths read only its scheme and the video id from it.
        /// </summary>
        public string URL { get; set; }
        public string Width { get; set; }
        public string Height { get; set; }
    }
}
