// Stand-in for the product's server business layer: Execute dispatches on InOperation.ObjectCode.
// An operation is a public static method of this (partial) class named like the ObjectCode, taking
// (DataSet request, Session session) and returning the reply tables; it throws ServerException to answer false.
// Codes <Entity>_ConditionQuery|QueryOne|Insert|Update|Delete Operation without their own method go to the
// generic entity handler over store table System_<Entity> (keys in Keys). Other areas add their operations
// in their own files here as "partial class Operations".
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Reflection;
using System.Text.RegularExpressions;

namespace ZENLEREX.BR.SimulatorWebService
{
	public class ServerException : Exception
	{
		public string Code;
		public DataTable[] More;
		public ServerException(string sCode, string sMessage, params DataTable[] more) : base(sMessage) { Code = sCode; More = more; }
	}

	public static partial class Operations
	{
		/// <summary>Key columns of the entities the generic handler serves (default: [Entity+"Code"]).</summary>
		public static readonly Dictionary<string, string[]> Keys = new Dictionary<string, string[]>(StringComparer.OrdinalIgnoreCase)
		{
			{ "Object", new[] { "ObjectCode" } }, { "ComboBox", new[] { "HelpCode" } }, { "GroupInput", new[] { "GroupInputCode" } },
			{ "GroupInputList", new[] { "GroupInputCode", "ItemID" } }, { "Grid", new[] { "GridCode" } },
			{ "GridList", new[] { "GridCode", "ColumnId" } }, { "Help", new[] { "HelpCode" } }, { "Judge", new[] { "JudgeCode" } },
		};
		static readonly Regex GenericCode = new Regex(@"^(\w+?)_(ConditionQueryCom|ConditionQuery|QueryOne|Insert|Update|Delete)Operation$");
		static readonly Regex RawFilter = new Regex(@"^\s*\(*\s*(\[?[A-Za-z_][\w.]*\]?|\d+)\s*(=|<>|>=|<=|<|>|\s+like\s+|\s+in\s*\()", RegexOptions.IgnoreCase);

		public static bool Execute(DataSet inDataSet, Session session, out DataSet outDataSet)
		{
			try
			{
				string sCode = In(inDataSet, "InOperation", "ObjectCode").Trim();
				MethodInfo mi = typeof(Operations).GetMethod(sCode, BindingFlags.Public | BindingFlags.Static | BindingFlags.IgnoreCase, null, new[] { typeof(DataSet), typeof(Session) }, null);
				Match m = GenericCode.Match(sCode);
				lock (DataStore.SyncRoot)
				{
					if (mi != null) outDataSet = (DataSet)mi.Invoke(null, new object[] { inDataSet, session });
					else if (m.Success) outDataSet = Generic(m.Groups[1].Value, m.Groups[2].Value, inDataSet);
					else throw new ServerException("UnknownOperation", "服务器不支持此操作[" + sCode + "]！");
				}
				if (outDataSet == null) outDataSet = new DataSet();
				return true;
			}
			catch (Exception ex)
			{
				if (ex is TargetInvocationException && ex.InnerException != null) ex = ex.InnerException;
				ServerException se = ex as ServerException;
				outDataSet = se == null ? Error("ServerError", ex.Message) : Error(se.Code, se.Message, se.More);
				return false;
			}
		}

		#region helpers
		/// <summary>A failure reply: table Exception (Code, Message) first.</summary>
		public static DataSet Error(string sCode, string sMessage, params DataTable[] more)
		{
			DataTable dt = new DataTable("Exception");
			dt.Columns.Add("Code");
			dt.Columns.Add("Message");
			dt.Rows.Add(sCode, sMessage);
			DataSet ds = Reply(dt);
			foreach (DataTable t in more) ds.Tables.Add(t);
			return ds;
		}

		public static DataSet Reply(params DataTable[] tables)
		{
			DataSet ds = new DataSet("NewDataSet");
			foreach (DataTable dt in tables) ds.Tables.Add(dt);
			return ds;
		}

		/// <summary>First-row value of a request table, "" when absent.</summary>
		public static string In(DataSet ds, string sTable, string sColumn)
		{
			DataTable dt = ds == null ? null : ds.Tables[sTable];
			if (dt == null || dt.Rows.Count == 0 || !dt.Columns.Contains(sColumn)) return "";
			return dt.Rows[0][sColumn].ToString();
		}

