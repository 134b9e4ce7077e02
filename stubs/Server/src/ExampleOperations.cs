// Stand-in for the product's server: the task center (011), the record link of F7 (Sys_GetRecordConnect) and the
// goods queries the example host's screens use, over the store tables
//   System_TaskCenter (MsgID, UserCode = recipient, Sender, SourceMail, Email, MsgName, MsgDate, BrowseFlag 0/1,
//     BillCode, BillMainID, MsgContent: one row per recipient), System_TaskSendObject (UserCode, SendObjectName,
//     Email: the address book), System_TaskRefresh (UserCode, AutoRefreshFlag, RefreshInterval),
//   System_TaskBill (BillPrefix, BillIDField, DLLFileName, ClassName, Method: the form a bill number opens;
//     DataTable: the bills it may page through),
//   System_RecordConnect (GroupInputCode, FieldName, DLLFileName, ClassName, Method),
//   System_Goods, System_GoodsType (NodeCode, NodeName, ParentCode, EndFlag).
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Text.RegularExpressions;

namespace ZENLEREX.BR.SimulatorWebService
{
	public static partial class Operations
	{
		static string UserOf(Session s) { return s == null ? "" : s.UserCode; }

		static DataTable Typed(DataTable dt, string sName, params string[] columnTypes)
		{
			dt.TableName = sName;
			for (int i = 0; i < columnTypes.Length; i += 2) Retype(dt, columnTypes[i], Type.GetType(columnTypes[i + 1]));
			return dt;
		}

		/// <summary>With table dtUser: the user's own address book row (no row = no address); else all contacts.</summary>
		public static DataSet TaskCenter_SendObject(DataSet ds, Session session)
		{
			string sUser = In(ds, "dtUser", "UserCode");
			return Reply(Select("System_TaskSendObject", sUser == "" ? null : "UserCode=" + DataStore.Quote(sUser), "ReturnTable", "UserCode", "SendObjectName", "Email"));
		}

		/// <summary>The session user's messages matching the condition (list columns MsgID, Sender, MsgName, MsgDate).</summary>
		public static DataSet TaskCenter_QueryCondition(DataSet ds, Session session)
		{
			DataTable qc = ds.Tables["QueryCondition"] == null ? null : ds.Tables["QueryCondition"].Copy();
			if (qc != null)
				foreach (DataRow dr in qc.Select())
					if (dr["Name"].ToString() == "UserCode") dr.Delete();
			if (qc != null) qc.AcceptChanges();
			DataTable store = DataStore.Table("System_TaskCenter", true);
			string sFilter = And("UserCode=" + DataStore.Quote(UserOf(session)), ConditionFilter(qc, store));
			DataTable dt = Typed(Select("System_TaskCenter", sFilter, "ReturnTable", "MsgID", "Sender", "MsgName", "MsgDate"), "ReturnTable", "MsgID", "System.Int32");
			dt.DefaultView.Sort = "MsgID";
			return Reply(dt.DefaultView.ToTable());
		}

		static DataRow[] MyMessages(DataTable qc, string sName, Session session)
		{
			DataTable store = DataStore.Table("System_TaskCenter", true);
			var ids = new List<string>();
			foreach (DataRow dr in qc.Rows) if (dr["Name"].ToString() == sName) ids.Add(DataStore.Quote(dr["Value"].ToString().Trim()));
			if (ids.Count == 0 || !store.Columns.Contains("MsgID")) return new DataRow[0];
			return store.Select("UserCode=" + DataStore.Quote(UserOf(session)) + " AND MsgID IN (" + string.Join(",", ids) + ")");
		}

		/// <summary>One message of the session user, marked as read; SendObjectMail = the user's own address.</summary>
		public static DataSet TaskCenter_QueryOne(DataSet ds, Session session)
		{
			DataRow[] rows = MyMessages(ds.Tables["QueryCondition"], "MsgID", session);
			if (rows.Length == 0) throw new ServerException("DataError", "此邮件已被删除！");
			DataTable dt = rows[0].Table.Clone();
			dt.TableName = "ReturnTable";
			dt.ImportRow(rows[0]);
			if (!dt.Columns.Contains("SendObjectMail")) dt.Columns.Add("SendObjectMail");
			DataTable me = Select("System_TaskSendObject", "UserCode=" + DataStore.Quote(UserOf(session)), "me");
			dt.Rows[0]["SendObjectMail"] = me.Rows.Count == 0 ? (object)DBNull.Value : me.Rows[0]["Email"];
			rows[0]["BrowseFlag"] = "1";
			DataStore.Save(rows[0].Table);
			return Reply(dt);
		}

