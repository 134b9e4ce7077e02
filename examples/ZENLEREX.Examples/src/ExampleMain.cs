// Example host program (not part of the product): logs in through FrmLogin and, as the business desktop would,
// creates the library parts that no program of this project hosts: the task center (011), the universal query
// (004), the tree query list and the bill data-source consult (016), the multi-business proxy (015), the quick
// locate box (017), the look-up condition form (010) and the menu-rights check (005). Each part then does its jobs
// through its own code; the layouts, look-ups, grants and data they use are rows in Database/.
// Start: ZENLEREX.Examples.exe [--server http://127.0.0.1:8080]  (with --server: SOAP to the server host, which the
// multi-business proxy and the session-timeout re-login need; LoginInfo is put back on exit).
using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using ZENLEREX.Win.Common;
using ZENLEREX.Win.Frm;
using ZENLEREX.Win.UserControl;
using ZENLEREX.Win.Consult;

namespace ZENLEREX.Examples
{
	public class ExampleMain : Form
	{
		public readonly StatusBar StatusBar1 = new StatusBar();

		public ExampleMain(string sConnectInfo)
		{
			IsMdiContainer = true;
			Text = "ZENLEREX 示例宿主 - " + StaticVariable.OperationUserName;
			ClientSize = new Size(1000, 700);
			MainMenu menu = new MainMenu();
			MenuItem m = menu.MenuItems.Add("示例(&E)");
			m.MenuItems.Add("任务中心", delegate { ShowTaskCenter(); });
			m.MenuItems.Add("通用查询", delegate { ShowUniversalQuery(); });
			m.MenuItems.Add("分类查询", delegate { ShowTreeQueryList(); });
			m.MenuItems.Add("单据来源参照", delegate { ShowBillDataSourceConsult(); });
			m.MenuItems.Add("快速定位", delegate { ShowQuickLocate(); });
			m.MenuItems.Add("参照条件", delegate { ShowDataConsultCondition(); });
			m.MenuItems.Add("多业务调用", delegate { CallMultiBiz(); });
			MenuItem r = m.MenuItems.Add("菜单权限");
			r.MenuItems.Add("客户资料", delegate { CheckSecurity("3"); });
			r.MenuItems.Add("销售订单", delegate { CheckSecurity("5"); });
			m.MenuItems.Add("-");
			m.MenuItems.Add("退出(&X)", delegate { Close(); });
			menu.MenuItems.Add("窗口(&W)").MdiList = true;
			Menu = menu;
			StatusBar1.Text = sConnectInfo;
			Controls.Add(StatusBar1);
		}

		/// <summary>The task center control on a window of its own, loaded for the logged-in user.</summary>
		public TaskCenter ShowTaskCenter()
		{
			Form f = new Form { Text = "任务中心", MdiParent = this, Size = new Size(640, 400) };
			TaskCenter tc = new TaskCenter { Dock = DockStyle.Fill };
			f.Controls.Add(tc);
			tc.OnTimerAutoRefreshTick += delegate { StatusBar1.Text = "任务中心已自动刷新 " + DateTime.Now.ToString("HH:mm:ss"); };
			f.Show();
			tc.TaskCenterLoad();
			return tc;
		}

		public ZENLEREX.Win.Universal.FrmUniversalQuery ShowUniversalQuery()
		{
			var f = new ZENLEREX.Win.Universal.FrmUniversalQuery { MdiParent = this };
			f.ShowA("Example_GoodsList", "Example_GoodsCon", "System_Goods");
			f.Location = Point.Empty;
			return f;
		}

		/// <summary>Category tree + goods grid: a node lists its goods, a double-clicked row is returned.</summary>
		public FrmTreeQueryList ShowTreeQueryList()
		{
			FrmTreeQueryList f = new FrmTreeQueryList
			{
				MdiParent = this, Text = "商品分类查询", InputControlsStylesCode = "Example_GoodsTree", TreeRootName = "全部商品",
				TreeCodeFieldCode = "NodeCode", TreeNameFieldCode = "NodeName", TreeParentFieldCode = "ParentCode",
				ServerQuerySortOperationObjectCode = "Example_GoodsType", QuerySortReturnTableName = "ReturnTable",
				ServerQueryOperationObjectCode = "Example_Query", QueryReturnTableName = "ReturnTable", BrowseQueryConditionColmnsCode = "GoodsCode"
			};
			f.treeView1.AfterSelect += delegate (object s, TreeViewEventArgs e)
			{
				f.QueryCondition.Rows.Add("TypeCode", e.Node.Tag == null ? "" : e.Node.Tag.ToString());
				f.QueryOperation();
			};
			f.gridQuery1.DoubleClick += delegate
			{
				f.UpdateBrowseRowQueryCondition();
				StatusBar1.Text = "选中商品:" + f.BrowseRowQueryCondition.Rows[0]["Value"];
			};
			f.Show();
			f.Location = Point.Empty;
			f.QuerySortOperation();
			return f;
		}

