/*
 * Drives the designer end to end: each test starts FrmMain.Main on its own STA thread and feeds it
 * steps through a WinForms timer that ticks inside whatever message loop is running, modal dialogs
 * included. Steps reach private fields and protected methods by reflection, find forms through
 * Application.OpenForms, and press buttons and menu items as a user would. Start wraps a test's
 * steps in a login and a final File > Exit, and that exit is what lets Main return and Run finish.
 * The server address comes from HostFixture and is written to the LoginInfo file before every
 * test.
 */
using System;
using System.Diagnostics;
using System.Drawing;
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

namespace ZENLEREX.Tests
{
	/// <summary>The form designer as a user runs it: FrmMain.Main, the login, the main menu and the dialogs.</summary>
	public class DesignerTests : IClassFixture<HostFixture>
	{
		/// <summary>
		/// Covers private and static members, so Get and the GetMethod calls below reach fields
		/// such as "tv" and protected handlers such as OnMouseClick.
		/// </summary>
		const BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
		/// <summary>
		/// A misspelled field name makes GetField return null, so the call ends in a
		/// NullReferenceException, which Run reports as a failed step.
		/// </summary>
		static object Get(object o, string n) { return o.GetType().GetField(n, Any).GetValue(o); }
		/// <summary>
		/// Only visible forms count and the newest wins; null means the form is not up yet, which
		/// steps treat as "try again".
		/// </summary>
		static T Open<T>() where T : Form { return Application.OpenForms.OfType<T>().LastOrDefault(f => f.Visible); }
		/// <summary>
		/// Matched by type name because the message box class is not referenced here; its text is
		/// in the field msgbox_text.
		/// </summary>
		static Form MessageBoxForm() { return Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible && f.GetType().Name == "MessageBoxForm"); }

