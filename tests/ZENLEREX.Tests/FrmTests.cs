/*
 * Runs the client's runtime screens against a server host: the generic input form, a bill
 * subclass, and a query grid with its chart dialog. FrmServerFixture writes three screens, a grid,
 * a combo list and two formulas into a temporary data folder, then starts the host on it. Each
 * test builds a screen from those rows and checks layout, validation, data binding, query
 * conditions and formulas. Message boxes and the chart dialog are modal, so Message and the chart
 * test catch them with a WinForms timer while the code under test waits. Tests in the collection
 * run one at a time because the client statics set in the test constructor are shared by the whole
 * process.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Xunit;
using ZENLEREX.Win.Common;
using ZENLEREX.Win.Frm;
using ZENLEREX.Win.UserControl;

namespace ZENLEREX.Tests
{
	/// <summary>The server host on a free 127.0.0.1 port whose working copy holds the test screens; logged in as admin.</summary>
	public class FrmServerFixture : IDisposable
	{
		public readonly ZENLEREXWebService Service;
		readonly TestHost host;
		/// <summary>
		/// A new folder name for each fixture, so runs do not share data.
		/// </summary>
		readonly string sData = Path.Combine(Path.GetTempPath(), "zlx-frm-" + Guid.NewGuid().ToString("N"));

		/// <summary>
		/// One control row as semicolon-separated Name=Value pairs. Every row gets
		/// StateAdd=False;StateUpdate=False, and sMore is added after it only when it is not empty.
		/// Item(A, 11, "line1", "", 0, 0, 10, 2, "") gives
		/// GroupInputCode=Test_All;ControlType=11;ItemID=line1;ItemName=;ItemTop=0;ItemLeft=0;ItemWidth=10;ItemHeight=2;StateAdd=False;StateUpdate=False.
		/// </summary>
		static string Item(string sScreen, int iType, string sId, string sName, int iTop, int iLeft, int iWidth, int iHeight, string sMore)
		{
			return "GroupInputCode=" + sScreen + ";ControlType=" + iType + ";ItemID=" + sId + ";ItemName=" + sName + ";ItemTop=" + iTop + ";ItemLeft=" + iLeft
				+ ";ItemWidth=" + iWidth + ";ItemHeight=" + iHeight + ";StateAdd=False;StateUpdate=False" + (sMore == "" ? "" : ";" + sMore);
		}

		/// <summary>Screens Test_All (every control type), Test_Bill (a bill with field and grid formulas), Test_Query.</summary>
		public static void WriteScreens(string sDir)
		{
			Directory.CreateDirectory(sDir);
			// Each call supplies the rows of one store table, in the same Name=Value form that
			// Item builds.
			TestHost.Table(sDir, "System_GroupInput", "GroupInputCode=Test_All;GroupInputName=全部控件;FormWidth=720;FormHeight=560",
				"GroupInputCode=Test_Bill;GroupInputName=测试单据;FormWidth=640;FormHeight=440",
				"GroupInputCode=Test_Query;GroupInputName=测试查询;FormWidth=420;FormHeight=300");
			// N ends with a semicolon so ExpressionCode can follow it directly; Amount, which has
			// no formula, uses it with the semicolon trimmed.
			const string A = "Test_All", B = "Test_Bill", Q = "Test_Query", N = "DataType=2;InputIntlength=10;InputDeciLength=2;ReturnData=True;";
			// The layout test expects ControlType 0 to 14 to build, in order, a tab control, tab
			// page, group box, text input, check box, radio group, radio button, label, grid,
			// button, combo box, line, number box, date picker and picture box. It also expects
			// Anchor 5 as all four sides, 3 as top and left, 4 as top and right, 1 as top and 2 as
			// bottom.
			TestHost.Table(sDir, "System_GroupInputList",
				Item(A, 0, "tc", "", 10, 10, 660, 300, "Anchor=5"),
				Item(A, 1, "tp1", "基本", 0, 0, 0, 0, "Parent=tc"),
				Item(A, 2, "gb", "分组", 10, 10, 300, 150, "Anchor=3;Parent=tp1"),
				Item(A, 3, "txtName", "名称:", 20, 10, 200, 21, "Anchor=4;Parent=gb;FieldName=Name;ReturnData=True"),
				Item(A, 4, "chkFlag", "标志", 60, 10, 100, 21, "Anchor=1;Parent=gb;FieldName=Flag;ReturnData=True"),
				Item(A, 5, "grpSex", "性别", 10, 320, 200, 60, "Anchor=2;Parent=tp1;FieldName=Sex;ReturnData=True;DefaultValue=1"),
				Item(A, 6, "rbMale", "男", 20, 10, 60, 20, "Parent=grpSex;DefaultValue=1"),
				Item(A, 6, "rbFemale", "女", 20, 80, 60, 20, "Parent=grpSex;DefaultValue=2"),
				Item(A, 7, "lblNote", "说明", 320, 10, 100, 20, ""),
				Item(A, 8, "Grid", "", 340, 10, 400, 120, "GridStylesCode=Test_Grid"),
				Item(A, 9, "btnOk", "确定", 470, 10, 80, 24, "Anchor=4"),
				Item(A, 10, "cboType", "类型", 320, 200, 150, 21, "Anchor=3;FieldName=Type;ReturnData=True;HelpCode=Test_Type;DefaultValue=B"),
				Item(A, 11, "line1", "", 0, 0, 10, 2, ""),
				Item(A, 12, "numCount", "", 320, 400, 80, 21, "Anchor=1;FieldName=Count;ReturnData=True;MaxValue=100"),
				Item(A, 13, "dtpDate", "", 350, 400, 120, 21, "Anchor=3;FieldName=Date;ReturnData=True"),
				Item(A, 14, "picLogo", "", 380, 400, 50, 50, ""),
				Item(B, 2, "gbHead", "单据头", 50, 8, 600, 100, "Anchor=3"),
				Item(B, 3, "BillCode", "单号:", 20, 10, 180, 21, "Anchor=3;Parent=gbHead;FieldName=BillCode;ReturnData=True;NotAllowEmptyType=True;ShowValidityMessage=True"),
				Item(B, 3, "Qty", "数量:", 20, 200, 180, 21, "Anchor=3;Parent=gbHead;FieldName=Qty;" + N + "ExpressionCode=E1"),
				Item(B, 3, "Price", "单价:", 50, 10, 180, 21, "Anchor=3;Parent=gbHead;FieldName=Price;" + N + "ExpressionCode=E1"),
				Item(B, 3, "Amount", "金额:", 50, 200, 180, 21, "Anchor=3;Parent=gbHead;FieldName=Amount;" + N.TrimEnd(';')),
				Item(B, 4, "Closed", "关闭", 20, 400, 100, 21, "Anchor=3;Parent=gbHead;FieldName=Closed;ReturnData=True"),
				Item(B, 8, "Grid", "", 160, 8, 600, 200, "GridStylesCode=Test_Grid;ReturnData=True"),
				Item(Q, 3, "Code", "编码:", 10, 10, 200, 21, "FieldName=Code;ReturnData=True;QueryConnectionType=1"),
				Item(Q, 3, "MinQty", "数量从:", 40, 10, 200, 21, "FieldName=Qty;" + N + "QueryConnectionType=3"),
				Item(Q, 3, "MaxQty", "到:", 70, 10, 200, 21, "FieldName=Qty;" + N + "QueryConnectionType=4"),
				Item(Q, 3, "Memo", "备注:", 100, 10, 200, 21, "FieldName=Memo"),
				Item(Q, 10, "Period", "期间:", 130, 10, 200, 21, "FieldName=KjYear;ReferenceFieldName=Period;ReturnData=True;QueryConnectionType=1;YearAndPeriod=True;InsertPeriod=True"));
			// The grid's DataTableName, BillDetail, is the table name the bill test binds and
			// reads back.
			TestHost.Table(sDir, "System_Grid", "GridCode=Test_Grid;DataTableName=BillDetail;KeepDataRows=2");
			const string C = "GridCode=Test_Grid;EditFlag=True;InputIntLength=10;InputDeciLength=2;";
			// Item has ChartAnalyse 1 and becomes the chart's row names; Qty, Price and Money,
			// with 2 or 3, become its value columns.
			TestHost.Table(sDir, "System_GridList",
				C + "ColumnId=Item;FieldsName=Item;HeaderText1=物品;ColumnOrder=1;Columnwidth=120;DataType=0;ChartAnalyse=1",
				C + "ColumnId=Qty;FieldsName=Qty;HeaderText1=数量;ColumnOrder=2;Columnwidth=80;DataType=2;ExpressionCode=E2;ChartAnalyse=3",
				C + "ColumnId=Price;FieldsName=Price;HeaderText1=单价;ColumnOrder=3;Columnwidth=80;DataType=2;ExpressionCode=E2;ChartAnalyse=2",
				C + "ColumnId=Money;FieldsName=Money;HeaderText1=金额;ColumnOrder=4;Columnwidth=100;DataType=2;ChartAnalyse=2");
			TestHost.Table(sDir, "System_ComboBoxItem", "HelpCode=Test_Type;Name=甲类;Value=A", "HelpCode=Test_Type;Name=乙类;Value=B");
			// E1 sits on both the Qty and Price fields, so leaving either one recomputes Amount;
			// E2 does the same for the grid's Money column.
			TestHost.Table(sDir, "System_Expression", "GroupInputCode=Test_Bill;ItemID=Qty;Code=E1;Expression=Amount=[Qty]*[Price]",
				"GroupInputCode=Test_Bill;ItemID=Grid;ColumnId=Qty;Code=E2;Expression=Money=[Qty]*[Price]");
		}

		public FrmServerFixture()
		{
			// The screens are written before the host starts, so its data folder already holds
			// them.
			WriteScreens(sData);
			host = new TestHost(sData);
			Service = host.Admin;
		}

		public void Dispose()
		{
			host.Dispose();
		}
	}

	/// <summary>A bill screen as the programs derive one from FrmBill.</summary>
	public class TestBill : FrmBill
	{
		/// <summary>
		/// Set in the constructor so the bill builds the Test_Bill screen when it is shown.
		/// </summary>
		public TestBill() { InputTextStylesCode = "Test_Bill"; ShowInTaskbar = false; }
	}

	/// <summary>The session statics (web service, ConnectType) and open message boxes are process-wide: run alone.</summary>
	[CollectionDefinition("Frm", DisableParallelization = true)]
	public class FrmCollection { }

	[Collection("Frm")]
	public class FrmTests : IClassFixture<FrmServerFixture>
	{
		public FrmTests(FrmServerFixture fx)
		{
			// These statics are process-wide, so every test sets them again before building any
			// screen.
			ZENLEREXWebService.ConnectType = 0;
			StaticVariable.sZENLEREXWebService = fx.Service;
			StaticVariable.OperationUserCode = "admin";
		}

		static T Find<T>(Control c, string sName) where T : Control
		{
			return (T)CommonFunction.FindControl(c, sName);
		}

		/// <summary>Runs trigger, which opens a modal window; returns the text of the first message box and closes it.</summary>
		static string Message(Action trigger)
		{
			// Every 100 ms, all open forms are copied into a list and checked; closing one inside
			// the loop would otherwise change OpenForms while it is being enumerated.
			string sMessage = null;
			System.Windows.Forms.Timer t = new System.Windows.Forms.Timer { Interval = 100 };
			t.Tick += delegate
			{
				foreach (Form o in new List<Form>(ApplicationOpenForms()))
					if (o.GetType().Name == "MessageBoxForm")
					{
						// The box text comes from the private field msgbox_text; Close ends the
						// box's modal loop so the code under test can continue.
						sMessage = (string)o.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
						o.Close();
					}
			};
			t.Start();
			// finally stops the timer even if trigger throws; sMessage stays null when no message
			// box appeared.
			try { trigger(); } finally { t.Stop(); t.Dispose(); }
			return sMessage;
		}
		/// <summary>
		/// Yields from the live OpenForms collection, so callers copy the result before they close
		/// anything.
		/// </summary>
		static IEnumerable<Form> ApplicationOpenForms() { foreach (Form f in Application.OpenForms) yield return f; }

		static TestBill ShowBill()
		{
			TestBill f = new TestBill();
			// Show lets the bill build its controls and run its load logic; DoEvents runs the
			// queued messages before the test reads them.
			f.Show();
			Application.DoEvents();
			return f;
		}

		[Fact]
		public void LayoutBuildsEveryControlTypeWithAnchorsAndParents()
		{
			FrmBaseInput f = new FrmBaseInput { ShowInTaskbar = false };
			// With the second argument 0 the title is the screen's GroupInputName followed by
			// ---新增, and the width is FormWidth.
			f.CommonlyInputInitialize("Test_All", 0);
			Assert.Equal("全部控件---新增", f.Text);
			Assert.Equal(720, f.Width);
			var expect = new[]
			{
				Tuple.Create("tc", typeof(Crownwood.Magic.Controls.TabControl), "", AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right),
				Tuple.Create("tp1", typeof(Crownwood.Magic.Controls.TabPage), "tc", (AnchorStyles)0),
				Tuple.Create("gb", typeof(GroupBox), "tp1", AnchorStyles.Top | AnchorStyles.Left),
				Tuple.Create("txtName", typeof(MyInputText), "gb", AnchorStyles.Top | AnchorStyles.Right),
				Tuple.Create("chkFlag", typeof(InputCheckBox), "gb", AnchorStyles.Top),
				Tuple.Create("grpSex", typeof(GroupRadioButton), "tp1", AnchorStyles.Bottom),
				Tuple.Create("rbMale", typeof(MyRadioButton), "grpSex", (AnchorStyles)0),
				Tuple.Create("lblNote", typeof(HLabel), "", (AnchorStyles)0),
				Tuple.Create("Grid", typeof(GridInput), "", AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right),
				Tuple.Create("btnOk", typeof(XPButton), "", AnchorStyles.Top | AnchorStyles.Right),
				Tuple.Create("cboType", typeof(InputComboBox), "", AnchorStyles.Top | AnchorStyles.Left),
				Tuple.Create("line1", typeof(PictureBox), "", (AnchorStyles)0),
				Tuple.Create("numCount", typeof(HNumericUpDown), "", AnchorStyles.Top),
				Tuple.Create("dtpDate", typeof(HDateTimePicker), "", AnchorStyles.Top | AnchorStyles.Left),
				Tuple.Create("picLogo", typeof(HPictureBox), "", AnchorStyles.Top),
			};
			foreach (var e in expect)
			{
				Control c = Find<Control>(f, e.Item1);
				Assert.True(c != null, e.Item1);
				Assert.Equal(e.Item2, c.GetType());
				// An empty parent name stands for the form itself, so top-level rows must sit
				// directly on the form.
				Assert.Equal(e.Item3 == "" ? f : Find<Control>(f, e.Item3), c.Parent);
				// Anchors are compared only where the expectation is not 0, so controls whose row
				// has no Anchor are not checked.
				if (e.Item4 != 0) Assert.Equal(e.Item4, c.Anchor);
			}
			Assert.Equal("名称:", Find<MyInputText>(f, "txtName").LabelText);
			// The line, type 11, is docked to the top even though its row gives no Dock value.
			Assert.Equal(DockStyle.Top, Find<PictureBox>(f, "line1").Dock);
			Assert.Equal(100m, Find<HNumericUpDown>(f, "numCount").Maximum);
			// Four data columns beyond the fixed ones, one for each System_GridList row of
			// Test_Grid.
			Assert.Equal(4, Find<GridInput>(f, "Grid").Cols.Count - Find<GridInput>(f, "Grid").Cols.Fixed);
			f.Show();
			// DefaultValue is applied after Show: the radio group's value 1 checks rbMale, and the
			// combo box takes B.
			new CommonProcess().InputControlResume(f);
			Application.DoEvents();
			Assert.True(Find<MyRadioButton>(f, "rbMale").Checked);
			Assert.Equal("B", Find<InputComboBox>(f, "cboType").Value);
			f.Close();
		}

		[Fact]
		public void DataValidityStopsAtFirstEmptyRequiredField()
		{
			TestBill f = ShowBill();
			string s = null;
			bool b = true;
			// Message takes an Action, so the validity result is captured in b inside the lambda.
			s = Message(() => b = f.BillDataValidity());
			Assert.False(b);
			// The message uses the field's caption without its colon, 单号: becoming 单号, and
			// checking stops at that field and focuses it.
			Assert.Equal("\"单号\"不能为空！", s);
			Assert.True(Find<MyInputText>(f, "BillCode").ContainsFocus);
			Find<MyInputText>(f, "BillCode").Text = "B001";
			Assert.True(f.BillDataValidity());
			MyInputText t = Find<MyInputText>(f, "BillCode");
			// Ten digits with IntLength 10 must still pass, so exactly IntLength digits is within
			// range.
			t.DataType = 1; t.IntLength = 10; t.Text = "9876543210";
			Assert.True(f.BillDataValidity());
			f.Close();
		}

		[Fact]
		public void BrowseDataAndGetDataMoveValuesBetweenControlsAndTables()
		{
			TestBill f = ShowBill();
			DataSet ds = new DataSet();
			DataTable main = ds.Tables.Add("BillMainDataTable");
			foreach (string c in new[] { "BillCode", "Qty", "Price", "Amount", "Closed" }) main.Columns.Add(c);
			main.Rows.Add("B002", "3", "2.5", "7.5", "True");
			DataTable detail = ds.Tables.Add("BillDetail");
			foreach (string c in new[] { "Item", "Qty", "Price", "Money" }) detail.Columns.Add(c);
			detail.Rows.Add("螺丝", "4", "1.25", "5");
			// The main table must be named BillMainDataTable, and the detail table must carry the
			// grid's DataTableName, BillDetail.
			f.BillBrowseData(ds, false);
			Assert.Equal("B002", Find<MyInputText>(f, "BillCode").Text);
			Assert.True(Find<InputCheckBox>(f, "Closed").Checked);
			GridInput g = Find<GridInput>(f, "Grid");
			// The first data row of the grid is at Rows.Fixed, below the fixed header rows.
			Assert.Equal("螺丝", g[g.Rows.Fixed, g.Cols["Item"].Index].ToString());

			Find<MyInputText>(f, "BillCode").Text = "B003";
			DataSet got = f.GetBillData;
			Assert.Equal("B003", got.Tables["BillMainDataTable"].Rows[0]["BillCode"].ToString());
			// Compared as a decimal, so the format of the text that comes back from the numeric
			// field does not matter.
			Assert.Equal(3m, decimal.Parse(got.Tables["BillMainDataTable"].Rows[0]["Qty"].ToString()));
			Assert.Equal("螺丝", got.Tables["BillDetail"].Rows[0]["Item"].ToString());
			f.Close();
		}

		[Fact]
		public void CreateQueryConditionListsComparisonTypes()
		{
			FrmBaseInput f = new FrmBaseInput { ShowInTaskbar = false };
			f.CommonlyInputInitialize("Test_Query", 0);
			f.Show();
			Application.DoEvents();
			// Memo is left empty, and the conditions below must contain no row for it.
			Find<MyInputText>(f, "Code").Text = "A01";
			Find<MyInputText>(f, "MinQty").Text = "5";
			Find<MyInputText>(f, "MaxQty").Text = "9";
			InputComboBox p = Find<InputComboBox>(f, "Period");
			p.SelectedIndex = 0;
			DataTable q = new CommonProcess().CreateQueryCondition(f).Tables["QueryCondition"];
			Func<string, DataRow> row = n => q.Select("Name='" + n + "'")[0];
			Assert.Empty(q.Select("Name='Memo'"));
			// Each condition row carries the value, field name, data type and the
			// QueryConnectionType from the control's row.
			Assert.Equal("A01|Code|0|1", string.Join("|", row("Code")["Value"], row("Code")["FieldName"], row("Code")["DataType"], row("Code")["QueryConnectionType"]));
			Assert.Equal("3", row("MinQty")["QueryConnectionType"].ToString());
			Assert.Equal("4", row("MaxQty")["QueryConnectionType"].ToString());
			Assert.Equal(9m, decimal.Parse(row("MaxQty")["Value"].ToString()));
			// A year-and-period box gives two rows: its own name with the first four characters of
			// its value for KjYear, and Name_Period with the two characters from index 5, stored
			// under the ReferenceFieldName Period.
			Assert.Equal(p.Value.Substring(0, 4), row("Period")["Value"]);
			Assert.Equal(p.Value.Substring(5, 2), row("Period_Period")["Value"]);
			Assert.Equal("Period", row("Period_Period")["FieldName"]);
			f.Close();
		}

		[Fact]
		public void YearAndPeriodLeftEmptyGivesEmptyPeriod()
		{
			FrmBaseInput f = new FrmBaseInput { ShowInTaskbar = false };
			f.CommonlyInputInitialize("Test_Query", 0);
			f.Show();
			Application.DoEvents();
			// With no entry selected, the period row is still written, with an empty value.
			Find<InputComboBox>(f, "Period").SelectedIndex = -1;
			DataTable q = new CommonProcess().CreateQueryCondition(f).Tables["QueryCondition"];
			Assert.Equal("", q.Select("Name='Period_Period'")[0]["Value"]);
			f.Close();
		}

		[Fact]
		public void FieldFormulaComputesThroughExpressionExecute()
		{
			TestBill f = ShowBill();
			MyInputText qty = Find<MyInputText>(f, "Qty"), price = Find<MyInputText>(f, "Price");
			// Typed into the boxes; leaving a changed box runs its formula.
			qty.myTextBox1.baseTextBox1.Text = "3";
			price.myTextBox1.baseTextBox1.Text = "2.5";
			typeof(Control).GetMethod("OnLeave", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(price, new object[] { EventArgs.Empty });
			// Leaving Price runs E1: 3 × 2.5 gives an Amount of 7.5.
			Assert.Equal(7.5m, decimal.Parse(Find<MyInputText>(f, "Amount").Text));

			// A quantity typed into the grid's editor; leaving the cell runs the column formula.
			GridInput g = Find<GridInput>(f, "Grid");
			int r = g.Rows.Fixed;
			g[r, "Price"] = 1.25m;
			g.Row = r;
			g.Col = g.Cols["Qty"].Index;
			// Qty is typed into the grid's editor; moving to the next row ends the edit and runs
			// E2, so Money is 4 × 1.25 = 5.
			g.StartEditing();
			g.Editor.Text = "4";
			g.Row = r + 1;
			Assert.Equal(5m, Convert.ToDecimal(g[r, "Money"]));
			f.Close();
		}

		[Fact]
		public void ChartDialogShowsGridQueryColumns()
		{
			GridQuery g = new GridQuery();
			// Fills the grid's styles from Test_Grid, then StylesInitialize builds the columns
			// before DataInitialize loads the two rows.
			new CommonProcess().GridStylesInitialize("Test_Grid", g);
			g.StylesInitialize();
			DataTable dt = new DataTable();
			foreach (string c in new[] { "Item", "Qty", "Price", "Money" }) dt.Columns.Add(c, c == "Item" ? typeof(string) : typeof(decimal));
			dt.Rows.Add("甲", 2m, 3m, 6m);
			dt.Rows.Add("乙", 5m, 1m, 5m);
			g.DataInitialize(dt);
			// The grid is placed on a shown form before the chart opens.
			Form host = new Form { ShowInTaskbar = false };
			host.Controls.Add(g);
			host.Show();
			Form dialog = null;
			System.Windows.Forms.Timer t = new System.Windows.Forms.Timer { Interval = 100 };
			t.Tick += delegate
			{
				foreach (Form o in new List<Form>(ApplicationOpenForms()))
					if (o is ZENLEREX.Win.Chart.ChartDialog) { dialog = o; o.Close(); }
			};
			t.Start();
			try { new CommonProcess().ShowChart(g, "销售图"); } finally { t.Stop(); t.Dispose(); }
			ZENLEREX.Win.Chart.ChartDialog cd = (ZENLEREX.Win.Chart.ChartDialog)dialog;
			Assert.NotNull(cd);
			Assert.Equal("销售图", cd.Text);
			// Item is left out of the value columns and instead gives the row names 甲 and 乙, one
			// per data row.
			Assert.Equal(new[] { "Qty", "Price", "Money" }, Array.ConvertAll(cd.ColumnTitle.Select(), r => r["Key"].ToString()));
			Assert.Equal("True", cd.ColumnTitle.Rows[0]["Select"].ToString());
			Assert.Equal(new[] { "甲", "乙" }, Array.ConvertAll(cd.RowsTitle.Select(), r => r["Name"].ToString()));
			Assert.Equal(2, cd.DataSource.Rows.Count);
			host.Close();
		}
	}
}
