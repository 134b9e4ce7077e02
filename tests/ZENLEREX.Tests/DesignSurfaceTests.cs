/*
 * Drives the form designer against the fixture's server and checks each command twice: on the
 * controls of the open editor and in the rows the server returns afterwards. The constructor
 * points the client's static web-service settings at the fixture's admin service and shows a
 * FrmMain. Each test opens a screen by selecting a tree node and calling the double-click handler,
 * acts on it, then reads stored rows back through Row, which sends a query operation through the
 * same service. Modal dialogs are handled by Modal, whose timer answers message boxes and feeds
 * the test's steps to each new window in turn. Private handlers and fields are reached by name
 * through Get and Call, so renaming them in the designer breaks these tests at run time rather
 * than at compile time.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;
using ZENLEREX.Win.Common;
using ZENLEREX.Win.Frm.Design;
using ZENLEREX.Win.UserControl;

namespace ZENLEREX.Tests
{
	/// <summary>The design surface of the form designer: FrmMain's tree and toolbar, FrmEdit and its dialogs.</summary>
	public class DesignSurfaceTests : IClassFixture<HostFixture>, IDisposable
	{
		/// <summary>
		/// Public and non-public, instance and static, so Get and Call can reach the designer's
		/// private fields and event handlers.
		/// </summary>
		const BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
		readonly FrmMain main;
		/// <summary>
		/// Text of every message box Modal answered, in order, plus any exception Save caught from
		/// a click; tests index into it, so one extra message box shifts every later expected
		/// position.
		/// </summary>
		readonly List<string> messages = new List<string>();

		public DesignSurfaceTests(HostFixture fx)
		{
			// These client statics are shared by the whole process, and FrmTests sets the same
			// three, so each test instance sets them again rather than relying on an earlier test.
			ZENLEREXWebService.ConnectType = 0;
			StaticVariable.sZENLEREXWebService = fx.Admin;
			StaticVariable.OperationUserCode = "admin";
			main = new FrmMain("test") { ShowInTaskbar = false };
			// DoEvents lets the window's queued messages run before a test touches its tree or
			// toolbar.
			main.Show();
			Application.DoEvents();
		}

		/// <summary>
		/// Runs after each test, because xUnit makes a new instance of the class for every test.
		/// </summary>
		public void Dispose() { main.Close(); main.Dispose(); }

		/// <summary>
		/// Reads fields only, not properties; GetField gives null for a name that is not there, so
		/// a missing name ends in a NullReferenceException here.
		/// </summary>
		static object Get(object o, string n) { return o.GetType().GetField(n, Any).GetValue(o); }
		/// <summary>
		/// An exception thrown inside the invoked method arrives wrapped in a
		/// TargetInvocationException; a name with several overloads makes GetMethod throw.
		/// </summary>
		static void Call(object o, string n, params object[] a) { o.GetType().GetMethod(n, Any).Invoke(o, a); }
		/// <summary>
		/// Gives null when no control of that name exists, which Fill, Save and the Assert.Null
		/// checks rely on; a control of another type makes the cast throw.
		/// </summary>
		static T Find<T>(Control c, string n) where T : Control { return (T)CommonFunction.FindControl(c, n); }
		/// <summary>
		/// Read again on every use from FrmMain's private field tv.
		/// </summary>
		TreeView Tree { get { return (TreeView)Get(main, "tv"); } }

		/// <summary>Runs trigger (which shows modal windows); each step acts on the newest modal window once it is
		/// open and returns true when done. Message boxes are recorded in messages and answered OK.</summary>
		void Modal(Action trigger, params Func<Form, bool>[] steps)
		{
			// Snapshot of the forms open before trigger runs, so the main window and editors
			// already open never count as the newest modal window.
			var before = new HashSet<Form>(Application.OpenForms.Cast<Form>());
			int done = 0;
			// Past this deadline, every tick closes the newest window, so a stuck dialog ends
			// trigger's modal loop instead of hanging the test run; the assertion below then
			// reports which step was reached.
			DateTime end = DateTime.Now.AddSeconds(30);
			// A WinForms timer ticks on the UI thread inside the modal message loop that trigger
			// starts, which is why the steps can act on dialogs while trigger has not yet
			// returned.
			System.Windows.Forms.Timer t = new System.Windows.Forms.Timer { Interval = 150 };
			t.Tick += delegate
			{
				// Stopped while the handler runs and restarted at its end, so a step that pumps
				// messages cannot re-enter the handler with another tick.
				t.Stop();
				// The last visible form in OpenForms that was not open before; a message box
				// raised over a dialog is therefore handled before the dialog's own steps.
				Form top = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible && !before.Contains(f));
				if (top != null && DateTime.Now > end) top.Close();
				else if (top != null && top.GetType().Name == "MessageBoxForm")
				{
					// Reads the box's private field msgbox_text; setting DialogResult closes the
					// modal box and returns OK to whatever code showed it.
					messages.Add((string)top.GetType().GetField("msgbox_text", Any).GetValue(top));
					top.DialogResult = DialogResult.OK;
				}
				else if (top != null && done < steps.Length && steps[done](top)) done++;
				t.Start();
			};
			t.Start();
			// trigger runs synchronously and returns only once every modal window it opened has
			// closed; finally stops the timer even if trigger throws.
			try { trigger(); } finally { t.Stop(); t.Dispose(); }
			// Fails unless every step ran; the message gives the index of the step reached and the
			// texts of the recorded message boxes.
			Assert.True(steps.Length == done, "step " + done + ": " + string.Join("|", messages));
		}

		/// <summary>
		/// nameValue holds name and value pairs. The step returns false until the first named
		/// control exists in the window, so it waits for the right dialog. An InputCheckBox is
		/// checked only for "1"; every other control gets the value as its Text.
		/// </summary>
		static Func<Form, bool> Fill(params string[] nameValue)
		{
			return f =>
			{
				if (Find<Control>(f, nameValue[0]) == null) return false;
				for (int i = 0; i < nameValue.Length; i += 2)
				{
					Control c = Find<Control>(f, nameValue[i]);
					if (c is InputCheckBox) ((InputCheckBox)c).Checked = nameValue[i + 1] == "1";
					else c.Text = nameValue[i + 1];
				}
				return true;
			};
		}
		/// <summary>Clicks a button after the step (a click may open a message box).</summary>
		static Func<Form, bool> Press(string sButton)
		{
			// Looks the button up as a field of the form's class, not by control name, so the step
			// waits until a form whose class declares that field is on top.
			return f =>
			{
				FieldInfo b = f.GetType().GetField(sButton, Any);
				if (b == null) return false;
				// BeginInvoke queues the click so the step can return and the timer restart first.
				// A direct PerformClick would block inside this tick while the timer is stopped,
				// and a message box opened by the click would never be answered.
				f.BeginInvoke(new Action(((Button)b.GetValue(f)).PerformClick));
				return true;
			};
		}
		/// <summary>
		/// An instance member rather than static because it writes into messages: an exception
		/// thrown by the queued click is recorded there instead of escaping the modal loop. It
		/// finds SaveButton by control name anywhere in the form.
		/// </summary>
		Func<Form, bool> Save { get { return f =>
		{
			Button b = Find<Button>(f, "SaveButton");
			if (b != null) f.BeginInvoke(new Action(() => { try { b.PerformClick(); } catch (Exception ex) { messages.Add(ex.ToString()); } }));
			return b != null;
		}; } }

		/// <summary>
		/// Builds the request for operation sCode with CreatInDataSet, adds a query condition table
		/// holding one row per name and value pair, and runs it through the static service. It
		/// returns the first row of table sName, or null when that table is empty. For example,
		/// Control("XS_Order", "btnOk") sends GroupInputList_QueryOneOperation with
		/// GroupInputCode=XS_Order and ItemID=btnOk.
		/// </summary>
		static DataRow Row(string sCode, string sName, params string[] nameValue)
		{
			DataSet ds = new AccessDataSet().CreatInDataSet(sCode);
			DataTable qc = new CreatorQueryConditionTable().Creator();
			for (int i = 0; i < nameValue.Length; i += 2) qc.Rows.Add(nameValue[i], nameValue[i + 1]);
			ds.Tables.Add(qc);
			DataSet o;
			// Fails the test here if the server reports failure, so callers see only a row or
			// null.
			Assert.True(StaticVariable.sZENLEREXWebService.Execute(ds, out o));
			return o.Tables[sName].Rows.Count == 0 ? null : o.Tables[sName].Rows[0];
		}
		internal static DataRow Control(string sGroup, string sItem) { return Row("GroupInputList_QueryOneOperation", "BaseSetDataTable", "GroupInputCode", sGroup, "ItemID", sItem); }

		/// <summary>Double-clicks the screen node sCode in the solution tree (added as the project opening does).</summary>
		FrmEdit Open(string sCode)
		{
			// On the first call only, builds a root node with one child tagged I_XS; screens are
			// then added under that child, as the project opening does.
			if (Tree.Nodes.Count == 0) Tree.Nodes.Add("解决方案").Nodes.Add(new TreeNode("销售管理") { Tag = "I_XS", ImageIndex = 1 });
			TreeNodeCollection screens = Tree.Nodes[0].Nodes[0].Nodes;
			// A node is matched by its Tag, so opening the same code again reuses and selects the
			// same node.
			TreeNode n = screens.Cast<TreeNode>().FirstOrDefault(x => (string)x.Tag == sCode);
			if (n == null) { n = screens.Add(sCode); n.Tag = sCode; n.ImageIndex = 2; }
			Tree.SelectedNode = n;
			// The handler works on the selected node, which is why SelectedNode is set first;
			// CurrentlyFrmEdit is read after the queued messages have run.
			Call(main, "tv_DoubleClick", null, null);
			Application.DoEvents();
			return main.CurrentlyFrmEdit;
		}

		/// <summary>Makes c the single main selection, as a click on it does.</summary>
		void Select(FrmEdit e, params Control[] cs)
		{
			// Clears the focus flags of every control on the surface first, so earlier selections
			// do not count. The first control in cs becomes the main selection that alignment and
			// sizing commands measure from. First throws for a control that has no FocusOperation
			// entry.
			foreach (FocusOperation f in e.htControls.Values) { f.IsFocus = false; f.IsMainFocus = false; }
			foreach (Control c in cs)
			{
				FocusOperation f = e.htControls.Values.Cast<FocusOperation>().First(x => Get(x, "obj") == c);
				f.IsFocus = true;
				f.IsMainFocus = c == cs[0];
			}
			// The property grid is given the same controls, as a click would do.
			main.propertyGrid1.SelectedObjects = cs;
		}

		[Fact]
		public void OpenBuildsEveryControlWithGridColumnsAndObjectList()
		{
			FrmEdit e = Open("XS_Order");
			Assert.Equal("销售订单", e.Text);
			Assert.IsType<GroupBox>(Find<Control>(e, "gbHead"));
			Assert.IsType<MyInputText>(Find<Control>(e, "BillCode"));
			Assert.IsType<InputComboBoxDesign>(Find<Control>(e, "Customer"));
			Assert.IsType<HDateTimePicker>(Find<Control>(e, "BillDate"));
			Assert.IsType<XPButton>(Find<Control>(e, "btnOk"));
			GridInput g = Find<GridInput>(e, "Grid");
			// Empty column names are filtered out, so only the three named data columns are
			// compared, in order.
			Assert.Equal(new[] { "Item", "Qty", "Money" }, Enumerable.Range(0, g.Cols.Count).Select(i => g.Cols[i].Name).Where(s => s != "").ToArray());
			// Each entry in the object list is the control name and its full type name, separated
			// by a space.
			Assert.Contains("btnOk ZENLEREX.Win.UserControl.XPButton", main.cbObj.Items.Cast<string>());
			Assert.True(e.htControls.Count >= 9);
		}

		[Fact]
		public void AlignLeftAndSameWidthFollowTheMainSelection()
		{
			FrmEdit e = Open("XS_Order");
			Control ok = Find<Control>(e, "btnOk"), maker = Find<Control>(e, "Maker");
			// maker comes first, so it is the main selection and ok is the control that moves and
			// resizes.
			Select(e, maker, ok);
			// The toolbar handler takes the clicked button from its event args; the buttons are
			// fetched from FrmMain's private fields.
			Call(main, "toolBar1_ButtonClick", null, new ToolBarButtonClickEventArgs((ToolBarButton)Get(main, "LeftsButton")));
			Call(main, "toolBar1_ButtonClick", null, new ToolBarButtonClickEventArgs((ToolBarButton)Get(main, "WidthButton")));
			Assert.Equal(maker.Left, ok.Left);
			Assert.Equal(maker.Width, ok.Width);
		}

		[Fact]
		public void EachDragMovesTheControlByThePointerOnly()
		{
			Control maker = Find<Control>(Open("XS_Order"), "Maker");
			int left = maker.Left;
			// Each drag presses at x=5 and releases at x. The deltas are 10 and 3, so the control
			// must end 13 to the right of where it started. A second drag that also kept the first
			// drag's offset would give a different total.
			foreach (int x in new[] { 15, 8 })
			{
				Call(maker, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0));
				Call(maker, "OnMouseMove", new MouseEventArgs(MouseButtons.Left, 0, x, 5, 0));
				Call(maker, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, x, 5, 0));
			}
			Assert.Equal(left + 10 + 3, maker.Left);
		}

		[Fact]
		public void SaveStoresPositionsLockAndColumnWidthsAndReopenShowsThem()
		{
			FrmEdit e = Open("XS_Customer");
			Find<Control>(e, "Name").Left = 40;
			e.LockControl = true;
			// No steps are given, so Modal only answers message boxes; the last one must be the
			// save confirmation.
			Modal(() => Call(main, "SavemenuItem_Click", null, null));
			Assert.Equal("保存完毕！", messages.Last());
			e.Close();
			e = Open("XS_Customer");
			Assert.Equal(40, Find<Control>(e, "Name").Left);
			Assert.True(e.LockControl);
			// The stored LockControl value "1" is mapped to "True" before the comparison.
			Assert.Equal("True", Row("GroupInput_QueryOneOperation", "BaseSetDataTable", "GroupInputCode", "XS_Customer")["LockControl"].ToString() == "1" ? "True" : "False");
		}

		[Fact]
		public void CacheCopiesAndDeletesControlsByTheirCode()
		{
			Open("XS_Customer");
			// Taken before the copy, so the count and the rows checked below are the local cache
			// that DeleteCtrls changes.
			DataTable list = main.lo.FormCtrls.Tables["InputControlList"];
			int iCount = list.Rows.Count;
			main.lo.CopyCtrls("XS_Customer", new[] { "Name" });
			// ClipFormCtrls is non-public, so it is read by reflection; it must hold exactly one
			// control row, the one copied.
			DataSet clip = (DataSet)typeof(LocalOperation).GetProperty("ClipFormCtrls", Any).GetValue(main.lo, null);
			Assert.Equal("Name", clip.Tables["InputControlList"].Rows.Cast<DataRow>().Single()["ItemID"]);
			main.lo.DeleteCtrls("XS_Customer", new[] { "Name" });
			Assert.Equal(iCount - 1, list.Rows.Count);
			Assert.Empty(list.Select("ItemID='Name'"));
			// The deletion also sets isDirty to true on the screen's InputControl row.
			Assert.Equal(true, main.lo.FormCtrls.Tables["InputControl"].Rows[0]["isDirty"]);
		}

		[Fact]
		public void AddControlRefusesAnEmptyIdThenBuildsItOnTheSurface()
		{
			FrmEdit e = Open("XS_Customer");
			// The first Save runs with the control code empty and must be refused; the Fill then
			// supplies the code, caption and top, and the second Save stores them. messages[0] and
			// messages[1] hold those two replies.
			Modal(() => Call(main, "AddControlMenuItem_Click", Get(main, "InputTextmenuItem"), EventArgs.Empty),
				Save, Fill("ItemID", "Phone", "ItemName", "电话:", "ItemTop", "110"), Save);
			Assert.Equal("\"控件编号\"不能为空！", messages[0]);
			Assert.Equal("保存完毕！", messages[1]);
			MyInputText t = Find<MyInputText>(e, "Phone");
			Assert.Equal(110, t.Top);
			Assert.Equal("电话:", t.LabelText);
			// ControlType 3 is the type stored for the text input added through InputTextmenuItem.
			Assert.Equal("3", Control("XS_Customer", "Phone")["ControlType"]);
		}

		[Fact]
		public void EditCopyAndDeleteAControl()
		{
			FrmEdit e = Open("XS_Order");
			Select(e, Find<Control>(e, "btnOk"));
			// Edits the selected btnOk through its property dialog; both the live control and its
			// stored row must show the new caption.
			Modal(() => Call(e, "propertymenuItem_Click", null, null), Fill("ItemName", "提交"), Save);
			Assert.Equal("提交", Find<Control>(e, "btnOk").Text);
			Assert.Equal("提交", Control("XS_Order", "btnOk")["ItemName"]);
			// The copy dialog starts from btnOk's values, so the copy keeps the caption 提交 and
			// takes only its new code and left position.
			Modal(() => Call(e, "CopymenuItem_Click", null, null), Fill("ItemID", "btnOk2", "ItemLeft", "100"), Save);
			Assert.Equal(100, Find<Control>(e, "btnOk2").Left);
			Assert.Equal("提交", Control("XS_Order", "btnOk2")["ItemName"]);
			Select(e, Find<Control>(e, "btnOk2"));
			// Any confirmation the delete shows is answered OK by Modal.
			Modal(() => Call(e, "DeletemenuItem_Click", null, null));
			Assert.Null(Find<Control>(e, "btnOk2"));
			Assert.Null(Control("XS_Order", "btnOk2"));
		}

		[Fact]
		public void AddATabControlWithAPageThenDeleteThePage()
		{
			FrmEdit e = Open("XS_Customer");
			Modal(() => Call(main, "AddControlMenuItem_Click", Get(main, "TabControlmenuItem"), EventArgs.Empty), Fill("ItemID", "tabs"), Save);
			// The page dialog is saved once without a parent and refused, then given the tab
			// control as parent. messages[0] is the save reply from the first dialog, so the
			// refusal is at messages[1].
			Modal(() => Call(main, "AddControlMenuItem_Click", Get(main, "TabPagemenuItem"), EventArgs.Empty),
				Fill("ItemID", "page1", "ItemName", "基本"), Save, Fill("Parent", "tabs"), Save);
			Assert.Equal("\"父控件\"不能为空！", messages[1]);
			Crownwood.Magic.Controls.TabControl tabs = Find<Crownwood.Magic.Controls.TabControl>(e, "tabs");
			Assert.Equal("基本", ((Crownwood.Magic.Controls.TabPage)Find<Control>(e, "page1")).Title);
			Select(e, tabs);
			// Deleting a page works on the selected tab control, which is why tabs is selected
			// first.
			Modal(() => Call(e, "PageDeletemenuItem_Click", null, null));
			Assert.Equal(0, tabs.TabPages.Count);
			Assert.Null(Control("XS_Customer", "page1"));
		}

		[Fact]
		public void GridOtherPropertiesRestyleTheGrid()
		{
			FrmEdit e = Open("XS_Order");
			GridInput g = Find<GridInput>(e, "Grid");
			Select(e, g);
			Modal(() => Call(e, "GridpropertymenuItem_Click", null, null), Fill("FixRowHeight", "30"), Save);
			Assert.Equal("30", g.StylesData.Rows[0]["FixRowHeight"].ToString());
			// The grid's stored code is the screen code followed by the control code, XS_Order
			// plus Grid.
			Assert.Equal("30", Row("Grid_QueryOneOperation", "BaseSetDataTable", "GridCode", "XS_OrderGrid")["FixRowHeight"]);
		}

		[Fact]
		public void GridColumnsWidthNewColumnAndDelete()
		{
			FrmEdit e = Open("XS_Order");
			GridInput g = Find<GridInput>(e, "Grid");
			Select(e, g);
			// The first step selects list entry 1, Qty, and calls the width box's private Leave
			// handler. The new width must reach the live grid at once, before any save.
			Modal(() => Call(e, "GridColmenuItem_Click", null, null), f =>
			{
				ListBox l = (ListBox)Get(f, "lBGridColumns");
				l.SelectedIndex = 1;
				MyInputText w = (MyInputText)Get(f, "ColumnHeight");
				w.Text = "150";
				Call(f, "ColumnHeight_Leave", w, EventArgs.Empty);
				Assert.Equal(150, g.Cols["Qty"].Width);
				return true;
			}, Press("butNew"), Fill("ColumnId", "Price", "FieldsName", "Price", "HeaderText1", "单价", "ColumnOrder", "4", "Columnwidth", "90"), Save,
			f => { if (!(f is FrmGridColumns) && messages.Contains("保存完毕！")) f.Close(); return f is FrmGridColumns; }, f =>
			{
				ListBox l = (ListBox)Get(f, "lBGridColumns");
				// Item, Qty and Money plus the new Price make four entries.
				Assert.True(l.Items.Count == 4, string.Join("|", messages));
				// Entry 0 is Item, which butDelete then removes before btnExit closes the dialog.
				l.SelectedIndex = 0;
				return true;
			}, Press("butDelete"), Press("btnExit"));
			Assert.Equal(90, g.Cols["Price"].Width);
			Assert.Null(g.Cols["Item"]);
			Assert.NotNull(Row("GridList_QueryOneOperation", "BaseSetDataTable", "GridCode", "XS_OrderGrid", "ColumnId", "Price"));
			Assert.Null(Row("GridList_QueryOneOperation", "BaseSetDataTable", "GridCode", "XS_OrderGrid", "ColumnId", "Item"));
		}

		[Fact]
		public void ExpressionOfAFieldIsStoredAndGivenToTheField()
		{
			FrmEdit e = Open("XS_Order");
			Select(e, Find<Control>(e, "Maker"));
			// The first Save runs with no expression code and must be refused; the Fill then gives
			// code EMaker and the formula.
			Modal(() => Call(e, "ExpressionmenuItem_Click", null, null), Save, Fill("Code", "EMaker", "Expression", "Maker=[BillCode]"), Save);
			Assert.Equal("\"表达式编码\"不能为空！", messages[0]);
			Assert.Equal("Maker=[BillCode]", Row("Expression_QueryOneOperation", "BaseSetDataTable", "GroupInputCode", "XS_Order", "ItemID", "Maker")["Expression"]);
			// Saving the expression also writes its code into the control's ExpressionCode.
			Assert.Equal("EMaker", Control("XS_Order", "Maker")["ExpressionCode"]);
		}

		[Fact]
		public void TreeCommandsActOnTheSelectedScreen()
		{
			FrmEdit customer = Open("XS_Customer");
			TreeNode n = Tree.Nodes[0].Nodes[0].Nodes.Cast<TreeNode>().First(x => (string)x.Tag == "XS_Customer");
			// Gives the node a text of the form (code)name before the tree commands run on it.
			n.Text = "(XS_Customer)客户资料";
			FrmEdit order = Open("XS_Order");
			// The customer node is selected while the order editor is the current one, so the
			// commands must act on the tree selection, not on the current editor.
			Tree.SelectedNode = n;
			Call(main, "tvcontextMenu_Popup", null, EventArgs.Empty);
			Assert.True(((MenuItem)Get(main, "TvCopyGroupItem")).Visible);
			Modal(() => Call(main, "TvPropertymenuItem_Click", null, null), Fill("GroupInputName", "客户"), Save);
			Assert.Equal("客户", Row("GroupInput_QueryOneOperation", "BaseSetDataTable", "GroupInputCode", "XS_Customer")["GroupInputName"]);
			// The first butCopy runs with empty fields and is refused; messages[0] is the property
			// save reply, so that refusal is messages[1].
			Modal(() => Call(main, "TvCopyGroupItem_Click", null, null), Press("butCopy"),
				Fill("myInputText1", "XS_", "texTargetCode", "XS_Copy", "texTargetName", "客户副本"), Press("butCopy"));
			Assert.EndsWith("\"不能为空！", messages[1]);
			Assert.Equal("复制成功！", messages[2]);
			// Replacing the prefix XS_ in XS_Customer with XS_Copy gives the new code
			// XS_CopyCustomer, and the copy is stored under that code.
			Assert.Equal("客户副本", Row("GroupInput_QueryOneOperation", "BaseSetDataTable", "GroupInputCode", "XS_CopyCustomer")["GroupInputName"]);
			FrmEdit copy = Open("XS_CopyCustomer");
			Assert.NotNull(Find<Control>(copy, "Code"));
			Tree.SelectedNode = Tree.Nodes[0].Nodes[0].Nodes.Cast<TreeNode>().First(x => (string)x.Tag == "XS_CopyCustomer");
			Modal(() => Call(main, "TvDelGroupItem_Click", null, null));
			// Deleting the copied screen closes only its own editor; the order editor stays open.
			Assert.True(copy.IsDisposed);
			Assert.False(order.IsDisposed);
			Assert.Null(Row("GroupInput_QueryOneOperation", "BaseSetDataTable", "GroupInputCode", "XS_CopyCustomer"));
		}
	}
}
