/*
 * Creator builds a new, empty DataTable named QueryCondition with Name and Value string columns on
 * every call; GetQueryConditionValue.GetValue searches tables of this shape by Name.
 */
using System.Data;

namespace ZENLEREX.Win.Common
{
	/// <summary>
	/// CreatorQueryConditionTable ，查询条件表
	/// </summary>
	public class CreatorQueryConditionTable
	{
		public CreatorQueryConditionTable()
		{
		}
		/// <summary>
		/// 新建数据表
		/// </summary>
		/// <returns></returns>
		public DataTable Creator()
		{
			DataTable dtTable=new DataTable();
			dtTable.Columns.Add("Name");
			dtTable.Columns.Add("Value");
			dtTable.TableName="QueryCondition";
			return dtTable;
		}
	}
}
