/*
 * Lists group input registrations in a paginated grid and opens FrmGruopInputListEdit from the
 * toolbar, the Add drop-down menu, keyboard shortcuts and grid double-clicks. Add paths open the
 * editor with OperationState 0 and a styles code for the kind of control. Copy, update and browse
 * paths take the styles code from the selected row's ControlType cell and use modes 0 (with Copy
 * set), 1 and 2. On Load the query dialog opens, and its condition is kept in QueryCondition so
 * Refresh can run it again without the dialog. Every editor gets the inherited QueryReturnTable as
 * QueryData.
 */
namespace ZENLEREX.Win.Frm.Design
{
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;
    using System.Drawing;
    using ZENLEREX.Win.Common;
    using C1.Win.C1FlexGrid;
    using ZENLEREX.Win.Frm;

    public class FrmGruopInputListList : ZENLEREX.Win.Frm.FrmListPagination
    {
        private System.Windows.Forms.ToolBarButton AddButton;
        private System.Windows.Forms.ToolBarButton UpdateButton;
        private System.Windows.Forms.ToolBarButton DelButton;
        private System.Windows.Forms.ToolBarButton ExitButton;
        private System.Windows.Forms.ToolBarButton CopyButton;
		private System.Windows.Forms.ToolBarButton RefreshButton;
		private System.Windows.Forms.ToolBarButton SysHelpButton;
        /// <summary>
        /// toolBarButton5 and toolBarButton4 are toolbar separators with no Tag, so
        /// BaseSettoolBar_ButtonClick returns early for them.
        /// </summary>
        private System.Windows.Forms.ToolBarButton toolBarButton5;
        private System.Windows.Forms.ToolBarButton toolBarButton4;
        private System.Windows.Forms.ToolBarButton BrowseButton;
        private System.Windows.Forms.ToolBarButton QueryButton;
        /// <summary>
        /// Drop-down of AddButton. Its items, Index 0 to 9, follow the ControlType cases 0 to 9 in
        /// BrowseRowOperation, and each item passes the same styles code as the matching case.
        /// </summary>
        private System.Windows.Forms.ContextMenu AddMenu;
        private System.Windows.Forms.MenuItem TabControlmenuItem;
        private System.Windows.Forms.MenuItem TabPagemenuItem;
        private System.Windows.Forms.MenuItem GroupBoxmenuItem;
        private System.Windows.Forms.MenuItem InputTextmenuItem;
        private System.Windows.Forms.MenuItem InputCheckBoxmenuItem;
        private System.Windows.Forms.MenuItem GroupRadioButtonmenuItem;
        private System.Windows.Forms.MenuItem RadioButtonmenuItem;
        private System.Windows.Forms.MenuItem LabelmenuItem;
        private System.Windows.Forms.MenuItem GridmenuItem;
        private System.Windows.Forms.MenuItem ButtonmenuItem;
        private System.ComponentModel.IContainer components;
        
