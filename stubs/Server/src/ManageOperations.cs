// Stand-in for the product's server: the designer's management screens beyond the generic entities, over the store
// tables System_MenuSet (MenuIndex, SysNumber, MenuCode, MenuName, ParentCode, CodeLevel, ...), System_CodeScheme
// (ItemCode, CodeScheme), System_UserRight (UserCode, Right), System_SystemException (ConstraintName, TableName,
// FieldName, Message), System_InterfaceInfo (InterfaceCode, ...) with System_InterfaceInfoList (InterfaceCode, RowNo,
// InOutFlag, DataTableName, FieldName, DataType, Description).
using System;
using System.Collections.Generic;
using System.Data;

namespace ZENLEREX.BR.SimulatorWebService
{
	public static partial class Operations
	{
		static DataTable Store(string sTable, string sColumns)
		{
			DataTable dt = DataStore.Table(sTable, true);
			foreach (string c in sColumns.Split(',')) if (!dt.Columns.Contains(c)) dt.Columns.Add(c);
			return dt;
		}

		static DataTable Needed(DataSet ds, string sTable)
		{
			DataTable dt = ds.Tables[sTable];
			if (dt == null || dt.Rows.Count == 0) throw new ServerException("DataError", "没有要保存的数据！");
			return dt;
		}

		public static DataSet GetCodeSchemeInfo(DataSet ds, Session session)
		{
			string sItem = Param(ds.Tables["QueryCondition"], "ItemCode") ?? "";
			Store("System_CodeScheme", "ItemCode,CodeScheme");
			return Reply(Select("System_CodeScheme", "ItemCode=" + DataStore.Quote(sItem), "ReturnTable"));
		}

		#region 系统菜单
		const string MenuColumns = "MenuIndex,SysNumber,MenuCode,MenuName,ParentCode,CodeLevel";

		/// <summary>A system's menu, parents before children, with EndFlag True for leaves.</summary>
		public static DataSet MenuSet_QueryAll(DataSet ds, Session session)
		{
			Store("System_MenuSet", MenuColumns);
			DataTable dt = Select("System_MenuSet", "SysNumber=" + DataStore.Quote(Param(ds.Tables["QueryCondition"], "SysNumber") ?? ""), "BaseSetDataTable");
			dt.Columns.Add("EndFlag");
			foreach (DataRow dr in dt.Rows)
				dr["EndFlag"] = (dt.Select("ParentCode=" + DataStore.Quote(dr["MenuCode"])).Length == 0).ToString();
			dt.DefaultView.Sort = "MenuCode";
			return Reply(dt.DefaultView.ToTable());
		}

		public static DataSet MenuSet_QueryOne(DataSet ds, Session session)
		{
			DataTable store = Store("System_MenuSet", MenuColumns);
			return Reply(Select("System_MenuSet", ConditionFilter(ds.Tables["QueryCondition"], store) ?? "1=0", "BaseSetDataTable"));
		}

		static DataSet MenuSave(DataSet ds, bool bInsert)
		{
			DataTable store = Store("System_MenuSet", MenuColumns);
			DataRow dr = Needed(ds, "BaseSetDataTable").Rows[0];
			string sCode = dr["MenuCode"].ToString().Trim(), sParent = dr.Table.Columns.Contains("ParentCode") ? dr["ParentCode"].ToString().Trim() : "";
			if (sCode == "") throw new ServerException("DataError", "菜单编码不能为空！");
			DataRow[] found = store.Select("MenuCode=" + DataStore.Quote(sCode));
			if (bInsert && found.Length > 0) throw new ServerException("DataRepeat", "编码[" + sCode + "]已经存在！");
			if (!bInsert && found.Length == 0) throw new ServerException("DataError", "此记录已被其他用户删除！");
			if (sParent != "" && store.Select("MenuCode=" + DataStore.Quote(sParent)).Length == 0)
				throw new ServerException("DataError", "上级菜单[" + sParent + "]不存在！");
			DataRow target = bInsert ? store.NewRow() : found[0];
			CopyInto(dr, target);
			if (bInsert)
			{
				int max = 0;
				foreach (DataRow r in store.Rows) if (r.RowState != DataRowState.Deleted) max = Math.Max(max, Int(r["MenuIndex"], 0));
				target["MenuIndex"] = (max + 1).ToString();
				store.Rows.Add(target);
			}
			DataStore.Save(store);
			return null;
		}

