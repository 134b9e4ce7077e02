/*
 * Part of GridQuery that builds the grid's columns from the style tables and then loads rows into
 * it. StylesInitialize reads the grid settings from the first row of StylesData and resets the
 * fixed rows and columns. It then calls ColumnStylesInitialize, which creates one grid column and
 * one GridQueryColumnAttribute, keyed by the same name, for each row of StylesDataColmns, and
 * finally derives SortString and GroupSortString. DataInitialize must come afterwards: it finds
 * each column's attribute by column name to pick the data field and value type. It then adds row
 * colours and subtotals, and adds the bill-connection menu entries once. arrGroupColumns is filled
 * during column setup and read when the group sort is built.
 */
using System;
using System.Collections;
using System.Data;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
namespace ZENLEREX.Win.UserControl
{
    /// <summary>
    /// GridQuery 的外观初始化与数据装载部分
    /// </summary>
    public partial class GridQuery
    {
        // 外观中标记为分组(ColumnGroup)的列编码
        private ArrayList arrGroupColumns = new ArrayList();
        #region 网格外观初始化
        /// <summary>
        /// 按 StylesData(首行为网格设置)和 StylesDataColmns(每行一列)重建网格的固定行、列、列头和列属性
        /// </summary>
        public void StylesInitialize()
        {
            // Defaults used when StylesData is missing or empty: one header row and no frozen
            // columns.
            int iFixRows = 1;
            int iFrozenColmns = 0;
            this.Colmns.Clear();
            this.IFColsChanged = false;
            if (this.StylesData != null && this.StylesData.Rows.Count > 0)
            {
                //网格外观数据
                DataRow dr = this.StylesData.Rows[0];
                // StyleValue substitutes the default only for missing or blank values, so
                // non-numeric text makes int.Parse throw.
                iFixRows = int.Parse(StyleValue(dr, "FixRows", "1"));
                // Only 1 to 3 header rows are supported, matching HeaderText1 to HeaderText3; any
                // other count falls back to 1.
                if (iFixRows < 1 || iFixRows > 3) iFixRows = 1;
                this.FixedRowHeigth = int.Parse(StyleValue(dr, "FixRowHeight", this.FixedRowHeigth.ToString()));
                this.DataRowHeigth = int.Parse(StyleValue(dr, "DataRowHeight", this.DataRowHeigth.ToString()));
                iFrozenColmns = int.Parse(StyleValue(dr, "FrozenColmns", "0"));
                this.DataTableName = StyleValue(dr, "DataTableName", this.DataTableName);
                this.SumLabel = StyleValue(dr, "SumLabel", this.SumLabel);
            }
            // Dropping to the header rows removes all data rows, so the data has to be reloaded
            // with DataInitialize.
            base.Rows.Count = iFixRows;
            base.Rows.Fixed = iFixRows;
            base.Rows.DefaultSize = this.DataRowHeigth;
            for (int i = 0; i < iFixRows; i++)
                base.Rows[i].Height = this.FixedRowHeigth;
            // Count is set to 0 first so every earlier column is removed before the single fixed
            // column is recreated.
            base.Cols.Count = 0;
            base.Cols.Count = 1;
            base.Cols.Fixed = 1;
            base.Cols[0].Width = 20;
            base.Cols[0].AllowMerging = true;
            if (this.StylesDataColmns != null)
            {
                // Column 0 is the fixed row-header column, so style row i becomes grid column i +
                // 1.
                base.Cols.Count = this.StylesDataColmns.Rows.Count + 1;
                ColumnStylesInitialize(1, this.StylesDataColmns.Rows.Count, this.StylesDataColmns, iFixRows);
            }
            base.Cols.Frozen = iFrozenColmns;
            // 排序、分组字符串由列属性得出(FieldsName ASC/DESC), 调用者据此先对查询结果排序
            string sSort = string.Empty;
            string sGroupSort = string.Empty;
            this.arrGroupCondition = new ArrayList();
            // Walks the columns in grid order. A sort code of 1 on Code and 2 on Qty gives "Code
            // ASC,Qty DESC"; group columns always sort ascending.
            for (int j = 1; j < base.Cols.Count; j++)
            {
                GridQueryColumnAttribute attr = this.Colmns[base.Cols[j].Name];
                // Columns with no attribute or an empty field name take part in neither string.
                if (attr == null || attr.FieldsName == string.Empty) continue;
                if (attr.QueryColumnSort == 1 || attr.QueryColumnSort == 2)
                    sSort += (sSort == string.Empty ? "" : ",") + attr.FieldsName + (attr.QueryColumnSort == 1 ? " ASC" : " DESC");
                if (arrGroupColumns.Contains(base.Cols[j].Name))
                {
                    this.arrGroupCondition.Add(base.Cols[j].Name);
                    sGroupSort += (sGroupSort == string.Empty ? "" : ",") + attr.FieldsName + " ASC";
                }
            }
            this.SortString = sSort;
            this.GroupSortString = sGroupSort;
        }
        /// <summary>
        /// Returns the trimmed text, or the default when the column is absent, DBNull or blank. The
        /// text is not checked, so the callers' Parse calls throw on bad input.
        /// </summary>
        private static string StyleValue(DataRow dr, string sColumn, string sDefault)
        {
            if (!dr.Table.Columns.Contains(sColumn) || dr[sColumn] == DBNull.Value || dr[sColumn].ToString().Trim() == string.Empty)
                return sDefault;
            return dr[sColumn].ToString().Trim();
        }
        /// <summary>
        /// 网格列属性定义初始化:从 iBeginCol 起, 每个外观行生成一列及其 GridQueryColumnAttribute
        /// </summary>
        private void ColumnStylesInitialize(int iBeginCol, int iRowsCount, DataTable dtStylesDataColmns, int iFixRows)
        {
            // The group list is cleared only when building from column 1, so a call for a later
            // range adds to it.
            if (iBeginCol == 1) arrGroupColumns.Clear();
            for (int i = 0; i < iRowsCount; i++)
            {
                DataRow dr = dtStylesDataColmns.Rows[i];
                GridQueryColumnAttribute attribute = new GridQueryColumnAttribute();
                int iCol = iBeginCol + i;
                Column col = base.Cols[iCol];
                // ColumnID defaults to the grid column index as text, e.g. "3".
                string sColumnID = StyleValue(dr, "ColumnID", iCol.ToString());
                int iColumnType = int.Parse(StyleValue(dr, "DataType", "0"));
                int iDeciLength = int.Parse(StyleValue(dr, "InputDeciLength", "2"));
                bool bFormat = bool.Parse(StyleValue(dr, "ColumnFormat", "False"));
                bool bVisible = !bool.Parse(StyleValue(dr, "ColumnHidden", "False"));
                // 用户保存的网格信息(UserColumnHidden)优先
                if (bVisible && dtStylesDataColmns.Columns.Contains("UserColumnHidden") && dr["UserColumnHidden"] != DBNull.Value)
                    bVisible = !bool.Parse(dr["UserColumnHidden"].ToString());
                col.Name = sColumnID;
                col.Caption = StyleValue(dr, "HeaderText1", string.Empty);
                // Rows 1 and 2 of the header get HeaderText2 and HeaderText3 as cell text; row 0
                // shows the column Caption.
                if (iFixRows >= 2) base[1, iCol] = StyleValue(dr, "HeaderText2", string.Empty);
                if (iFixRows == 3) base[2, iCol] = StyleValue(dr, "HeaderText3", string.Empty);
                col.Width = int.Parse(StyleValue(dr, "ColumnWidth", "100"));
                col.Visible = bVisible;
                col.AllowMerging = true;
                // 查询网格只显示数据; 选择列由使用者在 Click 中切换
                col.AllowEditing = false;
                col.TextAlignFixed = TextAlignEnum.CenterCenter;
                // "1" centres the text, "2" aligns it right, and any other value aligns it left.
                switch (StyleValue(dr, "ColumnAlignment", "0"))
                {
                    case "1": col.TextAlign = TextAlignEnum.CenterCenter; break;
                    case "2": col.TextAlign = TextAlignEnum.RightCenter; break;
                    default: col.TextAlign = TextAlignEnum.LeftCenter; break;
                }
                // 外观数据类型 0字符 1整型 2/4/5/6小数(数量/单价/金额) 3日期 7布尔 8字符
                int iDecimal = iDeciLength;
                // The attribute codes differ from the style codes: 1 int, 2 decimal, 3 date kept
                // as text, 4 bool, 0 text. DataInitialize switches on the attribute codes.
                switch (iColumnType)
                {
                    case 1:
                        col.DataType = typeof(int);
                        attribute.DataType = 1;
                        break;
                    case 2: case 4: case 5: case 6:
                        if (iColumnType == 4) iDecimal = ZENLEREX.Win.Common.StaticVariable.NumberDecimalDigits;
                        if (iColumnType == 5) iDecimal = ZENLEREX.Win.Common.StaticVariable.UnitPriceDecimalDigits;
                        if (iColumnType == 6) iDecimal = ZENLEREX.Win.Common.StaticVariable.MoneyDecimalDigits;
                        col.DataType = typeof(decimal);
                        col.Format = (bFormat ? "###,##0." : "##0.") + new string('0', iDecimal);
                        attribute.DataType = 2;
                        attribute.DecimalLength = iDecimal;
                        break;
                    case 3:
                        col.DataType = typeof(string);
                        attribute.DataType = 3;
                        break;
                    case 7:
                        col.DataType = typeof(bool);
                        attribute.DataType = 4;
                        break;
                    default:
                        col.DataType = typeof(string);
                        attribute.DataType = 0;
                        break;
                }
                // FieldsName defaults to ColumnID, so a column named after its data field needs no
                // FieldsName.
                attribute.FieldsName = StyleValue(dr, "FieldsName", sColumnID);
                attribute.QueryColumnSum = bool.Parse(StyleValue(dr, "ColumnSum", "False"));
                attribute.QueryColumnSubtotal = bool.Parse(StyleValue(dr, "ColumnSubtotal", "False"));
                attribute.QueryColumnSort = int.Parse(StyleValue(dr, "ColumnSort", "0"));
                attribute.ChartAnalyse = int.Parse(StyleValue(dr, "ChartAnalyse", "0"));
                // Group columns are recorded by ColumnID, which StylesInitialize later matches
                // against column names.
                if (bool.Parse(StyleValue(dr, "ColumnGroup", "False")))
                    arrGroupColumns.Add(sColumnID);
                // Keyed by sColumnID, the same value as col.Name, so lookups by base.Cols[j].Name
                // find this attribute.
                this.Colmns.Add(attribute, sColumnID);
            }
        }
        #endregion

