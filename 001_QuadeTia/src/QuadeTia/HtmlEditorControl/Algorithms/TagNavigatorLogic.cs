/*
 * Shows the chain of HTML elements around the editor's current selection as toolbar buttons, and
 * selects an element in the document when its button is clicked. RefreshTagButtons reads the
 * selected element from the browser DOM. When that element differs from the last one seen, it
 * removes the element buttons it added before and inserts one button per ancestor at a fixed
 * toolbar index. Every element button is marked by an IHTMLElement in its Tag, so refresh and
 * ClearTagButtons remove only those buttons and leave other toolbar items alone. Refresh and click
 * handling do nothing unless the editor is in WYSIWYG design mode.
 */
namespace QuadeTia.HtmlEditorControl.Algorithms
{
    using System;
    using System.Linq;
    using System.Windows.Forms;

    using App.TableCellStyles;
    using EditorDomHelpers;
    using HtmlMailExport;
    using mshtml;
    using QuadeTia.HtmlEditorControl.Domain.BOs;
    using QuadeTia.HtmlEditorControl.Domain.BOs.DTOs;

    /// <summary>
    /// This class defines the Tag Navigation Algorithm
    /// </summary>
    public class TagNavigatorLogic
    {
        #region Const Members
        private const string RootTagName = "HTML";
        private const string DefaultRootItemTagName = "HTML";
        #endregion

        #region Private Fields
        private readonly EditorLimitedMembers _editorMembers;
        private readonly ToolStrip _toolStrip;
        /// <summary>
        /// Toolbar item index where every new element button is inserted. The public constructor
        /// passes the toolbar's current item count, so by default the buttons follow the items
        /// already present.
        /// </summary>
        private readonly int _insertIndex;
        /// <summary>
        /// Last selection seen by RefreshTagButtons. It is compared by reference, so buttons are
        /// rebuilt only when the selection changes.
        /// </summary>
        private IHTMLElement _currentElement;
        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="TagNavigatorLogic" /> class.
        /// This Logic help to show the current tag user navigating to.
        /// <para>Just call RefreshTagButtons()</para>
        /// </summary>
        /// <param name="editorMembers">The editor limited member.</param>
        /// <param name="toolStrip">ToolStrip container.</param>
        public TagNavigatorLogic(EditorLimitedMembers editorMembers, ToolStrip toolStrip)
            : this(editorMembers, toolStrip, (toolStrip == null) ? -1 : toolStrip.Items.Count)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TagNavigatorLogic" /> class.
        /// This Logic help to show the current tag user navigating to.
        /// <para>Just call RefreshTagButtons()</para>
        /// </summary>
        /// <param name="editorMember">The editor member.</param>
        /// <param name="toolStrip">ToolStrip container.</param>
        /// <param name="insertAfterIndex">The index to insert after in toolstrip items.</param>
        /// <exception cref="System.ArgumentNullException">
        /// editorMember
        /// or
        /// toolStrip
        /// </exception>
        /// <exception cref="IndexOutOfRangeException"></exception>
        private TagNavigatorLogic(EditorLimitedMembers editorMember, ToolStrip toolStrip, int insertAfterIndex)
        {
            // Both dependencies are required because every public method reaches the editor and
            // the toolbar without further null checks.
            if (editorMember == null)
            {
                throw new ArgumentNullException("editorMember");
            }

            this._editorMembers = editorMember;
            if (toolStrip == null)
            {
                throw new ArgumentNullException("toolStrip");
            }

            if (this._insertIndex < 0)
            {
                throw new IndexOutOfRangeException("Index of insert position must be greater or equal zero");
            }

            // else ok
            this._toolStrip = toolStrip;
            this._insertIndex = insertAfterIndex;
        }
        #endregion

        #region Props
        /// <summary>
        /// Gets root item tag name.
        /// </summary>
        /// <value>The name of the root tag.</value>
        private string RootItemTagName
        {
            get
            {
                return DefaultRootItemTagName;
            }
        }
        #endregion

