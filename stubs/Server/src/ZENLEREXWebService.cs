// Stand-in for the product's server web service (ZENLEREX_ERP7.0SERVER/ZENLEREXWebService.asmx). The same class
// serves SOAP through the host (stubs/Server/Host) and is the in-process simulator the client loads from
// WebService\ZENLEREX.BR.SimulatorWebService.dll when ZENLEREXWebService.ConnectType==1.
using System;
using System.Collections.Generic;
using System.Data;
using System.Web;
using System.Web.Services;

namespace ZENLEREX.BR.SimulatorWebService
{
	/// <summary>A logged-in user; kept until it is idle longer than the session timeout.</summary>
	public class Session
	{
		public string Token, UserCode, UserName, CoFrameworkCode, CoFrameworkName, OperationDate, HostName, ClientIP;
		public DateTime LastAccess;
	}

	[WebService(Namespace = "http://tempuri.org/")]
	[WebServiceBinding(Name = "ZENLEREXWebServiceSoap", Namespace = "http://tempuri.org/")]
	public class ZENLEREXWebService : WebService
	{
		const string CookieName = "ZENLEREXSession";
		static readonly Dictionary<string, Session> Sessions = new Dictionary<string, Session>();
		// In-process path: the proxy keeps this instance, so the instance holds its session.
		string sToken;

		/// <summary>Idle minutes before a session expires (env ZENLEREX_SESSION_TIMEOUT, else the store's
		/// System_Setting row SessionTimeout; 0 = never).</summary>
		public static double TimeoutMinutes
		{
			get
			{
				string s = Environment.GetEnvironmentVariable("ZENLEREX_SESSION_TIMEOUT");
				if (string.IsNullOrEmpty(s)) s = Operations.Setting("SessionTimeout");
				double d;
				return double.TryParse(s, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out d) ? d : 0;
			}
		}

		string Token
		{
			get
			{
				HttpContext ctx = HttpContext.Current;
				if (ctx == null) return sToken;
				HttpCookie c = ctx.Request.Cookies[CookieName];
				return c == null ? null : c.Value;
			}
			set
			{
				sToken = value;
				if (HttpContext.Current != null) HttpContext.Current.Response.Cookies.Add(new HttpCookie(CookieName, value) { Path = "/" });
			}
		}

		/// <summary>The caller's live session, or null with the reason in sMessage.</summary>
		Session CurrentSession(out string sMessage)
		{
			sMessage = null;
			lock (Sessions)
			{
				Session s;
				string t = Token;
				if (t == null || !Sessions.TryGetValue(t, out s)) { sMessage = "尚未登录,请重新登录！"; return null; }
				double m = TimeoutMinutes;
				if (m > 0 && DateTime.Now - s.LastAccess > TimeSpan.FromMinutes(m))
				{
					Sessions.Remove(t);
					sMessage = "登录已超时,请重新登录！";
					return null;
				}
				s.LastAccess = DateTime.Now;
				return s;
			}
		}

		[WebMethod]
		public bool Execute(DataSet inDataSet, out DataSet outDataSet)
		{
			string sMessage;
			Session s = CurrentSession(out sMessage);
			if (s == null)
			{
				outDataSet = Operations.Error("overtime", sMessage);
				return false;
			}
			return Operations.Execute(inDataSet, s, out outDataSet);
		}

		/// <summary>Several operations in one call: every table group of the request is run like Execute (015).</summary>
		[WebMethod]
		public bool GetMultiBiz(DataSet inDataSet, out DataSet outDataSet)
		{
			return Execute(inDataSet, out outDataSet);
		}

		[WebMethod]
		public bool GetDataServer(out DataSet outDataSet)
		{
			outDataSet = Operations.Reply(Operations.Select("System_DataServer", null, "DataServer", "DataServerName"));
			return true;
		}

