/*
 * Dialog that asks for a system number and a MoveOrAdd choice and builds the query condition when
 * OK is pressed. OK copies both choices into fields, and the caller reads them back through the
 * two getters after the dialog closes. Closing with Escape skips that copy and leaves an empty
 * code and false.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using ZENLEREX.Win.UserControl;
using ZENLEREX.Win.Common;

namespace ZENLEREX.Win.Frm.Design
{
	/// <summary>
	/// MenuSetQc 的摘要说明。
	/// </summary>
	public class MenuSetQc :  FrmQueryConditionInput
	{
    /// <summary>
    /// Set only by OK; stays false otherwise.
    /// </summary>
    private bool _GetMoveOption;
		private System.ComponentModel.Container components = null;
    private string _GetSystemCode = string.Empty;
    public MenuSetQc()
		{
			// 该调用是 Windows 窗体设计器所必需的。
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
			// MenuSetQc
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.ClientSize = new System.Drawing.Size(346, 229);
			this.InputControlsStylesCode = "MenuSetQc";
			this.Name = "MenuSetQc";
			this.StateExplain = false;
			this.Text = "选择系统名称";
			this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.MenuSetQc_KeyUp);
			this.Activated += new System.EventHandler(this.MenuSetQc_Activated);

		}
		#endregion

    #region 属性
    /// <summary>
    /// 得到系统代码
    /// </summary>
    public string GetSystemCode
    {
      get { return this._GetSystemCode; }
    }

    /// <summary>
    /// 移动还是复制Or
    /// </summary>
    public bool GetMoveOption
    {
      get { return this._GetMoveOption; }
    }
    #endregion

    #region 方法

		/// <summary>
		/// 恢复默认值方法
		/// </summary>
		private void DefaultButton_Click(object sender, EventArgs e)
		{
			// Restores the inputs to their defaults and leaves the dialog open.
			this.InputControlResume();
		}
		/// <summary>
		/// 确定方法
		/// </summary>
		private void OkButton_Click(object sender, EventArgs e)
		{
			//产生查询条件
			this.CreateQueryConditionString();
      // Both values are captured before Close so the getters still return them after the dialog is
      // gone.
      this._GetSystemCode=((MyInputText)this.FindControl("SysNumber")).TextBoxText;
      this._GetMoveOption=((InputCheckBox)this.FindControl("MoveOrAdd")).Checked;

			this.Close(); ; //关闭本窗体
		}

    #endregion

		/// <summary>
		/// Every activation puts focus back in the system number box.
		/// </summary>
		private void MenuSetQc_Activated(object sender, System.EventArgs e)
		{
			((MyInputText)this.FindControl("SysNumber")).Focus();
		}

		private void MenuSetQc_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Escape)
				this.Close();
		}
	}
}
