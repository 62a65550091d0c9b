/*
 * Reads and writes the scroll-bar behaviour of an MSHTML element style by treating its cssText as
 * plain text. Reading runs a regex over cssText for the overflow-x, overflow-y and overflow
 * declarations and maps each word value to a ScrollBarVisibility. It then combines the x and y
 * results into one value, and uses the shorthand only when neither axis is set. Writing strips the
 * overflow, overflow-x and overflow-y declarations from cssText and appends the ones for the
 * requested value. For None, Auto, Both, Horizontal, Vertical and Default, what the setter writes
 * reads back as the same value. Each read parses cssText again, so no state is kept besides the
 * wrapped style.
 */
namespace CssHtmlUtils
{
    using System;
    using System.Text.RegularExpressions;
    using mshtml;

    internal class OverflowStyleAdapter
    {
        /// <summary>
        /// The wrapped style may be null; then reads return Default and writes do nothing.
        /// </summary>
        private readonly IHTMLStyle style;

        [CLSCompliant(false)]
        public OverflowStyleAdapter(IHTMLStyle bodyStyle)
        {
            this.style = bodyStyle;
        }

        /// <summary>
        /// Combines the per-axis results in a nested switch on x, then y. GetOverflowX and
        /// GetOverflowY only yield Default, None, Both or Auto, and pairs the setter never produces
        /// fall to Custom. For example, overflow-x: scroll with overflow-y: hidden gives
        /// Horizontal; overflow-x: hidden with no overflow-y gives Vertical; overflow-x: auto with
        /// overflow-y: hidden gives Custom.
        /// </summary>
        public QuadeTia.HtmlEditorControl.Domain.BOs.ScrollBarVisibility GetScrollBarVisibility()
        {
            QuadeTia.HtmlEditorControl.Domain.BOs.ScrollBarVisibility custom;
            switch (this.GetOverflowX())
            {
                case QuadeTia.HtmlEditorControl.Domain.BOs.ScrollBarVisibility.None:
                {
                    // x is visible or hidden: a scrolling or unset y reads as Vertical, a visible
                    // or hidden y as None, and an auto y as Custom.
                    switch (this.GetOverflowY())
                    {
                        case QuadeTia.HtmlEditorControl.Domain.BOs.ScrollBarVisibility.Both:
                        {
                            custom = QuadeTia.HtmlEditorControl.Domain.BOs.ScrollBarVisibility.Vertical;
                            break;
                        }
                        case QuadeTia.HtmlEditorControl.Domain.BOs.ScrollBarVisibility.None:
                        {
                            custom = QuadeTia.HtmlEditorControl.Domain.BOs.ScrollBarVisibility.None;
                            break;
                        }
                        case QuadeTia.HtmlEditorControl.Domain.BOs.ScrollBarVisibility.Default:
                        {
                            custom = QuadeTia.HtmlEditorControl.Domain.BOs.ScrollBarVisibility.Vertical;
                            break;
                        }
                        default:
                        {
                            custom = QuadeTia.HtmlEditorControl.Domain.BOs.ScrollBarVisibility.Custom;
                            break;
                        }
                    }
                    break;
                }
                case QuadeTia.HtmlEditorControl.Domain.BOs.ScrollBarVisibility.Both:
                {
                    // x is scroll: a scrolling or unset y reads as Both, a visible or hidden y as
                    // Horizontal, and an auto y as Custom.
                    switch (this.GetOverflowY())
                    {
                        case QuadeTia.HtmlEditorControl.Domain.BOs.ScrollBarVisibility.Both:
                        {
                            custom = QuadeTia.HtmlEditorControl.Domain.BOs.ScrollBarVisibility.Both;
                            break;
                        }
                        case QuadeTia.HtmlEditorControl.Domain.BOs.ScrollBarVisibility.None:
                        {
                            custom = QuadeTia.HtmlEditorControl.Domain.BOs.ScrollBarVisibility.Horizontal;
                            break;
                        }
                        case QuadeTia.HtmlEditorControl.Domain.BOs.ScrollBarVisibility.Default:
                        {
                            custom = QuadeTia.HtmlEditorControl.Domain.BOs.ScrollBarVisibility.Both;
                            break;
                        }
                        default:
                        {
                            custom = QuadeTia.HtmlEditorControl.Domain.BOs.ScrollBarVisibility.Custom;
                            break;
                        }
                    }
                    break;
                }
                case QuadeTia.HtmlEditorControl.Domain.BOs.ScrollBarVisibility.Auto:
                {
                    // x is auto: only a matching auto y gives Auto; any other y is a mix with no
                    // single value.
                    switch (this.GetOverflowY())
                    {
                        case QuadeTia.HtmlEditorControl.Domain.BOs.ScrollBarVisibility.Auto:
                        {
                            custom = QuadeTia.HtmlEditorControl.Domain.BOs.ScrollBarVisibility.Auto;
                            break;
                        }
                        case QuadeTia.HtmlEditorControl.Domain.BOs.ScrollBarVisibility.None:
                        case QuadeTia.HtmlEditorControl.Domain.BOs.ScrollBarVisibility.Default:
                        {
                            custom = QuadeTia.HtmlEditorControl.Domain.BOs.ScrollBarVisibility.Custom;
                            break;
                        }
                        default:
                        {
                            custom = QuadeTia.HtmlEditorControl.Domain.BOs.ScrollBarVisibility.Custom;
                            break;
                        }
                    }
                    break;
                }
                case QuadeTia.HtmlEditorControl.Domain.BOs.ScrollBarVisibility.Default:
                {
                    switch (this.GetOverflowY())
                    {
                        // Neither axis is set, so the shorthand overflow declaration decides; with
                        // no shorthand either, the result stays Default.
                        case QuadeTia.HtmlEditorControl.Domain.BOs.ScrollBarVisibility.Default:
                        {
                            custom = this.GetOverflow();
                            break;
                        }
                        case QuadeTia.HtmlEditorControl.Domain.BOs.ScrollBarVisibility.None:
                        {
                            custom = QuadeTia.HtmlEditorControl.Domain.BOs.ScrollBarVisibility.Custom;
                            break;
                        }
                        case QuadeTia.HtmlEditorControl.Domain.BOs.ScrollBarVisibility.Both:
                        {
                            custom = QuadeTia.HtmlEditorControl.Domain.BOs.ScrollBarVisibility.Default;
                            break;
                        }
                        case QuadeTia.HtmlEditorControl.Domain.BOs.ScrollBarVisibility.Auto:
                        {
                            custom = QuadeTia.HtmlEditorControl.Domain.BOs.ScrollBarVisibility.Auto;
                            break;
                        }
                        default:
                        {
                            custom = QuadeTia.HtmlEditorControl.Domain.BOs.ScrollBarVisibility.Custom;
                            break;
                        }
                    }
                    break;
                }
                default:
                {
                    custom = QuadeTia.HtmlEditorControl.Domain.BOs.ScrollBarVisibility.Custom;
                    break;
                }
            }
            return custom;
        }

