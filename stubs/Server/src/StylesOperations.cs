// Stand-in for the product's server: layouts (StylesInfo), look-ups (Consult_*), validity checks, user grid
// layouts and the start-up look-ups, over the store tables
//   System_GroupInput (a screen, key GroupInputCode), System_GroupInputList (its controls, parents before children),
//   System_Grid / System_GridList (grid styles, key GridCode / GridCode+ColumnId, ColumnOrder), System_ComboBoxItem
//   (HelpCode, Name, Value: combo lists), System_Expression (GroupInputCode, ...), System_Help (HelpCode, HelpType,
//   Pagination, ObjectCode, HelpName, ColumnId, GridCode, DataTable, DataFilter, TreeTable, TreeGridConnectCode),
//   System_Judge (JudgeCode, DataTable, DataFilter, ErrorMessage), System_JudgeReturnObject (JudgeCode, ObjectName,
//   DataField), System_UserGridInfo, System_System (SystemCode, SystemName), System_AccInformation (ItemCode, ItemValue).
// DataFilter is DataTable.Select text in which {Name} is replaced by the request's InParameter value of Name.
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;

namespace ZENLEREX.BR.SimulatorWebService
{
	public static partial class Operations
	{
		// Columns the client parses, with their defaults: "True"/"False" marks a bool column (1/0 become True/False),
		// a number a numeric one (empty gets the default).
		const string ScreenColumns = "GroupInputName=;FormWidth=400;FormHeight=300;TypeCode=1;DefaultFocus=;LocationFocus=False;LockControl=False;HelpKeyword=;ServerQueryOperationObjectCode=";
		const string ControlColumns = "ControlType=3;ItemID=;ItemName=;ItemTop=0;ItemLeft=0;ItemWidth=100;ItemHeight=21;DataType=0;Anchor=0;Inputlength=0;InputIntlength=9;InputDeciLength=0;QueryConnectionType=0;MaxLimit=0;Minlimit=0;"
			+ "HelpFlag=False;NotAllowEmptyType=False;Visible=True;StateUpdate=False;StateAdd=False;StateBrowse=False;NotAutoCreated=False;Multiline=False;ReturnNull=False;InputAllChar=False;ReturnData=False;ReadOnly=False;CopyData=False;InsertEmptyRow=False;InsertPeriod=False;ReferenceMerge=False;Positive=False;ShowValidityMessage=False;ZeroClear=False;Resume=False;YearAndPeriod=False;ShowDefaultValue=False;FontBold=False;"
			+ "FontSize=9;MaxValue=0;MinValue=0;HelpCode=;JudgeCode=;ExpressionCode=;FieldName=;ReferenceFieldName=;MoveFocus=;DefaultValue=;FontName=宋体;GridStylesCode=;ErrorMessageName=;Parent=;HelpSql=;JudgeSql=";
		const string GridColumns = "GridCode=;DataTableName=;SumLabel=;FixRowHeight=20;DataRowHeight=18;FixRows=1;KeepDataRows=0;FrozenColmns=0;ShowSum=False;ShowDelete=False;ShowInsert=False;ShowSelectionRow=False;ShowErrMessage=False;ShowFixedRowInput=False";
		const string ColumnColumns = "GridCode=;ColumnId=;FieldsName=;HeaderText1=;HeaderText2=;HeaderText3=;ColumnOrder=0;Columnwidth=100;EditFlag=False;ColumnSum=False;NotAllowEmptyType=False;IdColumn=False;ReturnNull=False;Positive=False;CopyData=True;ReturnData=True;ReturnClientData=True;RepeatValidity=False;HelpFlag=False;DataType=0;ColumnAlignment=0;ColumnFormat=False;ColumnSumOperation=False;InputLength=0;InputIntLength=0;InputDeciLength=0;MaxLimit=0;MinLimit=0;MaxValue=0;MinValue=0";

		/// <summary>Adds the missing columns of the spec and fills empty or 1/0 values as the client parses them.</summary>
		static DataTable Complete(DataTable dt, string spec)
		{
			foreach (string item in spec.Split(';'))
			{
				string[] p = item.Split('=');
				string c = p[0], def = p[1];
				if (!dt.Columns.Contains(c)) dt.Columns.Add(c);
				if (dt.Columns[c].DataType != typeof(string)) continue;
				bool isBool = def == "True" || def == "False";
				decimal d;
				bool isNum = decimal.TryParse(def, NumberStyles.Number, CultureInfo.InvariantCulture, out d);
				foreach (DataRow dr in dt.Rows)
				{
					string v = dr[c].ToString().Trim();
					if (isBool) dr[c] = v == "" ? def : (v == "1" || v.Equals("true", StringComparison.OrdinalIgnoreCase)).ToString();
					else if (isNum && v == "") dr[c] = def;
				}
			}
			return dt;
		}

