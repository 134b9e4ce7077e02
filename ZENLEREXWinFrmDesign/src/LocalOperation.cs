/*
 * Holds form definitions in memory as two tables linked by GroupInputCode: an InputControl header
 * row per form, extended with an isDirty flag, and its InputControlList control rows. The
 * constructor that takes a DataSet has to run first, because the parameterless one leaves both
 * sets with no tables. AddForms loads forms, DeleteCtrls removes controls and flags the owning
 * form, and SaveForms sends one form or all dirty forms to the web service and clears the flags on
 * success. CopyCtrls fills a private clipboard set that has the same schema.
 */
using ZENLEREX.Win.Common;
using System;
using System.Data;
using System.Windows.Forms;

namespace ZENLEREX.Win.Frm.Design
{
	public class LocalOperation
	{
		private DataSet _dsFormCtrls = new DataSet();

		private DataSet _dsClipFormCtrls = new DataSet();

		public DataSet FormCtrls
		{
			get
			{
				return _dsFormCtrls;
			}
			set
			{
				_dsFormCtrls = value;
			}
		}

		private DataSet ClipFormCtrls
		{
			get
			{
				return _dsClipFormCtrls;
			}
			set
			{
				_dsClipFormCtrls = value;
			}
		}

		public LocalOperation()
		{
		}

		public LocalOperation(DataSet dsIn)
		{
			DataSet set = dsIn;
			// Clone copies only the columns, not the rows, so both cached tables start empty.
			DataTable table = set.Tables["InputControl"].Clone();
			table.Columns.Add("isDirty", Type.GetType("System.Boolean"));
			_dsFormCtrls.Tables.Add(table);
			DataTable table2 = set.Tables["InputControlList"].Clone();
			_dsFormCtrls.Tables.Add(table2);
			// The clipboard is cloned after isDirty is added, so it has exactly the same columns
			// as the cache.
			ClipFormCtrls = _dsFormCtrls.Clone();
		}

		public void AddForms(DataSet dsIn)
		{
			// Only the first InputControl row is read, so dsIn is expected to describe one form,
			// and each value passes through ToString before it is stored.
			DataSet set = dsIn.Copy();
			DataRow dataRow = set.Tables["InputControl"].Rows[0];
			DataRow dataRow2 = _dsFormCtrls.Tables["InputControl"].NewRow();
			// Columns are matched by position; the cached table has the incoming columns in the
			// same order, with isDirty appended at the end.
			for (int i = 0; i < set.Tables["InputControl"].Columns.Count; i++)
			{
				dataRow2[i] = dataRow[i].ToString();
			}
			// isDirty is not among the incoming columns, so a form added here starts clean.
			dataRow2["isDirty"] = false;
			_dsFormCtrls.Tables["InputControl"].Rows.Add(dataRow2);
			foreach (DataRow row in set.Tables["InputControlList"].Rows)
			{
				DataRow dataRow3 = _dsFormCtrls.Tables["InputControlList"].NewRow();
				for (int j = 0; j < set.Tables["InputControlList"].Columns.Count; j++)
				{
					dataRow3[j] = row[j].ToString();
				}
				_dsFormCtrls.Tables["InputControlList"].Rows.Add(dataRow3);
			}
		}

		/// <summary>
		/// The row code is trimmed and upper-cased but sFrmCode is compared as given, so callers
		/// pass it in upper case.
		/// </summary>
		private bool FormIsDirty(string sFrmCode)
		{
			bool result = false;
			foreach (DataRow row in _dsFormCtrls.Tables["InputControl"].Rows)
			{
				if (row["GroupInputCode"].ToString().Trim().ToUpper() == sFrmCode && bool.Parse(row["isDirty"].ToString()))
				{
					return true;
				}
			}
			return result;
		}

