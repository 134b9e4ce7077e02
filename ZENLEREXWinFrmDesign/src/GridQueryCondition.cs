/*
 * A query-condition dialog. The OK button calls the inherited CreateQueryConditionString and then
 * closes the form. The default button calls the inherited InputControlResume and leaves the form
 * open. Escape closes it without building a condition. Its input layout is looked up under the
 * style code "GridQueryCondition".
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
	/// GridQueryCondition 的摘要说明。
	/// </summary>
	public class GridQueryCondition : ZENLEREX.Win.Frm.FrmQueryConditionInput
	{
		/// <summary>
		/// 必需的设计器变量。
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// InitializeComponent must run here, because it hooks the handlers below to the inherited
		/// OK and default buttons and to KeyUp.
		/// </summary>
		public GridQueryCondition()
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
            this.InputControlsStylesCode = "GridQueryCondition";
            this.Name = "GridQueryCondition";
            this.StateExplain = false;
            this.Text = "Grid注册信息_查询";
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.GridQueryCondition_KeyUp);
        }
        #endregion

        private void DefaultButton_Click(object sender, System.EventArgs e)
        {          
            // The form stays open, so the user can keep editing after the inputs are reset.
            InputControlResume();             
        }

        private void OkButton_Click(object sender, System.EventArgs e)
        {              
            // The condition is built before Close, so it is in place by the time ShowDialog
            // returns to the caller.
            CreateQueryConditionString();
            Close();  
        }
          

        //事件处理
        private void GridQueryCondition_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // Escape skips CreateQueryConditionString, so no new condition is produced on this
            // path.
            if (e.KeyCode == Keys.Escape) Close();
        }

    }
}
