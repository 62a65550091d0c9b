using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using mshtml;
using App.TextEncoding;
using HtmlAgilityPack;
using QuadeTia.HtmlEditorControl.Algorithms;
using QuadeTia.HtmlEditorControl.Algorithms.CleaningLogic;
using QuadeTia.HtmlEditorControl.Algorithms.SpellCheck;
using QuadeTia.HtmlEditorControl.Domain.BOs;
using QuadeTia.HtmlEditorControl.Domain.BOs.DTOs;
using QuadeTia.HtmlEditorControl.Domain.BOs.EditorEventArgs;
using QuadeTia.HtmlEditorControl.Domain.BOs.UserOptions;
using QuadeTia.HtmlEditorControl.Domain.Services;
using QuadeTia.HtmlEditorControl.DomainServices;
using QuadeTia.HtmlEditorControl.FrameworkExtensions.Controls;
using QuadeTia.WinHTMLEditor.WinForm.ToolbarModule;

namespace QuadeTia.WinHTMLEditor.WinForm
{
    /// <summary>
    /// The HTML editor control: two toolbars above and a footer below three views of one document,
    /// the design browser (designMode on), the raw-HTML text box and the read-only preview browser.
    /// It creates the services that do the work and hands them the browsers, the text box, the
    /// options, the flag store and its callbacks through one EditorLimitedMembers.
    /// </summary>
    [Designer(typeof(DesignTime.HTMLEditorDesigner))]
    public partial class WinFormHtmlEditor : UserControl
    {
        private readonly IContainer components = new Container();
        private readonly Dictionary<AppFlags, object> _flags = new Dictionary<AppFlags, object>();
        private readonly EditorLimitedMembers _editorMembers;
        private readonly SpicePreviewWebBrowser webBrowserPreview;
        private readonly TextBox rawHtmlEditor;
        private readonly Panel viewPanel;
        private readonly TagNavigatorLogic _tagNavigator;
        private readonly Timer _stateTimer;

        internal readonly SpiceEditorWebBrowser webBrowserEditor;
        internal readonly HtmlCleaner _cleaner;