		private bool FormIsDirty()
		{
			bool result = false;
			foreach (DataRow row in _dsFormCtrls.Tables["InputControl"].Rows)
			{
				if (bool.Parse(row["isDirty"].ToString()))
				{
					return true;
				}
			}
			return result;
		}

		/// <summary>
		/// Only the first header row that matches goes into the Sys_SaveForm request, together with
		/// every matching control row; on success only that header's isDirty is reset.
		/// </summary>
		public bool SaveForms(string sFrmCode)
		{
			bool flag = false;
			DataSet dataSet = new ZENLEREX.Win.Common.AccessDataSet().CreatInDataSet("Sys_SaveForm");
			DataTable dataTable = _dsFormCtrls.Tables["InputControl"].Clone();
			DataTable dataTable2 = _dsFormCtrls.Tables["InputControlList"].Clone();
			foreach (DataRow row in _dsFormCtrls.Tables["InputControl"].Rows)
			{
				if (row["GroupInputCode"].ToString().ToUpper() == sFrmCode.ToUpper())
				{
					dataTable.ImportRow(row);
					break;
				}
			}
			foreach (DataRow row2 in _dsFormCtrls.Tables["InputControlList"].Rows)
			{
				if (row2["GroupInputCode"].ToString().ToUpper() == sFrmCode.ToUpper())
				{
					dataTable2.ImportRow(row2);
				}
			}
			dataSet.Tables.Add(dataTable);
			dataSet.Tables.Add(dataTable2);
			DataSet ds = null;
			if (global::ZENLEREX.Win.Common.StaticVariable.sZENLEREXWebService.Execute(dataSet, out ds))
			{
				for (int i = 0; i < _dsFormCtrls.Tables["InputControl"].Rows.Count; i++)
				{
					DataRow dataRow = _dsFormCtrls.Tables["InputControl"].Rows[i];
					if (dataRow["GroupInputCode"].ToString().ToUpper() == sFrmCode.ToUpper())
					{
						dataRow["isDirty"] = false;
						break;
					}
				}
				flag = true;
			}
			else
			{
				// On failure, the error message is read from the first row of the reply's first
				// table.
				global::ZENLEREX.Win.Common.MessageWindow.Show(ds.Tables[0].Rows[0]["Message"].ToString(), "", MessageBoxButtons.OK, MessageBoxIcon.Hand);
				flag = false;
			}
			return flag;
		}

		/// <summary>
		/// Every dirty header goes into one request together with its control rows; on success,
		/// every header, dirty or not, is marked clean.
		/// </summary>
		public bool SaveForms()
		{
			bool flag = false;
			DataSet dataSet = new ZENLEREX.Win.Common.AccessDataSet().CreatInDataSet("Sys_SaveForm");
			DataTable dataTable = _dsFormCtrls.Tables["InputControl"].Clone();
			DataTable dataTable2 = _dsFormCtrls.Tables["InputControlList"].Clone();
			foreach (DataRow row in _dsFormCtrls.Tables["InputControl"].Rows)
			{
				if (bool.Parse(row["isDirty"].ToString()))
				{
					string formCode = row["GroupInputCode"].ToString().ToUpper();
					dataTable.ImportRow(row);
					foreach (DataRow row2 in _dsFormCtrls.Tables["InputControlList"].Rows)
					{
						if (row2["GroupInputCode"].ToString().ToUpper() == formCode)
						{
							dataTable2.ImportRow(row2);
						}
					}
				}
			}
			dataSet.Tables.Add(dataTable);
			dataSet.Tables.Add(dataTable2);
			DataSet ds = null;
			if (global::ZENLEREX.Win.Common.StaticVariable.sZENLEREXWebService.Execute(dataSet, out ds))
			{
				for (int j = 0; j < _dsFormCtrls.Tables["InputControl"].Rows.Count; j++)
				{
					DataRow dataRow = _dsFormCtrls.Tables["InputControl"].Rows[j];
					dataRow["isDirty"] = false;
				}
				flag = true;
			}
			else
			{
				global::ZENLEREX.Win.Common.MessageWindow.Show(ds.Tables[0].Rows[0]["Message"].ToString(), "", MessageBoxButtons.OK, MessageBoxIcon.Hand);
				flag = false;
			}
			return flag;
		}

