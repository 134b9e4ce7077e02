/*
 * A fixed-size About dialog built entirely in code. It shows a 32×32 icon taken from an image list
 * stored in the form's resources, a bold caption, a version label and one OK button. Callers fill
 * it through three properties before showing it. The caption property also sets the window title,
 * and the index property replaces the icon with the chosen image.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ZENLEREX.Win.Reporting.Design
{
	/// <summary>
	/// 关于
	/// </summary>
	public class About : System.Windows.Forms.Form
	{
		private System.Windows.Forms.PictureBox pbSystem;
		private System.Windows.Forms.Label lblCaption;
		private System.Windows.Forms.Label lblVersion;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.ImageList SystemimageList;
		private int iBitmapIndex;

		public About()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(About));
			this.SystemimageList = new System.Windows.Forms.ImageList();
			this.SystemimageList.ImageSize = new System.Drawing.Size(32, 32);
			// The image list is read from the resource key "SystemimageList.ImageStream" of the
			// About type; the icon index refers to this list.
			this.SystemimageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("SystemimageList.ImageStream")));
			this.pbSystem = new System.Windows.Forms.PictureBox();
			this.pbSystem.Location = new System.Drawing.Point(16, 16);
			this.pbSystem.Size = new System.Drawing.Size(32, 32);
			this.lblCaption = new System.Windows.Forms.Label();
			this.lblCaption.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Bold);
			this.lblCaption.Location = new System.Drawing.Point(64, 16);
			this.lblCaption.Size = new System.Drawing.Size(300, 24);
			this.lblVersion = new System.Windows.Forms.Label();
			this.lblVersion.Location = new System.Drawing.Point(64, 48);
			this.lblVersion.Size = new System.Drawing.Size(300, 40);
			this.btnOK = new System.Windows.Forms.Button();
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Location = new System.Drawing.Point(288, 96);
			this.btnOK.Text = "确定";
			this.AcceptButton = this.btnOK;
			// OK serves as both accept and cancel button, so Enter and Esc both close the dialog
			// with DialogResult.OK.
			this.CancelButton = this.btnOK;
			this.ClientSize = new System.Drawing.Size(380, 132);
			this.Controls.AddRange(new System.Windows.Forms.Control[] { this.pbSystem, this.lblCaption, this.lblVersion, this.btnOK });
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
		}

		/// <summary>
		/// 窗口标题
		/// </summary>
		public string AboutWindowCaption
		{
			get { return this.lblCaption.Text; }
			// The window title gets the "关于 " prefix while the label shows the bare value; the
			// getter returns the label text.
			set { this.Text = "关于 " + value; this.lblCaption.Text = value; }
		}

		/// <summary>
		/// 版本信息
		/// </summary>
		public string AboutVersionInfo
		{
			get { return this.lblVersion.Text; }
			set { this.lblVersion.Text = value; }
		}

		/// <summary>
		/// 系统图标在图像列表中的序号
		/// </summary>
		public int AboutSystemBitmapIndex
		{
			get { return this.iBitmapIndex; }
			// The value is an index into the image list loaded in the constructor and must lie
			// within its count.
			set { this.iBitmapIndex = value; this.pbSystem.Image = this.SystemimageList.Images[value]; }
		}
	}
}
