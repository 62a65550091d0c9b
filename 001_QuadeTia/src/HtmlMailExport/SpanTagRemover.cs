/*
 * Removes span tags without attributes from an HTML string, keeping their content, while spans
 * that carry attributes stay. A stack pairs each closing tag with its opening tag, so a removed
 * opening tag also loses its own closing tag. For example, "<span><span class='a'>x</span></span>"
 * becomes "<span class='a'>x</span>".
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace HtmlMailExport
{
    internal class SpanTagRemover
    {
        public string StripSpanTags(string html)
        {
            // Clearing the stack lets one instance be reused: each call starts with no open spans
            // left over from earlier input.
            _openSpans.Clear();
            Regex regex = new Regex(@"</{0,1}span[^>]*>", RegexOptions.Singleline | RegexOptions.Multiline | RegexOptions.IgnoreCase);
            return regex.Replace(html, EvaluateSpanTag);
        }
        private string EvaluateSpanTag(Match match)
        {
            if (!match.Value.StartsWith("</"))
            {
                //span tags without attributes are stripped
                bool aBooleanVariableDenotingIfCurrentSpanShouldBeRemoved = !match.Value.ToLower().Contains("<span ");
                // The decision is remembered so that the matching closing tag gets the same
                // treatment.
                _openSpans.Push(new SpanEntry { Stripped = aBooleanVariableDenotingIfCurrentSpanShouldBeRemoved});
                return aBooleanVariableDenotingIfCurrentSpanShouldBeRemoved ? string.Empty : match.Value;
            }

            //closing tag without an opening one
            if (_openSpans.Count == 0)
            {
                return string.Empty;
            }

            // The most recently opened span is the one this closing tag ends.
            SpanEntry currentSpanToBeRemovedOrNot = _openSpans.Pop();
            return currentSpanToBeRemovedOrNot.Stripped ? string.Empty : match.Value;
        }

       
        /// <summary>
        /// One entry per opening tag that has not yet been closed, shared by the regex callbacks of
        /// a single StripSpanTags call.
        /// </summary>
        private readonly Stack<SpanEntry>  _openSpans = new Stack<SpanEntry>();
        public SpanTagRemover()
        {
        }

        private class SpanEntry
        {
            public bool Stripped;
            public SpanEntry()
            {
            }
        }
    }

    
}
