/*
 * Connects the editor's toolbar buttons and combo boxes to the editing actions of a WinForms HTML
 * editor, and lets the host program replace any of these actions. Most On... handlers first check
 * whether their public event has a subscriber. If it does, they raise that event, usually in place
 * of the built-in action. If not, they run the built-in action through the editor's services:
 * Content, Formatting, Editor, Dialog, StateQuery and the spell checker. Dialog-based actions load
 * a shared dialog's Element from the current selection, show it modally, and write the result back
 * only on OK. The search and symbol dialogs subscribe their callbacks each time they open and
 * unsubscribe them when they close.
 */
using System;
using System.IO;
using System.Windows.Forms;
using mshtml;
using App.TableCellStyles;
using EditorDomHelpers;
using QuadeTia.HtmlEditorControl.Domain.BOs;
using QuadeTia.HtmlEditorControl.Domain.BOs.Entities;
using QuadeTia.HtmlEditorControl.Domain.BOs.EditorEventArgs;

namespace QuadeTia.WinHTMLEditor.WinForm.ToolbarModule
{
   /// <summary>
   /// This helper class is created to handle the overridden toolbar item functionalities.
   /// </summary>
   public class ToolbarItemOverrideHelper
   {
      /// <summary>
      /// Stays null until the ToolbarItems getter first runs. The getter then creates the wrapper
      /// and caches it here for every later read.
      /// </summary>
      private ToolbarItemReferences _toolbarItems;
      /// <summary>
      /// The editor this helper acts on, set once by the constructor. Every default action reaches
      /// the document, the dialogs and the options through this reference.
      /// </summary>
      private readonly WinFormHtmlEditor _myEditor;

      #region Exposed Events

      /// <summary>
      /// An override hook. When any of these events has at least one subscriber, the matching On...
      /// handler raises it instead of running its built-in action. For most buttons the handler
      /// then returns right away, so subscribers fully replace the default rather than adding to
      /// it.
      /// </summary>
      public event EventHandler<EventArgs> NewButtonClicked;
      public event EventHandler<EventArgs> OpenButtonClicked;
      public event EventHandler<EventArgs> SaveButtonClicked;
      public event EventHandler<EventArgs> CutButtonClicked;
      public event EventHandler<EventArgs> SpellCheckButtonClicked;
      public event EventHandler<EventArgs> CopyButtonClicked;
      public event EventHandler<EventArgs> PasteButtonClicked;
      public event EventHandler<EventArgs> PrintButtonClicked;
      public event EventHandler<EventArgs> BoldButtonClicked;
      public event EventHandler<EventArgs> ItalicButtonClicked;
      public event EventHandler<EventArgs> UnderlineButtonClicked;
      public event EventHandler<EventArgs> SubscriptButtonClicked;
      public event EventHandler<EventArgs> SuperScriptButtonClicked;
      public event EventHandler<EventArgs> StrikeThroughButtonClicked;
      public event EventHandler<EventArgs> TextHighlightColorButtonClicked;
      public event EventHandler<EventArgs> HyperLinkButtonClicked;
      public event EventHandler<EventArgs> FontForeColorButtonClicked;
      public event EventHandler<EventArgs> ImageButtonClicked;
      public event EventHandler<EventArgs> OrderedListButtonClicked;
      public event EventHandler<EventArgs> UnOrderedListButtonClicked;
      public event EventHandler<EventArgs> AlignLeftButtonClicked;
      public event EventHandler<EventArgs> AlignCenterButtonClicked;
      public event EventHandler<EventArgs> AlignRightButtonClicked;
      public event EventHandler<EventArgs> TableInsertButtonClicked;
      public event EventHandler<EventArgs> OutdentButtonClicked;
      public event EventHandler<EventArgs> IndentButtonClicked;
      public event EventHandler<EventArgs> UndoButtonClicked;
      public event EventHandler<EventArgs> RedoButtonClicked;
      public event EventHandler<EventArgs> HorizontalRuleButtonClicked;
      public event EventHandler<EventArgs> FormatResetButtonClicked;
      public event EventHandler<EventArgs> SymbolInsertButtonClicked;
      public event EventHandler<EventArgs> SearchButtonClicked;
      public event EventHandler<EventArgs> BodyStyleButtonClicked;
      /// <summary>
      /// Raised by OnFontNameComboValueChanged in place of ChangeFontName. Unlike most button
      /// overrides, the handler still moves focus back to the document body after raising it.
      /// </summary>
      public event EventHandler<EventArgs> FontNameCombo_ValueChanged;
      /// <summary>
      /// Raised in place of ChangeFontSize. The handler then still returns focus to the document
      /// body, as the font-name handler does.
      /// </summary>
      public event EventHandler<EventArgs> FontSizeComboValueChanged;
      public event EventHandler<EventArgs> TitleInsertComboValueChanged;
      /// <summary>
      /// OnPasteFromMsWordButtonClicked raises this event with the helper itself as sender, not the
      /// toolbar item that was clicked.
      /// </summary>
      public event EventHandler<EventArgs> PasteFromMSWordButtonClicked;
      public event EventHandler<EventArgs> YouTubeVideoInsertButtonClicked;

      #endregion

      #region Constructor

      /// <summary>
      /// To construct this class an instance of the HTML editor 
      /// </summary>
      /// <param name="editor"></param>
      public ToolbarItemOverrideHelper(WinFormHtmlEditor editor)
      {
         // The editor is stored without a null check, and each handler dereferences it as soon as
         // it runs its default path.
         _myEditor = editor;
      }

      #endregion


      #region Public properties

      /// <summary>
      /// Get the wrapped toolbar items
      /// </summary>
      public ToolbarItemReferences ToolbarItems
      {
         // Creates the wrapper on first access, passing in the same editor, and returns that
         // cached instance on every later access.
         get { return _toolbarItems ?? (_toolbarItems = new ToolbarItemReferences(_myEditor)); }
      }

      #endregion

      #region Event Consuming Method

