// Part of the mshtml stand-in's document engine (see Interfaces.cs): an element's style, read and
// written through its style attribute. A property that is not set reads as null. Border sides and
// parts are also read out of the border shorthands, as a browser expands them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace mshtml.Engine
{
    public sealed class Style : IHTMLStyle
    {
        private static readonly string[] Sides = { "top", "right", "bottom", "left" };
        private static readonly HashSet<string> BorderStyles = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "none", "hidden", "dotted", "dashed", "solid", "double", "groove", "ridge", "inset", "outset"
        };

        private readonly Element owner;

        internal Style(Element owner)
        {
            this.owner = owner;
        }

        internal static List<KeyValuePair<string, string>> Parse(string css)
        {
            var result = new List<KeyValuePair<string, string>>();
            foreach (var declaration in (css ?? string.Empty).Split(';'))
            {
                int colon = declaration.IndexOf(':');
                if (colon <= 0)
                {
                    continue;
                }

                string name = declaration.Substring(0, colon).Trim().ToLowerInvariant();
                string value = declaration.Substring(colon + 1).Trim();
                result.RemoveAll(p => p.Key == name);
                if (name.Length > 0 && value.Length > 0)
                {
                    result.Add(new KeyValuePair<string, string>(name, value));
                }
            }

            return result;
        }

        private static string Format(List<KeyValuePair<string, string>> declarations)
        {
            return string.Join("; ", declarations.Select(p => p.Key + ": " + p.Value));
        }

        /// <summary>fontSize to font-size; a name that already has dashes stays.</summary>
        private static string CssName(string name)
        {
            var builder = new StringBuilder();
            foreach (char c in name)
            {
                if (char.IsUpper(c))
                {
                    builder.Append('-').Append(char.ToLowerInvariant(c));
                }
                else
                {
                    builder.Append(c);
                }
            }

            return builder.ToString().ToLowerInvariant();
        }

        /// <summary>
        /// A property not declared in the style attribute reads as null here. IE's style object
        /// gives an empty string for it.
        /// </summary>
        internal string Get(string name)
        {
            string value;
            return Parse(owner.GetAttr("style")).ToDictionary(p => p.Key, p => p.Value).TryGetValue(name, out value) ? value : null;
        }

        internal void Set(string name, object value)
        {
            string text = value == null ? null : Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture);
            var declarations = Parse(owner.GetAttr("style"));
            int at = declarations.FindIndex(p => p.Key == name);
            if (string.IsNullOrEmpty(text))
            {
                if (at >= 0)
                {
                    declarations.RemoveAt(at);
                }
            }
            else if (at >= 0)
            {
                declarations[at] = new KeyValuePair<string, string>(name, text);
            }
            else
            {
                declarations.Add(new KeyValuePair<string, string>(name, text));
            }

            owner.SetAttr("style", declarations.Count == 0 ? null : Format(declarations));
        }

        /// <summary>A border part (width, style or color) of one side, or of all sides when side is null.</summary>
        private string Border(string side, string part)
        {
            string value = side == null ? Get("border-" + part) : (Get("border-" + side + "-" + part) ?? SideOf(Get("border-" + part), side));
            if (value != null)
            {
                return value;
            }

            return PartOf(side == null ? null : Get("border-" + side), part) ?? PartOf(Get("border"), part);
        }

        private static string SideOf(string boxValue, string side)
        {
            if (boxValue == null)
            {
                return null;
            }

            var values = boxValue.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            int index = Array.IndexOf(Sides, side);
            switch (values.Length)
            {
                case 1:
                    return values[0];
                case 2:
                    return values[index % 2];
                case 3:
                    return values[index == 3 ? 1 : index];
                default:
                    return values[index];
            }
        }

        private static string PartOf(string shorthand, string part)
        {
            if (shorthand == null)
            {
                return null;
            }

            foreach (var token in shorthand.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
            {
                bool isStyle = BorderStyles.Contains(token);
                bool isWidth = !isStyle && (char.IsDigit(token[0]) || token[0] == '.' || token == "thin" || token == "medium" || token == "thick");
                if ((part == "style" && isStyle) || (part == "width" && isWidth) || (part == "color" && !isStyle && !isWidth))
                {
                    return token;
                }
            }

            return null;
        }

        public string fontFamily
        {
            get { return Get("font-family"); }
            set { Set("font-family", value); }
        }

        public object fontSize
        {
            get { return Get("font-size"); }
            set { Set("font-size", value); }
        }

        public object color
        {
            get { return Get("color"); }
            set { Set("color", value); }
        }

        public object backgroundColor
        {
            get { return Get("background-color"); }
            set { Set("background-color", value); }
        }

        public object verticalAlign
        {
            get { return Get("vertical-align"); }
            set { Set("vertical-align", value); }
        }

        public string textAlign
        {
            get { return Get("text-align"); }
            set { Set("text-align", value); }
        }

        public string padding
        {
            get { return Get("padding"); }
            set { Set("padding", value); }
        }

        public string borderColor
        {
            get { return Border(null, "color"); }
            set { Set("border-color", value); }
        }

        public object borderTopColor
        {
            get { return Border("top", "color"); }
            set { Set("border-top-color", value); }
        }

        public object borderRightColor
        {
            get { return Border("right", "color"); }
            set { Set("border-right-color", value); }
        }

        public object borderBottomColor
        {
            get { return Border("bottom", "color"); }
            set { Set("border-bottom-color", value); }
        }

        public object borderLeftColor
        {
            get { return Border("left", "color"); }
            set { Set("border-left-color", value); }
        }

        public string borderWidth
        {
            get { return Border(null, "width"); }
            set { Set("border-width", value); }
        }

        public object borderTopWidth
        {
            get { return Border("top", "width"); }
            set { Set("border-top-width", value); }
        }

        public object borderRightWidth
        {
            get { return Border("right", "width"); }
            set { Set("border-right-width", value); }
        }

        public object borderBottomWidth
        {
            get { return Border("bottom", "width"); }
            set { Set("border-bottom-width", value); }
        }

        public object borderLeftWidth
        {
            get { return Border("left", "width"); }
            set { Set("border-left-width", value); }
        }

        public string borderStyle
        {
            get { return Border(null, "style"); }
            set { Set("border-style", value); }
        }

        public string borderTopStyle
        {
            get { return Border("top", "style"); }
            set { Set("border-top-style", value); }
        }

        public string borderRightStyle
        {
            get { return Border("right", "style"); }
            set { Set("border-right-style", value); }
        }

        public string borderBottomStyle
        {
            get { return Border("bottom", "style"); }
            set { Set("border-bottom-style", value); }
        }

        public string borderLeftStyle
        {
            get { return Border("left", "style"); }
            set { Set("border-left-style", value); }
        }

        public object width
        {
            get { return Get("width"); }
            set { Set("width", value); }
        }

        public object height
        {
            get { return Get("height"); }
            set { Set("height", value); }
        }

        public string cssText
        {
            get
            {
                var declarations = Parse(owner.GetAttr("style"));
                return declarations.Count == 0 ? null : Format(declarations);
            }
            set
            {
                var declarations = Parse(value);
                owner.SetAttr("style", declarations.Count == 0 ? null : Format(declarations));
            }
        }

        public bool removeAttribute(string strAttributeName, int lFlags = 1)
        {
            string name = CssName(strAttributeName ?? string.Empty);
            if (Get(name) == null)
            {
                return false;
            }

            Set(name, null);
            return true;
        }
    }
}
