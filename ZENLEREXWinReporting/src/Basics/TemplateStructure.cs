/*
 * Builds the four-table template DataSet and rewrites a loaded template so that its header, detail
 * and summary grids follow a column layout chosen on screen. CreateTemplateStructure makes typed
 * tables whose defaults stand in for values lost in transport. CreateDetailsTemplateCurrentlyGrid
 * first pads a loaded template with any missing tables and columns, then edits its rows in place.
 * TemplateRow reads cells that may be missing, DBNull, typed or plain text, and the rest of the
 * code reads template rows through it.
 */
using System;
using System.Data;
using System.Globalization;

namespace ZENLEREX.Win.Reporting.Basics
{
	/// <summary>
	/// 报表模板结构：ReportTemplate、Sections、ElementList、GridColumnElement 四张表。
	/// 模板以无架构的 XML 传送，读回后各列都是字符串，没有值的列会丢失，所以各列都给了默认值。
	/// </summary>
	public class TemplateStructure
	{
		public TemplateStructure()
		{
		}

		public DataSet CreateTemplateStructure()
		{
			DataSet ds = new DataSet();
			DataTable dt = ds.Tables.Add("ReportTemplate");
			Col(dt, "DetailsDataSource", typeof(string), "");
			Col(dt, "Landscape", typeof(bool), false);
			Col(dt, "DetailsTemplateCurrentlyGrid", typeof(bool), false);

			dt = ds.Tables.Add("Sections");
			Col(dt, "Name", typeof(string), "");
			Col(dt, "Employ", typeof(bool), true);
			Col(dt, "SectionType", typeof(int), 0);
			Col(dt, "EditRegionHeight", typeof(int), 0);

			dt = ds.Tables.Add("ElementList");
			Col(dt, "Name", typeof(string), "");
			Col(dt, "ElementType", typeof(int), 4);	//1斜线,2横线,3竖线,4标签,5字段,6表格
			Col(dt, "LabelElementType", typeof(int), 0);	//0文本,1页码
			Col(dt, "Text", typeof(string), "");
			Col(dt, "DataSource", typeof(string), "");
			Col(dt, "FieldName", typeof(string), "");
			Col(dt, "DataType", typeof(int), 0);
			Col(dt, "TopLineStyle", typeof(int), 0);	//0无,1实线,2虚线,3粗线
			Col(dt, "BottonLineStyle", typeof(int), 0);
			Col(dt, "LeftLineStyle", typeof(int), 0);
			Col(dt, "RightLineStyle", typeof(int), 0);
			Col(dt, "SectionName", typeof(string), "");
			Col(dt, "LocationX", typeof(int), 0);
			Col(dt, "LocationY", typeof(int), 0);
			Col(dt, "SizeWidth", typeof(int), 0);
			Col(dt, "SizeHeight", typeof(int), 0);
			Col(dt, "FontSize", typeof(float), 9f);
			Col(dt, "FontBold", typeof(bool), false);
			Col(dt, "Rows", typeof(int), 1);
			Col(dt, "RowsHeight", typeof(int), 20);

			dt = ds.Tables.Add("GridColumnElement");
			Col(dt, "Name", typeof(string), "");
			Col(dt, "GridName", typeof(string), "");
			Col(dt, "SectionName", typeof(string), "");
			Col(dt, "TextRow1", typeof(string), "");
			Col(dt, "TextRow2", typeof(string), "");
			Col(dt, "TextRow3", typeof(string), "");
			Col(dt, "Width", typeof(int), 80);
			Col(dt, "Alignment", typeof(int), 0);	//0左,1中,2右
			Col(dt, "FieldName", typeof(string), "");
			Col(dt, "DataType", typeof(int), 0);
			Col(dt, "DataFormat", typeof(string), "");
			Col(dt, "AllowMerging", typeof(bool), false);
			Col(dt, "FieldElementType", typeof(int), 0);	//0文本,1本页合计,2本页平均,3累计合计
			return ds;
		}

		/// <summary>
		/// Sets the column default, so a new row gets it for any field the caller does not assign.
		/// </summary>
		private static void Col(DataTable dt, string name, Type type, object def)
		{
			dt.Columns.Add(name, type).DefaultValue = def;
		}

