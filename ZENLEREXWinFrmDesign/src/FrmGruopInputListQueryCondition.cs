/*
 * Query-condition dialog for the group input list. It maps its input columns Item, Condition,
 * Connection and Keyword to field, comparison, logical connective and value. Default restores the
 * inputs, OK builds the condition string, and Escape closes. The list form reads QueryCondition
 * after the dialog closes.
 */
namespace ZENLEREX.Win.Frm.Design
{
	using System;
	using System.ComponentModel;
	using System.Windows.Forms;
    using ZENLEREX.Win.Common;
    using ZENLEREX.Win.Frm;

	public class FrmGruopInputListQueryCondition : ZENLEREX.Win.Frm.FrmQueryConditionInput
	{
		/// <summary>
		/// 必需的设计器变量。
		/// </summary>
		private System.ComponentModel.Container components = null;

		public FrmGruopInputListQueryCondition()
		{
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
		private void InitializeComponent()
		{
			this.DefaultButton.Name = "DefaultButton";
			this.DefaultButton.Click += new System.EventHandler(this.DefaultButton_Click);
			this.OkButton.Name = "OkButton";
			this.OkButton.Click += new System.EventHandler(this.OkButton_Click);
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.ClientSize = new System.Drawing.Size(346, 229);
			this.FieldColName = "Item";
			this.InputControlsStylesCode = "GroupInputListQueryCondition";
			this.LogisticConnectionTypeColName = "Connection";
			this.Name = "FrmGruopInputListQueryCondition";
			this.QueryConnectionTypeColName = "Condition";
			this.StateExplain = false;
			this.Text = "GroupInputList注册信息_查询";
			this.ValueColName = "Keyword";
			this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.FrmGruopInputListQueryCondition_KeyUp);

		}
		#endregion
        //  默认查询条件
        private void DefaultButton_Click(object sender, System.EventArgs e)
        {
            InputControlResume();
        }
        //  创建查询条件
        private void OkButton_Click(object sender, System.EventArgs e)
        {
            // The dialog closes only when the condition string is built, so invalid input keeps it
            // open for correction.
            if (CreateQueryConditionString())
            {
                Close();
            }
        }

		private void FrmGruopInputListQueryCondition_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Escape)
				Close();
		}
	}
}
