/*
 * Holds the nested style enums and an operation-state constant, plus a Button that draws itself.
 * The painting uses a vertical gradient, a one-pixel frame, an optional image and centred text.
 * Mouse enter and leave flip a hover flag and repaint, so the top colour of the gradient follows
 * the pointer. Setting OperationState clamps the value and, for states 1 to 3, sets Enabled from
 * the matching StateAdd, StateUpdate or StateBrowse flag.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
namespace ZENLEREX.Win.UserControl
{
	/// <summary>
	/// 按钮样式枚举
	/// </summary>
	public class emunType
	{
		public enum BtnShape { Rectangle }
		public enum XPStyle { Default, Normal, NORMAL, Summer }
		/// <summary>
		/// 操作状态:0、无状态(空闲)、1、增加 2、修改 3、浏览
		/// </summary>
		public class OperationState
		{
			public const int Leisure = 0;
		}
	}
	/// <summary>
	/// XP风格按钮,随窗体操作状态启用/禁用
	/// </summary>
	public class XPButton : Button
	{
		private emunType.BtnShape _BtnShape = emunType.BtnShape.Rectangle;
		private emunType.XPStyle _BtnStyle = emunType.XPStyle.Default;
		private bool _StateAdd = false;
		private bool _StateUpdate = false;
		private bool _StateBrowse = false;
		private int _OperationState = 0;
		private bool bMouseOver = false;
		public XPButton()
		{
			// UserPaint makes OnPaint the only drawing; double buffering keeps the repaint on each
			// hover change from flickering.
			this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
		}
		[Category("新增"), Description("按钮形状")]
		public emunType.BtnShape BtnShape
		{
			get { return _BtnShape; }
			set { _BtnShape = value; Invalidate(); }
		}
		[Category("新增"), Description("按钮风格")]
		public emunType.XPStyle BtnStyle
		{
			get { return _BtnStyle; }
			set { _BtnStyle = value; Invalidate(); }
		}
		[Category("新增"), Description("新增状态时禁用")]
		public bool StateAdd
		{
			get { return _StateAdd; }
			set { _StateAdd = value; }
		}
		[Category("新增"), Description("修改状态时禁用")]
		public bool StateUpdate
		{
			get { return _StateUpdate; }
			set { _StateUpdate = value; }
		}
		[Category("新增"), Description("浏览状态时禁用")]
		public bool StateBrowse
		{
			get { return _StateBrowse; }
			set { _StateBrowse = value; }
		}
		[Category("新增"), Description("状态:0、无状态、1、增加 2、修改 3、浏览")]
		public int OperationState
		{
			get { return _OperationState; }
			set
			{
				// Example: 5 becomes 3 and -2 becomes 0. State 0 leaves Enabled as it is. The
				// flags are only read here, so changing StateAdd afterwards has no effect until
				// OperationState is set again.
				_OperationState = value < 0 ? 0 : (value > 3 ? 3 : value);
				switch (_OperationState)
				{
					case 1: Enabled = !StateAdd; break;
					case 2: Enabled = !StateUpdate; break;
					case 3: Enabled = !StateBrowse; break;
				}
			}
		}
		protected override void OnMouseEnter(EventArgs e) { bMouseOver = true; Invalidate(); base.OnMouseEnter(e); }
		protected override void OnMouseLeave(EventArgs e) { bMouseOver = false; Invalidate(); base.OnMouseLeave(e); }
		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			// One pixel smaller than the control, because DrawRectangle draws the right and bottom
			// edges at X+Width and Y+Height, which would otherwise fall outside.
			Rectangle r = new Rectangle(0, 0, Width - 1, Height - 1);
			Color c1 = Color.White, c2;
			switch (_BtnStyle)
			{
				// Normal and NORMAL share one colour; Default and any other value get the beige
				// bottom colour.
				case emunType.XPStyle.Summer: c2 = Color.FromArgb(214, 226, 197); break;
				case emunType.XPStyle.Normal:
				case emunType.XPStyle.NORMAL: c2 = Color.FromArgb(213, 217, 231); break;
				default: c2 = Color.FromArgb(214, 208, 197); break;
			}
			// A disabled button is drawn flat in the control colour. Hovering only lightens the
			// top end of the gradient.
			if (!Enabled) c1 = c2 = SystemColors.Control;
			else if (bMouseOver) c1 = Color.FromArgb(255, 240, 207);
			// LinearGradientBrush throws for an empty rectangle, so a button only one pixel wide
			// or high skips the fill.
			if (r.Width > 0 && r.Height > 0)
				using (LinearGradientBrush b = new LinearGradientBrush(r, c1, c2, LinearGradientMode.Vertical))
					g.FillRectangle(b, r);
			using (Pen p = new Pen(Focused ? Color.FromArgb(0, 60, 116) : Color.FromArgb(125, 147, 175)))
				g.DrawRectangle(p, r);
			Rectangle rt = r;
			// An out-of-range ImageIndex draws no image rather than throwing.
			if (ImageList != null && ImageIndex >= 0 && ImageIndex < ImageList.Images.Count)
			{
				Image img = ImageList.Images[ImageIndex];
				// With no text the image is centred. With text, the image sits 4 pixels in and the
				// text is centred in the space to its right. Example: Width 80 and a 16-pixel
				// image give text from x=20, 60 wide.
				int x = Text.Length == 0 ? (Width - img.Width) / 2 : 4;
				g.DrawImage(img, x, (Height - img.Height) / 2, img.Width, img.Height);
				if (Text.Length > 0) rt = new Rectangle(x + img.Width, 0, Width - x - img.Width, Height);
			}
			TextRenderer.DrawText(g, Text, Font, rt, Enabled ? ForeColor : SystemColors.GrayText,
				TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
		}
	}
}
