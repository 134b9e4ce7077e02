/*
 * Lists ComboBox registration records in a grid and opens ComboBoxEdit or ComboBoxQueryCondition
 * for each action. Toolbar buttons, double-click and keyboard shortcuts all lead into
 * AddRowOperation, BrowseRowOperation, DeleteOperation or QueryButtonOperation. Each edit dialog
 * gets QueryReturnTable as QueryData so that a save can refresh this list's data. Dialogs opened
 * on an existing row also get BrowseRowQueryCondition, refreshed just before they open. Loading
 * the form opens the query dialog at once.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Resources;
using ZENLEREX.Win.Common;
using ZENLEREX.Win.UserControl;
using C1.Win.C1FlexGrid;

namespace ZENLEREX.Win.Frm.Design
{
	public class ComboBoxList : FrmList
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
		private System.ComponentModel.IContainer components;	//必需的设计器变量。

		public ComboBoxList()
		{
			//
			// Windows Form 设计器支持的必需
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

		#region 组件设计器生成的代码
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ComboBoxList));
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
			//CopyButton
			// 
			this.CopyButton.ImageIndex = 7;
			this.CopyButton.Tag = "CopyButton";
			this.CopyButton.Text = "复制";
			this.CopyButton.ToolTipText = "通过复制当前记录内容来新增一条记录";			
			// 
			//AddButton
			// 
			this.AddButton.ImageIndex = 3;
			this.AddButton.Tag = "AddButton";
			this.AddButton.Text = "新增";
			// 
			//UpdateButton
			// 
			this.UpdateButton.ImageIndex = 4;
			this.UpdateButton.Tag = "UpdateButton";
			this.UpdateButton.Text = "修改";
			// 
			//DelButton
			// 
			this.DelButton.ImageIndex = 5;
			this.DelButton.Tag = "DelButton";
			this.DelButton.Text = "删除";
			// 
			//toolBarButton5
			// 
			this.toolBarButton5.Pushed = true;
			this.toolBarButton5.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			//RefreshButton
			// 
			this.RefreshButton.ImageIndex = 8;
			this.RefreshButton.Tag = "RefreshButton";
			this.RefreshButton.Text = "刷新";										
			// 
			//toolBarButton4
			// 
			this.toolBarButton4.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			//SysHelpButton
			// 
			this.SysHelpButton.ImageIndex = 9;
			this.SysHelpButton.Tag = "SysHelpButton";
			this.SysHelpButton.Text = "帮助";
			// 
			//ExitButton
			// 
			this.ExitButton.ImageIndex = 10;
			this.ExitButton.Tag = "ExitButton";
			this.ExitButton.Text = "退出";
			// 
			//BrowseButton
			// 
			this.BrowseButton.ImageIndex = 6;
			this.BrowseButton.Tag = "BrowseButton";
			this.BrowseButton.Text = "浏览";
			// 
			//QueryButton
			// 
			this.QueryButton.ImageIndex = 11;
			this.QueryButton.Tag = "QueryButton";
			this.QueryButton.Text = "查询";
			this.QueryButton.ToolTipText = "查询";
			// 
			// ComboBoxList
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.BrowseQueryConditionColmnsCode  = "HelpCode";
			this.ClientSize = new System.Drawing.Size(592, 323);
			this.InputControlsStylesCode = "ComboBoxList";
			this.Name = "ComboBoxList";
			this.ServerDelOperationObjectCode = "ComboBox_DeleteOperation";
			this.ServerQueryOperationObjectCode  = "ComboBox_ConditionQueryOperation ";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "ComboBox注册信息设置";
			this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
			this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.ComboBoxList_KeyUp);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ComboBoxList_KeyDown);
			this.Load += new System.EventHandler(this.ComboBoxList_Load);
			((System.ComponentModel.ISupportInitialize)(this.BrowseRowQueryCondition)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gridQuery1)).EndInit();

		}
		#endregion

		#region 添加
		/// <summary>
		/// 添加一条记录
		/// </summary>
		private void AddRowOperation()
		{
			ComboBoxEdit EditForm_Temp = new ComboBoxEdit();
			EditForm_Temp.QueryData = this.QueryReturnTable;
            
			// A new record needs no QueryCondition, because ComboBoxEdit loads data only in states
			// 1 and 2 or when Copy is set.
			EditForm_Temp.OperationState = 0;
			EditForm_Temp.ShowDialog();
		}
		#endregion

		#region 浏览	
		/// <summary>
		/// 浏览
		/// </summary>
		private void BrowseRowOperation(int OperationState , bool Copy)
		{			
			// There is nothing to open when the grid holds only fixed rows or the cursor sits on
			// the last fixed row. With one fixed row, a Count of 1 or a Row of 0 both return here.
			if(gridQuery1.Rows.Count == gridQuery1.Rows.Fixed || gridQuery1.Row == gridQuery1.Rows.Fixed - 1)
				return;
			ComboBoxEdit EditForm_Temp = new ComboBoxEdit();		
			// The condition is refreshed before it is handed over, since the dialog reads the
			// record with it in its Load handler.
			UpdateBrowseRowQueryCondition();
			EditForm_Temp.Copy = Copy;
			EditForm_Temp.QueryCondition = this.BrowseRowQueryCondition;
			EditForm_Temp.OperationState = OperationState;
			EditForm_Temp.QueryData = this.QueryReturnTable;
			EditForm_Temp.ShowDialog();					
		}		
		#endregion		

		#region 刷新
		/// <summary>
		/// 刷新
		/// </summary>
		private void QueryButtonOperation(bool bShowDialog)
		{
			// With bShowDialog false this is the refresh path: it reruns QueryOperation with the
			// condition already held. After the dialog, a null QueryCondition skips the query.
			if(bShowDialog)
			{
				ComboBoxQueryCondition QueryConditionForm_Temp = new ComboBoxQueryCondition();
				QueryConditionForm_Temp.ShowDialog();
				QueryCondition = QueryConditionForm_Temp.QueryCondition;
			}			
			if(QueryCondition != null)
				QueryOperation();
		}
		#endregion

		#region 事件			
		private void gridBaseSetQuery_DoubleClick(object sender, System.EventArgs e)
		{
			BrowseRowOperation(1 , false);
		}

		private void BaseSettoolBar_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			// Buttons without a Tag, such as the two separators, are ignored. The case strings
			// must match the Tags set in InitializeComponent.
			if(e.Button.Tag == null)
				return;
			switch(e.Button.Tag.ToString())
			{					
				case "CopyButton":
					// Copy opens the selected record in add mode (0) with Copy set, so saving
					// inserts a new record built from the loaded values.
					BrowseRowOperation(0 , true);
					break;
				case "AddButton":
					AddRowOperation();
					break;
				case "UpdateButton":
					BrowseRowOperation(1 , false);
					break;
				case "BrowseButton":
					BrowseRowOperation(2, false);
					break;
				case "DelButton":
					DeleteOperation();
					break;
				case "RefreshButton":
					QueryButtonOperation(false);
					break;
				case "SysHelpButton":
					MessageWindow.Show("调用系统帮助信息！"  , StaticVariable.MessageBoxTitle , MessageBoxButtons.OK , MessageBoxIcon.Information);
					break;
				case "ExitButton":
					this.Close();
					break;
				case "QueryButton":
					QueryButtonOperation(true);
					break;
			}
		}

		/// <summary>
		/// F3, F4 and Escape act on key down; the other shortcuts are handled in KeyUp.
		/// </summary>
		private void ComboBoxList_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			switch(e.KeyCode)
			{
				case Keys.F3: //新增
					AddRowOperation();
					break;
				case Keys.F4: //编辑
					BrowseRowOperation(1 , false);
					break;
				case Keys.Escape:
					this.Close();
					break;
			}
		}

		private void ComboBoxList_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Ctrl+C copies, Ctrl+X edits and Ctrl+F opens the query dialog, matching the Copy,
			// Update and Query buttons.
			if(e.Control)
			{
				if(e.KeyCode == Keys.C)
					BrowseRowOperation(0 , true);
				if(e.KeyCode == Keys.X)
					BrowseRowOperation(1 , false);			
				if(e.KeyCode == Keys.F)	
					QueryButtonOperation(true);
			}
			if(e.KeyCode == Keys.Insert)
				AddRowOperation();
			if(e.KeyCode == Keys.Delete)
				DeleteOperation();			
		}
		#endregion

		/// <summary>
		/// 窗体载入事件
		/// </summary>
		private void ComboBoxList_Load(object sender, System.EventArgs e)
		{
			// The query dialog is shown before any data is loaded, so the grid fills only after a
			// condition is chosen.
			QueryButtonOperation(true);
		}
	}
}