        public FrmGruopInputListList()
        {
            InitializeComponent();
        }

        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base .Dispose( disposing );
        }
        #region 组件设计器生成的代码
        /// <summary>
        /// The Tag strings set here are the keys that BaseSettoolBar_ButtonClick switches on, so
        /// renaming a Tag silently disconnects that button. The server operation codes and column
        /// codes on the form are also set here.
        /// </summary>
        private void InitializeComponent()
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FrmGruopInputListList));
            this.CopyButton = new System.Windows.Forms.ToolBarButton();
            this.AddButton = new System.Windows.Forms.ToolBarButton();
            this.AddMenu = new System.Windows.Forms.ContextMenu();
            this.TabControlmenuItem = new System.Windows.Forms.MenuItem();
            this.TabPagemenuItem = new System.Windows.Forms.MenuItem();
            this.GroupBoxmenuItem = new System.Windows.Forms.MenuItem();
            this.InputTextmenuItem = new System.Windows.Forms.MenuItem();
            this.InputCheckBoxmenuItem = new System.Windows.Forms.MenuItem();
            this.GroupRadioButtonmenuItem = new System.Windows.Forms.MenuItem();
            this.RadioButtonmenuItem = new System.Windows.Forms.MenuItem();
            this.LabelmenuItem = new System.Windows.Forms.MenuItem();
            this.GridmenuItem = new System.Windows.Forms.MenuItem();
            this.ButtonmenuItem = new System.Windows.Forms.MenuItem();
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
            // 
            // gridQueryPagination1
            // 
            this.gridQueryPagination1.Location = new System.Drawing.Point(0, 104);
            this.gridQueryPagination1.Name = "gridQueryPagination1";
            this.gridQueryPagination1.Size = new System.Drawing.Size(536, 205);
            this.gridQueryPagination1.GridDoubleClick += new System.EventHandler(this.gridBaseSetQuery_DoubleClick);
            // 
            // toolBarBase
            // 
            this.toolBarBase.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {             this.CopyButton,             this.AddButton,             this.UpdateButton,             this.DelButton,             this.BrowseButton,             this.toolBarButton5,             this.QueryButton,             this.RefreshButton,             this.toolBarButton4,             this.SysHelpButton,             this.ExitButton
            });
            this.toolBarBase.Name = "toolBarBase";
            this.toolBarBase.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.BaseSettoolBar_ButtonClick);
            this.toolBarBase.Size = new System.Drawing.Size(1152, 43);
            // 
            // imageListBase
            // 
            this.imageListBase.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListBase.ImageStream")));
            // 
            // TitleBar
            // 
            this.TitleBar.Name = "TitleBar";
            this.TitleBar.Size = new System.Drawing.Size(536, 62);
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
            this.AddButton.DropDownMenu = this.AddMenu;
            this.AddButton.ImageIndex = 3;
            this.AddButton.Style = System.Windows.Forms.ToolBarButtonStyle.DropDownButton;
            this.AddButton.Tag = "AddButton";
            this.AddButton.Text = "新增";
            // 
            // AddMenu
            // 
            this.AddMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {             this.TabControlmenuItem,             this.TabPagemenuItem,             this.GroupBoxmenuItem,             this.InputTextmenuItem,             this.InputCheckBoxmenuItem,             this.GroupRadioButtonmenuItem,             this.RadioButtonmenuItem,             this.LabelmenuItem,             this.GridmenuItem,             this.ButtonmenuItem
            });
            // 
            // TabControlmenuItem
            // 
            this.TabControlmenuItem.Index = 0;
            this.TabControlmenuItem.Text = "TabControl";
            this.TabControlmenuItem.Click += new System.EventHandler(this.TabControlmenuItem_Click);
            // 
            // TabPagemenuItem
            // 
            this.TabPagemenuItem.Index = 1;
            this.TabPagemenuItem.Text = "TabPage";
            this.TabPagemenuItem.Click += new System.EventHandler(this.TabPagemenuItem_Click);
            // 
            // GroupBoxmenuItem
            // 
            this.GroupBoxmenuItem.Index = 2;
            this.GroupBoxmenuItem.Text = "GroupBox";
            this.GroupBoxmenuItem.Click += new System.EventHandler(this.GroupBoxmenuItem_Click);
            // 
            // InputTextmenuItem
            // 
            this.InputTextmenuItem.Index = 3;
            this.InputTextmenuItem.Text = "InputText";
            this.InputTextmenuItem.Click += new System.EventHandler(this.InputTextmenuItem_Click);
            // 
            // InputCheckBoxmenuItem
            // 
            this.InputCheckBoxmenuItem.Index = 4;
            this.InputCheckBoxmenuItem.Text = "InputCheckBox";
            this.InputCheckBoxmenuItem.Click += new System.EventHandler(this.InputCheckBoxmenuItem_Click);
            // 
            // GroupRadioButtonmenuItem
            // 
            this.GroupRadioButtonmenuItem.Index = 5;
            this.GroupRadioButtonmenuItem.Text = "GroupRadioButton ";
            this.GroupRadioButtonmenuItem.Click += new System.EventHandler(this.GroupRadioButtonmenuItem_Click);
            // 
            // RadioButtonmenuItem
            // 
            this.RadioButtonmenuItem.Index = 6;
            this.RadioButtonmenuItem.Text = "RadioButton";
            this.RadioButtonmenuItem.Click += new System.EventHandler(this.RadioButtonmenuItem_Click);
            // 
            // LabelmenuItem
            // 
            this.LabelmenuItem.Index = 7;
            this.LabelmenuItem.Text = "Label";
            this.LabelmenuItem.Click += new System.EventHandler(this.LabelmenuItem_Click);
            // 
            // GridmenuItem
            // 
            this.GridmenuItem.Index = 8;
            this.GridmenuItem.Text = "Grid";
            this.GridmenuItem.Click += new System.EventHandler(this.GridmenuItem_Click);
            // 
            // ButtonmenuItem
            // 
            this.ButtonmenuItem.Index = 9;
            this.ButtonmenuItem.Text = "Button";
            this.ButtonmenuItem.Click += new System.EventHandler(this.ButtonmenuItem_Click);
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
            // FrmGruopInputListList
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
            this.BrowseQueryConditionColmnsCode = "GroupInputCode";
            this.BrowseQueryConditionComColmnsCode = "ItemID";
            this.ClientSize = new System.Drawing.Size(536, 309);
            this.InputControlsStylesCode = "GroupInputListList";
            this.Name = "FrmGruopInputListList";
            this.ServerDelOperationObjectCode = "GroupInputList_DeleteOperation";
            this.ServerQueryOperationObjectCode = "GroupInputList_ConditionQueryOperation";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.StateExplain = false;
            this.Text = "GroupInputList注册信息设置";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.FrmGruopInputListList_KeyUp);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FrmGruopInputListList_KeyDown);
            this.Load += new System.EventHandler(this.FrmGruopInputListList_Load);
            ((System.ComponentModel.ISupportInitialize)(this.BrowseRowQueryCondition)).EndInit();
        }
        #endregion
        //  新增操作
        private void AddRowOperation(string InputControlsStylesCode)
        {
            // The editor opens as a new record with no query condition. ShowDialog blocks until it
            // closes.
            FrmGruopInputListEdit GruopInputListEdit = new FrmGruopInputListEdit();

            GruopInputListEdit.QueryData = QueryReturnTable;
            GruopInputListEdit.InputControlsStylesCode = InputControlsStylesCode;
            GruopInputListEdit.OperationState = 0;
            GruopInputListEdit.ShowDialog(this);
        }
        // 浏览操作
        private void BrowseRowOperation(int OperationState, bool Copy)
        {
            // Returns when the grid holds only fixed header rows, or when the current row is the
            // last fixed row. Example: with Rows.Fixed = 1, a Count of 1 means no data, and Row =
            // 0 means the cursor is on the header.
            if (gridQueryPagination1.Grid.Rows.Count == gridQueryPagination1.Grid.Rows.Fixed || gridQueryPagination1.Grid.Row == gridQueryPagination1.Grid.Rows.Fixed - 1) return;
            FrmGruopInputListEdit EditForm = new FrmGruopInputListEdit();

            // Runs before BrowseRowQueryCondition is handed to the editor further down, so the
            // editor gets the condition as it stands after this call.
            UpdateBrowseRowQueryCondition();
            // int.Parse throws if the ControlType cell holds no number. Values 11 and any number
            // not listed match no case, which leaves the editor's InputControlsStylesCode unset
            // here. Codes 10 and 12 have no matching item in AddMenu.
            switch (int.Parse(gridQueryPagination1.Grid[gridQueryPagination1.Grid.Row, "ControlType"].ToString()))
            {
                case 0:
                    EditForm.InputControlsStylesCode = "TabControlEdit";
                    break;
                case 1:
                    EditForm.InputControlsStylesCode = "TabPageEdit";
                    break;
                case 2:
                    EditForm.InputControlsStylesCode = "GroupBoxEdit";
                    break;
                case 3:
                    EditForm.InputControlsStylesCode = "InputTextEdit";
                    break;
                case 4:
                    EditForm.InputControlsStylesCode = "InputCheckBoxEdit";
                    break;
                case 5:
                    EditForm.InputControlsStylesCode = "GroupRadioButtonEdit";
                    break;
                case 6:
                    EditForm.InputControlsStylesCode = "RadioButtonEdit";
                    break;
                case 7:
                    EditForm.InputControlsStylesCode = "LabelEdit";
                    break;
                case 8:
                    EditForm.InputControlsStylesCode = "GridInputEdit";
                    break;
                case 9:
                    EditForm.InputControlsStylesCode = "ButtonEdit";
                    break;
                case 10:
                    EditForm.InputControlsStylesCode = "InputComboBoxEdit";
                    break;
                case 12:
                    EditForm.InputControlsStylesCode = "HNumericUpDown";
                    break;
            }
            // Callers pass (0, true) for Copy, (1, false) for Update, double-click, F4 and Ctrl+X,
            // and (2, false) for Browse.
            EditForm.Copy = Copy;
            EditForm.QueryCondition = BrowseRowQueryCondition;
            EditForm.OperationState = OperationState;
            EditForm.QueryData = QueryReturnTable;
            EditForm.ShowDialog(this);
        }
        //  删除操作
        private void DeleteButtonOperation()
        {
            // The Delete button and the Delete key both come here. The work is done by the
            // inherited DeleteOperation.
            DeleteOperation();
        }
        // 配置查询条件
        private void QueryButtonOperation(bool bShowDialog)
        {

            // With the dialog, a null condition after it closes returns at once, so the previous
            // condition and results stay. Without the dialog (Refresh), the stored condition runs
            // again, and nothing happens if no condition was ever set.
            if (bShowDialog)
            {
                FrmGruopInputListQueryCondition QueryCondition = new FrmGruopInputListQueryCondition();

                QueryCondition.ShowDialog(this);
                if (QueryCondition.QueryCondition != null)
                {
                    this.QueryCondition = QueryCondition.QueryCondition;
                }
                else
                {
                    return;
                }
            }
            if (this.QueryCondition != null)
            {
                QueryOperation();
            }
        }
        //双击查询表格操作
        private void gridBaseSetQuery_DoubleClick(object sender, System.EventArgs e)
        {
            // A double-click opens the current row in update mode, the same as the Update button.
            BrowseRowOperation(1, false);
        }
        // ToolBar按钮事件
        private void BaseSettoolBar_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
        {
            // Dispatch goes by Tag, not by Text, so the captions can change freely.
            if (e.Button.Tag == null) return;
            switch (e.Button.Tag.ToString())
            {
                // 复制
                case "CopyButton":
                    BrowseRowOperation(0, true);
                    break;
                // 新增
                case "AddButton":
                    // A click on the face of the drop-down button adds with the generic
                    // GroupInputListEdit styles code. The arrow opens AddMenu for a specific kind
                    // of control.
                    AddRowOperation("GroupInputListEdit");
                    break;
                // 修改
                case "UpdateButton":
                    BrowseRowOperation(1, false);
                    break;
                // 浏览
                case "BrowseButton":
                    BrowseRowOperation(2, false);
                    break;
                // 删除
                case "DelButton":
                    DeleteButtonOperation();
                    break;
                // 刷新
                case "RefreshButton":
                    QueryButtonOperation(false);
                    break;
                case "SysHelpButton":
                    // Help only shows a fixed message box.
                    MessageWindow.Show("调用系统帮助信息！", StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    break;
                // 退出
                case "ExitButton":
                    Close();
                    break;
                // 查询
                case "QueryButton":
                    QueryButtonOperation(true);
                    break;
            }
        }
        // 窗体键盘事件
        private void FrmGruopInputListList_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // F3 adds with the generic styles code, F4 edits the current row and Escape closes.
            // Other shortcuts are handled on KeyUp.
            switch (e.KeyCode)
            {
                // 新增
                case Keys.F3:
                    AddRowOperation("GroupInputListEdit");
                    break;
                // 修改
                case Keys.F4:
                    BrowseRowOperation(1, false);
                    break;
                // 退出
                case Keys.Escape:
                    Close();
                    break;
            }
        }
        // 新增按钮下拉菜单
        private void TabControlmenuItem_Click(object sender, System.EventArgs e)
        {
            // Each menu handler passes the styles code for its kind of control.
            AddRowOperation("TabControlEdit");
        }

        private void TabPagemenuItem_Click(object sender, System.EventArgs e)
        {
            AddRowOperation("TabPageEdit");
        }

        private void GroupBoxmenuItem_Click(object sender, System.EventArgs e)
        {
            AddRowOperation("GroupBoxEdit");
        }

        private void InputTextmenuItem_Click(object sender, System.EventArgs e)
        {
            AddRowOperation("InputTextEdit");
        }

        private void InputCheckBoxmenuItem_Click(object sender, System.EventArgs e)
        {
            AddRowOperation("InputCheckBoxEdit");
        }

        private void GroupRadioButtonmenuItem_Click(object sender, System.EventArgs e)
        {
            AddRowOperation("GroupRadioButtonEdit");
        }

        private void RadioButtonmenuItem_Click(object sender, System.EventArgs e)
        {
            AddRowOperation("RadioButtonEdit");
        }

        private void LabelmenuItem_Click(object sender, System.EventArgs e)
        {
            AddRowOperation("LabelEdit");
        }

        private void GridmenuItem_Click(object sender, System.EventArgs e)
        {
            AddRowOperation("GridInputEdit");
        }

        private void ButtonmenuItem_Click(object sender, System.EventArgs e)
        {
            AddRowOperation("ButtonEdit");
        }

		/// <summary>
		/// Ctrl+C copies, Ctrl+X edits and Ctrl+F opens the query dialog. Insert and Delete are
		/// tested whether or not Ctrl is held, so Ctrl+Delete also deletes.
		/// </summary>
		private void FrmGruopInputListList_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.Control)
			{
				if (e.KeyCode == Keys.C)
					BrowseRowOperation(0, true);

				if (e.KeyCode == Keys.X)
					BrowseRowOperation(1, false);

				if (e.KeyCode == Keys.F)
					QueryButtonOperation(true);
			}

			if (e.KeyCode == Keys.Insert)
				AddRowOperation("GroupInputListEdit");

			if (e.KeyCode == Keys.Delete)
				DeleteButtonOperation();

		}

		private void FrmGruopInputListList_Load(object sender, System.EventArgs e)
		{
			// The query dialog opens as soon as the form loads. Cancelling it leaves the grid
			// unqueried until Query is used.
			QueryButtonOperation(true);
		}
	}
}