		/// <summary>Value of the Name/Value row named sName of the table, null when absent.</summary>
		public static string Param(DataTable dt, string sName)
		{
			if (dt != null)
				foreach (DataRow dr in dt.Rows)
					if (dr["Name"].ToString() == sName) return dr["Value"].ToString();
			return null;
		}

		/// <summary>A copy, named sReplyName, of the store table's rows matching the filter (all rows when null).</summary>
		public static DataTable Select(string sTable, string sFilter, string sReplyName, params string[] columns)
		{
			if (columns.Length > 0)
			{
				DataTable all = Select(sTable, sFilter, sReplyName);
				foreach (string c in columns) if (!all.Columns.Contains(c)) all.Columns.Add(c);
				return all.DefaultView.ToTable(sReplyName, false, columns);
			}
			DataTable src = DataStore.Table(sTable);
			DataTable dt = src == null ? new DataTable() : src.Clone();
			dt.TableName = sReplyName;
			DataRow[] rows;
			try { rows = src == null ? new DataRow[0] : src.Select(string.IsNullOrEmpty(sFilter) ? null : sFilter); }
			catch (EvaluateException ex) when (ex.Message.StartsWith("Cannot find column")) { rows = new DataRow[0]; } // no row holds that field
			foreach (DataRow dr in rows) dt.ImportRow(dr);
			return dt;
		}

		public static string Setting(string sItem)
		{
			DataTable dt = DataStore.Table("System_Setting");
			if (dt == null) return null;
			DataRow[] r = dt.Select("ItemCode=" + DataStore.Quote(sItem));
			return r.Length > 0 ? r[0]["ItemValue"].ToString() : null;
		}

		/// <summary>A user may use a company when System_UserCo lists it for him, or lists nothing for him.</summary>
		public static bool UserHasCompany(string sUser, string sCo)
		{
			DataTable dt = DataStore.Table("System_UserCo");
			if (dt == null || dt.Select("UserCode=" + DataStore.Quote(sUser)).Length == 0) return true;
			return dt.Select("UserCode=" + DataStore.Quote(sUser) + " AND CoFrameworkCode=" + DataStore.Quote(sCo)).Length > 0;
		}

		/// <summary>Select filter from a QueryCondition table: Name/Value rows (AND of Name=Value) or the condition-dialog
		/// shape (FieldName, DataType, QueryConnectionType; empty values skipped). A value that is itself filter text
		/// (e.g. "SystemCode='A' or SystemCode='B'") is used as it is.</summary>
		public static string ConditionFilter(DataTable qc, DataTable target)
		{
			var parts = new List<string>();
			if (qc == null) return null;
			bool full = qc.Columns.Contains("FieldName");
			foreach (DataRow dr in qc.Rows)
			{
				string v = dr["Value"].ToString().Trim();
				string f = full ? dr["FieldName"].ToString().Trim() : dr["Name"].ToString().Trim();
				if (f == "") f = dr["Name"].ToString().Trim();
				f = f.Substring(f.LastIndexOf('.') + 1);
				if ((v == "" && full) || f == "") continue;
				if (RawFilter.IsMatch(v)) { parts.Add("(" + v + ")"); continue; }
				if (target == null || !target.Columns.Contains(f)) { if (!full) parts.Add("1=0"); continue; }
				string col = "[" + f + "]", op = full ? dr["QueryConnectionType"].ToString() : "1";
				if (op == "3") parts.Add(col + ">=" + DataStore.Quote(v));
				else if (op == "4") parts.Add(col + "<=" + DataStore.Quote(v));
				else if (op == "1" || (full && dr["DataType"].ToString() != "0" && dr["DataType"].ToString() != ""))
					parts.Add(col + "=" + DataStore.Quote(v));
				else parts.Add(col + " LIKE " + DataStore.Quote("%" + Regex.Replace(v, @"[\*%\[\]]", "[$0]") + "%"));
			}
			return parts.Count == 0 ? null : string.Join(" AND ", parts);
		}