		static void Retype(DataTable dt, string sColumn, Type t)
		{
			if (!dt.Columns.Contains(sColumn) || dt.Columns[sColumn].DataType == t) return;
			DataColumn old = dt.Columns[sColumn];
			old.ColumnName = sColumn + "_old";
			DataColumn n = dt.Columns.Add(sColumn, t);
			n.SetOrdinal(old.Ordinal);
			foreach (DataRow dr in dt.Rows)
			{
				string v = dr[old].ToString().Trim();
				if (v != "") dr[n] = t == typeof(bool) ? (object)(v == "1" || v.Equals("true", StringComparison.OrdinalIgnoreCase)) : Convert.ChangeType(v, t, CultureInfo.InvariantCulture);
			}
			dt.Columns.Remove(old);
		}

		static int Int(object o, int def)
		{
			int i;
			return int.TryParse(Convert.ToString(o), out i) ? i : def;
		}

		/// <summary>Grid style sGridCode as tables sName (header) and sName+"List" (columns ordered, with the
		/// session user's saved order, width and hidden flags).</summary>
		public static DataTable[] GridStyle(string sGridCode, string sName, Session session)
		{
			DataTable grid = Complete(Select("System_Grid", "GridCode=" + DataStore.Quote(sGridCode), sName), GridColumns);
			if (grid.Rows.Count == 0) throw new ServerException("StylesError", "网格样式[" + sGridCode + "]不存在！");
			DataTable cols = Complete(Select("System_GridList", "GridCode=" + DataStore.Quote(sGridCode), sName + "List"), ColumnColumns);
			if (!cols.Columns.Contains("ColumnHidden")) cols.Columns.Add("ColumnHidden");
			Retype(cols, "ColumnHidden", typeof(bool));
			foreach (DataRow dr in cols.Rows) if (dr["ColumnHidden"] == DBNull.Value) dr["ColumnHidden"] = false;
			cols.Columns.Add("UserColumnHidden", typeof(bool));
			DataTable user = Select("System_UserGridInfo", "GridCode=" + DataStore.Quote(sGridCode) + " AND UserCode=" + DataStore.Quote(session == null ? "" : session.UserCode), "u");
			foreach (DataRow dr in cols.Rows)
			{
				DataRow[] u = user.Rows.Count == 0 ? new DataRow[0] : user.Select("ColumnID=" + DataStore.Quote(dr["ColumnId"]));
				if (u.Length == 0) continue;
				dr["UserColumnHidden"] = u[0]["UserColumnHidden"].ToString() == "1";
				dr["ColumnOrder"] = u[0]["UserColumnOrder"];
				dr["Columnwidth"] = u[0]["UserColumnWidth"];
			}
			var rows = new List<DataRow>(cols.Select());
			rows.Sort((a, b) => Int(a["ColumnOrder"], 0).CompareTo(Int(b["ColumnOrder"], 0)));
			DataTable sorted = cols.Clone();
			foreach (DataRow dr in rows) sorted.ImportRow(dr);
			return new[] { grid, sorted };
		}

		/// <summary>Screen layout (StylesType 0) or grid style (1) named by InParameter.StylesCode.</summary>
		public static DataSet StylesInfo(DataSet ds, Session session)
		{
			string sCode = In(ds, "InParameter", "StylesCode").Trim();
			string sName = In(ds, "InParameter", "ReturnDataTableName").Trim();
			if (In(ds, "InParameter", "StylesType").Trim() == "1")
				return Reply(GridStyle(sCode, sName == "" ? "BillGrid" : sName, session));
			string sKey = "GroupInputCode=" + DataStore.Quote(sCode);
			DataTable head = Complete(Select("System_GroupInput", sKey, sName == "" ? "InputControl" : sName), ScreenColumns);
			if (head.Rows.Count == 0) throw new ServerException("StylesError", "界面样式[" + sCode + "]不存在！");
			DataTable list = Complete(Select("System_GroupInputList", sKey, head.TableName + "List"), ControlColumns);
			DataTable expr = Select("System_Expression", DataStore.Table("System_Expression") == null ? null : sKey, head.TableName + "Expression");
			DataSet reply = Reply(head, list, expr);
			foreach (DataRow dr in list.Rows)
				if (dr["ControlType"].ToString() == "10" && !reply.Tables.Contains(dr["ItemID"] + "data"))
				{
					DataTable items = Select("System_ComboBoxItem", "HelpCode=" + DataStore.Quote(dr["HelpCode"].ToString().Trim()), dr["ItemID"] + "data");
					Complete(items, "Name=;Value=");
					reply.Tables.Add(items);
				}
			return reply;
		}

		static DataRow HelpRow(string sTable, string sKey, string sCode)
		{
			DataTable dt = Select(sTable, sKey + "=" + DataStore.Quote(sCode.Trim()), sTable);
			if (dt.Rows.Count == 0) throw new ServerException("StylesError", "[" + sCode + "]没有定义！");
			return dt.Rows[0];
		}

