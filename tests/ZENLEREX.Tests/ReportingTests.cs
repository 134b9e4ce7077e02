/*
 * Tests for the reporting engine. A bill template is built as a DataSet and sent through the same
 * XML-and-Base64 encoding a stored template uses. It is then printed by an ExportPrinterDocument
 * subclass that runs the page loop into bitmaps. Each expected text is drawn separately with the
 * same font and compared pixel by pixel with the printed page. Other tests drive the designer
 * region through simulated mouse and key events, set landscape through the page setup dialog's
 * controls, and check that empty or partial templates still load and print.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Windows.Forms;
using Xunit;
using ZENLEREX.Win.Reporting.Basics;
using ZENLEREX.Win.Reporting.Basics.ElementList;
using ZENLEREX.Win.Reporting.Basics.Sections;
using ZENLEREX.Win.Reporting.Export;

namespace ZENLEREX.Tests
{
	public class ReportingTests
	{
		/// <summary>A bill template as the wizard builds it: page number and bill number in the page header,
		/// Grid1 (header in section2, detail rows in section4) and a sum row in section5.</summary>
		private static DataSet BuildTemplate()
		{
			// CreateTemplateStructure supplies the tables and columns; the Row calls below throw
			// if they name a column it does not define.
			DataSet ds = new TemplateStructure().CreateTemplateStructure();
			DataRow dr = ds.Tables["ReportTemplate"].NewRow();
			dr["DetailsDataSource"] = "Table1";
			dr["Landscape"] = false;
			ds.Tables["ReportTemplate"].Rows.Add(dr);
			DataTable el = ds.Tables["ElementList"];
			el.Rows.Add(Row(el, "Name", "PageNumber", "ElementType", 4, "LabelElementType", 1, "Text", "第X页", "BottonLineStyle", 0,
				"SectionName", "section2", "LocationX", 0, "LocationY", 0, "SizeWidth", 100, "SizeHeight", 16));
			el.Rows.Add(Row(el, "Name", "BillNo", "ElementType", 5, "DataSource", "PageHeaderDataSource", "FieldName", "BillNo", "DataType", 0,
				"SectionName", "section2", "LocationX", 300, "LocationY", 16, "SizeWidth", 200, "SizeHeight", 20, "FontSize", 12f, "FontBold", true));
			// Grid1 has two rows, an unbound one in section2 and one bound to Table1 in section4;
			// its column rows are told apart by SectionName.
			el.Rows.Add(Row(el, "Name", "Grid1", "ElementType", 6, "DataSource", "", "SectionName", "section2", "LocationX", 0, "LocationY", 40, "Rows", 1, "RowsHeight", 20));
			el.Rows.Add(Row(el, "Name", "Grid1", "ElementType", 6, "DataSource", "Table1", "SectionName", "section4", "LocationX", 0, "LocationY", 0, "Rows", 1, "RowsHeight", 20));
			el.Rows.Add(Row(el, "Name", "SumGrid1", "ElementType", 6, "DataSource", "Table1", "SectionName", "section5", "LocationX", 0, "LocationY", 0, "Rows", 1, "RowsHeight", 20));
			DataTable gc = ds.Tables["GridColumnElement"];
			foreach (string[] c in new string[][] { new[] { "Item", "品名" }, new[] { "Qty", "数量" } })
			{
				gc.Rows.Add(Row(gc, "Name", c[0], "GridName", "Grid1", "SectionName", "section2", "TextRow1", c[1], "Width", 120, "Alignment", 1));
				gc.Rows.Add(Row(gc, "Name", c[0], "GridName", "Grid1", "SectionName", "section4", "FieldName", c[0], "DataType", c[0] == "Qty" ? 2 : 0, "Width", 120, "Alignment", 0));
				// In the sum grid only Qty is a field, with FieldElementType 3; the Item column
				// carries just the title text.
				gc.Rows.Add(c[0] == "Qty" ? Row(gc, "Name", c[0], "GridName", "SumGrid1", "SectionName", "section5", "FieldName", "Qty", "DataType", 2, "FieldElementType", 3, "Width", 120)
					: Row(gc, "Name", c[0], "GridName", "SumGrid1", "SectionName", "section5", "TextRow1", "合计", "Width", 120));
			}
			// Section i+1 takes types[i] and heights[i], so section2 is 61 high, section4 21 and
			// section5 20; the page arithmetic in the tests relies on these heights.
			int[] types = { 0, 1, 5, 2, 7, 6, 3, 4 }, heights = { 0, 61, 0, 21, 20, 0, 0, 0 };
			for (int i = 0; i < 8; i++)
				ds.Tables["Sections"].Rows.Add(Row(ds.Tables["Sections"], "Name", "section" + (i + 1), "Employ", i != 2 && i != 5, "SectionType", types[i], "EditRegionHeight", heights[i]));
			return ds;
		}

		/// <summary>
		/// kv alternates column name and value; an odd count fails on the missing last value.
		/// </summary>
		private static DataRow Row(DataTable dt, params object[] kv)
		{
			DataRow dr = dt.NewRow();
			for (int i = 0; i < kv.Length; i += 2) dr[(string)kv[i]] = kv[i + 1];
			return dr;
		}

		/// <summary>Upload and download as ReportTemplateTransact and CommonProcess do it.</summary>
		private static DataSet RoundTrip(DataSet ds)
		{
			MemoryStream ms = new MemoryStream();
			ds.WriteXml(ms);
			// WriteXml writes no schema here, so after ReadXml every column comes back as a
			// string, which is why the tests cast values to string and compare against "0".
			string sReportFile = Convert.ToBase64String(ms.GetBuffer());
			DataSet back = new DataSet();
			back.ReadXml(new MemoryStream(Convert.FromBase64String(sReportFile)));
			return back;
		}

		/// <summary>
		/// Qty runs 1..iRows, so 100 rows total 5050 and 3 rows total 6.
		/// </summary>
		private static DataSet PrintData(int iRows)
		{
			DataSet ds = new DataSet();
			DataTable h = ds.Tables.Add("PageHeaderDataSource");
			h.Columns.Add("BillNo");
			h.Rows.Add("B-0001");
			DataTable t = ds.Tables.Add("Table1");
			t.Columns.Add("Item"); t.Columns.Add("Qty", typeof(decimal));
			for (int i = 1; i <= iRows; i++) t.Rows.Add("物料" + i, i);
			return ds;
		}

		/// <summary>
		/// Runs the PrintDocument.Print page loop into 100-dpi bitmaps. Mono refuses Print() itself (and its
		/// PreviewPrintController) when no printer is installed, so the loop is driven here.
		/// </summary>
		private class BitmapPrint : ExportPrinterDocument
		{
			public BitmapPrint() { PrintController = new PreviewPrintController(); }	// pages drawn as the preview draws them

			public List<Bitmap> Render()
			{
				List<Bitmap> pages = new List<Bitmap>();
				// Events are raised in print order: BeginPrint once, then QueryPageSettings and
				// PrintPage for each page, then EndPrint.
				OnBeginPrint(new PrintEventArgs());
				bool bMore;
				do
				{
					QueryPageSettingsEventArgs q = new QueryPageSettingsEventArgs((PageSettings)DefaultPageSettings.Clone());
					OnQueryPageSettings(q);
					Bitmap b = new Bitmap(827, 1169);
					b.SetResolution(100, 100);
					using (Graphics g = Graphics.FromImage(b))
					{
						g.Clear(Color.White);
						g.PageUnit = GraphicsUnit.Display;
						// The margin bounds are the 827x1169 page minus 100 on every side:
						// 827-200=627 and 1169-200=969.
						PrintPageEventArgs e = new PrintPageEventArgs(g, new Rectangle(100, 100, 627, 969), new Rectangle(0, 0, 827, 1169), q.PageSettings);
						OnPrintPage(e);
						// A new bitmap is made for every page until the document stops setting
						// HasMorePages.
						bMore = e.HasMorePages;
					}
					pages.Add(b);
				} while (bMore);
				OnEndPrint(new PrintEventArgs());
				return pages;
			}
		}

		/// <summary>
		/// Returns true as soon as any pixel in the box is darker than half brightness, so a false
		/// result proves the area is blank.
		/// </summary>
		private static bool Ink(Bitmap b, int x, int y, int w, int h)
		{
			for (int i = x; i < x + w; i++)
				for (int j = y; j < y + h; j++)
					if (b.GetPixel(i, j).GetBrightness() < 0.5f) return true;
			return false;
		}

		/// <summary>True when the page shows exactly sText (宋体) in the box.</summary>
		private static bool Shows(Bitmap page, string sText, float fSize, bool bBold, Rectangle r, StringAlignment align = StringAlignment.Near)
		{
			// The expected text is drawn on a white page, inset by one pixel on each side, and
			// only the inner pixels are compared, leaving out the box's edge lines; any different
			// glyph, such as 5051 for 5050, fails the match.
			Bitmap b = new Bitmap(827, 1169);
			b.SetResolution(100, 100);
			using (Graphics g = Graphics.FromImage(b))
			using (Font f = new Font("宋体", fSize, bBold ? FontStyle.Bold : FontStyle.Regular))
			using (StringFormat sf = new StringFormat { Alignment = align, LineAlignment = StringAlignment.Center, Trimming = StringTrimming.Character })
			{
				g.Clear(Color.White);
				g.PageUnit = GraphicsUnit.Display;
				g.DrawString(sText, f, Brushes.Black, new RectangleF(r.X + 1, r.Y, r.Width - 2, r.Height), sf);
			}
			for (int i = r.X + 1; i < r.Right - 1; i++)
				for (int j = r.Y + 1; j < r.Bottom - 1; j++)
					if (b.GetPixel(i, j) != page.GetPixel(i, j)) return false;
			return true;
		}

		[Fact]
		public void TemplateRoundTripsAndPrintsOverDataTable()
		{
			DataSet back = RoundTrip(BuildTemplate());
			Assert.Equal(new[] { "ReportTemplate", "Sections", "ElementList", "GridColumnElement" }, new[] { back.Tables[0].TableName, back.Tables[1].TableName, back.Tables[2].TableName, back.Tables[3].TableName });
			Assert.False(bool.Parse((string)back.Tables["ReportTemplate"].Rows[0]["DetailsTemplateCurrentlyGrid"]));
			Assert.Equal("0", back.Tables["ElementList"].Rows[0]["BottonLineStyle"]);

			BitmapPrint epd = new BitmapPrint();
			epd.ReportTemplate = back;
			epd.DataSource = PrintData(100);
			epd.DefaultPageSettings.PaperSize = new PaperSize("A4", 827, 1169);
			epd.DefaultPageSettings.Margins = new Margins(100, 100, 100, 100);
			// 969 printable: header 61 and sum 20 leave 888, i.e. 42 rows of 21 per page.
			Assert.Equal(3, epd.AllPageNumber);
			List<Bitmap> pages = epd.Render();
			Assert.Equal(3, pages.Count);
			// The last page holds 16 detail rows (84..100), then the sum row; nothing below it.
			int iSum = 100 + 61 + 16 * 21;
			Assert.True(Shows(pages[2], "第3页", 9, false, new Rectangle(100, 100, 100, 16)));
			// BillNo's template position (300,16) shifts by the 100 margin to (400,116).
			Assert.True(Shows(pages[2], "B-0001", 12, true, new Rectangle(400, 116, 200, 20)));
			Assert.True(Shows(pages[2], "物料100", 9, false, new Rectangle(100, iSum - 21, 120, 20)));
			// The Qty column starts at 100 plus the 120-wide Item column, at 220.
			Assert.True(Shows(pages[2], "5050", 9, false, new Rectangle(220, iSum, 120, 20)));
			Assert.False(Shows(pages[2], "5051", 9, false, new Rectangle(220, iSum, 120, 20)));
			// The blank check starts 4 pixels below the 20-high sum row.
			Assert.False(Ink(pages[2], 100, iSum + 24, 600, 300));
			// Row 42 is the last on page 1, 41 rows of 21 below the header.
			Assert.True(Shows(pages[0], "物料42", 9, false, new Rectangle(100, 100 + 61 + 41 * 21, 120, 20)));
			Assert.True(Shows(pages[1], "第2页", 9, false, new Rectangle(100, 100, 100, 16)));
		}

		private class DesignRegion : ReportDesignRegion
		{
			public void Drag(int x1, int y1, int x2, int y2)
			{
				OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, x1, y1, 0));
				OnMouseMove(new MouseEventArgs(MouseButtons.Left, 1, x2, y2, 0));
				OnMouseUp(new MouseEventArgs(MouseButtons.Left, 1, x2, y2, 0));
			}
			public void Key(Keys k) { OnKeyDown(new KeyEventArgs(k)); }
		}

		[Fact]
		public void DesignerInsertsAlignsDeletesAndExports()
		{
			DesignRegion r = new DesignRegion { Size = new Size(900, 600) };
			r.InputReportTemplate(RoundTrip(BuildTemplate()), false);
			// Eight sections plus five element rows.
			Assert.Equal(8 + 5, r.SelectAllElement().Count);
			ArrayList alSelected = null;
			object added = null;
			int iDeleted = 0;
			r.SelectElementChanged += delegate(ArrayList sender) { alSelected = sender; };
			r.AddElementEvent += delegate(object sender, EventArgs e) { added = sender; };
			r.DeleteElementEvent += delegate { iDeleted++; };

			// section1 is empty: its caption spans 8..26, section2's caption 26..44, its area starts at 44.
			r.ChangedInsertObjectType(Element.Label);
			// With section2's area at 44 and an 8-pixel left offset, the drag maps to (100,16) to
			// (200,36) in the section, giving the 100x20 label.
			r.Drag(108, 60, 208, 80);
			ReportLabel l = Assert.IsType<ReportLabel>(added);
			Assert.Equal("section2", ((Section)l.Section).Name);
			Assert.Equal(new Rectangle(100, 16, 100, 20), new Rectangle(l.LocationX, l.LocationY, l.SizeWidth, l.SizeHeight));
			Assert.Same(l, Assert.Single(alSelected));

			r.ChangedInsertObjectType(Element.Finger);
			// BillNo is selected first, so it is the reference element for the alignment below.
			BaseElement bill = (BaseElement)r.SelectElement("[section2]BillNo ReportField");
			Assert.Equal("BillNo", bill.Name);
			r.IsCtrlKey = true;
			// (150,70) maps to (142,26) in section2, inside the label.
			r.Drag(150, 70, 150, 70);	// Ctrl+click adds the new label
			Assert.Equal(2, alSelected.Count);
			r.IsCtrlKey = false;
			r.EqualOperation(0);	// 顶部对齐 to the first selected (BillNo at 16)
			r.EqualOperation(4);	// 高度相同
			Assert.Equal(16, l.LocationY);
			// Both selected elements move by the drag's (10,5): BillNo goes from (300,16) to
			// (310,21).
			r.Drag(120, 70, 130, 75);	// move both by (10,5)
			Assert.Equal(new Point(310, 21), new Point(bill.LocationX, bill.LocationY));

			r.Key(Keys.Delete);
			// One Delete removes both selected elements but raises the event once.
			Assert.Equal(1, iDeleted);
			Assert.Empty(alSelected);
			DataSet ds = RoundTrip(r.ExportReportTemplate());
			// Five element rows plus the label, minus BillNo and the label, leave 4; grid columns
			// stay at 6.
			Assert.Equal(4, ds.Tables["ElementList"].Rows.Count);
			Assert.Empty(ds.Tables["ElementList"].Select("Name='BillNo'"));
			Assert.Equal(6, ds.Tables["GridColumnElement"].Rows.Count);
		}

		[Fact]
		public void DetailsFollowTheOnScreenGridColumns()
		{
			DataSet t = RoundTrip(BuildTemplate());
			// The value is set as a string because the round-tripped column holds strings.
			t.Tables["ReportTemplate"].Rows[0]["DetailsTemplateCurrentlyGrid"] = "True";
			DataTable d = new DataTable();
			foreach (string c in new[] { "ColumnId", "HeaderText1", "HeaderText2", "HeaderText3", "FieldsName", "ColumnWidth", "DataType", "ColumnAlignment", "DataFormat", "AllowMerging" })
				d.Columns.Add(c);
			// Rows are listed Qty first, so Qty prints in the first column at x 100, 90 wide, and
			// Item follows at 190, 150 wide.
			d.Rows.Add("Qty", "数量", "本期", null, "Qty", 90, 2, 2, "0.00", null);
			d.Rows.Add("Item", "品名", "", null, "Item", 150, 0, 0, null, null);
			new TemplateStructure().CreateDetailsTemplateCurrentlyGrid(t, d, 2, 18, 22);

			BitmapPrint epd = new BitmapPrint { ReportTemplate = t, DataSource = PrintData(3) };
			List<Bitmap> p = epd.Render();
			Assert.Single(p);
			// Header grid: 2 rows of 18 at y 40, so the header section is 77 high; detail rows are 23.
			StringAlignment mid = StringAlignment.Center, right = StringAlignment.Far;
			Assert.True(Shows(p[0], "数量", 9, false, new Rectangle(100, 140, 90, 18), mid));
			Assert.True(Shows(p[0], "本期", 9, false, new Rectangle(100, 158, 90, 18), mid));
			// 品名 has an empty second header text and is checked over both 18-high header rows, 36
			// high.
			Assert.True(Shows(p[0], "品名", 9, false, new Rectangle(190, 140, 150, 36), mid));
			// Row 2 lies one 23-high row below the header's end at 100+77=177 and shows Qty with
			// the "0.00" format, right-aligned.
			Assert.True(Shows(p[0], "2.00", 9, false, new Rectangle(100, 177 + 23, 90, 22), right));
			Assert.True(Shows(p[0], "物料2", 9, false, new Rectangle(190, 177 + 23, 150, 22)));
			// The sum row keeps its Qty total and moves its title to the first column without a total.
			Assert.True(Shows(p[0], "6.00", 9, false, new Rectangle(100, 177 + 69, 90, 20), right));
			Assert.True(Shows(p[0], "合计", 9, false, new Rectangle(190, 177 + 69, 150, 20)));
		}

		[Fact]
		public void PageSetupTurnsTheTemplateToLandscape()
		{
			MemoryStream ms = new MemoryStream();
			BuildTemplate().WriteXml(ms);
			DataTable dtReport = new DataTable("System_Report");
			dtReport.Columns.Add("ReportCode"); dtReport.Columns.Add("ReportFile"); dtReport.Columns.Add("GroupInputCode");
			// The dialog finds the template in this System_Report table by GroupInputCode and
			// reads it from the Base64 ReportFile.
			dtReport.Rows.Add("R1", Convert.ToBase64String(ms.GetBuffer()), "G1");
			ZENLEREX.Win.Reporting.Export.PageSetupDialog psd = new ZENLEREX.Win.Reporting.Export.PageSetupDialog();
			psd.GroupInputCode = "G1";
			psd.ReportTemplate = dtReport;
			psd.Show();
			Application.DoEvents();
			// Selects the 横向 radio button and checks every CheckBox; afterwards the test expects
			// both Landscape and DetailsTemplateCurrentlyGrid to be true.
			foreach (Control c in psd.Controls)
			{
				if (c.Text == "横向") ((RadioButton)c).Checked = true;
				if (c is CheckBox) ((CheckBox)c).Checked = true;
			}
			foreach (Control c in psd.Controls)
				if (c.Text == "确定") ((Button)c).PerformClick();
			DataTable dtNew = psd.ReportTemplate;
			// Confirming replaces the dialog's table rather than editing the one passed in.
			Assert.NotSame(dtReport, dtNew);
			DataSet t = new DataSet();
			t.ReadXml(new MemoryStream(Convert.FromBase64String(dtNew.Rows[0]["ReportFile"].ToString())));
			Assert.True(bool.Parse(t.Tables["ReportTemplate"].Rows[0]["Landscape"].ToString()));
			Assert.True(bool.Parse(t.Tables["ReportTemplate"].Rows[0]["DetailsTemplateCurrentlyGrid"].ToString()));
			// Landscape A4 leaves 627 - 61 - 20 = 546 for rows of 21: 26 rows a page.
			BitmapPrint epd = new BitmapPrint { ReportTemplate = t, DataSource = PrintData(100) };
			// 546/21 gives 26 rows a page; 3 pages hold 78 rows, so the remaining 22 need a
			// fourth.
			Assert.Equal(4, epd.AllPageNumber);
			psd.Dispose();
		}

		[Fact]
		public void EmptyOrPartialTemplatesStillLoadAndPrint()
		{
			DesignRegion r = new DesignRegion();
			r.InputReportTemplate(new DataSet(), true);	// a DiffGram file read without schema has no tables
			// With no tables in the input, only the eight sections exist.
			Assert.Equal(8, r.SelectAllElement().Count);
			BitmapPrint epd = new BitmapPrint { ReportTemplate = RoundTrip(r.ExportReportTemplate()), DataSource = new DataSet() };
			Assert.Equal(1, epd.AllPageNumber);
			Assert.Single(epd.Render());

			DataSet t = BuildTemplate();
			// Templates lacking the FontSize and Rows columns still have to print one page.
			t.Tables["ElementList"].Columns.Remove("FontSize");
			t.Tables["ElementList"].Columns.Remove("Rows");
			epd = new BitmapPrint { ReportTemplate = RoundTrip(t), DataSource = RoundTrip(t) };	// the designer previews the template as its own data
			Assert.Equal(1, epd.AllPageNumber);
			Assert.Single(epd.Render());
		}
	}
}
