// Stand-in for the product's server: the report designer's operations (Report_*) over the store tables
//   System_Report (ReportCode, GroupInputCode, ReportFile: Base64 of the template XML, kept as it comes),
//   System_System (SystemCode, SystemName), System_GroupInput (SystemCode, TypeCode, GroupInputCode, GroupInputName),
//   System_GroupInputList (a screen's controls), System_Grid / System_GridList (its grids' columns).
using System;
using System.Data;

namespace ZENLEREX.BR.SimulatorWebService
{
	public static partial class Operations
	{
		static DataTable Groups(string sFilter)
		{
			DataTable dt = Select("System_GroupInput", sFilter, "System_GroupInput", "SystemCode", "TypeCode", "GroupInputCode", "GroupInputName");
			DataTable typed = dt.Clone();
			typed.Columns["TypeCode"].DataType = typeof(int);	//向导按 TypeCode=n 过滤
			foreach (DataRow dr in dt.Rows)
			{
				if (dr["TypeCode"].ToString().Trim() == "") dr["TypeCode"] = "0";
				typed.ImportRow(dr);
			}
			return typed;
		}

		/// <summary>Systems and their screens, for the open-list and the batch wizard.</summary>
		public static DataSet Report_NewReportWizardSys(DataSet ds, Session session)
		{
			return Reply(Select("System_System", null, "System_SysInfo", "SystemCode", "SystemName"), Groups(null));
		}

		public static DataSet Report_QueryAllOperation(DataSet ds, Session session)
		{
			return Reply(Select("System_Report", null, "System_Report", "ReportCode", "GroupInputCode"));
		}

		/// <summary>Screens of the systems named by the condition GroupInputCode, a filter text over SystemCode.</summary>
		public static DataSet Report_QueryGroupOperation(DataSet ds, Session session)
		{
			DataTable qc = ds.Tables["QueryCondition"];
			return Reply(Groups(qc == null || qc.Rows.Count == 0 ? "1=0" : ConditionFilter(qc, DataStore.Table("System_GroupInput"))));
		}

		/// <summary>One report by ReportCode, or a screen's report by GroupInputCode (the one named like the screen first).</summary>
		public static DataSet Report_QueryOneOperation(DataSet ds, Session session)
		{
			DataTable qc = ds.Tables["QueryCondition"];
			string sReport = Param(qc, "ReportCode"), sGroup = Param(qc, "GroupInputCode");
			DataTable dt = Select("System_Report", sReport != null ? "ReportCode=" + DataStore.Quote(sReport.Trim()) : "GroupInputCode=" + DataStore.Quote((sGroup ?? "").Trim()), "System_Report", "ReportCode", "GroupInputCode", "ReportFile");
			if (sReport == null && dt.Rows.Count > 1)
				foreach (DataRow dr in dt.Select("ReportCode=" + DataStore.Quote((sGroup ?? "").Trim())))
				{
					DataRow first = dt.NewRow();
					first.ItemArray = dr.ItemArray;
					dt.Rows.Remove(dr);
					dt.Rows.InsertAt(first, 0);
				}
			return Reply(dt);
		}

		/// <summary>Saves a template; a new one replaces a report of the same code (the batch wizard re-generates).</summary>
		public static DataSet Report_InsertOperation(DataSet ds, Session session)
		{
			return SaveReport(ds, true);
		}

		public static DataSet Report_UpdateOperation(DataSet ds, Session session)
		{
			return SaveReport(ds, false);
		}

		static DataSet SaveReport(DataSet ds, bool bNew)
		{
			DataTable data = ds.Tables["Report"];
			if (data == null || data.Rows.Count == 0) throw new ServerException("DataError", "没有要保存的数据！");
			DataTable store = DataStore.Table("System_Report", true);
			foreach (string c in new[] { "ReportCode", "GroupInputCode", "ReportFile" })
				if (!store.Columns.Contains(c)) store.Columns.Add(c);
			foreach (DataRow dr in data.Rows)
			{
				string sCode = dr["ReportCode"].ToString().Trim();
				if (sCode == "") throw new ServerException("KeyError", "报表编码不能为空！");
				DataRow[] found = store.Select("ReportCode=" + DataStore.Quote(sCode));
				if (!bNew && found.Length == 0) throw new ServerException("DataError", "报表[" + sCode + "]不存在！");
				DataRow to = found.Length > 0 ? found[0] : store.Rows.Add();
				to["ReportCode"] = sCode;
				to["ReportFile"] = dr["ReportFile"].ToString();
				if (dr["GroupInputCode"] != DBNull.Value || found.Length == 0) to["GroupInputCode"] = dr["GroupInputCode"].ToString().Trim();
			}
			DataStore.Save(store);
			return null;
		}

		public static DataSet Report_DeleteOperation(DataSet ds, Session session)
		{
			string sCode = Param(ds.Tables["QueryCondition"], "ReportCode");
			DataTable store = DataStore.Table("System_Report");
			if (sCode == null) throw new ServerException("DataError", "没有删除条件！");
			if (store != null)
			{
				foreach (DataRow dr in store.Select("ReportCode=" + DataStore.Quote(sCode.Trim()))) dr.Delete();
				DataStore.Save(store);
			}
			return null;
		}

		/// <summary>A screen's controls and the columns of its grids (in column order, with the grid's table and fixed rows).</summary>
		public static DataSet Report_NewReportWizardCQO(DataSet ds, Session session)
		{
			string sKey = "GroupInputCode=" + DataStore.Quote((Param(ds.Tables["QueryCondition"], "GroupCode") ?? "").Trim());
			DataTable list = Complete(Select("System_GroupInputList", sKey, "System_GroupInputList"), ControlColumns);
			const string sColumns = ColumnColumns + ";ColumnHidden=False;DataTableName=;FixRows=1;FixRowHeight=20";
			DataTable cols = new DataTable("System_GridList");
			foreach (DataRow dr in list.Select("ControlType='8'"))
			{
				DataTable grid = Complete(Select("System_Grid", "GridCode=" + DataStore.Quote(dr["GridStylesCode"].ToString().Trim()), "System_Grid"), GridColumns);
				if (grid.Rows.Count == 0) continue;
				DataTable c = Complete(Select("System_GridList", "GridCode=" + DataStore.Quote(grid.Rows[0]["GridCode"].ToString()), "System_GridList"),
					sColumns);
				foreach (DataRow r in c.Rows)
					foreach (string s in new[] { "DataTableName", "FixRows", "FixRowHeight" }) r[s] = grid.Rows[0][s];
				c.Columns.Add("ColumnOrderNo", typeof(int), "Convert(ColumnOrder,'System.Int32')");
				DataView dv = c.DefaultView;
				dv.Sort = "ColumnOrderNo";
				DataTable sorted = dv.ToTable();
				sorted.Columns.Remove("ColumnOrderNo");
				cols.Merge(sorted);
			}
			Complete(cols, sColumns);	//没有网格时表也带着列
			foreach (DataTable dt in new[] { list, cols })	//向导用 Select("ColumnHidden=false") 过滤
				foreach (string s in new[] { "ColumnHidden", "Visible" })
					if (dt.Columns.Contains(s))
					{
						DataColumn b = dt.Columns.Add(s + "_", typeof(bool));
						foreach (DataRow dr in dt.Rows) dr[b] = dr[s].ToString().Trim().Equals("True", StringComparison.OrdinalIgnoreCase);
						int i = dt.Columns[s].Ordinal;
						dt.Columns.Remove(s);
						b.ColumnName = s;
						b.SetOrdinal(i);
					}
			return Reply(list, cols);
		}
	}
}
