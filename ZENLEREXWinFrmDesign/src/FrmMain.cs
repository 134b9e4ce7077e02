/*
 * Runs the design tool's main MDI window: Main shows the login dialog first and opens this form
 * only when the login succeeds. Opening a project fills a docked solution tree with system nodes,
 * then with screen nodes queried from the server. Double-clicking a screen node opens an FrmEdit
 * child. The CurrentlyFrmEdit setter keeps the property grid, the object combo, the lock toggle
 * and the tree selection in step with whichever child is current. Toolbar and menu actions then
 * act on that form's htControls list of FocusOperation entries, whose IsFocus and IsMainFocus
 * flags decide which controls are aligned, resized, locked or reordered. Saving walks the form's
 * controls into three DataTables and sends them through the shared web service's Execute.
 */
#region Using directives

using System;
using System.Data;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

using ZENLEREX.Win.Common;
using ZENLEREX.Win.UserControl;
using C1.Win.C1FlexGrid;

#endregion

namespace ZENLEREX.Win.Frm.Design
{
	/// <summary>
	/// 实现组别设计主界面
	/// </summary>
	public class FrmMain : System.Windows.Forms.Form
	{
		#region 成员变量
		/// <summary>
		/// Stays null until the first screen is opened in tv_DoubleClick. Nothing in this form
		/// resets it when screens are closed, a new project is opened or the user logs in again.
		/// </summary>
		public LocalOperation lo;
		#endregion 成员变量

		/// <summary>
		/// 返回或设置当前FrmEdit
		/// </summary>
		[CategoryAttribute("新增"),DescriptionAttribute("属性网格")]
		public FrmEdit CurrentlyFrmEdit
		{
			get
			{
				return _CurrentlyFrmEdit;
			}
			set
			{
				// Setting the same form again does nothing. This keeps the selection and the
				// object list from being rebuilt on every activation.
				if(_CurrentlyFrmEdit!=value)
				{
					// Drop the selection handles on the form being left, so no control stays
					// marked as focused when you come back.
					if(_CurrentlyFrmEdit!=null)
					{
						// Each htControls entry is a FocusOperation. The loop reads the entries by
						// position, from 0 to Count-1.
						FocusOperation obj;
						int n=_CurrentlyFrmEdit.htControls.Count;
						for(int i=0;i<n;i++)
						{
							obj=(FocusOperation)_CurrentlyFrmEdit.htControls[i];
							// LeaveFocus removes the handles, and IsFocus is then cleared as a
							// separate step. cbObj_SelectionChangeCommitted pairs the two in the
							// same way.
							obj.LeaveFocus();
							obj.IsFocus=false;
						}
					}					
					// The field is assigned before the combo and the grid are refilled, so the
					// reads of CurrentlyFrmEdit below already see the new form.
					_CurrentlyFrmEdit=value;
					// The lock toggle is reset here and then, below, mirrors the new form's
					// LockControl. With no form it stays unpushed.
					this.LockButton.Pushed=false;
					// The list is cleared even when value is null. With no form it stays empty,
					// and cbObj_SelectionChangeCommitted relies on that empty list to return
					// early.
					this.cbObj.Items.Clear();
					if (_CurrentlyFrmEdit!=null)
					{
						// The blank entry lets FindString("") select "nothing" when zero or
						// several objects are selected.
						this.cbObj.Items.Add("");
						// Nothing on the newly current form starts out selected in the property
						// grid.
						this.propertyGrid1.SelectedObjects=null;
						this.LockButton.Pushed=this.CurrentlyFrmEdit.LockControl;
						// The title is the design title, a dash, the form's caption and a design
						// marker. For example, title T and caption Orders give "T-Orders[设计]".
						this.Text=StaticVariable.sDesignTitle+"-"+_CurrentlyFrmEdit.Text+"[设计]";
						Control c;
						// Only the form's top-level controls are walked here. GetRecursiveControl
						// decides which nested children are listed as well.
						int n=_CurrentlyFrmEdit.Controls.Count;
						for(int i=0;i<n;i++)
						{
							c=_CurrentlyFrmEdit.Controls[i];
							GetRecursiveControl(c);				
						}
						// The tree is searched by the screen's code held in node Tags. A screen
						// node always sits under a system node, so Parent is expanded.
						TreeNode nNode=CommonFunction.TreeCallRecursive(tv,_CurrentlyFrmEdit.GroupInputCode);					
						// If no tree node carries this screen's code, the tree's current selection
						// is left as it was.
						if(nNode!=null)
						{
							tv.SelectedNode=nNode;				
							nNode.Parent.Expand();
						}
					}
					else
						this.Text=StaticVariable.sDesignTitle;	
				}				
			}
		}
		/// <summary>
		/// Backing field for CurrentlyFrmEdit. It is null whenever no screen is current, which is
		/// why most handlers check it before use.
		/// </summary>
		private FrmEdit _CurrentlyFrmEdit=null;
		/// <summary>
		/// Created here rather than in InitializeComponent. ManagerInitialize sets it up and hosts
		/// it in the docking manager on Load.
		/// </summary>
		private TreeView tv=new TreeView();
		/// <summary>
		/// These type* fields are template instances. Their GetType() drives the exact type
		/// matching in GetRecursiveControl and GetRecursiveOperation, and they are passed to
		/// GruopInputListEdit as the kind of control to add.
		/// </summary>
		private MyInputText typeMyInputText=new MyInputText();
		private GroupRadioButton typeGroupRadioButton=new GroupRadioButton ();
		private MyRadioButton typeMyRadioButton=new MyRadioButton();
		private InputCheckBox typeInputCheckBox=new InputCheckBox();
		private GridInput typeGridInput=new GridInput();
		private HLabel typeLabel=new HLabel();
		/// <summary>
		/// Declared as Button but built as an XPButton, so the exact type checks match XPButton and
		/// not a plain Button.
		/// </summary>
		private System.Windows.Forms.Button typeButton=new XPButton();
		private System.Windows.Forms.GroupBox typeGroupBox=new GroupBox();
		private System.Windows.Forms.PictureBox typePictureBox=new PictureBox();
		private HNumericUpDownDesign typeHNumericUpDownDesign=new HNumericUpDownDesign();
		private HDateTimePicker typeHDateTimePicker=new HDateTimePicker();
		private HPictureBox typeHPictureBox=new HPictureBox();
		private InputComboBoxDesign typeInputComboBoxDesign=new InputComboBoxDesign();		
		private Crownwood.Magic.Controls.TabControl typeTabControl =new Crownwood.Magic.Controls.TabControl();
		/// <summary>
		/// Besides being a template, typeTabPage is the marker that toolBar1_ButtonClick compares
		/// against, so that TabPage additions go through TabPageEdit.
		/// </summary>
		private Crownwood.Magic.Controls.TabPage typeTabPage=new Crownwood.Magic.Controls.TabPage();
		/// <summary>
		/// Maps a toolbar button's Tag string to an action number. It stays null until the first
		/// toolbar click of any FrmMain.
		/// </summary>
		private static Hashtable toolBarhtTag;

		#region Controls
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem menuItem3;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.MenuItem menuItem4;
		private System.Windows.Forms.MenuItem ExitmenuItem;
		private System.Windows.Forms.MenuItem ClosemenuItem;
		private System.Windows.Forms.MenuItem menuItem5;
		private System.Windows.Forms.MenuItem CloseAllmenuItem;
		private System.Windows.Forms.MenuItem menuItem6;
		private System.Windows.Forms.MenuItem menuItem7;
		private System.Windows.Forms.MenuItem menuItem8;
		private System.Windows.Forms.MenuItem menuItem9;
		private System.Windows.Forms.MenuItem menuItem10;
		private System.Windows.Forms.MenuItem ItemmenuItem;
		private System.Windows.Forms.MenuItem ItenManagemenuItem;
		private System.Windows.Forms.MenuItem ItenListManagemenuItem;
		private System.Windows.Forms.MenuItem ElsemenuItem;
		private System.Windows.Forms.MenuItem GridManagemenuItem;
		private System.Windows.Forms.MenuItem GridListManagemenuItem;
		private System.Windows.Forms.MenuItem ConsultManagemenuItem;
		private System.Windows.Forms.MenuItem ObjectManagemenuItem;
		private System.Windows.Forms.MenuItem JudgeManagemenuItem;
		private System.Windows.Forms.StatusBar InfoBar;
		private System.Windows.Forms.StatusBarPanel ConnectStatusBarPanel;
		private System.Windows.Forms.StatusBarPanel ConnectInfoBarPanel;
		private System.Windows.Forms.StatusBarPanel UserBarPanel;
		private System.Windows.Forms.StatusBarPanel DateBarPanel;
		private System.Windows.Forms.ImageList TreeVImageList;
		private System.Windows.Forms.ContextMenu tvcontextMenu;
		private System.Windows.Forms.MenuItem TvOpenGroupInputmenuItem;
		private System.Windows.Forms.MenuItem TvPropertymenuItem;
		private System.Windows.Forms.Panel panel1;
		/// <summary>
		/// The grid is public and is also passed to every FrmEdit constructor, so all edit forms
		/// work against this same grid.
		/// </summary>
		public System.Windows.Forms.PropertyGrid propertyGrid1;
		/// <summary>
		/// Holds sorted "Name FullTypeName" entries for the current form's listed controls, plus
		/// one blank entry.
		/// </summary>
		public System.Windows.Forms.ComboBox cbObj;
		private System.Windows.Forms.ToolBarButton OpenButton;
		private System.Windows.Forms.ToolBarButton SaveButton;
		private System.Windows.Forms.ToolBarButton AllSaveButton;
		private System.Windows.Forms.ToolBarButton toolBarButton1;
		private System.Windows.Forms.ToolBarButton TopsButton;
		private System.Windows.Forms.ToolBarButton BottomsButton;
		private System.Windows.Forms.ToolBarButton LeftsButton;
		private System.Windows.Forms.ToolBarButton RightsButton;
		private System.Windows.Forms.ToolBarButton toolBarButton14;
		private System.Windows.Forms.ToolBarButton HeightButton;
		private System.Windows.Forms.ToolBarButton WidthButton;
		private System.Windows.Forms.ToolBarButton BothButton;
		private System.Windows.Forms.ToolBarButton toolBarButton15;
		private System.Windows.Forms.ToolBarButton LevelMediacyButton;
		private System.Windows.Forms.ToolBarButton FrontButton;
		private System.Windows.Forms.ToolBarButton BachButton;
		/// <summary>
		/// A toggle button. LockOperation copies its Pushed state into the current form, and the
		/// CurrentlyFrmEdit setter copies the form's state back into it.
		/// </summary>
		private System.Windows.Forms.ToolBarButton LockButton;
		private System.Windows.Forms.ToolBarButton toolBarButton16;
		private System.Windows.Forms.Panel toolBarPanel;
		private System.Windows.Forms.ToolBarButton toolBarButton2;
		private System.Windows.Forms.ImageList ToolBarimageList;
		private System.Windows.Forms.MenuItem TabControlmenuItem;
		private System.Windows.Forms.MenuItem TabPagemenuItem;
		private System.Windows.Forms.MenuItem GroupBoxmenuItem;
		private System.Windows.Forms.MenuItem InputTextmenuItem;
		private System.Windows.Forms.MenuItem InputCheckBoxmenuItem;
		private System.Windows.Forms.MenuItem GroupRadioButtonmenuItem;
		private System.Windows.Forms.MenuItem RadioButtonmenuItem;
		private System.Windows.Forms.MenuItem LabelmenuItem;
		private System.Windows.Forms.MenuItem GridmenuItem;
		private System.Windows.Forms.MenuItem ButtonmenuItem;
		private System.Windows.Forms.MenuItem OpenItenmenuItem;
		private System.Windows.Forms.ToolBar MintoolBar;
		/// <summary>
		/// A drop-down button. Its DropDownMenu is AddControlMenuItem, and its Tag remembers the
		/// last control type chosen there.
		/// </summary>
		private System.Windows.Forms.ToolBarButton ToolButton;
		private System.Windows.Forms.MenuItem PropertyWindowsItem;
		/// <summary>
		/// Created in ManagerInitialize on Load. Before that it is null, and the View menu handlers
		/// guard against this by checking cPropertyWindows.
		/// </summary>
		private Crownwood.Magic.Docking.DockingManager _manager;
		private System.Windows.Forms.MenuItem SolutionsItem;
		/// <summary>
		/// The docked content that wraps panel1 (combo plus property grid). It is non-null only
		/// after ManagerInitialize has run.
		/// </summary>
		private Crownwood.Magic.Docking.Content cPropertyWindows;
		private System.Windows.Forms.MenuItem InputComboBoxmenuItem;
		private System.Windows.Forms.MenuItem InputComboBoxDatamenuItem;
		private System.Windows.Forms.MenuItem menuItem2;
		private System.Windows.Forms.MenuItem ExceptionmenuItem;
		private System.Windows.Forms.MenuItem InterfaceInfomenuItem;
		private System.Windows.Forms.MenuItem FunctionmenuItem;
		private System.Windows.Forms.MenuItem HNumericUpDownmenuItem;
		private System.Windows.Forms.MenuItem menuItem12;
		private System.Windows.Forms.MenuItem menuItem13;
		private System.Windows.Forms.MenuItem menuItem15;
		private System.Windows.Forms.MenuItem menuItem16;
		private System.Windows.Forms.MenuItem SavemenuItem;
		private System.Windows.Forms.ContextMenu AddControlMenuItem;
		private System.Windows.Forms.MenuItem HDateTimePickermenuItem;
		private System.Windows.Forms.MenuItem HPictureBoxmenuItem;
		private System.Windows.Forms.MenuItem LogoutmenuItem;
		private System.Windows.Forms.ToolBarButton TextleftButton;
		private System.Windows.Forms.ToolBarButton TextwidthButton;
		private System.Windows.Forms.MenuItem TvCopyGroupItem;
		/// <summary>
		/// The docked content that wraps the solution tree. It is created together with
		/// cPropertyWindows.
		/// </summary>
		private Crownwood.Magic.Docking.Content cSolutions;
		private string sQC;
		private System.Windows.Forms.MenuItem TvSepGroupItem;
		private System.Windows.Forms.MenuItem TvDelGroupItem;
		private string sQCMenuIndex;
		
