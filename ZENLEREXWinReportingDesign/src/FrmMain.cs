/*
 * Runs the main window of a report designer: Main shows a login dialog and, on success, starts
 * this form as an MDI container that hosts ReportDesign child windows. Templates come either from
 * the server through StaticVariable.sZENLEREXWebService or from XML files. Server templates are
 * browsed in a solution tree, built by OpenItenmenuItem_Click and GroupInputQueryOperation and
 * opened by double-click. Saving goes back to the server or out to a file. CurrentReportDesign is
 * the shared state: the Enter and GotFocus handlers set it, Closed clears it, and the toolbar,
 * toolbox, element combo and property grid all act on it. The docking windows exist only after
 * Load has run ManagerInitialize.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.IO;

using ZENLEREX.Win.Common;

using Crownwood.Magic;
using Crownwood.Magic.Common;
using Crownwood.Magic.Docking;
using Crownwood.Magic.Menus;

using ZENLEREX.Win.Reporting.Basics;
using ZENLEREX.Win.Reporting.Basics.ElementList;
using ZENLEREX.Win.Reporting.Basics.Cartography;
using ZENLEREX.Win.Reporting.Basics.Sections;
using ZENLEREX.Win.Reporting.Export;
using ZENLEREX.Win.LoginDesktop;


namespace ZENLEREX.Win.Reporting.Design
{
	/// <summary>
	/// MDI parent that owns the menus, toolbars, status bar and docking panels, and routes their
	/// commands to whichever ReportDesign child is current.
	/// </summary>
	public class FrmMain : System.Windows.Forms.Form
	{
		private MainMenu mainMenu1;
		private MenuItem menuItem1;
		private System.ComponentModel.IContainer components;
		private MenuItem menuItem4;
		private MenuItem ExitmenuItem;
		private MenuItem ClosemenuItem;
		private MenuItem menuItem5;
		private MenuItem CloseAllmenuItem;
		private MenuItem menuItem6;
		private MenuItem menuItem9;
		private StatusBar InfoBar;
		private StatusBarPanel ConnectStatusBarPanel;
		private StatusBarPanel ConnectInfoBarPanel;
		private StatusBarPanel UserBarPanel;
		private StatusBarPanel DateBarPanel;
		private ImageList TreeVImageList;
		private ContextMenu tvcontextMenu;
		public PropertyGrid propertyGrid1;
		private ToolBarButton OpenButton;
		private ToolBarButton SaveButton;
		private ToolBarButton AllSaveButton;
		private ToolBarButton toolBarButton1;
		private ToolBarButton TopsButton;
		private ToolBarButton BottomsButton;
		private ToolBarButton LeftsButton;
		private ToolBarButton RightsButton;
		private ToolBarButton toolBarButton14;
		private ToolBarButton HeightButton;
		private ToolBarButton WidthButton;
		private ToolBarButton BothButton;
		private ToolBarButton toolBarButton15;
		private ToolBarButton LevelMediacyButton;
		private ToolBarButton FrontButton;
		private ToolBarButton LockButton;
		private ToolBarButton toolBarButton16;
		private Panel toolBarPanel;
		private ToolBarButton toolBarButton2;
		private ImageList ToolBarimageList;
		private MenuItem OpenItenmenuItem;
		private ToolBar MintoolBar;
		private MenuItem PropertyWindowsItem;
		private MenuItem menuItem14;
		/// <summary>
		/// Stays null until FrmMin_Load calls ManagerInitialize, so the view-menu handlers rely on
		/// Load having run.
		/// </summary>
		private DockingManager _manager = null;
		/// <summary>
		/// The three Content fields are filled together in ManagerInitialize and are later used to
		/// re-show a closed docking window.
		/// </summary>
		private Content cPropertyWindows;
		private Content cSolutionsWindows;
		private Content cToolsWindows;
		private MenuItem SolutionsItem;
		private MenuItem NewWindowsmenuItem;
		public ComboBox cbObjList;
		private MenuItem mPrintPreview;
		/// <summary>
		/// Solution tree with four levels: the root (image 0), systems (image 1, tag "I_"+code),
		/// groups (image 2, tag group code) and reports (image 3, tag report code).
		/// </summary>
		TreeView tv = new TreeView();
		private MenuItem mOpenReport;
		private MenuItem mReportProperty;
		private MenuItem mNewReport;
		private MenuItem mDeleteReport;
		private MenuItem mNewReportWizardGroup;
		private MenuItem LoginCommand;
		private Panel panTools;
		private Panel panProperty;
		private ToolBar ToolsBox;
		private ImageList ToolsBoximageList;
		private ToolBarButton InsertFinger;
		private ToolBarButton InsertLine;
		private ToolBarButton InsertHorizontalLine;
		private ToolBarButton InsertVerticalLine;
		private ToolBarButton InsertLabel;
		private ToolBarButton InsertField;
		private ToolBarButton PrintPreviewButton;
		private ToolBarButton InsertGrid;
		private MenuItem menuItem2;
		private MenuItem SavemenuItem;
		private MenuItem SaveFilemenuItem;
		private MenuItem mItemCascade;
		private MenuItem mItemTileHorizontal;
		private MenuItem mItemTileVertical;
		private MenuItem menuItem11;
		private MenuItem miMdiLayout;
		private MenuItem miHelp;
		private MenuItem mItemHelpAbout;
		private MenuItem mItemHelpTopic;
		private MenuItem ToolsItem;
		private MenuItem ImportmenuItem;
		private MenuItem menuItem3;
		private ToolBarButton BachButton;
		/// <summary>
		/// Backing field for CurrentReportDesign. The property setter also resets the toolbox,
		/// element combo and property grid, so code outside that property and the delete handler
		/// should not assign this field.
		/// </summary>
		private ReportDesign _CurrentReportDesign;
		/// <summary>
		/// The status bar texts are filled after InitializeComponent, because the panels do not
		/// exist until then; the user and date come from the values StaticVariable holds after
		/// login.
		/// </summary>
		public FrmMain(string sConnectInfo)
		{
			//
			// Windows 窗体设计器支持所必需的
			//
			InitializeComponent();

			// The connection text comes from the caller; Main passes FrmLogin.ConnectInfo.
			ConnectInfoBarPanel.Text=sConnectInfo;
			UserBarPanel.Text="用户:"+StaticVariable.OperationUserCode+"-"+StaticVariable.OperationUserName;
			DateBarPanel.Text="操作日期:"+StaticVariable.NewDateTime.ToString("yyyy-MM-dd");
			this.Text=StaticVariable.sPrintDesignTitle;
		}
		
		/// <summary>
		/// 应用程序的主入口点。
		/// </summary>
        [STAThread]
		static void Main() 
		{
			
			// Set before the login dialog opens so the login knows which desktop client is
			// calling.
			StaticVariable.LoginType=2;

			FrmLogin frmLogin=new FrmLogin();
			frmLogin.ShowDialog();
			// The main form is started only after a successful login; closing the dialog otherwise
			// ends the program.
			if(frmLogin.LoginOK)
				Application.Run(new FrmMain(frmLogin.ConnectInfo));
		}
		/// <summary>
		/// 清理所有正在使用的资源。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only managed components such as the image lists are released here; the child windows
			// are handled by the form itself.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows 窗体设计器生成的代码
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FrmMain));
			this.mainMenu1 = new MainMenu();
			this.menuItem1 = new MenuItem();
			this.NewWindowsmenuItem = new MenuItem();
			this.OpenItenmenuItem = new MenuItem();
			this.menuItem4 = new MenuItem();
			this.ClosemenuItem = new MenuItem();
			this.menuItem2 = new MenuItem();
			this.SavemenuItem = new MenuItem();
			this.SaveFilemenuItem = new MenuItem();
			this.menuItem5 = new MenuItem();
			this.LoginCommand = new MenuItem();
			this.ExitmenuItem = new MenuItem();
			this.menuItem6 = new MenuItem();
			this.mPrintPreview = new MenuItem();
			this.mNewReportWizardGroup = new MenuItem();
			this.menuItem14 = new MenuItem();
			this.SolutionsItem = new MenuItem();
			this.PropertyWindowsItem = new MenuItem();
			this.ToolsItem = new MenuItem();
			this.miMdiLayout = new MenuItem();
			this.mItemCascade = new MenuItem();
			this.mItemTileHorizontal = new MenuItem();
			this.mItemTileVertical = new MenuItem();
			this.menuItem11 = new MenuItem();
			this.CloseAllmenuItem = new MenuItem();
			this.miHelp = new MenuItem();
			this.mItemHelpTopic = new MenuItem();
			this.menuItem9 = new MenuItem();
			this.mItemHelpAbout = new MenuItem();
			this.ToolBarimageList = new ImageList(this.components);
			this.InfoBar = new StatusBar();
			this.ConnectStatusBarPanel = new StatusBarPanel();
			this.ConnectInfoBarPanel = new StatusBarPanel();
			this.UserBarPanel = new StatusBarPanel();
			this.DateBarPanel = new StatusBarPanel();
			this.TreeVImageList = new ImageList(this.components);
			this.tvcontextMenu = new ContextMenu();
			this.mNewReport = new MenuItem();
			this.mDeleteReport = new MenuItem();
			this.mOpenReport = new MenuItem();
			this.mReportProperty = new MenuItem();
			this.toolBarPanel = new Panel();
			this.MintoolBar = new ToolBar();
			this.toolBarButton2 = new ToolBarButton();
			this.OpenButton = new ToolBarButton();
			this.SaveButton = new ToolBarButton();
			this.AllSaveButton = new ToolBarButton();
			this.toolBarButton1 = new ToolBarButton();
			this.TopsButton = new ToolBarButton();
			this.BottomsButton = new ToolBarButton();
			this.LeftsButton = new ToolBarButton();
			this.RightsButton = new ToolBarButton();
			this.toolBarButton14 = new ToolBarButton();
			this.HeightButton = new ToolBarButton();
			this.WidthButton = new ToolBarButton();
			this.BothButton = new ToolBarButton();
			this.toolBarButton15 = new ToolBarButton();
			this.LevelMediacyButton = new ToolBarButton();
			this.FrontButton = new ToolBarButton();
			this.BachButton = new ToolBarButton();
			this.LockButton = new ToolBarButton();
			this.toolBarButton16 = new ToolBarButton();
			this.PrintPreviewButton = new ToolBarButton();
			this.panProperty = new Panel();
			this.propertyGrid1 = new PropertyGrid();
			this.cbObjList = new ComboBox();
			this.panTools = new Panel();
			this.ToolsBox = new ToolBar();
			this.InsertFinger = new ToolBarButton();
			this.InsertLabel = new ToolBarButton();
			this.InsertField = new ToolBarButton();
			this.InsertHorizontalLine = new ToolBarButton();
			this.InsertVerticalLine = new ToolBarButton();
			this.InsertLine = new ToolBarButton();
			this.InsertGrid = new ToolBarButton();
			this.ToolsBoximageList = new ImageList(this.components);
			this.ImportmenuItem = new MenuItem();
			this.menuItem3 = new MenuItem();

			this.ConnectStatusBarPanel.BeginInit();
			this.ConnectInfoBarPanel.BeginInit();
			this.UserBarPanel.BeginInit();
			this.DateBarPanel.BeginInit();
			this.toolBarPanel.SuspendLayout();
			this.panProperty.SuspendLayout();
			this.panTools.SuspendLayout();
			this.SuspendLayout();
			// 
			// mainMenu1
			// 
			this.mainMenu1.MenuItems.AddRange(new MenuItem[] {
																 this.menuItem1,
																 this.menuItem6,																 
																 this.miMdiLayout,
																 this.miHelp});
			// 
			// menuItem1
			// 
			this.menuItem1.Index = 0;
			this.menuItem1.MenuItems.AddRange(new MenuItem[] {
																 this.NewWindowsmenuItem,
																 this.OpenItenmenuItem,
																 this.menuItem4,
																 this.ClosemenuItem,
																 this.menuItem2,
																 this.SavemenuItem,
																 this.SaveFilemenuItem,
																 this.menuItem3,
																 this.ImportmenuItem,
																 this.menuItem5,
																 this.LoginCommand,
																 this.ExitmenuItem});
			this.menuItem1.Text = "文件(&F)";
			// 
			// NewWindowsmenuItem
			// 
			this.NewWindowsmenuItem.Index = 0;
			this.NewWindowsmenuItem.Shortcut = System.Windows.Forms.Shortcut.CtrlN;
			this.NewWindowsmenuItem.Text = "新建";
			this.NewWindowsmenuItem.Visible=false;
			// 
			// OpenItenmenuItem
			// 
			this.OpenItenmenuItem.Index = 1;
			this.OpenItenmenuItem.Text = "打开";
			this.OpenItenmenuItem.Click+=new System.EventHandler(this.OpenItenmenuItem_Click);
			// 
			// menuItem4
			// 
			this.menuItem4.Index = 2;
			this.menuItem4.Text = "-";
			// 
			// ClosemenuItem
			// 
			this.ClosemenuItem.Index = 3;
			this.ClosemenuItem.Shortcut = System.Windows.Forms.Shortcut.CtrlC;
			this.ClosemenuItem.Text = "关闭";
			this.ClosemenuItem.Click+=new EventHandler(ClosemenuItem_Click);
			// 
			// menuItem2
			// 
			this.menuItem2.Index = 4;
			this.menuItem2.Text = "-";
			// 
			// SavemenuItem
			// 
			this.SavemenuItem.Index = 5;
			this.SavemenuItem.Shortcut = System.Windows.Forms.Shortcut.CtrlS;
			this.SavemenuItem.Text = "保存";
			this.SavemenuItem.Click+=delegate{SaveReportTemplateFile();};
			// 
			// SaveFilemenuItem
			// 
			this.SaveFilemenuItem.Index = 6;
			this.SaveFilemenuItem.Text = "另存为文件";
			this.SaveFilemenuItem.Click+=new EventHandler(MenuItem_Click);
			//
			// menuItem5
			// 
			this.menuItem5.Index = 9;
			this.menuItem5.Text = "-";
			// 
			// LoginCommand
			// 
			this.LoginCommand.Index = 10;
			this.LoginCommand.Text = "注销";
			this.LoginCommand.Click+=new System.EventHandler(this.LoginCommand_Click);
			//
			// ExitmenuItem
			// 
			this.ExitmenuItem.Index = 11;
			this.ExitmenuItem.Text = "退出(&X)";
			this.ExitmenuItem.Click+=new EventHandler(ExitmenuItem_Click);
			// 
			// menuItem6
			// 
			this.menuItem6.Index = 1;
			this.menuItem6.MenuItems.AddRange(new MenuItem[] {
																 this.mPrintPreview,
																 this.mNewReportWizardGroup,
																 this.menuItem14,
																 this.SolutionsItem,
																 this.PropertyWindowsItem,
																 this.ToolsItem});
			this.menuItem6.Text = "视图(&V)";
			
			// 
			//mPrintPreview
			//
			this.mPrintPreview.Index=0;
			this.mPrintPreview.Text="预览";
			this.mPrintPreview.Visible=false;
			this.mPrintPreview.Click+=new EventHandler(mPrintPreview_Click);
			// 
			// mNewReportWizardGroup
			// 
			this.mNewReportWizardGroup.Index = 1;
			this.mNewReportWizardGroup.Text = "批报表生成向导";
			this.mNewReportWizardGroup.Click+=new EventHandler(mNewReportWizardGroup_Click);
			// 
			// menuItem14
			// 
			this.menuItem14.Index = 2;
			this.menuItem14.Text = "-";
			// 
			// SolutionsItem
			// 
			this.SolutionsItem.Index = 3;
			this.SolutionsItem.Text = "解决方案资源管理器";
			this.SolutionsItem.Click+=new System.EventHandler(SolutionsItem_Click);
			// 
			// PropertyWindowsItem
			// 
			this.PropertyWindowsItem.Index = 4;
			this.PropertyWindowsItem.Text = "属性窗口";
			this.PropertyWindowsItem.Click+=new System.EventHandler(this.PropertyWindowsItem_Click);
			// 
			// ToolsItem
			// 
			this.ToolsItem.Index = 5;
			this.ToolsItem.Text = "工具箱";
			this.ToolsItem.Click+=new EventHandler(this.ToolsItem_Click);
			// 
			//miMdiLayout
			// 
			this.miMdiLayout.Index = 2;
			this.miMdiLayout.MdiList = true;
			this.miMdiLayout.MenuItems.AddRange(new MenuItem[] {
																   this.mItemCascade,
																   this.mItemTileHorizontal,
																   this.mItemTileVertical,
																   this.menuItem11,
																   this.CloseAllmenuItem});
			this.miMdiLayout.Text = "窗口(&W)";
			// 
			// mItemCascade
			// 
			this.mItemCascade.Index = 0;
			this.mItemCascade.Text = "层叠(&C)";
			this.mItemCascade.Click+=new System.EventHandler(this.miMdiLayout_Click);
			// 
			// mItemTileHorizontal
			// 
			this.mItemTileHorizontal.Index = 1;
			this.mItemTileHorizontal.Text = "水平平铺(&H)";
			this.mItemTileHorizontal.Click+=new System.EventHandler(this.miMdiLayout_Click);
			// 
			// mItemTileVertical
			// 
			this.mItemTileVertical.Index = 2;
			this.mItemTileVertical.Text = "垂直平铺(&V)";
			this.mItemTileVertical.Click+=new System.EventHandler(this.miMdiLayout_Click);
			// 
			// menuItem11
			// 
			this.menuItem11.Index = 3;
			this.menuItem11.Text = "-";
			// 
			// CloseAllmenuItem
			// 
			this.CloseAllmenuItem.Index = 4;
			this.CloseAllmenuItem.Text = "关闭全部(&T)";
			this.CloseAllmenuItem.Click+=new EventHandler(CloseAllmenuItem_Click);
			// 
			// miHelp
			// 
			this.miHelp.Index = 3;
			this.miHelp.MenuItems.AddRange(new MenuItem[] {
															  this.mItemHelpTopic,
															  this.menuItem9,
															  this.mItemHelpAbout
														  });
			this.miHelp.Text = "帮助(&H)";
			// 
			// mItemHelpTopic
			// 
			this.mItemHelpTopic.Index = 0;
			this.mItemHelpTopic.Text = "帮助主题";
			this.mItemHelpTopic.Click+=new System.EventHandler(this.miHelp_Click);
			// 
			// menuItem9
			// 
			this.menuItem9.Index = 1;
			this.menuItem9.Text = "-";
			// 
			// mItemHelpAbout
			// 
			this.mItemHelpAbout.Index = 2;
			this.mItemHelpAbout.Text = "关于";
			this.mItemHelpAbout.Click+=new System.EventHandler(this.miHelp_Click);
			// 
			// ToolBarimageList
			// 
			this.ToolBarimageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth24Bit;
			this.ToolBarimageList.ImageSize = new System.Drawing.Size(20, 20);
			this.ToolBarimageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ToolBarimageList.ImageStream")));
			this.ToolBarimageList.TransparentColor = System.Drawing.Color.FromArgb(((System.Byte)(213)), ((System.Byte)(221)), ((System.Byte)(231)));
			// 
			// InfoBar
			// 
			this.InfoBar.Location = new System.Drawing.Point(0, 258);
			this.InfoBar.Name = "InfoBar";
			this.InfoBar.Panels.AddRange(new StatusBarPanel[] {
																  this.ConnectStatusBarPanel,
																  this.ConnectInfoBarPanel,
																  this.UserBarPanel,
																  this.DateBarPanel});
			this.InfoBar.ShowPanels = true;
			this.InfoBar.Size = new System.Drawing.Size(544, 24);
			this.InfoBar.TabIndex = 34;
			// 
			// ConnectStatusBarPanel
			// 
			this.ConnectStatusBarPanel.Icon =((System.Drawing.Icon)(resources.GetObject("ConnectStatusBarPanel.Icon")));
			this.ConnectStatusBarPanel.Text="完毕";
			// 
			// ConnectInfoBarPanel
			// 
			this.ConnectInfoBarPanel.Width = 420;
			// 
			// UserBarPanel
			// 
			this.UserBarPanel.Width = 150;
			// 
			// DateBarPanel
			// 
			this.DateBarPanel.Alignment = System.Windows.Forms.HorizontalAlignment.Center;
			this.DateBarPanel.Width = 1000;
			// 
			// TreeVImageList
			// 
			this.TreeVImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth24Bit;
			this.TreeVImageList.ImageSize = new System.Drawing.Size(16, 16);
			this.TreeVImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("TreeVImageList.ImageStream")));
			this.TreeVImageList.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// tvcontextMenu
			// 
			this.tvcontextMenu.MenuItems.AddRange(new MenuItem[] {
																	 this.mNewReport,
																	 this.mDeleteReport,
																	 this.mOpenReport,
																	 this.mReportProperty});
			this.tvcontextMenu.Popup+=new EventHandler(tvcontextMenu_Popup);
			// 
			// mNewReport
			// 
			this.mNewReport.Index = 0;
			this.mNewReport.ShowShortcut = false;
			this.mNewReport.Text = "新建报表";
			this.mNewReport.Visible = false;
			this.mNewReport.Click+=new EventHandler(tvcontextMenuItem_Click);
			// 
			// mDeleteReport
			// 
			this.mDeleteReport.Index = 1;
			this.mDeleteReport.Text = "删除报表";
			this.mDeleteReport.Visible = false;
			this.mDeleteReport.Click+=new EventHandler(tvcontextMenuItem_Click);
			// 
			// mOpenReport
			// 
			this.mOpenReport.Index = 2;
			this.mOpenReport.Text = "打开";
			this.mOpenReport.Visible = false;
			// 
			// mReportProperty
			// 
			this.mReportProperty.Index = 3;
			this.mReportProperty.Text = "属性";
			this.mReportProperty.Visible = false;
			// 
			// toolBarPanel
			// 
			this.toolBarPanel.Controls.Add(this.MintoolBar);
			this.toolBarPanel.Dock = System.Windows.Forms.DockStyle.Top;
			this.toolBarPanel.Location = new System.Drawing.Point(0, 0);
			this.toolBarPanel.Name = "toolBarPanel";
			this.toolBarPanel.Size = new System.Drawing.Size(544, 32);
			this.toolBarPanel.TabIndex = 36;
			// 
			// MintoolBar
			// 
			this.MintoolBar.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right));
			this.MintoolBar.Appearance = System.Windows.Forms.ToolBarAppearance.Flat;
			this.MintoolBar.Buttons.AddRange(new ToolBarButton[] {
																	 this.toolBarButton2,
																	 this.OpenButton,
																	 this.SaveButton,
																	 this.AllSaveButton,
																	 this.toolBarButton1,
																	 this.TopsButton,
																	 this.BottomsButton,
																	 this.LeftsButton,
																	 this.RightsButton,
																	 this.toolBarButton14,
																	 this.HeightButton,
																	 this.WidthButton,
																	 this.BothButton,
																	 this.toolBarButton15,
																	 this.LevelMediacyButton,
																	 this.FrontButton,
																	 this.BachButton,
																	 this.LockButton,
																	 this.toolBarButton16,
																	 this.PrintPreviewButton});
			this.MintoolBar.Dock = System.Windows.Forms.DockStyle.None;
			this.MintoolBar.DropDownArrows = true;
			this.MintoolBar.ImageList = this.ToolBarimageList;
			this.MintoolBar.Location = new System.Drawing.Point(0, 0);
			this.MintoolBar.Name = "MintoolBar";
			this.MintoolBar.ShowToolTips = true;
			this.MintoolBar.Size = new System.Drawing.Size(544, 32);
			this.MintoolBar.TabIndex = 15;
			this.MintoolBar.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.MintoolBar_ButtonClick);
			// 
			// toolBarButton2
			// 
			this.toolBarButton2.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// OpenButton
			// 
			this.OpenButton.ImageIndex = 0;
			this.OpenButton.Tag = "OpenButton";
			this.OpenButton.ToolTipText = "打开";
			// 
			// SaveButton
			// 
			this.SaveButton.ImageIndex = 1;
			this.SaveButton.Tag = "SaveButton";
			// 
			// AllSaveButton
			// 
			this.AllSaveButton.ImageIndex = 2;
			this.AllSaveButton.Tag = "AllSaveButton";
			this.AllSaveButton.ToolTipText = "全部保存";
			this.AllSaveButton.Visible = false;
			// 
			// toolBarButton1
			// 
			this.toolBarButton1.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// TopsButton
			// 
			this.TopsButton.ImageIndex = 7;
			this.TopsButton.Tag = "TopsButton";
			this.TopsButton.ToolTipText = "顶部对齐";
			// 
			// BottomsButton
			// 
			this.BottomsButton.ImageIndex = 10;
			this.BottomsButton.Tag = "BottomsButton";
			this.BottomsButton.ToolTipText = "底部对齐";
			// 
			// LeftsButton
			// 
			this.LeftsButton.ImageIndex = 14;
			this.LeftsButton.Tag = "LeftsButton";
			this.LeftsButton.ToolTipText = "左部对齐";
			// 
			// RightsButton
			// 
			this.RightsButton.ImageIndex = 11;
			this.RightsButton.Tag = "RightsButton";
			this.RightsButton.ToolTipText = "右部对齐";
			// 
			// toolBarButton14
			// 
			this.toolBarButton14.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// HeightButton
			// 
			this.HeightButton.ImageIndex = 4;
			this.HeightButton.Tag = "HeightButton";
			this.HeightButton.ToolTipText = "高度相同";
			// 
			// WidthButton
			// 
			this.WidthButton.ImageIndex = 6;
			this.WidthButton.Tag = "WidthButton";
			this.WidthButton.ToolTipText = "宽度相同";
			// 
			// BothButton
			// 
			this.BothButton.ImageIndex = 3;
			this.BothButton.Tag = "BothButton";
			this.BothButton.ToolTipText = "大小相同";
			// 
			// toolBarButton15
			// 
			this.toolBarButton15.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// LevelMediacyButton
			// 
			this.LevelMediacyButton.ImageIndex = 8;
			this.LevelMediacyButton.Tag = "LevelMediacyButton";
			this.LevelMediacyButton.ToolTipText = "水平居中";
			// 
			// FrontButton
			// 
			this.FrontButton.ImageIndex = 13;
			this.FrontButton.Tag = "FrontButton";
			this.FrontButton.ToolTipText = "置于顶部";
			// 
			// BachButton
			// 
			this.BachButton.ImageIndex = 12;
			this.BachButton.Tag = "BachButton";
			this.BachButton.ToolTipText = "置于底部";
			// 
			// LockButton
			// 
			this.LockButton.ImageIndex = 9;
			this.LockButton.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
			this.LockButton.Tag = "LockButton";
			this.LockButton.ToolTipText = "锁定控件";
			// 
			// toolBarButton16
			// 
			this.toolBarButton16.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// PrintPreviewButton
			// 
			this.PrintPreviewButton.ImageIndex = 15;
			this.PrintPreviewButton.Tag = "PrintPreviewButton";
			this.PrintPreviewButton.ToolTipText = "预览";
			//
			// panProperty
			// 
			this.panProperty.Controls.Add(this.propertyGrid1);
			this.panProperty.Controls.Add(this.cbObjList);
			this.panProperty.Location = new System.Drawing.Point(0,32);
			this.panProperty.Name = "panProperty";
			this.panProperty.Size = new System.Drawing.Size(168, 225);
			this.panProperty.TabIndex = 37;
			// 
			// propertyGrid1
			// 
			this.propertyGrid1.CommandsVisibleIfAvailable = true;
			this.propertyGrid1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.propertyGrid1.LargeButtons = false;
			this.propertyGrid1.LineColor = System.Drawing.SystemColors.ScrollBar;
			this.propertyGrid1.Location = new System.Drawing.Point(0, 20);
			this.propertyGrid1.Name = "propertyGrid1";
			this.propertyGrid1.Size = new System.Drawing.Size(168, 205);
			this.propertyGrid1.TabIndex = 33;
			this.propertyGrid1.Text = "propertyGrid1";
			this.propertyGrid1.ViewBackColor = System.Drawing.SystemColors.Window;
			this.propertyGrid1.ViewForeColor = System.Drawing.SystemColors.WindowText;
			this.propertyGrid1.PropertyValueChanged+=new System.Windows.Forms.PropertyValueChangedEventHandler(this.propertyGrid1_PropertyValueChanged);
			// 
			// cbObjList
			// 
			this.cbObjList.Dock = System.Windows.Forms.DockStyle.Top;
			this.cbObjList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbObjList.Location = new System.Drawing.Point(0, 0);
			this.cbObjList.Name = "cbObjList";
			this.cbObjList.Size = new System.Drawing.Size(168, 20);
			this.cbObjList.Sorted = true;
			this.cbObjList.TabIndex = 32;
			this.cbObjList.SelectionChangeCommitted+=new EventHandler(cbObjList_SelectionChangeCommitted);
			// 
			// panTools
			// 
			this.panTools.AutoScroll = true;
			this.panTools.Controls.Add(this.ToolsBox);
			this.panTools.Location = new System.Drawing.Point(200, 64);
			this.panTools.Name = "panTools";
			this.panTools.Size = new System.Drawing.Size(120, 176);
			this.panTools.TabIndex = 39;
			// 
			// ToolsBox
			// 
			this.ToolsBox.Appearance = System.Windows.Forms.ToolBarAppearance.Flat;
			this.ToolsBox.Buttons.AddRange(new ToolBarButton[] {
																   this.InsertFinger,
																   this.InsertLabel,
																   this.InsertField,
																   this.InsertHorizontalLine,
																   this.InsertVerticalLine,
																   this.InsertLine,
																   this.InsertGrid});
			this.ToolsBox.ButtonSize = new System.Drawing.Size(80, 22);
			this.ToolsBox.Divider = false;
			this.ToolsBox.Dock = System.Windows.Forms.DockStyle.None;
			this.ToolsBox.DropDownArrows = true;
			this.ToolsBox.Enabled = false;
			this.ToolsBox.ImageList = this.ToolsBoximageList;
			this.ToolsBox.Location = new System.Drawing.Point(8, 8);
			this.ToolsBox.Name = "ToolsBox";
			this.ToolsBox.ShowToolTips = true;
			this.ToolsBox.Size = new System.Drawing.Size(96, 158);
			this.ToolsBox.TabIndex = 0;
			this.ToolsBox.TextAlign = System.Windows.Forms.ToolBarTextAlign.Right;
			this.ToolsBox.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.ToolsBox_ButtonClick);
			// 
			// InsertFinger
			// 
			this.InsertFinger.ImageIndex = 0;
			this.InsertFinger.Pushed = true;
			this.InsertFinger.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
			this.InsertFinger.Text = "指针";
			// 
			// InsertLabel
			// 
			this.InsertLabel.ImageIndex = 1;
			this.InsertLabel.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
			this.InsertLabel.Text = "标签";
			// 
			// InsertField
			// 
			this.InsertField.ImageIndex = 2;
			this.InsertField.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
			this.InsertField.Text = "字段";
			// 
			// InsertHorizontalLine
			// 
			this.InsertHorizontalLine.ImageIndex = 3;
			this.InsertHorizontalLine.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
			this.InsertHorizontalLine.Text = "横线";
			// 
			// InsertVerticalLine
			// 
			this.InsertVerticalLine.ImageIndex = 4;
			this.InsertVerticalLine.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
			this.InsertVerticalLine.Text = "竖线";
			// 
			// InsertLine
			// 
			this.InsertLine.ImageIndex = 5;
			this.InsertLine.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
			this.InsertLine.Text = "斜线";
			// 
			// InsertGrid
			// 
			this.InsertGrid.ImageIndex = 6;
			this.InsertGrid.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
			this.InsertGrid.Text = "网格";
			// 
			// ToolsBoximageList
			// 
			this.ToolsBoximageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth24Bit;
			this.ToolsBoximageList.ImageSize = new System.Drawing.Size(16, 16);
			this.ToolsBoximageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ToolsBoximageList.ImageStream")));
			this.ToolsBoximageList.TransparentColor = System.Drawing.Color.FromArgb(((System.Byte)(213)), ((System.Byte)(221)), ((System.Byte)(231)));
			// 
			// ImportmenuItem
			// 
			this.ImportmenuItem.Index = 8;
			this.ImportmenuItem.Text = "引入文件";
			this.ImportmenuItem.Click+=new EventHandler(ImportmenuItem_Click);
			// 
			// menuItem3
			// 
			this.menuItem3.Index = 7;
			this.menuItem3.Text="-";			
			// 
			// FrmMain
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.ClientSize = new System.Drawing.Size(544, 282);
			this.Controls.Add(this.panTools);
			this.Controls.Add(this.panProperty);
			this.Controls.Add(this.toolBarPanel);
			this.Controls.Add(this.InfoBar);
			base.Icon=((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.IsMdiContainer = true;
			this.Menu = this.mainMenu1;
			this.Name = "FrmMain";
			this.Text = "新世纪/ERP.net[报表设计工具]";
			this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
			this.Load += new System.EventHandler(this.FrmMin_Load);
			this.Layout+=new LayoutEventHandler(FrmMin_Layout);
			this.ConnectStatusBarPanel.EndInit();
			this.ConnectInfoBarPanel.EndInit();
			this.UserBarPanel.EndInit();
			this.DateBarPanel.EndInit();
			this.toolBarPanel.ResumeLayout(false);
			this.panProperty.ResumeLayout(false);
			this.panTools.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// Designer window that toolbar, toolbox and menu commands act on. Assigning it keeps the
		/// element combo, property grid and toolbox in step with that window.
		/// </summary>
		public ReportDesign CurrentReportDesign
		{
			get{return _CurrentReportDesign;}
			set
			{
				// Null clears the element list and property grid and disables the toolbox, so no
				// insert tool can act without a designer.
				if(value==null)
				{
					_CurrentReportDesign=value;
					cbObjList.Items.Clear();
					this.propertyGrid1.SelectedObjects=null;
					this.ToolsBox.Enabled=false;
				}
				else
				{	
					this.ToolsBox.Enabled=true;

					// The element list and property grid are rebuilt only when a different
					// designer becomes current; re-entering the same window keeps the list and
					// selection as they are.
					if(_CurrentReportDesign!=value) 
					{
						_CurrentReportDesign=value;
						cbObjList.Items.Clear();
						// SelectAllElement returns a mix of objects; only BaseElement instances
						// and objects whose type is exactly Section are listed, so an object of a
						// Section subclass is not added.
						ArrayList alElement=_CurrentReportDesign.SelectAllElement();
						foreach(object e in alElement)
						{
							if(e is BaseElement) AddElementComList(e as BaseElement);
							else if(e.GetType()==typeof(Section)) AddElementComList(e as Section);
						}
						propertyGrid1.SelectedObject=null;
						// The object this call returns is ignored here, unlike in
						// cbObjList_SelectionChangeCommitted, so the grid stays empty.
						CurrentReportDesign.SelectElement(string.Empty);
					}
				}
			}
		}
		private void ManagerInitialize()
		{
			// The manager is bound to this form with the IDE look, and it must exist before any
			// Contents.Add call below.
			_manager = new DockingManager(this,VisualStyle.IDE);

			tv.ImageList=TreeVImageList;
			// Every node created in this form sets its own SelectedImageIndex, so this default
			// applies only to nodes that do not.
			tv.SelectedImageIndex=2;
			tv.ContextMenu=tvcontextMenu;
			tv.ShowRootLines=false;
			tv.FullRowSelect=true;
			// Children are ordered by text, so the order nodes are added in does not decide the
			// order they are shown in.
			tv.Sorted=true;
			tv.DoubleClick+=new EventHandler(tv_DoubleClick);
			
			
			// Wrapping the tree and the two panels in Contents hands them to the docking manager;
			// they are not docked until AddContentWithState is called.
			this.cSolutionsWindows = _manager.Contents.Add(tv,"解决方案资源管理器");
			this.cPropertyWindows = _manager.Contents.Add(panProperty,"属性");
			this.cToolsWindows = _manager.Contents.Add(panTools,"工具箱");

			// The properties window is added into the same WindowContent as the solution tree, so
			// the two share the right dock as tabs.
			WindowContent wc = _manager.AddContentWithState(this.cSolutionsWindows,State.DockRight);
			_manager.AddContentWithState(this.cToolsWindows,State.DockLeft);

			_manager.AddContentToWindowContent(this.cPropertyWindows,wc);

		}

		/// <summary>
		/// Re-shows the property window docked on the left, even though at startup it shares the
		/// right-hand dock with the solution tree.
		/// </summary>
		private void PropertyWindowsItem_Click(object sender, System.EventArgs e)
		{
			if(this.cPropertyWindows!=null)
				_manager.AddContentWithState(this.cPropertyWindows,State.DockLeft);
		}

		private void SolutionsItem_Click(object sender, System.EventArgs e)
		{
			// Tests the properties content and not the solution content; both are created together
			// in ManagerInitialize.
			if(this.cPropertyWindows!=null)
				_manager.AddContentWithState(this.cSolutionsWindows,State.DockRight);
		}

		private void ToolsItem_Click(object sender, System.EventArgs e)
		{
			if(this.cToolsWindows!=null)
				_manager.AddContentWithState(this.cToolsWindows,State.DockLeft);
		}

		private void FrmMin_Layout(object sender, LayoutEventArgs e)
		{
			// Moving the toolbar panel and then the status bar to the end of the child list makes
			// them dock first, so the docking windows and MDI area lay out inside them; the status
			// bar goes last so it claims the bottom edge before anything else.
			base.Controls.SetChildIndex(this.toolBarPanel,base.Controls.Count-1);
			base.Controls.SetChildIndex(this.InfoBar,base.Controls.Count-1);
		}

		/// <summary>
		/// Runs once, after the form's handle exists, so the docking manager can attach to a fully
		/// built form.
		/// </summary>
		private void FrmMin_Load(object sender, System.EventArgs e)
		{	
            ManagerInitialize();
			// Subscribed in Load after docking setup; these handlers switch the status icon and
			// text while a server call is running.
			StaticVariable.sZENLEREXWebService.BeginConnect += new EventHandler(this.BeginConnect);
			StaticVariable.sZENLEREXWebService.EenConnect += new EventHandler(this.EenConnect);
		}

		/// <summary>
		/// Icons are read from embedded resources by manifest name, so the resource names must
		/// match the project's res folder.
		/// </summary>
		private void BeginConnect(object sender, EventArgs e)
		{
			ConnectStatusBarPanel.Text="正在连接...";
			ConnectStatusBarPanel.Icon=CommonFunction.LoadIcon(this.GetType(),"ZENLEREX.Win.Reporting.Design.res.link2.ico");
		}

		private void EenConnect(object sender, EventArgs e)
		{
			ConnectStatusBarPanel.Text="完毕";
			ConnectStatusBarPanel.Icon=CommonFunction.LoadIcon(this.GetType(),"ZENLEREX.Win.Reporting.Design.res.link1.ico");
		}

		/// <summary>
		/// Dispatches on the button's Tag string. Separators carry no Tag and return at once. The
		/// alignment codes passed to EqualOperation are: 0 top, 1 bottom, 2 left, 3 right, 4 same
		/// height, 5 same width, 6 same size.
		/// </summary>
		private void MintoolBar_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			if(e.Button.Tag==null)return;
      			
			string s=e.Button.Tag.ToString();
			switch(s)
			{
				case "OpenButton" :
					OpenItenmenuItem_Click(null,null);
					break;
				case "TopsButton" :
					if(CurrentReportDesign!=null)
						CurrentReportDesign.EqualOperation(0);
					break;
				case "BottomsButton":
					if(CurrentReportDesign!=null)
						CurrentReportDesign.EqualOperation(1);
					break;
				case "LeftsButton":
					if(CurrentReportDesign!=null)
						CurrentReportDesign.EqualOperation(2);
					break;
				case "RightsButton":
					if(CurrentReportDesign!=null)
						CurrentReportDesign.EqualOperation(3);
					break;
				case "HeightButton":
					if(CurrentReportDesign!=null)
						CurrentReportDesign.EqualOperation(4);
					break;
				case "WidthButton":
					if(CurrentReportDesign!=null)
						CurrentReportDesign.EqualOperation(5);
					break;
				case "BothButton":
					if(CurrentReportDesign!=null)
						CurrentReportDesign.EqualOperation(6);
					break;
				case "FrontButton":
					if(CurrentReportDesign!=null)
						CurrentReportDesign.FrontOperation();
					break;
				case "BachButton":
					if(CurrentReportDesign!=null)
						CurrentReportDesign.BachOperation();
					break;
				case "SaveButton":
					SaveReportTemplateFile();
					break;
				// The designer's Lock flag is set to the toggle button's Pushed state, so the
				// button and the designer stay paired.
				case "LockButton":
					if(CurrentReportDesign!=null)
						CurrentReportDesign.Lock=LockButton.Pushed;
					break;
				case "LevelMediacyButton":
					break;
				case "PrintPreviewButton":
					mPrintPreview_Click(null,null);		
					break;
				// This tag falls through to the exit case and closes the form.
				case "UprightSpaceBetweenButton":
				case "ExitButton":
					this.Close();
					break;
			}
		}

		/// <summary>
		/// The three layout items share this handler and are told apart by their menu Text, so
		/// giving two of them the same text would send both to the first branch.
		/// </summary>
		private void miMdiLayout_Click(object sender, System.EventArgs e)
		{
			if(((MenuItem)sender).Text==mItemCascade.Text)
				LayoutMdi(MdiLayout.Cascade);
			else if(((MenuItem)sender).Text==mItemTileHorizontal.Text)
				LayoutMdi(MdiLayout.TileHorizontal);
			else if(((MenuItem)sender).Text==mItemTileVertical.Text)
				LayoutMdi(MdiLayout.TileVertical);
		}

		/// <summary>
		/// About and Help Topics are told apart by menu Text. Help sends an F1 keystroke to the
		/// focused control instead of opening a help file itself.
		/// </summary>
		private void miHelp_Click(object sender, System.EventArgs e)
		{
			if(((MenuItem)sender).Text==mItemHelpAbout.Text)
			{
				About about=new About();
				about.AboutWindowCaption=StaticVariable.sPrintDesignTitle;
				about.AboutVersionInfo=StaticVariable.sDesktopTitle+" For Windows 2000/XP/2003";
				about.AboutSystemBitmapIndex=4;

				about.ShowDialog();
			}
			else if(((MenuItem)sender).Text==mItemHelpTopic.Text)
			{
				SendKeys.Send("{F1}");
			}
		}

		private void cbObjList_SelectionChangeCommitted(object sender, System.EventArgs e)
		{
			if(CurrentReportDesign!=null)
			{
				// The combo text is passed to the designer as the element key, so it has to keep
				// the format built by AddElementComList.
				object selectedElement=CurrentReportDesign.SelectElement(cbObjList.Text);

				propertyGrid1.SelectedObject=selectedElement;
			}	

		}

		/// <summary>
		/// Any edit in the grid redraws the current designer so the change shows at once.
		/// </summary>
		private void propertyGrid1_PropertyValueChanged(object s, System.Windows.Forms.PropertyValueChangedEventArgs e)
		{
			if(CurrentReportDesign!=null) CurrentReportDesign.Refresh();
		}

		/// <summary>
		/// Any exception during export or preview is shown in a message window and is not passed
		/// on.
		/// </summary>
		private void mPrintPreview_Click(object sender, System.EventArgs e)
		{
			try
			{
				if(CurrentReportDesign!=null)
				{
					ZENLEREX.Win.Reporting.Export.ExportPrinterDocument epd=new ZENLEREX.Win.Reporting.Export.ExportPrinterDocument();
					// The template is exported first so that ReportTemplate holds the current
					// layout before it is handed to the print document.
					CurrentReportDesign.ExportReportTemplate();
					// The same exported template object is set both as the data source and as the
					// layout template of the print document.
					epd.DataSource=CurrentReportDesign.ReportTemplate;
					ZENLEREX.Win.Reporting.Export.PrintPreviewDialog ppd=new ZENLEREX.Win.Reporting.Export.PrintPreviewDialog();
					epd.ReportTemplate=CurrentReportDesign.ReportTemplate;
					ppd.Document=epd;
					
					// The preview dialog opens centred at a fixed 570x450 size and is modal to
					// this form.
					ppd.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
					ppd.Width=570;
					ppd.Height=450;
					ppd.ShowDialog(this);
				}
			}
			catch(System.Exception excp)
			{
				MessageWindow.Show(excp.Message,StaticVariable.MessageBoxTitle,MessageBoxButtons.OK,MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// After the picker closes, a non-empty selection replaces everything: all designers are
		/// closed and the tree is rebuilt from the chosen systems.
		/// </summary>
		private void OpenItenmenuItem_Click(object sender, System.EventArgs e)
		{
			FrmOpenList frmOpenList=new FrmOpenList();

			frmOpenList.ShowDialog();
			// An empty GroupInputCode means the dialog picked nothing, and the open windows and
			// tree are left alone.
			if(frmOpenList.GroupInputCode!=string.Empty)
			{
				
				CloseWindows();
				tv.Nodes.Clear();
				tv.Nodes.Add("解决方案");
				tv.Nodes[0].ImageIndex=0;
				tv.Nodes[0].SelectedImageIndex=0;

				// In each selected list row, the Text is the system's display name and SubItems[1]
				// is its code, used both in the filter and in the node tag.
				int iGroupInputCount=frmOpenList.GroupInputlistView.SelectedItems.Count;
				string s="";
				for(int i=0;i<iGroupInputCount;i++)
				{
					if(s!=string.Empty) s+=" or ";
					// Builds an OR filter, e.g. "SystemCode='A' or SystemCode='B'", with single
					// quotes doubled so codes that contain quotes stay inside the literal.
					s+="SystemCode='"+frmOpenList.GroupInputlistView.SelectedItems[i].SubItems[1].Text.Replace("'","''")+"'";

					TreeNode tnSystem=new TreeNode(frmOpenList.GroupInputlistView.SelectedItems[i].Text);
					// The "I_" prefix marks system nodes; GroupInputQueryOperation finds the
					// parent node by searching for this same prefixed tag.
					tnSystem.Tag="I_"+frmOpenList.GroupInputlistView.SelectedItems[i].SubItems[1].Text;
					tnSystem.ImageIndex=1;
					tnSystem.SelectedImageIndex=1;
					tv.Nodes[0].Nodes.Add(tnSystem);
				}
				tv.Nodes[0].Expand();
				// The server query runs only when at least one system was selected.
				if(s!=string.Empty) this.GroupInputQueryOperation(s);

			}
		}

		private void tvcontextMenu_Popup(object sender, System.EventArgs e)
		{
			if(tv.SelectedNode==null)
			{
				mNewReport.Visible=false;
				mDeleteReport.Visible=false;
				return;
			}

			// Image indexes also act as node kinds: 2 is a report group, which can create reports,
			// and 3 is a report, which can be deleted or opened.
			if(tv.SelectedNode.ImageIndex==2)
				mNewReport.Visible=true;
			else
				mNewReport.Visible=false;


			if(tv.SelectedNode.ImageIndex==3)
				mDeleteReport.Visible=true;
			else
				mDeleteReport.Visible=false;
		}

		/// <summary>
		/// Both items share this handler and are told apart by reference. mNewReport is shown by
		/// the popup only on a group node (image 2), so the selected node's Tag here is a group
		/// code.
		/// </summary>
		private void tvcontextMenuItem_Click(object sender, System.EventArgs e)
		{
			if(sender.Equals(mNewReport))
			{
				string sGroupName=tv.SelectedNode.Text;
				string sGroupCode=tv.SelectedNode.Tag.ToString();

				NewReportWizard newReportWizard=new NewReportWizard();
				// The wizard caption gets "-" and the group name appended, so the user sees which
				// group the report goes into.
				newReportWizard.Text+="-"+sGroupName;
				newReportWizard.GroupCode=sGroupCode;
				newReportWizard.GroupName=sGroupName;
				newReportWizard.ShowDialog();
				//断定是否打开了此文件
				if(newReportWizard.ReportTemplate==null) return;
				// When a window for this report code is already open, that window gets focus and
				// no second copy or tree node is added.
				if(!JudgeOpenReportDesign(newReportWizard.ReportCode)) return;

				TreeNode tnGroupInput=new TreeNode(newReportWizard.ReportCode);
				tnGroupInput.Tag=newReportWizard.ReportCode;
				tnGroupInput.ImageIndex=3;
				tnGroupInput.SelectedImageIndex=3;
				// The new report node goes under the group node that was selected when the menu
				// opened.
				tv.SelectedNode.Nodes.Add(tnGroupInput);

				OpenReportDesign(newReportWizard.ReportTemplate,newReportWizard.ReportCode,newReportWizard.GroupCode);
			}
			else if(sender.Equals(mDeleteReport))
			{
				if(tv.SelectedNode==null) return;
				if(tv.SelectedNode.Tag!=null&&tv.SelectedNode.ImageIndex==3)
				{
					string sReportCode=tv.SelectedNode.Tag.ToString();
					ReportTemplateTransact reportTemplateTransact=new ReportTemplateTransact();
					if(reportTemplateTransact.DeleteReport(sReportCode))
					{
						// The node and window are removed only after the server confirms the
						// delete, so a failed delete leaves the tree unchanged.
						tv.SelectedNode.Remove();
						CloseReportDesign(sReportCode);
					}
				}
			}
		}

		/// <summary>
		/// Only report nodes (image 3, with a tag) react. The report is fetched from the server by
		/// its code each time it is opened, not cached from the tree query.
		/// </summary>
		private void tv_DoubleClick(object sender, System.EventArgs e)
		{
			if(tv.SelectedNode==null) return;
			if(tv.SelectedNode.Tag!=null&&tv.SelectedNode.ImageIndex==3)
			{
				string sReportCode=tv.SelectedNode.Tag.ToString();
				if(!JudgeOpenReportDesign(sReportCode)) return;
				
				// The request names the server operation, and the condition table carries one
				// Name/Value pair, here ReportCode equal to the node's tag.
				DataSet dsQuery=new AccessDataSet().CreatInDataSet("Report_QueryOneOperation");
				DataTable dtCondition=new CreatorQueryConditionTable().Creator();
				DataRow drNewRow=dtCondition.NewRow();
				drNewRow["Name"]="ReportCode";
				drNewRow["Value"]=sReportCode;
				dtCondition.Rows.Add(drNewRow);
				dsQuery.Tables.Add(dtCondition);
				DataSet dsReturn=null;
				if(StaticVariable.sZENLEREXWebService.Execute(dsQuery,out dsReturn))
				{
					DataTable dt=dsReturn.Tables["System_Report"];
					if(dt==null) return;
					if(dt.Rows.Count==0) return;
					// An empty ReportFile means there is no stored template, and nothing opens.
					// Otherwise the value is Base64 XML that is decoded into a DataSet.
					if(dt.Rows[0]["ReportFile"].ToString()!=string.Empty)
					{
						// The group code is taken from the server row, not from the tree, and is
						// trimmed before it goes to the designer.
						string sGroupCode=dt.Rows[0]["GroupInputCode"].ToString().Trim();

						MemoryStream ms=new MemoryStream(Convert.FromBase64String(dt.Rows[0]["ReportFile"].ToString()));
						DataSet ds=new DataSet();
						ds.ReadXml(ms);
						OpenReportDesign(ds,sReportCode,sGroupCode);
					}
				}
				else MessageWindow.Show(dsReturn.Tables["Exception"].Rows[0]["Message"].ToString().Trim(),"新世纪/ERP.net提示信息",MessageBoxButtons.OK,MessageBoxIcon.Error);
			}
		
		}

		/// <summary>
		/// The batch wizard runs modally; the solution tree is not reloaded afterward.
		/// </summary>
		private void mNewReportWizardGroup_Click(object sender, System.EventArgs e)
		{
			NewReportWizardGroup newReportWizardGroup=new NewReportWizardGroup();
			newReportWizardGroup.ShowDialog();
		}

        /// <summary>
        /// Shows the login dialog again. Only a successful login closes the open designers and
        /// refreshes the status bar; the solution tree is left as it is.
        /// </summary>
        private void LoginCommand_Click(object sender, System.EventArgs e)
        {
            FrmLogin frmLogin = new FrmLogin();

            frmLogin.ShowDialog();
            if (frmLogin.LoginOK)
            {
                CloseWindows();
                ConnectInfoBarPanel.Text = frmLogin.ConnectInfo;
                UserBarPanel.Text = "用户:" + StaticVariable.OperationUserCode + "-" + StaticVariable.OperationUserName;
                DateBarPanel.Text = "操作日期:" + StaticVariable.NewDateTime.ToString("yyyy-MM-dd");
            }
        }

		/// <summary>
		/// The toolbox stays disabled while no designer is current (see the CurrentReportDesign
		/// setter), so this handler normally runs with a designer present.
		/// </summary>
		private void ToolsBox_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			
			// Makes the toolbox behave like a radio group: only the clicked toggle button stays
			// pushed.
			foreach(ToolBarButton tbb in ToolsBox.Buttons)
			{
				if(tbb!=e.Button)
					tbb.Pushed=false;
			}
			if(CurrentReportDesign!=null)
			{
				// Defaults to the pointer tool, so an unknown button leaves the designer in
				// selection mode.
				Element eElement=Element.Finger;
				if(e.Button.Equals(InsertFinger))
					eElement=Element.Finger;
				else if(e.Button.Equals(InsertLabel))
					eElement=Element.Label;
				else if(e.Button.Equals(InsertField))
					eElement=Element.Field;
				else if(e.Button.Equals(InsertLine))
					eElement=Element.Line;
				else if(e.Button.Equals(InsertHorizontalLine))
					eElement=Element.HorizontalLine;
				else if(e.Button.Equals(InsertVerticalLine))
					eElement=Element.VerticalLine;
				else if(e.Button.Equals(InsertGrid))
					eElement=Element.Grid;
				
				CurrentReportDesign.ChangedInsertObjectType(eElement);
			}
		}

		/// <summary>
		/// Compares menu Text to find the Save As item; other items routed here do nothing.
		/// </summary>
		private void MenuItem_Click(object sender, System.EventArgs e)
		{
			if(((MenuItem)sender).Text==SaveFilemenuItem.Text)
			{
				SaveAsReportTemplateFile();
			}
		}

		/// <summary>
		/// The combo is sorted, so entry positions change as items are added; lookups therefore go
		/// by text and never by index.
		/// </summary>
		private void AddElementComList(BaseElement bBaseElement)
		{
			// Entry format is "[section]name type". Selection lookups and
			// cbObjList_SelectionChangeCommitted depend on this text, so change all of them
			// together.
			string sSectionType="["+((Section)bBaseElement.Section).Name+"]";
			string sType=bBaseElement.GetType().Name;
			string sName=bBaseElement.Name;
			cbObjList.Items.Add(sSectionType+sName+" "+sType);
		}

		/// <summary>
		/// Section entries hold only the bracketed name, e.g. "[Header]", so they sort just before
		/// the elements of that section.
		/// </summary>
		private void AddElementComList(Section sSection)
		{
			string sSectionType="["+sSection.Name+"]";
			cbObjList.Items.Add(sSectionType);
		}

		/// <summary>
		/// Imports an XML template from disk. A read error is shown and stops the import; a file
		/// already open in another designer is refused. The new designer gets the same event wiring
		/// as OpenReportDesign, but no ReportCode or GroupCode.
		/// </summary>
		private void OpenReportTemplateFile()
		{
			System.Windows.Forms.OpenFileDialog openFileDialog=new System.Windows.Forms.OpenFileDialog(); 
			// The start folder is the process's current working directory, not necessarily the
			// program folder.
			openFileDialog.InitialDirectory=new DirectoryInfo(@".\").ToString();
			openFileDialog.Filter="All files (*.*)|*.*|xml files (*.xml)|*.xml";   
			// FilterIndex is 1-based, so 2 selects the xml filter.
			openFileDialog.FilterIndex=2;
			openFileDialog.RestoreDirectory=true;
			openFileDialog.Title="打开报表模板";
			if(openFileDialog.ShowDialog()==DialogResult.OK)    
			{ 
				DataSet ds=new DataSet();
				try
				{
					ds.ReadXml(openFileDialog.FileName);
				}
				catch(System.Exception ee)
				{
					System.Windows.Forms.MessageBox.Show(ee.ToString(),"error", MessageBoxButtons.OK, MessageBoxIcon.Stop);  
					return;
				}
				foreach(Form f in this.MdiChildren) 
				{
					// Casts every MDI child to ReportDesign; a child of another type would throw
					// here, so only ReportDesign forms may be MDI children when a file is
					// imported.
					if(((ReportDesign)f).FileName==openFileDialog.FileName)
					{
						System.Windows.Forms.MessageBox.Show("此文件已经被打开！","error", MessageBoxButtons.OK, MessageBoxIcon.Warning);  
						return;
					}
				}
				ReportDesign reportDesign=new ReportDesign();
				reportDesign.Text=openFileDialog.FileName;
				reportDesign.FileName=openFileDialog.FileName;
				reportDesign.AddElementEvent +=new EventHandler(this._ReportDesign_AddElementEvent);
				reportDesign.SelectElementChanged +=new SelectElementChangedEventHandler(this._ReportDesign_SelectElementChanged);
				// Enter and GotFocus both go to the same handler, so a designer becomes current on
				// either event.
				reportDesign.Enter +=new EventHandler(this._ReportDesign_Enter);
				reportDesign.GotFocus +=new EventHandler(this._ReportDesign_Enter);
				reportDesign.DeleteElementEvent +=new EventHandler(this._ReportDesign_DeleteElementEvent);
				reportDesign.Closed+=new EventHandler(this._ReportDesign_Closed);
				// MdiParent is set before the template is loaded and the window shown, so the
				// designer opens inside this form.
				reportDesign.MdiParent=this;
				reportDesign.InputReportTemplate(ds,true);
				// Making the designer current before Show rebuilds the element combo from the
				// template that was just loaded.
				CurrentReportDesign=reportDesign;
				reportDesign.Show();

			}  
		}

		/// <summary>
		/// Exports the current layout as a DataSet and writes it to the server; when no designer is
		/// current this does nothing.
		/// </summary>
		private void SaveReportTemplateFile()
		{
			if(CurrentReportDesign!=null)
			{
				DataSet udsOutput=CurrentReportDesign.ExportReportTemplate();

				ReportTemplateTransact reportTemplateTransact=new ReportTemplateTransact();
				// Saves under the designer's report and group codes. Designers imported from a
				// file have neither set here.
				reportTemplateTransact.SaveReportTemplateDataBase(CurrentReportDesign.ReportCode,CurrentReportDesign.GroupCode,udsOutput,false);

			}
		}

		/// <summary>
		/// Returns at once with no designer, before any dialog opens. Cancelling the dialog writes
		/// nothing.
		/// </summary>
		private void SaveAsReportTemplateFile()
		{
			if(CurrentReportDesign==null) return;

			System.Windows.Forms.SaveFileDialog saveFileDialog=new System.Windows.Forms.SaveFileDialog(); 
			saveFileDialog.Filter="All files (*.*)|*.*|xml files (*.xml)|*.xml";  
			saveFileDialog.FilterIndex=2 ;
			saveFileDialog.RestoreDirectory=true ; 
			if(saveFileDialog.ShowDialog()==DialogResult.OK)    
			{  
				// Writes the schema with the data, so the import's plain ReadXml gets the tables back.
				CurrentReportDesign.ExportReportTemplate().WriteXml(saveFileDialog.FileName,System.Data.XmlWriteMode.WriteSchema);
			} 

		}

		/// <summary>
		/// Makes two server calls. The first fetches every report; the second fetches the groups
		/// matching sQC, which is the OR expression built by OpenItenmenuItem_Click. For example,
		/// with systems A and B picked, each returned group under A gets a node below the "I_A"
		/// node, and then one child node per report row with that GroupInputCode.
		/// </summary>
		private void GroupInputQueryOperation(string sQC)
		{
			DataSet dsQuery=new AccessDataSet().CreatInDataSet("Report_QueryAllOperation");

			DataSet dsReturn=null;
			DataTable dtReport;
			if(StaticVariable.sZENLEREXWebService.Execute(dsQuery,out dsReturn))
			{
				// The report table is read once and then filtered for each group below.
				dtReport=dsReturn.Tables["System_Report"];
			}
			else
			{
				MessageWindow.Show(dsReturn.Tables["Exception"].Rows[0]["Message"].ToString().Trim(),"新世纪/ERP.net提示信息",MessageBoxButtons.OK,MessageBoxIcon.Error);
				return;
			}

			

			// The whole OR expression is sent as the value of a single GroupInputCode condition,
			// so the server has to accept an expression there and not just one code.
			dsQuery=new AccessDataSet().CreatInDataSet("Report_QueryGroupOperation");
			DataTable dtCondition=new CreatorQueryConditionTable().Creator();
			DataRow drNewRow=dtCondition.NewRow();
			drNewRow["Name"]="GroupInputCode";
			drNewRow["Value"]=sQC;
			dtCondition.Rows.Add(drNewRow);
			dsQuery.Tables.Add(dtCondition);

			dsReturn=null;
			if(StaticVariable.sZENLEREXWebService.Execute(dsQuery,out dsReturn))
			{
				DataTable dtGroup=dsReturn.Tables["System_GroupInput"];
				int iGroupInputCount=dtGroup.Rows.Count;
				for(int i=0;i<iGroupInputCount;i++)
				{
					string sSystemCode=dtGroup.Rows[i]["SystemCode"].ToString().Trim();
					string sGroupInputCode=dtGroup.Rows[i]["GroupInputCode"].ToString().Trim();
					string sGroupInputName=dtGroup.Rows[i]["GroupInputName"].ToString().Trim();

					// Groups whose system node is not in the tree are skipped, so only the systems
					// the user picked show their groups.
					TreeNode tnSystem=CommonFunction.TreeCallRecursive(tv,"I_"+sSystemCode);
					if(tnSystem!=null)
					{
						TreeNode tnGroupInput=new TreeNode(sGroupInputName);
						tnGroupInput.Tag=sGroupInputCode;
						tnGroupInput.ImageIndex=2;
						tnGroupInput.SelectedImageIndex=2;
						tnSystem.Nodes.Add(tnGroupInput);

						// Quotes are doubled so a group code that contains an apostrophe does not
						// break the DataTable.Select filter.
						DataRow[] drTemp=dtReport.Select("GroupInputCode='"+sGroupInputCode.Replace("'","''")+"'");
						for(int j=0;j<drTemp.Length;j++)
						{
							string sReportCode=drTemp[j]["ReportCode"].ToString().Trim();

							TreeNode tnReport=new TreeNode(sReportCode);
							tnReport.Tag=sReportCode;
							tnReport.ImageIndex=3;
							tnReport.SelectedImageIndex=3;
							tnGroupInput.Nodes.Add(tnReport);
						}
						
					}
					
				}
			}
			else 
				MessageWindow.Show(dsReturn.Tables["Exception"].Rows[0]["Message"].ToString().Trim(),"新世纪/ERP.net提示信息",MessageBoxButtons.OK,MessageBoxIcon.Error);


		}

		/// <summary>
		/// MdiChildren returns an array taken before the loop starts, so closing children does not
		/// disturb the iteration.
		/// </summary>
		private void CloseWindows()
		{
			// Each child is closed and then disposed. Closed handlers run on each one and set
			// CurrentReportDesign to null.
			foreach(Form f in this.MdiChildren) 
			{
				f.Close();
				f.Dispose();
			}
		}

		/// <summary>
		/// Setting the property to null clears the combo and grid and disables the toolbox; the
		/// setter does this work.
		/// </summary>
		private void _ReportDesign_Closed(object sender, System.EventArgs e)
		{
			CurrentReportDesign=null;
		}

		private bool JudgeOpenReportDesign(string sReportCode)
		{
			// Returns false, after bringing the existing window forward, when a designer for this report
			// code is already open; true means the caller may open a new one.
			foreach(Form f in this.MdiChildren) 
			{
				if(f.GetType()==typeof(ReportDesign))
				if(((ReportDesign)f).ReportCode==sReportCode)
				{
					f.Activate();
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Closes every open designer with this report code. Each close raises Closed, which clears
		/// CurrentReportDesign.
		/// </summary>
		private void CloseReportDesign(string sReportCode)
		{
			foreach(Form f in this.MdiChildren) 
			{
				if(f.GetType()==typeof(ReportDesign))
					if(((ReportDesign)f).ReportCode==sReportCode)
						f.Close();
			}
		}

		/// <summary>
		/// Creates a designer for a server template. ReportCode is what JudgeOpenReportDesign and
		/// CloseReportDesign match on, and together with GroupCode it is used by
		/// SaveReportTemplateFile.
		/// </summary>
		private void OpenReportDesign(DataSet dsReportTemplate,string sReportCode, string sGroupCode)
		{
			ReportDesign reportDesign=new ReportDesign();
			reportDesign.ReportCode=sReportCode;
			reportDesign.GroupCode=sGroupCode;
			reportDesign.Text=sReportCode;
			reportDesign.AddElementEvent +=new EventHandler(this._ReportDesign_AddElementEvent);
			reportDesign.SelectElementChanged +=new SelectElementChangedEventHandler(this._ReportDesign_SelectElementChanged);
			reportDesign.Enter +=new EventHandler(this._ReportDesign_Enter);
			reportDesign.GotFocus +=new EventHandler(this._ReportDesign_Enter);
			reportDesign.DeleteElementEvent+=new EventHandler(this._ReportDesign_DeleteElementEvent);
			// Closing a designer clears the current designer so the toolbox and property grid are
			// reset.
			reportDesign.Closed+=new EventHandler(this._ReportDesign_Closed);

			reportDesign.MdiParent=this;
			// The second argument is false here but true for file imports; the designer sees which
			// source the template came from.
			reportDesign.InputReportTemplate(dsReportTemplate,false);
			CurrentReportDesign=reportDesign;
			reportDesign.Show();
		}

		/// <summary>
		/// Pushes only the pointer button; used whenever a designer is entered or finishes
		/// inserting an element.
		/// </summary>
		private void ToolsBoxInsertTypeInitialize()
		{
			foreach(ToolBarButton tbb in ToolsBox.Buttons)
			{
				// Resets the toolbox so only the pointer button is pushed, matching the designer
				// once its insert type goes back to Finger.
				if(!tbb.Equals(InsertFinger))
					tbb.Pushed=false;
				else
					InsertFinger.Pushed=true;
			}
		}


		private void ImportmenuItem_Click(object sender, System.EventArgs e)
		{
			OpenReportTemplateFile();
		}

		private void CloseAllmenuItem_Click(object sender, System.EventArgs e)
		{
			CloseWindows();
		}

		/// <summary>
		/// Closes the current designer, then treats whichever child is now active as entered, so
		/// the toolbox and combo follow it.
		/// </summary>
		private void ClosemenuItem_Click(object sender, System.EventArgs e)
		{
			if(this.CurrentReportDesign!=null)
				CurrentReportDesign.Close();
			// Mono raises no Enter on the designer that the close brings forward
			if(this.ActiveMdiChild!=null) _ReportDesign_Enter(this.ActiveMdiChild,e);
		}

		private void ExitmenuItem_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		/// <summary>
		/// Called after the designer inserts an element. The designer goes back to pointer mode so
		/// that one click inserts only one element, and the new element, passed as sender, is added
		/// to the combo.
		/// </summary>
		private void _ReportDesign_AddElementEvent(object sender, System.EventArgs e)
		{
			//自动设置无选择项
			CurrentReportDesign.ChangedInsertObjectType(Element.Finger);
			ToolsBoxInsertTypeInitialize();
			AddElementComList(sender as BaseElement);
		}

		/// <summary>
		/// The argument named sender is the list of selected elements, not the event source.
		/// </summary>
		private void _ReportDesign_SelectElementChanged(ArrayList sender)
		{
			int iSelectElementCount=sender.Count;
			// Zero selected clears the list and grid, one selected shows that element, and several
			// selected go to the grid together with no single entry chosen in the combo.
			if(iSelectElementCount==0) {cbObjList.SelectedIndex=-1;propertyGrid1.SelectedObjects=null;}
			else if(iSelectElementCount==1)
			{
				// For one selected element, FindString matches a prefix and ignores case,
				// returning the first match in sorted order, so two elements with the same
				// section, name and type select the first entry.
				BaseElement obj=sender[0] as BaseElement;
				string sSectionType="["+((Section)obj.Section).Name+"]";
				string sType=obj.GetType().Name;
				string sName=obj.Name;
				// The lookup string must match the format built in AddElementComList exactly, e.g.
				// "[Header]Label1 ReportLabel"; if it does not, FindString returns -1 and the
				// selection is cleared.
				cbObjList.SelectedIndex=cbObjList.FindString(sSectionType+sName+" "+sType);
				propertyGrid1.SelectedObject=obj;
			}
			else
			{
				cbObjList.SelectedIndex=-1;

				// The objects are copied into an object array because SelectedObjects takes an
				// array, not an ArrayList; the grid then shows only the properties they share.
				Object[] o=new Object[iSelectElementCount];
				for(int i=0;i<iSelectElementCount;i++)
					o[i]=sender[i];
				propertyGrid1.SelectedObjects=o;
			}
		}

		/// <summary>
		/// Raised for both Enter and GotFocus, so focusing the same designer again keeps its combo
		/// and selection; see the CurrentReportDesign setter.
		/// </summary>
		private void _ReportDesign_Enter(object sender, System.EventArgs e)
		{
			ToolsBoxInsertTypeInitialize();
			// Focusing a designer window makes it current, and its insert mode is set to the
			// pointer to match the toolbox reset just above.
			CurrentReportDesign=(ReportDesign)sender;
			CurrentReportDesign.ChangedInsertObjectType(Element.Finger);
		
		}

		private void _ReportDesign_DeleteElementEvent(object sender, System.EventArgs e)
		{
			cbObjList.Items.Clear();
			// Reads the backing field directly, so this must only fire while a designer is
			// current; the whole list is rebuilt because a deletion may remove several entries.
			ArrayList alElement=_CurrentReportDesign.SelectAllElement();
			foreach(object et in alElement)
			{
				if(et is BaseElement) AddElementComList(et  as BaseElement);
				else if(et.GetType()==typeof(Section)) AddElementComList(et as Section);
			}
			// The grid is cleared because the element it showed may be one of those deleted.
			propertyGrid1.SelectedObject=null;
		}
	}
}