        /// <summary>
        /// Removes each overflow, overflow-x and overflow-y declaration that has a word value,
        /// along with any spaces and semicolons after it. It then appends the new declaration,
        /// adding a semicolon first when the remaining text does not end in one. Example:
        /// "overflow: auto; color: red" set to Both leaves " color: red", which is trimmed and
        /// becomes "color: red;overflow: scroll".
        /// </summary>
        public void SetScrollBarVisibility(QuadeTia.HtmlEditorControl.Domain.BOs.ScrollBarVisibility visibility)
        {
            if (this.style == null)
            {
                return;
            }
            // When cssText is null or empty, the remainder is empty and the new declaration
            // becomes the whole cssText.
            string cookie = string.IsNullOrEmpty(this.style.cssText) ? string.Empty : Regex.Replace(this.style.cssText, @"\b(overflow(-(x|y)){0,1} *: *[\w]+) *;*", "", RegexOptions.Singleline | RegexOptions.Multiline | RegexOptions.Compiled | RegexOptions.IgnoreCase);
            switch (visibility)
            {
                case QuadeTia.HtmlEditorControl.Domain.BOs.ScrollBarVisibility.None:
                {
                    this.style.cssText = string.IsNullOrEmpty(cookie) ? "overflow: visible" : string.Format("{0}{1}overflow: visible", cookie.Trim(), cookie.EndsWith(";") ? string.Empty : ";");
                    return;
                }
                case QuadeTia.HtmlEditorControl.Domain.BOs.ScrollBarVisibility.Auto:
                {
                    this.style.cssText = string.IsNullOrEmpty(cookie) ? "overflow: auto" : string.Format("{0}{1}overflow: auto", cookie.Trim(), cookie.EndsWith(";") ? string.Empty : ";");
                    return;
                }
                case QuadeTia.HtmlEditorControl.Domain.BOs.ScrollBarVisibility.Both:
                {
                    this.style.cssText = string.IsNullOrEmpty(cookie) ? "overflow: scroll" : string.Format("{0}{1}overflow: scroll", cookie.Trim(), cookie.EndsWith(";") ? string.Empty : ";");
                    return;
                }
                // Horizontal needs two declarations. The first append adds overflow-x: scroll to
                // the remainder, and the second adds overflow-y: visible after it. For an empty
                // style this gives "overflow-x: scroll;overflow-y: visible".
                case QuadeTia.HtmlEditorControl.Domain.BOs.ScrollBarVisibility.Horizontal:
                {
                    cookie = string.IsNullOrEmpty(cookie) ? "overflow-x: scroll" : string.Format("{0}{1}overflow-x: scroll", cookie.Trim(), cookie.EndsWith(";") ? string.Empty : ";");
                    this.style.cssText = string.IsNullOrEmpty(cookie) ? "overflow-y: visible" : string.Format("{0}{1}overflow-y: visible", cookie.Trim(), cookie.EndsWith(";") ? string.Empty : ";");
                    return;
                }
                // Only overflow-x is written; GetScrollBarVisibility reads a hidden-or-visible x
                // with no overflow-y as Vertical.
                case QuadeTia.HtmlEditorControl.Domain.BOs.ScrollBarVisibility.Vertical:
                {
                    this.style.cssText = string.IsNullOrEmpty(cookie) ? "overflow-x: visible" : string.Format("{0}{1}overflow-x: visible", cookie.Trim(), cookie.EndsWith(";") ? string.Empty : ";");
                    return;
                }
                // Default writes back the stripped text, which leaves no inline overflow
                // declarations.
                case QuadeTia.HtmlEditorControl.Domain.BOs.ScrollBarVisibility.Default:
                {
                    this.style.cssText = cookie;
                    return;
                }
                // Any other value, Custom included, leaves cssText unchanged.
                default:
                {
                    return;
                }
            }
        }

