/*
 * Collects a query condition for GroupInput records, using inputs styled by
 * "GroupInputQueryCondition". OK closes the dialog only when CreateQueryConditionString reports
 * success, so a failed build keeps it open. Default calls InputControlResume, and Escape closes
 * the dialog without building a condition.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using ZENLEREX.Win.Common;


namespace ZENLEREX.Win.Frm.Design
{
	//查询条件
	public class FrmControlQueryCondition : FrmQueryConditionInput
	{
		/// <summary> 
		/// 设计器所需的变量。
		/// </summary>
		private System.ComponentModel.Container components = null;

		public FrmControlQueryCondition()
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

		private void InitializeComponent()
		{
            this.DefaultButton.Name = "DefaultButton";
            this.DefaultButton.Click += new System.EventHandler(this.DefaultButton_Click);
            //
            // OkButton
            //
            this.OkButton.Name = "OkButton";
            this.OkButton.Click += new System.EventHandler(this.OkButton_Click);
            //
            // FrmControlQueryCondition
            //
            this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
            this.ClientSize = new System.Drawing.Size(346, 229);
            this.InputControlsStylesCode = "GroupInputQueryCondition";
            this.Name = "FrmControlQueryCondition";
            this.StateExplain = false;
            this.Text = "GroupInput注册信息_查询";
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.FrmControlQueryCondition_KeyUp);

        }
		#region 响应函数
		private void DefaultButton_Click(object sender, System.EventArgs e)
		{
			InputControlResume();
		}

		private void OkButton_Click(object sender, System.EventArgs e)
		{
			if(CreateQueryConditionString())
				this.Close();
		}

		private void FrmControlQueryCondition_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if(e.KeyCode==Keys.Escape)
				this.Close();
		}
		#endregion

	}
}
