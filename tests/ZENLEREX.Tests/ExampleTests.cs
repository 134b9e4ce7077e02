/*
 * Drives the example main window's screens with xUnit tests against a fresh TestHost, opening
 * their dialogs and filling them through reflection. The constructor points the static web-service
 * proxy and the operating user at the host, then shows ExampleMain. Modal is the central helper.
 * It starts a WinForms timer before the trigger blocks in a modal loop. Each tick finds the
 * expected dialog and posts the step onto it, and it reads and closes any message box into
 * messages. F, Call, Press and Bar reach private fields, handlers, toolbar buttons and bar items
 * that the public API does not expose.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;
using ZENLEREX.Examples;
using ZENLEREX.Win.Common;
using ZENLEREX.Win.Consult;
using ZENLEREX.Win.Frm;
using ZENLEREX.Win.UserControl;

namespace ZENLEREX.Tests
{
	/// <summary>
	/// xUnit builds one instance per test, so the constructor and Dispose bracket every test with
	/// its own window and host.
	/// </summary>
	public class ExampleTests : IDisposable
	{
		readonly TestHost fx = new TestHost(); // one per test, as the jobs change the store (messages read, sent, deleted)
		readonly ExampleMain main;
		/// <summary>
		/// Texts of the message boxes that Modal's timer closed, in the order they appeared; tests
		/// assert on them, usually messages[0].
		/// </summary>
		readonly List<string> messages = new List<string>();

		public ExampleTests()
		{
			// The proxy and user are assigned before ExampleMain is created and shown, so every
			// screen opened afterwards acts as this user against this test's host.
			StaticVariable.sZENLEREXWebService = fx.Admin;
			StaticVariable.OperationUserCode = "admin";
			StaticVariable.OperationUserName = "系统管理员";
			// Show, not ShowDialog, returns at once, leaving the test thread free to drive the
			// window.
			main = new ExampleMain("") { ShowInTaskbar = false };
			main.Show();
		}

		/// <summary>
		/// The window is closed and disposed before the host it talks to.
		/// </summary>
		public void Dispose() { main.Close(); main.Dispose(); fx.Dispose(); }

		/// <summary>
		/// Walks from the runtime type up through each base type with DeclaredOnly, so a private
		/// field declared on a base form is still found; throws MissingFieldException when no level
		/// declares the name.
		/// </summary>
		static T F<T>(object o, string sName)
		{
			for (Type t = o.GetType(); t != null; t = t.BaseType)
			{
				FieldInfo fi = t.GetField(sName, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly);
				if (fi != null) return (T)fi.GetValue(o);
			}
			throw new MissingFieldException(sName);
		}

		/// <summary>
		/// The args array is passed straight to Invoke, so event handlers get their (sender, e)
		/// pair here.
		/// </summary>
		static void Call(object o, string sMethod, params object[] args)
		{
			o.GetType().GetMethod(sMethod, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(o, args);
		}

		static T Find<T>(Control c, string sName) where T : Control { return (T)CommonFunction.FindControl(c, sName); }

		/// <summary>
		/// Runs the message loop until the condition holds or 200 rounds of a 20 ms sleep, about 4
		/// s, have passed; on timeout it returns quietly and the caller's asserts report the
		/// failure.
		/// </summary>
		static void Pump(Func<bool> until)
		{
			for (int i = 0; i < 200 && !until(); i++) { Application.DoEvents(); Thread.Sleep(20); }
		}

		/// <summary>Runs trigger, which opens a modal window of type T; step runs on that window once it shows (it
		/// closes it). Message boxes shown meanwhile are read into messages and closed.</summary>
		void Modal<T>(Action trigger, Action<T> step) where T : Form
		{
			// The tick handler sets these and trigger's caller reads them after trigger returns;
			// both run on the UI thread.
			bool bDone = false;
			Exception error = null;
			// A WinForms timer ticks on the UI thread even inside the modal loop that trigger
			// enters, which lets the step run while trigger is still blocked.
			System.Windows.Forms.Timer t = new System.Windows.Forms.Timer { Interval = 100 };
			t.Tick += delegate
			{
				// OpenForms is copied first because closing a form inside the loop changes the
				// collection.
				foreach (Form o in new List<Form>(Open()))
				{
					// Message boxes are matched by runtime class name and their text read from the
					// private msgbox_text field; only one box is handled per tick.
					if (o.GetType().Name == "MessageBoxForm")
					{
						messages.Add((string)o.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o));
						o.Close();
						return;
					}
					// With no step, any other open form, such as the main window, marks the call
					// done; this mode only collects message boxes.
					if (step == null) bDone = true;
					else if (!bDone && o is T && o.Visible)
					{
						// bDone is set before posting, so later ticks do not queue the step again
						// while it waits or runs.
						bDone = true;
						// The step is posted so this tick returns first. A step can open its own
						// modal dialog, as the nested Modal calls do, and that would otherwise
						// hold up this tick.
						o.BeginInvoke(new MethodInvoker(delegate
						{
							// A failing step closes its window so trigger's modal loop ends; the
							// exception is rethrown below, after trigger returns.
							try { step((T)o); }
							catch (Exception ex) { error = ex; o.Close(); }
						}));
						return;
					}
				}
			};
			t.Start();
			// The timer is stopped and disposed even when trigger throws.
			try { trigger(); } finally { t.Stop(); t.Dispose(); }
			if (error != null) throw new Exception(typeof(T).Name + ": " + error.Message, error);
			// Passes if the step ran, or, with no step, if at least one message box was read.
			Assert.True(bDone || step == null && messages.Count > 0, typeof(T).Name + " not shown");
		}
		static IEnumerable<Form> Open() { foreach (Form f in Application.OpenForms) yield return f; }

		/// <summary>
		/// Raises ToolBar's protected OnButtonClick with the button whose Tag matches, as a click
		/// would; throws ArgumentException with the tag if none matches.
		/// </summary>
		static void Press(ToolBar bar, string sTag)
		{
			foreach (ToolBarButton b in bar.Buttons)
				if (b.Tag != null && b.Tag.ToString() == sTag)
				{
					typeof(ToolBar).GetMethod("OnButtonClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(bar, new object[] { new ToolBarButtonClickEventArgs(b) });
					return;
				}
			throw new ArgumentException(sTag);
		}

		static ListView List(TaskCenter tc) { return F<ListView>(tc, "lvTask"); }
		static void Bar(TaskCenter tc, string sItem) { F<DevExpress.XtraBars.BarItem>(tc, sItem).PerformClick(); }
		/// <summary>
		/// Selects exactly the item whose text equals the id and deselects all others, so bar
		/// commands act on that one message.
		/// </summary>
		static void Select(TaskCenter tc, string sMsgID)
		{
			foreach (ListViewItem it in List(tc).Items) it.Selected = it.Text == sMsgID;
		}

		[Fact]
		public void TaskCenterListsAndBrowsesMessage()
		{
			TaskCenter tc = main.ShowTaskCenter();
			Assert.Equal(new[] { "1", "2", "3" }, new List<string>(ItemTexts(tc)).ToArray());
			Select(tc, "2");
			string sName = null;
			Modal<TaskCenterEdit>(() => Bar(tc, "BrowseButton"), f => { sName = f.FindControl("MsgName").Text; f.Close(); });
			Assert.Equal("月末盘点安排", sName);
			// read now, so the unread list drops it
			Assert.DoesNotContain("2", ItemTexts(tc));
		}
		/// <summary>
		/// Lazily reads the list's current items, so each call reflects the latest refresh.
		/// </summary>
		static IEnumerable<string> ItemTexts(TaskCenter tc) { foreach (ListViewItem it in List(tc).Items) yield return it.Text; }

		/// <summary>The universal query asks its conditions on first showing; step fills the condition dialog.</summary>
		ZENLEREX.Win.Universal.FrmUniversalQuery Universal(Action<ZENLEREX.Win.Universal.FrmUniversalQueryCon> step)
		{
			// The trigger shows the query window and pumps until its QueryCondition is set; during
			// that pumping the condition dialog appears, and Modal's timer runs step on it.
			ZENLEREX.Win.Universal.FrmUniversalQuery f = null;
			Modal<ZENLEREX.Win.Universal.FrmUniversalQueryCon>(() => { f = main.ShowUniversalQuery(); Pump(() => f.QueryCondition != null); }, step);
			return f;
		}

		[Fact]
		public void UniversalQueryAsksQueriesAndCharts()
		{
			var f = Universal(c =>
			{
				Find<MyInputText>(c, "TypeCode").Text = "0101";
				c.OkButton.PerformClick();
			});
			// Rows.Fixed is subtracted here and below, so header rows are not counted.
			Assert.Equal(6, f.gridQuery1.Rows.Count - f.gridQuery1.Rows.Fixed);
			string sTitle = null;
			Modal<ZENLEREX.Win.Chart.ChartDialog>(() => Press(f.toolBarBase, "GraphicsButton"), d => { sTitle = d.Text; d.Close(); });
			// The chart dialog takes its title from the query window.
			Assert.Equal(f.Text, sTitle);
		}

		/// <summary>
		/// Calls the control's private KeyDown handler with F2, the key that opens its lookup,
		/// passing the control as sender.
		/// </summary>
		static void F2(MyInputText t) { Call(t, "myTextBox1_KeyDown", t, new KeyEventArgs(Keys.F2)); }

		/// <summary>A left click in the middle of a grid cell: mouse down, up, then Click, as WinForms raises them.</summary>
		static void ClickCell(C1.Win.C1FlexGrid.C1FlexGrid g, int r, string sCol)
		{
			// CellRect(r, c, r, c) is a one-cell range, and the click lands at its centre; a cell
			// at X 100 and width 80 is hit at X 140.
			const BindingFlags nonPublic = BindingFlags.Instance | BindingFlags.NonPublic;
			int c = g.Cols[sCol].Index;
			Rectangle rc = (Rectangle)typeof(C1.Win.C1FlexGrid.C1FlexGridBase).GetMethod("CellRect", nonPublic).Invoke(g, new object[] { r, c, r, c });
			MouseEventArgs e = new MouseEventArgs(MouseButtons.Left, 1, rc.X + rc.Width / 2, rc.Y + rc.Height / 2, 0);
			// Down, up, then Click, the order WinForms raises them, since the grid may act on any
			// of the three.
			typeof(Control).GetMethod("OnMouseDown", nonPublic).Invoke(g, new object[] { e });
			typeof(Control).GetMethod("OnMouseUp", nonPublic).Invoke(g, new object[] { e });
			typeof(Control).GetMethod("OnClick", nonPublic).Invoke(g, new object[] { EventArgs.Empty });
		}

		[Fact]
		public void ListLookUpPagesFindsAndPicks()
		{
			string sPicked = null;
			Universal(c =>
			{
				MyInputText t = Find<MyInputText>(c, "GoodsCode");
				Modal<DataConsultDefault>(() => F2(t), d =>
				{
					GridQueryPagination p = F<GridQueryPagination>(d, "gridQueryPagination1");
					Assert.Equal(2, p.AllPage);
					Assert.Equal(20, p.Grid.Rows.Count - p.Grid.Rows.Fixed);
					F<XPButton>(p, "butNext").PerformClick();
					Assert.Equal(5, p.Grid.Rows.Count - p.Grid.Rows.Fixed);
					Call(d, "DataConsultDefault_KeyDown", d, new KeyEventArgs(Keys.F3));	// F3 queries into the page grid
					Assert.Equal(25, p.Grid.Rows.Count - p.Grid.Rows.Fixed);
					Call(d, "DataConsultDefault_Activated", d, EventArgs.Empty); // no window manager under Xvfb
					F<TextBox>(d, "tCondition").Text = "G023";
					// Typing into tCondition moves the grid's current row to the matching code,
					// and OK returns that row to the text box.
					Assert.Equal("G023", p.Grid[p.Grid.Row, "GoodsCode"].ToString());
					F<XPButton>(d, "bOk").PerformClick();
				});
				sPicked = t.Text;
				c.Close();
			});
			Assert.Equal("G023", sPicked);
		}

		[Fact]
		public void TreeLookUpPicksSeveral()
		{
			string sPicked = null;
			Universal(c =>
			{
				MyInputText t = Find<MyInputText>(c, "GoodsCodes");
				Modal<TreeQueryConsult>(() => F2(t), d =>
				{
					TreeView tv = F<TreeView>(d, "treeView1");
					tv.SelectedNode = tv.Nodes[1].Nodes[0];
					GridQuery g = F<GridQuery>(d, "gridQuery1");
					Assert.Equal(7, g.Rows.Count - g.Rows.Fixed);
					ClickCell(g, g.Rows.Fixed, "Select");
					ClickCell(g, g.Rows.Fixed + 2, "Select");
					F<XPButton>(d, "OKButton").PerformClick();
				});
				sPicked = t.Text;
				c.Close();
			});
			Assert.Equal("G013,G015", sPicked);
		}

		[Fact]
		public void TaskCenterSendsToContactsPickedFromSendList()
		{
			TaskCenter tc = main.ShowTaskCenter();
			int iMsgID = 0;
			Modal<TaskCenterEdit>(() => Bar(tc, "AddButton"), f =>
			{
				Modal<frmSendObjectList>(() => F<XPButton>(f, "ObjectButton").PerformClick(), l =>
				{
					// The send list offers two contacts; Select all followed by OK writes both
					// addresses into Email, comma-separated.
					Assert.Equal(2, F<ListBox>(l, "listboxSource").Items.Count);
					F<XPButton>(l, "SelectAllButton").PerformClick();
					F<XPButton>(l, "OkButton").PerformClick();
				});
				Assert.Equal("zhang@zenlerex.local,admin@zenlerex.local", f.FindControl("Email").Text);
				f.FindControl("MsgName").Text = "盘点完成";
				f.FindControl("MsgContent").Text = "请查收。";
				Press(f.toolBarBase, "SendButton");
				// The edit form reaches state 2 after a send; the new message's id is read from
				// MsgID and then sought in the task list.
				Assert.Equal(2, f.OperationState);
				iMsgID = int.Parse(f.FindControl("MsgID").Text);
				f.Close();
			});
			Assert.Contains(iMsgID.ToString(), ItemTexts(tc));
		}

		[Fact]
		public void TaskCenterTransmitsThenTakesBackFromEdit()
		{
			TaskCenter tc = main.ShowTaskCenter();
			Select(tc, "2");
			Modal<TaskCenterEdit>(() => Bar(tc, "TransmitButton"), f =>
			{
				Assert.Equal("Fw:月末盘点安排", f.FindControl("MsgName").Text);
				f.FindControl("Email").Text = "admin@zenlerex.local";
				Press(f.toolBarBase, "SendButton");
				string sMsgID = f.FindControl("MsgID").Text;
				Bar(tc, "RefreshButton");
				Assert.Contains(sMsgID, ItemTexts(tc));
				Press(f.toolBarBase, "DelButton");
				Bar(tc, "RefreshButton");
				Assert.DoesNotContain(sMsgID, ItemTexts(tc));
				f.Close();
			});
			// The delete confirmation was closed by Modal's timer; only its text is checked.
			Assert.Equal("是否删除当前邮件？", messages[0]);
		}

		[Fact]
		public void TaskCenterRepliesToSender()
		{
			TaskCenter tc = main.ShowTaskCenter();
			Select(tc, "3");
			string sTo = null, sName = null, sFirst = null;
			bool bObject = false;
			Modal<TaskCenterEdit>(() => Bar(tc, "ReplyButton"), f =>
			{
				sTo = f.FindControl("Email").Text; sName = f.FindControl("MsgName").Text;
				// after sending, the first message is shown as it is, and a new one can pick its recipients
				Press(f.toolBarBase, "SendButton");
				Press(f.toolBarBase, "HeadRowButton");
				sFirst = f.FindControl("MsgName").Text;
				Press(f.toolBarBase, "AddButton");
				bObject = F<XPButton>(f, "ObjectButton").Enabled;
				f.Close();
			});
			Assert.Equal("zhang@zenlerex.local", sTo);
			Assert.Equal("Re:新商品到货", sName);
			Assert.Equal("请审核接口单据", sFirst);
			Assert.True(bObject);
		}

		[Fact]
		public void TaskCenterQueryFindsReadMessagesByDate()
		{
			TaskCenter tc = main.ShowTaskCenter();
			Modal<TaskCenterQC>(() => Bar(tc, "QueryButton"), q =>
			{
				Find<MyInputText>(q, "MsgDateFrom").Text = "2026-03-10";
				Find<MyInputText>(q, "MsgDateTo").Text = "2026-03-11 23:59";
				q.OkButton.PerformClick();
			});
			Assert.Equal(new[] { "1", "2" }, new List<string>(ItemTexts(tc)).ToArray());
		}

		[Fact]
		public void TaskCenterAutoRefreshSettingStartsTimer()
		{
			TaskCenter tc = main.ShowTaskCenter();
			Modal<AutoRefreshSet>(() => Bar(tc, "SetButton"), a =>
			{
				F<InputCheckBox>(a, "AutoRefreshFlag").Checked = true;
				F<MyInputText>(a, "RefreshInterval").Text = "3";
				F<XPButton>(a, "OkButton").PerformClick();
			});
			System.Windows.Forms.Timer t = F<System.Windows.Forms.Timer>(tc, "TimerAutoRefresh");
			Assert.True(t.Enabled);
			// The 3 entered becomes 180000 ms, 3 × 60 × 1000, so the interval is set in minutes.
			Assert.Equal(180000, t.Interval);
		}

		[Fact]
		public void TaskCenterDeletesSelectedMessage()
		{
			TaskCenter tc = main.ShowTaskCenter();
			Select(tc, "3");
			// No step: Modal only collects the delete confirmation, whose text is checked, and the
			// list no longer holds message 3.
			Modal<Form>(() => Bar(tc, "DelButton"), null);
			Assert.Equal("确定删除当前选择的邮件吗？", messages[0]);
			Assert.DoesNotContain("3", ItemTexts(tc));
		}

		/// <summary>FrmBill's jobs as TaskCenterEdit uses them: browse, last / first over QueryData, print preview.</summary>
		[Fact]
		public void TaskEditPagesAndPreviewsThroughTemplate()
		{
			TaskCenter tc = main.ShowTaskCenter();
			Select(tc, "1");
			var ids = new List<string>();
			bool bPreview = false;
			Modal<TaskCenterEdit>(() => Bar(tc, "BrowseButton"), f =>
			{
				ids.Add(f.FindControl("MsgID").Text);
				Press(f.toolBarBase, "EndRowButton");
				ids.Add(f.FindControl("MsgID").Text);
				Press(f.toolBarBase, "TopRowButton");
				ids.Add(f.FindControl("MsgID").Text);
				Press(f.toolBarBase, "HeadRowButton");
				ids.Add(f.FindControl("MsgID").Text);
				// The preview dialog must carry a Document built from the TaskCenterOtherBill
				// template.
				Modal<ZENLEREX.Win.Reporting.Export.PrintPreviewDialog>(() => f.PrintViewOperation("TaskCenterOtherBill", null), d => { bPreview = d.Document != null; d.Close(); });
				f.Close();
			});
			// Starting from message 1, EndRowButton gives 3, TopRowButton gives 2 and
			// HeadRowButton gives 1.
			Assert.Equal(new[] { "1", "3", "2", "1" }, ids.ToArray());
			Assert.True(bPreview);
		}

		[Fact]
		public void TreeQueryListListsCategoryAndReturnsRow()
		{
			FrmTreeQueryList f = main.ShowTreeQueryList();
			// The third level of the tree holds the category node; selecting it fills the grid
			// with its seven goods.
			TreeNode pens = f.treeView1.Nodes[0].Nodes[1].Nodes[0];
			Assert.Equal("(0201)笔", pens.Text);
			f.treeView1.SelectedNode = pens;
			Assert.Equal(7, f.gridQuery1.Rows.Count - f.gridQuery1.Rows.Fixed);
			f.gridQuery1.Row = f.gridQuery1.Rows.Fixed + 2;
			// Call finds Control's protected OnDoubleClick through the grid's type, because
			// inherited non-private members are searched; the double-click reports the current
			// row, G015, on the main status bar.
			Call(f.gridQuery1, "OnDoubleClick", EventArgs.Empty);
			Assert.Equal("选中商品:G015", main.StatusBar1.Text);
		}

		[Fact]
		public void MenuRightsCheckPassesGrantedMenuOnly()
		{
			bool bGranted = false, bOther = true;
			// No step: menu 3 passes silently, while menu 5 is refused with exactly one message
			// box.
			Modal<Form>(() => { bGranted = main.CheckSecurity("3"); bOther = main.CheckSecurity("5"); }, null);
			Assert.True(bGranted);
			Assert.False(bOther);
			Assert.Equal(new[] { "您没有使用菜单[销售订单]的权限！" }, messages.ToArray());
		}

		[Fact]
		public void QuickLocateFindsRowAndNext()
		{
			QuickLocateMyInputText q = main.ShowQuickLocate();
			GridQuery g = (GridQuery)q.Parent.Controls["gridQuery1"];
			q.Text = "笔";
			Assert.Equal("G013", g[g.Row, "GoodsCode"].ToString());
			// The first match for the text lands on G013, and F3 through the private KeyDown
			// handler moves on to the next match, G014.
			Call(q, "baseTextBox1_KeyDown", q, new KeyEventArgs(Keys.F3));
			Assert.Equal("G014", g[g.Row, "GoodsCode"].ToString());
		}

		[Fact]
		public void DataConsultConditionSearchesAndPicks()
		{
			string s = null;
			Modal<DataConsultCondition>(() => s = main.ShowDataConsultCondition(), d =>
			{
				F<TextBox>(d, "tCondition").Text = "G02";
				Call(d, "bQuery_Click", null, null);
				GridQuery g = F<GridQuery>(d, "gridQuery1");
				// G02 matches six rows; the second data row, G021, is returned by the OK handler.
				Assert.Equal(6, g.Rows.Count - g.Rows.Fixed);
				g.Row = g.Rows.Fixed + 1;
				Call(d, "bOk_Click", null, null);
			});
			Assert.Equal("G021", s);
		}

		[Fact]
		public void MultiBizAnswersOnTheSession()
		{
			DataSet ds = null;
			// The result DataSet is checked after the call, and the call's own message box reports
			// the session's company.
			Modal<Form>(() => ds = main.CallMultiBiz(), null);
			Assert.Equal("多业务调用返回: 单位:演示单位", messages[0]);
			Assert.NotNull(ds.Tables["AccInformation"]);
		}

		[Fact]
		public void BillDataSourceConsultQueriesAndReturnsTicked()
		{
			string s = null;
			Modal<FrmBillDataSourceConsult>(() => s = main.ShowBillDataSourceConsult(), f =>
			{
				Find<MyInputText>(f, "TypeCode").Text = "0201";
				f.QueryButton.PerformClick();
				GridInput g = (GridInput)f.FindControl("Grid");
				Assert.Equal("G013", g[g.Rows.Fixed, "GoodsCode"].ToString());
				Assert.Equal("G025", g[g.Rows.Fixed + 6, "GoodsCode"].ToString());
				// Ticking the Select cells of the second and third data rows returns their codes
				// joined in row order.
				g[g.Rows.Fixed + 1, "Select"] = true;
				g[g.Rows.Fixed + 2, "Select"] = true;
				f.OkButton.PerformClick();
			});
			Assert.Equal("G014,G015", s);
		}
	}
}