		/// <summary>
		/// 按界面上当前表格的栏位重写模板的明细表格（表头、明细、小计与合计各部分的列）。
		/// dtGridDesign：ColumnId、HeaderText1..3、FieldsName、ColumnWidth、DataType、ColumnAlignment、DataFormat、AllowMerging。
		/// </summary>
		public void CreateDetailsTemplateCurrentlyGrid(DataSet dsReportTemplate, DataTable dtGridDesign, int HeaderNumber, int HeaderHeight, int TableHeight)
		{
			if (dsReportTemplate == null || dtGridDesign == null)
				return;
			// Serves only as the list of expected tables and columns; its rows are never used.
			DataSet dsFull = CreateTemplateStructure();
			foreach (DataTable t in dsFull.Tables)	//读回的模板可能缺表缺列
			{
				// Added columns are text, like those read back from XML, and their defaults are
				// the invariant text of the typed default, so 9f becomes "9".
				DataTable dt = dsReportTemplate.Tables[t.TableName] ?? dsReportTemplate.Tables.Add(t.TableName);
				foreach (DataColumn c in t.Columns)
					if (!dt.Columns.Contains(c.ColumnName))
						dt.Columns.Add(c.ColumnName, typeof(string)).DefaultValue = Convert.ToString(c.DefaultValue, CultureInfo.InvariantCulture);
			}
			DataTable dtSections = dsReportTemplate.Tables["Sections"];
			DataTable dtElement = dsReportTemplate.Tables["ElementList"];
			DataTable dtColumns = dsReportTemplate.Tables["GridColumnElement"];
			// The detail data source is given to a detail grid created below.
			string sDetails = dsReportTemplate.Tables["ReportTemplate"].Rows.Count > 0 ? TemplateRow.GetText(dsReportTemplate.Tables["ReportTemplate"].Rows[0], "DetailsDataSource") : "";
			// Header and detail sections are the first of type 1 and of type 2; the fallback names
			// match ReportModel's default sections.
			string sHeaderSection = SectionOfType(dtSections, 1, "section2"), sDetailSection = SectionOfType(dtSections, 2, "section4");
			// Clamped to 1..3 because grid columns carry at most three header texts.
			if (HeaderNumber > 3) HeaderNumber = 3;
			if (HeaderNumber < 1) HeaderNumber = 1;

			DataRow drHeader = null, drDetail = null;
			// Only the first grid in each of the two sections is taken; any other grid is treated
			// as a summary grid below.
			foreach (DataRow dr in dtElement.Rows)
			{
				if (TemplateRow.GetInt(dr, "ElementType") != 6) continue;
				string sSection = TemplateRow.GetText(dr, "SectionName");
				if (sSection == sHeaderSection && drHeader == null) drHeader = dr;
				else if (sSection == sDetailSection && drDetail == null) drDetail = dr;
			}
			if (drHeader == null)
			{
				// A new header grid takes the detail grid's name so the pair shares one name, and
				// it is placed at the section's current height, below existing content.
				drHeader = NewGrid(dtElement, drDetail != null ? TemplateRow.GetText(drDetail, "Name") : "Grid1", sHeaderSection, "", SectionHeight(dtSections, sHeaderSection));
			}
			if (drDetail == null)
				drDetail = NewGrid(dtElement, TemplateRow.GetText(drHeader, "Name"), sDetailSection, sDetails, 0);
			drHeader["Rows"] = HeaderNumber;
			drHeader["RowsHeight"] = HeaderHeight;
			drDetail["Rows"] = 1;
			drDetail["RowsHeight"] = TableHeight;
			// These names and the section names are the key tying column rows to grids.
			string sGrid = TemplateRow.GetText(drHeader, "Name"), sDetailGrid = TemplateRow.GetText(drDetail, "Name");

			//小计、合计表格：保留原来各字段的统计方式和第一列的标题
			System.Collections.Hashtable htAggregate = new System.Collections.Hashtable();
			System.Collections.Hashtable htTitle = new System.Collections.Hashtable();
			System.Collections.ArrayList alSummary = new System.Collections.ArrayList();
			// Every other grid, in any section, gets a copy of the new columns, as summary grids.
			foreach (DataRow dr in dtElement.Rows)
				if (TemplateRow.GetInt(dr, "ElementType") == 6 && dr != drHeader && dr != drDetail)
					alSummary.Add(new string[] { TemplateRow.GetText(dr, "Name"), TemplateRow.GetText(dr, "SectionName") });
			// Runs backwards so RemoveAt does not shift rows not yet visited.
			for (int i = dtColumns.Rows.Count - 1; i >= 0; i--)
			{
				DataRow dr = dtColumns.Rows[i];
				// Keys take the form grid|section, and the aggregate keys add |field, e.g.
				// "Grid1|section5|Amount".
				string sKey = TemplateRow.GetText(dr, "GridName") + "|" + TemplateRow.GetText(dr, "SectionName");
				// A column with an aggregate type remembers that type for its field; otherwise its
				// first-row text becomes the grid's title, one title per grid.
				if (TemplateRow.GetInt(dr, "FieldElementType") > 0)
					htAggregate[sKey + "|" + TemplateRow.GetText(dr, "FieldName")] = TemplateRow.GetInt(dr, "FieldElementType");
				else if (TemplateRow.GetText(dr, "TextRow1") != "" && !htTitle.Contains(sKey))
					htTitle[sKey] = TemplateRow.GetText(dr, "TextRow1");
				// Old columns of the header, detail and summary grids are dropped and rebuilt from
				// dtGridDesign; column rows of no grid found above stay.
				bool bMine = (TemplateRow.GetText(dr, "GridName") == sGrid && TemplateRow.GetText(dr, "SectionName") == sHeaderSection)
					|| (TemplateRow.GetText(dr, "GridName") == sDetailGrid && TemplateRow.GetText(dr, "SectionName") == sDetailSection);
				foreach (string[] s in alSummary)
					bMine |= TemplateRow.GetText(dr, "GridName") == s[0] && TemplateRow.GetText(dr, "SectionName") == s[1];
				if (bMine)
					dtColumns.Rows.RemoveAt(i);
			}

			foreach (DataRow drDesign in dtGridDesign.Rows)
			{
				string sColumnId = TemplateRow.GetText(drDesign, "ColumnId"), sField = TemplateRow.GetText(drDesign, "FieldsName");
				// An empty alignment gives 0, left; a non-numeric one also gives 0 through GetInt.
				int iWidth = TemplateRow.GetInt(drDesign, "ColumnWidth"), iAlign = TemplateRow.GetText(drDesign, "ColumnAlignment") == "" ? 0 : TemplateRow.GetInt(drDesign, "ColumnAlignment");
				DataRow dr = dtColumns.NewRow();
				dr["Name"] = sColumnId; dr["GridName"] = sGrid; dr["SectionName"] = sHeaderSection;
				dr["TextRow1"] = TemplateRow.GetText(drDesign, "HeaderText1");
				dr["TextRow2"] = TemplateRow.GetText(drDesign, "HeaderText2");
				dr["TextRow3"] = TemplateRow.GetText(drDesign, "HeaderText3");
				// Header cells are always centered; the design alignment goes only to data and
				// summary cells.
				dr["Width"] = iWidth; dr["Alignment"] = 1;
				dtColumns.Rows.Add(dr);

				dr = dtColumns.NewRow();
				dr["Name"] = sColumnId; dr["GridName"] = sDetailGrid; dr["SectionName"] = sDetailSection;
				dr["FieldName"] = sField; dr["DataType"] = TemplateRow.GetInt(drDesign, "DataType");
				dr["DataFormat"] = TemplateRow.GetText(drDesign, "DataFormat");
				dr["AllowMerging"] = TemplateRow.GetBool(drDesign, "AllowMerging");
				dr["Width"] = iWidth; dr["Alignment"] = iAlign;
				dtColumns.Rows.Add(dr);

				// Each summary grid gets a column in the same position and width, so the grids
				// line up.
				foreach (string[] s in alSummary)
				{
					string sKey = s[0] + "|" + s[1];
					dr = dtColumns.NewRow();
					dr["Name"] = sColumnId; dr["GridName"] = s[0]; dr["SectionName"] = s[1];
					dr["Width"] = iWidth; dr["Alignment"] = iAlign;
					// An aggregate is kept only if the old summary grid had one on the same field
					// name.
					if (htAggregate.Contains(sKey + "|" + sField))
					{
						dr["FieldName"] = sField;
						dr["DataType"] = TemplateRow.GetInt(drDesign, "DataType");
						dr["DataFormat"] = TemplateRow.GetText(drDesign, "DataFormat");
						dr["FieldElementType"] = htAggregate[sKey + "|" + sField];
					}
					else if (htTitle.Contains(sKey))	//标题放在第一个不统计的列
					{
						// Removed after use, so the title lands only in the first non-aggregated
						// column; that column has no FieldName, so ReportGrid draws it as header
						// text.
						dr["TextRow1"] = htTitle[sKey];
						htTitle.Remove(sKey);
					}
					dtColumns.Rows.Add(dr);
				}
			}

			//表头、明细段的高度跟随表格
			foreach (DataRow dr in dtSections.Rows)
			{
				// Only the header and detail sections are resized; other sections keep their
				// height.
				string sName = TemplateRow.GetText(dr, "Name");
				if (sName != sHeaderSection && sName != sDetailSection) continue;
				int iBottom = 0;
				foreach (DataRow de in dtElement.Rows)
					if (TemplateRow.GetText(de, "SectionName") == sName)
					{
						// Grids count rows times row height; other elements count SizeHeight.
						int h = TemplateRow.GetInt(de, "ElementType") == 6 ? TemplateRow.GetInt(de, "Rows") * TemplateRow.GetInt(de, "RowsHeight") : TemplateRow.GetInt(de, "SizeHeight");
						iBottom = Math.Max(iBottom, TemplateRow.GetInt(de, "LocationY") + h);
					}
				// For example, a grid at LocationY 40 with 2 rows of 20 ends at 80 and gives
				// height 81; an empty section gives 1.
				dr["EditRegionHeight"] = iBottom + 1;
			}
		}

