/*
 * Turns a bracketed expression into Name/Value parameter rows. Each [[name]] token is filled from
 * that column of a C1FlexGrid row, and each [name] token from the control of that name found under
 * cParentForm. Execute strips all double-bracket tokens before scanning for single-bracket ones,
 * then appends one row per token to dtParameter and returns it.
 */
using System;
using System.Collections;
using System.Data;

using System.Windows.Forms;

using C1.Win.C1FlexGrid;

using ZENLEREX.Win.Common;

namespace ZENLEREX.Win.UserControl
{
    /// <summary>
    /// 分解 DataTable 行的对象名
    /// </summary>
    public class DecomposeObjectNameRow
    {
        public DecomposeObjectNameRow()
        {
        }

        /// <summary>
        /// 分解 DataTable 行的对象名
        /// </summary>
        public object Execute(string sExpression, Row cRow, DataTable dtParameter, Control cParentForm)
        {
            // Maps discovery order to the token name. Tokens are taken from the end, so for "[[A]]
            // x [[B]]", B gets key 0 and A key 1, and their rows are added in that order.
            Hashtable htList = new Hashtable();
            int iIndex = 0;
            while (true)
            {
                int iOpenSignIndex = sExpression.LastIndexOf("[[");
                if (iOpenSignIndex == -1)
                {
                    break;
                }
                int iLastSignIndex = sExpression.LastIndexOf("]]");
                if (iLastSignIndex == -1)
                {
                    break;
                }
                string sColumnName = sExpression.Substring(iOpenSignIndex + 2, iLastSignIndex - iOpenSignIndex - 2);
                htList.Add(iIndex, sColumnName);
                iIndex++;
                // Replace removes every copy of the token, so a name written twice yields only one
                // row.
                sExpression = sExpression.Replace("[[" + sColumnName + "]]", "");
            }

            //解析 [XXX] 实体对象设置
            Hashtable htList_Rule = new Hashtable();
            // Runs only once no "[[" remains, because "[" and "]" would otherwise match inside
            // "[[X]]".
            iIndex = 0;
            while (true)
            {
                int iOpenSignIndex = sExpression.LastIndexOf("[");
                if (iOpenSignIndex == -1)
                {
                    break;
                }
                int iLastSignIndex = sExpression.LastIndexOf("]");
                if (iLastSignIndex == -1)
                {
                    break;
                }
                string sColumnName = sExpression.Substring(iOpenSignIndex + 1, iLastSignIndex - iOpenSignIndex - 1);
                htList_Rule.Add(iIndex, sColumnName);
                iIndex++;
                sExpression = sExpression.Replace("[" + sColumnName + "]", "");
            }

            //转换成参数实体
            int iColumnCount = htList.Count;
            if (iColumnCount > 0)
            {
                if (dtParameter == null) dtParameter = new ConsultQueryParameter();
                for (int k = 0; k < iColumnCount; k++)
                {
                    string sColumnName = htList[k].ToString().Trim();
                    // Any exception while building or adding this row is swallowed, so that token
                    // simply gets no row.
                    try
                    {
                        DataRow dataRow = dtParameter.NewRow();
                        dataRow["Name"] = sColumnName;
                        // A null cell is stored as an empty string rather than null.
                        if (cRow[sColumnName] == null) dataRow["Value"] = string.Empty; else dataRow["Value"] = cRow[sColumnName].ToString();
                        dtParameter.Rows.Add(dataRow);
                    }
                    catch { }
                }
            }

            //转换 [XXX] 实体对象设置
            int iColumnCount_Rule = htList_Rule.Count;
            if (iColumnCount_Rule > 0)
            {
                if (dtParameter == null) dtParameter = new ConsultQueryParameter();
                for (int k = 0; k < iColumnCount_Rule; k++)
                {
                    string sObjectName = htList_Rule[k].ToString().Trim();
                    // A name with no matching control adds no row, and nothing in this loop is
                    // caught.
                    Control cControl = CommonFunction.FindControl(cParentForm, sObjectName);
                    if (cControl != null)
                    {
                        DataRow dataRow = dtParameter.NewRow();
                        // The type comparison is exact, so only a plain InputComboBox supplies
                        // SelectedValue; a subclass, like any other control, supplies its Text.
                        if (cControl.GetType() == new InputComboBox().GetType())
                        {
                            InputComboBox inputComboBox = (InputComboBox)cControl;
                            dataRow["Name"] = sObjectName;
                            dataRow["Value"] = inputComboBox.SelectedValue;
                        }
                        else
                        {
                            dataRow["Name"] = sObjectName;
                            dataRow["Value"] = cControl.Text;
                        }
                        dtParameter.Rows.Add(dataRow);
                    }
                }
            }

            // Still null when the caller passed null and the expression held no bracketed token.
            return dtParameter;
        }
    }
}
