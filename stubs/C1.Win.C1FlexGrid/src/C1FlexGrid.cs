// Stand-in for the C1 FlexGrid grid control (C1.Win.C1FlexGrid.C1FlexGridBase / C1FlexGrid), written from the
// project's callers: an unbound grid that stores typed cells in rows and columns (with fixed header rows and
// columns), paints and scrolls them, resizes, moves and sorts columns, edits a cell with a text box or a
// drop-down list, subtotals and exports, and raises the events the project handles in the order it expects.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Security;
using System.Text;
using System.Windows.Forms;

namespace C1.Win.C1FlexGrid
{
    public class C1FlexGrid : C1FlexGridBase { }

    public class C1FlexGridBase : Control, ISupportInitialize
    {
        readonly HScrollBar hbar = new HScrollBar();
        readonly VScrollBar vbar = new VScrollBar();
        CellStyleCollection styles = new CellStyleCollection();
        int row = -1, col = -1, sx, sy, maxX, maxY, totalW, totalH, fixedW, fixedH;
        int[] rowTop = { 0 }, colLeft = { 0 };
        Rectangle area;
        bool redraw = true, layoutDirty = true, updatingBars, finishing, loading;
        Control editor;
        GridTextBox tb;
        GridComboBox cb;
        int er, ec;
        int resizeCol = -1, resizeStart, downCol = -1, downX;
        bool dragging, selecting;
        int lostFocus;
        string columnInfo = "", styleInfo = "";
        Util.BaseControls.BorderStyleEnum borderStyle = Util.BaseControls.BorderStyleEnum.Fixed3D;
        ScrollBars scrollBars = ScrollBars.Both;