        #region 网格数据装载
        /// <summary>
        /// 按列的 FieldsName 从数据表逐格装入数据行; 数值零按 ZeroClear 清空, 日期为 yyyy-MM-dd,
        /// 可选列 GridRowBackColor/GridRowForeColor 设置行颜色, 最后按列属性产生小计、合计行
        /// </summary>
        public void DataInitialize(DataTable dtData)
        {
            // Redraw is suspended while loading and restored in finally, even if a Parse throws.
            base.Redraw = false;
            try
            {
                int iFixRows = base.Rows.Fixed;
                base.Rows.Count = iFixRows;
                // A null table leaves only the header rows; the return still passes through
                // finally.
                if (dtData == null) return;
                int iCount = dtData.Rows.Count;
                base.Rows.Count = iFixRows + iCount;
                bool bBackColor = dtData.Columns.Contains("GridRowBackColor");
                bool bForeColor = dtData.Columns.Contains("GridRowForeColor");
                bool bSum = false;
                // bSum becomes true as soon as any column asks for a sum or a subtotal.
                for (int j = base.Cols.Fixed; j < base.Cols.Count; j++)
                {
                    GridQueryColumnAttribute attr = this.Colmns[base.Cols[j].Name];
                    if (attr != null && (attr.QueryColumnSum || attr.QueryColumnSubtotal)) bSum = true;
                }
                for (int i = 0; i < iCount; i++)
                {
                    int iRow = iFixRows + i;
                    DataRow dr = dtData.Rows[i];
                    base.Rows[iRow].Height = this.DataRowHeigth;
                    for (int j = base.Cols.Fixed; j < base.Cols.Count; j++)
                    {
                        GridQueryColumnAttribute attr = this.Colmns[base.Cols[j].Name];
                        // Columns whose field is missing from the table are left untouched.
                        if (attr == null || !dtData.Columns.Contains(attr.FieldsName)) continue;
                        object oValue = dr[attr.FieldsName];
                        string sValue = oValue == DBNull.Value ? string.Empty : oValue.ToString().Trim();
                        // DBNull and blank values give empty cells, whatever the column type.
                        if (sValue == string.Empty)
                        {
                            base[iRow, j] = null;
                            continue;
                        }
                        switch (attr.DataType)
                        {
                            case 1:
                            case 2:
                                // With ZeroClear set, zero values such as "0.00" are shown blank.
                                // decimal.Parse uses the current culture and throws on text it
                                // cannot read.
                                if (this.ZeroClear && decimal.Parse(sValue) == 0M)
                                    base[iRow, j] = null;
                                else
                                    base[iRow, j] = oValue;
                                break;
                            case 3:
                                DateTime dt;
                                // Dates are shown as yyyy-MM-dd text; text that does not parse as
                                // a date is kept as it is.
                                base[iRow, j] = DateTime.TryParse(sValue, out dt) ? dt.ToString("yyyy-MM-dd") : sValue;
                                break;
                            case 4:
                                // "0" and "false" in any case give false; any other text, such as
                                // "1" or "Y", gives true.
                                base[iRow, j] = !(sValue == "0" || sValue.ToLower() == "false");
                                break;
                            default:
                                // Text keeps its leading spaces and loses only trailing ones,
                                // unlike sValue, which is trimmed on both ends.
                                base[iRow, j] = oValue.ToString().TrimEnd();
                                break;
                        }
                    }
                    if (bBackColor && dr["GridRowBackColor"] != DBNull.Value)
                        GridRowBackColor(dr["GridRowBackColor"].ToString().Trim(), iRow);
                    if (bForeColor && dr["GridRowForeColor"] != DBNull.Value)
                        GridRowForeColor(dr["GridRowForeColor"].ToString().Trim(), iRow);
                }
                // 小计、合计
                if (bSum && this.ShowSubtotalRow && iCount > 0)
                    GroupData();
                // 单据关联菜单(按窗体外观编码向服务器取一次)
                if (!bAddConnectMenu && this.InputControlsStylesCode != string.Empty)
                {
                    // The flag is set before the request, so the menu is filled at most once per
                    // grid across reloads, even if the request yields nothing.
                    bAddConnectMenu = true;
                    GetBillConnectInfo();
                    if (DTBillConnect != null && this.ContextMenu != null)
                    {
                        ArrayList arrBill = new ArrayList();
                        foreach (DataRow drBill in DTBillConnect.Rows)
                        {
                            string sBillName = drBill["BillName"].ToString().Trim();
                            if (sBillName == string.Empty || arrBill.Contains(sBillName)) continue;
                            arrBill.Add(sBillName);
                            // A separator goes in before the first bill name only. Blank and
                            // repeated names are skipped, and each added item calls BillConnect.
                            if (arrBill.Count == 1) this.ContextMenu.MenuItems.Add("-");
                            this.ContextMenu.MenuItems.Add(sBillName, new EventHandler(BillConnect));
                        }
                    }
                }
            }
            finally
            {
                base.Redraw = true;
            }
        }
        #endregion
    }
}
