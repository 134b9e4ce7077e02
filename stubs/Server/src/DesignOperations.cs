// Stand-in for the product's server: the form designer's design-surface operations (007 FrmMain, FrmEdit,
// FrmGruopInputListEdit, GridEdit/GridListEdit from the surface, FrmExpressionEdit, FrmCopyGroup) over the store
// tables System_GroupInput, System_GroupInputList, System_Grid, System_GridList and System_Expression
// (GroupInputCode, ItemID, ColumnId, Code, Expression).
using System;
using System.Collections.Generic;
using System.Data;

namespace ZENLEREX.BR.SimulatorWebService
{
	public static partial class Operations
	{
		static DataTable Store(string sTable, params string[] columns)
		{
			DataTable dt = DataStore.Table(sTable, true);
			foreach (string c in columns) if (!dt.Columns.Contains(c)) dt.Columns.Add(c);
			return dt;
		}

		static string Key(params string[] nameValue)
		{
			var parts = new List<string>();
			for (int i = 0; i < nameValue.Length; i += 2) parts.Add("[" + nameValue[i] + "]=" + DataStore.Quote(nameValue[i + 1].Trim()));
			return string.Join(" AND ", parts);
		}

		/// <summary>保存: positions, sizes, fonts of the controls (GroupInputList), screen size and lock (GroupInput),
		/// grid column order and width (Grid); any of the three tables may be absent. Unknown ItemIDs (handles, inner
		/// parts of composite controls) are skipped.</summary>
		public static DataSet GroupInput_SavePositionOperation(DataSet ds, Session session)
		{
			DataTable t = ds.Tables["GroupInput"];
			if (t != null && t.Rows.Count > 0)
			{
				DataTable store = Store("System_GroupInput", "FormWidth", "FormHeight", "LockControl");
				foreach (DataRow dr in t.Rows)
					foreach (DataRow s in store.Select(Key("GroupInputCode", dr["GroupInputCode"].ToString())))
						foreach (string c in new[] { "FormWidth", "FormHeight", "LockControl" })
							if (t.Columns.Contains(c)) s[c] = dr[c].ToString().Trim();
				DataStore.Save(store);
			}
			t = ds.Tables["GroupInputList"];
			if (t != null && t.Rows.Count > 0)
			{
				string[] cols = { "ItemHeight", "ItemWidth", "ItemTop", "ItemLeft", "FontName", "FontSize", "FontBold" };
				DataTable store = Store("System_GroupInputList", cols);
				foreach (DataRow dr in t.Rows)
				{
					if (dr["ItemID"].ToString().Trim() == "") continue;
					foreach (DataRow s in store.Select(Key("GroupInputCode", dr["GroupInputCode"].ToString(), "ItemID", dr["ItemID"].ToString())))
						foreach (string c in cols)
							if (t.Columns.Contains(c)) s[c] = dr[c].ToString().Trim();
				}
				DataStore.Save(store);
			}
			t = ds.Tables["Grid"];
			if (t != null && t.Rows.Count > 0)
			{
				DataTable store = Store("System_GridList", "ColumnOrder", "Columnwidth");
				foreach (DataRow dr in t.Rows)
					foreach (DataRow s in store.Select(Key("GridCode", dr["GridCode"].ToString(), "ColumnId", dr["ColumnId"].ToString())))
					{
						s["ColumnOrder"] = dr["ColumnOrder"].ToString().Trim();
						s["Columnwidth"] = dr["ColumnWidth"].ToString().Trim();
					}
				DataStore.Save(store);
			}
			return null;
		}

		/// <summary>A control row with every column the designer parses (bools as True/False).</summary>
		public static DataSet GroupInputList_QueryOneOperation(DataSet ds, Session session)
		{
			DataTable store = DataStore.Table("System_GroupInputList");
			return Reply(Complete(Select("System_GroupInputList", ConditionFilter(ds.Tables["QueryCondition"], store), "BaseSetDataTable"), ControlColumns));
		}

		/// <summary>A grid style header shaped like StylesInfo's BillGrid (GridInput.StylesData).</summary>
		public static DataSet Grid_QueryOneOperation(DataSet ds, Session session)
		{
			DataTable store = DataStore.Table("System_Grid");
			return Reply(Complete(Select("System_Grid", ConditionFilter(ds.Tables["QueryCondition"], store), "BaseSetDataTable"), GridColumns));
		}

