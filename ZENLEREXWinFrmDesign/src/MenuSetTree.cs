/*
 * Shows one system's menu codes as a tree beside a grid. It lets the user pick a system; add,
 * copy, change or view a menu in an edit dialog; delete one; drag a node to reorder or re-parent
 * it; and grant the current user a right on a node. A code is a chain of fixed-width segments
 * whose widths come from a server code scheme, and a new child gets its parent's code plus a
 * two-digit ordinal. After a move or delete, the whole tree is renumbered into a table, sent to
 * the server, and the query is run again. Dragging takes two steps: ItemDrag marks the node red,
 * and the Save button commits the move.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using ZENLEREX.Win.Common;
using ZENLEREX.Win.Frm;

namespace ZENLEREX.Win.Frm.Design
{
	/// <summary>
	/// MenuSetTree 的摘要说明。
	/// </summary>
	public class MenuSetTree : ZENLEREX.Win.Frm.FrmTreeList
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
		private System.Windows.Forms.ToolBarButton toolBarButton1;
		private System.Windows.Forms.ToolBarButton SaveButton;
		private System.Windows.Forms.ToolBarButton SysButton;
		/// <summary>
		/// 必需的设计器变量。
		/// </summary>
		private System.ComponentModel.Container components = null;

        /// <summary>
        /// Set from the MenuSetQc dialog. It is the only condition of each refresh query, and the
        /// code given to the first node under the root when the tree is renumbered.
        /// </summary>
        private string sSysNumber;                  //系统编号
        /// <summary>
        /// Code proposed to MenuSetEdit for a new or copied menu: a parent's code plus a two-digit
        /// child ordinal.
        /// </summary>
        private string sAutoCreatedCode;            //系统自动生成编号

        /// <summary>
		/// 是否能够进行节点移动操作(0:不能移动或不移动;1:能移动)
		/// </summary>
		private int iCanMove = 0;
		/// <summary>
		/// 是否为同级移动操作
		/// </summary>
        private bool bMoveOrAdd = false;

		/// <summary>
		/// Scratch value shared by GetTreeNodeDepth and the one-argument TreeRecursive: the longest
		/// code found in the subtree being measured.
		/// </summary>
		private string sMaxCode = "";

		private System.Windows.Forms.ContextMenu cMenu;
		private System.Windows.Forms.MenuItem mItemRight;
		/// <summary>
		/// Node picked up by ItemDrag and shown red until SaveMoveNode commits the move or
		/// AfterSelect cancels it. It stays referenced after a commit; iCanMove, not this field,
		/// says whether a drag is pending.
		/// </summary>
		private TreeNode _TreeNode;

        #region Windos 窗体设计器生成的代码
		public MenuSetTree()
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
				if (components != null) 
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(MenuSetTree));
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
			this.toolBarButton1 = new System.Windows.Forms.ToolBarButton();
			this.SaveButton = new System.Windows.Forms.ToolBarButton();
			this.SysButton = new System.Windows.Forms.ToolBarButton();
			this.cMenu = new System.Windows.Forms.ContextMenu();
			this.mItemRight = new System.Windows.Forms.MenuItem();
			((System.ComponentModel.ISupportInitialize)(this.gridQuery1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.BrowseRowQueryCondition)).BeginInit();
			// 
			// treeView1
			// 
			this.treeView1.ContextMenu = this.cMenu;
			this.treeView1.Name = "treeView1";
			this.treeView1.Size = new System.Drawing.Size(272, 261);
			this.treeView1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.treeView1_MouseDown);
			this.treeView1.Click += new System.EventHandler(this.treeView1_Click);
			this.treeView1.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeView1_AfterSelect);
			this.treeView1.MouseMove += new System.Windows.Forms.MouseEventHandler(this.treeView1_MouseMove);
			this.treeView1.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.treeView1_ItemDrag);
			// 
			// gridQuery1
			// 
			this.gridQuery1.Location = new System.Drawing.Point(276, 0);
			this.gridQuery1.Name = "gridQuery1";
			this.gridQuery1.Rows.Count = 1;
			this.gridQuery1.Size = new System.Drawing.Size(260, 261);
			this.gridQuery1.DoubleClick += new System.EventHandler(this.gridBaseSetQuery_DoubleClick);
			// 
			// toolBarBase
			// 
			this.toolBarBase.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
																						   this.CopyButton,
																						   this.AddButton,
																						   this.DelButton,
																						   this.UpdateButton,
																						   this.BrowseButton,
																						   this.toolBarButton1,
																						   this.SaveButton,
																						   this.toolBarButton5,
																						   this.SysButton,
																						   this.RefreshButton,
																						   this.toolBarButton4,
																						   this.SysHelpButton,
																						   this.ExitButton});
			this.toolBarBase.Name = "toolBarBase";
			this.toolBarBase.Size = new System.Drawing.Size(1632, 43);
			this.toolBarBase.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.BaseSettoolBar_ButtonClick);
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
			// toolBarButton1
			// 
			this.toolBarButton1.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// SaveButton
			// 
			this.SaveButton.ImageIndex = 12;
			this.SaveButton.Tag = "SaveButton";
			this.SaveButton.Text = "保存";
			// 
			// SysButton
			// 
			this.SysButton.ImageIndex = 11;
			this.SysButton.Tag = "SysButton";
			this.SysButton.Text = "查询";
			this.SysButton.ToolTipText = "选择系统名称";
			// 
			// cMenu
			// 
			this.cMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                                                                                  this.mItemRight});
			// 
			// mItemRight
			// 
			this.mItemRight.Index = 0;
			this.mItemRight.Text = "赋权限";
			this.mItemRight.Click += new System.EventHandler(this.mItemRight_Click);
			// 
			// MenuSetTree
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.BrowseQueryConditionColmnsCode = "MenuCode";
			this.ClientSize = new System.Drawing.Size(536, 365);
			this.InputControlsStylesCode = "MenuSetTree";
			this.Name = "MenuSetTree";
			this.ServerDelOperationObjectCode = "MenuSet_Delete";
			this.ServerQueryOperationObjectCode = "MenuSet_QueryAll";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.StateExplain = false;
			this.Text = "系统菜单设置";
			this.TreeCodeFieldCode = "MenuCode";
			this.TreeEndFlagFieldCode = "EndFlag";
            this.TreeGridConnectCode = "MenuCode";
			this.TreeNameFieldCode = "MenuName";
			this.TreeParentFieldCode = "ParentCode";
			this.TreeRootName = "系统菜单";
			this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Gy_Material_KeyDown);
			this.Load += new System.EventHandler(this.Gy_Material_Load);
			((System.ComponentModel.ISupportInitialize)(this.gridQuery1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.BrowseRowQueryCondition)).EndInit();

		}
		#endregion
		#endregion

		#region 窗体事件处理程序

		private void Gy_Material_Load(object sender, System.EventArgs e)
		{
            // A system is asked for first; if the dialog returns no code, no query runs.
            this.ChooseSystemName();
        }
        #endregion

        #region 相应Button的实际程序

        #region 添加行操作
        /// <summary>
		/// 添加行操作
		/// </summary>
		private void AddRowOperation()
		{
			int iNum = 0;

			// With nothing selected, or the TopNode selected, there is no parent to add under, so
			// no dialog opens.
			if(this.treeView1.SelectedNode == null) { return;}
			if(this.treeView1.SelectedNode == this.treeView1.TopNode) { return; }

			// The new child code is the selected node's code plus the next ordinal: a node tagged
			// "0102" with 3 children proposes "010204".
			this.sAutoCreatedCode = this.treeView1.SelectedNode.Tag.ToString();
			iNum = this.treeView1.SelectedNode.Nodes.Count;
			iNum++;
			this.sAutoCreatedCode += iNum.ToString().PadLeft(2,'0');//对其它结点进行长度补位
         
			MenuSetEdit frmUI = new MenuSetEdit();
			frmUI.QueryData = this.QueryReturnTable;
			// State 0 opens MenuSetEdit in add mode with the proposed code and the system number.
			frmUI.OperationState = 0;   //OperationState:0,添加;1,修改;2,浏览;
			frmUI.SystemNumber = this.sSysNumber;
			frmUI.AutoCreatedCode = this.sAutoCreatedCode;

			frmUI.ShowDialog();
		}
		#endregion
		#region 在浏览网格上实现浏览操作
		/// <summary>
		/// 在浏览网格上实现浏览操作
		/// </summary>
		/// <param name="OperationState"></param>
		/// <param name="Copy"></param>
		private void BrowseRowOperation(int OperationState, bool Copy)
		{
			int iNum = 0;

			if(this.treeView1.SelectedNode == null) { return;}
			if(this.treeView1.SelectedNode == this.treeView1.TopNode) { return; }
			// Copy, edit and browse also reject nodes directly below the TopNode, so only nodes
			// with a menu parent get past here.
			if (this.treeView1.SelectedNode.Parent == this.treeView1.TopNode) { return; }
 
			// The copy code is the next ordinal under the selected node's parent, that is, a new
			// sibling: parent "0102" with 2 children gives "010203".
			this.sAutoCreatedCode = this.treeView1.SelectedNode.Parent.Tag.ToString();
			iNum = this.treeView1.SelectedNode.Parent.Nodes.Count;
			iNum ++;
			this.sAutoCreatedCode += iNum.ToString().PadLeft(2,'0');//对其它结点进行长度补位

			// Returns when the grid has no data rows or its cursor is on the header row. This
			// check comes after the code is computed, so sAutoCreatedCode changes even when no
			// dialog opens.
			if (this.gridQuery1.Rows.Count == this.gridQuery1.Rows.Fixed || this.gridQuery1.Row == this.gridQuery1.Rows.Fixed - 1)
			{
				return;
			}

			MenuSetEdit frmUI = new MenuSetEdit();

			// Brings BrowseRowQueryCondition up to date from the current grid row before it is
			// handed to the dialog as its lookup condition.
			this.UpdateBrowseRowQueryCondition();
			frmUI.Copy = Copy;
			// Only a copy gets a proposed code; edit and browse keep the row's own code.
			if(Copy) frmUI.AutoCreatedCode = sAutoCreatedCode;
			frmUI.QueryCondition = this.BrowseRowQueryCondition;
			frmUI.OperationState = OperationState;   //OperationState:0,添加;1,修改;2,浏览；
			frmUI.QueryData = this.QueryReturnTable;
			frmUI.SystemNumber = this.sSysNumber;
			frmUI.ShowDialog();
		}
		#endregion
		#region 删除操作
		/// <summary>
		/// 删除操作
		/// </summary>
		private void DeleteButtonOperation()
		{
			if(this.treeView1.SelectedNode == null) { return;}
			if(this.treeView1.SelectedNode == this.treeView1.TopNode) { return; }
			if (this.treeView1.SelectedNode.Parent == this.treeView1.TopNode) { return; }

			// DeleteOperation is the base form's delete. Afterwards the tree as it now stands is
			// renumbered and sent through SaveMoveOperation, which reruns the query on success.
			this.DeleteOperation();

			//刷新Tree中数据
			this.SaveMoveOperation();
		}
		#endregion
		#region 保存结点移动
		/// <summary>
		/// 保存结点移动
		/// </summary>
		private void SaveMoveOperation()
		{
			// Sends every node's MenuIndex with its recomputed code and parent code in one
			// request. On success the query reruns so tree and grid show the new codes; on failure
			// the first Exception message is shown.
			DataSet iDataSet=new AccessDataSet().CreatInDataSet("MenuSet_UpdateMove");
			DataTable iDataTable = GetTreeNodeTable();
			iDataSet.Tables.Add(iDataTable);

			DataSet ResultDataSet = new DataSet();
			if(StaticVariable.sZENLEREXWebService.Execute(iDataSet,out ResultDataSet))
			{
				this.QueryRefreshOperation();
			}
			else
			{
				MessageWindow.Show(ResultDataSet.Tables["Exception"].Rows[0]["Message"].ToString().Trim(),StaticVariable.MessageBoxTitle,MessageBoxButtons.OK,MessageBoxIcon.Error);
			}
		}
		#endregion
		private void gridBaseSetQuery_DoubleClick(object sender, System.EventArgs e)
		{
			this.BrowseRowOperation(1,false);
		}
		private void BaseSettoolBar_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			// Dispatches on the Tag string each button got in InitializeComponent; separators have
			// no Tag and are skipped by the null check.
			if ( e.Button.Tag!= null )
			{  
				switch(e.Button.Tag.ToString())
				{
					case "CopyButton":
						//复制主界面选择的行
						this.BrowseRowOperation(0,true);
						break;
					case "AddButton":
						this.AddRowOperation();
						break;
					case "UpdateButton":
						//以当前行为条件，转到更新页面；
						this.BrowseRowOperation(1,false);
						break;
					case "BrowseButton":
						//以当前行为条件，转到浏览页面；
						this.BrowseRowOperation(2,false);
						break;
					case "DelButton":
						this.DeleteButtonOperation();
						break;
					case "SaveButton":
						// Save commits a pending drag; it does not save an edit.
						this.SaveMoveNode();
						break;
					case "SysButton":
						this.ChooseSystemName();
						break;
					case "RefreshButton":
						this.QueryRefreshOperation();
						break;
					case "SysHelpButton":
						MessageWindow.Show("调用系统帮助信息!",StaticVariable.MessageBoxTitle,MessageBoxButtons.OK,MessageBoxIcon.Information);
						break;
					case "ExitButton":
						this.Close();
						break;
				}
			}
		}
		/// <summary>
		/// 刷新查询
		/// </summary>
		private void QueryRefreshOperation()
		{
			// The condition is a Name/Value table with a single SysNumber row, passed to the base
			// form's QueryOperation.
			DataTable iDtableCondition=new DataTable("QueryCondition");
			iDtableCondition.Columns.Add("Name");
			iDtableCondition.Columns.Add("Value");
			DataRow iDrowCondition=iDtableCondition.NewRow();
			iDrowCondition["Name"]="SysNumber";
			iDrowCondition["Value"]=this.sSysNumber;
			iDtableCondition.Rows.Add(iDrowCondition);
            
			this.QueryOperation(iDtableCondition);
		}
		/// <summary>
		/// 键盘按下操作
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void Gy_Material_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			switch(e.KeyCode)
			{
				case Keys.F3://添加记录 
					this.AddRowOperation();
					break;
				case Keys.F4://修改记录
					this.BrowseRowOperation(1,false);
					break;
				case Keys.Escape:
					 this.Close();
					break;
			}
		}

		/// <summary>
		/// 选择系统名称
		/// </summary>
		private void ChooseSystemName()
		{
            //选择系统名称 
            MenuSetQc frmUI = new MenuSetQc();
            frmUI.ShowDialog();
					
			// An empty code keeps the previous system and move option and skips the refresh.
			if(frmUI.GetSystemCode =="") return;
			this.sSysNumber = frmUI.GetSystemCode;
			this.bMoveOrAdd = frmUI.GetMoveOption;
			
			this.QueryRefreshOperation();
		}

		#endregion

		#region 保存结点拖动
		/// <summary>
		/// 保存结点拖动后的操作
		/// </summary>
		private void SaveMoveNode()
		{
			// Does nothing unless a drag is pending, that is, ItemDrag set iCanMove to 1.
			if(this.iCanMove == 0)return;
			if (this._TreeNode != null)
			{
				// The drop target is whichever node MouseMove last selected while the left button
				// was held.
				TreeNode _TreeNodeNew = this.treeView1.SelectedNode;
				// Codes are prefix-based, so a target whose code starts with the dragged code lies
				// inside the dragged subtree: "0102" cannot go under "010203". When this or a
				// level check fails, the method returns with the drag still pending and the node
				// still red.
				if(this._TreeNode.Tag.ToString().Trim().Length <= _TreeNodeNew.Tag.ToString().Trim().Length)
				{
					if(_TreeNodeNew.Tag.ToString().Trim().Substring(0,this._TreeNode.Tag.ToString().Trim().Length) == this._TreeNode.Tag.ToString().Trim())
					{
						MessageBox.Show("父结点不能往子结点移动!","开发模板",MessageBoxButtons.OK,MessageBoxIcon.Error);
						return;
					}
				}

                string sCodeScheme = "";

                // Inputs for the level check: how many levels the dragged subtree spans, the
                // target's level, and the scheme, whose length is the number of levels. Each
                // GetCodeLevel call asks the server for the scheme again.
                int iTreeNodeDepth = this.GetTreeNodeDepth(this._TreeNode);
                int iTreeNodeLevel = this.GetCodeLevel(_TreeNodeNew.Tag.ToString().Trim());
                this.GetCodeScheme(out sCodeScheme);
                
                // With the same parent, bMoveOrAdd decides between reorder and nesting; with
                // different parents the node is always nested under the target.
                if(_TreeNode.Parent == _TreeNodeNew.Parent)
				{
					if(bMoveOrAdd == true)  //移动
					{
						// Reorder: the target's Index is read after Remove, so the dragged node
						// always lands just before the target. Dragging A onto C in A,B,C gives
						// B,A,C.
						_TreeNode.Remove();
						_TreeNodeNew.Parent.Nodes.Insert(_TreeNodeNew.Index,_TreeNode);
					}
					else                    //增加
					{
						// Nesting must fit the scheme: subtree depth plus target level may not
						// exceed the number of levels. With "2222" (4 levels), a 2-level subtree
						// under a level-3 target gives 5 and is refused.
						if(iTreeNodeDepth + iTreeNodeLevel > sCodeScheme.Trim().Length)
						{
							MessageBox.Show("新位置级次不符合编码规则("+sCodeScheme+")!","开发模板",MessageBoxButtons.OK,MessageBoxIcon.Error);
							return;
						}	

						_TreeNode.Remove();
						_TreeNodeNew.Nodes.Add(_TreeNode);

					}
				}
				else
				{
						//再计算添加到的新结点的级次是否符合总体级次
					if(iTreeNodeDepth + iTreeNodeLevel > sCodeScheme.Trim().Length)
					{
						MessageBox.Show("新位置级次不符合编码规则("+sCodeScheme+")!","开发模板",MessageBoxButtons.OK,MessageBoxIcon.Error);
						return;
					}	

					_TreeNode.Remove();
					_TreeNodeNew.Nodes.Add(_TreeNode);
				
				}
				// Clearing the red mark and iCanMove ends the drag. The save then renumbers the
				// whole tree from its new shape.
				this._TreeNode.BackColor = System.Drawing.Color.White;
				this.iCanMove = 0;

				this.SaveMoveOperation();
			}

		}

        /// <summary>
        /// 鼠标移动自动滚屏功能
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void treeView1_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// While a drag is pending and the left button is held, the node under the cursor is
			// expanded and selected, which makes it the drop target.
			if(e.Button == MouseButtons.Left && this.iCanMove == 1)
			{
				Point iMousePosition = new Point(e.X,e.Y);
				TreeNode _TvnClient = this.treeView1.GetNodeAt(iMousePosition);
				if(_TvnClient == null)return;
				_TvnClient.ExpandAll();
				this.treeView1.SelectedNode = _TvnClient;
			}
		}
        /// <summary>
        /// 拖动前选择要移动的例
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
		private void treeView1_ItemDrag(object sender, System.Windows.Forms.ItemDragEventArgs e)
		{
			// Only the first drag is recorded; further drags are ignored until it is committed or
			// cancelled.
			if(this.iCanMove == 0)
			{
				_TreeNode = (TreeNode)e.Item;
			    _TreeNode.BackColor = System.Drawing.Color.Red;
				this.iCanMove = 1;
			}
		}

		private void treeView1_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			// Selecting the red node itself cancels the pending drag. The colour is the marker, so
			// _TreeNode is the node set back to white.
			if(e.Node.BackColor == System.Drawing.Color.Red)
			{
				this.iCanMove = 0;
				_TreeNode.BackColor = System.Drawing.Color.White;
			}
		}

		/// <summary>
		/// 对Tree数据进行保存后的刷新
		/// </summary>
		/// <param name="treeNode"></param>
		private void TreeRecursive(TreeNode treeNode, DataTable dtNode)
		{
            string sNewMenuCode = "";

			// Children of the root, whose tag GetTreeNodeTable blanks, keep their tag as code.
			// Every deeper node gets its parent's code plus its 1-based position, so parent "01"
			// and Index 1 give "0102".
			if(treeNode.Parent.Tag.ToString() == "")
				sNewMenuCode = treeNode.Tag.ToString();
			else 
				sNewMenuCode = treeNode.Parent.Tag.ToString() + (treeNode.Index + 1).ToString().PadLeft(2,'0');

            DataRow dr = dtNode.NewRow();
            // MenuIndex is looked up by the node's old code before the tag is overwritten below,
            // because the grid still holds the old codes.
            dr["MenuIndex"] = this.GetMenuIndexByCode(treeNode.Tag.ToString());
            dr["NewCode"] = sNewMenuCode;
            dr["NewParentCode"] = treeNode.Parent.Tag.ToString();
            dtNode.Rows.Add(dr);

			// The new code goes into the tag before the children are visited, so each child builds
			// on its parent's new code.
			treeNode.Tag = sNewMenuCode;
		
			foreach(TreeNode tNode in treeNode.Nodes)
			{
				TreeRecursive(tNode, dtNode);    //添加递归调用，由于结点树相同，直接对临时结点树进行操作
			}
		}

        private DataTable GetTreeNodeTable()
        {
            // Builds the renumbering table depth-first over every node under the root. The root's
            // tag becomes "" to mark the top level, and the first node below it takes the system
            // number as its code.
            DataTable dtNode = new DataTable("NodeTable");
            dtNode.Columns.Add("MenuIndex");
            dtNode.Columns.Add("NewCode");
            dtNode.Columns.Add("NewParentCode");
			this.treeView1.Nodes[0].Tag = "";
			this.treeView1.Nodes[0].Nodes[0].Tag = this.sSysNumber;

			foreach(TreeNode tNode in this.treeView1.Nodes[0].Nodes)
			{
				TreeRecursive(tNode, dtNode);
			}

            return dtNode;
        }

		private void TreeRecursive(TreeNode treeNode)
		{
			// A longer code is a deeper level, since codes grow by whole segments, so the longest
			// trimmed code marks the deepest descendant.
			if(treeNode.Tag.ToString().Trim().Length > this.sMaxCode.Length)
				this.sMaxCode = treeNode.Tag.ToString().Trim();
			foreach(TreeNode tNode in treeNode.Nodes)
				this.TreeRecursive(tNode);//添加递归调用，由于结点树相同，直接对临时结点树进行操作
		}

		private int GetTreeNodeDepth(TreeNode treeNode)
		{
			// Counts levels spanned by a node and its descendants: node "0102" (level 2) whose
			// deepest descendant is "01020304" (level 4) gives 4-2+1 = 3, and a leaf gives 1.
			// Overwrites sMaxCode.
			string iTreeNodeCode = treeNode.Tag.ToString().Trim();
			this.sMaxCode = iTreeNodeCode;
			foreach(TreeNode tNode in treeNode.Nodes)
			{
				TreeRecursive(tNode);
			}
			int iTreeDepth = GetCodeLevel(this.sMaxCode) - GetCodeLevel(iTreeNodeCode) + 1;
			return iTreeDepth;
		}

		/// <summary>
		/// 根据MenuCode，得到MenuIndex
		/// </summary>
		/// <param name="sMenuCode"></param>
		/// <returns></returns>
		private string GetMenuIndexByCode(string sMenuCode)
		{
			// Finds the grid row whose MenuCode matches, searching from row 0, and returns that
			// row's MenuIndex cell as text.
			int irow=this.gridQuery1.FindRow(sMenuCode,0,this.gridQuery1.Cols["MenuCode"].Index,true);
			string sMenuIndex = this.gridQuery1[irow,"MenuIndex"].ToString();
			return sMenuIndex;
		}

		/// <summary>
		/// 从服务器获代码方案,返回代码方案的总级数
		/// </summary>
		/// <param name="sCodeScheme"></param>
		/// <returns></returns>
		private int GetCodeScheme(out string sCodeScheme)
		{
			
			// Asks the server for the scheme of item code MenuSet: one digit per level, each digit
			// the segment width. Returns their sum, the full code length, so "2222" returns 8 and
			// sets sCodeScheme to "2222". No row gives "" and 0, and a failed request shows the
			// error and gives the same.
			int iCodeLevel = 0;
			string sMenuSetType = "MenuSet";
			string sMenuSetTypeCode = "";

			DataSet iDataSet=new AccessDataSet().CreatInDataSet("GetCodeSchemeInfo");

			//添加查询条件
			DataTable iDtableCondition=new DataTable("QueryCondition");
			iDtableCondition.Columns.Add("Name");
			iDtableCondition.Columns.Add("Value");		
			DataRow iDrowCondition=iDtableCondition.NewRow();
			iDrowCondition["Name"]="ItemCode";
			iDrowCondition["Value"]=sMenuSetType;
			iDtableCondition.Rows.Add(iDrowCondition);
			
			iDataSet.Tables.Add(iDtableCondition);

			DataSet ResultDataSet = new DataSet();
			if(StaticVariable.sZENLEREXWebService.Execute(iDataSet,out ResultDataSet))
			{
				if (ResultDataSet.Tables["ReturnTable"].Rows.Count != 0)
				{
					sMenuSetTypeCode = ResultDataSet.Tables["ReturnTable"].Rows[0]["CodeScheme"].ToString().Trim();

					for (int i=0;i<sMenuSetTypeCode.Length;i++)
					{
						// int.Parse throws if any character of the scheme is not a digit.
						iCodeLevel += int.Parse(sMenuSetTypeCode.Substring(i,1));
					}
				}
				sCodeScheme =sMenuSetTypeCode;
				return iCodeLevel;
			}
			MessageWindow.Show(ResultDataSet.Tables["Exception"].Rows[0]["Message"].ToString().Trim(),StaticVariable.MessageBoxTitle,MessageBoxButtons.OK,MessageBoxIcon.Error);
			sCodeScheme = "";
			return 0;
		}
		/// <summary>
		/// 计算代码级次
		/// </summary>
		/// <param name="MenuCode"></param>
		/// <returns></returns>
		private int GetCodeLevel(string MenuCode)
		{
			string sCodeScheme;
			// Counts levels by adding segment widths until the sum equals the code's length: with
			// "2222", "0102" stops at 2+2 = 4, giving level 2. A length on no boundary returns the
			// number of levels, and an empty scheme gives 0.
			int iCodeLevel = 0;
			int iCodeRight = 0;
			int iCodeLen = MenuCode.Trim().Length;
			this.GetCodeScheme(out sCodeScheme);
			for (int i=0;i<sCodeScheme.Length;i++)
			{               
				iCodeLevel ++;
				iCodeRight += int.Parse(sCodeScheme.Substring(i,1));
				if (iCodeLen == iCodeRight)
				{
					break;
				}
			}
			return iCodeLevel;
		}

		#endregion

		private void treeView1_Click(object sender, System.EventArgs e)
		{
			//不执行任何代码
		}

		private void treeView1_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			//不执行任何代码
		}
		/// <summary>
		/// 针对登陆用户赋权限
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void mItemRight_Click(object sender, System.EventArgs e)
		{
			if(this.treeView1.SelectedNode == null) { return;}
			// Sends one RightTable row that pairs the signed-in user's code with the selected
			// node's code, then reports the outcome in a message box.
			DataSet iDataSet=new AccessDataSet().CreatInDataSet("MenuSet_AddRight");
			DataTable iDataTable=new DataTable("RightTable");
			iDataTable.Columns.Add("UserCode");
			iDataTable.Columns.Add("Right");		
			DataRow iDataRow=iDataTable.NewRow();
			iDataRow["UserCode"]=StaticVariable.OperationUserCode;
			iDataRow["Right"]=this.treeView1.SelectedNode.Tag.ToString();
			iDataTable.Rows.Add(iDataRow);
			iDataSet.Tables.Add(iDataTable);
			DataSet ResultDataSet = new DataSet();
			if(StaticVariable.sZENLEREXWebService.Execute(iDataSet,out ResultDataSet))
			{
				MessageWindow.Show("保存成功！","新世纪ERP/net提示信息",MessageBoxButtons.OK,MessageBoxIcon.Information);
			}
			else
			{
				MessageWindow.Show(ResultDataSet.Tables["Exception"].Rows[0]["Message"].ToString().Trim(),StaticVariable.MessageBoxTitle,MessageBoxButtons.OK,MessageBoxIcon.Error);
			}
		}

	}
}