		[WebMethod]
		public bool GetCountingRoomName(string inDataServerName, out DataSet outDataSet)
		{
			outDataSet = Operations.Reply(Operations.Select("System_CountingRoom", "DataServerName=" + DataStore.Quote(inDataServerName), "CountingRoom", "DatabaseName", "CountingRoomName"));
			return true;
		}

		[WebMethod]
		public bool GetCoFramework(string sDatabaseName, out DataSet outDataSet)
		{
			outDataSet = Operations.Reply(Operations.Select("System_CoFramework", "DatabaseName=" + DataStore.Quote(sDatabaseName), "CoFramework", "CoFrameworkCode", "CoFrameworkName"));
			return true;
		}

		[WebMethod]
		public bool GetCoWithUser(string sDatabaseName, string sUser, out DataSet outDataSet)
		{
			DataTable dt = Operations.Select("System_CoFramework", "DatabaseName=" + DataStore.Quote(sDatabaseName), "CoFramework", "CoFrameworkCode", "CoFrameworkName");
			foreach (DataRow dr in dt.Select())
				if (!Operations.UserHasCompany(sUser, dr["CoFrameworkCode"].ToString())) dr.Delete();
			dt.AcceptChanges();
			outDataSet = Operations.Reply(dt);
			return true;
		}

		[WebMethod]
		public bool Login(string sCoFrameworkCode, string sUserCode, string sUserPassword, string sOperationDate, string sClientVersion, string sHostName, string sClientIP, out DataSet outDataSet)
		{
			sUserCode = (sUserCode ?? "").Trim();
			DataTable dtUser = Operations.Select("System_User", "UserCode=" + DataStore.Quote(sUserCode), "LoginInfo");
			if (sUserCode == "" || dtUser.Rows.Count == 0)
			{ outDataSet = Operations.Error("LoginError", "用户[" + sUserCode + "]不存在！"); return false; }
			DataRow dr = dtUser.Rows[0];
			if (dr["UserPassword"].ToString() != (sUserPassword ?? ""))
			{ outDataSet = Operations.Error("LoginError", "密码错误,请重新输入！"); return false; }
			DataTable dtCo = Operations.Select("System_CoFramework", "CoFrameworkCode=" + DataStore.Quote(sCoFrameworkCode), "CoFramework");
			if (dtCo.Rows.Count == 0 || !Operations.UserHasCompany(sUserCode, sCoFrameworkCode))
			{ outDataSet = Operations.Error("LoginError", "用户[" + sUserCode + "]无权登录单位[" + sCoFrameworkCode + "]！"); return false; }
			Session s = new Session
			{
				Token = Guid.NewGuid().ToString("N"), UserCode = sUserCode, UserName = dr["UserName"].ToString(),
				CoFrameworkCode = sCoFrameworkCode, CoFrameworkName = dtCo.Rows[0]["CoFrameworkName"].ToString(),
				OperationDate = sOperationDate, HostName = sHostName, ClientIP = sClientIP, LastAccess = DateTime.Now
			};
			lock (Sessions) Sessions[s.Token] = s;
			Token = s.Token;
			dtUser.Columns.Remove("UserPassword");
			foreach (string c in new[] { "CoFrameworkCode", "CoName", "DatabaseName", "OperationDate", "KjYear", "Period" })
				if (!dtUser.Columns.Contains(c)) dtUser.Columns.Add(c);
			DateTime dt;
			if (!DateTime.TryParse(sOperationDate, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out dt)) dt = DateTime.Today;
			dr["CoFrameworkCode"] = s.CoFrameworkCode;
			dr["CoName"] = s.CoFrameworkName;
			dr["DatabaseName"] = dtCo.Rows[0]["DatabaseName"];
			dr["OperationDate"] = dt.ToString("yyyy-MM-dd");
			dr["KjYear"] = dt.Year;
			dr["Period"] = dt.Month;
			outDataSet = Operations.Reply(dtUser, Operations.Select("System_AccInformation", null, "AccInformation"));
			return true;
		}
	}
}
