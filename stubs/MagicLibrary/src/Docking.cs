// Stand-in for Crownwood Magic's DockingManager (Crownwood.Magic.Docking, .Common), written from the callers:
// contents docked to a side of the form in windows with a caption and a close button, shown again through the manager;
// plus the Crownwood.Magic.Menus and MagicLibrary namespaces that the code imports without using.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Crownwood.Magic.Common;
using TabControl = Crownwood.Magic.Controls.TabControl;
using TabPage = Crownwood.Magic.Controls.TabPage;

namespace Crownwood.Magic.Common
{
    public enum VisualStyle { IDE, Plain }
}

namespace Crownwood.Magic.Menus
{
    internal static class NamespaceMarker { }
}

namespace MagicLibrary
{
    internal static class NamespaceMarker { }
}

namespace Crownwood.Magic.Docking
{
    public enum State { Floating, DockTop, DockBottom, DockLeft, DockRight }

    public class Content
    {
        internal readonly Control Control;
        internal readonly string Title;
        internal readonly TabPage Page;
        internal WindowContent Window;

        internal Content(Control control, string title)
        {
            Control = control; Title = title;
            Page = new TabPage { Title = title };
            control.Dock = DockStyle.Fill;
            Page.Controls.Add(control);
        }
    }

    public class ContentCollection
    {
        internal readonly List<Content> List = new List<Content>();
        public Content Add(Control control, string title) { Content c = new Content(control, title); List.Add(c); return c; }
    }

    public class DockingManager
    {
        private readonly ContainerControl _container;
        private readonly List<WindowContent> _windows = new List<WindowContent>();

        public DockingManager(ContainerControl container, VisualStyle vs)
        {
            _container = container;
            Contents = new ContentCollection();
        }

        public ContentCollection Contents { get; }

        public WindowContent AddContentWithState(Content c, State state)
        {
            if (c.Window != null && c.Window.State == state) { c.Window.Show(c); return c.Window; }
            WindowContent wc = _windows.Find(w => w.State == state);
            if (wc == null)
            {
                wc = new WindowContent(this, state);
                _windows.Add(wc);
                _container.Controls.Add(wc);
            }
            AddContentToWindowContent(c, wc);
            return wc;
        }

        public void AddContentToWindowContent(Content c, WindowContent wc)
        {
            if (c.Window != null && c.Window != wc) HideContent(c);
            wc.Show(c);
        }

        internal void HideContent(Content c)
        {
            WindowContent wc = c.Window;
            if (wc == null) return;
            wc.Remove(c);
            if (wc.Count == 0) { _windows.Remove(wc); _container.Controls.Remove(wc); }
        }
    }

    public class WindowContent : Panel
    {
        private const int Grip = 4;
        private readonly DockingManager _manager;
        private readonly TabControl _tabs = new TabControl();
        private readonly Panel _caption = new Panel();
        private readonly List<Content> _contents = new List<Content>();
        private int _dragX = -1;
        internal readonly State State;

        internal WindowContent(DockingManager manager, State state)
        {
            _manager = manager; State = state;
            Dock = state == State.DockLeft ? DockStyle.Left : state == State.DockRight ? DockStyle.Right
                : state == State.DockTop ? DockStyle.Top : state == State.DockBottom ? DockStyle.Bottom : DockStyle.Left;
            Size = new Size(220, 160);
            Padding = new Padding(state == State.DockRight ? Grip : 0, state == State.DockBottom ? Grip : 0,
                state == State.DockLeft ? Grip : 0, state == State.DockTop ? Grip : 0);
            _tabs.Dock = DockStyle.Fill;
            _tabs.Changed += (s, e) => _caption.Invalidate();
            _caption.Dock = DockStyle.Top; _caption.Height = Font.Height + 6;
            _caption.Paint += PaintCaption;
            _caption.MouseDown += (s, e) => { if (e.X > _caption.Width - 18 && _tabs.SelectedTab != null) _manager.HideContent(_contents.Find(c => c.Page == _tabs.SelectedTab)); };
            Controls.Add(_tabs); Controls.Add(_caption);
        }

        internal int Count { get { return _contents.Count; } }

        internal void Show(Content c)
        {
            if (!_contents.Contains(c)) { _contents.Add(c); c.Window = this; _tabs.TabPages.Add(c.Page); }
            _tabs.SelectedTab = c.Page;
            _tabs.HideStrip = _contents.Count < 2;
            _tabs.ReLayout();
            Visible = true;
        }

        internal void Remove(Content c)
        {
            _contents.Remove(c); c.Window = null;
            _tabs.TabPages.Remove(c.Page);
            _tabs.HideStrip = _contents.Count < 2;
            _tabs.ReLayout();
        }

        private void PaintCaption(object sender, PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            g.Clear(SystemColors.ActiveCaption);
            string t = _tabs.SelectedTab != null ? _tabs.SelectedTab.Title : "";
            TextRenderer.DrawText(g, t, Font, new Rectangle(4, 0, _caption.Width - 24, _caption.Height), SystemColors.ActiveCaptionText, TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine | TextFormatFlags.EndEllipsis);
            TextRenderer.DrawText(g, "×", Font, new Rectangle(_caption.Width - 18, 0, 16, _caption.Height), SystemColors.ActiveCaptionText, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
        }

        private bool OnGrip(Point p)
        {
            return State == State.DockLeft ? p.X >= Width - Grip : State == State.DockRight ? p.X < Grip : false;
        }

        protected override void OnMouseDown(MouseEventArgs e) { base.OnMouseDown(e); if (OnGrip(e.Location)) _dragX = e.X; }
        protected override void OnMouseUp(MouseEventArgs e) { base.OnMouseUp(e); _dragX = -1; }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            Cursor = OnGrip(e.Location) || _dragX >= 0 ? Cursors.VSplit : Cursors.Default;
            if (_dragX < 0) return;
            int d = e.X - _dragX;
            if (State == State.DockLeft) { Width = Math.Max(40, Width + d); _dragX = e.X; }
            else Width = Math.Max(40, Width - d);
        }
    }
}