      /// <summary>
      /// Opens the video dialog. It either edits the video at the caret or starts a new one, and
      /// inserts the resulting markup on OK.
      /// </summary>
      public void OnYouTubeVideoInsertButtonClicked(object sender, EventArgs e)
      {
         if (YouTubeVideoInsertButtonClicked != null)
         {
            YouTubeVideoInsertButtonClicked(sender, e);
            return;
         }

         // When the active element is already a video, the dialog is seeded from that element.
         // Otherwise it gets a fresh element of 420 by 315 with the CSS from the editor options.
         // The dialog is shared and reused, so its Element must be reset here on every opening.
         _myEditor.Dialog.YouTubeVideoInsertDialog.Element = _myEditor.StateQuery.IsYouTubeVideo()
                                                        ? new YouTubeVideoElement(_myEditor.StateQuery.GetActiveHtmlElement())
                                                        : new YouTubeVideoElement 
                                                        { 
                                                           Height = "315",
                                                           Width = "420",
                                                           CSSStyle = _myEditor.Options.YouTubeVideoIFrameDefaultCSS
                                                        };

         // Only an OK result changes the document. The HTML generated from the dialog's element
         // goes through Content.InsertHtml in both cases, new video or existing one.
         if (_myEditor.Dialog.YouTubeVideoInsertDialog.ShowDialog() == DialogResult.OK)
         {
            _myEditor.Content.InsertHtml(_myEditor.Dialog.YouTubeVideoInsertDialog.Element.ToHtmlString(), false);
         }
      }
      /// <summary>
      /// Consume the toolbar item event.
      /// </summary>
      /// <param name="sender"></param>
      /// <param name="e"></param>
      public void OnNewButtonClicked(object sender, EventArgs e)
      {
         // Without a subscriber, "new" means emptying the current content and then cancelling any
         // spell check that is running, in that order.
         if (NewButtonClicked != null)
         {
            NewButtonClicked(sender, e);
            return;
         }

         _myEditor.Content.ClearContent();
         _myEditor.SpellCheckerService.CancelCheck();
      }

      /// <summary>
      /// Consume the toolbar item event.
      /// </summary>
      /// <param name="sender"></param>
      /// <param name="e"></param>
      public void OnFontSizeComboValueChanged(object sender, EventArgs e)
      {
         // Acts only when the combo has keyboard focus and the editor is not in the middle of a
         // FontSizeSelectionUpdating pass. Value changes made by code while the combo is unfocused
         // or the flag is set are ignored.
         if (!_myEditor.FontSizeSelectionUpdating && _myEditor._factoryCmbFontSize.Focused)
         {
            if (FontSizeComboValueChanged != null)
            {
               // There is no return after raising the override, so control falls through to the
               // focus step below, just as on the default path.
               FontSizeComboValueChanged(sender, e);
            }
            else
            {
               _myEditor.Formatting.ChangeFontSize(_myEditor._factoryCmbFontSize.Text);
            }

            // Sends keyboard focus back to the document body so typing continues in the text after
            // a pick. Both Document and Body are checked because either can be null before a
            // document has loaded.
            if (_myEditor.webBrowserEditor.Document != null && _myEditor.webBrowserEditor.Document.Body != null)
            {
               _myEditor.webBrowserEditor.Document.Body.Focus();
            }
         }
      }

      /// <summary>
      /// Consume the toolbar item event.
      /// </summary>
      /// <param name="sender"></param>
      /// <param name="e"></param>
      public void OnTitleInsertComboValueChanged(object sender, EventArgs e)
      {
         // Same guard as for font size. The ComboBox null test comes first, so short-circuit
         // evaluation keeps Focused from being read on a null combo.
         if (!_myEditor._headerTitleComboUpdating && _myEditor._factoryCmbTitleInsert.ComboBox != null && _myEditor._factoryCmbTitleInsert.ComboBox.Focused)
         {
            if (TitleInsertComboValueChanged != null)
            {
               TitleInsertComboValueChanged(sender, e);
               // Returning here skips ApplyTitleHeader. Unlike the font combos, this handler never
               // moves focus back to the body.
               return;
            }

            // The raw SelectedIndex is passed as given, so the header level comes from the item's
            // position in the combo list. If nothing is selected, -1 reaches ApplyTitleHeader
            // unchanged.
            _myEditor.Formatting.ApplyTitleHeader(_myEditor._factoryCmbTitleInsert.ComboBox.SelectedIndex);
         }
      }

      /// <summary>
      /// Consume the toolbar item event.
      /// </summary>
      /// <param name="sender"></param>
      /// <param name="e"></param>
      public void OnSearchButtonClicked(object sender, EventArgs e)
      {
         if (SearchButtonClicked != null)
         {
            SearchButtonClicked(sender, e);
            return;
         }

         // The four callbacks are attached each time the dialog opens. SearchDialog_SearchClosed
         // removes all four again, so the DialogClosed event must fire for every opening, or the
         // next opening would subscribe the same handlers twice.
         _myEditor.Dialog.SearchDialog.FindNextClicked += SearchDialog_FindNextClicked;
         _myEditor.Dialog.SearchDialog.DialogClosed += SearchDialog_SearchClosed;
         _myEditor.Dialog.SearchDialog.ReplaceClicked += SearchDialog_ReplaceClicked;
         _myEditor.Dialog.SearchDialog.ReplaceAllClicked += SearchDialog_ReplaceAllClicked;

         // Clears any leftover search text so the shared dialog opens with an empty field.
         _myEditor.Dialog.SearchDialog.PreloadedSearchText = string.Empty;
         // Shown modally. The find and replace callbacks run while this call is still blocked, and
         // the close callback runs when the dialog is dismissed.
         _myEditor.Dialog.SearchDialog.ShowDialog();
      }

      /// <summary>
      /// Removes exactly the four subscriptions made in OnSearchButtonClicked, including itself,
      /// leaving the shared dialog with no handlers from this helper.
      /// </summary>
      private void SearchDialog_SearchClosed(object sender, EventArgs e)
      {
         _myEditor.Dialog.SearchDialog.DialogClosed -= SearchDialog_SearchClosed;
         _myEditor.Dialog.SearchDialog.FindNextClicked -= SearchDialog_FindNextClicked;
         _myEditor.Dialog.SearchDialog.ReplaceClicked -= SearchDialog_ReplaceClicked;
         _myEditor.Dialog.SearchDialog.ReplaceAllClicked -= SearchDialog_ReplaceAllClicked;
      }

