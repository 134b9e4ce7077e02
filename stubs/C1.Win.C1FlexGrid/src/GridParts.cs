// Stand-in for the C1 FlexGrid grid (C1.Win.C1FlexGrid): rows, columns, styles, enums and event types
// the project uses. Written from the project's callers; see C1FlexGrid.cs for the control itself.
using System;
using System.Collections.Generic;
using System.Drawing;

namespace C1.Win.C1FlexGrid.Util.BaseControls
{
    /// <summary>Border drawn around the whole grid.</summary>
    public enum BorderStyleEnum { None, FixedSingle, Fixed3D, Light3D, Flat }
}

namespace C1.Win.C1FlexGrid
{
    public enum AggregateEnum { None, Clear, Sum }
    public enum AllowDraggingEnum { None, Columns }
    public enum AllowFreezingEnum { None, Both }
    public enum AllowMergingEnum { None, RestrictCols, FixedOnly, Spill }
    public enum AllowResizingEnum { None, Columns }
    public enum AllowSortingEnum { None, SingleColumn }
    public enum BorderStyleEnum { None, Flat, Raised }
    [Flags] public enum FileFlags { None = 0, IncludeFixedCells = 1, VisibleOnly = 2 }
    public enum FocusRectEnum { None, Light }
    public enum KeyActionEnum { None, MoveDown }
    public enum SelectionModeEnum { Default, Cell, Row, RowRange }
    [Flags] public enum SortFlags { None = 0, Ascending = 1, Descending = 2 }
    public enum SubtotalPositionEnum { AboveData, BelowData }
    [Flags] public enum TreeStyleFlags { None = 0 }
    public enum TextAlignEnum { GeneralCenter, LeftCenter, CenterCenter, RightCenter }

    public class RowColEventArgs : EventArgs
    {
        public RowColEventArgs(int row, int col) { Row = row; Col = col; }
        public int Row { get; }
        public int Col { get; }
        public bool Cancel { get; set; }
    }
    public class RangeEventArgs : EventArgs
    {
        public bool Cancel { get; set; }
    }
    public class DragRowColEventArgs : EventArgs
    {
        public DragRowColEventArgs(int col, int position) { Col = col; Position = position; }
        public int Col { get; }
        public int Position { get; }
    }
    public class SortColEventArgs : EventArgs
    {
        public SortColEventArgs(int col, SortFlags order) { Col = col; Order = order; }
        public int Col { get; }
        public SortFlags Order { get; }
    }
    public class KeyPressEditEventArgs : EventArgs
    {
        public KeyPressEditEventArgs(int row, int col, char keyChar) { Row = row; Col = col; KeyChar = keyChar; }
        public int Row { get; }
        public int Col { get; }
        public char KeyChar { get; }
        public bool Handled { get; set; }
    }
    public class KeyEditEventArgs : EventArgs
    {
        public KeyEditEventArgs(int row, int col, int keyValue) { Row = row; Col = col; KeyValue = keyValue; }
        public int Row { get; }
        public int Col { get; }
        public int KeyValue { get; }
    }
    public class ValidateEditEventArgs : EventArgs
    {
        public ValidateEditEventArgs(int row, int col) { Row = row; Col = col; }
        public int Row { get; }
        public int Col { get; }
        public bool Cancel { get; set; }
    }
    public delegate void RowColEventHandler(object sender, RowColEventArgs e);
    public delegate void RangeEventHandler(object sender, RangeEventArgs e);
    public delegate void DragRowColEventHandler(object sender, DragRowColEventArgs e);
    public delegate void SortColEventHandler(object sender, SortColEventArgs e);
    public delegate void KeyPressEditEventHandler(object sender, KeyPressEditEventArgs e);
    public delegate void KeyEditEventHandler(object sender, KeyEditEventArgs e);
    public delegate void ValidateEditEventHandler(object sender, ValidateEditEventArgs e);

    public class CellBorder
    {
        public BorderStyleEnum Style { get; set; } = BorderStyleEnum.Flat;
    }

    /// <summary>Colours and text options of a cell; Color.Empty means "as the Normal style / the grid".</summary>
    public class CellStyle
    {
        internal CellStyle(string name) { Name = name; }
        internal string Name { get; }
        public Color BackColor { get; set; }
        public Color ForeColor { get; set; }
        public bool WordWrap { get; set; }
        public CellBorder Border { get; } = new CellBorder();
    }

