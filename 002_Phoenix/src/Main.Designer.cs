using System;
using System.IO;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.LookAndFeel;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Docking;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraEditors.Repository;
namespace Phoenix
{
	public partial class Main : DevExpress.XtraBars.Ribbon.RibbonForm
	{
		internal virtual DevExpress.XtraBars.Ribbon.RibbonControl RibbonControl_Main{get { return this._RibbonControl_Main; } [MethodImpl(MethodImplOptions.Synchronized)] set
		{
			RibbonCustomizationMenuEventHandler value_ShowCustomizationMenu = new RibbonCustomizationMenuEventHandler(ribbon_ShowCustomizationMenu);
			if (this._RibbonControl_Main != null)
			{
				this._RibbonControl_Main.ShowCustomizationMenu -= value_ShowCustomizationMenu;
			}
			
			this._RibbonControl_Main = value;
			if (this._RibbonControl_Main != null)
			{
				this._RibbonControl_Main.ShowCustomizationMenu += value_ShowCustomizationMenu;
			}
		}}

		internal virtual DevExpress.XtraBars.Docking.DockManager DockManager1{get { return this._DockManager1; } [MethodImpl(MethodImplOptions.Synchronized)] set
		{
			this._DockManager1 = value;
		}}

		internal virtual DevExpress.XtraTabbedMdi.XtraTabbedMdiManager XtraTabbedMdiManager1{get { return this._XtraTabbedMdiManager1; } [MethodImpl(MethodImplOptions.Synchronized)] set
		{
			EventHandler value_SelectedPageChanged = new System.EventHandler(TabControl_SelectedIndexChanged);
			DevExpress.XtraTabbedMdi.MdiTabPageEventHandler value_PageRemoved = new DevExpress.XtraTabbedMdi.MdiTabPageEventHandler(cTabControl_ControlRemoved);
			DevExpress.XtraTabbedMdi.MdiTabPageEventHandler value_PageAdded = new DevExpress.XtraTabbedMdi.MdiTabPageEventHandler(cTabControl_ControlAdded);
			MouseEventHandler value_MouseUp = new System.Windows.Forms.MouseEventHandler(TabControl_Clicked);
			if (this._XtraTabbedMdiManager1 != null)
			{
				this._XtraTabbedMdiManager1.SelectedPageChanged -= value_SelectedPageChanged;
				this._XtraTabbedMdiManager1.PageRemoved -= value_PageRemoved;
				this._XtraTabbedMdiManager1.PageAdded -= value_PageAdded;
				this._XtraTabbedMdiManager1.MouseUp -= value_MouseUp;
			}
			
			this._XtraTabbedMdiManager1 = value;
			if (this._XtraTabbedMdiManager1 != null)
			{
				this._XtraTabbedMdiManager1.SelectedPageChanged += value_SelectedPageChanged;
				this._XtraTabbedMdiManager1.PageRemoved += value_PageRemoved;
				this._XtraTabbedMdiManager1.PageAdded += value_PageAdded;
				this._XtraTabbedMdiManager1.MouseUp += value_MouseUp;
			}
		}}

		internal virtual DevExpress.XtraBars.Ribbon.RibbonStatusBar RibbonStatusBar1{get { return this._RibbonStatusBar1; } [MethodImpl(MethodImplOptions.Synchronized)] set
		{
			this._RibbonStatusBar1 = value;
		}}

		internal virtual DevExpress.XtraBars.Docking.DockPanel DockPanel_Readout{get { return this._DockPanel_Readout; } [MethodImpl(MethodImplOptions.Synchronized)] set
		{
			this._DockPanel_Readout = value;
		}}

		internal virtual DevExpress.XtraBars.Docking.ControlContainer DockPanel6_Container{get { return this._DockPanel6_Container; } [MethodImpl(MethodImplOptions.Synchronized)] set
		{
			this._DockPanel6_Container = value;
		}}

		internal virtual DevExpress.XtraBars.Docking.DockPanel Panel_Properties{get { return this._Panel_Properties; } [MethodImpl(MethodImplOptions.Synchronized)] set
		{
			this._Panel_Properties = value;
		}}

		internal virtual DevExpress.XtraBars.Docking.ControlContainer DockPanel2_Container{get { return this._DockPanel2_Container; } [MethodImpl(MethodImplOptions.Synchronized)] set
		{
			this._DockPanel2_Container = value;
		}}

