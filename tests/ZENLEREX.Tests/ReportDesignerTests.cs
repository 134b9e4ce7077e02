/*
 * Drives the report designer's WinForms main window end to end against a server host started once
 * for the whole class. The fixture writes system, screen and grid tables into a temporary folder,
 * starts the host and stores one wizard-built template under four report codes. Each test builds a
 * fresh main window, opens the solution through the open list, double-clicks a report node and
 * then invokes private event handlers by reflection. Results are checked in the element list, the
 * property grid or the template read back from the server. Modal dialogs are answered by a
 * WinForms timer that fires while the triggering call blocks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Xunit;
using ZENLEREX.Win.Common;
using ZENLEREX.Win.Reporting.Basics;
using ZENLEREX.Win.Reporting.Basics.ElementList;
using ZENLEREX.Win.Reporting.Design;
using ZENLEREX.Win.Reporting.Export;

namespace ZENLEREX.Tests
{
	/// <summary>The server host on a free 127.0.0.1 port; its working copy holds a sales system with an order bill
	/// (group box, fields, combo, date, check box, grid, button, footer field) and reports made by the wizard code.</summary>
	public class ReportDesignerFixture : IDisposable
	{
		/// <summary>
		/// The host's admin service; the fixture and every test constructor also store it in
		/// StaticVariable.sZENLEREXWebService.
		/// </summary>
		public readonly ZENLEREXWebService Service;
		/// <summary>
		/// Server address of the host; WithLoginInfo writes it into the login file and the login
		/// test finds it in the status bar.
		/// </summary>
		public readonly string Server;
		readonly TestHost host;
		/// <summary>
		/// The "N" Guid format gives 32 hex digits without dashes, so each fixture gets its own
		/// folder name.
		/// </summary>
		readonly string sData = Path.Combine(Path.GetTempPath(), "zlx-rd-" + Guid.NewGuid().ToString("N"));

		public ReportDesignerFixture()
		{
			Directory.CreateDirectory(sData);
			// Rows are given as Name=Value pairs separated by semicolons; SYS comes first and XS
			// second, and the batch wizard test expects index 1 to be preselected.
			TestHost.Table(sData, "System_System", "SystemCode=SYS;SystemName=系统设置", "SystemCode=XS;SystemName=销售管理");
			// The two screens differ in TypeCode; the batch wizard test expects only XS_Customer
			// in its list.
			TestHost.Table(sData, "System_GroupInput", "GroupInputCode=XS_Order;GroupInputName=销售订单;SystemCode=XS;TypeCode=1",
				"GroupInputCode=XS_Customer;GroupInputName=客户资料;SystemCode=XS;TypeCode=0");
			// Prefix for every row of the order screen, so each row string only adds its item
			// fields.
			const string O = "GroupInputCode=XS_Order;ItemID=";
			// Items with Parent=gbHead sit inside the group box; Maker lies below the grid with
			// Anchor=2, and the wizard test expects it to land in section8.
			TestHost.Table(sData, "System_GroupInputList",
				O + "gbHead;ControlType=2;ItemName=单据头;ItemTop=48;ItemLeft=8;ItemWidth=600;ItemHeight=90",
				O + "BillCode;ControlType=3;ItemName=单号:;ItemTop=20;ItemLeft=10;ItemWidth=180;ItemHeight=21;Parent=gbHead;FieldName=BillCode",
				O + "Customer;ControlType=10;ItemName=客户:;ItemTop=20;ItemLeft=220;ItemWidth=180;ItemHeight=21;Parent=gbHead;FieldName=Customer",
				O + "lblDate;ControlType=7;ItemName=日期;ItemTop=50;ItemLeft=10;ItemWidth=40;ItemHeight=21;Parent=gbHead",
				O + "BillDate;ControlType=13;ItemName=;ItemTop=50;ItemLeft=60;ItemWidth=120;ItemHeight=21;Parent=gbHead;FieldName=BillDate;DataType=4",
				O + "Closed;ControlType=4;ItemName=关闭;ItemTop=50;ItemLeft=220;ItemWidth=80;ItemHeight=21;Parent=gbHead;FieldName=Closed",
				O + "Grid;ControlType=8;ItemName=;ItemTop=150;ItemLeft=8;ItemWidth=600;ItemHeight=200;GridStylesCode=XS_OrderGrid",
				O + "btnOk;ControlType=9;ItemName=确定;ItemTop=360;ItemLeft=8;ItemWidth=80;ItemHeight=24",
				O + "Maker;ControlType=3;ItemName=制单人:;ItemTop=390;ItemLeft=8;ItemWidth=180;ItemHeight=21;Anchor=2;FieldName=Maker",
				"GroupInputCode=XS_Customer;ItemID=Code;ControlType=3;ItemName=编码:;ItemTop=50;ItemLeft=10;ItemWidth=200;ItemHeight=21;FieldName=Code");
			// Links the grid code named by the Grid item's GridStylesCode to the OrderDetail
			// table, which is also passed as the details data source when the template is built.
			TestHost.Table(sData, "System_Grid", "GridCode=XS_OrderGrid;DataTableName=OrderDetail;FixRows=1;FixRowHeight=22");
			const string G = "GridCode=XS_OrderGrid;ColumnId=";
			// Three columns, with Qty and Money summed; the wizard test expects exactly three grid
			// column elements in section4.
			TestHost.Table(sData, "System_GridList", G + "Item;FieldsName=Item;HeaderText1=物品;ColumnOrder=1;Columnwidth=120",
				G + "Qty;FieldsName=Qty;HeaderText1=数量;ColumnOrder=2;Columnwidth=80;DataType=2;ColumnAlignment=2;ColumnSum=True",
				G + "Money;FieldsName=Money;HeaderText1=金额;ColumnOrder=3;Columnwidth=100;DataType=2;ColumnAlignment=2;ColumnSum=True");
			// The host starts only after all tables are written into sData.
			host = new TestHost(sData);
			Server = host.Server;
			Service = host.Admin;
			DataSet ds;
			// The static service is set before the template calls below, which take no service
			// argument.
			StaticVariable.sZENLEREXWebService = Service;
			// reports to open, save and delete, built and stored as the batch wizard does
			DataSet dsIn = new AccessDataSet().CreatInDataSet("Report_NewReportWizardCQO");
			DataTable qc = new CreatorQueryConditionTable().Creator();
			qc.Rows.Add("GroupCode", "XS_Order");
			dsIn.Tables.Add(qc);
			Assert.True(Service.Execute(dsIn, out ds));
			// Select() with no filter returns every row, wrapped in the ArrayList the template
			// builder takes.
			ArrayList alGrid = new ArrayList(ds.Tables["System_GridList"].Select());
			// "PageHeaderDataSource" is the data source that the preview test later expects on
			// BillCode; "OrderDetail" matches the grid's DataTableName.
			DataSet tpl = new ReportTemplateTransact().CreateTemplateStructure(ds.Tables["System_GroupInputList"], alGrid, "PageHeaderDataSource", "OrderDetail",
				true, 20, true, true, "小计", "总计", true, "销售订单", true);
			// The same template is saved under four codes in group XS_Order, so tests that save,
			// delete or reorder designers each work on their own copy.
			foreach (string s in new[] { "XS_Order", "XS_Save", "XS_Del", "XS_Front" })
				Assert.True(new ReportTemplateTransact().SaveReportTemplateDataBase(s, "XS_Order", tpl, true));
		}

		public void Dispose()
		{
			// Stops the host once, after the last test in the class.
			host.Dispose();
		}
	}

	/// <summary>
	/// With IClassFixture, xUnit shares one fixture and one server among all tests here, while
	/// creating a new instance of this class for each test.
	/// </summary>
	public class ReportDesignerTests : IClassFixture<ReportDesignerFixture>
	{
		readonly ReportDesignerFixture fx;
		/// <summary>
		/// Covers private, protected and static members, so handlers and fields that the forms do
		/// not expose can be reached.
		/// </summary>
		const BindingFlags All = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

		public ReportDesignerTests(ReportDesignerFixture fx)
		{
			this.fx = fx;
			// Static settings are restored for every test, since login runs within tests can
			// change them.
			ZENLEREXWebService.ConnectType = 0;
			StaticVariable.sZENLEREXWebService = fx.Service;
			StaticVariable.OperationUserCode = "admin";
		}

		/// <summary>
		/// Invokes a method by name; the name must be unique in that type, or GetMethod throws
		/// AmbiguousMatchException.
		/// </summary>
		static object Call(object o, string sMethod, params object[] args)
		{
			// A Type argument means a static call on that type with a null target; any other
			// object is the instance and its runtime type is searched.
			return (o as Type ?? o.GetType()).GetMethod(sMethod, All).Invoke(o is Type ? null : o, args);
		}
		/// <summary>
		/// Reads a field by name from o or any of its base classes.
		/// </summary>
		static T Get<T>(object o, string sField)
		{
			// GetField on a derived type does not return private fields declared in a base class,
			// so the loop climbs BaseType until one declares the field; a name no class declares
			// ends in a NullReferenceException once BaseType is null.
			Type t = o.GetType();
			while (t.GetField(sField, All) == null) t = t.BaseType;
			return (T)t.GetField(sField, All).GetValue(o);
		}

		/// <summary>Runs trigger (which opens a modal window); a timer hands the first visible form of type sForm to act
		/// once and closes message boxes. Returns the last message shown.</summary>
		static string Modal(Action trigger, string sForm, Action<Form> act)
		{
			// Holds the text of the last message box closed, or null if none appeared.
			string sMessage = null;
			bool bDone = false;
			// A WinForms timer ticks on the UI thread, so it keeps firing inside the modal loop
			// that trigger starts.
			System.Windows.Forms.Timer t = new System.Windows.Forms.Timer { Interval = 150 };
			t.Tick += delegate
			{
				// The forms are copied to a list because closing one changes Application.OpenForms
				// during the loop.
				foreach (Form o in new List<Form>(Forms()))
					if (o.GetType().Name == "MessageBoxForm")
					{
						// Reads the box's private text field before closing it, since that is the
						// only place the message can be read back.
						sMessage = (string)o.GetType().GetField("msgbox_text", All).GetValue(o);
						o.Close();
						// At most one form is handled per tick; later ticks pick up any form shown
						// afterwards.
						return;
					}
					else if (!bDone && o.Visible && o.GetType().Name == sForm)
					{
						bDone = true;
						act(o);
						return;
					}
			};
			t.Start();
			// The timer is stopped in finally, so a throwing trigger does not leave it firing into
			// later tests.
			try { trigger(); } finally { t.Stop(); t.Dispose(); }
			// Fails when the expected form never became visible while trigger ran.
			Assert.True(bDone, sForm + " not shown");
			return sMessage;
		}
		/// <summary>
		/// Turns the non-generic OpenForms collection into typed forms for foreach and List.
		/// </summary>
		static IEnumerable<Form> Forms() { foreach (Form f in Application.OpenForms) yield return f; }

		/// <summary>Answers Mono's file dialog with a file name.</summary>
		static void FileAnswer(Form f, string sFile)
		{
			// f is the visible dialog form; its owner field holds the file dialog object whose
			// private controls carry the name and the confirm button.
			object dlg = Get<object>(f, "owner");
			Get<ComboBox>(dlg, "fileNameComboBox").Text = sFile;
			Get<Button>(dlg, "openSaveButton").PerformClick();
		}

		/// <summary>Runs a login against the fixture's server through the login file, then puts the file back.</summary>
		void WithLoginInfo(Action a)
		{
			// The login file lives beside the test binaries, where the login code reads it.
			string sFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "LoginInfo");
			// Keeps any existing content so the finally block can restore it, or delete the file
			// if there was none.
			string sOld = File.Exists(sFile) ? File.ReadAllText(sFile) : null;
			// ConnectType 0 matches the value the test constructor sets on ZENLEREXWebService.
			File.WriteAllText(sFile, "<LoginInfo><BRServer>" + fx.Server + "</BRServer><ConnectType>0</ConnectType></LoginInfo>");
			try { a(); }
			finally { if (sOld != null) File.WriteAllText(sFile, sOld); else File.Delete(sFile); }
		}

		/// <summary>
		/// Builds a main window without the login step of Main.
		/// </summary>
		static FrmMain NewMain()
		{
			FrmMain m = new FrmMain("服务器") { WindowState = FormWindowState.Normal, ShowInTaskbar = false };
			// Show followed by DoEvents creates the handles and runs the load handling before
			// tests call handlers directly.
			m.Show();
			Application.DoEvents();
			return m;
		}

		/// <summary>
		/// Element list entries read as strings such as "[section2]BillCode ReportField", which the
		/// tests compare against.
		/// </summary>
		static List<string> Items(FrmMain m) { List<string> l = new List<string>(); foreach (object o in m.cbObjList.Items) l.Add(o.ToString()); return l; }

		/// <summary>
		/// The solution tree is a private field of the main window.
		/// </summary>
		static TreeView Tree(FrmMain m) { return Get<TreeView>(m, "tv"); }

		/// <summary>File > 打开: picks the sales system in FrmOpenList (details view) and returns the tree.</summary>
		static TreeView OpenSolution(FrmMain m)
		{
			// Clicking the fourth item of the first outlook bar switches the list to details view,
			// which the assertion below checks.
			Modal(() => Call(m, "OpenItenmenuItem_Click", null, null), "FrmOpenList", f =>
			{
				var bar = Get<LumiSoft.UI.Controls.WOutlookBar.WOutlookBar>(f, "outlookBar");
				Call(f, "outlookBar_ItemClicked", bar, new LumiSoft.UI.Controls.WOutlookBar.ItemClicked_EventArgs((LumiSoft.UI.Controls.WOutlookBar.Item)Get<IList>(((LumiSoft.UI.Controls.WOutlookBar.Bar)Get<IList>(bar.Bars, "List")[0]).Items, "List")[3]));
				ListView lv = ((FrmOpenList)f).GroupInputlistView;
				Assert.Equal(View.Details, lv.View);
				// Selects only rows whose second column reads XS and clears the selection on all
				// others.
				foreach (ListViewItem i in lv.Items) i.Selected = i.SubItems[1].Text == "XS";
				Call(f, "OkOperationButton_Click", null, null);
			});
			return Tree(m);
		}

		/// <summary>
		/// The tree runs root, system, screen group, report; this searches groups and their reports
		/// under the first system and returns the first text match, or null.
		/// </summary>
		static TreeNode Node(TreeView tv, string sText)
		{
			foreach (TreeNode n in tv.Nodes[0].Nodes[0].Nodes)
			{
				if (n.Text == sText) return n;
				foreach (TreeNode r in n.Nodes) if (r.Text == sText) return r;
			}
			return null;
		}

		/// <summary>A double-click on a report in the tree, which has the focus as it does when a user clicks it.</summary>
		static void DoubleClick(FrmMain m, string sCode)
		{
			// The tab page holding the tree is selected first, because Focus returns false for a
			// control that is not visible.
			TreeView tv = Tree(m);
			((Crownwood.Magic.Controls.TabControl)tv.Parent.Parent).SelectedTab = (Crownwood.Magic.Controls.TabPage)tv.Parent;
			Assert.True(tv.Focus());
			tv.SelectedNode = Node(tv, sCode);
			Call(m, "tv_DoubleClick", null, null);
			Application.DoEvents();
		}

		/// <summary>
		/// Reopens the solution each time, which reloads the tree before the double-click.
		/// </summary>
		static ReportDesign OpenReport(FrmMain m, string sCode)
		{
			OpenSolution(m);
			DoubleClick(m, sCode);
			return m.CurrentReportDesign;
		}

		/// <summary>
		/// Reads a stored report back from the server; null means no record exists, which the
		/// delete test relies on.
		/// </summary>
		static DataSet ServerTemplate(string sCode)
		{
			DataSet ds = new AccessDataSet().CreatInDataSet("Report_QueryOneOperation");
			DataTable qc = new CreatorQueryConditionTable().Creator();
			qc.Rows.Add("ReportCode", sCode);
			ds.Tables.Add(qc);
			Assert.True(StaticVariable.sZENLEREXWebService.Execute(ds, out ds));
			DataTable dt = ds.Tables["System_Report"];
			if (dt.Rows.Count == 0) return null;
			DataSet tpl = new DataSet();
			// ReportFile holds the template DataSet as Base64-encoded XML.
			tpl.ReadXml(new MemoryStream(Convert.FromBase64String(dt.Rows[0]["ReportFile"].ToString())));
			return tpl;
		}

		/// <summary>
		/// The design region is a private field of the designer form.
		/// </summary>
		static ReportDesignRegion Region(ReportDesign d) { return Get<ReportDesignRegion>(d, "reportDesignRegion1"); }

		/// <summary>A mouse press and release on the design region, at region coordinates.</summary>
		static void Click(ReportDesign d, int x, int y)
		{
			// The protected mouse handlers are called directly, so no window messages or real
			// cursor positions are involved.
			ReportDesignRegion r = Region(d);
			Call(r, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, x, y, 0));
			Call(r, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, x, y, 0));
		}

		static void Tool(FrmMain m, string sButton)
		{
			// Toolbar buttons are private fields found by name and passed in the event args the
			// toolbox handler reads.
			Call(m, "ToolsBox_ButtonClick", null, new ToolBarButtonClickEventArgs(Get<ToolBarButton>(m, sButton)));
		}

		[Fact]
		public void MainLogsInAndShowsDockedMainWindow()
		{
			// Filled in by the timer while Main's message loop runs, then checked after Main
			// returns.
			FrmMain main = null;
			bool bDocked = false;
			// Steps go 0 to 1 after the login is submitted and 1 to 2 once the main window is
			// seen, so each action happens only once.
			int iStep = 0;
			System.Windows.Forms.Timer t = new System.Windows.Forms.Timer { Interval = 200 };
			t.Tick += delegate
			{
				foreach (Form f in new List<Form>(Forms()))
					if (f.Visible && f.GetType().Name == "FrmLogin" && iStep == 0)
					{
						iStep = 1;
						((TextBox)f.Controls.Find("txtUser", true)[0]).Text = "admin";
						((TextBox)f.Controls.Find("txtPassword", true)[0]).Text = "admin";
						((Button)f.Controls.Find("btnOK", true)[0]).PerformClick();
					}
					else if (f is FrmMain && iStep == 1)
					{
						iStep = 2;
						main = (FrmMain)f;
						// Docking is checked while the window is still alive, before the exit
						// handler closes it.
						bDocked = Get<Crownwood.Magic.Docking.Content>(main, "cPropertyWindows") != null && Tree(main).Parent != null;
						Call(main, "ExitmenuItem_Click", null, null);
					}
			};
			t.Start();
			// Main is static, so Call is given the type and runs the whole application loop until
			// exit.
			try { WithLoginInfo(() => Call(typeof(FrmMain), "Main")); } finally { t.Stop(); t.Dispose(); }
			Assert.Equal(2, StaticVariable.LoginType);
			Assert.Equal("新世纪/ERP.net[报表设计工具]", main.Text);
			Assert.Equal("用户:admin-系统管理员", Get<StatusBarPanel>(main, "UserBarPanel").Text);
			Assert.Contains(fx.Server, Get<StatusBarPanel>(main, "ConnectInfoBarPanel").Text);
			Assert.True(bDocked);
			// After exit the window is either disposed or merely hidden; both pass.
			Assert.True(main.IsDisposed || !main.Visible);
		}

		[Fact]
		public void OpenListsSystemsGroupsAndReports()
		{
			FrmMain m = NewMain();
			TreeView tv = OpenSolution(m);
			// Root text, then the XS system's name as the first child; Node searches below this
			// second level.
			Assert.Equal("解决方案", tv.Nodes[0].Text);
			Assert.Equal("销售管理", tv.Nodes[0].Nodes[0].Text);
			TreeNode group = Node(tv, "销售订单");
			// A group node's Tag holds the screen code, while its children are the stored reports.
			Assert.Equal("XS_Order", group.Tag);
			Assert.Contains("XS_Order", new List<string>(Texts(group.Nodes)));
			Assert.NotNull(Node(tv, "客户资料"));
			m.Dispose();
		}
		static IEnumerable<string> Texts(TreeNodeCollection c) { foreach (TreeNode n in c) yield return n.Text; }

		[Fact]
		public void ReportOpensInDesignerWithItsElements()
		{
			FrmMain m = NewMain();
			ReportDesign d = OpenReport(m, "XS_Order");
			// The designer title is the report code; GroupCode is the screen the report belongs
			// to.
			Assert.Equal("XS_Order", d.Text);
			Assert.Equal("XS_Order", d.GroupCode);
			Assert.Same(d, m.MdiChildren[0]);
			Assert.Contains("[section2]BillCode ReportField", Items(m));
			Assert.Contains("[section4]Grid1 ReportGrid", Items(m));
			// The toolbox becomes enabled once a designer is open.
			Assert.True(Get<ToolBar>(m, "ToolsBox").Enabled);
			m.Dispose();
		}

		[Fact]
		public void ToolboxInsertsElementAndSelectsIt()
		{
			FrmMain m = NewMain();
			ReportDesign d = OpenReport(m, "XS_Order");
			Tool(m, "InsertLabel");
			// Region x=500 becomes LocationX 492, so element X lies 8 below the region coordinate.
			Click(d, 500, 60);
			Assert.Contains("[section2]Label1 ReportLabel", Items(m));
			Assert.Equal("[section2]Label1 ReportLabel", m.cbObjList.Text);
			ReportLabel l = (ReportLabel)m.propertyGrid1.SelectedObject;
			Assert.Equal(500 - 8, l.LocationX);
			// After one insert the InsertFinger button is pushed again.
			Assert.True(Get<ToolBarButton>(m, "InsertFinger").Pushed);
			m.Dispose();
		}

		[Fact]
		public void CtrlSelectAlignsAndToolbarOrders()
		{
			FrmMain m = NewMain();
			ReportDesign d = OpenReport(m, "XS_Order");
			Tool(m, "InsertLabel");
			// Two labels are placed at (400,50) and (600,70); the later clicks at (410,55) and
			// (610,75) land inside them.
			Click(d, 400, 50);
			Tool(m, "InsertLabel");
			Click(d, 600, 70);
			Click(d, 410, 55);
			// Ctrl is held between the key-down and key-up calls, so the second click adds to the
			// selection rather than replacing it.
			Call(d, "ReportDesign_KeyDown", null, new KeyEventArgs(Keys.ControlKey));
			Click(d, 610, 75);
			Call(d, "ReportDesign_KeyUp", null, new KeyEventArgs(Keys.ControlKey));
			Assert.Equal(2, m.propertyGrid1.SelectedObjects.Length);
			BaseElement a = (BaseElement)m.propertyGrid1.SelectedObjects[0], b = (BaseElement)m.propertyGrid1.SelectedObjects[1];
			Call(m, "MintoolBar_ButtonClick", null, new ToolBarButtonClickEventArgs(Get<ToolBarButton>(m, "TopsButton")));
			Assert.Equal(a.LocationY, b.LocationY);
			// After BachButton the first selected label sorts before BillCode in SelectAllElement.
			Call(m, "MintoolBar_ButtonClick", null, new ToolBarButtonClickEventArgs(Get<ToolBarButton>(m, "BachButton")));
			ArrayList all = d.SelectAllElement();
			Assert.True(all.IndexOf(a) < all.IndexOf(Region(d).SelectElement("[section2]BillCode ReportField")));
			ToolBarButton lockButton = Get<ToolBarButton>(m, "LockButton");
			// Invoking the handler directly does not toggle the button, so Pushed is set by hand
			// as a click would.
			lockButton.Pushed = true;
			Call(m, "MintoolBar_ButtonClick", null, new ToolBarButtonClickEventArgs(lockButton));
			Assert.True(d.Lock);
			m.Dispose();
		}

		[Fact]
		public void PickByNameEditPropertyAndDelete()
		{
			FrmMain m = NewMain();
			ReportDesign d = OpenReport(m, "XS_Order");
			m.cbObjList.SelectedItem = "[section2]LBillCode ReportLabel";
			// Setting SelectedItem in code does not raise SelectionChangeCommitted, so the handler
			// is invoked explicitly.
			Call(m, "cbObjList_SelectionChangeCommitted", null, null);
			ReportLabel l = (ReportLabel)m.propertyGrid1.SelectedObject;
			Assert.Equal("单号:", l.Text);
			l.Text = "订单号:";
			// Changing the property in code does not raise PropertyValueChanged; the call lets the
			// designer take the new text, which the exported template then shows.
			Call(m, "propertyGrid1_PropertyValueChanged", null, null);
			Assert.Contains("订单号:", d.ExportReportTemplate().Tables["ElementList"].Select("Name='LBillCode'")[0]["Text"].ToString());
			// Delete on the region removes the selected label from both the element list and the
			// property grid.
			Call(Region(d), "OnKeyDown", new KeyEventArgs(Keys.Delete));
			Assert.DoesNotContain("[section2]LBillCode ReportLabel", Items(m));
			Assert.Null(m.propertyGrid1.SelectedObject);
			m.Dispose();
		}

		[Fact]
		public void SaveMenuAndToolbarUpdateTheServer()
		{
			FrmMain m = NewMain();
			ReportDesign d = OpenReport(m, "XS_Save");
			Tool(m, "InsertHorizontalLine");
			Click(d, 300, 30);
			Get<MenuItem>(m, "SavemenuItem").PerformClick();
			// The menu save is checked on the server before the second insert, so each save path
			// is verified on its own.
			Assert.Single(ServerTemplate("XS_Save").Tables["ElementList"].Select("Name='HorizontalLine1'"));
			Tool(m, "InsertField");
			Click(d, 300, 40);
			Call(m, "MintoolBar_ButtonClick", null, new ToolBarButtonClickEventArgs(Get<ToolBarButton>(m, "SaveButton")));
			Assert.Single(ServerTemplate("XS_Save").Tables["ElementList"].Select("Name='Field1' AND ElementType='5'"));
			m.Dispose();
		}

		[Fact]
		public void DeleteReportFromTree()
		{
			FrmMain m = NewMain();
			TreeView tv = OpenSolution(m);
			tv.SelectedNode = Node(tv, "XS_Del");
			// The popup handler decides which context items are visible for the selected node.
			Call(m, "tvcontextMenu_Popup", null, null);
			Assert.True(Get<MenuItem>(m, "mDeleteReport").Visible);
			Call(m, "tvcontextMenuItem_Click", Get<MenuItem>(m, "mDeleteReport"), null);
			Assert.Null(Node(tv, "XS_Del"));
			// Deleting removes both the tree node and the server record.
			Assert.Null(ServerTemplate("XS_Del"));
			m.Dispose();
		}

		[Fact]
		public void NewReportWizardBuildsFieldsFromTheScreen()
		{
			FrmMain m = NewMain();
			TreeView tv = OpenSolution(m);
			tv.SelectedNode = Node(tv, "销售订单");
			Call(m, "tvcontextMenu_Popup", null, null);
			Assert.True(Get<MenuItem>(m, "mNewReport").Visible);
			// The wizard opens modally from the context menu on the order group.
			Modal(() => Call(m, "tvcontextMenuItem_Click", Get<MenuItem>(m, "mNewReport"), null), "NewReportWizard", f =>
			{
				Get<TextBox>(f, "tReportCode").Text = "XS_New";
				Assert.Equal("XS_OrderGrid", Get<ComboBox>(f, "comGrid").Text);
				Assert.Equal(3, Get<CheckedListBox>(f, "chlDetailsItem").CheckedItems.Count);
				// Jumps to the last wizard page before finishing.
				Get<Crownwood.Magic.Controls.WizardControl>(f, "wizardCReport").SelectedIndex = 2;
				Call(f, "wizardCReport_FinishClick", null, null);
			});
			Assert.Equal("XS_New", m.CurrentReportDesign.Text);
			Assert.NotNull(Node(tv, "XS_New"));
			DataSet tpl = ServerTemplate("XS_New");
			DataTable el = tpl.Tables["ElementList"];
			Assert.Empty(el.Select("ElementType='4' AND (Text IS NULL OR Text='')"));	// no empty labels for containers, grids, buttons
			Assert.Empty(el.Select("Name IN ('gbHead','btnOk','Grid')"));
			Assert.Equal("5", el.Select("Name='BillCode'")[0]["ElementType"]);
			Assert.Equal("客户:", el.Select("Name='LCustomer'")[0]["Text"]);
			Assert.True(int.Parse((string)el.Select("Name='LCustomer'")[0]["SizeWidth"]) > 20);	// the caption is measured
			Assert.Equal("7", el.Select("Name='BillDate'")[0]["DataType"]);
			Assert.Equal("section8", el.Select("Name='Maker'")[0]["SectionName"]);
			Assert.Equal("false", tpl.Tables["ReportTemplate"].Rows[0]["DetailsTemplateCurrentlyGrid"]);
			// The grid's three columns become column elements in the details section.
			Assert.Equal(3, tpl.Tables["GridColumnElement"].Select("SectionName='section4'").Length);
			m.Dispose();
		}

		[Fact]
		public void NewReportWizardOnAScreenWithoutGrid()
		{
			FrmMain m = NewMain();
			TreeView tv = OpenSolution(m);
			tv.SelectedNode = Node(tv, "客户资料");
			// The customer screen has no grid, so only its single field is expected.
			Modal(() => Call(m, "tvcontextMenuItem_Click", Get<MenuItem>(m, "mNewReport"), null), "NewReportWizard", f =>
			{
				Get<TextBox>(f, "tReportCode").Text = "XS_CustNew";
				Get<Crownwood.Magic.Controls.WizardControl>(f, "wizardCReport").SelectedIndex = 2;
				Call(f, "wizardCReport_FinishClick", null, null);
			});
			Assert.Equal("XS_CustNew", m.CurrentReportDesign.Text);
			Assert.Single(ServerTemplate("XS_CustNew").Tables["ElementList"].Select("Name='Code'"));
			m.Dispose();
		}

		[Fact]
		public void BatchWizardStartsOnSecondSystemAndGenerates()
		{
			FrmMain m = NewMain();
			Modal(() => Call(m, "mNewReportWizardGroup_Click", null, null), "NewReportWizardGroup", f =>
			{
				// The second system is expected to be preselected in the batch wizard.
				Assert.Equal(1, Get<ComboBox>(f, "cSystemInfo").SelectedIndex);
				CheckedListBox list = Get<CheckedListBox>(f, "cheGroupInfo");
				Assert.Equal(new object[] { "客户资料(XS_Customer)" }, new ArrayList(list.Items).ToArray());
				Call(f, "butAllSelect_Click", null, null);
				Call(f, "wizardControl1_FinishClick", null, null);
			});
			// The batch wizard stores the generated report under the screen's own code,
			// XS_Customer.
			DataTable el = ServerTemplate("XS_Customer").Tables["ElementList"];
			Assert.Equal("Code", el.Select("Name='Code'")[0]["FieldName"]);
			Assert.Equal("编码:", el.Select("Name='LCode'")[0]["Text"]);
			m.Dispose();
		}

		[Fact]
		public void SaveToFileThenImportGivesTheSameDesign()
		{
			FrmMain m = NewMain();
			ReportDesign d = OpenReport(m, "XS_Order");
			// The element count before saving is compared with the import.
			int iCount = d.SelectAllElement().Count;
			string sFile = Path.Combine(Path.GetTempPath(), "zlx-rd-" + Guid.NewGuid().ToString("N") + ".xml");
			// The file dialog runs modally, so the name is typed in from the timer.
			Modal(() => Get<MenuItem>(m, "SaveFilemenuItem").PerformClick(), "DialogForm", f => FileAnswer(f, sFile));
			Call(m, "ClosemenuItem_Click", null, null);
			Modal(() => Call(m, "ImportmenuItem_Click", null, null), "DialogForm", f => FileAnswer(f, sFile));
			// The file is deleted only after the import has read it.
			File.Delete(sFile);
			ReportDesign imported = m.CurrentReportDesign;
			Assert.Equal(sFile, imported.FileName);
			Assert.Equal(iCount, imported.SelectAllElement().Count);
			Assert.Contains("[section4]Grid1 ReportGrid", Items(m));
			Call(m, "ClosemenuItem_Click", null, null);
			Assert.Null(m.CurrentReportDesign);	// a closed import is no longer the current designer
			m.Dispose();
		}

		[Fact]
		public void PreviewPaginatesAndPrints()
		{
			FrmMain m = NewMain();
			OpenReport(m, "XS_Order");
			ExportPrinterDocument doc = null;
			int iPages = 0;
			Modal(() => Call(m, "mPrintPreview_Click", null, null), "PrintPreviewDialog", f =>
			{
				doc = (ExportPrinterDocument)((System.Windows.Forms.PrintPreviewDialog)f).Document;
				// EndPrint also fires for preview rendering; only the run whose controller is not
				// a preview records the page count.
				doc.EndPrint += delegate { if (!doc.PrintController.IsPreview) iPages = doc.AllPageNumber; };
				ToolBar bar = (ToolBar)f.Controls[0];
				// OnButtonClick is protected, so it is called by reflection.
				Call(bar, "OnButtonClick", new ToolBarButtonClickEventArgs(bar.Buttons[0]));	// the dialog's print button
				f.Close();
			});
			Assert.Equal(1, doc.AllPageNumber);
			Assert.Equal("PageHeaderDataSource", doc.ReportTemplate.Tables["ElementList"].Select("Name='BillCode'")[0]["DataSource"]);
			Assert.Equal(1, iPages);
			m.Dispose();
		}

		/// <summary>The copy of a main menu item that Mono's menu bar shows while a designer is maximized.</summary>
		static MenuItem MaximizedCopy(FrmMain m, string sText)
		{
			// ActiveMenu is a non-public Form property; while the designer is maximized it differs
			// from m.Menu.
			MainMenu bar = (MainMenu)typeof(Form).GetProperty("ActiveMenu", All).GetValue(m, null);
			Assert.NotSame(m.Menu, bar);
			// Only the items one level below the top entries are searched; null if no text
			// matches.
			foreach (MenuItem top in bar.MenuItems)
				foreach (MenuItem i in top.MenuItems)
					if (i.Text == sText) return i;
			return null;
		}

		[Fact]
		public void MenuCopiesWorkWhileTheDesignerIsMaximized()
		{
			FrmMain m = NewMain();
			ReportDesign d = OpenReport(m, "XS_Order");
			// A designer opened from the tree starts maximized, which is what makes the copied
			// menu bar appear.
			Assert.Equal(FormWindowState.Maximized, d.WindowState);
			string sFile = Path.Combine(Path.GetTempPath(), "zlx-rd-" + Guid.NewGuid().ToString("N") + ".xml");
			Modal(() => MaximizedCopy(m, "另存为文件").PerformClick(), "DialogForm", f => FileAnswer(f, sFile));
			Assert.True(File.Exists(sFile));
			File.Delete(sFile);
			Modal(() => MaximizedCopy(m, "关于").PerformClick(), "About", f => f.Close());
			// Vertical tiling takes the designer out of its maximized state.
			MaximizedCopy(m, "垂直平铺(&V)").PerformClick();
			Assert.Equal(FormWindowState.Normal, d.WindowState);
			m.Dispose();
		}

		[Fact]
		public void SavePreviewAndCloseActOnTheDesignerBroughtToFront()
		{
			FrmMain m = NewMain();
			ReportDesign front = OpenReport(m, "XS_Front");
			DoubleClick(m, "XS_Save");
			ReportDesign other = m.CurrentReportDesign;
			MenuItem window = Get<MenuItem>(m, "miMdiLayout");
			// The window menu's list of open designers is filled only here, so it is built before
			// searching it.
			Call(window, "PopulateWindowMenu");	// what Mono does when it draws the menu
			foreach (MenuItem i in window.MenuItems) if (i.Text.EndsWith("XS_Front")) i.PerformClick();
			Assert.Same(front, m.CurrentReportDesign);
			((BaseElement)Region(front).SelectElement("[section2]BillCode ReportField")).LocationX = 123;
			Get<MenuItem>(m, "SavemenuItem").PerformClick();
			Assert.Equal("123", ServerTemplate("XS_Front").Tables["ElementList"].Select("Name='BillCode'")[0]["LocationX"].ToString());
			ExportPrinterDocument doc = null;
			Modal(() => Call(m, "mPrintPreview_Click", null, null), "PrintPreviewDialog", f =>
			{
				doc = (ExportPrinterDocument)((System.Windows.Forms.PrintPreviewDialog)f).Document;
				f.Close();
			});
			Assert.Equal("123", doc.ReportTemplate.Tables["ElementList"].Select("Name='BillCode'")[0]["LocationX"].ToString());
			// opening an open report from the tree brings it forward; closing it leaves the other one current
			DoubleClick(m, "XS_Save");
			Assert.Same(other, m.CurrentReportDesign);
			Call(m, "ClosemenuItem_Click", null, null);
			Application.DoEvents();
			Assert.Same(front, m.MdiChildren[0]);
			Assert.Same(front, m.CurrentReportDesign);
			m.Dispose();
		}

		[Fact]
		public void WindowsAboutCloseLogoutAndExit()
		{
			FrmMain m = NewMain();
			OpenReport(m, "XS_Order");
			DoubleClick(m, "XS_Save");
			Assert.Equal(2, m.MdiChildren.Length);
			// The sender picks which layout the shared handler applies.
			Call(m, "miMdiLayout_Click", Get<MenuItem>(m, "mItemTileVertical"), null);
			Call(m, "ClosemenuItem_Click", null, null);
			Application.DoEvents();
			Assert.Single(m.MdiChildren);
			// Close All leaves no MDI children.
			Call(m, "CloseAllmenuItem_Click", null, null);
			Assert.Empty(m.MdiChildren);
			Modal(() => Call(m, "miHelp_Click", Get<MenuItem>(m, "mItemHelpAbout"), null), "About", f =>
			{
				Assert.Equal("新世纪/ERP.net[报表设计工具]", ((About)f).AboutWindowCaption);
				f.Close();
			});
			// The user name is cleared before logging in again; the status bar is then checked for
			// the name restored by the login.
			StaticVariable.OperationUserName = "";
			Modal(() => WithLoginInfo(() => Call(m, "LoginCommand_Click", null, null)), "FrmLogin", f =>
			{
				((TextBox)f.Controls.Find("txtUser", true)[0]).Text = "admin";
				((TextBox)f.Controls.Find("txtPassword", true)[0]).Text = "admin";
				((Button)f.Controls.Find("btnOK", true)[0]).PerformClick();
			});
			Assert.Equal("用户:admin-系统管理员", Get<StatusBarPanel>(m, "UserBarPanel").Text);
			Call(m, "ExitmenuItem_Click", null, null);
			// Exit either disposes or hides the window, as in the first test.
			Assert.True(m.IsDisposed || !m.Visible);
		}
	}
}
