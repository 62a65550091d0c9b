using System;
using EditorDefaults;
using HtmlAgilityPack;

namespace CssRules
{
    /// <summary>
    /// Base of the spell checkers (SpellCheckerBase). It gives them the public Dispose that
    /// SpellCheckerService calls, and tells the inline checker's word marks apart in parsed HTML.
    /// </summary>
    public abstract class SpellCheckerComponentBase
    {
        /// <summary>
        /// Runs the checker's own IDisposable.Dispose.
        /// </summary>
        public void Dispose()
        {
            var disposable = this as IDisposable;
            if (disposable != null)
                disposable.Dispose();
        }

        /// <summary>
        /// True for a word mark of the inline spell checker: a SPAN whose name begins with
        /// "__SPELL_CHECK_" (see SpellCheckerBase.IsSpellCheckElement for the MSHTML side).
        /// </summary>
        public static bool IsSpellCheckNode(HtmlNode node)
        {
            return node != null && string.Equals(node.Name, "span", StringComparison.OrdinalIgnoreCase)
                && node.GetAttributeValue("name", string.Empty).StartsWith(StyleConstants.SpellCheckMarkerPrefix);
        }
    }
}
