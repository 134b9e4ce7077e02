/*
 * Lists GroupInput registration records in a maximized grid and opens the edit and query dialogs
 * for them. When the form loads, it shows the query-condition dialog and runs the query with the
 * result. Toolbar clicks are dispatched by each button's Tag string, and the F3, F4 and Escape
 * keys lead into the same private operations. These open FrmControlEdit with an operation state, a
 * copy flag and the current QueryReturnTable. Modify, browse and copy take their condition from
 * the grid's current row, while add needs no row.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using ZENLEREX.Win.Common;
using ZENLEREX.Win.UserControl;
using ZENLEREX.Data;

namespace ZENLEREX.Win.Frm.Design
{
	public class FrmControlList : FrmList
	{
		private System.Windows.Forms.ToolBarButton AddButton;
		private System.Windows.Forms.ToolBarButton UpdateButton;
		private System.Windows.Forms.ToolBarButton DelButton;
		private System.Windows.Forms.ToolBarButton ExitButton;
		private System.Windows.Forms.ToolBarButton CopyButton;
		private System.Windows.Forms.ToolBarButton RefreshButton;
		private System.Windows.Forms.ToolBarButton SysHelpButton;
		private System.Windows.Forms.ToolBarButton toolBarButton5;
		private System.Windows.Forms.ToolBarButton toolBarButton4;
		private System.Windows.Forms.ToolBarButton BrowseButton;
		private System.Windows.Forms.ToolBarButton QueryButton;
		private System.ComponentModel.IContainer components;

		public FrmControlList()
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

		private void InitializeComponent()
		{
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FrmControlList));
            this.CopyButton = new System.Windows.Forms.ToolBarButton();
            this.AddButton = new System.Windows.Forms.ToolBarButton();
            this.UpdateButton = new System.Windows.Forms.ToolBarButton();
            this.DelButton = new System.Windows.Forms.ToolBarButton();
            this.toolBarButton5 = new System.Windows.Forms.ToolBarButton();
            this.RefreshButton = new System.Windows.Forms.ToolBarButton();
            this.toolBarButton4 = new System.Windows.Forms.ToolBarButton();
            this.SysHelpButton = new System.Windows.Forms.ToolBarButton();
            this.ExitButton = new System.Windows.Forms.ToolBarButton();
            this.BrowseButton = new System.Windows.Forms.ToolBarButton();
            this.QueryButton = new System.Windows.Forms.ToolBarButton();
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
            this.UpdateButton,
            this.DelButton,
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
            // UpdateButton
            //
            this.UpdateButton.ImageIndex = 4;
            this.UpdateButton.Tag = "UpdateButton";
            this.UpdateButton.Text = "修改";
            //
            // DelButton
            //
            this.DelButton.ImageIndex = 5;
            this.DelButton.Tag = "DelButton";
            this.DelButton.Text = "删除";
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
            // FrmControlList
            //
            this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
            this.BrowseQueryConditionColmnsCode = "GroupInputCode";
            this.ClientSize = new System.Drawing.Size(592, 323);
            this.InputControlsStylesCode = "GroupInputList";
            this.Name = "FrmControlList";
            this.ServerDelOperationObjectCode = "GroupInput_DeleteOperation";
            this.ServerQueryOperationObjectCode = "GroupInput_ConditionQueryOperation ";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "GroupInput注册信息设置";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FrmControlList_KeyDown);
            this.Load += new System.EventHandler(this.FrmControlList_Load);
            ((System.ComponentModel.ISupportInitialize)(this.BrowseRowQueryCondition)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridQuery1)).EndInit();

        }

		#region 成员函数

		//新增操作
		private void AddRowOperation()
		{
			// The list is disabled while the modal add form is open and enabled again after
			// ShowDialog returns; add passes state 0 and no row condition.
			this.Enabled=false;
			FrmControlEdit frm=new FrmControlEdit();
			frm.QueryData=QueryReturnTable;
			frm.OperationState=0;
			frm.ShowDialog(this);			
			this.Enabled=true;
		}
		//浏览行操作
		private void BrowseRowOperation(int OperationState,bool Copy)
		{
			// Nothing opens when the grid holds only its fixed rows or the cursor sits on the last
			// fixed row; with one fixed row, Count 1 or Row 0 both return here.
			if(this.gridQuery1.Rows.Count==this.gridQuery1.Rows.Fixed || this.gridQuery1.Row==this.gridQuery1.Rows.Fixed-1)
				return;
			FrmControlEdit frm=new FrmControlEdit();
			// The row condition is updated from the grid before it is handed to the edit form.
			this.UpdateBrowseRowQueryCondition();
			frm.Copy=Copy;
			frm.QueryCondition=BrowseRowQueryCondition;
			frm.OperationState=OperationState;			
			frm.QueryData=QueryReturnTable;
			frm.ShowDialog(this);			
		}

		//执行查询条件操作
		private void QueryButtonOperation(bool bShowDialog)
		{
			
			// With the dialog, its condition replaces the stored one; without it, as for refresh,
			// the last condition is reused, and a null condition skips the query.
			if(bShowDialog)
			{
				FrmControlQueryCondition QueryConditionFrm=new FrmControlQueryCondition();
				QueryConditionFrm.ShowDialog();
				this.QueryCondition=QueryConditionFrm.QueryCondition;
			}
			if(this.QueryCondition!=null)
				this.QueryOperation();
		}
		#endregion


		#region 窗体控制函数
		/// <summary>
		/// 响应的是浏览按扭
		/// </summary>
		private void gridBaseSetQuery_DoubleClick(object sender, System.EventArgs e)
		{
			// Double-click opens the current row in state 1, the same as the Update button and F4.
			BrowseRowOperation(1,false);			
		}

		
		
		/// <summary>
		/// 响应工具栏的按扭操作
		/// </summary>
		private void BaseSettoolBar_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			//记录按扭
			if(e.Button.Tag==null)
				return;
			
			// Case labels match the Tag strings set in InitializeComponent; separators carry no
			// Tag and return above. Copy opens the row in state 0 with Copy set, update in state 1
			// and browse in state 2.
			switch(e.Button.Tag.ToString())
			{
				case "CopyButton"://复制
				{					
					this.BrowseRowOperation(0,true);
					break;
				}
				case "AddButton"://增加
					this.AddRowOperation();					
					break;
				case "UpdateButton"://修改
					this.BrowseRowOperation(1,false);
					break;
				case "BrowseButton"://浏览
					this.BrowseRowOperation(2,false);
					break;
				case "DelButton"://删除
					DeleteOperation();
					break;
				case "RefreshButton"://刷新
					QueryButtonOperation(false);
					break;
				case "SysHelpButton"://帮助
					MessageWindow.Show("调用系统帮助信息！",StaticVariable.MessageBoxTitle,MessageBoxButtons.OK,MessageBoxIcon.Information);  
					break;
				case "ExitButton"://退出
					this.Close();
					break;
				case "QueryButton"://查询
					QueryButtonOperation(true);
					break;
			}
		
		}
	
		/// <summary>
		/// 键盘响应函数
		/// </summary>
		private void FrmControlList_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			switch(e.KeyCode)
			{	
				case Keys.F3://新增
					AddRowOperation();
					break;
				case Keys.F4://修改
					BrowseRowOperation(1,false);
					break;
				case Keys.Escape://关闭
					this.Close();
					break;
			}
		}

		/// <summary>
		/// 装载函数
		/// </summary>
		private void FrmControlList_Load(object sender, System.EventArgs e)
		{
			QueryButtonOperation(true);
		}
	
		#endregion

	}
}
