using System;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Xunit;
using ZENLEREX.Win.Common;

namespace ZENLEREX.Tests
{
	/// <summary>The server host (ZENLEREX.Server.Host.exe) over SOAP on a free 127.0.0.1 port, its working copy in the
	/// given scratch folder, which is removed again on Dispose.</summary>
	public class TestHost : IDisposable
	{
		public readonly int Port;
		public readonly string Server;
		readonly string sData;
		readonly Process host;

		ZENLEREXWebService admin;

		/// <summary>With no sData, the working copy is a new scratch folder.</summary>
		public TestHost(string sData = null, string sArguments = "")
		{
			this.sData = sData ?? Path.Combine(Path.GetTempPath(), "zlx-" + Guid.NewGuid().ToString("N"));
			TcpListener l = new TcpListener(IPAddress.Loopback, 0);
			l.Start();
			Port = ((IPEndPoint)l.LocalEndpoint).Port;
			l.Stop();
			string sExe = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "ZENLEREX.Server.Host.exe"));
			host = Process.Start(new ProcessStartInfo("mono", "\"" + sExe + "\" --port " + Port + " --data \"" + this.sData + "\" " + sArguments) { UseShellExecute = false });
			Server = "http://127.0.0.1:" + Port;
			for (int i = 0; i < 900; i++)
			{
				try { using (new TcpClient("127.0.0.1", Port)) break; }
				catch (SocketException) { Thread.Sleep(100); }
			}
			// the first request starts the web application, which can take seconds
			try { new WebClient().DownloadString(Server + "/ZENLEREX_ERP7.0SERVER/ZENLEREXWebService.asmx"); } catch (WebException) { }
		}

		/// <summary>A SOAP client of this host logged in as admin to company 001, once, on first use.</summary>
		public ZENLEREXWebService Admin
		{
			get
			{
				if (admin == null)
				{
					ZENLEREXWebService.ConnectType = 0;
					ZENLEREXWebService ws = new ZENLEREXWebService(Server);
					DataSet ds;
					Assert.True(ws.Login("001", "admin", "admin", "2026-03-15", "", "test", "127.0.0.1", out ds));
					admin = ws;
				}
				return admin;
			}
		}

		/// <summary>A store table file; each row is "Column=Value;...".</summary>
		public static void Table(string sDir, string sName, params string[] rows)
		{
			StringBuilder sb = new StringBuilder("<" + sName + ">");
			foreach (string r in rows)
			{
				sb.Append("<Row>");
				foreach (string kv in r.Split(';'))
				{
					string[] p = kv.Split(new[] { '=' }, 2);
					sb.Append("<" + p[0] + ">" + System.Security.SecurityElement.Escape(p[1]) + "</" + p[0] + ">");
				}
				sb.Append("</Row>");
			}
			File.WriteAllText(Path.Combine(sDir, sName + ".xml"), sb.Append("</" + sName + ">").ToString());
		}

		public void Dispose()
		{
			try { host.Kill(); host.WaitForExit(5000); } catch { }
			try { Directory.Delete(sData, true); } catch { }
		}
	}

	/// <summary>A TestHost on a scratch folder as a class fixture, which xunit builds through a constructor without
	/// parameters.</summary>
	public sealed class HostFixture : TestHost { }
}
