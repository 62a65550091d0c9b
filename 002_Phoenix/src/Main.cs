/*
 * Holds part of the main ribbon window: wrapped properties for ribbon buttons, sub-menus, page
 * groups, galleries, image collections and a dock panel and container, plus one method that
 * switches a set of features on or off. Most button properties tie a click handler to whichever
 * item is currently stored, so assigning a new item through the property moves the subscription
 * from the old item to the new one. The remaining properties only store and return their item.
 * etavitca reads the customer email and product key from the application settings and passes them
 * to Globals.VerifyEncryption. It then enables or disables eleven controls with the result and
 * returns it, so every control it touches must already be assigned before it runs.
 */
using Phoenix.My;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace Phoenix
{
    public partial class Main : DevExpress.XtraBars.Ribbon.RibbonForm
    {
        /// <summary>
        /// Shows the pattern every handler-wiring property here follows. The backing field is the
        /// only place the item lives. The setter unsubscribes the handler from the item being
        /// replaced before storing the new one, so at most one subscription from this property
        /// exists at a time. Reassigning the same item removes and re-adds the handler, leaving it
        /// attached once rather than twice.
        /// </summary>
        internal virtual DevExpress.XtraBars.BarButtonItem BarButtonItem5
        {
            get { return _BarButtonItem5; }
            // Synchronized on an instance member locks on the form object for the whole setter, so
            // two threads cannot interleave the unsubscribe, store and subscribe steps. The getter
            // takes no lock.
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                // The method group makes a new delegate on each call. Removing it from the old
                // item still works because delegates compare equal when target and method match.
                DevExpress.XtraBars.ItemClickEventHandler handler = _Find;
                // On the first assignment the field is still null, so this check skips the
                // unsubscribe instead of throwing.
                if (_BarButtonItem5 != null) _BarButtonItem5.ItemClick -= handler;
                _BarButtonItem5 = value;
                // Assigning null leaves the old item unsubscribed and attaches nothing, so the
                // property can detach a button entirely.
                if (_BarButtonItem5 != null) _BarButtonItem5.ItemClick += handler;
            }
        }

        internal virtual DevExpress.XtraBars.BarButtonItem BarButtonItem6
        {
            get { return _BarButtonItem6; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                // Same swap as above, routing this button's clicks to CopyToolStripMenuItem_Click.
                // The ribbon button and the older menu item can then share one handler.
                DevExpress.XtraBars.ItemClickEventHandler handler = CopyToolStripMenuItem_Click;
                if (_BarButtonItem6 != null) _BarButtonItem6.ItemClick -= handler;
                _BarButtonItem6 = value;
                if (_BarButtonItem6 != null) _BarButtonItem6.ItemClick += handler;
            }
        }

        internal virtual DevExpress.XtraBars.BarButtonItem BarButtonItem7
        {
            get { return _BarButtonItem7; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                // Cut clicks go to CutToolStripMenuItem_Click through the same detach-store-attach
                // sequence.
                DevExpress.XtraBars.ItemClickEventHandler handler = CutToolStripMenuItem_Click;
                if (_BarButtonItem7 != null) _BarButtonItem7.ItemClick -= handler;
                _BarButtonItem7 = value;
                if (_BarButtonItem7 != null) _BarButtonItem7.ItemClick += handler;
            }
        }

        internal virtual DevExpress.XtraBars.BarButtonItem BarButtonItem8
        {
            get { return _BarButtonItem8; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                // Delete clicks are routed to DeleteToolStripMenuItem_Click. Swapping the item
                // never leaves the handler on two buttons from this property.
                DevExpress.XtraBars.ItemClickEventHandler handler = DeleteToolStripMenuItem_Click;
                if (_BarButtonItem8 != null) _BarButtonItem8.ItemClick -= handler;
                _BarButtonItem8 = value;
                if (_BarButtonItem8 != null) _BarButtonItem8.ItemClick += handler;
            }
        }

        internal virtual DevExpress.XtraBars.BarButtonItem BarButtonItem9
        {
            get { return _BarButtonItem9; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                // Undo clicks go to UndoToolStripMenuItem_Click. The old item is released before
                // the new one is stored.
                DevExpress.XtraBars.ItemClickEventHandler handler = UndoToolStripMenuItem_Click;
                if (_BarButtonItem9 != null) _BarButtonItem9.ItemClick -= handler;
                _BarButtonItem9 = value;
                if (_BarButtonItem9 != null) _BarButtonItem9.ItemClick += handler;
            }
        }

        internal virtual DevExpress.XtraBars.BarButtonItem BarButtonItem10
        {
            get { return _BarButtonItem10; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                // Redo clicks go to RedoToolStripMenuItem_Click, wired the same way as the other
                // edit buttons.
                DevExpress.XtraBars.ItemClickEventHandler handler = RedoToolStripMenuItem_Click;
                if (_BarButtonItem10 != null) _BarButtonItem10.ItemClick -= handler;
                _BarButtonItem10 = value;
                if (_BarButtonItem10 != null) _BarButtonItem10.ItemClick += handler;
            }
        }

        /// <summary>
        /// Page groups raise no click event here, so the setter just stores the value under the
        /// same instance lock as the handler-wiring setters.
        /// </summary>
        internal virtual DevExpress.XtraBars.Ribbon.RibbonPageGroup RibbonPageGroup_Printing
        {
            get { return _RibbonPageGroup_Printing; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set { _RibbonPageGroup_Printing = value; }
        }

        internal virtual DevExpress.XtraBars.Ribbon.RibbonPageGroup RibbonPageGroup_Edit
        {
            get { return _RibbonPageGroup_Edit; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set { _RibbonPageGroup_Edit = value; }
        }

        internal virtual DevExpress.XtraBars.BarButtonItem BarButtonItem11
        {
            get { return _BarButtonItem11; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                // Clicks on this button are forwarded to _PageSetup. The handler stays attached to
                // whichever item the field holds.
                DevExpress.XtraBars.ItemClickEventHandler handler = _PageSetup;
                if (_BarButtonItem11 != null) _BarButtonItem11.ItemClick -= handler;
                _BarButtonItem11 = value;
                if (_BarButtonItem11 != null) _BarButtonItem11.ItemClick += handler;
            }
        }

        internal virtual DevExpress.XtraBars.BarButtonItem BarButtonItem12
        {
            get { return _BarButtonItem12; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                // Clicks go to _PrintPreview. Replacing the item moves that subscription rather
                // than adding a second one.
                DevExpress.XtraBars.ItemClickEventHandler handler = _PrintPreview;
                if (_BarButtonItem12 != null) _BarButtonItem12.ItemClick -= handler;
                _BarButtonItem12 = value;
                if (_BarButtonItem12 != null) _BarButtonItem12.ItemClick += handler;
            }
        }

        internal virtual DevExpress.XtraBars.BarButtonItem BarButtonItem13
        {
            get { return _BarButtonItem13; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                // Clicks go to _Print, wired with the same detach-then-attach order.
                DevExpress.XtraBars.ItemClickEventHandler handler = _Print;
                if (_BarButtonItem13 != null) _BarButtonItem13.ItemClick -= handler;
                _BarButtonItem13 = value;
                if (_BarButtonItem13 != null) _BarButtonItem13.ItemClick += handler;
            }
        }

        internal virtual DevExpress.XtraBars.Ribbon.RibbonPageGroup RibbonPageGroup_AddComponent
        {
            get { return _RibbonPageGroup_AddComponent; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set { _RibbonPageGroup_AddComponent = value; }
        }

        /// <summary>
        /// Sub-items only store the value, and this property attaches no handler of its own.
        /// </summary>
        internal virtual DevExpress.XtraBars.BarSubItem bmNewComponent
        {
            get { return _bmNewComponent; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set { _bmNewComponent = value; }
        }

        internal virtual DevExpress.XtraBars.BarSubItem bmOpenComponent
        {
            get { return _bmOpenComponent; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set { _bmOpenComponent = value; }
        }

        internal virtual DevExpress.XtraBars.BarButtonItem BarButtonItem14
        {
            get { return _BarButtonItem14; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                // Routes clicks to tbOpenSourceFile_Click. Assigning null here detaches it.
                DevExpress.XtraBars.ItemClickEventHandler handler = tbOpenSourceFile_Click;
                if (_BarButtonItem14 != null) _BarButtonItem14.ItemClick -= handler;
                _BarButtonItem14 = value;
                if (_BarButtonItem14 != null) _BarButtonItem14.ItemClick += handler;
            }
        }

        internal virtual DevExpress.XtraBars.BarButtonItem BarButtonItem15
        {
            get { return _BarButtonItem15; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                // Routes clicks to tbOpenTextFile_Click.
                DevExpress.XtraBars.ItemClickEventHandler handler = tbOpenTextFile_Click;
                if (_BarButtonItem15 != null) _BarButtonItem15.ItemClick -= handler;
                _BarButtonItem15 = value;
                if (_BarButtonItem15 != null) _BarButtonItem15.ItemClick += handler;
            }
        }

        internal virtual DevExpress.XtraBars.BarButtonItem BarButtonItem16
        {
            get { return _BarButtonItem16; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                // Routes clicks to tbOpenHexFile_Click. BarButtonItem17 below uses a different
                // handler, _tbOpenHexViewer.
                DevExpress.XtraBars.ItemClickEventHandler handler = tbOpenHexFile_Click;
                if (_BarButtonItem16 != null) _BarButtonItem16.ItemClick -= handler;
                _BarButtonItem16 = value;
                if (_BarButtonItem16 != null) _BarButtonItem16.ItemClick += handler;
            }
        }

        internal virtual DevExpress.XtraBars.BarButtonItem BarButtonItem17
        {
            get { return _BarButtonItem17; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                // Clicks go to _tbOpenHexViewer, which is kept separate from tbOpenHexFile_Click
                // above.
                DevExpress.XtraBars.ItemClickEventHandler handler = _tbOpenHexViewer;
                if (_BarButtonItem17 != null) _BarButtonItem17.ItemClick -= handler;
                _BarButtonItem17 = value;
                if (_BarButtonItem17 != null) _BarButtonItem17.ItemClick += handler;
            }
        }

        internal virtual DevExpress.XtraBars.BarButtonItem bmiAddExistingHTML
        {
            get { return _bmiAddExistingHTML; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                // This item is wired to tbOpenHTMLViewer_Click. It is also one of the items
                // etavitca enables or disables, so its clicks fire only while the check passes.
                DevExpress.XtraBars.ItemClickEventHandler handler = tbOpenHTMLViewer_Click;
                if (_bmiAddExistingHTML != null) _bmiAddExistingHTML.ItemClick -= handler;
                _bmiAddExistingHTML = value;
                if (_bmiAddExistingHTML != null) _bmiAddExistingHTML.ItemClick += handler;
            }
        }

        internal virtual DevExpress.XtraBars.BarButtonItem BarButtonItem19
        {
            get { return _BarButtonItem19; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                // Routes clicks to tbOpenHTMLEditor_Click. This item is not among those etavitca
                // switches.
                DevExpress.XtraBars.ItemClickEventHandler handler = tbOpenHTMLEditor_Click;
                if (_BarButtonItem19 != null) _BarButtonItem19.ItemClick -= handler;
                _BarButtonItem19 = value;
                if (_BarButtonItem19 != null) _BarButtonItem19.ItemClick += handler;
            }
        }

        internal virtual DevExpress.XtraBars.BarButtonItem BarButtonItem22
        {
            get { return _BarButtonItem22; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                // Routes clicks to tbOpenAudio_Click.
                DevExpress.XtraBars.ItemClickEventHandler handler = tbOpenAudio_Click;
                if (_BarButtonItem22 != null) _BarButtonItem22.ItemClick -= handler;
                _BarButtonItem22 = value;
                if (_BarButtonItem22 != null) _BarButtonItem22.ItemClick += handler;
            }
        }

        internal virtual DevExpress.XtraBars.BarButtonItem bmiAddExistingImage
        {
            get { return _bmiAddExistingImage; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                // Clicks go to tbOpenImage_Click. etavitca also gates this item on the
                // registration result.
                DevExpress.XtraBars.ItemClickEventHandler handler = tbOpenImage_Click;
                if (_bmiAddExistingImage != null) _bmiAddExistingImage.ItemClick -= handler;
                _bmiAddExistingImage = value;
                if (_bmiAddExistingImage != null) _bmiAddExistingImage.ItemClick += handler;
            }
        }

        internal virtual DevExpress.XtraBars.BarButtonItem bmiAddExistingVirtualDisk
        {
            get { return _bmiAddExistingVirtualDisk; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                // Clicks go to menuOpenDisk, and etavitca gates this item too.
                DevExpress.XtraBars.ItemClickEventHandler handler = menuOpenDisk;
                if (_bmiAddExistingVirtualDisk != null) _bmiAddExistingVirtualDisk.ItemClick -= handler;
                _bmiAddExistingVirtualDisk = value;
                if (_bmiAddExistingVirtualDisk != null) _bmiAddExistingVirtualDisk.ItemClick += handler;
            }
        }

        /// <summary>
        /// The setter attaches no handler, so clicks on this item reach no code through this
        /// property.
        /// </summary>
        internal virtual DevExpress.XtraBars.BarButtonItem BarButtonItem27
        {
            get { return _BarButtonItem27; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set { _BarButtonItem27 = value; }
        }

        internal virtual DevExpress.XtraBars.BarButtonItem BarButtonItem28
        {
            get { return _BarButtonItem28; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                // Routes clicks to tbNewTextFile_Click.
                DevExpress.XtraBars.ItemClickEventHandler handler = tbNewTextFile_Click;
                if (_BarButtonItem28 != null) _BarButtonItem28.ItemClick -= handler;
                _BarButtonItem28 = value;
                if (_BarButtonItem28 != null) _BarButtonItem28.ItemClick += handler;
            }
        }

        internal virtual DevExpress.XtraBars.BarButtonItem bmiAddExistingBitmapFont
        {
            get { return _bmiAddExistingBitmapFont; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                // Clicks go to tbOpenBitmapFont_Click. This item is among those etavitca disables
                // when the check fails.
                DevExpress.XtraBars.ItemClickEventHandler handler = tbOpenBitmapFont_Click;
                if (_bmiAddExistingBitmapFont != null) _bmiAddExistingBitmapFont.ItemClick -= handler;
                _bmiAddExistingBitmapFont = value;
                if (_bmiAddExistingBitmapFont != null) _bmiAddExistingBitmapFont.ItemClick += handler;
            }
        }

        internal virtual DevExpress.XtraBars.BarButtonItem BarButtonItem29
        {
            get { return _BarButtonItem29; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                // Routes clicks to tbNewHexFile_Click.
                DevExpress.XtraBars.ItemClickEventHandler handler = tbNewHexFile_Click;
                if (_BarButtonItem29 != null) _BarButtonItem29.ItemClick -= handler;
                _BarButtonItem29 = value;
                if (_BarButtonItem29 != null) _BarButtonItem29.ItemClick += handler;
            }
        }

        internal virtual DevExpress.XtraBars.BarButtonItem bmiAddNewHTMLFile
        {
            get { return _bmiAddNewHTMLFile; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                // Clicks go to tbNewHtmlEditor_Click. etavitca gates this item on the verification
                // result.
                DevExpress.XtraBars.ItemClickEventHandler handler = tbNewHtmlEditor_Click;
                if (_bmiAddNewHTMLFile != null) _bmiAddNewHTMLFile.ItemClick -= handler;
                _bmiAddNewHTMLFile = value;
                if (_bmiAddNewHTMLFile != null) _bmiAddNewHTMLFile.ItemClick += handler;
            }
        }

        internal virtual DevExpress.XtraBars.BarButtonItem bmiAddNewBitmapFont
        {
            get { return _bmiAddNewBitmapFont; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                // Clicks go to _newBitmapFont, and etavitca gates this item.
                DevExpress.XtraBars.ItemClickEventHandler handler = _newBitmapFont;
                if (_bmiAddNewBitmapFont != null) _bmiAddNewBitmapFont.ItemClick -= handler;
                _bmiAddNewBitmapFont = value;
                if (_bmiAddNewBitmapFont != null) _bmiAddNewBitmapFont.ItemClick += handler;
            }
        }

        internal virtual DevExpress.XtraBars.BarButtonItem bmiAddNewVirtualDisk
        {
            get { return _bmiAddNewVirtualDisk; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                // Clicks go to _newDisk, and etavitca gates this item.
                DevExpress.XtraBars.ItemClickEventHandler handler = _newDisk;
                if (_bmiAddNewVirtualDisk != null) _bmiAddNewVirtualDisk.ItemClick -= handler;
                _bmiAddNewVirtualDisk = value;
                if (_bmiAddNewVirtualDisk != null) _bmiAddNewVirtualDisk.ItemClick += handler;
            }
        }

        /// <summary>
        /// The dock panel is only stored and returned. The property adds no event wiring.
        /// </summary>
        internal virtual DevExpress.XtraBars.Docking.DockPanel DockPanel_Shared2
        {
            get { return _DockPanel_Shared2; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set { _DockPanel_Shared2 = value; }
        }

        internal virtual DevExpress.XtraBars.BarButtonItem bbGo
        {
            get { return _bbGo; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                // The go button's clicks go to _GoRun, attached and detached like the other
                // buttons.
                DevExpress.XtraBars.ItemClickEventHandler handler = _GoRun;
                if (_bbGo != null) _bbGo.ItemClick -= handler;
                _bbGo = value;
                if (_bbGo != null) _bbGo.ItemClick += handler;
            }
        }

        internal virtual DevExpress.XtraBars.Ribbon.RibbonPageGroup RibbonPageGroup_Go
        {
            get { return _RibbonPageGroup_Go; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set { _RibbonPageGroup_Go = value; }
        }

        /// <summary>
        /// Gallery bar items are plain stored references with no handler wiring in this class.
        /// </summary>
        internal virtual DevExpress.XtraBars.RibbonGalleryBarItem RibbonGalleryBarItem1
        {
            get { return _RibbonGalleryBarItem1; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set { _RibbonGalleryBarItem1 = value; }
        }

        internal virtual DevExpress.XtraBars.RibbonGalleryBarItem RibbonGalleryBarItem2
        {
            get { return _RibbonGalleryBarItem2; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set { _RibbonGalleryBarItem2 = value; }
        }

        /// <summary>
        /// The thumbnail and hover image collections are plain stored references, with no wiring in
        /// these setters.
        /// </summary>
        internal virtual DevExpress.Utils.ImageCollection PanelLayoutThumbnails
        {
            get { return _PanelLayoutThumbnails; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set { _PanelLayoutThumbnails = value; }
        }

        internal virtual DevExpress.Utils.ImageCollection PanelLayoutHoverImages
        {
            get { return _PanelLayoutHoverImages; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set { _PanelLayoutHoverImages = value; }
        }

        /// <summary>
        /// The auto-hide container is only stored. Any docking behaviour comes from the DevExpress
        /// control itself.
        /// </summary>
        internal virtual DevExpress.XtraBars.Docking.AutoHideContainer hideContainerBottom
        {
            get { return _hideContainerBottom; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set { _hideContainerBottom = value; }
        }

        internal virtual DevExpress.XtraBars.BarButtonItem bmi_ResetTools
        {
            get { return _bmi_ResetTools; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                // Clicks go to bmi_ResetTools_ItemClick. It follows the *_ItemClick naming rather
                // than the _Click names used elsewhere, but is wired identically.
                DevExpress.XtraBars.ItemClickEventHandler handler = bmi_ResetTools_ItemClick;
                if (_bmi_ResetTools != null) _bmi_ResetTools.ItemClick -= handler;
                _bmi_ResetTools = value;
                if (_bmi_ResetTools != null) _bmi_ResetTools.ItemClick += handler;
            }
        }

        /// <summary>
        /// The setter attaches no handler to this item.
        /// </summary>
        internal virtual DevExpress.XtraBars.BarButtonItem BarButtonItem1
        {
            get { return _BarButtonItem1; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set { _BarButtonItem1 = value; }
        }

        /// <summary>
        /// The sub-item is only stored, with no event wiring.
        /// </summary>
        internal virtual DevExpress.XtraBars.BarSubItem BarSubItem2
        {
            get { return _BarSubItem2; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set { _BarSubItem2 = value; }
        }

        internal virtual DevExpress.XtraBars.BarButtonItem BarButtonItem4
        {
            get { return _BarButtonItem4; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                // Routes clicks to tbNewSourceFile_Click.
                DevExpress.XtraBars.ItemClickEventHandler handler = tbNewSourceFile_Click;
                if (_BarButtonItem4 != null) _BarButtonItem4.ItemClick -= handler;
                _BarButtonItem4 = value;
                if (_BarButtonItem4 != null) _BarButtonItem4.ItemClick += handler;
            }
        }

        internal virtual DevExpress.XtraBars.BarButtonItem BarButtonItem18
        {
            get { return _BarButtonItem18; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                // Routes clicks to tbNewMacSourceFile_Click.
                DevExpress.XtraBars.ItemClickEventHandler handler = tbNewMacSourceFile_Click;
                if (_BarButtonItem18 != null) _BarButtonItem18.ItemClick -= handler;
                _BarButtonItem18 = value;
                if (_BarButtonItem18 != null) _BarButtonItem18.ItemClick += handler;
            }
        }

        internal virtual DevExpress.XtraBars.BarButtonItem BarButtonItem20
        {
            get { return _BarButtonItem20; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                // Routes clicks to tbNewLinuxSourceFile_Click.
                DevExpress.XtraBars.ItemClickEventHandler handler = tbNewLinuxSourceFile_Click;
                if (_BarButtonItem20 != null) _BarButtonItem20.ItemClick -= handler;
                _BarButtonItem20 = value;
                if (_BarButtonItem20 != null) _BarButtonItem20.ItemClick += handler;
            }
        }

        /// <summary>
        /// The setter attaches no handler to this item.
        /// </summary>
        internal virtual DevExpress.XtraBars.BarButtonItem BarButtonItem23
        {
            get { return _BarButtonItem23; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set { _BarButtonItem23 = value; }
        }

        internal virtual DevExpress.XtraBars.BarButtonItem BarButtonItem24
        {
            get { return _BarButtonItem24; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                // Routes clicks to tbNewTileMap_Click.
                DevExpress.XtraBars.ItemClickEventHandler handler = tbNewTileMap_Click;
                if (_BarButtonItem24 != null) _BarButtonItem24.ItemClick -= handler;
                _BarButtonItem24 = value;
                if (_BarButtonItem24 != null) _BarButtonItem24.ItemClick += handler;
            }
        }

        /// <summary>
        /// Returns whether the stored email and product key pass Globals.VerifyEncryption, and
        /// applies that same answer to the Enabled flag of each control listed below. Every control
        /// is set on each call, so calling it again after the settings change re-enables or
        /// re-disables all of them together. Each of these controls is dereferenced, so calling it
        /// before they are assigned throws NullReferenceException.
        /// </summary>
        private bool etavitca()
        {
            // Both values come from the application settings, so the answer depends on whatever
            // email and key were saved there. For example, with a pair that fails the check,
            // registered is false and every control below ends up disabled.
            bool registered = Globals.VerifyEncryption(MySettingsProperty.Settings.CustomerEmail, MySettingsProperty.Settings.ProductKey);
            // Both galleries, the skins and the panel layouts, follow the same flag, so neither
            // can be used unless the check passes.
            RibbonGallery_Skins.Enabled = registered;
            RibbonGallery_Layouts.Enabled = registered;
            // These seven add-new and add-existing items cover bitmap fonts, virtual disks, HTML
            // and images. When disabled, the DevExpress item does not fire its click, so the
            // handlers wired in the setters above are not reached.
            bmiAddNewBitmapFont.Enabled = registered;
            bmiAddNewVirtualDisk.Enabled = registered;
            bmiAddNewHTMLFile.Enabled = registered;
            bmiAddExistingBitmapFont.Enabled = registered;
            bmiAddExistingVirtualDisk.Enabled = registered;
            bmiAddExistingHTML.Enabled = registered;
            bmiAddExistingImage.Enabled = registered;
            // bmi_Sprites and the toolbox gallery are set from the same result as the items above.
            // They are not declared in this part of the class.
            bmi_Sprites.Enabled = registered;
            GalleryControl_Toolbox.Enabled = registered;
            // The result is returned as well as applied, so a caller can branch on registration
            // without repeating the verification.
            return registered;
        }
    }
}
