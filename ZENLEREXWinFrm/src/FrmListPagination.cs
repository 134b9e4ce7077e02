/*
 * Lists server query results in a paginated grid and lets the user delete rows, keeping the grid
 * and a local DataTable in step. QueryOperation builds a request DataSet and sends it through the
 * shared web service. The request holds the server query object code, page number, page size, an
 * execute flag and copies of every QueryCondition table. The table named by QueryReturnTableName
 * in the reply is bound to the grid together with its paging figures. Once bound, edits and
 * additions to that table reach the grid through Row_Changed, and each of these, or a delete, sets
 * bQueryExecute, which the next page command passes to the server and then clears. DeleteOperation
 * fills BrowseRowQueryCondition from the current grid row, sends it with the delete object code,
 * and on success removes the matching row from both the table and the grid.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using ZENLEREX.Win.Common;
using System.Data;

namespace ZENLEREX.Win.Frm
{
    public class FrmListPagination : ZENLEREX.Win.Frm.FrmBaseList
    {
        public ZENLEREX.Win.UserControl.GridQueryPagination gridQueryPagination1;
        public DataTable QueryReturnTable;  //查询返回表
        /// <summary>
        /// Created once in the constructor and refilled from the current grid row before each
        /// delete; it is added to the delete request and taken out again afterwards.
        /// </summary>
        public DataTable BrowseRowQueryCondition;  //浏览行查询条件
        /// <summary>
        /// When set, each of its tables is copied into every query request; when null, the request
        /// carries only the paging fields.
        /// </summary>
        public DataSet QueryCondition;//查询条件
        private System.ComponentModel.Container components = null;
        /// <summary>
        /// Set to true after a delete or after a row of QueryReturnTable is changed or added;
        /// gridQueryPagination1_CommandClick passes it as the execute argument of the next query
        /// and then resets it to false.
        /// </summary>
        private bool bQueryExecute = false; //浏览动作触发

        private string _BrowseQueryConditionColmnsCode = string.Empty;
        [Category("新增"), Description("浏览查询条件列代码")]
        public string BrowseQueryConditionColmnsCode
        {
            get { return _BrowseQueryConditionColmnsCode; }
            set { _BrowseQueryConditionColmnsCode = value; }
        }

        private string _BrowseQueryConditionComColmnsCode = string.Empty;
        [Category("新增"), Description("浏览查询条件组合列代码")]
        public string BrowseQueryConditionComColmnsCode
        {
            get { return _BrowseQueryConditionComColmnsCode; }
            set { _BrowseQueryConditionComColmnsCode = value; }
        }

 
        private string _InputControlsStylesCode = string.Empty;

        private string _ServerQueryOperationObjectCode = string.Empty;
        [Category("新增"), Description("Server端进行查询操作的对象代码")]
        public string ServerQueryOperationObjectCode
        {
            get { return _ServerQueryOperationObjectCode; }
            set { _ServerQueryOperationObjectCode = value; }
        }

        private string _ServerDelOperationObjectCode = string.Empty;
        [Category("新增"), Description("Server端进行删除操作的对象代码")]
        public string ServerDelOperationObjectCode
        {
            get { return _ServerDelOperationObjectCode; }
            set { _ServerDelOperationObjectCode = value; }
        }

        /// <summary>
        /// Name of the table looked up in the server reply; if the reply has no table by this name,
        /// QueryReturnTable becomes null and the grid keeps its previous contents.
        /// </summary>
        private string _QueryReturnTableName = "BaseSetDataTable";
        [Category("新增"), Description("查询返回表名")]
        public string QueryReturnTableName
        {
            get { return _QueryReturnTableName; }
            set { _QueryReturnTableName = value; }
        }

        public FrmListPagination()
        {
            //
            // Windows 窗体设计器支持所必需的
            //
            InitializeComponent();
            // Built here so the condition table exists before the first delete or row change needs
            // it.
            BrowseRowQueryCondition = new CreatorQueryConditionTable().Creator();    

        }
 
        //浏览第一页记录
        public void QueryOperation()
        {
            // Asks for page 1 with the execute flag set to true, whatever bQueryExecute holds.
            QueryOperation(1, true );
        }

        /// <summary>
        /// Removes from QueryReturnTable the first row whose key column, and also the combination
        /// column when BrowseQueryConditionComColmnsCode is set, matches grid row iRow, comparing
        /// trimmed strings. It reads the values from the grid, so it must run before that grid row
        /// is removed.
        /// </summary>
        public void DelQueryReturnTableRow(int iRow)
        {
            // The grid cell is read by column code, while the table cell is read by the FieldsName
            // that code maps to.
            string sQueryColumnsFieldsName = gridQueryPagination1.Grid.Colmns[this.BrowseQueryConditionColmnsCode].FieldsName;
            string sQueryColumnsValue = ((C1FlexGrid)gridQueryPagination1.Grid)[iRow, this.BrowseQueryConditionColmnsCode].ToString().Trim();
            string sComRowQuerycolumnsFieldsName = string.Empty;
            string sComRowQuerycolumnsValue = string.Empty;
            // A blank combination code means the single key column alone identifies the row.
            if (BrowseQueryConditionComColmnsCode.Trim() != "")
            {
                sComRowQuerycolumnsFieldsName = gridQueryPagination1.Grid.Colmns[BrowseQueryConditionComColmnsCode].FieldsName;
                sComRowQuerycolumnsValue = ((C1FlexGrid)gridQueryPagination1.Grid)[iRow, this.BrowseQueryConditionComColmnsCode].ToString().Trim();

            }
            
            int iReturnRowCount = QueryReturnTable.Rows.Count;
            for (int i = 0; i < iReturnRowCount; i++)
            {
                if (BrowseQueryConditionComColmnsCode.Trim() == "")
                {
                    if (QueryReturnTable.Rows[i][sQueryColumnsFieldsName].ToString().Trim() == sQueryColumnsValue)
                    {
                        // Delete followed by AcceptChanges takes the row out of Rows at once
                        // instead of leaving it marked Deleted; break then stops the scan, because
                        // the loop bound was cached before the removal.
                        QueryReturnTable.Rows[i].Delete();
                        QueryReturnTable.AcceptChanges();
                        break;
                    }
                }
                else
                {
                    // Both columns must match, e.g. key value A01 with combination value 2 removes
                    // only the row holding both.
                    if (QueryReturnTable.Rows[i][sQueryColumnsFieldsName].ToString().Trim() == sQueryColumnsValue && QueryReturnTable.Rows[i][sComRowQuerycolumnsFieldsName].ToString().Trim() == sComRowQuerycolumnsValue)
                    {
                        QueryReturnTable.Rows[i].Delete();
                        QueryReturnTable.AcceptChanges();
                        break;
                    }
                }
            }
        }
        //获取查询行条件
        public void UpdateBrowseRowQueryCondition()
        {
            CommonProcess clsComProc = new CommonProcess();
            // Copies the current grid row's key value or values into BrowseRowQueryCondition using
            // the two column codes.
            clsComProc.UpdateListBrowseRowQueryCondition(gridQueryPagination1.Grid, BrowseRowQueryCondition, this.BrowseQueryConditionColmnsCode, BrowseQueryConditionComColmnsCode);
        }


        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        
        #region Windows 窗体设计器生成的代码
        /// <summary>
        /// 设计器支持所需的方法 - 不要使用代码编辑器修改
        /// 此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FrmListPagination));
            this.gridQueryPagination1 = new ZENLEREX.Win.UserControl.GridQueryPagination();
            this.SuspendLayout();
            // 
            // toolBarBase
            // 
            this.toolBarBase.Name = "toolBarBase";
            // 
            // gridQueryPagination1
            // 
            this.gridQueryPagination1.AllPage = 1;
            this.gridQueryPagination1.AllRows = 0;
            this.gridQueryPagination1.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(213)), ((System.Byte)(217)), ((System.Byte)(231)));
            this.gridQueryPagination1.BeginRow = 0;
            this.gridQueryPagination1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridQueryPagination1.EndRow = 0;
            this.gridQueryPagination1.Help = false;
            this.gridQueryPagination1.Location = new System.Drawing.Point(0, 90);
            this.gridQueryPagination1.Name = "gridQueryPagination1";
            this.gridQueryPagination1.Page = 1;
            this.gridQueryPagination1.Size = new System.Drawing.Size(536, 219);
            this.gridQueryPagination1.StylesData = null;
            this.gridQueryPagination1.StylesDataColmns = null;
            this.gridQueryPagination1.TabIndex = 13;
            this.gridQueryPagination1.CommandClick += new System.EventHandler(this.gridQueryPagination1_CommandClick);
            // 
            // FrmListPagination
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
            this.ClientSize = new System.Drawing.Size(536, 309);
            this.Controls.Add(this.gridQueryPagination1);
            this.Name = "FrmListPagination";
            this.Text = "FrmListPagination";
            this.Load += new System.EventHandler(this.FrmListPagination_Load);
            this.Controls.SetChildIndex(this.gridQueryPagination1, 0);
            this.ResumeLayout(false);

        }
        #endregion
        #region 浏览（删除）操作
        //浏览第几页的记录
        private void QueryOperation(int iPage, bool bExecute)
        {
            AccessDataSet clsAccessDs = new ZENLEREX.Win.Common.AccessDataSet();
            // StaticVariable.iPageRows sets the page size sent with the request.
            DataSet DsIn = clsAccessDs.CreatInDataSet(this.ServerQueryOperationObjectCode, iPage, StaticVariable.iPageRows, bExecute);
            if (QueryCondition != null)
            {
                //添加查询条件
                int iTableCnt = QueryCondition.Tables.Count;
                for (int i = 0; i < iTableCnt; i++)
                {
                    // A copy is needed because a DataTable can belong to only one DataSet, so
                    // adding the QueryCondition table itself would fail.
                    DataTable dtQuery = QueryCondition.Tables[i].Copy();
                    DsIn.Tables.Add(dtQuery);
                }
            }
            DataSet DsOut = new DataSet();
            // On a false result the reply is read for an Exception table, and the Message in its
            // first row is shown.
            if (StaticVariable.sZENLEREXWebService.Execute(DsIn, out DsOut))
            {
                QueryReturnTable = DsOut.Tables[this.QueryReturnTableName];
                if (QueryReturnTable != null)
                {
                    // Each successful query subscribes Row_Changed to the newly returned table, so
                    // later edits to that table are mirrored in the grid.
                    QueryReturnTable.RowChanged += new DataRowChangeEventHandler(Row_Changed);
                    gridQueryPagination1.Grid.DataInitialize(QueryReturnTable);

                    //分页信息
                    DataTable dtPageInfo = DsOut.Tables["PaginationInfo"];
                    // A reply without PaginationInfo is treated as one page holding all rows: 25
                    // rows gives Page 1 of 1, AllRows 25, rows 1 to 25.
                    if (dtPageInfo != null)
                    {
                        // The figures are read as text from the first PaginationInfo row and
                        // parsed, so an empty or non-numeric value throws here.
                        gridQueryPagination1.Page = int.Parse(dtPageInfo.Rows[0]["Page"].ToString());
                        gridQueryPagination1.AllPage = int.Parse(dtPageInfo.Rows[0]["AllPage"].ToString());
                        gridQueryPagination1.AllRows = int.Parse(dtPageInfo.Rows[0]["AllRows"].ToString());
                        gridQueryPagination1.BeginRow = int.Parse(dtPageInfo.Rows[0]["BeginRow"].ToString());
                        gridQueryPagination1.EndRow = int.Parse(dtPageInfo.Rows[0]["EndRow"].ToString());
                    }
                    else
                    {
                        gridQueryPagination1.Page = 1;
                        gridQueryPagination1.AllPage = 1;
                        gridQueryPagination1.AllRows = QueryReturnTable.Rows.Count;
                        gridQueryPagination1.BeginRow = 1;
                        gridQueryPagination1.EndRow = QueryReturnTable.Rows.Count;
                    }
                }
            }
            else
            {
                MessageWindow.Show(DsOut.Tables["Exception"].Rows[0]["Message"].ToString().Trim(), StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                
            }
            DsIn.Dispose();
        }
        //删除行操作
        public void DeleteOperation()
        {
            // There is nothing to delete when the grid holds only fixed rows or the cursor sits on
            // the last fixed row.
            if (gridQueryPagination1.Grid.Rows.Count == gridQueryPagination1.Grid.Rows.Fixed || gridQueryPagination1.Grid.Row == gridQueryPagination1.Grid.Rows.Fixed - 1)
                return;
            DialogResult result = MessageWindow.Show("请确认是否删除当前记录？", StaticVariable.MessageBoxTitle, MessageBoxButtons.OKCancel, MessageBoxIcon.Information);
            if (result == DialogResult.Cancel)
                return;
            AccessDataSet clsAccessDs = new ZENLEREX.Win.Common.AccessDataSet();
            DataSet DsIn = clsAccessDs.CreatInDataSet(this.ServerDelOperationObjectCode);
            // The condition table must reflect the selected row before it goes into the request.
            UpdateBrowseRowQueryCondition();
            DsIn.Tables.Add(this.BrowseRowQueryCondition);

            DataSet DsOut = new DataSet();
            if (StaticVariable.sZENLEREXWebService.Execute(DsIn, out DsOut))
            {
                // The table row is removed before the grid row because DelQueryReturnTableRow
                // reads its key values from this grid row.
                int iRow = gridQueryPagination1.Grid.Row;
                DelQueryReturnTableRow(iRow);
                gridQueryPagination1.Grid.Rows.Remove(iRow);
                bQueryExecute = true;
            }
            else
            {
                MessageWindow.Show(DsOut.Tables["Exception"].Rows[0]["Message"].ToString().Trim(), StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                 
            }
            // Taken out of DsIn on both success and failure so the same BrowseRowQueryCondition
            // can be added to the next delete request, since a DataTable can belong to only one
            // DataSet.
            DsIn.Tables.Remove(this.BrowseRowQueryCondition); //删除行查询条件表
        }
        #endregion

        #region Event Process
        //浏览行操作
        void Row_Changed(object sender, DataRowChangeEventArgs e)
        {
               // Only Change and Add actions are handled here; a delete is mirrored in the grid by
               // DeleteOperation itself.
               if (e.Action == DataRowAction.Change)
            {
                //更新行  
                CommonProcess clsComProc = new CommonProcess ();
                clsComProc.UpdateQueryGridRow(gridQueryPagination1.Grid, this.BrowseRowQueryCondition, e);
                bQueryExecute = true;
                
            }
            else if (e.Action == DataRowAction.Add)
            {
                // An added data row becomes a new last grid row at the data row height, filled
                // across the non-fixed columns from the field each column's FieldsName names.
                gridQueryPagination1.Grid.Rows.Count = gridQueryPagination1.Grid.Rows.Count + 1;
                int colIndex = gridQueryPagination1.Grid.Cols.Count; 
                int iColFixed= gridQueryPagination1.Grid.Cols.Fixed;
                int rowIndex = gridQueryPagination1.Grid.Rows.Count - 1;
                gridQueryPagination1.Grid.Rows[rowIndex].Height = gridQueryPagination1.Grid.DataRowHeigth;
                for (int i = iColFixed; i < colIndex; i++)
                {
                    int iDataType = gridQueryPagination1.Grid.Colmns[gridQueryPagination1.Grid.Cols[i].Name].DataType;
                    if (iDataType == (int)CodeDataype.String)
                        gridQueryPagination1.Grid[rowIndex, i] = e.Row[gridQueryPagination1.Grid.Colmns[gridQueryPagination1.Grid.Cols[i].Name].FieldsName].ToString().Trim();
                    else if (iDataType == (int)CodeDataype.Int || iDataType == (int)CodeDataype.Decimal)
                    {
                        // With ZeroClear on, a numeric value equal to zero leaves the cell null so
                        // it shows empty, e.g. 0.00 parses to 0 and is cleared; an empty value
                        // writes nothing to the cell.
                        if (gridQueryPagination1.Grid.ZeroClear)
                        {
                            if (e.Row[gridQueryPagination1.Grid.Colmns[gridQueryPagination1.Grid.Cols[i].Name].FieldsName].ToString().Trim() != "")
                                if (decimal.Parse(e.Row[gridQueryPagination1.Grid.Colmns[gridQueryPagination1.Grid.Cols[i].Name].FieldsName].ToString()) == 0)
                                    gridQueryPagination1.Grid[rowIndex, i] = null;
                                else
                                    gridQueryPagination1.Grid[rowIndex, i] = e.Row[gridQueryPagination1.Grid.Colmns[gridQueryPagination1.Grid.Cols[i].Name].FieldsName];
                        }
                        else
                        {
                            gridQueryPagination1.Grid[rowIndex, i] = e.Row[gridQueryPagination1.Grid.Colmns[gridQueryPagination1.Grid.Cols[i].Name].FieldsName];
                        }
                    }
                    else
                        gridQueryPagination1.Grid[rowIndex, i] = e.Row[gridQueryPagination1.Grid.Colmns[gridQueryPagination1.Grid.Cols[i].Name].FieldsName];
                }
                bQueryExecute = true;

            }
         }

        private void gridQueryPagination1_CommandClick(object sender, System.EventArgs e)
        {
            // The control's current Page decides which page is fetched, and the execute flag is
            // consumed by this one query.
            QueryOperation(gridQueryPagination1.Page, bQueryExecute);
            bQueryExecute = false;
        }

        private void FrmListPagination_Load(object sender, System.EventArgs e)
        {
           this.StateExplain = false;
           // Initializes the input controls with InputControlsStylesCode and 0 after state
           // explanation is turned off.
           CommonlyInputInitialize(InputControlsStylesCode, 0);
        }
        #endregion
    }

  

}
