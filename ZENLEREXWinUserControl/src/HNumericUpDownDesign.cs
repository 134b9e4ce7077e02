/*
 * Hosts a single disabled NumericUpDown and keeps it sized to the user control.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace ZENLEREX.Win.UserControl
{
	public class HNumericUpDownDesign : System.Windows.Forms.UserControl
	{
		/// <summary> 
		/// 必需的设计器变量。
		/// </summary>
		private System.Windows.Forms.NumericUpDown numericUpDown1;
		private System.ComponentModel.Container components = null;


		public HNumericUpDownDesign()
		{
			// 该调用是 Windows.Forms 窗体设计器所必需的。
			InitializeComponent();
		}

		/// <summary> 
		/// 清理所有正在使用的资源。
		/// </summary>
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

		#region 组件设计器生成的代码
		/// <summary> 
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			this.numericUpDown1 = new System.Windows.Forms.NumericUpDown();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDown1)).BeginInit();
			this.SuspendLayout();
			// 
			// numericUpDown1
			// 
			this.numericUpDown1.BackColor = System.Drawing.Color.White;
			this.numericUpDown1.Enabled = false;
			this.numericUpDown1.Location = new System.Drawing.Point(0, 0);
			this.numericUpDown1.Name = "numericUpDown1";
			this.numericUpDown1.Size = new System.Drawing.Size(150, 21);
			this.numericUpDown1.TabIndex = 0;
			// 
			// HNumericUpDownDesign
			// 
			this.Controls.Add(this.numericUpDown1);
			this.Name = "HNumericUpDownDesign";
			this.Size = new System.Drawing.Size(150, 21);
			this.Resize += new System.EventHandler(this.HNumericUpDownDesign_Resize);
			((System.ComponentModel.ISupportInitialize)(this.numericUpDown1)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// The inner box follows the outer width. NumericUpDown may keep its own height, so the
		/// last step copies that height back and keeps the outer control the same height as the box
		/// it shows.
		/// </summary>
		private void HNumericUpDownDesign_Resize(object sender, System.EventArgs e)
		{
			this.numericUpDown1.Width=this.Width;
			this.numericUpDown1.Height=this.Height;
			this.Height=this.numericUpDown1.Height;
		}

	}
}
