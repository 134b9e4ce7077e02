/*
 * Shows a chart dialog: on the left, a chart-type drop-down and two checked lists filled from the
 * ColumnTitle and RowsTitle tables; on the right, a panel that repaints the chart after every
 * change. Ticks are written back into each table's Select column, and painting reads only that
 * column, so the tables rather than the list boxes hold what is chosen. DrawChart collects the
 * selected series and categories and looks each value up in DataSource by row index and field
 * name. It passes the resulting matrix to DrawAxes for bars or lines, or to DrawPie, and both of
 * those end with DrawLegend. Setting DataSource does not repaint by itself; the title setters,
 * type changes and Text changes do.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Windows.Forms;

namespace ZENLEREX.Win.Chart
{
    /// <summary>
    /// 图形显示. Draws the data CommonProcess.ShowChart hands it: ColumnTitle lists the series (Name, Key = field of
    /// DataSource, Select), RowsTitle the categories (Name, Key = row of DataSource, Select). ChartType 0 bar, 1 line, 2 pie.
    /// </summary>
    public class ChartDialog : Form
    {
        /// <summary>
        /// Colours are picked by index modulo ten, so the eleventh series or slice reuses the first
        /// colour; DrawLegend uses the same index so each box matches its bar, line or slice.
        /// </summary>
        private static readonly Color[] Palette = { Color.SteelBlue, Color.IndianRed, Color.SeaGreen, Color.Goldenrod, Color.MediumPurple,
            Color.Chocolate, Color.CadetBlue, Color.OliveDrab, Color.HotPink, Color.SlateGray };
        private readonly ComboBox cbType = new ComboBox();
        private readonly CheckedListBox clbColumns = new CheckedListBox(), clbRows = new CheckedListBox();
        /// <summary>
        /// ChartPanel turns on double buffering and redraw on resize, so the whole chart is
        /// repainted without flicker whenever the panel changes size.
        /// </summary>
        private readonly Panel panChart = new ChartPanel();
        private DataTable _columnTitle, _rowsTitle;
        /// <summary>
        /// Guards ListItemCheck while Fill rebuilds a list, so checking items during the rebuild is
        /// not written back into the table.
        /// </summary>
        private bool _filling;

        public ChartDialog()
        {
            Text = "图形显示";
            Size = new Size(760, 500);
            StartPosition = FormStartPosition.CenterParent;
            Panel left = new Panel();
            left.Dock = DockStyle.Left;
            left.Width = 180;
            left.Padding = new Padding(4);
            cbType.DropDownStyle = ComboBoxStyle.DropDownList;
            cbType.Items.AddRange(new object[] { "柱状图", "折线图", "饼图" });
            // The index is set before the handler is attached, so this default (bar) causes no
            // repaint; ChartType reads this same index.
            cbType.SelectedIndex = 0;
            cbType.Dock = DockStyle.Top;
            cbType.SelectedIndexChanged += new EventHandler(cbType_SelectedIndexChanged);
            foreach (CheckedListBox c in new CheckedListBox[] { clbColumns, clbRows })
            {
                c.CheckOnClick = true;
                c.Dock = DockStyle.Top;
                c.Height = 170;
                // Both lists share one handler, which tells them apart by sender.
                c.ItemCheck += new ItemCheckEventHandler(ListItemCheck);
            }
            // With DockStyle.Top the control added last sits highest, so the pairs are added
            // bottom-up: the type caption ends up at the top and the rows list at the bottom.
            left.Controls.Add(clbRows); left.Controls.Add(TitleLabel("数据行"));
            left.Controls.Add(clbColumns); left.Controls.Add(TitleLabel("数据列"));
            left.Controls.Add(cbType); left.Controls.Add(TitleLabel("图形类型"));
            panChart.Dock = DockStyle.Fill;
            panChart.BackColor = Color.White;
            panChart.Paint += new PaintEventHandler(panChart_Paint);
            // The Fill panel is added before the Left panel so the left panel takes its 180 pixels
            // first and the chart gets the rest.
            Controls.Add(panChart);
            Controls.Add(left);
        }

        // A caption over one of the left-hand choices.
        private static Label TitleLabel(string sText)
        {
            Label lbl = new Label();
            lbl.Text = sText;
            lbl.Dock = DockStyle.Top;
            lbl.Height = 20;
            return lbl;
        }

        private void cbType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Only a repaint is needed, because DrawChart reads the type through ChartType on each
            // paint.
            panChart.Invalidate();
        }

        private void panChart_Paint(object sender, PaintEventArgs e)
        {
            DrawChart(e.Graphics, panChart.ClientRectangle);
        }

        public DataTable DataSource { get; set; }
        /// <summary>
        /// Out-of-range values fall back to 0; for example, setting 5 with three items selects the
        /// bar chart instead of throwing.
        /// </summary>
        public int ChartType { get { return cbType.SelectedIndex; } set { cbType.SelectedIndex = value >= 0 && value < cbType.Items.Count ? value : 0; } }
        /// <summary>
        /// Setting a title table rebuilds its list at once from the Name and Select columns; the
        /// table itself is kept, so later ticks change the caller's table.
        /// </summary>
        public DataTable ColumnTitle { get { return _columnTitle; } set { _columnTitle = value; Fill(clbColumns, value); } }
        public DataTable RowsTitle { get { return _rowsTitle; } set { _rowsTitle = value; Fill(clbRows, value); } }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            // Text is drawn as the chart title, so a title change must repaint the panel.
            panChart.Invalidate();
        }

        private void Fill(CheckedListBox list, DataTable dt)
        {
            _filling = true;
            list.Items.Clear();
            // A null table just leaves the list empty; otherwise each row needs Name and Select
            // columns.
            if (dt != null)
                foreach (DataRow dr in dt.Rows) list.Items.Add(dr["Name"].ToString(), IsTrue(dr["Select"]));
            _filling = false;
            panChart.Invalidate();
        }

        // A tick in a list is written back into the Select column of its table.
        private void ListItemCheck(object sender, ItemCheckEventArgs e)
        {
            if (_filling) return;
            // Any sender other than clbColumns is treated as the rows list.
            DataTable dt = sender == clbColumns ? _columnTitle : _rowsTitle;
            // ItemCheck fires before the list's own state changes, so the new state comes from
            // e.NewValue and is stored in the table, from which the following repaint reads it;
            // indexes beyond the table's rows are skipped.
            if (dt != null && e.Index < dt.Rows.Count) dt.Rows[e.Index]["Select"] = e.NewValue == CheckState.Checked;
            panChart.Invalidate();
        }

        private static bool IsTrue(object o)
        {
            bool b;
            // Null, DBNull and any text bool.TryParse rejects count as false; for example, a bool
            // true or the text "True" counts as ticked, but 1 or "1" does not.
            return o != null && o != DBNull.Value && bool.TryParse(o.ToString(), out b) && b;
        }

        private static List<DataRow> Selected(DataTable dt)
        {
            List<DataRow> l = new List<DataRow>();
            // Keeps table order; a null table gives an empty list.
            if (dt != null) foreach (DataRow dr in dt.Rows) if (IsTrue(dr["Select"])) l.Add(dr);
            return l;
        }

        private double Value(DataRow row, DataRow series)
        {
            int r;
            string field = series["Key"].ToString();
            // The category's Key must be an integer index into DataSource.Rows, and the series'
            // Key a column name; a missing DataSource, a non-integer or out-of-range index, or an
            // unknown column gives 0.
            if (DataSource == null || !int.TryParse(row["Key"].ToString(), out r) || r < 0 || r >= DataSource.Rows.Count
                || !DataSource.Columns.Contains(field)) return 0;
            double d;
            // NumberStyles.Any accepts grouping, signs and currency symbols of the current
            // culture; text that still fails to parse gives 0.
            return double.TryParse(DataSource.Rows[r][field].ToString(), NumberStyles.Any, CultureInfo.CurrentCulture, out d) ? d : 0;
        }

        private void DrawChart(Graphics g, Rectangle area)
        {
            g.SmoothingMode = SmoothingMode.AntiAlias;
            g.Clear(Color.White);
            using (Font title = new Font(Font.FontFamily, Font.Size + 3, FontStyle.Bold))
                TextRenderer.DrawText(g, Text, title, new Rectangle(area.X, area.Y + 6, area.Width, title.Height + 4), Color.Black, TextFormatFlags.HorizontalCenter);
            List<DataRow> series = Selected(_columnTitle), rows = Selected(_rowsTitle);
            // Margins: 60 px left for axis labels, 40 top for the title, 140 right for the legend
            // and 50 below for category names; for example, a 560×410 panel gives a 360×320 plot
            // at (60,40).
            Rectangle plot = new Rectangle(area.X + 60, area.Y + 40, area.Width - 200, area.Height - 90);
            // No selected series or rows, or a plot narrower or shorter than 20 px, shows a prompt
            // instead of a chart.
            if (series.Count == 0 || rows.Count == 0 || plot.Width < 20 || plot.Height < 20)
            {
                TextRenderer.DrawText(g, "请选择数据列和数据行", Font, area, Color.Gray, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
                return;
            }
            // v[s, r] holds series s at category r, both in the order of their selected rows.
            double[,] v = new double[series.Count, rows.Count];
            for (int s = 0; s < series.Count; s++)
                for (int r = 0; r < rows.Count; r++) v[s, r] = Value(rows[r], series[s]);
            // A pie shows only the first selected series; other ticked series are ignored.
            if (ChartType == 2) DrawPie(g, plot, series[0]["Name"].ToString(), rows, v);
            else DrawAxes(g, plot, series, rows, v, ChartType == 1);
        }

        private void DrawAxes(Graphics g, Rectangle plot, List<DataRow> series, List<DataRow> rows, double[,] v, bool line)
        {
            // Both bounds start at 0, so the range always includes zero and bars grow from a zero
            // line; max equals min only when every value is 0, and the span is then forced to 0..1
            // so PlotY does not divide by zero.
            double max = 0, min = 0;
            foreach (double d in v) { max = Math.Max(max, d); min = Math.Min(min, d); }
            if (max == min) max = min + 1;
            for (int i = 0; i <= 5; i++)
            {
                // Six gridlines at fifths of the range; for example, min -20 and max 80 give
                // labels -20, 0, 20, 40, 60 and 80.
                double d = min + (max - min) * i / 5;
                float yy = PlotY(plot, min, max, d);
                g.DrawLine(Pens.Gainsboro, plot.Left, yy, plot.Right, yy);
                TextRenderer.DrawText(g, d.ToString("#,##0.##"), Font, new Rectangle(plot.Left - 60, (int)yy - 8, 56, 16), Color.Black, TextFormatFlags.Right);
            }
            g.DrawLine(Pens.Black, plot.Left, plot.Top, plot.Left, plot.Bottom);
            // The horizontal axis is drawn at value 0, not at the plot bottom, so negative bars
            // hang below it.
            g.DrawLine(Pens.Black, plot.Left, PlotY(plot, min, max, 0), plot.Right, PlotY(plot, min, max, 0));
            // Each category gets an equal slot, and 80% of it is shared by the series bars,
            // leaving 10% on each side; for example, a width of 360 with 3 rows and 2 series gives
            // 120-px slots and 48-px bars.
            float slot = (float)plot.Width / rows.Count, bar = slot * 0.8f / series.Count;
            for (int r = 0; r < rows.Count; r++)
                TextRenderer.DrawText(g, rows[r]["Name"].ToString(), Font, new Rectangle((int)(plot.Left + r * slot), plot.Bottom + 4, (int)slot, Font.Height * 2),
                    Color.Black, TextFormatFlags.HorizontalCenter | TextFormatFlags.WordBreak | TextFormatFlags.EndEllipsis);
            for (int s = 0; s < series.Count; s++)
            {
                Color c = Palette[s % Palette.Length];
                PointF[] pts = new PointF[rows.Count];
                for (int r = 0; r < rows.Count; r++)
                {
                    // Clamping to 0 makes each bar run between the zero line and its value, so -30
                    // spans from 0 down to -30; the height is at least 1 so a zero value still
                    // shows as a line.
                    float top = PlotY(plot, min, max, Math.Max(v[s, r], 0)), bottom = PlotY(plot, min, max, Math.Min(v[s, r], 0));
                    // Line points sit at the centre of each slot.
                    pts[r] = new PointF(plot.Left + (r + 0.5f) * slot, PlotY(plot, min, max, v[s, r]));
                    if (!line)
                        using (Brush b = new SolidBrush(c)) g.FillRectangle(b, plot.Left + r * slot + slot * 0.1f + s * bar, top, bar, Math.Max(1, bottom - top));
                }
                if (line)
                    using (Pen p = new Pen(c, 2))
                    using (Brush b = new SolidBrush(c))
                    {
                        // DrawLines needs at least two points; a single category shows only its
                        // dot.
                        if (pts.Length > 1) g.DrawLines(p, pts);
                        foreach (PointF pt in pts) g.FillEllipse(b, pt.X - 3, pt.Y - 3, 6, 6);
                    }
            }
            List<string> names = new List<string>();
            foreach (DataRow s in series) names.Add(s["Name"].ToString());
            DrawLegend(g, plot, names);
        }

        // The height on the plot of value d, the plot spanning min to max.
        private static float PlotY(Rectangle plot, double min, double max, double d)
        {
            // Linear map with min at plot.Bottom and max at plot.Top; for example, with min 0, max
            // 100, height 320 and bottom 360, value 25 lands at y 280.
            return plot.Bottom - (float)((d - min) / (max - min) * plot.Height);
        }

        private void DrawPie(Graphics g, Rectangle plot, string name, List<DataRow> rows, double[,] v)
        {
            double sum = 0;
            // Slices use absolute values, so a negative value takes room like a positive one.
            for (int r = 0; r < rows.Count; r++) sum += Math.Abs(v[0, r]);
            int d = Math.Min(plot.Width, plot.Height);
            // The pie is the largest square that fits, centred in the plot.
            Rectangle pie = new Rectangle(plot.Left + (plot.Width - d) / 2, plot.Top + (plot.Height - d) / 2, d, d);
            // Slices start at the top (-90 degrees) and run clockwise; for example, values 30, -10
            // and 60 sum to 100 and give sweeps of 108, 36 and 216 degrees.
            float start = -90;
            List<string> names = new List<string>();
            for (int r = 0; r < rows.Count; r++)
            {
                // When every value is 0, each row gets an equal slice, and its label shows 0%.
                float sweep = sum == 0 ? 360f / rows.Count : (float)(Math.Abs(v[0, r]) / sum * 360);
                using (Brush b = new SolidBrush(Palette[r % Palette.Length])) g.FillPie(b, pie, start, sweep);
                // The white outline separates adjacent slices.
                g.DrawPie(Pens.White, pie, start, sweep);
                start += sweep;
                // Each legend label is the row name plus its share, formatted as a percentage with
                // one decimal.
                names.Add(rows[r]["Name"] + " " + (sum == 0 ? 0 : Math.Abs(v[0, r]) / sum).ToString("P1"));
            }
            TextRenderer.DrawText(g, name, Font, new Rectangle(plot.Left, plot.Bottom + 4, plot.Width, Font.Height + 4), Color.Black, TextFormatFlags.HorizontalCenter);
            DrawLegend(g, plot, names);
        }

        private void DrawLegend(Graphics g, Rectangle plot, List<string> names)
        {
            // Entries stack down from the plot top, inside the strip to the right of the plot,
            // with text cut by an ellipsis at 130 px.
            int y = plot.Top;
            for (int i = 0; i < names.Count; i++, y += Font.Height + 6)
            {
                using (Brush b = new SolidBrush(Palette[i % Palette.Length])) g.FillRectangle(b, plot.Right + 16, y + 2, 12, 12);
                TextRenderer.DrawText(g, names[i], Font, new Rectangle(plot.Right + 32, y, 130, Font.Height + 4), Color.Black, TextFormatFlags.EndEllipsis);
            }
        }

        private class ChartPanel : Panel
        {
            public ChartPanel() { DoubleBuffered = true; ResizeRedraw = true; }
        }
    }
}