        #region public methods
        /// <summary>
        /// Handles necessary codes.
        /// </summary>
        public void RefreshTagButtons()
        {
            // In raw HTML or preview mode there is no live DOM selection to mirror, so the buttons
            // are left as they are.
            if ((EditorModes)this._editorMembers.FlagValueGetterMethod(AppFlags.EditorModeValue) != EditorModes.WYSIWYG_Design)
            {
                return;
            }

            // The browser's Document may not exist yet, and the cast yields null if the DOM is not
            // an IHTMLDocument2; either case ends the refresh quietly.
            var doc = this._editorMembers.EditorWebBrowser.Document != null
                          ? this._editorMembers.EditorWebBrowser.Document.DomDocument as IHTMLDocument2
                          : null;
            if (doc == null)
            {
                return;
            }

            var currentItem = MshtmlHelper.GetSelectedElement(doc);
            if (this._currentElement != currentItem)
            {
                // The assignment stores the new selection even when it is null, so a null
                // selection leaves the old buttons in place. A later non-null selection still
                // counts as a change and triggers a rebuild.
                if ((this._currentElement = currentItem) != null)
                {
                    // Items are copied to an array first so buttons can be removed from the
                    // collection without modifying it while it is being enumerated.
                    var array = new ToolStripItem[this._toolStrip.Items.Count];
                    this._toolStrip.Items.CopyTo(array, 0);
                    foreach (var toolStripItem in array)
                    {
                        var toolStripButton = toolStripItem as ToolStripButton;
                        if (toolStripButton != null && toolStripButton.Tag is IHTMLElement)
                        {
                            toolStripButton.Click -= this.OnTagButtonClick;
                            this._toolStrip.Items.Remove(toolStripButton);
                        }
                    }

                    // Walks upward through parentElement, inserting each button at the same index,
                    // so outer ancestors push inner ones to the right. For a td inside tr, tbody,
                    // table and body, the buttons read left to right as body, table, tbody, tr,
                    // td.
                    for (var ihtmlelement = currentItem; ihtmlelement != null; ihtmlelement = ihtmlelement.parentElement)
                    {
                        // The walk stops at the root HTML element, compared case-insensitively, so
                        // the root never gets a button.
                        if (string.Compare(ihtmlelement.tagName, RootItemTagName, StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            break;
                        }

                        var toolStripButton = this.CreateTagButton(ihtmlelement);
                        // Only the button for the selected element starts checked; its ancestors
                        // start unchecked.
                        toolStripButton.Checked = ihtmlelement == currentItem;
                        toolStripButton.Click += this.OnTagButtonClick;
                        this._toolStrip.Items.Insert(this._insertIndex, toolStripButton);
                    }
                }
            }
        }

        /// <summary>
        /// Reset statuses.
        /// </summary>
        public void ClearTagButtons()
        {
            var array = new ToolStripItem[this._toolStrip.Items.Count];
            this._toolStrip.Items.CopyTo(array, 0);
            foreach (var item in array)
            {
                var toolStripButton = item as ToolStripButton;
                if (toolStripButton != null && toolStripButton.Tag is IHTMLElement)
                {
                    toolStripButton.Click -= this.OnTagButtonClick;
                    this._toolStrip.Items.Remove(toolStripButton);
                }
            }
        }
        #endregion

        #region private logics

        /// <summary>
        /// Creates button item for toolbar.
        /// </summary>
        /// <param name="element">Element to use for toolbar creation.</param>
        /// <returns>Created item.</returns>
        private ToolStripButton CreateTagButton(IHTMLElement element)
        {
            // The label is the lower-cased tag name. The Tag holds the element itself, which marks
            // the button for later removal and lets a click find its element.
            var tsButtonItem = new ToolStripButton(element.tagName.ToLower())
                                   {
                                       Tag = element,
                                       DisplayStyle = ToolStripItemDisplayStyle.ImageAndText,
                                       ImageScaling = ToolStripItemImageScaling.None,
                                       TextImageRelation = TextImageRelation.TextBeforeImage,
                                       Image = ListEditorResources.ElementArrow,
                                       ForeColor =
                                           this._editorMembers.Options.FooterTagNavigatorTextColor
                                   };
            if (this._editorMembers.Options.FooterTagNavigatorFont != null)
            {
                tsButtonItem.Font = this._editorMembers.Options.FooterTagNavigatorFont;
            }

            if (!string.IsNullOrEmpty(element.innerText))
            {
                var text = element.innerText;
                // Long inner text is cut for the tooltip. For example, 300 characters become the
                // first 250 plus "...", a tooltip of 253 characters.
                tsButtonItem.ToolTipText = text.Length > 250 ? text.Substring(0, Math.Min(text.Length, 250)) + "..." : text;
            }

            return tsButtonItem;
        }

        /// <summary>
        /// Toolbar item clicked, find the element and link it to docs.
        /// </summary>
        /// <param name="sender">ButtonObject.</param>
        /// <param name="e">Object's args.</param>
        private void OnTagButtonClick(object sender, EventArgs e)
        {
            // Clicks are ignored outside WYSIWYG design mode, matching the guard in
            // RefreshTagButtons.
            if ((EditorModes)this._editorMembers.FlagValueGetterMethod(AppFlags.EditorModeValue) != EditorModes.WYSIWYG_Design)
            {
                return;
            }

            var toolStripButton = sender as ToolStripButton;
            if (toolStripButton != null)
            {
                // Scans from the insert index to the end of the toolbar, checking the clicked
                // element button and unchecking every other element button. Items that are not
                // element buttons are skipped.
                for (var i = this._insertIndex; i < this._toolStrip.Items.Count; i++)
                {
                    var toolStripButton2 = this._toolStrip.Items[i] as ToolStripButton;
                    if (toolStripButton2 != null && toolStripButton2.Tag is IHTMLElement)
                    {
                        toolStripButton2.Checked = toolStripButton2 == toolStripButton;
                    }
                }

                var ihtmlelement = toolStripButton.Tag as IHTMLElement;
                var doc = this._editorMembers.EditorWebBrowser.Document != null
                              ? this._editorMembers.EditorWebBrowser.Document.DomDocument as IHTMLDocument2
                              : null;

                if (ihtmlelement != null && doc != null)
                {
                    // The clicked button's element is passed with the live document to
                    // SelectionHelper.SelectElement, so the click moves the editor's selection to
                    // that element.
                    SelectionHelper.SelectElement(doc, ihtmlelement);
                }
            }
        }
        #endregion
    }
}
