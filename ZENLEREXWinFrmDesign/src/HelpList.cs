/*
 * A maximized list form for Help records that routes toolbar clicks, shortcut keys and grid
 * double-clicks to a few operations. On load, it shows the HelpQueryCondition dialog. If that
 * yields a condition, it runs the inherited QueryOperation to fill gridQuery1. Copy, add, modify
 * and browse open a HelpEdit dialog modally with OperationState 0 (plus Copy), 0, 1 or 2. Each
 * dialog is given QueryReturnTable as QueryData, so saved rows are written back into the list's
 * data. Delete and refresh go to inherited operations.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using C1.Win.C1FlexGrid.Util;
using ZENLEREX.Win.UserControl;
using ZENLEREX.Win.Common;

namespace ZENLEREX.Win.Frm.Design
{
	/// <summary>
	/// Help浏览列表
	/// </summary>
	public class HelpList : ZENLEREX.Win.Frm.FrmList
	{
        /// <summary>
        /// Toolbar buttons are dispatched by their Tag string in BaseSettoolBar_ButtonClick, not by
        /// reference. toolBarButton4 and toolBarButton5 are separators with no Tag.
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

		/// <summary>
		/// InitializeComponent attaches the toolbar, grid double-click, key and Load handlers that
		/// drive every operation below.
		/// </summary>
		public HelpList()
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
        
		#region Windows Form Designer generated code
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(HelpList));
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
            this.gridQuery1.Name = "gridQuery1";
            this.gridQuery1.Rows.Count = 2;
            this.gridQuery1.DoubleClick += new System.EventHandler(this.gridBaseSetQuery_DoubleClick);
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
            this.imageListBase.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListBase.ImageStream")));
            this.TitleBar.Name = "TitleBar";
            this.CopyButton.ImageIndex = 7;
            this.CopyButton.Tag = "CopyButton";
            this.CopyButton.Text = "复制";
            this.CopyButton.ToolTipText = "通过复制当前记录内容来新增一条记录";
            this.AddButton.ImageIndex = 3;
            this.AddButton.Tag = "AddButton";
            this.AddButton.Text = "新增";
            this.UpdateButton.ImageIndex = 4;
            this.UpdateButton.Tag = "UpdateButton";
            this.UpdateButton.Text = "修改";
            this.DelButton.ImageIndex = 5;
            this.DelButton.Tag = "DelButton";
            this.DelButton.Text = "删除";
            this.toolBarButton5.Pushed = true;
            this.toolBarButton5.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            this.RefreshButton.ImageIndex = 8;
            this.RefreshButton.Tag = "RefreshButton";
            this.RefreshButton.Text = "刷新";
            this.toolBarButton4.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            this.SysHelpButton.ImageIndex = 9;
            this.SysHelpButton.Tag = "SysHelpButton";
            this.SysHelpButton.Text = "帮助";
            this.ExitButton.ImageIndex = 10;
            this.ExitButton.Tag = "ExitButton";
            this.ExitButton.Text = "退出";
            this.BrowseButton.ImageIndex = 6;
            this.BrowseButton.Tag = "BrowseButton";
            this.BrowseButton.Text = "浏览";
            this.QueryButton.ImageIndex = 11;
            this.QueryButton.Tag = "QueryButton";
            this.QueryButton.Text = "查询";
            this.QueryButton.ToolTipText = "查询";
            this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
            this.BrowseQueryConditionColmnsCode = "HelpCode";
            this.ClientSize = new System.Drawing.Size(592, 323);
            this.InputControlsStylesCode = "HelpList";
            this.Name = "HelpList";
            this.ServerDelOperationObjectCode = "Help_DeleteOperation";
            this.ServerQueryOperationObjectCode = "Help_ConditionQueryOperation ";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Help注册信息设置";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.HelpList_KeyUp);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.HelpList_KeyDown);
            this.Load += new System.EventHandler(this.HelpList_Load);
            ((System.ComponentModel.ISupportInitialize)(this.BrowseRowQueryCondition)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridQuery1)).EndInit();

		}
		#endregion

        //增加记录
        private void AddRowOperation()
        {
            // No query condition is passed here: an add starts from empty inputs, and
            // HelpEdit_Load skips loading in state 0.
            HelpEdit Dialog = new HelpEdit();
            Dialog.QueryData = QueryReturnTable;
            Dialog.OperationState = 0;
            Dialog.ShowDialog();
        }

        //浏览记录
        private void BrowseRowOperation(int OperationState, bool Copy)
        {
            // Example with one fixed row: an empty grid has Rows.Count 1, which equals Rows.Fixed,
            // and Row 0 is the header row. Either case returns without opening a dialog.
            if (gridQuery1.Rows.Count == gridQuery1.Rows.Fixed || gridQuery1.Row == gridQuery1.Rows.Fixed - 1) return;
            HelpEdit Dialog = new HelpEdit();
            // This must run before BrowseRowQueryCondition is handed to the dialog, so the
            // condition points at the currently selected row.
            UpdateBrowseRowQueryCondition();
            Dialog.Copy = Copy;
            Dialog.QueryCondition = BrowseRowQueryCondition;
            Dialog.OperationState = OperationState;               
            Dialog.QueryData = QueryReturnTable;
            Dialog.ShowDialog();
        }

        //查询操作
        private void QueryButtonOperation(bool bShowDialog)
        {
            if (bShowDialog) 
            {
                // The dialog is modal, so its QueryCondition is read only after the user has
                // closed it.
                HelpQueryCondition Dialog = new HelpQueryCondition(); 
                Dialog.ShowDialog();
                // This replaces the list's condition with whatever the dialog holds, even when the
                // user left with Escape.
                this.QueryCondition = Dialog.QueryCondition;
            }

            // With no condition, both the query and refresh paths do nothing.
            if (this.QueryCondition != null) 
                base.QueryOperation();
        }

        //事件处理

        private void gridBaseSetQuery_DoubleClick(object sender, System.EventArgs e)
        {
            // A double-click behaves like the modify button (state 1).
            BrowseRowOperation(1, false);
        }

        //处理工具栏按钮消息
        private void BaseSettoolBar_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
        {            
            // Separators carry no Tag, so clicks on them are ignored here.
            if (e.Button.Tag == null) return;
            switch (e.Button.Tag.ToString())
            {
                case "CopyButton":  //拷贝窗口
                    // Copy opens the editor in add state 0, with Copy set so HelpEdit_Load still
                    // fetches the selected record to prefill it.
                    BrowseRowOperation(0, true);                    
                    break;
                case "AddButton":  //添加一行
                    AddRowOperation();                    
                    break;
                case "UpdateButton":  //更新一行
                    BrowseRowOperation(1, false);                    
                    break;
                case "BrowseButton":  //浏览一行
                    BrowseRowOperation(2, false);                    
                    break;
                case "DelButton":  //删除一行
                    DeleteOperation();                    
                    break;
                case "RefreshButton":  //刷新
                    // Refresh reruns the query with the last condition, without showing the
                    // dialog.
                    QueryButtonOperation(false);                    
                    break;
                case "SysHelpButton":  //帮助
                    MessageWindow.Show("调用系统帮助信息！", StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    break;
                case "ExitButton":  //退出
                    Close();                    
                    break;
                case "QueryButton":  //查询
                    QueryButtonOperation(true);                    
                    break;
            }            			
        }

        //事件处理

        /// <summary>
        /// 响应快捷键操作
        /// </summary>
        //F3,插入新记录
        //F4,修改记录
        //Esc，退出
        private void HelpList_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {            
            #region ---------

            // F3, F4 and Escape are handled on KeyDown. The Ctrl combinations, Insert and Delete
            // are handled separately in HelpList_KeyUp.
            switch (e.KeyCode)
            {  
                case Keys.F3:  //插入新记录
                    AddRowOperation();
                    break;

                case Keys.F4:  //修改记录
                    BrowseRowOperation(1, false);
                    break;              
               
                case Keys.Escape:
                    Close();
                    break;               
            }
            #endregion      
        }

        //事件处理
        //ctrl + C,复制行
        //ctrl + X,修改记录
        //ctrl + F,调出查询窗口
        //Insert,插入行
        //DELETE,删除行
        private void HelpList_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            #region -------------

            // Ctrl+C copies, Ctrl+X modifies and Ctrl+F opens the query dialog. Insert and Delete
            // below are checked whether or not Ctrl is held.
            if (e.Control)
            {
                #region ------------
                if(e.KeyCode == Keys.C) BrowseRowOperation(0, true);                
                if (e.KeyCode == Keys.X) BrowseRowOperation(1, false);
                if (e.KeyCode == Keys.F) QueryButtonOperation(true);              
                #endregion
            }
            if (e.KeyCode == Keys.Insert) AddRowOperation();          
            if (e.KeyCode == Keys.Delete) DeleteOperation();
            #endregion
        }

        //事件处理

        //窗体加载时首先浏览一次
        private void HelpList_Load(object sender, System.EventArgs e)
        {
            // The query dialog opens first on load, so the grid is filled only after the user
            // supplies a condition.
            QueryButtonOperation(true);
        }
    }
    
}
