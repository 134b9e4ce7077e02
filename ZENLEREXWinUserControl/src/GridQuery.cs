/*
 * Turns the C1FlexGrid control into a query-results grid. A right-click menu exports the grid to
 * Excel or tab-separated text, picks which columns are visible, and saves or restores a per-user
 * column layout through the web service held in StaticVariable. Column metadata sits in the Colmns
 * index (field name, data type, subtotal and sum flags), which GetGridDataSource, GroupData and
 * the drill-down code look up by grid column name. GroupData adds group subtotal rows for the
 * columns named in arrGroupCondition, plus a grand-total row. F7 and the BillConnect handler read
 * server-side settings, load an assembly, create a class from it by reflection, pass it conditions
 * taken from the current row, and call a configured method. The layout menu items read StylesData
 * and StylesDataColmns, so both must be assigned before those items are used.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using System.IO;
using System.Reflection;
using ZENLEREX.Win.Common;
namespace ZENLEREX.Win.UserControl
{
    /// <summary>
    /// QueryGrid
    /// </summary>
    public partial class GridQuery : C1.Win.C1FlexGrid.C1FlexGrid
    {
        /// <summary>
        /// Initialize GridQuery
        /// </summary>
        public GridQuery()
            : base()
        {
            // InitializeComponent sets the grid's behaviour and attaches the F7 handler. The
            // column index is created right after it, so Colmns is non-null once the constructor
            // returns.
            InitializeComponent();
            _AddColmnsIndex = new GridQueryAddColmnsIndex();

            //自动换行
            this.Styles.Fixed.WordWrap = true;


            #region ContextMenu
            // This menu becomes the grid's context menu. Its five items are, in order: export to
            // Excel, export to text, column visibility, save the user layout, and restore the
            // initial layout.
            ContextMenu cm = new ContextMenu();
            cm.MenuItems.Add("输出Excel文件", new EventHandler(ContextMenuExportXls));
            cm.MenuItems.Add("输出Txt文件", new EventHandler(ContextMenuExportTxt));
            cm.MenuItems.Add("列显示信息", new EventHandler(ContextMenuColShow));
            cm.MenuItems.Add("保存用户网格信息", new EventHandler(ContextMenuUserGrid));
            cm.MenuItems.Add("恢复初始网格信息", new EventHandler(ContextMenuResumeGrid));
            this.ContextMenu = cm;
            #endregion

            // GroupData relies on subtotal rows being placed below the rows they summarise: it
            // reads the grand total back from the last row. The tree outline is hidden, so
            // grouping adds rows without collapse buttons.
            this.SubtotalPosition = SubtotalPositionEnum.BelowData;
            this.Tree.Style = TreeStyleFlags.None;
        }

        #region Variabe
        private DataRow drSubtotalRow = null;
        private DataRow drSumRow = null;
        private CellStyle _CellStyle1 = null;
        private CellStyle _CellStyle2 = null;
        private CellStyle _CellStyle3 = null;
        private CellStyle _CellStyle4 = null;
        private CellStyle _FCellStyle1 = null;
        private int iGroupSheet = 0;
        private GridQueryAddColmnsIndex _AddColmnsIndex;
        /// <summary>
        /// Holds the drill-down settings loaded by GetBillConnectInfo. BillConnect filters it by
        /// BillName, so it must be filled before a drill-down menu item is clicked.
        /// </summary>
        private DataTable DTBillConnect = null;
        /// <summary>
        /// Conditions of the query that filled this grid. BillConnect scans every table in it that
        /// has a Name column to resolve type 200 conditions.
        /// </summary>
        public DataSet DSQueryCondition = null;
        private bool bAddConnectMenu = false;
        /// <summary>
        /// Names of the grid columns GroupData groups on. Each entry becomes the group-by column of
        /// one level-1 subtotal for every column flagged for subtotals.
        /// </summary>
        public ArrayList arrGroupCondition;
        private DataTable _StylesData;
        private DataTable _StylesDataColmns;
        private System.ComponentModel.Container components = null;
        private int _FixedRowHeigth = 20;
        private int _DataRowHeigth = 20;
        private string _DataTableName = string.Empty;
        private string _SortString = string.Empty;
        private string _GroupSortString = string.Empty;
        private string _SumLabel = string.Empty;
        private bool _IFColsChanged = false;
        private bool _ZeroClear = false;
        private string _ShowSheetObjName = string.Empty;
        private bool _ShowSubtotalRow = true;
        /// <summary>
        /// Sent as GroupInputCode when the drill-down settings are fetched, both for the menu path
        /// (GetBillConnectInfo) and for F7.
        /// </summary>
        private string _InputControlsStylesCode = string.Empty;
        #endregion
        #region method
        #region Click Event
        /// <summary>
        /// Asks for a target path and passes it to ExpExcel. Cancelling the dialog does nothing,
        /// and any exception is shown in a message box instead of being passed on.
        /// </summary>
        private void ContextMenuExportXls(object sender, System.EventArgs e)
        {
            try
            {
                SaveFileDialog sf = new SaveFileDialog();
                sf.Filter = "excel files (*.xls)|*.xls";

                if (sf.ShowDialog() == DialogResult.OK)
                {
                    string filename = sf.FileName;

                    ExpExcel(filename);

                }
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        /// <summary>
        /// Follows the same flow as the Excel export, but writes tab-separated text through
        /// ExportExcelByText.
        /// </summary>
        private void ContextMenuExportTxt(object sender, System.EventArgs e)
        {
            try
            {
                SaveFileDialog sf = new SaveFileDialog();
                sf.Filter = "text files (*.txt)|*.txt";
                if (sf.ShowDialog() == DialogResult.OK)
                {
                    string filename = sf.FileName;
                    ExportExcelByText(filename);
                }
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        /// <summary>
        /// Only grids whose column style table has a UserColumnHidden column support this. Other
        /// grids get an information message saying that dynamic-column grids cannot customise their
        /// display.
        /// </summary>
        private void ContextMenuColShow(object sender, System.EventArgs e)
        {
            if (StylesDataColmns.Columns["UserColumnHidden"] != null)
            {
                // The dialog is given the same StylesDataColmns table, and its rows are read back
                // after OK. Each row is matched to the grid column whose name equals its trimmed
                // ColumnID.
                ColumnShowForm FColumnShow = new ColumnShowForm();
                FColumnShow.StylesDataColmns = StylesDataColmns;
                
                FColumnShow.FixedRows = base.Rows.Fixed;
                if (FColumnShow.ShowDialog() == DialogResult.OK)
                {
                    bool bColumnHidden;
                    foreach (DataRow drColmns in StylesDataColmns.Rows)
                    {
                        if (drColmns["UserColumnHidden"] != System.DBNull.Value)
                        {
                            bColumnHidden = false;
                            // The cast expects a bool in the cell. Rows whose flag is DBNull are
                            // skipped above, so a column whose flag is unset keeps its current
                            // visibility.
                            bColumnHidden = (bool)drColmns["UserColumnHidden"];
                            base.Cols[drColmns["ColumnID"].ToString().Trim()].Visible = !bColumnHidden;
                        }
                    }
                }

            }
            else
            {
                MessageWindow.Show("动态列网格，不支持自定义显示！", StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }
        /// <summary>
        /// Saves the current layout for the signed-in user as a SaveUserGridInfo request. It sends
        /// one row per grid column, recording the column name, current position, width and hidden
        /// flag.
        /// </summary>
        private void ContextMenuUserGrid(object sender, System.EventArgs e)
        {
            // Needs at least one StylesData row (it supplies GridCode) and the UserColumnHidden
            // column. Without them the click does nothing.
            if (StylesData.Rows.Count > 0 && StylesDataColmns.Columns["UserColumnHidden"] != null)
            {
                string sGridCode = StylesData.Rows[0]["GridCode"].ToString();

                DataSet ds = new ZENLEREX.Win.Common.AccessDataSet().CreatInDataSet("SaveUserGridInfo");
                DataTable dt = new DataTable("GridInfo");
                dt.Columns.Add("UserCode");
                dt.Columns.Add("GridCode");
                dt.Columns.Add("ColumnID");
                dt.Columns.Add("UserColumnOrder");
                dt.Columns.Add("UserColumnWidth");
                dt.Columns.Add("UserColumnHidden");

                int iCount = base.Cols.Count;
                DataRow dr;

                // The loop starts at 1, so column 0 is never saved. The stored order is the
                // current index on screen: a column dragged to position 3 is saved with
                // UserColumnOrder 3.
                for (int i = 1; i < iCount; i++)
                {

                    dr = dt.NewRow();
                    dr["UserCode"] = StaticVariable.OperationUserCode;
                    dr["GridCode"] = sGridCode;
                    dr["ColumnID"] = base.Cols[i].Name;
                    dr["UserColumnOrder"] = i;
                    dr["UserColumnWidth"] = base.Cols[i].Width;
                    // The hidden flag is stored as 1 for hidden and 0 for visible, the inverse of
                    // Visible.
                    dr["UserColumnHidden"] = base.Cols[i].Visible ? 0 : 1;
                    dt.Rows.Add(dr);

                }

                ds.Tables.Add(dt);
                DataSet dsReturn = null;
                // When Execute returns false, the error message tells the user that this grid
                // cannot save its appearance.
                if (StaticVariable.sZENLEREXWebService.Execute(ds, out dsReturn))
                    MessageWindow.Show("保存成功！ ", StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
                else
                    MessageWindow.Show("保存失败,此网格不能保存外观信息！", StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);

            }

        }
        /// <summary>
        /// Asks the server to drop the user's saved layout for this GridCode. The grid on screen is
        /// not changed here, which is why the success message asks the user to reopen the screen.
        /// </summary>
        private void ContextMenuResumeGrid(object sender, System.EventArgs e)
        {
            if (StylesData.Rows.Count > 0 && StylesDataColmns.Columns["UserColumnHidden"] != null)
            {
                string sGridCode = StylesData.Rows[0]["GridCode"].ToString();

                // AccessDataSet builds the request DataSet for the named server operation, and the
                // GridInfo table is added to it before Execute.
                DataSet ds = new ZENLEREX.Win.Common.AccessDataSet().CreatInDataSet("ResumeGridInfo");
                DataTable dt = new DataTable("GridInfo");
                dt.Columns.Add("UserCode");
                dt.Columns.Add("GridCode");
                DataRow dr;

                dr = dt.NewRow();
                dr["UserCode"] = StaticVariable.OperationUserCode;
                dr["GridCode"] = sGridCode;
                dt.Rows.Add(dr);

                ds.Tables.Add(dt);
                DataSet dsReturn = null;
                if (StaticVariable.sZENLEREXWebService.Execute(ds, out dsReturn))
                    MessageWindow.Show("恢复成功,请重新启动当前界面！ ", StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
                else
                    MessageWindow.Show("恢复失败！", StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);

            }

        }


        #endregion
        /// <summary>
        /// Executes the tasks defined by the containing type that are
        /// necessary to prepare an object for reuse.
        /// </summary>
        /// <param name="disposing" type="bool">
        /// <para>
        /// <see langword="true" /> to release both managed and unmanaged resources;         
        /// </para>
        /// <para>
        /// <see langword="false" /> to only release unmanaged resources.
        ///</para>
        /// </param>
        protected override void Dispose(bool disposing)
        {
            // Only the designer's component container is released here; the base call disposes the
            // grid itself.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Sets freezing for rows and columns, merging in fixed cells only, 18-pixel default rows
        /// and whole-row selection. Row selection makes this.Row the record that F7 and BillConnect
        /// read their values from.
        /// </summary>
        private void InitializeComponent()
        {
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.AllowFreezing = AllowFreezingEnum.Both;
            this.AllowMerging = AllowMergingEnum.FixedOnly;
            this.Rows.DefaultSize = 18;
            this.SelectionMode = SelectionModeEnum.Row;
            this.ShowCursor = true;
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.GridQuery_KeyDown);
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
        }
        /// <summary>
        /// 访问数据表名
        /// </summary>
        [Category("新增"),
        Description("访问数据表名")]
        public string DataTableName
        {
            get { return _DataTableName; }
            set { _DataTableName = value; }
        }
        /// <summary>
        /// 对列进行操作
        /// </summary>
        [Category("新增"),
        Description("Colmns")]
        public GridQueryAddColmnsIndex Colmns
        {
            get { return _AddColmnsIndex; }
            set { this._AddColmnsIndex = value; }
        }
        /// <summary>
        /// 网格外观数据
        /// </summary>
        [Category("新增"),
        Description("网格外观数据")]
        public DataTable StylesData
        {
            // The GridCode in the first row identifies this grid when layouts are saved or
            // restored and when drill-down settings are fetched.
            get { return _StylesData; }
            set { this._StylesData = value; }
        }
        /// <summary>
        /// 网格列外观数据
        /// </summary>
        [Category("新增"),
        Description("网格列外观数据")]
        public DataTable StylesDataColmns
        {
            // When this table has a UserColumnHidden column, the grid supports user layouts. Its
            // rows are matched to grid columns by ColumnID.
            get { return _StylesDataColmns; }
            set { this._StylesDataColmns = value; }
        }
        /// <summary>
        /// 数据行行高
        /// </summary>
        [Category("新增"),
        Description("数据行行高")]
        public int DataRowHeigth
        {
            get { return _DataRowHeigth; }
            set { this._DataRowHeigth = value; }
        }
        /// <summary>
        /// 固定行行高
        /// </summary>
        [Category("新增"),
        Description("固定行行高")]
        public int FixedRowHeigth
        {
            get { return _FixedRowHeigth; }
            set { this._FixedRowHeigth = value; }
        }
        [Category("新增"),
        Description("排序字符串")]
        public string SortString
        {
            get { return _SortString; }
            set { this._SortString = value; }
        }
        [Category("新增"),
        Description("分组排序字符串")]
        public string GroupSortString
        {
            get { return _GroupSortString; }
            set { this._GroupSortString = value; }
        }
        [Category("新增"),
        Description("列改变标志")]
        public bool IFColsChanged
        {
            // AddColumns sets this after it appends columns. A later AddColumns call with an empty
            // table then clears Colmns and reapplies the base styles.
            get { return _IFColsChanged; }
            set { this._IFColsChanged = value; }
        }
        [Category("新增"),
        Description("合计标签显示列")]
        public string SumLabel
        {
            // GroupData makes this column the tree column. An empty or unknown name leaves the
            // tree column unchanged.
            get { return _SumLabel; }
            set { this._SumLabel = value; }
        }
        /// <summary>
        /// 数值为零清空
        /// </summary>
        [Category("新增"),
        Description("数值为零清空")]
        public bool ZeroClear
        {
            get { return _ZeroClear; }
            set { this._ZeroClear = value; }
        }
        /// <summary>
        /// 显示小计行
        /// </summary>
        [Category("新增"),
        Description("显示小计行")]
        public bool ShowSubtotalRow
        {
            get { return _ShowSubtotalRow; }
            set { this._ShowSubtotalRow = value; }
        }
        [Category("新增"),
        Description("显示张数对象")]
        public string ShowSheetObjName
        {
            get { return _ShowSheetObjName; }
            set { this._ShowSheetObjName = value; }
        }

        #region 用于 OperationFilter BillConnectInput History

        /// <summary>
        /// 窗体外观编码
        /// </summary>
        [Category("新增"),
        Description("窗体外观编码")]
        public string InputControlsStylesCode
        {
            get { return _InputControlsStylesCode; }
            set { this._InputControlsStylesCode = value; }
        }
        #endregion

        /// <summary>
        /// Maps a code to a shared row style, creating each style the first time it is used and
        /// reusing it after that. Codes 1 to 3 give progressively lighter blue-grey backgrounds and
        /// code 4 gives red. Any other code leaves the row's style as it was.
        /// </summary>
        private void GridRowBackColor(string sGridRowBackColor, int iRow)
        {
            switch (sGridRowBackColor)
            {
                case "1":
                    if (_CellStyle1 == null)
                    {
                        _CellStyle1 = this.Styles.Add("sum1");
                        _CellStyle1.BackColor = Color.FromArgb(201, 209, 220);
                    }
                    this.Rows[iRow].Style = _CellStyle1;
                    break;
                case "2":
                    if (_CellStyle2 == null)
                    {
                        _CellStyle2 = this.Styles.Add("sum2");
                        _CellStyle2.BackColor = Color.FromArgb(220, 226, 234);
                    }
                    this.Rows[iRow].Style = _CellStyle2;
                    break;
                case "3":
                    if (_CellStyle3 == null)
                    {
                        _CellStyle3 = this.Styles.Add("sum3");
                        _CellStyle3.BackColor = Color.FromArgb(236, 242, 250);
                    }
                    this.Rows[iRow].Style = _CellStyle3;
                    break;
                case "4":
                    if (_CellStyle4 == null)
                    {
                        _CellStyle4 = this.Styles.Add("sum4");
                        _CellStyle4.BackColor = System.Drawing.Color.Red;
                    }
                    this.Rows[iRow].Style = _CellStyle4;
                    break;
            }
        }


        /// <summary>
        /// Only code 1 is handled; it applies a red-foreground style. Both colour helpers assign
        /// Rows[iRow].Style, so whichever runs last on a row decides that row's style.
        /// </summary>
        private void GridRowForeColor(string sGridRowForeColor, int iRow)
        {
            if (sGridRowForeColor == "1")
            {
                if (_FCellStyle1 == null)
                {
                    _FCellStyle1 = this.Styles.Add("ForeColor1");
                    _FCellStyle1.ForeColor = System.Drawing.Color.Red;
                }
                this.Rows[iRow].Style = _FCellStyle1;
            }
        }
        //单据关联
        private void GetBillConnectInfo()
        {
            // Loads the drill-down settings for this input code and grid code into DTBillConnect.
            // StylesData must have a row. Any failure, such as a missing row or a missing
            // ReturnTable, is caught and leaves DTBillConnect as it was.
            DataSet dsArg = new ZENLEREX.Win.Common.AccessDataSet().CreatInDataSet("GetBillConnectInfo");
            DataSet dsResult = new DataSet();
            DataTable dt = new DataTable("QueryCondition");
            dt.Columns.Add("GroupInputCode");
            dt.Columns.Add("GridStylesCode");

            try
            {

                DataRow dr = dt.NewRow();
                dr["GroupInputCode"] = this.InputControlsStylesCode;
                dr["GridStylesCode"] = this.StylesData.Rows[0]["GridCode"].ToString().Trim();
                dt.Rows.Add(dr);
                dsArg.Tables.Add(dt);
                if (StaticVariable.sZENLEREXWebService.Execute(dsArg, out dsResult))
                {
                    // Copy detaches the result from dsResult, which is disposed in the finally
                    // block, so DTBillConnect stays usable.
                    DTBillConnect = dsResult.Tables["ReturnTable"].Copy();
                }
            }
            catch
            {
                ;
            }
            finally
            {
                dsArg.Dispose();
                dsResult.Dispose();
            }
        }
        /// <summary>
        /// Drill-down handler for a menu item. The item's Text is the BillName key into
        /// DTBillConnect, and each matching row describes one condition. It loads the configured
        /// assembly and creates the class, then fills a QueryCondition table from the current row,
        /// the original query or constants, or sets properties and fields directly. Finally it
        /// shows the form and calls the configured method. Any unexpected exception ends in a
        /// generic settings error.
        /// </summary>
        private void BillConnect(object sender, System.EventArgs e)
        {
            // With no data rows there is nothing to drill into, so the click is ignored.
            if (this.Rows.Count == this.Rows.Fixed)
            {
                ;
            }
            else
            {
                // A Row equal to Fixed - 1 means the cursor is on the last header row, not on a
                // data row.
                if (this.Row == this.Rows.Fixed - 1)
                {
                    return;
                }
                try
                {

                    #region Get Property
                    string sConnectFormName = string.Empty;
                    string sConditionType = string.Empty;
                    string sCondition = string.Empty;
                    string sConditionValue = string.Empty;
                    bool bAllowedEmpty = false;
                    string sValue = string.Empty;
                    string sDataType = string.Empty;
                    bool IfOk = false;
                    #endregion 


                    #region  get connect infomation
                    // The sender must be a MenuItem. Any other sender fails the cast, and the
                    // outer catch reports it.
                    MenuItem s1 = (MenuItem)sender;
                    sConnectFormName = s1.Text;
                    // Quotes are doubled so that a name containing an apostrophe still forms a
                    // valid Select filter: A'B becomes 'A''B'.
                    DataRow[] drFilter = DTBillConnect.Select("BillName='" + sConnectFormName.Replace("'", "''") + "'");

                    // Only the first matching row is checked for DLLFileName, ClassName, Method
                    // and AllowedEmpty. DBNull values become empty strings through ToString and
                    // fail the empty check. If nothing matches, drFilter[0] throws and the outer
                    // catch reports it.
                    if (drFilter[0]["DLLFileName"] == null || drFilter[0]["DLLFileName"].ToString().Trim() == string.Empty
                        || drFilter[0]["ClassName"] == null || drFilter[0]["ClassName"].ToString().Trim() == string.Empty
                        || drFilter[0]["Method"] == null || drFilter[0]["Method"].ToString().Trim() == string.Empty
                        || drFilter[0]["AllowedEmpty"] == null || drFilter[0]["AllowedEmpty"].ToString().Trim() == string.Empty)
                    {
                        MessageWindow.Show("关联查询设置(参数)不正确！", StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }



                    // The assembly path is relative to the application's startup folder. The
                    // GetType call ignores case and throws if the class is not found.
                    Assembly asm = Assembly.LoadFrom(Application.StartupPath + "\\" + drFilter[0]["DLLFileName"].ToString().Trim());
                    Type t = null;
                    Object obj = null;
                    t = asm.GetType(drFilter[0]["ClassName"].ToString().Trim(), true, true);
                    // CreateInstance with no arguments calls the class's parameterless
                    // constructor, public or not. The result is cast to Form further down.
                    obj = t.InvokeMember(null, BindingFlags.CreateInstance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly, null, null, null); ;
                    #endregion

                    #region Create Condition DataSet
                    // Each row of this table is one condition for the target form: display name,
                    // value, field name, numeric data type code and connection type code.
                    DataTable dt = new DataTable("QueryCondition");
                    dt.Columns.Add("Name");
                    dt.Columns.Add("Value");
                    dt.Columns.Add("FieldName");
                    dt.Columns.Add("DataType");
                    dt.Columns.Add("QueryConnectionType");

                    #region Create QueryCondition

                    // Every matching row is processed in turn. One row that fails to give a value
                    // stops the whole drill-down with an error that names the condition.
                    foreach (DataRow drT in drFilter)
                    {
                        if (drT["ConditionType"] != null && drT["Condition"] != null && drT["ConditionValue"] != null)
                        {
                            #region init
                            sConditionType = drT["ConditionType"].ToString().Trim();
                            sCondition = drT["Condition"].ToString().Trim();
                            sConditionValue = drT["ConditionValue"].ToString().Trim();
                            // bool.Parse accepts only True or False, in any case. Any other text
                            // throws and ends in the outer error message.
                            bAllowedEmpty = bool.Parse(drT["AllowedEmpty"].ToString().Trim());
                            IfOk = false;
                            sValue = string.Empty;
                            #endregion

                            //#100 字段 代表GridQuery中的网格列名
                            if (sCondition != string.Empty)
                            {
                                #region 100
                                // Type 100 reads the named column of the current grid row, and
                                // that column must exist in the grid.
                                if (sConditionType == "100" && this.Cols[sCondition] != null)
                                {
                                    if (this[this.Row, sCondition] == null || this[this.Row, sCondition] == System.DBNull.Value || this[this.Row, sCondition].ToString().Trim() == string.Empty)
                                    {
                                        if (bAllowedEmpty)
                                        {
                                            // An empty cell becomes 0 for data type 1 columns. For
                                            // other types it becomes an empty string when
                                            // AllowedEmpty is true, and the fixed placeholder
                                            // string otherwise.
                                            sValue = this.Colmns[sCondition].DataType == 1 ? "0" : "";
                                        }
                                        else
                                        {
                                            sValue = this.Colmns[sCondition].DataType == 1 ? "0" : "H1X2X3D";
                                        }
                                    }
                                    else
                                    {
                                        sValue = this[this.Row, sCondition].ToString().Trim();
                                    }

                                    DataRow dr = dt.NewRow();
                                    dr["Name"] = sCondition;
                                    dr["Value"] = sValue;
                                    dr["FieldName"] = sCondition;
                                    // The data type comes from the column's Colmns entry, not from
                                    // the cell, and the connection type is always 0.
                                    dr["DataType"] = this.Colmns[sCondition].DataType;
                                    dr["QueryConnectionType"] = "0";
                                    dt.Rows.Add(dr);
                                    IfOk = true;
                                }
                                #endregion
                            
                                //#200 查询条件 Condition 存储条件名
                                else if (sConditionType == "200" && DSQueryCondition != null)
                                {
                                    #region 200

                                    //判断Table是不是存在该列
                                    for (int i = 0; i < DSQueryCondition.Tables.Count; i++)
                                    {
                                        // Tables without a Name column are skipped. The first
                                        // table with exactly one row named sCondition supplies the
                                        // value, and the loop stops there.
                                        if (DSQueryCondition.Tables[i].Columns["Name"] == null)
                                        {
                                            continue;
                                        }
                                        DataRow[] drQueryCondition = DSQueryCondition.Tables[i].Select("Name='" + sCondition.Replace("'", "''") + "'");

                                        // A table with zero or several matches is passed over. If
                                        // no table matches, IfOk stays false and the drill-down
                                        // stops with an error.
                                        if (drQueryCondition.Length == 1)
                                        {
                                            if (drQueryCondition[0]["Value"] == null || drQueryCondition[0]["Value"] == System.DBNull.Value || drQueryCondition[0]["Value"].ToString().Trim() == string.Empty)
                                            {
                                                if (bAllowedEmpty)
                                                {
                                                    sValue = string.Empty;
                                                }
                                                else
                                                {
                                                    sValue = "H1X2X3D";
                                                }
                                            }
                                            else
                                            {
                                                sValue = drQueryCondition[0]["Value"].ToString().Trim();
                                            }
                                            DataRow dr = dt.NewRow();
                                            dr["Name"] = sCondition;
                                            dr["Value"] = sValue;
                                            dr["FieldName"] = sCondition;
                                            // DataType and QueryConnectionType are copied from the
                                            // original condition row, so that table must have both
                                            // columns.
                                            dr["DataType"] = drQueryCondition[0]["DataType"].ToString();
                                            dr["QueryConnectionType"] = drQueryCondition[0]["QueryConnectionType"].ToString();
                                            dt.Rows.Add(dr);
                                            IfOk = true;
                                            break;
                                        }
                                    }
                                    #endregion
                                }
                                //#300 自定义参数 Condition 存储参数列名 "ConditionValue" 存储值
                                else if (sConditionType == "300" && sConditionValue != string.Empty)
                                {
                                    #region 300
                                    // Type 300 takes a constant from ConditionValue, written as
                                    // plain text or as type&value. For example, int&25 gives the
                                    // value 25 with type code 1. An unknown type name or an empty
                                    // value aborts with an error.
                                    if (!GetValueType(sConditionValue, ref sValue, ref sDataType))
                                    {
                                        MessageWindow.Show("关联查询设置(定值)参数值不正确！", StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                        return;
                                    }
                                    DataRow dr = dt.NewRow();
                                    dr["Name"] = sCondition;
                                    dr["Value"] = sValue;
                                    dr["FieldName"] = sCondition;
                                    dr["DataType"] = sDataType;
                                    dr["QueryConnectionType"] = "0";
                                    dt.Rows.Add(dr);

                                    IfOk = true;

                                    #endregion
                                }
                                //#400 对象属性 Condition 存储属性名 ConditionValue 存储参数 反射 直接给对应对象的属性赋值
                                else if (sConditionType == "400" && sConditionValue != string.Empty)
                                {
                                    #region 400 
                                    // Type 400 sets the property named by Condition on the new
                                    // instance, after GetObjPra converts the value. For example,
                                    // bool&true gives the boolean true.
                                    object[] objPropertyPra = new object[1];
                                    if (!GetObjPra(ref objPropertyPra, sConditionValue))
                                    {
                                        MessageWindow.Show("关联查询设置(属性)参数值不正确！", StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                        return;
                                    }
                                    try
                                    {
                                        // The property is looked up as declared directly on the
                                        // base type first, and on the class itself if that throws.
                                        // A failure on the second attempt goes to the outer catch.
                                        t.BaseType.InvokeMember(sCondition, BindingFlags.SetProperty | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly, null, obj, objPropertyPra);

                                        IfOk = true;
                                    }
                                    catch
                                    {
                                        t.InvokeMember(sCondition, BindingFlags.SetProperty | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly, null, obj, objPropertyPra);

                                        IfOk = true;
                                    }
                                    #endregion
                                }
                                //#500 对象字段 Condition 存储字段名 ConditionValue 存储值  
                                else if (sConditionType == "500" && sConditionValue != string.Empty)
                                {
                                    #region 500
                                    // Type 500 follows the same pattern as type 400 but sets a
                                    // field instead of a property, trying the base type first and
                                    // then the class.
                                    object[] objFieldPra = new object[1];
                                    if (!GetObjPra(ref objFieldPra, sConditionValue))
                                    {
                                        MessageWindow.Show("关联查询设置(字段)参数值不正确！", StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                        return;
                                    }
                                    try
                                    {
                                        t.BaseType.InvokeMember(sCondition, BindingFlags.SetField | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, obj, objFieldPra);

                                        IfOk = true;
                                    }
                                    catch
                                    {
                                        t.InvokeMember(sCondition, BindingFlags.SetField | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, obj, objFieldPra);

                                        IfOk = true;
                                    }

                                    #endregion
                                }
                            }
                            // Reached when the type code is unknown, when the branch's conditions
                            // were not met, or when Condition was empty.
                            if (!IfOk)
                            {
                                MessageWindow.Show("参数[" + sCondition + "]取值失败！", StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                return;
                            }
                        }
                    }
                    // Types 400 and 500 add no rows to the table, so a setup made only of those
                    // types ends here with an error.
                    if (dt.Rows.Count == 0)
                    {
                        MessageWindow.Show("关联查询设置(条件)不正确！", StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }

                    DataSet dsQueryCondition = new DataSet();
                    dsQueryCondition.Tables.Add(dt);
                    object[] objQueryConditionPra = { dsQueryCondition };


                    // The table is wrapped in a DataSet and assigned to a QueryCondition field
                    // declared directly on the class's base type, so the class must derive from a
                    // type that has that field.
                    t.BaseType.InvokeMember("QueryCondition", BindingFlags.SetField | BindingFlags.Public | BindingFlags.NonPublic
                            | BindingFlags.Instance | BindingFlags.DeclaredOnly, null, obj, objQueryConditionPra);
                    #endregion

                    #endregion

                    #region 调用窗体 赋值||函数调用
                    //关联新开一个窗体的MDI显示问题
                    Form frm = (Form)obj;
                    // The grid's parent is tried as the form first. If it is not a Form, the cast
                    // throws and the grandparent is used instead. Either way, the new form joins
                    // the same MDI container when there is one.
                    try
                    {
                        if (((Form)this.Parent).MdiParent != null)
                        {
                            frm.MdiParent = ((Form)this.Parent).MdiParent;
                        }
                    }
                    catch
                    {
                        if (((Form)this.Parent.Parent).MdiParent != null)
                        {
                            frm.MdiParent = ((Form)this.Parent.Parent).MdiParent;
                        }
                    }

                    // The form is shown before the configured method runs, so a failure in that
                    // method leaves the form open.
                    frm.Show();

                    try
                    {
                        // QueryButtonOperation is the only method called with an argument (false).
                        // Any other configured method is called with no arguments.
                        string sMethod = drFilter[0]["Method"].ToString().Trim();
                        // GetMethod without parameter types throws when the name is overloaded.
                        // That failure, and any failure inside the invoked method, produces the
                        // reflection error message.
                        MethodInfo method = t.GetMethod(sMethod);
                        if (sMethod == "QueryButtonOperation")
                        {
                            method.Invoke(obj, new object[] { false });
                        }
                        else
                        {
                            method.Invoke(obj, null);
                        }
                    }
                    catch
                    {
                        MessageWindow.Show("关联查询设置(反射)不正确！", StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    #endregion
                }
                catch
                {
                    MessageWindow.Show("关联查询设置不正确！", StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }
        
        /// <summary>
        /// Splits type&amp;value text into a value and a numeric type code, without checking the
        /// value itself. Text without an ampersand counts as string, code 0. The known names map as
        /// string 0, bool 6, int 1, decimal 4 and datetime 3. For example, decimal&amp;1.5 gives
        /// value 1.5 and type 4.
        /// </summary>
        private bool GetValueType(string sInput, ref string sValue, ref string sType)
        {
            if (sInput.IndexOf("&") == -1)
            {
                sValue = sInput;
                sType = "0";
                return true;
            }
            else
            {
                // Only the first ampersand splits, so string&a&b gives the value a&b. The type
                // part is lower-cased but not trimmed, so a space before the & makes the type
                // unknown and returns false.
                sValue = sInput.Remove(0, sInput.IndexOf("&") + 1).Trim();
                sType = sInput.Substring(0, sInput.IndexOf("&")).ToLower();
                if (sValue != string.Empty)
                {
                    if (sType == "string")
                    {
                        sType = "0";
                        return true;
                    }
                    else if (sType == "bool")
                    {
                        sType = "6";
                        return true;
                    }
                    else if (sType == "int")
                    {
                        sType = "1";
                        return true;
                    }
                    else if (sType == "decimal")
                    {
                        sType = "4";
                        return true;
                    }
                    else if (sType == "datetime")
                    {
                        sType = "3";
                        return true;
                    }
                    return false;
                }
                return false;
            }
        }
        /// <summary>
        /// Parses the same type&amp;value format into a typed object stored in obj[0]. Parse
        /// failures are caught and return false: int&amp;abc returns false, while int&amp;7 stores
        /// the integer 7.
        /// </summary>
        private bool GetObjPra(ref object[] obj, string sInput)
        {
            string sValue = string.Empty;
            string sDataType = string.Empty;
            try
            {
                if (sInput.IndexOf("&") == -1)
                {
                    sValue = sInput;
                    obj[0] = sValue as string;
                    return true;
                }
                else
                {
                    sValue = sInput.Remove(0, sInput.IndexOf("&") + 1).Trim();
                    sDataType = sInput.Substring(0, sInput.IndexOf("&")).ToLower();
                    if (sValue != string.Empty)
                    {
                        if (sDataType == "string")
                        {
                            obj[0] = sValue as string;
                            return true;
                        }
                        else if (sDataType == "bool")
                        {
                            // The value is lower-cased before bool.Parse, so only true or false in
                            // any case is accepted.
                            obj[0] = bool.Parse(sValue.ToLower());
                            return true;
                        }
                        else if (sDataType == "int")
                        {
                            // Parsing for int, decimal and DateTime follows the formats of the
                            // current culture.
                            obj[0] = int.Parse(sValue);
                            return true;
                        }
                        else if (sDataType == "decimal")
                        {
                            obj[0] = decimal.Parse(sValue);
                            return true;
                        }
                        else if (sDataType == "datetime")
                        {
                            obj[0] = DateTime.Parse(sValue);
                            return true;
                        }
                        return false;
                    }
                    return false;
                }
            }
            catch
            {
                return false;
            }
        }

       
        #endregion

            
         #region 当动态显示列时 列Style 初始化
         
        /// <summary>
        /// 新增列
        /// </summary>
        /// <param name="dtStylesDataColumns">新网格列外观数据</param>
        public void AddColumns(DataTable dtStylesDataColumns)
        {
            if (dtStylesDataColumns != null)
            {
                int ColumnsMax = dtStylesDataColumns.Rows.Count;

                // When the table has rows, the base styles are reset and one grid column per style
                // row is appended after the existing columns. When it is empty, Colmns is cleared
                // and the styles are reset, but only if columns were added before.
                if (ColumnsMax > 0)
                {
                    //初始化GridView网格 固定行 行高 显示效果
                    StylesInitialize();

                    //行
                    int iRow = this.Rows.Fixed;
                    // Example: a grid with 3 columns that receives 4 style rows grows to 7
                    // columns, and ColumnStylesInitialize is told to start at index 3 with 4
                    // columns.
                    int iColsCount = this.Cols.Count;
                    
                    //给网格新增列
                    this.Cols.Count = iColsCount + ColumnsMax;
                    //初始化GridView网格 列 列头 列宽 列格式 列对齐 列显示 列样式
                    ColumnStylesInitialize(iColsCount, ColumnsMax, dtStylesDataColumns, iRow);

                    IFColsChanged = true;
                }
                else
                {
                    if (IFColsChanged)
                    {

                        this.Colmns.Clear();
                        //初始化GridView网格 固定行 行高 显示效果
                        StylesInitialize();
                    }
                }
            }
        }
        #endregion
        #region 导出网格数据源
        /// <summary>
        /// Copies the grid's contents into a DataTable with one string column per grid column whose
        /// Colmns entry has a FieldsName, and one row per data row. Empty cells get a default value
        /// that depends on the data type.
        /// </summary>
        public DataTable GetGridDataSource()
        {
            //取得网格的列数
            int iColumnMax = this.Cols.Count;
            int iColumns = 0;
            // With more than one fixed column, the copy starts at column 1, so only column 0 is
            // skipped; for example, Fixed 2 starts at column 1. With 0 or 1 fixed columns, it
            // starts at Fixed.
            if (this.Cols.Fixed > 1)
            {
                iColumns = 1;
            }
            else
            {
                iColumns = this.Cols.Fixed;
            }
            //new 数据源
            DataTable dt;

            // The table is named after DataTableName, or Table1 when that is blank.
            if (DataTableName.Trim() != "")
            {
                dt = new DataTable(DataTableName.Trim());
            }
            else
            {
                dt = new DataTable("Table1");
            }
            //创建行
            for (int i = iColumns; i < iColumnMax; i++)
            {
                //取得网格列编码
                string sColumnID = this.Cols[i].Name.Trim();
                GridQueryColumnAttribute getGridQueryColumnAttribute = _AddColmnsIndex[sColumnID];
                string sFieldsName = getGridQueryColumnAttribute.FieldsName.Trim();
                int sDataType = _AddColmnsIndex[sColumnID].DataType;
                if (sFieldsName != string.Empty)
                {
                    dt.Columns.Add(new DataColumn(sFieldsName, typeof(string)));
                }
            }
            //创建数据行
            int rMax = this.Rows.Count;
            int r1Max = this.Rows.Fixed;
            for (int i = r1Max; i < rMax; i++)
            {


                //实例一个数据行
                DataRow dr = dt.NewRow();

                for (int j = iColumns; j < iColumnMax; j++)
                {
                    //取得网格列编码
                    string sColumnID = this.Cols[j].Name.Trim();
                    GridQueryColumnAttribute getGridQueryColumnAttribute = _AddColmnsIndex[sColumnID];
                    string sFieldsName = getGridQueryColumnAttribute.FieldsName.Trim();
                    int sDataType = getGridQueryColumnAttribute.DataType;
                    // Columns without a field name were not added above, so they are skipped here
                    // as well.
                    if (sFieldsName != "" && sColumnID != "")
                    {
                        //bool类型 true -> 1 false -> 0
                        if (this[i, j] == null || this[i, j].ToString().Trim() == "")
                        {
                            // Defaults for empty cells: types 0 and 5 give an empty string; 1, 2
                            // and 4 give 0; type 3 gives the text null; any other type leaves the
                            // column DBNull.
                            switch (sDataType)
                            {
                                case 0:
                                case 5:
                                    dr[sFieldsName] = "";
                                    break;
                                case 1:
                                    dr[sFieldsName] = "0";
                                    break;
                                case 2:
                                    dr[sFieldsName] = "0";
                                    break;
                                case 3:
                                    dr[sFieldsName] = "null";
                                    break;
                                case 4://bool
                                    dr[sFieldsName] = "0";
                                    break;
                                default:
                                    break;
                            }
                        }
                        else
                        {
                            if (sDataType == 4)
                            {
                                // Type 4 cells are parsed as bool and stored as 1 or 0. A
                                // non-boolean value makes bool.Parse throw to the caller.
                                dr[sFieldsName] = bool.Parse(this[i, j].ToString()) ? 1 : 0;
                            }
                            else
                            {
                                dr[sFieldsName] = this[i, j];
                            }
                        }

                    }
                }
                dt.Rows.Add(dr);
            }
            return dt;
        }
        #endregion
        #region ExportExcelByText
        /// <summary>
        /// Writes the grid as plain text, one line per row, with tab-separated cells from visible
        /// columns at index 1 and up. Null or empty cells become a single space so that later cells
        /// keep their positions.
        /// </summary>
        private void ExportExcelByText(string sFileName)
        {

            #region 将网格的数据导出为文本文件
            int rMax = this.Rows.Count;
            int cMax = this.Cols.Count;
            string sFileData = string.Empty;
            // Fixed rows are included, so the header captions form the first lines of the file.
            for (int i = 0; i < rMax; i++)
            {
                //单行的字符
                string sRowData = string.Empty;
                //每列用tab符分隔
                for (int j = 1; j < cMax; j++)
                {
                    if (this.Cols[j].Visible)
                    {
                        //字符串
                        string Dtemp = string.Empty;
                        if (this[i, j] != null)
                        {
                            if (this[i, j].ToString() == string.Empty)
                                Dtemp = " ";
                            else
                                Dtemp = this[i, j].ToString();
                        }
                        else
                        {
                            Dtemp = " ";
                        }
                        //加到行的列上
                        if (sRowData == string.Empty)
                            sRowData = Dtemp;
                        else
                            sRowData = sRowData + "\t" + Dtemp;
                    }
                }
                //加换行
                sFileData = sFileData + sRowData + "\r\n";
            }
            //写入文件
            StreamWriter Wfile = new StreamWriter(sFileName, false, System.Text.Encoding.Default);
            Wfile.Write(sFileData);
            Wfile.Close();
            #endregion
        }
        #endregion


        #region 网格分组小计
        /// <summary>
        /// GroupSortData
        /// </summary>
        public void GroupData()
        {
            #region 初始化树状列

            //第一个分类列为树状列 分类用到 一般分类都是用小计的值作为分类 所以小计列按理是永远用不到树状结构 这里树状结构为合计行提供
            if (this.SumLabel != string.Empty && this.Cols[this.SumLabel] != null)
            {
                this.Tree.Column = this.Cols[this.SumLabel].Index;
            }
            #endregion

            #region create the subtotal rows


            System.Collections.IEnumerator e;

            // Without group columns, existing subtotals are neither cleared nor added, and only
            // the grand totals below are produced.
            if (this.arrGroupCondition != null && this.arrGroupCondition.Count > 0)
            {
                //先清除小计
                this.Subtotal(AggregateEnum.Clear);
                e = arrGroupCondition.GetEnumerator();
                e.Reset();
                //排序
                this.Sort(SortFlags.Ascending, this.Cols.Fixed, this.Cols.Count - 1);


                //先对列组 批量产生小计 准备做组内统计
                for (int iLevel = this.Cols.Fixed; iLevel < this.Cols.Count; iLevel++)
                {
                    //需要组内做合计的列
                    if (Colmns[this.Cols[iLevel].Name].QueryColumnSubtotal)
                    {
                        // For each column flagged QueryColumnSubtotal, a level-1 sum is added for
                        // every column named in arrGroupCondition. The named column is the group
                        // and the flagged column is totalled. Two flagged columns and three named
                        // columns give six Subtotal calls.
                        e.Reset();
                        while (e.MoveNext())
                        {
                            //添加小计 对当前列作统计
                            int iCol1 = this.Cols[e.Current.ToString()].Index;
                            // Arguments are the aggregate, level 1, the group-by column, the
                            // totalled column and the subtotal caption. The rows are placed below
                            // their groups because of SubtotalPosition.
                            this.Subtotal(AggregateEnum.Sum, 1, iCol1, iLevel, "小计");
                        }
                    }
                }
            }


            #region 对小计行设置格式--特别不同颜色显示
            //  加入样式
            CellStyle myStyle;
            // Subtotal1 is the style C1FlexGrid uses for level-1 subtotal rows, so colouring it
            // colours every group subtotal. An existing style of that name is reused.
            string sStyle1 = "Subtotal1";
            if (this.Styles.Contains(sStyle1))
                myStyle = this.Styles[sStyle1];
            else
                myStyle = this.Styles.Add(sStyle1);
            //小计颜色
            myStyle.BackColor = System.Drawing.Color.FromArgb(201, 209, 220);
            myStyle.ForeColor = System.Drawing.Color.Black;

            #endregion
            #endregion //create the subtotal rows


            #region 对所有这些统计项 直接产生在 最后一个小计行 合计行

            //消掉统计项的负数小数
            int iSumColMax = this.Cols.Count;

            // Each column flagged QueryColumnSum gets a level-0 grand total with no group column
            // (-1). Because subtotals sit below the data, that total lands in the last row.
            for (int iCol = this.Cols.Fixed; iCol < iSumColMax; iCol++)
            {
                if (Colmns[this.Cols[iCol].Name].QueryColumnSum)
                {
                    this.Subtotal(AggregateEnum.Sum, 0, -1, iCol, "合计");
                    //最后一个汇总的合计、预防统计为0小数位不存在
                    if (this[this.Rows.Count - 1, this.Cols[iCol].Name] != null && this.Rows.Count > this.Rows.Fixed)
                    {	//正负零
                        // Totals within 0.000001 of zero are cleared, so a rounding leftover such
                        // as -0.0000001 shows blank instead of -0. Other totals are rewritten as
                        // text in the column's Format, e.g. 1234.5 with N2 becomes 1,234.50 under
                        // an English culture. Non-numeric text in that cell makes double.Parse
                        // throw to the caller.
                        if (Math.Abs(double.Parse(this[this.Rows.Count - 1, iCol].ToString())) < 0.000001)
                            this[this.Rows.Count - 1, iCol] = null;
                        else
                            this[this.Rows.Count - 1, iCol] = double.Parse(this[this.Rows.Count - 1, iCol].ToString()).ToString(this.Cols[iCol].Format);
                    }
                }
            }


            //对合计行设置格式--特别不同颜色显示
            CellStyle myStyle2;
            // Subtotal0 is the style C1FlexGrid uses for level-0 rows, so this colours the
            // grand-total row.
            string myStylesTotal = "Subtotal0";
            if (this.Styles.Contains(myStylesTotal))
                myStyle2 = this.Styles[myStylesTotal];
            else
                myStyle2 = this.Styles.Add(myStylesTotal);
            //小记行2
            myStyle2.BackColor = System.Drawing.Color.FromArgb(220, 226, 234);
            myStyle2.ForeColor = System.Drawing.Color.Black;
            #endregion
        }
        #endregion

        #region GridQuery_KeyDown 
        /// <summary>
        /// F7 opens the record behind the current row. The server request returns settings that
        /// name a grid column, an assembly, a class and a method. The column's value in the current
        /// row is passed to a new instance of that class as a Name/Value condition, together with
        /// operation state 2, and then the method is called.
        /// </summary>
        private void GridQuery_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            #region 网格关键字
            if (e.KeyCode == Keys.F7)
            {
                // Ignored when the grid has no data rows or the cursor is on the header row.
                if (this.Rows.Count == this.Rows.Fixed || this.Row == this.Rows.Fixed - 1)
                {
                    return;
                }

                string sFieldName = string.Empty;
                string sValue = string.Empty;


                DataTable dt = new DataTable("QueryCondition");
                dt.Columns.Add("GroupInputCode");
                DataRow dr = dt.NewRow();
                dr["GroupInputCode"] = this.InputControlsStylesCode;
                dt.Rows.Add(dr);

                DataSet dsArg = new ZENLEREX.Win.Common.AccessDataSet().CreatInDataSet("Sys_GetRecordConnect");
                dsArg.Tables.Add(dt);
                DataSet dsResult = null;
                if (StaticVariable.sZENLEREXWebService.Execute(dsArg, out dsResult))
                {
                    // Exactly one settings row is required. Zero or several rows show an error
                    // saying that only one linked record may be set up.
                    if (dsResult.Tables["ReturnTable"].Rows.Count == 1)
                    {
                        try
                        {
                            sFieldName = dsResult.Tables["ReturnTable"].Rows[0]["FieldName"].ToString().Trim();

                            if (sFieldName == string.Empty || this.Cols[sFieldName] == null)
                            {
                                return;
                            }

                            // Empty cells and the value 0 count as no record, so nothing opens.
                            if (this[this.Row, sFieldName] == null || this[this.Row, sFieldName].ToString().Trim() == string.Empty || this[this.Row, sFieldName].ToString().Trim() == "0")
                            {
                                return;
                            }
                            else
                            {
                                sValue = this[this.Row, sFieldName].ToString().Trim();
                            }

                            #region run

                            Assembly asm = Assembly.LoadFrom(Application.StartupPath + "\\" + dsResult.Tables["ReturnTable"].Rows[0]["DLLFileName"].ToString().Trim());
                            Type t = null;
                            Object obj = null;
                            t = asm.GetType(dsResult.Tables["ReturnTable"].Rows[0]["ClassName"].ToString().Trim(), true, true);
                            // Unlike BillConnect, the new instance is not cast to Form, shown or
                            // attached to an MDI parent here.
                            obj = t.InvokeMember(null, BindingFlags.CreateInstance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly, null, null, null); ;

                            #region Create Condition DataSet
                            DataTable dt1 = new DataTable("QueryCondition");
                            dt1.Columns.Add("Name");
                            dt1.Columns.Add("Value");

                            DataRow dr1 = dt1.NewRow();
                            dr1["Name"] = sFieldName;
                            dr1["Value"] = sValue;
                            dt1.Rows.Add(dr1);

                            // The condition is passed as a bare DataTable here, not wrapped in a
                            // DataSet as in BillConnect.
                            object[] objQueryConditionPra = { dt1 };

                            int iOperationState = 2;
                            object[] objOperationState = { iOperationState };


                            // The properties are set on the type one or two levels up, depending
                            // on which of the two named base forms the class derives from. For any
                            // other base type, neither property is set.
                            if (t.BaseType.FullName == "ZENLEREX.Win.Frm.FrmCommonlyInput")
                            {
                                t.BaseType.InvokeMember("QueryCondition", BindingFlags.SetProperty | BindingFlags.Public | BindingFlags.NonPublic
                                        | BindingFlags.Instance | BindingFlags.DeclaredOnly, null, obj, objQueryConditionPra);
                                t.BaseType.InvokeMember("OperationState", BindingFlags.SetProperty | BindingFlags.Public | BindingFlags.NonPublic
                                        | BindingFlags.Instance | BindingFlags.DeclaredOnly, null, obj, objOperationState);
                            }
                            else if (t.BaseType.FullName == "ZENLEREX.Win.Frm.FrmCodeSchemeInput")
                            {
                                t.BaseType.BaseType.InvokeMember("QueryCondition", BindingFlags.SetProperty | BindingFlags.Public | BindingFlags.NonPublic
                                        | BindingFlags.Instance | BindingFlags.DeclaredOnly, null, obj, objQueryConditionPra);
                                t.BaseType.BaseType.InvokeMember("OperationState", BindingFlags.SetProperty | BindingFlags.Public | BindingFlags.NonPublic
                                        | BindingFlags.Instance | BindingFlags.DeclaredOnly, null, obj, objOperationState);
                            }

                            #endregion


                            //执行本地窗体函数
                            string sMethod = dsResult.Tables["ReturnTable"].Rows[0]["Method"].ToString().Trim();
                            // The method is looked up with an empty parameter list, so the
                            // configured method must take no arguments. Any exception in this
                            // block is caught with no message.
                            MethodInfo method = t.GetMethod(sMethod, new Type[] { });

                            method.Invoke(obj, null);

                            #endregion
                        }
                        catch
                        { }
                    }
                    else
                    {
                        MessageWindow.Show("只能设置一条关联档案信息！", StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
                else
                {
                    // When the request fails, the message shown is taken from the first row of the
                    // server's Exception table.
                    MessageWindow.Show(dsResult.Tables["Exception"].Rows[0]["Message"].ToString(), StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            #endregion
        }
        #endregion
        #region EXP2XLS

        /// <summary>
        /// Deletes any existing file first, then saves the fixed cells and the visible rows and
        /// columns to sheet Table1. If saving fails, the user can choose to write tab-separated
        /// text to the same path instead.
        /// </summary>
        private void ExpExcel(string sExcelFile)
        {
            try
            {
                if (File.Exists(sExcelFile))
                    File.Delete(sExcelFile);
                this.SaveExcel(sExcelFile, "Table1", C1.Win.C1FlexGrid.FileFlags.IncludeFixedCells | C1.Win.C1FlexGrid.FileFlags.VisibleOnly);
            }
            catch
            {
                if (MessageWindow.Show("导出出错，是否继续输出？", StaticVariable.MessageBoxTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    ExportExcelByText(sExcelFile);

            }
        }
        #endregion
    }
}
