/*
 * A query-condition dialog built on FrmQueryConditionInput. OK builds the condition string and
 * closes the dialog, and the Default button restores the input controls. ObjectList reads
 * QueryCondition from this dialog after ShowDialog returns.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using ZENLEREX.Win.UserControl;
using ZENLEREX.Win.Frm;

namespace ZENLEREX.Win.Frm.Design
{
	public class ObjectQueryCondition : FrmQueryConditionInput
	{
		private System.ComponentModel.Container	components = null;

		public ObjectQueryCondition()
		{
			InitializeComponent();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			this.DefaultButton.Name = "DefaultButton";
			this.DefaultButton.Click += new System.EventHandler(this.DefaultButton_Click);
			this.OkButton.Name = "OkButton";
			this.OkButton.Click += new System.EventHandler(this.OkButton_Click);

			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.ClientSize = new System.Drawing.Size(346, 229);
			this.InputControlsStylesCode = "ObjectQueryCondition";
			this.Name = "ObjectQueryCondition";
			this.StateExplain = false;
			this.Text = "Object注册信息_查询";
			this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.ObjectQueryCondition_KeyUp);

		}

		private void DefaultButton_Click(object sender, System.EventArgs e)
		{
			InputControlResume();
		}

		private void OkButton_Click(object sender, System.EventArgs e)
		{
			// The condition is built before Close so that it is ready when the caller's ShowDialog
			// returns.
			CreateQueryConditionString();
			Close();
		}

		private void ObjectQueryCondition_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			
		}
	}
}
