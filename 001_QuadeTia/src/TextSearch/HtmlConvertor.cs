/*
 * Parses semicolon-separated name=value text and reshapes HTML strings with HtmlAgilityPack.
 * KeyValueParser builds NameValuePair entries on construction and answers one name through its
 * static Lookup. HtmlDocumentFactory takes raw HTML, wraps bare fragments in an html/head/body
 * shell, parses it, and returns either the whole document or only the body's inner html.
 * CleanDocument rewrites object, meta, doctype, link, image, table, cell and span markup according
 * to its options, then passes the whole-document result through PlainTitle. The other public
 * methods share CreateDocument for parsing and turn any exception into a fallback string instead
 * of throwing.
 */
using System;
using System.Collections;
using System.Text.RegularExpressions;
using HtmlAgilityPack;
using QuadeTia.HtmlEditorControl.FrameworkExtensions.ZeroBorderTableUtils;

namespace TextSearch
{
    /// <summary>
    /// A single parsed entry: the name is fixed at construction and the value is assigned
    /// afterwards by the parser's object initializer.
    /// </summary>
    internal class NameValuePair
    {
        private NameValuePair()
        {
        }
        internal NameValuePair(string name) : this()
        {
            Name = name;
        }
        internal readonly string Name;
        internal string Value;
    }
}
namespace App.TextEncoding {
	/// <summary>
	/// Holds every parsed entry in source order and groups the same entries by name, so a repeated
	/// name keeps all of its occurrences.
	/// </summary>
	internal class KeyValueParser
	{
		// Cached entries
		private readonly ArrayList allEntries;

		// Dictionary of array lists. Key is a name, value is the list of Entries
		// having the same name.
		private readonly Hashtable entriesByName;

		/// <summary>
		/// Parsing happens in the constructor, so a parser instance is always filled before any
		/// lookup runs.
		/// </summary>
		private KeyValueParser(string text)
		{
			this.allEntries = new ArrayList();
			this.entriesByName = new Hashtable();
			this.Parse(text);
		}

		/// <summary>
		/// Builds a fresh parser per call, so nothing is cached between calls. Names are stored
		/// lowercased and this name is not lowercased, so only a lowercase name can match. Example:
		/// Lookup("Color=red", "color") gives "red", while "Color" gives null.
		/// </summary>
		internal static string Lookup(string text, string name)
		{
            var parser = new KeyValueParser(text);
            return parser.GetValue(name);
		}

		/// <summary>
		/// A null name selects every entry in order; any other name gives that name's list, or null
		/// when the name never occurred.
		/// </summary>
		private ArrayList GetEntries(string name)
		{
			ArrayList entries;
			if (name == null)
			{
				entries = this.allEntries;
			}
			else
			{
				entries = ((this.entriesByName[name] as ArrayList));
			}
			return entries;
		}

		/// <summary>
		/// When a name occurs more than once, the first occurrence wins. Example: "a=1;a=2" gives
		/// "1" for "a". Null means the name is absent, while "" means it was present without an
		/// '='.
		/// </summary>
		private string GetValue(string name)
		{
			// The null check comes first, so the all-entries branch of GetEntries is never reached
			// from here.
			if (name == null)
			{
				throw new ArgumentNullException();
			}
			ArrayList entries = this.GetEntries(name);
			if (entries == null)
			{
				return null;
			}
			// Lists in the table are created only when an entry is added, so any list found here
			// holds at least one item.
			TextSearch.NameValuePair styleEntry = (entries[0] as TextSearch.NameValuePair);
			if (styleEntry == null)
			{
				return string.Empty;
			}
			return styleEntry.Value;
		}

