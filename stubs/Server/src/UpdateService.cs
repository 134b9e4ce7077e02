// Stand-in for the product's update server (UpdateService.asmx): lists the client files the updater (002) fetches.
using System;
using System.Data;
using System.IO;
using System.Web.Services;

namespace ZENLEREX.BR.SimulatorWebService
{
	[WebService(Namespace = "http://tempuri.org/")]
	[WebServiceBinding(Name = "UpdateServiceSoap", Namespace = "http://tempuri.org/")]
	public class UpdateService : WebService
	{
		/// <summary>Folder of client files: env ZENLEREX_CLIENTFILES (the host sets it).</summary>
		public static string ClientFilesDir
		{
			get { return Environment.GetEnvironmentVariable("ZENLEREX_CLIENTFILES") ?? "ClientFiles"; }
		}

		/// <summary>Table ClientFilesInfo: FileName (relative to the folder, '/' separated), FileWriteTime.</summary>
		[WebMethod]
		public DataSet ClientInfo()
		{
			DataTable dt = new DataTable("ClientFilesInfo");
			dt.Columns.Add("FileName");
			dt.Columns.Add("FileWriteTime", typeof(DateTime));
			string sDir = Path.GetFullPath(ClientFilesDir);
			if (Directory.Exists(sDir))
			{
				string[] files = Directory.GetFiles(sDir, "*", SearchOption.AllDirectories);
				Array.Sort(files, StringComparer.Ordinal);
				foreach (string f in files)
					dt.Rows.Add(f.Substring(sDir.Length).TrimStart('/', '\\').Replace('\\', '/'), File.GetLastWriteTime(f));
			}
			DataSet ds = new DataSet("NewDataSet");
			ds.Tables.Add(dt);
			return ds;
		}
	}
}