		/// <summary>
		/// Static so the static step lambdas can read it; the constructor sets it before Run
		/// starts.
		/// </summary>
		static string Server;
		public DesignerTests(HostFixture fx)
		{
			Server = fx.Server;
			// The Login step also types Server into the form, because other test classes write
			// this same file.
			File.WriteAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "LoginInfo"), "<LoginInfo><BRServer>" + Server + "</BRServer><ConnectType>0</ConnectType></LoginInfo>");
		}

		/// <summary>Runs FrmMain.Main on a UI thread; a timer inside its message loops does each step in turn (a step
		/// returns false to be tried again). Steps that open a modal window do so through BeginInvoke.</summary>
		static void Run(params Func<bool>[] steps)
		{
			Exception error = null;
			int done = 0;
			Thread t = new Thread(() =>
			{
				// Created on the UI thread, so Tick runs there and keeps firing inside modal
				// dialogs' loops as well as Main's.
				System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 100 };
				timer.Tick += delegate
				{
					if (done >= steps.Length) return;
					// Stopped while a step runs so a step that pumps messages cannot re-enter this
					// handler; a step returning false runs again on the next tick.
					timer.Stop();
					try { if (steps[done]()) done++; }
					catch (Exception ex)
					{
						error = error ?? ex;
						// The first exception skips all remaining steps and closes every open
						// form, newest first, so Main can return; ToArray copies the list because
						// closing changes OpenForms.
						done = steps.Length;
						foreach (Form f in Application.OpenForms.Cast<Form>().Reverse().ToArray()) f.Close();
					}
					timer.Start();
				};
				timer.Start();
				// Main returns when the designer exits, which is what ends this thread.
				try { typeof(FrmMain).GetMethod("Main", Any).Invoke(null, null); }
				catch (Exception ex) { error = error ?? ex; }
				timer.Dispose();
			});
			// WinForms needs a single-threaded apartment for its UI thread.
			t.SetApartmentState(ApartmentState.STA);
			t.Start();
			// A step that never returns true keeps the timer ticking and Main running until this
			// wait gives up.
			bool ended = t.Join(TimeSpan.FromSeconds(120));
			if (error != null) throw new Exception("UI step " + done + " failed", error);
			Assert.True(ended, "the designer did not end at step " + done + ": " + string.Join(", ", Application.OpenForms.Cast<Form>().Select(f => f.GetType().Name + "[" + f.Text + "]" + (f.GetType().Name == "MessageBoxForm" ? (string)Get(f, "msgbox_text") : ""))));
			// Catches a Main that returned before all steps ran.
			Assert.Equal(steps.Length, done);
		}

		/// <summary>Fills the open login form and presses OK.</summary>
		static bool Login(string sPassword)
		{
			FrmLogin f = Open<FrmLogin>();
			Form b = MessageBoxForm();
			// LoginInfo is shared by every test class: a server left there by another one may be unreachable
			if (b != null && ((string)Get(b, "msgbox_text")).StartsWith("连接服务器失败")) b.Close();
			// Waits until the login form is up with no message box over it.
			if (f == null || MessageBoxForm() != null) return false;
			((TextBox)Get(f, "txtServer")).Text = Server;
			((TextBox)Get(f, "txtUser")).Text = "admin";
			((TextBox)Get(f, "txtPassword")).Text = sPassword;
			// Posted rather than clicked now, so the login, and any modal box it opens, runs after
			// this tick handler has returned and restarted the timer.
			f.BeginInvoke(new Action(((Button)Get(f, "btnOK")).PerformClick));
			return true;
		}

		/// <summary>
		/// Null until the main window is shown, which steps use as their wait condition.
		/// </summary>
		static FrmMain Designer { get { return Open<FrmMain>(); } }
		static TreeView Tree { get { return (TreeView)Get(Designer, "tv"); } }
		static Control Properties { get { return (Control)Get(Designer, "panel1"); } }
		static StatusBarPanel Panel(string sName) { return (StatusBarPanel)Get(Designer, sName); }

		static MenuItem Item(Menu menu, params string[] path)
		{
			MenuItem item = null;
			foreach (string s in path)
				menu = item = menu.MenuItems.Cast<MenuItem>().First(i => i.Text == s);
			return item;
		}
		/// <summary>Clicks a main-menu entry after the current step (it may open a modal window).</summary>
		static bool Click(params string[] path)
		{
			MenuItem item = Item(Designer.Menu, path);
			// Posted for the same reason as the login click; the step never waits.
			Designer.BeginInvoke(new Action(item.PerformClick));
			return true;
		}

		static Func<bool>[] Start(params Func<bool>[] steps)
		{
			// Without the closing exit Main would keep running and Run would only end at its
			// timeout.
			Func<bool>[] begin = { () => Login("admin"), () => Designer != null };
			Func<bool>[] end = { () => Click("文件(&F)", "退出(&X)") };
			return begin.Concat(steps).Concat(end).ToArray();
		}

		/// <summary>File > Open project: picks every listed system and presses OK.</summary>
		static Func<bool>[] OpenProject()
		{
			return new Func<bool>[]
			{
				() => Click("文件(&F)", "打开项目(&O)"),
				() =>
				{
					FrmOpenList o = Open<FrmOpenList>();
					if (o == null || o.GroupInputlistView.Items.Count == 0) return false;
					foreach (ListViewItem i in o.GroupInputlistView.Items) i.Selected = true;
					((Button)Get(o, "OkOperationButton")).PerformClick();
					return true;
				},
				() => Open<FrmOpenList>() == null,
			};
		}

		/// <summary>Opens the screen named sName from the solution tree (context menu 打开).</summary>
		static Func<bool> OpenScreen(string sName)
		{
			return () =>
			{
				// Screens are looked for by Text one level under the system nodes; a name not
				// there makes First throw.
				Tree.SelectedNode = Tree.Nodes[0].Nodes.Cast<TreeNode>().SelectMany(n => n.Nodes.Cast<TreeNode>()).First(n => n.Text == sName);
				// Clicked directly; while the screen is not built yet, the next tick selects and
				// clicks again.
				Item(Tree.ContextMenu, "打开").PerformClick();
				// the screen is built from its stored layout
				return Designer.MdiChildren.Any(f => f.Text == sName && f.Controls.Count > 1);
			};
		}

		[Fact]
		public void LoginRefusesWrongPasswordThenShowsMainWindow()
		{
			string sRefused = null;
			Run(() => Login("wrong"),
				() =>
				{
					Form b = MessageBoxForm();
					if (b == null) return false;
					sRefused = (string)Get(b, "msgbox_text");
					b.Close();
					return true;
				},
				() => Login("admin"),
				() =>
				{
					if (Designer == null) return false;
					Assert.StartsWith("服务器:http://127.0.0.1:", Panel("ConnectInfoBarPanel").Text);
					Assert.Equal("用户:admin", Panel("UserBarPanel").Text);
					Assert.Equal("操作日期:" + StaticVariable.NewDateTime.ToString("yyyy-MM-dd"), Panel("DateBarPanel").Text);
					Assert.Equal(StaticVariable.sDesignTitle + " Version: " + Application.ProductVersion, Designer.Text);
					// the solution tree is docked on the right, the property panel on the left
					int mid = Designer.PointToScreen(new Point(Designer.ClientSize.Width / 2, 0)).X;
					// mid is the screen x of the client area's centre, so each panel's left edge
					// is compared with it.
					Assert.True(Tree.Visible && Tree.PointToScreen(Point.Empty).X > mid);
					Assert.True(Properties.Visible && Properties.PointToScreen(Point.Empty).X < mid);
					return true;
				},
				// 退出 ends Main (Run waits for it)
				() => Click("文件(&F)", "退出(&X)"));
			// The refusal text is captured inside a step and checked here once the designer has
			// exited.
			Assert.Equal("密码错误,请重新输入！", sRefused);
		}
			[Fact]
		public void OpenProjectFillsSolutionTree()
		{
			Run(Start(OpenProject().Concat(new Func<bool>[]
			{
				() =>
				{
					TreeNode root = Tree.Nodes[0];
					Assert.Equal("解决方案", root.Text);
					// Systems are told apart by Tag; screens under I_KC are compared by Tag and
					// those under I_XS by Text, both sorted first.
					TreeNode kc = root.Nodes.Cast<TreeNode>().Single(n => (string)n.Tag == "I_KC");
					Assert.Equal("库存管理", kc.Text);
					Assert.Equal(new[] { "KC_Material", "KC_Warehouse" }, kc.Nodes.Cast<TreeNode>().Select(n => (string)n.Tag).OrderBy(c => c));
					Assert.Equal(new[] { "客户资料", "销售订单" }, root.Nodes.Cast<TreeNode>().Single(n => (string)n.Tag == "I_XS").Nodes.Cast<TreeNode>().Select(n => n.Text).OrderBy(t => t));
					Assert.True(kc.Nodes.Cast<TreeNode>().All(n => n.ImageIndex == 2));
					return true;
				},
			}).ToArray()));
		}

		[Fact]
		public void OpenListOutlookBarSwitchesView()
		{
			Run(Start(() => Click("文件(&F)", "打开项目(&O)"),
				() =>
				{
					FrmOpenList o = Open<FrmOpenList>();
					if (o == null) return false;
					Assert.Contains("库存管理", o.GroupInputlistView.Items.Cast<ListViewItem>().Select(i => i.Text));
					// a click on the fourth entry of the outlook bar (详细资料)
					Control bar = (Control)Get(o, "outlookBar");
					int h = bar.Font.Height + 8, ih = 20 + bar.Font.Height + 12;
					// OnMouseClick is protected, so it is raised by reflection at the bar's
					// horizontal centre; the y follows the layout the test assumes: with a font 12
					// pixels high, h is 20, ih is 44 and y is 20 + 8 + 132 + 22 = 182.
					typeof(Control).GetMethod("OnMouseClick", Any).Invoke(bar, new object[] { new MouseEventArgs(MouseButtons.Left, 1, bar.Width / 2, h + 8 + 3 * ih + ih / 2, 0) });
					Assert.Equal(View.Details, o.GroupInputlistView.View);
					((Button)Get(o, "CancelOperationButton")).PerformClick();
					return true;
				},
				// a cancelled dialog leaves the solution tree as it was
				() => Open<FrmOpenList>() == null && Tree.Nodes.Count == 0));
		}

		[Fact]
		public void CloseClosesCurrentScreen()
		{
			Run(Start(OpenProject().Concat(new[]
			{
				OpenScreen("仓库档案"), OpenScreen("物料档案"),
				() =>
				{
					// _CurrentlyFrmEdit is expected to hold the screen opened last.
					Form edit = (Form)Get(Designer, "_CurrentlyFrmEdit");
					Assert.Equal("物料档案", edit.Text);
					Assert.IsType<MyInputText>(CommonFunction.FindControl(edit, "MaterialCode"));
					Click("文件(&F)", "关闭");
					return true;
				},
				() => Designer.MdiChildren.Length == 1 && Designer.MdiChildren[0].Text == "仓库档案",
			}).ToArray()));
		}

		[Fact]
		public void CloseAllClosesEveryScreen()
		{
			Run(Start(OpenProject().Concat(new[]
			{
				OpenScreen("仓库档案"), OpenScreen("客户资料"),
				() => Click("文件(&F)", "关闭全部(&T)"),
				() => Designer.MdiChildren.Length == 0,
			}).ToArray()));
		}

		[Fact]
		public void WindowMenuListsAndActivatesScreens()
		{
			Run(Start(OpenProject().Concat(new[]
			{
				OpenScreen("仓库档案"), OpenScreen("物料档案"),
				() =>
				{
					MenuItem window = Item(Designer.Menu, "窗口(&W)");
					// Raising Popup lets the 窗口 menu build its entries for the open screens; they
					// are matched by ending, so any text before the name does not matter.
					typeof(MenuItem).GetMethod("OnPopup", Any).Invoke(window, new object[] { EventArgs.Empty });
					MenuItem entry = window.MenuItems.Cast<MenuItem>().Single(i => i.Text.EndsWith("仓库档案"));
					Assert.Contains(window.MenuItems.Cast<MenuItem>(), i => i.Text.EndsWith("物料档案"));
					entry.PerformClick();
					return true;
				},
				() => Designer.ActiveMdiChild != null && Designer.ActiveMdiChild.Text == "仓库档案",
			}).ToArray()));
		}

		[Fact]
		public void SaveAndCloseActOnTheScreenBroughtToFront()
		{
			Form order = null;
			Run(Start(OpenProject().Concat(new[]
			{
				OpenScreen("销售订单"), OpenScreen("客户资料"),
				() =>
				{
					// Kept to check at the end that this same window object is the one left open.
					order = Designer.MdiChildren.Single(f => f.Text == "销售订单");
					MenuItem window = Item(Designer.Menu, "窗口(&W)");
					typeof(MenuItem).GetMethod("OnPopup", Any).Invoke(window, new object[] { EventArgs.Empty });
					window.MenuItems.Cast<MenuItem>().Single(i => i.Text.EndsWith("销售订单")).PerformClick();
					return true;
				},
				() =>
				{
					// the property panel's object list follows the screen in front
					Assert.Contains(Designer.cbObj.Items.Cast<string>(), s => s.StartsWith("btnOk "));
					// The moved position is what 保存 is expected to store as ItemLeft.
					CommonFunction.FindControl(order, "btnOk").Left = 120;
					return Click("文件(&F)", "保存");
				},
				() =>
				{
					Form b = MessageBoxForm();
					if (b == null) return false;
					b.Close();
					// The box shown after saving is closed before the stored btnOk row of XS_Order
					// is read through DesignSurfaceTests.
					Assert.Equal("120", DesignSurfaceTests.Control("XS_Order", "btnOk")["ItemLeft"].ToString());
					return true;
				},
				// opening an open screen from the tree (its double-click) brings it forward
				OpenScreen("客户资料"),
				() => Designer.ActiveMdiChild.Text == "客户资料" && Click("文件(&F)", "关闭"),
				() => Designer.MdiChildren.Length == 1 && Designer.MdiChildren[0] == order,
			}).ToArray()));
		}

		[Fact]
		public void AboutShowsVersion()
		{
			string sTitle = null;
			Run(Start(() => Click("帮助(&H)", "关于"),
				() =>
				{
					FrmAbout a = Open<FrmAbout>();
					if (a == null) return false;
					sTitle = a.Text;
					a.Close();
					return true;
				}));
			Assert.Equal("关于 -- " + Application.ProductVersion, sTitle);
		}

		/// <summary>Closes the docked window holding c by its caption's close box, as a user does.</summary>
		static void CloseDocked(Control c)
		{
			Control w = c;
			while (!(w is Crownwood.Magic.Docking.WindowContent)) w = w.Parent;
			// c's nearest WindowContent ancestor owns the caption; with no such ancestor Parent
			// becomes null and the loop throws.
			Control caption = (Control)Get(w, "_caption");
			// The press lands 6 pixels in from the caption's right edge and 4 down, where this
			// code expects the close box.
			typeof(Control).GetMethod("OnMouseDown", Any).Invoke(caption, new object[] { new MouseEventArgs(MouseButtons.Left, 1, caption.Width - 6, 4, 0) });
		}

		[Fact]
		public void ViewMenuShowsSolutionExplorerAndProperties()
		{
			Run(Start(() =>
				{
					CloseDocked(Tree);
					CloseDocked(Properties);
					// A closed docked window leaves its control with no form.
					Assert.True(Tree.FindForm() == null && Properties.FindForm() == null);
					return Click("视图(&V)", "解决方案资源管理器");
				},
				() => Tree.FindForm() == Designer && Tree.Visible && Tree.PointToScreen(Point.Empty).X > Designer.Left + Designer.Width / 2,
				() => Click("视图(&V)", "属性窗口"),
				() => Properties.FindForm() == Designer && Properties.Visible && Properties.PointToScreen(Point.Empty).X < Designer.Left + Designer.Width / 2));
		}

		[Fact]
		public void LogoutAndLoginAgain()
		{
			Run(Start(OpenProject().Concat(new[]
			{
				OpenScreen("仓库档案"),
				() => Click("文件(&F)", "注销"),
				() => Login("admin"),
				() => Open<FrmLogin>() == null && Panel("UserBarPanel").Text == "用户:admin-系统管理员",
				() =>
				{
					// No screen opened before the logout survives the second login.
					Assert.Empty(Designer.MdiChildren);
					Assert.StartsWith("服务器:http://127.0.0.1:", Panel("ConnectInfoBarPanel").Text);
					return true;
				},
				// the service is the same object, so the tree still opens screens through it
				OpenScreen("物料档案"),
			}).ToArray()));
		}
	}
}