        private QuadeTia.HtmlEditorControl.Domain.BOs.ScrollBarVisibility GetOverflowX()
        {
            return this.ParseOverflow(@"(.*?\boverflow-x *: *)([\w]+)(\b.*)");
        }

        private QuadeTia.HtmlEditorControl.Domain.BOs.ScrollBarVisibility GetOverflowY()
        {
            return this.ParseOverflow(@"(.*?\boverflow-y *: *)([\w]+)(\b.*)");
        }

        /// <summary>
        /// The shorthand pattern needs the colon, after optional spaces, right after "overflow", so
        /// it does not match overflow-x or overflow-y declarations.
        /// </summary>
        private QuadeTia.HtmlEditorControl.Domain.BOs.ScrollBarVisibility GetOverflow()
        {
            return this.ParseOverflow(@"(.*?\boverflow *: *)([\w]+)(\b.*)");
        }

        /// <summary>
        /// The lazy prefix finds the first declaration of the property, and group 2 captures its
        /// word value, which is lowered before comparing. visible and hidden map to None, scroll to
        /// Both and auto to Auto. Any other word, no match, or an exception from the regex calls
        /// (for instance a null cssText) leaves Default.
        /// </summary>
        private QuadeTia.HtmlEditorControl.Domain.BOs.ScrollBarVisibility ParseOverflow(string pattern)
        {
            if (this.style == null)
            {
                return QuadeTia.HtmlEditorControl.Domain.BOs.ScrollBarVisibility.Default;
            }
            QuadeTia.HtmlEditorControl.Domain.BOs.ScrollBarVisibility @default = QuadeTia.HtmlEditorControl.Domain.BOs.ScrollBarVisibility.Default;
            try
            {
                if (Regex.IsMatch(this.style.cssText, pattern, (RegexOptions.Singleline | RegexOptions.Multiline | RegexOptions.Compiled | RegexOptions.IgnoreCase)))
                {
                    string str = Regex.Match(this.style.cssText, pattern, (RegexOptions.Singleline | RegexOptions.Multiline | RegexOptions.Compiled | RegexOptions.IgnoreCase)).Groups[2].Value.ToLower();
                    if (str != null)
                    {
                        if ((str != "visible") && (str != "hidden"))
                        {
                            if (str == "scroll")
                            {
                                @default = QuadeTia.HtmlEditorControl.Domain.BOs.ScrollBarVisibility.Both;
                            }
                            else if (str == "auto")
                            {
                                @default = QuadeTia.HtmlEditorControl.Domain.BOs.ScrollBarVisibility.Auto;
                            }
                        }
                        else
                        {
                            @default = QuadeTia.HtmlEditorControl.Domain.BOs.ScrollBarVisibility.None;
                        }
                    }
                }
                else
                {
                    @default = QuadeTia.HtmlEditorControl.Domain.BOs.ScrollBarVisibility.Default;
                }
            }
            catch
            {
            }
            return @default;
        }
    }
}
