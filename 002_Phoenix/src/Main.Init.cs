/*
 * Builds the main window in code. The constructor loads the tool list into Globals.Tools, then
 * InitializeComponent creates every ribbon item, dock panel and component and lays them out. The
 * ribbon gets an application menu, a quick-access toolbar and one Home page of seven groups. The
 * docks put the solution tree over the toolbox on the left, the property grid on the right, the
 * readout at the bottom and the post-launch panel auto-hidden along the bottom. The tabbed MDI
 * manager shows each document window as a tab, and Globals.GetActiveEditor finds the active pane
 * through its selected page.
 */
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Docking;
using DevExpress.XtraBars.Ribbon;

namespace Phoenix
{
    /// <summary>
    /// The designer part of the main window: its constructor, the components and their layout.
    /// Each control is assigned through its property, so the property's setter wires its handler.
    /// </summary>
    public partial class Main : DevExpress.XtraBars.Ribbon.RibbonForm
    {
        /// <summary>
        /// Globals.Tools starts as a new class_Tools from its field initializer; the constructor
        /// puts the loaded list in its place before any control is built.
        /// </summary>
        public Main()
        {
            //the tools saved in the user's folder, or the starting list
            Globals.Tools = class_Tools.Load();
            InitializeComponent();
        }

        [DebuggerNonUserCode()]
        protected override void Dispose(bool disposing)
        {
            // The finally makes base.Dispose run even if disposing a component throws, so the
            // form's own resources are still released.
            try {
                // components is null only if InitializeComponent never reached its first line;
                // when disposing is false, as from a finalizer, the managed components are left
                // alone.
                if (disposing && components != null) {
                    components.Dispose();
                }
            } finally {
                base.Dispose(disposing);
            }
        }

        /// <summary>
        /// Owns popupmenu_NavBar, both layout image collections, DefaultLookAndFeel1,
        /// XtraTabbedMdiManager1 and SolutionFileWatcher, which Dispose releases together.
        /// </summary>
        private IContainer components;

        // Controls that Main.SolutionAndToolbox.cs and Main.cs use and no property declares.
        internal DevExpress.XtraBars.Ribbon.GalleryControl GalleryControl_Toolbox;
        /// <summary>
        /// A plain field, so InitializeComponent wires its ItemClick with += itself;
        /// PanelLayoutGalleryLoad fills it before that handler is attached.
        /// </summary>
        internal DevExpress.XtraBars.RibbonGalleryBarItem RibbonGallery_Layouts;
        /// <summary>
        /// Links the same New Project, Close Project and Save All items as the application menu and
        /// toolbar, so each command keeps its item's one click handler.
        /// </summary>
        internal DevExpress.XtraBars.PopupMenu popup_ProjectRightClicked;
        private System.Windows.Forms.Cursor DragDropCursor;
        private DevExpress.XtraBars.Ribbon.ViewInfo.RibbonHitInfo dragItemHitInfo;

