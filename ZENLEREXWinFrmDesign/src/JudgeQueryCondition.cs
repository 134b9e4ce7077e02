/*
 * Condition-entry dialog for the Judge list, using the JudgeQueryCondition input style. OK creates
 * the condition string and closes, and JudgeList then reads QueryCondition after ShowDialog
 * returns. Default restores the input controls, and Escape closes without creating a condition.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using ZENLEREX.Win.Common;
using ZENLEREX.Win.UserControl;
using ZENLEREX.Win.Frm;

namespace ZENLEREX.Win.Frm.Design
{
	/// <summary>
	/// Judge注册信息查询条件录入窗口
	/// </summary>
	public class JudgeQueryCondition : ZENLEREX.Win.Frm.FrmQueryConditionInput
	{
		private System.ComponentModel.Container components = null;

		public JudgeQueryCondition()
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
		/// 设计器支持所需的方法 - 不要使用代码编辑器 修改此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			// 
			// DefaultButton
			// 
			this.DefaultButton.Name = "DefaultButton";
			this.DefaultButton.Click += new System.EventHandler(this.DefaultButton_Click);
			// 
			// OkButton
			// 
			this.OkButton.Name = "OkButton";
			this.OkButton.Click += new System.EventHandler(this.OkButton_Click);
			// 
			// JudgeQueryCondition
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.ClientSize = new System.Drawing.Size(346, 229);
			this.InputControlsStylesCode = "JudgeQueryCondition";
			this.Name = "JudgeQueryCondition";
			this.StateExplain = false;
			this.Text = "Judge注册信息_查询";
			this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.JudgeQueryCondition_KeyUp);

		}
		#endregion

		/// <summary>
		/// 恢复默认查询条件
		/// </summary>
		private void DefaultButton_Click(object sender, System.EventArgs e)
		{
			base.InputControlResume();
		}

		/// <summary>
		/// 生成查询条件并关闭窗口
		/// </summary>
		private void OkButton_Click(object sender, System.EventArgs e)
		{
			// The condition must exist before Close, since the list reads it right after the modal
			// dialog returns.
			this.CreateQueryConditionString();
			this.Close();
		}

		private void JudgeQueryCondition_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Escape closes without calling CreateQueryConditionString.
			if(e.KeyCode == System.Windows.Forms.Keys.Escape)
			{
				this.Close();
			}
		}
	}
}
