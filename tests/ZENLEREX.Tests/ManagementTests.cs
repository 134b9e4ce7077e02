/*
 * Runs the designer's real entry point, FrmMain.Main, on its own STA thread, and drives its
 * management screens with a scripted list of steps. A WinForms timer on that thread calls each
 * step until it returns true. Run wraps every script with a login step, a wait for the main
 * window, and a final posted Close of that window so Main returns. Menu, On, Answer and Check find
 * forms through Application.OpenForms and post their work with BeginInvoke via Later, so a step
 * that opens a modal window does not block the timer. Errors from posted work are kept in failed
 * and raised at the next tick. Crud scripts the list/condition/edit cycle shared by several
 * registries.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Printing;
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
using ZENLEREX.Win.LoginDesktop;
using ZENLEREX.Win.UserControl;
using SystemException = ZENLEREX.Win.Frm.Design.SystemException;

namespace ZENLEREX.Tests
{
	/// <summary>The designer's management screens, opened from the main menu as a user does.</summary>
	public class ManagementTests : IClassFixture<HostFixture>
	{
		/// <summary>
		/// Static is included so one flag set serves both FrmMain's Main and instance fields and
		/// handlers.
		/// </summary>
		const BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
		static object Get(object o, string n) { return o.GetType().GetField(n, Any).GetValue(o); }
		/// <summary>
		/// The last visible form in OpenForms order is taken as the window on top, a message box
		/// included.
		/// </summary>
		static Form Top { get { return Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible); } }
		/// <summary>
		/// Returns null when the top form is not a T, so steps built on it keep waiting.
		/// </summary>
		static T Open<T>() where T : Form { return Top as T; }
		static T Find<T>(Control c, string s) where T : Control { return (T)CommonFunction.FindControl(c, s); }
		/// <summary>
		/// Last message-box text read by Answer, reported when the designer does not end in time.
		/// </summary>
		static string sMessage;

		public ManagementTests(HostFixture fx)
		{
			// Points LoginInfo in the base directory at this fixture's server before each test
			// starts Main.
			File.WriteAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "LoginInfo"), "<LoginInfo><BRServer>" + fx.Server + "</BRServer><ConnectType>0</ConnectType></LoginInfo>");
		}

		/// <summary>Runs FrmMain.Main; a timer in its message loops does each step in turn (false = try again).</summary>
		static void Run(params Func<bool>[] steps)
		{
			Exception error = null;
			int done = 0;
			failed = null;
			// Each script becomes: log in, wait for FrmMain, the test's own steps, then a posted
			// Close of the main window so Main's loop can end.
			steps = new Func<bool>[] { Login, () => Open<FrmMain>() != null }.Concat(steps).Concat(new Func<bool>[] { () => Later(Application.OpenForms.OfType<FrmMain>().First(), f => f.Close()) }).ToArray();
			// Main runs its own message loop, so it gets a dedicated STA thread while the test
			// thread only waits on it.
			Thread t = new Thread(() =>
			{
				// The timer is created on this thread before Main starts, so its ticks come from
				// Main's loops, including every modal loop inside it.
				System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 100 };
				timer.Tick += delegate
				{
					// After the last step, or after a failure has set done to the end, ticks do
					// nothing.
					if (done >= steps.Length) return;
					// Stopped while a step runs, so a step that pumps messages cannot re-enter
					// this handler.
					timer.Stop();
					// An error from an earlier posted action fails this step first. A step
					// returning false is tried again on the next tick, 100 ms later.
					try { if (failed != null) { Exception x = failed; failed = null; throw new Exception("action before", x); } if (steps[done]()) done++; }
					catch (Exception ex)
					{
						// Only the first error is kept. All forms are then closed, newest first,
						// so nested modal loops and Main itself can end.
						error = error ?? new Exception("at step " + done, ex);
						done = steps.Length;
						foreach (Form f in Application.OpenForms.Cast<Form>().Reverse().ToArray()) f.Close();
					}
					timer.Start();
				};
				timer.Start();
				try { typeof(FrmMain).GetMethod("Main", Any).Invoke(null, null); }
				catch (Exception ex) { error = error ?? ex; }
				timer.Dispose();
			});
			t.SetApartmentState(ApartmentState.STA);
			t.Start();
			// Waits at most 60 s for Main to return; a failure is reported with the number of the
			// step reached.
			bool ended = t.Join(TimeSpan.FromSeconds(60));
			if (error != null) throw new Exception("UI step " + done + " failed", error);
			// On timeout the message names the top form and either the open box's text or the last
			// answered one.
			Assert.True(ended, "the designer did not end, at step " + done + " of " + steps.Length + " with " + Top + " " + (Top != null && Top.GetType().Name == "MessageBoxForm" ? Top.GetType().GetField("msgbox_text", Any).GetValue(Top) : sMessage));
			Assert.Equal(steps.Length, done);
		}

		static bool Login()
		{
			// Returns false until the login form is on top, so Run retries this step.
			FrmLogin f = Open<FrmLogin>();
			if (f == null) return false;
			((TextBox)Get(f, "txtUser")).Text = "admin";
			((TextBox)Get(f, "txtPassword")).Text = "admin";
			// The OK click is posted because it may open modal windows that would otherwise block
			// this tick.
			return Later(f, x => ((Button)Get(x, "btnOK")).PerformClick());
		}

		/// <summary>Does the action on form f after this step (it may open a modal window).</summary>
		static bool Later<T>(T f, Action<T> a) where T : Control { f.BeginInvoke(new Action(() => { try { a(f); } catch (Exception ex) { failed = failed ?? ex; } })); return true; }
		/// <summary>
		/// First exception thrown by a posted action; Run raises it as the cause of the next step's
		/// failure.
		/// </summary>
		static Exception failed;

		/// <summary>Clicks a main-menu entry.</summary>
		static Func<bool> Menu(params string[] path)
		{
			return () =>
			{
				Menu m = Open<FrmMain>().Menu;
				MenuItem item = null;
				// Walks the path one level at a time; each name must equal a MenuItem's Text
				// exactly, mnemonic included, or First throws.
				foreach (string s in path) m = item = m.MenuItems.Cast<MenuItem>().First(i => i.Text == s);
				return Later(Open<FrmMain>(), f => item.PerformClick());
			};
		}

		/// <summary>Waits for a form of type T on top and acts on it.</summary>
		static Func<bool> On<T>(Action<T> a) where T : Form
		{
			// Also waits for the handle, since BeginInvoke in Later needs one to post to.
			return () => { T f = Open<T>(); return f != null && f.IsHandleCreated && Later(f, a); };
		}

		/// <summary>Waits for a message box, keeps its text and answers it.</summary>
		static Func<bool> Answer(string sPart, DialogResult r = DialogResult.OK)
		{
			// Setting DialogResult on a modal form closes it with that result. A failed Contains
			// assert fails the step through Run's catch.
			return () =>
			{
				Form f = Top;
				if (f == null || f.GetType().Name != "MessageBoxForm") return false;
				sMessage = (string)f.GetType().GetField("msgbox_text", Any).GetValue(f);
				Assert.Contains(sPart, sMessage);
				f.DialogResult = r;
				return true;
			};
		}

		/// <summary>A check on the form on top once no message box is shown.</summary>
		static Func<bool> Check<T>(Func<T, bool> c) where T : Form
		{
			// Waits while another form, such as a message box, is on top; a failed check appends
			// the grid dump to its message.
			return () => { T f = Open<T>(); if (f == null) return false; Assert.True(c(f), "check on " + typeof(T).Name + Dump(f)); return true; };
		}

		/// <summary>Presses a toolbar button of a list (its ButtonClick handler, by Tag).</summary>
		static void Tool(Form f, string sTag)
		{
			// Picks the method declared on the form's own class whose second parameter is
			// ToolBarButtonClickEventArgs. It is called with a new button carrying only the Tag,
			// so the handler sees defaults for every other button property.
			MethodInfo m = f.GetType().GetMethods(Any).First(x => x.DeclaringType == f.GetType() && x.GetParameters().Length == 2 && x.GetParameters()[1].ParameterType == typeof(ToolBarButtonClickEventArgs));
			m.Invoke(f, new object[] { null, new ToolBarButtonClickEventArgs(new ToolBarButton { Tag = sTag }) });
		}

		/// <summary>A key as the form's own KeyDown handler gets it.</summary>
		static void Key(Form f, Keys k)
		{
			// Takes the first method declared on the form whose name ends in KeyDown.
			f.GetType().GetMethods(Any).First(x => x.DeclaringType == f.GetType() && x.Name.EndsWith("KeyDown")).Invoke(f, new object[] { f, new KeyEventArgs(k) });
		}

		/// <summary>
		/// Looks for the button as a child control first, then as a field of the form.
		/// </summary>
		static void Press(Form f, string sButton) { ((Button)(Find<Control>(f, sButton) ?? Get(f, sButton))).PerformClick(); }
		static void Fill(Control f, params string[] pairs)
		{
			// Takes name/value pairs: Fill(e, "A", "1", "B", "2") sets input A to 1 and B to 2
			// through TextBoxText.
			for (int i = 0; i < pairs.Length; i += 2) Find<MyInputText>(f, pairs[i]).TextBoxText = pairs[i + 1];
		}

		static string Dump(Form f)
		{
			GridQuery g = Grid(f);
			if (g == null) return "";
			string s = "";
			// Row and column counts, column names, then the last three rows, cells separated by
			// '|'.
			s += " rows " + g.Rows.Count + " cols "; for (int c = 0; c < g.Cols.Count; c++) s += g.Cols[c].Name + ","; for (int r = Math.Max(0, g.Rows.Count - 3); r < g.Rows.Count; r++) { s += "\n"; for (int c = 0; c < g.Cols.Count; c++) s += g[r, c] + "|"; }
			return s;
		}
		/// <summary>
		/// Uses the form's gridQuery1 field, else the Grid of its gridQueryPagination1, else null.
		/// </summary>
		static GridQuery Grid(Form f) { return f.GetType().GetField("gridQuery1", Any) != null ? (GridQuery)Get(f, "gridQuery1") : f.GetType().GetField("gridQueryPagination1", Any) != null ? ((GridQueryPagination)Get(f, "gridQueryPagination1")).Grid : null; }
		static int Rows(Form f) { GridQuery g = Grid(f); return g.Rows.Count - g.Rows.Fixed; }
		static bool Shows(Form f, string sColumn, string sValue)
		{
			GridQuery g = Grid(f);
			// Compares trimmed text and makes the first match the current row; later toolbar calls
			// such as UpdateButton or DelButton act on that row.
			for (int r = g.Rows.Fixed; r < g.Rows.Count; r++) if (Convert.ToString(g[r, sColumn]).Trim() == sValue) { g.Row = r; return true; }
			return false;
		}

		/// <summary>List opened from its menu: query, add (empty required field refused, then saved), edit, copy,
		/// delete, each seen in the list.</summary>
		static void Crud<TList, TQc, TEdit>(string[] menu, string sKey, string sName, string sRequired, params string[] fields) where TList : Form where TQc : Form where TEdit : Form
		{
			// fields[0] is the key input and fields[1] its value, so the copy's key is that value
			// plus C, for example T_Obj becomes T_ObjC.
			string sCode = fields[1], sCopy = sCode + "C";
			// Row count before the add, captured by the wait step; the later checks expect n + 1
			// and n + 2 rows.
			int n = 0;
			Run(Menu(menu),
				On<TQc>(q => { Fill(q, fields[0], ""); Press(q, "OkButton"); }),
				() => { TList l = Open<TList>(); return l != null && (n = Rows(l)) > 0; },
				On<TList>(l => Tool(l, "AddButton")),
				On<TEdit>(e => Press(e, "SaveButton")),
				Answer("\"" + sRequired + "\"不能为空"),
				On<TEdit>(e => { Fill(e, fields); Press(e, "SaveButton"); }),
				Answer("保存完毕"),
				On<TEdit>(e => e.Close()),
				Check<TList>(l => { Assert.Equal(n + 1, Rows(l)); return Shows(l, sKey, sCode); }),
				On<TList>(l => Tool(l, "UpdateButton")),
				On<TEdit>(e => { Fill(e, sName, "改名"); Press(e, "SaveButton"); }),
				Answer("保存完毕"),
				Check<TList>(l => Shows(l, sName, "改名") && Shows(l, sKey, sCode)),
				On<TList>(l => Tool(l, "CopyButton")),
				On<TEdit>(e => { Assert.Equal("改名", Find<MyInputText>(e, sName).TextBoxText.Trim()); Fill(e, fields); Fill(e, fields[0], sCopy); Press(e, "SaveButton"); }),
				Answer("保存完毕"),
				On<TEdit>(e => e.Close()),
				Check<TList>(l => Rows(l) == n + 2 && Shows(l, sKey, sCopy)),
				On<TList>(l => Tool(l, "BrowseButton")),
				On<TEdit>(e => { Assert.False(((Control)Get(e, "SaveButton")).Enabled); Assert.Equal(sCopy, Find<MyInputText>(e, fields[0]).TextBoxText.Trim()); e.Close(); }),
				On<TList>(l => Tool(l, "DelButton")),
				Answer("删除", DialogResult.Yes),
				Check<TList>(l => Rows(l) == n + 1 && !Shows(l, sKey, sCopy)),
				On<TList>(l => Tool(l, "RefreshButton")),
				Check<TList>(l => Rows(l) == n + 1 && Shows(l, sKey, sCode)),
				On<TList>(l => Tool(l, "ExitButton")));
		}

		[Fact]
		public void ObjectRegistration()
		{
			// Arguments: menu path, key column, name column, field label named in the
			// required-field message, then input/value pairs with the key first.
			Crud<ObjectList, ObjectQueryCondition, ObjectEdit>(new[] { "其他(&E)", "对象注册" }, "ObjectCode", "ObjectName", "对象编码", "ObjectCode", "T_Obj", "DLLFileName", "x.dll");
		}

		[Fact]
		public void ComboBoxSources()
		{
			Crud<ComboBoxList, ComboBoxQueryCondition, ComboBoxEdit>(new[] { "其他(&E)", "下拉列表框数据来源" }, "HelpCode", "HelpName", "编码", "HelpCode", "T_Cb", "GridCode", "XS_OrderGrid", "ColumnId", "Item");
		}

		[Fact]
		public void Lookups()
		{
			Crud<HelpList, HelpQueryCondition, HelpEdit>(new[] { "其他(&E)", "参照" }, "HelpCode", "HelpName", "参照编码", "HelpCode", "T_Help", "DataTable", "System_Object", "ColumnId", "ObjectCode");
		}

		[Fact]
		public void ValidityChecks()
		{
			Crud<JudgeList, JudgeQueryCondition, JudgeEdit>(new[] { "其他(&E)", "有效性判断" }, "JudgeCode", "JudgeName", "判断编码", "JudgeCode", "T_Judge", "DataTable", "System_Object");
		}

		[Fact]
		public void Grids()
		{
			Crud<GridList, GridQueryCondition, GridEdit>(new[] { "其他(&E)", "网格" }, "GridCode", "GridName", "网格编码", "GridCode", "T_Grid", "DataTableName", "T", "FixRows", "1");
		}

		[Fact]
		public void GridColumns()
		{
			Crud<GridListList, GridListQueryCondition, GridListEdit>(new[] { "其他(&E)", "网格明细" }, "GridCode", "HeaderText1", "网格编码", "GridCode", "T_Grid", "ColumnId", "Col1", "FieldsName", "Col1");
		}

		[Fact]
		public void Screens()
		{
			Crud<FrmControlList, FrmControlQueryCondition, FrmControlEdit>(new[] { "项目(&P)", "项目管理" }, "GroupInputCode", "GroupInputName", "项目编码", "GroupInputCode", "XS_Test", "SystemCode", "XS", "FormWidth", "400", "FormHeight", "300");
		}

		static TreeNode Node(MenuSetTree m, string sCode)
		{
			TreeView tv = (TreeView)Get(m, "treeView1");
			Func<TreeNodeCollection, TreeNode> find = null;
			// The lambda is declared null first so it can call itself. The search is depth-first
			// by Tag and returns the first node found.
			find = c => c.Cast<TreeNode>().Select(x => Equals(x.Tag, sCode) ? x : find(x.Nodes)).FirstOrDefault(x => x != null);
			TreeNode n = find(tv.Nodes);
			// A found node is also selected, which is what the following toolbar commands act on.
			if (n != null) tv.SelectedNode = n;
			return n;
		}

		[Fact]
		public void SystemMenu()
		{
			Run(Menu("其他(&E)", "系统菜单"),
				On<MenuSetQc>(q => { Fill(q, "SysNumber", ""); Press(q, "OkButton"); }),
				Answer("\"系统编码\"不能为空"),
				// the chooser closes without a code; the tree's 系统 button opens it again
				() => Open<MenuSetQc>() == null, On<MenuSetTree>(m => Tool(m, "SysButton")),
				On<MenuSetQc>(q => { Fill(q, "SysNumber", "XS"); Press(q, "OkButton"); }),
				() => { MenuSetTree m = Open<MenuSetTree>(); return m != null && Node(m, "XS0201") != null; },
				On<MenuSetTree>(m => { Node(m, "XS02"); Tool(m, "AddButton"); }),
				On<MenuSetEdit>(e => { Assert.Equal("XS0203", Find<MyInputText>(e, "MenuCode").TextBoxText.Trim()); Assert.Contains("** **", Find<Control>(e, "ShowCodeScheme").Text); Press(e, "SaveButton"); }),
				Answer("\"菜单名称\"不能为空"),
				On<MenuSetEdit>(e => { Fill(e, "MenuName", "销售退货"); Press(e, "SaveButton"); }),
				Answer("保存完毕"),
				On<MenuSetEdit>(e => e.Close()),
				Check<MenuSetTree>(m => Node(m, "XS0203").Parent == Node(m, "XS02") && Rows(m) == 7),
				On<MenuSetTree>(m => { Node(m, "XS0203"); Tool(m, "UpdateButton"); }),
				On<MenuSetEdit>(e => { Assert.Equal("XS02", Find<MyInputText>(e, "ParentCode").TextBoxText.Trim()); Fill(e, "MenuName", "退货"); Press(e, "SaveButton"); }),
				Answer("保存完毕"),
				Check<MenuSetTree>(m => Node(m, "XS0203").Text.Contains("退货") && Shows(m, "MenuName", "退货")),
				On<MenuSetTree>(m => { Node(m, "XS0201"); Tool(m, "DelButton"); }),
				Answer("删除", DialogResult.OK),
				// the rest is renumbered: 退货 moves up to XS0202
				() => { MenuSetTree m = Open<MenuSetTree>(); return m != null && Rows(m) == 6 && Node(m, "XS0203") == null && Node(m, "XS0202") != null && Node(m, "XS0202").Text.Contains("退货"); },
				// drag 退货 onto 基础资料 and save the move: it becomes XS0102
				On<MenuSetTree>(m =>
				{
					// Starts the drag by calling the ItemDrag handler with the node, selects the
					// target XS01, then saves the move.
					m.GetType().GetMethod("treeView1_ItemDrag", Any).Invoke(m, new object[] { null, new ItemDragEventArgs(MouseButtons.Left, Node(m, "XS0202")) });
					Node(m, "XS01");
					Tool(m, "SaveButton");
				}),
				() => { MenuSetTree m = Open<MenuSetTree>(); return m != null && Node(m, "XS0102") != null && Node(m, "XS0102").Text.Contains("退货") && Node(m, "XS0102").Parent == Node(m, "XS01") && Node(m, "XS0202") == null; },
				On<MenuSetTree>(m => { Node(m, "XS0102"); m.GetType().GetMethod("mItemRight_Click", Any).Invoke(m, new object[] { null, EventArgs.Empty }); }),
				Answer("保存成功"),
				On<MenuSetTree>(m => m.Close()));
		}

		[Fact]
		public void RepeatedInfoExceptions()
		{
			Run(Menu("其他(&E)", "数据库重复信息异常"),
				On<SystemException>(f => { Fill(f, "TableName", "System_User"); Press(f, "QueryButton"); }),
				Check<SystemException>(f => { GridInput g = Find<GridInput>(f, "Grid"); return g.Rows.Count - g.Rows.Fixed >= 1 && Convert.ToString(g[g.Rows.Fixed, "ConstraintName"]) == "PK_System_User"; }),
				On<SystemException>(f => { GridInput g = Find<GridInput>(f, "Grid"); g[g.Rows.Fixed, "Message"] = ""; Tool(f, "SaveButton"); }),
				Answer("提示信息"),
				On<SystemException>(f => { GridInput g = Find<GridInput>(f, "Grid"); g[g.Rows.Fixed, "Message"] = "用户重复！"; Tool(f, "SaveButton"); }),
				Answer("数据已保存完毕"),
				On<SystemException>(f => { Find<GridInput>(f, "Grid").GridDataSource = null; Press(f, "QueryButton"); }),
				Check<SystemException>(f => { GridInput g = Find<GridInput>(f, "Grid"); return Convert.ToString(g[g.Rows.Fixed, "Message"]) == "用户重复！"; }),
				On<SystemException>(f => f.Close()));
		}

		[Fact]
		public void InterfaceInfo()
		{
			Run(Menu("其他(&E)", "接口信息"),
				On<InterfaceInfoQc>(q => Press(q, "OkButton")),
				() => { InterfaceInfoList l = Open<InterfaceInfoList>(); return l != null && Rows(l) > 0; },
				On<InterfaceInfoList>(l => { Assert.True(Shows(l, "InterfaceCode", "XS_OrderIn")); Tool(l, "BrowseButton"); }),
				Check<InterfaceInfoBill>(b => { GridInput g = Find<GridInput>(b, "Grid"); return Find<MyInputText>(b, "InterfaceName").TextBoxText.Trim() == "销售订单导入" && Convert.ToString(g[g.Rows.Fixed + 1, "FieldName"]) == "Qty"; }),
				On<InterfaceInfoBill>(b => b.Close()),
				On<InterfaceInfoList>(l => Tool(l, "AddButton")),
				On<InterfaceInfoBill>(b => Tool(b, "SaveButton")),
				Answer("\"接口编码\"不能为空"),
				On<InterfaceInfoBill>(b =>
				{
					Fill(b, "InterfaceCode", "T_If", "InterfaceName", "测试接口");
					GridInput g = Find<GridInput>(b, "Grid");
					// Types Amount into the first detail row's FieldName through the grid editor;
					// moving Col away commits the edit before the save.
					g.Row = g.Rows.Fixed; g.Col = g.Cols["FieldName"].Index; g.StartEditing(); g.Editor.Text = "Amount"; g.Col = 1;
					Tool(b, "SaveButton");
				}),
				Check<InterfaceInfoBill>(b => !((ToolBarButton)Get(b, "SaveButton")).Enabled),
				On<InterfaceInfoBill>(b => { Tool(b, "UpdateButton"); Fill(b, "InterfaceName", "改名"); Tool(b, "SaveButton"); }),
				On<InterfaceInfoBill>(b => b.Close()),
				On<InterfaceInfoList>(l => Tool(l, "RefreshButton")),
				Check<InterfaceInfoList>(l => Shows(l, "InterfaceName", "改名") && Shows(l, "InterfaceCode", "T_If")),
				On<InterfaceInfoList>(l => Key(l, Keys.F4)),
				On<InterfaceInfoBill>(b => { Assert.Equal("Amount", Convert.ToString(Find<GridInput>(b, "Grid")[1, "FieldName"])); Tool(b, "DelButton"); }),
				Answer("删除", DialogResult.Yes),
				On<InterfaceInfoBill>(b => b.Close()),
				On<InterfaceInfoList>(l => Tool(l, "RefreshButton")),
				Check<InterfaceInfoList>(l => !Shows(l, "InterfaceCode", "T_If")),
				On<InterfaceInfoList>(l => Tool(l, "ExitButton")));
		}

		[Fact]
		public void ScreenControls()
		{
			Run(Menu("项目(&P)", "项目明细管理"),
				On<FrmGruopInputListQueryCondition>(q => { Fill(q, "GroupInputCode", "XS_Customer"); Press(q, "OkButton"); }),
				() => { FrmGruopInputListList l = Open<FrmGruopInputListList>(); return l != null && Rows(l) == 2; },
				On<FrmGruopInputListList>(l => l.GetType().GetMethod("InputTextmenuItem_Click", Any).Invoke(l, new object[] { null, EventArgs.Empty })),
				On<FrmGruopInputListEdit>(e => Press(e, "SaveButton")),
				Answer("不能为空"),
				On<FrmGruopInputListEdit>(e => { Fill(e, "GroupInputCode", "XS_Customer", "ItemID", "Phone", "ItemName", "电话:", "ControlType", "3", "ItemTop", "110", "ItemLeft", "10", "ItemWidth", "200", "ItemHeight", "21"); Press(e, "SaveButton"); }),
				Answer("保存完毕"),
				On<FrmGruopInputListEdit>(e => e.Close()),
				Check<FrmGruopInputListList>(l => Rows(l) == 3 && Shows(l, "ItemID", "Phone")),
				On<FrmGruopInputListList>(l => Key(l, Keys.F4)),
				On<FrmGruopInputListEdit>(e => { Assert.Equal("InputTextEdit", e.InputControlsStylesCode); Fill(e, "ItemName", "手机:"); Press(e, "SaveButton"); }),
				Answer("保存完毕"),
				Check<FrmGruopInputListList>(l => Shows(l, "ItemName", "手机:")),
				On<FrmGruopInputListList>(l => { Shows(l, "ItemID", "Phone"); Tool(l, "DelButton"); }),
				Answer("删除", DialogResult.OK),
				Check<FrmGruopInputListList>(l => Rows(l) == 2 && !Shows(l, "ItemID", "Phone")),
				// all controls, a page of 20 at a time
				On<FrmGruopInputListList>(l => Tool(l, "QueryButton")),
				On<FrmGruopInputListQueryCondition>(q => { Fill(q, "GroupInputCode", ""); Press(q, "OkButton"); }),
				() => { FrmGruopInputListList l = Open<FrmGruopInputListList>(); return l != null && Rows(l) == 20; },
				On<FrmGruopInputListList>(l => { GridQueryPagination p = (GridQueryPagination)Get(l, "gridQueryPagination1"); Assert.True(p.AllPage > 1); ((Button)Get(p, "butNext")).PerformClick(); }),
				Check<FrmGruopInputListList>(l => ((GridQueryPagination)Get(l, "gridQueryPagination1")).Page == 2 && Rows(l) == 20 && Convert.ToString(Grid(l)[1, "ItemID"]) != ""),
				On<FrmGruopInputListList>(l => Tool(l, "ExitButton")));
		}

		/// <summary>Drags header column from onto column to with the mouse.</summary>
		static void DragColumn(GridQuery g, int from, int to)
		{
			// area is the grid's private scroll area. Column c's centre lies at area.X plus the
			// widths of columns before c plus half of c's width; with widths 20, 60 and 80, column
			// 2 is hit at area.X + 120.
			System.Drawing.Rectangle area = (System.Drawing.Rectangle)typeof(C1.Win.C1FlexGrid.C1FlexGridBase).GetField("area", Any).GetValue(g);
			Func<int, int> x = c => area.X + Enumerable.Range(0, c).Sum(i => g.Cols[i].Width) + g.Cols[c].Width / 2;
			MethodInfo down = typeof(Control).GetMethod("OnMouseDown", Any), move = typeof(Control).GetMethod("OnMouseMove", Any), up = typeof(Control).GetMethod("OnMouseUp", Any);
			// Press at the source column, one move onto the target, release there, all 5 pixels
			// below the area's top.
			down.Invoke(g, new object[] { new MouseEventArgs(MouseButtons.Left, 1, x(from), area.Y + 5, 0) });
			move.Invoke(g, new object[] { new MouseEventArgs(MouseButtons.Left, 0, x(to), area.Y + 5, 0) });
			up.Invoke(g, new object[] { new MouseEventArgs(MouseButtons.Left, 1, x(to), area.Y + 5, 0) });
		}

		[Fact]
		public void GridColumnDesign()
		{
			// Column names after the fixed column 0, comma-joined, so a saved drag shows up as a
			// changed order.
			Func<Form, string> order = d => string.Join(",", Enumerable.Range(1, Grid(d).Cols.Count - 1).Select(i => Grid(d).Cols[i].Name));
			Run(Menu("其他(&E)", "网格"),
				On<GridQueryCondition>(q => { Fill(q, "GridCode", ""); Press(q, "OkButton"); }),
				() => { GridList l = Open<GridList>(); return l != null && Rows(l) > 1; },
				On<GridList>(l => { Shows(l, "GridCode", "XS_OrderGrid"); Tool(l, "DesignBarButton"); }),
				On<FrmGridColDesign>(d => { Assert.Equal("Item,Qty,Money", order(d)); DragColumn(Grid(d), 2, 1); Press(d, "OkButton"); }),
				Answer("保存完毕"),
				On<GridList>(l => { Shows(l, "GridCode", "XS_OrderGrid"); Tool(l, "DesignBarButton"); }),
				On<FrmGridColDesign>(d => { Assert.Equal("Qty,Item,Money", order(d)); d.Close(); }),
				On<GridList>(l => l.Close()));
		}

		/// <summary>
		/// Calls GridQuery's own context-menu handler on the list's grid.
		/// </summary>
		static void Context(Form l, string sHandler) { typeof(GridQuery).GetMethod(sHandler, Any).Invoke(Grid(l), new object[] { null, EventArgs.Empty }); }

		[Fact]
		public void ListColumnLayout()
		{
			Func<bool> open = () => { ObjectList l = Open<ObjectList>(); return l != null && Rows(l) > 0; };
			Run(Menu("其他(&E)", "对象注册"), On<ObjectQueryCondition>(q => Press(q, "OkButton")), open,
				On<ObjectList>(l => Context(l, "ContextMenuColShow")),
				On<ColumnShowForm>(c =>
				{
					C1.Win.C1FlexGrid.C1FlexGrid g = (C1.Win.C1FlexGrid.C1FlexGrid)Get(c, "flexGrid");
					// Column 3 holds the column name and column 2 its visibility tick; clearing
					// Method's tick hides that column.
					for (int r = 1; r < g.Rows.Count; r++) if (Convert.ToString(g[r, 3]) == "Method") g[r, 2] = false;
					Press(c, "butOK");
				}),
				Check<ObjectList>(l => !Grid(l).Cols["Method"].Visible && Grid(l).Cols["ClassName"].Visible),
				On<ObjectList>(l => Context(l, "ContextMenuUserGrid")),
				Answer("保存成功"),
				On<ObjectList>(l => l.Close()),
				Menu("其他(&E)", "对象注册"), On<ObjectQueryCondition>(q => Press(q, "OkButton")), open,
				Check<ObjectList>(l => !Grid(l).Cols["Method"].Visible),
				On<ObjectList>(l => Context(l, "ContextMenuResumeGrid")),
				Answer("恢复成功"),
				On<ObjectList>(l => l.Close()),
				Menu("其他(&E)", "对象注册"), On<ObjectQueryCondition>(q => Press(q, "OkButton")), open,
				Check<ObjectList>(l => Grid(l).Cols["Method"].Visible),
				On<ObjectList>(l => l.Close()));
		}

		static bool Ink(Bitmap b, int x, int y, int w, int h)
		{
			// True as soon as any pixel in the w × h box has brightness below 0.5.
			for (int i = x; i < x + w; i++)
				for (int j = y; j < y + h; j++)
					if (b.GetPixel(i, j).GetBrightness() < 0.5f) return true;
			return false;
		}

		/// <summary>The list's preview page (1/100 inch a pixel): the header section ends at 200, then one row
		/// 21 high per list row, its code in the first cell (x 100..220), and nothing below the last row.</summary>
		[Fact]
		public void ListPrintPreview()
		{
			int n = 0;
			Run(Menu("其他(&E)", "对象注册"), On<ObjectQueryCondition>(q => Press(q, "OkButton")),
				() => { ObjectList l = Open<ObjectList>(); return l != null && (n = Rows(l)) > 0; },
				On<ObjectList>(l =>
				{
					Type b = typeof(ZENLEREX.Win.Frm.FrmBaseList);
					b.GetMethod("toolBarBase_ButtonClick", Any).Invoke(l, new object[] { null, new ToolBarButtonClickEventArgs((ToolBarButton)b.GetField("PrintViewButton", Any).GetValue(l)) });
				}),
				On<PrintPreviewDialog>(p =>
				{
					// PreviewPrintController renders the pages to images without a printer; page
					// one is examined.
					PreviewPrintController c = new PreviewPrintController();
					p.Document.PrintController = c;
					p.Document.Print();
					Bitmap b = (Bitmap)c.GetPreviewPageInfo()[0].Image;
					p.Close();
					// Each row's code band starts at y 202 + 21 × i and is 100 by 16; row 2 is
					// checked from y 244 to 259.
					for (int i = 0; i < n; i++)
						Assert.True(Ink(b, 102, 202 + 21 * i, 100, 16), "row " + i);
					// Nothing may be drawn in the 600 × 60 band starting just below the last row.
					Assert.False(Ink(b, 100, 200 + 21 * n + 2, 600, 60));
				}),
				On<ObjectList>(l => { Assert.Equal("ObjectList", Convert.ToString(((System.Data.DataTable)typeof(ZENLEREX.Win.Frm.FrmBaseInput).GetProperty("ReportTemplate", Any).GetValue(l)).Rows[0]["ReportCode"])); l.Close(); }));
		}
	}
}
