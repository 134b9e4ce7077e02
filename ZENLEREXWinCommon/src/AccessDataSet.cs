/*
 * Builds the request and error tables passed around in a DataSet. Each CreatInDataSet overload
 * returns a new DataSet holding one "InOperation" table with one row, carrying the trimmed object
 * code and a paging flag. The plain overload adds the host name and client IP from StaticVariable;
 * the paged overload adds page, row count and execute order instead. AddExceptionTable appends a
 * one-row "Exception" table to a DataSet the caller passes in.
 */
using System;
using System.Data;

using System.Windows.Forms;

namespace ZENLEREX.Win.Common
{
    public class AccessDataSet
    {
        #region 构造函数

        /// <summary>
        /// 构造函数
        /// </summary>
        public AccessDataSet()
        {
            
        }

        /// <summary>
        /// 构造通讯数据集
        /// </summary>
        public DataSet CreatInDataSet(string ObjectCode)
        {
            DataSet dsReturn = new DataSet();

            DataTable dtReturn = new DataTable("InOperation");

            // The columns are created without a type, so they default to string and every value is
            // stored as text; for example false becomes "False" and page 3 becomes "3".
            dtReturn.Columns.Add(new DataColumn("ObjectCode"));
            dtReturn.Columns.Add(new DataColumn("PaginationOperation"));
            dtReturn.Columns.Add(new DataColumn("HostName"));
            dtReturn.Columns.Add(new DataColumn("ClientIP"));

            DataRow dr = dtReturn.NewRow();
            // Trim throws if ObjectCode is null, so both overloads need a code.
            dr["ObjectCode"] = ObjectCode.Trim();
            dr["PaginationOperation"] = false;
            // These values are read from the static fields at the moment the call is made.
            dr["HostName"] = StaticVariable.sHostName;
            dr["ClientIP"] = StaticVariable.sClientIP;

            dtReturn.Rows.Add(dr);

            dsReturn.Tables.Add(dtReturn);

            return dsReturn;

        }



        /// <summary>
        /// 构造带分页信息的通讯数据集
        /// </summary>
        /// <param name="ObjectCode">实体</param>
        /// <param name="iPage">第几页</param>
        /// <param name="iRows">每页记录数</param>
        /// <param name="bExecute">true为先执行查询再分页，false为先分页再执行查询</param>
        public DataSet CreatInDataSet(string ObjectCode, int iPage, int iRows, bool bExecute)
        {
            DataSet dsReturn = new DataSet();

            DataTable dtReturn = new DataTable("InOperation");

            dtReturn.Columns.Add(new DataColumn("ObjectCode"));
            dtReturn.Columns.Add(new DataColumn("PaginationOperation"));
            dtReturn.Columns.Add(new DataColumn("Page"));
            dtReturn.Columns.Add(new DataColumn("Rows"));
            dtReturn.Columns.Add(new DataColumn("Execute"));

            DataRow dr = dtReturn.NewRow();
            dr["ObjectCode"] = ObjectCode.Trim();
            dr["PaginationOperation"] = true;
            dr["Page"] = iPage;
            dr["Rows"] = iRows;
            dr["Execute"] = bExecute;

            dtReturn.Rows.Add(dr);

            dsReturn.Tables.Add(dtReturn);

            return dsReturn;

        }
        #endregion

    }

    #region 创建返回错误信息列表
    public class AddExceptionTable
    {

        public AddExceptionTable(DataSet ds, string  sErrCode, string sErrMessage)
        {
            DataTable dtMessage = new DataTable("Exception");

            dtMessage.Columns.Add("Code");
            dtMessage.Columns.Add("Message");

            DataRow dr = dtMessage.NewRow();
            dr["Code"] = sErrCode;
            dr["Message"] = sErrMessage;

            dtMessage.Rows.Add(dr);

            // Table names must be unique within a DataSet, so a second call on the same DataSet
            // throws here.
            ds.Tables.Add(dtMessage);
        }

    }

    #endregion
}
