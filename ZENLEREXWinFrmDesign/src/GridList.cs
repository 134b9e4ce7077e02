/*
 * Runs a maximized list window of grid registration records, shown in gridQuery1, and routes
 * toolbar clicks, keystrokes and double-clicks to three helpers. On load it opens the
 * GridQueryCondition dialog and, when a condition comes back, runs the base class query. Add opens
 * GridEdit in state 0 with the returned table. Copy, update and browse first refresh the base
 * browse-row condition for the selected row, then open GridEdit in state 0, 1 or 2. The design
 * button opens FrmGridColDesign for the selected row's GridCode, while delete and the query itself
 * use the server object codes set in InitializeComponent.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Data.SqlClient;
using ZENLEREX.Win.Common;
using C1.Win.C1FlexGrid;
using ZENLEREX.Win.UserControl;

namespace ZENLEREX.Win.Frm.Design
{
	/// <summary>
	/// GridList 的摘要说明。
	/// </summary>
	public class GridList : ZENLEREX.Win.Frm.FrmList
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
		private System.Windows.Forms.ToolBarButton DesignBarButton;
		/// <summary>
		/// 必需的设计器变量。
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		public		GridList()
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(GridList));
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
			this.DesignBarButton = new System.Windows.Forms.ToolBarButton();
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
																							this.DesignBarButton,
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
			// DesignBarButton
			// 
			this.DesignBarButton.ImageIndex = 12;
			this.DesignBarButton.Tag = "DesignBarButton";
			this.DesignBarButton.Text = "设计";
			// 
			// GridList
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.BrowseQueryConditionColmnsCode = "GridCode";
			this.ClientSize = new System.Drawing.Size(592, 323);
			this.InputControlsStylesCode = "GridList";
			this.Name = "GridList";
			this.ServerDelOperationObjectCode = "Grid_DeleteOperation";
			this.ServerQueryOperationObjectCode = "Grid_ConditionQueryOperation ";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Grid注册信息设置";
			this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
			this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.GridList_KeyUp);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.GridList_KeyDown);
			this.Load += new System.EventHandler(this.GridList_Load);
			((System.ComponentModel.ISupportInitialize)(this.BrowseRowQueryCondition)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gridQuery1)).EndInit();

		}
		#endregion
		/// <summary>
		/// 增加一条数据
		/// </summary>
		private void AddRowOperation()
		{
			//定义
			GridEdit NewGridEdit=new GridEdit();
			//传递参数
			NewGridEdit.QueryData=this.QueryReturnTable;//传递数据集

			// State 0 is a new record, so no QueryCondition is passed because there is no existing
			// row to load.
			NewGridEdit.OperationState=0;//新增操作
			NewGridEdit.ShowDialog();
		}
		/// <summary>
		/// 浏览一条数据
		/// </summary>
		/// <param name="OperationState">1：修改；2：浏览</param>
		private void BrowseRowOperation(int OperationState,bool Copy)
		{
			// Stops when the grid holds only its fixed header rows or the cursor sits on the last
			// fixed row. For example, with Fixed=1, Count=1 means no data, and Row=0 means the
			// header is selected.
			if(this.gridQuery1.Rows.Count==this.gridQuery1.Rows.Fixed||this.gridQuery1.Row==this.gridQuery1.Rows.Fixed-1)
				return;
			//定义
			GridEdit NewGridEdit=new GridEdit();
			//自定义功能
			base.UpdateBrowseRowQueryCondition();
			//传递参数
			NewGridEdit.Copy=Copy;//是否复制操作
			// UpdateBrowseRowQueryCondition runs above, before this line, so the condition passed
			// here describes the row selected now.
			NewGridEdit.QueryCondition=this.BrowseRowQueryCondition;//传递浏览行信息
			NewGridEdit.OperationState=OperationState;//浏览/修改
			NewGridEdit.QueryData=this.QueryReturnTable;//传递数据集
			// ShowDialog blocks until the edit window closes, so the list stays untouched while
			// the record is edited.
			NewGridEdit.ShowDialog();
		}
		///查询按钮功能
		private void QueryButtonOperation(bool bShowDialog)
		{
			//弹出查询条件
			if(bShowDialog)
			{
				GridQueryCondition NewQueryCondition=new GridQueryCondition();
				NewQueryCondition.ShowDialog();
				// The dialog's condition replaces the stored one, and later refreshes with
				// bShowDialog false rerun it without asking again.
				this.QueryCondition=NewQueryCondition.QueryCondition;
			}
			//检验查询条件
			if(this.QueryCondition!=null)
				base.QueryOperation();
		}
		/// <summary>
		/// A double-click opens the selected row for update, the same as the update button and F4.
		/// </summary>
		private void gridBaseSetQuery_DoubleClick(object sender, System.EventArgs e)
		{
			this.BrowseRowOperation(1,false);
		}
		private void BaseSettoolBar_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			// Separator buttons have no Tag, so clicks on them end here, and the ToString call
			// below never sees null.
			if (e.Button.Tag==null)
				return;
			switch(e.Button.Tag.ToString())
			{
				// Copy is state 0 with Copy true: a new record that starts from the selected row's
				// data.
				case "CopyButton"://复制
				{
					this.BrowseRowOperation(0,true);
				}
					break;
				case "AddButton"://新增
				{
					this.AddRowOperation();
				}
					break;
				case "UpdateButton"://修改
				{
					this.BrowseRowOperation(1,false);
				}
					break;
				case "BrowseButton"://浏览
				{
					this.BrowseRowOperation(2,false);
				}
					break;
				case "DelButton"://删除
				{
					base.DeleteOperation();
				}
					break;
				case "RefreshButton"://刷新
				{
					// Refresh reruns the stored condition without the dialog, and nothing happens
					// if no condition was ever set.
					this.QueryButtonOperation(false);
				}
					break;
				case "DesignBarButton"://设计
				{
					// This is the same empty-grid and header-row guard as BrowseRowOperation, and
					// return leaves the whole handler.
					if(this.gridQuery1.Rows.Count==this.gridQuery1.Rows.Fixed||this.gridQuery1.Row==this.gridQuery1.Rows.Fixed-1)
						return;
					FrmGridColDesign NewFrmGridColDesign=new FrmGridColDesign();
					// Reads the GridCode cell of the current row, the same column named in
					// BrowseQueryConditionColmnsCode.
					NewFrmGridColDesign.GridStylesCode=this.gridQuery1[this.gridQuery1.Row,"GridCode"].ToString();
					NewFrmGridColDesign.ShowDialog();

				}
					break;
				case "SysHelpButton":
				{
					MessageWindow.Show("调用系统帮助信息！",StaticVariable.MessageBoxTitle,MessageBoxButtons.OK,MessageBoxIcon.Information);       
				}
					break;
				case "ExitButton":
				{
					base.Close();
				}
					break;	
				case "QueryButton":
				{
					this.QueryButtonOperation(true);
				}
					break;	
			}
		}
		/// <summary>
		/// KeyDown covers F3 for add, F4 for update and Escape to close, and the Ctrl combinations
		/// are handled on KeyUp.
		/// </summary>
		private void GridList_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			switch(e.KeyCode)
			{
				case Keys.F3://新增
				{
					this.AddRowOperation();
				}
					break;
				case Keys.F4://修改
				{
					this.BrowseRowOperation(1,false);
				}
					break;
				case Keys.Escape:
				{
					base.Close();					
				}
					break;

			}
		}

		/// <summary>
		/// Each check is a separate if, but one event carries one KeyCode, so at most one Ctrl
		/// action runs. Insert and Delete are checked even when Ctrl is held.
		/// </summary>
		private void GridList_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if(e.Control)//是否Ctrl按下
			{
				if (e.KeyCode == Keys.C)//复制
				{
					this.BrowseRowOperation(0,true);
				} 
				if (e.KeyCode == Keys.X)//修改
				{
					this.BrowseRowOperation(1,false);
				} 
				if (e.KeyCode == Keys.F)//查询
				{
					this.QueryButtonOperation(true);
				} 
			}
			if (e.KeyCode == Keys.Insert)
			{
				this.AddRowOperation();
			} 
			if (e.KeyCode == Keys.Delete)
			{
				base.DeleteOperation();
			} 			
		}

		/// <summary>
		/// Opening the window asks for a query condition at once, so the grid is filled only after
		/// the user confirms one.
		/// </summary>
		private void GridList_Load(object sender, System.EventArgs e)
		{
			this.QueryButtonOperation(true);
		}


	}
}
