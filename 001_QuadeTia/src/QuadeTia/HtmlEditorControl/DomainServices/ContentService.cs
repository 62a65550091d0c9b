/*
 * Reads, writes and edits the HTML editor's content in whichever of three modes is current: a
 * design browser, a raw-HTML text box, or a read-only preview browser. Most public methods read
 * the mode through FlagValueGetterMethod and branch on it. Browser branches pump
 * Application.DoEvents until the browser is ready, then work on its DOM through the MSHTML COM
 * interfaces; the text-box branch parses the raw text with HtmlAgilityPack. Edits that target ids,
 * attributes or the head all follow one path: GetDocumentHtml produces cleaned HTML, a parsed copy
 * is changed, and SetDocumentHtml writes the whole document back, restoring caret, scroll and
 * focus in design mode. The flags held by the editor members, such as the base URL, the last
 * written doctype and the pending base-URL setting, are the state these methods share with the
 * rest of the editor.
 */
using System;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.IO;
using System.Drawing;
using System.Net.Mail;
using System.Windows.Forms;
using mshtml;
using QuadeTia.HtmlEditorControl.Domain.Services;
using QuadeTia.HtmlEditorControl.Domain.Services.ElementAuthoring;
using QuadeTia.HtmlEditorControl.Domain.BOs;
using QuadeTia.HtmlEditorControl.Domain.BOs.DTOs;
using QuadeTia.HtmlEditorControl.Domain.BOs.Entities;
using QuadeTia.HtmlEditorControl.Algorithms;
using QuadeTia.HtmlEditorControl.Algorithms.CleaningLogic;
using HtmlAgilityPack;
using App.TextEncoding;
using App.SpanCleanup;
using CssHtmlUtils;
using EditorDomHelpers;
using HtmlMailExport;
using ComStreamContracts;
using Grid;
using HtmlDocument = HtmlAgilityPack.HtmlDocument;

namespace QuadeTia.HtmlEditorControl.DomainServices
{
    /// <summary>
    /// Holds no content itself: every read and write goes to the controls and flags reached through
    /// _editorMembers, so results depend on the mode that is current at the moment of the call. If
    /// the mode changes between a read and a write, the two calls touch different controls.
    /// </summary>
    public class ContentService : IDisposable, IContentService
    {
        #region Private Fields
        /// <summary>
        /// Gives access to the design browser, the preview browser, the raw-HTML text box, the
        /// options, the flag getter and setter, and the callbacks that fire error, status, change
        /// and FTP events; nothing in this class raises events directly.
        /// </summary>
        private readonly EditorLimitedMembers _editorMembers;
        /// <summary>
        /// Starts null and is replaced by a new uploader on each FTP call, synchronous or
        /// asynchronous, so IsFTPUploaderBusy reports on the most recently created one.
        /// </summary>
        private LocalImageFTPUploadAndHtmlUpdateLogic _ftpApi;
        /// <summary>
        /// Built once from the same editor members; SetDocumentHtml calls it after each browser
        /// write to fix URLs and paths in the freshly loaded document.
        /// </summary>
        private readonly HtmlCleaner _cleaner;
        #endregion

        #region Constructor

        /// <summary>
        /// The table authoring service and the cleaner both receive the same editor members, so
        /// they act on the same browsers and flags as this service. Dispose later releases the
        /// table authoring service.
        /// </summary>
        public ContentService(EditorLimitedMembers editorMember)
        {
            _editorMembers = editorMember;
            TableAuthoringService = new TableAuthoringService(_editorMembers);
            _cleaner = new HtmlCleaner(_editorMembers);
        }

        /// <summary>
        /// Whether FTP uploader is busy.
        /// </summary>
        public bool IsFTPUploaderBusy => _ftpApi != null && _ftpApi.IsBusy;

        #endregion

        #region IContentService Members
        
        /// <summary>
        /// Delegates directly; any table state is kept by TableAuthoringService, not here.
        /// </summary>
        public void ResetTableManipulator()
        {
            TableAuthoringService.ResetTableManipulator();
        }

        /// <summary>
        /// Returns the body's visible text for the current mode. Both browser branches read
        /// Body.InnerText after waiting, and yield an empty string when the document or body is
        /// missing or any exception is raised. The raw-HTML branch extracts text from the text box
        /// through HtmlDocumentFactory without touching a browser.
        /// </summary>
        public string GetBodyText()
        {
            // The mode is stored as a flag and cast to EditorModes on every call, so each call
            // follows whichever mode is active at that moment.
            switch ((EditorModes)_editorMembers.FlagValueGetterMethod(AppFlags.EditorModeValue))
            {
                case EditorModes.WYSIWYG_Design:
                    try
                    {
                        // Application.DoEvents keeps the UI message loop running while waiting, so
                        // other event handlers, including ones that change the editor, can run
                        // before this method continues; the loop has no timeout.
                        while (!_editorMembers.EditorWebBrowser.IsReady)
                        {
                            Application.DoEvents();
                        }

                        var temp = _editorMembers.EditorWebBrowser.Document != null && _editorMembers.EditorWebBrowser.Document.Body != null
                                       ? _editorMembers.EditorWebBrowser.Document.Body.InnerText
                                       : string.Empty;
        
                        return temp;
                    }
                    catch
                    {
                        return string.Empty;
                    }

                // In raw-HTML mode the text comes from the current text-box content, so it
                // reflects edits not yet pushed to either browser.
                case EditorModes.HTML_Edit:
                    return HtmlDocumentFactory.ExtractBodyText(_editorMembers.EditorTextBoxForRawHtml.Text);
               
                case EditorModes.ReadOnly_Preview:
                    try
                    {
                        // The preview counts as usable once it is Interactive, not only when
                        // Complete, so its body may still be loading when it is read.
                        while (_editorMembers.PreviewWebBrowser.ReadyState != WebBrowserReadyState.Complete && _editorMembers.PreviewWebBrowser.ReadyState != WebBrowserReadyState.Interactive)
                        {
                            Application.DoEvents();
                        }

                        var temp = _editorMembers.PreviewWebBrowser.Document != null && _editorMembers.PreviewWebBrowser.Document.Body != null
                                       ? _editorMembers.PreviewWebBrowser.Document.Body.InnerText
                                       : string.Empty;
                        
                        return temp;
                    }
                    catch
                    {
                        return string.Empty;
                    }
            }
            // Reached only when the mode flag holds a value outside the three handled modes.
            return "";
        }

        /// <summary>
        /// Replaces the body's content with text. In the browser branches InnerText is set, so
        /// markup characters in the text show literally; failures there are swallowed without an
        /// error event. In raw-HTML mode the text is written into the text box as HTML source,
        /// where it will later be parsed as markup.
        /// </summary>
        public void SetBodyText(string text)
        {
            switch ((EditorModes)_editorMembers.FlagValueGetterMethod(AppFlags.EditorModeValue))
            {
                case EditorModes.WYSIWYG_Design:
                    try
                    {
                        while (!_editorMembers.EditorWebBrowser.IsReady)
                        {
                            Application.DoEvents();
                        }

                        if (_editorMembers.EditorWebBrowser.Document != null && _editorMembers.EditorWebBrowser.Document.Body != null)
                        {
                            // Setting InnerText replaces all children of the body with a single
                            // text node, discarding the existing markup.
                            _editorMembers.EditorWebBrowser.Document.Body.InnerText = text;
                        }
                    }
                    catch
                    {
                        #region Ignored
                        #endregion
                    }
                    break;

                case EditorModes.HTML_Edit:

                    // With DocumentHtml as the default type only the body inside the full document
                    // is replaced, keeping the doctype and head; with BodyHtml the text box is
                    // overwritten whole.
                    if (_editorMembers.Options.DefaultHtmlType == HtmlContentTypes.DocumentHtml)
                    {
                        string docHtml = HtmlDocumentFactory.ReplaceBodyHtml(_editorMembers.EditorTextBoxForRawHtml.Text, text);
                        _editorMembers.EditorTextBoxForRawHtml.Text = docHtml;
                    }
                    else
                    {
                        _editorMembers.EditorTextBoxForRawHtml.Text = text;
                    }

                    break;

                case EditorModes.ReadOnly_Preview:
                    try
                    {
                        while (_editorMembers.PreviewWebBrowser.ReadyState != WebBrowserReadyState.Interactive && _editorMembers.PreviewWebBrowser.ReadyState != WebBrowserReadyState.Complete)
                        {
                            Application.DoEvents();
                        }

                        if (_editorMembers.PreviewWebBrowser.Document != null && _editorMembers.PreviewWebBrowser.Document.Body != null)
                        {
                            _editorMembers.PreviewWebBrowser.Document.Body.InnerText = text;
                        }
                    }
                    catch
                    {
                        #region Ignored
                        #endregion
                    }
                    break;
            }
        }

        /// <summary>
        /// Same as GetBodyText in both browser modes; only the raw-HTML branch differs, running the
        /// markup through HtmlToTextConverter instead of extracting body text.
        /// </summary>
        public string GetFormattedPlainText()
        {
            switch ((EditorModes)_editorMembers.FlagValueGetterMethod(AppFlags.EditorModeValue))
            {
                case EditorModes.WYSIWYG_Design:
                    try
                    {
                        while (!_editorMembers.EditorWebBrowser.IsReady)
                        {
                            Application.DoEvents();
                        }

                        var temp = _editorMembers.EditorWebBrowser.Document != null && _editorMembers.EditorWebBrowser.Document.Body != null
                                       ? _editorMembers.EditorWebBrowser.Document.Body.InnerText
                                       : string.Empty;
               
                        // The body's InnerText is already plain text, so it is returned as it is.
                        return temp;
                    }
                    catch
                    {
                        return string.Empty;
                    }
                case EditorModes.HTML_Edit:
                    return HtmlToTextConverter.ConvertToPlainText(_editorMembers.EditorTextBoxForRawHtml.Text);
             
                case EditorModes.ReadOnly_Preview:
                    try
                    {
                        while (_editorMembers.PreviewWebBrowser.ReadyState != WebBrowserReadyState.Complete && _editorMembers.PreviewWebBrowser.ReadyState != WebBrowserReadyState.Interactive)
                        {
                            Application.DoEvents();
                        }

                        var temp = _editorMembers.PreviewWebBrowser.Document != null && _editorMembers.PreviewWebBrowser.Document.Body != null
                                       ? _editorMembers.PreviewWebBrowser.Document.Body.InnerText
                                       : string.Empty;
                        
                        return temp;
                    }
                    catch
                    {
                        return string.Empty;
                    }
            }
            return "";
        }

