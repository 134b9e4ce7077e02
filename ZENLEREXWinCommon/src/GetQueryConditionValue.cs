/*
 * GetValue trims the name, doubles single quotes for the Select filter, and returns the first
 * matching row's Value as text, or an empty string when nothing matches.
 */
using System;
using System.Data;

namespace ZENLEREX.Win.Common
{
	public class GetQueryConditionValue
	{
		public GetQueryConditionValue()
		{ 
		}

		public static string GetValue(DataTable dtQueryCondition,string sName)
		{
			DataRow[] dr=dtQueryCondition.Select("Name='"+sName.Trim().Replace("'","''")+"'");
			if (dr.Length>0)
				return dr[0]["Value"].ToString();
			else
				return string.Empty;
		}
	}
}