		/// <summary>A grid column shaped, column for column, like StylesInfo's BillGridList: GridListEdit copies it
		/// by position into GridInput.StylesDataColmns.</summary>
		public static DataSet GridList_QueryOneOperation(DataSet ds, Session session)
		{
			DataTable qc = ds.Tables["QueryCondition"];
			string sGrid = Param(qc, "GridCode"), sColumn = Param(qc, "ColumnId");
			if (sGrid == null || DataStore.Table("System_Grid") == null || DataStore.Table("System_Grid").Select(Key("GridCode", sGrid)).Length == 0)
				return Reply(Select("System_GridList", ConditionFilter(qc, DataStore.Table("System_GridList")), "BaseSetDataTable"));
			DataTable cols = GridStyle(sGrid, "BillGrid", session)[1];
			cols.TableName = "BaseSetDataTable";
			foreach (DataRow dr in cols.Select())
				if (sColumn != null && dr["ColumnId"].ToString().Trim() != sColumn.Trim()) cols.Rows.Remove(dr);
			return Reply(cols);
		}

		/// <summary>Deletes a screen with its controls and expressions, and the grid styles only it uses.</summary>
		public static DataSet FrmDesign_DelGroup(DataSet ds, Session session)
		{
			string sCode = In(ds, "QueryCondition", "GroupInputCode").Trim();
			DataTable head = DataStore.Table("System_GroupInput");
			if (sCode == "" || head == null || head.Select(Key("GroupInputCode", sCode)).Length == 0)
				throw new ServerException("DataError", "功能点[" + sCode + "]不存在！");
			DataTable list = Store("System_GroupInputList", "GridStylesCode");
			var grids = new List<string>();
			foreach (DataRow dr in list.Select(Key("GroupInputCode", sCode)))
			{
				string g = dr["GridStylesCode"].ToString().Trim();
				if (g != "") grids.Add(g);
				dr.Delete();
			}
			foreach (DataRow dr in head.Select(Key("GroupInputCode", sCode))) dr.Delete();
			foreach (string g in grids)
			{
				if (list.Select(Key("GridStylesCode", g)).Length > 0) continue;
				foreach (string t in new[] { "System_Grid", "System_GridList" })
				{
					DataTable dt = DataStore.Table(t);
					if (dt == null) continue;
					foreach (DataRow dr in dt.Select(Key("GridCode", g))) dr.Delete();
					DataStore.Save(dt);
				}
			}
			DataTable expr = DataStore.Table("System_Expression");
			if (expr != null)
			{
				foreach (DataRow dr in expr.Select(Key("GroupInputCode", sCode))) dr.Delete();
				DataStore.Save(expr);
			}
			DataStore.Save(list);
			DataStore.Save(head);
			return null;
		}

		static string Prefixed(string sCode, string sSource, string sTarget)
		{
			return sCode.StartsWith(sSource, StringComparison.Ordinal) ? sTarget + sCode.Substring(sSource.Length) : null;
		}

		static void CopyRows(DataTable dt, string sFilter, string sColumn, string sValue)
		{
			foreach (DataRow dr in dt.Select(sFilter))
			{
				DataRow n = dt.NewRow();
				n.ItemArray = dr.ItemArray;
				n[sColumn] = sValue;
				dt.Rows.Add(n);
			}
		}

