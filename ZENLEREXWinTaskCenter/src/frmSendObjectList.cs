/*
 * Lets the user pick mail recipients from a contact list. On load, the form asks the web service
 * for the "TaskCenter_SendObject" data and fills the left list with "name<email>" entries. Four
 * buttons move selected or all entries between the left list and the right recipient list. OK
 * extracts each right-hand address, joins them with commas into sEmails and closes. Cancel closes
 * without changing sEmails.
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
	/// frmSendObjectList 的摘要说明。
	/// </summary>
	public class frmSendObjectList : System.Windows.Forms.Form
	{
		private XPButton SelectButton;
		private XPButton DeleteButton;
		private XPButton SelectAllButton;
		private XPButton DeleteAllButton;
		private XPButton OkButton;
		private XPButton CancelOperationButton;
		private System.Windows.Forms.ListBox listboxSource;
		private System.Windows.Forms.ListBox listboxCollection;
		private System.Windows.Forms.ImageList imagelistButton;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;

		/// <summary>
		/// Holds the result of OK. For entries "A&lt;a@x&gt;" and "B&lt;b@y&gt;" it becomes
		/// "a@x,b@y"; otherwise it keeps its earlier value, initially empty.
		/// </summary>
		public string sEmails = "";

		public frmSendObjectList()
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
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(frmSendObjectList));
			this.listboxSource = new System.Windows.Forms.ListBox();
			this.listboxCollection = new System.Windows.Forms.ListBox();
			this.DeleteAllButton = new ZENLEREX.Win.UserControl.XPButton();
			this.imagelistButton = new System.Windows.Forms.ImageList(this.components);
			this.SelectAllButton = new ZENLEREX.Win.UserControl.XPButton();
			this.DeleteButton = new ZENLEREX.Win.UserControl.XPButton();
			this.SelectButton = new ZENLEREX.Win.UserControl.XPButton();
			this.OkButton = new ZENLEREX.Win.UserControl.XPButton();
			this.CancelOperationButton = new ZENLEREX.Win.UserControl.XPButton();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// listboxSource
			// 
			this.listboxSource.BackColor = System.Drawing.SystemColors.HighlightText;
			this.listboxSource.ForeColor = System.Drawing.SystemColors.WindowText;
			this.listboxSource.ItemHeight = 12;
			this.listboxSource.Location = new System.Drawing.Point(8, 26);
			this.listboxSource.Name = "listboxSource";
			this.listboxSource.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
			this.listboxSource.Size = new System.Drawing.Size(170, 160);
			this.listboxSource.Sorted = true;
			this.listboxSource.TabIndex = 0;
			// 
			// listboxCollection
			// 
			this.listboxCollection.BackColor = System.Drawing.SystemColors.HighlightText;
			this.listboxCollection.ForeColor = System.Drawing.SystemColors.WindowText;
			this.listboxCollection.ItemHeight = 12;
			this.listboxCollection.Location = new System.Drawing.Point(262, 26);
			this.listboxCollection.Name = "listboxCollection";
			this.listboxCollection.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
			this.listboxCollection.Size = new System.Drawing.Size(170, 160);
			this.listboxCollection.Sorted = true;
			this.listboxCollection.TabIndex = 0;
			// 
			// DeleteAllButton
			// 
			this.DeleteAllButton.BtnShape = emunType.BtnShape.Rectangle;
			this.DeleteAllButton.BtnStyle = emunType.XPStyle.Default;
			this.DeleteAllButton.ImageIndex = 3;
			this.DeleteAllButton.ImageList = this.imagelistButton;
			this.DeleteAllButton.Location = new System.Drawing.Point(198, 134);
			this.DeleteAllButton.Name = "DeleteAllButton";
			this.DeleteAllButton.OperationState = 0;
			this.DeleteAllButton.Size = new System.Drawing.Size(45, 26);
			this.DeleteAllButton.StateAdd = false;
			this.DeleteAllButton.StateBrowse = false;
			this.DeleteAllButton.StateUpdate = false;
			this.DeleteAllButton.TabIndex = 3;
			this.DeleteAllButton.Click += new System.EventHandler(this.DeleteAllButton_Click);
			// 
			// imagelistButton
			// 
			this.imagelistButton.ImageSize = new System.Drawing.Size(16, 16);
			this.imagelistButton.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imagelistButton.ImageStream")));
			this.imagelistButton.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// SelectAllButton
			// 
			this.SelectAllButton.BtnShape = emunType.BtnShape.Rectangle;
			this.SelectAllButton.BtnStyle = emunType.XPStyle.Default;
			this.SelectAllButton.ImageIndex = 2;
			this.SelectAllButton.ImageList = this.imagelistButton;
			this.SelectAllButton.Location = new System.Drawing.Point(198, 102);
			this.SelectAllButton.Name = "SelectAllButton";
			this.SelectAllButton.OperationState = 0;
			this.SelectAllButton.Size = new System.Drawing.Size(45, 26);
			this.SelectAllButton.StateAdd = false;
			this.SelectAllButton.StateBrowse = false;
			this.SelectAllButton.StateUpdate = false;
			this.SelectAllButton.TabIndex = 2;
			this.SelectAllButton.Click += new System.EventHandler(this.SelectAllButton_Click);
			// 
			// DeleteButton
			// 
			this.DeleteButton.BtnShape = emunType.BtnShape.Rectangle;
			this.DeleteButton.BtnStyle = emunType.XPStyle.Default;
			this.DeleteButton.ImageIndex = 1;
			this.DeleteButton.ImageList = this.imagelistButton;
			this.DeleteButton.Location = new System.Drawing.Point(198, 70);
			this.DeleteButton.Name = "DeleteButton";
			this.DeleteButton.OperationState = 0;
			this.DeleteButton.Size = new System.Drawing.Size(45, 26);
			this.DeleteButton.StateAdd = false;
			this.DeleteButton.StateBrowse = false;
			this.DeleteButton.StateUpdate = false;
			this.DeleteButton.TabIndex = 1;
			this.DeleteButton.Click += new System.EventHandler(this.DeleteButton_Click);
			// 
			// SelectButton
			// 
			this.SelectButton.BtnShape = emunType.BtnShape.Rectangle;
			this.SelectButton.BtnStyle = emunType.XPStyle.Default;
			this.SelectButton.ImageIndex = 0;
			this.SelectButton.ImageList = this.imagelistButton;
			this.SelectButton.Location = new System.Drawing.Point(198, 46);
			this.SelectButton.Name = "SelectButton";
			this.SelectButton.OperationState = 0;
			this.SelectButton.Size = new System.Drawing.Size(45, 26);
			this.SelectButton.StateAdd = false;
			this.SelectButton.StateBrowse = false;
			this.SelectButton.StateUpdate = false;
			this.SelectButton.TabIndex = 0;
			this.SelectButton.Click += new System.EventHandler(this.SelectButton_Click);
			// 
			// OkButton
			// 
			this.OkButton.BtnShape = emunType.BtnShape.Rectangle;
			this.OkButton.BtnStyle = emunType.XPStyle.Default;
			this.OkButton.Location = new System.Drawing.Point(260, 192);
			this.OkButton.Name = "OkButton";
			this.OkButton.OperationState = 0;
			this.OkButton.Size = new System.Drawing.Size(77, 22);
			this.OkButton.StateAdd = false;
			this.OkButton.StateBrowse = false;
			this.OkButton.StateUpdate = false;
			this.OkButton.TabIndex = 3;
			this.OkButton.Text = "确定(&O)";
			this.OkButton.Click += new System.EventHandler(this.OkButton_Click);
			// 
			// CancelOperationButton
			// 
			this.CancelOperationButton.BtnShape = emunType.BtnShape.Rectangle;
			this.CancelOperationButton.BtnStyle = emunType.XPStyle.Default;
			this.CancelOperationButton.Location = new System.Drawing.Point(356, 192);
			this.CancelOperationButton.Name = "CancelOperationButton";
			this.CancelOperationButton.OperationState = 0;
			this.CancelOperationButton.Size = new System.Drawing.Size(77, 22);
			this.CancelOperationButton.StateAdd = false;
			this.CancelOperationButton.StateBrowse = false;
			this.CancelOperationButton.StateUpdate = false;
			this.CancelOperationButton.TabIndex = 4;
			this.CancelOperationButton.Text = "取消(&C)";
			this.CancelOperationButton.Click += new System.EventHandler(this.CancelOperationButton_Click);
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(8, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(48, 17);
			this.label1.TabIndex = 5;
			this.label1.Text = "联系人:";
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(262, 8);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(72, 17);
			this.label2.TabIndex = 6;
			this.label2.Text = "邮件收件人:";
			// 
			// frmSendObjectList
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(234)))), ((int)(((byte)(236)))), ((int)(((byte)(243)))));
			this.ClientSize = new System.Drawing.Size(440, 216);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.CancelOperationButton);
			this.Controls.Add(this.OkButton);
			this.Controls.Add(this.DeleteButton);
			this.Controls.Add(this.SelectAllButton);
			this.Controls.Add(this.DeleteAllButton);
			this.Controls.Add(this.SelectButton);
			this.Controls.Add(this.listboxSource);
			this.Controls.Add(this.listboxCollection);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MaximumSize = new System.Drawing.Size(462, 248);
			this.MinimizeBox = false;
            this.Name = "frmSendObjectList";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "选择收件人";
			this.Load += new System.EventHandler(this.frmSendObjectList_Load);
			this.ResumeLayout(false);

		}

		#endregion

		private void frmSendObjectList_Load(object sender, System.EventArgs e)
		{
			#region 为工具栏添加提示消息
			ToolTip ToolTipInformation = new ToolTip();
			ToolTipInformation.SetToolTip(SelectButton, "选择");
			ToolTipInformation.SetToolTip(DeleteButton,"删除");
			ToolTipInformation.SetToolTip(SelectAllButton, "全选");
			ToolTipInformation.SetToolTip(DeleteAllButton, "全删");
			#endregion

			#region 获得联系人和Email数据
			AccessDataSet ads = new AccessDataSet();
			DataSet indata = ads.CreatInDataSet("TaskCenter_SendObject");
			DataSet outdata = new DataSet();
			// On failure, the message is read from the first row of the returned "Exception" table
			// rather than "ReturnTable".
			if(StaticVariable.sZENLEREXWebService.Execute(indata ,out outdata))
			{
				DataTable outdt = outdata.Tables["ReturnTable"];
				for (int i = 0 ; i<outdt.Rows.Count;i++)
				{
					// Each entry is built as name<email>; OkButton_Click relies on this shape to
					// recover the address.
					listboxSource.Items.Add(outdt.Rows[i]["SendObjectName"].ToString() +"<" + outdt.Rows[i]["Email"].ToString() + ">");
				}
			}
			else
				MessageWindow.Show (outdata.Tables["Exception"].Rows[0]["Message"].ToString().Trim() ,StaticVariable.MessageBoxTitle , MessageBoxButtons.OK , MessageBoxIcon.Error );
			#endregion
		}

		/// <summary>
		/// 选择单条邮件收件人
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void SelectButton_Click(object sender, System.EventArgs e)
		{
			// Items are copied first and removed afterwards. Removal walks backwards because
			// removing an item also drops it from SelectedItems, which shrinks that collection.
			for (int i = 0; i <= listboxSource.SelectedItems.Count - 1;i++)
			{
				listboxCollection.Items.Add(listboxSource.SelectedItems[i]);
			}
			for (int i = listboxSource.SelectedItems.Count - 1; i >= 0;i--)
			{
				listboxSource.Items.Remove(listboxSource.SelectedItems[i]);
			}
		}
		/// <summary>
		/// 删除单条邮件收件人
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void DeleteButton_Click(object sender, System.EventArgs e)
		{
			for (int i = 0; i <= listboxCollection.SelectedItems.Count - 1;i++)
			{
				listboxSource.Items.Add(listboxCollection.SelectedItems[i]);
			}
			for (int i = listboxCollection.SelectedItems.Count - 1; i >= 0;i--)
			{
				listboxCollection.Items.Remove(listboxCollection.SelectedItems[i]);
			}
		}

		private void SelectAllButton_Click(object sender, System.EventArgs e)
		{
			// Both lists are Sorted, so moved entries fall into alphabetical order instead of
			// keeping their original sequence.
			for (int i = 0; i <= listboxSource.Items.Count - 1;i++)
			{
				listboxCollection.Items.Add(listboxSource.Items[i]);
			}
			listboxSource.Items.Clear();
		}

		private void DeleteAllButton_Click(object sender, System.EventArgs e)
		{
			for (int i = 0; i <= listboxCollection.Items.Count - 1;i++)
			{
				listboxSource.Items.Add(listboxCollection.Items[i]);
			}
			listboxCollection.Items.Clear();
		}

		private void CancelOperationButton_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		private void OkButton_Click(object sender, System.EventArgs e)
		{
			// With no recipients the form stays open and sEmails is left untouched.
			if (listboxCollection.Items.Count < 1) return;
			sEmails = "";
			string strEmail = "";
			for (int i = 0; i < listboxCollection.Items.Count; i++)
			{
				strEmail = listboxCollection.Items[i].ToString();
				// Drops everything up to and including the first "<". If there is no "<", IndexOf
				// gives -1, so nothing is removed.
				strEmail = strEmail.Remove(0,strEmail.IndexOf("<") + 1);
				sEmails =  sEmails + strEmail.Replace(">","") + ",";
			}
			// Strips the trailing comma. This cannot fail, since at least one entry was appended.
			sEmails = sEmails.Substring(0,sEmails.Length - 1);			
			this.Close();
		}
	}
}
