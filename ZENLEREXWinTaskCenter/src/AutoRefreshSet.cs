/*
 * Shows a small fixed dialog where the user turns auto refresh on or off and sets an interval in
 * minutes, then saves the choice through the web service. The caller fills the two public fields,
 * and Load copies them into the controls. Toggling the check box enables the interval box, or
 * clears and disables it. OK validates the input, sends a one-row table under the command
 * "TaskCenter_UpdateRefreshFlag" and writes the result back to the fields. Cancel only closes.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using ZENLEREX.Win.Common;

namespace ZENLEREX.Win.UserControl
{
	/// <summary>
	/// AutoRefreshSet 的摘要说明。
	/// </summary>
	public class AutoRefreshSet : System.Windows.Forms.Form
	{
		/// <summary>
		/// Integer-only input (up to 7 digits, positive), with label1 beside it showing the unit as
		/// minutes.
		/// </summary>
		private MyInputText RefreshInterval;
		private XPButton CancelOperationButton;
		private XPButton OkButton;
		private System.Windows.Forms.Label label1;
		private InputCheckBox AutoRefreshFlag;
		/// <summary>
		/// 设计器支持所需的变量
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Callers set these two fields before showing the dialog, because Load copies them into
		/// the controls; they change only after the service accepts the save.
		/// </summary>
		public bool bAutoRefreshFlag = false;
		public int iRefreshInterval = 0;

		public AutoRefreshSet()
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
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(AutoRefreshSet));
            this.AutoRefreshFlag = new ZENLEREX.Win.UserControl.InputCheckBox();
            this.RefreshInterval = new ZENLEREX.Win.UserControl.MyInputText();
            this.CancelOperationButton = new ZENLEREX.Win.UserControl.XPButton();
            this.OkButton = new ZENLEREX.Win.UserControl.XPButton();
            this.label1 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // AutoRefreshFlag
            // 
            this.AutoRefreshFlag.BackColor = System.Drawing.Color.Transparent;
            this.AutoRefreshFlag.CopyData = true;
            this.AutoRefreshFlag.DefaultValue = "";
            this.AutoRefreshFlag.FieldName = "AutoRefreshFlag";
            this.AutoRefreshFlag.Location = new System.Drawing.Point(13, 5);
            this.AutoRefreshFlag.MoveFocus = "";
            this.AutoRefreshFlag.Name = "AutoRefreshFlag";
            this.AutoRefreshFlag.OperationState = 0;
            this.AutoRefreshFlag.QueryConnectionType = 0;
            this.AutoRefreshFlag.ReferenceFieldName = "AutoRefreshFlag";
            this.AutoRefreshFlag.ReturnData = true;
            this.AutoRefreshFlag.Size = new System.Drawing.Size(85, 24);
            this.AutoRefreshFlag.StateAdd = false;
            this.AutoRefreshFlag.StateUpdate = false;
            this.AutoRefreshFlag.TabIndex = 1;
            this.AutoRefreshFlag.Text = "自动刷新";
            this.AutoRefreshFlag.CheckedChanged += new System.EventHandler(this.AutoRefreshFlag_CheckedChanged);
            // 
            // RefreshInterval
            // 
            this.RefreshInterval.BackColor = System.Drawing.Color.Transparent;
            this.RefreshInterval.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(125)))), ((int)(((byte)(147)))), ((int)(((byte)(175)))));
            this.RefreshInterval.BorderStyle = System.Windows.Forms.ButtonBorderStyle.Solid;
            this.RefreshInterval.ConsultCode = "";
            this.RefreshInterval.ConsultParameter = null;
            this.RefreshInterval.ConsultSql = "";
            this.RefreshInterval.CopyData = true;
            this.RefreshInterval.DataType = ZENLEREX.Win.Common.emunDataType.Int;
            this.RefreshInterval.DecimalLength = 4;
            this.RefreshInterval.DefaultValue = "";
            this.RefreshInterval.ErrorMessageName = "";
            this.RefreshInterval.ExpressionCode = "";
            this.RefreshInterval.FieldName = "RefreshInterval";
            this.RefreshInterval.HelpButton = false;
            this.RefreshInterval.HelpButtonEnabled = true;
            this.RefreshInterval.InputAllChar = false;
            this.RefreshInterval.IntLength = 7;
            this.RefreshInterval.LabelAlign = true;
            this.RefreshInterval.LabelText = "自动刷新间隔:";
            this.RefreshInterval.Location = new System.Drawing.Point(8, 32);
            this.RefreshInterval.MaxLength = 32767;
            this.RefreshInterval.MaxLimit = 0;
            this.RefreshInterval.MaxValue = new System.Decimal(new int[] {
                                                                             0,
                                                                             0,
                                                                             0,
                                                                             0});
            this.RefreshInterval.MinLimit = 0;
            this.RefreshInterval.MinValue = new System.Decimal(new int[] {
                                                                             0,
                                                                             0,
                                                                             0,
                                                                             0});
            this.RefreshInterval.MoveFocus = "";
            this.RefreshInterval.Multiline = false;
            this.RefreshInterval.Name = "RefreshInterval";
            this.RefreshInterval.NotAllowEmpty = false;
            this.RefreshInterval.OperationState = 0;
            this.RefreshInterval.PasswordChar = '\0';
            this.RefreshInterval.Positive = true;
            this.RefreshInterval.QueryConnectionType = 0;
            this.RefreshInterval.ReadOnly = false;
            this.RefreshInterval.ReadOnlyBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(223)))), ((int)(((byte)(227)))), ((int)(((byte)(239)))));
            this.RefreshInterval.ReferenceFieldName = "RefreshInterval";
            this.RefreshInterval.ReferenceMerge = true;
            this.RefreshInterval.Resume = true;
            this.RefreshInterval.ReturnData = true;
            this.RefreshInterval.ReturnNull = false;
            this.RefreshInterval.ShowDefaultValue = false;
            this.RefreshInterval.ShowValidityMessage = true;
            this.RefreshInterval.Size = new System.Drawing.Size(152, 24);
            this.RefreshInterval.StateAdd = false;
            this.RefreshInterval.StateUpdate = false;
            this.RefreshInterval.TabIndex = 4;
            this.RefreshInterval.TextBoxEnabled = true;
            this.RefreshInterval.TextBoxReadOnly = false;
            this.RefreshInterval.TextBoxText = "0";
            this.RefreshInterval.ValidityCheckCode = "";
            this.RefreshInterval.ValidityCheckParameter = null;
            this.RefreshInterval.ValidityCheckSql = "";
            this.RefreshInterval.ValidityValue = "";
            this.RefreshInterval.ZeroClear = true;
            // 
            // CancelOperationButton
            // 
            this.CancelOperationButton.BtnShape = emunType.BtnShape.Rectangle;
            this.CancelOperationButton.BtnStyle = emunType.XPStyle.Default;
            this.CancelOperationButton.Location = new System.Drawing.Point(136, 64);
            this.CancelOperationButton.Name = "CancelOperationButton";
            this.CancelOperationButton.OperationState = 0;
            this.CancelOperationButton.Size = new System.Drawing.Size(77, 22);
            this.CancelOperationButton.StateAdd = false;
            this.CancelOperationButton.StateBrowse = false;
            this.CancelOperationButton.StateUpdate = false;
            this.CancelOperationButton.TabIndex = 6;
            this.CancelOperationButton.Text = "取消(&C)";
            this.CancelOperationButton.Click += new System.EventHandler(this.CancelOperationButton_Click);
            // 
            // OkButton
            // 
            this.OkButton.BtnShape = emunType.BtnShape.Rectangle;
            this.OkButton.BtnStyle = emunType.XPStyle.Default;
            this.OkButton.Location = new System.Drawing.Point(56, 64);
            this.OkButton.Name = "OkButton";
            this.OkButton.OperationState = 0;
            this.OkButton.Size = new System.Drawing.Size(77, 22);
            this.OkButton.StateAdd = false;
            this.OkButton.StateBrowse = false;
            this.OkButton.StateUpdate = false;
            this.OkButton.TabIndex = 5;
            this.OkButton.Text = "确定(&O)";
            this.OkButton.Click += new System.EventHandler(this.OkButton_Click);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(164, 37);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(32, 16);
            this.label1.TabIndex = 7;
            this.label1.Text = "分钟";
            // 
            // AutoRefreshSet
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(234)))), ((int)(((byte)(236)))), ((int)(((byte)(243)))));
            this.ClientSize = new System.Drawing.Size(218, 88);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.CancelOperationButton);
            this.Controls.Add(this.OkButton);
            this.Controls.Add(this.RefreshInterval);
            this.Controls.Add(this.AutoRefreshFlag);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AutoRefreshSet";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "自动刷新设置";
            this.Load += new System.EventHandler(this.AutoRefreshSet_Load);
            this.ResumeLayout(false);

        }
		#endregion

		/// <summary>
		/// Closes without touching the public fields, so the caller keeps its earlier values.
		/// </summary>
		private void CancelOperationButton_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		private void AutoRefreshFlag_CheckedChanged(object sender, System.EventArgs e)
		{
			if(AutoRefreshFlag.Checked)
			{
				// Re-enables the box but keeps its text, which is empty after an uncheck:
				// unchecking and rechecking, then pressing OK, brings up the empty-interval
				// warning.
				RefreshInterval.TextBoxEnabled = true;
				RefreshInterval.TextBoxEnabled = true;
				this.Refresh();
			}
			else
			{
				// Clearing the box means OK stores an interval of 0 whenever auto refresh is off.
				RefreshInterval.TextBoxText = "";
				RefreshInterval.TextBoxEnabled = false;
				this.Refresh();
			}
		}

		private void OkButton_Click(object sender, System.EventArgs e)
		{
			if(AutoRefreshFlag.Checked)
			{
				// Only checked when auto refresh is on; with it off an empty or zero interval is
				// allowed and saved as 0.
				if(RefreshInterval.TextBoxText == "" || RefreshInterval.TextBoxText == "0")
				{
					MessageWindow.Show ("\"自动刷新间隔\"不能为空或等于0！",StaticVariable.MessageBoxTitle , MessageBoxButtons.OK , MessageBoxIcon.Information );
					return;
				}
			}

			// One row holds the flag as 1 or 0, the interval in minutes and the current user's
			// code.
			DataTable indt = new DataTable("CommandData");
			indt.Columns.Add("AutoRefreshFlag",System.Type.GetType("System.Int32"));
			indt.Columns.Add("RefreshInterval",System.Type.GetType("System.Int32"));
			indt.Columns.Add("UserCode");
			DataRow dr = indt.NewRow();
			dr["AutoRefreshFlag"] = AutoRefreshFlag.Checked ? 1 : 0;
			// An empty box is sent as 0, since Convert.ToInt32 would throw on an empty string.
			dr["RefreshInterval"] = RefreshInterval.TextBoxText == "" ? 0 : Convert.ToInt32(RefreshInterval.TextBoxText);
			dr["UserCode"] = StaticVariable.OperationUserCode;
			indt.Rows.Add(dr);

			AccessDataSet ads = new AccessDataSet();
			// The command DataSet comes from CreatInDataSet, and the table above is appended to it
			// before Execute.
			DataSet indata = ads.CreatInDataSet("TaskCenter_UpdateRefreshFlag");
			indata.Tables.Add(indt);
			DataSet outdata = new DataSet();
			// On failure the fields keep their previous values and the dialog still closes, so the
			// caller sees no change.
			if(StaticVariable.sZENLEREXWebService.Execute(indata ,out outdata))
			{
				bAutoRefreshFlag = AutoRefreshFlag.Checked;
				// Uses the same conversion as the row, so "15" stores 15 and the fields match what
				// was sent.
				iRefreshInterval = RefreshInterval.TextBoxText == "" ? 0 : Convert.ToInt32(RefreshInterval.TextBoxText);
			}
			else
				MessageWindow.Show (outdata.Tables["Exception"].Rows[0]["Message"].ToString().Trim() ,StaticVariable.MessageBoxTitle , MessageBoxButtons.OK , MessageBoxIcon.Error );
			
			this.Close();
		}

		private void AutoRefreshSet_Load(object sender, System.EventArgs e)
		{
			// Setting Checked can raise CheckedChanged, which clears the box when unchecked, so
			// the interval text has to be written after it.
			AutoRefreshFlag.Checked = bAutoRefreshFlag;
			RefreshInterval.TextBoxText = iRefreshInterval.ToString();
			// Disables the box directly, which matters when Checked keeps its value and
			// CheckedChanged does not run.
			if(!bAutoRefreshFlag)
				RefreshInterval.TextBoxEnabled = false;
		}
	}
}
