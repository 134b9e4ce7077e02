/*
 * Lists interface info records in the inherited query grid and routes toolbar clicks, grid
 * double-clicks and shortcut keys to add, copy, browse, delete, query and refresh actions. On load
 * it opens an InterfaceInfoQc dialog and stores the condition that dialog holds in QueryCondition.
 * If that condition is not null, it runs the base QueryOperation. Row actions call
 * UpdateBrowseRowQueryCondition first, which is configured with column code InterfaceCode. Then
 * they open an InterfaceInfoBill dialog with that condition, the list's QueryReturnTable as
 * QueryData, and an OperationState of 0 for new or copy, 1 for edit and 2 for browse.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using ZENLEREX.Win.Common;
using ZENLEREX.Win.UserControl;
using ZENLEREX.Win.Frm;


namespace ZENLEREX.Win.Frm.Design
{
	/// <summary>
	/// InterfaceInfoList 的摘要说明。
	/// </summary>
	public class InterfaceInfoList : ZENLEREX.Win.Frm.FrmList
	{
		/// <summary>
		/// The click handler identifies each button by its Tag string, not by these fields, so a
		/// renamed Tag must also be renamed in the switch.
		/// </summary>
		private System.Windows.Forms.ToolBarButton AddButton;
		private System.Windows.Forms.ToolBarButton ExitButton;
		private System.Windows.Forms.ToolBarButton CopyButton;
		private System.Windows.Forms.ToolBarButton RefreshButton;
		private System.Windows.Forms.ToolBarButton SysHelpButton;
		/// <summary>
		/// These two buttons are separators and have no Tag, so clicks on them are ignored.
		/// </summary>
		private System.Windows.Forms.ToolBarButton toolBarButton5;
		private System.Windows.Forms.ToolBarButton toolBarButton4;
		private System.Windows.Forms.ToolBarButton BrowseButton;
		private System.Windows.Forms.ToolBarButton QueryButton;
		private System.Windows.Forms.ToolBarButton DeleteButton;
		/// <summary> 
		/// 必需的设计器变量。
		/// </summary>
		private System.ComponentModel.IContainer components;

		public InterfaceInfoList()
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
		/// 设计器支持所需的方法 - 不要使用代码编辑器 
		/// 修改此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(InterfaceInfoList));
			this.CopyButton = new System.Windows.Forms.ToolBarButton();
			this.AddButton = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton5 = new System.Windows.Forms.ToolBarButton();
			this.RefreshButton = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton4 = new System.Windows.Forms.ToolBarButton();
			this.SysHelpButton = new System.Windows.Forms.ToolBarButton();
			this.ExitButton = new System.Windows.Forms.ToolBarButton();
			this.BrowseButton = new System.Windows.Forms.ToolBarButton();
			this.QueryButton = new System.Windows.Forms.ToolBarButton();
			this.DeleteButton = new System.Windows.Forms.ToolBarButton();
			((System.ComponentModel.ISupportInitialize)(this.BrowseRowQueryCondition)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gridQuery1)).BeginInit();
			// 
			// gridQuery1
			// 
			this.gridQuery1.Name = "gridQuery1";
			this.gridQuery1.Rows.Count = 2;
			this.gridQuery1.DoubleClick += new System.EventHandler(this.gridBaseSetQuery_DoubleClick);
			// 
			// toolBarBase
			// 
			this.toolBarBase.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
																						   this.CopyButton,
																						   this.AddButton,
																						   this.DeleteButton,
																						   this.BrowseButton,
																						   this.toolBarButton5,
																						   this.QueryButton,
																						   this.RefreshButton,
																						   this.toolBarButton4,
																						   this.SysHelpButton,
																						   this.ExitButton});
			this.toolBarBase.Name = "toolBarBase";
			this.toolBarBase.Size = new System.Drawing.Size(1152, 43);
			this.toolBarBase.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.BaseSettoolBar_ButtonClick);
			// 
			// imageListBase
			// 
			this.imageListBase.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListBase.ImageStream")));
			// 
			// TitleBar
			// 
			this.TitleBar.Name = "TitleBar";
			// 
			// CopyButton
			// 
			this.CopyButton.ImageIndex = 7;
			this.CopyButton.Tag = "CopyButton";
			this.CopyButton.Text = "复制";
			this.CopyButton.ToolTipText = "通过复制当前记录内容来新增一条记录";
			// 
			// AddButton
			// 
			this.AddButton.ImageIndex = 3;
			this.AddButton.Tag = "AddButton";
			this.AddButton.Text = "新增";
			// 
			// toolBarButton5
			// 
			this.toolBarButton5.Pushed = true;
			this.toolBarButton5.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// RefreshButton
			// 
			this.RefreshButton.ImageIndex = 8;
			this.RefreshButton.Tag = "RefreshButton";
			this.RefreshButton.Text = "刷新";
			// 
			// toolBarButton4
			// 
			this.toolBarButton4.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// SysHelpButton
			// 
			this.SysHelpButton.ImageIndex = 9;
			this.SysHelpButton.Tag = "SysHelpButton";
			this.SysHelpButton.Text = "帮助";
			// 
			// ExitButton
			// 
			this.ExitButton.ImageIndex = 10;
			this.ExitButton.Tag = "ExitButton";
			this.ExitButton.Text = "退出";
			// 
			// BrowseButton
			// 
			this.BrowseButton.ImageIndex = 6;
			this.BrowseButton.Tag = "BrowseButton";
			this.BrowseButton.Text = "浏览";
			// 
			// QueryButton
			// 
			this.QueryButton.ImageIndex = 11;
			this.QueryButton.Tag = "QueryButton";
			this.QueryButton.Text = "查询";
			this.QueryButton.ToolTipText = "查询";
			// 
			// DeleteButton
			// 
			this.DeleteButton.ImageIndex = 5;
			this.DeleteButton.Tag = "DeleteButton";
			this.DeleteButton.Text = "删除";
			this.DeleteButton.ToolTipText = "删除";
			// 
			// InterfaceInfoList
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.BrowseQueryConditionColmnsCode = "InterfaceCode";
			this.ClientSize = new System.Drawing.Size(592, 323);
			this.InputControlsStylesCode = "InterfaceInfoList";
			this.IsMdiContainer = true;
			this.Name = "InterfaceInfoList";
			this.QueryReturnTableName = "ReturnTable";
			this.ServerDelOperationObjectCode = "InterfaceInfo_Delete";
			this.ServerQueryOperationObjectCode = "InterfaceInfo_ConditionQuery";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "接口信息列表";
			this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
			this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.InterfaceInfoList_KeyUp);
			this.Load += new System.EventHandler(this.Model_OrderBillList_Load);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Model_OrderBillList_KeyDown);
			this.Controls.SetChildIndex(this.TitleBar, 0);
			this.Controls.SetChildIndex(this.gridQuery1, 0);
			((System.ComponentModel.ISupportInitialize)(this.BrowseRowQueryCondition)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gridQuery1)).EndInit();

		}
		#endregion
		/// <summary>
		/// 载入时弹出查询窗口
		/// </summary>
		private void Model_OrderBillList_Load(object sender, System.EventArgs e)
		{
			// Passing true shows the condition dialog before any data is loaded; if the dialog
			// leaves QueryCondition null, the grid stays unqueried.
			this.QueryButtonOperation(true);
		}		
		
		/// <summary>
		/// 添加接口信息
		/// </summary>
		private void AddRowOperation()
		{			
			// Refreshes the base browse-row condition before the dialog opens, even though a new
			// record does not use a row key.
			this.UpdateBrowseRowQueryCondition();

			InterfaceInfoBill Model_OrderBill = new InterfaceInfoBill();
			Model_OrderBill.QueryCondition = this.BrowseRowQueryCondition;
			Model_OrderBill.QueryData = this.QueryReturnTable;
			// State 0 opens the bill as a new, empty record.
			Model_OrderBill.OperationState = 0;
			Model_OrderBill.ShowDialog();
		}

		/// <summary>
		/// 浏览接口信息
		/// </summary>
		private void BrowseRowOperation(int OperationState,bool Copy)
		{	
            // Stops when the grid holds only fixed header rows, or when the current row is the
            // last fixed row; with Rows.Fixed = 1 that is Rows.Count == 1 or Row == 0, so no
            // dialog opens without a data row selected.
            if(gridQuery1.Rows.Count==gridQuery1.Rows.Fixed||gridQuery1.Row==gridQuery1.Rows.Fixed-1)
            {
                return;
            }


            InterfaceInfoBill Model_OrderBill = new InterfaceInfoBill();
	
			// This must run before BrowseRowQueryCondition is handed over, so the dialog receives
			// the selected row's condition rather than a stale one.
			base.UpdateBrowseRowQueryCondition();
			Model_OrderBill.Copy = Copy;
			Model_OrderBill.QueryCondition= this.BrowseRowQueryCondition;
			Model_OrderBill.OperationState = OperationState;
			Model_OrderBill.QueryData = this.QueryReturnTable;
			Model_OrderBill.ShowDialog();
		}
	
		/// <summary>
		/// 查询功能
		/// </summary>
		/// <param name="bShowDialog">是否弹出查询窗口</param>
		private void QueryButtonOperation(bool bShowDialog)
		{
			// Refresh passes false, which reuses the last stored condition without showing the
			// dialog.
			if (bShowDialog)
			{
				InterfaceInfoQc Model_OrderBillQueryCondition=new InterfaceInfoQc();

				Model_OrderBillQueryCondition.ShowDialog();
				// Overwrites the stored condition with whatever the dialog holds when it closes.
				this.QueryCondition=Model_OrderBillQueryCondition.QueryCondition;	
			}
			if(this.QueryCondition != null)
			{
				this.QueryOperation();
			}			
		}

		/// <summary>
		/// 双击行浏览该记录
		/// </summary>
		private void gridBaseSetQuery_DoubleClick(object sender, System.EventArgs e)
		{
		    BrowseRowOperation(2,false);
		}		

		/// <summary>
		/// ToolBar事件
		/// </summary>
		private void BaseSettoolBar_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
            // Separator buttons have no Tag; a Tag that matches no case label does nothing.
            if (e.Button.Tag == null)
            {
                return;
            }
            string sTag;
            sTag = e.Button.Tag.ToString();

            switch (sTag)
            {
                case "CopyButton":
                    // Copy opens the selected record in new-record state 0 with Copy set, so its
                    // values can seed a new entry.
                    this.BrowseRowOperation(0, true);
                    break;
                case "AddButton":
                    this.AddRowOperation();
                    break;
                case "DeleteButton":
                    this.DeleteOperation();
                    break;
                case "BrowseButton":
                    this.BrowseRowOperation(2,false);
                    break;
                case "RefreshButton":
                    this.QueryButtonOperation(false);
                    break;
                // Help only shows a fixed message box.
                case "SysHelpButton":
                    //系统帮助
                    MessageWindow.Show("调用系统帮助信息!", ZENLEREX.Win.Common.StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    break;
                case "ExitButton":
                    this.Close();
                    break;
                case "QueryButton":
                    this.QueryButtonOperation(true);
                    break;
            }
		}

		/// <summary>
		/// 快捷键处理
		/// </summary>
		private void Model_OrderBillList_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{		
			// KeyDown handles F3, F4 and Escape, and KeyUp handles the Ctrl combinations, Insert
			// and Delete. F4 opens the row in edit state 1, while double-click and the Browse
			// button use view state 2.
			switch(e.KeyCode)
			{
				case System.Windows.Forms.Keys.F3:
					this.AddRowOperation();	//新增
					break;
				case System.Windows.Forms.Keys.F4:
					this.BrowseRowOperation(1,false);	//修改
					break;
				case System.Windows.Forms.Keys.Escape:
					this.Close();	//退出
					break;
			}		
		}

		/// <summary>
		/// 快捷键处理
		/// </summary>
		private void InterfaceInfoList_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if(e.Control)
			{		
				switch(e.KeyCode)
				{
					case System.Windows.Forms.Keys.C:
						this.BrowseRowOperation(0,true);	//复制
						break;
					case System.Windows.Forms.Keys.X:
						this.BrowseRowOperation(1,false);	//修改
						break;
					case System.Windows.Forms.Keys.F:
						this.QueryButtonOperation(true);	//查询
						break;
				}			
			}
					
			// Insert and Delete are tested apart from the Ctrl check, so Ctrl+Delete also deletes.
			if(e.KeyCode == System.Windows.Forms.Keys.Insert)
			{
				this.AddRowOperation();		
			}

			if(e.KeyCode == System.Windows.Forms.Keys.Delete)
			{
				this.DeleteOperation();	
			}
		}
	}
}
