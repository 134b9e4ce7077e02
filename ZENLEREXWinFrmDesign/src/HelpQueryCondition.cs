/*
 * A query-condition dialog for the Help list. HelpList shows it modally and reads its
 * QueryCondition property after it closes. OK calls the inherited CreateQueryConditionString and
 * then closes the form. The default button calls the inherited InputControlResume and leaves the
 * form open. Escape closes the form without building a condition.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using C1.Win.C1FlexGrid.Util;
using ZENLEREX.Win.UserControl;
using ZENLEREX.Win.Common;

namespace ZENLEREX.Win.Frm.Design
{
	/// <summary>
	/// 查询条件表单 的摘要说明。
	/// </summary>
	public class HelpQueryCondition : ZENLEREX.Win.Frm.FrmQueryConditionInput
	{
		/// <summary>
		/// 必需的设计器变量。
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// InitializeComponent hooks the OK, default and key handlers below to the inherited
		/// buttons and to KeyUp.
		/// </summary>
		public HelpQueryCondition()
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
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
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
            this.InputControlsStylesCode = "HelpQueryCondition";
            this.Name = "HelpQueryCondition";
            this.StateExplain = false;
            this.Text = "Help注册信息_查询";
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.HelpQueryCondition_KeyUp);
        }
		#endregion

        //事件处理
        private void DefaultButton_Click(object sender, System.EventArgs e)
        {          
            InputControlResume();             
        }

        private void OkButton_Click(object sender, System.EventArgs e)
        {              
            // The condition is built before Close, so it is ready when HelpList reads it after
            // ShowDialog returns.
            CreateQueryConditionString();
            Close();  
        }

        //事件处理
        private void HelpQueryCondition_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // Escape skips CreateQueryConditionString. HelpList still takes whatever
            // QueryCondition the form holds and queries only if that value is not null.
            if (e.KeyCode == Keys.Escape) Close();
        }

    }
}
