/*
 * Lists registered Object records on top of FrmList, dispatching toolbar buttons, keys and grid
 * double-clicks to add, copy, update, browse, delete, refresh and query. Record actions open
 * ObjectEdit modally with an OperationState: 0 to add or copy, 1 to update, 2 to browse. Copy and
 * update also pass the selected row's query condition. Query and delete go through base operations
 * using the server operation codes set in InitializeComponent. Loading the form opens the query
 * dialog first.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using ZENLEREX.Win.UserControl;
using ZENLEREX.Win.Frm;
using ZENLEREX.Win.LoginDesktop;
using ZENLEREX.Win.Common;

namespace ZENLEREX.Win.Frm.Design
{
	public class ObjectList : FrmList
	{
		private ToolBarButton AddButton;
		private ToolBarButton UpdateButton;
		private ToolBarButton DelButton;
		private ToolBarButton ExitButton;
		private ToolBarButton CopyButton;
		private ToolBarButton RefreshButton;
		private ToolBarButton SysHelpButton;
		private ToolBarButton toolBarButton5;
		private ToolBarButton toolBarButton4;
		private ToolBarButton BrowseButton;	
		private ToolBarButton QueryButton;
		
		private System.ComponentModel.IContainer components;

		public ObjectList()
		{
			//
			// Windows 窗体设计器支持所必需的
			//
			InitializeComponent();
		}

		#region 释放资源
		protected override void Dispose( bool disposing )
		{
			if(disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		#endregion

		#region 窗体设计器生成的代码
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ObjectList));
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
			// ObjectList
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.BrowseQueryConditionColmnsCode = "ObjectCode";
			this.ClientSize = new System.Drawing.Size(592, 323);
			this.InputControlsStylesCode = "ObjectList";
			this.Name = "ObjectList";
			this.ServerDelOperationObjectCode = "Object_DeleteOperation";
			this.ServerQueryOperationObjectCode = "Object_ConditionQueryOperation ";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Object注册信息设置";
			this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
			this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.ObjectList_KeyUp);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ObjectList_KeyDown);
			this.Load += new System.EventHandler(this.ObjectList_Load);
			((System.ComponentModel.ISupportInitialize)(this.BrowseRowQueryCondition)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gridQuery1)).EndInit();
		}
		#endregion

		/// <summary>
		/// Opens a blank record with OperationState 0 and the current result table, without needing
		/// a selected row.
		/// </summary>
		private void AddRowOperation()							//新增一条记录 
		{
			ObjectEdit objInputWin = new ObjectEdit();
			objInputWin.QueryData = QueryReturnTable;
			objInputWin.OperationState = 0;
			objInputWin.ShowDialog();
		}

		/// <summary>
		/// Returns without opening a dialog when the grid holds only fixed rows or the current row
		/// is the last fixed row; for example, Fixed=1 with Count=1 does nothing.
		/// </summary>
		private void BrowseRowOperation(int OperationState,bool Copy)//浏览或修改一条记录
		{
			if((gridQuery1.Rows.Count == gridQuery1.Rows.Fixed) || 
				(gridQuery1.Row == gridQuery1.Rows.Fixed - 1)) return;

			ObjectEdit objInputWin = new ObjectEdit();
			// Called before BrowseRowQueryCondition is handed to the dialog.
			UpdateBrowseRowQueryCondition();

			objInputWin.Copy = Copy;
			objInputWin.QueryCondition = BrowseRowQueryCondition;
			objInputWin.OperationState = OperationState;
			objInputWin.QueryData = QueryReturnTable;
			objInputWin.ShowDialog();
		}

		/// <summary>
		/// With true, the condition dialog sets QueryCondition first; with false, the previous
		/// condition is reused. No query runs while QueryCondition is null.
		/// </summary>
		private void QueryButtonOperation(bool bShowDialog)		//执行查询操作
		{
			if(bShowDialog)
			{	
				ObjectQueryCondition objQueryCondition= new ObjectQueryCondition();
				objQueryCondition.ShowDialog();
				QueryCondition = objQueryCondition.QueryCondition;
			}

			if(QueryCondition != null)
				base.QueryOperation();
		}

		private void gridBaseSetQuery_DoubleClick(object sender, System.EventArgs e)
		{
			BrowseRowOperation(1,false);
		}

		private void BaseSettoolBar_ButtonClick(object sender,System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			// Dispatch matches the Tag strings assigned in InitializeComponent, and untagged
			// buttons such as separators return here.
			if(e.Button.Tag == null )  return;
			switch (e.Button.Tag.ToString())
			{
				case "CopyButton":
					BrowseRowOperation(0,true);
					break;
				case "AddButton":
					AddRowOperation();
					break;
				case "UpdateButton":
					BrowseRowOperation(1,false);
					break;
				case "BrowseButton":
					BrowseRowOperation(2,false);
					break;
				case "DelButton":
					DeleteOperation();
					break;
				case "RefreshButton":
					QueryButtonOperation(false);
					break;
				case "SysHelpButton":
					MessageWindow.Show("调用系统帮助信息！",StaticVariable.MessageBoxTitle,MessageBoxButtons.OK,MessageBoxIcon.Information);
					break;
				case "ExitButton":
					Close();
					break;
				case "QueryButton":
					QueryButtonOperation(true);//条件查询
					break;
			}
		}

		/// <summary>
		/// F3 adds, F4 updates and Escape closes the form.
		/// </summary>
		private void ObjectList_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			switch(e.KeyCode)
			{
				case Keys.F3:
					AddRowOperation();
					break;
				case Keys.F4:
					BrowseRowOperation(1,false);
					break;
				case Keys.Escape:
					Close();
					break;
			}
		}

		private void ObjectList_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Ctrl+C copies, Ctrl+X updates (like F4) and Ctrl+F queries; Insert adds and Delete
			// deletes with or without Ctrl.
			if(e.Control)
			{
				if(e.KeyCode == Keys.C)
					BrowseRowOperation(0,true);
				if(e.KeyCode == Keys.X)
					BrowseRowOperation(1,false);
				if(e.KeyCode == Keys.F)
					QueryButtonOperation(true);
			}

			if(e.KeyCode == Keys.Insert)
				AddRowOperation();
			if(e.KeyCode == Keys.Delete)
				DeleteOperation();
		}

		private void ObjectList_Load(object sender, System.EventArgs e)
		{
			// The query dialog opens on load, so no results are shown until a condition is
			// entered.
			QueryButtonOperation(true);
		}
	}
}
