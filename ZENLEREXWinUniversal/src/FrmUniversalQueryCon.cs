/*
 * Collects query conditions in the modal dialog that FrmUniversalQuery opens. The default button
 * restores the inputs through InputControlResume. OK closes the dialog only when
 * CreateQueryConditionString succeeds, and the caller then reads QueryCondition and
 * TitleCondition.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using ZENLEREX.Win.Frm;

namespace ZENLEREX.Win.Universal
{
	public class FrmUniversalQueryCon : ZENLEREX.Win.Frm.FrmQueryConditionInput
	{
		/// <summary>
		/// 必需的设计器变量。
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// 构造函数
		/// </summary>
		public FrmUniversalQueryCon()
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

        #region 窗台设计器生成的代码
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
            this.ClientSize = new System.Drawing.Size(344, 227);
            this.Name = "FrmUniversalQueryCon";
            this.StateExplain = false;
            this.Text = "FrmUniversalQueryCon";
        }
		#endregion	

		private void DefaultButton_Click(object sender, System.EventArgs e)
		{
			this.InputControlResume();
		}

		private void OkButton_Click(object sender, System.EventArgs e)
		{
			// If building the condition fails, the dialog stays open so the input can be
			// corrected.
			if(this.CreateQueryConditionString())
				this.Close();
		}
	}
}
