/*
 * A SOAP client for one remote service that can instead forward each call to an in-process
 * simulator loaded by reflection. The static ConnectType, read in the constructor and again in
 * every method, picks the path: 1 uses the simulator object, any other value uses the base class's
 * SOAP Invoke against a URL built from the server and StaticVariable.sWebServerAsmx. Each method
 * returns the service's bool and hands back a DataSet through an out parameter. Execute alone
 * raises the connect events, updates StaticVariable.WebServiceConnect and, on an overtime failure,
 * opens a login form whose leftover result may replace its own.
 */
namespace ZENLEREX.Win.Common {
    using System.Diagnostics;
    using System.Web.Services;
    using System.ComponentModel;
    using System.Web.Services.Protocols;
    using System;
    using System.Xml.Serialization;
    using System.Data;

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="ZENLEREXWebServiceSoap", Namespace="http://tempuri.org/")]
    public class ZENLEREXWebService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        /// <summary>
        /// Set this before building any instance and leave it unchanged: the constructor prepares
        /// only one path, and the other path's fields stay unset, so later calls would fail if the
        /// value changed.
        /// </summary>
        public static Int32 ConnectType=0;

        /// <summary>
        /// Simulator instance and its type, both set only when ConnectType is 1.
        /// </summary>
        private Object oSimulatorWebService=null;
        private Type typeSimulatorWebService=null;
        /// <summary>
        /// One cookie container per instance, attached in SOAP mode so cookies from a reply are
        /// sent with later calls made through the same instance.
        /// </summary>
        private System.Net.CookieContainer thisCookie = new System.Net.CookieContainer();	

        public ZENLEREXWebService(string sServer) {
            if(ConnectType==1)
            {
                // The simulator assembly is loaded from a WebService folder under the startup
                // path; GetType with throwOnError and ignoreCase both true throws if the type is
                // absent instead of returning null.
                System.Reflection.Assembly asm=System.Reflection.Assembly.LoadFrom(System.Windows.Forms.Application.StartupPath+@"\WebService\ZENLEREX.BR.SimulatorWebService.dll");
                this.typeSimulatorWebService=asm.GetType("ZENLEREX.BR.SimulatorWebService.ZENLEREXWebService",true,true);
                this.oSimulatorWebService=System.Activator.CreateInstance(typeSimulatorWebService);
            }
            else
            {
                this.CookieContainer = this.thisCookie;
                this.Url = sServer+StaticVariable.sWebServerAsmx;
            }
        }
        
        /// <summary>
        /// Raised only by Execute, before the request, and run synchronously on the calling thread.
        /// </summary>
        [System.ComponentModel.CategoryAttribute("新增")]
        [System.ComponentModel.DescriptionAttribute("开始连接")]
        public event System.EventHandler BeginConnect;
        
        /// <summary>
        /// Raised only by Execute once a reply has arrived, before any timeout handling; it is not
        /// raised if the call throws.
        /// </summary>
        [System.ComponentModel.CategoryAttribute("新增")]
        [System.ComponentModel.DescriptionAttribute("结束连接")]
        public event System.EventHandler EenConnect;
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/Execute", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool Execute(System.Data.DataSet inDataSet, out System.Data.DataSet outDataSet) {
            // Simulator path: the target's Execute is found by name and invoked by reflection;
            // args[1] starts as null and MethodInfo.Invoke writes the out DataSet back into it.
            if(ConnectType==1)
            {
                if (this.BeginConnect != null) 
                {
                    this.BeginConnect(this, new System.EventArgs());
                }
				StaticVariable.WebServiceConnect=true;
                object[] args = new object[]{
                    inDataSet,null};
                System.Reflection.MethodInfo MI=typeSimulatorWebService.GetMethod("Execute");
                bool b=(bool)MI.Invoke(oSimulatorWebService,args);
                outDataSet=(System.Data.DataSet)args[1];
                if (this.EenConnect != null) 
                {
                    this.EenConnect(this, new System.EventArgs());
                }
                return b;
            }
            else
            {
                if (this.BeginConnect != null) 
                {
                    this.BeginConnect(this, new System.EventArgs());
                }
				StaticVariable.WebServiceConnect=true;
                // The base Invoke returns the bool result at index 0 and the out DataSet at index
                // 1, matching the wrapped literal binding in the attribute.
                object[] results = this.Invoke("Execute", new object[] {
                       inDataSet});
                outDataSet = ((System.Data.DataSet)(results[1]));
				// On this path WebServiceConnect is true only while the SOAP request is in flight.
				StaticVariable.WebServiceConnect=false;
                if (this.EenConnect != null) 
                {
                    this.EenConnect(this, new System.EventArgs());
                }
                // Because && short-circuits, the Exception table is read only when the call
                // returned false; such a reply must carry an Exception table with at least one
                // row, or this line throws.
                if(!(bool)(results[0])&&outDataSet.Tables["Exception"].Rows[0]["Code"].ToString()=="overtime") 
                {
                    // Timeout handling: the server's message is shown, then the login form is
                    // created by reflection from its assembly with a single true constructor
                    // argument.
                    MessageWindow.Show(outDataSet.Tables["Exception"].Rows[0]["Message"].ToString().Trim(),StaticVariable.MessageBoxTitle,System.Windows.Forms.MessageBoxButtons.OK,System.Windows.Forms.MessageBoxIcon.Error);
                    object[] args = new object[1];
                    args[0]=true;
                    System.Reflection.Assembly asm=System.Reflection.Assembly.LoadFrom(System.Windows.Forms.Application.StartupPath+@"\"+"ZENLEREX.Win.LoginDesktop.dll");
                    Type type=asm.GetType("ZENLEREX.Win.LoginDesktop.FrmLogin",true,true);
                    object oLogin=System.Activator.CreateInstance(type,args);
                    // Shared state for the login form: the flag is set before the form opens, and
                    // the original request is stored in sinDataSet, where code outside this method
                    // can read it.
                    StaticVariable.LoginApplicationExit=true;
                    System.Windows.Forms.Form ff=(System.Windows.Forms.Form)oLogin;
                    StaticVariable.sinDataSet=inDataSet;
                    // ShowDialog blocks until the modal form closes, so the check below sees
                    // whatever the form left in StaticVariable.
                    ff.ShowDialog();
                    // If soutDataSet is still null after the dialog closes, the original failed
                    // reply and false are returned. The login form clears soutDataSet when it
                    // opens, so no value left from an earlier timeout is used.
                    if(StaticVariable.soutDataSet!=null)
                    {
                        // On this path the DataSet now in sinDataSet, normally the caller's
                        // request, is disposed, and the result is the bool in bReturnValue rather
                        // than the server's.
                        outDataSet=StaticVariable.soutDataSet;                        
                        StaticVariable.sinDataSet.Dispose();
                        return StaticVariable.bReturnValue;
                    }
                }
                // Reached on success, on failures other than overtime, and when the login form
                // left no reply.
                return ((bool)(results[0]));
            }
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/GetDataServer", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool GetDataServer(out System.Data.DataSet outDataSet) {
            // Same two-path pattern with no input: the out DataSet is args[0] for the simulator
            // and results[1] for SOAP; no events or flags are touched.
            if(ConnectType==1)
            {
                object[] args = new object[]{null};
                System.Reflection.MethodInfo MI=typeSimulatorWebService.GetMethod("GetDataServer");
                bool b=(bool)MI.Invoke(oSimulatorWebService,args);
                outDataSet=(System.Data.DataSet)args[0];
                return b;
            }
            else
            {
                object[] results = this.Invoke("GetDataServer", new object[0]);
                outDataSet = ((System.Data.DataSet)(results[1]));
                return ((bool)(results[0]));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/GetCountingRoomName", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool GetCountingRoomName(string inDataServerName, out System.Data.DataSet outDataSet) {
            // One string input, so the simulator writes the out DataSet to args[1].
            if(ConnectType==1)
            {
                object[] args = new object[]{
                    inDataServerName,null};
                System.Reflection.MethodInfo MI=typeSimulatorWebService.GetMethod("GetCountingRoomName");
                bool b=(bool)MI.Invoke(oSimulatorWebService,args);
                outDataSet=(System.Data.DataSet)args[1];
                return b;
            }
            else
            {
                object[] results = this.Invoke("GetCountingRoomName", new object[] {
                        inDataServerName});
                outDataSet = ((System.Data.DataSet)(results[1]));
                return ((bool)(results[0]));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/GetCoFramework", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool GetCoFramework(string sDatabaseName, out System.Data.DataSet outDataSet) {
            if(ConnectType==1)
            {
                object[] args = new object[]{
                    sDatabaseName,null};
                System.Reflection.MethodInfo MI=typeSimulatorWebService.GetMethod("GetCoFramework");
                bool b=(bool)MI.Invoke(oSimulatorWebService,args);
                outDataSet=(System.Data.DataSet)args[1];
                return b;
            }
            else
            {
                object[] results = this.Invoke("GetCoFramework", new object[] {
                        sDatabaseName});
                outDataSet = ((System.Data.DataSet)(results[1]));
                return ((bool)(results[0]));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/GetCoWithUser", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool GetCoWithUser(string sDatabaseName, string sUser, out System.Data.DataSet outDataSet) {
            // Two inputs, so the simulator's out DataSet lands in args[2]; the SOAP reply still
            // holds it at results[1], because only outputs come back.
            if(ConnectType==1)
            {
                object[] args = new object[]{
                    sDatabaseName,sUser,null};
                System.Reflection.MethodInfo MI=typeSimulatorWebService.GetMethod("GetCoWithUser");
                bool b=(bool)MI.Invoke(oSimulatorWebService,args);
                outDataSet=(System.Data.DataSet)args[2];
                return b;
            }
            else
            {
                object[] results = this.Invoke("GetCoWithUser", new object[] {
                        sDatabaseName,
                        sUser});
                outDataSet = ((System.Data.DataSet)(results[1]));
                return ((bool)(results[0]));
            }
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/Login", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool Login(string sCoFrameworkCode, string sUserCode, string sUserPassword, string sOperationDate, string sClientVersion, string sHostName, string sClientIP, out System.Data.DataSet outDataSet) {
            if(ConnectType==1)
            {
                // Seven inputs in service order; the simulator writes the out DataSet into
                // args[7], while SOAP returns it at results[1].
                object[] args = new object[]{
                    sCoFrameworkCode,sUserCode,sUserPassword,sOperationDate,sClientVersion,sHostName,sClientIP,null};
                System.Reflection.MethodInfo MI=typeSimulatorWebService.GetMethod("Login");
                bool b=(bool)MI.Invoke(oSimulatorWebService,args);
                outDataSet=(System.Data.DataSet)args[7];
                return b;
            }
            else
            {
                object[] results = this.Invoke("Login", new object[] {
                    sCoFrameworkCode,
                    sUserCode,
                    sUserPassword,
                    sOperationDate,
                    sClientVersion,
                    sHostName,
                    sClientIP});
                outDataSet = ((System.Data.DataSet)(results[1]));
                return ((bool)(results[0]));
            }
        }
    }

}