		/// <summary>
		/// Returns the name of the first section of the type, or the fallback when none has it.
		/// </summary>
		private static string SectionOfType(DataTable dtSections, int iType, string sDefault)
		{
			foreach (DataRow dr in dtSections.Rows)
				if (TemplateRow.GetInt(dr, "SectionType") == iType)
					return TemplateRow.GetText(dr, "Name");
			return sDefault;
		}

		/// <summary>
		/// Gives 0 for an unknown section, which puts a new header grid at the top.
		/// </summary>
		private static int SectionHeight(DataTable dtSections, string sName)
		{
			foreach (DataRow dr in dtSections.Rows)
				if (TemplateRow.GetText(dr, "Name") == sName)
					return TemplateRow.GetInt(dr, "EditRegionHeight");
			return 0;
		}

		/// <summary>
		/// Adds the row to dtElement at once; X is 0, and other fields take the column defaults.
		/// </summary>
		private static DataRow NewGrid(DataTable dtElement, string sName, string sSection, string sDataSource, int iY)
		{
			DataRow dr = dtElement.NewRow();
			dr["Name"] = sName; dr["ElementType"] = 6; dr["SectionName"] = sSection;
			dr["DataSource"] = sDataSource; dr["LocationX"] = 0; dr["LocationY"] = iY;
			dtElement.Rows.Add(dr);
			return dr;
		}
	}