        /// <summary>
        /// Sets the class attribute of the body. The browser branches assign className on the first
        /// element found for the body tag and pass null or empty through as given. The raw-HTML
        /// branch instead removes the attribute for a null or empty name, so the two paths can
        /// leave different markup for the same input.
        /// </summary>
        public void SetBodyClassName(string className)
        {
            switch ((EditorModes)_editorMembers.FlagValueGetterMethod(AppFlags.EditorModeValue))
            {
                case EditorModes.WYSIWYG_Design:
                    while (!_editorMembers.EditorWebBrowser.IsReady) Application.DoEvents();

                    if (_editorMembers.EditorWebBrowser.Document != null)
                    {
                        // GetElementsByTagName is used instead of Document.Body; a document
                        // without any body element is left unchanged.
                        var bodylist = _editorMembers.EditorWebBrowser.Document.GetElementsByTagName("body");
                        if (bodylist.Count > 0)
                        {
                            HtmlElement htmlelement = bodylist[0];
                            // className is set on the COM IHTMLElement behind the managed
                            // HtmlElement wrapper.
                            IHTMLElement bodyelement = (IHTMLElement)htmlelement.DomElement;
                            bodyelement.className = className;
                        }
                    }

                    break;

                case EditorModes.HTML_Edit:
                    // The text box content is parsed and, after the change, the parser's
                    // serialization of the whole document replaces it; nothing is written when no
                    // node sits at the absolute path /html/body.
                    HtmlDocument hdoc = HtmlDocumentFactory.CreateDocument(_editorMembers.EditorTextBoxForRawHtml.Text);
                    HtmlNode bodyElement = hdoc.DocumentNode.SelectSingleNode("/html/body");
                    if (bodyElement != null)
                    {
                        if (string.IsNullOrEmpty(className))
                        {
                            // Removing the attribute, rather than setting an empty value, leaves
                            // no empty class attribute in the source.
                            bodyElement.Attributes.Remove("class");
                        }
                        else
                        {
                            bodyElement.SetAttributeValue("class", className);
                        }
                        _editorMembers.EditorTextBoxForRawHtml.Text = hdoc.DocumentNode.OuterHtml;
                    }
                    break;

                case EditorModes.ReadOnly_Preview:
                    while (_editorMembers.PreviewWebBrowser.ReadyState != WebBrowserReadyState.Complete && _editorMembers.PreviewWebBrowser.ReadyState != WebBrowserReadyState.Interactive)
                        Application.DoEvents();

                    if (_editorMembers.PreviewWebBrowser.Document != null)
                    {
                        var bodylist = _editorMembers.PreviewWebBrowser.Document.GetElementsByTagName("body");
                        if (bodylist.Count > 0)
                        {
                            HtmlElement htmlelement = bodylist[0];
                            IHTMLElement bodyelement = (IHTMLElement)htmlelement.DomElement;
                            bodyelement.className = className;
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Reads the body's class through the same lookups SetBodyClassName uses. It returns null
        /// when there is no document, no body, no class attribute in raw-HTML mode (the default
        /// passed to GetAttributeValue), or an unknown mode, so callers must handle null rather
        /// than an empty string.
        /// </summary>
        public string GetBodyClassName()
        {
            switch ((EditorModes)_editorMembers.FlagValueGetterMethod(AppFlags.EditorModeValue))
            {
                case EditorModes.WYSIWYG_Design:
                    {
                        while (!_editorMembers.EditorWebBrowser.IsReady) Application.DoEvents();

                        if (_editorMembers.EditorWebBrowser.Document != null)
                        {
                            var bodylist = _editorMembers.EditorWebBrowser.Document.GetElementsByTagName("body");
                            if (bodylist.Count > 0)
                            {
                                var htmlelement = bodylist[0];
                                var bodyelement = (IHTMLElement)htmlelement.DomElement;
                                return bodyelement.className;
                            }
                        }
                        return null;
                    }
                case EditorModes.HTML_Edit:
                    {
                        var hdoc = HtmlDocumentFactory.CreateDocument(_editorMembers.EditorTextBoxForRawHtml.Text);
                        var bodyElement = hdoc.DocumentNode.SelectSingleNode("/html/body");
                        if (bodyElement == null)
                        {
                            return null;
                        }

                        return bodyElement.GetAttributeValue("class", null);
                    }
                case EditorModes.ReadOnly_Preview:
                    {
                        while (_editorMembers.PreviewWebBrowser.ReadyState != WebBrowserReadyState.Complete && _editorMembers.PreviewWebBrowser.ReadyState != WebBrowserReadyState.Interactive)
                            Application.DoEvents();

                        if (_editorMembers.PreviewWebBrowser.Document != null)
                        {
                            var bodylist = _editorMembers.PreviewWebBrowser.Document.GetElementsByTagName("body");
                            if (bodylist.Count > 0)
                            {
                                var htmlelement = bodylist[0];
                                var bodyelement = (IHTMLElement)htmlelement.DomElement;
                                return bodyelement.className;
                            }
                        }
                        return null;
                    }
            }

            return null;
        }

        /// <summary>
        /// Returns body markup for the current mode. The getInXhtml argument is used only in
        /// raw-HTML mode. Both browser branches run the live body InnerHtml through CleanDocument
        /// with the inline spell-check, zero-border table and table cell merging filters set, so
        /// markup handled by those filters is processed before it reaches the caller.
        /// </summary>
        public string GetBodyHtml(bool getInXhtml)
        {
            switch ((EditorModes)_editorMembers.FlagValueGetterMethod(AppFlags.EditorModeValue))
            {
                case EditorModes.WYSIWYG_Design:
                    while (!_editorMembers.EditorWebBrowser.IsReady) Application.DoEvents();

                    // Design mode has no try block, so an exception while reading the body reaches
                    // the caller, unlike the preview branch below.
                    var temp1 = _editorMembers.EditorWebBrowser.Document != null && _editorMembers.EditorWebBrowser.Document.Body != null
                                    ? HtmlDocumentFactory.CleanDocument(new HtmlCleanupOptions(_editorMembers.EditorWebBrowser.Document.Body.InnerHtml)
                                        {
                                            FilterForInlineSpellCheck = true,
                                            FilterForZeroBorderTable = true,
                                            FilterForTableCellMerging = true
                                        })
                                    : string.Empty;
                    
                    return temp1;
            
                case EditorModes.HTML_Edit:
                    // The raw text box content is not cleaned here; ExtractBody takes it as typed.
                    return HtmlDocumentFactory.ExtractBody(_editorMembers.EditorTextBoxForRawHtml.Text, getInXhtml);

                case EditorModes.ReadOnly_Preview:
                    while (_editorMembers.PreviewWebBrowser.ReadyState != WebBrowserReadyState.Complete && _editorMembers.PreviewWebBrowser.ReadyState != WebBrowserReadyState.Interactive)
                        Application.DoEvents();

                    string body;
                    try
                    {
                        body = _editorMembers.PreviewWebBrowser.Document != null && _editorMembers.PreviewWebBrowser.Document.Body != null
                                   ? _editorMembers.PreviewWebBrowser.Document.Body.InnerHtml
                                   : string.Empty;
                    }
                    catch (Exception)
                    {
                        // If reading the live InnerHtml throws, the body is cut out of the
                        // preview's DocumentText instead, in XHTML form.
                        body = HtmlDocumentFactory.ExtractBody(_editorMembers.PreviewWebBrowser.DocumentText, true);
                    }

                    // Preview output is cleaned with the same filters as design output, whether it
                    // came from InnerHtml or from the fallback.
                    var temp = HtmlDocumentFactory.CleanDocument(new HtmlCleanupOptions(body)
                            {
                                FilterForTableCellMerging = true,
                                FilterForInlineSpellCheck = true,
                                FilterForZeroBorderTable = true
                            });
                    
                    return temp;
            }
            return string.Empty;
        }

        /// <summary>
        /// Replaces the body while keeping the rest of the document. In both browser modes the new
        /// body is spliced into the browser's current DocumentText and the result goes through
        /// SetDocumentHtml, so caret, scroll and focus restoration and the HTML-changed check
        /// apply. Any exception becomes an error event instead of propagating.
        /// </summary>
        public void SetBodyHtml(string bodyHtml)
        {
            try
            {
                switch ((EditorModes)_editorMembers.FlagValueGetterMethod(AppFlags.EditorModeValue))
                {
                    case EditorModes.WYSIWYG_Design:
                        SetDocumentHtml(HtmlDocumentFactory.ReplaceBodyHtml(_editorMembers.EditorWebBrowser.DocumentText, bodyHtml));
                        break;

                    case EditorModes.HTML_Edit:
                        // BodyHtml mode keeps only body markup in the text box, so it is replaced
                        // whole; otherwise only the body inside the full document text changes.
                        _editorMembers.EditorTextBoxForRawHtml.Text = _editorMembers.Options.DefaultHtmlType == HtmlContentTypes.BodyHtml
                                                                          ? bodyHtml
                                                                          : HtmlDocumentFactory.ReplaceBodyHtml(_editorMembers.EditorTextBoxForRawHtml.Text, bodyHtml);
                        break;
                   
                    case EditorModes.ReadOnly_Preview:
                        // The preview wait happens before DocumentText is read, so the splice uses
                        // the loaded document; SetDocumentHtml waits again on its own.
                        while (_editorMembers.PreviewWebBrowser.ReadyState != WebBrowserReadyState.Interactive && _editorMembers.PreviewWebBrowser.ReadyState != WebBrowserReadyState.Complete)
                            Application.DoEvents();

                        SetDocumentHtml(HtmlDocumentFactory.ReplaceBodyHtml(_editorMembers.PreviewWebBrowser.DocumentText, bodyHtml));
                        break;
                }
            }
            catch (Exception exception)
            {
                // The exception object is attached to the error event, so hosts can inspect more
                // than the message.
                _editorMembers.ErrorEventFireMethod(new Domain.BOs.EditorEventArgs.ErrorEventArgs(@"Error occurred while setting BodyHtml. " + exception.Message) { Exception = exception });
            }
        }

        /// <summary>
        /// Returns the whole document, cleaned with the same three filters as GetBodyHtml plus the
        /// meta generator option and a doctype override. SetDocumentHtml compares its input with
        /// this output, so any change to these options also changes which writes are treated as
        /// no-ops.
        /// </summary>
        public string GetDocumentHtml()
        {
            switch ((EditorModes)_editorMembers.FlagValueGetterMethod(AppFlags.EditorModeValue))
            {
                case EditorModes.WYSIWYG_Design:
                    // The design browser's DocumentText is used. When the options give no doctype,
                    // the one recorded in LastWysiwygDocType by the last write is used instead;
                    // the as-string cast yields null if that flag holds no string.
                    return HtmlDocumentFactory.CleanDocument(
                            new HtmlCleanupOptions(_editorMembers.EditorWebBrowser.DocumentText)
                            {
                                FilterForZeroBorderTable = true,
                                FilterForInlineSpellCheck = true,
                                FilterForTableCellMerging = true,
                                OutputMetaGenerator = _editorMembers.Options.OutputMetaGenerator,
                                OverrtrideWithDocType = _editorMembers.Options.GetDocTypeValue() ??
                                                         _editorMembers.FlagValueGetterMethod(AppFlags.LastWysiwygDocType) as string
                            });
               
                // Raw-HTML and preview modes take the doctype only from the options, with no
                // fallback to the recorded value.
                case EditorModes.HTML_Edit:
                    return HtmlDocumentFactory.CleanDocument(
                        new HtmlCleanupOptions(_editorMembers.EditorTextBoxForRawHtml.Text)
                        {
                            FilterForZeroBorderTable = true,
                            FilterForInlineSpellCheck = true,
                            FilterForTableCellMerging = true,
                            OutputMetaGenerator = _editorMembers.Options.OutputMetaGenerator,
                            OverrtrideWithDocType = _editorMembers.Options.GetDocTypeValue()
                        });
                   
                case EditorModes.ReadOnly_Preview:
                    return HtmlDocumentFactory.CleanDocument(
                        new HtmlCleanupOptions(_editorMembers.PreviewWebBrowser.DocumentText)
                        {
                            FilterForZeroBorderTable = true,
                            FilterForInlineSpellCheck = true,
                            FilterForTableCellMerging = true,
                            OutputMetaGenerator = _editorMembers.Options.OutputMetaGenerator,
                            OverrtrideWithDocType = _editorMembers.Options.GetDocTypeValue()
                        });
            }
            return String.Empty;
        }

        /// <summary>
        /// Mirrors GetDocumentHtml option for option and only adds GetAsXML. The two methods have
        /// to be changed together to keep HTML and XML output consistent.
        /// </summary>
        public string GetDocumentXml()
        {
            switch ((EditorModes)_editorMembers.FlagValueGetterMethod(AppFlags.EditorModeValue))
            {
                case EditorModes.WYSIWYG_Design:
                    return HtmlDocumentFactory.CleanDocument(
                            new HtmlCleanupOptions(_editorMembers.EditorWebBrowser.DocumentText)
                            {
                                FilterForZeroBorderTable = true,
                                FilterForInlineSpellCheck = true,
                                FilterForTableCellMerging = true,
                                OutputMetaGenerator = _editorMembers.Options.OutputMetaGenerator,
                                OverrtrideWithDocType = _editorMembers.Options.GetDocTypeValue() ??
                                                        _editorMembers.FlagValueGetterMethod(AppFlags.LastWysiwygDocType) as string,
                                GetAsXML = true
                            });
                
                case EditorModes.HTML_Edit:
                    return HtmlDocumentFactory.CleanDocument(
                            new HtmlCleanupOptions(_editorMembers.EditorTextBoxForRawHtml.Text)
                            {
                                FilterForZeroBorderTable = true,
                                FilterForInlineSpellCheck = true,
                                FilterForTableCellMerging = true,
                                OutputMetaGenerator = _editorMembers.Options.OutputMetaGenerator,
                                OverrtrideWithDocType = _editorMembers.Options.GetDocTypeValue(),
                                GetAsXML = true
                            });
                
                case EditorModes.ReadOnly_Preview:
                    return HtmlDocumentFactory.CleanDocument(
                            new HtmlCleanupOptions(_editorMembers.PreviewWebBrowser.DocumentText)
                            {
                                FilterForZeroBorderTable = true,
                                FilterForInlineSpellCheck = true,
                                FilterForTableCellMerging = true,
                                OutputMetaGenerator = _editorMembers.Options.OutputMetaGenerator,
                                OverrtrideWithDocType = _editorMembers.Options.GetDocTypeValue(),
                                GetAsXML = true
                            });
            }
            return string.Empty;
        }

        /// <summary>
        /// Writes a full document with less follow-up than SetDocumentHtml: there is no equality
        /// check, no caret, scroll or focus restoration, no URL fixing, no PendingBaseUrlSetting
        /// flag and no HTML-changed event. UpdateBaseUrl uses it to write the document back after
        /// changing the base element.
        /// </summary>
        private void justSetDocumentHtml(string docHtml)
        {
            switch ((EditorModes)_editorMembers.FlagValueGetterMethod(AppFlags.EditorModeValue))
            {
                case EditorModes.WYSIWYG_Design:
                    try
                    {
                        while (!_editorMembers.EditorWebBrowser.IsReady)
                        {
                            Application.DoEvents();
                        }

                        // DoEvents in the wait loop lets the form close meanwhile, so the browser
                        // is checked for disposal before it is touched.
                        if (_editorMembers.EditorWebBrowser.IsDisposed)
                        {
                            // This early return and the one for a missing body skip
                            // RepairBehavioursMethod, which runs only after a write attempt.
                            return;
                        }

                        if (_editorMembers.EditorWebBrowser.Document != null && _editorMembers.EditorWebBrowser.Document.Body != null)
                        {
                            // The write goes through the COM IHTMLDocument2 interface, so the
                            // existing document object is rewritten in place.
                            var docDom = _editorMembers.EditorWebBrowser.Document.DomDocument as IHTMLDocument2;
                            if (docDom != null)
                            {
                                try
                                {
                                    // The doctype is captured from the incoming HTML before
                                    // writing so GetDocumentHtml can fall back to it later; a
                                    // failure there is ignored and the write still happens.
                                    _editorMembers.FlagValueSetterMethod(AppFlags.LastWysiwygDocType, HtmlDocumentFactory.GetDoctype(docHtml));
                                }
                                catch (Exception)
                                {
                                }
                                //IE 11 bug: webBrowser1.Document.OpenNew fails, I don't know why
                                //http://stackoverflow.com/questions/16292298/webbrowser-not-navigating-on-win7-and-ie11

                                docDom.write(docHtml);
                                // close ends the write stream opened by write, so the browser
                                // finishes parsing the new document. The charset is applied only
                                // afterwards, and only when the new HTML declares one.
                                docDom.close();
                                var charSetValue = CssHelper.GetCharset(docHtml);
                                if (!string.IsNullOrEmpty(charSetValue))
                                {
                                    docDom.charset = charSetValue;
                                }
                            }
                        }
                        else
                        {
                            return;
                        }
                    }
                    catch (Exception ex)
                    {
                        _editorMembers.ErrorEventFireMethod(new Domain.BOs.EditorEventArgs.ErrorEventArgs(@"Error occurred while setting DocumentHtml. " + ex.Message) { Exception = ex });
                    }
                    
                    // Runs after a successful write and also after a caught exception, so
                    // behaviours are repaired even when writing failed part way.
                    _editorMembers.RepairBehavioursMethod();
                    break;

                case EditorModes.HTML_Edit:
                    // Raw-HTML mode simply replaces the text box content; RepairBehavioursMethod
                    // is not called here, unlike in SetDocumentHtml.
                    _editorMembers.EditorTextBoxForRawHtml.Text = docHtml;
                    break;
                
                case EditorModes.ReadOnly_Preview:
                    try
                    {
                        while (_editorMembers.PreviewWebBrowser.ReadyState != WebBrowserReadyState.Interactive && _editorMembers.PreviewWebBrowser.ReadyState != WebBrowserReadyState.Complete)
                        {
                            Application.DoEvents();
                        }

                        if (_editorMembers.PreviewWebBrowser.IsDisposed)
                        {
                            return;
                        }

                        if (_editorMembers.PreviewWebBrowser.Document != null && _editorMembers.PreviewWebBrowser.Document.Body != null)
                        {
                            var docDom = _editorMembers.PreviewWebBrowser.Document.DomDocument as IHTMLDocument2;
                            if (docDom != null)
                            {
                                (docDom as IComStreamPersist)?.Save(new ReadOnlyStream(new MemoryStream()), true);
                                // Unlike the design branch, the preview is reloaded by assigning
                                // DocumentText rather than by write and close. Before that, the
                                // current document is saved through IComStreamPersist when it
                                // supports that interface.
                                _editorMembers.PreviewWebBrowser.DocumentText = docHtml;
                            }
                        }
                    }
                    catch (Exception e2)
                    {
                        _editorMembers.ErrorEventFireMethod(new Domain.BOs.EditorEventArgs.ErrorEventArgs(@"Error occurred while setting DocumentHtml. " + e2.Message) { Exception = e2 });
                    }
                    
                    break;
            }
        }

        /// <summary>
        /// Main write path for a full document. Design mode waits for the browser, skips the write
        /// when the content already matches, then captures focus, scroll position and caret offset.
        /// It writes through write and close, applies the charset, table guidelines and URL fixes,
        /// restores what it captured, and then repairs behaviours and checks for an HTML change.
        /// Raw-HTML mode replaces the text box. Preview mode writes like design mode without the
        /// capture, restore and change check.
        /// </summary>
        public void SetDocumentHtml(string docHtml)
        {
            var editorModes = (EditorModes)_editorMembers.FlagValueGetterMethod(AppFlags.EditorModeValue);
            
            if (editorModes == EditorModes.WYSIWYG_Design)
            {
                #region -Wait to load editor-

                // The wait is skipped while the browser is Uninitialized, so a browser that has
                // not started loading is not polled here.
                if (_editorMembers.EditorWebBrowser.ReadyState != WebBrowserReadyState.Uninitialized)
                {
                    while (!_editorMembers.EditorWebBrowser.IsReady) Application.DoEvents();
                }

                //Workaround for hanging operation when we add an image thru image resize control
                var oldHtml = GetDocumentHtml();
                // The comparison is against the cleaned output of GetDocumentHtml, so passing
                // exactly what GetDocumentHtml returned is a no-op: nothing is written, and
                // neither RepairBehavioursMethod nor the HTML-changed check runs. Input that
                // differs only in ways the cleaning would remove still counts as different.
                if (oldHtml == docHtml) return;

                #endregion
            }

            // The charset is read once from the incoming HTML and used by both browser branches
            // after their write.
            var charSetValue = CssHelper.GetCharset(docHtml);

            switch (editorModes)
            {
                case EditorModes.WYSIWYG_Design:
                    try
                    {
                        while (_editorMembers.EditorWebBrowser.ReadyState != WebBrowserReadyState.Uninitialized && !_editorMembers.EditorWebBrowser.IsReady) Application.DoEvents();

                        // Without a document and body there is nothing to write into, and the
                        // method returns without repairing behaviours or running the change check.
                        if (_editorMembers.EditorWebBrowser.Document != null && _editorMembers.EditorWebBrowser.Document.Body != null)
                        {
                            // The control that had focus on the owning form is remembered so it
                            // can be refocused after the write replaces the document the user was
                            // editing.
                            Control currentFocusedControl = null;
                            var frm = _editorMembers.EditorWebBrowser.FindForm();
                            if (frm != null)
                            {
                                currentFocusedControl = frm.ActiveControl;
                            }

                            // The scroll position is read from the old body so the same vertical
                            // offset can be restored on the new one.
                            int? scrollTop = null;
                            if (_editorMembers.EditorWebBrowser.Document != null && _editorMembers.EditorWebBrowser.Document.Body != null)
                            {
                                scrollTop = _editorMembers.EditorWebBrowser.Document.Body.ScrollTop;
                            }

                            int? selectionIndex = null;
                            var docDom = _editorMembers.EditorWebBrowser.Document.DomDocument as IHTMLDocument2;
                            if (docDom != null)
                            {
                                // The range is created from the current selection. If it is not a
                                // text range, for example when a control is selected, no caret
                                // offset is captured and none is restored.
                                var docDomSelection = docDom.selection.createRange() as IHTMLTxtRange;
                                if (docDomSelection != null)
                                {
                                    // Moving the range back by int.MaxValue characters stops at
                                    // the start of the document, and move returns the negative
                                    // count actually moved, so negating it gives the caret's
                                    // character offset. For example, a caret after 12 characters
                                    // returns -12 and selectionIndex becomes 12.
                                    selectionIndex = -docDomSelection.move("Character", -(int.MaxValue));
                                }

                                try
                                {
                                    // Recorded before writing, as in justSetDocumentHtml, so
                                    // GetDocumentHtml in design mode can use it when the options
                                    // give no doctype.
                                    _editorMembers.FlagValueSetterMethod(AppFlags.LastWysiwygDocType, HtmlDocumentFactory.GetDoctype(docHtml));
                                }
                                catch (Exception)
                                {
                                }


                                //IE 11 bug: webBrowser1.Document.OpenNew fails, I don't know why
                                //http://stackoverflow.com/questions/16292298/webbrowser-not-navigating-on-win7-and-ie11
                                docDom.write(docHtml);
                                // close completes the write, so the new document is parsed before
                                // the charset, guidelines and URL fixes work on it.
                                docDom.close();

                                if (!string.IsNullOrEmpty(charSetValue))
                                {
                                    docDom.charset = charSetValue;
                                }
                            }

                            // The flag is cast straight to bool, so it must hold a boolean; when
                            // it is true, zero-border tables get visible guidelines in the freshly
                            // written document.
                            if ((bool)_editorMembers.FlagValueGetterMethod(AppFlags.ShowZeroBorderTableGuideline))
                            {
                                TableAuthoringService.ShowGuidelinesForTablesWithZeroBorder();
                            }

                            // URL and path fixing runs on the live browser document after the
                            // write. PendingBaseUrlSetting is then set to true; every mode of this
                            // method sets it after a write.
                            _cleaner.FixHtmlForUrlAndPaths(_editorMembers.EditorWebBrowser);
                            _editorMembers.FlagValueSetterMethod(AppFlags.PendingBaseUrlSetting, true);

                            if (selectionIndex.HasValue)
                            {
                                // The caret is restored by character offset in the new body: a
                                // range is created, moved forward selectionIndex characters and
                                // selected. If text before the caret changed, the caret lands at
                                // the same offset, not next to the same text; with an offset of 12
                                // it sits after the new document's twelfth character.
                                var body = docDom.body as IHTMLBodyElement;
                                if (body != null)
                                {
                                    var newRange = body.createTextRange();
                                    newRange.move("Character", (int)selectionIndex);
                                    newRange.select();
                                }
                            }

                            // Applied after the caret selection, so the saved scroll position is
                            // the last one set.
                            if (scrollTop != null)
                            {
                                _editorMembers.EditorWebBrowser.Document.Body.ScrollTop = (int)scrollTop;
                            }

                            // Refocuses the remembered control, which may be a control other than
                            // the editor.
                            if (currentFocusedControl != null)
                            {
                                currentFocusedControl.Focus();
                            }
                        }
                        else
                        {
                            return;
                        }
                    }
                    catch (Exception ex)
                    {
                        _editorMembers.ErrorEventFireMethod(new Domain.BOs.EditorEventArgs.ErrorEventArgs(@"Error occurred while setting DocumentHtml. " + ex.Message) { Exception = ex });
                    }
                    // Both calls run even after a caught exception, so the host is told about a
                    // change whenever the write got that far; the early return for a missing body
                    // skips them.
                    _editorMembers.RepairBehavioursMethod();
                    _editorMembers.CheckAndFireHtmlChangedEventMethod();
                    break;
                
                // Raw-HTML mode has no equality check and no HTML-changed check, but it does mark
                // the base URL as pending and repairs behaviours.
                case EditorModes.HTML_Edit:
                    _editorMembers.EditorTextBoxForRawHtml.Text = docHtml;
                    _editorMembers.FlagValueSetterMethod(AppFlags.PendingBaseUrlSetting, true);
                    _editorMembers.RepairBehavioursMethod();
                    break;
                
                // Preview mode writes the document like design mode but captures nothing
                // beforehand and runs no change check; the follow-up steps run only when the COM
                // document is available.
                case EditorModes.ReadOnly_Preview:
                    try
                    {
                        while (_editorMembers.PreviewWebBrowser.ReadyState != WebBrowserReadyState.Interactive && _editorMembers.PreviewWebBrowser.ReadyState != WebBrowserReadyState.Complete)
                        {
                            Application.DoEvents();
                        }

                        if (_editorMembers.PreviewWebBrowser.Document != null && _editorMembers.PreviewWebBrowser.Document.Body != null)
                        {
                            var docDom = _editorMembers.PreviewWebBrowser.Document.DomDocument as IHTMLDocument2;
                            if (docDom != null)
                            {
                                //IE 11 bug: webBrowser1.Document.OpenNew fails, I don't know why
                                //http://stackoverflow.com/questions/16292298/webbrowser-not-navigating-on-win7-and-ie11
                                docDom.write(docHtml);
                                docDom.close();
                                if (!string.IsNullOrEmpty(charSetValue))
                                {
                                    docDom.charset = charSetValue;
                                }

                                _cleaner.FixHtmlForUrlAndPaths(_editorMembers.PreviewWebBrowser);
                                _editorMembers.FlagValueSetterMethod(AppFlags.PendingBaseUrlSetting, true);
                                _editorMembers.RepairBehavioursMethod();
                            }
                        }
                    }
                    catch (Exception e2)
                    {
                        _editorMembers.ErrorEventFireMethod(new Domain.BOs.EditorEventArgs.ErrorEventArgs(@"Error occurred while setting DocumentHtml. " + e2.Message) { Exception = e2 });
                    }
                    
                    break;
            }
        }

        /// <summary>
        /// Returns the body's live IHTMLStyle, so changes made through it apply immediately to the
        /// browser DOM. Raw-HTML mode has no DOM and returns null, as do a missing document or
        /// body.
        /// </summary>
        [CLSCompliant(false)]
        public IHTMLStyle GetBodyStyleAsDOM()
        {
            switch ((EditorModes)_editorMembers.FlagValueGetterMethod(AppFlags.EditorModeValue))
            {
                case EditorModes.WYSIWYG_Design:
                    while (!_editorMembers.EditorWebBrowser.IsReady) Application.DoEvents();

                    if (_editorMembers.EditorWebBrowser.Document != null && _editorMembers.EditorWebBrowser.Document.Body != null)
                    {
                        var element = _editorMembers.EditorWebBrowser.Document.Body.DomElement as IHTMLElement;
                        if (element != null)
                        {
                            return element.style;
                        }
                    }
                    break;
                
                case EditorModes.HTML_Edit:
                    return null;
                
                case EditorModes.ReadOnly_Preview:
                    while (_editorMembers.PreviewWebBrowser.ReadyState != WebBrowserReadyState.Complete && _editorMembers.PreviewWebBrowser.ReadyState != WebBrowserReadyState.Interactive)
                        Application.DoEvents();

                    if (_editorMembers.PreviewWebBrowser.Document != null && _editorMembers.PreviewWebBrowser.Document.Body != null)
                    {
                        var element = _editorMembers.PreviewWebBrowser.Document.Body.DomElement as IHTMLElement;
                        if (element != null)
                        {
                            return element.style;
                        }
                    }
                    break;
            }
            return null;
        }

        /// <summary>
        /// Returns the body's style attribute text, never null: the browser branches map a null
        /// style and any exception to an empty string.
        /// </summary>
        public string GetBodyStyle()
        {
            switch ((EditorModes)_editorMembers.FlagValueGetterMethod(AppFlags.EditorModeValue))
            {
                case EditorModes.WYSIWYG_Design:
                    try
                    {
                        while (!_editorMembers.EditorWebBrowser.IsReady) Application.DoEvents();

                        var style = (_editorMembers.EditorWebBrowser.Document != null && _editorMembers.EditorWebBrowser.Document.Body != null)
                                        ? _editorMembers.EditorWebBrowser.Document.Body.Style
                                        : string.Empty;
                        var temp = style ?? string.Empty;
                       
                        return temp;
                    }
                    catch
                    {
                        return string.Empty;
                    }
                
                // In raw-HTML mode with BodyHtml as the default type, the style is read from the
                // design browser instead of the text box, and the method waits on that browser
                // even though the text box is the active view.
                case EditorModes.HTML_Edit:
                    if (_editorMembers.Options.DefaultHtmlType == HtmlContentTypes.BodyHtml)
                    {
                        try
                        {
                            while (!_editorMembers.EditorWebBrowser.IsReady) Application.DoEvents();

                            var style = (_editorMembers.EditorWebBrowser.Document != null && _editorMembers.EditorWebBrowser.Document.Body != null)
                                            ? _editorMembers.EditorWebBrowser.Document.Body.Style
                                            : string.Empty;
                            var temp = style ?? string.Empty;
                            
                            return temp;
                        }
                        catch
                        {
                            return string.Empty;
                        }
                    }

                    //html type is documentHtml
                    try
                    {
                        // With DocumentHtml the text box is parsed, the body's outer markup is
                        // taken and its style attribute is read by CssHelper. A missing body
                        // leaves bodyNode null, and the resulting exception is turned into an
                        // empty string by the catch.
                        var hdoc = HtmlDocumentFactory.CreateDocument(_editorMembers.EditorTextBoxForRawHtml.Text);
                        var bodyNode = hdoc.DocumentNode.SelectSingleNode("/html/body");
                        var temp1 = bodyNode.OuterHtml;
                        var style = CssHelper.GetAttributeValue(temp1, "style");
                        return style;
                    }
                    catch
                    {
                        return string.Empty;
                    }
                
                case EditorModes.ReadOnly_Preview:
                    try
                    {
                        while (_editorMembers.PreviewWebBrowser.ReadyState != WebBrowserReadyState.Complete && _editorMembers.PreviewWebBrowser.ReadyState != WebBrowserReadyState.Interactive)
                            Application.DoEvents();

                        var style = (_editorMembers.PreviewWebBrowser.Document != null && _editorMembers.PreviewWebBrowser.Document.Body != null)
                                        ? _editorMembers.PreviewWebBrowser.Document.Body.Style
                                        : string.Empty;
                        var temp = style ?? string.Empty;
                        
                        return temp;
                    }
                    catch
                    {
                        return string.Empty;
                    }
            }
            return "";
        }

        /// <summary>
        /// Sets the body's style attribute text. In both browser modes, when font-family names a
        /// single font, its single quotes are stripped and the whole declaration list is rebuilt as
        /// key:value; pairs; otherwise the input is applied unchanged. Raw-HTML mode applies the
        /// input as given, without that font handling.
        /// </summary>
        public void SetBodyStyle(string styleValue)
        {
            switch ((EditorModes)_editorMembers.FlagValueGetterMethod(AppFlags.EditorModeValue))
            {
                case EditorModes.WYSIWYG_Design:
                    try
                    {
                        while (!_editorMembers.EditorWebBrowser.IsReady) Application.DoEvents();

                        if (_editorMembers.EditorWebBrowser.Document != null && _editorMembers.EditorWebBrowser.Document.Body != null)
                        {
                            // Example: font-family:'Arial'; color:red parses to a font-family
                            // value of 'Arial' in quotes, which has one comma-separated part, so
                            // the rebuilt string is font-family:Arial;color:red; in the
                            // dictionary's enumeration order. A value such as 'Arial', sans-serif
                            // has two parts, so nothing is appended and the original string is
                            // used.
                            var style = CssHelper.ParseStyleDictionary(styleValue);
                            var strBuilder = new StringBuilder();
                            string styleValue2;
                            if (style.TryGetValue("font-family", out styleValue2))
                            {
                                var styleValueFonts = styleValue2.Split(',');
                                if (styleValueFonts.Length == 1)
                                {
                                    styleValue2 = styleValue2.Replace("'", string.Empty);
                                    style["font-family"] = styleValue2;
                                    foreach (var styleNode in style)
                                    {
                                        strBuilder.AppendFormat("{0}:{1};", styleNode.Key, styleNode.Value);
                                    }
                                }
                            }

                            // An empty builder means no single-font rewrite happened, including
                            // when font-family is absent, so the original input is applied.
                            var styleValue1 = strBuilder.Length > 0
                                             ? strBuilder.ToString()
                                             : styleValue;
                           

                            _editorMembers.EditorWebBrowser.Document.Body.Style = styleValue1;
                        }
                    }
                    catch (Exception ex2)
                    {
                        _editorMembers.ErrorEventFireMethod(new Domain.BOs.EditorEventArgs.ErrorEventArgs(@"Error occurred setting body style. " + ex2.Message) { Exception = ex2 });
                    }
                    break;
                
                case EditorModes.HTML_Edit:
                    // With BodyHtml the style is set directly on both the design and the preview
                    // browser bodies, not in the text box; exceptions here are swallowed without
                    // an error event.
                    if (_editorMembers.Options.DefaultHtmlType == HtmlContentTypes.BodyHtml)
                    {
                        try
                        {
                            while (!_editorMembers.EditorWebBrowser.IsReady) Application.DoEvents();

                            if (_editorMembers.EditorWebBrowser.Document != null && _editorMembers.EditorWebBrowser.Document.Body != null)
                            {
                                _editorMembers.EditorWebBrowser.Document.Body.Style = styleValue;
                            }

                            if (_editorMembers.PreviewWebBrowser.Document != null && _editorMembers.PreviewWebBrowser.Document.Body != null)
                            {
                                _editorMembers.PreviewWebBrowser.Document.Body.Style = styleValue;
                            }
                        }
                        catch
                        {
                            #region Ignored
                            #endregion
                        }
                    }
                    else  //html type is documentHtml
                    {
                        try
                        {
                            // With DocumentHtml the body's outer markup is rewritten with the new
                            // style attribute by CssHelper and parsed back into a node that
                            // replaces the old body. The whole document is then serialized back
                            // into the text box. A missing body throws, and the text box is left
                            // unchanged.
                            var hdoc = HtmlDocumentFactory.CreateDocument(_editorMembers.EditorTextBoxForRawHtml.Text);
                            var bodyNode = hdoc.DocumentNode.SelectSingleNode("/html/body");
                            var bodyHtml = bodyNode.OuterHtml;
                            var setStyleNode = CssHelper.SetHtmlAttribute(bodyHtml, "style", styleValue);
                            bodyNode.ParentNode.ReplaceChild(HtmlNode.CreateNode(setStyleNode), bodyNode);

                            _editorMembers.EditorTextBoxForRawHtml.Text = hdoc.DocumentNode.OuterHtml;
                        }
                        catch
                        {
                            #region Ignored
                            #endregion
                        }
                    }
                    break;
                
                case EditorModes.ReadOnly_Preview:
                    try
                    {
                        while (_editorMembers.PreviewWebBrowser.ReadyState != WebBrowserReadyState.Complete && _editorMembers.PreviewWebBrowser.ReadyState != WebBrowserReadyState.Interactive)
                            Application.DoEvents();

                        if (_editorMembers.PreviewWebBrowser.Document != null && _editorMembers.PreviewWebBrowser.Document.Body != null)
                        {
                            //In .NET, the webbrowser adds single quotes as a default around the font-family property. 
                            //To prevent that we need to remove it manually
                            var styleCollection = CssHelper.ParseStyleDictionary(styleValue);
                            var strBuilder = new StringBuilder();

                            string styleValueForFontFamilyKey;
                            if (styleCollection.TryGetValue("font-family", out styleValueForFontFamilyKey))
                            {
                                var styleValueFonts = styleValueForFontFamilyKey.Split(',');
                                if (styleValueFonts.Length == 1)
                                {
                                    styleValueForFontFamilyKey = styleValueForFontFamilyKey.Replace("'", string.Empty);
                                    styleCollection["font-family"] = styleValueForFontFamilyKey;
                                    foreach (var styleNode in styleCollection)
                                    {
                                        strBuilder.AppendFormat("{0}:{1};", styleNode.Key, styleNode.Value);
                                    }
                                }
                            }

                            var styleValue1 = strBuilder.Length > 0
                                             ? strBuilder.ToString()
                                             : styleValue;

                            _editorMembers.PreviewWebBrowser.Document.Body.Style = styleValue1;
                        }
                    }
                    catch (Exception ex2)
                    {
                        _editorMembers.ErrorEventFireMethod(new Domain.BOs.EditorEventArgs.ErrorEventArgs(@"Error occurred setting body style. " + ex2.Message) { Exception = ex2 });
                    }
                    break;
            }
        }

        /// <summary>
        /// Collects href values from the body markup returned by GetBodyHtml(false) with a regular
        /// expression instead of a DOM query. The lazy pattern skips from &lt;a to the first href=,
        /// allows any number of quotes after the equals sign, and captures up to the next double
        /// quote; for &lt;a class="x" href="page.html"&gt; the capture is page.html. Singleline
        /// lets a tag span lines.
        /// </summary>
        public string[] GetAllLinkHrefs()
        {
            var hrefValues = new string[] { };
            try
            {
                var hrefPattern = new Regex("<a.+?href=\"*(.+?)\"", RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.Singleline);

                for (var match = hrefPattern.Match(GetBodyHtml(false)); match.Success; match = match.NextMatch())
                {
                    // The array grows by one element per match, keeping matches in document order
                    // before NormalizeValues runs on the whole array.
                    Array.Resize(ref hrefValues, hrefValues.Length + 1);
                    hrefValues[hrefValues.Length - 1] = match.Groups[1].Value;
                }
                CssHelper.NormalizeValues(ref hrefValues, false);
            }
            catch(Exception exception)
            {
                _editorMembers.ErrorEventFireMethod(new Domain.BOs.EditorEventArgs.ErrorEventArgs(@"Error occurred while getting all href links. " + exception.Message) { Exception = exception });
            }
            // If an exception was caught, the array is returned as it stood when the error
            // occurred, after the error event has fired.
            return hrefValues;
        }

        /// <summary>
        /// Works like GetAllLinkHrefs, with the same regex shape applied to img tags and their src
        /// attribute; for &lt;img alt="a" src="pic.png"&gt; the capture is pic.png.
        /// </summary>
        public string[] GetAllImageSrcs()
        {
            var imageSrcValues = new string[] { };
            try
            {
                var imageSrcPattern = new Regex("<img.+?src=\"*(.+?)\"", RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.Singleline);

                for (var match = imageSrcPattern.Match(GetBodyHtml(false)); match.Success; match = match.NextMatch())
                {
                    Array.Resize(ref imageSrcValues, imageSrcValues.Length + 1);
                    imageSrcValues[imageSrcValues.Length - 1] = match.Groups[1].Value;
                }
                CssHelper.NormalizeValues(ref imageSrcValues, false);
            }
            catch (Exception exception)
            {
                _editorMembers.ErrorEventFireMethod(new Domain.BOs.EditorEventArgs.ErrorEventArgs(@"Error occured while getting all image srcs. " + exception.Message) { Exception = exception });
            }
            
            return imageSrcValues;
        }

        /// <summary>
        /// Inserts markup at the current position. In both browser modes it is pasted into the
        /// selection through MshtmlHelper, and keepSelected is passed on only there; in raw-HTML
        /// mode the markup is inserted as text at the text box caret. No wait for the browser to be
        /// ready is done, and a missing document makes the call do nothing.
        /// </summary>
        public void InsertHtml(string htmlText, bool keepSelected)
        {
            switch ((EditorModes)_editorMembers.FlagValueGetterMethod(AppFlags.EditorModeValue))
            {
                case EditorModes.WYSIWYG_Design:
                    var docDom = _editorMembers.EditorWebBrowser.Document?.DomDocument as IHTMLDocument2;
                    if (docDom != null)
                    {
                        MshtmlHelper.PasteHtmlAtSelection(docDom, htmlText, keepSelected);
                    }

                    break;

                case EditorModes.HTML_Edit:
                    MshtmlHelper.InsertTextAtCaret(_editorMembers.EditorTextBoxForRawHtml, htmlText);
                    break;

                case EditorModes.ReadOnly_Preview:
                    var docDom1 = _editorMembers.PreviewWebBrowser.Document?.DomDocument as IHTMLDocument2;
                    if (docDom1 != null)
                    {
                        MshtmlHelper.PasteHtmlAtSelection(docDom1, htmlText, keepSelected);
                    }

                    break;
            }
        }

        public void InsertHorizontalRule()
        {
            switch ((EditorModes)_editorMembers.FlagValueGetterMethod(AppFlags.EditorModeValue))
            {
                case EditorModes.WYSIWYG_Design:
                    var docDom = _editorMembers.EditorWebBrowser.Document?.DomDocument as IHTMLDocument2;
                    // execCommand acts on the current selection of the COM document; when the
                    // document is missing, the null-conditional call is skipped.
                    docDom?.execCommand("InsertHorizontalRule", false, null);

                    break;

                case EditorModes.HTML_Edit:
                    // Raw-HTML mode inserts an hr tag into the source text at the caret through
                    // MshtmlHelper.
                    MshtmlHelper.InsertHtmlTag(_editorMembers.EditorTextBoxForRawHtml, "hr", false);
                    break;

                case EditorModes.ReadOnly_Preview:
                    var docDom1 = _editorMembers.PreviewWebBrowser.Document?.DomDocument as IHTMLDocument2;
                    docDom1?.execCommand("InsertHorizontalRule", false, null);

                    break;
            }
        }

        /// <summary>
        /// Inserts plain text at the selection. In the browsers the selected range's text is
        /// replaced, so markup characters are not parsed. The range is then collapsed to its end
        /// and selected, so the caret sits after the inserted text, and the editor control is
        /// focused.
        /// </summary>
        public void InsertText(string text)
        {
            switch ((EditorModes)_editorMembers.FlagValueGetterMethod(AppFlags.EditorModeValue))
            {
                case EditorModes.WYSIWYG_Design:
                    try
                    {
                        var docDom = _editorMembers.EditorWebBrowser.Document?.DomDocument as IHTMLDocument2;
                        if (docDom?.selection != null)
                        {
                            var range = docDom.selection.createRange() as IHTMLTxtRange;
                            if (range != null)
                            {
                                range.text = text;
                                // collapse(false) moves the range to its end point; without it,
                                // select would highlight the inserted text instead of placing the
                                // caret after it.
                                range.collapse(false);
                                range.select();

                                _editorMembers.FocusCtrlMethod();
                            }
                        }
                    }
                    catch (Exception exception)
                    {
                        _editorMembers.ErrorEventFireMethod(new Domain.BOs.EditorEventArgs.ErrorEventArgs(@"Error occured while inserting text. " + exception.Message) { Exception = exception });
                    }
                    break;

                case EditorModes.HTML_Edit:
                    MshtmlHelper.InsertTextAtCaret(_editorMembers.EditorTextBoxForRawHtml, text);
                    break;

                case EditorModes.ReadOnly_Preview:
                    try
                    {
                        var docDom1 = _editorMembers.PreviewWebBrowser.Document?.DomDocument as IHTMLDocument2;
                        if (docDom1?.selection != null)
                        {
                            var range = docDom1.selection.createRange() as IHTMLTxtRange;
                            if (range != null)
                            {
                                range.text = text;
                                range.collapse(false);
                                range.select();

                                _editorMembers.FocusCtrlMethod();
                            }
                        }
                    }
                    catch (Exception exception)
                    {
                        _editorMembers.ErrorEventFireMethod(new Domain.BOs.EditorEventArgs.ErrorEventArgs(@"Error occured while inserting text. " + exception.Message) { Exception = exception });
                    }
                    break;
            }
        }

        /// <summary>
        /// In the browser modes, inserts script markup at the selection by pasting it between two
        /// copies of a fixed marker string, so the pasted fragment never starts or ends with the
        /// script itself, and then removes every occurrence of the marker from the body. Raw-HTML
        /// mode inserts the markup as text at the caret, without markers.
        /// </summary>
        public void InsertScript(string scriptMarkUp)
        {
            switch ((EditorModes)_editorMembers.FlagValueGetterMethod(AppFlags.EditorModeValue))
            {
                case EditorModes.WYSIWYG_Design:
                    try
                    {
                        var docDom = _editorMembers.EditorWebBrowser.Document?.DomDocument as IHTMLDocument2;
                        if (docDom != null)
                        {
                            var selection = docDom.selection;
                            var range = selection.createRange() as IHTMLTxtRange;
                            if (range != null)
                            {
                                range.pasteHTML("quadetia8793Password" + scriptMarkUp + "quadetia8793Password");
                                // scrollIntoView(false) aligns the pasted range with the bottom of
                                // the view.
                                range.scrollIntoView(false);

                                if (_editorMembers.EditorWebBrowser.Document != null && _editorMembers.EditorWebBrowser.Document.Body != null)
                                {
                                    // The markers are removed by rewriting the entire body
                                    // InnerHtml, which reparses the body. Existing DOM node
                                    // references and the selection do not survive, and any
                                    // occurrence of the marker text already in the content is
                                    // removed too.
                                    _editorMembers.EditorWebBrowser.Document.Body.InnerHtml = _editorMembers.EditorWebBrowser.Document.Body.InnerHtml.Replace("quadetia8793Password", string.Empty);
                                }
                            }
                        }
                    }
                    catch (Exception e2)
                    {
                        _editorMembers.ErrorEventFireMethod(new Domain.BOs.EditorEventArgs.ErrorEventArgs(@"Error occured while inserting script. " + e2.Message) { Exception = e2 });
                    }
                    break;

                case EditorModes.HTML_Edit:
                    MshtmlHelper.InsertTextAtCaret(_editorMembers.EditorTextBoxForRawHtml, scriptMarkUp);
                    break;

                case EditorModes.ReadOnly_Preview:
                    try
                    {
                        var docDom1 = _editorMembers.PreviewWebBrowser.Document?.DomDocument as IHTMLDocument2;
                        if (docDom1 != null)
                        {
                            var selection = docDom1.selection;
                            var range = selection.createRange() as IHTMLTxtRange;
                            if (range != null)
                            {
                                range.pasteHTML("quadetia8793Password" + scriptMarkUp + "quadetia8793Password");
                                range.scrollIntoView(false);

                                if (_editorMembers.PreviewWebBrowser.Document != null && _editorMembers.PreviewWebBrowser.Document.Body != null)
                                {
                                    _editorMembers.PreviewWebBrowser.Document.Body.InnerHtml = _editorMembers.PreviewWebBrowser.Document.Body.InnerHtml.Replace("quadetia8793Password", string.Empty);
                                }
                            }
                        }
                    }
                    catch (Exception e2)
                    {
                        _editorMembers.ErrorEventFireMethod(new Domain.BOs.EditorEventArgs.ErrorEventArgs(@"Error occured while inserting script. " + e2.Message) { Exception = e2 });
                    }
                    break;
            }
        }

        /// <summary>
        /// Returns the browser's element collection: every element of the document, or only the
        /// body's descendants when onlyBodyElements is true. It returns null in raw-HTML mode, for
        /// a missing document, or for a missing body when only body elements are requested.
        /// </summary>
        public HtmlElementCollection GetHtmlElements(bool onlyBodyElements)
        {
            switch ((EditorModes)_editorMembers.FlagValueGetterMethod(AppFlags.EditorModeValue))
            {
                case EditorModes.WYSIWYG_Design:
                    while (!_editorMembers.EditorWebBrowser.IsReady) Application.DoEvents();

                    if (_editorMembers.EditorWebBrowser.Document == null) return null;
                    if (!onlyBodyElements) return _editorMembers.EditorWebBrowser.Document.All;

                    return _editorMembers.EditorWebBrowser.Document.Body != null ? _editorMembers.EditorWebBrowser.Document.Body.All : null;
               
                case EditorModes.HTML_Edit:
                    return null;
               
                case EditorModes.ReadOnly_Preview:
                    while (_editorMembers.PreviewWebBrowser.ReadyState != WebBrowserReadyState.Complete && _editorMembers.PreviewWebBrowser.ReadyState != WebBrowserReadyState.Interactive)
                        Application.DoEvents();

                    if (_editorMembers.PreviewWebBrowser.Document == null) return null;
                    if (!onlyBodyElements) return _editorMembers.PreviewWebBrowser.Document.All;

                    return _editorMembers.PreviewWebBrowser.Document.Body != null ? _editorMembers.PreviewWebBrowser.Document.Body.All : null;
           
            }

            return null;
        }

        /// <summary>
        /// Same as the body-only case of GetHtmlElements, but through the COM interfaces and
        /// without waiting for the browser; a body whose all collection is not an
        /// IHTMLElementCollection also yields null.
        /// </summary>
        [CLSCompliant(false)]
        public IHTMLElementCollection GetBodyIHTMLElements()
        {
            switch ((EditorModes)_editorMembers.FlagValueGetterMethod(AppFlags.EditorModeValue))
            {
                case EditorModes.WYSIWYG_Design:
                    var docDom = _editorMembers.EditorWebBrowser.Document?.DomDocument as IHTMLDocument2;
                    if (docDom?.body != null)
                    {
                        return docDom.body.all as IHTMLElementCollection;
                    }
                    return null;
             
                case EditorModes.HTML_Edit:
                    return null;
               
                case EditorModes.ReadOnly_Preview:
                    var docDom1 = _editorMembers.PreviewWebBrowser.Document?.DomDocument as IHTMLDocument2;
                    if (docDom1?.body != null)
                    {
                        return docDom1.body.all as IHTMLElementCollection;
                    }
                    return null;
            }

            return null;
        }

        /// <summary>
        /// Returns the element under the given point through elementFromPoint, which takes client
        /// coordinates of the browser's document area. It returns null in raw-HTML mode, without a
        /// document, or when the COM call throws.
        /// </summary>
        [CLSCompliant(false)]
        public IHTMLElement GetHtmlElementAt(Point caretPosition)
        {
            switch ((EditorModes)_editorMembers.FlagValueGetterMethod(AppFlags.EditorModeValue))
            {
                case EditorModes.WYSIWYG_Design:
                    try
                    {
                        if (_editorMembers.EditorWebBrowser.Document == null) return null;

                        var docDom = _editorMembers.EditorWebBrowser.Document.DomDocument as IHTMLDocument2;
                        return docDom?.elementFromPoint(caretPosition.X, caretPosition.Y);
                    }
                    catch
                    {
                        return null;
                    }
                
                case EditorModes.HTML_Edit:
                    return null;
                
                case EditorModes.ReadOnly_Preview:

                    try
                    {
                        if (_editorMembers.PreviewWebBrowser.Document == null) return null;

                        var docDom = _editorMembers.PreviewWebBrowser.Document.DomDocument as IHTMLDocument2;
                        return docDom?.elementFromPoint(caretPosition.X, caretPosition.Y);
                    }
                    catch
                    {
                        return null;
                    }
                
            }
            return null;
        }

        /// <summary>
        /// Removes every element with the given id anywhere inside head, at any depth. The document
        /// is read through GetDocumentHtml, parsed, changed and written back through
        /// SetDocumentHtml, so in raw-HTML mode the text box is replaced by the cleaned output, not
        /// the original text. When nothing matches, nothing is written.
        /// </summary>
        public void RemoveHtmlElementFromHeadByID(string id)
        {
            try
            {
                var html = this.GetDocumentHtml();
                var htmlDoc = HtmlDocumentFactory.CreateDocument(html);
                // SelectNodes returns null rather than an empty collection when nothing matches,
                // hence the null check.
                var selectedNodes = htmlDoc.DocumentNode.SelectNodes($"//head//*[@id='{id}']");
                if (selectedNodes != null)
                {
                    // Removing nodes while iterating is possible because SelectNodes returns a
                    // collection separate from the child lists being changed.
                    foreach (var node in selectedNodes) node.ParentNode.RemoveChild(node);

                    var updatedHtml = htmlDoc.DocumentNode.OuterHtml;
                    // SetDocumentHtml writes the document in the current mode, including the caret
                    // restoration and change check of design mode.
                    this.SetDocumentHtml(updatedHtml);
                }
            }
            catch (Exception exception)
            {
                _editorMembers.ErrorEventFireMethod(new Domain.BOs.EditorEventArgs.ErrorEventArgs(@"Error occurred while removing HTML from Head. " + exception.Message) { Exception = exception });
            }
        }

        /// <summary>
        /// Follows the same path as RemoveHtmlElementFromHeadByID but matches the id anywhere in
        /// the document, head and body; duplicate ids are all removed.
        /// </summary>
        public void RemoveHtmlElementByID(string id)
        {
            try
            {
                var html = GetDocumentHtml();
                var htmlDoc = HtmlDocumentFactory.CreateDocument(html);
                var selectedNodes = htmlDoc.DocumentNode.SelectNodes(string.Format("//*[@id='{0}']", id));
                if (selectedNodes != null)
                {
                    foreach (var node in selectedNodes)
                    {
                        node.ParentNode.RemoveChild(node);
                    }
                    var updatedHtml = htmlDoc.DocumentNode.OuterHtml;
                    SetDocumentHtml(updatedHtml);
                }

            }
            catch (Exception exception)
            {
                _editorMembers.ErrorEventFireMethod(new Domain.BOs.EditorEventArgs.ErrorEventArgs(@"Error occurred while removing HTML. " + exception.Message) { Exception = exception });
            }
        }

        /// <summary>
        /// Removes every element inside head whose tag name matches, for example all style elements
        /// when tagName is style; the name is used directly as an XPath step.
        /// </summary>
        public void RemoveHtmlElementFromHeadByTag(string tagName)
        {
            try
            {
                var html = GetDocumentHtml();
                var htmlDoc = HtmlDocumentFactory.CreateDocument(html);
                var selectedNodes = htmlDoc.DocumentNode.SelectNodes(string.Format("//head//{0}", tagName));
                if (selectedNodes != null)
                {
                    foreach (var node in selectedNodes)
                    {
                        node.ParentNode.RemoveChild(node);
                    }
                    var updatedHtml = htmlDoc.DocumentNode.OuterHtml;
                    SetDocumentHtml(updatedHtml);
                }

            }
            catch (Exception exception)
            {
                _editorMembers.ErrorEventFireMethod(new Domain.BOs.EditorEventArgs.ErrorEventArgs(@"Error occurred while removing HTML from Head. " + exception.Message) { Exception = exception });
            }
        }

        /// <summary>
        /// Appends the markup to the end of head's inner HTML, where it is reparsed together with
        /// the existing content. When the document has no head, the unchanged HTML is still passed
        /// to SetDocumentHtml; in design mode its equality check then makes that a no-op.
        /// </summary>
        public void InsertHtmlBetweenHead(string insertingHtml)
        {
            try
            {
                var html = this.GetDocumentHtml();
                var htmlDoc = HtmlDocumentFactory.CreateDocument(html);
                var head = htmlDoc.DocumentNode.SelectSingleNode("//head");
                if (head != null)
                {
                    head.InnerHtml += insertingHtml;
                    // html is replaced only when a head was found; otherwise the cleaned document
                    // read above is what gets written.
                    html = htmlDoc.DocumentNode.OuterHtml;
                }

                this.SetDocumentHtml(html);
            }
            catch (Exception exception)
            {
                _editorMembers.ErrorEventFireMethod(new Domain.BOs.EditorEventArgs.ErrorEventArgs(@"Error occurred while inserting element between head. " + exception.Message) { Exception = exception });
            }
        }

        public void EmbedLocalImagesAsBase64()
        {
            var editMode = (EditorModes) _editorMembers.FlagValueGetterMethod(AppFlags.EditorModeValue);
            if (editMode == EditorModes.HTML_Edit)
            {
                return;
            }

            try
            {
                var document = editMode == EditorModes.WYSIWYG_Design
                                   ? _editorMembers.EditorWebBrowser.Document
                                   : _editorMembers.PreviewWebBrowser.Document;
                if (document == null) return;

                // The images are changed in the live DOM through SetAttribute, so no
                // SetDocumentHtml call, caret restoration or HTML-changed check follows.
                foreach (HtmlElement img in document.GetElementsByTagName("IMG"))
                {
                    try
                    {
                        //image source may be a file path or absolute uri
                        var imgSrcValue = img.GetAttribute("src");
                        // The test is case-sensitive and looks anywhere in the value, not only at
                        // its start.
                        if (imgSrcValue.Contains(@"data:")) continue; //Image already embedded as base64 data

                        if (!imgSrcValue.ToLower().StartsWith(@"http://") && !imgSrcValue.ToLower().StartsWith(@"https://"))
                        {
                            if (imgSrcValue.ToLower().StartsWith(@"file:///"))
                            {
                                // CssHelper converts the file URI to a local path before it is
                                // handed to ImageElement.
                                imgSrcValue = CssHelper.FileUriToPath(imgSrcValue);
                            }

                            var embdedImageDataUri = ImageElement.GetBase64DataUrlForLocalImage(imgSrcValue);
                            if (!string.IsNullOrEmpty(embdedImageDataUri))
                            {
                                img.SetAttribute("src", embdedImageDataUri);
                                continue;
                            }
                        }
                    }
                    catch
                    {
                        #region Ignored
                        #endregion
                    }
                }
            }
            catch (Exception exception)
            {
                _editorMembers.ErrorEventFireMethod(new Domain.BOs.EditorEventArgs.ErrorEventArgs(@"Error embedding local images as base64. " + exception.Message) { Exception = exception });
            }
        }

        /// <summary>
        /// Builds a mail message from the cleaned document HTML and the stored base URL. The base
        /// URL flag is cast to string, so it is null if the flag holds null, and exceptions from
        /// HtmlMailBuilder reach the caller.
        /// </summary>
        public MailMessage GetEmailMessageWithLocalImagesEmbedded()
        {
            var baseUrl = (string)_editorMembers.FlagValueGetterMethod(AppFlags.BaseUrlValue);
            var mailMsg = new HtmlMailBuilder(GetDocumentHtml(),baseUrl);
            return mailMsg.CreateMailMessage();
        }

        /// <summary>
        /// Async FTP Upload and Html Update
        /// Subscribe the events to get updates.
        /// </summary>
        public void FTPUploadLocalImagesAndUpdateHtmlWithAbsoluteUrlsAsync()
        {
            // Reads the base URL flag as the location of local images and sends the current body
            // markup, from GetBodyHtml(false), to the uploader.
            var localImagePath = (string)_editorMembers.FlagValueGetterMethod(AppFlags.BaseUrlValue);
            var ftpSettings = _editorMembers.Options.FTPSettingsForRemoteResources;

            // Each call creates a new uploader and replaces the field, so IsFTPUploaderBusy
            // describes only the latest upload. Before any upload has started it is false.
            _ftpApi = new LocalImageFTPUploadAndHtmlUpdateLogic();
            // The handlers are attached before the upload starts, so a completion raised early is
            // not missed; the completion handler detaches both.
            _ftpApi.ProgressChanged += ftpUploadAndUpdateapi_ProgressChanged;
            _ftpApi.FtpUploadCompleted += ftpUploadAndUpdateapi_FtpUploadCompleted;

            // A status event is fired before starting, so hosts see the start message even when
            // starting then fails.
            _editorMembers.StatusChangedEventFireMethod(new Domain.BOs.EditorEventArgs.StatusChangedEventArgs(@"Starting FTP Upload"));

            try
            {
                _ftpApi.UploadAsync(ftpSettings, localImagePath, GetBodyHtml(false));
            }
            catch (Exception ex)
            {
                // Only a failure thrown while starting lands here; failures during the transfer
                // arrive through FtpUploadCompleted. The error event carries the message but not
                // the exception object, unlike most error events in this class.
                _editorMembers.ErrorEventFireMethod(new Domain.BOs.EditorEventArgs.ErrorEventArgs(string.Format("Error Occurred while FTP uploading local images : {0}", ex.Message)));
                _editorMembers.StatusChangedEventFireMethod(new Domain.BOs.EditorEventArgs.StatusChangedEventArgs(string.Format("Error Occurred while FTP uploading local images : {0}", ex.Message)));
            }
        }

        /// <summary>
        /// FTP upload local images and return the updated html
        /// </summary>
        /// <param name="bodyHtml">If null, will use the editor host's current body html.</param>
        public FTPImageUploadTaskResult FTPUploadLocalImagesAndGetUpdatedHtmlWithAbsoluteUrls(string bodyHtml)
        {
            // Runs the upload synchronously and reports through the returned result instead of
            // events; when bodyHtml is null, the current body markup is used. The updated HTML is
            // only placed in the result. Unlike the asynchronous path, the editor content is not
            // changed, so the caller must apply it, for example with SetBodyHtml.
            var localImagePath = (string)_editorMembers.FlagValueGetterMethod(AppFlags.BaseUrlValue);
            if (bodyHtml == null)
            {
                bodyHtml = GetBodyHtml(false);
            }

            var ftpSettings = _editorMembers.Options.FTPSettingsForRemoteResources;

            // The field is replaced without subscribing handlers, so IsFTPUploaderBusy now reports
            // on this uploader.
            _ftpApi = new LocalImageFTPUploadAndHtmlUpdateLogic();

            try
            {
                var res = _ftpApi.Upload(ftpSettings, localImagePath, bodyHtml);

                // Successful comes from the uploader's result; on failure its Message is wrapped
                // into the result message and UpdatedBodyHtml is left unset.
                return res.Successful
                           ? new FTPImageUploadTaskResult(true, "Successfully FTP uploaded local images and updated the body html image urls.")
                                 {
                                     UpdatedBodyHtml = res.HtmlWithFullPathImages
                                 }
                           : new FTPImageUploadTaskResult(false, string.Format("Error Occurred while FTP uploading local images : {0}", res.Message));
            }
            catch (Exception exception)
            {
                // Exceptions are returned in EncounteredProblem instead of being thrown or raised
                // as error events.
                return new FTPImageUploadTaskResult(false, string.Format("Error Occurred while FTP uploading local images : {0}", exception.Message))
                {EncounteredProblem = exception};
            }
        }

        /// <summary>
        /// Handles the end of an asynchronous upload. On success the returned HTML becomes the body
        /// through SetBodyHtml, in whatever mode is current when the event arrives, and a status is
        /// fired; on failure an error and a status carrying the error message are fired. In both
        /// cases the sender and arguments are forwarded to the host.
        /// </summary>
        private void ftpUploadAndUpdateapi_FtpUploadCompleted(object sender, Domain.BOs.EditorEventArgs.MultipleFtpFileTransferCompletedEventArg e)
        {
            _ftpApi.FtpUploadCompleted -= ftpUploadAndUpdateapi_FtpUploadCompleted;
            _ftpApi.ProgressChanged -= ftpUploadAndUpdateapi_ProgressChanged;

            if (e.Successful)
            {
                SetBodyHtml(e.Html);

                _editorMembers.StatusChangedEventFireMethod(new Domain.BOs.EditorEventArgs.StatusChangedEventArgs("Successfully FTP uploaded local images and updated the body html image urls."));
            }
            else
            {
                _editorMembers.ErrorEventFireMethod(new Domain.BOs.EditorEventArgs.ErrorEventArgs(string.Format("Error Occurred while FTP uploading local images : {0}", e.ErrorMessage)));
                _editorMembers.StatusChangedEventFireMethod(new Domain.BOs.EditorEventArgs.StatusChangedEventArgs(string.Format("Error Occurred while FTP uploading local images : {0}", e.ErrorMessage)));
            }

            // Forwarded last, after the body has been updated, so a host handler sees the new
            // content.
            _editorMembers.FTPUploadCompleteEventFireMethod(sender, e);
        }

        private void ftpUploadAndUpdateapi_ProgressChanged(object sender, Domain.BOs.EditorEventArgs.MultipleFtpFileTransferProgressChangedEventArg e)
        {
            // The status text is three values joined by spaces: the current file, the overall
            // percentage and the current file's percentage, for example a.png 50 20.
            _editorMembers.StatusChangedEventFireMethod(new Domain.BOs.EditorEventArgs.StatusChangedEventArgs(string.Format("{0} {1} {2}", e.CurrentFileBeingUploaded, e.Percentage, e.CurrentFileTransferPercentage)));
        }

        /// <summary>
        /// Loads body markup from a file with the given encoding and applies it through
        /// SetBodyHtml. A null or empty path raises an error event; a path to a missing file does
        /// nothing and raises no event; read failures become error events.
        /// </summary>
        public void LoadBodyHtmlFromFile(string filePath, Encoding encoding)
        {
            if (string.IsNullOrEmpty(filePath))
            {
                _editorMembers.ErrorEventFireMethod(new Domain.BOs.EditorEventArgs.ErrorEventArgs("The file path is null or empty."));
                return;
            }

            try
            {
                if (File.Exists(filePath))
                {
                    // ReadAllText decodes with the given encoding, but a byte order mark in the
                    // file takes precedence.
                    var readAll = File.ReadAllText(filePath, encoding);
                    this.SetBodyHtml(readAll);
                }
            }
            catch (Exception exception)
            {
                _editorMembers.ErrorEventFireMethod(new Domain.BOs.EditorEventArgs.ErrorEventArgs(@"Error loading content from file. " + exception.Message) { Exception = exception });
            }
        }

        /// <summary>
        /// Same as LoadBodyHtmlFromFile, but the file is treated as a full document and goes
        /// through SetDocumentHtml, so in design mode content identical to the current cleaned
        /// document is not rewritten.
        /// </summary>
        public void LoadDocumentHtmlFromFile(string filePath, Encoding encoding)
        {
            if (string.IsNullOrEmpty(filePath))
            {
                _editorMembers.ErrorEventFireMethod(new Domain.BOs.EditorEventArgs.ErrorEventArgs("The file path is null or empty."));
                return;
            }

            try
            {
                if (File.Exists(filePath))
                {
                    var readAll = File.ReadAllText(filePath, encoding);
                    this.SetDocumentHtml(readAll);
                }
            }
            catch (Exception exception)
            {
                _editorMembers.ErrorEventFireMethod(new Domain.BOs.EditorEventArgs.ErrorEventArgs(@"Error loading content from file. " + exception.Message) { Exception = exception });
            }
        }

        /// <summary>
        /// Writes the body markup to a file, replacing any existing one. The old file's attributes
        /// are reset to Normal before deleting it, so a read-only file can still be removed; if
        /// that fails, the method stops with an error event and writes nothing. The text is written
        /// with File.WriteAllText's default UTF-8 encoding without a byte order mark.
        /// </summary>
        public void SaveBodyHtmlToFile(string filePath)
        {
            if (string.IsNullOrEmpty(filePath))
            {
                _editorMembers.ErrorEventFireMethod(new Domain.BOs.EditorEventArgs.ErrorEventArgs("The file path is null or empty."));
                return;
            }

            try
            {
                //File already exists
                if (File.Exists(filePath))
                {
                    //Delete existing file
                    File.SetAttributes(filePath, FileAttributes.Normal);
                    File.Delete(filePath);             
                }
            }
            catch (Exception exception)
            {
                _editorMembers.ErrorEventFireMethod(new Domain.BOs.EditorEventArgs.ErrorEventArgs(@"Error occured while deleting existing file. " + exception.Message) { Exception = exception });
                return;
            }

            //Save data to file       
            try
            {
                // getInXhtml is true, which changes the output only in raw-HTML mode; both browser
                // branches of GetBodyHtml ignore it.
                File.WriteAllText(filePath, GetBodyHtml(true));
            }
            catch (Exception exception)
            {
                _editorMembers.ErrorEventFireMethod(new Domain.BOs.EditorEventArgs.ErrorEventArgs(@"Error occured while saving file. " + exception.Message) { Exception = exception });
            }
        }

        /// <summary>
        /// Same sequence as SaveBodyHtmlToFile, writing the cleaned full document from
        /// GetDocumentHtml.
        /// </summary>
        public void SaveDocumentHtmlToFile(string filePath)
        {
            if (string.IsNullOrEmpty(filePath))
            {
                _editorMembers.ErrorEventFireMethod(new Domain.BOs.EditorEventArgs.ErrorEventArgs("The file path is null or empty."));
                return;
            }

            try
            {
                //File already exists
                if (File.Exists(filePath))
                {
                    //Delete existing file
                    File.SetAttributes(filePath, FileAttributes.Normal);
                    File.Delete(filePath);                    
                }
            }
            catch (Exception exception)
            {
                _editorMembers.ErrorEventFireMethod(new Domain.BOs.EditorEventArgs.ErrorEventArgs(@"Error occured while deleting existing file. " + exception.Message) { Exception = exception });
                return;
            }

            //Save data to file       
            try
            {
                File.WriteAllText(filePath, GetDocumentHtml());
            }
            catch (Exception exception)
            {
                _editorMembers.ErrorEventFireMethod(new Domain.BOs.EditorEventArgs.ErrorEventArgs(@"Error occured while saving file. " + exception.Message) { Exception = exception });
            }
        }

        /// <summary>
        /// Saves the cleaned document as XML through HtmlAgilityPack. The options are set after
        /// LoadHtml, so any that act during parsing do not apply to this document, while those that
        /// act on output shape what Save writes. With no try block, parse, save and file errors
        /// reach the caller. The text is passed through HtmlDocumentFactory.PlainTitle and written
        /// in the encoding the parsed document reports.
        /// </summary>
        public void SaveEditorContentAsXml(string fileName)
        {
            var htmlContent = GetDocumentHtml();
            var hdoc = new HtmlDocument();
            hdoc.LoadHtml(htmlContent);
            hdoc.OptionXmlForceOriginalComment = true;
            hdoc.OptionOutputAsXml = true;
            hdoc.OptionCheckSyntax = true;
            hdoc.OptionWriteEmptyNodes = true;
            var xml = new StringWriter();
            hdoc.Save(xml);
            File.WriteAllText(fileName, HtmlDocumentFactory.PlainTitle(hdoc, xml.ToString()), hdoc.Encoding);
        }

        /// <summary>
        /// Clears by setting an empty body, so the head and doctype of the current document are
        /// kept in the browser modes and in raw-HTML mode with DocumentHtml as the default type.
        /// </summary>
        public void ClearContent()
        {
            SetBodyHtml(string.Empty);
        }

        #region Element authoring

        /// <summary>
        /// Created in the constructor and settable; Dispose disposes whatever instance is assigned
        /// at that time.
        /// </summary>
        [CLSCompliant(false)]
        public ITableAuthoringService TableAuthoringService { get; set; }

        #endregion

        public void UpdateBaseUrl(string baseUrl)
        {
            var updatedBaseURl = baseUrl;
            if (!string.IsNullOrEmpty(updatedBaseURl) && updatedBaseURl.Contains("\\"))
            {
                if (!updatedBaseURl.EndsWith("\\"))
                {
                    updatedBaseURl += "\\";
                }
            }
            else
            {
                if (!string.IsNullOrEmpty(updatedBaseURl) && !updatedBaseURl.Equals("/") && !updatedBaseURl.EndsWith("/"))
                {
                    updatedBaseURl += "/";
                }
            }

            // The flag is stored before the document is checked, so the new base URL is kept even
            // when the method returns without changing the markup.
            _editorMembers.FlagValueSetterMethod(AppFlags.BaseUrlValue, updatedBaseURl);

            string html = null;

            switch ((EditorModes)_editorMembers.FlagValueGetterMethod(AppFlags.EditorModeValue))
            {
                case EditorModes.WYSIWYG_Design:
                    // With an empty base URL and no base element in the live document there is
                    // nothing to remove, so the method returns before reading DocumentText.
                    if (string.IsNullOrEmpty(baseUrl) && _editorMembers.EditorWebBrowser.Document != null)
                    {
                        var coll = _editorMembers.EditorWebBrowser.Document.GetElementsByTagName("base");
                        if (coll.Count == 0)
                        {
                            return;
                        }
                    }

                    html = _editorMembers.EditorWebBrowser.DocumentText;
                    break;
                
                case EditorModes.HTML_Edit:
                    // In raw-HTML mode the text box content is used as typed, not the cleaned
                    // document.
                    html = _editorMembers.EditorTextBoxForRawHtml.Text;
                    break;
                
                case EditorModes.ReadOnly_Preview:
                    if (string.IsNullOrEmpty(baseUrl) && _editorMembers.PreviewWebBrowser.Document != null)
                    {
                        var coll = _editorMembers.PreviewWebBrowser.Document.GetElementsByTagName("base");
                        if (coll.Count == 0)
                        {
                            return;
                        }
                    }

                    html = _editorMembers.PreviewWebBrowser.DocumentText;
                    break;
            }

            // html stays null only when the mode flag is not one of the three cases; then a
            // minimal skeleton document is parsed, so a base element can still be added.
            if (string.IsNullOrEmpty(html) && string.IsNullOrEmpty(baseUrl))
            {
                return;
            }

            var htmlDoc = HtmlDocumentFactory.CreateDocument(html ?? "<html><head></head><body></body></html>");

            var baseNode = htmlDoc.DocumentNode.SelectSingleNode("//head//base");
            // updatedBaseURl is empty exactly when baseUrl is, because normalization only appends
            // to non-empty values; the four checks here and below cover each combination of empty
            // value and existing base element once.
            if (string.IsNullOrEmpty(updatedBaseURl) && baseNode == null)
            {
                return;
            }

            if (!string.IsNullOrEmpty(updatedBaseURl) && baseNode == null)
            {
                var headNode = htmlDoc.DocumentNode.SelectSingleNode("//head");
                // Without a head element there is nowhere to put the base element, so the document
                // is left as it is.
                if (headNode == null)
                {
                    return;
                }

                // The new element is created detached, with only an href attribute, and is
                // appended as the last child of head.
                var newBaseNode = new HtmlNode(HtmlNodeType.Element, htmlDoc, 0) { Name = "base" };
                newBaseNode.Attributes.Add("href", updatedBaseURl);

                headNode.AppendChild(newBaseNode);

                // justSetDocumentHtml skips SetDocumentHtml's equality check and change event; the
                // write happens in whichever mode is current.
                justSetDocumentHtml(htmlDoc.DocumentNode.OuterHtml);

                return;
            }


            if (string.IsNullOrEmpty(updatedBaseURl) && baseNode != null)
            {
                // An empty base URL removes the existing base element; only the first //head//base
                // match is handled, so any further base elements stay.
                baseNode.ParentNode.RemoveChild(baseNode);

                justSetDocumentHtml(htmlDoc.DocumentNode.OuterHtml);

                return;
            }

            if (!string.IsNullOrEmpty(updatedBaseURl) && baseNode != null)
            {
                // An existing href is overwritten in place; a base element without href gets one
                // added.
                if (baseNode.Attributes["href"] != null)
                {
                    baseNode.Attributes["href"].Value = updatedBaseURl;
                }
                else
                {
                    baseNode.Attributes.Add("href", updatedBaseURl);
                }

                justSetDocumentHtml(htmlDoc.DocumentNode.OuterHtml);
            }
        }

        /// <summary>
        /// Replaces an element's inner HTML by editing a parsed copy of the whole cleaned document
        /// and writing it all back through SetDocumentHtml; only the first element with the id
        /// changes. Errors become an error event without the exception object attached.
        /// </summary>
        public void UpdateInnerHtmlOfAnElement(string elementId, string newHtml)
        {
            try
            {
                var element = getElementById(elementId, out var parentDoc);
                if (element == null)
                {
                    return;
                }

                // Assigning InnerHtml on the parsed node reparses newHtml into child nodes of that
                // node.
                element.InnerHtml = newHtml;

                //Save changes
                SetDocumentHtml(parentDoc.DocumentNode.OuterHtml);
            }
            catch (Exception exception)
            {
                _editorMembers.ErrorEventFireMethod(new Domain.BOs.EditorEventArgs.ErrorEventArgs(string.Format("Error Occurred while updating inner html of an element : {0}", exception.Message)));
            }
        }

        /// <summary>
        /// Same read, change and write-back sequence as UpdateInnerHtmlOfAnElement, assigning the
        /// new id to the first element with the old one; the new id is not checked against existing
        /// ids.
        /// </summary>
        public void ChangeElementID(string oldId, string newId)
        {
            try
            {
                var element = getElementById(oldId, out var parentDoc);
                if (element == null)
                {
                    return;
                }

                element.Id = newId;

                //Save changes
                SetDocumentHtml(parentDoc.DocumentNode.OuterHtml);
            }
            catch (Exception exception)
            {
                _editorMembers.ErrorEventFireMethod(new Domain.BOs.EditorEventArgs.ErrorEventArgs(string.Format("Error Occurred while updating inner html of an element : {0}", exception.Message)));
            }
        }

        /// <summary>
        /// Returns an empty string when no element has the id. With no try block, parse errors
        /// reach the caller, and every call serializes and parses the whole document.
        /// </summary>
        public string GetInnerHtmlOfAnElement(string elementId)
        {
            var element = getElementById(elementId, out _);
            if (element == null)
            {
                return string.Empty;
            }

            return element.InnerHtml;
        }

        /// <summary>
        /// Same lookup as GetInnerHtmlOfAnElement, but the result includes the element's own tag
        /// along with its content.
        /// </summary>
        public string GetOuterHtmlOfAnElement(string elementId)
        {
            var element = getElementById(elementId, out _);
            if (element == null)
            {
                return string.Empty;
            }

            return element.OuterHtml;
        }

        /// <summary>
        /// Returns the value of the first attribute with the given name on the first element with
        /// the id, or an empty string when either is missing.
        /// </summary>
        public string GetAttributeValueOfAnElement(string elementId, string attributeName)
        {
            var attrValue = string.Empty;
            var element = getElementById(elementId, out _);
            if (element != null)
            {
                var attrs = element.Attributes.AttributesWithName(attributeName);
                //If the attribute is repeated, will get only the first one
                foreach (var attr in attrs)
                {
                    attrValue = attr.Value;
                    break;
                }
            }

            return attrValue;
        }

        /// <summary>
        /// A value that is empty or only whitespace removes every attribute of that name; any other
        /// value is set as given, untrimmed. The document is written back even when no element
        /// matched, because the parsed copy always exists; that unchanged copy is skipped in design
        /// mode when its serialization equals GetDocumentHtml's output.
        /// </summary>
        public void SetAttributeValueOfAnElement(string elementId, string attributeName, string value)
        {
            var element = getElementById(elementId, out var parentDoc);
            if (element != null)
            {
                if (!string.IsNullOrEmpty(value.Trim()))
                {
                    element.SetAttributeValue(attributeName, value);
                }
                else
                {
                    // The matches are copied first, so removing one does not skip the next.
                    var attrs = element.Attributes.AttributesWithName(attributeName).ToList();
                    foreach (var attr in attrs)
                    {
                        attr.Remove();
                    }
                }
            }

            SetDocumentHtml(parentDoc.DocumentNode.OuterHtml);
        }

        /// <summary>
        /// Reports Yes when the body style declares direction rtl. The pattern is assembled from
        /// pieces into \bDIRECTION *: *rtl\b and matched case-insensitively, so color:red;
        /// direction: rtl gives Yes, while direction:ltr or a style without direction gives No. An
        /// exception gives Inherit.
        /// </summary>
        public RightToLeft GetRightToLeft()
        {
            try
            {
                var styleValue = GetBodyStyle();

                return (!string.IsNullOrEmpty(styleValue) && Regex.IsMatch(styleValue, @"\" + "bDIRECTION *: *rtl" + @"\b", RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.Compiled | RegexOptions.Singleline))
                           ? RightToLeft.Yes
                           : RightToLeft.No;
            }
            catch
            {
                return RightToLeft.Inherit;
            }
        }

        /// <summary>
        /// Adds or removes direction rtl in the body style and applies the result through
        /// SetBodyStyle, which in the browser modes may also rebuild the string for a single-font
        /// font-family. Exceptions are swallowed.
        /// </summary>
        public void SetRightToLeft(RightToLeft rightToLeftValue)
        {
            try
            {
                var styleValue = GetBodyStyle();
                
                var docValueToSet = string.Empty;
                
                if (rightToLeftValue == RightToLeft.Yes)
                {
                    if (string.IsNullOrEmpty(styleValue))
                    {
                        // Yes with no existing style gives just DIRECTION: rtl.
                        docValueToSet = "DIRECTION: rtl";
                    }
                    else if (Regex.IsMatch(styleValue, @"(.*?\" + "bDIRECTION *: *)([\\w]+)(\\b.*)", RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.Compiled | RegexOptions.Singleline))
                    {
                        // An existing direction declaration keeps everything around it and only
                        // its value is replaced: direction: ltr; color:red becomes direction: rtl;
                        // color:red.
                        docValueToSet = Regex.Replace(styleValue, @"(.*?\" + "bDIRECTION *: *)([\\w]+)(\\b.*)", "$1rtl$3" , RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.Compiled | RegexOptions.Singleline);
                    }
                    else
                    {
                        // Otherwise the declaration is appended, with a semicolon added when
                        // needed: color:red becomes color:red;DIRECTION: rtl.
                        docValueToSet = string.IsNullOrEmpty(styleValue) ? "DIRECTION: rtl" : string.Format("{0}{1}" + "DIRECTION: rtl", styleValue, styleValue.EndsWith(";") ? string.Empty : ";");
                    }
                }
                else
                {
                    if (!string.IsNullOrEmpty(styleValue))
                    {
                        // For any value other than Yes, the rtl declaration and the spaces and
                        // semicolons after it are removed: color:red; direction: rtl; becomes
                        // color:red; with its trailing space. A direction other than rtl is kept,
                        // and an empty style stays empty and is still applied.
                        docValueToSet = Regex.Replace(styleValue, @"\" + "bDIRECTION *: *rtl" + @"\b *;*", "", RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.Compiled | RegexOptions.Singleline);
                    }
                }
                SetBodyStyle(docValueToSet);
            }
            catch
            {
                #region Ignored
                #endregion
            }
        }

        /// <summary>
        /// Checks by parsing the whole cleaned document, so each call costs in proportion to the
        /// document size; exceptions are not caught.
        /// </summary>
        public bool ElementExists(string elementId)
        {
            var element = getElementById(elementId, out _);

            return element != null;
        }

        /// <summary>
        /// Opens a file as editor content. The bytes are decoded by TextDecoder, falling back to
        /// File.ReadAllText if that throws; a missing or unreadable file throws from ReadAllBytes
        /// first. Inline spell-check markers are cleaned up before loading. Raw-HTML mode sets the
        /// text box directly, without the pending flag and behaviour repair that SetDocumentHtml
        /// performs.
        /// </summary>
        public void OpenFile(string filePath)
        {
            byte[] buffer = File.ReadAllBytes(filePath);

            string htmlContent;
            try
            {                
                TextDecoder.DecodeBytes(buffer, out htmlContent, 1000);
            }
            catch (Exception)
            {
                htmlContent = File.ReadAllText(filePath);
            }
            
            // With BodyHtml as the default type, a full document in the file is reduced to its
            // body markup, in XHTML form, before loading.
            if (_editorMembers.Options.DefaultHtmlType == HtmlContentTypes.BodyHtml)
            {
                htmlContent = HtmlDocumentFactory.ExtractBody(htmlContent, true);
            }

            _editorMembers.CleanUpInlineSpellCheckMarkersMethod();

            if ((EditorModes) _editorMembers.FlagValueGetterMethod(AppFlags.EditorModeValue) == EditorModes.HTML_Edit)
            {
                _editorMembers.EditorTextBoxForRawHtml.Text = htmlContent;
            }
            else
            {
                SetDocumentHtml(htmlContent);
            }
        }
        #endregion

        #region Some Private Utility Method(s)

        /// <summary>
        /// Lookup used by all id-based methods: the cleaned document from GetDocumentHtml is parsed
        /// afresh and the first element whose id equals elementId is returned, or null. The parsed
        /// document is handed back through doc so callers can edit that copy and write it back;
        /// changes to the node alone never reach the editor.
        /// </summary>
        private HtmlNode getElementById(string elementId, out HtmlDocument doc)
        {
            var html = GetDocumentHtml();
            doc = HtmlDocumentFactory.CreateDocument(html);
            var node = doc.DocumentNode.SelectSingleNode(string.Format("//*[@id='{0}']", elementId));
            return node;
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Releases the table authoring service, whether it was created in the constructor or
        /// assigned later.
        /// </summary>
        public void Dispose()
        {
            TableAuthoringService.Dispose();
        }

        #endregion
    }
}
