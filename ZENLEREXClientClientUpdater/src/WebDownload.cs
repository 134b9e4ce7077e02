/*
 * Wraps one file download. Download runs WebDownload.Download on the calling thread, blocking
 * until it finishes, then passes the bytes (null on failure) and FileName to the completion
 * handlers.
 */
namespace ZENLEREX.Client.ClientUpdater
{
    //委托：下载完成
	public delegate void DownloadCompleteHandler(byte[] dataDownloaded,string sFileName);
    //委托：下载进度
	public delegate void DownloadProgressHandler(int bytesRead, int totalBytes);

	public class DownloadThread
	{
		public string _downloadUrl = string.Empty;
		public string _FileName = string.Empty;
		DownloadCompleteHandler _cb = null;
		DownloadProgressHandler _pcb = null;
		
		/// <summary>
		/// Add and remove are synchronized on the instance, so handlers can be attached from
		/// different threads.
		/// </summary>
		public event DownloadCompleteHandler CompleteCallback 
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add { _cb += value; }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove { _cb -= value; }
		}

		public event DownloadProgressHandler ProgressCallback 
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add { _pcb += value; }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove { _pcb -= value; }
		}

		public string DownloadUrl 
		{
			set { _downloadUrl = value; }
			get { return _downloadUrl; }
		}

		public string FileName 
		{
			set { _FileName = value; }
			get { return _FileName; }
		}

		public void Download() 
		{
			// Does nothing when no completion handler is attached or the URL is empty; a new
			// WebDownload per call keeps each download's wait event separate.
			if (_cb != null && DownloadUrl != "") 
			{
				WebDownload wd = new WebDownload();

				byte[] buf = wd.Download(DownloadUrl, _pcb);
				_cb(buf,FileName);
			}
		}
	}
}
