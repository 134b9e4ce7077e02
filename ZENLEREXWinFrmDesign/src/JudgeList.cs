/*
 * Lists Judge records in the inherited query grid and maps toolbar buttons, grid double-clicks and
 * shortcut keys to add, copy, edit, browse, delete, query and refresh. On load it shows a
 * JudgeQueryCondition dialog and runs the base query when that dialog yields a condition. Row
 * actions call UpdateBrowseRowQueryCondition first, which is configured with column code
 * JudgeCode. Then they open JudgeEdit with that condition, the list's QueryReturnTable as
 * QueryData, and a state of 0 for copy, 1 for edit or 2 for view. Adding opens JudgeEdit in state
 * 0 without a row condition.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using ZENLEREX.Win.Common;
using ZENLEREX.Win.UserControl;
using ZENLEREX.Win.Frm;
using MagicLibrary;

namespace ZENLEREX.Win.Frm.Design
{
	/// <summary>
	/// 用来显示Judge注册信息列表
	/// </summary>
	public class JudgeList : ZENLEREX.Win.Frm.FrmList
	{
		/// <summary>
		/// Buttons are matched by their Tag strings in BaseSettoolBar_ButtonClick, so each Tag must
		/// equal a case label exactly.
		/// </summary>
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
		/// <summary> 
		/// 必需的设计器变量。
		/// </summary>
		private System.ComponentModel.IContainer components;

		public JudgeList()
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(JudgeList));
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
			// JudgeList
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.BrowseQueryConditionColmnsCode = "JudgeCode";
			this.ClientSize = new System.Drawing.Size(592, 323);
			this.InputControlsStylesCode = "JudgeList";
			this.Name = "JudgeList";
			this.ServerDelOperationObjectCode = "Judge_DeleteOperation";
			this.ServerQueryOperationObjectCode = "Judge_ConditionQueryOperation ";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Judge注册信息设置";
			this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
			this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.JudgeList_KeyUp);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.JudgeList_KeyDown);
			this.Load += new System.EventHandler(this.JudgeList_Load);
			((System.ComponentModel.ISupportInitialize)(this.BrowseRowQueryCondition)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gridQuery1)).EndInit();

		}
		#endregion
		
		/// <summary>
		/// 添加
		/// </summary>
		private void AddRowOperation()
		{			
			// A new record needs no row key, so only QueryData and state 0 are set; JudgeEdit's
			// load then skips fetching because Copy is false.
			JudgeEdit BaseSetEdit = new JudgeEdit();

			BaseSetEdit.QueryData = this.QueryReturnTable;
			BaseSetEdit.OperationState = 0;
			BaseSetEdit.ShowDialog();
		}

		/// <summary>
		/// 修改
		/// </summary>
		private void BrowseRowOperation(int OperationState,bool Copy)
		{	

            // Returns when only fixed rows exist, or the current row is the last fixed row; with
            // Rows.Fixed = 1 that is Rows.Count == 1 or Row == 0.
            if(gridQuery1.Rows.Count==gridQuery1.Rows.Fixed||gridQuery1.Row==gridQuery1.Rows.Fixed-1)
            {
                return;
            }

            JudgeEdit BaseSetEdit = new JudgeEdit();
	
			// Must precede the QueryCondition assignment so JudgeEdit loads the selected row.
			base.UpdateBrowseRowQueryCondition();
			BaseSetEdit.Copy = Copy;
			BaseSetEdit.QueryCondition= this.BrowseRowQueryCondition;
			// JudgeEdit loads the record for states 1 and 2 and for copies, and disables Save in
			// state 2.
			BaseSetEdit.OperationState = OperationState;
			BaseSetEdit.QueryData = this.QueryReturnTable;
			BaseSetEdit.ShowDialog();
        }

		/// <summary>
		/// 查询功能
		/// </summary>
		/// <param name="bShowDialog">是否弹出查询窗口</param>
		private void QueryButtonOperation(bool bShowDialog)
		{
			if (bShowDialog)
			{
				// This local shares its name with the form property, so the code below qualifies
				// the property with this.
				JudgeQueryCondition QueryCondition=new JudgeQueryCondition();

				QueryCondition.ShowDialog();
				this.QueryCondition=QueryCondition.QueryCondition;	
			}
			// A null condition, for example from a dialog left without OK, leaves the grid
			// unchanged.
			if(this.QueryCondition != null)
			{
				this.QueryOperation();
			}			
		}

		/// <summary>
		/// 双击行修改该记录
		/// </summary>
		private void gridBaseSetQuery_DoubleClick(object sender, System.EventArgs e)
		{
			// Double-click opens the row for editing here, not read-only as the Browse button
			// does.
			BrowseRowOperation(1,false);
		}

		/// <summary>
		/// ToolBar事件
		/// </summary>
		private void BaseSettoolBar_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
            if (e.Button.Tag == null)
            {
                return;
            }

            string sTag;
            sTag = e.Button.Tag.ToString();
            switch (sTag)
            {
                case "CopyButton":
                    this.BrowseRowOperation(0, true);
                    break;
                case "AddButton":
                    this.AddRowOperation();
                    break;
                case "UpdateButton":
                    this.BrowseRowOperation(1, false);
                    break;
                case "BrowseButton":
                    this.BrowseRowOperation(2,false);
                    break;
                case "DelButton":
                    this.DeleteOperation();
                    break;
                case "RefreshButton":
                    this.QueryButtonOperation(false);
                    break;
                // Help only shows a fixed message box.
                case "SysHelpButton":
                    //系统帮助
                    MessageWindow.Show("调用系统帮助信息！", ZENLEREX.Win.Common.StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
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
		/// 快捷键
		/// </summary>
		private void JudgeList_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// F3, F4 and Escape are handled on key down; the Ctrl combinations, Insert and Delete
			// are handled on key up.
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

		private void JudgeList_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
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

			// Checked apart from the Ctrl block, so Ctrl+Insert also adds a record.
			if(e.KeyCode == System.Windows.Forms.Keys.Insert)
			{
				this.AddRowOperation();	//新增	
			}

			if(e.KeyCode == System.Windows.Forms.Keys.Delete)
			{
				this.DeleteOperation();	//删除	
			}
		}

		private void JudgeList_Load(object sender, System.EventArgs e)
		{
			// Shows the condition dialog before the first query, so the list loads only after a
			// condition is produced.
			QueryButtonOperation(true);	
		}
	}
}