        // Backing fields of the properties in Main.cs and Main.Designer.cs.
        [AccessedThroughProperty("BarButtonItem5")] private DevExpress.XtraBars.BarButtonItem _BarButtonItem5;
        /// <summary>
        /// BarButtonItem6 is Copy and BarButtonItem7 is Cut; the Edit group lists 7 before 6, so
        /// Cut shows first.
        /// </summary>
        [AccessedThroughProperty("BarButtonItem6")] private DevExpress.XtraBars.BarButtonItem _BarButtonItem6;
        [AccessedThroughProperty("BarButtonItem7")] private DevExpress.XtraBars.BarButtonItem _BarButtonItem7;
        [AccessedThroughProperty("BarButtonItem8")] private DevExpress.XtraBars.BarButtonItem _BarButtonItem8;
        [AccessedThroughProperty("BarButtonItem9")] private DevExpress.XtraBars.BarButtonItem _BarButtonItem9;
        [AccessedThroughProperty("BarButtonItem10")] private DevExpress.XtraBars.BarButtonItem _BarButtonItem10;
        [AccessedThroughProperty("RibbonPageGroup_Printing")] private DevExpress.XtraBars.Ribbon.RibbonPageGroup _RibbonPageGroup_Printing;
        [AccessedThroughProperty("RibbonPageGroup_Edit")] private DevExpress.XtraBars.Ribbon.RibbonPageGroup _RibbonPageGroup_Edit;
        /// <summary>
        /// BarButtonItem11 to 13 are Page Setup, Print Preview and Print, the whole Printing group.
        /// </summary>
        [AccessedThroughProperty("BarButtonItem11")] private DevExpress.XtraBars.BarButtonItem _BarButtonItem11;
        [AccessedThroughProperty("BarButtonItem12")] private DevExpress.XtraBars.BarButtonItem _BarButtonItem12;
        [AccessedThroughProperty("BarButtonItem13")] private DevExpress.XtraBars.BarButtonItem _BarButtonItem13;
        [AccessedThroughProperty("RibbonPageGroup_AddComponent")] private DevExpress.XtraBars.Ribbon.RibbonPageGroup _RibbonPageGroup_AddComponent;
        /// <summary>
        /// The New submenu, with nine items: source, Mac source, Linux source, text, hex, HTML,
        /// bitmap font, virtual disk and tile map.
        /// </summary>
        [AccessedThroughProperty("bmNewComponent")] private DevExpress.XtraBars.BarSubItem _bmNewComponent;
        /// <summary>
        /// The Open submenu, with ten items, from source file to audio.
        /// </summary>
        [AccessedThroughProperty("bmOpenComponent")] private DevExpress.XtraBars.BarSubItem _bmOpenComponent;
        [AccessedThroughProperty("BarButtonItem14")] private DevExpress.XtraBars.BarButtonItem _BarButtonItem14;
        [AccessedThroughProperty("BarButtonItem15")] private DevExpress.XtraBars.BarButtonItem _BarButtonItem15;
        [AccessedThroughProperty("BarButtonItem16")] private DevExpress.XtraBars.BarButtonItem _BarButtonItem16;
        [AccessedThroughProperty("BarButtonItem17")] private DevExpress.XtraBars.BarButtonItem _BarButtonItem17;
        /// <summary>
        /// Captioned Open HTML Viewer, while BarButtonItem19 is Open HTML Editor.
        /// </summary>
        [AccessedThroughProperty("bmiAddExistingHTML")] private DevExpress.XtraBars.BarButtonItem _bmiAddExistingHTML;
        [AccessedThroughProperty("BarButtonItem19")] private DevExpress.XtraBars.BarButtonItem _BarButtonItem19;
        [AccessedThroughProperty("BarButtonItem22")] private DevExpress.XtraBars.BarButtonItem _BarButtonItem22;
        [AccessedThroughProperty("bmiAddExistingImage")] private DevExpress.XtraBars.BarButtonItem _bmiAddExistingImage;
        [AccessedThroughProperty("bmiAddExistingVirtualDisk")] private DevExpress.XtraBars.BarButtonItem _bmiAddExistingVirtualDisk;
        [AccessedThroughProperty("BarButtonItem27")] private DevExpress.XtraBars.BarButtonItem _BarButtonItem27;
        [AccessedThroughProperty("BarButtonItem28")] private DevExpress.XtraBars.BarButtonItem _BarButtonItem28;
        [AccessedThroughProperty("bmiAddExistingBitmapFont")] private DevExpress.XtraBars.BarButtonItem _bmiAddExistingBitmapFont;
        [AccessedThroughProperty("BarButtonItem29")] private DevExpress.XtraBars.BarButtonItem _BarButtonItem29;
        [AccessedThroughProperty("bmiAddNewHTMLFile")] private DevExpress.XtraBars.BarButtonItem _bmiAddNewHTMLFile;
        [AccessedThroughProperty("bmiAddNewBitmapFont")] private DevExpress.XtraBars.BarButtonItem _bmiAddNewBitmapFont;
        [AccessedThroughProperty("bmiAddNewVirtualDisk")] private DevExpress.XtraBars.BarButtonItem _bmiAddNewVirtualDisk;
        /// <summary>
        /// The left dock, 240 pixels wide, holding Panel_Solutions, 320 high at the top, over
        /// panel_Project, which fills the rest.
        /// </summary>
        [AccessedThroughProperty("DockPanel_Shared2")] private DevExpress.XtraBars.Docking.DockPanel _DockPanel_Shared2;
        /// <summary>
        /// The Go group's button; tidybar_Go is a second Go on the toolbar.
        /// </summary>
        [AccessedThroughProperty("bbGo")] private DevExpress.XtraBars.BarButtonItem _bbGo;
        [AccessedThroughProperty("RibbonPageGroup_Go")] private DevExpress.XtraBars.Ribbon.RibbonPageGroup _RibbonPageGroup_Go;
        [AccessedThroughProperty("RibbonGalleryBarItem1")] private DevExpress.XtraBars.RibbonGalleryBarItem _RibbonGalleryBarItem1;
        [AccessedThroughProperty("RibbonGalleryBarItem2")] private DevExpress.XtraBars.RibbonGalleryBarItem _RibbonGalleryBarItem2;
        [AccessedThroughProperty("PanelLayoutThumbnails")] private DevExpress.Utils.ImageCollection _PanelLayoutThumbnails;
        [AccessedThroughProperty("PanelLayoutHoverImages")] private DevExpress.Utils.ImageCollection _PanelLayoutHoverImages;
        /// <summary>
        /// Panel_PostLaunch is put into this container, docked at the bottom, so the panel starts
        /// as an auto-hidden tab along that edge.
        /// </summary>
        [AccessedThroughProperty("hideContainerBottom")] private DevExpress.XtraBars.Docking.AutoHideContainer _hideContainerBottom;
        [AccessedThroughProperty("bmi_ResetTools")] private DevExpress.XtraBars.BarButtonItem _bmi_ResetTools;
        /// <summary>
        /// Upload Project in the application menu; its click goes to FTPUploadProject through a +=
        /// in InitializeComponent.
        /// </summary>
        [AccessedThroughProperty("BarButtonItem1")] private DevExpress.XtraBars.BarButtonItem _BarButtonItem1;
        [AccessedThroughProperty("BarSubItem2")] private DevExpress.XtraBars.BarSubItem _BarSubItem2;
        [AccessedThroughProperty("BarButtonItem4")] private DevExpress.XtraBars.BarButtonItem _BarButtonItem4;
        [AccessedThroughProperty("BarButtonItem18")] private DevExpress.XtraBars.BarButtonItem _BarButtonItem18;
        [AccessedThroughProperty("BarButtonItem20")] private DevExpress.XtraBars.BarButtonItem _BarButtonItem20;
        [AccessedThroughProperty("BarButtonItem23")] private DevExpress.XtraBars.BarButtonItem _BarButtonItem23;
        [AccessedThroughProperty("BarButtonItem24")] private DevExpress.XtraBars.BarButtonItem _BarButtonItem24;
        /// <summary>
        /// Its application button opens AppMenu, its toolbar holds the eleven tidybar items, and
        /// its only page is RibbonPage2.
        /// </summary>
        [AccessedThroughProperty("RibbonControl_Main")] private DevExpress.XtraBars.Ribbon.RibbonControl _RibbonControl_Main;
        /// <summary>
        /// Form is set to this window, which binds the dock manager to it.
        /// </summary>
        [AccessedThroughProperty("DockManager1")] private DevExpress.XtraBars.Docking.DockManager _DockManager1;
        /// <summary>
        /// MdiParent is this window, which InitializeComponent makes an MDI container;
        /// Globals.GetActiveEditor reads the pane from SelectedPage.MdiChild.Tag, so a document
        /// window must carry its pane in Tag.
        /// </summary>
        [AccessedThroughProperty("XtraTabbedMdiManager1")] private DevExpress.XtraTabbedMdi.XtraTabbedMdiManager _XtraTabbedMdiManager1;
        [AccessedThroughProperty("RibbonStatusBar1")] private DevExpress.XtraBars.Ribbon.RibbonStatusBar _RibbonStatusBar1;
        /// <summary>
        /// The bottom dock, 140 pixels high, around Readout.
        /// </summary>
        [AccessedThroughProperty("DockPanel_Readout")] private DevExpress.XtraBars.Docking.DockPanel _DockPanel_Readout;
        [AccessedThroughProperty("DockPanel6_Container")] private DevExpress.XtraBars.Docking.ControlContainer _DockPanel6_Container;
        /// <summary>
        /// The right dock, 280 pixels wide, around fileprop, the document's property grid.
        /// </summary>
        [AccessedThroughProperty("Panel_Properties")] private DevExpress.XtraBars.Docking.DockPanel _Panel_Properties;
        [AccessedThroughProperty("DockPanel2_Container")] private DevExpress.XtraBars.Docking.ControlContainer _DockPanel2_Container;
        /// <summary>
        /// Holds PostBuildProps, 220 high at the top, over EmulatorPanel, which fills the rest.
        /// </summary>
        [AccessedThroughProperty("Panel_PostLaunch")] private DevExpress.XtraBars.Docking.DockPanel _Panel_PostLaunch;
        [AccessedThroughProperty("DockPanel5_Container")] private DevExpress.XtraBars.Docking.ControlContainer _DockPanel5_Container;
        [AccessedThroughProperty("Panel_Solutions")] private DevExpress.XtraBars.Docking.DockPanel _Panel_Solutions;
        [AccessedThroughProperty("DockPanel3_Container")] private DevExpress.XtraBars.Docking.ControlContainer _DockPanel3_Container;
        /// <summary>
        /// Captioned Toolbox; it holds GalleryControl_Toolbox, whose drops go to
        /// galleryControl2_DragDrop and then to ToolboxReordered, in the order they were attached.
        /// </summary>
        [AccessedThroughProperty("panel_Project")] private DevExpress.XtraBars.Docking.DockPanel _panel_Project;
        [AccessedThroughProperty("DockPanel1_Container")] private DevExpress.XtraBars.Docking.ControlContainer _DockPanel1_Container;
        [AccessedThroughProperty("SolutionTree")] private System.Windows.Forms.TreeView _SolutionTree;
        /// <summary>
        /// Watches *.phx files in subfolders too, and SynchronizingObject is this form, so its
        /// events run on the UI thread. Its path isn't set in InitializeComponent, and its
        /// BeginInit and EndInit bracket the whole set-up.
        /// </summary>
        [AccessedThroughProperty("SolutionFileWatcher")] private System.IO.FileSystemWatcher _SolutionFileWatcher;
        /// <summary>
        /// Holds Sprite Editor and the Launch CoCo Pak submenu, which gets no items here.
        /// </summary>
        [AccessedThroughProperty("RibbonGroup_Apps")] private DevExpress.XtraBars.Ribbon.RibbonPageGroup _RibbonGroup_Apps;
        [AccessedThroughProperty("BarSubItem1")] private DevExpress.XtraBars.BarSubItem _BarSubItem1;
        /// <summary>
        /// tidybar_SaveAll is also in popup_ProjectRightClicked.
        /// </summary>
        [AccessedThroughProperty("tidybar_Save")] private DevExpress.XtraBars.BarButtonItem _tidybar_Save;
        [AccessedThroughProperty("tidybar_SaveAll")] private DevExpress.XtraBars.BarButtonItem _tidybar_SaveAll;
        [AccessedThroughProperty("RepositoryItemFontEdit1")] private DevExpress.XtraEditors.Repository.RepositoryItemFontEdit _RepositoryItemFontEdit1;
        [AccessedThroughProperty("RepositoryItemPictureEdit1")] private DevExpress.XtraEditors.Repository.RepositoryItemPictureEdit _RepositoryItemPictureEdit1;
        [AccessedThroughProperty("RepositoryItemPopupContainerEdit1")] private DevExpress.XtraEditors.Repository.RepositoryItemPopupContainerEdit _RepositoryItemPopupContainerEdit1;
        [AccessedThroughProperty("RepositoryItemMemoEdit1")] private DevExpress.XtraEditors.Repository.RepositoryItemMemoEdit _RepositoryItemMemoEdit1;
        [AccessedThroughProperty("RepositoryItemCalcEdit1")] private DevExpress.XtraEditors.Repository.RepositoryItemCalcEdit _RepositoryItemCalcEdit1;
        [AccessedThroughProperty("RepositoryItemColorEdit1")] private DevExpress.XtraEditors.Repository.RepositoryItemColorEdit _RepositoryItemColorEdit1;
        /// <summary>
        /// Dropped down by the ribbon's application button; it holds New Project, Close Project,
        /// Upload Project and Save All and Exit, in that order.
        /// </summary>
        [AccessedThroughProperty("AppMenu")] private DevExpress.XtraBars.Ribbon.ApplicationMenu _AppMenu;
        [AccessedThroughProperty("appmenu_SaveAllAndExit")] private DevExpress.XtraBars.BarButtonItem _appmenu_SaveAllAndExit;
        [AccessedThroughProperty("appmenu_NewProject")] private DevExpress.XtraBars.BarButtonItem _appmenu_NewProject;
        [AccessedThroughProperty("RichEditBarController1")] private DevExpress.XtraRichEdit.UI.RichEditBarController _RichEditBarController1;
        /// <summary>
        /// Multiline and read-only with both scroll bars, so it only shows text that code writes to
        /// it.
        /// </summary>
        [AccessedThroughProperty("Readout")] private System.Windows.Forms.TextBox _Readout;
        [AccessedThroughProperty("rbLaunchCoCoPak")] private DevExpress.XtraBars.BarSubItem _rbLaunchCoCoPak;
        [AccessedThroughProperty("BarButtonItem21")] private DevExpress.XtraBars.BarButtonItem _BarButtonItem21;
        [AccessedThroughProperty("EmulatorPanel")] private System.Windows.Forms.Panel _EmulatorPanel;
        /// <summary>
        /// The post-build property grid, above EmulatorPanel in Panel_PostLaunch.
        /// </summary>
        [AccessedThroughProperty("PostBuildProps")] private System.Windows.Forms.PropertyGrid _PostBuildProps;
        [AccessedThroughProperty("tidybar_Go")] private DevExpress.XtraBars.BarButtonItem _tidybar_Go;
        [AccessedThroughProperty("fileprop")] private System.Windows.Forms.PropertyGrid _fileprop;
        [AccessedThroughProperty("RibbonPageGroup1")] private DevExpress.XtraBars.Ribbon.RibbonPageGroup _RibbonPageGroup1;
        [AccessedThroughProperty("RibbonPageGroup3")] private DevExpress.XtraBars.Ribbon.RibbonPageGroup _RibbonPageGroup3;
        [AccessedThroughProperty("appmenu_CloseProject")] private DevExpress.XtraBars.BarButtonItem _appmenu_CloseProject;
        [AccessedThroughProperty("popupmenu_NavBar")] private System.Windows.Forms.ContextMenuStrip _popupmenu_NavBar;
        [AccessedThroughProperty("RibbonPageGroup8")] private DevExpress.XtraBars.Ribbon.RibbonPageGroup _RibbonPageGroup8;
        /// <summary>
        /// Owned by components, and so disposed with the form.
        /// </summary>
        [AccessedThroughProperty("DefaultLookAndFeel1")] private DevExpress.LookAndFeel.DefaultLookAndFeel _DefaultLookAndFeel1;
        /// <summary>
        /// One group, Skins, with an item for each name in UserLookAndFeel.SkinNames as read when
        /// the window is built; a click goes to RibbonGallery_Skins_ItemClick.
        /// </summary>
        [AccessedThroughProperty("RibbonGallery_Skins")] private DevExpress.XtraBars.RibbonGalleryBarItem _RibbonGallery_Skins;
        [AccessedThroughProperty("RibbonGroup_Skins")] private DevExpress.XtraBars.Ribbon.RibbonPageGroup _RibbonGroup_Skins;
        [AccessedThroughProperty("bmi_Sprites")] private DevExpress.XtraBars.BarButtonItem _bmi_Sprites;
        /// <summary>
        /// The Home page and the only page added, holding Add Component, Edit, Printing, Go, My
        /// Tools, Apps and Skins in that order.
        /// </summary>
        [AccessedThroughProperty("RibbonPage2")] private DevExpress.XtraBars.Ribbon.RibbonPage _RibbonPage2;
        [AccessedThroughProperty("RepositoryItemSpinEdit1")] private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit _RepositoryItemSpinEdit1;
        [AccessedThroughProperty("RepositoryItemImageEdit1")] private DevExpress.XtraEditors.Repository.RepositoryItemImageEdit _RepositoryItemImageEdit1;
        [AccessedThroughProperty("RepositoryItemLookUpEdit1")] private DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit _RepositoryItemLookUpEdit1;
        /// <summary>
        /// A list of the open document windows, captioned Windows, second in the Edit group after
        /// Find.
        /// </summary>
        [AccessedThroughProperty("RibbonGroup_Find")] private DevExpress.XtraBars.BarMdiChildrenListItem _RibbonGroup_Find;
        [AccessedThroughProperty("bmi_SetupToolbox")] private DevExpress.XtraBars.BarButtonItem _bmi_SetupToolbox;
        /// <summary>
        /// The toolbar's edit commands; BarButtonItem5 to 10 are a second set in the Edit group.
        /// </summary>
        [AccessedThroughProperty("tidybar_SelectAll")] private DevExpress.XtraBars.BarButtonItem _tidybar_SelectAll;
        [AccessedThroughProperty("tidybar_Copy")] private DevExpress.XtraBars.BarButtonItem _tidybar_Copy;
        [AccessedThroughProperty("tidybar_Cut")] private DevExpress.XtraBars.BarButtonItem _tidybar_Cut;
        [AccessedThroughProperty("tidybar_Paste")] private DevExpress.XtraBars.BarButtonItem _tidybar_Paste;
        [AccessedThroughProperty("tidybar_Delete")] private DevExpress.XtraBars.BarButtonItem _tidybar_Delete;
        [AccessedThroughProperty("tidybar_Undo")] private DevExpress.XtraBars.BarButtonItem _tidybar_Undo;
        [AccessedThroughProperty("tidybar_Redo")] private DevExpress.XtraBars.BarButtonItem _tidybar_Redo;
        [AccessedThroughProperty("RibbonGroup_MyTools")] private DevExpress.XtraBars.Ribbon.RibbonPageGroup _RibbonGroup_MyTools;
        /// <summary>
        /// Another list of the open document windows, on the toolbar.
        /// </summary>
        [AccessedThroughProperty("tidybar_ListFiles")] private DevExpress.XtraBars.BarMdiChildrenListItem _tidybar_ListFiles;