		/// <summary>
		/// Clearing first keeps the two collections consistent with each other and with the given
		/// text.
		/// </summary>
		private void Parse(string text)
		{
			this.allEntries.Clear();
			this.entriesByName.Clear();
			if (text == null)
			{
				return;
			}
			// Empty segments from ";;" or a trailing ';' are skipped by the length check below.
			string[] pairs = text.Split(new char[]
			{
				';'
			});
			foreach (string pair in pairs)
			{
				if (pair.Length != 0)
				{
					// Limiting the split to two parts keeps any later '=' in the value. Example:
					// "url=a=b" gives name "url" and value "a=b".
					string[] parts = pair.Split(new char[]
					{
						'='
					}, 2);
					if (parts.Length != 0)
					{
                        // Only the name is trimmed and lowercased; the value keeps its spaces.
                        // Example: " Color = red" gives "color" and " red", and "bold" with no '='
                        // gives value "".
                        TextSearch.NameValuePair styleEntry = new TextSearch.NameValuePair(parts[0].Trim().ToLower())
						{
							Value = ((parts.Length < 2) ? "" : parts[1]),
						};
						this.allEntries.Add(styleEntry);
						ArrayList entries = this.entriesByName[styleEntry.Name] as ArrayList;
						if (entries == null)
						{
							entries = new ArrayList();
							this.entriesByName[styleEntry.Name] = entries;
						}
						entries.Add(styleEntry);
					}
				}
			}
		}
	}

    /// <summary>
    /// Allows a client to get the contents inside a body as html, ready to convert to
    /// another format
    /// </summary>
    internal static class HtmlDocumentFactory
    {
        /// <summary>
        /// This constant is inserted into both object-tag regexes in CleanDocument, so the forward
        /// and reverse rewrites match the same class id.
        /// </summary>
        private const string ShockwaveFlashGuid = "d27cdb6e-ae6d-11cf-96b8-444553540000";

        /// <summary>
        /// clean up the raw html code
        /// </summary>
        /// <param name="rawhtml"></param>
        /// <returns>updated html</returns>
        public static string CleanHtml(string rawhtml)
        {
            // Only the raw html is passed; every other cleanup setting is whatever
            // HtmlCleanupOptions' constructor gives.
            return CleanDocument(new HtmlCleanupOptions(rawhtml));
        }

