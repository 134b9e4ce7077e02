using System;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using Xunit;
using ZENLEREX.Win.Common;

namespace ZENLEREX.Tests
{
	/// <summary>The server host started on a free port with its own working data and client-files folder.</summary>
	public class ServerHostFixture : IDisposable
	{
		public readonly int Port;
		public readonly string Files = Path.Combine(Path.GetTempPath(), "zlx-files-" + Guid.NewGuid().ToString("N"));
		readonly TestHost host;

		public ServerHostFixture()
		{
			Directory.CreateDirectory(Files);
			File.WriteAllText(Path.Combine(Files, "ClientVersion.xml"), "<ClientVersion><Version>7.0.0.2</Version></ClientVersion>");
			File.WriteAllText(Path.Combine(Files, "UpdTestA.txt"), "server A");
			File.WriteAllText(Path.Combine(Files, "UpdTestB.txt"), "server B");
			host = new TestHost(Path.Combine(Path.GetTempPath(), "zlx-data-" + Guid.NewGuid().ToString("N")), "--files \"" + Files + "\"");
			Port = host.Port;
		}

		public void Dispose()
		{
			host.Dispose();
		}
	}

	public class ServerTests : IClassFixture<ServerHostFixture>
	{
		readonly ServerHostFixture fx;

		public ServerTests(ServerHostFixture fx)
		{
			this.fx = fx;
			// The in-process simulator is loaded from StartupPath\WebService (copied there by the server build).
			string target = Path.Combine(Application.StartupPath, "WebService", "ZENLEREX.BR.SimulatorWebService.dll");
			string built = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "WebService", "ZENLEREX.BR.SimulatorWebService.dll"));
			if (File.Exists(built) && (!File.Exists(target) || File.GetLastWriteTime(built) > File.GetLastWriteTime(target)))
			{
				Directory.CreateDirectory(Path.GetDirectoryName(target));
				File.Copy(built, target, true);
			}
			if (Environment.GetEnvironmentVariable("ZENLEREX_SERVERDATA") == null)
				Environment.SetEnvironmentVariable("ZENLEREX_SERVERDATA", Path.Combine(Path.GetTempPath(), "zlx-inproc-" + Guid.NewGuid().ToString("N")));
		}

		ZENLEREXWebService Proxy(bool inProcess)
		{
			ZENLEREXWebService.ConnectType = inProcess ? 1 : 0;
			return new ZENLEREXWebService("http://127.0.0.1:" + fx.Port);
		}

		static bool Login(ZENLEREXWebService ws, string password, out DataSet ds)
		{
			return ws.Login("001", "admin", password, "2026-01-05", "7.0", "host", "127.0.0.1", out ds);
		}

		static DataSet Request(string code, DataTable table)
		{
			DataSet ds = new AccessDataSet().CreatInDataSet(code);
			if (table != null) ds.Tables.Add(table);
			return ds;
		}

		static DataTable NameValue(params string[] pairs)
		{
			DataTable dt = new DataTable("QueryCondition");
			dt.Columns.Add("Name");
			dt.Columns.Add("Value");
			for (int i = 0; i < pairs.Length; i += 2) dt.Rows.Add(pairs[i], pairs[i + 1]);
			return dt;
		}

		static DataTable ObjectRow(string code, string name)
		{
			DataTable dt = new DataTable("BaseSetDataTable");
			foreach (string c in new[] { "ObjectCode", "ObjectName", "DLLFileName", "ClassName", "Method" }) dt.Columns.Add(c);
			dt.Rows.Add(code, name, "ZENLEREX.Win.Frm.dll", "ZENLEREX.Win.Frm.FrmList", "Show");
			return dt;
		}

		[Theory]
		[InlineData(true)]
		[InlineData(false)]
		public void LoginChecksPassword(bool inProcess)
		{
			ZENLEREXWebService ws = Proxy(inProcess);
			DataSet ds;
			Assert.False(Login(ws, "wrong", out ds));
			Assert.Equal("密码错误,请重新输入！", ds.Tables["Exception"].Rows[0]["Message"]);
			Assert.True(Login(ws, "admin", out ds));
			Assert.Equal("系统管理员", ds.Tables[0].Rows[0]["UserName"]);
			Assert.True(ws.GetCoWithUser("ZENLEREX_001", "admin", out ds));
			Assert.Equal("001", ds.Tables[0].Rows[0][0]);
		}

		[Fact]
		public void ExecuteWithoutSessionAnswersOvertime()
		{
			DataSet ds;
			Assert.False(Proxy(true).Execute(Request("GroupInput_SysInfoQueryOperation", null), out ds));
			Assert.Equal("overtime", ds.Tables[0].Rows[0]["Code"]);
		}

		[Theory]
		[InlineData(true)]
		[InlineData(false)]
		public void EntityInsertQueryUpdateDelete(bool inProcess)
		{
			ZENLEREXWebService ws = Proxy(inProcess);
			DataSet ds;
			Assert.True(Login(ws, "admin", out ds));
			string code = "T" + Guid.NewGuid().ToString("N").Substring(0, 8);
			Assert.True(ws.Execute(Request("Object_InsertOperation", ObjectRow(code, "测试对象")), out ds));
			Assert.False(ws.Execute(Request("Object_InsertOperation", ObjectRow(code, "again")), out ds));
			Assert.Equal("Exception", ds.Tables[0].TableName);
			Assert.Equal("DataRepeat", ds.Tables[0].Rows[0]["Code"]);

			DataTable qc = new DataTable("QueryCondition");
			foreach (string c in new[] { "Name", "Value", "FieldName", "DataType", "QueryConnectionType" }) qc.Columns.Add(c);
			qc.Rows.Add("ObjectCode", code, "ObjectCode", "0", "1");
			qc.Rows.Add("ObjectName", "", "ObjectName", "0", "0");
			Assert.True(ws.Execute(Request("Object_ConditionQueryOperation", qc), out ds));
			Assert.Equal("测试对象", Assert.Single(ds.Tables["BaseSetDataTable"].Select()).ItemArray[1]);

			Assert.True(ws.Execute(Request("Object_UpdateOperation", ObjectRow(code, "改名")), out ds));
			Assert.True(ws.Execute(Request("Object_QueryOneOperation", NameValue("ObjectCode", code)), out ds));
			Assert.Equal("改名", ds.Tables["BaseSetDataTable"].Rows[0]["ObjectName"]);

			Assert.True(ws.Execute(Request("Object_DeleteOperation", NameValue("ObjectCode", code)), out ds));
			Assert.True(ws.Execute(Request("Object_QueryOneOperation", NameValue("ObjectCode", code)), out ds));
			Assert.Empty(ds.Tables["BaseSetDataTable"].Rows);
			Assert.False(ws.Execute(Request("Object_UpdateOperation", ObjectRow(code, "x")), out ds));
		}

		/// <summary>更新 fetches the newer files and ClientVersion.xml; 更新全部 fetches every file.</summary>
		[Fact]
		public void UpdaterDownloadsNewerThenAllFiles()
		{
			string work = Path.Combine(Path.GetTempPath(), "zlx-upd-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(work);
			File.WriteAllText(Path.Combine(work, "LoginInfo"), "<LoginInfo><BRServer>http://127.0.0.1:" + fx.Port + "</BRServer></LoginInfo>");
			File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TitleInfo.xml"), Path.Combine(work, "TitleInfo.xml"));
			string a = Path.Combine(Application.StartupPath, "UpdTestA.txt"), b = Path.Combine(Application.StartupPath, "UpdTestB.txt"), v = Path.Combine(Application.StartupPath, "ClientVersion.xml");
			string cwd = Environment.CurrentDirectory;
			try
			{
				File.WriteAllText(a, "local A");
				File.SetLastWriteTime(a, DateTime.Now.AddHours(1));
				File.Delete(b);
				File.Delete(v);
				Environment.CurrentDirectory = work;
				var form = new ZENLEREX.Client.ClientUpdater.WebDownloadForm();
				form.Show();
				Application.DoEvents();
				var timer = new System.Windows.Forms.Timer { Interval = 300 };
				timer.Tick += (s, e) => { foreach (Form f in new System.Collections.ArrayList(Application.OpenForms)) if (f.Modal) f.Close(); };
				timer.Start();
				((Button)form.Controls["downloadBtn"]).PerformClick();
				Assert.Equal("local A", File.ReadAllText(a));
				Assert.Equal("server B", File.ReadAllText(b));
				Assert.Contains("7.0.0.2", File.ReadAllText(v));

				form = new ZENLEREX.Client.ClientUpdater.WebDownloadForm();
				form.Show();
				Application.DoEvents();
				((Button)form.Controls["downloadAllBtn"]).PerformClick();
				timer.Stop();
				Assert.Equal("server A", File.ReadAllText(a));
			}
			finally
			{
				Environment.CurrentDirectory = cwd;
				foreach (string f in new[] { a, b, v }) File.Delete(f);
			}
		}
	}
}
