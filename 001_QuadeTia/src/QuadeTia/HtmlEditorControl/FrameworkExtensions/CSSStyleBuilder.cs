/*
 * Holds the declarations of one inline CSS style as a name-to-value map whose keys ignore case.
 * Parse fills the map from text, SetProperty adds, replaces or removes one entry, and CSSText
 * writes the map back as "name:value;" pairs. Removing a border shorthand also removes its
 * per-side properties, using the table built in the constructor.
 */
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using System;
using System.Web.UI;


namespace QuadeTia.HtmlEditorControl.FrameworkExtensions
{
    public class CSSStyleBuilder
    {
		/// <summary>
		/// For "color: red; margin:0" the name group stops at ':' and the value group at ';',
		/// giving the pairs color/red and margin/0 once trimmed.
		/// </summary>
		private const string extractCSSQRegEx = "(?:(?<name>[^}:]+):?(?<value>[^};]+);?)";

		private readonly Dictionary<string, string> _cssEntries;
		private readonly Regex _cssExtractor;
		private readonly Dictionary<string, string[]> _cssToAvoid;

		public CSSStyleBuilder()
		{
			_cssToAvoid = new Dictionary<string, string[]>(StringComparer.CurrentCultureIgnoreCase);
			_cssEntries = new Dictionary<string, string>(StringComparer.CurrentCultureIgnoreCase);
			_cssExtractor = new Regex(extractCSSQRegEx, RegexOptions.IgnoreCase);
			populateCssToAvoid();
		}

		public void Parse(string cssText)
		{
			// Parse replaces the whole map, so earlier SetProperty calls are lost.
			_cssEntries.Clear();

			foreach (Match match in _cssExtractor.Matches(cssText))
			{
				if (match.Groups.Count > 2)
				{
					// Named groups are numbered after the whole match, so group 1 is the name and
					// group 2 is the value.
					var name = match.Groups[1].Value.Trim();
					var value = match.Groups[2].Value.Trim();
					if (!string.IsNullOrEmpty(name) && !string.IsNullOrEmpty(value))
					{
						// A repeated name overwrites the earlier value: "color:red;color:blue"
						// keeps blue.
						_cssEntries[name] = value;
					}
				}
			}
		}

		public void SetProperty(string entryName, string entryValue)
		{
			//if value is empty remove it
			if (entryValue == null || String.IsNullOrEmpty(entryValue.Trim()))
			{
				// A null, empty or whitespace-only value removes the property and any properties
				// that depend on it.
				empty(entryName);
				return;
			}

			if (_cssEntries.ContainsKey(entryName))
			{
				_cssEntries[entryName] = entryValue;
			}
			else
			{
				_cssEntries.Add(entryName, entryValue);
			}
		}

		public string CSSText
		{
			get
			{
				var sb = new StringBuilder();
				foreach (KeyValuePair<string, string> pair in _cssEntries)
				{
					// There are no spaces and no trailing separator beyond ';'. An empty map
					// yields "". The order follows the dictionary's enumeration.
					sb.AppendFormat("{0}:{1};", pair.Key, pair.Value);
				}
				return sb.ToString();
			}

		}

		private void populateCssToAvoid()
		{
			_cssToAvoid.Add("border-width", new string[] {"border-right-width", "border-left-width", "border-top-width", "border-bottom-width", "border-right", "border-left", "border-top", "border-bottom"});
			_cssToAvoid.Add("border-color", new string[] {"border-right-color", "border-left-color", "border-top-color", "border-bottom-color", "border-right", "border-left", "border-top", "border-bottom"});
			_cssToAvoid.Add("border-style", new string[] {"border-right-style", "border-left-style", "border-top-style", "border-bottom-style", "border-right", "border-left", "border-top", "border-bottom"});
		}

		private void empty(string key)
		{
			if (_cssEntries.ContainsKey(key))
			{
				_cssEntries.Remove(key);
			}

			if (_cssToAvoid.ContainsKey(key))
			{
				foreach (string cssKey in _cssToAvoid[key])
				{
					// The listed per-side names have no entries of their own in the table, so the
					// recursion stops one level down.
					empty(cssKey);
				}
			}
		}
    }
}
