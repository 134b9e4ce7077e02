// Stand-in for the product's server database: a store of DataTables kept in plain files.
//
// Data file format (Database/<TableName>.xml, one file per table, UTF-8):
//   <System_User types="Col:System.Int32;Other:System.Boolean">   root element = table name; "types" is optional,
//     <Row><UserCode>admin</UserCode><UserName>管理员</UserName></Row>   untyped columns hold strings
//     <Row>...</Row>                                                 one <Row> per row, one child element per column
//   </System_User>
// Columns are the union of the child elements (an optional root attribute columns="A,B" declares columns of an
// empty table). Row order is kept. The shipped files in Database/ are only read; every change is written to the
// working copy (env ZENLEREX_SERVERDATA, else ServerData/ in the output folder), which is read first when present.
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;
using System.Xml;

namespace ZENLEREX.BR.SimulatorWebService
{
	public static class DataStore
	{
		static readonly object Lock = new object();
		static DataSet _Set;
		public static readonly object SyncRoot = Lock;

		static string OutputDir() { return AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/', '\\'); }

		public static string DatabaseDir
		{
			get
			{
				string s = Environment.GetEnvironmentVariable("ZENLEREX_DATABASE");
				if (!string.IsNullOrEmpty(s)) return s;
				for (string d = OutputDir(); d != null; d = Path.GetDirectoryName(d))
					if (Directory.Exists(Path.Combine(d, "Database"))) return Path.Combine(d, "Database");
				return Path.Combine(OutputDir(), "Database");
			}
		}

		public static string WorkDir
		{
			get
			{
				string s = Environment.GetEnvironmentVariable("ZENLEREX_SERVERDATA");
				return string.IsNullOrEmpty(s) ? Path.Combine(OutputDir(), "ServerData") : s;
			}
		}

		/// <summary>All tables, loaded on first use.</summary>
		public static DataSet Set
		{
			get
			{
				lock (Lock)
				{
					if (_Set == null)
					{
						DataSet ds = new DataSet("Database");
						var seen = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
						foreach (string dir in new[] { WorkDir, DatabaseDir })
							if (Directory.Exists(dir))
								foreach (string f in Directory.GetFiles(dir, "*.xml"))
									if (seen.Add(Path.GetFileNameWithoutExtension(f)))
										ds.Tables.Add(ReadTable(f));
						_Set = ds;
					}
					return _Set;
				}
			}
		}

		/// <summary>Forgets the loaded tables so the next call reads the files again.</summary>
		public static void Reload() { lock (Lock) _Set = null; }

		/// <summary>The named table; created empty when create is set, else null if there is none.</summary>
		public static DataTable Table(string sName, bool create = false)
		{
			DataSet ds = Set;
			lock (Lock)
			{
				DataTable dt = ds.Tables[sName];
				if (dt == null && create) dt = ds.Tables.Add(sName);
				return dt;
			}
		}

		public static DataTable ReadTable(string sFile)
		{
			XmlDocument doc = new XmlDocument();
			doc.XmlResolver = null;
			doc.Load(sFile);
			XmlElement root = doc.DocumentElement;
			DataTable dt = new DataTable(Path.GetFileNameWithoutExtension(sFile));
			foreach (string c in root.GetAttribute("columns").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
				dt.Columns.Add(c.Trim());
			foreach (string t in root.GetAttribute("types").Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
			{
				string[] p = t.Split(':');
				if (!dt.Columns.Contains(p[0].Trim())) dt.Columns.Add(p[0].Trim(), Type.GetType(p[1].Trim(), true));
			}
			foreach (XmlNode n in root.ChildNodes)
			{
				if (!(n is XmlElement)) continue;
				DataRow dr = dt.NewRow();
				foreach (XmlNode c in n.ChildNodes)
				{
					if (!(c is XmlElement)) continue;
					if (!dt.Columns.Contains(c.Name)) { dt.Columns.Add(c.Name); dr = CopyRow(dr, dt); }
					dr[c.Name] = c.InnerText == "" && dt.Columns[c.Name].DataType != typeof(string) ? (object)DBNull.Value : c.InnerText;
				}
				dt.Rows.Add(dr);
			}
			dt.AcceptChanges();
			return dt;
		}

		static DataRow CopyRow(DataRow old, DataTable dt)
		{
			DataRow dr = dt.NewRow();
			for (int i = 0; i < old.ItemArray.Length; i++) dr[i] = old[i];
			return dr;
		}

		/// <summary>Writes a table to the working copy, in the format above.</summary>
		public static void Save(DataTable dt)
		{
			lock (Lock)
			{
				Directory.CreateDirectory(WorkDir);
				var xs = new XmlWriterSettings { Indent = true, Encoding = new UTF8Encoding(false) };
				using (XmlWriter w = XmlWriter.Create(Path.Combine(WorkDir, dt.TableName + ".xml"), xs))
				{
					w.WriteStartElement(dt.TableName);
					var types = new List<string>();
					var cols = new List<string>();
					foreach (DataColumn c in dt.Columns)
					{
						cols.Add(c.ColumnName);
						if (c.DataType != typeof(string)) types.Add(c.ColumnName + ":" + c.DataType.FullName);
					}
					w.WriteAttributeString("columns", string.Join(",", cols));
					if (types.Count > 0) w.WriteAttributeString("types", string.Join(";", types));
					foreach (DataRow dr in dt.Rows)
					{
						if (dr.RowState == DataRowState.Deleted) continue;
						w.WriteStartElement("Row");
						foreach (DataColumn c in dt.Columns)
							if (dr[c] != DBNull.Value) w.WriteElementString(c.ColumnName, Convert.ToString(dr[c], System.Globalization.CultureInfo.InvariantCulture));
						w.WriteEndElement();
					}
					w.WriteEndElement();
				}
				dt.AcceptChanges();
			}
		}

		/// <summary>Text quoted for a DataTable.Select filter.</summary>
		public static string Quote(object o) { return "'" + Convert.ToString(o).Replace("'", "''") + "'"; }
	}
}
