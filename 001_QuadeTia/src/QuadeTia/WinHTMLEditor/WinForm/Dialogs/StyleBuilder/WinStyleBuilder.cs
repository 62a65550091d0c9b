/*
 * Builds one inline CSS style through four tabbed StylePage instances that are all handed the same
 * CSSStyleBuilder. ParseStyleArgument loads the builder with the caller's text and, under no
 * tolerance, refuses a property that no page lists. OnFilling reads the builder back into a
 * name-to-value map and gives that map to every page. OnAccepted has each page write its fields
 * back, so CSSTextValue reflects the pages only after OK. The map is rebuilt from the builder's
 * text on each use, so no page keeps its own copy of the style.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using QuadeTia.HtmlEditorControl.Domain.BOs;
using QuadeTia.HtmlEditorControl.Domain.Dialogs;
using QuadeTia.HtmlEditorControl.FrameworkExtensions;

namespace QuadeTia.WinHTMLEditor.WinForm.Dialogs.StyleBuilder
{
    /// <summary>
    /// The default style builder: pages of CSS properties (font, text, background, box) that build
    /// one inline style. Properties that no page shows are kept as they were, when the parsing
    /// tolerates them. "Remove style" closes with OK and RemoveStyle set.
    /// </summary>
    public class WinStyleBuilder : PropertyDialog, IStyleBuilderDialog
    {
        /// <summary>
        /// Shared suggestion lists that several properties reuse; the combo boxes still accept
        /// typed values that are not in them.
        /// </summary>
        private static readonly string[] Colours = { "black", "white", "silver", "gray", "red", "maroon", "yellow", "olive", "lime", "green", "aqua", "teal", "blue", "navy", "fuchsia", "purple" };
        private static readonly string[] Lengths = { "0", "2px", "4px", "8px", "1em", "2em" };

        private readonly CSSStyleBuilder _style = new CSSStyleBuilder();
        /// <summary>
        /// Pages in tab order. ParseStyleArgument asks them which names are known, and OnFilling
        /// and OnAccepted walk them in this order. If two pages ever listed the same property, the
        /// later page's flush would be the one that sticks.
        /// </summary>
        private readonly List<StylePage> _pages = new List<StylePage>();

        public WinStyleBuilder()
            : base("Style Builder")
        {
            var tabs = new TabControl { Name = "Pages", Width = 400, Height = 260 };
            AddPage(tabs, "Font", new Dictionary<string, string[]>
                {
                    { "font-family", new[] { "Arial", "Verdana", "Tahoma", "Georgia", "Times New Roman", "Courier New", "sans-serif", "serif", "monospace" } },
                    { "font-size", new[] { "8pt", "10pt", "12pt", "14pt", "18pt", "24pt", "small", "medium", "large" } },
                    { "font-weight", new[] { "normal", "bold", "lighter", "bolder" } },
                    { "font-style", new[] { "normal", "italic", "oblique" } },
                    { "color", Colours },
                    { "text-decoration", new[] { "none", "underline", "overline", "line-through" } }
                });
            AddPage(tabs, "Text", new Dictionary<string, string[]>
                {
                    { "text-align", new[] { "left", "center", "right", "justify" } },
                    { "line-height", new[] { "normal", "1.5", "2" } },
                    { "letter-spacing", new[] { "normal", "1px", "2px" } },
                    { "text-indent", Lengths },
                    { "direction", new[] { "ltr", "rtl" } }
                });
            AddPage(tabs, "Background", new Dictionary<string, string[]>
                {
                    { "background-color", Colours },
                    { "background-image", new[] { "none" } },
                    { "background-repeat", new[] { "repeat", "repeat-x", "repeat-y", "no-repeat" } },
                    { "background-position", new[] { "left top", "center", "right bottom" } }
                });
            AddPage(tabs, "Box", new Dictionary<string, string[]>
                {
                    { "margin", Lengths },
                    { "padding", Lengths },
                    { "border-width", new[] { "1px", "2px", "thin", "medium", "thick" } },
                    { "border-style", TablePropertiesDialog.BorderStyles },
                    { "border-color", Colours },
                    { "width", new[] { "auto", "100%" } },
                    { "height", new[] { "auto", "100%" } }
                });
            AddContent(tabs);

            // The dialog ends as OK with RemoveStyle set; the flag stays true until the next
            // OnFilling clears it.
            AddButton("RemoveStyle", "Remove style", (sender, e) =>
            {
                RemoveStyle = true;
                DialogResult = DialogResult.OK;
            });
        }

        public bool RemoveStyle { get; set; }

        /// <summary>
        /// The style as built: the parsed style until OK writes the pages into it.
        /// </summary>
        public string CSSTextValue
        {
            get { return _style.CSSText; }
        }

        /// <summary>
        /// Without tolerance a property that no page shows is refused.
        /// </summary>
        public void ParseStyleArgument(string styleArg, ParsingTolerence parsingTolerance)
        {
            // A null argument is parsed as an empty style.
            _style.Parse(styleArg ?? string.Empty);
            if (parsingTolerance == ParsingTolerence.NoTolerance)
            {
                // Finds a property name in the parsed style that no page knows. Knows matches
                // names exactly, while the map keeps each name as written. So under no tolerance
                // "Color:red" is refused, even though LoadContent would fill the color field from
                // it.
                string unknown = Values().Keys.FirstOrDefault(name => !_pages.Any(page => page.Knows(name)));
                if (unknown != null)
                {
                    throw new ArgumentException("Unknown style property: " + unknown, "styleArg");
                }
            }
        }

        protected override void OnFilling()
        {
            // Cleared before each fill, so an earlier Remove style choice does not carry into the
            // next showing.
            RemoveStyle = false;
            // Built once and shared by every page's LoadContent; a property that a page lacks
            // leaves that field empty.
            var values = Values();
            foreach (var page in _pages)
            {
                page.LoadContent(values);
            }
        }

        protected override void OnAccepted()
        {
            // Each page writes all of its fields, so a field left empty is passed on as well.
            foreach (IEditorStylePage page in _pages)
            {
                page.FlushContent();
            }
        }

        private void AddPage(TabControl tabs, string title, IDictionary<string, string[]> properties)
        {
            var page = new StylePage(title, _style, properties);
            _pages.Add(page);
            tabs.TabPages.Add(page);
        }

        /// <summary>
        /// The shared style's properties by name, read back from its "name:value;" text.
        /// </summary>
        private Dictionary<string, string> Values()
        {
            // Keys compare without case, so LoadContent finds "COLOR" for the color field. A
            // property written twice keeps its last value.
            var values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (string declaration in _style.CSSText.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                // Splits at the first colon only, so "background-image: url(a:b)" gives the name
                // "background-image" and the value "url(a:b)". A piece with no colon, or one that
                // starts with a colon, is dropped.
                int colon = declaration.IndexOf(':');
                if (colon > 0)
                {
                    values[declaration.Substring(0, colon).Trim()] = declaration.Substring(colon + 1).Trim();
                }
            }
            return values;
        }
    }
}