    /// <summary>Built-in styles (Normal, Fixed, Highlight, Focus, Frozen, EmptyArea) and named ones.</summary>
    public class CellStyleCollection
    {
        readonly Dictionary<string, CellStyle> map = new Dictionary<string, CellStyle>(StringComparer.OrdinalIgnoreCase);

        internal CellStyleCollection()
        {
            foreach (string n in new[] { "Normal", "Fixed", "Highlight", "Focus", "Frozen", "EmptyArea" })
                map[n] = new CellStyle(n);
            Fixed.BackColor = SystemColors.Control;
            Fixed.ForeColor = SystemColors.ControlText;
            Highlight.BackColor = SystemColors.Highlight;
            Highlight.ForeColor = SystemColors.HighlightText;
            EmptyArea.BackColor = SystemColors.AppWorkspace;
        }

        /// <summary>Builds the styles from a definition such as "Fixed{BackColor:Control;Border:Flat,1,ControlDark,Both;}\t...".</summary>
        public CellStyleCollection(string styleDef) : this() { Parse(styleDef); }

        internal void Parse(string def)
        {
            foreach (string entry in (def ?? "").Split('\t'))
            {
                int b = entry.IndexOf('{');
                if (b <= 0) continue;
                string name = entry.Substring(0, b).Trim();
                CellStyle s = this[name] ?? Add(name);
                foreach (KeyValuePair<string, string> kv in C1FlexGridBase.ParseProps(entry.Substring(b)))
                {
                    switch (kv.Key)
                    {
                        case "BackColor": s.BackColor = ParseColor(kv.Value); break;
                        case "ForeColor": s.ForeColor = ParseColor(kv.Value); break;
                        case "WordWrap": s.WordWrap = kv.Value.Trim().ToLower() == "true"; break;
                        case "Border":
                            BorderStyleEnum bs;
                            if (Enum.TryParse(kv.Value.Split(',')[0].Trim(), out bs)) s.Border.Style = bs;
                            break;
                    }
                }
            }
        }

        static Color ParseColor(string v)
        {
            string[] p = v.Split(',');
            if (p.Length >= 3)
            {
                int[] n = Array.ConvertAll(p, x => int.Parse(x.Trim()));
                return n.Length == 3 ? Color.FromArgb(n[0], n[1], n[2]) : Color.FromArgb(n[0], n[1], n[2], n[3]);
            }
            return Color.FromName(v.Trim());
        }

        public CellStyle Normal => map["Normal"];
        public CellStyle Fixed => map["Fixed"];
        public CellStyle Highlight => map["Highlight"];
        public CellStyle Focus => map["Focus"];
        public CellStyle Frozen => map["Frozen"];
        public CellStyle EmptyArea => map["EmptyArea"];

        public CellStyle this[string name]
        {
            get { CellStyle s; return name != null && map.TryGetValue(name, out s) ? s : null; }
        }

        public CellStyle Add(string name)
        {
            if (map.ContainsKey(name)) throw new ArgumentException("A style named '" + name + "' already exists.");
            return map[name] = new CellStyle(name);
        }

        public bool Contains(string name) { return map.ContainsKey(name); }
    }

    public class GridTree
    {
        public TreeStyleFlags Style { get; set; }
        /// <summary>Column that shows subtotal captions (-1: none).</summary>
        public int Column { get; set; } = -1;
    }

    /// <summary>One grid row: its cells (by column object), flags, height and style.</summary>
    public class Row
    {
        internal readonly C1FlexGridBase grid;
        internal readonly Dictionary<Column, object> cells = new Dictionary<Column, object>();
        internal int Level = -1, GroupOn;   // subtotal (node) rows have Level >= 0
        int height = -1;
        CellStyle style;

        internal Row(C1FlexGridBase g) { grid = g; }
        internal bool IsNode => Level >= 0;
        internal int Index => grid.Rows.IndexOf(this);

        public object this[int col] { get { return grid[Index, col]; } set { grid[Index, col] = value; } }
        public object this[string colName] { get { return grid[Index, colName]; } set { grid[Index, colName] = value; } }
        public bool AllowEditing { get; set; } = true;
        public bool AllowMerging { get; set; }
        public int Height
        {
            get { return height < 0 ? grid.Rows.DefaultSize : height; }
            set { height = value; grid.LayoutChanged(); }
        }
        public CellStyle Style { get { return style; } set { style = value; grid.Invalidate(); } }
        /// <summary>Position of the row's top edge in the grid's content, fixed rows included.</summary>
        public int Top => grid.RowTop(Index);
    }

    public class Column
    {
        internal readonly C1FlexGridBase grid;
        string name = "";
        internal int width = -1;
        bool visible = true;

