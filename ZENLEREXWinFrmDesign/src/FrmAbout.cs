/*
 * Shows a fixed-size About dialog with the design tool's title and the application's product
 * version. Its single button is both the accept and the cancel button, so Enter and Escape each
 * close the dialog with DialogResult.OK.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ZENLEREX.Win.Common;

namespace ZENLEREX.Win.Frm.Design
{
	/// <summary>
	/// 关于:显示设计工具名称与版本
	/// </summary>
	public class FrmAbout : System.Windows.Forms.Form
	{
		private Label TitleLabel=new Label();
		private Label VersionLabel=new Label();
		private Button OkButton=new Button();

		public FrmAbout()
		{
			this.Text="关于";
			this.FormBorderStyle=FormBorderStyle.FixedDialog;
			this.MaximizeBox=false;
			this.MinimizeBox=false;
			this.ShowInTaskbar=false;
			this.StartPosition=FormStartPosition.CenterParent;
			this.ClientSize=new Size(320,130);
			TitleLabel.SetBounds(16,16,288,24);
			TitleLabel.Font=new Font(this.Font,FontStyle.Bold);
			// An empty design title falls back to a built-in caption.
			TitleLabel.Text=StaticVariable.sDesignTitle!=string.Empty?StaticVariable.sDesignTitle:"组别设计";
			VersionLabel.SetBounds(16,48,288,24);
			VersionLabel.Text="版本: "+Application.ProductVersion;
			OkButton.SetBounds(229,92,75,25);
			OkButton.Text="确定";
			OkButton.DialogResult=DialogResult.OK;
			this.Controls.AddRange(new Control[]{TitleLabel,VersionLabel,OkButton});
			this.AcceptButton=OkButton;
			this.CancelButton=OkButton;
		}
	}
}