		public static DataSet MenuSet_Insert(DataSet ds, Session session) { return MenuSave(ds, true); }
		public static DataSet MenuSet_Update(DataSet ds, Session session) { return MenuSave(ds, false); }

		/// <summary>Deletes the menu and everything below it.</summary>
		public static DataSet MenuSet_Delete(DataSet ds, Session session)
		{
			DataTable store = Store("System_MenuSet", MenuColumns);
			DataRow[] rows = store.Select(ConditionFilter(ds.Tables["QueryCondition"], store) ?? "1=0");
			if (rows.Length == 0) throw new ServerException("DataError", "此记录已被其他用户删除！");
			string sCode = rows[0]["MenuCode"].ToString().Trim();
			foreach (DataRow dr in store.Select("MenuCode LIKE " + DataStore.Quote(sCode.Replace("[", "[[]").Replace("%", "[%]").Replace("*", "[*]") + "%"))) dr.Delete();
			DataStore.Save(store);
			return null;
		}

		/// <summary>New codes and parents of the whole tree after a move, keyed by MenuIndex.</summary>
		public static DataSet MenuSet_UpdateMove(DataSet ds, Session session)
		{
			DataTable store = Store("System_MenuSet", MenuColumns);
			var changes = new List<KeyValuePair<DataRow, DataRow>>();
			foreach (DataRow n in Needed(ds, "NodeTable").Rows)
			{
				DataRow[] r = store.Select("MenuIndex=" + DataStore.Quote(n["MenuIndex"].ToString().Trim()));
				if (r.Length > 0) changes.Add(new KeyValuePair<DataRow, DataRow>(r[0], n));
			}
			var level = new Dictionary<string, int>();
			foreach (var c in changes)
			{
				string sParent = c.Value["NewParentCode"].ToString().Trim(), sCode = c.Value["NewCode"].ToString().Trim();
				int l;
				level[sCode] = sParent == "" ? 1 : (level.TryGetValue(sParent, out l) ? l + 1 : Int(c.Key["CodeLevel"], 1));
				c.Key["MenuCode"] = sCode;
				c.Key["ParentCode"] = sParent;
				c.Key["CodeLevel"] = level[sCode].ToString();
			}
			DataStore.Save(store);
			return null;
		}

		public static DataSet MenuSet_AddRight(DataSet ds, Session session)
		{
			DataTable store = Store("System_UserRight", "UserCode,Right");
			foreach (DataRow dr in Needed(ds, "RightTable").Rows)
				if (store.Select("UserCode=" + DataStore.Quote(dr["UserCode"]) + " AND [Right]=" + DataStore.Quote(dr["Right"])).Length == 0)
					store.Rows.Add(dr["UserCode"].ToString(), dr["Right"].ToString());
			DataStore.Save(store);
			return null;
		}

		/// <summary>The user's right to the menu MenuIndex: a grant (MenuSet_AddRight) of its menu code.</summary>
		public static DataSet Security_Execute(DataSet ds, Session session)
		{
			string sIndex = In(ds, "InParameter", "MenuIndex").Trim(), sUser = In(ds, "InParameter", "UserCode").Trim();
			DataRow[] menu = Store("System_MenuSet", MenuColumns).Select("MenuIndex=" + DataStore.Quote(sIndex));
			DataTable rights = Store("System_UserRight", "UserCode,Right");
			if (menu.Length == 0 || rights.Select("UserCode=" + DataStore.Quote(sUser) + " AND [Right]=" + DataStore.Quote(menu[0]["MenuCode"].ToString().Trim())).Length == 0)
				throw new ServerException("NoRight", "您没有使用菜单[" + (menu.Length == 0 ? sIndex : menu[0]["MenuName"].ToString().Trim()) + "]的权限！");
			return null;
		}
		#endregion

