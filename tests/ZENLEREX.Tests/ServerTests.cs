/*
 * Runs the client updater against a real server host. The fixture starts the host once for the
 * class, on a free port, with a files folder holding a version file and two test files. The test
 * keeps a newer local A and deletes the local B and version file. It then checks that 更新 keeps A
 * but fetches B and the version, and that 更新全部 overwrites A.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Xunit;
using ZENLEREX.Win.Common;

namespace ZENLEREX.Tests
{
	/// <summary>The server host started on a free port with its own working data and client-files folder.</summary>
	public class ServerHostFixture : IDisposable
	{
		public readonly int Port;
		/// <summary>
		/// A new folder for each fixture, so runs do not share files.
		/// </summary>
		public readonly string Files = Path.Combine(Path.GetTempPath(), "zlx-files-" + Guid.NewGuid().ToString("N"));
		readonly TestHost host;

		public ServerHostFixture()
		{
			Directory.CreateDirectory(Files);
			File.WriteAllText(Path.Combine(Files, "ClientVersion.xml"), "<ClientVersion><Version>7.0.0.2</Version></ClientVersion>");
			File.WriteAllText(Path.Combine(Files, "UpdTestA.txt"), "server A");
			File.WriteAllText(Path.Combine(Files, "UpdTestB.txt"), "server B");
			// The host serves the client files from this folder through its --files argument.
			host = new TestHost(null, "--files \"" + Files + "\"");
			Port = host.Port;
		}

		public void Dispose()
		{
			host.Dispose();
		}
	}

	public class ServerTests : IClassFixture<ServerHostFixture>
	{
		readonly ServerHostFixture fx;

		public ServerTests(ServerHostFixture fx)
		{
			this.fx = fx;
		}

		/// <summary>更新 fetches the newer files and ClientVersion.xml; 更新全部 fetches every file.</summary>
		[Fact]
		public void UpdaterDownloadsNewerThenAllFiles()
		{
			string work = Path.Combine(Path.GetTempPath(), "zlx-upd-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(work);
			// LoginInfo points the updater at this fixture's port and is written into the folder
			// made current below.
			File.WriteAllText(Path.Combine(work, "LoginInfo"), "<LoginInfo><BRServer>http://127.0.0.1:" + fx.Port + "</BRServer></LoginInfo>");
			File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TitleInfo.xml"), Path.Combine(work, "TitleInfo.xml"));
			string a = Path.Combine(Application.StartupPath, "UpdTestA.txt"), b = Path.Combine(Application.StartupPath, "UpdTestB.txt"), v = Path.Combine(Application.StartupPath, "ClientVersion.xml");
			string cwd = Environment.CurrentDirectory;
			try
			{
				File.WriteAllText(a, "local A");
				// A later write time makes local A newer than the server's, so 更新 is expected to
				// leave it alone.
				File.SetLastWriteTime(a, DateTime.Now.AddHours(1));
				File.Delete(b);
				File.Delete(v);
				Environment.CurrentDirectory = work;
				var form = new ZENLEREX.Client.ClientUpdater.WebDownloadForm();
				form.Show();
				Application.DoEvents();
				var timer = new System.Windows.Forms.Timer { Interval = 300 };
				// Every 300 ms any modal form is closed, so a dialog opened during a download
				// cannot block PerformClick.
				timer.Tick += (s, e) => { foreach (Form f in new System.Collections.ArrayList(Application.OpenForms)) if (f.Modal) f.Close(); };
				timer.Start();
				((Button)form.Controls["downloadBtn"]).PerformClick();
				Assert.Equal("local A", File.ReadAllText(a));
				Assert.Equal("server B", File.ReadAllText(b));
				Assert.Contains("7.0.0.2", File.ReadAllText(v));

				form = new ZENLEREX.Client.ClientUpdater.WebDownloadForm();
				form.Show();
				Application.DoEvents();
				((Button)form.Controls["downloadAllBtn"]).PerformClick();
				timer.Stop();
				Assert.Equal("server A", File.ReadAllText(a));
			}
			finally
			{
				// Restores the working directory and removes the files copied into the startup
				// folder.
				Environment.CurrentDirectory = cwd;
				foreach (string f in new[] { a, b, v }) File.Delete(f);
			}
		}
	}
}