        public WinFormHtmlEditor()
        {
            Options = new UserOption();
            SpellCheckOptions = new SpellCheckerOption();

            webBrowserEditor = new SpiceEditorWebBrowser { Dock = DockStyle.Fill };
            webBrowserPreview = new SpicePreviewWebBrowser { Dock = DockStyle.Fill, Visible = false };
            rawHtmlEditor = new TextBox
            {
                Multiline = true,
                ScrollBars = ScrollBars.Both,
                WordWrap = false,
                AcceptsTab = true,
                MaxLength = 0,
                Dock = DockStyle.Fill,
                Visible = false
            };
            viewPanel = new Panel { Dock = DockStyle.Fill };
            viewPanel.Controls.AddRange(new Control[] { webBrowserEditor, webBrowserPreview, rawHtmlEditor });

            InitializeToolbars();
            // The last one added docks first: the footer at the bottom, Toolbar1 on top of Toolbar2.
            Controls.AddRange(new Control[] { viewPanel, Toolbar2, Toolbar1, ToolbarFooter });
            Size = new Size(600, 400);

            _flags[AppFlags.EditorModeValue] = EditorModes.WYSIWYG_Design;
            _flags[AppFlags.BaseUrlValue] = string.Empty;
            _flags[AppFlags.PendingBaseUrlSetting] = false;
            _editorMembers = new EditorLimitedMembers(webBrowserEditor, webBrowserPreview, rawHtmlEditor, Options)
            {
                CalculateToolbarsTotalHeight = () => ToolbarsExtent(true),
                CalculateToolbarsTotalWidth = () => ToolbarsExtent(false),
                FocusCtrlMethod = FocusCurrentView,
                ErrorEventFireMethod = e => ErrorOccurred?.Invoke(this, e),
                StatusChangedEventFireMethod = e => StatusChanged?.Invoke(this, e),
                UpdateEditorWidthMethod = width => Width = width,
                UpdateEditorHeightMethod = height => Height = height,
                RepairBehavioursMethod = RepairBehaviours,
                FlagValueGetterMethod = GetFlag,
                FlagValueSetterMethod = (flag, value) => _flags[flag] = value,
                CheckAndFireHtmlChangedEventMethod = CheckAndFireHtmlChangedEvent,
                FirePastingEventMethod = FirePastingEvent,
                FTPUploadCompleteEventFireMethod = (sender, e) => FTPUploadCompleted?.Invoke(this, (MultipleFtpFileTransferCompletedEventArg)e),
                CleanUpInlineSpellCheckMarkersMethod = () => SpellCheckerService.CancelCheck()
            };
            GetMshtmlDoc2().designMode = "On";

            Content = new ContentService(_editorMembers);
            StateQuery = new StateQueryService(_editorMembers, Content.TableAuthoringService.GetTableManipulator());
            Formatting = new FormattingService(_editorMembers, StateQuery);
            Editor = new EditorService(_editorMembers);
            Selection = new SelectionService(_editorMembers);
            Caret = new CaretService(_editorMembers);
            Dialog = new DialogService(_editorMembers);
            SpellCheckerService = new SpellCheckerService(components, _editorMembers, SpellCheckOptions);
            _cleaner = new HtmlCleaner(_editorMembers);

            ToolbarItemOverrider = new ToolbarItemOverrideHelper(this);
            webBrowserEditor.ContextMenuStrip = new Dialogs.TableContextMenu(this);
            WireToolbars();
            _tagNavigator = new TagNavigatorLogic(_editorMembers, ToolbarFooter);

            webBrowserEditor.Document.KeyPress += OnDocumentKeyPress;
            webBrowserEditor.Document.MouseDown += OnDocumentMouseDown;
            webBrowserEditor.Document.ContextMenuShowing += (sender, e) => HtmlContextMenuShowing?.Invoke(this, new ContextMenuShowingEventArgs(e.MousePosition));
            webBrowserEditor.PreProcessMessageEvent += (sender, e) => HtmlPreProcessMessage?.Invoke(this, e);
            webBrowserEditor.PasteEvent += ToolbarItemOverrider.OnPasteButtonClicked;
            webBrowserEditor.SearchEvent += ToolbarItemOverrider.OnSearchButtonClicked;
            rawHtmlEditor.KeyPress += (sender, e) => e.Handled = !RaiseKeyPress(e.KeyChar);

            // The toolbar follows the selection as it moves, and HtmlChanged the edits, whether
            // the user or the code made them.
            _stateTimer = new Timer(components) { Interval = 200 };
            _stateTimer.Tick += (sender, e) =>
            {
                if (Visible)
                {
                    RefreshToolbarStates();
                    CheckAndFireHtmlChangedEvent();
                }
            };
            _stateTimer.Start();
        }

        #region Events

        /// <summary>The document's HTML changed (an editing command, a dialog or a new document).</summary>
        public event EventHandler<HtmlChangedEventArgs> HtmlChanged;

        public event EventHandler<ErrorEventArgs> ErrorOccurred;

        public event EventHandler<StatusChangedEventArgs> StatusChanged;

        /// <summary>Raised before a paste; a handler may change the HTML pasted or cancel it.</summary>
        public event EventHandler<PastingHtmlEventArgs> Pasting;

        public event EventHandler<MultipleFtpFileTransferCompletedEventArg> FTPUploadCompleted;

        /// <summary>A key typed in the design or source view; Cancel keeps it out of the document.</summary>
        public event EventHandler<EditorKeyEventArgs> HtmlKeyPress;

        /// <summary>A mouse button went down in the design view; Cancel stops the browser's own handling.</summary>
        public event EventHandler<EditorMouseEventArgs> HtmlMouseDown;

        public event EventHandler<HtmlElementClickedEventArgs> HtmlElementClicked;

        public event EventHandler<ContextMenuShowingEventArgs> HtmlContextMenuShowing;

        /// <summary>A message reaches the design browser; Cancel stops its shortcut keys.</summary>
        public event EventHandler<EditorPreProcessMessageEventArgs> HtmlPreProcessMessage;

        #endregion

        #region Services and options

        [Browsable(false)]
        public IContentService Content { get; private set; }