		#region 数据库重复信息异常
		const string ExceptionColumns = "ConstraintName,TableName,FieldName,Message";

		public static DataSet SystemException_Query(DataSet ds, Session session)
		{
			DataTable store = Store("System_SystemException", ExceptionColumns);
			DataTable qc = ds.Tables["QueryCondition"];
			DataTable main = new DataTable("MainReturnTable");
			if (qc != null)
				foreach (DataRow dr in qc.Rows) { string f = dr["FieldName"].ToString().Trim(); if (f != "" && !main.Columns.Contains(f)) main.Columns.Add(f); }
			DataRow m = main.NewRow();
			if (qc != null) foreach (DataRow dr in qc.Rows) if (main.Columns.Contains(dr["FieldName"].ToString().Trim())) m[dr["FieldName"].ToString().Trim()] = dr["Value"];
			main.Rows.Add(m);
			DataTable list = Select("System_SystemException", ConditionFilter(qc, store), "SystemException");
			list.DefaultView.Sort = "ConstraintName";
			return Reply(main, list.DefaultView.ToTable());
		}

		/// <summary>Replaces the rows the query condition (MainReturnTable) selects with the grid's rows.</summary>
		public static DataSet SystemException_Save(DataSet ds, Session session)
		{
			DataTable store = Store("System_SystemException", ExceptionColumns);
			DataTable list = ds.Tables["SystemException"] ?? new DataTable();
			var names = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
			foreach (DataRow dr in list.Rows)
			{
				if (dr.RowState == DataRowState.Deleted) continue;
				string s = dr["ConstraintName"].ToString().Trim();
				if (s == "") throw new ServerException("DataError", "约束名称不能为空！");
				if (dr["Message"].ToString().Trim() == "") throw new ServerException("DataError", "约束[" + s + "]的提示信息不能为空！");
				if (!names.Add(s)) throw new ServerException("DataRepeat", "约束名称[" + s + "]重复！");
			}
			string sTable = In(ds, "MainReturnTable", "TableName").Trim();
			foreach (DataRow dr in store.Select(sTable == "" ? null : "TableName LIKE " + DataStore.Quote("%" + sTable + "%"))) dr.Delete();
			foreach (DataRow dr in store.Select())
				if (names.Contains(dr["ConstraintName"].ToString().Trim())) throw new ServerException("DataRepeat", "约束名称[" + dr["ConstraintName"] + "]已经存在！");
			foreach (DataRow dr in list.Rows) if (dr.RowState != DataRowState.Deleted) { DataRow n = store.NewRow(); CopyInto(dr, n); store.Rows.Add(n); }
			DataStore.Save(store);
			return null;
		}
		#endregion

		#region 接口信息
		const string InterfaceColumns = "InterfaceCode,InterfaceName,ObjectCode,Description";
		const string InterfaceListColumns = "InterfaceCode,RowNo,InOutFlag,DataTableName,FieldName,DataType,Description";

		public static DataSet InterfaceInfo_ConditionQuery(DataSet ds, Session session)
		{
			DataTable store = Store("System_InterfaceInfo", InterfaceColumns);
			return Reply(Select("System_InterfaceInfo", ConditionFilter(ds.Tables["QueryCondition"], store), "ReturnTable"));
		}

		public static DataSet InterfaceInfo_QueryOne(DataSet ds, Session session)
		{
			DataTable store = Store("System_InterfaceInfo", InterfaceColumns);
			Store("System_InterfaceInfoList", InterfaceListColumns);
			DataTable main = Select("System_InterfaceInfo", ConditionFilter(ds.Tables["QueryCondition"], store) ?? "1=0", "BillMainDataTable");
			string sCode = main.Rows.Count == 0 ? "" : main.Rows[0]["InterfaceCode"].ToString();
			DataTable list = Select("System_InterfaceInfoList", "InterfaceCode=" + DataStore.Quote(sCode), "InterfaceInfoList");
			var rows = new List<DataRow>(list.Select());
			rows.Sort((a, b) => Int(a["RowNo"], 0).CompareTo(Int(b["RowNo"], 0)));
			DataTable sorted = list.Clone();
			foreach (DataRow dr in rows) sorted.ImportRow(dr);
			return Reply(main, sorted);
		}