        internal Column(C1FlexGridBase g) { grid = g; }

        public int Index => grid.Cols.IndexOf(this);
        public string Name { get { return name; } set { name = value ?? ""; } }
        /// <summary>The text of fixed row 0 in this column.</summary>
        public string Caption
        {
            get { object v = grid.Rows.Count > 0 ? grid[0, Index] : null; return v == null ? "" : v.ToString(); }
            set { if (grid.Rows.Count > 0) grid[0, Index] = value; }
        }
        public int Width
        {
            get { return width < 0 ? grid.Cols.DefaultSize : width; }
            set { width = value; grid.LayoutChanged(); }
        }
        public bool Visible { get { return visible; } set { visible = value; grid.LayoutChanged(); } }
        public bool AllowEditing { get; set; } = true;
        public bool AllowMerging { get; set; }
        public bool AllowResizing { get; set; } = true;
        /// <summary>"|..." gives a cell button; "a|b|c" a drop-down list (a leading "|" makes it editable).</summary>
        public string ComboList { get; set; } = "";
        public Type DataType { get; set; }
        public string Format { get; set; } = "";
        public SortFlags Sort { get; set; }
        public TextAlignEnum TextAlign { get; set; }
        public TextAlignEnum TextAlignFixed { get; set; }
    }

    public class RowCollection
    {
        readonly C1FlexGridBase grid;
        internal readonly List<Row> list = new List<Row>();
        int fixedCount = 1, defaultSize = 17;

        internal RowCollection(C1FlexGridBase g) { grid = g; }

        public int Count
        {
            get { return list.Count; }
            set
            {
                if (value < 0) throw new ArgumentOutOfRangeException(nameof(value));
                if (value < list.Count) list.RemoveRange(value, list.Count - value);
                while (list.Count < value) list.Add(new Row(grid));
                if (fixedCount > value) fixedCount = value;
                grid.ShapeChanged();
            }
        }
        public int Fixed
        {
            get { return fixedCount; }
            set { fixedCount = Math.Max(0, value); if (list.Count < fixedCount) Count = fixedCount; grid.ShapeChanged(); }
        }
        public int DefaultSize { get { return defaultSize; } set { defaultSize = value; grid.LayoutChanged(); } }
        public Row this[int index] => list[index];
        public void Remove(int index) { list.RemoveAt(index); if (fixedCount > list.Count) fixedCount = list.Count; grid.ShapeChanged(); }
        internal void Insert(int index, Row r) { list.Insert(index, r); grid.ShapeChanged(); }
        internal int IndexOf(Row r) { return list.IndexOf(r); }
    }

    public class ColumnCollection
    {
        readonly C1FlexGridBase grid;
        internal readonly List<Column> list = new List<Column>();
        int fixedCount = 1, frozen;
        internal int DefaultSize = 75;

        internal ColumnCollection(C1FlexGridBase g) { grid = g; }

        public int Count
        {
            get { return list.Count; }
            set
            {
                if (value < 0) throw new ArgumentOutOfRangeException(nameof(value));
                if (value < list.Count) list.RemoveRange(value, list.Count - value);
                while (list.Count < value) list.Add(new Column(grid));
                if (fixedCount > value) fixedCount = value;
                if (fixedCount + frozen > value) frozen = Math.Max(0, value - fixedCount);
                grid.ShapeChanged();
            }
        }
        public int Fixed
        {
            get { return fixedCount; }
            set { fixedCount = Math.Max(0, value); if (list.Count < fixedCount) Count = fixedCount; grid.ShapeChanged(); }
        }
        /// <summary>Columns after the fixed ones that do not scroll horizontally.</summary>
        public int Frozen { get { return frozen; } set { frozen = Math.Max(0, value); grid.LayoutChanged(); } }
        public Column this[int index] => list[index];
        /// <summary>The column with this Name, or null.</summary>
        public Column this[string columnName] { get { int i = IndexOf(columnName); return i < 0 ? null : list[i]; } }
        public void Remove(Column column)
        {
            list.Remove(column);
            if (fixedCount > list.Count) fixedCount = list.Count;
            grid.ShapeChanged();
        }
        internal int IndexOf(Column c) { return list.IndexOf(c); }
        internal int IndexOf(string name)
        {
            if (name == null) return -1;
            for (int i = 0; i < list.Count; i++)
                if (string.Equals(list[i].Name, name, StringComparison.OrdinalIgnoreCase)) return i;
            return -1;
        }
    }
}
