/*
 * Shows a source group's code, name and system code, takes a target code prefix and name from the
 * user, and sends a copy request to the server. The caller sets GropuCode, GropuName and
 * SystemCode before showing the form, and FrmCopyGroup_Load copies them into the boxes.
 * butCopy_Click checks the input, reads the form's values into a table and attaches it to a
 * "CopyInfo_CopyGroup" request set. It then runs that set through the shared web service. A
 * successful copy closes the form with DialogResult.OK, and the cancel button closes it with
 * Cancel.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;

using ZENLEREX.Win.Common;

namespace ZENLEREX.Win.Frm.Design
{
	/// <summary>
	/// Dialog that copies a group; the caller sets the three properties before showing it, and they
	/// fill the boxes on load.
	/// </summary>
	public class FrmCopyGroup : System.Windows.Forms.Form
	{
		private ZENLEREX.Win.UserControl.XPButton xpButton2;
		private ZENLEREX.Win.UserControl.MyInputText texCode;
		private ZENLEREX.Win.UserControl.MyInputText texName;
		private ZENLEREX.Win.UserControl.MyInputText texSys;
        private ZENLEREX.Win.UserControl.MyInputText texTargetCode;
		private ZENLEREX.Win.UserControl.MyInputText texTargetName;
		private ZENLEREX.Win.UserControl.XPButton butCopy;
    	/// <summary>
    	/// The load handler does not fill this box, so its value must come from the user, and it is
    	/// marked NotAllowEmpty.
    	/// </summary>
    	private ZENLEREX.Win.UserControl.MyInputText myInputText1;


		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Stays empty until the caller sets GropuCode, in which case the read-only source code box
		/// loads empty.
		/// </summary>
		private string _GropuCode = string.Empty;

		private string _GropuName = string.Empty;

		private string _SystemCode = string.Empty;


		public FrmCopyGroup()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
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

		private void InitializeComponent()
		{
            this.texCode = new ZENLEREX.Win.UserControl.MyInputText();
            this.butCopy = new ZENLEREX.Win.UserControl.XPButton();
            this.xpButton2 = new ZENLEREX.Win.UserControl.XPButton();
            this.texName = new ZENLEREX.Win.UserControl.MyInputText();
            this.texSys = new ZENLEREX.Win.UserControl.MyInputText();
            this.texTargetCode = new ZENLEREX.Win.UserControl.MyInputText();
            this.texTargetName = new ZENLEREX.Win.UserControl.MyInputText();
            this.myInputText1 = new ZENLEREX.Win.UserControl.MyInputText();
            this.SuspendLayout();            
            // 
            // texCode
            // 
            this.texCode.BackColor = System.Drawing.Color.Transparent;
            this.texCode.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(125)))), ((int)(((byte)(147)))), ((int)(((byte)(175)))));
            this.texCode.BorderStyle = System.Windows.Forms.ButtonBorderStyle.Inset;
            this.texCode.ConsultCode = "";
            this.texCode.ConsultParameter = null;
            this.texCode.ConsultSql = "";
            this.texCode.CopyData = true;
            this.texCode.DataType = 0;
            this.texCode.DecimalLength = 4;
            this.texCode.DefaultValue = "";
            this.texCode.ErrorMessageName = "";
            this.texCode.ExpressionCode = "";
            this.texCode.FieldName = "GroupInputCode";
            this.texCode.HelpButton = false;
            this.texCode.HelpButtonEnabled = false;
            this.texCode.InputAllChar = false;
            this.texCode.IntLength = 7;
            this.texCode.LabelAlign = true;
            this.texCode.LabelText = "源组编码:";
            this.texCode.Location = new System.Drawing.Point(38, 6);
            this.texCode.MaxLength = 32767;
            this.texCode.MaxLimit = 0;
            this.texCode.MaxValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.texCode.MinLimit = 0;
            this.texCode.MinValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.texCode.MoveFocus = "";
            this.texCode.Multiline = false;
            this.texCode.Name = "texCode";
            this.texCode.NotAllowEmpty = true;
            this.texCode.OperationState = 0;
            this.texCode.PasswordChar = '\0';
            this.texCode.Positive = true;
            this.texCode.QueryConnectionType = 0;
            this.texCode.ReadOnly = true;
            this.texCode.ReadOnlyBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(223)))), ((int)(((byte)(227)))), ((int)(((byte)(239)))));
            this.texCode.ReferenceFieldName = "";
            this.texCode.ReferenceMerge = false;
            this.texCode.Resume = true;
            this.texCode.ReturnData = true;
            this.texCode.ReturnNull = false;
            this.texCode.ShowDefaultValue = false;
            this.texCode.ShowValidityMessage = true;
            this.texCode.Size = new System.Drawing.Size(234, 20);
            this.texCode.StateAdd = false;
            this.texCode.StateUpdate = false;
            this.texCode.TabIndex = 10;
            this.texCode.TextBoxEnabled = true;
            this.texCode.TextBoxReadOnly = true;
            this.texCode.TextBoxText = "";
            this.texCode.ValidityCheckCode = "";
            this.texCode.ValidityCheckParameter = null;
            this.texCode.ValidityCheckSql = "";
            this.texCode.ValidityValue = "";
            this.texCode.ZeroClear = true;
            // 
            // butCopy
            // 
            this.butCopy.BtnShape = ZENLEREX.Win.UserControl.emunType.BtnShape.Rectangle;
            this.butCopy.BtnStyle = ZENLEREX.Win.UserControl.emunType.XPStyle.Default;
            this.butCopy.DialogResult = System.Windows.Forms.DialogResult.None;
            this.butCopy.Location = new System.Drawing.Point(98, 148);
            this.butCopy.Name = "butCopy";
            this.butCopy.OperationState = 0;
            this.butCopy.Size = new System.Drawing.Size(80, 22);
            this.butCopy.StateAdd = false;
            this.butCopy.StateBrowse = false;
            this.butCopy.StateUpdate = false;
            this.butCopy.TabIndex = 3;
            this.butCopy.Text = "复制(&D)";
            this.butCopy.Click += new System.EventHandler(this.butCopy_Click);
            // 
            // xpButton2
            // 
            this.xpButton2.BtnShape = ZENLEREX.Win.UserControl.emunType.BtnShape.Rectangle;
            this.xpButton2.BtnStyle = ZENLEREX.Win.UserControl.emunType.XPStyle.Default;
            this.xpButton2.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.xpButton2.Location = new System.Drawing.Point(194, 148);
            this.xpButton2.Name = "xpButton2";
            this.xpButton2.OperationState = 0;
            this.xpButton2.Size = new System.Drawing.Size(80, 22);
            this.xpButton2.StateAdd = false;
            this.xpButton2.StateBrowse = false;
            this.xpButton2.StateUpdate = false;
            this.xpButton2.TabIndex = 4;
            this.xpButton2.Text = "取消(Q)";
            // 
            // texName
            // 
            this.texName.BackColor = System.Drawing.Color.Transparent;
            this.texName.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(125)))), ((int)(((byte)(147)))), ((int)(((byte)(175)))));
            this.texName.BorderStyle = System.Windows.Forms.ButtonBorderStyle.Inset;
            this.texName.ConsultCode = "";
            this.texName.ConsultParameter = null;
            this.texName.ConsultSql = "";
            this.texName.CopyData = true;
            this.texName.DataType = 0;
            this.texName.DecimalLength = 4;
            this.texName.DefaultValue = "";
            this.texName.ErrorMessageName = "";
            this.texName.ExpressionCode = "";
            this.texName.FieldName = "SourceName";
            this.texName.HelpButton = false;
            this.texName.HelpButtonEnabled = true;
            this.texName.InputAllChar = false;
            this.texName.IntLength = 7;
            this.texName.LabelAlign = true;
            this.texName.LabelText = "源组名称:";
            this.texName.Location = new System.Drawing.Point(38, 50);
            this.texName.MaxLength = 32767;
            this.texName.MaxLimit = 0;
            this.texName.MaxValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.texName.MinLimit = 0;
            this.texName.MinValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.texName.MoveFocus = "";
            this.texName.Multiline = false;
            this.texName.Name = "texName";
            this.texName.NotAllowEmpty = true;
            this.texName.OperationState = 0;
            this.texName.PasswordChar = '\0';
            this.texName.Positive = true;
            this.texName.QueryConnectionType = 0;
            this.texName.ReadOnly = false;
            this.texName.ReadOnlyBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(223)))), ((int)(((byte)(227)))), ((int)(((byte)(239)))));
            this.texName.ReferenceFieldName = "";
            this.texName.ReferenceMerge = false;
            this.texName.Resume = true;
            this.texName.ReturnData = true;
            this.texName.ReturnNull = false;
            this.texName.ShowDefaultValue = false;
            this.texName.ShowValidityMessage = true;
            this.texName.Size = new System.Drawing.Size(234, 20);
            this.texName.StateAdd = false;
            this.texName.StateUpdate = false;
            this.texName.TabIndex = 15;
            this.texName.TextBoxEnabled = true;
            this.texName.TextBoxReadOnly = false;
            this.texName.TextBoxText = "";
            this.texName.ValidityCheckCode = "";
            this.texName.ValidityCheckParameter = null;
            this.texName.ValidityCheckSql = "";
            this.texName.ValidityValue = "";
            this.texName.ZeroClear = true;
            // 
            // texSys
            // 
            this.texSys.BackColor = System.Drawing.Color.Transparent;
            this.texSys.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(125)))), ((int)(((byte)(147)))), ((int)(((byte)(175)))));
            this.texSys.BorderStyle = System.Windows.Forms.ButtonBorderStyle.Inset;
            this.texSys.ConsultCode = "";
            this.texSys.ConsultParameter = null;
            this.texSys.ConsultSql = "";
            this.texSys.CopyData = true;
            this.texSys.DataType = 0;
            this.texSys.DecimalLength = 4;
            this.texSys.DefaultValue = "";
            this.texSys.ErrorMessageName = "";
            this.texSys.ExpressionCode = "";
            this.texSys.FieldName = "TargetSys";
            this.texSys.HelpButton = false;
            this.texSys.HelpButtonEnabled = true;
            this.texSys.InputAllChar = false;
            this.texSys.IntLength = 7;
            this.texSys.LabelAlign = true;
            this.texSys.LabelText = "目标系统:";
            this.texSys.Location = new System.Drawing.Point(38, 74);
            this.texSys.MaxLength = 32767;
            this.texSys.MaxLimit = 0;
            this.texSys.MaxValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.texSys.MinLimit = 0;
            this.texSys.MinValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.texSys.MoveFocus = "";
            this.texSys.Multiline = false;
            this.texSys.Name = "texSys";
            this.texSys.NotAllowEmpty = true;
            this.texSys.OperationState = 0;
            this.texSys.PasswordChar = '\0';
            this.texSys.Positive = true;
            this.texSys.QueryConnectionType = 0;
            this.texSys.ReadOnly = false;
            this.texSys.ReadOnlyBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(223)))), ((int)(((byte)(227)))), ((int)(((byte)(239)))));
            this.texSys.ReferenceFieldName = "";
            this.texSys.ReferenceMerge = false;
            this.texSys.Resume = true;
            this.texSys.ReturnData = true;
            this.texSys.ReturnNull = false;
            this.texSys.ShowDefaultValue = false;
            this.texSys.ShowValidityMessage = true;
            this.texSys.Size = new System.Drawing.Size(234, 20);
            this.texSys.StateAdd = false;
            this.texSys.StateUpdate = false;
            this.texSys.TabIndex = 0;
            this.texSys.TextBoxEnabled = true;
            this.texSys.TextBoxReadOnly = false;
            this.texSys.TextBoxText = "";
            this.texSys.ValidityCheckCode = "";
            this.texSys.ValidityCheckParameter = null;
            this.texSys.ValidityCheckSql = "";
            this.texSys.ValidityValue = "";
            this.texSys.ZeroClear = true;
            // 
            // texTargetCode
            // 
            this.texTargetCode.BackColor = System.Drawing.Color.Transparent;
            this.texTargetCode.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(125)))), ((int)(((byte)(147)))), ((int)(((byte)(175)))));
            this.texTargetCode.BorderStyle = System.Windows.Forms.ButtonBorderStyle.Inset;
            this.texTargetCode.ConsultCode = "";
            this.texTargetCode.ConsultParameter = null;
            this.texTargetCode.ConsultSql = "";
            this.texTargetCode.CopyData = true;
            this.texTargetCode.DataType = 0;
            this.texTargetCode.DecimalLength = 4;
            this.texTargetCode.DefaultValue = "";
            this.texTargetCode.ErrorMessageName = "";
            this.texTargetCode.ExpressionCode = "";
            this.texTargetCode.FieldName = "TargetCode";
            this.texTargetCode.HelpButton = false;
            this.texTargetCode.HelpButtonEnabled = true;
            this.texTargetCode.InputAllChar = false;
            this.texTargetCode.IntLength = 7;
            this.texTargetCode.LabelAlign = true;
            this.texTargetCode.LabelText = "目标组编码前缀:";
            this.texTargetCode.Location = new System.Drawing.Point(1, 96);
            this.texTargetCode.MaxLength = 32767;
            this.texTargetCode.MaxLimit = 0;
            this.texTargetCode.MaxValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.texTargetCode.MinLimit = 0;
            this.texTargetCode.MinValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.texTargetCode.MoveFocus = "";
            this.texTargetCode.Multiline = false;
            this.texTargetCode.Name = "texTargetCode";
            this.texTargetCode.NotAllowEmpty = true;
            this.texTargetCode.OperationState = 0;
            this.texTargetCode.PasswordChar = '\0';
            this.texTargetCode.Positive = true;
            this.texTargetCode.QueryConnectionType = 0;
            this.texTargetCode.ReadOnly = false;
            this.texTargetCode.ReadOnlyBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(223)))), ((int)(((byte)(227)))), ((int)(((byte)(239)))));
            this.texTargetCode.ReferenceFieldName = "";
            this.texTargetCode.ReferenceMerge = false;
            this.texTargetCode.Resume = true;
            this.texTargetCode.ReturnData = true;
            this.texTargetCode.ReturnNull = false;
            this.texTargetCode.ShowDefaultValue = false;
            this.texTargetCode.ShowValidityMessage = true;
            this.texTargetCode.Size = new System.Drawing.Size(271, 20);
            this.texTargetCode.StateAdd = false;
            this.texTargetCode.StateUpdate = false;
            this.texTargetCode.TabIndex = 1;
            this.texTargetCode.TextBoxEnabled = true;
            this.texTargetCode.TextBoxReadOnly = false;
            this.texTargetCode.TextBoxText = "";
            this.texTargetCode.ValidityCheckCode = "";
            this.texTargetCode.ValidityCheckParameter = null;
            this.texTargetCode.ValidityCheckSql = "";
            this.texTargetCode.ValidityValue = "";
            this.texTargetCode.ZeroClear = true;
            // 
            // texTargetName
            // 
            this.texTargetName.BackColor = System.Drawing.Color.Transparent;
            this.texTargetName.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(125)))), ((int)(((byte)(147)))), ((int)(((byte)(175)))));
            this.texTargetName.BorderStyle = System.Windows.Forms.ButtonBorderStyle.Inset;
            this.texTargetName.ConsultCode = "";
            this.texTargetName.ConsultParameter = null;
            this.texTargetName.ConsultSql = "";
            this.texTargetName.CopyData = true;
            this.texTargetName.DataType = 0;
            this.texTargetName.DecimalLength = 4;
            this.texTargetName.DefaultValue = "";
            this.texTargetName.ErrorMessageName = "";
            this.texTargetName.ExpressionCode = "";
            this.texTargetName.FieldName = "TargetName";
            this.texTargetName.HelpButton = false;
            this.texTargetName.HelpButtonEnabled = true;
            this.texTargetName.InputAllChar = false;
            this.texTargetName.IntLength = 7;
            this.texTargetName.LabelAlign = true;
            this.texTargetName.LabelText = "目标组名称:";
            this.texTargetName.Location = new System.Drawing.Point(26, 118);
            this.texTargetName.MaxLength = 32767;
            this.texTargetName.MaxLimit = 0;
            this.texTargetName.MaxValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.texTargetName.MinLimit = 0;
            this.texTargetName.MinValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.texTargetName.MoveFocus = "";
            this.texTargetName.Multiline = false;
            this.texTargetName.Name = "texTargetName";
            this.texTargetName.NotAllowEmpty = true;
            this.texTargetName.OperationState = 0;
            this.texTargetName.PasswordChar = '\0';
            this.texTargetName.Positive = true;
            this.texTargetName.QueryConnectionType = 0;
            this.texTargetName.ReadOnly = false;
            this.texTargetName.ReadOnlyBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(223)))), ((int)(((byte)(227)))), ((int)(((byte)(239)))));
            this.texTargetName.ReferenceFieldName = "";
            this.texTargetName.ReferenceMerge = false;
            this.texTargetName.Resume = true;
            this.texTargetName.ReturnData = true;
            this.texTargetName.ReturnNull = false;
            this.texTargetName.ShowDefaultValue = false;
            this.texTargetName.ShowValidityMessage = true;
            this.texTargetName.Size = new System.Drawing.Size(246, 20);
            this.texTargetName.StateAdd = false;
            this.texTargetName.StateUpdate = false;
            this.texTargetName.TabIndex = 2;
            this.texTargetName.TextBoxEnabled = true;
            this.texTargetName.TextBoxReadOnly = false;
            this.texTargetName.TextBoxText = "";
            this.texTargetName.ValidityCheckCode = "";
            this.texTargetName.ValidityCheckParameter = null;
            this.texTargetName.ValidityCheckSql = "";
            this.texTargetName.ValidityValue = "";
            this.texTargetName.ZeroClear = true;
            // 
            // myInputText1
            // 
            this.myInputText1.BackColor = System.Drawing.Color.Transparent;
            this.myInputText1.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(125)))), ((int)(((byte)(147)))), ((int)(((byte)(175)))));
            this.myInputText1.BorderStyle = System.Windows.Forms.ButtonBorderStyle.Inset;
            this.myInputText1.ConsultCode = "";
            this.myInputText1.ConsultParameter = null;
            this.myInputText1.ConsultSql = "";
            this.myInputText1.CopyData = true;
            this.myInputText1.DataType = 0;
            this.myInputText1.DecimalLength = 4;
            this.myInputText1.DefaultValue = "";
            this.myInputText1.ErrorMessageName = "";
            this.myInputText1.ExpressionCode = "";
            this.myInputText1.FieldName = "SourceCode";
            this.myInputText1.HelpButton = false;
            this.myInputText1.HelpButtonEnabled = true;
            this.myInputText1.InputAllChar = false;
            this.myInputText1.IntLength = 7;
            this.myInputText1.LabelAlign = true;
            this.myInputText1.LabelText = "源组编码前缀:";
            this.myInputText1.Location = new System.Drawing.Point(13, 28);
            this.myInputText1.MaxLength = 32767;
            this.myInputText1.MaxLimit = 0;
            this.myInputText1.MaxValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.myInputText1.MinLimit = 0;
            this.myInputText1.MinValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.myInputText1.MoveFocus = "";
            this.myInputText1.Multiline = false;
            this.myInputText1.Name = "myInputText1";
            this.myInputText1.NotAllowEmpty = true;
            this.myInputText1.OperationState = 0;
            this.myInputText1.PasswordChar = '\0';
            this.myInputText1.Positive = true;
            this.myInputText1.QueryConnectionType = 0;
            this.myInputText1.ReadOnly = false;
            this.myInputText1.ReadOnlyBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(223)))), ((int)(((byte)(227)))), ((int)(((byte)(239)))));
            this.myInputText1.ReferenceFieldName = "";
            this.myInputText1.ReferenceMerge = false;
            this.myInputText1.Resume = true;
            this.myInputText1.ReturnData = true;
            this.myInputText1.ReturnNull = false;
            this.myInputText1.ShowDefaultValue = false;
            this.myInputText1.ShowValidityMessage = true;
            this.myInputText1.Size = new System.Drawing.Size(259, 20);
            this.myInputText1.StateAdd = false;
            this.myInputText1.StateUpdate = false;
            this.myInputText1.TabIndex = 16;
            this.myInputText1.TextBoxEnabled = true;
            this.myInputText1.TextBoxReadOnly = false;
            this.myInputText1.TextBoxText = "";
            this.myInputText1.ValidityCheckCode = "";
            this.myInputText1.ValidityCheckParameter = null;
            this.myInputText1.ValidityCheckSql = "";
            this.myInputText1.ValidityValue = "";
            this.myInputText1.ZeroClear = true;
            // 
            // FrmCopyGroup
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
            this.CancelButton = this.xpButton2;
            this.ClientSize = new System.Drawing.Size(298, 174);
            this.Controls.Add(this.texTargetName);
            this.Controls.Add(this.texTargetCode);
            this.Controls.Add(this.texSys);
            this.Controls.Add(this.texName);
            this.Controls.Add(this.xpButton2);
            this.Controls.Add(this.butCopy);
            this.Controls.Add(this.texCode);
            this.Controls.Add(this.myInputText1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmCopyGroup";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "复制组";
            this.Load += new System.EventHandler(this.FrmCopyGroup_Load);
            this.ResumeLayout(false);

		}

		#region 属性
		
		public string GropuCode
		{
			get
			{
				return _GropuCode;
			}
			set
			{
				_GropuCode = value;
			}
		}

		public string GropuName
		{
			get
			{
				return _GropuName;
			}
			set
			{
				_GropuName = value;
			}
		}

		public string SystemCode
		{
			get
			{
				return _SystemCode;
			}
			set
			{
				_SystemCode = value;
			}
		}
		#endregion


		private void FrmCopyGroup_Load(object sender, System.EventArgs e)
		{
			// The properties are read only here, so values set after the form has loaded never
			// reach the boxes.
			texCode.Text = GropuCode;
			texName.Text = GropuName;
			texSys.Text = SystemCode;
			// Suggests a target prefix from the system code; for system code "HR" the box starts
			// as "HR_".
			texTargetCode.Text = SystemCode + "_";
		}

		/// <summary>
		/// 复制
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void butCopy_Click(object sender, System.EventArgs e)
		{
			#region 检测输入是否合法
			//初始化公共类对象
			CommonProcess comm = new CommonProcess();
			// Stops here when the form's input check fails, so nothing is sent to the server.
			if(!comm.DataValidity(this))			//检测输入是否合法
				return;
			#endregion 

			#region 数据集任务初始化
			// The request set is created for the "CopyInfo_CopyGroup" task; the gathered form
			// values are attached to it below.
			DataSet dataset = new AccessDataSet().CreatInDataSet("CopyInfo_CopyGroup");
			DataSet rdataset = comm.GetData(this, "BaseSetDataTable");

			// The table is found by the same name passed to GetData.
			DataTable table = rdataset.Tables["BaseSetDataTable"];

			// A DataTable can belong to only one DataSet, so it must be removed from the returned
			// set before it is added to the request set; adding it first would throw.
			rdataset.Tables.Remove(table);

			dataset.Tables.Add(table);
			#endregion 

			#region 执行与反馈服务器端修改是否成功
			DataSet msg = null;
			// Execute reports success as its result, and on failure msg holds the server's reply.
			if(StaticVariable.sZENLEREXWebService.Execute(dataset, out msg))
			{
				MessageWindow.Show("复制成功！", StaticVariable.MessageBoxTitle ,MessageBoxButtons.OK, MessageBoxIcon.Information);
				// DialogResult OK lets the caller tell a finished copy apart from a cancel.
				this.DialogResult = System.Windows.Forms.DialogResult.OK;
				Close();
			}
			else
			{
	            // On failure the message is read from the first row of the "Exception" table in
	            // the server's reply.
	            MessageWindow.Show(msg.Tables["Exception"].Rows[0]["Message"].ToString().Trim(), StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			// The request set is disposed on both outcomes, after Close on success.
			dataset.Dispose(); 
			#endregion
		}

	}
}
