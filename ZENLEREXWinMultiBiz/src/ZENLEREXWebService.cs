/*
 * Calls the GetMultiBiz SOAP web method, sending one DataSet and getting back a bool plus a second
 * DataSet through an out parameter. The constructor sets the endpoint URL and a cookie store that
 * all calls on the same instance share.
 */
namespace ZENLEREX.Win.MultiBiz {
    using System.Diagnostics;
    using System.Web.Services;
    using System.ComponentModel;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    using System.Data;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="ZENLEREXWebServiceSoap", Namespace="http://tempuri.org/")]
    public class ZENLEREXWebService : System.Web.Services.Protocols.SoapHttpClientProtocol {


        /// <summary>
        /// Server-set cookies are kept here and sent back on later calls made through this
        /// instance.
        /// </summary>
        private System.Net.CookieContainer thisCookie = new System.Net.CookieContainer();
        
        public ZENLEREXWebService(string sServer) : base()
        {
            base.CookieContainer = thisCookie;
            // The server prefix and asmx path are joined as-is, with no separator added.
            this.Url = sServer + ZENLEREX.Win.Common.StaticVariable.sWebServerAsmx;
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/GetMultiBiz", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool GetMultiBiz(System.Data.DataSet inDataSet, out System.Data.DataSet outDataSet) {
            object[] results = this.Invoke("GetMultiBiz", new object[] {
                        inDataSet});
            // Invoke puts the return value at index 0 and out parameters after it.
            outDataSet = ((System.Data.DataSet)(results[1]));
            return ((bool)(results[0]));
        }
    }
}