        /// <summary>
        /// Mutates RawHtml on the passed options object, so the caller sees the wrapped and
        /// rewritten text afterwards. Any exception is swallowed and gives an empty string.
        /// </summary>
        public static string CleanDocument(HtmlCleanupOptions cconvertParams)
        {
            try{
                var doc = new HtmlDocument();

                bool bWrapHtml = false;
                if (cconvertParams.RawHtml == null)
                    return string.Empty;
                // The check is case-sensitive for these two spellings only; a document opening
                // with "<Html" would be wrapped again.
                if (!cconvertParams.RawHtml.Contains("<html") && !cconvertParams.RawHtml.Contains("<HTML"))
                {
                    cconvertParams.RawHtml = $"<html><head></head><body>{cconvertParams.RawHtml}</body></html>";
                    // This flag decides the output shape: when true, only the body's inner html is
                    // returned and the meta, doctype and extra-doctype passes are skipped.
                    bWrapHtml = true;
                }

                if (cconvertParams.FixFlashObjects)
                {
                    // Moves a matching classid into data-htmleditorclassid. $1 keeps any
                    // attributes before it and $3 keeps "clsid:" plus the id, so the value is
                    // quoted on output even when the input was unquoted.
                    var regex =
                        new Regex(string.Format("<object(\\s[^>]*)?\\sclassid=(\")?(clsid:{0})(\")?",
                                                ShockwaveFlashGuid),
                                  RegexOptions.IgnoreCase | RegexOptions.Multiline);
                    if (regex.IsMatch(cconvertParams.RawHtml))
                    {
                        cconvertParams.RawHtml = regex.Replace(cconvertParams.RawHtml,
                                                               "<object$1 data-htmleditorclassid=\"$3\"");
                    }
                }
                else
                {
                    // Reverse of the branch above: the id in data-htmleditorclassid goes back into
                    // a quoted classid attribute, so a round trip restores the markup.
                    var regex =
                        new Regex(
                            string.Format("<object(\\s[^>]*)?\\sdata-htmleditorclassid=\"(clsid:{0})\"",
                                          ShockwaveFlashGuid), RegexOptions.IgnoreCase | RegexOptions.Multiline);
                    if (regex.IsMatch(cconvertParams.RawHtml))
                    {
                        cconvertParams.RawHtml = regex.Replace(cconvertParams.RawHtml, "<object$1 classid=\"$2\"");
                    }

                }
                //  1. alter charset from UTF-16 to another character set - required as AgilityPack crashes when reading UTF-16
                //  2. call method to load text into parser

                Regex regexUTF16 = null;
                try
                {
                    // Only a charset value inside a meta tag is rewritten, and the surrounding
                    // text captured in $1 and $3 is kept as is.
                    regexUTF16 = new Regex("(<meta [^<>]*charset\\s*=\\s*)(unicodeFEFF)([\\s\">])",
                                           RegexOptions.IgnoreCase);
                    cconvertParams.RawHtml = regexUTF16.Replace(cconvertParams.RawHtml, "$1unicodeFFFE$3");
                }
                catch (Exception)
                {
                }

                doc.LoadHtml(cconvertParams.RawHtml);

                // set parse options
                doc.OptionCheckSyntax = true;
                // These flags are set after LoadHtml. OptionWriteEmptyNodes and OptionOutputAsXml
                // shape the OuterHtml written at the end, and PlainTitle reads OptionOutputAsXml.
                doc.OptionAutoCloseOnEnd = true;
                doc.OptionFixNestedTags = true;
                doc.OptionWriteEmptyNodes = true;

                // Notes: need to set the output option here rather than
                // within the options object
                doc.OptionOutputAsXml = cconvertParams.GetAsXML;

                if (!bWrapHtml)
                {
                    // optionally remove any generator meta
                    var imageNodes = doc.DocumentNode.SelectNodes("//meta");
                    if (imageNodes != null)
                    {
                        if (!cconvertParams.OutputMetaGenerator)
                        {
                            // Only the first meta whose name is GENERATOR, in any case, is
                            // removed; the break stops after it.
                            for (int i = 0; i < imageNodes.Count; i++)
                            {
                                HtmlNode o = imageNodes[i];
                                string sName = o.GetAttributeValue("name", string.Empty);
                                if (sName != string.Empty && sName.Equals("GENERATOR", StringComparison.OrdinalIgnoreCase))
                                {
                                    o.Remove();
                                    break;
                                }
                            }
                        }
                    }

                    // optionally remove any doctype
                    if (cconvertParams.OverrtrideWithDocType != null)
                    {
                        // Only top-level comment nodes are searched, because the leading '/'
                        // anchors the path at the document node.
                        HtmlNode doctype = doc.DocumentNode.SelectSingleNode("/comment()[starts-with(.,'<!DOCTYPE')]");

                        // Three-way rule: null leaves the doctype alone, an empty string removes
                        // it, and any other value replaces it or inserts it at the front.
                        if (cconvertParams.OverrtrideWithDocType == string.Empty)
                        {
                            // remove the doctype
                            if (doctype != null)
                            {
                                doctype.Remove();
                            }
                        }
                        else
                        {
                            if (doctype == null)
                            {
                                // A new comment is prepended so the doctype precedes all other
                                // content, and its text is then set on the next line.
                                doctype = doc.DocumentNode.PrependChild(doc.CreateComment());
                            }
                            doctype.InnerHtml = cconvertParams.OverrtrideWithDocType;
                        }
                    }

                }

                // clean up the href attributes
                var oLinkNodes = doc.DocumentNode.SelectNodes("//a");
                if (oLinkNodes != null)
                {
                    for (int i = 0; i < oLinkNodes.Count; i++)
                    {
                        HtmlNode o = oLinkNodes[i];

                        string sHref = o.GetAttributeValue("href", string.Empty);
                        // An empty href or the literal "blank", in any case, drops both href and
                        // target in the else branch.
                        if (!string.IsNullOrEmpty(sHref) && !string.Equals(sHref,"blank",StringComparison.OrdinalIgnoreCase))
                        {
                            // Example: "about:page.htm?a=1&amp;b=2" becomes "page.htm?a=1&b=2".
                            // Only one leading "about:" is stripped.
                            string sTempHref = sHref.Replace("&amp;", "&");
                            sTempHref = StripStringStart(sTempHref, "about:");
                            o.SetAttributeValue("href", sTempHref);

                            // The old target is saved in previous_target, so the else branch below
                            // can put it back when the same html is cleaned without this option. A
                            // link with no target saves "".
                            if (cconvertParams.SetHyperlinkTargetToBlank)
                            {
                                string sCurrentTarget = o.GetAttributeValue("target", string.Empty);
                                o.SetAttributeValue("target", "_blank");
                                o.SetAttributeValue("previous_target", sCurrentTarget);
                            }
                            else
                            {
                                // Restores the saved target only when previous_target exists, and
                                // removes the helper attribute so it does not leak into the
                                // output.
                                HtmlAttribute previousTargetAttribute = o.Attributes["previous_target"];
                                if (previousTargetAttribute != null)
                                {
                                    string prevTarget = previousTargetAttribute.Value;
                                    HtmlAttributeCollection attributes = o.Attributes;
                                    attributes.Remove(previousTargetAttribute);
                                    o.SetAttributeValue("target", prevTarget);
                                }
                            }
                        }
                        else
                        {
                            o.Attributes.Remove("href");
                            o.Attributes.Remove("target");
                        }
                    }
                }

                // clean up the SRC attributes for Image
                var oImageNodes = doc.DocumentNode.SelectNodes("//img");
                if (oImageNodes != null && oImageNodes.Count > 0)
                {
                    for (int i = 0; i < oImageNodes.Count; i++)
                    {
                        HtmlNode o = oImageNodes[i];
                        string imgSrc = o.GetAttributeValue("src", string.Empty);
                        // Unlike href, src is rewritten even when empty, because GetAttributeValue
                        // returns "" for a missing attribute and that value is written back.
                        string sTempSrc = imgSrc.Replace("&amp;", "&");
                        sTempSrc = StripStringStart(sTempSrc, "about:");
                        o.SetAttributeValue("src", sTempSrc);
                    }
                }

                // The three passes below hand matching tables, cells and spans to helpers outside
                // this class; what they check and change is decided there.
                if (cconvertParams.FilterForZeroBorderTable)
                {
                    var tableNodes = doc.DocumentNode.SelectNodes("//table");
                    if (tableNodes != null)
                    {
                        for (int i = 0; i < tableNodes.Count; i++)
                        {
                            HtmlNode o = tableNodes[i];
                            if (ZeroBorderTableService.IsMarkedZeroBorderNode(o))
                            {
                                ZeroBorderTableService.RestoreHtmlNodeTable(o);
                            }
                        }
                    }
                }

                if (cconvertParams.FilterForTableCellMerging)
                {
                    var tableCells = doc.DocumentNode.SelectNodes("//td");
                    if (tableCells != null)
                    {
                        for (int i = 0; i < tableCells.Count; i++)
                        {
                            var o = tableCells[i];
                            if (o != null)
                            {
                                App.TableCellStyles.TableCellHelper.RestoreSelectedCellNode(o);
                            }
                        }
                    }
                }

                if (cconvertParams.FilterForInlineSpellCheck)
                {
                    var inlineSpanNodes = doc.DocumentNode.SelectNodes("//span");
                    if (inlineSpanNodes != null)
                    {
                        for (int i = 0; i < inlineSpanNodes.Count; i++)
                        {
                            var o = inlineSpanNodes[i];
                            if (CssRules.SpellCheckerComponentBase.IsSpellCheckNode(o))
                            {
                                // Passing true to RemoveChild moves the span's children into its
                                // parent, so the span is removed and its content stays in place.
                                o.ParentNode.RemoveChild(o, true);
                            }
                        }
                    }
                }

                // leave the first DOCTYPE untouched
                if (!bWrapHtml && doc.DocumentNode != null)
                {
                    // remove any accidental extra DOCTYPE
                    HtmlNodeCollection doctype = doc.DocumentNode.SelectNodes("/comment()[starts-with(.,'<!DOCTYPE')]");
                    if (doctype != null)
                    {
                        // Starting at 1 keeps the first top-level doctype and removes every later
                        // one.
                        for (int i = 1; i < doctype.Count; i++)
                        {
                            doctype[i].Remove();
                        }
                    }

                    // PlainTitle changes the text only when XML output is on and a title exists;
                    // otherwise the written document passes through unchanged.
                    string result = PlainTitle(doc, doc.DocumentNode.OuterHtml);
                    return result == null ? string.Empty : result.Trim();
                }

                if (doc.DocumentNode != null)
                {
                    // For wrapped input, the shell added earlier is dropped and only the body's
                    // content is returned.
                    HtmlNode body = doc.DocumentNode.SelectSingleNode("/html/body");
                    string result = body == null ? string.Empty : body.InnerHtml;
                    return result == null ? string.Empty : result.Trim();
                }
                
                return string.Empty;
            } catch {
                return string.Empty;
            }
        }

