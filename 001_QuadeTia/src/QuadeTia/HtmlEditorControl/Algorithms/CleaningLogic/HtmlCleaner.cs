/*
 * Tidies the editor's HTML document after edits in three independent passes. CleanUpHtmlForFonts
 * turns font tags into spans, unwraps or blanks trivial spans, merges nested styled spans and
 * finally strips bare span tags from the body text. FixHtmlForUrlAndPaths rewrites A href, IMG src
 * and LINK href values in a fixed order controlled by editor options. RemoveEmptyTags recursively
 * deletes elements left without content. The font and URL passes do nothing when
 * SacrificeOptimizationForLongHtml is set, and each URL helper discards its own exceptions so that
 * the other rewrites still run.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using System.Windows.Forms;
using mshtml;
using CssHtmlUtils;
using HtmlMailExport;
using QuadeTia.HtmlEditorControl.Domain.BOs;
using QuadeTia.HtmlEditorControl.Domain.BOs.DTOs;
using QuadeTia.HtmlEditorControl.Domain.BOs.EditorEventArgs;

namespace QuadeTia.HtmlEditorControl.Algorithms.CleaningLogic
{
    public class HtmlCleaner
    {
        /// <summary>
        /// Supplies the browser, the options, the base URL flag getter and the error callback to
        /// the instance methods.
        /// </summary>
        private readonly EditorLimitedMembers _editorMembers;

        public HtmlCleaner(EditorLimitedMembers editorMembers)
        {
            _editorMembers = editorMembers;
        }

        /// <summary>
        /// When we change font-related values using ExeCommand functions of MSHTML, we get lots of unnecessary span elements, Font elements as well as unnecessary CSS.
        /// This function gets rid of all that.
        /// </summary>
        public void CleanUpHtmlForFonts()
        {
            //if sacrifice performance for minimal html is true then don't do anything
            if (_editorMembers.Options.SacrificeOptimizationForLongHtml) return;

            WebBrowser theBrowser = _editorMembers.EditorWebBrowser;                     
            if(theBrowser.Document != null)
            {
                try
                {                    
                    HtmlDocument document = theBrowser.Document;
                    HtmlElementCollection fontElements = document.GetElementsByTagName("FONT");
                    // Fonts become spans first so that the span passes below also process the
                    // converted elements.
                    FontLogic.ConvertFontTagsToSpans(fontElements);
                                      
                    HtmlElementCollection theSpans = document.GetElementsByTagName("SPAN");
                    // The same span collection goes through three passes in turn: unwrapping spans
                    // without attributes, removing or normalising blank ones, then merging nested
                    // styles.
                    RemoveSpansWithNoText(theSpans);
                    ConvertSpansWithNbSpaceToSpacesOnly(theSpans);
                    CleanUpFontStylesInSpans(theSpans);

                    if (theBrowser.Document.Body != null)
                    {
                        // This text pass also catches spans produced by the DOM passes. For
                        // example, the "<span>&nbsp;</span>" left by
                        // ConvertSpansWithNbSpaceToSpacesOnly has no attributes, so it ends up as
                        // a bare &nbsp;.
                        theBrowser.Document.Body.InnerHtml = new SpanTagRemover().StripSpanTags(theBrowser.Document.Body.InnerHtml);
                    }
                }
                catch (Exception e)
                {
                    // Failures are reported through the editor's error callback with the exception
                    // attached instead of being thrown.
                    _editorMembers.ErrorEventFireMethod(new ErrorEventArgs("Error occurred while cleaning up html after font style change. " + e.Message) { Exception = e });
                }
            }
        }

        /// <summary>
        /// Collapses chains where a span holds nothing but one child span. The innermost span
        /// receives the combined style, with child values overriding parent ones, and replaces the
        /// outermost span. For example, &lt;span style="color:red"&gt;&lt;span
        /// style="color:blue;font-size:12pt"&gt;x&lt;/span&gt;&lt;/span&gt; becomes one span with
        /// blue colour and 12pt size around x.
        /// </summary>
        private static void CleanUpFontStylesInSpans(ICollection spanElements)
        {
            if(spanElements.Count == 0 ) return;
            // From the end, so nested spans are cleaned before a span around them is replaced.
            foreach (HtmlElement aSpan in spanElements.Cast<HtmlElement>().Reverse())
            {
                //blank span;
                if(String.IsNullOrEmpty(aSpan.InnerHtml) || string.IsNullOrEmpty(aSpan.InnerHtml.Trim()) || string.IsNullOrEmpty(aSpan.Style))
                    continue;

                Dictionary<string,string> parentStyleNameValuePairs = CssHelper.ParseStyleDictionary(aSpan.Style);
                HtmlElement theChild = aSpan;

                string beginningWhiteSpace = "";
                string ending = "";
                while(theChild.Children.Count == 1)
                {
                    // The walk steps down only when the single child is a span and the trimmed
                    // inner HTML is exactly that span; text beside the child stops it.
                    if (theChild.FirstChild != null && theChild.FirstChild.TagName.Equals("span",StringComparison.OrdinalIgnoreCase)
                        && theChild.InnerHtml.Trim().Equals(theChild.FirstChild.OuterHtml.Trim(),StringComparison.OrdinalIgnoreCase)
                        )
                    {
                        // Whitespace around the child would be lost when the outer span is swapped
                        // for the inner one, so it is captured here and put back at the swap.
                        if (theChild.InnerHtml.StartsWith(" "))
                        {
                            try
                            {
                                beginningWhiteSpace = Regex.Match(theChild.InnerHtml, @"\A\s+",RegexOptions.Singleline|RegexOptions.Multiline|RegexOptions.IgnoreCase).Value;
                            }
                            catch   
                            {   
                            }
                        }

                        if (theChild.InnerHtml.EndsWith(" "))
                        {
                            try
                            {
                                ending = Regex.Match(theChild.InnerHtml, @"\s+\Z", RegexOptions.Singleline | RegexOptions.Multiline | RegexOptions.IgnoreCase).Value;
                            }
                            catch 
                            {
                            }
                        }

                        theChild = theChild.FirstChild;

                        // Each property the child sets replaces the parent's value for that
                        // property or is added to the merged set.
                        Dictionary<string, string> theChildStyleNameValuePairs = CssHelper.ParseStyleDictionary(theChild.Style);
                        foreach (KeyValuePair<string, string> pair in theChildStyleNameValuePairs)
                        {
                            if(parentStyleNameValuePairs.ContainsKey(pair.Key))
                            {
                                parentStyleNameValuePairs[pair.Key] = pair.Value;
                            }
                            else
                            {
                                parentStyleNameValuePairs.Add(pair.Key, pair.Value);
                            }
                        }
                    }
                    else
                    {
                        break;
                    }
                }

                // theChild still equals aSpan when no level was merged, and then the span stays
                // untouched.
                if(aSpan != theChild)
                {
                    StringBuilder sb = new StringBuilder();
                    foreach (KeyValuePair<string, string> pair in parentStyleNameValuePairs)
                    {
                        // Rebuilds the style text as "name:value;" pairs, for example
                        // "color:blue;font-size:12pt;".
                        sb.AppendFormat("{0}:{1};", pair.Key, pair.Value);
                    }

                    theChild.Style = sb.ToString();
                    aSpan.OuterHtml = beginningWhiteSpace + theChild.OuterHtml + ending;
                }
            }
        }

        /// <summary>
        /// Unwraps span tags that carry no attributes, keeping their content
        /// </summary>
        private static void RemoveSpansWithNoText(ICollection spanElements)
        {
            if (spanElements.Count == 0) return;
            // From the end, so nested spans are cleaned before a span around them is replaced.
            foreach (HtmlElement aSpan in spanElements.Cast<HtmlElement>().Reverse())
            {
                // Spans for which CssHelper.HasAttributes reports none are replaced by their own
                // content.
                if (!CssHelper.HasAttributes(aSpan))
                {
                    aSpan.OuterHtml = aSpan.InnerHtml;
                }
            }
        }

        /// <summary>
        /// Removes empty span elements and replaces whitespace-only span elements with a span holding &nbsp;
        /// </summary>
        private static void ConvertSpansWithNbSpaceToSpacesOnly(ICollection spanElements)
        {
            if (spanElements.Count == 0) return;

            // From the end, so nested spans are cleaned before a span around them is replaced.
            foreach (HtmlElement aSpan in spanElements.Cast<HtmlElement>().Reverse())
            {
                //blank span;
                if(string.IsNullOrEmpty(aSpan.InnerHtml))
                {
                    aSpan.OuterHtml = string.Empty;
                }
                    //whitespace only
                else if(aSpan.InnerHtml.Length > 0 && string.IsNullOrEmpty(aSpan.InnerHtml.Trim()))
                {
                    // For example, <span>   </span> becomes <span>&nbsp;</span>. Trimming does not
                    // remove the entity, so later runs leave that span as it is.
                    aSpan.OuterHtml = "<span>&nbsp;</span>";
                }
            }
        }

        /// <summary>
        /// Purges about: from url's.
        /// </summary>
        /// <param name="tagName">Out tag of interest.</param>
        /// <param name="attributeName">Attribute holding the url.</param>
        /// <param name="theBrowser">Browser holding the document.</param>
        private static void RemoveAboutUrlFromAttributes(string tagName, string attributeName,WebBrowser theBrowser)
        {
            try
            {
                if(theBrowser.Document == null)
                    return;

                string toOffset = "about:blank#";
                HtmlElementCollection allATags = theBrowser.Document.GetElementsByTagName(tagName);

                foreach (HtmlElement aTag in allATags)
                {                                   
                    string val = aTag.GetAttribute(attributeName);
                    // "about:blank#top" loses the first 11 of the prefix's 12 characters and
                    // becomes "#top".
                    if (val.StartsWith(toOffset, StringComparison.OrdinalIgnoreCase))
                    {
                        //- 1 to keep the '#'
                        val = val.Remove(0, toOffset.Length - 1);
                        aTag.SetAttribute(attributeName, val);
                    }
                }
                
                //emergency cond - if the about: prefix still exists - replace with relative reference
                toOffset = "about:";
                allATags = theBrowser.Document.GetElementsByTagName(tagName);
                foreach (HtmlElement aTag in allATags)
                {
                    string val = aTag.GetAttribute(attributeName);
                    // For example, "about:page.html" becomes "page.html".
                    if (val.StartsWith(toOffset, StringComparison.OrdinalIgnoreCase))
                    {
                        val = val.Remove(0, toOffset.Length);
                        aTag.SetAttribute(attributeName, val);
                    }
                }

                //emergency cond to clean up http:/// references
                toOffset = "http:///";
                allATags = theBrowser.Document.GetElementsByTagName(tagName);
                foreach (HtmlElement aTag in allATags)
                {
                    string val = aTag.GetAttribute(attributeName);
                    if (val.StartsWith(toOffset, StringComparison.OrdinalIgnoreCase))
                    {
                        //get rid of the leading http:///
                        val = val.Remove(0, toOffset.Length);
                        aTag.SetAttribute(attributeName, val);
                    }
                }
            }
            catch
            {}
        }

        /// <summary>
        /// Purges file from file:/// urls.
        /// </summary>
        private static void RemoveFileUrlSchemeFromAttributes(string tagName, string attributeName, WebBrowser theBrowser)
        {
            try
            {
                if (theBrowser.Document == null)
                    return;
                HtmlElementCollection allATags = theBrowser.Document.GetElementsByTagName(tagName);
                foreach (HtmlElement aTag in allATags)
                {
                    string val = aTag.GetAttribute(attributeName);
                    if (val != null && val.StartsWith("file:///", StringComparison.OrdinalIgnoreCase))
                    {                                             
                        string thePath = CssHelper.FileUriToPath(val);
                        aTag.SetAttribute(attributeName, thePath);
                    }
                }
            }
            catch
            {}            
        }

        //it URL decodes the attribute values
        private static void HtmlEncodeTagAttribute(string tagName, string attributeName, WebBrowser theBrowser)
        {
            try
            {
                if (theBrowser.Document == null)
                    return;
                HtmlElementCollection allATags = theBrowser.Document.GetElementsByTagName(tagName);
                foreach (HtmlElement aTag in allATags)
                {
                    string val = aTag.GetAttribute(attributeName);
                    // HttpUtility.UrlDecode also turns '+' into a space, so "a%20b+c.html" becomes
                    // "a b c.html".
                    aTag.SetAttribute(attributeName, HttpUtility.UrlDecode(val));
                } 
            }
            catch
            {}
        }
        
        private void RemoveAbsolutePathFromTags(string tagName, string attributeName, WebBrowser theBrowser)
        {
            try
            {
                if (theBrowser.Document == null)
                    return;

                HtmlElementCollection allATags = theBrowser.Document.GetElementsByTagName(tagName);
                foreach (HtmlElement aTag in allATags)
                {
                    string val = aTag.GetAttribute(attributeName);
                    // Dropping one trailing slash lets "C:\site\" match a base of "C:\site"
                    // exactly.
                    if (val.EndsWith(@"\") || val.EndsWith("/"))
                    {
                        //remove slash at the end
                        val = val.Remove(val.Length - 1);
                    }

                    Uri urlBasedOnWebPath;
                    if (Uri.TryCreate(val, UriKind.Absolute, out urlBasedOnWebPath) && urlBasedOnWebPath.Scheme.Equals("file", StringComparison.OrdinalIgnoreCase))
                    {
                        val = urlBasedOnWebPath.LocalPath;
                    }

                    // The base is read for every tag and loses its trailing slash, so "C:\site\"
                    // and "C:\site" behave the same.
                    string baseUrlValue = (string)_editorMembers.FlagValueGetterMethod(AppFlags.BaseUrlValue);
                    if (!string.IsNullOrEmpty(baseUrlValue))
                    {
                        if (baseUrlValue.EndsWith(@"\") || baseUrlValue.EndsWith("/"))
                        {
                            //remove slash at the end
                            baseUrlValue = baseUrlValue.Remove(baseUrlValue.Length - 1);
                        }
                    }


                    // The separator check keeps "C:\site2\x" from counting as being under
                    // "C:\site". A base of "about:blank" never matches.
                    if (!string.IsNullOrEmpty(baseUrlValue) && !string.Equals(baseUrlValue,"about:blank",StringComparison.OrdinalIgnoreCase) && val.StartsWith(baseUrlValue, StringComparison.OrdinalIgnoreCase)
                        && (val.Length == baseUrlValue.Length || val[baseUrlValue.Length] == '\\' || val[baseUrlValue.Length] == '/'))
                    {
                        //get rid of it
                        val = val.Substring(baseUrlValue.Length);
                        //a value equal to the base url becomes the current folder
                        if (string.IsNullOrEmpty(val))
                        {
                            val = ".";
                        }
                        if(val.StartsWith(@"\") || val.StartsWith(@"/"))
                        {
                            val = val.Remove(0, 1);    
                        }
                        
                        // Only values found under the base are written back; all others keep their
                        // value.
                        aTag.SetAttribute(attributeName, val);
                    }
                }
            }
            catch
            {}
        }
        
        /// <summary>
        /// Wrapper for fix up actions including Base URL and DTD clean up.
        /// </summary>
        public void FixHtmlForUrlAndPaths(WebBrowser theBrowser)
        {
            //if sacrifice performance for minimal html is true then don't do anything
            if (_editorMembers.Options.SacrificeOptimizationForLongHtml) return;

            //1) Cut down "about:"
            RemoveAboutUrlFromAttributes("A", "href", theBrowser);
            RemoveAboutUrlFromAttributes("IMG", "src", theBrowser);
            RemoveAboutUrlFromAttributes("LINK", "href", theBrowser);

            // File URLs become paths only when ConvertFileUrlsToLocalPaths is set. This runs
            // before decoding and relative conversion, so those later steps see the converted
            // paths.
            if (_editorMembers.Options.ConvertFileUrlsToLocalPaths)
            {
                //2) Cut down "file:///"
                RemoveFileUrlSchemeFromAttributes("IMG", "src", theBrowser);
                RemoveFileUrlSchemeFromAttributes("A", "href", theBrowser);
                RemoveFileUrlSchemeFromAttributes("LINK", "href", theBrowser);
            }

            //urldecode all hrefs unless they should stay encoded
            if (!_editorMembers.Options.UrlEncodeHyperlinkHrefs)
            {
                // Only A hrefs are decoded, and only when UrlEncodeHyperlinkHrefs is off; IMG src
                // and LINK href values are not decoded.
                HtmlEncodeTagAttribute("A", "href", theBrowser);
            }

            //Fixup the URLs to Relative Urls based on Base
            if (_editorMembers.Options.ConvertAbsoluteUrlsToRelativeUrls && !string.IsNullOrEmpty((string)_editorMembers.FlagValueGetterMethod(AppFlags.BaseUrlValue)))
            {
                // Runs only with a non-empty base URL flag, which RemoveAbsolutePathFromTags reads
                // again for each tag.
                RemoveAbsolutePathFromTags("IMG", "src", theBrowser);
                RemoveAbsolutePathFromTags("A", "href", theBrowser);
                RemoveAbsolutePathFromTags("LINK", "href", theBrowser);
            }
        }

        /// <summary>
        /// Optimizes the html by getting rid of the empty tags.
        /// </summary>
        /// <param name="parent"></param>
        [CLSCompliant(false)]
        public void RemoveEmptyTags(IHTMLElement parent)
        {
            // Climbs as it removes: after deleting an empty element, the loop continues with that
            // element's parent, which may now be empty too. For example, for body > div > empty
            // span, the span is removed, the call restarts on the div, the childless div is
            // removed and the loop stops at BODY.
            while(true)
            {
                var parentDomNode = parent as IHTMLDOMNode;
                // A null input, or one that is not a DOM node, ends the call, as happens when the
                // recursion below passes a text node.
                if (parentDomNode == null)
                    break;

                var childrenCollection = parentDomNode.childNodes as IHTMLDOMChildrenCollection;
                if (childrenCollection == null || childrenCollection.length <= 0)
                {
                    string innerText = parent.innerText;
                    string innerTextWithoutSpace = null;
                    string innerTextWithoutNbSpace = null;
                    if (innerText != null)
                    {
                        innerTextWithoutSpace = parent.innerText.Replace(" ", string.Empty);
                        innerTextWithoutNbSpace = parent.innerText.Replace("&nbsp;", string.Empty);
                    }

                    // A childless element survives if it is BODY, or if its innerText stays
                    // non-empty both after removing spaces and after removing literal "&nbsp;"
                    // text.
                    if (
                        parentDomNode.hasChildNodes() || parent.tagName.Equals("BODY", StringComparison.OrdinalIgnoreCase) || 
                        (!String.IsNullOrEmpty(innerText)
                            && (!String.IsNullOrEmpty(innerTextWithoutSpace) && !String.IsNullOrEmpty(innerTextWithoutNbSpace))
                        )
                       )
                    {
                        break;
                    }

                    IHTMLElement oneLevelUpParent = parent.parentElement;
                    parentDomNode.removeNode(true);

                    parent = oneLevelUpParent;
                    continue;
                }

                //dont delete any of the following tags if they have an empty innertext and no innerhtml
                string[] EmptyTagExceptionIterator = new[] { "input", "br", "hr", "iframe", "img", "form", "body" };

                foreach (IHTMLDOMNode child in childrenCollection)
                {
                    if(CssHelper.ContainsValue(EmptyTagExceptionIterator, child.nodeName, true)) continue;

                    if (!child.hasChildNodes())
                    {
                        var childElement = child as IHTMLElement;
                        if (childElement != null)
                        {
                            // A childless element whose innerText is empty or only spaces is
                            // deleted.
                            if (String.IsNullOrEmpty(childElement.innerText) ||
                                String.IsNullOrEmpty(childElement.innerText.Replace(" ", string.Empty)) || String.IsNullOrEmpty(childElement.innerText.Replace("&nbsp;", string.Empty))
                               )
                            {
                                IHTMLElement oneLevelUpParent = childElement.parentElement;
                                child.removeNode(true);

                                // The walk restarts from the parent, which may have become empty
                                // itself, and this call returns.
                                if (oneLevelUpParent != null)
                                {
                                    RemoveEmptyTags(oneLevelUpParent);
                                    return;
                                }
                            }
                        }
                    }

                    //well needed recursion
                    RemoveEmptyTags(child as IHTMLElement);
                }
                break;
            }
        }
    }
}
