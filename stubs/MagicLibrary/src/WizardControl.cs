// Stand-in for Crownwood Magic's WizardControl / WizardPage (Crownwood.Magic.Controls), written from the callers:
// a header (title, page subtitle, picture), the pages, and Back / Next / Finish / Cancel buttons with their events.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Crownwood.Magic.Controls
{
    public class WizardControl : UserControl
    {
        public enum Status { Default, Yes, No }

        private readonly TabControl _pages = new TabControl();
        private readonly Panel _head = new Panel(), _foot = new Panel();
        private readonly Button _back, _next, _finish, _cancel, _close;
        private Image _picture;
        private string _title = "";
        private Status _finishStatus;

        public event EventHandler CancelClick, CloseClick, FinishClick, SelectionChanged;

        public WizardControl()
        {
            _pages.HideStrip = true;
            _pages.Dock = DockStyle.Fill;
            _head.Dock = DockStyle.Top; _head.Height = 64; _head.BackColor = Color.White;
            _head.Paint += PaintHead;
            _foot.Dock = DockStyle.Bottom; _foot.Height = 46;
            _foot.Paint += (s, e) => e.Graphics.DrawLine(SystemPens.ControlDark, 0, 0, _foot.Width, 0);
            _close = Btn("Close", (s, e) => CloseClick?.Invoke(this, e));
            _close.Visible = false;
            _cancel = Btn("Cancel", (s, e) => CancelClick?.Invoke(this, e));
            _finish = Btn("Finish", (s, e) => FinishClick?.Invoke(this, e));
            _next = Btn("Next >", (s, e) => SelectedIndex++);
            _back = Btn("< Back", (s, e) => SelectedIndex--);
            _foot.Resize += (s, e) => PlaceButtons();
            _pages.Changed += (s, e) => { UpdateState(); SelectionChanged?.Invoke(this, EventArgs.Empty); };
            _pages.ControlAdded += (s, e) => UpdateState();
            _pages.ControlRemoved += (s, e) => UpdateState();
            Controls.Add(_pages); Controls.Add(_head); Controls.Add(_foot);
            WizardPages = new WizardPageCollection(_pages);
            UpdateState();
        }

        private Button Btn(string text, EventHandler click)
        {
            Button b = new Button { Text = text, Size = new Size(80, 24), Anchor = AnchorStyles.Right | AnchorStyles.Bottom };
            b.Click += click;
            _foot.Controls.Add(b);
            return b;
        }

        private void PlaceButtons()
        {
            int x = _foot.Width - 8;
            foreach (Button b in new[] { _close, _cancel, _finish, _next, _back })
                if (b.Visible) { x -= b.Width + 6; b.Location = new Point(x, (_foot.Height - b.Height) / 2); }
        }

        private void UpdateState()
        {
            int i = _pages.SelectedIndex, n = _pages.TabPages.Count;
            _back.Enabled = i > 0;
            _next.Enabled = i >= 0 && i < n - 1;
            _finish.Enabled = _finishStatus == Status.Yes || (_finishStatus == Status.Default && n > 0 && i == n - 1);
            WizardPage p = _pages.SelectedTab as WizardPage;
            _head.Visible = p == null || !p.FullPage;
            _head.Invalidate();
        }

        private void PaintHead(object sender, PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            int right = _head.Width - 8;
            if (_picture != null)
            {
                int h = Math.Min(_picture.Height, _head.Height - 8), w = _picture.Width * h / Math.Max(1, _picture.Height);
                g.DrawImage(_picture, right - w, 4, w, h);
                right -= w + 8;
            }
            WizardPage p = _pages.SelectedTab as WizardPage;
            using (Font bold = new Font(Font, FontStyle.Bold))
                g.DrawString(_title, bold, Brushes.Black, 10, 10);
            if (p != null) g.DrawString(p.SubTitle ?? "", Font, Brushes.Black, new RectangleF(24, 32, Math.Max(0, right - 24), _head.Height - 32));
            g.DrawLine(SystemPens.ControlDark, 0, _head.Height - 1, _head.Width, _head.Height - 1);
        }

        public string ButtonBackText { get { return _back.Text; } set { _back.Text = value; } }
        public string ButtonNextText { get { return _next.Text; } set { _next.Text = value; } }
        public string ButtonFinishText { get { return _finish.Text; } set { _finish.Text = value; } }
        public string ButtonCancelText { get { return _cancel.Text; } set { _cancel.Text = value; } }
        public string ButtonCloseText { get { return _close.Text; } set { _close.Text = value; } }
        public Status EnableFinishButton { get { return _finishStatus; } set { _finishStatus = value; UpdateState(); } }
        public Image Picture { get { return _picture; } set { _picture = value; _head.Invalidate(); } }
        public string Title { get { return _title; } set { _title = value ?? ""; _head.Invalidate(); } }
        public int SelectedIndex { get { return _pages.SelectedIndex; } set { _pages.SelectedIndex = value; } }
        public WizardPageCollection WizardPages { get; }
    }

    public class WizardPageCollection
    {
        private readonly TabControl _pages;
        internal WizardPageCollection(TabControl pages) { _pages = pages; }
        public void AddRange(WizardPage[] values) { foreach (WizardPage p in values) _pages.TabPages.Add(p); }
    }

    public class WizardPage : TabPage
    {
        public string CaptionTitle { get; set; }
        public string SubTitle { get { return _sub; } set { _sub = value; Parent?.Parent?.Invalidate(true); } }
        private string _sub;
        public bool FullPage { get; set; }
    }
}