        [Browsable(false)]
        public IEditorService Editor { get; private set; }

        [Browsable(false)]
        public IFormattingService Formatting { get; private set; }

        [Browsable(false)]
        public ISelectionService Selection { get; private set; }

        [Browsable(false)]
        public IStateQueryService StateQuery { get; private set; }

        [Browsable(false)]
        public ICaretService Caret { get; private set; }

        [Browsable(false)]
        public IDialogService Dialog { get; private set; }

        [Browsable(false)]
        public SpellCheckerService SpellCheckerService { get; private set; }

        /// <summary>The toolbar's actions; a host replaces a button's action by handling its event here.</summary>
        [Browsable(false)]
        public ToolbarItemOverrideHelper ToolbarItemOverrider { get; private set; }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public UserOption Options { get; private set; }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public SpellCheckerOption SpellCheckOptions { get; private set; }

        /// <summary>Flipped by the designer's smart tag so that a change of an option marks the form changed.</summary>
        [Browsable(false)]
        public bool z__ignore { get; set; }

        #endregion

        #region Document

        /// <summary>The whole document's HTML, in whichever view is shown.</summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string DocumentHtml
        {
            get { return Content.GetDocumentHtml(); }
            set { Content.SetDocumentHtml(value); }
        }

        /// <summary>The text of the document's &lt;title&gt;; setting it adds a title to the head when there is none.</summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string DocumentTitle
        {
            get
            {
                var title = HtmlDocumentFactory.CreateDocument(DocumentHtml).DocumentNode.SelectSingleNode("//title");
                return title == null ? string.Empty : HtmlEntity.DeEntitize(title.InnerText).Trim();
            }
            set
            {
                var doc = HtmlDocumentFactory.CreateDocument(DocumentHtml);
                var title = doc.DocumentNode.SelectSingleNode("//title");
                if (title == null)
                {
                    var head = doc.DocumentNode.SelectSingleNode("//head");
                    if (head == null)
                    {
                        var html = doc.DocumentNode.SelectSingleNode("//html") ?? doc.DocumentNode;
                        head = html.PrependChild(doc.CreateElement("head"));
                    }
                    title = head.PrependChild(doc.CreateElement("title"));
                }
                title.InnerHtml = System.Net.WebUtility.HtmlEncode(value ?? string.Empty);
                DocumentHtml = doc.DocumentNode.OuterHtml;
            }
        }