		internal virtual DevExpress.XtraBars.Docking.DockPanel Panel_PostLaunch{get { return this._Panel_PostLaunch; } [MethodImpl(MethodImplOptions.Synchronized)] set
		{
			this._Panel_PostLaunch = value;
		}}

		internal virtual DevExpress.XtraBars.Docking.ControlContainer DockPanel5_Container{get { return this._DockPanel5_Container; } [MethodImpl(MethodImplOptions.Synchronized)] set
		{
			this._DockPanel5_Container = value;
		}}

		internal virtual DevExpress.XtraBars.Docking.DockPanel Panel_Solutions{get { return this._Panel_Solutions; } [MethodImpl(MethodImplOptions.Synchronized)] set
		{
			this._Panel_Solutions = value;
		}}

		internal virtual DevExpress.XtraBars.Docking.ControlContainer DockPanel3_Container{get { return this._DockPanel3_Container; } [MethodImpl(MethodImplOptions.Synchronized)] set
		{
			this._DockPanel3_Container = value;
		}}

		internal virtual DevExpress.XtraBars.Docking.DockPanel panel_Project{get { return this._panel_Project; } [MethodImpl(MethodImplOptions.Synchronized)] set
		{
			this._panel_Project = value;
		}}

		internal virtual DevExpress.XtraBars.Docking.ControlContainer DockPanel1_Container{get { return this._DockPanel1_Container; } [MethodImpl(MethodImplOptions.Synchronized)] set
		{
			this._DockPanel1_Container = value;
		}}

		internal virtual System.Windows.Forms.TreeView SolutionTree{get { return this._SolutionTree; } [MethodImpl(MethodImplOptions.Synchronized)] set
		{
			TreeNodeMouseClickEventHandler value_NodeMouseClick = new System.Windows.Forms.TreeNodeMouseClickEventHandler(clicked_solution_container);
			if (this._SolutionTree != null)
			{
				this._SolutionTree.NodeMouseClick -= value_NodeMouseClick;
			}
			
			this._SolutionTree = value;
			if (this._SolutionTree != null)
			{
				this._SolutionTree.NodeMouseClick += value_NodeMouseClick;
			}
		}}

		internal virtual System.IO.FileSystemWatcher SolutionFileWatcher{get { return this._SolutionFileWatcher; } [MethodImpl(MethodImplOptions.Synchronized)] set
		{
			RenamedEventHandler value_Renamed = new System.IO.RenamedEventHandler(SolutionFileWatcher1);
			FileSystemEventHandler value_Changed = new System.IO.FileSystemEventHandler(SolutionFileWatcher1);
			FileSystemEventHandler value_Deleted = new System.IO.FileSystemEventHandler(SolutionFileWatcher1);
			FileSystemEventHandler value_Created = new System.IO.FileSystemEventHandler(SolutionFileWatcher1);
			if (this._SolutionFileWatcher != null)
			{
				this._SolutionFileWatcher.Renamed -= value_Renamed;
				this._SolutionFileWatcher.Changed -= value_Changed;
				this._SolutionFileWatcher.Deleted -= value_Deleted;
				this._SolutionFileWatcher.Created -= value_Created;
			}
			
			this._SolutionFileWatcher = value;
			if (this._SolutionFileWatcher != null)
			{
				this._SolutionFileWatcher.Renamed += value_Renamed;
				this._SolutionFileWatcher.Changed += value_Changed;
				this._SolutionFileWatcher.Deleted += value_Deleted;
				this._SolutionFileWatcher.Created += value_Created;
			}
		}}

		internal virtual DevExpress.XtraBars.Ribbon.RibbonPageGroup RibbonGroup_Apps{get { return this._RibbonGroup_Apps; } [MethodImpl(MethodImplOptions.Synchronized)] set
		{
			this._RibbonGroup_Apps = value;
		}}

		internal virtual DevExpress.XtraBars.BarSubItem BarSubItem1{get { return this._BarSubItem1; } [MethodImpl(MethodImplOptions.Synchronized)] set
		{
			this._BarSubItem1 = value;
		}}

