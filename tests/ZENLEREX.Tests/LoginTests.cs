using System;
using System.Data;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;
using ZENLEREX.Win.Common;
using ZENLEREX.Win.LoginDesktop;

namespace ZENLEREX.Tests
{
	/// <summary>The server host over SOAP on a free 127.0.0.1 port, sessions expiring after 3 s, data in a scratch copy.</summary>
	public sealed class LoginServerFixture : TestHost
	{
		public LoginServerFixture() : base(null,"--timeout 0.05") { }
	}

	public class LoginTests : IClassFixture<LoginServerFixture>
	{
		readonly LoginServerFixture fx;
		static readonly string LoginInfo=Path.Combine(AppDomain.CurrentDomain.BaseDirectory,"LoginInfo");

		public LoginTests(LoginServerFixture fx)
		{
			this.fx=fx;
			File.WriteAllText(LoginInfo,"<LoginInfo><BRServer>"+fx.Server+"/</BRServer><ConnectType>0</ConnectType></LoginInfo>");
		}

		static T Get<T>(Form f,string sName) where T:Control
		{
			return (T)f.Controls.Find(sName,true)[0];
		}

		/// <summary>Shows a login form through show (ShowDialog as the programs do); a timer fills the form f (with
		/// none, the one that opens) and presses OK, then reads and closes any message box, and cancels the form if it
		/// is still open. Returns the last message shown, if any.</summary>
		static string Run(FrmLogin f,Action show,string sServer,string sUser,string sPassword)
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
				if(f==null)
				{
					foreach(Form o in open)if(o is FrmLogin&&o.Visible)f=(FrmLogin)o;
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
			show();
			// under Mono a modal loop can end at once after another test's Application.Exit: show it again
			if(iStep==0&&f!=null)show();
			t.Stop();
			t.Dispose();
			return sMessage;
		}

		FrmLogin Login(string sPassword,out string sMessage)
		{
			FrmLogin f=new FrmLogin();
			sMessage=Run(f,delegate{f.ShowDialog();},fx.Server,"admin",sPassword);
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
		public void TimeoutReloginResendsRequest()
		{
			string sMessage;
			Assert.True(Login("admin",out sMessage).LoginOK);
			Thread.Sleep(3500);
			// Execute's own re-login branch loads the login form from StartupPath, under the test host the SDK's folder
			string sDll=Path.Combine(Application.StartupPath,"ZENLEREX.Win.LoginDesktop.dll");
			File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory,"ZENLEREX.Win.LoginDesktop.dll"),sDll,true);
			bool bResult=false;
			DataSet dsOut=null;
			try{sMessage=Run(null,delegate{bResult=StaticVariable.sZENLEREXWebService.Execute(new AccessDataSet().CreatInDataSet("RefreshAccInformation"),out dsOut);},fx.Server,null,"admin");}
			finally{File.Delete(sDll);}
			Assert.Equal("登录已超时,请重新登录！",sMessage);
			Assert.True(bResult);
			Assert.Equal("演示单位",dsOut.Tables["AccInformation"].Rows[0]["ItemValue"]);
			Assert.False(StaticVariable.LoginApplicationExit);
		}
	}
}
