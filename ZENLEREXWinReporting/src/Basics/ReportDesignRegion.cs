/*
 * A scrollable design surface that draws the report model's sections stacked vertically. Each
 * section is a caption bar plus, when the section is in use (Employ), a white edit area at page
 * width. Mouse handling is a small state machine: OnMouseDown picks a Drag mode (insert, resize,
 * move or section height) from what lies under the pointer. OnMouseMove applies that mode relative
 * to the press point and the bounds saved by BeginDrag, and OnMouseUp ends it. Element bounds are
 * relative to their section's edit area; Origin and Absolute convert them to unscrolled control
 * coordinates, and Logical converts mouse points. The first entry in _Selected is the reference
 * for resizing and alignment.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using ZENLEREX.Win.Reporting.Basics.Cartography;
using ZENLEREX.Win.Reporting.Basics.ElementList;
using ZENLEREX.Win.Reporting.Basics.Sections;

namespace ZENLEREX.Win.Reporting.Basics
{
	/// <summary>
	/// 报表设计区：各段上下排列（段标题条 + 编辑区），在段内插入、选择、移动、缩放、对齐、删除元素。
	/// 拖动段编辑区的下边可改段高；Delete 删除选中元素，方向键微移。
	/// </summary>
	public class ReportDesignRegion : UserControl
	{
		/// <summary>
		/// CaptionHeight is the height of each section's title bar; Handle is the size of the
		/// resize grip drawn at an element's bottom-right corner.
		/// </summary>
		private const int CaptionHeight = 18, Handle = 6;
		private enum Drag { None, Move, Resize, SectionHeight, Insert }

		private ReportModel _Model = ReportModel.Load(null);
		private readonly ArrayList _Selected = new ArrayList();
		private Element _InsertType = Element.Finger;
		private Drag _Drag = Drag.None;
		private Point _Start, _Now;
		private Section _DragSection;
		/// <summary>
		/// Bounds of each selected element at drag start, in _Selected order, so moves are computed
		/// from the press point rather than accumulated.
		/// </summary>
		private readonly List<Rectangle> _Origin = new List<Rectangle>();
		private int _OriginHeight;
		private DataSet _dsDataSource;
		private bool _IsCtrlKey, _Lock;

		public event EventHandler AddElementEvent;
		public event EventHandler DeleteElementEvent;
		public event SelectElementChangedEventHandler SelectElementChanged;

		public ReportDesignRegion()
		{
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint | ControlStyles.Selectable | ControlStyles.ResizeRedraw, true);
			AutoScroll = true;
			BackColor = SystemColors.AppWorkspace;
		}

		[DefaultValue(null)]
		public DataSet dsDataSource
		{
			get { return _dsDataSource; }
			set { _dsDataSource = value; Invalidate(); }
		}

		[DefaultValue(false)]
		public bool IsCtrlKey
		{
			get { return _IsCtrlKey; }
			set { _IsCtrlKey = value; }
		}

		[DefaultValue(false)]
		public bool Lock
		{
			get { return _Lock; }
			set { _Lock = value; }
		}

		private int PageWidth
		{
			// Page width in pixels: 1100 in landscape, 800 in portrait; every section uses it.
			get { return _Model.Landscape ? 1100 : 800; }
		}

		/// <summary>段编辑区左上角（未滚动的坐标）</summary>
		private Point Origin(Section s)
		{
			// Starts at an 8-px margin; each section adds its caption, plus its edit height only
			// if in use. Null returns the point below the last section. For example, used sections
			// of height 100 and 50 start at y 26 and 144, and the end is 194.
			int y = 8;
			foreach (Section t in _Model.Sections)
			{
				y += CaptionHeight;
				if (t == s) return new Point(8, y);
				if (t.Employ) y += t.EditRegionHeight;
			}
			return new Point(8, y);
		}

		private Rectangle Absolute(BaseElement e)
		{
			Point o = Origin((Section)e.Section);
			Rectangle r = e.Bounds;
			r.Offset(o);
			return r;
		}

		private static Rectangle HitBox(BaseElement e, Rectangle r)
		{
			// Thin elements such as lines get 3 px more on each side, so a 1-px line can still be
			// clicked.
			if (r.Width < 4) r.Inflate(3, 0);
			if (r.Height < 4) r.Inflate(0, 3);
			return r;
		}

		private Point Logical(Point p)
		{
			// AutoScrollPosition is negative when scrolled; for example, when scrolled down 50 px,
			// screen y 10 becomes logical y 60.
			return new Point(p.X - AutoScrollPosition.X, p.Y - AutoScrollPosition.Y);
		}

		protected override void OnPaint(PaintEventArgs pe)
		{
			Graphics g = pe.Graphics;
			Point last = Origin(null);
			// The scrollable size is the page width plus margins by the total stacked height.
			Size min = new Size(PageWidth + 16, last.Y + 8);
			if (AutoScrollMinSize != min) AutoScrollMinSize = min;
			// After this transform everything is drawn in unscrolled coordinates, matching Origin
			// and Logical.
			g.TranslateTransform(AutoScrollPosition.X, AutoScrollPosition.Y);
			RenderContext c = new RenderContext { Design = true, Data = _dsDataSource };
			using (Font fCaption = new Font(Font, FontStyle.Bold))
				foreach (Section s in _Model.Sections)
				{
					Point o = Origin(s);
					Rectangle rc = new Rectangle(o.X, o.Y - CaptionHeight, PageWidth, CaptionHeight);
					g.FillRectangle(s.Employ ? SystemBrushes.ControlDark : SystemBrushes.ControlLight, rc);
					g.DrawString(s.Caption, fCaption, SystemBrushes.ControlText, rc.X + 4, rc.Y + 2);
					if (!s.Employ) continue;
					Rectangle ra = new Rectangle(o.X, o.Y, PageWidth, s.EditRegionHeight);
					g.FillRectangle(Brushes.White, ra);
					GraphicsState st = g.Save();
					// The clip covers the caption and edit area, so parts of elements lying
					// outside their section are not drawn over neighbouring sections.
					g.SetClip(new Rectangle(o.X, o.Y - CaptionHeight, PageWidth, s.EditRegionHeight + CaptionHeight));
					foreach (BaseElement e in s.Elements)
					{
						Rectangle r = Absolute(e);
						e.Draw(g, r, c);
						// Text and grid elements get a dotted light-grey outline at their bounds.
						if (e is TextElement || e is ReportGrid)
							using (Pen p = new Pen(Color.LightGray) { DashStyle = DashStyle.Dot })
								g.DrawRectangle(p, r);
					}
					g.Restore(st);
				}
			// Selection marks are drawn after all sections and outside any clip; the grip turns
			// grey while Lock is on, since resizing is then refused.
			foreach (BaseElement e in _Selected)
			{
				Rectangle r = Absolute(e);
				using (Pen p = new Pen(Color.Blue) { DashStyle = DashStyle.Dash })
					g.DrawRectangle(p, Rectangle.Inflate(r, 1, 1));
				g.FillRectangle(_Lock ? Brushes.Gray : Brushes.Blue, r.Right - Handle / 2, r.Bottom - Handle / 2, Handle, Handle);
			}
			if (_Drag == Drag.Insert)
				using (Pen p = new Pen(Color.Red) { DashStyle = DashStyle.Dash })
					g.DrawRectangle(p, Rubber());
		}

		private Rectangle Rubber()
		{
			// Normalises the band so dragging up or left still gives a positive width and height.
			return Rectangle.FromLTRB(Math.Min(_Start.X, _Now.X), Math.Min(_Start.Y, _Now.Y), Math.Max(_Start.X, _Now.X), Math.Max(_Start.Y, _Now.Y));
		}

		private Section SectionAt(Point p)
		{
			foreach (Section s in _Model.Sections)
			{
				Point o = Origin(s);
				// A section's hit range covers its caption as well as its edit area; unused
				// sections never match.
				if (s.Employ && p.Y >= o.Y - CaptionHeight && p.Y < o.Y + s.EditRegionHeight) return s;
			}
			return null;
		}

		private BaseElement ElementAt(Point p)
		{
			// Searches from the last section and last element backwards, so the element drawn on
			// top wins.
			for (int i = _Model.Sections.Count - 1; i >= 0; i--)
			{
				Section s = _Model.Sections[i];
				if (!s.Employ) continue;
				for (int j = s.Elements.Count - 1; j >= 0; j--)
					if (HitBox(s.Elements[j], Absolute(s.Elements[j])).Contains(p)) return s.Elements[j];
			}
			return null;
		}

		private void RaiseSelectChanged()
		{
			Invalidate();
			if (SelectElementChanged != null) SelectElementChanged(_Selected);
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			Focus();
			if (e.Button != MouseButtons.Left) return;
			Point p = Logical(e.Location);
			_Start = _Now = p;
			// In insert mode, a press outside any used section does nothing.
			if (_InsertType != Element.Finger)
			{
				_DragSection = SectionAt(p);
				if (_DragSection != null) _Drag = Drag.Insert;
				return;
			}
			foreach (BaseElement el in _Selected)
			{
				Rectangle r = Absolute(el);
				// The grip's hit box is twice the drawn handle and reaches past the corner; the
				// grabbed element moves to the front of _Selected because Drag.Resize acts only on
				// the first entry.
				if (!_Lock && new Rectangle(r.Right - Handle, r.Bottom - Handle, Handle * 2, Handle * 2).Contains(p))
				{
					_Selected.Remove(el);
					_Selected.Insert(0, el);
					BeginDrag(Drag.Resize);
					return;
				}
			}
			BaseElement hit = ElementAt(p);
			if (hit != null)
			{
				// Ctrl toggles the clicked element; a plain click on an element that is already
				// selected keeps the whole selection so it drags together.
				if (_IsCtrlKey)
				{
					if (_Selected.Contains(hit)) _Selected.Remove(hit); else _Selected.Add(hit);
				}
				else if (!_Selected.Contains(hit))
				{
					_Selected.Clear();
					_Selected.Add(hit);
				}
				RaiseSelectChanged();
				// A Ctrl-click that deselected the element starts no drag.
				if (!_Lock && _Selected.Contains(hit)) BeginDrag(Drag.Move);
				return;
			}
			foreach (Section s in _Model.Sections)
			{
				int iBottom = Origin(s).Y + s.EditRegionHeight;
				// A press within 3 px of a used edit area's bottom edge starts a section-height
				// drag.
				if (s.Employ && Math.Abs(p.Y - iBottom) <= 3)
				{
					_DragSection = s;
					_OriginHeight = s.EditRegionHeight;
					_Drag = Drag.SectionHeight;
					return;
				}
			}
			// Clicking empty space clears the selection unless Ctrl is held.
			if (!_IsCtrlKey && _Selected.Count > 0)
			{
				_Selected.Clear();
				RaiseSelectChanged();
			}
		}

		/// <summary>
		/// Must be called once _Selected is final, because _Origin is matched to it by index.
		/// </summary>
		private void BeginDrag(Drag d)
		{
			_Drag = d;
			_Origin.Clear();
			foreach (BaseElement el in _Selected) _Origin.Add(el.Bounds);
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			Point p = Logical(e.Location);
			int dx = p.X - _Start.X, dy = p.Y - _Start.Y;
			_Now = p;
			switch (_Drag)
			{
				case Drag.Move:
					for (int i = 0; i < _Selected.Count; i++)
					{
						BaseElement el = (BaseElement)_Selected[i];
						el.LocationX = _Origin[i].X + dx;
						el.LocationY = _Origin[i].Y + dy;
					}
					break;
				case Drag.Resize:
					BaseElement first = (BaseElement)_Selected[0];
					// Width and height never fall below 1.
					first.SizeWidth = Math.Max(1, _Origin[0].Width + dx);
					first.SizeHeight = Math.Max(1, _Origin[0].Height + dy);
					break;
				case Drag.SectionHeight:
					// dy is measured from the press point; for example, dragging 20 px down from a
					// height of 100 gives 120.
					_DragSection.EditRegionHeight = _OriginHeight + dy;
					break;
				case Drag.None:
					// With no drag active, only the cursor is updated and nothing is repainted.
					BaseElement hit = _InsertType == Element.Finger ? ElementAt(p) : null;
					Cursor = _InsertType != Element.Finger ? Cursors.Cross : hit != null && !_Lock ? Cursors.SizeAll : Cursors.Default;
					return;
			}
			Invalidate();
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			Drag d = _Drag;
			// The mode is cleared first; only an insert does work on release, since the other
			// modes were applied while moving.
			_Drag = Drag.None;
			if (d == Drag.Insert)
				InsertElement(_DragSection, Rubber());
			Invalidate();
		}

		private void InsertElement(Section s, Rectangle r)
		{
			Point o = Origin(s);
			// The band is converted to section coordinates; a band of 3 px or less in a direction,
			// such as a plain click, takes the type's default size, so a Label click inserts 80×20
			// at the click point.
			r.Offset(-o.X, -o.Y);
			BaseElement el;
			Size def;
			switch (_InsertType)
			{
				case Element.Label: el = new ReportLabel(); def = new Size(80, 20); break;
				case Element.Field: el = new ReportField(); def = new Size(100, 20); break;
				case Element.Line: el = new ReportLine(); def = new Size(100, 40); break;
				// Horizontal and vertical lines are forced to 1 px thick whatever the band's size.
				case Element.HorizontalLine: el = new ReportHorizontalLine(); def = new Size(100, 1); r.Height = 1; break;
				case Element.VerticalLine: el = new ReportVerticalLine(); def = new Size(1, 60); r.Width = 1; break;
				default:
					ReportGrid g = new ReportGrid();
					// Grids in sections of type 2 bind to the model's details data source, others
					// start unbound, and each grid gets two starting columns.
					g.DataSource = s.SectionType == 2 ? _Model.DetailsDataSource : "";
					g.Columns.Add(new ReportGridColumn { Name = "Column1", TextRow1 = "Column1" });
					g.Columns.Add(new ReportGridColumn { Name = "Column2", TextRow1 = "Column2" });
					el = g; def = new Size(160, 20); break;
			}
			// The name is the class name without "Report" plus the first free number, such as
			// Label1, then Label2.
			el.Name = NewName(el.GetType().Name.Replace("Report", ""));
			el.Section = s;
			el.LocationX = Math.Max(0, r.X);
			el.LocationY = Math.Max(0, r.Y);
			el.SizeWidth = r.Width > 3 ? r.Width : def.Width;
			el.SizeHeight = r.Height > 3 ? r.Height : def.Height;
			s.Elements.Add(el);
			_Selected.Clear();
			_Selected.Add(el);
			Invalidate();
			if (AddElementEvent != null) AddElementEvent(el, EventArgs.Empty);
			RaiseSelectChanged();
		}

		private string NewName(string sPrefix)
		{
			for (int i = 1; ; i++)
			{
				bool bUsed = false;
				// Names are checked across every section, so numbers are unique in the whole
				// report.
				foreach (Section s in _Model.Sections)
					foreach (BaseElement el in s.Elements)
						bUsed |= el.Name == sPrefix + i;
				if (!bUsed) return sPrefix + i;
			}
		}

		protected override bool IsInputKey(Keys keyData)
		{
			switch (keyData & Keys.KeyCode)
			{
				// Arrow keys are claimed as input so they nudge elements instead of moving focus.
				case Keys.Left: case Keys.Right: case Keys.Up: case Keys.Down: return true;
			}
			return base.IsInputKey(keyData);
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
			if (e.KeyCode == Keys.Delete && _Selected.Count > 0)
			{
				foreach (BaseElement el in _Selected)
					((Section)el.Section).Elements.Remove(el);
				_Selected.Clear();
				RaiseSelectChanged();
				if (DeleteElementEvent != null) DeleteElementEvent(this, EventArgs.Empty);
			}
			else if (!_Lock && (e.KeyCode == Keys.Left || e.KeyCode == Keys.Right || e.KeyCode == Keys.Up || e.KeyCode == Keys.Down))
			{
				// Each arrow press moves every selected element by 1 px, unless Lock is on.
				foreach (BaseElement el in _Selected)
				{
					el.LocationX += e.KeyCode == Keys.Left ? -1 : e.KeyCode == Keys.Right ? 1 : 0;
					el.LocationY += e.KeyCode == Keys.Up ? -1 : e.KeyCode == Keys.Down ? 1 : 0;
				}
				Invalidate();
			}
		}

		/// <summary>按 "[段名]元素名 类型名" 选中元素；"[段名]" 返回段；空串清除选择</summary>
		public object SelectElement(string sElementName)
		{
			// A section key returns the section and selects nothing; for an element only the first
			// match counts, for example "[S]Label1 ReportLabel". Unlike mouse selection, no
			// SelectElementChanged is raised.
			_Selected.Clear();
			object found = null;
			foreach (Section s in _Model.Sections)
			{
				string sKey = "[" + s.Name + "]";
				if (sElementName == sKey) found = s;
				foreach (BaseElement el in s.Elements)
					if (found == null && sElementName == sKey + el.Name + " " + el.GetType().Name)
					{
						found = el;
						_Selected.Add(el);
					}
			}
			Invalidate();
			return found;
		}

		/// <summary>所有的段与元素，每段之后是它的元素</summary>
		public ArrayList SelectAllElement()
		{
			ArrayList al = new ArrayList();
			foreach (Section s in _Model.Sections)
			{
				al.Add(s);
				al.AddRange(s.Elements);
			}
			return al;
		}

		/// <summary>选中元素移到最前</summary>
		public void FrontOperation()
		{
			// Later list entries are drawn later and hit first, so moving an element to the end
			// brings it to the front.
			foreach (BaseElement el in _Selected)
			{
				List<BaseElement> l = ((Section)el.Section).Elements;
				l.Remove(el);
				l.Add(el);
			}
			Invalidate();
		}

		/// <summary>选中元素移到最后</summary>
		public void BachOperation()
		{
			foreach (BaseElement el in _Selected)
			{
				List<BaseElement> l = ((Section)el.Section).Elements;
				l.Remove(el);
				// Index 0 is drawn first, so the element ends up beneath the others.
				l.Insert(0, el);
			}
			Invalidate();
		}

		/// <summary>
		/// 以第一个选中的元素为准：0顶部对齐,1底部对齐,2左部对齐,3右部对齐,4高度相同,5宽度相同,6大小相同
		/// </summary>
		public void EqualOperation(int iType)
		{
			if (_Selected.Count < 2 || _Lock) return;
			BaseElement b = (BaseElement)_Selected[0];
			// Top and bottom go through absolute positions so elements in different sections line
			// up on screen; left and right use LocationX directly because every section's X origin
			// is 8.
			int iTop = Absolute(b).Top, iBottom = Absolute(b).Bottom;
			foreach (BaseElement el in _Selected)
			{
				int iOffset = Origin((Section)el.Section).Y;
				switch (iType)
				{
					case 0: el.LocationY = iTop - iOffset; break;
					// For example, a reference bottom of 150, a section starting at 26 and a
					// height of 20 give a LocationY of 104.
					case 1: el.LocationY = iBottom - iOffset - el.SizeHeight; break;
					case 2: el.LocationX = b.LocationX; break;
					case 3: el.LocationX = b.LocationX + b.SizeWidth - el.SizeWidth; break;
					case 4: el.SizeHeight = b.SizeHeight; break;
					case 5: el.SizeWidth = b.SizeWidth; break;
					case 6: el.SizeHeight = b.SizeHeight; el.SizeWidth = b.SizeWidth; break;
				}
			}
			Invalidate();
		}

		public DataSet ExportReportTemplate()
		{
			return _Model.Save();
		}

		/// <summary>由模板建立各段与元素；模板可为 TemplateStructure 建的、XML 读回的（全为字符串、缺列）或空的</summary>
		public void InputReportTemplate(DataSet dsTemplate, bool bNew)
		{
			_Model = ReportModel.Load(dsTemplate);
			// Loading a template drops the selection and any drag, and scrolls back to the top.
			_Selected.Clear();
			_Drag = Drag.None;
			AutoScrollPosition = Point.Empty;
			Invalidate();
		}

		public void ChangedInsertObjectType(Element eInsertObjectType)
		{
			// Insert mode stays on after each insertion until Finger is chosen again.
			_InsertType = eInsertObjectType;
			Cursor = eInsertObjectType == Element.Finger ? Cursors.Default : Cursors.Cross;
		}
	}
}
