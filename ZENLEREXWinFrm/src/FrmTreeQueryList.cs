/*
 * A list window that pairs a category tree on the left with a query grid on the right, both filled
 * through the shared web service. QuerySortOperation sends QuerySortCondition to the server object
 * named by ServerQuerySortOperationObjectCode and hands the returned table to AddTreeNode.
 * AddTreeNode rebuilds the children of the root node that the Load handler creates from
 * TreeRootName. QueryOperation sends QueryCondition the same way, binds the result table to
 * gridQuery1, and hooks that table's row events so later added or changed rows reach the grid.
 * DeleteOperation fills BrowseRowQueryCondition from the current grid row, asks the server to
 * delete it, then removes the matching row from both QueryReturnTable and the grid. Each operation
 * takes its condition table back out of the request DataSet afterwards, so the same table instance
 * can be sent again.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using C1.Win.C1FlexGrid;
using System.Resources;
using ZENLEREX.Win.UserControl;
using ZENLEREX.Win.Common;
namespace ZENLEREX.Win.Frm
{
    /// <summary> 
    /// 树型浏览画面(查询功能)
    /// 2005-1-8
    /// </summary>
    public class FrmTreeQueryList : FrmBaseList
	{
        /// <summary> 
        /// 必需的设计器变量。
        /// </summary>
        private System.Windows.Forms.Panel panel2;
 
        public System.Windows.Forms.TreeView treeView1;
        /// <summary>
        /// Image slots used by AddTreeNode and the expand and collapse handlers: index 1 is set for
        /// nodes flagged false and for collapsed branches, 2 for expanded branches, 3 for nodes
        /// flagged true, and 4 is every node's selected image.
        /// </summary>
        private System.Windows.Forms.ImageList imageListTree;
        private System.Windows.Forms.Splitter splitter1;
        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // QueryCondition is created by the tree's AfterSelect handler rather than through
            // components, so it is disposed by hand here; being outside the disposing test, this
            // also runs when disposing is false.
            if (QueryCondition != null) QueryCondition.Dispose();

            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }
        #region private属性
        /// <summary>
        /// 树和网格关系代码 ※
        /// </summary>
        private string _TreeGridConnectCode = string.Empty;
        /// <summary>
        /// 树名称字段 ※
        /// </summary>
        private string _TreeNameFieldCode = string.Empty;
        /// <summary>
        /// 树编码字段 ※
        /// </summary>
        private string _TreeCodeFieldCode = string.Empty;
        /// <summary>
        /// 树父节点字段代码 ※
        /// </summary>
        private string _TreeParentFieldCode = string.Empty;
        /// <summary>
        /// 树节点父子关系字段代码 ※
        /// </summary>
        private string _TreeEndFlagFieldCode = string.Empty;
        /// <summary>
        /// 当前行查询条件列代码
        /// </summary>
        private string _BrowseQueryConditionColmnsCode = string.Empty;	
        /// <summary>
        /// 当前行查询条件组合列代码
        /// </summary>
        private string _BrowseQueryConditionComColmnsCode = string.Empty;
        /// <summary>
        /// 树根节点名称 ※
        /// </summary>
        private string _TreeRootName = string.Empty;
        /// <summary>
        /// 查询返回表名
        /// </summary>
        private string _QueryReturnTableName = "BaseSetDataTable";
        /// <summary>
        /// 分类查询返回表名
        /// </summary>
        private string _QuerySortReturnTableName = "BaseSetDataTable";
        /// <summary>
        /// Server端进行分类查询操作的对象代码
        /// </summary>
        private string _ServerQuerySortOperationObjectCode = string.Empty;
        /// <summary>
        /// Server端进行查询操作的对象代码
        /// </summary>
        private string _ServerQueryOperationObjectCode = string.Empty;
        /// <summary>
        /// Server端进行删除操作的对象代码
        /// </summary>
        private string _ServerDelOperationObjectCode = string.Empty;
        /// <summary>
        /// 树节点显示文本中代码部分字段
        /// </summary>
        private string _DisplayFieldCode = string.Empty;
        /// <summary>
        /// 隐藏树节点的编码
        /// </summary>
        private bool _HideNodeCode = false;
        #endregion
        #region public属性

        /// <summary>
        /// 查询返回表名
        /// </summary>
        /// <returns></returns>
        [CategoryAttribute("新增"),DescriptionAttribute("查询返回表名")]
        public string QueryReturnTableName
        {
            // QueryOperation looks up the result table by this name; if the server returns no
            // table with it, the lookup yields null and hooking the row events then fails.
            get{return this._QueryReturnTableName;}
            set{this._QueryReturnTableName = value;}
        }
        /// <summary>
        /// 分类查询返回表名
        /// </summary>
        /// <returns></returns>
        [CategoryAttribute("新增"),DescriptionAttribute("分类查询返回表名")]
        public string QuerySortReturnTableName
        {
            // Read through its backing field in QuerySortOperation; a name the server does not
            // return yields null, and AddTreeNode then fails on dtMenuList.Rows.
            get{return this._QuerySortReturnTableName;}
            set{this._QuerySortReturnTableName = value;}
        }

        /// <summary>
        /// 树和网格关系代码
        /// </summary>
        [DescriptionAttribute("树和网格关系代码"),CategoryAttribute("新增")]
        public string TreeGridConnectCode
        {
            get{return this._TreeGridConnectCode;}
            set{this._TreeGridConnectCode = value;}
        }
        /// <summary>
        /// 树关联名称字段代码
        /// </summary>
        /// <returns></returns>
        [CategoryAttribute("新增"),DescriptionAttribute("树关联名称字段代码")]
        public string TreeNameFieldCode
        {
            get{return this._TreeNameFieldCode;}
            set{this._TreeNameFieldCode = value;}
        }
        /// <summary>
        /// 树关联代码字段代码
        /// </summary>
        /// <returns></returns>
        [CategoryAttribute("新增"),DescriptionAttribute("树关联代码字段代码")]
        public string TreeCodeFieldCode
        {
            get{return this._TreeCodeFieldCode;}
            set{this._TreeCodeFieldCode = value;}
        }
        /// <summary>
        /// 树关联父接点字段代码
        /// </summary>
        /// <returns></returns>
        [CategoryAttribute("新增")]
        [DescriptionAttribute("树关联父接点字段代码")]
        public string TreeParentFieldCode
        {
            // Left blank, parentName stays empty for every row, so all rows are placed directly
            // under the root node.
            get{return this._TreeParentFieldCode;}
            set{this._TreeParentFieldCode = value;}
        }
        /// <summary>
        /// 树根接点名称
        /// </summary>
        /// <returns></returns>
        [CategoryAttribute("新增"),DescriptionAttribute("树根接点名称")]
        public string TreeRootName
        {
            // Must be non-empty before the form loads, since the root node is created in the Load
            // handler and AddTreeNode refuses to run without it.
            get{return this._TreeRootName;}
            set{this._TreeRootName = value;}
        }
        /// <summary>
        /// 树关联末级字段代码
        /// </summary>
        /// <returns></returns>
        [CategoryAttribute("新增")]
        [DescriptionAttribute("树关联末级字段代码")]
        public string TreeEndFlagFieldCode
        {
            // AddTreeNode reads this field with bool.Parse, so it must hold text such as True or
            // False; left blank, every node keeps the end-flag image 3.
            get{return this._TreeEndFlagFieldCode;}
            set{this._TreeEndFlagFieldCode = value;}
        }
        
        /// <summary>
        /// 浏览查询条件列代码
        /// </summary>
        /// <returns></returns>
        [CategoryAttribute("新增")]
        [DescriptionAttribute("浏览查询条件列代码")]
        public string BrowseQueryConditionColmnsCode
        {
            // Names the grid column whose value identifies a row; DelQueryReturnTableRow matches
            // QueryReturnTable rows on the field bound to this column.
            get{return this._BrowseQueryConditionColmnsCode;}
            set{this._BrowseQueryConditionColmnsCode = value;}
        }
        /// <summary>
        /// 浏览查询条件组合列代码
        /// </summary>
        /// <returns></returns>
        [CategoryAttribute("新增"),DescriptionAttribute("浏览查询条件组合列代码")]
        public string BrowseQueryConditionComColmnsCode
        {
            get{return this._BrowseQueryConditionComColmnsCode;}
            set{this._BrowseQueryConditionComColmnsCode = value;}
        }

        /// <summary>
        /// Server端进行分类查询操作的对象代码
        /// </summary>
        /// <returns></returns>
        [CategoryAttribute("新增"),DescriptionAttribute("Server端进行分类查询操作的对象代码")]
        public string ServerQuerySortOperationObjectCode
        {
            get{return this._ServerQuerySortOperationObjectCode;}
            set{this._ServerQuerySortOperationObjectCode = value;}
        }
        /// <summary>
        /// Server端进行查询操作的对象代码
        /// </summary>
        /// <returns></returns>
        [CategoryAttribute("新增"),DescriptionAttribute("Server端进行查询操作的对象代码")]
        public string ServerQueryOperationObjectCode
        {
            get{return this._ServerQueryOperationObjectCode;}
            set{this._ServerQueryOperationObjectCode = value;}
        }
        /// <summary>
        /// Server端进行删除操作的对象代码
        /// </summary>
        /// <returns></returns>
        [CategoryAttribute("新增"),DescriptionAttribute("Server端进行删除操作的对象代码")]
        public string ServerDelOperationObjectCode
        {
            get{return this._ServerDelOperationObjectCode;}
            set{this._ServerDelOperationObjectCode = value;}
        }
        /// <summary>
        /// 树节点显示文本中代码部分字段
        /// </summary>
        /// <returns></returns>
        [CategoryAttribute("新增"),DescriptionAttribute("树节点显示文本中代码部分字段")]
        public string DisplayFieldCode
        {
            // When set, the bracketed part of the node text shows this field's value instead of
            // the code; HideNodeCode takes precedence and drops the brackets altogether.
            get{return this._DisplayFieldCode;}
            set{this._DisplayFieldCode = value;}
        }
        /// <summary>
        /// 隐藏树节点的编码
        /// </summary>
        /// <returns></returns>
        [CategoryAttribute("新增"),DescriptionAttribute("隐藏树节点的编码")]
        public bool HideNodeCode
        {
            get{return this._HideNodeCode;}
            set{this._HideNodeCode = value;}
        }

        #endregion

        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Displays QueryReturnTable; DeleteOperation, DelQueryReturnTableRow and Row_Changed all
        /// work directly on its rows.
        /// </summary>
        public ZENLEREX.Win.UserControl.GridQuery gridQuery1;
        /// <summary>
        /// 查询返回数据库DataTable
        /// </summary>
        public DataTable QueryReturnTable;
        /// <summary>
        /// 网格当前行查询条件DataTable
        /// </summary>
        public DataTable BrowseRowQueryCondition;
        /// <summary>
        /// 查询条件DataTable
        /// </summary>
        public DataTable QueryCondition;
        /// <summary>
        /// 分类查询条件DataTable
        /// </summary>
        public DataTable QuerySortCondition;
            
        public FrmTreeQueryList()
        {
            //
            // Windows 窗体设计器支持所必需的
            //
            InitializeComponent();

            // BrowseRowQueryCondition is built once here and reused: UpdateBrowseRowQueryCondition
            // refills it from the current grid row before each delete, and Row_Changed passes it
            // on when a table row changes.
            ZENLEREX.Win.Common.CreatorQueryConditionTable convertcodetable = new ZENLEREX.Win.Common.CreatorQueryConditionTable();
            this.BrowseRowQueryCondition = convertcodetable.Creator();
        }


        #region Windows 窗体设计器生成的代码
        /// <summary>
        /// 设计器支持所需的方法 - 不要使用代码编辑器修改
        /// 此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FrmTreeQueryList));
            this.panel2 = new System.Windows.Forms.Panel();
            this.gridQuery1 = new ZENLEREX.Win.UserControl.GridQuery();
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.treeView1 = new System.Windows.Forms.TreeView();
            this.imageListTree = new System.Windows.Forms.ImageList(this.components);
            this.panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridQuery1)).BeginInit();
            this.SuspendLayout();
            // 
            // toolBarBase
            // 
            this.toolBarBase.Name = "toolBarBase";
            this.toolBarBase.Size = new System.Drawing.Size(656, 43);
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
            // gridQuery1
            // 
            this.gridQuery1.AllowFreezing = C1.Win.C1FlexGrid.AllowFreezingEnum.Both;
            this.gridQuery1.AllowMerging = C1.Win.C1FlexGrid.AllowMergingEnum.FixedOnly;
            this.gridQuery1.BackColor = System.Drawing.SystemColors.Window;
            this.gridQuery1.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.Light3D;
            this.gridQuery1.ColumnInfo = "1,1,0,0,0,75,Columns:0{Width:0;}\t";
            this.gridQuery1.DataRowHeigth = 20;
            this.gridQuery1.DataTableName = "";
            this.gridQuery1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridQuery1.FixedRowHeigth = 20;
            this.gridQuery1.ForeColor = System.Drawing.SystemColors.WindowText;
            this.gridQuery1.GroupSortString = "";
            this.gridQuery1.IFColsChanged = false;
            this.gridQuery1.Location = new System.Drawing.Point(224, 0);
            this.gridQuery1.Name = "gridQuery1";
            this.gridQuery1.Rows.Count = 1;
            this.gridQuery1.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.Row;
            this.gridQuery1.ShowCursor = true;
            this.gridQuery1.ShowSheetObjName = "";
            this.gridQuery1.ShowSubtotalRow = true;
            this.gridQuery1.Size = new System.Drawing.Size(192, 169);
            this.gridQuery1.SortString = "";
            this.gridQuery1.Styles = new C1.Win.C1FlexGrid.CellStyleCollection("Normal{WordWrap:True;}\tFixed{BackColor:223, 223, 223;ForeColor:ControlText;Border:Raised,1,Black,Both;}\tHighlight{BackColor:91, 122, 159;ForeColor:HighlightText;}\tFocus{BackColor:91, 122, 159;ForeColor:White;}\tSearch{BackColor:Highlight;ForeColor:HighlightText;}\tFrozen{BackColor:Be" +
        "ige;}\tEmptyArea{BackColor:White;Border:Flat,1,ControlDarkDark,Both;}\tGrandTotal{BackColor:Black;ForeColor:White;}\tSubtotal0{BackColor:ControlDarkDark;ForeColor:White;}\tSubtotal1{BackColor:ControlDarkDark;ForeColor:White;}\tSubtotal2{BackColor:ControlDarkDark;ForeColor:White;}\tSubtotal3{BackColor:ControlDarkDark;ForeColor:White;}\tSubtotal4{BackColor:ControlDarkDark;ForeColor:White;}\tSubtotal5{BackColor:ControlDarkDark;ForeColor:White;}\t");
            this.gridQuery1.StylesData = null;
            this.gridQuery1.StylesDataColmns = null;
            this.gridQuery1.SumLabel = "";
            this.gridQuery1.TabIndex = 4;
            this.gridQuery1.ZeroClear = false;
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
            // FrmTreeQueryList
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
            this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(234)), ((System.Byte)(236)), ((System.Byte)(243)));
            this.ClientSize = new System.Drawing.Size(416, 273);
            this.Controls.Add(this.panel2);
            this.Name = "FrmTreeQueryList";
            this.Load += new System.EventHandler(this.FrmTreeList_Load);
            this.Controls.SetChildIndex(this.TitleBar, 0);
            this.Controls.SetChildIndex(this.panel2, 0);
            this.panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridQuery1)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
        #region 树浏览画面相关操作
        /// <summary>
        /// 查询
        /// </summary>
        public void QueryOperation()
        {
 
            //初始化查询服务器端操作对象 
            DataSet QueryInDataSet = (new ZENLEREX.Win.Common.AccessDataSet()).CreatInDataSet(this.ServerQueryOperationObjectCode);
   
            //增加指定查询条件DataTable数据片到输入DataSet数据流
            if (this.QueryCondition == null)
            {
                // Without a condition table nothing is sent; AfterSelect creates the table, so no
                // query runs before a node has been selected unless other code sets this public
                // field.
                return;
            }
            if (this.QueryCondition!=null)
            {
                // Adding the table makes this DataSet its owner; a DataTable can belong to only
                // one DataSet at a time, so it is removed again at the end.
                QueryInDataSet.Tables.Add(this.QueryCondition);
            }

            DataSet QueryOutDataSet = new DataSet();
            // When Execute returns false, the message shown comes from the Message column of the
            // first row in the output's Exception table.
            if (StaticVariable.sZENLEREXWebService.Execute(QueryInDataSet, out QueryOutDataSet) == true)
            {
                //取DataSet数据集中返回结果表
                this.QueryReturnTable = QueryOutDataSet.Tables[this.QueryReturnTableName];
                //行改变事件(用于增删改对应其它端当前行)
                this.QueryReturnTable.RowChanged += new System.Data.DataRowChangeEventHandler(this.Row_Changed);
                // Row_Changed reacts only to Add and Change actions on this table, and the
                // RowDeleting handler is empty, so deletions reach the grid only through
                // DeleteOperation removing the grid row itself.
                this.QueryReturnTable.RowDeleting  += new System.Data.DataRowChangeEventHandler(this.Row_RowDeleting);
                // The grid is loaded from the table once here; afterwards the two are kept in step
                // by the row events rather than by rebinding.
                this.gridQuery1.DataInitialize(this.QueryReturnTable); 
            }
            else
            {
                ZENLEREX.Win.Common.MessageWindow.Show(QueryOutDataSet.Tables["Exception"].Rows[0]["Message"].ToString().Trim() ,ZENLEREX.Win.Common.StaticVariable.MessageBoxTitle,MessageBoxButtons.OK,MessageBoxIcon.Error);
            }

            //DataSet数据集中去除对应的查询条件表
            if (this.QueryCondition != null)
            {
                // Releasing the table from the request DataSet lets the next query add the same
                // QueryCondition instance again.
                QueryInDataSet.Tables.Remove(this.QueryCondition);
            }
        }
        //
        /// <summary>
        /// 更新网格增删改操作需要的指定行DataTable查询条数据结构
        /// </summary>
        public void UpdateBrowseRowQueryCondition()
        {
            //
            CommonProcess CP = new CommonProcess();
            // CommonProcess copies the current grid row into BrowseRowQueryCondition using the two
            // column codes; DeleteOperation calls this just before sending that table to the
            // server.
            CP.UpdateListBrowseRowQueryCondition(this.gridQuery1,this.BrowseRowQueryCondition,this.BrowseQueryConditionColmnsCode,this.BrowseQueryConditionComColmnsCode);
        }
 
        /// <summary>
        ///  删除操作
        /// </summary>
        /// <returns></returns>
        public void DeleteOperation()
        {
            // With Fixed at 1, for example, the first test is true when the grid holds only its
            // header row, and the second when the cursor sits on that header row (row 0); either
            // way there is no data row to delete.
            if (this.gridQuery1.Rows.Count == this.gridQuery1.Rows.Fixed||this.gridQuery1.Row == this.gridQuery1.Rows.Fixed-1)
            {
                return; //无数据行或当前行移动到最后一行则返回不进行操作
            }

            //删除对应网格列内数据行
            DialogResult ok = ZENLEREX.Win.Common.MessageWindow.Show("请确认是否删除当前记录？",ZENLEREX.Win.Common.StaticVariable.MessageBoxTitle,MessageBoxButtons.OKCancel,MessageBoxIcon.Question);
            // Cancel stops before any server request is built.
            if (ok == DialogResult.Cancel)
            {
                return;
            }


            //初始化删除服务器端操作对象
            DataSet OutDataSet = (new ZENLEREX.Win.Common.AccessDataSet()).CreatInDataSet(this.ServerDelOperationObjectCode);

            //刷新删除指定行DataTable查询条数据结构(以便对DataSet添加数据表)
            UpdateBrowseRowQueryCondition();

            //删除操作删除表添加到输出DataSet数据集
            OutDataSet.Tables.Add(this.BrowseRowQueryCondition);

            //显示数据库返回DataTable
            DataSet InDataSet = new DataSet();
            // DelQueryReturnTableRow must run before Rows.Remove, because it reads the key value
            // from the grid row that is about to be removed.
            if (( StaticVariable.sZENLEREXWebService.Execute(OutDataSet,out InDataSet)) == true)
            {
                //
                int BrowseRow = this.gridQuery1.Row ;
                
                //删除数据库网格DataTable对应行
                this.DelQueryReturnTableRow(BrowseRow);
                
                //删除网格行
                this.gridQuery1.Rows.Remove(BrowseRow);
            }
            else
            {
                //反馈删除操作失败信息
                ZENLEREX.Win.Common.MessageWindow.Show(InDataSet.Tables["Exception"].Rows[0]["Message"].ToString().Trim() ,ZENLEREX.Win.Common.StaticVariable.MessageBoxTitle,MessageBoxButtons.OK,MessageBoxIcon.Error);
            }

            //Remove删除操作删除表
            OutDataSet.Tables.Remove(this.BrowseRowQueryCondition);
        }
       
        /// <summary>
        /// 分类查询
        /// </summary>
        public void QuerySortOperation()
        {
            // Unlike QueryOperation, a null QuerySortCondition does not stop the request; the
            // server object is then called without a condition table.
            DataSet QuerySortInDataSet = (new ZENLEREX.Win.Common.AccessDataSet()).CreatInDataSet(this.ServerQuerySortOperationObjectCode);
            if (this.QuerySortCondition!=null)
            {
                QuerySortInDataSet.Tables.Add(this.QuerySortCondition);
            }
            DataSet QuerySortOutDataSet = new DataSet();
            
            // On success the returned table replaces every child of the root node; on failure the
            // tree is left as it was.
            if (ZENLEREX.Win.Common.StaticVariable.sZENLEREXWebService.Execute(QuerySortInDataSet, out QuerySortOutDataSet) == true)
            {
                DataTable  QuerySortReturnTable  = QuerySortOutDataSet.Tables[this._QuerySortReturnTableName];
                //显示树窗体
                AddTreeNode(QuerySortReturnTable);
                
            }
            else
            {
                ZENLEREX.Win.Common.MessageWindow.Show(QuerySortOutDataSet.Tables["Exception"].Rows[0]["Message"].ToString().Trim() ,ZENLEREX.Win.Common.StaticVariable.MessageBoxTitle,MessageBoxButtons.OK,MessageBoxIcon.Error);
            }

            // Checking by table name guards the removal in case the condition table was never
            // added to this DataSet.
            if (this.QuerySortCondition != null && QuerySortInDataSet.Tables.Contains(this.QuerySortCondition.TableName))
            {
                QuerySortInDataSet.Tables.Remove(this.QuerySortCondition);
            }
        }
        /// <summary>
        /// 删除数据库网格DataTable对应行
        /// </summary>
        /// <param name="iRow"></param>
        public void DelQueryReturnTableRow(int iRow)
        {
            // The key column's bound field and the key value in grid row iRow identify the record;
            // both sides are compared as trimmed strings, so a grid value "A01 " matches a table
            // value "A01".
            string sDelField = this.gridQuery1.Colmns[this.BrowseQueryConditionColmnsCode].FieldsName;
            string DelRow =  this.gridQuery1[iRow,this.BrowseQueryConditionColmnsCode].ToString().Trim();
            int iRc = this.QueryReturnTable.Rows.Count;
            for (int i = 0; i < iRc ; i++)
            {
                if (this.QueryReturnTable.Rows[i][sDelField].ToString().Trim() == DelRow)
                {
                    // Delete marks the row and AcceptChanges then removes it from Rows; the break
                    // right after keeps the loop off shifted indices and means only the first
                    // matching row is deleted.
                    this.QueryReturnTable.Rows[i].Delete();
                    // AcceptChanges commits every pending change in the whole table, not just this
                    // deletion.
                    this.QueryReturnTable.AcceptChanges();
                    break;
                }
            }

        }
        //行即将删除 事件
        private void Row_RowDeleting(object sender, System.Data.DataRowChangeEventArgs e)
        {
        }

        //
        /// <summary>
        /// 更新一行网格显示数据
        /// </summary>
        private void Row_Changed(object sender, System.Data.DataRowChangeEventArgs e)
        {
            // Only Change and Add are handled; Delete, Commit and any other action leave the grid
            // untouched.
            if(e.Action == DataRowAction.Change)
            {
                CommonProcess CP = new CommonProcess();
                // Refreshing the matching grid row is left to CommonProcess, which receives the
                // grid, BrowseRowQueryCondition and the event args.
                CP.UpdateQueryGridRow(this.gridQuery1,this.BrowseRowQueryCondition,e);

            }
            else if(e.Action == DataRowAction.Add)
            {
                //增加一行
                this.gridQuery1.Rows.Count  = this.gridQuery1.Rows.Count + 1;
               	//遍历网格对应列并对DataTable赋值
                int iCC = this.gridQuery1.Cols.Count;
                // Copying starts at Cols.Fixed so header columns are skipped; each remaining grid
                // column pulls the DataRow field named by its Colmns entry's FieldsName.
                int iCF = this.gridQuery1.Cols.Fixed;
                // The row just added by raising Rows.Count is the last one, so it receives the new
                // values.
                int iRow = this.gridQuery1.Rows.Count -1;
                //增加一行后,手动设置该新增行高为DataRowHeigth
                this.gridQuery1.Rows[iRow].Height = this.gridQuery1.DataRowHeigth;
                for (int i = iCF; i < iCC ; i++)
                {
                    // Char columns receive trimmed text, so a stored "AB  " shows as "AB"; every
                    // other type gets the raw field object as stored.
                    if (this.gridQuery1.Colmns[this.gridQuery1.Cols[i].Name].DataType == ZENLEREX.Win.UserControl.EnumDataType.Char)
                    {
                        this.gridQuery1[iRow,i]  = e.Row[this.gridQuery1.Colmns[this.gridQuery1.Cols[i].Name].FieldsName].ToString().Trim();
                    }
                    else
                    {
                        this.gridQuery1[iRow,i] = e.Row[this.gridQuery1.Colmns[this.gridQuery1.Cols[i].Name].FieldsName];
                    }
                }

            }
       
        }

        /// <summary>
        /// 添加树节点 2008-8-16
        /// </summary>
        /// <param name="dtMenuList"></param>
        private void AddTreeNode(DataTable dtMenuList)
        {
            // Load adds the root node only for a non-empty TreeRootName, and Nodes[0] below
            // assumes that root exists; this check stops the rebuild when the name is blank.
            if (this.TreeRootName.Trim() == string.Empty)
            {
                ZENLEREX.Win.Common.MessageWindow.Show("TreeRootName属性不能为空！");
                return;
            }


            TreeNode parentNode = treeView1.Nodes[0];//父接点
            // Clearing drops every previous category node, so each sort query rebuilds the tree
            // from scratch under the same root.
            parentNode.Nodes.Clear();
            string parentName = string.Empty;

            // bRoot starts true and is overwritten only when an end-flag field is configured;
            // otherwise every node gets image 3.
            bool bRoot = true;
            string name = string.Empty;
            string code = string.Empty;
            string otherdisplay = string.Empty;//除对应code外便于显示其它文本

            for(int i = 0; i < dtMenuList.Rows.Count; i++)
            {
                DataRow dr = dtMenuList.Rows[i];
                name = dr[this.TreeNameFieldCode].ToString().Trim();
                code = dr[this.TreeCodeFieldCode].ToString().Trim();
                if (this.DisplayFieldCode != string.Empty)
                {
                    // otherdisplay is read only when a display field is set; it is used in the
                    // node text only in that case.
                    otherdisplay = dr[this.DisplayFieldCode].ToString().Trim();
                }
                if(this.TreeParentFieldCode.Trim()!="")
                    parentName = dr[this.TreeParentFieldCode].ToString().Trim();
          
             
                // bool.Parse ignores case and surrounding spaces but throws on any other text,
                // including the empty string a DBNull value gives.
                if(this.TreeEndFlagFieldCode.Trim()!="")
                    bRoot = bool.Parse(dr[this.TreeEndFlagFieldCode].ToString());

                TreeNode child;
                // Text for code 01 and name Sales: HideNodeCode gives Sales; with no
                // DisplayFieldCode it gives (01)Sales, or puts GetStringNameValue's result in the
                // brackets when that is non-empty; with DisplayFieldCode set the brackets hold
                // that field's value.
                if (this.HideNodeCode)
                {
                    child = new TreeNode(name);
                }
                else
                {
                    if (this.DisplayFieldCode == string.Empty)
                    {
                        if (CommonFunction.GetStringNameValue(this.TreeCodeFieldCode,code,'\'') == string.Empty)
                        {
                            child = new TreeNode("(" + code + ")" + name);
                        }
                        else
                        {
                            child = new TreeNode("(" + CommonFunction.GetStringNameValue(this.TreeCodeFieldCode, code, '\'') + ")" + name);
                        }
                    }
                    else
                    {
                        child = new TreeNode("(" + otherdisplay + ")" + name);
                    }
                }
                
                // Each child's Tag is its code string, so the root, built in Load without a Tag,
                // is the only node with a null Tag; the expand and collapse handlers rely on that.
                child.Tag = code;
                // Both kinds share selected image 4 and differ only in the normal image: 3 when
                // the end flag is true, 1 otherwise.
                if (bRoot == true)
                {
                    child.SelectedImageIndex = 4;
                    child.ImageIndex = 3;
                }
                else
                {
                    child.SelectedImageIndex = 4;
                    child.ImageIndex = 1;
                }
                if (parentName == "")
                {
                    parentNode.Nodes.Add(child);
                }
                else
                {
                    // The parent is looked up in a tree that holds only the root and nodes from
                    // earlier rows, so rows must list parents before children; a row whose parent
                    // is not found is not added.
                    TreeNode ptn = ZENLEREX.Win.Common.CommonFunction.TreeCallRecursive(this.treeView1,parentName);   
                

                    if(ptn != null)
                        ptn.Nodes.Add(child);
                }
            }

            // Expanding the root shows the first level of categories right after each rebuild.
            parentNode.Expand();
        }
        /// <summary>
        /// 枝节点折叠时改变图片(以反应对应枝现在的状态) 2008-8-16
        /// </summary>
        private void treeView1_AfterCollapse(object sender, System.Windows.Forms.TreeViewEventArgs e)
        {
            // The Tag test skips the root and the child-count test skips leaves, so only branch
            // nodes switch to image 1 when collapsed.
            if (e.Node.Tag != null && e.Node.Nodes.Count > 0)
            {
                //枝节点折叠
                e.Node.ImageIndex = 1;
            }
        
        }

        /// <summary>
        /// 枝节点展开时改变图片(以反应对应枝现在的状态)
        /// </summary>
        private void treeView1_AfterExpand(object sender, System.Windows.Forms.TreeViewEventArgs e)
        {
            // The same two tests restrict the switch to image 2 to branch nodes being expanded.
            if (e.Node.Tag != null && e.Node.Nodes.Count > 0)
            {
                //枝节点展开
                e.Node.ImageIndex = 2;
            }
        }
 

        private void treeView1_BeforeCollapse(object sender, System.Windows.Forms.TreeViewCancelEventArgs e)
        {
           
            //除根节点不能折叠
            if (e.Node.Tag == null)
            {
                // The root holds the only null Tag, so this keeps it from collapsing and the first
                // level stays visible.
                e.Cancel = true;
            }
        }

        /// <summary>
        /// 完成对树状结构选择事件的触发
        /// </summary> 
        private void treeView1_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
        {
            // Selecting a node only creates or empties QueryCondition; filling it and calling
            // QueryOperation are not done in this handler.
            if (this.QueryCondition == null )
            {
                //创建查询条件Datatable
                this.QueryCondition = new ZENLEREX.Win.Common.CreatorQueryConditionTable().Creator();
            }
            else
            {
                // Clear removes the rows but keeps the columns, so QueryOperation keeps sending
                // the same table instance.
                this.QueryCondition.Clear();
            }

        }
        #endregion

        private void FrmTreeList_Load(object sender, System.EventArgs e)
        {
            StateExplain = false;

            // 2008-9-22 设置网格输入钎件样式代码
            this.gridQuery1.InputControlsStylesCode = this.InputControlsStylesCode;
            // The grid receives the form's InputControlsStylesCode before CommonlyInputInitialize
            // is called with that same code.
            CommonlyInputInitialize(this.InputControlsStylesCode,0); 
            
            //2013-4-29
            if (this.TreeRootName.Trim() != string.Empty)
            {
                // The root is added here with no Tag, so TreeRootName must be set before the form
                // loads; AddTreeNode later fills it with children.
                this.treeView1.Nodes.AddRange(new System.Windows.Forms.TreeNode[] { new System.Windows.Forms.TreeNode(this.TreeRootName.Trim()) });
            }
        }
    }
}