		/// <summary>DataFilter of a look-up/check row with {Name} replaced by the InParameter values.</summary>
		static string Fill(string sFilter, DataTable param)
		{
			if (param != null)
				foreach (DataRow dr in param.Rows)
					sFilter = sFilter.Replace("{" + dr["Name"] + "}", dr["Value"].ToString().Replace("'", "''"));
			return sFilter.Trim() == "" ? null : sFilter;
		}

		static string And(string a, string b) { return a == null ? b : b == null ? a : "(" + a + ") AND (" + b + ")"; }

		public static DataSet Consult_GetStylesItem(DataSet ds, Session session)
		{
			DataRow help = HelpRow("System_Help", "HelpCode", In(ds, "InOperation", "HelpCode"));
			DataTable h = help.Table;
			h.TableName = "System_Help";
			Complete(h, "HelpType=0;Pagination=False;ObjectCode=;HelpName=;ColumnId=;GridCode=");
			DataTable[] g = GridStyle(help["GridCode"].ToString().Trim(), "System_Grid", session);
			g[1].TableName = "System_GridList";
			return Reply(h, g[0], g[1]);
		}

		public static DataSet Consult_GetDataItem(DataSet ds, Session session)
		{
			DataRow help = HelpRow("System_Help", "HelpCode", In(ds, "InOperation", "HelpCode"));
			DataTable param = ds.Tables["InParameter"];
			string sFilter = Fill(help.Table.Columns.Contains("DataFilter") ? help["DataFilter"].ToString() : "", param);
			string sCode = Param(param, "Code");
			if (!string.IsNullOrEmpty(sCode))
				sFilter = And(sFilter, RawFilter.IsMatch(sCode) ? sCode : "[" + help["ColumnId"] + "] LIKE " + DataStore.Quote(sCode));
			DataTable data = Select(help["DataTable"].ToString().Trim(), sFilter, "HelpData");
			DataTable page = Paginate(ds, data);
			DataSet reply = page == null ? Reply(data) : Reply(data, page);
			if (In(ds, "InOperation", "Loading") == "1" && help.Table.Columns.Contains("TreeTable"))
			{
				DataTable tree = Select(help["TreeTable"].ToString().Trim(), null, "TreeData");
				tree.Columns.Add("TreeGridConnectCode").DefaultValue = help["TreeGridConnectCode"];
				foreach (DataRow dr in tree.Rows) dr["TreeGridConnectCode"] = help["TreeGridConnectCode"];
				reply.Tables.Add(tree);
			}
			return reply;
		}

		/// <summary>ValidityCheck: the judge's DataFilter must find a row; its fields go to the return objects.</summary>
		public static DataSet ValidityCheck(DataSet ds, Session session)
		{
			string sJudge = In(ds, "InOperation", "JudgeCode").Trim();
			DataRow judge = HelpRow("System_Judge", "JudgeCode", sJudge);
			DataTable ret = Complete(Select("System_JudgeReturnObject", "JudgeCode=" + DataStore.Quote(sJudge), "System_JudgeReturnObject"), "ObjectName=;DataField=");
			DataTable data = Select(judge["DataTable"].ToString().Trim(), Fill(judge["DataFilter"].ToString(), ds.Tables["InParameter"]), "JudgeData");
			if (data.Rows.Count > 0) return Reply(data, ret);
			string sMessage = judge.Table.Columns.Contains("ErrorMessage") ? judge["ErrorMessage"].ToString().Trim() : "";
			throw new ServerException("JudgeDataError", sMessage == "" ? "输入的数据不存在！" : sMessage, ret);
		}

		/// <summary>Stores a user's column order, width and hidden flags of a grid (table GridInfo).</summary>
		public static DataSet SaveUserGridInfo(DataSet ds, Session session)
		{
			DataTable info = ds.Tables["GridInfo"];
			if (info == null || info.Rows.Count == 0) throw new ServerException("DataError", "没有网格信息！");
			ResumeGridInfo(ds, session);
			DataTable store = DataStore.Table("System_UserGridInfo", true);
			foreach (DataRow dr in info.Rows) { DataRow n = store.NewRow(); CopyInto(dr, n); store.Rows.Add(n); }
			DataStore.Save(store);
			return null;
		}

		/// <summary>Forgets a user's layout of a grid (GridInfo: UserCode, GridCode).</summary>
		public static DataSet ResumeGridInfo(DataSet ds, Session session)
		{
			DataTable store = DataStore.Table("System_UserGridInfo", true);
			if (store.Columns.Count == 0) return null;
			foreach (DataRow dr in store.Select("UserCode=" + DataStore.Quote(In(ds, "GridInfo", "UserCode")) + " AND GridCode=" + DataStore.Quote(In(ds, "GridInfo", "GridCode"))))
				dr.Delete();
			DataStore.Save(store);
			return null;
		}

		public static DataSet GroupInput_SysInfoQueryOperation(DataSet ds, Session session)
		{
			return Reply(Select("System_System", null, "GroupInput"));
		}

		public static DataSet RefreshAccInformation(DataSet ds, Session session)
		{
			return Reply(Select("System_AccInformation", null, "AccInformation"));
		}
	}
}