		/// <summary>Sends BillMainDataTable's message to every address of Email: one copy per recipient.</summary>
		public static DataSet TaskCenter_Insert(DataSet ds, Session session)
		{
			DataTable data = ds.Tables["BillMainDataTable"];
			if (data == null || data.Rows.Count == 0) throw new ServerException("DataError", "没有要发送的邮件！");
			DataRow msg = data.Rows[0];
			DataTable store = DataStore.Table("System_TaskCenter", true);
			int iId = NextMsgID();
			if (int.TryParse(msg["MsgID"].ToString().Trim(), out int iAsked) && iAsked >= iId) iId = iAsked;
			var users = new List<string>();
			foreach (string a in msg["Email"].ToString().Split(new[] { ',', ';', ' ' }, StringSplitOptions.RemoveEmptyEntries))
			{
				DataTable u = Select("System_TaskSendObject", "Email=" + DataStore.Quote(a.Trim()), "u");
				if (u.Rows.Count == 0) throw new ServerException("DataError", "收件人[" + a.Trim() + "]不存在！");
				users.Add(u.Rows[0]["UserCode"].ToString());
			}
			if (users.Count == 0) throw new ServerException("DataError", "请输入收件人！");
			foreach (string sUser in users)
			{
				DataRow n = store.NewRow();
				CopyInto(msg, n);
				foreach (string c in new[] { "UserCode", "Sender", "MsgDate", "BrowseFlag" }) if (!store.Columns.Contains(c)) store.Columns.Add(c);
				n["MsgID"] = iId.ToString(CultureInfo.InvariantCulture);
				n["UserCode"] = sUser;
				n["Sender"] = session == null ? "" : session.UserName;
				n["MsgDate"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm");
				n["BrowseFlag"] = "0";
				store.Rows.Add(n);
			}
			DataStore.Save(store);
			DataTable id = new DataTable("BillIdCode");
			id.Columns.Add("BillId");
			id.Rows.Add(iId);
			return Reply(id);
		}

		static int NextMsgID() { return MaxMsgID() + 1; }

		static int MaxMsgID()
		{
			int iMax = 0;
			DataTable store = DataStore.Table("System_TaskCenter", true);
			if (store.Columns.Contains("MsgID"))
				foreach (DataRow dr in store.Rows) iMax = Math.Max(iMax, Int(dr["MsgID"], 0));
			return iMax;
		}

		/// <summary>The current maximum MsgID: the edit form shows it, and after sending it is the stored message's.</summary>
		public static DataSet TaskCenter_GetMaxID(DataSet ds, Session session)
		{
			DataTable dt = new DataTable("ReturnTable");
			dt.Columns.Add("MsgID", typeof(int));
			dt.Rows.Add(MaxMsgID());
			return Reply(dt);
		}

		/// <summary>Deletes the session user's copies of the messages named by MsgID rows; with OldMsgID (the
		/// maximum before the edit form sent) it takes back every copy the user sent after it, up to MsgID.</summary>
		public static DataSet TaskCenter_Delete(DataSet ds, Session session)
		{
			DataTable qc = ds.Tables["QueryCondition"];
			string sOld = Param(qc, "OldMsgID");
			DataRow[] rows = sOld == null ? MyMessages(qc, "MsgID", session)
				: DataStore.Table("System_TaskCenter", true).Select("Sender=" + DataStore.Quote(session == null ? "" : session.UserName)
					+ " AND Convert(MsgID, 'System.Int32') > " + Int(sOld, 0) + " AND Convert(MsgID, 'System.Int32') <= " + Int(Param(qc, "MsgID"), 0));
			if (rows.Length == 0) throw new ServerException("DataError", "此邮件已被删除！");
			foreach (DataRow dr in rows) dr.Delete();
			DataStore.Save(DataStore.Table("System_TaskCenter"));
			return null;
		}

		/// <summary>Auto-refresh setting of a user, typed as the task center reads it.</summary>
		public static DataSet TaskCenter_GetRefreshFlag(DataSet ds, Session session)
		{
			string sUser = Param(ds.Tables["QueryCondition"], "UserCode") ?? UserOf(session);
			DataTable dt = Select("System_TaskRefresh", "UserCode=" + DataStore.Quote(sUser), "ReturnTable", "UserCode", "AutoRefreshFlag", "RefreshInterval");
			return Reply(Typed(dt, "ReturnTable", "AutoRefreshFlag", "System.Boolean", "RefreshInterval", "System.Int32"));
		}

		public static DataSet TaskCenter_UpdateRefreshFlag(DataSet ds, Session session)
		{
			DataTable data = ds.Tables["CommandData"];
			if (data == null || data.Rows.Count == 0) throw new ServerException("DataError", "没有要保存的设置！");
			DataRow d = data.Rows[0];
			DataTable store = DataStore.Table("System_TaskRefresh", true);
			foreach (string c in new[] { "UserCode", "AutoRefreshFlag", "RefreshInterval" }) if (!store.Columns.Contains(c)) store.Columns.Add(c);
			DataRow[] found = store.Select("UserCode=" + DataStore.Quote(d["UserCode"].ToString()));
			DataRow r = found.Length > 0 ? found[0] : store.Rows.Add();
			r["UserCode"] = d["UserCode"];
			r["AutoRefreshFlag"] = Convert.ToInt32(d["AutoRefreshFlag"]) == 1 ? "True" : "False";
			r["RefreshInterval"] = d["RefreshInterval"].ToString();
			DataStore.Save(store);
			return null;
		}

		/// <summary>The form that shows a message's bill: System_TaskBill row whose BillPrefix starts the bill number,
		/// and as QueryData the ids of all bills of its DataTable.</summary>
		public static DataSet TaskCenter_BillBrowse(DataSet ds, Session session)
		{
			string sBillCode = (Param(ds.Tables["QueryCondition"], "BillCode") ?? "").Trim();
			DataTable all = Select("System_TaskBill", null, "ReturnTable", "BillPrefix", "BillIDField", "DLLFileName", "ClassName", "Method");
			DataTable dt = all.Clone();
			foreach (DataRow dr in all.Rows)
				if (dr["BillPrefix"].ToString() != "" && sBillCode.StartsWith(dr["BillPrefix"].ToString())) dt.ImportRow(dr);
			DataSet reply = Reply(dt);
			DataTable def = Select("System_TaskBill", null, "d");
			if (dt.Rows.Count == 1 && def.Columns.Contains("DataTable"))
				foreach (DataRow d in def.Rows)
					if (d["BillPrefix"].Equals(dt.Rows[0]["BillPrefix"]) && d["DataTable"].ToString() != "")
						reply.Tables.Add(Select(d["DataTable"].ToString(), null, "QueryData", dt.Rows[0]["BillIDField"].ToString()));
			return reply;
		}

		/// <summary>The form registered for a field of a screen (F7): System_RecordConnect, FieldName optional.</summary>
		public static DataSet Sys_GetRecordConnect(DataSet ds, Session session)
		{
			string sFilter = "GroupInputCode=" + DataStore.Quote(In(ds, "QueryCondition", "GroupInputCode").Trim());
			string sField = In(ds, "QueryCondition", "FieldName").Trim();
			if (sField != "") sFilter += " AND FieldName=" + DataStore.Quote(sField);
			return Reply(Select("System_RecordConnect", sFilter, "ReturnTable", "FieldName", "DLLFileName", "ClassName", "Method"));
		}

		/// <summary>Goods categories for the tree.</summary>
		public static DataSet Example_GoodsType(DataSet ds, Session session)
		{
			return Reply(Select("System_GoodsType", null, "ReturnTable"));
		}

		/// <summary>Rows of the store table named by Universal.UniversalCode (default System_Goods) matching the
		/// condition; a TypeCode value takes its sub-categories too, a comma list of values means any of them.</summary>
		public static DataSet Example_Query(DataSet ds, Session session)
		{
			string sTable = In(ds, "Universal", "UniversalCode").Trim();
			if (sTable == "") sTable = "System_Goods";
			if (!Regex.IsMatch(sTable, @"^System_Goods\w*$")) throw new ServerException("DataError", "不能查询[" + sTable + "]！");
			DataTable store = DataStore.Table(sTable, true);
			DataTable qc = ds.Tables["QueryCondition"] == null ? null : ds.Tables["QueryCondition"].Copy();
			string sExtra = null;
			if (qc != null)
				foreach (DataRow dr in qc.Select())
				{
					string f = qc.Columns.Contains("FieldName") && dr["FieldName"].ToString().Trim() != "" ? dr["FieldName"].ToString().Trim() : dr["Name"].ToString().Trim();
					string v = dr["Value"].ToString().Trim();
					if (v == "" || !(f == "TypeCode" || v.Contains(","))) continue;
					var any = new List<string>();
					foreach (string one in v.Split(','))
						any.Add("[" + f + "]" + (f == "TypeCode" ? " LIKE " + DataStore.Quote(one.Trim() + "%") : "=" + DataStore.Quote(one.Trim())));
					sExtra = And(sExtra, string.Join(" OR ", any));
					dr.Delete();
				}
			if (qc != null) qc.AcceptChanges();
			DataTable dt = Select(sTable, And(ConditionFilter(qc, store), sExtra), "ReturnTable");
			foreach (string c in new[] { "Price", "Qty" }) Retype(dt, c, typeof(decimal));
			return Reply(dt);
		}
	}
}
