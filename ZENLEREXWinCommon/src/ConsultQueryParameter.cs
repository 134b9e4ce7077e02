/*
 * An empty DataTable named InParameter with untyped Name and Value columns, for passing query
 * parameters as name-value rows.
 */
using System.Data;


namespace ZENLEREX.Win.Common
{
	/**<summary>
	 * 构建查询用的参数数据表;
	 * </summary>
	 **/
	public class ConsultQueryParameter: DataTable
	{  
		/// <summary>
		///  构造函数
		/// </summary>
		public ConsultQueryParameter()  
		{
			Columns.Add(new DataColumn("Name"));
			Columns.Add(new DataColumn("Value"));
			this.TableName="InParameter";
		}
	}
}