	/// <summary>读模板行：列可能缺失、为空或为字符串。</summary>
	internal static class TemplateRow
	{
		/// <summary>列的文字(数字按不变区域格式)，缺列或空值为 ""。</summary>
		internal static string GetText(DataRow dr, string col)
		{
			// Missing columns, DBNull and a null row all read as "", so callers tell absent from
			// empty only through their defaults.
			if (dr == null || !dr.Table.Columns.Contains(col) || dr[col] == DBNull.Value) return "";
			object o = dr[col];
			// Invariant formatting makes typed numbers read back the same way as XML text, e.g.
			// 9.5f gives "9.5" in any culture.
			return o is IFormattable ? ((IFormattable)o).ToString(null, CultureInfo.InvariantCulture) : o.ToString();
		}
		/// <summary>列的整数(小数四舍五入)，读不出时为 def。</summary>
		internal static int GetInt(DataRow dr, string col, int def = 0)
		{
			double d;
			// Reads any float text and rounds to even, e.g. "24.6" gives 25 and "2.5" gives 2;
			// empty or non-numeric text gives def.
			return double.TryParse(GetText(dr, col), NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? (int)Math.Round(d) : def;
		}
		/// <summary>列的正小数，读不出或不大于 0 时为 def。</summary>
		internal static float GetFloat(DataRow dr, string col, float def)
		{
			float f;
			// Zero, negative, empty or non-numeric text gives def, e.g. "0" gives 9 when def is 9.
			return float.TryParse(GetText(dr, col), NumberStyles.Float, CultureInfo.InvariantCulture, out f) && f > 0 ? f : def;
		}
		/// <summary>列的真假(true/false 或 1/0)，读不出时为 def。</summary>
		internal static bool GetBool(DataRow dr, string col, bool def = false)
		{
			bool b;
			string s = GetText(dr, col);
			// bool.TryParse ignores case, so "True" and "false" parse; otherwise "1" is true, "0"
			// is false, and any other text gives def.
			return bool.TryParse(s, out b) ? b : (s == "1" || (s != "0" && def));
		}
	}
}
