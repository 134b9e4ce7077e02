// Stand-in for DevExpress XtraBars / XtraEditors (DevExpress.XtraBars, .XtraEditors, .XtraEditors.Repository),
// written from the callers: a bar manager that shows its bars' linked items as toolbar buttons in the bar dock
// controls of its form, each click raising the item's ItemClick; a bordered panel; repository items.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public class PanelControl : Panel, ISupportInitialize
    {
        public PanelControl() { Padding = new Padding(2); }
        public void BeginInit() { SuspendLayout(); }
        public void EndInit() { ResumeLayout(); }
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            ControlPaint.DrawBorder3D(e.Graphics, ClientRectangle, Border3DStyle.SunkenOuter);
        }
    }
}

namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItem
    {
        public string Name { get; set; }
        public bool AutoHeight { get; set; } = true;
    }

    public class RepositoryItemTextEdit : RepositoryItem, ISupportInitialize
    {
        public void BeginInit() { }
        public void EndInit() { }
    }

    public class RepositoryItemCollection : List<RepositoryItem> { }
}

namespace DevExpress.XtraBars
{
    public enum BarDockStyle { None, Left, Top, Right, Bottom, Standalone }

    public delegate void ItemClickEventHandler(object sender, ItemClickEventArgs e);

    public class ItemClickEventArgs : EventArgs
    {
        public ItemClickEventArgs(BarItem item) { Item = item; }
        public BarItem Item { get; }
    }

    public class BarItem
    {
        public string Caption { get; set; }
        public string Description { get; set; }
        public int Id { get; set; }
        public string Name { get; set; }
        public object Tag { get; set; }
        public event ItemClickEventHandler ItemClick;
        public void PerformClick() { ItemClick?.Invoke(this, new ItemClickEventArgs(this)); }
    }

    public class BarButtonItem : BarItem { }
    public class BarSubItem : BarItem { }
    public class BarEditItem : BarItem { public RepositoryItem Edit { get; set; } }

    public class LinkPersistInfo
    {
        internal readonly BarItem Item;
        public LinkPersistInfo(BarItem item) { Item = item; }
    }

    public class LinksInfo : List<LinkPersistInfo> { }
    public class BarItems : List<BarItem> { }
    public class Bars : List<Bar> { }
    public class BarDockControls : List<BarDockControl> { }

    public class BarOptions
    {
        public bool AllowQuickCustomization { get; set; } = true;
        public bool UseWholeRow { get; set; }
    }

    public class Bar
    {
        public string BarName { get; set; }
        public string Text { get; set; }
        public int DockCol { get; set; }
        public int DockRow { get; set; }
        public BarDockStyle DockStyle { get; set; } = BarDockStyle.Top;
        public LinksInfo LinksPersistInfo { get; } = new LinksInfo();
        public BarOptions OptionsBar { get; } = new BarOptions();
    }

    public class BarDockControl : Control
    {
        internal BarDockStyle Side;

        // Shows the bars docked on this side, one tool strip per bar in DockRow order.
        internal void Build(IEnumerable<Bar> bars)
        {
            Controls.Clear();
            Dock = Side == BarDockStyle.Left ? DockStyle.Left : Side == BarDockStyle.Right ? DockStyle.Right
                : Side == BarDockStyle.Bottom ? DockStyle.Bottom : DockStyle.Top;
            bool vertical = Side == BarDockStyle.Left || Side == BarDockStyle.Right;
            int extent = 0;
            List<Bar> mine = new List<Bar>(bars).FindAll(b => b.DockStyle == Side);
            mine.Sort((a, b) => a.DockRow != b.DockRow ? a.DockRow.CompareTo(b.DockRow) : a.DockCol.CompareTo(b.DockCol));
            mine.Reverse();     // docked controls are laid out from the last one added
            foreach (Bar bar in mine)
            {
                ToolStrip ts = new ToolStrip { Dock = vertical ? DockStyle.Left : DockStyle.Top, GripStyle = ToolStripGripStyle.Hidden, Text = bar.Text,
                    LayoutStyle = vertical ? ToolStripLayoutStyle.VerticalStackWithOverflow : ToolStripLayoutStyle.HorizontalStackWithOverflow };
                foreach (LinkPersistInfo link in bar.LinksPersistInfo)
                {
                    BarItem item = link.Item;
                    ToolStripButton b = new ToolStripButton(item.Caption) { Name = item.Name, DisplayStyle = ToolStripItemDisplayStyle.Text };
                    b.Click += (s, e) => item.PerformClick();
                    ts.Items.Add(b);
                }
                Controls.Add(ts);
                extent += vertical ? ts.PreferredSize.Width : ts.PreferredSize.Height;
            }
            if (vertical) Width = extent; else Height = extent;
        }
    }

    public class BarManager : Component, ISupportInitialize
    {
        private bool _init;

        public bool AllowCustomization { get; set; }
        public bool AllowMoveBarOnToolbar { get; set; }
        public bool AllowQuickCustomization { get; set; }
        public bool AllowShowToolbarsPopup { get; set; }
        public bool ShowFullMenusAfterDelay { get; set; }
        public bool ShowScreenTipsInToolbars { get; set; }
        public bool ShowShortcutInScreenTips { get; set; }
        public bool UseAltKeyForMenu { get; set; }
        public bool UseF10KeyForMenu { get; set; }
        public int MaxItemId { get; set; }
        public Control Form { get; set; }
        public Bars Bars { get; } = new Bars();
        public BarDockControls DockControls { get; } = new BarDockControls();
        public BarItems Items { get; } = new BarItems();
        public RepositoryItemCollection RepositoryItems { get; } = new RepositoryItemCollection();

        public void BeginInit() { _init = true; }

        // The dock controls come in the designer's order top, bottom, left, right.
        public void EndInit()
        {
            if (!_init) return;
            _init = false;
            BarDockStyle[] sides = { BarDockStyle.Top, BarDockStyle.Bottom, BarDockStyle.Left, BarDockStyle.Right };
            for (int i = 0; i < DockControls.Count && i < sides.Length; i++)
            {
                DockControls[i].Side = sides[i];
                DockControls[i].Build(Bars);
            }
        }
    }
}