		/// <summary>Pages the table when the request asks for it (InOperation.PaginationOperation="True") and
		/// returns the PaginationInfo table, else null.</summary>
		public static DataTable Paginate(DataSet inDataSet, DataTable dt)
		{
			if (!In(inDataSet, "InOperation", "PaginationOperation").Equals("True", StringComparison.OrdinalIgnoreCase)) return null;
			int rows, page, all = dt.Rows.Count;
			if (!int.TryParse(In(inDataSet, "InOperation", "Rows"), out rows) || rows <= 0) rows = 20;
			if (!int.TryParse(In(inDataSet, "InOperation", "Page"), out page)) page = 1;
			int allPage = Math.Max(1, (all + rows - 1) / rows);
			page = Math.Min(Math.Max(page, 1), allPage);
			for (int i = all - 1; i >= 0; i--)
				if (i < (page - 1) * rows || i >= page * rows) dt.Rows.RemoveAt(i);
			DataTable p = new DataTable("PaginationInfo");
			foreach (string c in new[] { "Page", "AllPage", "AllRows", "BeginRow", "EndRow" }) p.Columns.Add(c);
			p.Rows.Add(page, allPage, all, all == 0 ? 0 : (page - 1) * rows + 1, Math.Min(page * rows, all));
			return p;
		}

		static string[] KeysOf(string sEntity)
		{
			string[] k;
			return Keys.TryGetValue(sEntity, out k) ? k : new[] { sEntity + "Code" };
		}

		static DataRow[] FindByKeys(DataTable store, DataRow dr, string[] keys)
		{
			var parts = new List<string>();
			foreach (string k in keys)
			{
				if (!dr.Table.Columns.Contains(k) || !store.Columns.Contains(k)) throw new ServerException("KeyError", "缺少关键字[" + k + "]！");
				parts.Add("[" + k + "]=" + DataStore.Quote(dr[k].ToString().Trim()));
			}
			return store.Select(string.Join(" AND ", parts));
		}

		/// <summary>Copies the request row's columns into the store row, adding columns the store lacks.</summary>
		public static void CopyInto(DataRow from, DataRow to)
		{
			foreach (DataColumn c in from.Table.Columns)
			{
				if (!to.Table.Columns.Contains(c.ColumnName)) to.Table.Columns.Add(c.ColumnName);
				DataColumn t = to.Table.Columns[c.ColumnName];
				object v = from[c];
				to[t] = v == DBNull.Value || t.DataType == typeof(string) ? (v == DBNull.Value ? (object)DBNull.Value : Convert.ToString(v, CultureInfo.InvariantCulture).Trim()) : Convert.ChangeType(v, t.DataType, CultureInfo.InvariantCulture);
			}
		}
		#endregion

		#region generic entity operations
		static DataSet Generic(string sEntity, string sVerb, DataSet ds)
		{
			string sTable = "System_" + sEntity;
			string[] keys = KeysOf(sEntity);
			DataTable store = DataStore.Table(sTable, sVerb == "Insert");
			switch (sVerb)
			{
				case "Insert":
				case "Update":
					DataTable data = ds.Tables["BaseSetDataTable"];
					if (data == null || data.Rows.Count == 0) throw new ServerException("DataError", "没有要保存的数据！");
					if (store == null) throw new ServerException("DataError", "数据表[" + sTable + "]不存在！");
					foreach (DataRow dr in data.Rows)
					{
						if (store.Columns.Count == 0) foreach (DataColumn c in data.Columns) store.Columns.Add(c.ColumnName);
						DataRow[] found = FindByKeys(store, dr, keys);
						foreach (string k in keys) if (dr[k].ToString().Trim() == "") throw new ServerException("DataError", "关键字[" + k + "]不能为空！");
						if (sVerb == "Insert" && found.Length > 0) throw new ServerException("DataRepeat", "编码[" + dr[keys[keys.Length - 1]].ToString().Trim() + "]已经存在！");
						if (sVerb == "Update" && found.Length == 0) throw new ServerException("DataError", "此记录已被其他用户删除！");
						if (sVerb == "Insert") { DataRow n = store.NewRow(); CopyInto(dr, n); store.Rows.Add(n); }
						else CopyInto(dr, found[0]);
					}
					DataStore.Save(store);
					return null;
				case "Delete":
					if (store == null) return null;
					DataTable qc = ds.Tables["QueryCondition"];
					if (qc == null || qc.Rows.Count == 0) throw new ServerException("DataError", "没有删除条件！");
					foreach (DataRow dr in store.Select(ConditionFilter(qc, store) ?? "1=0")) dr.Delete();
					DataStore.Save(store);
					return null;
				default:
					DataTable result = Select(sTable, ConditionFilter(ds.Tables["QueryCondition"], store), "BaseSetDataTable");
					DataTable page = Paginate(ds, result);
					return page == null ? Reply(result) : Reply(result, page);
			}
		}
		#endregion
	}
}