		/// <summary>复制组: copies screen GroupInputCode to the code made by putting TargetCode in place of the prefix
		/// SourceCode, named TargetName in system TargetSys, with its controls and expressions; grid styles whose code
		/// starts with SourceCode are copied the same way.</summary>
		public static DataSet CopyInfo_CopyGroup(DataSet ds, Session session)
		{
			Func<string, string> v = c => In(ds, "BaseSetDataTable", c).Trim();
			string sCode = v("GroupInputCode"), sSource = v("SourceCode"), sTarget = v("TargetCode"), sSys = v("TargetSys");
			DataTable head = Store("System_GroupInput", "SystemCode", "GroupInputName");
			if (head.Select(Key("GroupInputCode", sCode)).Length == 0) throw new ServerException("DataError", "源组[" + sCode + "]不存在！");
			string sNew = Prefixed(sCode, sSource, sTarget);
			if (sNew == null) throw new ServerException("DataError", "组编码[" + sCode + "]不以源组编码前缀[" + sSource + "]开头！");
			if (sNew == sCode || head.Select(Key("GroupInputCode", sNew)).Length > 0) throw new ServerException("DataRepeat", "编码[" + sNew + "]已经存在！");
			DataTable sys = DataStore.Table("System_System");
			if (sys == null || sys.Select(Key("SystemCode", sSys)).Length == 0) throw new ServerException("DataError", "系统[" + sSys + "]不存在！");
			CopyRows(head, Key("GroupInputCode", sCode), "GroupInputCode", sNew);
			DataRow h = head.Select(Key("GroupInputCode", sNew))[0];
			h["SystemCode"] = sSys;
			h["GroupInputName"] = v("TargetName");
			DataTable list = Store("System_GroupInputList", "GridStylesCode");
			CopyRows(list, Key("GroupInputCode", sCode), "GroupInputCode", sNew);
			DataTable grid = Store("System_Grid"), cols = Store("System_GridList");
			foreach (DataRow dr in list.Select(Key("GroupInputCode", sNew)))
			{
				string g = dr["GridStylesCode"].ToString().Trim(), gNew = g == "" ? null : Prefixed(g, sSource, sTarget);
				if (gNew == null || gNew == g) continue;
				dr["GridStylesCode"] = gNew;
				if (grid.Columns.Contains("GridCode") && grid.Select(Key("GridCode", gNew)).Length == 0)
				{
					CopyRows(grid, Key("GridCode", g), "GridCode", gNew);
					if (cols.Columns.Contains("GridCode")) CopyRows(cols, Key("GridCode", g), "GridCode", gNew);
				}
			}
			DataTable expr = DataStore.Table("System_Expression");
			if (expr != null && expr.Columns.Contains("GroupInputCode"))
			{
				CopyRows(expr, Key("GroupInputCode", sCode), "GroupInputCode", sNew);
				DataStore.Save(expr);
			}
			DataStore.Save(grid);
			DataStore.Save(cols);
			DataStore.Save(list);
			DataStore.Save(head);
			return null;
		}

		/// <summary>The expression of a field or grid column (QueryCondition GroupInputCode, ItemID[, ColumnId]).</summary>
		public static DataSet Expression_QueryOneOperation(DataSet ds, Session session)
		{
			DataTable store = Store("System_Expression", "GroupInputCode", "ItemID", "ColumnId", "Code", "Expression");
			DataTable qc = ds.Tables["QueryCondition"];
			string f = Key("GroupInputCode", Param(qc, "GroupInputCode") ?? "", "ItemID", Param(qc, "ItemID") ?? "", "ColumnId", Param(qc, "ColumnId") ?? "");
			return Reply(Select("System_Expression", f, "BaseSetDataTable"));
		}

		/// <summary>Stores (insert or replace) an expression and gives its code to the field (GroupInputList) or the
		/// grid column (GridList of the grid's style) it belongs to.</summary>
		public static DataSet Expression_InsertOperation(DataSet ds, Session session)
		{
			DataTable data = ds.Tables["BaseSetDataTable"];
			if (data == null || data.Rows.Count == 0) throw new ServerException("DataError", "没有要保存的数据！");
			DataRow dr = data.Rows[0];
			Func<string, string> v = c => data.Columns.Contains(c) ? dr[c].ToString().Trim() : "";
			string sGroup = v("GroupInputCode"), sItem = v("ItemID"), sColumn = v("ColumnId"), sCode = v("Code");
			DataTable list = Store("System_GroupInputList", "ExpressionCode", "GridStylesCode");
			DataRow[] owner = list.Select(Key("GroupInputCode", sGroup, "ItemID", sItem));
			if (owner.Length == 0) throw new ServerException("DataError", "控件[" + sGroup + "." + sItem + "]不存在！");
			DataTable store = Store("System_Expression", "GroupInputCode", "ItemID", "ColumnId", "Code", "Expression");
			DataRow[] found = store.Select(Key("GroupInputCode", sGroup, "ItemID", sItem, "ColumnId", sColumn));
			DataRow row = found.Length > 0 ? found[0] : store.NewRow();
			CopyInto(dr, row);
			row["ColumnId"] = sColumn;
			if (found.Length == 0) store.Rows.Add(row);
			if (sColumn == "") owner[0]["ExpressionCode"] = sCode;
			else
			{
				DataTable cols = Store("System_GridList", "ExpressionCode");
				foreach (DataRow c in cols.Select(Key("GridCode", owner[0]["GridStylesCode"].ToString(), "ColumnId", sColumn))) c["ExpressionCode"] = sCode;
				DataStore.Save(cols);
			}
			DataStore.Save(store);
			DataStore.Save(list);
			return null;
		}
	}
}
