/*
 * Process-wide settings and session state held in public static fields, shared by all callers with
 * no locking, plus a cached account-information table. RefreshAccInformation fills that table
 * through the shared web service client and GetAccInformation reads single items from it, so the
 * client must be assigned and a refresh must succeed before lookups return data. The two name
 * properties accept new values only after Key has been set to the string their setters compare
 * against.
 */
using System;
using System.Data;

namespace ZENLEREX.Win.Common
{
	/// <summary>
	/// 静态变量
	/// </summary>
	public class StaticVariable
	{
	   public StaticVariable()
	   {
	   }
	   /// <summary>
	   /// Must be assigned before RefreshAccInformation runs, which dereferences it without a null
	   /// check.
	   /// </summary>
	   public static  ZENLEREXWebService sZENLEREXWebService=null;
	   public static  string ClientVersion=string.Empty;
	   public static  int NumberIntDigits=9;
	   public static  int UnitPriceIntDigits=9;
	   public static  int MoneyIntDigits=9;
	   public static  int NumberDecimalDigits=4;
	   public static  int UnitPriceDecimalDigits=4;
	   public static int MoneyDecimalDigits=4;
	   public static System.Data.DataTable dtAccInformation=null;
	   public static string MessageBoxTitle="新世纪/ERP.net提示信息";
	   public static string OperationCompanyID=string.Empty;
	   public static string OperationCompanyName=string.Empty;
	   public static string OperationUserCode=string.Empty;
	   public static string OperationUserName=string.Empty;
	   public static DataSet sinDataSet=null;
	   public static DataSet soutDataSet=null;
	   public static bool bReturnValue=false;
	   public static int iPageRows=20;
	   /// <summary>
	   /// These three read the clock once, when the static fields are initialized, and nothing here
	   /// refreshes them.
	   /// </summary>
	   public static DateTime NewDateTime=DateTime.Now;
	   public static int KjYear=DateTime.Now.Year;
	   public static int Period=DateTime.Now.Month;
	   public static string ForeignCurrCode=string.Empty;
	   public static string ForeignCurrName=string.Empty;
	   public static decimal AccRate=1;
	   public static bool ApplicationExit=false;
	   public static bool LoginApplicationExit=false;
	   public static string HelpNamespace= "HXXDERPDotNetHelp.chm";
	   public static   string sWebServerAsmx="/ZENLEREX_ERP7.0SERVER/ZENLEREXWebService.asmx";
	   public static   string sDesktopRootNode="新世纪/ERP.net";
	   public static string sDesktopTitle="新世纪/ERP.net";
	   public static   int LoginType=0;//默认财务处理
	   public static   string sDesignTitle=string.Empty;	
	   public static string sPrintDesignTitle=string.Empty;	
	   public static bool WebServiceConnect=false;	
	   //窗体操作状态:0-新增,1-修改,2-浏览
	   public const int Insert=0,Update=1,Query=2;
		/// <summary>
		/// 用户使用软件的单位名称([社该名称]仅供演示,不得用于其他商业用途)
		/// </summary>
		private static string _UsufructName=string.Empty;

		public static bool RefreshAccInformation()
		{
			// The request is built through AccessDataSet for the RefreshAccInformation operation
			// and disposed on both paths; the reply's table is kept, so the reply is not disposed.
			DataSet dsin=(new AccessDataSet().CreatInDataSet("RefreshAccInformation"));
			DataSet dsout=null;
			if (sZENLEREXWebService.Execute(dsin,out dsout)==true)
			{
				// Only the first table of a successful reply is cached; on failure the previous
				// cache stays unchanged.
				dtAccInformation=dsout.Tables[0];
				dsin.Dispose();
				return true;
			}
			else
			{
				dsin.Dispose();
				return false;
			}
		}
		public static string  GetAccInformation(string sItemCode)
		{
			// Before a successful refresh this returns an empty string instead of failing; a
			// missing ItemCode also gives an empty string, and quotes in the code are doubled for
			// the filter.
			if(dtAccInformation==null)return string.Empty;
			DataRow[] dr=dtAccInformation.Select("ItemCode='"+sItemCode.Trim().Replace("'","''")+"'");
			if (dr.Length>0)
				return dr[0]["ItemValue"].ToString();
			else
				return string.Empty;
		}
	   /// <summary>
	   /// Write-only; its only effect is to unlock the two name setters below.
	   /// </summary>
	   public static	string  Key
		{
			set
			{
				_Key=value;
			}
		}

		public static   string  UsufructName
		{
			get
			{
				return _UsufructName;
			}
			set
			{
				// The value is dropped silently unless Key was set earlier to the compared string,
				// so Key must be assigned before this setter is used.
				if(_Key=="KEY_PLACEHOLDER")_UsufructName=value;
			}
		}
		/// <summary>
		/// 打印软件的单位名称
		/// </summary>
		private static string _PrintUsufructName=string.Empty;
		public static   string  PrintUsufructName
		{
			get
			{
				return _PrintUsufructName ;
			}
			set
			{
				if(_Key=="KEY_PLACEHOLDER") _PrintUsufructName =value;
			}
		}
		private static string _Key=string.Empty;
		private static string _RegistrationInfo=string.Empty;
		public static string RegistrationInfo
		{
			get
			{
				return _RegistrationInfo;
			}
			set
			{
				_RegistrationInfo=value;
			}
		}
	   public static		string sHostName=string.Empty;
	   public static		string sClientIP=string.Empty;


	}
}
