/*
 * Draws element borders and text and turns cell values into display text, for both the design area
 * and printing. RenderContext carries the data and page position of one drawing pass. Value
 * fetches a single cell, Aggregate sums or averages a column over the current page or up to its
 * end, and both give bracketed field names when designing.
 */
using System;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;

namespace ZENLEREX.Win.Reporting.Basics.Cartography
{
	/// <summary>设计区与打印共用的绘图：边框、文字、取值与统计。</summary>
	public static class Painter
	{
		internal static Pen LinePen(int iStyle)
		{
			// Style 3 draws a 2-pixel line, style 2 a dashed one, and any other style a solid
			// 1-pixel line; the caller disposes the pen.
			Pen p = new Pen(Color.Black, iStyle == 3 ? 2 : 1);
			if (iStyle == 2) p.DashStyle = DashStyle.Dash;
			return p;
		}

		internal static void DrawBorders(Graphics g, Rectangle r, int iTop, int iBottom, int iLeft, int iRight)
		{
			Side(g, iTop, r.Left, r.Top, r.Right, r.Top);
			Side(g, iBottom, r.Left, r.Bottom, r.Right, r.Bottom);
			Side(g, iLeft, r.Left, r.Top, r.Left, r.Bottom);
			Side(g, iRight, r.Right, r.Top, r.Right, r.Bottom);
		}

		private static void Side(Graphics g, int iStyle, int x1, int y1, int x2, int y2)
		{
			// Zero or negative style means no line on that side.
			if (iStyle <= 0) return;
			using (Pen p = LinePen(iStyle)) g.DrawLine(p, x1, y1, x2, y2);
		}

		internal static Font CreateFont(float fSize, bool bBold)
		{
			// A size of zero or less falls back to 9 points; the caller disposes the font.
			return new Font("宋体", fSize > 0 ? fSize : 9f, bBold ? FontStyle.Bold : FontStyle.Regular);
		}

		/// <summary>iAlignment：0左,1中,2右</summary>
		internal static void DrawText(Graphics g, string sText, Font f, Rectangle r, int iAlignment)
		{
			if (string.IsNullOrEmpty(sText)) return;
			using (StringFormat sf = new StringFormat())
			{
				sf.Alignment = iAlignment == 1 ? StringAlignment.Center : iAlignment == 2 ? StringAlignment.Far : StringAlignment.Near;
				sf.LineAlignment = StringAlignment.Center;
				sf.Trimming = StringTrimming.Character;
				// Insets the text by 1 pixel on each side and keeps the width at least 1; text is
				// centered vertically.
				g.DrawString(sText, f, Brushes.Black, new RectangleF(r.X + 1, r.Y, Math.Max(1, r.Width - 2), r.Height), sf);
			}
		}

		/// <summary>DataType：2数值(按DataFormat)，7文本；日期只取年月日</summary>
		internal static string Format(object o, int iDataType, string sFormat)
		{
			if (o == null || o == DBNull.Value) return "";
			if (o is DateTime)
			{
				DateTime d = (DateTime)o;
				// Midnight values print as date only, e.g. "2020-03-05"; any other time adds
				// HH:mm:ss.
				return d.TimeOfDay == TimeSpan.Zero ? d.ToString("yyyy-MM-dd") : d.ToString("yyyy-MM-dd HH:mm:ss");
			}
			decimal m;
			// Applies the format only to type 2 values that parse in the current culture;
			// everything else prints as trimmed text.
			if (iDataType == 2 && !string.IsNullOrEmpty(sFormat) && decimal.TryParse(o.ToString(), NumberStyles.Any, CultureInfo.CurrentCulture, out m))
				return m.ToString(sFormat);
			return o.ToString().Trim();
		}
	}

	/// <summary>一页（或设计区）绘制时的数据与位置</summary>
	internal class RenderContext
	{
		internal bool Design;
		internal DataSet Data;
		internal DataTable Detail;
		/// <summary>
		/// The detail row being drawn; a negative value makes Value read row 0.
		/// </summary>
		internal int Row = -1;
		internal int PageFirstRow, PageRowCount;
		internal int Page = 1, Pages = 1;

		internal DataTable Table(string sTable)
		{
			// An empty table name, or no DataSet, means the detail table.
			if (sTable == "" || Data == null) return Detail;
			return Data.Tables[sTable];
		}

		internal object Value(string sTable, string sField, int iRow)
		{
			DataTable dt = Table(sTable);
			if (Design && (dt == null || dt.Rows.Count == 0 || !dt.Columns.Contains(sField)))
				return "[" + sField + "]";
			if (dt == null || !dt.Columns.Contains(sField)) return null;
			// Tables other than the detail table always give their first row.
			if (dt != Detail || iRow < 0) iRow = 0;
			return iRow < dt.Rows.Count ? dt.Rows[iRow][sField] : null;
		}

		/// <summary>iType：1本页合计,2本页平均,3从第一行累计到本页末的合计</summary>
		internal string Aggregate(string sTable, string sField, int iType, int iDataType, string sFormat)
		{
			if (Design) return "[" + sField + "]";
			DataTable dt = Table(sTable);
			if (dt == null || !dt.Columns.Contains(sField)) return "";
			// For example, with PageFirstRow 20, PageRowCount 10 and 25 rows, types 1 and 2 use
			// rows 20 to 24, while type 3 uses rows 0 to 24.
			int iFrom = iType == 3 ? 0 : PageFirstRow, iTo = Math.Min(dt.Rows.Count, PageFirstRow + PageRowCount);
			decimal dSum = 0, d;
			for (int i = iFrom; i < iTo; i++)
				if (decimal.TryParse(dt.Rows[i][sField].ToString(), NumberStyles.Any, CultureInfo.CurrentCulture, out d))
					dSum += d;
			if (iType == 2) dSum = iTo > iFrom ? dSum / (iTo - iFrom) : 0;
			// Averages default to "0.##"; sums with no format print the decimal as it is.
			return Painter.Format(dSum, 2, string.IsNullOrEmpty(sFormat) ? (iType == 2 ? "0.##" : "") : sFormat);
		}
	}
}