		public void RemoveForms()
		{
			// This removes the tables themselves from the set, not just their rows.
			_dsFormCtrls.Tables.Clear();
		}

		/// <summary>
		/// The clipboard is emptied first, then refilled with the form's controls whose trimmed,
		/// upper-cased ItemID equals any entry in sCtrlCode.
		/// </summary>
		public void CopyCtrls(string sFrmCode, string[] sCtrlCode)
		{
			ClipFormCtrls.Tables["InputControlList"].Clear();
			foreach (DataRow row in FormCtrls.Tables["InputControlList"].Rows)
			{
				if (row["GroupInputCode"].ToString().Trim().ToUpper() == sFrmCode.ToUpper())
				{
					string[] array = sCtrlCode;
					foreach (string text in array)
					{
						if (row["ItemID"].ToString().Trim().ToUpper() == text.ToUpper())
						{
							ClipFormCtrls.Tables["InputControlList"].ImportRow(row);
						}
					}
				}
			}
		}

		public void DeleteCtrls(string sFrmCode, string[] sCtrlCode)
		{
			int num = -1;
			bool flag = false;
			// The header index is found first so that the form can be flagged after its controls
			// are removed.
			for (int i = 0; i < FormCtrls.Tables["InputControl"].Rows.Count; i++)
			{
				if (FormCtrls.Tables["InputControl"].Rows[i]["GroupInputCode"].ToString().Trim().ToUpper() == sFrmCode.ToUpper())
				{
					num = i;
					break;
				}
			}
			// Select returns an array snapshot, so rows can be removed from the table inside this
			// loop.
			foreach (DataRow row in FormCtrls.Tables["InputControlList"].Select())
			{
				if (row["GroupInputCode"].ToString().Trim().ToUpper() != sFrmCode.ToUpper())
				{
					continue;
				}
				string[] array = sCtrlCode;
				foreach (string text in array)
				{
					if (row["ItemID"].ToString().Trim().ToUpper() == text.ToUpper())
					{
						FormCtrls.Tables["InputControlList"].Rows.Remove(row);
						flag = true;
						// Stopping at the first match keeps a duplicate entry in sCtrlCode from
						// removing the same row twice.
						break;
					}
				}
			}
			// The form is flagged only if at least one control was removed and its header exists;
			// for example, an ItemID that is not on the form leaves isDirty unchanged.
			if (flag && num >= 0)
			{
				FormCtrls.Tables["InputControl"].Rows[num]["isDirty"] = true;
			}
		}

		public void PasteCtrls(string sTargetFrmCode)
		{
			if (ClipFormCtrls.Tables["InputControlList"].Rows.Count != 0)
			{
				foreach (DataRow row in ClipFormCtrls.Tables["InputControlList"].Rows)
				{
				}
			}
		}

		/// <summary>
		/// The form's header and control rows are dropped from the cache without contacting the
		/// service, and the tables themselves stay in place.
		/// </summary>
		public void RemoveForms(string sFrmCode)
		{
			foreach (DataRow row in _dsFormCtrls.Tables["InputControl"].Select())
			{
				if (row["GroupInputCode"].ToString().ToUpper() == sFrmCode.ToUpper())
				{
					_dsFormCtrls.Tables["InputControl"].Rows.Remove(row);
				}
			}
			foreach (DataRow row2 in _dsFormCtrls.Tables["InputControlList"].Select())
			{
				if (row2["GroupInputCode"].ToString().ToUpper() == sFrmCode.ToUpper())
				{
					_dsFormCtrls.Tables["InputControlList"].Rows.Remove(row2);
				}
			}
		}
	}
}