		internal virtual DevExpress.XtraBars.BarButtonItem tidybar_Save {
			get {
				return this._tidybar_Save;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set {
				ItemClickEventHandler value_ItemClick = new DevExpress.XtraBars.ItemClickEventHandler(SaveToolStripMenuItem_Click);
				if (this._tidybar_Save != null) {
					this._tidybar_Save.ItemClick -= value_ItemClick;
				}

				this._tidybar_Save = value;
				if (this._tidybar_Save != null) {
					this._tidybar_Save.ItemClick += value_ItemClick;
				}
			}
		}

		internal virtual DevExpress.XtraBars.BarButtonItem tidybar_SaveAll {
			get {
				return this._tidybar_SaveAll;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set {
				ItemClickEventHandler value_ItemClick = new DevExpress.XtraBars.ItemClickEventHandler(_SaveAllToolStripMenuItem_Click);
				if (this._tidybar_SaveAll != null) {
					this._tidybar_SaveAll.ItemClick -= value_ItemClick;
				}

				this._tidybar_SaveAll = value;
				if (this._tidybar_SaveAll != null) {
					this._tidybar_SaveAll.ItemClick += value_ItemClick;
				}
			}
		}

		internal virtual DevExpress.XtraEditors.Repository.RepositoryItemFontEdit RepositoryItemFontEdit1{get { return this._RepositoryItemFontEdit1; } [MethodImpl(MethodImplOptions.Synchronized)] set
		{
			this._RepositoryItemFontEdit1 = value;
		}}

		internal virtual DevExpress.XtraEditors.Repository.RepositoryItemPictureEdit RepositoryItemPictureEdit1{get { return this._RepositoryItemPictureEdit1; } [MethodImpl(MethodImplOptions.Synchronized)] set
		{
			this._RepositoryItemPictureEdit1 = value;
		}}

		internal virtual DevExpress.XtraEditors.Repository.RepositoryItemPopupContainerEdit RepositoryItemPopupContainerEdit1{get { return this._RepositoryItemPopupContainerEdit1; } [MethodImpl(MethodImplOptions.Synchronized)] set
		{
			this._RepositoryItemPopupContainerEdit1 = value;
		}}

		internal virtual DevExpress.XtraEditors.Repository.RepositoryItemMemoEdit RepositoryItemMemoEdit1{get { return this._RepositoryItemMemoEdit1; } [MethodImpl(MethodImplOptions.Synchronized)] set
		{
			this._RepositoryItemMemoEdit1 = value;
		}}

		internal virtual DevExpress.XtraEditors.Repository.RepositoryItemCalcEdit RepositoryItemCalcEdit1{get { return this._RepositoryItemCalcEdit1; } [MethodImpl(MethodImplOptions.Synchronized)] set
		{
			this._RepositoryItemCalcEdit1 = value;
		}}

		internal virtual DevExpress.XtraEditors.Repository.RepositoryItemColorEdit RepositoryItemColorEdit1{get { return this._RepositoryItemColorEdit1; } [MethodImpl(MethodImplOptions.Synchronized)] set
		{
			this._RepositoryItemColorEdit1 = value;
		}}

		internal virtual DevExpress.XtraBars.Ribbon.ApplicationMenu AppMenu{get { return this._AppMenu; } [MethodImpl(MethodImplOptions.Synchronized)] set
		{
			this._AppMenu = value;
		}}

		internal virtual DevExpress.XtraBars.BarButtonItem appmenu_SaveAllAndExit {
			get {
				return this._appmenu_SaveAllAndExit;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set {
				ItemClickEventHandler value_ItemClick = new DevExpress.XtraBars.ItemClickEventHandler(_SaveAndExit);
				if (this._appmenu_SaveAllAndExit != null) {
					this._appmenu_SaveAllAndExit.ItemClick -= value_ItemClick;
				}

				this._appmenu_SaveAllAndExit = value;
				if (this._appmenu_SaveAllAndExit != null) {
					this._appmenu_SaveAllAndExit.ItemClick += value_ItemClick;
				}
			}
		}

		internal virtual DevExpress.XtraBars.BarButtonItem appmenu_NewProject {
			get {
				return this._appmenu_NewProject;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set {
				ItemClickEventHandler value_ItemClick = new DevExpress.XtraBars.ItemClickEventHandler(CreateSolution);
				if (this._appmenu_NewProject != null) {
					this._appmenu_NewProject.ItemClick -= value_ItemClick;
				}

				this._appmenu_NewProject = value;
				if (this._appmenu_NewProject != null) {
					this._appmenu_NewProject.ItemClick += value_ItemClick;
				}
			}
		}

		internal virtual DevExpress.XtraRichEdit.UI.RichEditBarController RichEditBarController1{get { return this._RichEditBarController1; } [MethodImpl(MethodImplOptions.Synchronized)] set
		{
			this._RichEditBarController1 = value;
		}}

		internal virtual System.Windows.Forms.TextBox Readout{get { return this._Readout; } [MethodImpl(MethodImplOptions.Synchronized)] set
		{
			this._Readout = value;
		}}

		internal virtual DevExpress.XtraBars.BarSubItem rbLaunchCoCoPak{get { return this._rbLaunchCoCoPak; } [MethodImpl(MethodImplOptions.Synchronized)] set
		{
			this._rbLaunchCoCoPak = value;
		}}

		internal virtual DevExpress.XtraBars.BarButtonItem BarButtonItem21{get { return this._BarButtonItem21; } [MethodImpl(MethodImplOptions.Synchronized)] set
		{
			this._BarButtonItem21 = value;
		}}

		internal virtual System.Windows.Forms.Panel EmulatorPanel{get { return this._EmulatorPanel; } [MethodImpl(MethodImplOptions.Synchronized)] set
		{
			this._EmulatorPanel = value;
		}}

		internal virtual System.Windows.Forms.PropertyGrid PostBuildProps{get { return this._PostBuildProps; } [MethodImpl(MethodImplOptions.Synchronized)] set
		{
			PropertyValueChangedEventHandler value_PropertyValueChanged = new PropertyValueChangedEventHandler(PostBuildPropertyChanged);
			if (this._PostBuildProps != null)
			{
				this._PostBuildProps.PropertyValueChanged -= value_PropertyValueChanged;
			}
			
			this._PostBuildProps = value;
			if (this._PostBuildProps != null)
			{
				this._PostBuildProps.PropertyValueChanged += value_PropertyValueChanged;
			}
		}}

		internal virtual DevExpress.XtraBars.BarButtonItem tidybar_Go {
			get {
				return this._tidybar_Go;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set {
				ItemClickEventHandler value_ItemClick = new DevExpress.XtraBars.ItemClickEventHandler(_GoRun);
				if (this._tidybar_Go != null) {
					this._tidybar_Go.ItemClick -= value_ItemClick;
				}

				this._tidybar_Go = value;
				if (this._tidybar_Go != null) {
					this._tidybar_Go.ItemClick += value_ItemClick;
				}
			}
		}

		internal virtual System.Windows.Forms.PropertyGrid fileprop{get { return this._fileprop; } [MethodImpl(MethodImplOptions.Synchronized)] set
		{
			PropertyValueChangedEventHandler value_PropertyValueChanged = new PropertyValueChangedEventHandler(filepropertychanged);
			EventHandler value_SelectedObjectsChanged = new System.EventHandler(PropertyGrid1_SelectedObjectsChanged);
			if (this._fileprop != null)
			{
				this._fileprop.PropertyValueChanged -= value_PropertyValueChanged;
				this._fileprop.SelectedObjectsChanged -= value_SelectedObjectsChanged;
			}
			
			this._fileprop = value;
			if (this._fileprop != null)
			{
				this._fileprop.PropertyValueChanged += value_PropertyValueChanged;
				this._fileprop.SelectedObjectsChanged += value_SelectedObjectsChanged;
			}
		}}

		internal virtual DevExpress.XtraBars.Ribbon.RibbonPageGroup RibbonPageGroup1{get { return this._RibbonPageGroup1; } [MethodImpl(MethodImplOptions.Synchronized)] set
		{
			this._RibbonPageGroup1 = value;
		}}

		internal virtual DevExpress.XtraBars.Ribbon.RibbonPageGroup RibbonPageGroup3{get { return this._RibbonPageGroup3; } [MethodImpl(MethodImplOptions.Synchronized)] set
		{
			this._RibbonPageGroup3 = value;
		}}

		internal virtual DevExpress.XtraBars.BarButtonItem appmenu_CloseProject {
			get {
				return this._appmenu_CloseProject;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set {
				ItemClickEventHandler value_ItemClick = new DevExpress.XtraBars.ItemClickEventHandler(_CloseProject);
				if (this._appmenu_CloseProject != null) {
					this._appmenu_CloseProject.ItemClick -= value_ItemClick;
				}

				this._appmenu_CloseProject = value;
				if (this._appmenu_CloseProject != null) {
					this._appmenu_CloseProject.ItemClick += value_ItemClick;
				}
			}
		}

		internal virtual System.Windows.Forms.ContextMenuStrip popupmenu_NavBar{get { return this._popupmenu_NavBar; } [MethodImpl(MethodImplOptions.Synchronized)] set
		{
			this._popupmenu_NavBar = value;
		}}

		internal virtual DevExpress.XtraBars.Ribbon.RibbonPageGroup RibbonPageGroup8{get { return this._RibbonPageGroup8; } [MethodImpl(MethodImplOptions.Synchronized)] set
		{
			this._RibbonPageGroup8 = value;
		}}

		internal virtual DevExpress.LookAndFeel.DefaultLookAndFeel DefaultLookAndFeel1{get { return this._DefaultLookAndFeel1; } [MethodImpl(MethodImplOptions.Synchronized)] set
		{
			this._DefaultLookAndFeel1 = value;
		}}

		internal virtual DevExpress.XtraBars.RibbonGalleryBarItem RibbonGallery_Skins{get { return this._RibbonGallery_Skins; } [MethodImpl(MethodImplOptions.Synchronized)] set
		{
			this._RibbonGallery_Skins = value;
		}}

		internal virtual DevExpress.XtraBars.Ribbon.RibbonPageGroup RibbonGroup_Skins{get { return this._RibbonGroup_Skins; } [MethodImpl(MethodImplOptions.Synchronized)] set
		{
			this._RibbonGroup_Skins = value;
		}}

		internal virtual DevExpress.XtraBars.BarButtonItem bmi_Sprites {
			get {
				return this._bmi_Sprites;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set {
				ItemClickEventHandler value_ItemClick = new DevExpress.XtraBars.ItemClickEventHandler(_SpriteEditor);
				if (this._bmi_Sprites != null) {
					this._bmi_Sprites.ItemClick -= value_ItemClick;
				}

				this._bmi_Sprites = value;
				if (this._bmi_Sprites != null) {
					this._bmi_Sprites.ItemClick += value_ItemClick;
				}
			}
		}

		internal virtual DevExpress.XtraBars.Ribbon.RibbonPage RibbonPage2{get { return this._RibbonPage2; } [MethodImpl(MethodImplOptions.Synchronized)] set
		{
			this._RibbonPage2 = value;
		}}

		internal virtual DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit RepositoryItemSpinEdit1{get { return this._RepositoryItemSpinEdit1; } [MethodImpl(MethodImplOptions.Synchronized)] set
		{
			this._RepositoryItemSpinEdit1 = value;
		}}

		internal virtual DevExpress.XtraEditors.Repository.RepositoryItemImageEdit RepositoryItemImageEdit1{get { return this._RepositoryItemImageEdit1; } [MethodImpl(MethodImplOptions.Synchronized)] set
		{
			this._RepositoryItemImageEdit1 = value;
		}}

		internal virtual DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit RepositoryItemLookUpEdit1{get { return this._RepositoryItemLookUpEdit1; } [MethodImpl(MethodImplOptions.Synchronized)] set
		{
			this._RepositoryItemLookUpEdit1 = value;
		}}

		internal virtual DevExpress.XtraBars.BarMdiChildrenListItem RibbonGroup_Find{get { return this._RibbonGroup_Find; } [MethodImpl(MethodImplOptions.Synchronized)] set
		{
			this._RibbonGroup_Find = value;
		}}

		internal virtual DevExpress.XtraBars.BarButtonItem bmi_SetupToolbox {
			get {
				return this._bmi_SetupToolbox;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set {
				ItemClickEventHandler value_ItemClick = new DevExpress.XtraBars.ItemClickEventHandler(_ConfigureTools);
				if (this._bmi_SetupToolbox != null) {
					this._bmi_SetupToolbox.ItemClick -= value_ItemClick;
				}

				this._bmi_SetupToolbox = value;
				if (this._bmi_SetupToolbox != null) {
					this._bmi_SetupToolbox.ItemClick += value_ItemClick;
				}
			}
		}

		internal virtual DevExpress.XtraBars.BarButtonItem tidybar_SelectAll {
			get {
				return this._tidybar_SelectAll;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set {
				ItemClickEventHandler value_ItemClick = new DevExpress.XtraBars.ItemClickEventHandler(SelectAllToolStripMenuItem_Click);
				if (this._tidybar_SelectAll != null) {
					this._tidybar_SelectAll.ItemClick -= value_ItemClick;
				}

				this._tidybar_SelectAll = value;
				if (this._tidybar_SelectAll != null) {
					this._tidybar_SelectAll.ItemClick += value_ItemClick;
				}
			}
		}

		internal virtual DevExpress.XtraBars.BarButtonItem tidybar_Copy {
			get {
				return this._tidybar_Copy;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set {
				ItemClickEventHandler value_ItemClick = new DevExpress.XtraBars.ItemClickEventHandler(CopyToolStripMenuItem_Click);
				if (this._tidybar_Copy != null) {
					this._tidybar_Copy.ItemClick -= value_ItemClick;
				}

				this._tidybar_Copy = value;
				if (this._tidybar_Copy != null) {
					this._tidybar_Copy.ItemClick += value_ItemClick;
				}
			}
		}

		internal virtual DevExpress.XtraBars.BarButtonItem tidybar_Cut {
			get {
				return this._tidybar_Cut;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set {
				ItemClickEventHandler value_ItemClick = new DevExpress.XtraBars.ItemClickEventHandler(CutToolStripMenuItem_Click);
				if (this._tidybar_Cut != null) {
					this._tidybar_Cut.ItemClick -= value_ItemClick;
				}

				this._tidybar_Cut = value;
				if (this._tidybar_Cut != null) {
					this._tidybar_Cut.ItemClick += value_ItemClick;
				}
			}
		}

		internal virtual DevExpress.XtraBars.BarButtonItem tidybar_Paste {
			get {
				return this._tidybar_Paste;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set {
				ItemClickEventHandler value_ItemClick = new DevExpress.XtraBars.ItemClickEventHandler(PasteToolStripMenuItem_Click);
				if (this._tidybar_Paste != null) {
					this._tidybar_Paste.ItemClick -= value_ItemClick;
				}

				this._tidybar_Paste = value;
				if (this._tidybar_Paste != null) {
					this._tidybar_Paste.ItemClick += value_ItemClick;
				}
			}
		}

		internal virtual DevExpress.XtraBars.BarButtonItem tidybar_Delete {
			get {
				return this._tidybar_Delete;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set {
				ItemClickEventHandler value_ItemClick = new DevExpress.XtraBars.ItemClickEventHandler(DeleteToolStripMenuItem_Click);
				if (this._tidybar_Delete != null) {
					this._tidybar_Delete.ItemClick -= value_ItemClick;
				}

				this._tidybar_Delete = value;
				if (this._tidybar_Delete != null) {
					this._tidybar_Delete.ItemClick += value_ItemClick;
				}
			}
		}

		internal virtual DevExpress.XtraBars.BarButtonItem tidybar_Undo {
			get {
				return this._tidybar_Undo;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set {
				ItemClickEventHandler value_ItemClick = new DevExpress.XtraBars.ItemClickEventHandler(UndoToolStripMenuItem_Click);
				if (this._tidybar_Undo != null) {
					this._tidybar_Undo.ItemClick -= value_ItemClick;
				}

				this._tidybar_Undo = value;
				if (this._tidybar_Undo != null) {
					this._tidybar_Undo.ItemClick += value_ItemClick;
				}
			}
		}

		internal virtual DevExpress.XtraBars.BarButtonItem tidybar_Redo {
			get {
				return this._tidybar_Redo;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set {
				ItemClickEventHandler value_ItemClick = new DevExpress.XtraBars.ItemClickEventHandler(RedoToolStripMenuItem_Click);
				if (this._tidybar_Redo != null) {
					this._tidybar_Redo.ItemClick -= value_ItemClick;
				}

				this._tidybar_Redo = value;
				if (this._tidybar_Redo != null) {
					this._tidybar_Redo.ItemClick += value_ItemClick;
				}
			}
		}

		internal virtual DevExpress.XtraBars.Ribbon.RibbonPageGroup RibbonGroup_MyTools{get { return this._RibbonGroup_MyTools; } [MethodImpl(MethodImplOptions.Synchronized)] set
		{
			this._RibbonGroup_MyTools = value;
		}}

		internal virtual DevExpress.XtraBars.BarMdiChildrenListItem tidybar_ListFiles{get { return this._tidybar_ListFiles; } [MethodImpl(MethodImplOptions.Synchronized)] set
		{
			this._tidybar_ListFiles = value;
		}}
	}

}