        /// <summary>The view shown: the design browser, the raw HTML or the preview. The selection goes with the content.</summary>
        [DefaultValue(EditorModes.WYSIWYG_Design)]
        public EditorModes EditorMode
        {
            get { return (EditorModes)_flags[AppFlags.EditorModeValue]; }
            set
            {
                if (value == EditorMode)
                {
                    return;
                }

                // Every switch passes through the design view: its content and selection are
                // brought there first, then taken on to the new view.
                if (EditorMode == EditorModes.HTML_Edit)
                {
                    var synchronizer = new SelectionSynchronizer(webBrowserEditor, rawHtmlEditor);
                    synchronizer.InsertMarkersIntoEditor();
                    string html = rawHtmlEditor.Text;
                    _flags[AppFlags.EditorModeValue] = EditorModes.WYSIWYG_Design;
                    if (Options.DefaultHtmlType == HtmlContentTypes.BodyHtml)
                    {
                        Content.SetBodyHtml(html);
                    }
                    else
                    {
                        Content.SetDocumentHtml(html);
                    }
                    synchronizer.SelectMarkedBrowserText();
                    // Markers put outside the body (before the html tag, after it or in the title)
                    // aren't found there; they are taken out of the page all the same.
                    string left = Content.GetDocumentHtml();
                    string clean = synchronizer.RemoveMarkers(left);
                    if (clean != left)
                    {
                        Content.SetDocumentHtml(clean);
                    }
                }
                else if (EditorMode == EditorModes.ReadOnly_Preview)
                {
                    var previewDoc = webBrowserPreview.Document.DomDocument as IHTMLDocument2;
                    int start = CaretManipulator.GetCaretOffset(previewDoc);
                    int length = App.TableCellStyles.SelectionHelper.GetSelectionLength(previewDoc);
                    string html = Content.GetDocumentHtml();
                    _flags[AppFlags.EditorModeValue] = EditorModes.WYSIWYG_Design;
                    Content.SetDocumentHtml(html);
                    App.TableCellStyles.SelectionHelper.SelectCharacterRange(GetMshtmlDoc2(), Math.Max(start, 0), length);
                }

                if (value == EditorModes.HTML_Edit)
                {
                    var synchronizer = new SelectionSynchronizer(webBrowserEditor, rawHtmlEditor);
                    synchronizer.InsertMarkersIntoBrowser();
                    string html = Options.DefaultHtmlType == HtmlContentTypes.BodyHtml ? Content.GetBodyHtml(false) : Content.GetDocumentHtml();
                    // Finding the markers again takes them out of the design document.
                    synchronizer.SelectMarkedBrowserText();
                    _flags[AppFlags.EditorModeValue] = EditorModes.HTML_Edit;
                    rawHtmlEditor.Text = synchronizer.RemoveMarkers(html);
                    ShowView(rawHtmlEditor);
                    synchronizer.SelectMarkedTextInEditor(html);
                }
                else if (value == EditorModes.ReadOnly_Preview)
                {
                    int start = CaretManipulator.GetCaretOffset(GetMshtmlDoc2());
                    int length = App.TableCellStyles.SelectionHelper.GetSelectionLength(GetMshtmlDoc2());
                    webBrowserPreview.DocumentText = Content.GetDocumentHtml();
                    _flags[AppFlags.EditorModeValue] = EditorModes.ReadOnly_Preview;
                    App.TableCellStyles.SelectionHelper.SelectCharacterRange(webBrowserPreview.Document.DomDocument as IHTMLDocument2, Math.Max(start, 0), length);
                    ShowView(webBrowserPreview);
                }
                else
                {
                    ShowView(webBrowserEditor);
                }
                _tagNavigator.ClearTagButtons();
            }
        }

        /// <summary>Where relative URLs of the document lead: a folder or a web address.</summary>
        [DefaultValue("")]
        public string BaseUrl
        {
            get { return (string)_flags[AppFlags.BaseUrlValue]; }
            set { Content.UpdateBaseUrl(value); }
        }

        /// <summary>The CSS of the document's body.</summary>
        [DefaultValue("")]
        public string BodyStyle
        {
            get { return Content.GetBodyStyle(); }
            set { Content.SetBodyStyle(value); }
        }

        public string Charset
        {
            get { return GetMshtmlDoc2().charset; }
            set { GetMshtmlDoc2().charset = value; }
        }

        public IHTMLDocument2 GetMshtmlDoc2()
        {
            return webBrowserEditor.Document.DomDocument as IHTMLDocument2;
        }

        /// <summary>The text box of the raw-HTML view.</summary>
        public TextBox GetTheRawHtmlTextEditor()
        {
            return rawHtmlEditor;
        }

        /// <summary>Raises HtmlChanged with the document as it is now and as it was at the last raise.</summary>
        public void FireHtmlChangedEvent()
        {
            string oldHtml = (string)GetFlag(AppFlags.OldDocumentHtml);
            string newHtml = DocumentHtml;
            _flags[AppFlags.OldDocumentHtml] = newHtml;
            HtmlChanged?.Invoke(this, new HtmlChangedEventArgs(newHtml, oldHtml));
        }

        #endregion

        #region Callbacks of the services

        private object GetFlag(AppFlags flag)
        {
            switch (flag)
            {
                case AppFlags.ShowZeroBorderTableGuideline:
                    return Options.ShowZeroBorderGuideline;
                case AppFlags.SpellCheckerOption:
                    return SpellCheckOptions;
            }
            object value;
            return _flags.TryGetValue(flag, out value) ? value : null;
        }

        private object ToolbarsExtent(bool height)
        {
            int extent = 0;
            foreach (var toolbar in new[] { Toolbar1, Toolbar2, ToolbarFooter })
            {
                bool across = toolbar.Dock == DockStyle.Top || toolbar.Dock == DockStyle.Bottom;
                if (toolbar.Visible && across == height)
                {
                    extent += height ? toolbar.Height : toolbar.Width;
                }
            }
            return extent;
        }

