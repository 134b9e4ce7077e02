/*
 * Runs the login dialog. It reads the last server address from a file beside the program,
 * connects, and fills three cascading drop-downs (data server, then account set, then company)
 * through web-service calls. OK logs in with the chosen company, copies the user, company, date
 * and account details into StaticVariable, saves the server address and closes with
 * DialogResult.OK. In timeout mode it also resends the pending request over the new connection and
 * stores the reply for the caller, and cancelling may exit the application. Service failures come
 * back as a false result with an Exception table in the returned DataSet.
 */
using System;
using System.Data;
using System.Drawing;
using System.Net;
using System.Windows.Forms;
using System.Xml;

using ZENLEREX.Win.Common;

namespace ZENLEREX.Win.LoginDesktop
{
	/// <summary>
	/// 用户登录；FrmLogin(true)为会话超时后的重新登录
	/// </summary>
	public class FrmLogin : System.Windows.Forms.Form
	{
		private TextBox txtServer;
		private ComboBox cboDataServer;
		private ComboBox cboAccount;
		private ComboBox cboCompany;
		private TextBox txtUser;
		private TextBox txtPassword;
		private DateTimePicker dtpDate;
		private Button btnOK;
		private Button btnCancel;

		private bool bOvertime=false;
		private bool _LoginOK=false;
		private string _ConnectInfo=string.Empty;
		/// <summary>
		/// Remembers the last address tried, so Connect does nothing when the address is unchanged,
		/// for example when the server box is left without editing.
		/// </summary>
		private string sConnectedServer=null;
		/// <summary>
		/// Null until a connection succeeds; the later steps check it before calling the service.
		/// </summary>
		private ZENLEREXWebService ws=null;

		public bool LoginOK{get{return _LoginOK;}}
		public string ConnectInfo{get{return _ConnectInfo;}}

		/// <summary>
		/// 程序目录下的登录信息文件(与升级程序共用，//BRServer 为服务器地址，//ConnectType 为1时使用本机模拟服务)
		/// </summary>
		private static string LoginInfoFile{get{return System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory,"LoginInfo");}}

		public FrmLogin():this(false)
		{
		}

		public FrmLogin(bool bOvertime)
		{
			this.bOvertime=bOvertime;
			InitializeComponent();
			if(bOvertime)
			{
				// 旧的返回结果不能再交给调用方
				StaticVariable.soutDataSet=null;
				this.Text="重新登录(会话已超时)";
				// The user code and working date are carried over from the lapsed session.
				this.txtUser.Text=StaticVariable.OperationUserCode;
				this.dtpDate.Value=StaticVariable.NewDateTime;
			}
		}

