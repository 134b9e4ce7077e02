/*
 * Prints a DataSet through a report template. Paginate splits the detail rows into pages that fit
 * the printable height, and the result is cached in _Pages. OnBeginPrint rebuilds that cache and
 * sets the page range. Each OnPrintPage call then draws one page through DrawPage, which stacks
 * the sections type by type with DrawSections and pins the page footer to the bottom margin.
 * Setting ReportTemplate drops both the cached model and the pages. Setting DataSource drops only
 * the pages.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using ZENLEREX.Win.Reporting.Basics;
using ZENLEREX.Win.Reporting.Basics.Cartography;
using ZENLEREX.Win.Reporting.Basics.ElementList;
using ZENLEREX.Win.Reporting.Basics.Sections;

namespace ZENLEREX.Win.Reporting.Export
{
	/// <summary>
	/// 按报表模板打印数据：报表头只在第一页，页眉、组头、组尾、页合计、页脚每页都有，明细段按明细表逐行重复，
	/// 报表尾在最后一页。模板坐标按 1/100 英寸（打印的默认单位）使用。
	/// </summary>
	public class ExportPrinterDocument : PrintDocument
	{
		private DataSet _ReportTemplate, _DataSource;
		private ReportModel _Model;
		/// <summary>
		/// The third value is 1 only on the final page.
		/// </summary>
		private List<int[]> _Pages;	//每页：首行、行数、是否打印报表尾
		/// <summary>
		/// Both values are zero-based page indexes: the next page to print and the last page to
		/// print, inclusive.
		/// </summary>
		private int _PrintPage, _LastPage;

		public ExportPrinterDocument()
		{
			DocumentName = "报表";
		}

		public DataSet ReportTemplate
		{
			get { return _ReportTemplate; }
			set { _ReportTemplate = value; _Model = null; _Pages = null; }
		}

		public DataSet DataSource
		{
			get { return _DataSource; }
			set { _DataSource = value; _Pages = null; }
		}

		/// <summary>总页数，打印前即可取得</summary>
		public int AllPageNumber
		{
			// Reading this paginates, which can load the model and so change
			// DefaultPageSettings.Landscape.
			get { Paginate(); return _Pages.Count; }
		}

		private ReportModel Model
		{
			get
			{
				if (_Model == null)
				{
					_Model = ReportModel.Load(_ReportTemplate);
					// Orientation is copied once, when the model loads, so that Margins and
					// Paginate measure the page the template expects.
					DefaultPageSettings.Landscape = _Model.Landscape;
				}
				return _Model;
			}
		}

		private DataTable Detail
		{
			// Gives null when there is no data source or no detail table name; a name the DataSet
			// lacks also yields null from the Tables indexer.
			get { return _DataSource == null || Model.DetailsDataSource == "" ? null : _DataSource.Tables[Model.DetailsDataSource]; }
		}

		/// <summary>
		/// Gives the printable area in 1/100 inch: the paper size, with width and height swapped
		/// for landscape, less the margins. For example, portrait A4 with the fallback margins
		/// gives (100, 100, 627, 969).
		/// </summary>
		private static Rectangle Margins(PageSettings ps, bool bLandscape)
		{
			Rectangle b;
			Margins m;
			try
			{
				PaperSize z = ps.PaperSize;	//Mono 的 Bounds 已扣除边距，故按纸张计算
				b = ps.Landscape ? new Rectangle(0, 0, z.Height, z.Width) : new Rectangle(0, 0, z.Width, z.Height);
				m = ps.Margins;
			}
			catch (InvalidPrinterException)	//没有可用的打印机时按 A4、边距 1 英寸
			{
				b = bLandscape ? new Rectangle(0, 0, 1169, 827) : new Rectangle(0, 0, 827, 1169);
				m = new Margins(100, 100, 100, 100);
			}
			return new Rectangle(b.Left + m.Left, b.Top + m.Top, b.Width - m.Left - m.Right, b.Height - m.Top - m.Bottom);
		}

		/// <summary>
		/// Fills pages greedily. Every page loses the heights of the sections that repeat on each
		/// page (types 1, 5, 6, 7 and 3), and the first page also loses the report header (type 0).
		/// For example, with a height of 969, 200 for the repeating sections, a header of 100 and
		/// rows of 20, the first page has 669 free and takes 33 rows.
		/// </summary>
		private void Paginate()
		{
			if (_Pages != null) return;
			ReportModel m = Model;
			_Pages = new List<int[]>();
			int iAll = Margins(DefaultPageSettings, m.Landscape).Height;
			int iEvery = m.Height(1) + m.Height(5) + m.Height(6) + m.Height(7) + m.Height(3);
			int iRowHeight = m.Height(2), iFooter = m.Height(4);
			int iRows = Detail == null || iRowHeight <= 0 ? 0 : Detail.Rows.Count;
			int iRow = 0, iFree;
			do
			{
				iFree = iAll - iEvery - (_Pages.Count == 0 ? m.Height(0) : 0);
				// Each page takes at least one row, even when the free space is smaller, so the
				// loop always advances. With no rows, a single page with 0 rows is still added.
				int n = Math.Min(iRows - iRow, Math.Max(1, iFree / Math.Max(1, iRowHeight)));
				_Pages.Add(new int[] { iRow, n, 0 });
				iRow += n;
				iFree -= n * iRowHeight;
			} while (iRow < iRows);
			// If the report footer does not fit in what is left of the last page, an extra page
			// with no rows carries it. A zero-height footer never adds a page.
			if (iFooter > iFree && iFooter > 0)
				_Pages.Add(new int[] { iRows, 0, 1 });
			else
				_Pages[_Pages.Count - 1][2] = 1;
		}

		protected override void OnBeginPrint(PrintEventArgs e)
		{
			base.OnBeginPrint(e);
			// Pages are rebuilt here so that changes to the data or the page settings made since
			// the last print are picked up.
			_Pages = null;
			Paginate();
			PrinterSettings ps = DefaultPageSettings.PrinterSettings;
			_PrintPage = 0;
			_LastPage = _Pages.Count - 1;
			// FromPage and ToPage are 1-based. They are clamped to the page count, and a ToPage
			// below FromPage is raised to FromPage: From 3, To 2 prints only index 2.
			if (ps.PrintRange == PrintRange.SomePages)
			{
				_PrintPage = Math.Max(0, ps.FromPage - 1);
				_LastPage = Math.Min(_LastPage, Math.Max(_PrintPage, ps.ToPage - 1));
			}
		}

		protected override void OnQueryPageSettings(QueryPageSettingsEventArgs e)
		{
			base.OnQueryPageSettings(e);
			// Set on every page so each page follows the template's orientation.
			e.PageSettings.Landscape = Model.Landscape;
			if (Model.Landscape && PrintController.IsPreview)	//Mono 的预览按纸张的纵向宽高出图，横向时换成宽高对调的纸张
			{
				PaperSize z = e.PageSettings.PaperSize;
				e.PageSettings.PaperSize = new PaperSize(z.PaperName, z.Height, z.Width);
				e.PageSettings.Landscape = false;
			}
		}

		protected override void OnPrintPage(PrintPageEventArgs e)
		{
			base.OnPrintPage(e);
			if (_Pages == null) Paginate();
			if (!PrintController.IsPreview && Type.GetType("Mono.Runtime") != null)	//Mono 的打印机 Graphics 在 Display 单位下按磅放置文字并放大字号，改用磅再缩放到 1/100 英寸，文字与预览一致
			{
				e.Graphics.PageUnit = GraphicsUnit.Point;
				// 0.72 is 72 points per inch divided by 100, so one drawing unit becomes 1/100
				// inch again.
				e.Graphics.ScaleTransform(0.72f, 0.72f);
			}
			// When FromPage lies past the last page, nothing is drawn and HasMorePages becomes
			// false.
			if (_PrintPage < _Pages.Count)
				DrawPage(e.Graphics, e.MarginBounds, _PrintPage);
			_PrintPage++;
			e.HasMorePages = _PrintPage <= _LastPage;
		}

		/// <summary>
		/// y moves downward through the sections. The detail section is drawn once per row, with
		/// c.Row pointing at that row. Row is then set to -1, so the sections after the details
		/// have no current row. The return value of the report footer is ignored because the page
		/// footer is placed from r.Bottom.
		/// </summary>
		private void DrawPage(Graphics g, Rectangle r, int iPage)
		{
			ReportModel m = Model;
			int[] p = _Pages[iPage];
			// Page is 1-based here. PageFirstRow and PageRowCount expose this page's slice of the
			// detail table.
			RenderContext c = new RenderContext { Data = _DataSource, Detail = Detail, Page = iPage + 1, Pages = _Pages.Count, PageFirstRow = p[0], PageRowCount = p[1] };
			int y = r.Top;
			if (iPage == 0) y = DrawSections(g, r.Left, y, 0, c);
			y = DrawSections(g, r.Left, y, 1, c);
			y = DrawSections(g, r.Left, y, 5, c);
			for (int i = p[0]; i < p[0] + p[1]; i++)
			{
				c.Row = i;
				y = DrawSections(g, r.Left, y, 2, c);
			}
			c.Row = -1;
			y = DrawSections(g, r.Left, y, 6, c);
			y = DrawSections(g, r.Left, y, 7, c);
			if (p[2] == 1) DrawSections(g, r.Left, y, 4, c);
			DrawSections(g, r.Left, r.Bottom - m.Height(3), 3, c);
		}

		/// <summary>
		/// Draws every employed section of the given type, in Model.Sections order. Element
		/// rectangles are offset from (x, y), and the sections stack by EditRegionHeight. Returns
		/// the y just below the last one; unused sections add no height.
		/// </summary>
		private int DrawSections(Graphics g, int x, int y, int iSectionType, RenderContext c)
		{
			foreach (Section s in Model.Sections)
			{
				if (!s.Employ || s.SectionType != iSectionType) continue;
				foreach (BaseElement el in s.Elements)
					el.Draw(g, new Rectangle(x + el.LocationX, y + el.LocationY, el.SizeWidth, el.SizeHeight), c);
				y += s.EditRegionHeight;
			}
			return y;
		}
	}

	/// <summary>打印预览窗口</summary>
	public class PrintPreviewDialog : System.Windows.Forms.PrintPreviewDialog
	{
		public PrintPreviewDialog()
		{
			Text = "打印预览";
			UseAntiAlias = true;
			// Hooks the click handler on every ToolBar among the dialog's own controls.
			foreach (System.Windows.Forms.Control c in Controls)
				if (c is System.Windows.Forms.ToolBar) ((System.Windows.Forms.ToolBar)c).ButtonClick += ToolBar_ButtonClick;
		}

		/// <summary>Mono 预览窗口的打印按钮（工具栏第一个按钮）自身不打印，由此把文档送到打印机；
		/// 预览后文档上还留着预览的 PrintController，先换回标准的</summary>
		private void ToolBar_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			// Only the first toolbar button is handled; all other buttons keep their default
			// behaviour.
			if (e.Button != ((System.Windows.Forms.ToolBar)sender).Buttons[0]) return;
			Document.PrintController = new StandardPrintController();
			Document.Print();
		}
	}
}
