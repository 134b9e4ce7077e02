/*
 * An input form for system exception settings built on FrmRowInput, offering Save and Exit toolbar
 * buttons plus Escape to close. Saving validates the data, sends GetBillData to the server save
 * operation named in InitializeComponent, and reports either success or the first message in the
 * returned "Exception" table.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Data;

using ZENLEREX.Win.UserControl;
using ZENLEREX.Win.Frm;
using ZENLEREX.Win.Common;

namespace ZENLEREX.Win.Frm.Design
{
	public class SystemException : FrmRowInput
	{
		private System.Windows.Forms.ToolBarButton SaveButton;
		private System.Windows.Forms.ToolBarButton toolBarButton1;
		private System.Windows.Forms.ToolBarButton ExitButton;

		/// <summary>
		/// 必需的设计器变量。
		/// </summary>
		private System.ComponentModel.Container components = null;

		public SystemException()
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
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows 窗体设计器生成的代码
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(SystemException));
			this.SaveButton = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton1 = new System.Windows.Forms.ToolBarButton();
			this.ExitButton = new System.Windows.Forms.ToolBarButton();
			this.imageListBase.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListBase.ImageStream")));
			this.toolBarBase.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
                                                                                           this.SaveButton,
                                                                                           this.toolBarButton1,
                                                                                           this.ExitButton});
			this.toolBarBase.Name = "toolBarBase";
			this.toolBarBase.Size = new System.Drawing.Size(678, 43);
			this.toolBarBase.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBarBase_ButtonClick);
			// 
			// SaveButton
			// 
			this.SaveButton.ImageIndex = 2;
			this.SaveButton.Tag = "SaveButton";
			this.SaveButton.Text = "保存";
			// 
			// toolBarButton1
			// 
			this.toolBarButton1.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// ExitButton
			// 
			this.ExitButton.ImageIndex = 13;
			this.ExitButton.Tag = "ExitButton";
			this.ExitButton.Text = "退出";
			// 
			// SystemException
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.ClientSize = new System.Drawing.Size(624, 357);
			this.InputTextStylesCode = "SystemException";
			this.Name = "SystemException";
			this.QueryReturnTableName = "MainReturnTable";
			this.ServerQueryOperationObjectCode = "SystemException_Query";
			this.ServerSaveOperationObjectCode = "SystemException_Save";
			this.Text = "系统异常信息设置";
			this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.SystemException_KeyUp);

		}
		#endregion

		/// <summary>
		/// Dispatches on the Tag strings set in InitializeComponent, and separators with no tag
		/// return early.
		/// </summary>
		private void toolBarBase_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			if(e.Button.Tag == null ) return;
			switch (e.Button.Tag.ToString())
			{
				case "SaveButton":
					SaveButtonOperation();
					break;
				case "ExitButton":
					Close();
					break;
			}
		}

		private void SaveButtonOperation()					//执行保存操作
		{
			// When validation fails, nothing is sent to the server.
			if(!BillDataValidity()) return;

			DataSet MsgDataSet;
			DataSet SaveDataSet = GetBillData;

			// On failure, the message comes from row 0 of the "Exception" table in MsgDataSet and
			// is trimmed before it is shown.
			if(SaveOperation(ServerSaveOperationObjectCode,SaveDataSet,out MsgDataSet))
				MessageWindow.Show("数据已保存完毕！",StaticVariable.MessageBoxTitle,MessageBoxButtons.OK);
			else
				MessageWindow.Show(MsgDataSet.Tables["Exception"].Rows[0]["Message"].ToString().Trim(),StaticVariable.MessageBoxTitle,MessageBoxButtons.OK,MessageBoxIcon.Error);
		}

		private void SystemException_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if(e.KeyCode == Keys.Escape)
				Close();
		}
	}
}