        /// <summary>
        /// The document written as XML, with its title as plain text: HtmlAgilityPack keeps a title's
        /// text as it keeps a script's, and writes it as XML in a CDATA section between "//" lines.
        /// </summary>
        internal static string PlainTitle(HtmlDocument doc, string written)
        {
            // SelectSingleNode takes the first title in the document, so a second title is left as
            // written.
            var title = doc.OptionOutputAsXml ? doc.DocumentNode.SelectSingleNode("//title") : null;
            // The title's written form is swapped for a title holding its HTML-encoded text.
            // Example: a title "A & B" is written back as "<title>A &amp; B</title>". If that
            // written form does not occur verbatim, nothing changes.
            return title == null || written == null ? written : written.Replace(title.OuterHtml, "<title>" + HtmlDocument.HtmlEncode(title.InnerText) + "</title>");
        }

        /// <summary>
        /// Sets three of the parse flags used by CleanDocument. OptionCheckSyntax and OptionOutputAsXml are not set, and
        /// no charset rewrite is done.
        /// </summary>
        public static HtmlDocument CreateDocument(string rawHtml)
        {
            // These three flags are set before LoadHtml, unlike in CleanDocument. XML output stays
            // off, so OuterHtml is written as HTML.
            var doc = new HtmlDocument();
            doc.OptionWriteEmptyNodes = true;
            doc.OptionAutoCloseOnEnd = true;
            doc.OptionFixNestedTags = true;
            doc.LoadHtml(rawHtml);
            return doc;
        }

