// Stand-in for the product's web server (the IIS site ZENLEREX_ERP7.0SERVER): serves ZENLEREXWebService.asmx and
// UpdateService.asmx of the server stand-in through Mono's System.Web (ApplicationHost) behind an HttpListener on
// 127.0.0.1, and the client files by plain GET under /ZENLEREX_ERP7.0SERVER/ClientFiles/.
// Usage: ZENLEREX.Server.Host.exe [--port 8080] [--files DIR] [--data DIR] [--database DIR] [--timeout MINUTES]
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Runtime.InteropServices;
using System.Threading;
using System.Web;
using System.Web.Hosting;

namespace ZENLEREX.Server.Host
{
	public static class Program
	{
		const string Site = "/ZENLEREX_ERP7.0SERVER/";
		static string sRoot;
		static AspHost asp;

		/// <summary>The web root (one per port): the two .asmx files and, in bin/, the assemblies ASP.NET loads.</summary>
		static AspHost CreateAsp(string sExeDir)
		{
			Directory.CreateDirectory(Path.Combine(sRoot, Site.Trim('/')));
			Directory.CreateDirectory(Path.Combine(sRoot, "bin"));
			foreach (string s in new[] { "ZENLEREXWebService", "UpdateService" })
				File.WriteAllText(Path.Combine(sRoot, Site.Trim('/'), s + ".asmx"),
					"<%@ WebService Language=\"C#\" Class=\"ZENLEREX.BR.SimulatorWebService." + s + ", ZENLEREX.BR.SimulatorWebService\" %>\n");
			foreach (string s in new[] { "ZENLEREX.BR.SimulatorWebService.dll", "ZENLEREX.Server.Host.exe" })
				File.Copy(Path.Combine(sExeDir, s), Path.Combine(sRoot, "bin", s), true);
			return (AspHost)ApplicationHost.CreateApplicationHost(typeof(AspHost), "/", sRoot);
		}

		static AspResponse Process(string sVerb, string sPath, string sQuery, string[] headers, byte[] body, int iPort)
		{
			AspHost a = asp;
			try { return a.Process(sVerb, sPath, sQuery, headers, body, iPort); }
			catch (AppDomainUnloadedException)
			{
				lock (typeof(Program)) if (asp == a) asp = CreateAsp(AppDomain.CurrentDomain.BaseDirectory);
				return asp.Process(sVerb, sPath, sQuery, headers, body, iPort);
			}
		}

		public static int Main(string[] args)
		{
			string sExeDir = AppDomain.CurrentDomain.BaseDirectory;
			int iPort = 8080;
			string sFiles = Path.Combine(sExeDir, "ClientFiles");
			for (int i = 0; i + 1 < args.Length; i += 2)
			{
				switch (args[i])
				{
					case "--port": iPort = int.Parse(args[i + 1]); break;
					case "--files": sFiles = Path.GetFullPath(args[i + 1]); break;
					case "--data": Environment.SetEnvironmentVariable("ZENLEREX_SERVERDATA", Path.GetFullPath(args[i + 1])); break;
					case "--database": Environment.SetEnvironmentVariable("ZENLEREX_DATABASE", Path.GetFullPath(args[i + 1])); break;
					case "--timeout": Environment.SetEnvironmentVariable("ZENLEREX_SESSION_TIMEOUT", args[i + 1]); break;
					default: Console.Error.WriteLine("unknown argument " + args[i]); return 2;
				}
			}
			Environment.SetEnvironmentVariable("ZENLEREX_CLIENTFILES", sFiles);
			if (Environment.GetEnvironmentVariable("ZENLEREX_SERVERDATA") == null)
				Environment.SetEnvironmentVariable("ZENLEREX_SERVERDATA", Path.Combine(sExeDir, "ServerData"));
			if (Environment.GetEnvironmentVariable("ZENLEREX_DATABASE") == null)
				Environment.SetEnvironmentVariable("ZENLEREX_DATABASE", ZENLEREX.BR.SimulatorWebService.DataStore.DatabaseDir);

			// ASP.NET must not recycle its domain when files change (that drops the sessions).
			if (Environment.GetEnvironmentVariable("MONO_MANAGED_WATCHER") == null) Environment.SetEnvironmentVariable("MONO_MANAGED_WATCHER", "disabled");
			sRoot = Path.Combine(Path.GetTempPath(), "ZENLEREX.Server.Host-" + iPort);
			asp = CreateAsp(sExeDir);
			HttpListener listener = new HttpListener();
			listener.Prefixes.Add("http://127.0.0.1:" + iPort + "/");
			listener.Start();
			Console.WriteLine("ZENLEREX server on http://127.0.0.1:" + iPort + Site + "ZENLEREXWebService.asmx, client files " + sFiles);
			while (true)
			{
				HttpListenerContext ctx = listener.GetContext();
				ThreadPool.QueueUserWorkItem(_ => Handle(ctx, sFiles, iPort));
			}
		}

