/*
 * Converts a report template DataSet into a list of sections holding elements, and back again.
 * Load reads the ReportTemplate, Sections, ElementList and GridColumnElement tables through
 * TemplateRow, so missing or text-typed columns fall back to defaults. Save fills the tables of a
 * fresh TemplateStructure in list order.
 */
using System.Collections.Generic;
using System.Data;
using ZENLEREX.Win.Reporting.Basics.ElementList;
using ZENLEREX.Win.Reporting.Basics.Sections;

namespace ZENLEREX.Win.Reporting.Basics
{
	/// <summary>模板 DataSet 与段、元素对象之间的转换</summary>
	internal class ReportModel
	{
		/// <summary>
		/// Kept in template order, and Save writes them back in that order.
		/// </summary>
		internal readonly List<Section> Sections = new List<Section>();
		internal string DetailsDataSource = "";
		internal bool Landscape, DetailsTemplateCurrentlyGrid;

		internal static ReportModel Load(DataSet ds)
		{
			ReportModel m = new ReportModel();
			DataTable dt = ds == null ? null : ds.Tables["ReportTemplate"];
			// Only the first ReportTemplate row is read; without one the fields keep their initial
			// values.
			if (dt != null && dt.Rows.Count > 0)
			{
				m.DetailsDataSource = TemplateRow.GetText(dt.Rows[0], "DetailsDataSource");
				m.Landscape = TemplateRow.GetBool(dt.Rows[0], "Landscape");
				m.DetailsTemplateCurrentlyGrid = TemplateRow.GetBool(dt.Rows[0], "DetailsTemplateCurrentlyGrid");
			}
			dt = ds == null ? null : ds.Tables["Sections"];
			if (dt != null && dt.Rows.Count > 0)
				foreach (DataRow dr in dt.Rows)
					m.Sections.Add(new Section(TemplateRow.GetText(dr, "Name"), TemplateRow.GetInt(dr, "SectionType"), TemplateRow.GetBool(dr, "Employ", true), TemplateRow.GetInt(dr, "EditRegionHeight")));
			else
			{
				// With no section rows, eight defaults are built: section2 gets type 1 with height
				// 40 and section4 gets type 2 with height 24, the names TemplateStructure falls
				// back to for those types; section3 and section6 start unused.
				int[] types = { 0, 1, 5, 2, 7, 6, 3, 4 }, heights = { 0, 40, 0, 24, 0, 0, 24, 0 };
				for (int i = 0; i < 8; i++)
					m.Sections.Add(new Section("section" + (i + 1), types[i], i != 2 && i != 5, heights[i]));
			}
			dt = ds == null ? null : ds.Tables["ElementList"];
			if (dt != null)
				foreach (DataRow dr in dt.Rows)
				{
					BaseElement e = BaseElement.Create(TemplateRow.GetInt(dr, "ElementType", 4));
					e.Load(dr);
					// An element whose SectionName matches no section goes to the first one.
					Section s = m.Find(TemplateRow.GetText(dr, "SectionName")) ?? m.Sections[0];
					e.Section = s;
					// Columns are matched by grid name, so e.Load must run before this.
					if (e is ReportGrid)
						((ReportGrid)e).LoadColumns(ds.Tables["GridColumnElement"], s.Name);
					s.Elements.Add(e);
				}
			return m;
		}

		internal Section Find(string sName)
		{
			foreach (Section s in Sections)
				if (s.Name == sName) return s;
			return null;
		}

		internal DataSet Save()
		{
			DataSet ds = new TemplateStructure().CreateTemplateStructure();
			DataRow dr = ds.Tables["ReportTemplate"].NewRow();
			dr["DetailsDataSource"] = DetailsDataSource; dr["Landscape"] = Landscape;
			dr["DetailsTemplateCurrentlyGrid"] = DetailsTemplateCurrentlyGrid;
			ds.Tables["ReportTemplate"].Rows.Add(dr);
			foreach (Section s in Sections)
			{
				dr = ds.Tables["Sections"].NewRow();
				dr["Name"] = s.Name; dr["Employ"] = s.Employ; dr["SectionType"] = s.SectionType; dr["EditRegionHeight"] = s.EditRegionHeight;
				ds.Tables["Sections"].Rows.Add(dr);
				foreach (BaseElement e in s.Elements)
				{
					dr = ds.Tables["ElementList"].NewRow();
					e.Save(dr, ds.Tables["GridColumnElement"]);
					ds.Tables["ElementList"].Rows.Add(dr);
				}
			}
			return ds;
		}

		/// <summary>已使用的某类段的总高度</summary>
		internal int Height(int iSectionType)
		{
			// Sums only employed sections of the type; for example, employed heights 24 and 30
			// give 54.
			int h = 0;
			foreach (Section s in Sections)
				if (s.Employ && s.SectionType == iSectionType) h += s.EditRegionHeight;
			return h;
		}
	}
}
