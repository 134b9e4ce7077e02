/*
 * Query-condition dialog that wires the inherited default and OK buttons, hides the default
 * button, and closes only after the inherited query-condition string is built successfully.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ZENLEREX.Win.Frm;
namespace ZENLEREX.Win.UserControl;

public class TaskCenterQC : FrmQueryConditionInput
{
	private Container components;

	public TaskCenterQC()
	{
		InitializeComponent();
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing && components != null)
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	private void InitializeComponent()
	{
		((Control)DefaultButton).Name = "DefaultButton";
		((Control)DefaultButton).Visible = false;
		((Control)DefaultButton).Click += new EventHandler(DefaultButton_Click);
		((Control)OkButton).Name = "OkButton";
		((Control)OkButton).Click += new EventHandler(OkButton_Click);
		AutoScaleBaseSize = new Size(6, 14);
		base.ClientSize = new Size(346, 229);
		base.InputControlsStylesCode = "TaskCenterQC_UserFunctionQuery";
		base.Name = "TaskCenterQc";
		base.StateExplain = false;
	}

	private void DefaultButton_Click(object sender, EventArgs e)
	{
		InputControlResume();
	}

	private void OkButton_Click(object sender, EventArgs e)
	{
		// On a false result the dialog stays open and nothing closes.
		if (CreateQueryConditionString())
		{
			Close();
		}
	}
}