		static void Handle(HttpListenerContext ctx, string sFiles, int iPort)
		{
			HttpListenerResponse res = ctx.Response;
			try
			{
				string sPath = Uri.UnescapeDataString(ctx.Request.Url.AbsolutePath);
				string sPrefix = Site + "ClientFiles/";
				byte[] body;
				if (sPath.StartsWith(sPrefix, StringComparison.OrdinalIgnoreCase))
				{
					string sBase = Path.GetFullPath(sFiles).TrimEnd('/') + "/";
					string sFile = Path.GetFullPath(Path.Combine(sBase, sPath.Substring(sPrefix.Length).TrimStart('/')));
					if (!sFile.StartsWith(sBase) || !File.Exists(sFile)) { res.StatusCode = 404; body = new byte[0]; }
					else { body = File.ReadAllBytes(sFile); res.ContentType = "application/octet-stream"; }
				}
				else
				{
					var headers = new List<string>();
					foreach (string k in ctx.Request.Headers.AllKeys) { headers.Add(k); headers.Add(ctx.Request.Headers[k]); }
					MemoryStream ms = new MemoryStream();
					ctx.Request.InputStream.CopyTo(ms);
					AspResponse r = Process(ctx.Request.HttpMethod, sPath.TrimStart('/'), ctx.Request.Url.Query.TrimStart('?'), headers.ToArray(), ms.ToArray(), iPort);
					res.StatusCode = r.Status;
					for (int i = 0; i < r.Headers.Count; i += 2)
					{
						string k = r.Headers[i];
						if (k.Equals("Content-Type", StringComparison.OrdinalIgnoreCase)) res.ContentType = r.Headers[i + 1];
						else if (!k.Equals("Content-Length", StringComparison.OrdinalIgnoreCase) && !k.Equals("Transfer-Encoding", StringComparison.OrdinalIgnoreCase)
							&& !k.Equals("Connection", StringComparison.OrdinalIgnoreCase) && !k.Equals("Server", StringComparison.OrdinalIgnoreCase))
							res.AppendHeader(k, r.Headers[i + 1]);
					}
					body = r.Body;
				}
				res.ContentLength64 = body.Length;
				res.OutputStream.Write(body, 0, body.Length);
			}
			catch (Exception ex)
			{
				Console.Error.WriteLine(ex);
				try { res.StatusCode = 500; } catch { }
			}
			finally { try { res.Close(); } catch { } }
		}
	}

	[Serializable]
	public class AspResponse
	{
		public int Status = 200;
		public List<string> Headers = new List<string>();
		public byte[] Body;
	}

	/// <summary>Lives in the ASP.NET application domain and runs one request there.</summary>
	public class AspHost : MarshalByRefObject
	{
		public override object InitializeLifetimeService() { return null; }

		public AspResponse Process(string sVerb, string sPage, string sQuery, string[] headers, byte[] body, int iPort)
		{
			Worker w = new Worker(sVerb, sPage, sQuery, headers, body, iPort);
			HttpRuntime.ProcessRequest(w);
			w.Done.WaitOne(TimeSpan.FromMinutes(5));
			w.Response.Body = w.Output.ToArray();
			return w.Response;
		}
	}

	class Worker : SimpleWorkerRequest
	{
		readonly string sVerb;
		readonly string[] headers;
		readonly byte[] body;
		readonly int iPort;
		readonly string sPage;
		public readonly ManualResetEvent Done = new ManualResetEvent(false);
		public readonly MemoryStream Output = new MemoryStream();
		public readonly AspResponse Response = new AspResponse();

		public Worker(string sVerb, string sPage, string sQuery, string[] headers, byte[] body, int iPort) : base(sPage, sQuery, TextWriter.Null)
		{
			this.sPage = sPage; this.sVerb = sVerb; this.headers = headers; this.body = body; this.iPort = iPort;
		}

		public override string GetHttpVerbName() { return sVerb; }
		// The site name holds a dot ("ERP7.0SERVER"), which must not be taken for a file name with path info.
		public override string GetUriPath() { return "/" + sPage; }
		public override string GetFilePath() { return "/" + sPage; }
		public override string GetPathInfo() { return ""; }
		public override string GetFilePathTranslated() { return Path.Combine(HttpRuntime.AppDomainAppPath, sPage); }
		public override string GetHttpVersion() { return "HTTP/1.1"; }
		public override string GetRemoteAddress() { return "127.0.0.1"; }
		public override string GetLocalAddress() { return "127.0.0.1"; }
		public override int GetLocalPort() { return iPort; }
		public override string GetServerName() { return "127.0.0.1"; }

		string Header(string sName)
		{
			for (int i = 0; i < headers.Length; i += 2)
				if (string.Equals(headers[i], sName, StringComparison.OrdinalIgnoreCase)) return headers[i + 1];
			return null;
		}
		public override string GetKnownRequestHeader(int index) { return Header(GetKnownRequestHeaderName(index)); }
		public override string GetUnknownRequestHeader(string name) { return Header(name); }
		public override string[][] GetUnknownRequestHeaders()
		{
			var l = new List<string[]>();
			for (int i = 0; i < headers.Length; i += 2)
				if (GetKnownRequestHeaderIndex(headers[i]) < 0) l.Add(new[] { headers[i], headers[i + 1] });
			return l.ToArray();
		}
		public override byte[] GetPreloadedEntityBody() { return body; }
		public override int GetPreloadedEntityBodyLength() { return body.Length; }
		public override int GetTotalEntityBodyLength() { return body.Length; }
		public override bool IsEntireEntityBodyIsPreloaded() { return true; }
		public override int ReadEntityBody(byte[] buffer, int size) { return 0; }

		public override void SendStatus(int statusCode, string statusDescription) { Response.Status = statusCode; }
		public override void SendKnownResponseHeader(int index, string value) { Response.Headers.Add(GetKnownResponseHeaderName(index)); Response.Headers.Add(value); }
		public override void SendUnknownResponseHeader(string name, string value) { Response.Headers.Add(name); Response.Headers.Add(value); }
		public override void SendResponseFromMemory(byte[] data, int length) { Output.Write(data, 0, length); }
		public override void SendResponseFromMemory(IntPtr data, int length)
		{
			byte[] b = new byte[length];
			Marshal.Copy(data, b, 0, length);
			Output.Write(b, 0, length);
		}
		public override void FlushResponse(bool finalFlush) { }
		public override void EndOfRequest() { Done.Set(); }
	}
}
