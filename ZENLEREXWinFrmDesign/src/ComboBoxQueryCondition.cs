/*
 * Query-condition dialog for the ComboBox list. OK builds the condition and closes, DefaultButton
 * calls InputControlResume, and Escape closes without building a condition.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;


namespace ZENLEREX.Win.Frm.Design
{
	public class ComboBoxQueryCondition : FrmQueryConditionInput
	{
		private System.ComponentModel.Container components = null;

		public ComboBoxQueryCondition()
		{
			//
			// Windows 窗体设计器支持所必需的
			//
			InitializeComponent();
		}

		/// <summary>
		/// 清理所有正在使用的资源。
		/// </summary>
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

		#region Windows 窗体设计器生成的代码
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			this.DefaultButton.Name = "DefaultButton";
			this.DefaultButton.Click += new System.EventHandler(this.DefaultButton_Click);
			this.OkButton.Name = "OkButton";
			this.OkButton.Click += new System.EventHandler(this.OkButton_Click);
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.ClientSize = new System.Drawing.Size(346, 229);
			this.InputControlsStylesCode = "ComboBoxQueryCondition";
			this.Name = "ComboBoxQueryCondition";
			this.StateExplain = false;
			this.Text = "ComboBox注册信息_查询";

			this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.ComboBoxQueryCondition_KeyUp);
		}
		#endregion

		private void DefaultButton_Click(object sender, System.EventArgs e)
		{
			InputControlResume();
		}
		
		private void OkButton_Click(object sender, System.EventArgs e)
		{
			// The condition is built before closing because ComboBoxList reads QueryCondition
			// right after ShowDialog returns.
			CreateQueryConditionString();
			Close();
		}

		/// <summary>
		/// 按下Esc关闭界面
		/// </summary>
		private void ComboBoxQueryCondition_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if(e.KeyCode == Keys.Escape)
				this.Close();
		}
	}
}