        public C1FlexGridBase()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint
                | ControlStyles.ResizeRedraw | ControlStyles.Selectable, true);
            Cols = new ColumnCollection(this);
            Rows = new RowCollection(this);
            Cols.Count = 10;
            Rows.Count = 50;
            row = 1; col = 1;
            BackColor = SystemColors.Window;
            hbar.Visible = vbar.Visible = false;
            hbar.TabStop = vbar.TabStop = false;
            hbar.ValueChanged += (s, e) => ScrollTo(hbar.Value, sy);
            vbar.ValueChanged += (s, e) => ScrollTo(sx, vbar.Value);
            Controls.Add(hbar);
            Controls.Add(vbar);
        }

        #region properties
        public RowCollection Rows { get; }
        public ColumnCollection Cols { get; }
        public CellStyleCollection Styles { get { return styles; } set { styles = value ?? new CellStyleCollection(); Invalidate(); } }
        public GridTree Tree { get; } = new GridTree();
        /// <summary>The open cell editor (a TextBox, or a ComboBox for list columns), or null when not editing.</summary>
        public Control Editor => editor;
        public bool AllowEditing { get; set; } = true;
        public AllowMergingEnum AllowMerging { get { return allowMerging; } set { allowMerging = value; Invalidate(); } }
        AllowMergingEnum allowMerging;
        public AllowSortingEnum AllowSorting { get; set; } = AllowSortingEnum.SingleColumn;
        public AllowDraggingEnum AllowDragging { get; set; } = AllowDraggingEnum.Columns;
        public AllowResizingEnum AllowResizing { get; set; } = AllowResizingEnum.Columns;
        /// <summary>
        /// Stored only; this stub never lets the user freeze columns, whereas C1FlexGrid lets them
        /// drag to freeze when AllowFreezing is set.
        /// </summary>
        public AllowFreezingEnum AllowFreezing { get; set; }
        public SelectionModeEnum SelectionMode { get { return selectionMode; } set { selectionMode = value; Invalidate(); } }
        SelectionModeEnum selectionMode;
        public FocusRectEnum FocusRect { get; set; } = FocusRectEnum.Light;
        public KeyActionEnum KeyActionEnter { get; set; } = KeyActionEnum.MoveDown;
        public bool ShowCursor { get; set; }
        /// <summary>
        /// Stored only: subtotal rows always go below their group here, while C1FlexGrid puts them
        /// above the data for AboveData.
        /// </summary>
        public SubtotalPositionEnum SubtotalPosition { get; set; } = SubtotalPositionEnum.BelowData;
        public Image CellButtonImage { get; set; }
        public Util.BaseControls.BorderStyleEnum BorderStyle { get { return borderStyle; } set { borderStyle = value; LayoutChanged(); } }
        public ScrollBars ScrollBars { get { return scrollBars; } set { scrollBars = value; LayoutChanged(); } }
        /// <summary>While false the grid is not painted (bulk updates).</summary>
        public bool Redraw { get { return redraw; } set { redraw = value; if (value) LayoutChanged(); } }

        /// <summary>Column layout: "count,fixed,0,0,0,defaultWidth,Columns:i{Width:..;Caption:"..";DataType:..;Visible:..;}\t...".</summary>
        public string ColumnInfo
        {
            // Returns the last string that was set rather than the current column layout, which
            // C1FlexGrid builds from the columns on each read.
            get { return columnInfo; }
            set
            {
                columnInfo = value ?? "";
                int k = columnInfo.IndexOf("Columns:", StringComparison.Ordinal), n;
                string[] h = (k < 0 ? columnInfo : columnInfo.Substring(0, k)).Split(',');
                if (h.Length > 0 && int.TryParse(h[0], out n)) Cols.Count = n;
                if (h.Length > 1 && int.TryParse(h[1], out n)) Cols.Fixed = n;
                if (h.Length > 5 && int.TryParse(h[5], out n)) Cols.DefaultSize = n;
                if (k < 0) return;
                foreach (string entry in columnInfo.Substring(k + 8).Split('\t'))
                {
                    int b = entry.IndexOf('{'), i;
                    if (b <= 0 || !int.TryParse(entry.Substring(0, b), out i) || i >= Cols.Count) continue;
                    Column c = Cols[i];
                    foreach (KeyValuePair<string, string> kv in ParseProps(entry.Substring(b)))
                    {
                        string v = kv.Value.Trim();
                        TextAlignEnum ta;
                        switch (kv.Key)
                        {
                            case "Width": c.Width = int.Parse(v); break;
                            case "Caption": c.Caption = v.Trim('"'); break;
                            case "Name": c.Name = v.Trim('"'); break;
                            case "DataType": c.DataType = Type.GetType(v); break;
                            case "Format": c.Format = v.Trim('"'); break;
                            case "ComboList": c.ComboList = v.Trim('"'); break;
                            case "Visible": c.Visible = bool.Parse(v); break;
                            case "AllowEditing": c.AllowEditing = bool.Parse(v); break;
                            case "AllowResizing": c.AllowResizing = bool.Parse(v); break;
                            case "AllowMerging": c.AllowMerging = bool.Parse(v); break;
                            case "TextAlign": if (Enum.TryParse(v, out ta)) c.TextAlign = ta; break;
                            case "TextAlignFixed": if (Enum.TryParse(v, out ta)) c.TextAlignFixed = ta; break;
                        }
                    }
                }
            }
        }

        /// <summary>Style definitions in the same form as the CellStyleCollection(string) constructor takes.</summary>
        public string StyleInfo { get { return styleInfo; } set { styleInfo = value ?? ""; styles.Parse(styleInfo); Invalidate(); } }

        internal static IEnumerable<KeyValuePair<string, string>> ParseProps(string braced)
        {
            string body = braced.Trim().TrimStart('{');
            int e = body.LastIndexOf('}');
            if (e >= 0) body = body.Substring(0, e);
            foreach (string p in body.Split(';'))
            {
                int i = p.IndexOf(':');
                if (i > 0) yield return new KeyValuePair<string, string>(p.Substring(0, i).Trim(), p.Substring(i + 1));
            }
        }

        public int Row
        {
            get { return row; }
            set { if (value < -1 || value >= Rows.Count) throw new ArgumentOutOfRangeException(nameof(Row)); SetCursor(value, col, true); }
        }
        public int Col
        {
            get { return col; }
            set { if (value < -1 || value >= Cols.Count) throw new ArgumentOutOfRangeException(nameof(Col)); SetCursor(row, value, true); }
        }

        /// <summary>First scrollable row shown at the top.</summary>
        public int TopRow
        {
            get
            {
                EnsureLayout();
                for (int r = FixedRows; r < Rows.Count; r++)
                    if (rowTop[r + 1] - fixedH > sy) return r;
                return Rows.Count - 1;
            }
            set
            {
                EnsureLayout();
                int r = Math.Min(Math.Max(value, FixedRows), Rows.Count - 1);
                if (r >= FixedRows) ScrollTo(sx, rowTop[r] - fixedH);
            }
        }

        /// <summary>Scroll offsets as negative pixel values, like AutoScrollPosition.</summary>
        public Point ScrollPosition
        {
            get { EnsureLayout(); return new Point(-sx, -sy); }
            set { ScrollTo(Math.Abs(value.X), Math.Abs(value.Y)); }
        }

        public object this[int row, int col]
        {
            get { object v; return Rows[row].cells.TryGetValue(Cols[col], out v) ? v : null; }
            set
            {
                Row r = Rows[row];
                Column c = Cols[col];
                object v = row < Rows.Fixed ? (value is DBNull ? null : value) : Coerce(value, c);
                if (v == null) r.cells.Remove(c); else r.cells[c] = v;
                if (redraw) Invalidate();
            }
        }

        public object this[int row, string colName]
        {
            get { return this[row, ColIndex(colName)]; }
            set { this[row, ColIndex(colName)] = value; }
        }
        #endregion

        #region events
        public event RowColEventHandler StartEdit, SetupEditor, AfterEdit, CellButtonClick, AfterResizeColumn;
        public event KeyPressEditEventHandler KeyPressEdit;
        public event KeyEditEventHandler KeyDownEdit;
        public event EventHandler ChangeEdit, RowColChange;
        public event ValidateEditEventHandler ValidateEdit;
        public event RangeEventHandler BeforeRowColChange, AfterRowColChange, AfterScroll;
        public event DragRowColEventHandler AfterDragColumn;
        public event SortColEventHandler AfterSort;
        #endregion

        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { LayoutChanged(); }

        #region data
        int ColIndex(string name)
        {
            int i = Cols.IndexOf(name);
            if (i < 0) throw new ArgumentException("Column '" + name + "' not found.");
            return i;
        }

        object Get(Row r, Column c) { object v; return r.cells.TryGetValue(c, out v) ? v : null; }

        /// <summary>Converts a value to the column's DataType where it can; empty and DBNull become null.</summary>
        static object Coerce(object v, Column c)
        {
            if (v == null || v is DBNull) return null;
            Type t = c.DataType;
            if (t == null || t == typeof(object) || t.IsInstanceOfType(v)) return v;
            string s = v as string;
            if (s != null && s.Trim().Length == 0) return t == typeof(string) ? v : null;
            try { return Convert.ChangeType(v, t); } catch { return v; }
        }

        string Display(object v, Column c)
        {
            if (v == null) return "";
            IFormattable f = v as IFormattable;
            if (f != null && !string.IsNullOrEmpty(c.Format))
                try { return f.ToString(c.Format, null); } catch (FormatException) { }
            return v.ToString();
        }

        static int CompareValues(object a, object b)
        {
            if (a == null || b == null) return a == null ? (b == null ? 0 : -1) : 1;
            if (a.GetType() == b.GetType() && a is IComparable) return ((IComparable)a).CompareTo(b);
            double x, y;
            if (double.TryParse(a.ToString(), out x) && double.TryParse(b.ToString(), out y)) return x.CompareTo(y);
            return string.Compare(a.ToString(), b.ToString(), StringComparison.CurrentCulture);
        }

        /// <summary>Inserts a row at index; item holds tab-separated cell texts from column 0.</summary>
        public Row AddItem(string item, int index)
        {
            Row r = new Row(this);
            Rows.Insert(index, r);
            if (!string.IsNullOrEmpty(item))
            {
                string[] p = item.Split('\t');
                for (int i = 0; i < p.Length && i < Cols.Count; i++) this[index, i] = p[i];
            }
            return r;
        }

        /// <summary>Index of the first row from rowStart whose cell in col equals objFind (then from the top if wrap), or -1.</summary>
        public int FindRow(object objFind, int rowStart, int col, bool wrap)
        {
            for (int r = Math.Max(rowStart, 0); r < Rows.Count; r++) if (Matches(r, col, objFind)) return r;
            if (wrap) for (int r = Rows.Fixed; r < Math.Min(rowStart, Rows.Count); r++) if (Matches(r, col, objFind)) return r;
            return -1;
        }

        bool Matches(int r, int c, object o)
        {
            object v = this[r, c];
            if (v == null || o == null) return v == o;
            return v.Equals(o) || v.ToString() == o.ToString();
        }

        /// <summary>Sorts the scrollable rows on columns col1..col2 (stable).</summary>
        public void Sort(SortFlags order, int col1, int col2)
        {
            if (editor != null) FinishEditing();
            int fr = Rows.Fixed, sign = (order & SortFlags.Descending) != 0 ? -1 : 1;
            List<Row> data = Rows.list.GetRange(fr, Rows.Count - fr);
            Dictionary<Row, int> pos = new Dictionary<Row, int>();
            for (int i = 0; i < data.Count; i++) pos[data[i]] = i;
            List<Column> keys = Cols.list.GetRange(col1, col2 - col1 + 1);
            data.Sort((a, b) =>
            {
                foreach (Column c in keys)
                {
                    int k = CompareValues(Get(a, c), Get(b, c));
                    if (k != 0) return sign * k;
                }
                return pos[a].CompareTo(pos[b]);
            });
            Rows.list.RemoveRange(fr, data.Count);
            Rows.list.InsertRange(fr, data);
            LayoutChanged();
        }

        public void Subtotal(AggregateEnum function) { Subtotal(function, 0, -1, -1, null); }

        /// <summary>
        /// Clear removes all subtotal rows. Sum adds (or refills) one subtotal row below each group of rows that
        /// agree on the columns up to groupOn (groupOn -1: one grand-total row after all data), holding the sum of
        /// totalOn and the caption in the tree column.
        /// </summary>
        public void Subtotal(AggregateEnum function, int level, int groupOn, int totalOn, string caption)
        {
            if (editor != null) CloseEditor();
            if (function == AggregateEnum.Clear)
            {
                Rows.list.RemoveAll(r => r.IsNode);
                ShapeChanged();
                return;
            }
            // Only Clear and Sum do anything here. Average, Count, Max, Min and the other
            // aggregates return silently, whereas C1FlexGrid computes them.
            if (function != AggregateEnum.Sum) return;
            List<List<Row>> runs = new List<List<Row>>();
            for (int i = Rows.Fixed; i < Rows.Count; i++)
            {
                Row r = Rows.list[i];
                if (r.IsNode) continue;
                if (runs.Count == 0 || !SameGroup(runs[runs.Count - 1][0], r, groupOn)) runs.Add(new List<Row>());
                runs[runs.Count - 1].Add(r);
            }
            Column tc = Cols[totalOn];
            foreach (List<Row> run in runs)
            {
                decimal sum = 0;
                foreach (Row r in run)
                {
                    object v = Get(r, tc);
                    try { if (v != null) sum += Convert.ToDecimal(v); } catch (FormatException) { } catch (InvalidCastException) { }
                }
                int p = Rows.list.IndexOf(run[run.Count - 1]) + 1;
                Row node = null;
                for (int q = p; q < Rows.Count && Rows.list[q].IsNode; q++)
                {
                    Row n = Rows.list[q];
                    if (n.Level == level && n.GroupOn == groupOn) { node = n; break; }
                    if (n.Level > level || (n.Level == level && n.GroupOn > groupOn)) p = q + 1;
                }
                if (node == null)
                {
                    node = new Row(this) { Level = level, GroupOn = groupOn };
                    Rows.list.Insert(p, node);
                    int cc = Tree.Column >= 0 && Tree.Column < Cols.Count ? Tree.Column : Math.Max(groupOn, Cols.Fixed);
                    if (caption != null && cc < Cols.Count) node.cells[Cols[cc]] = caption;
                }
                object s = Coerce(sum, tc);
                if (s == null) node.cells.Remove(tc); else node.cells[tc] = s;
            }
            ShapeChanged();
        }

        bool SameGroup(Row a, Row b, int groupOn)
        {
            for (int c = Cols.Fixed; c <= groupOn && c < Cols.Count; c++)
                if (CompareValues(Get(a, Cols[c]), Get(b, Cols[c])) != 0) return false;
            return true;
        }

        /// <summary>Writes the grid as an Excel XML spreadsheet.</summary>
        public void SaveExcel(string fileName, string sheetName, FileFlags flags)
        {
            bool withFixed = (flags & FileFlags.IncludeFixedCells) != 0, visibleOnly = (flags & FileFlags.VisibleOnly) != 0;
            // Writes an XML Spreadsheet text file, not the binary Excel workbook C1FlexGrid's
            // SaveExcel produces.
            StringBuilder sb = new StringBuilder("<?xml version=\"1.0\"?>\r\n<?mso-application progid=\"Excel.Sheet\"?>\r\n"
                + "<Workbook xmlns=\"urn:schemas-microsoft-com:office:spreadsheet\" xmlns:ss=\"urn:schemas-microsoft-com:office:spreadsheet\">\r\n"
                + "<Worksheet ss:Name=\"" + SecurityElement.Escape(sheetName) + "\"><Table>\r\n");
            for (int r = withFixed ? 0 : Rows.Fixed; r < Rows.Count; r++)
            {
                sb.Append("<Row>");
                for (int c = withFixed ? 0 : Cols.Fixed; c < Cols.Count; c++)
                {
                    if (visibleOnly && !Cols[c].Visible) continue;
                    object v = this[r, c];
                    bool num = v is decimal || v is double || v is int || v is long || v is float || v is short;
                    string t = num ? Convert.ToString(v, CultureInfo.InvariantCulture) : Display(v, Cols[c]);
                    sb.Append("<Cell><Data ss:Type=\"" + (num ? "Number" : "String") + "\">" + SecurityElement.Escape(t) + "</Data></Cell>");
                }
                sb.Append("</Row>\r\n");
            }
            sb.Append("</Table></Worksheet></Workbook>\r\n");
            File.WriteAllText(fileName, sb.ToString(), Encoding.UTF8);
        }
        #endregion

        #region cursor
        public void Select(int row, int col) { SetCursor(row, col, true); }

        bool SetCursor(int r, int c, bool show)
        {
            if (r == row && c == col) { if (show) ShowCell(r, c); return true; }
            if (editor != null && !FinishEditing()) return false;
            if (r >= Rows.Count || c >= Cols.Count) return false;
            RangeEventArgs b = new RangeEventArgs();
            BeforeRowColChange?.Invoke(this, b);
            if (b.Cancel) return false;
            row = r; col = c;
            if (show) ShowCell(r, c);
            Invalidate();
            CursorChanged();
            return true;
        }

        void CursorChanged()
        {
            RowColChange?.Invoke(this, EventArgs.Empty);
            AfterRowColChange?.Invoke(this, new RangeEventArgs());
        }

        void Move(int r, int c)
        {
            if (Rows.Count <= Rows.Fixed || Cols.Count <= Cols.Fixed) return;
            r = Math.Min(Math.Max(r, Rows.Fixed), Rows.Count - 1);
            SetCursor(r, Math.Min(Math.Max(c, Cols.Fixed), Cols.Count - 1), true);
        }

        void MoveCol(int step)
        {
            for (int c = col + step; c >= Cols.Fixed && c < Cols.Count; c += step)
                if (Cols[c].Visible) { Move(row, c); return; }
        }

        void ShowCell(int r, int c)
        {
            EnsureLayout();
            int x = sx, y = sy;
            if (r >= FixedRows && r < Rows.Count)
            {
                int top = rowTop[r] - fixedH, bottom = rowTop[r + 1] - fixedH, view = area.Height - fixedH;
                if (top < y) y = top; else if (bottom > y + view) y = Math.Min(top, bottom - view);
            }
            if (c >= FixedCols && c < Cols.Count)
            {
                int left = colLeft[c] - fixedW, right = colLeft[c + 1] - fixedW, view = area.Width - fixedW;
                if (left < x) x = left; else if (right > x + view) x = Math.Min(left, right - view);
            }
            ScrollTo(x, y);
        }
        #endregion

        #region layout and scrolling
        int FixedRows => Math.Min(Rows.Fixed, Rows.Count);
        int FixedCols => Math.Min(Cols.Fixed + Cols.Frozen, Cols.Count);
        int BorderWidth => borderStyle == Util.BaseControls.BorderStyleEnum.None ? 0 : borderStyle == Util.BaseControls.BorderStyleEnum.Fixed3D ? 2 : 1;

        internal void LayoutChanged()
        {
            layoutDirty = true;
            if (redraw) Invalidate();
        }

        /// <summary>Keeps the cursor and the editor inside the grid after rows or columns were added or removed.</summary>
        internal void ShapeChanged()
        {
            if (Cols == null || Rows == null) return;
            if (editor != null && (er >= Rows.Count || ec >= Cols.Count)) CloseEditor();
            LayoutChanged();
            int r = Math.Min(row, Rows.Count - 1), c = Math.Min(col, Cols.Count - 1);
            if (c < 0 && Cols.Count > Cols.Fixed) c = col = Cols.Fixed;
            if (r != row || c != col) { row = r; col = c; CursorChanged(); }
        }

        internal int RowTop(int r) { EnsureLayout(); return rowTop[r]; }

        void EnsureLayout()
        {
            if (!layoutDirty) return;
            layoutDirty = false;
            int nr = Rows.Count, nc = Cols.Count;
            rowTop = new int[nr + 1];
            for (int i = 0; i < nr; i++) rowTop[i + 1] = rowTop[i] + Math.Max(0, Rows[i].Height);
            colLeft = new int[nc + 1];
            for (int i = 0; i < nc; i++) colLeft[i + 1] = colLeft[i] + (Cols[i].Visible ? Math.Max(0, Cols[i].Width) : 0);
            fixedH = rowTop[FixedRows]; fixedW = colLeft[FixedCols]; totalH = rowTop[nr]; totalW = colLeft[nc];
            int b = BorderWidth, bh = SystemInformation.HorizontalScrollBarHeight, bw = SystemInformation.VerticalScrollBarWidth;
            Rectangle inner = new Rectangle(b, b, Math.Max(0, Width - 2 * b), Math.Max(0, Height - 2 * b));
            bool allowH = scrollBars == ScrollBars.Both || scrollBars == ScrollBars.Horizontal;
            bool allowV = scrollBars == ScrollBars.Both || scrollBars == ScrollBars.Vertical;
            bool needH = false, needV = false;
            for (int k = 0; k < 2; k++)
            {
                needH = allowH && totalW > inner.Width - (needV ? bw : 0);
                needV = allowV && totalH > inner.Height - (needH ? bh : 0);
            }
            area = new Rectangle(inner.X, inner.Y, Math.Max(0, inner.Width - (needV ? bw : 0)), Math.Max(0, inner.Height - (needH ? bh : 0)));
            maxX = Math.Max(0, totalW - area.Width);
            maxY = Math.Max(0, totalH - area.Height);
            sx = Math.Min(sx, maxX); sy = Math.Min(sy, maxY);
            updatingBars = true;
            SetBar(hbar, needH, new Rectangle(area.X, area.Bottom, area.Width, bh), totalW - fixedW, area.Width - fixedW, sx);
            SetBar(vbar, needV, new Rectangle(area.Right, area.Y, bw, area.Height), totalH - fixedH, area.Height - fixedH, sy);
            updatingBars = false;
            PlaceEditor();
        }

        static void SetBar(ScrollBar bar, bool show, Rectangle bounds, int content, int view, int value)
        {
            bar.Visible = show;
            if (!show) return;
            bar.Bounds = bounds;
            bar.Minimum = 0;
            bar.Maximum = Math.Max(0, content - 1);
            bar.LargeChange = Math.Max(1, view);
            bar.SmallChange = 16;
            bar.Value = Math.Min(value, Math.Max(0, bar.Maximum - bar.LargeChange + 1));
        }

        void ScrollTo(int x, int y)
        {
            if (updatingBars) return;
            EnsureLayout();
            x = Math.Min(Math.Max(x, 0), maxX);
            y = Math.Min(Math.Max(y, 0), maxY);
            if (x == sx && y == sy) return;
            sx = x; sy = y;
            updatingBars = true;
            if (hbar.Visible) hbar.Value = Math.Min(sx, Math.Max(0, hbar.Maximum - hbar.LargeChange + 1));
            if (vbar.Visible) vbar.Value = Math.Min(sy, Math.Max(0, vbar.Maximum - vbar.LargeChange + 1));
            updatingBars = false;
            PlaceEditor();
            Invalidate();
            AfterScroll?.Invoke(this, new RangeEventArgs());
        }

        /// <summary>Screen rectangle of the cell block r1..r2 x c1..c2 (all in the same fixed/scrolling part).</summary>
        Rectangle CellRect(int r1, int c1, int r2, int c2)
        {
            int y = area.Y + rowTop[r1] - (r1 >= FixedRows ? sy : 0);
            int x = area.X + colLeft[c1] - (c1 >= FixedCols ? sx : 0);
            return new Rectangle(x, y, colLeft[c2 + 1] - colLeft[c1], rowTop[r2 + 1] - rowTop[r1]);
        }

        bool HitTest(Point p, out int r, out int c)
        {
            EnsureLayout();
            r = c = -1;
            if (!area.Contains(p)) return false;
            int y = p.Y - area.Y, x = p.X - area.X;
            r = Find(rowTop, y < fixedH ? y : y + sy);
            c = Find(colLeft, x < fixedW ? x : x + sx);
            return r >= 0 && c >= 0;
        }

        static int Find(int[] starts, int v)
        {
            for (int i = 0; i < starts.Length - 1; i++)
                if (v >= starts[i] && v < starts[i + 1]) return i;
            return -1;
        }

        protected override void OnResize(EventArgs e) { LayoutChanged(); base.OnResize(e); }
        protected override void OnFontChanged(EventArgs e) { LayoutChanged(); base.OnFontChanged(e); }

        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            // The grid's own parts stay after any control the caller adds, so Controls[0] is the caller's.
            if (e.Control == hbar || e.Control == vbar || e.Control == editor) return;
            foreach (Control own in new Control[] { tb, cb, hbar, vbar })
                if (own != null && own.Parent == this) Controls.SetChildIndex(own, Controls.Count - 1);
        }
        #endregion

        #region painting
        protected override void OnPaint(PaintEventArgs e)
        {
            if (!redraw) return;
            EnsureLayout();
            Graphics g = e.Graphics;
            g.Clear(Pick(styles.EmptyArea.BackColor, BackColor));
            int fr = FixedRows, fc = FixedCols, nr = Rows.Count, nc = Cols.Count;
            HashSet<long> drawn = new HashSet<long>();
            PaintPart(g, fr, nr - 1, fc, nc - 1, drawn);
            PaintPart(g, fr, nr - 1, 0, fc - 1, drawn);
            PaintPart(g, 0, fr - 1, fc, nc - 1, drawn);
            PaintPart(g, 0, fr - 1, 0, fc - 1, drawn);
            g.ResetClip();
            Rectangle all = ClientRectangle;
            switch (borderStyle)
            {
                case Util.BaseControls.BorderStyleEnum.Fixed3D: ControlPaint.DrawBorder3D(g, all, Border3DStyle.Sunken); break;
                case Util.BaseControls.BorderStyleEnum.Light3D: ControlPaint.DrawBorder3D(g, all, Border3DStyle.SunkenOuter); break;
                case Util.BaseControls.BorderStyleEnum.None: break;
                default: ControlPaint.DrawBorder(g, all, SystemColors.ControlDark, ButtonBorderStyle.Solid); break;
            }
            base.OnPaint(e);
        }

        void PaintPart(Graphics g, int r1, int r2, int c1, int c2, HashSet<long> drawn)
        {
            if (r1 > r2 || c1 > c2) return;
            int top = r1 < FixedRows ? area.Y : area.Y + fixedH, left = c1 < FixedCols ? area.X : area.X + fixedW;
            Rectangle clip = Rectangle.FromLTRB(left, top, c1 < FixedCols ? area.X + fixedW : area.Right, r1 < FixedRows ? area.Y + fixedH : area.Bottom);
            clip.Intersect(area);
            if (clip.Width <= 0 || clip.Height <= 0) return;
            g.SetClip(clip);
            for (int r = r1; r <= r2; r++)
            {
                Rectangle rr = CellRect(r, c1, r, c1);
                if (rr.Bottom <= clip.Top || rr.Height == 0) continue;
                if (rr.Top >= clip.Bottom) break;
                for (int c = c1; c <= c2; c++)
                {
                    Rectangle cr = CellRect(r, c, r, c);
                    if (cr.Right <= clip.Left || cr.Width == 0) continue;
                    if (cr.Left >= clip.Right) break;
                    int mr1, mr2, mc1, mc2;
                    Merged(r, c, r1, r2, c1, c2, out mr1, out mr2, out mc1, out mc2);
                    if (!drawn.Add(((long)mr1 << 32) | (uint)mc1)) continue;
                    DrawCell(g, CellRect(mr1, mc1, mr2, mc2), mr1, mc1, mr1 != mr2 || mc1 != mc2);
                }
            }
        }

        bool CanMerge(int r, int c)
        {
            switch (allowMerging)
            {
                case AllowMergingEnum.FixedOnly: return r < Rows.Fixed || c < Cols.Fixed;
                // RestrictCols merges any equal neighbours here, without C1FlexGrid's rule that
                // the cells to the left must be merged too.
                case AllowMergingEnum.RestrictCols: return true;
                // Every other AllowMerging value, Free and RestrictRows among them, merges nothing
                // in this stub, whereas C1FlexGrid merges equal cells for them.
                default: return false;
            }
        }

        /// <summary>The block of equal neighbouring cells merged with (r,c): across the row if the row allows merging, else down the column.</summary>
        void Merged(int r, int c, int r1, int r2, int c1, int c2, out int mr1, out int mr2, out int mc1, out int mc2)
        {
            mr1 = mr2 = r; mc1 = mc2 = c;
            if (!CanMerge(r, c)) return;
            string t = Display(this[r, c], Cols[c]);
            if (t.Length == 0) return;
            Func<int, int, bool> same = (rr, cc) => CanMerge(rr, cc) && Display(this[rr, cc], Cols[cc]) == t;
            if (Rows[r].AllowMerging)
            {
                while (mc1 > c1 && same(r, mc1 - 1)) mc1--;
                while (mc2 < c2 && same(r, mc2 + 1)) mc2++;
            }
            if (mc1 == mc2 && Cols[c].AllowMerging)
            {
                while (mr1 > r1 && same(mr1 - 1, c)) mr1--;
                while (mr2 < r2 && same(mr2 + 1, c)) mr2++;
            }
        }

        static Color Pick(params Color[] colors)
        {
            foreach (Color c in colors) if (!c.IsEmpty) return c;
            return Color.Empty;
        }

        void DrawCell(Graphics g, Rectangle rc, int r, int c, bool merged)
        {
            Row rw = Rows[r];
            Column cl = Cols[c];
            bool isFixed = r < Rows.Fixed || c < Cols.Fixed;
            CellStyle st;
            if (isFixed) st = styles.Fixed;
            else
            {
                st = rw.IsNode ? (styles["Subtotal" + rw.Level] ?? rw.Style) : rw.Style;
                if (st == null) st = c < FixedCols ? styles.Frozen : styles.Normal;
            }
            Color back = Pick(st.BackColor, styles.Normal.BackColor, BackColor), fore = Pick(st.ForeColor, styles.Normal.ForeColor, ForeColor);
            bool cursor = r == row && c == col, rowMode = selectionMode == SelectionModeEnum.Row || selectionMode == SelectionModeEnum.RowRange;
            if (!isFixed && cursor && (!styles.Focus.BackColor.IsEmpty || !rowMode))
            {
                back = Pick(styles.Focus.BackColor, back);
                fore = Pick(styles.Focus.ForeColor, fore);
            }
            else if (!isFixed && r == row && rowMode)
            {
                back = Pick(styles.Highlight.BackColor, back);
                fore = Pick(styles.Highlight.ForeColor, fore);
            }
            using (SolidBrush br = new SolidBrush(back)) g.FillRectangle(br, rc);
            if (isFixed && st.Border.Style == BorderStyleEnum.Raised) ControlPaint.DrawBorder3D(g, rc, Border3DStyle.RaisedInner);
            else
                using (Pen p = new Pen(isFixed ? SystemColors.ControlDark : SystemColors.ControlLight))
                {
                    g.DrawLine(p, rc.Right - 1, rc.Top, rc.Right - 1, rc.Bottom - 1);
                    g.DrawLine(p, rc.Left, rc.Bottom - 1, rc.Right - 1, rc.Bottom - 1);
                }
            object v = this[r, c];
            if (!isFixed && cl.DataType == typeof(bool) && !rw.IsNode)
            {
                int s = Math.Min(13, Math.Min(rc.Width, rc.Height) - 2);
                if (s > 4)
                    ControlPaint.DrawCheckBox(g, rc.X + (rc.Width - s) / 2, rc.Y + (rc.Height - s) / 2, s, s,
                        v is bool && (bool)v ? ButtonState.Checked | ButtonState.Flat : ButtonState.Flat);
            }
            else
            {
                string t = Display(v, cl);
                TextAlignEnum a = isFixed ? cl.TextAlignFixed : cl.TextAlign;
                TextFormatFlags f = TextFormatFlags.VerticalCenter | TextFormatFlags.NoPrefix
                    | (st.WordWrap ? TextFormatFlags.WordBreak : TextFormatFlags.SingleLine | TextFormatFlags.EndEllipsis);
                if (a == TextAlignEnum.CenterCenter || (merged && isFixed)) f |= TextFormatFlags.HorizontalCenter;
                else if (a == TextAlignEnum.RightCenter || (a == TextAlignEnum.GeneralCenter && !isFixed && v != null && !(v is string) && !(v is bool)))
                    f |= TextFormatFlags.Right;
                Rectangle tr = Rectangle.Inflate(rc, -2, 0);
                if (ShowCursor && isFixed && c == 0 && r == row && r >= Rows.Fixed)
                {
                    int m = rc.Y + rc.Height / 2;
                    g.FillPolygon(SystemBrushes.ControlText, new[] { new Point(rc.X + 3, m - 4), new Point(rc.X + 7, m), new Point(rc.X + 3, m + 4) });
                    tr = Rectangle.FromLTRB(tr.X + 8, tr.Y, tr.Right, tr.Bottom);
                }
                TextRenderer.DrawText(g, t, Font, tr, fore, f);
            }
            if (!cursor || isFixed || editor != null) return;
            Rectangle btn = ButtonRect(r, c);
            if (!btn.IsEmpty)
            {
                if (cl.ComboList.StartsWith("|...", StringComparison.Ordinal))
                {
                    ControlPaint.DrawButton(g, btn, ButtonState.Normal);
                    if (CellButtonImage != null) g.DrawImage(CellButtonImage, btn.X + (btn.Width - CellButtonImage.Width) / 2, btn.Y + (btn.Height - CellButtonImage.Height) / 2);
                    else TextRenderer.DrawText(g, "...", Font, btn, SystemColors.ControlText, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
                }
                else ControlPaint.DrawComboButton(g, btn, ButtonState.Normal);
            }
            if (FocusRect != FocusRectEnum.None && Focused) ControlPaint.DrawFocusRectangle(g, rc);
        }

        /// <summary>Button shown in the current cell of an editable column with a ComboList.</summary>
        Rectangle ButtonRect(int r, int c)
        {
            if (r != row || c != col || string.IsNullOrEmpty(Cols[c].ComboList) || !CanEdit(r, c)) return Rectangle.Empty;
            Rectangle rc = CellRect(r, c, r, c);
            int w = Math.Min(16, rc.Width);
            return new Rectangle(rc.Right - w - 1, rc.Y, w, rc.Height - 1);
        }
        #endregion

        #region mouse and keyboard
        int ResizeColAt(Point p)
        {
            EnsureLayout();
            // Only AllowResizingEnum.Columns lets a column edge be dragged, and rows are never
            // resized. C1FlexGrid also resizes columns for Both and resizes rows for Rows and
            // Both.
            if (AllowResizing != AllowResizingEnum.Columns || p.Y < area.Y || p.Y >= area.Y + fixedH) return -1;
            for (int c = 0; c < Cols.Count; c++)
            {
                if (!Cols[c].Visible || !Cols[c].AllowResizing) continue;
                int right = CellRect(0, c, 0, c).Right;
                if (Math.Abs(p.X - right) <= 3 && (c < FixedCols || right > area.X + fixedW)) return c;
            }
            return -1;
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            // The cursor moves first, so MouseDown handlers read the row and column clicked.
            if (e.Button == MouseButtons.Left) MouseDownCell(e);
            if (!IsDisposed) base.OnMouseDown(e);
        }

        void MouseDownCell(MouseEventArgs e)
        {
            if (editor != null && !FinishEditing()) return;
            if (!ContainsFocus) Focus();
            int rc = ResizeColAt(e.Location), r, c;
            if (rc >= 0) { resizeCol = rc; resizeStart = Cols[rc].Width; downX = e.X; return; }
            if (!HitTest(e.Location, out r, out c)) return;
            if (r < Rows.Fixed)
            {
                if (c >= Cols.Fixed) { downCol = c; downX = e.X; dragging = false; }
                return;
            }
            if (c < Cols.Fixed) c = col >= Cols.Fixed ? col : Math.Min(Cols.Fixed, Cols.Count - 1);
            if (!SetCursor(r, c, true)) return;
            selecting = true;
            if (ButtonRect(r, c).Contains(e.Location))
            {
                if (Cols[c].ComboList.StartsWith("|...", StringComparison.Ordinal)) CellButtonClick?.Invoke(this, new RowColEventArgs(r, c));
                else { BeginEdit(r, c, '\0'); if (editor == cb) cb.DroppedDown = true; }
            }
            else if (Cols[c].DataType == typeof(bool)) BeginEdit(r, c, ' ');
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (resizeCol >= 0) { Cols[resizeCol].Width = Math.Max(0, resizeStart + e.X - downX); return; }
            // Column dragging starts only for AllowDraggingEnum.Columns, so Both drags nothing
            // here, unlike C1FlexGrid.
            if (downCol >= 0 && AllowDragging == AllowDraggingEnum.Columns && Math.Abs(e.X - downX) > 4) dragging = true;
            // In the row selection modes only the cursor row follows the drag. No selected range
            // is kept, unlike C1FlexGrid's RowRange selection.
            int r, c;
            // Dragging over the rows in a row selection mode carries the cursor row along.
            if (selecting && e.Button == MouseButtons.Left && editor == null && (selectionMode == SelectionModeEnum.Row || selectionMode == SelectionModeEnum.RowRange)
                && HitTest(e.Location, out r, out c) && r >= Rows.Fixed && r != row) SetCursor(r, col, true);
            Cursor = resizeCol >= 0 || ResizeColAt(e.Location) >= 0 ? Cursors.VSplit : dragging ? Cursors.SizeWE : Cursors.Default;
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            selecting = false;
            if (resizeCol >= 0)
            {
                int c = resizeCol;
                resizeCol = -1;
                AfterResizeColumn?.Invoke(this, new RowColEventArgs(-1, c));
            }
            else if (downCol >= 0)
            {
                int from = downCol, r, to;
                downCol = -1;
                if (dragging)
                {
                    dragging = false;
                    HitTest(new Point(e.X, area.Y + 1), out r, out to);
                    if (to < Cols.Fixed || to == from) return;
                    Column moved = Cols[from];
                    Cols.list.RemoveAt(from);
                    Cols.list.Insert(to, moved);
                    if (col == from) col = to;
                    LayoutChanged();
                    AfterDragColumn?.Invoke(this, new DragRowColEventArgs(from, to));
                }
                else if (AllowSorting != AllowSortingEnum.None)
                {
                    SortFlags o = Cols[from].Sort == SortFlags.Ascending ? SortFlags.Descending : SortFlags.Ascending;
                    foreach (Column x in Cols.list) x.Sort = SortFlags.None;
                    Cols[from].Sort = o;
                    Sort(o, from, from);
                    AfterSort?.Invoke(this, new SortColEventArgs(from, o));
                }
            }
            Cursor = Cursors.Default;
        }

        protected override void OnDoubleClick(EventArgs e)
        {
            int lost = lostFocus;
            base.OnDoubleClick(e);
            int r, c;
            // A handler that opened another window (the grid lost focus meanwhile) keeps the double-click for itself.
            if (IsDisposed || editor != null || lost != lostFocus || !HitTest(PointToClient(MousePosition), out r, out c)) return;
            if (r == row && c == col && Cols[c].DataType != typeof(bool)) BeginEdit(r, c, '\0');
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            ScrollTo(sx, sy - e.Delta / 120 * 3 * Rows.DefaultSize);
        }

        protected override void OnGotFocus(EventArgs e) { base.OnGotFocus(e); Invalidate(); }
        protected override void OnLostFocus(EventArgs e) { lostFocus++; base.OnLostFocus(e); Invalidate(); }

        protected override bool IsInputKey(Keys keyData)
        {
            switch (keyData & Keys.KeyCode)
            {
                case Keys.Up: case Keys.Down: case Keys.Left: case Keys.Right: case Keys.Enter:
                case Keys.PageUp: case Keys.PageDown: case Keys.Home: case Keys.End:
                    return true;
            }
            return base.IsInputKey(keyData);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.Handled || IsDisposed || editor != null) return;
            EnsureLayout();
            int page = Math.Max(1, (area.Height - fixedH) / Math.Max(1, Rows.DefaultSize));
            switch (e.KeyCode)
            {
                case Keys.Up: Move(row - 1, col); break;
                case Keys.Down: Move(row + 1, col); break;
                case Keys.PageUp: Move(row - page, col); break;
                case Keys.PageDown: Move(row + page, col); break;
                case Keys.Left: MoveCol(-1); break;
                case Keys.Right: MoveCol(1); break;
                case Keys.Home: if (e.Control) Move(Rows.Fixed, col); else MoveCol(Cols.Fixed - 1 - col); break;
                case Keys.End: if (e.Control) Move(Rows.Count - 1, col); else Move(row, Cols.Count - 1); break;
                case Keys.F2: BeginEdit(row, col, '\0'); break;
                // Only MoveDown moves the cursor on Enter. MoveAcross and the other actions do
                // nothing here, while C1FlexGrid moves to the next column for them.
                case Keys.Enter: if (KeyActionEnter == KeyActionEnum.MoveDown) Move(row + 1, col); break;
                default: return;
            }
            e.Handled = true;
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            base.OnKeyPress(e);
            if (e.Handled || IsDisposed || editor != null || e.KeyChar < ' ' || row < 0 || col < 0) return;
            if (Cols[col].DataType != typeof(bool) || e.KeyChar == ' ') BeginEdit(row, col, e.KeyChar);
            e.Handled = true;
        }
        #endregion

        #region editing
        bool CanEdit(int r, int c)
        {
            return AllowEditing && r >= Rows.Fixed && c >= Cols.Fixed && r < Rows.Count && c < Cols.Count
                && Rows[r].AllowEditing && Cols[c].AllowEditing && Cols[c].Visible;
        }

        /// <summary>Opens the editor on the current cell.</summary>
        public void StartEditing() { BeginEdit(row, col, '\0'); }

        /// <summary>
        /// StartEdit, then (check-box cells) ValidateEdit + toggle + AfterEdit, or (others) the editor is made,
        /// SetupEditor raised, the cell text loaded and the first typed key passed through KeyPressEdit.
        /// </summary>
        void BeginEdit(int r, int c, char first)
        {
            if (editor != null || !CanEdit(r, c)) return;
            RowColEventArgs a = new RowColEventArgs(r, c);
            StartEdit?.Invoke(this, a);
            if (a.Cancel || IsDisposed || editor != null) return;
            Column cl = Cols[c];
            if (cl.DataType == typeof(bool))
            {
                ValidateEditEventArgs v = new ValidateEditEventArgs(r, c);
                ValidateEdit?.Invoke(this, v);
                if (v.Cancel) return;
                object cur = this[r, c];
                this[r, c] = !(cur is bool && (bool)cur);
                AfterEdit?.Invoke(this, new RowColEventArgs(r, c));
                return;
            }
            string list = cl.ComboList ?? "";
            // Only a list starting with "|..." gets a cell button. A ComboList of exactly "..."
            // becomes a one-item drop-down list in this stub, whereas C1FlexGrid shows an ellipsis
            // button for it.
            if (list.Length > 0 && !list.StartsWith("|...", StringComparison.Ordinal))
            {
                if (cb == null) { cb = new GridComboBox(); Hook(cb); }
                cb.Items.Clear();
                string[] items = list.Split('|');
                for (int i = list[0] == '|' ? 1 : 0; i < items.Length; i++) cb.Items.Add(items[i]);
                cb.DropDownStyle = list[0] == '|' ? ComboBoxStyle.DropDown : ComboBoxStyle.DropDownList;
                editor = cb;
            }
            else
            {
                if (tb == null) { tb = new GridTextBox { BorderStyle = System.Windows.Forms.BorderStyle.None }; Hook(tb); }
                tb.MaxLength = 32767;
                editor = tb;
            }
            er = r; ec = c;
            editor.Font = Font;
            editor.Visible = false;
            Controls.Add(editor);
            PlaceEditor();
            SetupEditor?.Invoke(this, new RowColEventArgs(r, c));
            if (editor == null) return;
            loading = true;
            object cur0 = this[r, c];
            editor.Text = cur0 == null ? "" : cur0.ToString();
            loading = false;
            editor.Visible = true;
            editor.Focus();
            Invalidate();
            TextBox box = editor as TextBox;
            if (first != '\0' && box != null)
            {
                KeyPressEditEventArgs k = new KeyPressEditEventArgs(r, c, first);
                KeyPressEdit?.Invoke(this, k);
                if (!k.Handled && editor == box) { box.Text = first.ToString(); box.SelectionStart = 1; return; }
            }
            if (box != null) box.SelectAll();
        }

        void Hook(Control ed)
        {
            ed.KeyDown += EditorKeyDown;
            ed.KeyPress += EditorKeyPress;
            ed.TextChanged += (s, e) => { if (editor == s && !loading) ChangeEdit?.Invoke(this, EventArgs.Empty); };
            ed.Leave += (s, e) => { if (editor == s && !finishing) FinishEditing(); };
        }

        void PlaceEditor()
        {
            if (editor == null || er >= Rows.Count || ec >= Cols.Count) return;
            Rectangle rc = CellRect(er, ec, er, ec);
            if (editor == tb) tb.Bounds = new Rectangle(rc.X + 2, rc.Y + Math.Max(0, (rc.Height - tb.Height) / 2), Math.Max(0, rc.Width - 4), tb.Height);
            else editor.SetBounds(rc.X, rc.Y, rc.Width, 0, BoundsSpecified.X | BoundsSpecified.Y | BoundsSpecified.Width);
        }

        void EditorKeyDown(object s, KeyEventArgs e)
        {
            if (editor != s) return;
            KeyDownEdit?.Invoke(this, new KeyEditEventArgs(er, ec, e.KeyValue));
            if (editor != s) return;
            switch (e.KeyCode)
            {
                case Keys.Escape: CloseEditor(); break;
                case Keys.Enter: if (FinishEditing() && KeyActionEnter == KeyActionEnum.MoveDown) Move(row + 1, col); break;
                case Keys.Up:
                case Keys.Down:
                    if (s != tb) return;
                    if (FinishEditing()) Move(row + (e.KeyCode == Keys.Up ? -1 : 1), col);
                    break;
                default: return;
            }
            e.Handled = true;
            e.SuppressKeyPress = true;
        }

        void EditorKeyPress(object s, KeyPressEventArgs e)
        {
            if (editor != s) { e.Handled = true; return; }
            KeyPressEditEventArgs k = new KeyPressEditEventArgs(er, ec, e.KeyChar);
            KeyPressEdit?.Invoke(this, k);
            if (k.Handled || e.KeyChar == '\r' || e.KeyChar == (char)27) e.Handled = true;
        }

        /// <summary>ValidateEdit, then the editor text as the handlers left it is stored (converted; empty = null), then AfterEdit.</summary>
        internal bool FinishEditing()
        {
            if (editor == null || finishing) return true;
            finishing = true;
            try
            {
                ValidateEditEventArgs v = new ValidateEditEventArgs(er, ec);
                ValidateEdit?.Invoke(this, v);
                if (v.Cancel) return false;
                if (editor == null) return true;
                string text = editor.Text;
                int r = er, c = ec;
                CloseEditor();
                if (r < Rows.Count && c < Cols.Count) this[r, c] = string.IsNullOrEmpty(text) ? null : text;
                AfterEdit?.Invoke(this, new RowColEventArgs(r, c));
                return true;
            }
            finally { finishing = false; }
        }

        void CloseEditor()
        {
            Control ed = editor;
            if (ed == null) return;
            editor = null;
            if (ed.ContainsFocus) Focus();
            ed.Visible = false;
            Controls.Remove(ed);
            Invalidate();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (tb != null && tb.Parent == null) tb.Dispose();
                if (cb != null && cb.Parent == null) cb.Dispose();
            }
            base.Dispose(disposing);
        }

        class GridTextBox : TextBox
        {
            protected override bool IsInputKey(Keys k)
            {
                Keys code = k & Keys.KeyCode;
                return code == Keys.Enter || code == Keys.Escape || code == Keys.Up || code == Keys.Down || base.IsInputKey(k);
            }
        }

        class GridComboBox : ComboBox
        {
            protected override bool IsInputKey(Keys k)
            {
                Keys code = k & Keys.KeyCode;
                return code == Keys.Enter || code == Keys.Escape || base.IsInputKey(k);
            }
        }
        #endregion
    }
}