        /// <summary>
        /// Creates every object first, then sets them up group by group and adds the docks to
        /// Controls. SuspendLayout, then ResumeLayout(false) and PerformLayout, give one layout
        /// pass at the end. Main_Load is only attached here and runs when the form first loads.
        /// </summary>
        [DebuggerStepThrough()]
        private void InitializeComponent()
        {
            components = new Container();
            RibbonControl_Main = new RibbonControl();
            AppMenu = new ApplicationMenu();
            RibbonPage2 = new RibbonPage();
            RibbonPageGroup_AddComponent = new RibbonPageGroup();
            RibbonPageGroup_Edit = new RibbonPageGroup();
            RibbonPageGroup_Printing = new RibbonPageGroup();
            RibbonPageGroup_Go = new RibbonPageGroup();
            RibbonGroup_MyTools = new RibbonPageGroup();
            RibbonGroup_Apps = new RibbonPageGroup();
            RibbonGroup_Skins = new RibbonPageGroup();
            RibbonPageGroup1 = new RibbonPageGroup();
            RibbonPageGroup3 = new RibbonPageGroup();
            RibbonPageGroup8 = new RibbonPageGroup();
            RibbonStatusBar1 = new RibbonStatusBar();
            appmenu_NewProject = new BarButtonItem();
            appmenu_CloseProject = new BarButtonItem();
            appmenu_SaveAllAndExit = new BarButtonItem();
            tidybar_Save = new BarButtonItem();
            tidybar_SaveAll = new BarButtonItem();
            tidybar_Go = new BarButtonItem();
            tidybar_Undo = new BarButtonItem();
            tidybar_Redo = new BarButtonItem();
            tidybar_Cut = new BarButtonItem();
            tidybar_Copy = new BarButtonItem();
            tidybar_Paste = new BarButtonItem();
            tidybar_Delete = new BarButtonItem();
            tidybar_SelectAll = new BarButtonItem();
            tidybar_ListFiles = new BarMdiChildrenListItem();
            bmNewComponent = new BarSubItem();
            bmOpenComponent = new BarSubItem();
            BarButtonItem4 = new BarButtonItem();
            BarButtonItem18 = new BarButtonItem();
            BarButtonItem20 = new BarButtonItem();
            BarButtonItem28 = new BarButtonItem();
            BarButtonItem29 = new BarButtonItem();
            bmiAddNewHTMLFile = new BarButtonItem();
            bmiAddNewBitmapFont = new BarButtonItem();
            bmiAddNewVirtualDisk = new BarButtonItem();
            BarButtonItem24 = new BarButtonItem();
            BarButtonItem14 = new BarButtonItem();
            BarButtonItem15 = new BarButtonItem();
            BarButtonItem16 = new BarButtonItem();
            BarButtonItem17 = new BarButtonItem();
            BarButtonItem19 = new BarButtonItem();
            bmiAddExistingHTML = new BarButtonItem();
            bmiAddExistingBitmapFont = new BarButtonItem();
            bmiAddExistingVirtualDisk = new BarButtonItem();
            bmiAddExistingImage = new BarButtonItem();
            BarButtonItem22 = new BarButtonItem();
            BarButtonItem5 = new BarButtonItem();
            RibbonGroup_Find = new BarMdiChildrenListItem();
            BarButtonItem6 = new BarButtonItem();
            BarButtonItem7 = new BarButtonItem();
            BarButtonItem8 = new BarButtonItem();
            BarButtonItem9 = new BarButtonItem();
            BarButtonItem10 = new BarButtonItem();
            BarButtonItem11 = new BarButtonItem();
            BarButtonItem12 = new BarButtonItem();
            BarButtonItem13 = new BarButtonItem();
            bbGo = new BarButtonItem();
            bmi_SetupToolbox = new BarButtonItem();
            bmi_ResetTools = new BarButtonItem();
            bmi_Sprites = new BarButtonItem();
            rbLaunchCoCoPak = new BarSubItem();
            RibbonGallery_Skins = new RibbonGalleryBarItem();
            RibbonGallery_Layouts = new RibbonGalleryBarItem();
            BarButtonItem1 = new BarButtonItem();
            BarButtonItem21 = new BarButtonItem();
            BarButtonItem23 = new BarButtonItem();
            BarButtonItem27 = new BarButtonItem();
            BarSubItem1 = new BarSubItem();
            BarSubItem2 = new BarSubItem();
            RibbonGalleryBarItem1 = new RibbonGalleryBarItem();
            RibbonGalleryBarItem2 = new RibbonGalleryBarItem();
            popup_ProjectRightClicked = new PopupMenu();
            popupmenu_NavBar = new ContextMenuStrip(components);
            RepositoryItemFontEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemFontEdit();
            RepositoryItemPictureEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemPictureEdit();
            RepositoryItemPopupContainerEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemPopupContainerEdit();
            RepositoryItemMemoEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemMemoEdit();
            RepositoryItemCalcEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemCalcEdit();
            RepositoryItemColorEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemColorEdit();
            RepositoryItemSpinEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            RepositoryItemImageEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemImageEdit();
            RepositoryItemLookUpEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit();
            PanelLayoutThumbnails = new DevExpress.Utils.ImageCollection(components);
            PanelLayoutHoverImages = new DevExpress.Utils.ImageCollection(components);
            DefaultLookAndFeel1 = new DevExpress.LookAndFeel.DefaultLookAndFeel(components);
            RichEditBarController1 = new DevExpress.XtraRichEdit.UI.RichEditBarController();
            DockManager1 = new DockManager();
            DockPanel_Shared2 = new DockPanel();
            Panel_Solutions = new DockPanel();
            DockPanel3_Container = new ControlContainer();
            SolutionTree = new TreeView();
            panel_Project = new DockPanel();
            DockPanel1_Container = new ControlContainer();
            GalleryControl_Toolbox = new DevExpress.XtraBars.Ribbon.GalleryControl();
            Panel_Properties = new DockPanel();
            DockPanel2_Container = new ControlContainer();
            fileprop = new PropertyGrid();
            Panel_PostLaunch = new DockPanel();
            DockPanel5_Container = new ControlContainer();
            PostBuildProps = new PropertyGrid();
            EmulatorPanel = new Panel();
            DockPanel_Readout = new DockPanel();
            DockPanel6_Container = new ControlContainer();
            Readout = new TextBox();
            hideContainerBottom = new AutoHideContainer();
            XtraTabbedMdiManager1 = new DevExpress.XtraTabbedMdi.XtraTabbedMdiManager(components);
            SolutionFileWatcher = new System.IO.FileSystemWatcher();
            ((ISupportInitialize)SolutionFileWatcher).BeginInit();
            SuspendLayout();
            //
            //Application menu, captions from the handlers' names
            //
            appmenu_NewProject.Caption = "New Project";
            appmenu_CloseProject.Caption = "Close Project";
            appmenu_SaveAllAndExit.Caption = "Save All and Exit";
            //BarButtonItem1 uploads the project by FTP
            BarButtonItem1.Caption = "Upload Project";
            BarButtonItem1.ItemClick += FTPUploadProject;
            AppMenu.ItemLinks.AddRange(new BarItem[] { appmenu_NewProject, appmenu_CloseProject, BarButtonItem1, appmenu_SaveAllAndExit });
            //
            //Quick access toolbar
            //
            tidybar_Save.Caption = "Save";
            tidybar_SaveAll.Caption = "Save All";
            tidybar_Go.Caption = "Go";
            tidybar_Undo.Caption = "Undo";
            tidybar_Redo.Caption = "Redo";
            tidybar_Cut.Caption = "Cut";
            tidybar_Copy.Caption = "Copy";
            tidybar_Paste.Caption = "Paste";
            tidybar_Delete.Caption = "Delete";
            tidybar_SelectAll.Caption = "Select All";
            tidybar_ListFiles.Caption = "List Files";
            //
            //New and open components
            //
            bmNewComponent.Caption = "New";
            BarButtonItem4.Caption = "New Source File";
            BarButtonItem18.Caption = "New Mac Source File";
            BarButtonItem20.Caption = "New Linux Source File";
            BarButtonItem28.Caption = "New Text File";
            BarButtonItem29.Caption = "New Hex File";
            bmiAddNewHTMLFile.Caption = "New HTML File";
            bmiAddNewBitmapFont.Caption = "New Bitmap Font";
            bmiAddNewVirtualDisk.Caption = "New Virtual Disk";
            BarButtonItem24.Caption = "New Tile Map";
            bmNewComponent.ItemLinks.AddRange(new BarItem[] { BarButtonItem4, BarButtonItem18, BarButtonItem20, BarButtonItem28, BarButtonItem29, bmiAddNewHTMLFile, bmiAddNewBitmapFont, bmiAddNewVirtualDisk, BarButtonItem24 });
            bmOpenComponent.Caption = "Open";
            BarButtonItem14.Caption = "Open Source File";
            BarButtonItem15.Caption = "Open Text File";
            BarButtonItem16.Caption = "Open Hex File";
            BarButtonItem17.Caption = "Open Hex Viewer";
            BarButtonItem19.Caption = "Open HTML Editor";
            bmiAddExistingHTML.Caption = "Open HTML Viewer";
            bmiAddExistingBitmapFont.Caption = "Open Bitmap Font";
            bmiAddExistingVirtualDisk.Caption = "Open Virtual Disk";
            bmiAddExistingImage.Caption = "Open Image";
            BarButtonItem22.Caption = "Open Audio";
            bmOpenComponent.ItemLinks.AddRange(new BarItem[] { BarButtonItem14, BarButtonItem15, BarButtonItem16, BarButtonItem17, BarButtonItem19, bmiAddExistingHTML, bmiAddExistingBitmapFont, bmiAddExistingVirtualDisk, bmiAddExistingImage, BarButtonItem22 });
            //
            //Edit, printing, go, tools, apps and skins
            //
            BarButtonItem5.Caption = "Find";
            RibbonGroup_Find.Caption = "Windows";
            BarButtonItem7.Caption = "Cut";
            BarButtonItem6.Caption = "Copy";
            BarButtonItem8.Caption = "Delete";
            BarButtonItem9.Caption = "Undo";
            BarButtonItem10.Caption = "Redo";
            BarButtonItem11.Caption = "Page Setup";
            BarButtonItem12.Caption = "Print Preview";
            BarButtonItem13.Caption = "Print";
            bbGo.Caption = "Go";
            bmi_SetupToolbox.Caption = "Configure Tools";
            bmi_ResetTools.Caption = "Reset Tools";
            bmi_Sprites.Caption = "Sprite Editor";
            rbLaunchCoCoPak.Caption = "Launch CoCo Pak";
            RibbonGallery_Skins.Caption = "Skins";
            RibbonGallery_Layouts.Caption = "Layouts";
            GalleryItemGroup skins = new GalleryItemGroup { Caption = "Skins" };
            foreach (string skin in DevExpress.LookAndFeel.UserLookAndFeel.SkinNames) {
                skins.Items.Add(new GalleryItem { Caption = skin });
            }
            RibbonGallery_Skins.Gallery.Groups.Add(skins);
            RibbonGallery_Skins.Gallery.ItemClick += RibbonGallery_Skins_ItemClick;
            PanelLayoutGalleryLoad();
            RibbonGallery_Layouts.Gallery.ItemClick += RibbonGallery_Layouts_ItemClick;
            //
            //Ribbon page and its groups
            //
            RibbonPageGroup_AddComponent.Text = "Add Component";
            RibbonPageGroup_AddComponent.ItemLinks.AddRange(new BarItem[] { bmNewComponent, bmOpenComponent });
            RibbonPageGroup_Edit.Text = "Edit";
            RibbonPageGroup_Edit.ItemLinks.AddRange(new BarItem[] { BarButtonItem5, RibbonGroup_Find, BarButtonItem7, BarButtonItem6, BarButtonItem8, BarButtonItem9, BarButtonItem10 });
            RibbonPageGroup_Printing.Text = "Printing";
            RibbonPageGroup_Printing.ItemLinks.AddRange(new BarItem[] { BarButtonItem11, BarButtonItem12, BarButtonItem13 });
            RibbonPageGroup_Go.Text = "Go";
            RibbonPageGroup_Go.ItemLinks.Add(bbGo);
            RibbonGroup_MyTools.Text = "My Tools";
            RibbonGroup_MyTools.ItemLinks.AddRange(new BarItem[] { bmi_SetupToolbox, bmi_ResetTools });
            RibbonGroup_Apps.Text = "Apps";
            RibbonGroup_Apps.ItemLinks.AddRange(new BarItem[] { bmi_Sprites, rbLaunchCoCoPak });
            RibbonGroup_Skins.Text = "Skins";
            RibbonGroup_Skins.ItemLinks.AddRange(new BarItem[] { RibbonGallery_Skins, RibbonGallery_Layouts });
            RibbonPage2.Text = "Home";
            RibbonPage2.Groups.AddRange(new RibbonPageGroup[] { RibbonPageGroup_AddComponent, RibbonPageGroup_Edit, RibbonPageGroup_Printing, RibbonPageGroup_Go, RibbonGroup_MyTools, RibbonGroup_Apps, RibbonGroup_Skins });
            //
            //RibbonControl_Main; the items with no handler and no known place stay in its Items only
            //
            RibbonControl_Main.ApplicationButtonText = "Phoenix";
            RibbonControl_Main.ApplicationButtonDropDownControl = AppMenu;
            RibbonControl_Main.Toolbar.ItemLinks.AddRange(new BarItem[] { tidybar_Save, tidybar_SaveAll, tidybar_Go, tidybar_Undo, tidybar_Redo, tidybar_Cut, tidybar_Copy, tidybar_Paste, tidybar_Delete, tidybar_SelectAll, tidybar_ListFiles });
            RibbonControl_Main.Pages.Add(RibbonPage2);
            RibbonControl_Main.Items.AddRange(new BarItem[] { BarButtonItem21, BarButtonItem23, BarButtonItem27, BarSubItem1, BarSubItem2, RibbonGalleryBarItem1, RibbonGalleryBarItem2 });
            RibbonControl_Main.Name = "RibbonControl_Main";
            //
            //popup_ProjectRightClicked (solution tree)
            //
            popup_ProjectRightClicked.ItemLinks.AddRange(new BarItem[] { appmenu_NewProject, appmenu_CloseProject, tidybar_SaveAll });
            //
            //Panel_Solutions: the solution tree
            //
            SolutionTree.Dock = DockStyle.Fill;
            SolutionTree.Name = "SolutionTree";
            DockPanel3_Container.Controls.Add(SolutionTree);
            Panel_Solutions.Controls.Add(DockPanel3_Container);
            Panel_Solutions.Dock = DockStyle.Top;
            Panel_Solutions.Height = 320;
            Panel_Solutions.Text = "Solutions";
            //
            //panel_Project: the toolbox gallery
            //
            GalleryControl_Toolbox.Dock = DockStyle.Fill;
            GalleryControl_Toolbox.Name = "GalleryControl_Toolbox";
            GalleryControl_Toolbox.AllowDrop = true;
            GalleryControl_Toolbox.Gallery.Groups.Add(new GalleryItemGroup { Caption = "Tools" });
            GalleryControl_Toolbox.Gallery.ItemClick += GalleryControlGallery1_ItemClick;
            GalleryControl_Toolbox.MouseUp += _toolbox_itemclicked;
            GalleryControl_Toolbox.MouseDown += galleryControl1_MouseDown;
            GalleryControl_Toolbox.MouseMove += galleryControl1_MouseMove;
            GalleryControl_Toolbox.GiveFeedback += GalleryControl_Toolbox_GiveFeedback;
            GalleryControl_Toolbox.DragOver += galleryControl2_DragOver;
            GalleryControl_Toolbox.DragDrop += galleryControl2_DragDrop;
            GalleryControl_Toolbox.DragDrop += ToolboxReordered;
            DockPanel1_Container.Controls.Add(GalleryControl_Toolbox);
            panel_Project.Controls.Add(DockPanel1_Container);
            panel_Project.Dock = DockStyle.Fill;
            panel_Project.Text = "Toolbox";
            //
            //DockPanel_Shared2: solutions over the toolbox, on the left
            //
            DockPanel_Shared2.Controls.Add(Panel_Solutions);
            DockPanel_Shared2.Controls.Add(panel_Project);
            DockPanel_Shared2.Dock = DockStyle.Left;
            DockPanel_Shared2.Width = 240;
            DockPanel_Shared2.Text = "Project";
            //
            //Panel_Properties: the document's property grid, on the right
            //
            fileprop.Dock = DockStyle.Fill;
            fileprop.Name = "fileprop";
            DockPanel2_Container.Controls.Add(fileprop);
            Panel_Properties.Controls.Add(DockPanel2_Container);
            Panel_Properties.Dock = DockStyle.Right;
            Panel_Properties.Width = 280;
            Panel_Properties.Text = "Properties";
            //
            //Panel_PostLaunch: post-build properties over the emulator, hidden at the bottom
            //
            PostBuildProps.Dock = DockStyle.Top;
            PostBuildProps.Height = 220;
            PostBuildProps.Name = "PostBuildProps";
            EmulatorPanel.Dock = DockStyle.Fill;
            EmulatorPanel.Name = "EmulatorPanel";
            DockPanel5_Container.Controls.Add(EmulatorPanel);
            DockPanel5_Container.Controls.Add(PostBuildProps);
            Panel_PostLaunch.Controls.Add(DockPanel5_Container);
            Panel_PostLaunch.Dock = DockStyle.Right;
            Panel_PostLaunch.Width = 260;
            Panel_PostLaunch.Text = "Post Launch";
            hideContainerBottom.Dock = DockStyle.Bottom;
            hideContainerBottom.AddPanel(Panel_PostLaunch);
            //
            //DockPanel_Readout: the readout box, at the bottom
            //
            Readout.Dock = DockStyle.Fill;
            Readout.Multiline = true;
            Readout.ReadOnly = true;
            Readout.ScrollBars = ScrollBars.Both;
            Readout.Name = "Readout";
            DockPanel6_Container.Controls.Add(Readout);
            DockPanel_Readout.Controls.Add(DockPanel6_Container);
            DockPanel_Readout.Dock = DockStyle.Bottom;
            DockPanel_Readout.Height = 140;
            DockPanel_Readout.Text = "Readout";
            DockManager1.Form = this;
            //
            //SolutionFileWatcher: its folder is set at the start
            //
            SolutionFileWatcher.Filter = "*.phx";
            SolutionFileWatcher.IncludeSubdirectories = true;
            SolutionFileWatcher.SynchronizingObject = this;
            components.Add(SolutionFileWatcher);
            //
            //Main
            //
            IsMdiContainer = true;
            ClientSize = new System.Drawing.Size(1200, 800);
            Controls.Add(DockPanel_Readout);
            Controls.Add(Panel_PostLaunch);
            Controls.Add(Panel_Properties);
            Controls.Add(DockPanel_Shared2);
            Controls.Add(hideContainerBottom);
            Controls.Add(RibbonStatusBar1);
            Controls.Add(RibbonControl_Main);
            Name = "Main";
            Text = "Phoenix";
            //the document tabs go between the docks, over the MDI area
            XtraTabbedMdiManager1.MdiParent = this;
            Load += Main_Load;
            ((ISupportInitialize)SolutionFileWatcher).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

    }
}
