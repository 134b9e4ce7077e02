using System;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;
using ZENLEREX.Win.Common;
using ZENLEREX.Win.LoginDesktop;

namespace ZENLEREX.Tests
{
	/// <summary>The server host over SOAP on a free 127.0.0.1 port, sessions expiring after 3 s, data in a scratch copy.</summary>
	public class LoginServerFixture : IDisposable
	{
		public readonly string Server;
		readonly TestHost host;
		readonly string sData=Path.Combine(Path.GetTempPath(),"zlx-login-"+Guid.NewGuid().ToString("N"));

		public LoginServerFixture()
		{
			host=new TestHost(sData,"--timeout 0.05");
			Server=host.Server;
		}

		public void Dispose()
		{
			host.Dispose();
		}
	}

	public class LoginTests : IClassFixture<LoginServerFixture>
	{
		readonly LoginServerFixture fx;
		static readonly string LoginInfo=Path.Combine(AppDomain.CurrentDomain.BaseDirectory,"LoginInfo");

		/// <summary>The proxy's SOAP call without its re-login handling, on the same session cookie.</summary>
		class RawProxy : ZENLEREXWebService
		{
			public RawProxy(string sServer) : base(sServer) { }
			public string ExceptionCode(DataSet ds)
			{
				object[] r=Invoke("Execute",new object[]{ds});
				return (bool)r[0]?null:((DataSet)r[1]).Tables["Exception"].Rows[0]["Code"].ToString();
			}
		}
		public LoginTests(LoginServerFixture fx)
		{
			this.fx=fx;
			File.WriteAllText(LoginInfo,"<LoginInfo><BRServer>"+fx.Server+"/</BRServer><ConnectType>0</ConnectType></LoginInfo>");
		}

		static T Get<T>(Form f,string sName) where T:Control
		{
			return (T)f.Controls.Find(sName,true)[0];
		}

		/// <summary>ShowDialog as the programs do; a timer fills the form and presses OK, then reads and closes any
		/// message box, and cancels the form if it is still open. Returns the message shown, if any.</summary>
		static string Run(Form f,string sServer,string sUser,string sPassword)
		{
			string sMessage=null;
			int iStep=0;
			System.Windows.Forms.Timer t=new System.Windows.Forms.Timer();
			t.Interval=300;
			t.Tick+=delegate
			{
				Form[] open=new Form[Application.OpenForms.Count];
				((System.Collections.ICollection)Application.OpenForms).CopyTo(open,0);
				foreach(Form o in open)
					if(o.GetType().Name=="MessageBoxForm")
					{
						sMessage=(string)o.GetType().GetField("msgbox_text",BindingFlags.NonPublic|BindingFlags.Instance).GetValue(o);
						o.Close();
						return;
					}
				if(iStep++==0)
				{
					// as read from LoginInfo, unless a test running beside this one rewrote the file
					Get<TextBox>(f,"txtServer").Text=sServer;
					if(sUser!=null)Get<TextBox>(f,"txtUser").Text=sUser;
					Get<TextBox>(f,"txtPassword").Text=sPassword;
					Get<DateTimePicker>(f,"dtpDate").Value=new DateTime(2026,3,15);
					// posted, so this tick ends and the timer can fire again inside a message box
					f.BeginInvoke(new MethodInvoker(Get<Button>(f,"btnOK").PerformClick));
				}
				else if(iStep>20&&f.Visible)Get<Button>(f,"btnCancel").PerformClick();
			};
			t.Start();
			f.ShowDialog();
			// under Mono a modal loop can end at once after another test's Application.Exit: show it again
			if(iStep==0)f.ShowDialog();
			t.Stop();
			t.Dispose();
			return sMessage;
		}

		FrmLogin Login(string sPassword,out string sMessage)
		{
			FrmLogin f=new FrmLogin();
			sMessage=Run(f,fx.Server,"admin",sPassword);
			return f;
		}

		[Fact]
		public void LoginSetsSession()
		{
			StaticVariable.LoginType=1;
			string sMessage;
			FrmLogin f=Login("admin",out sMessage);
			Assert.Null(sMessage);
			Assert.True(f.LoginOK);
			Assert.Contains("001 演示账套",f.ConnectInfo);
			Assert.Equal("001",StaticVariable.OperationCompanyID);
			Assert.Equal("演示单位",StaticVariable.OperationCompanyName);
			Assert.Equal("admin",StaticVariable.OperationUserCode);
			Assert.Equal("系统管理员",StaticVariable.OperationUserName);
			Assert.Equal(new DateTime(2026,3,15),StaticVariable.NewDateTime);
			Assert.Equal(2026,StaticVariable.KjYear);
			Assert.Equal(3,StaticVariable.Period);
			Assert.NotEqual("",StaticVariable.sHostName);
			Assert.NotEqual("",StaticVariable.sClientIP);
			Assert.Equal("新世纪/ERP.net[开发设计工具]",StaticVariable.sDesignTitle);
			// the server address is written back without the trailing '/'
			Assert.Contains("<BRServer>"+fx.Server+"</BRServer>",File.ReadAllText(LoginInfo));
			// the new proxy carries the session
			Assert.True(StaticVariable.RefreshAccInformation());
			Assert.Equal("演示单位",StaticVariable.GetAccInformation("CompanyName"));
		}

		[Fact]
		public void WrongPasswordRefused()
		{
			string sMessage;
			FrmLogin f=Login("nope",out sMessage);
			Assert.Equal("密码错误,请重新输入！",sMessage);
			Assert.False(f.LoginOK);
		}

		[Fact]
		public void TimeoutReloginResendsRequest()
		{
			string sMessage;
			Assert.True(Login("admin",out sMessage).LoginOK);
			Thread.Sleep(3500);
			DataSet dsIn=new AccessDataSet().CreatInDataSet("RefreshAccInformation");
			RawProxy raw=new RawProxy(fx.Server);
			raw.CookieContainer=StaticVariable.sZENLEREXWebService.CookieContainer;
			Assert.Equal("overtime",raw.ExceptionCode(dsIn));
			// what ZENLEREXWebService.Execute does on "overtime" (it loads the form from StartupPath, which under
			// the test host is not the output folder)
			Assembly asm=Assembly.LoadFrom(Path.Combine(AppDomain.CurrentDomain.BaseDirectory,"ZENLEREX.Win.LoginDesktop.dll"));
			Form ff=(Form)Activator.CreateInstance(asm.GetType("ZENLEREX.Win.LoginDesktop.FrmLogin",true,true),new object[]{true});
			StaticVariable.LoginApplicationExit=true;
			StaticVariable.sinDataSet=dsIn;
			Assert.Null(Run(ff,fx.Server,null,"admin"));
			Assert.True(StaticVariable.bReturnValue);
			Assert.Equal("演示单位",StaticVariable.soutDataSet.Tables["AccInformation"].Rows[0]["ItemValue"]);
			Assert.False(StaticVariable.LoginApplicationExit);
		}
	}
}