        /// <summary>
        /// Gets the html inside the body element, so we can process
        /// </summary>
        /// <param name="rawhtml"></param>
        /// <param name="excludeHeadTags"></param>
        /// <returns></returns>
        public static string ExtractBody(string rawhtml, bool excludeHeadTags)
        {
            // Null and empty input give "" before any parsing.
            if (string.IsNullOrEmpty(rawhtml))
                return string.Empty;

            try
            {

                // When true, a bare fragment is wrapped and only the body's content is returned.
                // When false, input without a body tag is returned unchanged.
                if (excludeHeadTags)
                {
                    if (!rawhtml.Contains("<html") && !rawhtml.Contains("<HTML"))
                    {
                        rawhtml = $"<html><head></head><body>{rawhtml}</body></html>";
                    }

                    HtmlDocument doc = CreateDocument(rawhtml);

                    HtmlNode bodyNode = doc.DocumentNode.SelectSingleNode("/html/body");
                    string result = bodyNode == null ? string.Empty : bodyNode.InnerHtml;
                    return result == null ? string.Empty : result.Trim();
                }

                if (!rawhtml.Contains("<body") && !rawhtml.Contains("<BODY"))
                    return rawhtml;

                HtmlDocument doc2 = CreateDocument(rawhtml);
                HtmlNode bodyNode2 = doc2.DocumentNode.SelectSingleNode("/html/body");
                string result2 = bodyNode2 == null ? string.Empty : bodyNode2.InnerHtml;
                return result2 == null ? string.Empty : result2.Trim();
            }
            catch
            {
                // The catch returns the input as given, or wrapped if wrapping had already run.
                return rawhtml;
            }
        }

