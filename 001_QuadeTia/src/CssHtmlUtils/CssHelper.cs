/*
 * Static helpers that read and rewrite inline CSS style text and small pieces of HTML markup.
 * ParseStyleDictionary turns style text into a dictionary with lower-cased keys. SetStyleProperty
 * and RemoveStyleProperty edit that dictionary and write it back as "name:value;" pairs with no
 * spaces, while FindStyleProperty scans the text without building one. Other members pull numbers
 * out of size values, compare color values through a table of named colors, read or replace the
 * charset in a head meta tag, and read or set attributes in tag text. The only shared state is the
 * read-only color table and the charset pattern.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.Text.RegularExpressions;
using App.TextEncoding;
using HtmlAgilityPack;

namespace CssHtmlUtils
{
    internal static class CssHelper
    {
        #region Fields

        public const string FontFamilyProperty = "font-family";
        public const string FontSizeProperty = "font-size";
        public const string ColorProperty = "color";
        public const string BackgroundColorProperty = "background-color";
        /// <summary>
        /// Sixteen CSS color names mapped to upper-case hex. The keys are lower case, so a name is
        /// lower-cased before it is looked up.
        /// </summary>
        private static readonly Dictionary<string, string> NamedColors = new Dictionary<string, string>
                               		{
                               			{"aqua", "#00FFFF"},
                               			{"black", "#000000"},
                               			{"blue", "#0000FF"},
                               			{"fuchsia", "#FF00FF"},
                               			{"gray", "#808080"},
                               			{"green", "#008000"},
                               			{"lime", "#00FF00"},
                               			{"maroon", "#800000"},
                               			{"navy", "#000080"},
                               			{"olive", "#808000"},
                               			{"purple", "#800080"},
                               			{"red", "#FF0000"},
                               			{"silver", "#C0C0C0"},
                               			{"teal", "#008080"},
                               			{"white", "#FFFFFF"},
                               			{"yellow", "#FFFF00"}
                               		};

    	/// <summary>
    	/// Group 1 runs from &lt;head&gt; through "charset =", group 2 is the charset token, and
    	/// group 3 runs from there through &lt;/head&gt;. The lazy quantifiers stop at the first
    	/// meta tag that has a charset, and Singleline lets them cross line breaks.
    	/// </summary>
    	private static readonly string CharsetPattern = @"(<head>.*?<meta.*?charset *= *)([-\w]+)([^>]*?>.*?</head>)";

        #endregion
        #region Methods

/// <summary>
		/// Extract charset from http-eqiv metatag
		/// </summary>
		public static string GetCharset(string innerHtml)
		{
			string charset = string.Empty;

			try
			{
				// With no match, group 2 is empty, so the result is an empty string. A null input
				// throws inside the try and also yields the empty string.
				charset =
					Regex.Match(innerHtml, CharsetPattern, RegexOptions.Multiline | RegexOptions.Singleline | RegexOptions.IgnoreCase | RegexOptions.Compiled).Groups[2].Value;
			}
			catch
			{}
			return charset;
		}

    	/// <summary>
		/// Replace charset from http-eqiv metatag
		/// </summary>
		public static string SetCharset(string innerHtml, string replacement)
		{
			try
			{
				// Only group 2 changes, because "$1" and "$3" put the surrounding head text back.
				// When the pattern does not match, Regex.Replace returns the text unchanged.
				return Regex.Replace(innerHtml, CharsetPattern, "$1" + replacement + "$3", RegexOptions.Multiline | RegexOptions.Singleline | RegexOptions.IgnoreCase | RegexOptions.Compiled);
			}
			catch
			{}
			return innerHtml;
		}
        
        /// <summary>
        /// Parse first integer from input string
        /// </summary>
        public static int? ParseFirstInt(string fontSizeAttribute)
        {
            try
            {
                // Takes the first run of digits anywhere: "12pt" gives 12 and "1.5em" gives 1.
                // With no digits the match is empty and its parse throws, so the method returns
                // null. A number too large for an int also returns null.
                string size = Regex.Match(fontSizeAttribute, @"[\d]+", RegexOptions.IgnoreCase).Value;
                return int.Parse(size);
            }
            catch
            {
                
            }
            return null;
        }

        /// <summary>
        /// Parse pixel size from input string
        /// </summary>
        public static int? ParsePixelValue(string fontSizeAttribute)
        {
            try
            {
                // Only digits directly followed by "px" count: "10pt 14px" gives 14, while "14 px"
                // gives null because group 1 is then empty.
                string size = Regex.Match(fontSizeAttribute, @"([\d]+)px", RegexOptions.IgnoreCase).Groups[1].Value;
                return int.Parse(size);
            }
            catch
            {
                
            }
            return null;
        }

        /// <summary>
        /// Compare two style values, resolving named colors for color styles
        /// </summary>
        public static bool AreStyleValuesEqual(string fontFcolor1, string fontFcolor2, string cssStyleAttribute)
        {
            // For color and background-color, a value that does not start with '#' is swapped for
            // its hex form when it is a known name. So "Red" and "#ff0000" become "#FF0000" and
            // "#ff0000" and compare equal ignoring case. Unknown names and short hex such as
            // "#f00" are compared as written.
            if (cssStyleAttribute.Equals(ColorProperty, StringComparison.OrdinalIgnoreCase) || cssStyleAttribute.Equals(BackgroundColorProperty, StringComparison.OrdinalIgnoreCase))
            {
                string fcolor1 = fontFcolor1;
                if (!fontFcolor1.StartsWith("#"))
                {
                    // TryGetValue sets fcolor1 to null on a miss, so the next line puts the
                    // original value back; the same holds for fcolor2 below.
                    if (!NamedColors.TryGetValue(fontFcolor1.ToLower(), out fcolor1))
                        fcolor1 = fontFcolor1;
                }
                string fcolor2 = fontFcolor2;
                if (!fontFcolor2.StartsWith("#"))
                {
                    if (!NamedColors.TryGetValue(fontFcolor2.ToLower(), out fcolor2))
                        fcolor2 = fontFcolor2;
                }
                return fcolor1.Equals(fcolor2, StringComparison.OrdinalIgnoreCase);
            }
            // Any other property is compared as plain text, ignoring case.
            return fontFcolor1.Equals(fontFcolor2, StringComparison.OrdinalIgnoreCase);
        }


        /// <summary>
        /// Parse implicit pairs of key/value out of css styles attribute
        /// </summary>
        /// <param name="cssStyleAttribute">Text of 'style' attribut HTML element</param>
        /// <returns>Collection of styles key/value pairs</returns>
        public static Dictionary<string, string> ParseStyleDictionary(string cssStyleAttribute)
        {
            var stylesCollection = new Dictionary<string, string>();
            if (string.IsNullOrEmpty(cssStyleAttribute))
            {
                return stylesCollection;
            }

            // Keys are lower-cased; a later duplicate property replaces the earlier one, and a part
            // without ':' is skipped.
            string[] style = cssStyleAttribute.Trim().Split(';');
            foreach (string keyvalue in style)
            {
                if (!string.IsNullOrEmpty(keyvalue))
                {
                    int delim = keyvalue.IndexOf(":", StringComparison.Ordinal);
                    if (delim == -1) continue;
                    string key = keyvalue.Substring(0, delim).Trim();
                    // A value needs at least one character after ':', so "color:" gives an empty
                    // value. Example: "Color: red; font-size:12px" yields {"color": "red",
                    // "font-size": "12px"}.
                    string value = keyvalue.Length >= delim + 2 ? keyvalue.Substring(delim + 1).Trim() : string.Empty;

                    stylesCollection[key.ToLower()] = value;
                }
            }            return stylesCollection;
        }

        /// <summary>
        /// Parse explicit style from style text
        /// </summary>
        /// <param name="cssStyleAttribute">Text of 'style' attribut HTML element</param>
        /// <param name="cssStyleName">Style name to be parsed</param>
        /// <returns>Value of style</returns>
        public static PropertyLookupResult FindStyleProperty(string cssStyleAttribute, string cssStyleName)
        {
            if (string.IsNullOrEmpty(cssStyleAttribute))
            {
                return new PropertyLookupResult { Found = false};
            }
            cssStyleName = cssStyleName.Trim();
            cssStyleAttribute = cssStyleAttribute.Trim();
            bool found = false;
            string value = null;
            string[] styles = cssStyleAttribute.Split(';');
            // Every part is checked and a later match overwrites an earlier one, so
            // "color:red;color:blue" gives "blue". A missing property gives Found false and Value
            // null, while "color:" gives Found true with an empty Value.
            foreach (string keyvalue in styles)
            {
                if (!string.IsNullOrEmpty(keyvalue))
                {
                    int delim = keyvalue.IndexOf(":", StringComparison.Ordinal);
                    if (delim != -1)
                    {
                        string key = keyvalue.Substring(0, delim).Trim();
                        string keyValue = keyvalue.Length >= delim + 2 ? keyvalue.Substring(delim + 1).Trim() : string.Empty;
                        // Property names are matched ignoring case, so "COLOR:red" is found for
                        // "color".
                        if (key.Equals(cssStyleName, StringComparison.OrdinalIgnoreCase))
                        {
                            found = true;
                            value = keyValue;
                        }
                    }
                }
            }
            return new PropertyLookupResult { Found = found, Value = value };
        }

		/// <summary>
		/// Validates element's opening tag to contain any attribute
		/// </summary>
		/// <param name="element"></param>
		/// <returns>True if the opening tag of element has attributes</returns>
		public static bool HasAttributes(HtmlElement element)
		{
			// A null element, empty markup, or markup with no '<' all count as having no
			// attributes.
			if (null == element)
			{
				return false;
			}

			string outerHtml = element.OuterHtml;
			if (string.IsNullOrEmpty(element.OuterHtml))
			{
				return false;
			}

			int startDelim = outerHtml.IndexOf("<", StringComparison.Ordinal);
			if (startDelim == -1)
			{
				return false;
			}
			int endDelim = outerHtml.IndexOf(">", StringComparison.Ordinal);
			if (endDelim != -1 && endDelim > startDelim)
			{
				// The text between the first '<' and the first '>' is split on spaces, and more
				// than one non-empty part means a tag name plus something more. "<td class=x>"
				// gives "td" and "class=x", so the result is true; "<td>" gives one part, so
				// false. Only spaces separate parts, so a tab after the tag name is not counted.
				string tag = outerHtml.Substring(startDelim + 1, endDelim - startDelim - 1).Trim();
				string[] parts = tag.Split(' ');
				int validCounter = 0;
				foreach (var part in parts)
				{
					if (!string.IsNullOrEmpty(part))
					{
						validCounter++;
					}
				}
				return (validCounter > 1);
			}
			return false;
		}

		/// <summary>
		/// Set style for inline tag
		/// </summary>
		/// <param name="cssStyleValue">Style value</param>
		/// <param name="cssStyleAttribute">Text of 'style' attribut HTML element</param>
		/// <param name="cssStyleName">Style name to be added</param>
		/// <returns>Value of style</returns>
		public static string SetStyleProperty(string cssStyleAttribute, string cssStyleName, string cssStyleValue)
		{
			// An empty name yields an empty string, not the original style text.
			if (string.IsNullOrEmpty(cssStyleName))
			{
				return string.Empty;
			}

			// With no existing style text, the pair is written directly, for example "color:red;".
			if (string.IsNullOrEmpty(cssStyleAttribute) && !string.IsNullOrEmpty(cssStyleName) &&
				!string.IsNullOrEmpty(cssStyleValue))
			{
				return string.Format("{0}:{1};", cssStyleName, cssStyleValue);
			}

			// An empty value means removal, so RemoveStyleProperty does the work.
			if (string.IsNullOrEmpty(cssStyleValue))
			{
				return RemoveStyleProperty(cssStyleAttribute, cssStyleName);
			}

			// The existing pairs are rebuilt from the dictionary, which drops spacing and any part
			// without ':'. For example, "color: red; bad" plus font-size 12px gives text holding
			// "color:red;" and "font-size:12px;".
			var styles = ParseStyleDictionary(cssStyleAttribute);

			if (styles.ContainsKey(cssStyleName))
			{
				if (string.IsNullOrEmpty(cssStyleValue))
				{
					styles.Remove(cssStyleName);
				}
				else
				{
					styles[cssStyleName] = cssStyleValue;
				}
			}
			else
			{
				styles.Add(cssStyleName, cssStyleValue);
			}
			var builder = new StringBuilder();
			foreach (var keyvalue in styles)
			{
				builder.AppendFormat("{0}:{1};", keyvalue.Key, keyvalue.Value);
			}
			return builder.ToString();
		}

		/// <summary>
		/// Remove implicitly style from input text
		/// </summary>
		/// <param name="cssStyleAttribute">Text of 'style' attribut HTML element</param>
		/// <param name="cssStyleName">Name of styles to be removed</param>
		/// <returns>Text without redundant css style</returns>
		public static string RemoveStyleProperty(string cssStyleAttribute, string cssStyleName)
		{
			// If both arguments are empty the result is "", and an empty name returns the style
			// text untouched. Otherwise the text is rebuilt through ParseStyleDictionary even when
			// the property is absent, so "color: red" with "margin" comes back as "color:red;".
			if (string.IsNullOrEmpty(cssStyleAttribute) && string.IsNullOrEmpty(cssStyleName))
			{
				return string.Empty;
			}

			if (string.IsNullOrEmpty(cssStyleName))
			{
				return cssStyleAttribute;
			}

			var styles = ParseStyleDictionary(cssStyleAttribute);

			if (styles.ContainsKey(cssStyleName))
			{
				styles.Remove(cssStyleName);
			}
			var builder = new StringBuilder();
			foreach (var keyvalue in styles)
			{
				builder.AppendFormat("{0}:{1};", keyvalue.Key, keyvalue.Value);
			}
			return builder.ToString();
		}

        /// <summary>
        /// Parse value of size inside css style attribute
        /// </summary>
        /// <param name="cssSizeAttribute"></param>
        /// <example>
        /// font-size: 24px;
        /// </example>
        public static float? ParseFloatValue(string cssSizeAttribute)
        {
            // The decimal alternative is tried first at each position, so "24.5px" gives 24.5
            // rather than 24. InvariantCulture makes '.' the separator in every locale. With no
            // digits the match is empty, the parse throws, and the method returns null.
            string matchSize = @"([\d]+\.[\d]+)|([\d]+)";
            try
            {
                return float.Parse(Regex.Match(cssSizeAttribute, matchSize, RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.Singleline).Value, CultureInfo.InvariantCulture);
            }
            catch
            {
            }
            return null;
        }

        /// <summary>
        /// Remove the duplicated values in the str
        /// </summary>
        /// <param name="str">Is deleted string.Contains the ';'</param>
        /// <param name="isOrder">True if Is sort</param>
        public static void NormalizeValues(ref string[] str, bool isOrder)
        {
            //Remove the duplicated values in the str
            ArrayList listStr = new ArrayList();
            // Each entry is trimmed before the duplicate check, so " a", "b", "a " becomes "a",
            // "b", kept in order of first occurrence.
            for (int i = 0; i < str.Length; i++)
                if (!listStr.Contains(str[i].Trim()))
                    listStr.Add(str[i].Trim());
            // ArrayList.Sort uses the default string comparison, which is culture-sensitive.
            if (isOrder)
                listStr.Sort();//Sort
            // A new array replaces the caller's variable through ref; the array passed in is not
            // itself changed.
            str = new string[listStr.Count];

            //Reload array
            listStr.CopyTo(str);

        }
		public static string GetOpeningTagInner(string htmlText, string tag)
		{
			// The search is a prefix match that ignores case, so tag "t" also matches "<td" or
			// "<table".
			int start = htmlText.IndexOf(string.Format("<{0}", tag), StringComparison.OrdinalIgnoreCase);
			if (start == -1)
			{
				return string.Empty;
			}
			// start skips "<" and the tag name; end is the first '>' after start.
			start += tag.Length + 1;
			int end = htmlText.IndexOf(">", start, StringComparison.Ordinal);
			if (end == -1)
			{
				return string.Empty;
			}

			// "<table border=0>" with tag "table" gives " border=0" with its leading space kept;
			// "<br>" with tag "br" gives "" because the length is zero.
			int length = end - start;
			if (length < 1)
			{
				return string.Empty;
			}

			return htmlText.Substring(start, length);
		}

		public static string GetAttributeValue(string htmlText, string attribute)
		{
			if (!string.IsNullOrEmpty(htmlText) && !string.IsNullOrEmpty(attribute))
			{
				// The lookbehind stops a match inside a longer name, so "class" is not found in
				// "data-class=x". The value is either the text inside double quotes or the run of
				// non-space characters after '='; both alternatives fill group 1.
				var regexPattern = @"(?<![-\w])" + attribute + @"\s*=\s*(?:""(?<1>[^""]*)""|(?<1>\S+))";
				var match = Regex.Match(htmlText, regexPattern, RegexOptions.Compiled | RegexOptions.IgnoreCase);
				if (match.Success)
				{
					if (match.Groups.Count >= 2)
					{
						return match.Groups[1].ToString();
					}
					return null;
				}
				// Null stands for both an empty argument and an attribute that is not found.
				return null;
			}
			return null;
		}


		public static string SetHtmlAttribute(string htmlText, string attribute, string value)
		{
			if (string.IsNullOrEmpty(htmlText))
			{
				return null;
			}

			if (string.IsNullOrEmpty(attribute))
			{
				return htmlText;
			}

			// Only the first child of the parsed document is changed. An empty value removes an
			// existing attribute and does nothing when the attribute is absent. The whole document
			// is then written back out through InnerHtml.
			var htmlDocument = HtmlDocumentFactory.CreateDocument(htmlText);
			var firstNode = htmlDocument.DocumentNode.FirstChild;
			if (null != firstNode)
			{
				var currentAttribute = firstNode.Attributes[attribute];
				if (null != currentAttribute)
				{
					if (string.IsNullOrEmpty(value))
					{
						currentAttribute.Remove();
					}
					else
					{
						currentAttribute.Value = value;
					}
				}
				else
				{
					if (!string.IsNullOrEmpty(value))
						firstNode.Attributes.Add(attribute, value);
				}
			}
			return htmlDocument.DocumentNode.InnerHtml;
		}

		/// <summary>
		/// Find in the string array is contain string
		/// </summary>
		/// <param name="values">string array</param>
		/// <param name="value">find string</param>
		public static bool ContainsValue(string[] values, string value, bool ignoreCase)
		{
			// The try turns a null array, a null entry or a null value into false. Both sides are
			// trimmed before string.Compare, which uses the current culture.
			try
			{
				if (values.Length > 0)
				{
					for (int i = 0; i < values.Length; i++)
					{
						if (string.Compare(values[i].Trim(), value.Trim(), ignoreCase) == 0)
							return true;
					}
					return false;
				}
				else
				{
					return false;

				}
			}
			catch { return false; }

		}

		public static string FileToBase64(string path)
		{
			using(var fileStream = new FileStream(path, FileMode.Open, FileAccess.Read))
			{
				// The buffer is sized to the whole file, which is opened read-only; a missing file
				// throws from the FileStream constructor.
				var buffer = new byte[fileStream.Length];
				fileStream.Read(buffer, 0, (int) fileStream.Length);

				using(var stream = new MemoryStream(buffer))
				{
					var base64 = Convert.ToBase64String(stream.ToArray());
					stream.Close();
					return base64;
				}
			}
		}

		public static string FileUriToPath(string str)
		{
			// file:///C:/a.gif is C:\a.gif; file:///tmp/a.gif is /tmp/a.gif where paths start at "/".
			var newvalue = str.Replace("file:///", Path.DirectorySeparatorChar == '/' ? "/" : string.Empty);
			newvalue = newvalue.Replace('/', Path.DirectorySeparatorChar);
			// UrlDecode runs after the separators are changed, so "%20" becomes a space; it also
			// turns '+' into a space.
			newvalue = System.Web.HttpUtility.UrlDecode(newvalue);
			return newvalue;
		}

        #endregion
		#region Structs

		/// <summary>
		/// Found tells an absent property apart from one that is present with an empty value.
		/// </summary>
		public struct PropertyLookupResult
		{
			public bool Found;
			public string Value;
		}

		#endregion
	}
}