		static DataSet InterfaceSave(DataSet ds, bool bInsert)
		{
			DataTable store = Store("System_InterfaceInfo", InterfaceColumns), detail = Store("System_InterfaceInfoList", InterfaceListColumns);
			DataRow dr = Needed(ds, "BillMainDataTable").Rows[0];
			string sCode = dr["InterfaceCode"].ToString().Trim();
			if (sCode == "") throw new ServerException("DataError", "接口编码不能为空！");
			DataRow[] found = store.Select("InterfaceCode=" + DataStore.Quote(sCode));
			if (bInsert && found.Length > 0) throw new ServerException("DataRepeat", "编码[" + sCode + "]已经存在！");
			if (!bInsert && found.Length == 0) throw new ServerException("DataError", "此记录已被其他用户删除！");
			DataRow target = bInsert ? store.NewRow() : found[0];
			CopyInto(dr, target);
			if (bInsert) store.Rows.Add(target);
			foreach (DataRow r in detail.Select("InterfaceCode=" + DataStore.Quote(sCode))) r.Delete();
			int i = 0;
			DataTable list = ds.Tables["InterfaceInfoList"];
			if (list != null)
				foreach (DataRow r in list.Rows)
				{
					if (r.RowState == DataRowState.Deleted || (r.Table.Columns.Contains("FieldName") && r["FieldName"].ToString().Trim() == "")) continue;
					DataRow n = detail.NewRow();
					CopyInto(r, n);
					n["InterfaceCode"] = sCode;
					n["RowNo"] = (++i).ToString();
					detail.Rows.Add(n);
				}
			DataStore.Save(store);
			DataStore.Save(detail);
			return null;
		}

		public static DataSet InterfaceInfo_Insert(DataSet ds, Session session) { return InterfaceSave(ds, true); }
		public static DataSet InterfaceInfo_Update(DataSet ds, Session session) { return InterfaceSave(ds, false); }

		public static DataSet InterfaceInfo_Delete(DataSet ds, Session session)
		{
			DataTable store = Store("System_InterfaceInfo", InterfaceColumns), detail = Store("System_InterfaceInfoList", InterfaceListColumns);
			DataRow[] rows = store.Select(ConditionFilter(ds.Tables["QueryCondition"], store) ?? "1=0");
			if (rows.Length == 0) throw new ServerException("DataError", "此记录已被其他用户删除！");
			foreach (DataRow dr in rows)
			{
				foreach (DataRow r in detail.Select("InterfaceCode=" + DataStore.Quote(dr["InterfaceCode"]))) r.Delete();
				dr.Delete();
			}
			DataStore.Save(store);
			DataStore.Save(detail);
			return null;
		}

		/// <summary>The store's tables as table TablesViews (Name).</summary>
		public static DataSet InterfaceInfo_GetTablesAndViews(DataSet ds, Session session)
		{
			DataTable dt = new DataTable("TablesViews");
			dt.Columns.Add("Name");
			var names = new List<string>();
			foreach (DataTable t in DataStore.Set.Tables) names.Add(t.TableName);
			names.Sort(StringComparer.OrdinalIgnoreCase);
			foreach (string s in names) dt.Rows.Add(s);
			return Reply(dt);
		}

		/// <summary>One empty table per requested name, with the store table's columns.</summary>
		public static DataSet InterfaceInfo_GetTableStructure(DataSet ds, Session session)
		{
			DataSet reply = new DataSet("NewDataSet");
			foreach (DataRow dr in Needed(ds, "TablesViews").Rows)
			{
				string s = dr["Name"].ToString().Trim();
				DataTable t = DataStore.Table(s);
				if (t == null) throw new ServerException("DataError", "数据表[" + s + "]不存在！");
				if (!reply.Tables.Contains(s)) { DataTable c = t.Clone(); c.TableName = s; reply.Tables.Add(c); }
			}
			return reply;
		}
		#endregion
	}
}