		#endregion Controls

		/// <summary>
		/// sConnectInfo is shown as given in the status bar. The user and date come from
		/// StaticVariable, so the login has to set them first.
		/// </summary>
		public FrmMain(string sConnectInfo)
		{
			//
			// Required designer variable.
			//
			InitializeComponent();
			// The connection text from the login is shown as given. LogoutmenuItem_Click replaces
			// it after a new login.
			this.ConnectInfoBarPanel.Text=sConnectInfo;
			this.UserBarPanel.Text="用户:"+StaticVariable.OperationUserCode;
			// The format yyyy-MM-dd pads the month and day to two digits. The same format is used
			// again after a re-login.
			this.DateBarPanel.Text="操作日期:"+StaticVariable.NewDateTime.ToString("yyyy-MM-dd")  ;
			// FrmMin_Load later appends the product version to this title. The CurrentlyFrmEdit
			// setter replaces it while a screen is current, and sets it back to the plain design
			// title when none is.
			this.Text=StaticVariable.sDesignTitle;
		}

		#region 功能性方法			
		/// <summary>
		/// 应用程序的主入口点。
		/// </summary>
		[STAThread]
		static void Main() 
		{
			//设计方式
			StaticVariable.LoginType=1;
			//调用登录
			LoginDesktop.FrmLogin nFrmLogin=new  LoginDesktop.FrmLogin();
			// A cancelled or failed login ends the program without showing the main form.
			nFrmLogin.ShowDialog();
			//验证成功后执行主程序
			if(nFrmLogin.LoginOK)
				Application.Run(new FrmMain(nFrmLogin.ConnectInfo));
		}

		/// <summary>
		/// 释放正在使用的资源
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Managed components, including the two image lists created on this.components, are
			// released only on an explicit Dispose and not on the finalizer path.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			// The base Form always runs its own cleanup, whichever path called in.
			base.Dispose( disposing );
		}

		#endregion 方法
	
