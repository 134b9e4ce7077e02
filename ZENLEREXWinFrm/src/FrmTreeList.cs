/*
 * Shows a tree on the left and a query grid on the right, both filled from one DataTable that a
 * web-service call returns. QueryOperation sends a request built from
 * ServerQueryOperationObjectCode and keeps the table named QueryReturnTableName in
 * QueryReturnTable. It builds the tree from that table, binds the grid to it and hooks its row
 * events. Later row additions, changes and deletions on that table then reach the grid and the
 * tree through Row_Changed and Row_RowDeleting. Selecting a node selects the matching grid row,
 * and clicking a grid row selects the matching node, with bTreeGridSelect stopping the echo back.
 * The root node is added on Load, and AddTreeNode and Row_Changed read it as treeView1.Nodes[0].
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using ZENLEREX.Win.Common;
namespace ZENLEREX.Win.Frm
{
    public class FrmTreeList : ZENLEREX.Win.Frm.FrmBaseList
    {
        /// <summary>
        /// Cleared by gridQuery1_Click just before it changes the tree selection, so the next
        /// AfterSelect skips moving the grid and sets the flag back to true.
        /// </summary>
        private bool bTreeGridSelect=true ;

        private System.Windows.Forms.Panel panel2;
        public System.Windows.Forms.TreeView treeView1;
        private System.Windows.Forms.Splitter splitter1;
        public ZENLEREX.Win.UserControl.GridQuery gridQuery1;
        /// <summary> 
        /// 必需的设计器变量。
        /// </summary>
        /// 
        private System.Windows.Forms.ImageList imageListTree;

        /// <summary>
        /// The table from the last successful QueryOperation; the tree and the grid are built from
        /// it, and its RowChanged and RowDeleting events drive their later updates.
        /// </summary>
        public System.Data.DataTable QueryReturnTable;
        /// <summary>
        /// One instance for the form's lifetime; it is refilled from the current grid row before
        /// each delete and sent as the delete request's condition.
        /// </summary>
        public System.Data.DataTable BrowseRowQueryCondition;

        private System.ComponentModel.IContainer components=null;

        public FrmTreeList()
        {
            // 该调用是 Windows 窗体设计器所必需的。
            InitializeComponent();
            BrowseRowQueryCondition=new ZENLEREX.Win.Common.CreatorQueryConditionTable ().Creator ();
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
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FrmTreeList));
            this.panel2 = new System.Windows.Forms.Panel();
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.treeView1 = new System.Windows.Forms.TreeView();
            this.imageListTree = new System.Windows.Forms.ImageList(this.components);
            this.gridQuery1 = new ZENLEREX.Win.UserControl.GridQuery();
            this.panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridQuery1)).BeginInit();
            this.SuspendLayout();
            // 
            // toolBarBase
            // 
            this.toolBarBase.Name = "toolBarBase";
            this.toolBarBase.Size = new System.Drawing.Size(800, 43);
            // 
            // imageListBase
            // 
            this.imageListBase.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListBase.ImageStream")));
            // 
            // TitleBar
            // 
            this.TitleBar.Name = "TitleBar";
            this.TitleBar.Size = new System.Drawing.Size(416, 62);
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.gridQuery1);
            this.panel2.Controls.Add(this.splitter1);
            this.panel2.Controls.Add(this.treeView1);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(0, 104);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(416, 169);
            this.panel2.TabIndex = 13;
            // 
            // splitter1
            // 
            this.splitter1.Location = new System.Drawing.Point(220, 0);
            this.splitter1.Name = "splitter1";
            this.splitter1.Size = new System.Drawing.Size(4, 169);
            this.splitter1.TabIndex = 3;
            this.splitter1.TabStop = false;
            // 
            // treeView1
            // 
            this.treeView1.Dock = System.Windows.Forms.DockStyle.Left;
            this.treeView1.HideSelection = false;
            this.treeView1.ImageList = this.imageListTree;
            this.treeView1.Location = new System.Drawing.Point(0, 0);
            this.treeView1.Name = "treeView1";
            this.treeView1.ShowRootLines = false;
            this.treeView1.Size = new System.Drawing.Size(220, 169);
            this.treeView1.TabIndex = 2;
            this.treeView1.AfterExpand += new System.Windows.Forms.TreeViewEventHandler(this.treeView1_AfterExpand);
            this.treeView1.AfterCollapse += new System.Windows.Forms.TreeViewEventHandler(this.treeView1_AfterCollapse);
            this.treeView1.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeView1_AfterSelect);
            this.treeView1.BeforeCollapse += new System.Windows.Forms.TreeViewCancelEventHandler(this.treeView1_BeforeCollapse);
            // 
            // imageListTree
            // 
            this.imageListTree.ColorDepth = System.Windows.Forms.ColorDepth.Depth24Bit;
            this.imageListTree.ImageSize = new System.Drawing.Size(16, 16);
            this.imageListTree.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListTree.ImageStream")));
            this.imageListTree.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // gridQuery1
            // 
            this.gridQuery1.AllowMerging = C1.Win.C1FlexGrid.AllowMergingEnum.Spill;
            this.gridQuery1.BackColor = System.Drawing.SystemColors.Window;
            this.gridQuery1.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.Light3D;
            this.gridQuery1.ColumnInfo = "1,1,0,0,0,75,Columns:0{Width:0;}\t";
            this.gridQuery1.DataRowHeigth = 20;
            this.gridQuery1.DataTableName = "";
            this.gridQuery1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridQuery1.FixedRowHeigth = 20;
            this.gridQuery1.GroupSortString = "";
            this.gridQuery1.IFColsChanged = false;
            this.gridQuery1.Location = new System.Drawing.Point(224, 0);
            this.gridQuery1.Name = "gridQuery1";
            this.gridQuery1.Rows.Count = 1;
            this.gridQuery1.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.Row;
            this.gridQuery1.ShowCursor = true;
            this.gridQuery1.Size = new System.Drawing.Size(192, 169);
            this.gridQuery1.SortString = "";
            this.gridQuery1.Styles = new C1.Win.C1FlexGrid.CellStyleCollection("Fixed{BackColor:223, 223, 223;ForeColor:ControlText;Border:Raised,1,Black,Bot" +
        "h;}\tHighlight{BackColor:91, 122, 159;ForeColor:HighlightText;}\tFocus{BackColor" +
        ":91, 122, 159;ForeColor:White;}\tSearch{BackColor:Highlight;ForeColor:HighlightT" +
        "ext;}\tFrozen{BackColor:Beige;}\tEmptyArea{BackColor:White;Border:Flat,1,ControlD" +
        "arkDark,Both;}\tGrandTotal{BackColor:Black;ForeColor:White;}\tSubtotal0{BackColo" +
        "r:ControlDarkDark;ForeColor:White;}\tSubtotal1{BackColor:ControlDarkDark;ForeCol" +
        "or:White;}\tSubtotal2{BackColor:ControlDarkDark;ForeColor:White;}\tSubtotal3{Bac" +
        "kColor:ControlDarkDark;ForeColor:White;}\tSubtotal4{BackColor:ControlDarkDark;Fo" +
        "reColor:White;}\tSubtotal5{BackColor:ControlDarkDark;ForeColor:White;}\t");
            this.gridQuery1.StylesData = null;
            this.gridQuery1.StylesDataColmns = null;
            this.gridQuery1.SumLabel = "";
            this.gridQuery1.TabIndex = 4;
            this.gridQuery1.ZeroClear = false;
            this.gridQuery1.Click += new System.EventHandler(this.gridQuery1_Click);
            // 
            // FrmTreeList
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
            this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(234)), ((System.Byte)(236)), ((System.Byte)(243)));
            this.ClientSize = new System.Drawing.Size(416, 273);
            this.Controls.Add(this.panel2);
            this.Name = "FrmTreeList";
            this.Load += new System.EventHandler(this.FrmTreeList_Load);
            this.Controls.SetChildIndex(this.TitleBar, 0);
            this.Controls.SetChildIndex(this.panel2, 0);
            this.panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridQuery1)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion


        /// <summary>
        /// Name of the table looked up in the service's returned DataSet.
        /// </summary>
        private string _QueryReturnTableName = "BaseSetDataTable" ;
        #region 新增属性
        /// <summary>查询返回表名</summary>
        [Category("新增")]
        [Description("查询返回表名")]
        public string QueryReturnTableName
        {
            get {return _QueryReturnTableName;}
            set {_QueryReturnTableName = value;}
        }
        /// <summary>
        /// Name of the grid column whose value equals a node's Tag (the tree code). An empty value
        /// turns off the tree-to-grid and grid-to-tree selection linking.
        /// </summary>
        private string _TreeGridConnectCode = string.Empty;
        /// <summary>树和网格关系</summary>
        [Category("新增")]
        [Description("树和网格关系代码")]
        public string TreeGridConnectCode
        {
            get {return _TreeGridConnectCode;}
            set {_TreeGridConnectCode = value;}
        }

        private string _TreeNameFieldCode=string.Empty;
        /// <summary>树关联名称字段代码</summary>
        [Category("新增")]
        [Description("树关联名称字段代码")]
        public string TreeNameFieldCode
        {
            get {return _TreeNameFieldCode;}
            set {_TreeNameFieldCode = value;}
        }
        /// <summary>
        /// The field's value becomes each node's Tag, and nodes are found again by this value
        /// through TreeCallRecursive.
        /// </summary>
        private string _TreeCodeFieldCode=string.Empty;
        /// <summary>树关联代码字段代码</summary>
        [Category("新增")]
        [Description("树关联代码字段代码")]
        public string TreeCodeFieldCode
        {
            get {return _TreeCodeFieldCode;}
            set {_TreeCodeFieldCode = value;}
        }
        /// <summary>
        /// An empty value in this field makes the row a direct child of the root node.
        /// </summary>
        private string _TreeParentFieldCode=string.Empty;
        /// <summary>树关联父接点字段代码</summary>
        [Category("新增")]
        [Description("树关联父接点字段代码")]
        public string TreeParentFieldCode
        {
            get {return _TreeParentFieldCode;}
            set {_TreeParentFieldCode = value;}
        }
        /// <summary>
        /// Required: Load adds the root node only when this is non-blank, and AddTreeNode refuses
        /// to build the tree without it.
        /// </summary>
        private string _TreeRootName=string.Empty ;
        /// <summary>树根接点名称</summary>
        [Category("新增")]
        [Description("树根接点名称")]
        public string TreeRootName
        {
            get{return _TreeRootName;}
            set{_TreeRootName=value;}
        }
        /// <summary>
        /// Read with bool.Parse, so every row must hold text that parses as a boolean.
        /// </summary>
        private string _TreeEndFlagFieldCode=string.Empty;
        /// <summary>树关联末级字段代码</summary>
        [Category("新增")]
        [Description("树关联末级字段代码")]
        public string TreeEndFlagFieldCode
        {
            get {return _TreeEndFlagFieldCode;}
            set {_TreeEndFlagFieldCode = value;}
        }
        /// <summary>
        /// Grid column whose field identifies the row to delete in DelQueryReturnTableRow; it is
        /// also passed when the delete condition is refreshed.
        /// </summary>
        private string _BrowseQueryConditionColmnsCode=string.Empty;
        /// <summary>浏览查询条件列代码</summary>
        [Category("新增")]
        [Description("浏览查询条件列代码")]
        public string BrowseQueryConditionColmnsCode
        {
            get {return _BrowseQueryConditionColmnsCode;}
            set {_BrowseQueryConditionColmnsCode = value;}
        }
        private string _BrowseQueryConditionComColmnsCode=string.Empty;
        /// <summary>浏览查询条件组合列代码</summary>
        [Category("新增")]
        [Description("浏览查询条件组合列代码")]
        public string BrowseQueryConditionComColmnsCode
        {
            get {return _BrowseQueryConditionComColmnsCode;}
            set {_BrowseQueryConditionComColmnsCode = value;}
        }
        private string _ServerQueryOperationObjectCode=string.Empty;
        /// <summary>Server端进行查询操作的对象代码</summary>
        [Category("新增")]
        [Description("Server端进行查询操作的对象代码")]
        public string ServerQueryOperationObjectCode
        {
            get {return _ServerQueryOperationObjectCode;}
            set {_ServerQueryOperationObjectCode = value;}
        }
        private string _ServerDelOperationObjectCode=string.Empty;
        /// <summary>Server端进行删除操作的对象代码</summary>
        [Category("新增")]
        [Description("Server端进行删除操作的对象代码")]
        public string ServerDelOperationObjectCode
        {
            get {return _ServerDelOperationObjectCode;}
            set {_ServerDelOperationObjectCode = value;}
        }

        /// <summary>
        /// When set and HideNodeCode is false, this field's value appears in parentheses before the
        /// name instead of the tree code.
        /// </summary>
        private string _DisplayFieldCode=string.Empty;
        /// <summary>树节点显示文本中代码部分字段</summary>
        [Category("新增")]
        [Description("树节点显示文本中代码部分字段")]
        public string DisplayFieldCode
        {
            get {return _DisplayFieldCode;}
            set {_DisplayFieldCode = value;}
        }

        /// <summary>
        /// When true, node text is the name alone with no parenthesised prefix.
        /// </summary>
        private bool _HideNodeCode=false;
        /// <summary>隐藏树节点的编码</summary>
        [Category("新增")]
        [Description("隐藏树节点的编码")]
        public bool HideNodeCode
        {
            get {return _HideNodeCode;}
            set {_HideNodeCode = value;}
        }
        #endregion

        /// <summary>
        /// Sends the request and, on success, rebuilds the tree and rebinds the grid from the
        /// returned table. On failure it shows the Message of the first row of the returned
        /// Exception table.
        /// </summary>
        public void QueryOperation(DataTable QueryCondition)
        {
            AccessDataSet AD = new ZENLEREX.Win.Common.AccessDataSet();
            DataSet ds = AD.CreatInDataSet(ServerQueryOperationObjectCode);
            // The caller's condition table rides in the request only for this call and is detached
            // again after it.
            if (QueryCondition!=null)
                ds.Tables.Add(QueryCondition);
            DataSet ReturnDataSet=new DataSet ();
            if(ZENLEREX.Win.Common.StaticVariable.sZENLEREXWebService.Execute(ds,out ReturnDataSet))
            {
                QueryReturnTable=ReturnDataSet.Tables[QueryReturnTableName];
                // Handlers attach to the newly returned table, so later edits to it update the
                // grid and tree.
                QueryReturnTable.RowChanged +=new DataRowChangeEventHandler (Row_Changed );
                //注册删除事件
                QueryReturnTable.RowDeleting +=new DataRowChangeEventHandler (Row_RowDeleting );
                //添加树节点
                AddTreeNode (QueryReturnTable);
                //绑定网格数据
                gridQuery1.DataInitialize (QueryReturnTable);
            }
            else
                ZENLEREX.Win.Common.MessageWindow.Show(ReturnDataSet.Tables["Exception"].Rows[0]["Message"].ToString().Trim()
                                                    , ZENLEREX.Win.Common.StaticVariable.MessageBoxTitle,MessageBoxButtons.OK,MessageBoxIcon.Error);

            // Detaching lets the caller add the same table to another DataSet later, since a
            // DataTable can belong to only one DataSet at a time.
            if (QueryCondition!=null)
                ds.Tables.Remove(QueryCondition);
        }

        //删除
        public void DeleteOperation()
        {
            // Nothing to delete when the grid holds only fixed rows or the cursor sits on the last
            // fixed row; e.g. with Fixed=1 and Count=1 it returns at once.
            if(gridQuery1.Rows.Count==gridQuery1.Rows.Fixed||gridQuery1.Row==gridQuery1.Rows.Fixed-1)
                return ;
            System.Windows.Forms.DialogResult result= ZENLEREX.Win.Common.MessageWindow.Show ("请确认是否删除当前记录？" 
                , ZENLEREX.Win.Common.StaticVariable.MessageBoxTitle
                ,MessageBoxButtons.OKCancel
                ,MessageBoxIcon.Question ) ;
            if(result==DialogResult.Cancel)
                return ;

        
            AccessDataSet AD = new ZENLEREX.Win.Common.AccessDataSet();
            DataSet ds = AD.CreatInDataSet(ServerDelOperationObjectCode);
            // The condition must describe the current grid row before it is sent, since the same
            // table instance is reused for every delete.
            UpdateBrowseRowQueryCondition();
            ds.Tables.Add(BrowseRowQueryCondition);
            DataSet ReturnDataSet=new DataSet();
            if(ZENLEREX.Win.Common.StaticVariable.sZENLEREXWebService.Execute(ds,out ReturnDataSet))
            {
                // Runs only after the server confirms. The table row goes first, which raises
                // RowDeleting and removes the tree node; then the grid row at the same index is
                // removed.
                int iRow=gridQuery1.Row;
                //删除DataTable行

                DelQueryReturnTableRow(iRow);
                //删除网格行
                gridQuery1.Rows .Remove (iRow );
            }
            else
                ZENLEREX.Win.Common.MessageWindow.Show (ReturnDataSet.Tables ["Exception"].Rows[0]["Message"].ToString ().Trim()
                    ,ZENLEREX.Win.Common.StaticVariable.MessageBoxTitle
                    ,MessageBoxButtons.OK
                    ,MessageBoxIcon.Error) ;
            // Detached so the shared condition table can be added to next delete's request.
            ds.Tables.Remove(BrowseRowQueryCondition);
        }
        public void UpdateBrowseRowQueryCondition()
        {
            //处理节点查询条件
            CommonProcess CP=new CommonProcess();
         
            //更新浏览查询条件
            CP.UpdateListBrowseRowQueryCondition (gridQuery1,BrowseRowQueryCondition
                ,BrowseQueryConditionColmnsCode
                ,BrowseQueryConditionComColmnsCode);

        }
        /// <summary>
        /// Maps the grid column to its data field, compares trimmed string values, and deletes only
        /// the first matching row.
        /// </summary>
        public void DelQueryReturnTableRow(int iRow)
        {
            string sFields=gridQuery1.Colmns[BrowseQueryConditionColmnsCode].FieldsName;
            string sValue=gridQuery1[iRow, BrowseQueryConditionColmnsCode].ToString().Trim();
            int iCount=QueryReturnTable.Rows.Count;
            for(int i=0; i<iCount;i++)
            {
                if(QueryReturnTable.Rows[i][sFields].ToString().Trim()==sValue)
                {
                    // AcceptChanges right after Delete removes the row from the table outright.
                    // The loop then stops, because indexes have shifted and iCount is stale.
                    QueryReturnTable.Rows[i].Delete();
                    QueryReturnTable.AcceptChanges();
                    break;
                }
            }
        }


        //删除事件处理方法
        private void Row_RowDeleting(object sender, System.Data.DataRowChangeEventArgs e)
        {
            // Raised before the row leaves the table, so its code field can still be read to find
            // the node.
            if(e.Action==System.Data.DataRowAction.Delete )
            {
                TreeNode tempNode=ZENLEREX.Win.Common.CommonFunction.TreeCallRecursive ( treeView1,e.Row[TreeCodeFieldCode].ToString().Trim() ) ;
                if (tempNode==null)
                    return;
                TreeNode treeNodeEnd=tempNode.Parent ;
                // If this node is its parent's only child, the parent gets leaf image 3, since it
                // will have no children after removal.
                if (treeNodeEnd.Nodes.Count==1)
                {
                    treeNodeEnd.ImageIndex =3;
                }
                treeNodeEnd.Nodes .Remove (tempNode) ;
              }
        }

        //更新
        private void Row_Changed (object sender, DataRowChangeEventArgs e)
        {
            // Change updates the matching grid row through CommonProcess. Add appends a grid row
            // and a tree node by hand, because the grid is not otherwise told of new rows.
            if( e.Action == System.Data.DataRowAction.Change ) //修改
            {
             CommonProcess CP=new CommonProcess();
               
                 CP.UpdateQueryGridRow (gridQuery1,BrowseRowQueryCondition ,e);
                 }
                 else if( e.Action == System.Data.DataRowAction.Add ) //添加
                 
              {

                 System.Data.DataRow Row=e.Row;
                 //行处理
                 //绑定Grid数据
                 gridQuery1.Rows.Count=gridQuery1.Rows.Count+1;
                 // Fills every non-fixed column from the data field mapped to that column's name.
                 // DataType 0 columns get trimmed text, and the rest get the raw value.
                 int col=gridQuery1.Cols.Count;
                 int iFixCol=gridQuery1.Cols.Fixed;
                 int iRow=gridQuery1.Rows.Count-1;
                 gridQuery1.Rows [iRow].Height =gridQuery1.DataRowHeigth ;
                 for(int i=iFixCol;i<col;i++)
                 {
                     if(gridQuery1.Colmns[gridQuery1 .Cols[i].Name].DataType==0)
                     {
                         gridQuery1[iRow,i]=Row[gridQuery1.Colmns[gridQuery1.Cols[i].Name].FieldsName].ToString().Trim();
                     }
                     else
                     {
                         gridQuery1[iRow,i]=Row[gridQuery1.Colmns[gridQuery1.Cols[i].Name].FieldsName];
                     }
                 }

                 //添加树节点
                 string sNodeCode=Row [TreeCodeFieldCode].ToString ().Trim ();
                 string sNodeText=Row [TreeNameFieldCode].ToString ().Trim ();
                 // A non-empty parent code places the node under that parent; an empty one places
                 // it under the root.
                 if(Row [TreeParentFieldCode].ToString ().Trim ()!="")
                 {
                     TreeNode tempNode=ZENLEREX.Win.Common.CommonFunction.TreeCallRecursive ( treeView1,Row [TreeParentFieldCode].ToString ().Trim () ) ;
                     // If the parent node is missing, no tree node is added, but the grid row
                     // above is already in place.
                     if(tempNode==null)
                         return;
                     TreeNode treeNode;
                     if(HideNodeCode)
                         treeNode=new TreeNode (sNodeText);
                     else
                     {if(DisplayFieldCode!=string.Empty)
                          treeNode=new TreeNode ("("+Row[DisplayFieldCode].ToString().Trim()+")"+sNodeText);
                     else
                          treeNode=new TreeNode ("("+sNodeCode+")"+sNodeText);}
                     treeNode.Tag =sNodeCode;
                     treeNode.SelectedImageIndex=4;
                     treeNode.ImageIndex=3;
                     tempNode.Nodes .Add ( treeNode  ) ;
                     // A parent that just got its first child takes image 1, the same index
                     // AfterCollapse gives a collapsed node with children.
                     if(tempNode.Nodes.Count==1)
                        tempNode.ImageIndex =1;
                 }
                 else
                 {
                    
                     TreeNode treeNode;
                     if(HideNodeCode)
                         treeNode=new TreeNode (sNodeText);
                     else
                     {if(DisplayFieldCode!=string.Empty)
                          treeNode=new TreeNode ("("+Row[DisplayFieldCode].ToString().Trim()+")"+sNodeText);
                     else
                          treeNode=new TreeNode ("("+sNodeCode+")"+sNodeText);}
                     treeNode.Tag =sNodeCode;
                    
                     treeNode.SelectedImageIndex=4;
                    treeNode.ImageIndex =3;
                     // Top-level rows go directly under the root node created on Load.
                     treeView1.Nodes[0].Nodes.Add(treeNode);
                 }
             }
            



        }

        //添加树节点
        private void AddTreeNode (DataTable dtMenuList)
        {
            // Without a root name the method shows a message and leaves the tree untouched.
            if(TreeRootName.Trim()==string.Empty)
            { ZENLEREX.Win.Common.MessageWindow.Show ("TreeRootName属性不能为空！");return;}
            TreeNode Node;
            Node= treeView1.Nodes[0];
            // Only the root's children are cleared; the root node itself is kept and reused.
            Node.Nodes.Clear();

            string  strAfterID; 
          
            bool    sIsLast=true;
            string sCode=string.Empty;
            string sSimpleName =string.Empty;
            string sClass=string.Empty;
            for(int i=0;i<dtMenuList.Rows .Count ;i ++) 
            {
                System.Data.DataRow Row=dtMenuList.Rows[i];
                sSimpleName =Row[TreeNameFieldCode].ToString ().Trim();
                sCode=Row[TreeCodeFieldCode].ToString ().Trim() ;
                strAfterID =Row[TreeParentFieldCode].ToString ().Trim() ;
                // The end flag picks the image: 3 for a last-level node, 1 for a node expected to
                // have children, and 4 when selected in both cases.
                sIsLast =bool.Parse(Row[TreeEndFlagFieldCode].ToString());

                TreeNode subnode;

                if(HideNodeCode)
                    subnode=new TreeNode (sSimpleName);
                else
                {
                    if(DisplayFieldCode!=string.Empty)
                    {
                        sClass=Row[DisplayFieldCode].ToString ().Trim();
                        subnode=new TreeNode ("("+sClass+")"+sSimpleName);
                    }
                    else
                        subnode=new TreeNode ("("+sCode+")"+sSimpleName);
                }
                subnode.Tag =sCode;

                if(sIsLast==true)
                {
                    subnode.SelectedImageIndex=4;
                    subnode.ImageIndex=3;
                }
                else
                {
                    subnode.SelectedImageIndex=4;
                    subnode.ImageIndex =1;
                }

                // A child attaches only if its parent's node already exists. Rows must list
                // parents before children, or the child is skipped; e.g. child "0101" before
                // parent "01" is dropped.
                if (strAfterID=="")
                    Node.Nodes.Add (subnode);
                else
                {
                    TreeNode tempNode=ZENLEREX.Win.Common.CommonFunction.TreeCallRecursive ( treeView1,strAfterID ) ;
                    if (tempNode!=null)
                        tempNode.Nodes.Add (subnode);
                }

            }
            // The root is expanded so the top level shows after every rebuild.
            Node.Expand();
        }


        //treeview1折叠事件
        private void treeView1_AfterCollapse(object sender, System.Windows.Forms.TreeViewEventArgs e)
        {
            // Only the root has a null Tag, so its image never changes; only nodes with children
            // get image 1 on collapse and image 2 on expand.
            if(e.Node .Tag!=null && e.Node .Nodes.Count >0)
            {
                e.Node .ImageIndex =1;
            }
        }

        //treeview1展开事件
        private void treeView1_AfterExpand(object sender, System.Windows.Forms.TreeViewEventArgs e)
        {
            if(e.Node .Tag!=null && e.Node .Nodes.Count >0)
            {
                e.Node .ImageIndex =2;
            }
        }

        private void treeView1_BeforeCollapse(object sender, System.Windows.Forms.TreeViewCancelEventArgs e)
        {
            // The root has no Tag, so cancelling here keeps the root always expanded.
            if(e.Node .Tag==null)
                e.Cancel =true;
        }

        //选择树事件
        private void treeView1_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
        {
            // When the grid click set the selection, the grid is already on the right row. The
            // flag is just reset so later tree selections move the grid again.
            if(bTreeGridSelect)
            {
                if(TreeGridConnectCode==string.Empty) return;
                
                if ( e.Node.Tag == null  ) return;
               
                // Searches the connect column, from row 0, for the node's Tag, which holds the
                // tree code.
                int iRow = gridQuery1.FindRow(e.Node.Tag, 0, gridQuery1.Cols[TreeGridConnectCode].Index, true);

                gridQuery1.Select (iRow, 0) ;
            }
            else
                bTreeGridSelect=true;
            
        }

        private void gridQuery1_Click(object sender, System.EventArgs e)
        {
            if(TreeGridConnectCode==string.Empty) return;
            // Row 0 is treated as the header, so only rows above it drive the tree.
            if (gridQuery1 .Row >0)
            { 

                // Finds the node whose Tag equals the clicked row's value in the connect column.
                TreeNode tempNode=ZENLEREX.Win.Common.CommonFunction.TreeCallRecursive ( treeView1,gridQuery1[gridQuery1 .Row,TreeGridConnectCode].ToString ().Trim () ) ;
                if(tempNode!=null)
                {
                    // Set before SelectedNode changes, because that assignment raises AfterSelect,
                    // which would otherwise move the grid again.
                    bTreeGridSelect=false;
                    treeView1.SelectedNode =tempNode  ;
                    // Expanding the parent makes the selected node visible.
                    tempNode.Parent .Expand();
                
                }
            }
        }

        /// <summary>
        /// Turns off the base form's StateExplain and passes InputControlsStylesCode to the grid
        /// and to CommonlyInputInitialize before the root node is added.
        /// </summary>
        private void FrmTreeList_Load(object sender, System.EventArgs e)
        {
            base.StateExplain=false;
            gridQuery1.InputControlsStylesCode =InputControlsStylesCode;
            CommonlyInputInitialize (InputControlsStylesCode,0);
            // The root node carries no Tag; the collapse, expand and select handlers use that to
            // tell it apart from data nodes.
            if(TreeRootName.Trim()!=string.Empty)
                this.treeView1.Nodes.AddRange ( new System.Windows.Forms.TreeNode[]{new TreeNode (TreeRootName.Trim())} ) ;
        }

      
    }
}