        public static string ReplaceBodyHtml(string html, string newBodyHtml)
        {
            // A null replacement clears the body instead of failing.
            if (newBodyHtml == null)
                newBodyHtml = string.Empty;

            // Input lacking either an html or a body tag is wrapped whole, so text that has an
            // html tag but no body ends up inside a new body.
            if (string.IsNullOrEmpty(html) ||
                !html.Contains("<html") && !html.Contains("<HTML") ||
                !html.Contains("<body") && !html.Contains("<BODY"))
            {
                html = $"<html><head></head><body>{html}</body></html>";
            }
            try
            {
                HtmlDocument doc = CreateDocument(html);
                // SelectNodes returns null when no body is found, and the catch then returns an
                // empty string.
                HtmlNodeCollection bodyNodes = doc.DocumentNode.SelectNodes("//body");
                if (bodyNodes.Count > 0)
                {
                    HtmlNode bodyNode = bodyNodes[0];
                    // Only the first body is replaced, and the whole document, head included, is
                    // written back.
                    bodyNode.InnerHtml = newBodyHtml;
                    return doc.DocumentNode.OuterHtml;
                }
                return string.Empty;
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Gets the text part of a document
        /// </summary>
        /// <param name="htmlFragment"></param>
        /// <returns></returns>
        public static string ExtractBodyText(string htmlFragment)
        {
            if (string.IsNullOrEmpty(htmlFragment))
                return string.Empty;

            try
            {
                // Only the html tag is checked here, not the body tag.
                if (!htmlFragment.Contains("<html") && !htmlFragment.Contains("<HTML"))
                {
                    htmlFragment = $"<html><head></head><body>{htmlFragment}</body></html>";
                }

                HtmlDocument doc = CreateDocument(htmlFragment);
                HtmlNode body = doc.DocumentNode.SelectSingleNode("/html/body");
                // InnerText concatenates the body's text nodes with every tag removed.
                return body == null ? string.Empty : body.InnerText;
            }
            catch
            {
                // Because htmlFragment may already have been reassigned, the fallback can be the
                // wrapped string rather than the original input.
                return htmlFragment;
            }
        }

        /// <summary>
        /// Gets the docType from the Html file
        /// </summary>
        /// <param name="rawHtml"></param>
        /// <returns></returns>
        public static string GetDoctype(string rawHtml)
        {
            // Parsed with the default options, without the flags that CreateDocument sets.
            var doc = new HtmlDocument();
            doc.LoadHtml(rawHtml);
            HtmlNodeCollection nodes = doc.DocumentNode.SelectNodes("/comment()[starts-with(.,'<!DOCTYPE')]");

            if (nodes != null)
            {
                // Returns the first top-level doctype as written, or null when there is none.
                return nodes[0].OuterHtml;
            }

            return null;
        }


        /// <summary>
        /// Strips a string of another string if it start with it (case insensitive)
        /// </summary>
        /// <param name="sInput"></param>
        /// <param name="stripChars"></param>
        /// <returns></returns>
        private static string StripStringStart(string sInput, string stripChars)
        {
            // Null or empty input, or an empty prefix, is returned unchanged.
            if (!string.IsNullOrEmpty(sInput) && !string.IsNullOrEmpty(stripChars))
            {
                // Only one occurrence is removed, and case is ignored. Example: "ABOUT:about:x"
                // with "about:" gives "about:x".
                if (sInput.StartsWith(stripChars, StringComparison.OrdinalIgnoreCase))
                {
                    return sInput.Substring(stripChars.Length);
                }
                return sInput;
            }
            return sInput;
        }


    }
}
