/*
 * Main window of a catalog browser, with a tree of nodes on the left, a data grid along the bottom
 * and an embedded web browser filling the rest. On Load it first blanks the browser and restores
 * the window bounds from per-user isolated storage, then hands the grid, tree, browser and form to
 * UkazNetApp.InitApp. On Closed it writes the bounds back to the same store. Selecting a tree node
 * calls UNode.Show, and expanding a node loads classifier children from the OLE DB tables over
 * UkazNetApp.mainConn. The context-menu popups set item visibility from flags on the node or on
 * UkazNetApp.CurrentTable, and ContextMenuApp.CurNode records the node under the cursor. Grid
 * printing goes through UkazNetApp.PrintDoc, and document-card printing goes through the browser's
 * ExecWB commands.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Diagnostics;
using System.Data.OleDb;
using System.IO;
using System.IO.IsolatedStorage;
using System.Runtime.Serialization.Formatters.Soap;


namespace Ukaz_Net_v2
{
	public class MainForm : System.Windows.Forms.Form
	{
		public System.Drawing.Printing.PrintDocument pd;

        
		private System.Windows.Forms.Splitter splitter1;
		private System.Windows.Forms.Splitter splitter2;
		private System.Windows.Forms.StatusBar statusBar1;
		public System.Windows.Forms.ToolBar toolBar1;
		private System.Windows.Forms.TreeView treeView;
		private System.Windows.Forms.DataGrid dataGrid;
		private AxSHDocVw.AxWebBrowser Browser;
		public System.Windows.Forms.ContextMenu treeMenu;
		public System.Windows.Forms.MenuItem OpenI;
		public System.Windows.Forms.MenuItem AddFolderI;
		public System.Windows.Forms.MenuItem DelFolderI;
		public System.Windows.Forms.ContextMenu gridMenu;
		public System.Windows.Forms.MenuItem AddToUserFolderI;
		public System.Windows.Forms.MenuItem DelFromUserFolderI;
		private System.Windows.Forms.MainMenu mainMenu1;

		private System.Windows.Forms.MenuItem EditI;
		private System.Windows.Forms.MenuItem menuItem2;
		public System.Windows.Forms.MenuItem NewStandI;
		public System.Windows.Forms.PrintDialog printDialog1;
		public System.Windows.Forms.PageSetupDialog pageSetupDialog1;
		public System.Windows.Forms.PrintPreviewDialog printPreviewDialog1;
		private System.Windows.Forms.MenuItem menuItem3;
		public System.Windows.Forms.MenuItem AddFolderI2;
		
		
		public System.Windows.Forms.MenuItem EditDocI;
		public System.Windows.Forms.MenuItem DeleteDocI;		
		private System.Windows.Forms.MenuItem menuItem6;
		public System.Windows.Forms.MenuItem EditCommentI;
		public System.Windows.Forms.OpenFileDialog openImgDialog;
		public System.Windows.Forms.MenuItem AddFileI;
		public System.Windows.Forms.MenuItem OpenCFileI;
		private System.Windows.Forms.MenuItem menuItem11;
		public System.Windows.Forms.MenuItem AddOldDbI;
		public System.Windows.Forms.OpenFileDialog OpenOldDbDialog;
		private System.Windows.Forms.StatusBarPanel statusBarPanel1;
		private System.Windows.Forms.StatusBarPanel statusBarPanel2;
		private System.Windows.Forms.MenuItem menuItem12;
		private System.Windows.Forms.MenuItem menuItem15;
		private System.Windows.Forms.MenuItem menuItem17;
		private System.Windows.Forms.MenuItem menuItem19;
		private System.Windows.Forms.MenuItem menuItem23;
		public System.Windows.Forms.MenuItem PrintCatalogI;		
		public System.Windows.Forms.MenuItem ViewCatalogI;
		public System.Windows.Forms.MenuItem PrintBrowserI;
		private System.Windows.Forms.MenuItem PageSetupI;		
		private System.Windows.Forms.MenuItem menuItem5;
		private System.Windows.Forms.MenuItem menuItem8;
		public System.Windows.Forms.MenuItem ASearchI;
		public System.Windows.Forms.MenuItem searchInGridI;
		private System.Windows.Forms.MenuItem menuItem25;
		private System.Windows.Forms.MenuItem menuItem1;
		public System.Windows.Forms.MenuItem CompressDbI;
		public System.Windows.Forms.MenuItem saveFileI;
		public System.Windows.Forms.SaveFileDialog mainSaveDialog;
		public System.Windows.Forms.MenuItem LoadMainI;
		public System.Windows.Forms.OpenFileDialog mainLoadDialog;
		private System.Windows.Forms.MenuItem menuItem7;
		public System.Windows.Forms.MenuItem ExitI;
		public System.Windows.Forms.MenuItem ImportI;
		private System.Windows.Forms.MenuItem HelpI;
		private System.Windows.Forms.MenuItem HomePageI;
		private System.Windows.Forms.MenuItem SupportI;
		private System.Windows.Forms.MenuItem AboutI;
		private System.Windows.Forms.MenuItem CutI;
		public System.Windows.Forms.MenuItem CopyI;
		private System.Windows.Forms.MenuItem PasteI;
		public System.Windows.Forms.MenuItem SelectAllI;
		public System.Windows.Forms.OpenFileDialog OpenOldMainDbDialog;	
		public System.Windows.Forms.OpenFileDialog openCatalogForUpdateDialog;
		public System.Windows.Forms.MenuItem AttachNewCatalogI;
		public System.Windows.Forms.OpenFileDialog openNewKatalog;
		public System.Windows.Forms.MenuItem UpdateCatalogI;		
		private System.Windows.Forms.MenuItem menuItem4;
		private System.Windows.Forms.MenuItem menuItem9;
		private System.Windows.Forms.MenuItem PageSetupBrowserI;
		private System.Windows.Forms.MenuItem PrintPreviewBrowserI;
		public System.Windows.Forms.ToolBarButton CopyB;
		private System.Windows.Forms.ToolBarButton toolBarButton1;
		public System.Windows.Forms.ToolBarButton AddCatalogB;
		private System.Windows.Forms.ImageList imageList1;
		private System.Windows.Forms.ToolBarButton toolBarButton2;
		public System.Windows.Forms.ToolBarButton SSearchB;
		public System.Windows.Forms.ToolBarButton ASearchB;
		private System.Windows.Forms.ToolBarButton toolBarButton3;
		public System.Windows.Forms.ToolBarButton AddDocB;
		public System.Windows.Forms.ContextMenu AddDocBMenu;
		private System.Windows.Forms.MenuItem menuItem10;
		private System.Windows.Forms.MenuItem menuItem13;
		public System.Windows.Forms.MenuItem DetachDBI;
		public System.Windows.Forms.MenuItem DetachDb2I;
		public System.Windows.Forms.MenuItem CreateZkzI;
		public System.Windows.Forms.SaveFileDialog saveZkzFileDialog;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		[System.Runtime.InteropServices.DllImport("hhctrl.ocx")]
		private static extern bool HtmlHelp(IntPtr handle,string file,int command,int data);
		

		/// <summary>
		/// Only builds the controls; restoring settings and setting up the application wait for the
		/// Load event.
		/// </summary>
		public MainForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}
		
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// imageList1 was created with this container, so disposing components also releases
			// it.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(MainForm));
			this.treeView = new System.Windows.Forms.TreeView();
			this.treeMenu = new System.Windows.Forms.ContextMenu();
			this.OpenI = new System.Windows.Forms.MenuItem();
			this.menuItem10 = new System.Windows.Forms.MenuItem();
			this.AddFolderI = new System.Windows.Forms.MenuItem();
			this.DelFolderI = new System.Windows.Forms.MenuItem();
			this.menuItem13 = new System.Windows.Forms.MenuItem();
			this.DetachDBI = new System.Windows.Forms.MenuItem();
			this.dataGrid = new System.Windows.Forms.DataGrid();
			this.gridMenu = new System.Windows.Forms.ContextMenu();
			this.AddToUserFolderI = new System.Windows.Forms.MenuItem();
			this.DelFromUserFolderI = new System.Windows.Forms.MenuItem();
			this.Browser = new AxSHDocVw.AxWebBrowser();
			this.splitter1 = new System.Windows.Forms.Splitter();
			this.splitter2 = new System.Windows.Forms.Splitter();
			this.statusBar1 = new System.Windows.Forms.StatusBar();
			this.statusBarPanel1 = new System.Windows.Forms.StatusBarPanel();
			this.statusBarPanel2 = new System.Windows.Forms.StatusBarPanel();
			this.toolBar1 = new System.Windows.Forms.ToolBar();
			this.AddCatalogB = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton1 = new System.Windows.Forms.ToolBarButton();
			this.CopyB = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton2 = new System.Windows.Forms.ToolBarButton();
			this.SSearchB = new System.Windows.Forms.ToolBarButton();
			this.ASearchB = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton3 = new System.Windows.Forms.ToolBarButton();
			this.AddDocB = new System.Windows.Forms.ToolBarButton();
			this.AddDocBMenu = new System.Windows.Forms.ContextMenu();
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.LoadMainI = new System.Windows.Forms.MenuItem();
			this.saveFileI = new System.Windows.Forms.MenuItem();
			this.ImportI = new System.Windows.Forms.MenuItem();
			this.menuItem11 = new System.Windows.Forms.MenuItem();
			this.CompressDbI = new System.Windows.Forms.MenuItem();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.UpdateCatalogI = new System.Windows.Forms.MenuItem();
			this.AttachNewCatalogI = new System.Windows.Forms.MenuItem();
			this.DetachDb2I = new System.Windows.Forms.MenuItem();
			this.AddOldDbI = new System.Windows.Forms.MenuItem();
			this.menuItem23 = new System.Windows.Forms.MenuItem();
			this.menuItem4 = new System.Windows.Forms.MenuItem();
			this.PrintCatalogI = new System.Windows.Forms.MenuItem();
			this.PageSetupI = new System.Windows.Forms.MenuItem();
			this.ViewCatalogI = new System.Windows.Forms.MenuItem();
			this.menuItem9 = new System.Windows.Forms.MenuItem();
			this.PrintBrowserI = new System.Windows.Forms.MenuItem();
			this.PageSetupBrowserI = new System.Windows.Forms.MenuItem();
			this.PrintPreviewBrowserI = new System.Windows.Forms.MenuItem();
			this.menuItem7 = new System.Windows.Forms.MenuItem();
			this.ExitI = new System.Windows.Forms.MenuItem();
			this.menuItem19 = new System.Windows.Forms.MenuItem();
			this.CutI = new System.Windows.Forms.MenuItem();
			this.CopyI = new System.Windows.Forms.MenuItem();
			this.PasteI = new System.Windows.Forms.MenuItem();
			this.SelectAllI = new System.Windows.Forms.MenuItem();
			this.menuItem5 = new System.Windows.Forms.MenuItem();
			this.menuItem8 = new System.Windows.Forms.MenuItem();
			this.ASearchI = new System.Windows.Forms.MenuItem();
			this.menuItem25 = new System.Windows.Forms.MenuItem();
			this.searchInGridI = new System.Windows.Forms.MenuItem();
			this.EditI = new System.Windows.Forms.MenuItem();
			this.DeleteDocI = new System.Windows.Forms.MenuItem();
			this.EditDocI = new System.Windows.Forms.MenuItem();
			this.NewStandI = new System.Windows.Forms.MenuItem();
			this.menuItem3 = new System.Windows.Forms.MenuItem();
			this.OpenCFileI = new System.Windows.Forms.MenuItem();
			this.AddFileI = new System.Windows.Forms.MenuItem();
			this.EditCommentI = new System.Windows.Forms.MenuItem();
			this.menuItem6 = new System.Windows.Forms.MenuItem();
			this.AddFolderI2 = new System.Windows.Forms.MenuItem();
			this.menuItem12 = new System.Windows.Forms.MenuItem();
			this.HelpI = new System.Windows.Forms.MenuItem();
			this.menuItem15 = new System.Windows.Forms.MenuItem();
			this.HomePageI = new System.Windows.Forms.MenuItem();
			this.menuItem17 = new System.Windows.Forms.MenuItem();
			this.SupportI = new System.Windows.Forms.MenuItem();
			this.AboutI = new System.Windows.Forms.MenuItem();
			this.printDialog1 = new System.Windows.Forms.PrintDialog();
			this.pageSetupDialog1 = new System.Windows.Forms.PageSetupDialog();
			this.printPreviewDialog1 = new System.Windows.Forms.PrintPreviewDialog();
			this.openImgDialog = new System.Windows.Forms.OpenFileDialog();
			this.OpenOldDbDialog = new System.Windows.Forms.OpenFileDialog();
			this.mainSaveDialog = new System.Windows.Forms.SaveFileDialog();
			this.mainLoadDialog = new System.Windows.Forms.OpenFileDialog();
			this.OpenOldMainDbDialog = new System.Windows.Forms.OpenFileDialog();
			this.openCatalogForUpdateDialog = new System.Windows.Forms.OpenFileDialog();
			this.openNewKatalog = new System.Windows.Forms.OpenFileDialog();
			this.CreateZkzI = new System.Windows.Forms.MenuItem();
			this.saveZkzFileDialog = new System.Windows.Forms.SaveFileDialog();
			((System.ComponentModel.ISupportInitialize)(this.dataGrid)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.Browser)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanel1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanel2)).BeginInit();
			this.SuspendLayout();
			// 
			// treeView
			// 
			this.treeView.ContextMenu = this.treeMenu;
			this.treeView.Dock = System.Windows.Forms.DockStyle.Left;
			this.treeView.ImageIndex = -1;
			this.treeView.Location = new System.Drawing.Point(0, 30);
			this.treeView.Name = "treeView";
			this.treeView.SelectedImageIndex = -1;
			this.treeView.Size = new System.Drawing.Size(121, 199);
			this.treeView.TabIndex = 0;
			this.treeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeView_AfterSelect);
			this.treeView.BeforeExpand += new System.Windows.Forms.TreeViewCancelEventHandler(this.treeView_BeforeExpand);
			// 
			// treeMenu
			// 
			this.treeMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					 this.OpenI,
																					 this.menuItem10,
																					 this.AddFolderI,
																					 this.DelFolderI,
																					 this.menuItem13,
																					 this.DetachDBI});
			this.treeMenu.Popup += new System.EventHandler(this.treeMenu_Popup);
			// 
			// OpenI
			// 
			this.OpenI.Index = 0;
			this.OpenI.Text = "Показать документы";
			// 
			// menuItem10
			// 
			this.menuItem10.Index = 1;
			this.menuItem10.Text = "-";
			// 
			// AddFolderI
			// 
			this.AddFolderI.Index = 2;
			this.AddFolderI.Text = "Добавить пользовательскую папку";
			// 
			// DelFolderI
			// 
			this.DelFolderI.Index = 3;
			this.DelFolderI.Text = "Удалить пользовательскую папку";
			// 
			// menuItem13
			// 
			this.menuItem13.Index = 4;
			this.menuItem13.Text = "-";
			// 
			// DetachDBI
			// 
			this.DetachDBI.Index = 5;
			this.DetachDBI.Text = "Удалить каталог из базы";
			// 
			// dataGrid
			// 
			this.dataGrid.AlternatingBackColor = System.Drawing.SystemColors.Info;
			this.dataGrid.CaptionVisible = false;
			this.dataGrid.ContextMenu = this.gridMenu;
			this.dataGrid.DataMember = "";
			this.dataGrid.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.dataGrid.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.dataGrid.Location = new System.Drawing.Point(0, 229);
			this.dataGrid.Name = "dataGrid";
			this.dataGrid.Size = new System.Drawing.Size(648, 144);
			this.dataGrid.TabIndex = 1;
			this.dataGrid.Resize += new System.EventHandler(this.dataGrid_Resize);
			// 
			// gridMenu
			// 
			this.gridMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					 this.AddToUserFolderI,
																					 this.DelFromUserFolderI});
			this.gridMenu.Popup += new System.EventHandler(this.gridMenu_Popup);
			// 
			// AddToUserFolderI
			// 
			this.AddToUserFolderI.Index = 0;
			this.AddToUserFolderI.Text = "Добавить в папку";
			// 
			// DelFromUserFolderI
			// 
			this.DelFromUserFolderI.Index = 1;
			this.DelFromUserFolderI.Shortcut = System.Windows.Forms.Shortcut.Del;
			this.DelFromUserFolderI.Text = "Удалить из папки";
			// 
			// Browser
			// 
			this.Browser.Dock = System.Windows.Forms.DockStyle.Fill;
			this.Browser.Enabled = true;
			this.Browser.Location = new System.Drawing.Point(121, 30);
			this.Browser.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("Browser.OcxState")));
			this.Browser.Size = new System.Drawing.Size(527, 199);
			this.Browser.TabIndex = 2;
			// 
			// splitter1
			// 
			this.splitter1.Location = new System.Drawing.Point(121, 30);
			this.splitter1.Name = "splitter1";
			this.splitter1.Size = new System.Drawing.Size(3, 199);
			this.splitter1.TabIndex = 3;
			this.splitter1.TabStop = false;
			// 
			// splitter2
			// 
			this.splitter2.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.splitter2.Location = new System.Drawing.Point(124, 226);
			this.splitter2.Name = "splitter2";
			this.splitter2.Size = new System.Drawing.Size(524, 3);
			this.splitter2.TabIndex = 4;
			this.splitter2.TabStop = false;
			// 
			// statusBar1
			// 
			this.statusBar1.Location = new System.Drawing.Point(0, 373);
			this.statusBar1.Name = "statusBar1";
			this.statusBar1.Panels.AddRange(new System.Windows.Forms.StatusBarPanel[] {
																						  this.statusBarPanel1,
																						  this.statusBarPanel2});
			this.statusBar1.ShowPanels = true;
			this.statusBar1.Size = new System.Drawing.Size(648, 24);
			this.statusBar1.TabIndex = 5;
			// 
			// statusBarPanel1
			// 
			this.statusBarPanel1.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Contents;
			this.statusBarPanel1.Width = 10;
			// 
			// statusBarPanel2
			// 
			this.statusBarPanel2.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Spring;
			this.statusBarPanel2.MinWidth = 100;
			this.statusBarPanel2.Width = 622;
			// 
			// toolBar1
			// 
			this.toolBar1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.toolBar1.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
																						this.AddCatalogB,
																						this.toolBarButton1,
																						this.CopyB,
																						this.toolBarButton2,
																						this.SSearchB,
																						this.ASearchB,
																						this.toolBarButton3,
																						this.AddDocB});
			this.toolBar1.DropDownArrows = true;
			this.toolBar1.ImageList = this.imageList1;
			this.toolBar1.Location = new System.Drawing.Point(0, 0);
			this.toolBar1.Name = "toolBar1";
			this.toolBar1.ShowToolTips = true;
			this.toolBar1.Size = new System.Drawing.Size(648, 30);
			this.toolBar1.TabIndex = 6;
			// 
			// AddCatalogB
			// 
			this.AddCatalogB.ImageIndex = 1;
			this.AddCatalogB.ToolTipText = "Присоединить каталог";
			// 
			// toolBarButton1
			// 
			this.toolBarButton1.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// CopyB
			// 
			this.CopyB.ImageIndex = 2;
			this.CopyB.ToolTipText = "Копировать";
			// 
			// toolBarButton2
			// 
			this.toolBarButton2.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// SSearchB
			// 
			this.SSearchB.ImageIndex = 0;
			this.SSearchB.ToolTipText = "Поиск в каталоге";
			// 
			// ASearchB
			// 
			this.ASearchB.ImageIndex = 3;
			this.ASearchB.ToolTipText = "Расширенный поиск";
			// 
			// toolBarButton3
			// 
			this.toolBarButton3.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// AddDocB
			// 
			this.AddDocB.DropDownMenu = this.AddDocBMenu;
			this.AddDocB.ImageIndex = 4;
			this.AddDocB.Style = System.Windows.Forms.ToolBarButtonStyle.DropDownButton;
			this.AddDocB.ToolTipText = "Добавить документ";
			// 
			// imageList1
			// 
			this.imageList1.ImageSize = new System.Drawing.Size(16, 16);
			this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
			this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// mainMenu1
			// 
			this.mainMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.menuItem2,
																					  this.menuItem19,
																					  this.EditI,
																					  this.menuItem12});
			// 
			// menuItem2
			// 
			this.menuItem2.Index = 0;
			this.menuItem2.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.LoadMainI,
																					  this.saveFileI,
																					  this.ImportI,
																					  this.menuItem11,
																					  this.CompressDbI,
																					  this.menuItem1,
																					  this.UpdateCatalogI,
																					  this.AttachNewCatalogI,
																					  this.DetachDb2I,
																					  this.AddOldDbI,
																					  this.menuItem23,
																					  this.menuItem4,
																					  this.menuItem9,
																					  this.menuItem7,
																					  this.ExitI});
			this.menuItem2.Text = "Файл";
			// 
			// LoadMainI
			// 
			this.LoadMainI.Index = 0;
			this.LoadMainI.Text = "Загрузить основную базу данных";
			// 
			// saveFileI
			// 
			this.saveFileI.Index = 1;
			this.saveFileI.Text = "Сохранить основную базу данных";
			// 
			// ImportI
			// 
			this.ImportI.Index = 2;
			this.ImportI.Text = "Импортировать информацию из Указателя 1.0";
			// 
			// menuItem11
			// 
			this.menuItem11.Index = 3;
			this.menuItem11.Text = "-";
			// 
			// CompressDbI
			// 
			this.CompressDbI.Index = 4;
			this.CompressDbI.Text = "Сжать базу";
			// 
			// menuItem1
			// 
			this.menuItem1.Index = 5;
			this.menuItem1.Text = "-";
			// 
			// UpdateCatalogI
			// 
			this.UpdateCatalogI.Index = 6;
			this.UpdateCatalogI.Text = "Обновить каталог";
			// 
			// AttachNewCatalogI
			// 
			this.AttachNewCatalogI.Index = 7;
			this.AttachNewCatalogI.Text = "Присоединить каталог";
			// 
			// DetachDb2I
			// 
			this.DetachDb2I.Index = 8;
			this.DetachDb2I.Text = "Удалить каталог из базы";
			// 
			// AddOldDbI
			// 
			this.AddOldDbI.Index = 9;
			this.AddOldDbI.Text = "Присоединить каталог от Указателя 1.0";
			// 
			// menuItem23
			// 
			this.menuItem23.Index = 10;
			this.menuItem23.Text = "-";
			// 
			// menuItem4
			// 
			this.menuItem4.Index = 11;
			this.menuItem4.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.PrintCatalogI,
																					  this.PageSetupI,
																					  this.ViewCatalogI});
			this.menuItem4.Text = "Печать каталога";
			this.menuItem4.Popup += new System.EventHandler(this.menuItem5_Popup);
			// 
			// PrintCatalogI
			// 
			this.PrintCatalogI.Index = 0;
			this.PrintCatalogI.Text = "Печать";
			this.PrintCatalogI.Click += new System.EventHandler(this.PrintCatalogI_Click);
			// 
			// PageSetupI
			// 
			this.PageSetupI.Index = 1;
			this.PageSetupI.Text = "Настройка страницы";
			this.PageSetupI.Click += new System.EventHandler(this.PageSetupI_Click);
			// 
			// ViewCatalogI
			// 
			this.ViewCatalogI.Index = 2;
			this.ViewCatalogI.Text = "Предварительный просмотр каталога";
			this.ViewCatalogI.Click += new System.EventHandler(this.ViewCatalogI_Click);
			// 
			// menuItem9
			// 
			this.menuItem9.Index = 12;
			this.menuItem9.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.PrintBrowserI,
																					  this.PageSetupBrowserI,
																					  this.PrintPreviewBrowserI});
			this.menuItem9.Text = "Печать карточки документа";
			// 
			// PrintBrowserI
			// 
			this.PrintBrowserI.Index = 0;
			this.PrintBrowserI.Text = "Печать";
			this.PrintBrowserI.Click += new System.EventHandler(this.PrintBrowserI_Click);
			// 
			// PageSetupBrowserI
			// 
			this.PageSetupBrowserI.Index = 1;
			this.PageSetupBrowserI.Text = "Настройка страницы";
			this.PageSetupBrowserI.Click += new System.EventHandler(this.PageSetupBrowserI_Click);
			// 
			// PrintPreviewBrowserI
			// 
			this.PrintPreviewBrowserI.Index = 2;
			this.PrintPreviewBrowserI.Text = "Предварительный просмотр";
			this.PrintPreviewBrowserI.Click += new System.EventHandler(this.PrintPreviewBrowserI_Click);
			// 
			// menuItem7
			// 
			this.menuItem7.Index = 13;
			this.menuItem7.Text = "-";
			// 
			// ExitI
			// 
			this.ExitI.Index = 14;
			this.ExitI.Text = "Выход";
			// 
			// menuItem19
			// 
			this.menuItem19.Index = 1;
			this.menuItem19.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					   this.CutI,
																					   this.CopyI,
																					   this.PasteI,
																					   this.SelectAllI,
																					   this.menuItem5,
																					   this.menuItem8,
																					   this.ASearchI,
																					   this.menuItem25,
																					   this.searchInGridI});
			this.menuItem19.Text = "Правка";
			// 
			// CutI
			// 
			this.CutI.Enabled = false;
			this.CutI.Index = 0;
			this.CutI.Shortcut = System.Windows.Forms.Shortcut.CtrlX;
			this.CutI.Text = "Вырезать";
			// 
			// CopyI
			// 
			this.CopyI.Index = 1;
			this.CopyI.Shortcut = System.Windows.Forms.Shortcut.CtrlC;
			this.CopyI.Text = "Копировать";
			// 
			// PasteI
			// 
			this.PasteI.Enabled = false;
			this.PasteI.Index = 2;
			this.PasteI.Shortcut = System.Windows.Forms.Shortcut.CtrlV;
			this.PasteI.Text = "Вставить";
			// 
			// SelectAllI
			// 
			this.SelectAllI.Index = 3;
			this.SelectAllI.Shortcut = System.Windows.Forms.Shortcut.CtrlA;
			this.SelectAllI.Text = "Выделить все";
			// 
			// menuItem5
			// 
			this.menuItem5.Index = 4;
			this.menuItem5.Text = "-";
			// 
			// menuItem8
			// 
			this.menuItem8.Index = 5;
			this.menuItem8.Text = "Поиск";
			this.menuItem8.Visible = false;
			// 
			// ASearchI
			// 
			this.ASearchI.Index = 6;
			this.ASearchI.Text = "Расширенный поиск";
			// 
			// menuItem25
			// 
			this.menuItem25.Index = 7;
			this.menuItem25.Text = "-";
			// 
			// searchInGridI
			// 
			this.searchInGridI.Index = 8;
			this.searchInGridI.Text = "Поиск в каталоге";
			// 
			// EditI
			// 
			this.EditI.Index = 2;
			this.EditI.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																				  this.DeleteDocI,
																				  this.EditDocI,
																				  this.NewStandI,
																				  this.menuItem3,
																				  this.OpenCFileI,
																				  this.AddFileI,
																				  this.EditCommentI,
																				  this.menuItem6,
																				  this.AddFolderI2,
																				  this.CreateZkzI});
			this.EditI.Text = "Действия";
			this.EditI.Popup += new System.EventHandler(this.EditI_Popup);
			// 
			// DeleteDocI
			// 
			this.DeleteDocI.Index = 0;
			this.DeleteDocI.Text = "Удалить документ";
			// 
			// EditDocI
			// 
			this.EditDocI.Index = 1;
			this.EditDocI.Text = "Редактировать документ";
			// 
			// NewStandI
			// 
			this.NewStandI.Index = 2;
			this.NewStandI.Text = "Новая запись в каталоге";
			// 
			// menuItem3
			// 
			this.menuItem3.Index = 3;
			this.menuItem3.Text = "-";
			// 
			// OpenCFileI
			// 
			this.OpenCFileI.Index = 4;
			this.OpenCFileI.Text = "Открыть присоединенный файл";
			// 
			// AddFileI
			// 
			this.AddFileI.Index = 5;
			this.AddFileI.Text = "Присоединить файл";
			// 
			// EditCommentI
			// 
			this.EditCommentI.Index = 6;
			this.EditCommentI.Text = "Редактировать комментарии";
			// 
			// menuItem6
			// 
			this.menuItem6.Index = 7;
			this.menuItem6.Text = "-";
			// 
			// AddFolderI2
			// 
			this.AddFolderI2.Index = 8;
			this.AddFolderI2.Text = "Добавить пользовательскую папку";
			// 
			// menuItem12
			// 
			this.menuItem12.Index = 3;
			this.menuItem12.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					   this.HelpI,
																					   this.menuItem15,
																					   this.HomePageI,
																					   this.menuItem17,
																					   this.SupportI,
																					   this.AboutI});
			this.menuItem12.Text = "Справка";
			// 
			// HelpI
			// 
			this.HelpI.Index = 0;
			this.HelpI.Shortcut = System.Windows.Forms.Shortcut.F1;
			this.HelpI.Text = "Справка";
			this.HelpI.Click += new System.EventHandler(this.HelpI_Click);
			// 
			// menuItem15
			// 
			this.menuItem15.Index = 1;
			this.menuItem15.Text = "-";
			// 
			// HomePageI
			// 
			this.HomePageI.Index = 2;
			this.HomePageI.Text = "Указатель стандартов в Интернете";
			this.HomePageI.Click += new System.EventHandler(this.HomePageI_Click);
			// 
			// menuItem17
			// 
			this.menuItem17.Index = 3;
			this.menuItem17.Text = "-";
			// 
			// SupportI
			// 
			this.SupportI.Index = 4;
			this.SupportI.Text = "Техническая Поддержка";
			this.SupportI.Click += new System.EventHandler(this.SupportI_Click);
			// 
			// AboutI
			// 
			this.AboutI.Index = 5;
			this.AboutI.Text = "О программе";
			this.AboutI.Click += new System.EventHandler(this.AboutI_Click);
			// 
			// printPreviewDialog1
			// 
			this.printPreviewDialog1.AutoScrollMargin = new System.Drawing.Size(0, 0);
			this.printPreviewDialog1.AutoScrollMinSize = new System.Drawing.Size(0, 0);
			this.printPreviewDialog1.ClientSize = new System.Drawing.Size(400, 300);
			this.printPreviewDialog1.Enabled = true;
			this.printPreviewDialog1.Icon = ((System.Drawing.Icon)(resources.GetObject("printPreviewDialog1.Icon")));
			this.printPreviewDialog1.Location = new System.Drawing.Point(159, 54);
			this.printPreviewDialog1.MinimumSize = new System.Drawing.Size(375, 250);
			this.printPreviewDialog1.Name = "printPreviewDialog1";
			this.printPreviewDialog1.TransparencyKey = System.Drawing.Color.Empty;
			this.printPreviewDialog1.Visible = false;
			// 
			// OpenOldDbDialog
			// 
			this.OpenOldDbDialog.Filter = "Access files (*.mdb)|*.mdb";
			// 
			// mainSaveDialog
			// 
			this.mainSaveDialog.FileName = "mainDB.GALVODEX";
			this.mainSaveDialog.Filter = "GALVODEX DB files (*.GALVODEX)|*.GALVODEX";
			this.mainSaveDialog.Title = "Сохранение основной базы данных";
			// 
			// mainLoadDialog
			// 
			this.mainLoadDialog.Filter = "GALVODEX DB files (*.GALVODEX)|*.GALVODEX";
			this.mainLoadDialog.Title = "Загрузка основной базы данных";
			// 
			// OpenOldMainDbDialog
			// 
			this.OpenOldMainDbDialog.Filter = "Access files (*.mdb)|*.mdb";
			this.OpenOldMainDbDialog.Title = "Укажите путь к базе main.mdb в каталоге Указателя 1.0";
			// 
			// openCatalogForUpdateDialog
			// 
			this.openCatalogForUpdateDialog.Filter = "(*.vk2)|*.vk2";
			this.openCatalogForUpdateDialog.Title = "Обновление каталога";
			// 
			// openNewKatalog
			// 
			this.openNewKatalog.Filter = " (*.vk2)|*.vk2";
			// 
			// CreateZkzI
			// 
			this.CreateZkzI.Index = 9;
			this.CreateZkzI.Text = "Создать файл заказа для папки";
			// 
			// saveZkzFileDialog
			// 
			this.saveZkzFileDialog.FileName = "order1";
			this.saveZkzFileDialog.Filter = "Order files (*.ord)|*.ord";
			// 
			// MainForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(648, 397);
			this.Controls.Add(this.splitter2);
			this.Controls.Add(this.splitter1);
			this.Controls.Add(this.Browser);
			this.Controls.Add(this.treeView);
			this.Controls.Add(this.dataGrid);
			this.Controls.Add(this.toolBar1);
			this.Controls.Add(this.statusBar1);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Menu = this.mainMenu1;
			this.Name = "MainForm";
			this.Text = "Указатель стандартов.";
			this.Load += new System.EventHandler(this.MainForm_Load);
			this.Closed += new System.EventHandler(this.MainForm_Closed);
			((System.ComponentModel.ISupportInitialize)(this.dataGrid)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.Browser)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanel1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanel2)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		
		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main() 
		{
			// STAThread is needed because the ActiveX browser and the common dialogs need a
			// single-threaded apartment.
			System.Windows.Forms.Application.Run(new MainForm());
			
		}

		


		private void MainForm_Load(object sender, System.EventArgs e)
		{
			// InitForm runs first, so the browser already holds a blank page and the bounds are
			// restored before the controls are given to the application setup.
			InitForm();			
			
			UkazNetApp.InitApp(dataGrid,treeView,Browser,this);
			
		}

		
		
		public void InitForm()
		{
			object o=null;
			
			// The four optional Navigate arguments are COM ref parameters, so one null object is
			// passed by reference for all of them.
			Browser.Navigate("about:blank",ref o,ref o,ref o,ref o);
			
			// Declared outside the try so the catch block can close a stream that opened but
			// failed to deserialize.
			IsolatedStorageFileStream sfs=null;
			try
			{
				
				
				IsolatedStorageFile sf=IsolatedStorageFile.GetUserStoreForAssembly();
				// FileMode.Open throws when the file does not exist yet, as on a first run; the
				// catch then leaves the designer size and position in place.
				sfs=new IsolatedStorageFileStream("qq.xml",FileMode.Open,FileAccess.Read,sf);

				Settings sett=new Settings();
				SoapFormatter sf1=new SoapFormatter();
				// A file holding another type fails the cast and takes the same catch path, so no
				// bounds are applied.
				sett=(Settings)sf1.Deserialize(sfs);

				sfs.Close();

				this.Top=sett.Top;
				this.Left=sett.Left;
				this.Height=sett.Height;
				this.Width=sett.Width;
			}
			catch(System.Exception)
			{				
				if(sfs!=null) sfs.Close();
			}
			
		}
		public void SetDefaultCursor()
		{
			this.Cursor=Cursors.Default;
		
		}
		public void SetWaitCursor()
		{
			this.Cursor=Cursors.WaitCursor;
		}
		
		/// <summary>
		/// Panel 0 sizes to its text and panel 1 takes the rest; for example, ("GOST", 120) shows
		/// "GOST" and "120".
		/// </summary>
		public void SetStatusbarMsg(string tableName,int count)
		{
			statusBar1.Panels[0].Text=tableName;
			statusBar1.Panels[1].Text=count.ToString();
		}

		

		private void treeView_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			// Every node in the tree is expected to be a UNode; any other TreeNode type makes this
			// cast throw.
			UNode n=(UNode)e.Node;
			n.Show();

		}

		private void treeView_BeforeExpand(object sender, System.Windows.Forms.TreeViewCancelEventArgs e)
		{
			UNode n=(UNode)e.Node;
			// The flag makes loading happen once per node; later expansions only show the children
			// already added.
			if(n.expand)
			{
				return;
			}
			n.expand=true;

			// The type is matched by its exact full name, so a class derived from ClassifNode
			// takes the else branch.
			if(n.GetType().ToString()=="Ukaz_Net_v2.ClassifNode")
			{
				// The node's own children already exist, so this loads one level further down, the
				// children of each child, so they show an expand sign. One adapter is reused and
				// only the parentid parameter changes per child. Columns are 0 ID, 1 Name and 2
				// ClId.
				OleDbDataAdapter da=new OleDbDataAdapter("select [ID],[Name],[ClId] from "+ ((ClassifNode)n).Cl.TableName +" where parentid=?",UkazNetApp.mainConn);
				da.SelectCommand.Parameters.Add("parentid",OleDbType.Integer);

				foreach(ClassifNode cn in n.Nodes)
				{
					da.SelectCommand.Parameters[0].Value=cn.Id;
					
					System.Data.DataTable t=new System.Data.DataTable();		
					da.Fill(t);

					foreach(System.Data.DataRow dr in t.Rows)
					{
						((ClassifNode)cn).Nodes.Add(new ClassifNode(dr[1].ToString(),((ClassifNode)cn).tableInfo,
							((ClassifNode)cn).Cl,dr[2].ToString(),((ClassifNode)cn).fieldName,(int)dr[0]));
					}
				}				
			}
			else
			{
				// For a node that is not a classifier node, each classifier child gets its
				// top-level rows (parentid = 0). For example, a node with two classifier children
				// runs two queries.
				foreach(UNode cnn in n.Nodes)
				{
					if(cnn.GetType().ToString()=="Ukaz_Net_v2.ClassifNode")
					{
						ClassifNode cn=(ClassifNode)cnn;
						OleDbDataAdapter da=new OleDbDataAdapter("select [ID],[Name],[ClId] from "+ cn.Cl.TableName +" where parentid =0",UkazNetApp.mainConn);							
						System.Data.DataTable t=new System.Data.DataTable();		
						da.Fill(t);

						foreach(System.Data.DataRow dr in t.Rows)
						{
							cn.Nodes.Add(new ClassifNode(dr[1].ToString(),cn.tableInfo,												
								cn.Cl,dr[2].ToString(),cn.fieldName,(int)dr[0]));
						}					
					}
				}
			}		


		}

		private void treeMenu_Popup(object sender, System.EventArgs e)
		{
		
			// The popup is opened by a right-click, so it acts on the node under the cursor rather
			// than on the selected node.
			System.Drawing.Point pt = treeView.PointToClient(System.Windows.Forms.Control.MousePosition);
			
			// Everything is hidden first, separators included, so a click on empty space or on a
			// node with no allowed actions shows no items.
			foreach(MenuItem m in treeMenu.MenuItems)
			{
				m.Visible=false;	
			}
			
			// Stored in ContextMenuApp.CurNode for the menu-item handlers; GetNodeAt returns null
			// on empty space, and the cast keeps that null.
			ContextMenuApp.CurNode=(UNode)treeView.GetNodeAt(pt);
			if(ContextMenuApp.CurNode==null)
			{
				return;
			}
			
			DelFolderI.Visible=ContextMenuApp.CurNode.CanDel;
			AddFolderI.Visible=ContextMenuApp.CurNode.CanAddFolder;
			OpenI.Visible=ContextMenuApp.CurNode.CanShow;
			DetachDBI.Visible=ContextMenuApp.CurNode.CanDelFromDb;			
		}

		private void gridMenu_Popup(object sender, System.EventArgs e)
		{	
			
			Point pt=dataGrid.PointToClient(Control.MousePosition);

			// HitTest gives a negative row for headers and empty area; the items then keep
			// whatever enabled state they had before.
			if(dataGrid.HitTest(pt).Row>=0)
			{
                
				// UkazNetApp.CurrentTable must be set whenever the grid shows rows.
				AddToUserFolderI.Enabled=UkazNetApp.CurrentTable.CanAdd;
				DelFromUserFolderI.Enabled=UkazNetApp.CurrentTable.CanDelFromFolder;
				System.Windows.Forms.CurrencyManager cur = (System.Windows.Forms.CurrencyManager)this.dataGrid.BindingContext[this.dataGrid.DataSource, this.dataGrid.DataMember];
			
				
				// A right-click on an unselected row clears every selection and selects only that
				// row; a right-click on a row already selected keeps a multi-row selection.
				if (!dataGrid.IsSelected(dataGrid.HitTest(pt).Row))
				{
					for(int i=0;i<cur.Count;i++)
					{
						dataGrid.UnSelect(i);
					}
					dataGrid.Select(dataGrid.HitTest(pt).Row);
				}
				
				
			}

		}

		private void EditI_Popup(object sender, System.EventArgs e)
		{
			// All five items start disabled, so an empty or unbound grid leaves them all off.
			EditCommentI.Enabled=false;
			EditDocI.Enabled=false;
			DeleteDocI.Enabled=false;
			AddFileI.Enabled=false;
			OpenCFileI.Enabled=false;
			if(dataGrid.DataSource!=null)
			{
				System.Windows.Forms.BindingManagerBase cur = this.dataGrid.BindingContext[this.dataGrid.DataSource, this.dataGrid.DataMember];
				if (cur.Count!=0)
				{
					System.Data.DataRow dr=((System.Data.DataRowView)cur.Current).Row;
					EditCommentI.Enabled=true;
					AddFileI.Enabled=true;
					OpenCFileI.Enabled=true;
					// Only rows with a negative id can be edited or deleted. For example, id -3
					// enables all five items, while id 17 enables only comments and the two file
					// items.
					if((int)dr["id"]<0)
					{
						EditDocI.Enabled=true;
						DeleteDocI.Enabled=true;
					}
					
				}
			
			}
		}

		private void ViewCatalogI_Click(object sender, System.EventArgs e)
		{
			try
			{
				// With no data bound there is nothing to preview, so it returns without a message.
				if(dataGrid.DataSource==null)
				{
					return;
				}
    			
				printPreviewDialog1.ShowDialog();

			}
			catch(System.Exception e1)
			{
				MessageBox.Show(e1.ToString());
			}	
		}

		private void PrintCatalogI_Click(object sender, System.EventArgs e)
		{		

			
			try
			{			
				if(dataGrid.DataSource==null)
				{
					return;
				}
                
				// Prints UkazNetApp.PrintDoc, not the pd field of this form, and only after the
				// user confirms the print dialog, through the printer's controller in place of the
				// one a preview leaves on the document.
				UkazNetApp.PrintDoc.PrintController=new System.Drawing.Printing.StandardPrintController();
				if (printDialog1.ShowDialog() == DialogResult.OK)
					(UkazNetApp.PrintDoc).Print();



				
			}
			catch(System.Exception e1)
			{
				MessageBox.Show(e1.ToString());
			}
		}

		private void PageSetupI_Click(object sender, System.EventArgs e)
		{
			try
			{		
				pageSetupDialog1.ShowDialog();	               				
			}
			catch(System.Exception e1)
			{
				MessageBox.Show(e1.ToString());
			}		
		}

		/// <summary>
		/// Attached to the catalog-print submenu; printing and preview are enabled only when the
		/// grid has a data source.
		/// </summary>
		private void menuItem5_Popup(object sender, System.EventArgs e)
		{
			if(dataGrid.DataSource==null)
			{
				ViewCatalogI.Enabled=false;
				PrintCatalogI.Enabled=false;

			}
			else
			{
				ViewCatalogI.Enabled=true;
				PrintCatalogI.Enabled=true;
			}
		
		}

		private void PrintBrowserI_Click(object sender, System.EventArgs e)
		{
			try
			{
				// ExecWB needs ref arguments, so one boxed empty string is passed for both input
				// and output.
				object ol="";
				// DONTPROMPTUSER prints at once without showing the browser's print dialog.
				Browser.ExecWB(SHDocVw.OLECMDID.OLECMDID_PRINT,SHDocVw.OLECMDEXECOPT.OLECMDEXECOPT_DONTPROMPTUSER,ref ol,ref ol);
			}
			catch(System.Exception e1)
			{
				MessageBox.Show(e1.ToString());

			}
		}

		private void dataGrid_Resize(object sender, System.EventArgs e)
		{
			// Column styles are found by the mapping name "GOST"; a grid bound without that style
			// is left unchanged.
			if(dataGrid.TableStyles["GOST"]==null)
			{
				return;
			}
			int coun=dataGrid.TableStyles["GOST"].GridColumnStyles.Count;
			// The last column is widened to fill the rest of the grid. For example, a grid 648
			// wide with a 16 scrollbar gives 632; a row header of 41 plus columns of 100, 200 and
			// 150 gives 491, so the last column grows by 141 to 291. When the columns already
			// overflow, nothing shrinks.
			int gridW=dataGrid.Width-System.Windows.Forms.SystemInformation.VerticalScrollBarWidth;
			int sumW =dataGrid.TableStyles["GOST"].RowHeaderWidth;

			for(int i=0;i<coun;i++)
			{                  
				sumW +=dataGrid.TableStyles["GOST"].GridColumnStyles[i].Width;
			}

			if(sumW < gridW)
			{
				dataGrid.TableStyles["GOST"].GridColumnStyles[coun - 1].Width+= gridW-sumW;
			}
		}

		private void AboutI_Click(object sender, System.EventArgs e)
		{
			About frmAbout=new About();
			frmAbout.ShowDialog();
		}

		private void HelpI_Click(object sender, System.EventArgs e)
		{
			// Process.Start opens the file with its associated program; when the help file is
			// missing, readme.rtf in the same root is opened instead.
			if(System.IO.File.Exists(UkazNetApp.RootPath+"\\HELP\\GALVODEX.HLP"))
			{
				 System.Diagnostics.Process.Start(UkazNetApp.RootPath+"\\HELP\\GALVODEX.HLP");
			}
			else
			{
                System.Diagnostics.Process.Start(UkazNetApp.RootPath+"\\readme.rtf");
			}
	
		}

		private void HomePageI_Click(object sender, System.EventArgs e)
		{			   
			 // Starts Internet Explorer on the fixed home page.
			 System.Diagnostics.Process.Start("IExplore.exe","http://www.galvodex.ru/ukazupdate/index.aspx");
		}

		private void PageSetupBrowserI_Click(object sender, System.EventArgs e)
		{
			try
			{
				object ol="";
				Browser.ExecWB(SHDocVw.OLECMDID.OLECMDID_PAGESETUP,SHDocVw.OLECMDEXECOPT.OLECMDEXECOPT_DONTPROMPTUSER,ref ol,ref ol);
			}
			catch(System.Exception e1)
			{
				MessageBox.Show(e1.ToString());

			}
		}

		private void PrintPreviewBrowserI_Click(object sender, System.EventArgs e)
		{
			try
			{
				object ol="";
				Browser.ExecWB(SHDocVw.OLECMDID.OLECMDID_PRINTPREVIEW,SHDocVw.OLECMDEXECOPT.OLECMDEXECOPT_DONTPROMPTUSER,ref ol,ref ol);
			}
			catch(System.Exception e1)
			{
				MessageBox.Show(e1.ToString());

			}
		}

		
		private void MainForm_Closed(object sender, System.EventArgs e)
		{
			try
			{
				IsolatedStorageFile sf=IsolatedStorageFile.GetUserStoreForAssembly();
				// FileMode.Create replaces any earlier file; the name and the Settings type must
				// match what InitForm reads.
				IsolatedStorageFileStream sfs=new IsolatedStorageFileStream("qq.xml",FileMode.Create,FileAccess.Write,sf);

				Settings sett=new Settings();
				sett.Top=this.Top;
				sett.Left=this.Left;
				sett.Height=this.Height;
				sett.Width=this.Width;

				SoapFormatter sf1=new SoapFormatter();
				sf1.Serialize(sfs,sett);

				sfs.Close();
			}
			catch(System.Exception)
			{				

			}
			
		}

		private void SupportI_Click(object sender, System.EventArgs e)
		{			   
			// Starts Internet Explorer on the fixed support page.
			System.Diagnostics.Process.Start("IExplore.exe","http://www.galvodex.ru/ukazupdate/support.aspx");
		}

	}
}