        private bool FocusCurrentView()
        {
            switch (EditorMode)
            {
                case EditorModes.HTML_Edit:
                    return rawHtmlEditor.Focus();
                case EditorModes.ReadOnly_Preview:
                    return webBrowserPreview.Focus();
                default:
                    return webBrowserEditor.Focus();
            }
        }

        /// <summary>
        /// After the document was written anew: design mode stays on, and the base URL is put
        /// back into a document that came without it.
        /// </summary>
        private void RepairBehaviours()
        {
            GetMshtmlDoc2().designMode = "On";
            if ((bool)_flags[AppFlags.PendingBaseUrlSetting] && EditorMode != EditorModes.HTML_Edit)
            {
                _flags[AppFlags.PendingBaseUrlSetting] = false;
                if (!string.IsNullOrEmpty(BaseUrl))
                {
                    Content.UpdateBaseUrl(BaseUrl);
                }
            }
        }

        private void CheckAndFireHtmlChangedEvent()
        {
            if (HtmlChanged != null && DocumentHtml != (string)GetFlag(AppFlags.OldDocumentHtml))
            {
                FireHtmlChangedEvent();
            }
        }

        /// <summary>True when a host handled the pasting event (it may have set Cancel).</summary>
        private object FirePastingEvent(object args)
        {
            var handler = Pasting;
            if (handler == null)
            {
                return false;
            }
            handler(this, (PastingHtmlEventArgs)args);
            return true;
        }

        #endregion

        #region Views and their events

        private void ShowView(Control view)
        {
            foreach (Control each in viewPanel.Controls)
            {
                each.Visible = each == view;
            }
            _factoryBtnWYSIWYGDesign.Checked = view == webBrowserEditor;
            _factoryBtnEditSource.Checked = view == rawHtmlEditor;
            _factoryBtnHtmlPreview.Checked = view == webBrowserPreview;
        }

        private void OnDocumentKeyPress(object sender, HtmlElementEventArgs e)
        {
            e.ReturnValue = RaiseKeyPress((char)e.KeyPressedCode);
            // On one of its keys the inline spell check takes the mark off the word at the caret and
            // checks the page again, which marks the word just ended when it is wrong.
            if (e.ReturnValue && SpellCheckOptions.FireInlineSpellCheckingOnKeyStroke
                && Array.IndexOf(SpellCheckOptions.InlineSpellCheckerFiringKeyCodes.Split(','), e.KeyPressedCode.ToString()) >= 0)
            {
                SpellCheckerService.ContinueCheck();
                SpellCheckerService.CheckInline();
            }
        }

        /// <summary>Raises HtmlKeyPress; false when a handler cancelled the key.</summary>
        private bool RaiseKeyPress(char key)
        {
            var handler = HtmlKeyPress;
            if (handler == null)
            {
                return true;
            }
            var args = new EditorKeyEventArgs((ModifierKeys & Keys.Shift) != 0, (ModifierKeys & Keys.Alt) != 0,
                                              (ModifierKeys & Keys.Control) != 0, key == '\r', key);
            handler(this, args);
            return !args.Cancel;
        }

        private void OnDocumentMouseDown(object sender, HtmlElementEventArgs e)
        {
            if (HtmlMouseDown != null)
            {
                var args = new EditorMouseEventArgs(e.MousePosition);
                HtmlMouseDown(this, args);
                e.ReturnValue = !args.Cancel;
            }
            var element = webBrowserEditor.Document.GetElementFromPoint(e.MousePosition);
            if (HtmlElementClicked != null && element != null && e.MouseButtonsPressed == MouseButtons.Left)
            {
                HtmlElementClicked(this, new HtmlElementClickedEventArgs(element, e));
            }
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _stateTimer.Stop();
                components.Dispose();
                Content.Dispose();
                StateQuery.Dispose();
                Formatting.Dispose();
                Editor.Dispose();
                Selection.Dispose();
                Caret.Dispose();
                Dialog.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
