/*
 * Wraps a GridQuery with a bottom bar of four page buttons and a status label, and leaves all
 * querying to the caller. The caller reports each query's result through AllPage, AllRows,
 * BeginRow and EndRow. Every one of those setters, and Page, goes through ShowInfo, which rewrites
 * the label and switches the buttons on or off. A button click works out the target page and
 * clamps it to 1..AllPage. If the page did not change, nothing is raised. Double-clicks on the
 * inner grid are passed on as GridDoubleClick.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
namespace ZENLEREX.Win.UserControl
{
	/// <summary>
	/// 分页查询网格:GridQuery 加翻页命令条。翻页时先设好 Page,再触发 CommandClick,由调用者按 Page 重新查询
	/// </summary>
	public class GridQueryPagination : System.Windows.Forms.UserControl
	{
		private GridQuery _Grid;
		private Panel panelCommand;
		private XPButton butFirst, butPrevious, butNext, butLast;
		private Label labInfo;
		private int _Page = 1, _AllPage = 1, _AllRows = 0, _BeginRow = 0, _EndRow = 0;
		private bool _Help = false;
		public event EventHandler CommandClick;
		public event EventHandler GridDoubleClick;
		public GridQueryPagination()
		{
			_Grid = new GridQuery();
			_Grid.Dock = DockStyle.Fill;
			_Grid.DoubleClick += new EventHandler(Grid_DoubleClick);
			panelCommand = new Panel();
			panelCommand.Dock = DockStyle.Bottom;
			panelCommand.Height = 26;
			// Buttons sit 56 pixels apart (54 wide plus a 2-pixel gap), so the last one ends at
			// 170+54=224, just before the label at 230.
			butFirst = NewButton("首页", 2);
			butPrevious = NewButton("上页", 58);
			butNext = NewButton("下页", 114);
			butLast = NewButton("末页", 170);
			labInfo = new Label();
			labInfo.SetBounds(230, 6, 300, 16);
			labInfo.Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right;
			panelCommand.Controls.Add(labInfo);
			// The grid is added before the bar on purpose: WinForms docks the last-added control
			// first, so the bar takes its 26 pixels at the bottom and the grid fills what is left.
			Controls.Add(_Grid);
			Controls.Add(panelCommand);
			Size = new Size(400, 240);
			// Brings the label and buttons in line with the starting values: page 1 of 1, so all
			// four buttons start disabled.
			ShowInfo();
		}
		private XPButton NewButton(string text, int left)
		{
			XPButton b = new XPButton();
			b.Text = text;
			b.SetBounds(left, 2, 54, 22);
			b.TabStop = false;
			b.Click += new EventHandler(Command_Click);
			panelCommand.Controls.Add(b);
			return b;
		}
		[Browsable(false)]
		public GridQuery Grid
		{
			get { return _Grid; }
		}
		[Category("新增"), Description("当前页")]
		public int Page
		{
			get { return _Page; }
			set { _Page = value; ShowInfo(); }
		}
		[Category("新增"), Description("总页数")]
		public int AllPage
		{
			get { return _AllPage; }
			set { _AllPage = value; ShowInfo(); }
		}
		[Category("新增"), Description("总行数")]
		public int AllRows
		{
			get { return _AllRows; }
			set { _AllRows = value; ShowInfo(); }
		}
		[Category("新增"), Description("本页开始行")]
		public int BeginRow
		{
			get { return _BeginRow; }
			set { _BeginRow = value; ShowInfo(); }
		}
		[Category("新增"), Description("本页结束行")]
		public int EndRow
		{
			get { return _EndRow; }
			set { _EndRow = value; ShowInfo(); }
		}
		[Category("新增"), Description("用于参照窗口")]
		public bool Help
		{
			get { return _Help; }
			set { _Help = value; }
		}
		[Category("新增"), Description("网格外观数据")]
		public DataTable StylesData
		{
			get { return _Grid.StylesData; }
			set { _Grid.StylesData = value; }
		}
		[Category("新增"), Description("网格列外观数据")]
		public DataTable StylesDataColmns
		{
			get { return _Grid.StylesDataColmns; }
			set { _Grid.StylesDataColmns = value; }
		}
		private void ShowInfo()
		{
			// Example: Page 2, AllPage 5, rows 21 to 40 of 97 gives "第2/5页  第21-40行  共97行".
			labInfo.Text = "第" + _Page + "/" + _AllPage + "页  第" + _BeginRow + "-" + _EndRow + "行  共" + _AllRows + "行";
			butFirst.Enabled = butPrevious.Enabled = _Page > 1;
			// The buttons follow whatever values are set, in any order; Page 4 set while AllPage
			// is still 3 disables Next and Last until AllPage is raised.
			butNext.Enabled = butLast.Enabled = _Page < _AllPage;
		}
		private void Command_Click(object sender, EventArgs e)
		{
			int iPage = _Page;
			if (sender == butFirst) iPage = 1;
			else if (sender == butPrevious) iPage = _Page - 1;
			else if (sender == butNext) iPage = _Page + 1;
			else if (sender == butLast) iPage = _AllPage;
			// The upper clamp runs first, so an AllPage of 0 still ends at page 1 after the lower
			// clamp. Example: on page 3 of 3, Next gives 4, which is clamped to 3 and equals Page,
			// so nothing is raised.
			if (iPage > _AllPage) iPage = _AllPage;
			if (iPage < 1) iPage = 1;
			if (iPage == _Page) return;
			// Set through the property so ShowInfo refreshes the label and buttons before the
			// CommandClick handlers run.
			Page = iPage;
			if (CommandClick != null) CommandClick(this, EventArgs.Empty);
		}
		private void Grid_DoubleClick(object sender, EventArgs e)
		{
			// Re-raised with this control as sender, so handlers get the pagination control rather
			// than the inner grid.
			if (GridDoubleClick != null) GridDoubleClick(this, e);
		}
	}
}