		private void InitializeComponent()
		{
			this.txtServer=new TextBox();
			this.cboDataServer=new ComboBox();
			this.cboAccount=new ComboBox();
			this.cboCompany=new ComboBox();
			this.txtUser=new TextBox();
			this.txtPassword=new TextBox();
			this.dtpDate=new DateTimePicker();
			this.btnOK=new Button();
			this.btnCancel=new Button();
			this.SuspendLayout();
			Control[] ctls={txtServer,cboDataServer,cboAccount,cboCompany,txtUser,txtPassword,dtpDate};
			string[] names={"txtServer","cboDataServer","cboAccount","cboCompany","txtUser","txtPassword","dtpDate"};
			string[] labels={"服务器地址:","数据服务器:","账套:","公司:","用户:","密码:","操作日期:"};
			for(int i=0;i<ctls.Length;i++)
			{
				Label lbl=new Label();
				lbl.Text=labels[i];
				lbl.TextAlign=ContentAlignment.MiddleRight;
				lbl.SetBounds(12,16+i*30,90,21);
				ctls[i].Name=names[i];
				ctls[i].SetBounds(108,16+i*30,220,21);
				ctls[i].TabIndex=i;
				if(ctls[i] is ComboBox)((ComboBox)ctls[i]).DropDownStyle=ComboBoxStyle.DropDownList;
				this.Controls.Add(lbl);
				this.Controls.Add(ctls[i]);
			}
			this.txtPassword.PasswordChar='*';
			this.dtpDate.Format=DateTimePickerFormat.Short;
			this.btnOK.Name="btnOK";
			this.btnOK.Text="确定(&O)";
			this.btnOK.SetBounds(152,232,80,25);
			this.btnOK.TabIndex=7;
			this.btnOK.Click+=new EventHandler(this.btnOK_Click);
			this.btnCancel.Name="btnCancel";
			this.btnCancel.Text="取消(&C)";
			this.btnCancel.SetBounds(248,232,80,25);
			this.btnCancel.TabIndex=8;
			this.btnCancel.Click+=new EventHandler(this.btnCancel_Click);
			this.txtServer.Leave+=new EventHandler(this.txtServer_Leave);
			this.cboDataServer.SelectedIndexChanged+=new EventHandler(this.cboDataServer_SelectedIndexChanged);
			this.cboAccount.SelectedIndexChanged+=new EventHandler(this.cboAccount_SelectedIndexChanged);
			this.txtUser.Leave+=new EventHandler(this.txtUser_Leave);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnCancel);
			this.AcceptButton=this.btnOK;
			this.CancelButton=this.btnCancel;
			this.ClientSize=new Size(344,272);
			this.FormBorderStyle=FormBorderStyle.FixedDialog;
			this.MaximizeBox=false;
			this.MinimizeBox=false;
			this.Name="FrmLogin";
			this.StartPosition=FormStartPosition.CenterScreen;
			this.Text="用户登录";
			this.Load+=new EventHandler(this.FrmLogin_Load);
			this.ResumeLayout(false);
		}

		private void FrmLogin_Load(object sender, EventArgs e)
		{
			try
			{
				XmlDocument doc=new XmlDocument();
				doc.XmlResolver=null;
				// A missing or unreadable file is ignored and the form starts empty; with
				// XmlResolver set to null, no external resources are fetched while loading.
				doc.Load(LoginInfoFile);
				XmlNode xn=doc.SelectSingleNode("//BRServer");
				if(xn!=null)this.txtServer.Text=xn.InnerText.Trim();
				xn=doc.SelectSingleNode("//ConnectType");
				// ConnectType is set globally before Connect, which reads it when deciding whether
				// to reuse a connection.
				if(xn!=null)ZENLEREXWebService.ConnectType=Convert.ToInt32(xn.InnerText.Trim());
			}
			catch
			{
			}
			if(this.txtServer.Text!=string.Empty)Connect();
			// Focus goes to the user box if it is empty, otherwise to the password.
			if(ws!=null)this.ActiveControl=this.txtUser.Text==string.Empty?this.txtUser:this.txtPassword;
		}

		#region 取数据服务器、账套、公司
		/// <summary>
		/// 连接服务器并取数据服务器列表
		/// </summary>
		private void Connect()
		{
			// Trailing slashes are trimmed, so "host/" and "host" count as the same server.
			string sServer=this.txtServer.Text.Trim().TrimEnd('/');
			if(sServer==sConnectedServer)return;
			sConnectedServer=sServer;
			ws=null;
			// The list is emptied before connecting so a failed connection leaves no stale
			// choices.
			FillCombo(this.cboDataServer,false,null);
			if(sServer==string.Empty)return;
			try
			{
				ZENLEREXWebService old=StaticVariable.sZENLEREXWebService;
				// 超时重登或注销时沿用原连接对象，主窗体挂在它上面的事件仍然有效
				if(old!=null&&(ZENLEREXWebService.ConnectType==1?string.IsNullOrEmpty(old.Url):old.Url==sServer+StaticVariable.sWebServerAsmx))
					ws=old;
				else
					ws=new ZENLEREXWebService(sServer);
				DataSet ds;
				bool b=ws.GetDataServer(out ds);
				FillCombo(this.cboDataServer,b,ds);
			}
			catch(Exception ex)
			{
				ws=null;
				MessageWindow.Show("连接服务器失败:"+ex.Message,StaticVariable.MessageBoxTitle,MessageBoxButtons.OK,MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// A null ds just empties the box; when b is false, ds carries the error, which is shown
		/// instead.
		/// </summary>
		private void FillCombo(ComboBox cbo,bool b,DataSet ds)
		{
			cbo.DataSource=null;
			cbo.Items.Clear();
			if(ds==null)return;
			if(!b)
			{
				ShowException(ds);
				return;
			}
			DataTable dt=ds.Tables[0];
			// The second column is displayed when there is one and the first is the value; for
			// example, columns (ID, Name) show Name and return ID.
			cbo.DisplayMember=dt.Columns[dt.Columns.Count>1?1:0].ColumnName;
			cbo.ValueMember=dt.Columns[0].ColumnName;
			cbo.DataSource=dt;
			if(dt.Rows.Count==0)cbo.SelectedIndex=-1;
		}

		private static void ShowException(DataSet ds)
		{
			// Expects an Exception table whose first row has a Message column.
			MessageWindow.Show(ds.Tables["Exception"].Rows[0]["Message"].ToString().Trim(),StaticVariable.MessageBoxTitle,MessageBoxButtons.OK,MessageBoxIcon.Error);
		}

		private static string Value(ComboBox cbo)
		{
			// No selection reads as an empty string, which callers treat as nothing chosen.
			return cbo.SelectedIndex<0||cbo.SelectedValue==null?string.Empty:cbo.SelectedValue.ToString();
		}

		private void txtServer_Leave(object sender, EventArgs e)
		{
			Connect();
		}

		private void cboDataServer_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Without a connection or a chosen data server, the account list is emptied; otherwise
			// it is reloaded for that server.
			if(ws==null||Value(cboDataServer)==string.Empty){FillCombo(this.cboAccount,false,null);return;}
			DataSet ds;
			bool b=ws.GetCountingRoomName(Value(cboDataServer),out ds);
			FillCombo(this.cboAccount,b,ds);
		}

		private void cboAccount_SelectedIndexChanged(object sender, EventArgs e)
		{
			FillCompany();
		}

		private void txtUser_Leave(object sender, EventArgs e)
		{
			FillCompany();
		}

		/// <summary>
		/// 账套下的公司；输入了用户时只列该用户可登录的公司
		/// </summary>
		private void FillCompany()
		{
			string sDatabase=Value(cboAccount);
			// Read before the refill so the previous company can be selected again afterwards.
			string sOld=Value(cboCompany);
			if(ws==null||sDatabase==string.Empty){FillCombo(this.cboCompany,false,null);return;}
			DataSet ds;
			// A blank user lists every company of the account set; otherwise only those the user
			// may log into. Leaving the user box refreshes this list.
			bool b=this.txtUser.Text.Trim()==string.Empty?ws.GetCoFramework(sDatabase,out ds):ws.GetCoWithUser(sDatabase,this.txtUser.Text.Trim(),out ds);
			FillCombo(this.cboCompany,b,ds);
			if(sOld!=string.Empty&&b)this.cboCompany.SelectedValue=sOld;
		}
		#endregion

		private void btnOK_Click(object sender, EventArgs e)
		{
			// Connects again in case the server box was edited but never left.
			Connect();
			if(ws==null)
			{
				MessageWindow.Show("请输入可连接的服务器地址！",StaticVariable.MessageBoxTitle,MessageBoxButtons.OK,MessageBoxIcon.Warning);
				return;
			}
			if(Value(cboCompany)==string.Empty)
			{
				MessageWindow.Show("请选择账套和公司！",StaticVariable.MessageBoxTitle,MessageBoxButtons.OK,MessageBoxIcon.Warning);
				return;
			}
			if(StaticVariable.ClientVersion==string.Empty)StaticVariable.ClientVersion=Application.ProductVersion;
			// These defaults stand if name lookup fails; otherwise the first IPv4 address of the
			// host is used.
			string sHostName="localhost",sClientIP="127.0.0.1";
			try
			{
				sHostName=Dns.GetHostName();
				foreach(IPAddress ip in Dns.GetHostAddresses(sHostName))
					if(ip.AddressFamily==System.Net.Sockets.AddressFamily.InterNetwork){sClientIP=ip.ToString();break;}
			}
			catch
			{
			}
			DataSet ds;
			bool b;
			try
			{
				// The working date is sent as yyyy-MM-dd.
				b=ws.Login(Value(cboCompany),this.txtUser.Text.Trim(),this.txtPassword.Text,this.dtpDate.Value.ToString("yyyy-MM-dd"),StaticVariable.ClientVersion,sHostName,sClientIP,out ds);
			}
			catch(Exception ex)
			{
				MessageWindow.Show("连接服务器失败:"+ex.Message,StaticVariable.MessageBoxTitle,MessageBoxButtons.OK,MessageBoxIcon.Error);
				return;
			}
			if(!b)
			{
				ShowException(ds);
				this.txtPassword.Focus();
				return;
			}
			// The globals are written only after a successful login.
			StaticVariable.sZENLEREXWebService=ws;
			StaticVariable.sHostName=sHostName;
			StaticVariable.sClientIP=sClientIP;
			StaticVariable.OperationCompanyID=Value(cboCompany);
			StaticVariable.OperationCompanyName=this.cboCompany.Text;
			StaticVariable.OperationUserCode=this.txtUser.Text.Trim();
			// The user name defaults to the code until the reply's UserName column replaces it;
			// year and period likewise default to the chosen date.
			StaticVariable.OperationUserName=this.txtUser.Text.Trim();
			StaticVariable.NewDateTime=this.dtpDate.Value.Date;
			StaticVariable.KjYear=StaticVariable.NewDateTime.Year;
			StaticVariable.Period=StaticVariable.NewDateTime.Month;
			DataTable dt=ds==null?null:ds.Tables[0];
			if(dt!=null&&dt.Rows.Count>0)
			{
				if(dt.Columns.Contains("UserName"))StaticVariable.OperationUserName=dt.Rows[0]["UserName"].ToString();
				if(dt.Columns.Contains("CoName"))StaticVariable.OperationCompanyName=dt.Rows[0]["CoName"].ToString();
				if(dt.Columns.Contains("KjYear"))StaticVariable.KjYear=Convert.ToInt32(dt.Rows[0]["KjYear"]);
				if(dt.Columns.Contains("Period"))StaticVariable.Period=Convert.ToInt32(dt.Rows[0]["Period"]);
			}
			if(ds!=null&&ds.Tables.Contains("AccInformation"))StaticVariable.dtAccInformation=ds.Tables["AccInformation"];
			// LoginType 1 and 2 set the title of the matching design tool; other values change no
			// title.
			if(StaticVariable.LoginType==1)
				StaticVariable.sDesignTitle=StaticVariable.sDesktopTitle+"[开发设计工具]";
			else if(StaticVariable.LoginType==2)
				StaticVariable.sPrintDesignTitle=StaticVariable.sDesktopTitle+"[报表设计工具]";
			_ConnectInfo="服务器:"+sConnectedServer+"  账套:"+this.cboAccount.Text+"  公司:"+StaticVariable.OperationCompanyName;
			_LoginOK=true;
			// The address is saved only after a successful login.
			SaveLoginInfo();
			if(bOvertime)
			{
				// 重新发送超时时未完成的请求，结果交回 ZENLEREXWebService.Execute
				StaticVariable.LoginApplicationExit=false;
				DataSet dsOut;
				// The kept request in StaticVariable.sinDataSet is resent through the new
				// connection.
				StaticVariable.bReturnValue=ws.Execute(StaticVariable.sinDataSet,out dsOut);
				StaticVariable.soutDataSet=dsOut;
			}
			this.DialogResult=DialogResult.OK;
			this.Close();
		}

		/// <summary>
		/// 登录成功后记下服务器地址
		/// </summary>
		private void SaveLoginInfo()
		{
			try
			{
				XmlDocument doc=new XmlDocument();
				doc.XmlResolver=null;
				// An existing file is updated, so its other entries such as ConnectType are kept;
				// a missing or empty file gets a new root. Save failures are ignored.
				if(System.IO.File.Exists(LoginInfoFile))doc.Load(LoginInfoFile);
				if(doc.DocumentElement==null)doc.AppendChild(doc.CreateElement("LoginInfo"));
				XmlNode xn=doc.SelectSingleNode("//BRServer");
				if(xn==null)xn=doc.DocumentElement.AppendChild(doc.CreateElement("BRServer"));
				xn.InnerText=sConnectedServer;
				doc.Save(LoginInfoFile);
			}
			catch
			{
			}
		}

		private void btnCancel_Click(object sender, EventArgs e)
		{
			_LoginOK=false;
			this.DialogResult=DialogResult.Cancel;
			this.Close();
			// 超时后放弃重新登录：会话已失效，按调用方的要求退出程序
			if(bOvertime&&StaticVariable.LoginApplicationExit)Application.Exit();
		}
	}
}