      private void SearchDialog_FindNextClicked(object sender, SearchEventArg e)
      {
         // A Down direction maps to a forward search. When Search returns false, a warning box is
         // shown with e.TheOwner as its owner, so it appears over the search dialog rather than
         // over the editor.
         if (!_myEditor.Editor.Search(e.SarchText, (e.Direction == SearchEventArg.SearchDirection.Down), e.MatchWholeWordOnly, e.MatchCase, false))
         {
            MessageBox.Show(e.TheOwner, e.SearchFinishedMessage, e.SearchFinishedMessageBoxCaption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
         }
      }

      private void SearchDialog_ReplaceClicked(object sender, ReplaceEventArg e)
      {
         // First replaces the current match. Replace's result is then passed as the last argument
         // of a new Search for the next occurrence in the chosen direction. The finished message
         // appears only when that follow-up search finds nothing.
         bool selectReplaceText = _myEditor.Editor.Replace(e.SearchText, e.ReplaceText, e.MatchWholeWordOnly, e.MatchCase);
         if (!_myEditor.Editor.Search(e.SearchText, (e.Direction == ReplaceEventArg.SearchDirection.Down), e.MatchWholeWordOnly, e.MatchCase, selectReplaceText))
         {
            MessageBox.Show(e.TheOwner, e.SearchFinishedMessage, e.SearchFinishedMessageBoxCaption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
         }
      }

      private void SearchDialog_ReplaceAllClicked(object sender, ReplaceAllEventArg e)
      {
         // The count returned by ReplaceAll is put into the {0} slot of ReplaceFinishedMessage.
         // For example, a format of "Replaced {0} items" with 3 replacements shows "Replaced 3
         // items". The box is shown even when the count is 0.
         int replaceCount = _myEditor.Editor.ReplaceAll(e.SearchText, e.ReplaceText, e.MatchWholeWordOnly, e.MatchCase);
         MessageBox.Show(
            e.TheOwner,
            string.Format(e.ReplaceFinishedMessage, replaceCount),
            e.ReplaceFinishedMessageBoxCaption,
            MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
      }

      /// <summary>
      /// Consume the toolbar item event.
      /// </summary>
      /// <param name="sender"></param>
      /// <param name="e"></param>
      public void OnSymbolInsertButtonClicked(object sender, EventArgs e)
      {
         if (SymbolInsertButtonClicked != null)
         {
            SymbolInsertButtonClicked(sender, e);
            return;
         }

         // Uses the same subscribe-on-open, unsubscribe-on-close pattern as the search dialog.
         // SymbolDialog_DialogClosed undoes both subscriptions.
         _myEditor.Dialog.SymbolDialog.SymbolButtonClicked += SymbolDialog_SymbolButtonClicked;
         _myEditor.Dialog.SymbolDialog.DialogClosed += SymbolDialog_DialogClosed;

         _myEditor.Dialog.SymbolDialog.ShowDialog();
      }

      private void SymbolDialog_DialogClosed(object sender, EventArgs e)
      {
         _myEditor.Dialog.SymbolDialog.SymbolButtonClicked -= SymbolDialog_SymbolButtonClicked;
         _myEditor.Dialog.SymbolDialog.DialogClosed -= SymbolDialog_DialogClosed;
      }

      private void SymbolDialog_SymbolButtonClicked(object sender, SymbolEventArg e)
      {
         // Runs once per symbol button click while the modal dialog is open, so several symbols
         // can be inserted in one session, each as its HTML code.
         _myEditor.Content.InsertHtml(e.SymbolHtmlCode, false);
      }

      /// <summary>
      /// Consume the toolbar item event.
      /// </summary>
      /// <param name="sender"></param>
      /// <param name="e"></param>
      public void OnOpenButtonClicked(object sender, EventArgs e)
      {
         if (OpenButtonClicked != null)
         {
            OpenButtonClicked(sender, e);
            return;
         }

         // The filter offers three choices: HTML, text and all files. The dialog is disposed by
         // the using block whether or not a file is chosen.
         using (OpenFileDialog fileDlg = new OpenFileDialog
                                          {
                                             RestoreDirectory = true,
                                             Filter = "HTML files|*.htm;*.html|txt files (*.txt)|*.txt|All files(*.*)|*.*",
                                             FilterIndex = 0
                                          })
            if (fileDlg.ShowDialog() == DialogResult.OK)
            {
               // Only an OK result with a chosen path reaches OpenFile. Cancelling leaves the
               // current content untouched.
               _myEditor.Content.OpenFile(fileDlg.FileName);
            }
      }

      /// <summary>
      /// Consume the toolbar item event.
      /// </summary>
      /// <param name="sender"></param>
      /// <param name="e"></param>
      public void OnSaveButtonClicked(object sender, EventArgs e)
      {
         if (SaveButtonClicked != null)
         {
            SaveButtonClicked(sender, e);
            return;
         }

         // Uses the same three-entry filter as the open dialog. AddExtension lets the dialog add
         // an extension when the user types a bare name.
         using (SaveFileDialog fileDialog = new SaveFileDialog
                                             {
                                                RestoreDirectory = true,
                                                Filter = "HTML files|*.htm;*.html|txt files (*.txt)|*.txt|All files(*.*)|*.*",
                                                FilterIndex = 0,
                                                AddExtension = true
                                             })
            if (fileDialog.ShowDialog() == DialogResult.OK)
            {
               try
               {
                  // What gets written depends on the editor's state. In HTML_Edit mode it is the
                  // text of the raw source editor, so edits made in source view are saved.
                  // Otherwise it is body-only HTML when DefaultHtmlType is BodyHtml, and the full
                  // document HTML in every other case. File.WriteAllText replaces any existing
                  // file.
                  File.WriteAllText(fileDialog.FileName,
                                    (_myEditor.EditorMode == EditorModes.HTML_Edit)
                                       ? _myEditor.GetTheRawHtmlTextEditor().Text
                                       : (_myEditor.Options.DefaultHtmlType == HtmlContentTypes.BodyHtml)
                                            ? _myEditor.Content.GetBodyHtml(true)
                                            : _myEditor.Content.GetDocumentHtml());
               }
               catch (Exception exWriteAll)
               {
                  // Any exception from the write is caught and shown with the target path and
                  // message, and nothing is rethrown. A failed save therefore leaves the user in
                  // the editor with no exception reaching the host.
                  MessageBox.Show(fileDialog.FileName + Environment.NewLine + exWriteAll.Message,
                                  @"Error saving file.");
               }
            }
      }

      /// <summary>
      /// Consume the toolbar item event.
      /// </summary>
      /// <param name="sender"></param>
      /// <param name="e"></param>
      public void OnCutButtonClicked(object sender, EventArgs e)
      {
         if (CutButtonClicked != null)
         {
            CutButtonClicked(sender, e);
            return;
         }

         // Cut, copy and paste defer entirely to the editor's own commands when no override is
         // attached.
         _myEditor.Editor.Cut();
      }

      /// <summary>
      /// Consume the toolbar item event.
      /// </summary>
      /// <param name="sender"></param>
      /// <param name="e"></param>
      public void OnCopyButtonClicked(object sender, EventArgs e)
      {
         if (CopyButtonClicked != null)
         {
            CopyButtonClicked(sender, e);
            return;
         }

         _myEditor.Editor.Copy();
      }

      /// <summary>
      /// Consume the toolbar item event.
      /// </summary>
      /// <param name="sender"></param>
      /// <param name="e"></param>
      public void OnPasteButtonClicked(object sender, EventArgs e)
      {
         if (PasteButtonClicked != null)
         {
            PasteButtonClicked(sender, e);
            return;
         }

         _myEditor.Editor.Paste();
      }

      /// <summary>
      /// Consume the toolbar item event.
      /// </summary>
      /// <param name="sender"></param>
      /// <param name="e"></param>
      public void OnPrintButtonClicked(object sender, EventArgs e)
      {
         if (PrintButtonClicked != null)
         {
            PrintButtonClicked(sender, e);
            return;
         }

         // Passes true to Print. What that flag does is decided inside Editor.Print.
         _myEditor.Editor.Print(true);
      }

      /// <summary>
      /// Consume the toolbar item event.
      /// </summary>
      /// <param name="sender"></param>
      /// <param name="e"></param>
      public void OnBoldButtonClicked(object sender, EventArgs e)
      {
         if (BoldButtonClicked != null)
         {
            BoldButtonClicked(sender, e);
            return;
         }

         // The button's Checked state is flipped before the Toggle command runs, so the toolbar
         // reflects the new state at once. The Formatting call decides the actual bold state from
         // the selection. The same flip-then-toggle order is used for italic, underline,
         // subscript, superscript and strike-through.
         _myEditor._factoryBtnBold.Checked = !_myEditor._factoryBtnBold.Checked;
         _myEditor.Formatting.Bold(FormatOptions.Toggle);
      }

      /// <summary>
      /// Consume the toolbar item event.
      /// </summary>
      /// <param name="sender"></param>
      /// <param name="e"></param>
      public void OnItalicButtonClicked(object sender, EventArgs e)
      {
         if (ItalicButtonClicked != null)
         {
            ItalicButtonClicked(sender, e);
            return;
         }

         _myEditor._factoryBtnItalic.Checked = !_myEditor._factoryBtnItalic.Checked;
         _myEditor.Formatting.Italic(FormatOptions.Toggle);
      }

      /// <summary>
      /// Consume the toolbar item event.
      /// </summary>
      /// <param name="sender"></param>
      /// <param name="e"></param>
      public void OnUnderlineButtonClicked(object sender, EventArgs e)
      {
         if (UnderlineButtonClicked != null)
         {
            UnderlineButtonClicked(sender, e);
            return;
         }

         _myEditor._factoryBtnUnderline.Checked = !_myEditor._factoryBtnUnderline.Checked;
         _myEditor.Formatting.Underline(FormatOptions.Toggle);
      }

      /// <summary>
      /// Consume the toolbar item event.
      /// </summary>
      /// <param name="sender"></param>
      /// <param name="e"></param>
      public void OnFontNameComboValueChanged(object sender, EventArgs e)
      {
         // Acts only for user edits. The combo must exist and have focus, and the editor must not
         // be in a FontNameSelectionUpdating pass, which keeps changes made by code from
         // reformatting the text.
         if (_myEditor._factoryCmbFontName.ComboBox != null && _myEditor._factoryCmbFontName.ComboBox.Focused && !_myEditor.FontNameSelectionUpdating)
         {
            if (FontNameCombo_ValueChanged != null)
            {
               FontNameCombo_ValueChanged(sender, e);
            }
            else
            {
               // Whatever text the combo shows, typed or picked from the list, is passed on
               // unchanged as the font name.
               string fontName = _myEditor._factoryCmbFontName.ComboBox.Text;
               _myEditor.Formatting.ChangeFontName(fontName);
            }

            // Same focus return as the font-size handler, guarded against a missing document or
            // body.
            if (_myEditor.webBrowserEditor.Document != null && _myEditor.webBrowserEditor.Document.Body != null)
            {
               _myEditor.webBrowserEditor.Document.Body.Focus();
            }
         }
      }

      /// <summary>
      /// Consume the toolbar item event.
      /// </summary>
      /// <param name="sender"></param>
      /// <param name="e"></param>
      public void OnSubscriptButtonClicked(object sender, EventArgs e)
      {
         if (SubscriptButtonClicked != null)
         {
            SubscriptButtonClicked(sender, e);
            return;
         }

         // Flips the button's Checked state, then toggles subscript in the selection.
         _myEditor._factoryBtnSubscript.Checked = !_myEditor._factoryBtnSubscript.Checked;
         _myEditor.Formatting.Subscript(FormatOptions.Toggle);
      }

      /// <summary>
      /// Consume the toolbar item event.
      /// </summary>
      /// <param name="sender"></param>
      /// <param name="e"></param>
      public void OnSuperScriptButtonClicked(object sender, EventArgs e)
      {
         if (SuperScriptButtonClicked != null)
         {
            SuperScriptButtonClicked(sender, e);
            return;
         }

         _myEditor._factoryBtnSuperScript.Checked = !_myEditor._factoryBtnSuperScript.Checked;
         _myEditor.Formatting.Superscript(FormatOptions.Toggle);
      }

      /// <summary>
      /// Consume the toolbar item event.
      /// </summary>
      /// <param name="sender"></param>
      /// <param name="e"></param>
      public void OnStrikeThroughButtonClicked(object sender, EventArgs e)
      {
         if (StrikeThroughButtonClicked != null)
         {
            StrikeThroughButtonClicked(sender, e);
            return;
         }

         // Same flip-then-toggle pattern as bold, for strike-through.
         _myEditor._factoryBtnStrikeThrough.Checked = !_myEditor._factoryBtnStrikeThrough.Checked;
         _myEditor.Formatting.StrikeThrough(FormatOptions.Toggle);

      }

      /// <summary>
      /// Consume the toolbar item event.
      /// </summary>
      /// <param name="sender"></param>
      /// <param name="e"></param>
      public void OnTextHighlightColorButtonClicked(object sender, EventArgs e)
      {
         if (TextHighlightColorButtonClicked != null)
         {
            TextHighlightColorButtonClicked(sender, e);
            return;
         }

         // Highlighting needs selected text. With a zero-length selection the handler returns
         // without opening the colour dialog.
         if (_myEditor.Selection.GetSelectionLength() == 0)
         {
            return;
         }

         // The colour dialog opens fully expanded and preselects the highlight colour at the
         // caret. A colour is applied only on OK.
         using (ColorDialog cdialog = new ColorDialog { AllowFullOpen = true, FullOpen = true, Color = _myEditor.StateQuery.GetActiveHighlightColor() })
            if (cdialog.ShowDialog() == DialogResult.OK)
            {
               _myEditor.Formatting.ChangeHighlightColor(cdialog.Color);
            }
      }

      /// <summary>
      /// Consume the toolbar item event.
      /// </summary>
      /// <param name="sender"></param>
      /// <param name="e"></param>
      public void OnFontForeColorButtonClicked(object sender, EventArgs e)
      {
         if (FontForeColorButtonClicked != null)
         {
            FontForeColorButtonClicked(sender, e);
            return;
         }

         // Unlike highlighting, the text colour dialog opens even with no selection. It is preset
         // to the active fore colour.
         using (ColorDialog cdialog = new ColorDialog { AllowFullOpen = true, FullOpen = true, Color = _myEditor.StateQuery.GetActiveForeColor() })
            if (cdialog.ShowDialog() == DialogResult.OK)
            {
               _myEditor.Formatting.ChangeForeColor(cdialog.Color);
            }
      }

      /// <summary>
      /// Consume the toolbar item event.
      /// </summary>
      /// <param name="sender"></param>
      /// <param name="e"></param>
      public void OnHyperLinkButtonClicked(object sender, EventArgs e)
      {
         if (HyperLinkButtonClicked != null)
         {
            HyperLinkButtonClicked(sender, e);
            return;
         }

         // The active element is where the link is read from and written to. When it is null, the
         // handler does nothing.
         IHTMLElement currentSelectedElement = _myEditor.StateQuery.GetActiveHtmlElement();

         if (currentSelectedElement != null)
         {
            // Every exception raised from here to the end of the handler is caught and dropped,
            // with no message. This includes failures in the dialog and in the DOM reads below.
            try
            {
               _myEditor.SpellCheckerService.ResetCheck();
               // True when the selection is an img whose parent is an a element wrapping only that
               // image. For example, a link whose only child is the image gives true, while the
               // same link with extra text after the image gives false, because the parent's
               // innerHTML no longer equals the image's outerHTML.
               bool isImageButtonLink = currentSelectedElement.tagName.Equals("img", StringComparison.OrdinalIgnoreCase) && currentSelectedElement.parentElement.tagName.ToLower() == "a" && currentSelectedElement.parentElement.innerHTML == currentSelectedElement.outerHTML;
               // Keeps the flag's value for the later choice between inserting a new link and
               // updating the existing one.
               bool existingIsImageButtonLink = isImageButtonLink;

               // if the selected element is <img and the parent element is <a then take the parent element
               IHTMLElement currentHTMLElemTobeUpdated = isImageButtonLink ? currentSelectedElement.parentElement : currentSelectedElement;

               // Stays empty outside WYSIWYG mode, or when no document is loaded, so the dialog
               // gets no prefilled text in those cases.
               string preFillLinkText = string.Empty;

               if (_myEditor.EditorMode == EditorModes.WYSIWYG_Design)
               {
                  IHTMLDocument2 doc = _myEditor.webBrowserEditor.Document != null ? (_myEditor.webBrowserEditor.Document.DomDocument as IHTMLDocument2) : null;
                  if (doc != null)
                  {
                     // For a control selection, such as a selected image, the element's outer HTML
                     // is the prefill. For a text selection, the selection is trimmed at both ends
                     // and that text is used.
                     if (doc.selection != null && string.Equals(doc.selection.type, "Control", StringComparison.OrdinalIgnoreCase))
                     {
                        preFillLinkText = currentSelectedElement.outerHTML;
                     }
                     else
                     {
                        preFillLinkText = _myEditor.Selection.TrimSelection(TrimDirections.Both);
                     }
                  }
               }

               // Copies the editor's DiableLocalResourceSelection option onto the dialog every
               // time it opens.
               _myEditor.Dialog.HyperlinkDialog.IsLocalResourceSelectionDisabled = _myEditor.Options.DiableLocalResourceSelection;

               // Pre populate the dialog with values from the existing link if available, or with all text between link markup.
               _myEditor.Dialog.HyperlinkDialog.Element = new HyperlinkElement(currentHTMLElemTobeUpdated,
                                                                                              preFillLinkText, _myEditor.BaseUrl);

               // Only an OK result changes the document. The document is fetched again because it
               // may no longer be loaded after the modal dialog.
               if (_myEditor.Dialog.HyperlinkDialog.ShowDialog() == DialogResult.OK)
               {
                  IHTMLDocument2 theDoc = _myEditor.webBrowserEditor.Document != null ? (_myEditor.webBrowserEditor.Document.DomDocument as IHTMLDocument2) : null;
                  if (theDoc != null)
                  {
                     // One of three outcomes runs. RemoveLink runs the browser's Unlink command on
                     // the current selection. When the caret is not on a link and the element is
                     // not an image wrapped in a link, new link markup is inserted. Otherwise the
                     // existing element is updated in place.
                     if (_myEditor.Dialog.HyperlinkDialog.RemoveLink)
                     {
                        theDoc.execCommand("Unlink", false, null);
                     }
                     else if (!_myEditor.StateQuery.IsHyperLink() && !existingIsImageButtonLink)
                     {
                        string linkHtml = _myEditor.Dialog.HyperlinkDialog.Element.ToHtmlString();
                        _myEditor.Content.InsertHtml(linkHtml, true);
                     }
                     else
                     {
                        _myEditor.Dialog.HyperlinkDialog.Element.UpdateTheActiveHtmlElement();
                     }
                     // After any of the three outcomes, the cleaner adjusts URLs and paths across
                     // the browser document. Empty tags are then removed inside the originally
                     // selected element, but only if its markup now contains an a tag.
                     _myEditor._cleaner.FixHtmlForUrlAndPaths(_myEditor.webBrowserEditor);
                     if (currentSelectedElement.innerHTML != null && currentSelectedElement.innerHTML.ToLower().Contains("<a"))
                     {
                        _myEditor._cleaner.RemoveEmptyTags(currentSelectedElement);
                     }
                  }
               }
            }
            catch
            {
            }
         }
      }

      /// <summary>
      /// Consume the toolbar item event.
      /// </summary>
      /// <param name="sender"></param>
      /// <param name="e"></param>
      public void OnImageButtonClicked(object sender, EventArgs e)
      {
         if (ImageButtonClicked != null)
         {
            ImageButtonClicked(sender, e);
            return;
         }

         // Image insertion and editing both start from the active element. With no active element
         // the handler does nothing.
         IHTMLElement selectedElement = _myEditor.StateQuery.GetActiveHtmlElement();
         if (selectedElement != null)
         {
            _myEditor.Dialog.ImageDialog.IsLocalResourceSelectionDisabled = _myEditor.Options.DiableLocalResourceSelection;
            // The dialog is seeded from the active element whether or not it is an image, together
            // with the editor's base URL for resolving paths.
            _myEditor.Dialog.ImageDialog.Element = new ImageElement(selectedElement, _myEditor.BaseUrl);

            // Detects an image that is the only content of a link, as in the hyperlink handler.
            // Here the markup comparison ignores case, and the image test goes through
            // StateQuery.IsImage.
            bool isImageButtonLink = _myEditor.StateQuery.IsImage() && selectedElement.parentElement.tagName.ToLower() == "a" && selectedElement.parentElement.innerHTML.Equals(selectedElement.outerHTML, StringComparison.OrdinalIgnoreCase);

            // The parent's markup is captured before the dialog opens, so the link can be rebuilt
            // around the edited image afterwards.
            string parentOuterHTML = selectedElement.parentElement.outerHTML;
            string parentInnerHTML = selectedElement.parentElement.innerHTML;

            if (_myEditor.Dialog.ImageDialog.ShowDialog() == DialogResult.OK)
            {
               IHTMLDocument2 theDoc = _myEditor.webBrowserEditor.Document != null ? (_myEditor.webBrowserEditor.Document.DomDocument as IHTMLDocument2) : null;
               if (theDoc != null)
               {
                  if (isImageButtonLink)
                  {
                     // Swaps the old inner markup for the new image markup inside the captured
                     // link. For example, a link holding the old image becomes the same link
                     // holding the new image, with its href kept. String.Replace swaps every
                     // occurrence of the inner text.
                     var outerHTML = parentOuterHTML.Replace(parentInnerHTML, _myEditor.Dialog.ImageDialog.Element.ToHtmlString());
                     _myEditor.Content.InsertHtml(outerHTML, false);
                  }
                  else
                  {
                     // A plain image, or any non-image element, gets the dialog's image HTML
                     // inserted directly.
                     _myEditor.Content.InsertHtml(_myEditor.Dialog.ImageDialog.Element.ToHtmlString(), false);
                  }
                  _myEditor._cleaner.FixHtmlForUrlAndPaths(_myEditor.webBrowserEditor);
                  // Like the link handler, it fixes URLs across the document and then clears empty
                  // tags inside the originally selected element when that element's markup
                  // contains an img tag.
                  if (selectedElement.innerHTML != null && selectedElement.innerHTML.ToLower().Contains("<img"))
                  {
                     _myEditor._cleaner.RemoveEmptyTags(selectedElement);
                  }
               }
            }
         }
      }

      /// <summary>
      /// Consume the toolbar item event.
      /// </summary>
      /// <param name="sender"></param>
      /// <param name="e"></param>
      public void OnOrderedListButtonClicked(object sender, EventArgs e)
      {
         if (OrderedListButtonClicked != null)
         {
            OrderedListButtonClicked(sender, e);
            return;
         }

         // Toggles a numbered list on the selection. The bullet-list handler below does the same
         // with BulletList.
         _myEditor.Formatting.ApplyList(ListTypes.NumberedList, FormatOptions.Toggle);
      }

      /// <summary>
      /// Consume the toolbar item event.
      /// </summary>
      /// <param name="sender"></param>
      /// <param name="e"></param>
      public void OnUnOrderedListButtonClicked(object sender, EventArgs e)
      {
         if (UnOrderedListButtonClicked != null)
         {
            UnOrderedListButtonClicked(sender, e);
            return;
         }

         _myEditor.Formatting.ApplyList(ListTypes.BulletList, FormatOptions.Toggle);
      }

      /// <summary>
      /// Consume the toolbar item event.
      /// </summary>
      /// <param name="sender"></param>
      /// <param name="e"></param>
      public void OnAlignLeftButtonClicked(object sender, EventArgs e)
      {
         if (AlignLeftButtonClicked != null)
         {
            AlignLeftButtonClicked(sender, e);
            return;
         }

         // Left, centre and right alignment all go straight to the matching Editor justify
         // command.
         _myEditor.Editor.JustifyLeft();
      }

      /// <summary>
      /// Consume the toolbar item event.
      /// </summary>
      /// <param name="sender"></param>
      /// <param name="e"></param>
      public void OnAlignCenterButtonClicked(object sender, EventArgs e)
      {
         if (AlignCenterButtonClicked != null)
         {
            AlignCenterButtonClicked(sender, e);
            return;
         }

         _myEditor.Editor.JustifyCenter();
      }

      /// <summary>
      /// Consume the toolbar item event.
      /// </summary>
      /// <param name="sender"></param>
      /// <param name="e"></param>
      public void OnAlignRightButtonClicked(object sender, EventArgs e)
      {
         if (AlignRightButtonClicked != null)
         {
            AlignRightButtonClicked(sender, e);
            return;
         }

         _myEditor.Editor.JustifyRight();
      }

      /// <summary>
      /// Consume the toolbar item event.
      /// </summary>
      /// <param name="sender"></param>
      /// <param name="e"></param>
      public void OnTableInsertButtonClicked(object sender, EventArgs e)
      {
         if (TableInsertButtonClicked != null)
         {
            TableInsertButtonClicked(sender, e);
            return;
         }

         // A new table element is created in the document only to give the dialog an element to
         // edit; it is not placed in the document. If there is no document, the handler ends
         // without showing the dialog.
         HtmlElement htmlElement = createNewTable();
         if (htmlElement == null) return;

         // The TableElement is built with null and then pointed at the new table. The dialog
         // therefore edits this fresh element rather than anything at the caret.
         _myEditor.Dialog.TableDialog.Element = new TableElement(null) { TheActiveHTMLElement = htmlElement.DomElement as IHTMLElement };
         if (_myEditor.Dialog.TableDialog.ShowDialog() == DialogResult.OK)
         {
            // On OK the table's generated HTML is inserted. When ShowZeroBorderGuideline is on,
            // guidelines are redrawn so that tables with a zero border stay visible while editing.
            _myEditor.Content.InsertHtml(_myEditor.Dialog.TableDialog.Element.ToHtmlString(), false);
            if (_myEditor.Options.ShowZeroBorderGuideline)
            {
               _myEditor.Content.TableAuthoringService.ShowGuidelinesForTablesWithZeroBorder();
            }
         }
      }

      /// <summary>
      /// Returns a new table element from the browser's document. It returns null when no document
      /// is loaded or when CreateElement throws, and that exception is swallowed.
      /// </summary>
      private HtmlElement createNewTable()
      {
         try
         {
            HtmlDocument document = _myEditor.webBrowserEditor.Document;
            if (document != null)
            {
               HtmlElement table = document.CreateElement("table");
               return table;
            }
            return null;
         }
         catch
         {
            return null;
         }
      }

      /// <summary>
      /// Consume the toolbar item event.
      /// </summary>
      /// <param name="sender"></param>
      /// <param name="e"></param>
      public void OnTableModifyButtonClicked(object sender, EventArgs e)
      {
         // This handler has no override event and always runs the default. RestoreSelectedCell is
         // given the active element before any null check.
         IHTMLElement activeElement = _myEditor.StateQuery.GetActiveHtmlElement();
         TableCellHelper.RestoreSelectedCell(activeElement);
         if (activeElement != null)
         {
            // From inside a cell, the code climbs parent by parent until it reaches a table. For
            // example, caret in a cell goes from the cell to its row, then the body section, then
            // the table. The climb stops early at body, leaving body as the element.
            if (TableCellHelper.GetParentCell(activeElement) != null) //If activeElement is contained in a table cell, then must parse up the HTML hierarchy to find the table.
            {
               while (!activeElement.tagName.Equals("table", StringComparison.OrdinalIgnoreCase))
               {
                  if (activeElement.tagName.Equals("body", StringComparison.OrdinalIgnoreCase))
                  {
                     break;
                  }
                  activeElement = activeElement.parentElement;
               }
            }
            _myEditor.Dialog.TableDialog.Element = new TableElement(activeElement);
            // The dialog is always shown for the element found. Changes are written back only on
            // OK, and only when that element really is a table, so a walk that ended at body, or a
            // start outside a table, writes nothing back.
            if (_myEditor.Dialog.TableDialog.ShowDialog() == DialogResult.OK
                && activeElement.tagName.Equals("table", StringComparison.OrdinalIgnoreCase))
            {
               _myEditor.Dialog.TableDialog.Element.UpdateTheActiveHtmlElement();
            }
            // Guidelines are refreshed after the dialog closes, whether it ended with OK or was
            // cancelled.
            if (_myEditor.Options.ShowZeroBorderGuideline)
            {
               _myEditor.Content.TableAuthoringService.ShowGuidelinesForTablesWithZeroBorder();
            }
         }
      }

      /// <summary>
      /// Consume the toolbar item event.
      /// </summary>
      /// <param name="sender"></param>
      /// <param name="e"></param>
      public void OnTableCellEditingClicked(object sender, EventArgs e)
      {
         // There is no override event here either. The nearest TD ancestor is looked for first,
         // and a TH only when no TD is found, with the same third argument in both calls.
         IHTMLDocument2 doc = _myEditor.GetMshtmlDoc2();
         IHTMLElement elem = (MshtmlHelper.FindAncestorElement(doc, "TD", 3) ?? MshtmlHelper.FindAncestorElement(doc, "TH", 3));

         if (elem == null)
         {
            return;
         }
         // Handles the selected cell before the dialog is built from that cell element.
         TableCellHelper.RestoreSelectedCell(elem);

         _myEditor.Dialog.TableCellDialog.Element = new TableCellElement(elem);
         if (_myEditor.Dialog.TableCellDialog.ShowDialog() == DialogResult.OK)
         {
            // Changes are written back only if the caret is still in a table cell. The
            // html-changed event fires on any OK, even when nothing was written back.
            if (_myEditor.StateQuery.IsTableCell())
            {
               _myEditor.Dialog.TableCellDialog.Element.UpdateTheActiveHtmlElement();
            }
            _myEditor.FireHtmlChangedEvent();
         }
      }

      /// <summary>
      /// Consume the toolbar item event.
      /// </summary>
      /// <param name="sender"></param>
      /// <param name="e"></param>
      public void OnPasteFromMsWordButtonClicked(object sender, EventArgs e)
      {
         // With a subscriber, the override is raised with this helper as sender. Without one, the
         // editor's Word-specific paste runs.
         if (PasteFromMSWordButtonClicked != null) PasteFromMSWordButtonClicked(this, e);
         else _myEditor.Editor.PasteFromMSWord();
      }

      /// <summary>
      /// Consume the toolbar item event.
      /// </summary>
      /// <param name="sender"></param>
      /// <param name="e"></param>
      public void OnOutdentButtonClicked(object sender, EventArgs e)
      {
         if (OutdentButtonClicked != null)
         {
            OutdentButtonClicked(sender, e);
            return;
         }

         // Indent and outdent defer entirely to the Formatting service.
         _myEditor.Formatting.Outdent();
      }

      /// <summary>
      /// Consume the toolbar item event.
      /// </summary>
      /// <param name="sender"></param>
      /// <param name="e"></param>
      public void OnIndentButtonClicked(object sender, EventArgs e)
      {
         if (IndentButtonClicked != null)
         {
            IndentButtonClicked(sender, e);
            return;
         }

         _myEditor.Formatting.Indent();
      }

      /// <summary>
      /// Consume the toolbar item event.
      /// </summary>
      /// <param name="sender"></param>
      /// <param name="e"></param>
      public void OnUndoButtonClicked(object sender, EventArgs e)
      {
         if (UndoButtonClicked != null)
         {
            UndoButtonClicked(sender, e);
            return;
         }

         // Undo and redo defer to the editor's own command history.
         _myEditor.Editor.Undo();
      }

      /// <summary>
      /// Consume the toolbar item event.
      /// </summary>
      /// <param name="sender"></param>
      /// <param name="e"></param>
      public void OnRedoButtonClicked(object sender, EventArgs e)
      {
         if (RedoButtonClicked != null)
         {
            RedoButtonClicked(sender, e);
            return;
         }

         _myEditor.Editor.Redo();
      }

      /// <summary>
      /// Consume the toolbar item event.
      /// </summary>
      /// <param name="sender"></param>
      /// <param name="e"></param>
      public void OnHorizontalRuleButtonClicked(object sender, EventArgs e)
      {
         if (HorizontalRuleButtonClicked != null)
         {
            HorizontalRuleButtonClicked(sender, e);
            return;
         }

         // Inserts a horizontal rule at the current position through the Content service.
         _myEditor.Content.InsertHorizontalRule();
      }

      /// <summary>
      /// Consume the toolbar item event.
      /// </summary>
      /// <param name="sender"></param>
      /// <param name="e"></param>
      public void OnFormatResetButtonClicked(object sender, EventArgs e)
      {
         if (FormatResetButtonClicked != null)
         {
            FormatResetButtonClicked(sender, e);
            return;
         }

         // Clears formatting from the selected text only.
         _myEditor.Formatting.RemoveFormatFromSelection();
      }

      /// <summary>
      /// Consume the toolbar item event.
      /// </summary>
      /// <param name="sender"></param>
      /// <param name="e"></param>
      public void OnBodyStyleButtonClicked(object sender, EventArgs e)
      {
         if (BodyStyleButtonClicked != null)
         {
            BodyStyleButtonClicked(sender, e);
            return;
         }

         // Seeds the style builder by parsing the current body style. Unknown tags are tolerated
         // rather than rejected, so an existing style with unfamiliar parts still opens.
         _myEditor.Dialog.StyleBuilderDialog.ParseStyleArgument(_myEditor.Content.GetBodyStyle(), ParsingTolerence.TolerateUnknownTags);
         if (_myEditor.Dialog.StyleBuilderDialog.ShowDialog() == DialogResult.OK)
         {
            // When RemoveStyle is set, an empty string is stored, which clears the body style.
            // Otherwise the built CSS text replaces the body style. Both paths then raise the
            // html-changed event.
            _myEditor.Content.SetBodyStyle(_myEditor.Dialog.StyleBuilderDialog.RemoveStyle ? string.Empty : _myEditor.Dialog.StyleBuilderDialog.CSSTextValue);
            _myEditor.FireHtmlChangedEvent();
         }
      }

      /// <summary>
      /// Consume the toolbar item event.
      /// </summary>
      /// <param name="sender"></param>
      /// <param name="e"></param>
      public void OnCheckSpellingButtonClicked(object sender, EventArgs e)
      {
         if (SpellCheckButtonClicked != null)
         {
            SpellCheckButtonClicked(sender, e);
            return;
         }

         // Spell checking runs only in WYSIWYG design mode. In any other mode it shows an optional
         // message and returns without checking.
         if (_myEditor.EditorMode != EditorModes.WYSIWYG_Design)
         {
            if (_myEditor.SpellCheckOptions.ShowMessageBoxIfInvokedDialogInNonWYSIWYGMode)
            {
               MessageBox.Show(_myEditor.SpellCheckOptions.MessageIfDialogInvokedInNonWYSISYGMode);
            }
            return;
         }


         // A configured dictionary path must point to an existing file, or an error box is shown
         // and checking stops. A null or empty path is not checked here and is passed on to the
         // service as is.
         if (!string.IsNullOrEmpty(_myEditor.SpellCheckOptions.DictionaryFile.DictionaryFilePath) && !File.Exists(_myEditor.SpellCheckOptions.DictionaryFile.DictionaryFilePath))
         {
            MessageBox.Show(string.Format("The Dictionary file path is invalid. No file exist at '{0}'", _myEditor.SpellCheckOptions.DictionaryFile.DictionaryFilePath), @"Invalid Dictionary path");
            return;
         }

         // The current options and the shared dialog are handed to both the dialog and the service
         // on every run. Changes to SpellCheckOptions since the last check therefore take effect
         // before CheckWithDialog starts.
         _myEditor.Dialog.SpellCheckerDialog.Options = _myEditor.SpellCheckOptions;
         _myEditor.SpellCheckerService.SpellCheckerDialog = _myEditor.Dialog.SpellCheckerDialog;
         _myEditor.SpellCheckerService.SpellCheckerOptions = _myEditor.SpellCheckOptions;

         _myEditor.SpellCheckerService.CheckWithDialog();
      }
      #endregion
   }
}
