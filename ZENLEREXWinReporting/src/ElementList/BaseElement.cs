/*
 * Defines the report elements that a template's ElementList rows become: labels, fields, three
 * kinds of line and grids with their columns. Each element loads its public properties from a row
 * and saves them back, and subclasses extend Load and Save with their own columns after calling
 * the base. Draw gets the element's rectangle and a RenderContext; text elements draw text and
 * then borders, while grids lay out header, data or summary cells column by column.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using ZENLEREX.Win.Reporting.Basics.Cartography;

namespace ZENLEREX.Win.Reporting.Basics.ElementList
{
	/// <summary>报表元素的基类，公开属性即属性窗口中可编辑的内容，对应模板 ElementList 表的一行</summary>
	public abstract class BaseElement
	{
		/// <summary>
		/// Typed as object but cast to Section in Save, so it must be set first; ReportModel.Load
		/// sets it.
		/// </summary>
		[Browsable(false)]
		public object Section { get; internal set; }

		[Category("设计"), Description("元素名称")]
		public string Name { get; set; }

		[Category("布局"), Description("左边距")]
		public int LocationX { get; set; }

		[Category("布局"), Description("上边距")]
		public int LocationY { get; set; }

		[Category("布局"), Description("宽度")]
		public virtual int SizeWidth { get; set; }

		[Category("布局"), Description("高度")]
		public virtual int SizeHeight { get; set; }

		/// <summary>
		/// The code written to the ElementType column and read back by Create.
		/// </summary>
		internal abstract int ElementType { get; }

		internal Rectangle Bounds
		{
			// Uses the virtual sizes, so for a grid it gives the sum of its column widths and rows
			// times row height.
			get { return new Rectangle(LocationX, LocationY, SizeWidth, SizeHeight); }
		}

		internal virtual void Load(DataRow dr)
		{
			Name = TemplateRow.GetText(dr, "Name");
			LocationX = TemplateRow.GetInt(dr, "LocationX"); LocationY = TemplateRow.GetInt(dr, "LocationY");
			SizeWidth = TemplateRow.GetInt(dr, "SizeWidth"); SizeHeight = TemplateRow.GetInt(dr, "SizeHeight");
		}

		internal virtual void Save(DataRow dr, DataTable dtColumns)
		{
			dr["Name"] = Name; dr["ElementType"] = ElementType;
			dr["SectionName"] = ((Sections.Section)Section).Name;
			dr["LocationX"] = LocationX; dr["LocationY"] = LocationY;
			dr["SizeWidth"] = SizeWidth; dr["SizeHeight"] = SizeHeight;
		}

		/// <summary>r：元素在页面（或设计区）上的位置</summary>
		internal abstract void Draw(Graphics g, Rectangle r, RenderContext c);

		/// <summary>
		/// Any code other than 1, 2, 3, 5 or 6, including 4, gives a label.
		/// </summary>
		internal static BaseElement Create(int iElementType)
		{
			switch (iElementType)
			{
				case 1: return new ReportLine();
				case 2: return new ReportHorizontalLine();
				case 3: return new ReportVerticalLine();
				case 5: return new ReportField();
				case 6: return new ReportGrid();
				default: return new ReportLabel();
			}
		}
	}

	/// <summary>有字体和边框的元素</summary>
	public abstract class TextElement : BaseElement
	{
		/// <summary>
		/// FontSize defaults to 9 so a new element draws at the same size as a loaded one with no
		/// FontSize.
		/// </summary>
		protected TextElement() { FontSize = 9f; }

		[Category("字体"), Description("字号")]
		public float FontSize { get; set; }

		[Category("字体"), Description("粗体")]
		public bool FontBold { get; set; }

		[Category("边框"), Description("0无,1实线,2虚线,3粗线")]
		public int TopLineStyle { get; set; }

		[Category("边框"), Description("0无,1实线,2虚线,3粗线")]
		public int BottonLineStyle { get; set; }

		[Category("边框"), Description("0无,1实线,2虚线,3粗线")]
		public int LeftLineStyle { get; set; }

		[Category("边框"), Description("0无,1实线,2虚线,3粗线")]
		public int RightLineStyle { get; set; }

		internal override void Load(DataRow dr)
		{
			base.Load(dr);
			FontSize = TemplateRow.GetFloat(dr, "FontSize", 9f); FontBold = TemplateRow.GetBool(dr, "FontBold");
			TopLineStyle = TemplateRow.GetInt(dr, "TopLineStyle"); BottonLineStyle = TemplateRow.GetInt(dr, "BottonLineStyle");
			LeftLineStyle = TemplateRow.GetInt(dr, "LeftLineStyle"); RightLineStyle = TemplateRow.GetInt(dr, "RightLineStyle");
		}

		internal override void Save(DataRow dr, DataTable dtColumns)
		{
			base.Save(dr, dtColumns);
			dr["FontSize"] = FontSize; dr["FontBold"] = FontBold;
			dr["TopLineStyle"] = TopLineStyle; dr["BottonLineStyle"] = BottonLineStyle;
			dr["LeftLineStyle"] = LeftLineStyle; dr["RightLineStyle"] = RightLineStyle;
		}

		internal abstract string GetText(RenderContext c);

		internal override void Draw(Graphics g, Rectangle r, RenderContext c)
		{
			// Text is always left-aligned, and borders are drawn after the text so they stay on
			// top.
			using (Font f = Painter.CreateFont(FontSize, FontBold))
				Painter.DrawText(g, GetText(c), f, r, 0);
			Painter.DrawBorders(g, r, TopLineStyle, BottonLineStyle, LeftLineStyle, RightLineStyle);
		}
	}

	/// <summary>标签：固定文字，或页码（文字中的 X 换成页号，Y 换成总页数）</summary>
	public class ReportLabel : TextElement
	{
		/// <summary>
		/// Default text for a newly created label.
		/// </summary>
		public ReportLabel() { Text = "标签"; }

		[Category("数据"), Description("文字")]
		public string Text { get; set; }

		[Category("数据"), Description("0文本,1页码")]
		public int LabelElementType { get; set; }

		internal override int ElementType { get { return 4; } }

		internal override void Load(DataRow dr)
		{
			base.Load(dr);
			Text = TemplateRow.GetText(dr, "Text"); LabelElementType = TemplateRow.GetInt(dr, "LabelElementType");
		}

		internal override void Save(DataRow dr, DataTable dtColumns)
		{
			base.Save(dr, dtColumns);
			dr["Text"] = Text; dr["LabelElementType"] = LabelElementType;
		}

		internal override string GetText(RenderContext c)
		{
			if (LabelElementType != 1 || c.Design) return Text;
			// Every capital X and Y is replaced, e.g. "Page X of Y" on page 2 of 5 gives "Page 2
			// of 5"; in design the text shows unchanged.
			return (Text ?? "").Replace("X", c.Page.ToString()).Replace("Y", c.Pages.ToString());
		}
	}

	/// <summary>字段：数据源表中字段的值（明细表取当前行，其他表取第一行）</summary>
	public class ReportField : TextElement
	{
		[Category("数据"), Description("数据表名")]
		public string DataSource { get; set; }

		[Category("数据"), Description("字段名")]
		public string FieldName { get; set; }

		[Category("数据"), Description("0普通,2数值,7文本")]
		public int DataType { get; set; }

		internal override int ElementType { get { return 5; } }

		internal override void Load(DataRow dr)
		{
			base.Load(dr);
			DataSource = TemplateRow.GetText(dr, "DataSource"); FieldName = TemplateRow.GetText(dr, "FieldName"); DataType = TemplateRow.GetInt(dr, "DataType");
		}

		internal override void Save(DataRow dr, DataTable dtColumns)
		{
			base.Save(dr, dtColumns);
			dr["DataSource"] = DataSource ?? ""; dr["FieldName"] = FieldName ?? ""; dr["DataType"] = DataType;
		}

		internal override string GetText(RenderContext c)
		{
			// Passes no format, so numeric fields print as their plain text.
			return Painter.Format(c.Value(DataSource ?? "", FieldName ?? "", c.Row), DataType, "");
		}
	}

	/// <summary>斜线：从左上角到右下角</summary>
	public class ReportLine : BaseElement
	{
		internal override int ElementType { get { return 1; } }

		internal override void Draw(Graphics g, Rectangle r, RenderContext c)
		{
			g.DrawLine(Pens.Black, r.Left, r.Top, r.Right, r.Bottom);
		}
	}

	/// <summary>横线：沿元素上边</summary>
	public class ReportHorizontalLine : BaseElement
	{
		internal override int ElementType { get { return 2; } }

		internal override void Draw(Graphics g, Rectangle r, RenderContext c)
		{
			g.DrawLine(Pens.Black, r.Left, r.Top, r.Right, r.Top);
		}
	}

	/// <summary>竖线：沿元素左边</summary>
	public class ReportVerticalLine : BaseElement
	{
		internal override int ElementType { get { return 3; } }

		internal override void Draw(Graphics g, Rectangle r, RenderContext c)
		{
			g.DrawLine(Pens.Black, r.Left, r.Top, r.Left, r.Bottom);
		}
	}

	/// <summary>表格的一列，对应模板 GridColumnElement 表的一行</summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class ReportGridColumn
	{
		/// <summary>
		/// Width defaults to 80, the same as the GridColumnElement column default.
		/// </summary>
		public ReportGridColumn() { Name = "Column"; Width = 80; }

		[Description("列名")] public string Name { get; set; }
		[Description("表头第一行文字；合计表格第一列为标题")] public string TextRow1 { get; set; }
		[Description("表头第二行文字")] public string TextRow2 { get; set; }
		[Description("表头第三行文字")] public string TextRow3 { get; set; }
		[Description("列宽")] public int Width { get; set; }
		[Description("0左,1中,2右")] public int Alignment { get; set; }
		[Description("字段名")] public string FieldName { get; set; }
		[Description("0普通,2数值,7文本")] public int DataType { get; set; }
		[Description("数值格式，如 #,##0.00")] public string DataFormat { get; set; }
		[Description("与上一行值相同时不重复打印")] public bool AllowMerging { get; set; }
		[Description("0文本,1本页合计,2本页平均,3累计合计")] public int FieldElementType { get; set; }

		public override string ToString() { return Name; }
	}

	/// <summary>表格：表头（各行取列的 TextRow）、明细（取当前行的字段）或合计行（按 FieldElementType 统计）</summary>
	public class ReportGrid : BaseElement
	{
		/// <summary>
		/// Filled by LoadColumns and saved into GridColumnElement, not ElementList.
		/// </summary>
		private List<ReportGridColumn> _Columns = new List<ReportGridColumn>();

		/// <summary>
		/// Grids have their own FontSize because they do not derive from TextElement and draw no
		/// borders of their own.
		/// </summary>
		public ReportGrid() { Rows = 1; RowsHeight = 20; FontSize = 9f; }

		[Category("数据"), Description("数据表名")]
		public string DataSource { get; set; }

		[Category("数据"), Description("行数")]
		public int Rows { get; set; }

		[Category("数据"), Description("行高")]
		public int RowsHeight { get; set; }

		[Category("字体"), Description("字号")]
		public float FontSize { get; set; }

		[Category("数据"), Description("列")]
		public List<ReportGridColumn> Columns { get { return _Columns; } }

		[Category("布局"), Description("宽度：各列宽之和"), ReadOnly(true)]
		public override int SizeWidth
		{
			// Derived from the columns; the setter ignores values, so Load and property edits
			// cannot change it.
			get { int w = 0; foreach (ReportGridColumn col in _Columns) w += col.Width; return w; }
			set { }
		}

		[Category("布局"), Description("高度：行数×行高"), ReadOnly(true)]
		public override int SizeHeight
		{
			get { return Rows * RowsHeight; }
			// Divides the height among the rows, e.g. 45 with Rows 2 gives RowsHeight 22.
			set { if (Rows > 0 && value > 0) RowsHeight = value / Rows; }
		}

		internal override int ElementType { get { return 6; } }

		internal override void Load(DataRow dr)
		{
			// base.Load sets SizeHeight, and so RowsHeight, while Rows is still 1; the reads that
			// follow overwrite both.
			base.Load(dr);
			DataSource = TemplateRow.GetText(dr, "DataSource"); Rows = TemplateRow.GetInt(dr, "Rows", 1); RowsHeight = TemplateRow.GetInt(dr, "RowsHeight", 20);
			FontSize = TemplateRow.GetFloat(dr, "FontSize", 9f);
		}

		/// <summary>
		/// Takes rows whose GridName and SectionName match, so the grid's Name must already be
		/// loaded.
		/// </summary>
		internal void LoadColumns(DataTable dtColumns, string sSection)
		{
			if (dtColumns == null) return;
			foreach (DataRow dr in dtColumns.Rows)
				if (TemplateRow.GetText(dr, "GridName") == Name && TemplateRow.GetText(dr, "SectionName") == sSection)
					_Columns.Add(new ReportGridColumn
					{
						Name = TemplateRow.GetText(dr, "Name"), TextRow1 = TemplateRow.GetText(dr, "TextRow1"), TextRow2 = TemplateRow.GetText(dr, "TextRow2"),
						TextRow3 = TemplateRow.GetText(dr, "TextRow3"), Width = TemplateRow.GetInt(dr, "Width"), Alignment = TemplateRow.GetInt(dr, "Alignment"),
						FieldName = TemplateRow.GetText(dr, "FieldName"), DataType = TemplateRow.GetInt(dr, "DataType"), DataFormat = TemplateRow.GetText(dr, "DataFormat"),
						AllowMerging = TemplateRow.GetBool(dr, "AllowMerging"), FieldElementType = TemplateRow.GetInt(dr, "FieldElementType")
					});
		}

		internal override void Save(DataRow dr, DataTable dtColumns)
		{
			base.Save(dr, dtColumns);
			// base.Save has already written SectionName, which the column rows below copy.
			dr["DataSource"] = DataSource ?? ""; dr["Rows"] = Rows; dr["RowsHeight"] = RowsHeight; dr["FontSize"] = FontSize;
			foreach (ReportGridColumn col in _Columns)
			{
				DataRow dc = dtColumns.NewRow();
				dc["Name"] = col.Name ?? ""; dc["GridName"] = Name; dc["SectionName"] = dr["SectionName"];
				dc["TextRow1"] = col.TextRow1 ?? ""; dc["TextRow2"] = col.TextRow2 ?? ""; dc["TextRow3"] = col.TextRow3 ?? "";
				dc["Width"] = col.Width; dc["Alignment"] = col.Alignment; dc["FieldName"] = col.FieldName ?? "";
				dc["DataType"] = col.DataType; dc["DataFormat"] = col.DataFormat ?? ""; dc["AllowMerging"] = col.AllowMerging;
				dc["FieldElementType"] = col.FieldElementType;
				dtColumns.Rows.Add(dc);
			}
		}

		private static string HeaderText(ReportGridColumn col, int iRow)
		{
			// Rows past the third, and null texts, give "".
			return (iRow == 0 ? col.TextRow1 : iRow == 1 ? col.TextRow2 : iRow == 2 ? col.TextRow3 : "") ?? "";
		}

		private string CellText(ReportGridColumn col, RenderContext c)
		{
			// An aggregate type needs a field name; without one the cell is formatted as a plain
			// value.
			if (col.FieldElementType > 0 && !string.IsNullOrEmpty(col.FieldName))
				return c.Aggregate(DataSource ?? "", col.FieldName, col.FieldElementType, col.DataType, col.DataFormat);
			string s = Painter.Format(c.Value(DataSource ?? "", col.FieldName, c.Row), col.DataType, col.DataFormat);
			// A value equal to the row above prints blank, except on a page's first row and in
			// design, so each page shows it once.
			if (col.AllowMerging && !c.Design && c.Row > c.PageFirstRow
				&& s == Painter.Format(c.Value(DataSource ?? "", col.FieldName, c.Row - 1), col.DataType, col.DataFormat))
				return "";
			return s;
		}

		internal override void Draw(Graphics g, Rectangle r, RenderContext c)
		{
			int x = r.X;
			using (Font f = Painter.CreateFont(FontSize, false))
				foreach (ReportGridColumn col in _Columns)
				{
					// A column with a field is one cell of RowsHeight at the top of the rectangle:
					// a data or summary cell.
					if (!string.IsNullOrEmpty(col.FieldName))
					{
						Rectangle rc = new Rectangle(x, r.Y, col.Width, RowsHeight);
						Painter.DrawText(g, CellText(col, c), f, rc, col.Alignment);
						g.DrawRectangle(Pens.Black, rc);
					}
					else
						for (int i = 0; i < Math.Max(1, Rows); )
						{
							// For example, with Rows 3, texts "Amount", "" and "" make one cell of
							// 3 row heights; Math.Max keeps one cell even when Rows is 0.
							int n = 1;	//下面各行文字为空时并入本格
							while (i + n < Rows && HeaderText(col, i + n) == "") n++;
							Rectangle rc = new Rectangle(x, r.Y + i * RowsHeight, col.Width, n * RowsHeight);
							Painter.DrawText(g, HeaderText(col, i), f, rc, col.Alignment);
							g.DrawRectangle(Pens.Black, rc);
							i += n;
						}
					// Columns are laid left to right with no gap.
					x += col.Width;
				}
			// In design, a grid with no columns gets an 80-pixel dotted box so it can still be
			// seen.
			if (c.Design && _Columns.Count == 0)
				using (Pen p = new Pen(Color.Gray) { DashStyle = System.Drawing.Drawing2D.DashStyle.Dot })
					g.DrawRectangle(p, r.X, r.Y, 80, Math.Max(1, SizeHeight));
		}
	}
}