		/// <summary>Pick source rows: the dialog queries and ticks; OK returns the ticked goods.</summary>
		public string ShowBillDataSourceConsult()
		{
			FrmBillDataSourceConsult f = new FrmBillDataSourceConsult
			{
				Text = "选择商品", InputTextStylesCode = "Example_GoodsSource", ServerQueryOperationObjectCode = "Example_Query", QueryReturnTableName = "ReturnTable"
			};
			bool bOk = false;
			f.OkButton.Click += delegate { if (f.QuoteMergeState != 2) { bOk = true; f.Close(); } };
			f.ShowDialog(this);
			if (!bOk) return null;
			DataTable dt = ((GridInput)f.FindControl(f.GridName)).GridDataSource;
			var codes = new System.Collections.Generic.List<string>();
			// with the select column shown, the grid hands back the ticked rows only
			foreach (DataRow dr in dt.Rows) codes.Add(dr["GoodsCode"].ToString().Trim());
			StatusBar1.Text = "选中商品:" + string.Join(",", codes.ToArray());
			return string.Join(",", codes.ToArray());
		}

		/// <summary>A goods grid with a quick-locate box above it: typing finds the row, F3 the next one.</summary>
		public QuickLocateMyInputText ShowQuickLocate()
		{
			Form f = new Form { Text = "快速定位", MdiParent = this, Size = new Size(640, 400) };
			GridQuery grid = new GridQuery { Dock = DockStyle.Fill, Name = "gridQuery1" };
			QuickLocateMyInputText q = new QuickLocateMyInputText { Dock = DockStyle.Top, Name = "QuickLocate", LabelText = "定位:" };
			f.Controls.Add(grid);
			f.Controls.Add(q);
			new CommonProcess().GridStylesInitialize("Example_GoodsGrid", grid);
			grid.StylesInitialize();
			DataSet dsIn = new AccessDataSet().CreatInDataSet("Example_Query"), dsOut;
			if (StaticVariable.sZENLEREXWebService.Execute(dsIn, out dsOut)) grid.DataInitialize(dsOut.Tables["ReturnTable"]);
			q.QuickGrid = grid;
			q.IsMultiQuery = true;
			q.QueryColNames = new[] { "GoodsCode", "GoodsName" };
			q.QueryColIndex = 1;
			q.QueryType = QueryType.IndexOf;
			f.Show();
			return q;
		}

		/// <summary>The look-up condition form with the list look-up's definition, as DataConsult fetches it.</summary>
		public string ShowDataConsultCondition()
		{
			DataTable op = new DataTable("InOperation");
			op.Columns.Add("ObjectCode");
			op.Columns.Add("HelpCode");
			op.Rows.Add("Consult_GetStylesItem", "Example_GoodsHelp");
			DataSet dsIn = new DataSet(), dsOut;
			dsIn.Tables.Add(op);
			if (!StaticVariable.sZENLEREXWebService.Execute(dsIn, out dsOut))
			{
				MessageWindow.Show(dsOut.Tables[0].Rows[0]["Message"].ToString(), StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
				return null;
			}
			DataConsultCondition f = new DataConsultCondition { ConsultCode = "Example_GoodsHelp", ConditionValue = "", OutStylesDataSet = dsOut };
			f.ShowDialog(this);
			StatusBar1.Text = "参照返回:" + f.ReturnValue;
			return f.ReturnValue;
		}

		/// <summary>The multi-business proxy on the logged-in session (SOAP only: the proxy has no in-process path).</summary>
		public DataSet CallMultiBiz()
		{
			if (ZENLEREXWebService.ConnectType == 1)
			{
				MessageWindow.Show("多业务调用需连接服务器(--server)！", StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
				return null;
			}
			var ws = new ZENLEREX.Win.MultiBiz.ZENLEREXWebService(StaticVariable.sZENLEREXWebService.Url.Replace(StaticVariable.sWebServerAsmx, ""));
			ws.CookieContainer = StaticVariable.sZENLEREXWebService.CookieContainer;
			DataSet dsOut;
			bool b = ws.GetMultiBiz(new AccessDataSet().CreatInDataSet("RefreshAccInformation"), out dsOut);
			string s = b ? "单位:" + dsOut.Tables["AccInformation"].Select("ItemCode='CompanyName'")[0]["ItemValue"] : dsOut.Tables[0].Rows[0]["Message"].ToString();
			MessageWindow.Show("多业务调用返回: " + s, StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
			return dsOut;
		}

		/// <summary>The check the desktop makes before opening a menu (MenuIndex of System_MenuSet); no right shows the server's message.</summary>
		public bool CheckSecurity(string sMenuIndex)
		{
			bool b = CommonFunction.Security(sMenuIndex);
			if (b) StatusBar1.Text = "菜单[" + sMenuIndex + "]权限检查通过";
			return b;
		}

		[STAThread]
		static void Main(string[] args)
		{
			string sLoginInfo = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "LoginInfo"), sOld = null;
			if (args.Length == 2 && args[0] == "--server")
			{
				if (File.Exists(sLoginInfo)) sOld = File.ReadAllText(sLoginInfo);
				File.WriteAllText(sLoginInfo, "<LoginInfo><BRServer>" + System.Security.SecurityElement.Escape(args[1]) + "</BRServer><ConnectType>0</ConnectType></LoginInfo>");
			}
			try
			{
				ZENLEREX.Win.LoginDesktop.FrmLogin login = new ZENLEREX.Win.LoginDesktop.FrmLogin();
				login.ShowDialog();
				if (login.LoginOK) Application.Run(new ExampleMain(login.ConnectInfo));
			}
			finally { if (sOld != null) File.WriteAllText(sLoginInfo, sOld); }
		}
	}
}
