/*
 * Updates the application's files from a server. A form reads the server addresses from two local
 * XML files, asks a SOAP service for a table of client files with their write times, and downloads
 * each needed file into the program directory. Each download goes through DownloadThread and
 * WebDownload, which start an asynchronous request but block the calling UI thread on an event
 * until the read callbacks finish, so files are fetched one after another. The completion callback
 * writes the bytes to disk, collects names that could not be fetched or that point outside the
 * program directory, and advances the overall progress bar once per table row.
 */
using System;
using System.IO;
using System.Collections;
using System.Net;
using System.Threading;
using System.Windows.Forms;
using System.Xml; 
using System.Data;

namespace ZENLEREX.Client.ClientUpdater
{
	#region SoapDoc

    /// <summary>
    /// SOAP client proxy for the update service; the click handlers create it with the service URL
    /// built in the form's load handler and call ClientInfo synchronously.
    /// </summary>
    [System.Web.Services.WebServiceBindingAttribute(Name="UpdateServiceSoap", Namespace="http://tempuri.org/")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class UpdateService : System.Web.Services.Protocols.SoapHttpClientProtocol
    {
		
		public UpdateService(string sUrl)
		{
			this.Url = sUrl;
		}

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/ClientInfo", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataSet ClientInfo()
        {
            object[] results = this.Invoke("ClientInfo", new object[0]);
            return ((System.Data.DataSet)(results[0]));
        }
		
        /// <summary>
        /// Asynchronous form of the same call: pass the returned IAsyncResult to EndClientInfo to
        /// get the DataSet.
        /// </summary>
        public System.IAsyncResult BeginClientInfo(System.AsyncCallback callback, object asyncState)
        {
            return this.BeginInvoke("ClientInfo", new object[0], callback, asyncState);
        }
		
        public System.Data.DataSet EndClientInfo(System.IAsyncResult asyncResult)
        {
            object[] results = this.EndInvoke(asyncResult);
            return ((System.Data.DataSet)(results[0]));
        }
    }
    #endregion

	/// <summary>
	/// Per-request state handed as AsyncState from ResponseCallback to each ReadCallBack; it
	/// selects a preallocated array when Content-Length is known and a growing byte list when it is
	/// not.
	/// </summary>
	public class DownloadInfo 
	{
		public byte[] BufferRead;
		private const int BufferSize = 1024;

		public bool useFastBuffers;
		public byte[] dataBufferFast;
		public ArrayList dataBufferSlow;

		/// <summary>
		/// Stays -1 when the server sends no Content-Length, and is passed unchanged to the
		/// progress callback as the total.
		/// </summary>
		public int dataLength;
		public int bytesProcessed;
		public WebRequest Request;
		public Stream ResponseStream;
		public DownloadProgressHandler ProgressCallback;
		
		public DownloadInfo() 
		{
			BufferRead = new byte[BufferSize];
			Request = null;
			dataLength = -1;
			bytesProcessed = 0;
			useFastBuffers = true;
		}
	}
	
	public class WebDownload
	{
		/// <summary>
		/// Set by the callbacks when the download ends, whether it succeeded or failed; Download
		/// blocks on it, and DownloadThread creates a fresh instance for every file.
		/// </summary>
		public ManualResetEvent allDone = new ManualResetEvent(false);
		const int BUFFER_SIZE = 1024;
    
		public byte[] Download(string url, DownloadProgressHandler progressCB) 
		{
			// Reset first, so a signal left over from an earlier download on this instance cannot
			// release the wait at once.
			allDone.Reset();

			Uri httpSite = new Uri(url);

			WebRequest WReq = WebRequest.Create(httpSite);
			DownloadInfo Info = new DownloadInfo();
			Info.Request = WReq;
			Info.ProgressCallback += progressCB; // 反馈进度
	
			// 界面线程在下面等待,异步请求不得把完成回调投递回它(Mono 会一直等到超时)
			SynchronizationContext sc = SynchronizationContext.Current;
			SynchronizationContext.SetSynchronizationContext(null);
			IAsyncResult r = (IAsyncResult)WReq.BeginGetResponse(
					new AsyncCallback(ResponseCallback), Info);

			// Released by ResponseCallback or ReadCallBack; on failure they leave useFastBuffers
			// true and dataBufferFast null, so this method returns null.
			allDone.WaitOne(); // 同步?
			// The caller's context is put back only after the wait, so the request is begun
			// without it.
			SynchronizationContext.SetSynchronizationContext(sc);

			if (Info.useFastBuffers) 
			{
				return Info.dataBufferFast;
			}
			else 
			{
				// Unknown-length path: unbox the collected bytes into an array. For example, 2500
				// bytes arrive as reads of 1024, 1024 and 452, followed by a read of 0, giving a
				// 2500-byte result.
				byte[] tmpBuffer = new byte[Info.dataBufferSlow.Count];
				for (int i = 0; i < Info.dataBufferSlow.Count; i++) 
				{
					tmpBuffer[i] = (byte)Info.dataBufferSlow[i];
				}

				return tmpBuffer;
			}
		}
    
		/// <summary>
		/// Runs when the response headers arrive: chooses the buffer kind from Content-Length and
		/// starts the first read into BufferRead, which ReadCallBack then continues.
		/// </summary>
		void ResponseCallback(IAsyncResult ar) 
		{
			DownloadInfo Info = (DownloadInfo)ar.AsyncState;

			WebRequest Request = Info.Request;         
			
			WebResponse Response;
			try
			{
				Response=Request.EndGetResponse(ar);
			}
			catch
			{
				Info.useFastBuffers = true;
				Info.dataBufferFast = null;
				allDone.Set();
				return;
			}
			// With Content-Length 3000, a 3000-byte array is allocated, and later reads are copied
			// into it at offsets 0, 1024 and 2048.
			string sLength = Response.Headers["Content-Length"];

			if (sLength != null) 
			{
				Info.dataLength = Convert.ToInt32(sLength);
				Info.dataBufferFast = new byte[Info.dataLength];
			} 
			else 
			{
				Info.useFastBuffers = false;
				Info.dataBufferSlow = new ArrayList(BUFFER_SIZE);
			}            
			
			Stream ResponseStream = Response.GetResponseStream();
			Info.ResponseStream = ResponseStream;
                    
			IAsyncResult r = (IAsyncResult)ResponseStream.BeginRead(Info.BufferRead, 0, BUFFER_SIZE, new AsyncCallback(ReadCallBack), Info);
		}

		/// <summary>
		/// Each call stores one chunk, reports progress and starts the next read with itself as the
		/// callback; a read of 0 bytes marks the end of the stream and releases Download.
		/// </summary>
		void ReadCallBack(IAsyncResult asyncResult) 
		{
			DownloadInfo Info = (DownloadInfo)asyncResult.AsyncState;

			Stream ResponseStream = Info.ResponseStream;

			int bytesReadSoFar;
			try
			{
				bytesReadSoFar = ResponseStream.EndRead(asyncResult);
			}
			catch
			{
				// A failed read discards any partial data, so Download returns null rather than an
				// incomplete file.
				try { ResponseStream.Close(); } catch { }
				Info.useFastBuffers = true;
				Info.dataBufferFast = null;
				allDone.Set();
				return;
			}
			if (bytesReadSoFar > 0) 
			{	
				if (Info.useFastBuffers) 
				{
					Array.Copy(Info.BufferRead, 0, Info.dataBufferFast, Info.bytesProcessed, bytesReadSoFar);
				} 
				else 
				{
					for (int i = 0; i < bytesReadSoFar; i++)
						Info.dataBufferSlow.Add(Info.BufferRead[i]);
				}

				// bytesProcessed is both the running total for progress and the write offset for
				// the next fast-buffer copy.
				Info.bytesProcessed += bytesReadSoFar;

				if (Info.ProgressCallback != null) 
				{
					Info.ProgressCallback(Info.bytesProcessed, Info.dataLength);
				}

				IAsyncResult r = (IAsyncResult)ResponseStream.BeginRead(Info.BufferRead, 0, BUFFER_SIZE, new AsyncCallback(ReadCallBack), Info);
			} 
			else
			{
				ResponseStream.Close();
				allDone.Set();
			}
		}
	}

	#region WinForm

	/// <summary>
	/// Main form: shows the download site, a per-file and an overall progress bar, and two buttons
	/// that either update changed files or fetch all of them again.
	/// </summary>
	public class WebDownloadForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.TextBox downloadUrlTextBox;
		private System.Windows.Forms.Label urlLabel;
		private System.Windows.Forms.GroupBox outputGroupBox;
		private System.Windows.Forms.Button downloadBtn;
		private System.Windows.Forms.Label downloadProgressLbl;
		private System.Windows.Forms.ProgressBar progressBar;
		private System.Windows.Forms.ProgressBar AllProgressBar;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label LaFile;
		private System.Windows.Forms.Label FileName;
		private System.Windows.Forms.Button downloadAllBtn;
		/// <summary>
		/// Service URL: the BRServer value from LoginInfo plus the asmx path from TitleInfo.xml,
		/// built in WebDownloadForm_Load.
		/// </summary>
		private string sBRServer = string.Empty;
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.Label lblMessage;

		/// <summary>
		/// Collects one "--name" line per file that failed or was rejected; it is shown after
		/// sTmpErrInfo and cleared at the end of each run.
		/// </summary>
		private string sErrInfo = "";
		private string sTmpErrInfo = "服务器端以下文件的Windows用户安全权限设置有误无法正常下载。\r\n--文件下载失败列表：\r\n";
		public WebDownloadForm()
		{
			InitializeComponent();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(WebDownloadForm));
            this.downloadUrlTextBox = new System.Windows.Forms.TextBox();
            this.urlLabel = new System.Windows.Forms.Label();
            this.outputGroupBox = new System.Windows.Forms.GroupBox();
            this.FileName = new System.Windows.Forms.Label();
            this.LaFile = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.AllProgressBar = new System.Windows.Forms.ProgressBar();
            this.downloadProgressLbl = new System.Windows.Forms.Label();
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.downloadBtn = new System.Windows.Forms.Button();
            this.downloadAllBtn = new System.Windows.Forms.Button();
            this.lblMessage = new System.Windows.Forms.Label();
            this.outputGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // downloadUrlTextBox
            // 
            this.downloadUrlTextBox.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(231)))), ((int)(((byte)(232)))), ((int)(((byte)(245)))));
            this.downloadUrlTextBox.Location = new System.Drawing.Point(78, 10);
            this.downloadUrlTextBox.Name = "downloadUrlTextBox";
            this.downloadUrlTextBox.ReadOnly = true;
            this.downloadUrlTextBox.Size = new System.Drawing.Size(392, 21);
            this.downloadUrlTextBox.TabIndex = 0;
            this.downloadUrlTextBox.Text = "http://localhost/ZENLEREX_ERP1.1SERVER/ClientFiles/";
            // 
            // urlLabel
            // 
            this.urlLabel.AutoSize = true;
            this.urlLabel.Location = new System.Drawing.Point(6, 14);
            this.urlLabel.Name = "urlLabel";
            this.urlLabel.Size = new System.Drawing.Size(60, 17);
            this.urlLabel.TabIndex = 1;
            this.urlLabel.Text = "下载站点:";
            // 
            // outputGroupBox
            // 
            this.outputGroupBox.BackColor = System.Drawing.Color.Transparent;
            this.outputGroupBox.Controls.Add(this.FileName);
            this.outputGroupBox.Controls.Add(this.LaFile);
            this.outputGroupBox.Controls.Add(this.label1);
            this.outputGroupBox.Controls.Add(this.AllProgressBar);
            this.outputGroupBox.Controls.Add(this.downloadProgressLbl);
            this.outputGroupBox.Controls.Add(this.progressBar);
            this.outputGroupBox.Location = new System.Drawing.Point(8, 38);
            this.outputGroupBox.Name = "outputGroupBox";
            this.outputGroupBox.Size = new System.Drawing.Size(462, 98);
            this.outputGroupBox.TabIndex = 2;
            this.outputGroupBox.TabStop = false;
            this.outputGroupBox.Text = "信息";
            // 
            // FileName
            // 
            this.FileName.AutoSize = true;
            this.FileName.Location = new System.Drawing.Point(88, 19);
            this.FileName.Name = "FileName";
            this.FileName.Size = new System.Drawing.Size(0, 17);
            this.FileName.TabIndex = 8;
            // 
            // LaFile
            // 
            this.LaFile.AutoSize = true;
            this.LaFile.Location = new System.Drawing.Point(16, 19);
            this.LaFile.Name = "LaFile";
            this.LaFile.Size = new System.Drawing.Size(60, 17);
            this.LaFile.TabIndex = 7;
            this.LaFile.Text = "文件名称:";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(28, 71);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(48, 17);
            this.label1.TabIndex = 6;
            this.label1.Text = "总进度:";
            // 
            // AllProgressBar
            // 
            this.AllProgressBar.Location = new System.Drawing.Point(88, 67);
            this.AllProgressBar.Name = "AllProgressBar";
            this.AllProgressBar.Size = new System.Drawing.Size(360, 22);
            this.AllProgressBar.TabIndex = 5;
            // 
            // downloadProgressLbl
            // 
            this.downloadProgressLbl.AutoSize = true;
            this.downloadProgressLbl.Location = new System.Drawing.Point(16, 45);
            this.downloadProgressLbl.Name = "downloadProgressLbl";
            this.downloadProgressLbl.Size = new System.Drawing.Size(60, 17);
            this.downloadProgressLbl.TabIndex = 1;
            this.downloadProgressLbl.Text = "文件进度:";
            // 
            // progressBar
            // 
            this.progressBar.Location = new System.Drawing.Point(88, 41);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(360, 22);
            this.progressBar.TabIndex = 0;
            // 
            // downloadBtn
            // 
            this.downloadBtn.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(232)))), ((int)(((byte)(236)))), ((int)(((byte)(247)))));
            this.downloadBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.downloadBtn.Location = new System.Drawing.Point(389, 143);
            this.downloadBtn.Name = "downloadBtn";
            this.downloadBtn.Size = new System.Drawing.Size(80, 23);
            this.downloadBtn.TabIndex = 3;
            this.downloadBtn.Text = "更新";
            this.downloadBtn.Click += new System.EventHandler(this.downloadBtn_Click);
            // 
            // downloadAllBtn
            // 
            this.downloadAllBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.downloadAllBtn.Location = new System.Drawing.Point(7, 143);
            this.downloadAllBtn.Name = "downloadAllBtn";
            this.downloadAllBtn.Size = new System.Drawing.Size(80, 23);
            this.downloadAllBtn.TabIndex = 4;
            this.downloadAllBtn.Text = "更新全部";
            this.downloadAllBtn.Click += new System.EventHandler(this.downloadAllBtn_Click);
            // 
            // lblMessage
            // 
            this.lblMessage.Location = new System.Drawing.Point(235, 149);
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.Size = new System.Drawing.Size(159, 12);
            this.lblMessage.TabIndex = 5;
            this.lblMessage.Text = "通常情况下,点[更新]即可→";
            // 
            // WebDownloadForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(234)))), ((int)(((byte)(236)))), ((int)(((byte)(243)))));
            this.ClientSize = new System.Drawing.Size(478, 172);
            this.Controls.Add(this.downloadBtn);
            this.Controls.Add(this.lblMessage);
            this.Controls.Add(this.downloadAllBtn);
            this.Controls.Add(this.outputGroupBox);
            this.Controls.Add(this.urlLabel);
            this.Controls.Add(this.downloadUrlTextBox);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "WebDownloadForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "自动更新";
            this.Load += new System.EventHandler(this.WebDownloadForm_Load);
            this.outputGroupBox.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion

		[STAThread]
		static void Main() 
		{
			Application.Run(new WebDownloadForm());
		}

		/// <summary>
		/// Receives the running byte count after each chunk; a total of -1 means the length is
		/// unknown, so the bar is hidden instead of scaled.
		/// </summary>
		private void DownloadProgressCallback(int bytesSoFar, int totalBytes) 
		{
			if (totalBytes != -1) 
			{
				// Set the max and min properties + let the progress bar
				// do the rest for us!
				progressBar.Minimum = 0;
				progressBar.Maximum = totalBytes;
				progressBar.Value = bytesSoFar;
			} 
			else
				progressBar.Visible=false;
		}

		/// <summary>
		/// Receives each file's bytes from DownloadThread; null data (a failed download) or a name
		/// outside the program directory is added to the error list instead of being written.
		/// </summary>
		private void DownloadCompleteCallback(byte[] dataDownloaded,string sFileName) 
		{
			string sPath = dataDownloaded==null ? null : LocalPath(sFileName);
			if(sPath==null)
				sErrInfo = sErrInfo + "--" + sFileName + "\r\n";
			else
			{
				// 保存
				FileName.Text = sFileName;
				this.Refresh();

				// File.Create overwrites an existing file; the click handlers clear its read-only
				// flag beforehand.
				FileStream FStream = File.Create(sPath);
				FStream.Write(dataDownloaded, 0, dataDownloaded.Length);
				FStream.Close();
			}
			// 恢复进度
			if(!progressBar.Visible)
			{
				progressBar.Visible=true;
				progressBar.Minimum = 0;
				progressBar.Value   = progressBar.Maximum = 1;
			}
			// Counts this row toward the overall bar, whose maximum is the number of table rows.
			AllProgressBar.Value+=1;
		}
		/// <summary>
		/// 采用这种方式将避免与客户端文件的读取冲突
		/// </summary>
		public DateTime LastModFromDisk(string filePath)
		{
			FileInfo fi = new FileInfo(filePath);
			return fi.LastWriteTime;
		}

		/// <summary>
		/// 返回程序目录下的完整路径，若文件名指向程序目录之外则返回 null
		/// </summary>
		private string LocalPath(string sFileName)
		{
			// The base gets exactly one trailing separator, so a sibling folder such as C:\App2
			// cannot pass the prefix test for C:\App; a name like ..\x.dll resolves to C:\x.dll
			// and is rejected.
			string sBase = Path.GetFullPath(Application.StartupPath).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
			string sFull = Path.GetFullPath(Path.Combine(Application.StartupPath, sFileName));
			if(!sFull.StartsWith(sBase, StringComparison.OrdinalIgnoreCase))
				return null;
			return sFull;
		}

		/// <summary>
		/// Incremental update. For each row in ClientFilesInfo it downloads the file when it is
		/// missing locally, when the server's FileWriteTime is later than the local write time, or
		/// when it is ClientVersion.xml, which is always fetched; each download finishes before the
		/// next row starts.
		/// </summary>
		private void downloadBtn_Click(object sender, System.EventArgs e)
		{
			try
			{
				if(this.downloadUrlTextBox.Text!="")
				{
					progressBar.Minimum =0;
					progressBar.Maximum =0;
					progressBar.Value   =0;
					UpdateService ws = new UpdateService(sBRServer);
					DataSet DataInfo = ws.ClientInfo();
					DataTable dtTmp  = DataInfo.Tables["ClientFilesInfo"];
					AllProgressBar.Maximum = dtTmp.Rows.Count;
					AllProgressBar.Value   = 0;
					foreach(DataRow DR in dtTmp.Rows)
					{
						string sTmpName = DR["FileName"].ToString();
						// The directory URL already includes the path from TitleInfo.xml; the file
						// name is appended after a slash.
						string sURL     = this.downloadUrlTextBox.Text + "/" + sTmpName;
						string sPath    = LocalPath(sTmpName);
						if(sPath == null)
						{
							sErrInfo = sErrInfo + "--" + sTmpName + "\r\n";
							AllProgressBar.Value+=1;
							continue;
						}
						FileInfo fi     = new FileInfo(sPath);
						if(fi.Exists)
						{
							// An odd attribute value means the ReadOnly flag (value 1) is set;
							// subtracting 1 clears only that flag so the file can be overwritten.
							if((int)fi.Attributes % 2 == 1)
							{
								fi.Attributes = fi.Attributes-1;
								fi.Refresh();
							}
							// Parsed with the current culture; text that does not parse throws
							// into the outer catch, which shows the message and ends the run.
							DateTime datCurrent = System.DateTime.Parse(DR["FileWriteTime"].ToString());
							if(datCurrent>LastModFromDisk(sPath) || sTmpName =="ClientVersion.xml")
							{
								DownloadThread DT = new DownloadThread();
								DT.CompleteCallback +=new DownloadCompleteHandler(DownloadCompleteCallback);
								DT.ProgressCallback +=new DownloadProgressHandler(DownloadProgressCallback);
								DT.DownloadUrl = sURL;
								DT.FileName = sTmpName;
								DT.Download();
							}
							else
							{
								// Files that are already up to date still advance the overall bar,
								// so it reaches its maximum.
								AllProgressBar.Value+=1;
								continue;
							}
						}
						else
						{
							DownloadThread DT = new DownloadThread();
							DT.CompleteCallback +=new DownloadCompleteHandler(DownloadCompleteCallback);
							DT.ProgressCallback +=new DownloadProgressHandler(DownloadProgressCallback);
							DT.DownloadUrl = sURL;
							DT.FileName = sTmpName;
							DT.Download();
						}
					}

					if(sErrInfo != "")
					{
						sErrInfo = sTmpErrInfo + sErrInfo;
						sErrInfo +="\r\n注意：\r\n";
						sErrInfo +="         请将上面的文件名称告知系统管理员以便及时修改。";
						System.Windows.Forms.MessageBox.Show(sErrInfo,"更新问题提示",MessageBoxButtons.OK,MessageBoxIcon.Information);
					}
					sErrInfo = "";
					// Offers to start the main client executable by its relative name, then exits
					// the updater whichever answer is given.
					System.Windows.Forms.DialogResult dr = System.Windows.Forms.MessageBox.Show("更新成功,是否要启动\"新世纪/ERP.net\"  ", "更新", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question);
					if(dr== System.Windows.Forms.DialogResult.Yes)
						System.Diagnostics.Process.Start("ZENLEREX.Client.StartApplication.exe");
					Application.Exit();
				}
			}
			catch(Exception Info)
			{
				System.Windows.Forms.MessageBox.Show(Info.Message.ToString(),"Error",MessageBoxButtons.OK,MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Builds both URLs: LoginInfo gives the server base, then TitleInfo.xml adds the service
		/// path to sBRServer and the download directory to the text box.
		/// </summary>
		private void WebDownloadForm_Load(object sender, System.EventArgs e)
		{
			try
			{
				XmlDocument doc = new XmlDocument(); 
				doc.XmlResolver = null;
				doc.Load("LoginInfo");
				XmlNode Xnode = doc.SelectSingleNode("//BRServer");
				downloadUrlTextBox.Text=Xnode.InnerText;
				sBRServer = Xnode.InnerText;
			}
			catch
			{
				// If LoginInfo cannot be read, the text box keeps its designer default, sBRServer
				// stays empty and TitleInfo.xml is not read.
				return; 
			}
			try
			{
				XmlDocument doc1 = new XmlDocument();
				doc1.XmlResolver = null;
				doc1.Load("TitleInfo.xml");
				XmlNode XnodeTmp = doc1.SelectSingleNode("//UpdaterWebServerAsmx");
				sBRServer += XnodeTmp.InnerText;
				
				XnodeTmp = doc1.SelectSingleNode("//UpdaterDirectoryServer");
				this.downloadUrlTextBox.Text = this.downloadUrlTextBox.Text + XnodeTmp.InnerText;
			}
			catch
			{
			}
		}
		#region 更新全部
		/// <summary>
		/// Full update: same flow as downloadBtn_Click, but it downloads every listed file
		/// regardless of write times and exits without offering to start the client.
		/// </summary>
		private void downloadAllBtn_Click(object sender, System.EventArgs e)
		{
			try
			{
				if(this.downloadUrlTextBox.Text!="")
				{
					progressBar.Minimum =0;
					progressBar.Maximum =0;
					progressBar.Value   =0;
					UpdateService ws = new UpdateService(sBRServer);
					DataSet DataInfo = ws.ClientInfo();
					DataTable dtTmp  = DataInfo.Tables["ClientFilesInfo"];
					AllProgressBar.Maximum = dtTmp.Rows.Count;
					AllProgressBar.Value   = 0;
					foreach(DataRow DR in dtTmp.Rows)
					{
						string sTmpName = DR["FileName"].ToString();
						string sURL     = this.downloadUrlTextBox.Text + "/" + sTmpName;
						string sPath    = LocalPath(sTmpName);
						if(sPath == null)
						{
							sErrInfo = sErrInfo + "--" + sTmpName + "\r\n";
							AllProgressBar.Value+=1;
							continue;
						}
						FileInfo fi     = new FileInfo(sPath);
						if(fi.Exists)
						{
							if((int)fi.Attributes % 2 == 1)
							{
								fi.Attributes = fi.Attributes-1;
								fi.Refresh();
							}
						}
						DownloadThread DT = new DownloadThread();
						DT.CompleteCallback +=new DownloadCompleteHandler(DownloadCompleteCallback);
						DT.ProgressCallback +=new DownloadProgressHandler(DownloadProgressCallback);
						DT.DownloadUrl = sURL;
						DT.FileName = sTmpName;
						DT.Download();
					}

					if(sErrInfo != "")
					{
						sErrInfo = sTmpErrInfo + sErrInfo;
						sErrInfo +="\r\n注意：\r\n";
						sErrInfo +="     请将上面的文件名称告知系统管理员以便及时修改。";
						System.Windows.Forms.MessageBox.Show(sErrInfo,"更新问题提示",MessageBoxButtons.OK,MessageBoxIcon.Information);
					}
					sErrInfo = "";
					Application.Exit();
				}
			}
			catch(Exception Info)
			{
				System.Windows.Forms.MessageBox.Show(Info.Message.ToString(),"Error",MessageBoxButtons.OK,MessageBoxIcon.Error);
			}
		}
		#endregion
	}
	#endregion

}
