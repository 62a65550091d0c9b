/*
 * Finds the element in an MSHTML tree whose markup matches a given HTML fragment, starting from a
 * given element and widening outward. FindElement normalizes the fragment and compares it with the
 * element's own outer and inner HTML, then its parent's. After that it walks up the ancestors and
 * accepts one whose markup equals the fragment or is contained in it. FindResult carries the
 * element reached and whether any comparison succeeded.
 */
namespace ElementMatching
{
    using System;
    using mshtml;

    internal static class ElementFinder
    {
        /// <summary>
        /// For a null or empty fragment, or when nothing matches, the original element comes back
        /// with Found false.
        /// </summary>
        internal static FindResult FindElement(string html, IHTMLElement element)
        {
            bool found = false;
            if (!string.IsNullOrEmpty(html))
            {
                string target = Normalize(html);
                found = target.Equals(Normalize(element.outerHTML));
                if (!found)
                {
                    if (!string.IsNullOrEmpty(element.innerHTML))
                    {
                        found = target.Equals(Normalize(element.innerHTML));
                    }
                    if (!found && element.parentElement != null)
                    {
                        found = target.Equals(Normalize(element.parentElement.outerHTML));
                        if (!found && !string.IsNullOrEmpty(element.parentElement.innerHTML))
                        {
                            found = target.Equals(Normalize(element.parentElement.innerHTML));
                        }
                        if (found)
                        {
                            element = element.parentElement;
                        }
                        else
                        {
                            IHTMLElement ancestor = element.parentElement;
                            while (!found && ancestor != null)
                            {
                                string candidate = Normalize(ancestor.outerHTML);
                                // The containment test picks the nearest ancestor whose whole
                                // markup appears in the fragment, so a fragment that spans several
                                // elements resolves to the first ancestor it fully covers.
                                found = target.Equals(candidate) || target.Contains(candidate);
                                if (!found)
                                {
                                    ancestor = ancestor.parentElement;
                                }
                            }
                            if (found)
                            {
                                element = ancestor;
                            }
                        }
                    }
                }
            }
            return new FindResult { Element = element, Found = found };
        }

        /// <summary>
        /// Removes outer whitespace, Environment.NewLine sequences, every space and every
        /// "&amp;nbsp;", so "&lt;p&gt; a &lt;/p&gt;" and "&lt;p&gt;a&lt;/p&gt;" compare equal; null
        /// becomes empty.
        /// </summary>
        private static string Normalize(string html)
        {
            if (html == null)
            {
                return string.Empty;
            }
            return html.Trim().Replace(Environment.NewLine, string.Empty).Replace(" ", string.Empty).Trim().Replace("&nbsp;", string.Empty);
        }

        public class FindResult
        {
            public IHTMLElement Element;
            public bool Found;
        }
    }
}
