/*
 * Draws a placeholder for the combo box: a disabled combo box with a white, disabled label laid
 * over its inner area. On resize the combo box takes the control's size, and the control's height
 * is then set back to the combo box's height.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace ZENLEREX.Win.UserControl
{
	public class InputComboBoxDesign : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.ComboBox comboBox1;
		private System.Windows.Forms.Label label1;
		private System.ComponentModel.Container components = null;

		public InputComboBoxDesign()
		{
			InitializeComponent();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			this.comboBox1 = new System.Windows.Forms.ComboBox();
			this.label1 = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// comboBox1
			// 
			this.comboBox1.BackColor = System.Drawing.SystemColors.InactiveCaptionText;
			this.comboBox1.Enabled = false;
			this.comboBox1.Location = new System.Drawing.Point(0, 0);
			this.comboBox1.Name = "comboBox1";
			this.comboBox1.Size = new System.Drawing.Size(216, 20);
			this.comboBox1.TabIndex = 0;
			// 
			// label1
			// 
			this.label1.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.label1.BackColor = System.Drawing.Color.White;
			this.label1.Enabled = false;
			this.label1.Location = new System.Drawing.Point(2, 2);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(196, 16);
			this.label1.TabIndex = 1;
			// 
			// InputComboBoxDesign
			// 
			this.Controls.Add(this.label1);
			this.Controls.Add(this.comboBox1);
			this.Name = "InputComboBoxDesign";
			this.Size = new System.Drawing.Size(216, 20);
			this.Resize += new System.EventHandler(this.InputComboBoxDesign_Resize);
			this.ResumeLayout(false);

		}
		#region 事件
		private void InputComboBoxDesign_Resize(object sender, System.EventArgs e)
		{
			this.comboBox1.Width = this.Width;
			this.comboBox1.Height = this.Height;
			this.Height = this.comboBox1.Height;
		}
		#endregion

	}
}