		#region Windows 窗体设计器生成的代码
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FrmMain));
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.menuItem1 = new System.Windows.Forms.MenuItem();
            this.OpenItenmenuItem = new System.Windows.Forms.MenuItem();
            this.menuItem4 = new System.Windows.Forms.MenuItem();
            this.ClosemenuItem = new System.Windows.Forms.MenuItem();
            this.CloseAllmenuItem = new System.Windows.Forms.MenuItem();
            this.menuItem5 = new System.Windows.Forms.MenuItem();
            this.SavemenuItem = new System.Windows.Forms.MenuItem();
            this.menuItem16 = new System.Windows.Forms.MenuItem();
            this.LogoutmenuItem = new System.Windows.Forms.MenuItem();
            this.ExitmenuItem = new System.Windows.Forms.MenuItem();
            this.menuItem6 = new System.Windows.Forms.MenuItem();
            this.SolutionsItem = new System.Windows.Forms.MenuItem();
            this.PropertyWindowsItem = new System.Windows.Forms.MenuItem();
            this.ItemmenuItem = new System.Windows.Forms.MenuItem();
            this.ItenManagemenuItem = new System.Windows.Forms.MenuItem();
            this.ItenListManagemenuItem = new System.Windows.Forms.MenuItem();
            this.ElsemenuItem = new System.Windows.Forms.MenuItem();
            this.ObjectManagemenuItem = new System.Windows.Forms.MenuItem();
            this.menuItem13 = new System.Windows.Forms.MenuItem();
            this.GridManagemenuItem = new System.Windows.Forms.MenuItem();
            this.GridListManagemenuItem = new System.Windows.Forms.MenuItem();
            this.menuItem12 = new System.Windows.Forms.MenuItem();
            this.ConsultManagemenuItem = new System.Windows.Forms.MenuItem();
            this.JudgeManagemenuItem = new System.Windows.Forms.MenuItem();
            this.InputComboBoxDatamenuItem = new System.Windows.Forms.MenuItem();
            this.menuItem15 = new System.Windows.Forms.MenuItem();
            this.FunctionmenuItem = new System.Windows.Forms.MenuItem();
            this.menuItem2 = new System.Windows.Forms.MenuItem();
            this.ExceptionmenuItem = new System.Windows.Forms.MenuItem();
            this.InterfaceInfomenuItem = new System.Windows.Forms.MenuItem();
            this.menuItem3 = new System.Windows.Forms.MenuItem();
            this.menuItem7 = new System.Windows.Forms.MenuItem();
            this.menuItem8 = new System.Windows.Forms.MenuItem();
            this.menuItem9 = new System.Windows.Forms.MenuItem();
            this.menuItem10 = new System.Windows.Forms.MenuItem();
            this.ToolBarimageList = new System.Windows.Forms.ImageList(this.components);
            this.InfoBar = new System.Windows.Forms.StatusBar();
            this.ConnectStatusBarPanel = new System.Windows.Forms.StatusBarPanel();
            this.ConnectInfoBarPanel = new System.Windows.Forms.StatusBarPanel();
            this.UserBarPanel = new System.Windows.Forms.StatusBarPanel();
            this.DateBarPanel = new System.Windows.Forms.StatusBarPanel();
            this.TreeVImageList = new System.Windows.Forms.ImageList(this.components);
            this.tvcontextMenu = new System.Windows.Forms.ContextMenu();
            this.TvOpenGroupInputmenuItem = new System.Windows.Forms.MenuItem();
            this.TvPropertymenuItem = new System.Windows.Forms.MenuItem();
            this.TvCopyGroupItem = new System.Windows.Forms.MenuItem();
            this.TvSepGroupItem = new System.Windows.Forms.MenuItem();
            this.TvDelGroupItem = new System.Windows.Forms.MenuItem();
            this.toolBarPanel = new System.Windows.Forms.Panel();
            this.MintoolBar = new System.Windows.Forms.ToolBar();
            this.toolBarButton2 = new System.Windows.Forms.ToolBarButton();
            this.OpenButton = new System.Windows.Forms.ToolBarButton();
            this.SaveButton = new System.Windows.Forms.ToolBarButton();
            this.AllSaveButton = new System.Windows.Forms.ToolBarButton();
            this.toolBarButton1 = new System.Windows.Forms.ToolBarButton();
            this.TopsButton = new System.Windows.Forms.ToolBarButton();
            this.BottomsButton = new System.Windows.Forms.ToolBarButton();
            this.LeftsButton = new System.Windows.Forms.ToolBarButton();
            this.RightsButton = new System.Windows.Forms.ToolBarButton();
            this.TextleftButton = new System.Windows.Forms.ToolBarButton();
            this.toolBarButton14 = new System.Windows.Forms.ToolBarButton();
            this.HeightButton = new System.Windows.Forms.ToolBarButton();
            this.WidthButton = new System.Windows.Forms.ToolBarButton();
            this.TextwidthButton = new System.Windows.Forms.ToolBarButton();
            this.BothButton = new System.Windows.Forms.ToolBarButton();
            this.ToolButton = new System.Windows.Forms.ToolBarButton();
            this.AddControlMenuItem = new System.Windows.Forms.ContextMenu();
            this.TabControlmenuItem = new System.Windows.Forms.MenuItem();
            this.TabPagemenuItem = new System.Windows.Forms.MenuItem();
            this.GroupBoxmenuItem = new System.Windows.Forms.MenuItem();
            this.InputTextmenuItem = new System.Windows.Forms.MenuItem();
            this.InputCheckBoxmenuItem = new System.Windows.Forms.MenuItem();
            this.GroupRadioButtonmenuItem = new System.Windows.Forms.MenuItem();
            this.RadioButtonmenuItem = new System.Windows.Forms.MenuItem();
            this.LabelmenuItem = new System.Windows.Forms.MenuItem();
            this.GridmenuItem = new System.Windows.Forms.MenuItem();
            this.ButtonmenuItem = new System.Windows.Forms.MenuItem();
            this.InputComboBoxmenuItem = new System.Windows.Forms.MenuItem();
            this.HNumericUpDownmenuItem = new System.Windows.Forms.MenuItem();
            this.HDateTimePickermenuItem = new System.Windows.Forms.MenuItem();
            this.HPictureBoxmenuItem = new System.Windows.Forms.MenuItem();
            this.toolBarButton15 = new System.Windows.Forms.ToolBarButton();
            this.LevelMediacyButton = new System.Windows.Forms.ToolBarButton();
            this.FrontButton = new System.Windows.Forms.ToolBarButton();
            this.BachButton = new System.Windows.Forms.ToolBarButton();
            this.LockButton = new System.Windows.Forms.ToolBarButton();
            this.toolBarButton16 = new System.Windows.Forms.ToolBarButton();
            this.panel1 = new System.Windows.Forms.Panel();
            this.propertyGrid1 = new System.Windows.Forms.PropertyGrid();
            this.cbObj = new System.Windows.Forms.ComboBox();
            ((System.ComponentModel.ISupportInitialize)(this.ConnectStatusBarPanel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ConnectInfoBarPanel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.UserBarPanel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DateBarPanel)).BeginInit();
            this.toolBarPanel.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // mainMenu1
            // 
            this.mainMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                                                                                      this.menuItem1,
                                                                                      this.menuItem6,
                                                                                      this.ItemmenuItem,
                                                                                      this.ElsemenuItem,
                                                                                      this.menuItem3,
                                                                                      this.menuItem7});
            // 
            // menuItem1
            // 
            this.menuItem1.Index = 0;
            this.menuItem1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                                                                                      this.OpenItenmenuItem,
                                                                                      this.menuItem4,
                                                                                      this.ClosemenuItem,
                                                                                      this.CloseAllmenuItem,
                                                                                      this.menuItem5,
                                                                                      this.SavemenuItem,
                                                                                      this.menuItem16,
                                                                                      this.LogoutmenuItem,
                                                                                      this.ExitmenuItem});
            this.menuItem1.Text = "文件(&F)";
            // 
            // OpenItenmenuItem
            // 
            this.OpenItenmenuItem.Index = 0;
            this.OpenItenmenuItem.Shortcut = System.Windows.Forms.Shortcut.CtrlO;
            this.OpenItenmenuItem.Text = "打开项目(&O)";
            this.OpenItenmenuItem.Click += new System.EventHandler(this.OpenItenmenuItem_Click);
            // 
            // menuItem4
            // 
            this.menuItem4.Index = 1;
            this.menuItem4.Text = "-";
            // 
            // ClosemenuItem
            // 
            this.ClosemenuItem.Index = 2;
            this.ClosemenuItem.Shortcut = System.Windows.Forms.Shortcut.CtrlW;
            this.ClosemenuItem.Text = "关闭";
            this.ClosemenuItem.Click += new System.EventHandler(this.ClosemenuItem_Click);
            // 
            // CloseAllmenuItem
            // 
            this.CloseAllmenuItem.Index = 3;
            this.CloseAllmenuItem.Text = "关闭全部(&T)";
            this.CloseAllmenuItem.Click += new System.EventHandler(this.CloseAllmenuItem_Click);
            // 
            // menuItem5
            // 
            this.menuItem5.Index = 4;
            this.menuItem5.Text = "-";
            // 
            // SavemenuItem
            // 
            this.SavemenuItem.Index = 5;
            this.SavemenuItem.Shortcut = System.Windows.Forms.Shortcut.CtrlS;
            this.SavemenuItem.Text = "保存";
            this.SavemenuItem.Click += new System.EventHandler(this.SavemenuItem_Click);
            // 
            // menuItem16
            // 
            this.menuItem16.Index = 6;
            this.menuItem16.Text = "-";
            // 
            // LogoutmenuItem
            // 
            this.LogoutmenuItem.Index = 7;
            this.LogoutmenuItem.Shortcut = System.Windows.Forms.Shortcut.CtrlF4;
            this.LogoutmenuItem.Text = "注销";
            this.LogoutmenuItem.Click += new System.EventHandler(this.LogoutmenuItem_Click);
            // 
            // ExitmenuItem
            // 
            this.ExitmenuItem.Index = 8;
            this.ExitmenuItem.Shortcut = System.Windows.Forms.Shortcut.AltF4;
            this.ExitmenuItem.Text = "退出(&X)";
            this.ExitmenuItem.Click += new System.EventHandler(this.ExitmenuItem_Click);
            // 
            // menuItem6
            // 
            this.menuItem6.Index = 1;
            this.menuItem6.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                                                                                      this.SolutionsItem,
                                                                                      this.PropertyWindowsItem});
            this.menuItem6.Text = "视图(&V)";
            // 
            // SolutionsItem
            // 
            this.SolutionsItem.Index = 0;
            this.SolutionsItem.Shortcut = System.Windows.Forms.Shortcut.CtrlL;
            this.SolutionsItem.Text = "解决方案资源管理器";
            this.SolutionsItem.Click += new System.EventHandler(this.SolutionsItem_Click);
            // 
            // PropertyWindowsItem
            // 
            this.PropertyWindowsItem.Index = 1;
            this.PropertyWindowsItem.Shortcut = System.Windows.Forms.Shortcut.F4;
            this.PropertyWindowsItem.Text = "属性窗口";
            this.PropertyWindowsItem.Click += new System.EventHandler(this.PropertyWindowsItem_Click);
            // 
            // ItemmenuItem
            // 
            this.ItemmenuItem.Index = 2;
            this.ItemmenuItem.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                                                                                         this.ItenManagemenuItem,
                                                                                         this.ItenListManagemenuItem});
            this.ItemmenuItem.Text = "项目(&P)";
            // 
            // ItenManagemenuItem
            // 
            this.ItenManagemenuItem.Index = 0;
            this.ItenManagemenuItem.Text = "项目管理";
            this.ItenManagemenuItem.Click += new System.EventHandler(this.ItenManagemenuItem_Click);
            // 
            // ItenListManagemenuItem
            // 
            this.ItenListManagemenuItem.Index = 1;
            this.ItenListManagemenuItem.Text = "项目明细管理";
            this.ItenListManagemenuItem.Click += new System.EventHandler(this.ItenListManagemenuItem_Click);
            // 
            // ElsemenuItem
            // 
            this.ElsemenuItem.Index = 3;
            this.ElsemenuItem.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                                                                                         this.ObjectManagemenuItem,
                                                                                         this.menuItem13,
                                                                                         this.GridManagemenuItem,
                                                                                         this.GridListManagemenuItem,
                                                                                         this.menuItem12,
                                                                                         this.ConsultManagemenuItem,
                                                                                         this.JudgeManagemenuItem,
                                                                                         this.InputComboBoxDatamenuItem,
                                                                                         this.menuItem15,
                                                                                         this.FunctionmenuItem,
                                                                                         this.menuItem2,
                                                                                         this.ExceptionmenuItem,
                                                                                         this.InterfaceInfomenuItem});
            this.ElsemenuItem.Text = "其他(&E)";
            // 
            // ObjectManagemenuItem
            // 
            this.ObjectManagemenuItem.Index = 0;
            this.ObjectManagemenuItem.Text = "对象注册";
            this.ObjectManagemenuItem.Click += new System.EventHandler(this.ObjectManagemenuItem_Click);
            // 
            // menuItem13
            // 
            this.menuItem13.Index = 1;
            this.menuItem13.Text = "-";
            // 
            // GridManagemenuItem
            // 
            this.GridManagemenuItem.Index = 2;
            this.GridManagemenuItem.Shortcut = System.Windows.Forms.Shortcut.CtrlG;
            this.GridManagemenuItem.Text = "网格";
            this.GridManagemenuItem.Click += new System.EventHandler(this.GridManagemenuItem_Click);
            // 
            // GridListManagemenuItem
            // 
            this.GridListManagemenuItem.Index = 3;
            this.GridListManagemenuItem.Text = "网格明细";
            this.GridListManagemenuItem.Click += new System.EventHandler(this.GridListManagemenuItem_Click);
            // 
            // menuItem12
            // 
            this.menuItem12.Index = 4;
            this.menuItem12.Text = "-";
            // 
            // ConsultManagemenuItem
            // 
            this.ConsultManagemenuItem.Index = 5;
            this.ConsultManagemenuItem.Shortcut = System.Windows.Forms.Shortcut.F2;
            this.ConsultManagemenuItem.Text = "参照";
            this.ConsultManagemenuItem.Click += new System.EventHandler(this.ConsultManagemenuItem_Click);
            // 
            // JudgeManagemenuItem
            // 
            this.JudgeManagemenuItem.Index = 6;
            this.JudgeManagemenuItem.Text = "有效性判断";
            this.JudgeManagemenuItem.Click += new System.EventHandler(this.JudgeManagemenuItem_Click);
            // 
            // InputComboBoxDatamenuItem
            // 
            this.InputComboBoxDatamenuItem.Index = 7;
            this.InputComboBoxDatamenuItem.Text = "下拉列表框数据来源";
            this.InputComboBoxDatamenuItem.Click += new System.EventHandler(this.InputComboBoxDatamenuItem_Click);
            // 
            // menuItem15
            // 
            this.menuItem15.Index = 8;
            this.menuItem15.Text = "-";
            // 
            // FunctionmenuItem
            // 
            this.FunctionmenuItem.Index = 9;
            this.FunctionmenuItem.Shortcut = System.Windows.Forms.Shortcut.CtrlM;
            this.FunctionmenuItem.Text = "系统菜单";
            this.FunctionmenuItem.Click += new System.EventHandler(this.FunctionmenuItem_Click);
            // 
            // menuItem2
            // 
            this.menuItem2.Index = 10;
            this.menuItem2.Text = "-";
            // 
            // ExceptionmenuItem
            // 
            this.ExceptionmenuItem.Index = 11;
            this.ExceptionmenuItem.Text = "数据库重复信息异常";
            this.ExceptionmenuItem.Click += new System.EventHandler(this.ExceptionmenuItem_Click);
            this.InterfaceInfomenuItem.Index = 12;
            this.InterfaceInfomenuItem.Text = "接口信息";
            this.InterfaceInfomenuItem.Click += new System.EventHandler(this.InterfaceInfomenuItem_Click);
            // 
            // menuItem3
            // 
            this.menuItem3.Index = 4;
            this.menuItem3.MdiList = true;
            this.menuItem3.Text = "窗口(&W)";
            // 
            // menuItem7
            // 
            this.menuItem7.Index = 5;
            this.menuItem7.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                                                                                      this.menuItem8,
                                                                                      this.menuItem9,
                                                                                      this.menuItem10});
            this.menuItem7.Text = "帮助(&H)";
            // 
            // menuItem8
            // 
            this.menuItem8.Index = 0;
            this.menuItem8.Text = "帮助主题";
            // 
            // menuItem9
            // 
            this.menuItem9.Index = 1;
            this.menuItem9.Text = "-";
            // 
            // menuItem10
            // 
            this.menuItem10.Index = 2;
            this.menuItem10.Text = "关于";
            this.menuItem10.Click += new System.EventHandler(this.menuItem10_Click);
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
            this.InfoBar.Location = new System.Drawing.Point(0, 257);
            this.InfoBar.Name = "InfoBar";
            this.InfoBar.Panels.AddRange(new System.Windows.Forms.StatusBarPanel[] {
                                                                                       this.ConnectStatusBarPanel,
                                                                                       this.ConnectInfoBarPanel,
                                                                                       this.UserBarPanel,
                                                                                       this.DateBarPanel});
            this.InfoBar.ShowPanels = true;
            this.InfoBar.Size = new System.Drawing.Size(512, 24);
            this.InfoBar.TabIndex = 34;
            // 
            // ConnectStatusBarPanel
            // 
            this.ConnectStatusBarPanel.Icon = ((System.Drawing.Icon)(resources.GetObject("ConnectStatusBarPanel.Icon")));
            this.ConnectStatusBarPanel.Text = "完毕";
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
            this.tvcontextMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                                                                                          this.TvOpenGroupInputmenuItem,
                                                                                          this.TvPropertymenuItem,
                                                                                          this.TvCopyGroupItem,
                                                                                          this.TvSepGroupItem,
                                                                                          this.TvDelGroupItem});
            this.tvcontextMenu.Popup += new System.EventHandler(this.tvcontextMenu_Popup);
            // 
            // TvOpenGroupInputmenuItem
            // 
            this.TvOpenGroupInputmenuItem.Index = 0;
            this.TvOpenGroupInputmenuItem.Text = "打开";
            this.TvOpenGroupInputmenuItem.Visible = false;
            this.TvOpenGroupInputmenuItem.Click += new System.EventHandler(this.TvOpenGroupInputmenuItem_Click);
            // 
            // TvPropertymenuItem
            // 
            this.TvPropertymenuItem.Index = 1;
            this.TvPropertymenuItem.Text = "属性";
            this.TvPropertymenuItem.Visible = false;
            this.TvPropertymenuItem.Click += new System.EventHandler(this.TvPropertymenuItem_Click);
            // 
            // TvCopyGroupItem
            // 
            this.TvCopyGroupItem.Index = 2;
            this.TvCopyGroupItem.Text = "复制";
            this.TvCopyGroupItem.Visible = false;
            this.TvCopyGroupItem.Click += new System.EventHandler(this.TvCopyGroupItem_Click);
            // 
            // TvSepGroupItem
            // 
            this.TvSepGroupItem.Index = 3;
            this.TvSepGroupItem.Text = "-";
            this.TvSepGroupItem.Visible = false;
            // 
            // TvDelGroupItem
            // 
            this.TvDelGroupItem.Index = 4;
            this.TvDelGroupItem.Text = "删除";
            this.TvDelGroupItem.Visible = false;
            this.TvDelGroupItem.Click += new System.EventHandler(this.TvDelGroupItem_Click);
            // 
            // toolBarPanel
            // 
            this.toolBarPanel.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("toolBarPanel.BackgroundImage")));
            this.toolBarPanel.Controls.Add(this.MintoolBar);
            this.toolBarPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.toolBarPanel.Location = new System.Drawing.Point(0, 0);
            this.toolBarPanel.Name = "toolBarPanel";
            this.toolBarPanel.Size = new System.Drawing.Size(512, 32);
            this.toolBarPanel.TabIndex = 36;
            // 
            // MintoolBar
            // 
            this.MintoolBar.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                | System.Windows.Forms.AnchorStyles.Right)));
            this.MintoolBar.Appearance = System.Windows.Forms.ToolBarAppearance.Flat;
            this.MintoolBar.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
                                                                                          this.toolBarButton2,
                                                                                          this.OpenButton,
                                                                                          this.SaveButton,
                                                                                          this.AllSaveButton,
                                                                                          this.toolBarButton1,
                                                                                          this.TopsButton,
                                                                                          this.BottomsButton,
                                                                                          this.LeftsButton,
                                                                                          this.RightsButton,
                                                                                          this.TextleftButton,
                                                                                          this.toolBarButton14,
                                                                                          this.HeightButton,
                                                                                          this.WidthButton,
                                                                                          this.TextwidthButton,
                                                                                          this.BothButton,
                                                                                          this.ToolButton,
                                                                                          this.toolBarButton15,
                                                                                          this.LevelMediacyButton,
                                                                                          this.FrontButton,
                                                                                          this.BachButton,
                                                                                          this.LockButton,
                                                                                          this.toolBarButton16});
            this.MintoolBar.Dock = System.Windows.Forms.DockStyle.None;
            this.MintoolBar.DropDownArrows = true;
            this.MintoolBar.ImageList = this.ToolBarimageList;
            this.MintoolBar.Location = new System.Drawing.Point(0, 0);
            this.MintoolBar.Name = "MintoolBar";
            this.MintoolBar.ShowToolTips = true;
            this.MintoolBar.Size = new System.Drawing.Size(512, 32);
            this.MintoolBar.TabIndex = 15;
            this.MintoolBar.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBar1_ButtonClick);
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
            // TextleftButton
            // 
            this.TextleftButton.ImageIndex = 15;
            this.TextleftButton.Tag = "TextleftButton";
            this.TextleftButton.ToolTipText = "文本框左部对齐";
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
            // TextwidthButton
            // 
            this.TextwidthButton.ImageIndex = 16;
            this.TextwidthButton.Tag = "TextwidthButton";
            this.TextwidthButton.ToolTipText = "文本框宽度相同";
            // 
            // BothButton
            // 
            this.BothButton.ImageIndex = 3;
            this.BothButton.Tag = "BothButton";
            this.BothButton.ToolTipText = "大小相同";
            // 
            // ToolButton
            // 
            this.ToolButton.DropDownMenu = this.AddControlMenuItem;
            this.ToolButton.ImageIndex = 5;
            this.ToolButton.Style = System.Windows.Forms.ToolBarButtonStyle.DropDownButton;
            this.ToolButton.ToolTipText = "新增InputText";
            // 
            // AddControlMenuItem
            // 
            this.AddControlMenuItem.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                                                                                                this.TabControlmenuItem,
                                                                                                this.TabPagemenuItem,
                                                                                                this.GroupBoxmenuItem,
                                                                                                this.InputTextmenuItem,
                                                                                                this.InputCheckBoxmenuItem,
                                                                                                this.GroupRadioButtonmenuItem,
                                                                                                this.RadioButtonmenuItem,
                                                                                                this.LabelmenuItem,
                                                                                                this.GridmenuItem,
                                                                                                this.ButtonmenuItem,
                                                                                                this.InputComboBoxmenuItem,
                                                                                                this.HNumericUpDownmenuItem,
                                                                                                this.HDateTimePickermenuItem,
                                                                                                this.HPictureBoxmenuItem});
            // 
            // TabControlmenuItem
            // 
            this.TabControlmenuItem.Index = 0;
            this.TabControlmenuItem.Text = "TabControl";
            this.TabControlmenuItem.Click += new System.EventHandler(this.AddControlMenuItem_Click);
            // 
            // TabPagemenuItem
            // 
            this.TabPagemenuItem.Index = 1;
            this.TabPagemenuItem.Text = "TabPage";
            this.TabPagemenuItem.Click += new System.EventHandler(this.AddControlMenuItem_Click);
            // 
            // GroupBoxmenuItem
            // 
            this.GroupBoxmenuItem.Index = 2;
            this.GroupBoxmenuItem.Text = "GroupBox";
            this.GroupBoxmenuItem.Click += new System.EventHandler(this.AddControlMenuItem_Click);
            // 
            // InputTextmenuItem
            // 
            this.InputTextmenuItem.Index = 3;
            this.InputTextmenuItem.Text = "InputText";
            this.InputTextmenuItem.Click += new System.EventHandler(this.AddControlMenuItem_Click);
            // 
            // InputCheckBoxmenuItem
            // 
            this.InputCheckBoxmenuItem.Index = 4;
            this.InputCheckBoxmenuItem.Text = "InputCheckBox";
            this.InputCheckBoxmenuItem.Click += new System.EventHandler(this.AddControlMenuItem_Click);
            // 
            // GroupRadioButtonmenuItem
            // 
            this.GroupRadioButtonmenuItem.Index = 5;
            this.GroupRadioButtonmenuItem.Text = "GroupRadioButton ";
            this.GroupRadioButtonmenuItem.Click += new System.EventHandler(this.AddControlMenuItem_Click);
            // 
            // RadioButtonmenuItem
            // 
            this.RadioButtonmenuItem.Index = 6;
            this.RadioButtonmenuItem.Text = "RadioButton";
            this.RadioButtonmenuItem.Click += new System.EventHandler(this.AddControlMenuItem_Click);
            // 
            // LabelmenuItem
            // 
            this.LabelmenuItem.Index = 7;
            this.LabelmenuItem.Text = "Label";
            this.LabelmenuItem.Click += new System.EventHandler(this.AddControlMenuItem_Click);
            // 
            // GridmenuItem
            // 
            this.GridmenuItem.Index = 8;
            this.GridmenuItem.Text = "Grid";
            this.GridmenuItem.Click += new System.EventHandler(this.AddControlMenuItem_Click);
            // 
            // ButtonmenuItem
            // 
            this.ButtonmenuItem.Index = 9;
            this.ButtonmenuItem.Text = "Button";
            this.ButtonmenuItem.Click += new System.EventHandler(this.AddControlMenuItem_Click);
            // 
            // InputComboBoxmenuItem
            // 
            this.InputComboBoxmenuItem.Index = 10;
            this.InputComboBoxmenuItem.Text = "InputComboBox";
            this.InputComboBoxmenuItem.Click += new System.EventHandler(this.AddControlMenuItem_Click);
            // 
            // HNumericUpDownmenuItem
            // 
            this.HNumericUpDownmenuItem.Index = 11;
            this.HNumericUpDownmenuItem.Text = "HNumericUpDown";
            this.HNumericUpDownmenuItem.Click += new System.EventHandler(this.AddControlMenuItem_Click);
            // 
            // HDateTimePickermenuItem
            // 
            this.HDateTimePickermenuItem.Index = 12;
            this.HDateTimePickermenuItem.Text = "HDateTimePicker";
            this.HDateTimePickermenuItem.Click += new System.EventHandler(this.AddControlMenuItem_Click);
            // 
            // HPictureBoxmenuItem
            // 
            this.HPictureBoxmenuItem.Index = 13;
            this.HPictureBoxmenuItem.Text = "HPictureBox";
            this.HPictureBoxmenuItem.Click += new System.EventHandler(this.AddControlMenuItem_Click);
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
            // panel1
            // 
            this.panel1.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                                 this.propertyGrid1,
                                                                                 this.cbObj});
            this.panel1.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel1.Location = new System.Drawing.Point(0, 32);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(168, 225);
            this.panel1.TabIndex = 37;
            // 
            // propertyGrid1
            // 
            this.propertyGrid1.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(213)), ((System.Byte)(217)), ((System.Byte)(231)));
            this.propertyGrid1.CommandsBackColor = System.Drawing.Color.FromArgb(((System.Byte)(213)), ((System.Byte)(217)), ((System.Byte)(231)));
            this.propertyGrid1.CommandsVisibleIfAvailable = true;
            this.propertyGrid1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.propertyGrid1.HelpBackColor = System.Drawing.Color.FromArgb(((System.Byte)(213)), ((System.Byte)(217)), ((System.Byte)(231)));
            this.propertyGrid1.LargeButtons = false;
            this.propertyGrid1.LineColor = System.Drawing.SystemColors.ScrollBar;
            this.propertyGrid1.Location = new System.Drawing.Point(0, 20);
            this.propertyGrid1.Name = "propertyGrid1";
            this.propertyGrid1.PropertySort = System.Windows.Forms.PropertySort.Categorized;
            this.propertyGrid1.Size = new System.Drawing.Size(168, 205);
            this.propertyGrid1.TabIndex = 33;
            this.propertyGrid1.Text = "propertyGrid1";
            this.propertyGrid1.ViewBackColor = System.Drawing.SystemColors.Window;
            this.propertyGrid1.ViewForeColor = System.Drawing.SystemColors.WindowText;
            this.propertyGrid1.Enter += new System.EventHandler(this.propertyGrid1_Enter);
            this.propertyGrid1.PropertyValueChanged += new System.Windows.Forms.PropertyValueChangedEventHandler(this.propertyGrid1_PropertyValueChanged);
            this.propertyGrid1.SelectedObjectsChanged += new System.EventHandler(this.propertyGrid1_SelectedObjectsChanged);
            // 
            // cbObj
            // 
            this.cbObj.Dock = System.Windows.Forms.DockStyle.Top;
            this.cbObj.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbObj.Location = new System.Drawing.Point(0, 0);
            this.cbObj.Name = "cbObj";
            this.cbObj.Size = new System.Drawing.Size(168, 20);
            this.cbObj.Sorted = true;
            this.cbObj.TabIndex = 32;
            this.cbObj.SelectionChangeCommitted += new System.EventHandler(this.cbObj_SelectionChangeCommitted);
            // 
            // FrmMain
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
            this.ClientSize = new System.Drawing.Size(512, 281);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.toolBarPanel);
            this.Controls.Add(this.InfoBar);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.IsMdiContainer = true;
            this.Menu = this.mainMenu1;
            this.Name = "FrmMain";
            this.Text = "新世纪/ERP.net[开发设计工具]";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Load += new System.EventHandler(this.FrmMin_Load);
            this.Layout += new System.Windows.Forms.LayoutEventHandler(this.FrmMin_Layout);
            ((System.ComponentModel.ISupportInitialize)(this.ConnectStatusBarPanel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ConnectInfoBarPanel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.UserBarPanel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DateBarPanel)).EndInit();
            this.toolBarPanel.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
		#endregion

		#region TreeView有关操作
		/// <summary>
		/// Only nodes with ImageIndex 2 stand for screens; the root uses 0 and system nodes use 1.
		/// A screen that is already open is brought forward instead of being opened a second time.
		/// </summary>
		private void tv_DoubleClick(object sender, System.EventArgs e)
		{
			// This is also reached from the tree's Open menu item with null arguments. The handler
			// never reads sender or e, so that is harmless.
			if(tv.SelectedNode==null)
				return;
			// Nodes without a Tag, such as the root, and system nodes with image 1 are ignored.
			if(tv.SelectedNode.Tag!=null&&tv.SelectedNode.ImageIndex==2)
			{
				string sGroupInputCode=tv.SelectedNode.Tag.ToString();
				// This instance is only a placeholder. The loop below replaces it, and it is never
				// shown.
				FrmEdit frmEdit=new FrmEdit(this,propertyGrid1);
				// MdiChildren returns an array, so its length is read once for the loop.
				int n=this.MdiChildren.Length;
				for(int i=0;i<n;i++)
				{
					// Every MDI child is cast to FrmEdit, so this form must host no other kind of
					// MDI child.
					frmEdit=(FrmEdit)this.MdiChildren[i];
					// Screens are matched by their code, so each code is open in at most one
					// window.
					if(frmEdit.GroupInputCode==sGroupInputCode)
					{
						frmEdit.Activate();
						tv.Focus();
						return;
					}
				}
				frmEdit=null;
				// A fresh edit form is built around this window and the shared property grid.
				frmEdit=new FrmEdit(this,propertyGrid1);
				// MdiParent is set before Show so the form opens inside this window.
				frmEdit.MdiParent=this;					
				// The code must be set before CurrentlyFrmEdit is assigned, because the setter
				// looks up the tree node by GroupInputCode.
				frmEdit.GroupInputCode=sGroupInputCode;
				// Set the current form before Show so its controls are listed in cbObj and its
				// tree node is selected.
				this.CurrentlyFrmEdit=frmEdit;	
				frmEdit.Show();	
				// One LocalOperation is shared by all open screens. It is created from the first
				// form, and every later form is added to it.
				if(lo==null)
					lo=new LocalOperation(frmEdit.FormCtrls);
				// AddForms also runs for the very first form, right after the constructor has
				// already been given it.
				lo.AddForms(frmEdit.FormCtrls);
				// Placed at the MDI origin after Show, so the child's own start position does not
				// apply.
				frmEdit.Location=new Point(0,0);
				// Focus goes back to the tree after the new screen is shown.
				tv.Focus();
			}
		}
		#endregion TreeView有关操作

		#region 面板处理方法
		/// <summary>
		/// 面板初始化
		/// </summary>
		private void ManagerInitialize()
		{
			// The docking manager is created on Load rather than in the constructor, after
			// InitializeComponent has built panel1 and the image list.
			_manager = new Crownwood.Magic.Docking.DockingManager(this, Crownwood.Magic.Common.VisualStyle.IDE);			
			//创建TreeView
			tv.ImageList = this.TreeVImageList;
			// This is the tree-wide default. Each node sets its own SelectedImageIndex: the root
			// 0, system nodes 1, screen nodes 0, and list-built screen nodes 2.
			tv.SelectedImageIndex = 2;
			// A double-click on any node goes to tv_DoubleClick, which acts only on screen nodes.
			tv.DoubleClick += new EventHandler(tv_DoubleClick);
			// The items of this context menu are shown or hidden in tvcontextMenu_Popup, according
			// to the selected node.
			tv.ContextMenu=tvcontextMenu;
			tv.ShowRootLines=false;//不显示Root连接线
			tv.FullRowSelect=true;			
			//允许对tv所包含的节点进行排序。
			tv.Sorted=true;	
			//添加解决方案菜单
			cSolutions = _manager.Contents.Add(tv, "解决方案资源管理器");
			//添加属性窗口
			cPropertyWindows = _manager.Contents.Add(this.panel1,"属性");
			//设置初始位置
			Crownwood.Magic.Docking.WindowContent wc;
			// The solution tree docks to the right and the property panel to the left.
			wc=_manager.AddContentWithState(cSolutions,Crownwood.Magic.Docking.State.DockRight);	
			wc=_manager.AddContentWithState(cPropertyWindows, Crownwood.Magic.Docking.State.DockLeft);	
		}

		/// <summary>
		/// Re-docks the property panel on the left, for example after the user has closed it.
		/// Before Load has created the content, it does nothing.
		/// </summary>
		private void PropertyWindowsItem_Click(object sender, System.EventArgs e)
		{
			if (cPropertyWindows != null)
				_manager.AddContentWithState(cPropertyWindows, Crownwood.Magic.Docking.State.DockLeft);

		}

		private void SolutionsItem_Click(object sender, System.EventArgs e)
		{
			// This checks cPropertyWindows. Both contents are created together in
			// ManagerInitialize, so either field shows that the manager is ready.
			if (cPropertyWindows != null)
				_manager.AddContentWithState(cSolutions, Crownwood.Magic.Docking.State.DockRight);
		}

		#endregion 面板处理方法

		#region 事件
		private void FrmMin_Layout(object sender, System.Windows.Forms.LayoutEventArgs e)
		{
			// Moving the toolbar panel and status bar to the end of the control collection makes
			// them dock first. They then keep the top and bottom edges ahead of the docking
			// windows that the manager adds.
			this.Controls.SetChildIndex(toolBarPanel, this.Controls.Count-1);
			// InfoBar is moved to the end after toolBarPanel, so it ends up with the highest
			// index. This runs on every Layout, so the order holds even after the docking manager
			// adds windows later.
			this.Controls.SetChildIndex(InfoBar, this.Controls.Count-1);
		}

		/// <summary>
		/// Docking is set up first. The status handlers are then hooked onto the shared web service
		/// instance, which must already exist when this form loads.
		/// </summary>
		private void FrmMin_Load(object sender, System.EventArgs e)
		{
			ManagerInitialize();
			// These handlers change the connection icon and text in the status bar while a web
			// service call is in progress.
			StaticVariable.sZENLEREXWebService.BeginConnect+=new EventHandler(BeginConnect);
			// The handlers sit on the static StaticVariable.sZENLEREXWebService, and this form
			// does not detach them.
			StaticVariable.sZENLEREXWebService.EenConnect+=new EventHandler(EenConnect);

			// The product version is appended once, on Load.
			this.Text = this.Text + " Version: " + Application.ProductVersion.ToString();
		}

		/// <summary>
		/// ZENLEREXWebService.Execute raises this before each call, on both the simulator path and
		/// the SOAP path.
		/// </summary>
		private void BeginConnect(object sender, EventArgs e)
		{
			ConnectStatusBarPanel.Text="正在连接...";
			// The icon is named as an embedded resource of this form's assembly, so the name must
			// match the resource exactly.
			ConnectStatusBarPanel.Icon =CommonFunction.LoadIcon(this.GetType(),"ZENLEREX.Win.Frm.Design.res.link2.ico");
		}

		/// <summary>
		/// Execute raises this only after the call returns. If the call throws, the panel keeps
		/// showing the connecting text.
		/// </summary>
		private void EenConnect(object sender, EventArgs e)
		{
			ConnectStatusBarPanel.Text="完毕";
			ConnectStatusBarPanel.Icon =CommonFunction.LoadIcon(this.GetType(),"ZENLEREX.Win.Frm.Design.res.link1.ico");
		}

		private void propertyGrid1_PropertyValueChanged(object s, System.Windows.Forms.PropertyValueChangedEventArgs e)
		{       
			// Editing in the property grid clears IsCtrl on the form. Focused controls are redrawn
			// so the handles follow the new size or position.
			CurrentlyFrmEdit.IsCtrl=false;
			FocusOperation obj;
			int n=this.CurrentlyFrmEdit.htControls.Count;
			for(int i=0;i<n;i++)
			{
				obj=(FocusOperation)CurrentlyFrmEdit.htControls[i];
				if(obj.IsFocus)
				{
					obj.LeaveFocus();
					obj.EnterFocus();
				}
			}
		}

	
		/// <summary>
		/// FindString matches by prefix. Because cbObj is sorted, the blank entry sorts first, so
		/// FindString("") lands on it.
		/// </summary>
		private void propertyGrid1_SelectedObjectsChanged(object sender, System.EventArgs e)
		{
			// Zero or several selected objects select the blank cbObj entry. Exactly one selects
			// its "Name FullTypeName" entry.
			if(this.propertyGrid1.SelectedObjects.Length>1 ||
				propertyGrid1.SelectedObjects.Length==0)
				cbObj.SelectedIndex=cbObj.FindString("");
			// This is a separate if rather than an else, but the counts it tests exclude the
			// earlier branch, so at most one branch runs.
			if(this.propertyGrid1.SelectedObjects.Length==1)
			{
				// Every object placed in the property grid is expected to be a Control.
				Control c=(Control)propertyGrid1.SelectedObjects[0];
				string idTemp="";
                idTemp = c.Name + " " + c.GetType().ToString();
				// The text must match GetRecursiveControl's format exactly. If the control is not
				// listed, FindString returns -1, which clears the combo's selection.
				cbObj.SelectedIndex=cbObj.FindString(idTemp);
			}			
		}

		/// <summary>
		/// Entering the grid clears IsCtrl on the current form, the same as a property edit does.
		/// It does nothing when no form is current.
		/// </summary>
		private void propertyGrid1_Enter(object sender, System.EventArgs e)
		{
			if(CurrentlyFrmEdit!=null)
				CurrentlyFrmEdit.IsCtrl=false;
		}

		private void propertyGrid1_SelectedGridItemChanged(object sender, System.Windows.Forms.SelectedGridItemChangedEventArgs e)
		{
			if(CurrentlyFrmEdit!=null)
				CurrentlyFrmEdit.IsCtrl=false;
		}


		private void cbObj_SelectionChangeCommitted(object sender, System.EventArgs e)
		{
			// When the list is empty there is no form, so CurrentlyFrmEdit is not touched.
			if(this.cbObj.Items.Count==0)
				return;
			FocusOperation fConOpe;
			// The whole list is walked even after a match, so that every other focused control is
			// released.
			int n=CurrentlyFrmEdit.htControls.Count;
			for(int i=0;i<n;i++)
			{
				fConOpe=(FocusOperation)CurrentlyFrmEdit.htControls[i];
				// The string is built in the same format as GetRecursiveControl uses, so any
				// listed control finds its entry.
				string idTemp=fConOpe.obj.Name+" "+fConOpe.obj.GetType().ToString();
				if(cbObj.Text==idTemp)
				{
					// The matching control becomes the main focus, which ButtonOperation uses as
					// its reference. Every other control loses focus, so a choice made here always
					// selects a single control.
					if(!fConOpe.IsFocus) 
					{
						fConOpe.IsMainFocus=true; 
						fConOpe.EnterFocus();
						fConOpe.IsFocus=true;
					}
					object[] o=new object[1];
					o[0]=fConOpe.obj;						
					// A one-element array is passed, so propertyGrid1_SelectedObjectsChanged then
					// reselects this same combo entry.
					propertyGrid1.SelectedObjects=o;
				}
				else
				{
					if(fConOpe.IsFocus)
					{
						fConOpe.LeaveFocus();
						fConOpe.IsFocus=false;
					}
				}
			}
			// Choosing the blank entry clears the property grid.
			if(cbObj.Text.Trim()=="")
				this.propertyGrid1.SelectedObjects =null;
		}
		
		/// <summary>
		/// Fills cbObj with entries of the form "Name FullTypeName". cbObj_SelectionChangeCommitted
		/// and propertyGrid1_SelectedObjectsChanged build the same string, so the format must stay
		/// identical in all three places.
		/// </summary>
		private void GetRecursiveControl(Control obj)
		{
			int n,i;

			// Types matched in the outer branches are listed but not searched for children. Only
			// the innermost else branch recurses into child controls. Because types are compared
			// exactly with GetType, subclasses of these types do not match.
			if(obj.GetType()==this.typeHNumericUpDownDesign.GetType())
				cbObj.Items.Add(obj.Name+" "+obj.GetType().ToString());
			else if(obj.GetType()==this.typeMyInputText.GetType())
				cbObj.Items.Add(obj.Name+" "+obj.GetType().ToString());
			else
			{
				// This check is a separate if, not part of the else chain, so a PictureBox is
				// listed here and evaluation then continues into the checks below.
				if (obj.GetType() == this.typePictureBox.GetType())
					cbObj.Items.Add(obj.Name + " " + obj.GetType().ToString());
				// An InputComboBoxDesign is listed and not searched further. A PictureBox fails
				// this test and goes on to the else below, where its children are searched.
				if (obj.GetType() == this.typeInputComboBoxDesign.GetType())
					cbObj.Items.Add(obj.Name + " " + obj.GetType().ToString());
				else
				{
					// A GroupRadioButton is listed here. It matches none of the exact types in the
					// next chain, so it reaches the final else and its children, such as radio
					// buttons, are searched too.
					if (obj.GetType() == this.typeGroupRadioButton.GetType() )
						cbObj.Items.Add(obj.Name+" "+obj.GetType().ToString());
					// MyRadioButton, HLabel, InputCheckBox and GridInput are listed, but their
					// children are not searched.
					if(obj.GetType()==this.typeMyRadioButton.GetType())
						cbObj.Items.Add(obj.Name+" "+obj.GetType().ToString());
					else if(obj.GetType()==this.typeLabel.GetType())
						cbObj.Items.Add(obj.Name+" "+obj.GetType().ToString());
					else if(obj.GetType()==this.typeInputCheckBox.GetType())				
						cbObj.Items.Add(obj.Name+" "+obj.GetType().ToString());							
					else if(obj.GetType()==this.typeGridInput.GetType())				
						cbObj.Items.Add(obj.Name+" "+obj.GetType().ToString());	
					else
					{
						// A TabControl, a GroupBox or an XPButton is listed and still falls
						// through to the recursion below. Other controls, such as a TabPage or a
						// Panel, are searched without being listed unless they implement
						// IUserControl.
						if(obj.GetType()==this.typeTabControl.GetType())
							cbObj.Items.Add(obj.Name+" "+obj.GetType().ToString());
						if (obj.GetType()==this.typeGroupBox.GetType())				
							cbObj.Items.Add(obj.Name+" "+obj.GetType().ToString());
						if(obj.GetType()==this.typeButton.GetType())
							cbObj.Items.Add(obj.Name+" "+obj.GetType().ToString());
						// Any IUserControl is listed, even one whose type is also matched above,
						// and its children are searched.
						if (obj is IUserControl)
							cbObj.Items.Add(obj.Name+" "+obj.GetType().ToString());		
						n=obj.Controls.Count;
						for(i=0;i<n;i++)
							GetRecursiveControl(obj.Controls[i]);
					}
				}
			}
		}

		#endregion 事件

		#region 管理面板编辑器
		/// <summary>
		/// 通用的操作
		/// </summary>
		private void toolBar1_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			// The tag-to-action table is built on the first click and kept in a static field, so
			// every FrmMain shares it. Keys are the button Tag strings set in InitializeComponent.
			if(toolBarhtTag==null)
			{
				// Capacity 34 with load factor 0.5 sizes the table for the 17 keys added below.
				Hashtable htTag=new Hashtable(34,0.5f);
				htTag.Add("OpenButton",0);
				htTag.Add("TopsButton",1);
				htTag.Add("BottomsButton",2);
				htTag.Add("LeftsButton",3);
				htTag.Add("RightsButton",4);
				htTag.Add("HeightButton",5);					
				htTag.Add("WidthButton",6);
				htTag.Add("BothButton",7);
				htTag.Add("FrontButton",8);
				htTag.Add("BachButton",9);				
				htTag.Add("SaveButton",10);
				htTag.Add("LockButton",11);
				htTag.Add("LevelMediacyButton",12);
				htTag.Add("UprightSpaceBetweenButton",13);
				htTag.Add("ExitButton",14);
				htTag.Add("TextleftButton",15);
				htTag.Add("TextwidthButton",16);			
				// The static field is assigned only after all keys are added, so it never holds a
				// partly filled table.
				toolBarhtTag=htTag;
			}

			// The drop-down button's Tag holds the last control type chosen from
			// AddControlMenuItem. With no Tag it adds a MyInputText.
			if(e.Button.Equals(ToolButton))
			{
				if(this.CurrentlyFrmEdit==null)
					return;
				if(e.Button.Tag==null)
					CurrentlyFrmEdit.GruopInputListEdit(0,false,typeMyInputText);
				else
				{
					// A TabPage is added through its own editor call, not through the general
					// control editor.
					if(e.Button.Tag.Equals(typeTabPage))
						CurrentlyFrmEdit.TabPageEdit(0,false);
					else
						CurrentlyFrmEdit.GruopInputListEdit(0,false,e.Button.Tag);
				}	
			}
			else
			{
				if(e.Button.Tag==null)
					return;
				// Buttons whose tag has no entry in the table, such as separators, are ignored.
				string tag=e.Button.Tag.ToString();
				// The Hashtable indexer returns null for a missing key instead of throwing, and
				// the next check relies on that.
				object index=toolBarhtTag[tag];
				if(index==null)
					return;
				// Action numbers 1 to 9 map to ButtonOperation indexes shifted down by one; for
				// example, number 1 (top) gives index 0. Number 12 gives index 9 (centring), and
				// 15 and 16 reuse indexes 2 and 5 in text-box mode.
				switch((int)index)
				{
					case 0:  //打开
						OpenItenmenuItem_Click(null,null);
						break;
					case 1:  //顶对齐
						ButtonOperation(0,false); 
						break;
					case 2:  //低对齐
						ButtonOperation(1,false); 
						break;
					case 3:  //左对齐
						ButtonOperation(2,false); 
						break;
					case 4:  //右对齐
						ButtonOperation(3,false); 
						break;
					case 5:  //高度相同
						ButtonOperation(4,false); 
						break;
					case 6:  //宽度相同
						ButtonOperation(5,false); 
						break;
					case 7:  //大小相同
						ButtonOperation(6,false); 
						break;
					case 8:  //最顶层
						// Numbers 8 and 9 change only the z-order of the reference control.
						ButtonOperation(7,false); 
						break;
					case 9:  //最底层
						ButtonOperation(8,false); 
						break;	
					case 10:  //保存
						SaveOperation();
						break;
					case 11:  //锁定
						LockOperation();
						break;
					case 12:  //水平居中
						ButtonOperation(9,false); 
						break;
					// Tag 13 has no button of its own and falls through to closing the form, the
					// same as 14.
					case 13:
					case 14:  //退出
						this.Close();
						break;
					case 15:  //文本框左对齐
						// Text-box mode lines up the MyInputText inner boxes instead of the outer
						// controls.
						ButtonOperation(2,true); 
						break;
					case 16:  //文本框宽度相同
						ButtonOperation(5,true); 
						break;
				}
			}
		}

		/// <summary>
		/// 锁定操作
		/// </summary>
		private void LockOperation()
		{
			// With no open form the toggle is pushed back out, so the button never shows a lock
			// that applies to nothing.
			if(CurrentlyFrmEdit!=null)
			{
				// The toolbar state has already been toggled when this runs, so the form takes the
				// new Pushed value.
				CurrentlyFrmEdit.LockControl= this.LockButton.Pushed;
				FocusOperation obj;
				int n=this.CurrentlyFrmEdit.htControls.Count;
				for(int i=0;i<n;i++)
				{
					// The focused controls are redrawn so that their handles reflect the new lock
					// state.
					obj=(FocusOperation)CurrentlyFrmEdit.htControls[i];
					if(obj.IsFocus)
					{
						obj.LeaveFocus();
						obj.EnterFocus();
					}
				}
				obj=null;
			}
			else
				this.LockButton.Pushed = false;
		}

		/// <summary>
		/// 按钮(topsButton,bottomsButton,leftsButton,rightsButton,heightButton,widthButton)操作
		/// </summary>
		/// <param name="index">
		///     0顶对齐
		///     1低对齐
		///     2左对齐
		///     3右对齐
		///     4高度相同
		///     5宽度相同
		///     6大小相同
		///     7置于顶层
		///     8置于底层
		///     9水平居中
		/// </param>
		/// <param name="IsmyTextInput">是否按文本框操作</param>
		private void ButtonOperation(int index,bool IsmyTextInput)
		{
			// These instances exist only to supply a type for comparison. mainobj is replaced by
			// the reference control before it is used.
			MyInputText mainobj=null;
			MyInputText myObj=null;
			// In normal mode both variables stay null. The text-box branch that reads mainobj is
			// entered only when this flag is true.
			if(IsmyTextInput)
			{
				mainobj = new MyInputText();
				myObj=new MyInputText();
			}
			// The grid's selection count only acts as a gate. Which controls move is decided by
			// IsFocus in htControls.
			int nSelectCount=this.propertyGrid1.SelectedObjects.Length;			
			// At least one object must be selected in the property grid, and a focused control
			// must also be marked as the main focus, or nothing is changed.
			if(nSelectCount<1)
				return;
			// CurrentlyFrmEdit is dereferenced without a null check. Callers reach here only after
			// a selection exists, which needs an open form.
			int nCount=CurrentlyFrmEdit.htControls.Count;
			FocusOperation myFocusOperation;
			FocusOperation myMainFocusOperation=null;
			// The first control that is both focused and main becomes the reference. Any later
			// main-focus control is ignored.
			for(int j=0;j<nCount;j++)
			{
				myFocusOperation=(FocusOperation)this.CurrentlyFrmEdit.htControls[j];
				if(myFocusOperation.IsFocus&&myFocusOperation.IsMainFocus)
				{
					myMainFocusOperation=myFocusOperation;
					break;
				}
			}
			if(myMainFocusOperation==null) 
			{
				myFocusOperation=null;
				return;
			}

			// The z-order cases return before the per-control loop, so they act on the reference
			// control alone and draw no handles.
			switch(index)
			{
				case 7:				
					// Index 0 in the parent's control collection is the front of the z-order.
					myMainFocusOperation.obj.Parent.Controls.SetChildIndex(myMainFocusOperation.obj,0);
					return;
				case 8:
					// An index equal to Count places the control last, which is the back of the
					// z-order.
					myMainFocusOperation.obj.Parent.Controls.SetChildIndex(myMainFocusOperation.obj,myMainFocusOperation.obj.Parent.Controls.Count);
					return;
				case 9://层水平居中
					// Centres the control within its parent, less 2 pixels. For example, parent
					// width 400 and control width 100 give Left = 200 - 50 - 2 = 148. Execution
					// then continues so the handles are redrawn.
					myMainFocusOperation.obj.Left =myMainFocusOperation.obj.Parent.Width/2-myMainFocusOperation.obj.Width/2-2;
					break;
			}			
						
			// The reference control is itself focused, so the loop visits it as well. Aligning it
			// to itself leaves it unchanged, even in the XPButton right-edge case.
			for(int j=0;j<nCount;j++)
			{
				myFocusOperation=(FocusOperation)this.CurrentlyFrmEdit.htControls[j];
				if(!IsmyTextInput)
				{
					if(myFocusOperation.IsFocus)
					{
						{
							switch(index)
							{
								case 0:  //顶对齐								
									myFocusOperation.obj.Top=myMainFocusOperation.obj.Top;
									break;
								case 1: //低对齐
									// The bottom edges are aligned. For example, main Top 10 and
									// Height 30 with this control's Height 20 give Top = 10 + 30 -
									// 20 = 20.
									myFocusOperation.obj.Top=myMainFocusOperation.obj.Top+myMainFocusOperation.obj.Height-myFocusOperation.obj.Height;
									break;
								case 2: //左对齐
									myFocusOperation.obj.Left=myMainFocusOperation.obj.Left;
									break;
								case 3: //右对齐
									// An XPButton and other controls differ by one pixel on the
									// right edge, so alignment between the two kinds is shifted by
									// 1 in one direction or the other.
									if(myMainFocusOperation.obj.GetType()==typeof(XPButton))
									{
										if(myFocusOperation.obj.GetType()!=typeof(XPButton))
											myFocusOperation.obj.Left=myMainFocusOperation.obj.Left+myMainFocusOperation.obj.Width-myFocusOperation.obj.Width-1;
										else
											myFocusOperation.obj.Left=myMainFocusOperation.obj.Left+myMainFocusOperation.obj.Width-myFocusOperation.obj.Width;
									}	
									else
									{
										if(myFocusOperation.obj.GetType()!=typeof(XPButton))
											myFocusOperation.obj.Left=myMainFocusOperation.obj.Left+myMainFocusOperation.obj.Width-myFocusOperation.obj.Width;													
										else
											myFocusOperation.obj.Left=myMainFocusOperation.obj.Left+myMainFocusOperation.obj.Width-myFocusOperation.obj.Width+1;															
									}
									break;
								case 4: //高度相同
									myFocusOperation.obj.Height=myMainFocusOperation.obj.Height;
									break;
								case 5:  //宽度相同
									myFocusOperation.obj.Width=myMainFocusOperation.obj.Width;
									break;
								case 6:  //大小相同
									myFocusOperation.obj.Height=myMainFocusOperation.obj.Height;
									myFocusOperation.obj.Width=myMainFocusOperation.obj.Width;
									break;
							}
							//重画选择点
							myFocusOperation.LeaveFocus();
							myFocusOperation.EnterFocus();
						}
					}
				}
				else
				{
					// Text-box mode applies only when the reference control is a MyInputText. It
					// aligns the inner text box, not the outer control.
					if(myFocusOperation.IsFocus&&
													myMainFocusOperation.obj.GetType()==mainobj.GetType())												
					{
						// The same reference control is cast again for every focused control. The
						// type check above guarantees the cast matches.
						mainobj=(MyInputText)myMainFocusOperation.obj;
						switch(index)
						{
							
							case 2: //左对齐
								// Only exact MyInputText instances use the inner-box offset. Any
								// other focused control gets its Left set to the reference box's
								// absolute left edge.
								if(myFocusOperation.obj.GetType()==typeof(MyInputText))
								{
									myObj=(MyInputText)myFocusOperation.obj;
									// Shifts the control so its inner text box lines up with the
									// reference's inner text box. For example, main Left 10 with
									// textbox Left 60 gives 70; another control with Left 20 and
									// textbox Left 40 gives 60, so nleft is 10 and the new Left is
									// 30.
									int nleft=mainobj.Left+mainobj.myTextBox1.Left-(myObj.Left+myObj.myTextBox1.Left);
									myObj.Left=myObj.Left+nleft;
								}	
								else					
									myFocusOperation.obj.Left=mainobj.Left+mainobj.myTextBox1.Left;					
								break;							
							case 5:  //宽度相同									
								if(myFocusOperation.obj.GetType()==typeof(MyInputText))
								{
									myObj=(MyInputText)myFocusOperation.obj;
									// nWidth is the reference's inner box width. It is read before
									// this control's width changes.
									int nWidth=mainobj.myTextBox1.Width;
									// The width becomes the text box offset plus the reference's
									// text box width, plus the help button when one is shown. For
									// example, offset 50, width 120 and help button 20 give 190.
									if(!myObj.HelpButton)
										myObj.Width=myObj.myTextBox1.Left+nWidth;
									else
										myObj.Width=myObj.myTextBox1.Left+nWidth+myObj.Help_Button.Width;
								}	
								else
									myFocusOperation.obj.Width=mainobj.myTextBox1.Width;							
								break;							
						}
						//重画选择点
						myFocusOperation.LeaveFocus();
						myFocusOperation.EnterFocus();
					}
				}
			}	
			myFocusOperation=null;
			myMainFocusOperation=null;
		}

		/// <summary>
		/// 递归操作
		/// </summary>
		/// <param name="obj"></param>
		private void GetRecursiveOperation(Control obj,DataTable dtGroupInputList,DataTable dtGrid)
		{					
			// Writes one row per control, holding its position, size and font. Every value is
			// stored as a string because all columns are declared as String.
			DataRow dr=dtGroupInputList.NewRow();
			// This uses the current form's code, so it must run only while CurrentlyFrmEdit is
			// set, which SaveOperation checks.
			dr["GroupInputCode"]=this.CurrentlyFrmEdit.GroupInputCode;
			dr["ItemID"]=obj.Name;		
			dr["ItemHeight"]=obj.Size.Height;
			dr["ItemWidth"]=obj.Size.Width;
			// Top and Left are relative to the control's own parent, because nested controls are
			// reached by recursion.
			dr["ItemTop"]=obj.Top;
			dr["ItemLeft"]=obj.Left;	
			dr["FontName"]=obj.Font.Name;
			// The font size is turned into text with the current culture. For example, 10.5 may be
			// written with a comma in some cultures.
			dr["FontSize"]=obj.Font.Size.ToString();
			// The int 1 or 0 is stored in a String column, so it is saved as "1" or "0".
			dr["FontBold"]=obj.Font.Bold?1:0;
			dtGroupInputList.Rows.Add(dr);
			//如果是MyInputText则返回
			if(obj.GetType()==this.typeMyInputText.GetType())
				return;
			else if(obj.GetType()==this.typeGridInput.GetType())
			{
				// This reassigns the typeGridInput field. Later type comparisons only use its
				// type, but afterwards the add-control template refers to this grid.
				typeGridInput=(GridInput)obj;
				int n=typeGridInput.Cols.Count;
				for(int  i=0;i<n;i++)
				{
					// Columns with a blank name are skipped. ColumnOrder still uses the raw index,
					// so the saved order can have gaps. For example, if column 1 is blank, the
					// rows hold orders 0 and 2.
					if(typeGridInput.Cols[i].Name.Trim()!="")
					{
						DataRow drGrid=dtGrid.NewRow();
						// Each column row carries the grid's GridStylesCode as its key.
						drGrid["GridCode"]=typeGridInput.GridStylesCode;
						drGrid["ColumnId"]=typeGridInput.Cols[i].Name ;
						drGrid["ColumnOrder"]=i;
						drGrid["ColumnWidth"]=typeGridInput.Cols[i].Width;
						dtGrid.Rows.Add(drGrid);
					}
				}
			}
			else
			{
				// Other containers are searched, so each nested control gets its own row. The
				// children of MyInputText and GridInput get no rows.
				int n=obj.Controls.Count;
				for(int i=0;i<n;i++)
					GetRecursiveOperation(obj.Controls[i],dtGroupInputList,dtGrid);	
			}
		}
		/// <summary>
		/// 保存操作
		/// </summary>
		private void SaveOperation()
		{
			// With no open form, saving does nothing.
			if(this.CurrentlyFrmEdit!=null)
			{
				// Three tables go out in one request: one GroupInput row for the form, one
				// GroupInputList row per visited control, and one Grid row per named grid column.
				DataTable dtGroup=new DataTable("GroupInput");
				dtGroup.Columns.Add("GroupInputCode",Type.GetType("System.String"));
				dtGroup.Columns.Add("FormWidth",Type.GetType("System.String"));
				dtGroup.Columns.Add("FormHeight",Type.GetType("System.String"));
				dtGroup.Columns.Add("LockControl",Type.GetType("System.String"));
				DataRow drGroup=dtGroup.NewRow();
				drGroup["GroupInputCode"]=CurrentlyFrmEdit.GroupInputCode;
				// The form size is taken from the edit window's outer Width and Height.
				drGroup["FormWidth"]=this.CurrentlyFrmEdit.Width;
				drGroup["FormHeight"]=this.CurrentlyFrmEdit.Height;
				// The lock state is saved as "1" or "0".
				drGroup["LockControl"]=this.CurrentlyFrmEdit.LockControl?"1":"0";
				dtGroup.Rows.Add(drGroup);

				DataTable dtGrid=new DataTable("Grid");
				dtGrid.Columns.Add("GridCode",Type.GetType("System.String"));
				dtGrid.Columns.Add("ColumnId",Type.GetType("System.String"));
				dtGrid.Columns.Add("ColumnOrder",Type.GetType("System.String"));
				dtGrid.Columns.Add("ColumnWidth",Type.GetType("System.String"));
				//建表
				DataTable dtGroupInputList=new DataTable("GroupInputList");
				//建字段
				dtGroupInputList.Columns.Add("GroupInputCode",Type.GetType("System.String"));
				dtGroupInputList.Columns.Add("ItemID",Type.GetType("System.String"));
				dtGroupInputList.Columns.Add("ItemHeight",Type.GetType("System.String"));
				dtGroupInputList.Columns.Add("ItemWidth",Type.GetType("System.String"));		
				dtGroupInputList.Columns.Add("ItemTop",Type.GetType("System.String"));	
				dtGroupInputList.Columns.Add("ItemLeft",Type.GetType("System.String"));		
				dtGroupInputList.Columns.Add("FontName",Type.GetType("System.String"));	
				dtGroupInputList.Columns.Add("FontSize",Type.GetType("System.String"));	
				dtGroupInputList.Columns.Add("FontBold",Type.GetType("System.String"));		
				//遍历
				int n=this.CurrentlyFrmEdit.Controls.Count;
				for(int i=0;i<n;i++)
					GetRecursiveOperation(this.CurrentlyFrmEdit.Controls[i],dtGroupInputList,dtGrid);
				//将数据插入到数据库
				//构造执行过程数据集

				DataSet dsExecute=new AccessDataSet().CreatInDataSet("GroupInput_SavePositionOperation ");
				// The tables are added in the order GroupInput, GroupInputList, Grid.
				dsExecute.Tables.Add(dtGroup);				
				//构造执行过程的输出格式
				DataSet dsExecuteOut=null;
				//执行数据库操作
				dsExecute.Tables.Add(dtGroupInputList);
				dsExecute.Tables.Add(dtGrid);
				// On failure, the message shown comes from the first row of the reply's Exception
				// table.
				if(StaticVariable.sZENLEREXWebService.Execute(dsExecute,out dsExecuteOut))
					MessageWindow.Show("保存完毕！" ,StaticVariable.MessageBoxTitle,MessageBoxButtons.OK,MessageBoxIcon.Information);
				else
					MessageWindow.Show(dsExecuteOut.Tables["Exception"].Rows[0]["Message"].ToString().Trim(),StaticVariable.MessageBoxTitle,MessageBoxButtons.OK,MessageBoxIcon.Error);
				// Only the request set is disposed. The reply set is left to the garbage
				// collector.
				dsExecute.Dispose();
			}
		}
		#endregion 管理面板编辑器

		/// <summary>
		/// 关闭当前窗口
		/// </summary>
		private void ClosemenuItem_Click(object sender, System.EventArgs e)
		{			
			// Closes only the current screen. With none current, it does nothing.
			if(CurrentlyFrmEdit!=null)
				CurrentlyFrmEdit.Close();
		}

		private void CloseAllmenuItem_Click(object sender, System.EventArgs e)
		{
			CloseWindows();
		}

		/// <summary>
		/// 文本框左对齐
		/// </summary>
		private void TextleftmenuItem_Click(object sender, System.EventArgs e)
		{
			ButtonOperation(2,true);
		}

		/// <summary>
		/// 宽度相同
		/// </summary>
		private void TextWidthmenuItem_Click(object sender, System.EventArgs e)
		{
			ButtonOperation(5,true);
		}

		/// <summary>
		/// 退出
		/// </summary>
		private void ExitmenuItem_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}
        
		/// <summary>
		/// 项目管理操作界面
		/// </summary>
		private void ItenManagemenuItem_Click(object sender, System.EventArgs e)
		{
			// Each management screen opens modeless as a new instance, so repeated clicks open
			// several copies.
			FrmControlList f=new FrmControlList();
			f.Show();
		}

		/// <summary>
		/// 项目明细管理操作界面
		/// </summary>
		private void ItenListManagemenuItem_Click(object sender, System.EventArgs e)
		{
			FrmGruopInputListList frmList=new FrmGruopInputListList();
			frmList.Show();
		}

		/// <summary>
		/// 网格管理操作界面
		/// </summary>
		private void GridManagemenuItem_Click(object sender, System.EventArgs e)
		{
			GridList frmList=new GridList();
			frmList.Show();
		}
		/// <summary>
		/// 网格明细管理操作界面
		/// </summary>
		private void GridListManagemenuItem_Click(object sender, System.EventArgs e)
		{
			GridListList frmList=new GridListList();
			frmList.Show();
		}
		/// <summary>
		/// 参照管理操作界面
		/// </summary>
		private void ConsultManagemenuItem_Click(object sender, System.EventArgs e)
		{
			HelpList frmList=new HelpList();
			frmList.Show();			
		}
		/// <summary>
		/// 构造控件管理操作界面
		/// </summary>
		private void ObjectManagemenuItem_Click(object sender, System.EventArgs e)
		{
			ObjectList frmList=new ObjectList();
			frmList.Show();
		}
		/// <summary>
		/// 表有效性判断管理操作界面
		/// </summary>
		private void JudgeManagemenuItem_Click(object sender, System.EventArgs e)
		{
			JudgeList frmList=new JudgeList();
			frmList.Show();
		}		
		//解决方案树
		private void TvOpenGroupInputmenuItem_Click(object sender, System.EventArgs e)
		{
			// Reuses the double-click logic on the node that is currently selected.
			tv_DoubleClick(null,null);
		}
		private void TvPropertymenuItem_Click(object sender, System.EventArgs e)
		{
			if(this.tv.SelectedNode.Tag!=null&&this.tv.SelectedNode.ImageIndex==2)
			{
				string  sGroupInputCode=this.tv.SelectedNode.Tag.ToString();
				FrmControlEdit frmControlEdit=new FrmControlEdit();
				// The edit dialog receives a one-row query condition that names the screen's code.
				DataTable dtQC=new CreatorQueryConditionTable().Creator();
				DataRow drQC=dtQC.NewRow();
				drQC["Name"]="GroupInputCode";
				drQC["Value"]=sGroupInputCode;
				dtQC.Rows.Add(drQC);
				frmControlEdit.QueryCondition=dtQC;
				frmControlEdit.OperationState=1;
				frmControlEdit.ShowDialog(this);
			}
		}		
		private void TvCopyGroupItem_Click(object sender, System.EventArgs e)
		{
			if(this.tv.SelectedNode.Tag!=null&&this.tv.SelectedNode.ImageIndex==2)
			{
				string sGropuName="";
				FrmCopyGroup frm=new FrmCopyGroup();
				frm.GropuCode=this.tv.SelectedNode.Tag.ToString();
				sGropuName=this.tv.SelectedNode.Text;
				// The screen name is the node text after the first ")". If the text has no ")",
				// IndexOf gives -1 and the whole text is used.
				sGropuName=sGropuName.Substring(sGropuName.IndexOf(")")+1);
				frm.GropuName=sGropuName;
				// This comes from the same Tag as GropuCode. For example, a code ABC_01 gives the
				// system code ABC.
				string sSystemCode=this.tv.SelectedNode.Tag.ToString();
				// The system code is the part of the screen code before the first "_", so the code
				// must contain "_".
				sSystemCode=sSystemCode.Substring(0,sSystemCode.IndexOf("_"));

				frm.SystemCode=sSystemCode;

				frm.ShowDialog();
			}
		}
		private void TvDelGroupItem_Click(object sender, System.EventArgs e)
		{
			if(this.tv.SelectedNode.Tag!=null&&this.tv.SelectedNode.ImageIndex==2)
			{
				if(MessageWindow.Show("确认删除此功能点及相关设计信息？",StaticVariable.MessageBoxTitle,MessageBoxButtons.OKCancel,MessageBoxIcon.Question)==DialogResult.OK)
				{
					// The delete request carries a QueryCondition table with a single
					// GroupInputCode column and one row.
					DataSet dsExecute=new AccessDataSet().CreatInDataSet("FrmDesign_DelGroup");   
					DataSet dsExecuteOut=new DataSet();
					DataTable dt=new DataTable("QueryCondition");
					dt.Columns.Add("GroupInputCode");
					DataRow dr=dt.NewRow();
					dr["GroupInputCode"]=this.tv.SelectedNode.Tag.ToString();
					dt.Rows.Add(dr);
					dsExecute.Tables.Add(dt);
					if(StaticVariable.sZENLEREXWebService.Execute(dsExecute,out dsExecuteOut))
					{
						// The node is removed only after the server confirms the delete, and the
						// deleted screen's own window is closed if it is open.
						string sDelCode=this.tv.SelectedNode.Tag.ToString();
						// Remove runs before the MDI scan, which is why the code was read into
						// sDelCode first.
						this.tv.SelectedNode.Remove();
						// MdiChildren returns an array, so closing a child inside the loop does
						// not disturb the iteration.
						foreach(Form fDel in this.MdiChildren)
							if(fDel is FrmEdit&&((FrmEdit)fDel).GroupInputCode==sDelCode)
								fDel.Close();
						MessageWindow.Show("删除成功！" ,StaticVariable.MessageBoxTitle,MessageBoxButtons.OK,MessageBoxIcon.Information);
					}
					else
						MessageWindow.Show(dsExecuteOut.Tables["Exception"].Rows[0]["Message"].ToString().Trim(),StaticVariable.MessageBoxTitle,MessageBoxButtons.OK,MessageBoxIcon.Information);		
				}
			}	
		}

		private void tvcontextMenu_Popup(object sender, System.EventArgs e)
		{
			
			// The menu is only changed once the tree holds more than the root node. Until then the
			// items keep the state they had from an earlier popup, or stay hidden.
			if(this.tv.GetNodeCount(true)>1)
				if(this.tv.SelectedNode.Tag!=null&&this.tv.SelectedNode.ImageIndex!=1)
				{
					this.TvPropertymenuItem.Visible=true;			
					this.TvOpenGroupInputmenuItem.Visible=true;	
					this.TvCopyGroupItem.Visible=true;
					TvSepGroupItem.Visible=true;
					TvDelGroupItem.Visible=true;
				}
				else
				{
					this.TvPropertymenuItem.Visible=false;			
					this.TvOpenGroupInputmenuItem.Visible=false;	
					this.TvCopyGroupItem.Visible=false;
					TvSepGroupItem.Visible=false;
					TvDelGroupItem.Visible=false;
				}
		}
		///新增有关菜单事件
		private void AddControlMenuItem_Click(object sender, System.EventArgs e)
		{
			// With no screen open, choosing an item does nothing, and the ToolButton Tag is left
			// unchanged.
			if(this.CurrentlyFrmEdit==null)
				return;
			if(sender.Equals(InputTextmenuItem))
			{
				// Storing the type template in the drop-down button's Tag lets a later plain click
				// add the same kind of control again.
				this.ToolButton.Tag=this.typeMyInputText;
				this.ToolButton.ToolTipText="新增InputText";
				CurrentlyFrmEdit.GruopInputListEdit(0,false,typeMyInputText);
			}
			else if (sender.Equals(this.TabControlmenuItem))
			{
				this.ToolButton.Tag=this.typeTabControl;
				this.ToolButton.ToolTipText="新增TabControl";
				CurrentlyFrmEdit.GruopInputListEdit(0,false,typeTabControl);
			}
			else if (sender.Equals(this.TabPagemenuItem))
			{
				this.ToolButton.Tag=this.typeTabPage;
				this.ToolButton.ToolTipText="新增TabPage";
				// A TabPage is added through TabPageEdit, the same routing toolBar1_ButtonClick
				// uses for this Tag.
				CurrentlyFrmEdit.TabPageEdit(0,false);
			}
			else if (sender.Equals(GroupBoxmenuItem))
			{
				this.ToolButton.Tag=this.typeGroupBox;
				this.ToolButton.ToolTipText="新增GroupBox";
				CurrentlyFrmEdit.GruopInputListEdit(0,false,typeGroupBox);
			}
			else if(sender.Equals(InputCheckBoxmenuItem))
			{
				this.ToolButton.Tag=this.typeInputCheckBox;
				this.ToolButton.ToolTipText="新增InputCheckBox";
				CurrentlyFrmEdit.GruopInputListEdit(0,false,typeInputCheckBox);
			}
			else if(sender.Equals(GroupRadioButtonmenuItem))
			{
				this.ToolButton.Tag=this.typeGroupRadioButton;
				this.ToolButton.ToolTipText="新增GroupRadioButton";
				CurrentlyFrmEdit.GruopInputListEdit(0,false,typeGroupRadioButton);
			}
			else if(sender.Equals(RadioButtonmenuItem))
			{
				this.ToolButton.Tag=this.typeMyRadioButton;
				this.ToolButton.ToolTipText="新增RadioButton";
				CurrentlyFrmEdit.GruopInputListEdit(0,false,typeMyRadioButton);
			}
			else if(sender.Equals(LabelmenuItem))
			{
				this.ToolButton.Tag=this.typeLabel;
				this.ToolButton.ToolTipText="新增Label";
				CurrentlyFrmEdit.GruopInputListEdit(0,false,typeLabel);
			}
			else if(sender.Equals(GridmenuItem))
			{
				this.ToolButton.Tag=this.typeGridInput;
				this.ToolButton.ToolTipText="新增GridInput";
				CurrentlyFrmEdit.GruopInputListEdit(0,false,typeGridInput);
			}
			else if(sender.Equals(ButtonmenuItem))
			{
				this.ToolButton.Tag=this.typeButton;
				this.ToolButton.ToolTipText="新增Button";
				// typeButton is an XPButton instance, so this adds an XPButton.
				CurrentlyFrmEdit.GruopInputListEdit(0,false,typeButton);
			}
			else if(sender.Equals(this.InputComboBoxmenuItem))
			{
				this.ToolButton.Tag=this.typeInputComboBoxDesign;
				this.ToolButton.ToolTipText="新增InputComboBox";
				CurrentlyFrmEdit.GruopInputListEdit(0,false,typeInputComboBoxDesign);
			}
			else if(sender.Equals(this.HNumericUpDownmenuItem))
			{
				this.ToolButton.Tag=this.typeHNumericUpDownDesign;
				this.ToolButton.ToolTipText="新增HNumericUpDown";
				CurrentlyFrmEdit.GruopInputListEdit(0,false,typeHNumericUpDownDesign);
			}
			else if(sender.Equals(this.HDateTimePickermenuItem))
			{
				this.ToolButton.Tag=this.typeHDateTimePicker;
				this.ToolButton.ToolTipText="新增HDateTimePicker";
				CurrentlyFrmEdit.GruopInputListEdit(0,false,typeHDateTimePicker);
			}
			else if(sender.Equals(this.HPictureBoxmenuItem))
			{
				this.ToolButton.Tag=this.typeHPictureBox;
				this.ToolButton.ToolTipText="新增HPictureBox";
				CurrentlyFrmEdit.GruopInputListEdit(0,false,typeHPictureBox);
			}
		}
		///查询功能点并加入解决方案树
		private void GroupInputQueryOperation(string sQC)
		{
			// sQC is a ready-made OR filter on SystemCode, built by OpenItenmenuItem_Click. It is
			// passed as the value of a GroupInputCode condition.
			DataSet dsExecute=new AccessDataSet().CreatInDataSet("GroupInput_ConditionQueryComOperation");                                
			DataTable dt=new CreatorQueryConditionTable().Creator();
			DataRow drQC=dt.NewRow();
			drQC["Name"]="GroupInputCode";
			drQC["Value"]=sQC;
			dt.Rows.Add(drQC);
			dsExecute.Tables.Add(dt);
			DataSet dsExecuteOut=null;
			//执行数据库操作
			if(StaticVariable.sZENLEREXWebService.Execute(dsExecute,out dsExecuteOut))
			{  
				// The reply's screen rows are read from BaseSetDataTable, using its SystemCode,
				// GroupInputCode and GroupInputName columns.
				DataTable dtBaseSet=dsExecuteOut.Tables["BaseSetDataTable"] ;
				int n=dtBaseSet.Rows.Count;
				for(int i=0;i<n;i++)
				{
					string snewSystemCode=dtBaseSet.Rows[i]["SystemCode"].ToString().Trim();
					string snewGroupInputCode=dtBaseSet.Rows[i]["GroupInputCode"].ToString().Trim();
					string snewGroupInputName=dtBaseSet.Rows[i]["GroupInputName"].ToString().Trim();
					// Each screen is attached under its system node, which is found by the tag
					// "I_" plus the system code. Rows whose system is not in the tree are dropped.
					TreeNode node=CommonFunction.TreeCallRecursive(tv,"I_"+snewSystemCode);
					if(node!=null)
					{
						// The node shows the screen name. The code is kept in Tag for
						// tv_DoubleClick and the context menu actions.
						TreeNode CNode=new TreeNode(snewGroupInputName);
						CNode.Tag=snewGroupInputCode;
						CNode.ImageIndex=2;
						// A screen node shows image 2 normally and image 0 when selected.
						CNode.SelectedImageIndex=0;
						// tv.Sorted is on, so screen nodes are ordered by their text and not by
						// the order of the reply.
						node.Nodes.Add(CNode);
					}
				}
			}
			else
				MessageWindow.Show(dsExecuteOut.Tables["Exception"].Rows[0]["Message"].ToString().Trim(),"新世纪/ERP.net提示信息",MessageBoxButtons.OK,MessageBoxIcon.Error);
		}

		private void OpenItenmenuItem_Click(object sender, System.EventArgs e)
		{
			FrmOpenList frmOpenList=new FrmOpenList();
			frmOpenList.ShowDialog(this);
			// An empty GroupInputCode means the dialog was cancelled, so the current tree and open
			// windows are kept.
			if(frmOpenList.GroupInputCode!=String.Empty)
			{
				// Opening a project closes every screen and rebuilds the tree from scratch.
				this.CloseWindows();
				tv.Nodes.Clear();
				tv.Nodes.Add("解决方案");
				tv.Nodes[0].ImageIndex=0;
				tv.Nodes[0].SelectedImageIndex=0;
				// Every item selected in the dialog's list view becomes a system node. Its second
				// column holds the system code.
				int n=frmOpenList.GroupInputlistView.SelectedItems.Count;
				string sJudgeFlag=string.Empty;
				
				for(int i=0;i<n;i++)
				{
					// The conditions are joined with " or ". For example, systems A and B give
					// SystemCode='A' or SystemCode='B'.
					if(sJudgeFlag!=string.Empty)
                        sJudgeFlag = sJudgeFlag+" or ";
					// Single quotes in a system code are doubled before the code is placed in the
					// filter text. For example, A'B becomes SystemCode='A''B'.
					sJudgeFlag=sJudgeFlag+"SystemCode='"+frmOpenList.GroupInputlistView.SelectedItems[i].SubItems[1].Text.Replace("'","''")+"'";
					TreeNode  node=new TreeNode(frmOpenList.GroupInputlistView.SelectedItems[i].Text) ;
					// The "I_" prefix keeps system-node tags apart from screen codes.
					// GroupInputQueryOperation looks nodes up with the same prefix.
					node.Tag="I_"+frmOpenList.GroupInputlistView.SelectedItems[i].SubItems[1].Text;
					node.ImageIndex=1;
					node.SelectedImageIndex=1;
					tv.Nodes[0].Nodes.Add(node);
				}
				this.tv.Nodes[0].Expand();
				// When no items are selected, the tree keeps only the root and no query is sent.
				if(sJudgeFlag!=string.Empty)
					GroupInputQueryOperation(sJudgeFlag);
			}
		}

		private void CloseWindows()
		{
			// Each child is disposed after Close, as well as closed.
			foreach(Form t in this.MdiChildren)
			{
				t.Close();
				t.Dispose();
			}
		}

		private void OpenWindowsmenuItem_Click(object sender, System.EventArgs e)
		{
			FrmOpenList frmOpenList=new FrmOpenList();
			frmOpenList.Project=false;
			frmOpenList.ShowDialog(this);
			// Here the selected items are added directly as screen nodes (image 2), with no system
			// level and no server query.
			if(frmOpenList.GroupInputCode!=String.Empty)
			{
				this.CloseWindows();
				tv.Nodes.Clear();
				tv.Nodes.Add("解决方案");
				tv.Nodes[0].ImageIndex=0;
				tv.Nodes[0].SelectedImageIndex=0;
				int n=frmOpenList.GroupInputlistView.SelectedItems.Count;
			
				for(int i=0;i<n;i++)
				{
					TreeNode  node=new TreeNode(frmOpenList.GroupInputlistView.SelectedItems[i].Text) ;
					// Tag holds the screen code from the second column, so tv_DoubleClick can open
					// it directly.
					node.Tag=frmOpenList.GroupInputlistView.SelectedItems[i].SubItems[1].Text;
					node.ImageIndex=2;
					node.SelectedImageIndex=2;
					tv.Nodes[0].Nodes.Add(node);
				}
				this.tv.Nodes[0].Expand();
			}
		}

		private void InputComboBoxDatamenuItem_Click(object sender, System.EventArgs e)
		{
			ComboBoxList frmList=new ComboBoxList();
			frmList.Show();		
		}

		private void InterfaceInfomenuItem_Click(object sender, System.EventArgs e)
		{
			InterfaceInfoList frmList=new InterfaceInfoList();
			frmList.Show();	
		}


		private void ExceptionmenuItem_Click(object sender, System.EventArgs e)
		{
			SystemException frmException=new SystemException();
			frmException.Show();	
		}

		private void FunctionmenuItem_Click(object sender, System.EventArgs e)
		{
			MenuSetTree  frmMenuTree=new MenuSetTree();
			frmMenuTree.Show();
		}

		
		/// <summary>
		/// The Save menu item and the toolbar's Save button share SaveOperation.
		/// </summary>
		private void SavemenuItem_Click(object sender, System.EventArgs e)
		{
			SaveOperation();
		}

		private void LogoutmenuItem_Click(object sender, System.EventArgs e)
		{
			// A new login dialog is shown modally over this window.
			LoginDesktop.FrmLogin frmLogin=new LoginDesktop.FrmLogin();
			//调用登录
			frmLogin.ShowDialog();
			// If the new login fails or is cancelled, the session, open windows and status bar
			// stay as they were.
			if(frmLogin.LoginOK)
			{//重新设置登陆信息
				// Screens are closed only after a successful login. The solution tree and lo are
				// left as they were.
				this.CloseWindows();
				this.ConnectInfoBarPanel.Text=frmLogin.ConnectInfo;
				// After a fresh login the status bar also shows the user name, which the
				// constructor leaves out.
				this.UserBarPanel.Text="用户:"+StaticVariable.OperationUserCode+"-"+StaticVariable.OperationUserName;
				this.DateBarPanel.Text="操作日期:"+StaticVariable.NewDateTime.ToString("yyyy-MM-dd");				
			}
		}

		private void menuItem10_Click(object sender, System.EventArgs e)
		{
			//关于
			FrmAbout f=new FrmAbout();
			// The product version is appended to the About dialog's caption after a " -- "
			// separator.
			f.Text = f.Text + " -- " + Application.ProductVersion.ToString();
			f.ShowDialog();
		}
	}
}
