/*
 * Collects a query condition for the GridList list window. The Default button resets the inputs
 * through InputControlResume. OK builds the condition through CreateQueryConditionString and
 * closes, and the caller reads QueryCondition after ShowDialog returns.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
//自定制类
using ZENLEREX.Win.UserControl;//用户自定制控件
using ZENLEREX.Win.Frm;//窗口基类->自定义
using ZENLEREX.Win.Common;//公共类
using System.Configuration;//读取.config参数
namespace ZENLEREX.Win.Frm.Design
{
	/// <summary>
	/// GridListQueryCondition 的摘要说明。
	/// </summary>
	public class GridListQueryCondition : ZENLEREX.Win.Frm.FrmQueryConditionInput
	{
		private System.ComponentModel.Container components = null;
		public GridListQueryCondition()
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
			// 
			// GridListQueryCondition
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.ClientSize = new System.Drawing.Size(346, 229);
			this.InputControlsStylesCode = "GridListQueryCondition";
			this.Name = "GridListQueryCondition";
			this.StateExplain = false;
			this.Text = "GridList注册信息_查询";
			this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.GridListQueryCondition_KeyUp);

		}
		#endregion

		#region button_click
		/// <summary>
		/// 默认按钮
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void DefaultButton_Click(object sender, System.EventArgs e)
		{
			//重新设置查注条件
			base.InputControlResume();
		}

		/// <summary>
		/// The condition is built before Close, so it is ready when the caller's ShowDialog
		/// returns.
		/// </summary>
		private void OkButton_Click(object sender, System.EventArgs e)
		{
			base.CreateQueryConditionString();
			this.Close();
		}
		#endregion

		/// <summary>
		/// Escape closes without building a condition, so the caller gets whatever QueryCondition
		/// held before.
		/// </summary>
		private void GridListQueryCondition_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if(e.KeyCode==Keys.Escape)
			{
				this.Close();
			}
		}

	}
}
