/*
 * Opens the lookup dialog that fits a help code and copies the user's choice back into ReturnValue
 * and, for tree lookups, ReturnName. Show sends a Consult_GetStylesItem request carrying
 * ConsultCode and reads the first System_Help row of the reply. A HelpType of 3 opens
 * TreeQueryConsult and any other type opens DataConsultDefault. Both dialogs receive the whole
 * reply dataset, the condition value and the extra query parameters. Callers therefore set
 * ConsultCode, ConditionValue and QueryParameter before calling Show, and read the result
 * properties afterwards.
 */
using System;
using System.Data;
using System.Windows.Forms;
using ZENLEREX.Win.Common;

namespace ZENLEREX.Win.Consult
{
    /// <summary>
    /// DataConsult 的摘要说明。
    /// </summary>
    public class DataConsult
    {
        #region 属性
        /// <summary>
        /// Help code sent to the service and passed, trimmed, to the chosen dialog. If it is null,
        /// Trim throws and Show ends in its error box.
        /// </summary>
        private string _ConsultCode = string.Empty;
        /// <summary>
        /// 类型编码
        /// </summary>
        public string ConsultCode
        {
            get
            {
                return this._ConsultCode;
            }
            set
            {
                this._ConsultCode = value;
            }
        }
        /// <summary>
        /// Read-only to callers and filled by Show only after the dialog closes. If Show fails
        /// before a dialog opens, the value from the last call is kept.
        /// </summary>
        private string _ReturnValue = string.Empty;
        /// <summary>
        /// 返回值
        /// </summary>
        public string ReturnValue
        {
            get
            {
                return this._ReturnValue;
            }
        }
        /// <summary>
        /// Set only by the tree branch, so after a non-tree lookup it keeps whatever an earlier
        /// Show left, or the empty string.
        /// </summary>
        private string _ReturnName = string.Empty;
        /// <summary>
        /// 返回值名称
        /// </summary>
        public string ReturnName
        {
            get
            {
                return this._ReturnName;
            }
        }
        /// <summary>
        /// Starting condition text, handed unchanged to whichever dialog is opened.
        /// </summary>
        private string _ConditionValue = string.Empty;
        /// <summary>
        /// 条件值
        /// </summary>
        public string ConditionValue
        {
            get
            {
                return this._ConditionValue;
            }
            set
            {
                this._ConditionValue = value;
            }
        }
        /// <summary>
        /// Extra filters handed unchanged to the dialog; a null value is passed through as null.
        /// </summary>
        private ZENLEREX.Win.Common.ConsultQueryParameter _QueryParameter;
        public ZENLEREX.Win.Common.ConsultQueryParameter QueryParameter
        {
            get { return _QueryParameter; }
            set { _QueryParameter = value; }
        }
        #endregion

        #region 方法
        /// <summary>
        /// 显示窗口
        /// </summary>
        public void Show()
        {
            DataTable tbParameter;
            DataRow row;
            DataSet vInStylesDataSet;
            DataSet vOutStylesDataSet = null;
            try
            {
                // The request is a single InOperation row that names the server operation and
                // carries the help code in HelpCode.
                tbParameter = new DataTable("InOperation");
                tbParameter.Columns.Add(new DataColumn("ObjectCode"));
                tbParameter.Columns.Add(new DataColumn("HelpCode"));
                row = tbParameter.NewRow();
                row["ObjectCode"] = "Consult_GetStylesItem";
                row["HelpCode"] = ConsultCode;
                tbParameter.Rows.Add(row);
                vInStylesDataSet = new DataSet();
                vInStylesDataSet.Tables.Add(tbParameter);
                if (StaticVariable.sZENLEREXWebService.Execute(vInStylesDataSet, out vOutStylesDataSet))
                {
                    int iConsultType;
                    bool iPagination;
                    string sObjectCode;
                    // Only the first System_Help row is read. An empty table, or a HelpType or
                    // Pagination value that does not parse, throws into the catch box. For
                    // example, HelpType "3" opens the tree dialog, while "1" opens the default
                    // one.
                    iConsultType = int.Parse(vOutStylesDataSet.Tables["System_Help"].Rows[0]["HelpType"].ToString());
                    iPagination = bool.Parse(vOutStylesDataSet.Tables["System_Help"].Rows[0]["Pagination"].ToString());
                    sObjectCode = vOutStylesDataSet.Tables["System_Help"].Rows[0]["ObjectCode"].ToString().Trim();
                    if (iConsultType == 3)
                    {
                        TreeQueryConsult vTreeQueryConsult = new TreeQueryConsult();
                        // Only the tree branch takes ColumnId from the help row; the default
                        // dialog instead gets Pagination, ObjectCode and the numeric ConsultType.
                        vTreeQueryConsult.Text = vOutStylesDataSet.Tables["System_Help"].Rows[0]["HelpName"].ToString().Trim();
                        vTreeQueryConsult.ConsultCode = ConsultCode.Trim();
                        vTreeQueryConsult.ConditionValue = ConditionValue;
                        vTreeQueryConsult.ColumnId = vOutStylesDataSet.Tables["System_Help"].Rows[0]["ColumnId"].ToString().Trim();
                        vTreeQueryConsult.QueryParameter = this.QueryParameter;
                        vTreeQueryConsult.OutStylesDataSet = vOutStylesDataSet;
                        // ShowDialog blocks until the dialog closes, so the result properties are
                        // read only after the user has finished.
                        vTreeQueryConsult.ShowDialog();
                        _ReturnValue = vTreeQueryConsult.ReturnValue;
                        _ReturnName = vTreeQueryConsult.ReturnName;
                    }
                    else
                    {
                        DataConsultDefault vDataConsultDefault = new DataConsultDefault();
                        vDataConsultDefault.Text = vOutStylesDataSet.Tables["System_Help"].Rows[0]["HelpName"].ToString();
                        vDataConsultDefault.ConsultCode = ConsultCode.Trim();
                        vDataConsultDefault.ConditionValue = ConditionValue;
                        vDataConsultDefault.QueryParameter = this.QueryParameter;
                        vDataConsultDefault.OutStylesDataSet = vOutStylesDataSet;
                        vDataConsultDefault.Pagination = iPagination;
                        vDataConsultDefault.ObjectCode = sObjectCode;
                        vDataConsultDefault.ConsultType = iConsultType;
                        vDataConsultDefault.ShowDialog();
                        _ReturnValue = vDataConsultDefault.ReturnValue;
                    }
                }
                else
                    ZENLEREX.Win.Common.MessageWindow.Show(vOutStylesDataSet.Tables[0].Rows[0]["Message"].ToString(), "", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (System.Exception e)
            {
                // Any failure is shown in an error box and leaves the return values unchanged,
                // including a missing reply table or row.
                ZENLEREX.Win.Common.MessageWindow.Show(e.Message.ToString(), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        #endregion
    }
}
