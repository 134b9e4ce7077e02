/*
 * GridInput turns a C1FlexGrid into a row-based data entry grid. Its columns, header rows, row
 * heights and options come from style DataTables, and each column gets a GridInputColumnAttribute
 * held in a collection keyed by column name. GridInitialize must run first: it builds the columns,
 * sizes the blank input rows, can overlay Sum_FlexGrid as a one-row totals strip, and loads
 * GridDataSource. While the user types, key filters, length trimming and ValidateEdit normalise
 * each cell, and a web service may check it and fill related cells. Row AllowEditing flags mark
 * the input area, and each cursor move raises the custom events for the cell and row just left.
 */
namespace ZENLEREX.Win.UserControl
{
    using C1.Win.C1FlexGrid;
    using ZENLEREX.Win.Common;
    using System;
    using System.ComponentModel;
    using System.Data;
    using System.Drawing;
    using System.Resources;
    using System.Collections;
    using System.Windows.Forms;
    using ZENLEREX.Win.Consult;

    public class GridInput : C1FlexGrid
    {
        /// <summary>
        /// Per-column settings keyed by column Name. GridInitialize creates the collection empty
        /// and ColumnStylesInitialize fills it. Most handlers index it with Cols[..].Name, so they
        /// need GridInitialize to have run first.
        /// </summary>
        private GridInputAddColumnsIndex _AddColmnsIndex;
        /// <summary>
        /// Row background styles are created the first time GridRowBackColor needs them and then
        /// reused for every row with the same colour code.
        /// </summary>
        private CellStyle _CellStyle1 = null;
        private CellStyle _CellStyle2 = null;
        private CellStyle _CellStyle3 = null;
        private System.Data.DataSet _StylesDatas;
        /// <summary>
        /// SumGrid_Initialize applies this colour to the totals strip background and to its
        /// highlight and frozen styles, so it must be set before GridInitialize.
        /// </summary>
        private Color _SumGridBackColor;
        /// <summary>
        /// Used in both directions of GridDataSource. The setter loads this table into the grid,
        /// while the getter and GetGridRowData replace it with a table rebuilt from the grid.
        /// </summary>
        private System.Data.DataTable _GridDataSource;
        /// <summary>
        /// Single-row table of grid-wide settings read by StylesInitialize. A missing or unparsable
        /// field in it makes int.Parse or bool.Parse throw.
        /// </summary>
        private System.Data.DataTable _StylesData;
        /// <summary>
        /// Holds one row per grid column. Row order gives column order, starting at column 1 after
        /// the row-number column.
        /// </summary>
        private System.Data.DataTable _StylesDataColmns;
        /// <summary>
        /// Backing delegates for the custom events below. Each stays null until a handler is added,
        /// and the code that raises an event checks for null first.
        /// </summary>
        private RowChangeEventHandler RowEditChangeEventHandler;
        private RowChangeEventHandler RowChangedEventHandler;
        private RowChangeEventHandler CellEditChangeEventHandler;
        private CellEditEventHandler BeginCellShowConsultEventHandler;
        private CellEditEventHandler BeginCellValidityCheckEventHandler;
        private RowEventHandler DeleteRowEventHandler;
        private RowEventHandler InsertRowEventHandler;
        /// <summary>
        /// BeforeCol and BeforeRow remember the cell the cursor was on before the latest move. The
        /// events raised on a move therefore describe the cell that was left, not the one entered.
        /// </summary>
        private int BeforeCol = 0;
        private int BeforeRow = 0;
        /// <summary>
        /// Set at the end of GridInitialize. Until then the GridDataSource accessors only store and
        /// return the field.
        /// </summary>
        private bool bGridInitializeDone = false;
        /// <summary>
        /// Border thickness subtracted in the size calculations. GridInitialize sets it to 2 for
        /// Light3D and FixedSingle and to 0 for None; other styles keep 4.
        /// </summary>
        private int BorderWidth = 4;
        /// <summary>
        /// Set when a row change happens while the totals strip is shown. The next AfterScroll then
        /// repeats the check that keeps the current row above the strip, and clears the flag.
        /// </summary>
        private bool bTopRow = false;
        /// <summary>
        /// Pending-edit flag. ChangeEdit and ValidateEdit set it, and it is cleared once
        /// CellEditChange has been raised, without a cancel, for the cell that was left.
        /// </summary>
        private bool CellEditChangeTF = false;
        /// <summary>
        /// One argument object reused for every CellEditChange. Its Cancel value is reset to false
        /// right after a cancel is seen, and GridRowColChange returns early while Cancel is still
        /// true.
        /// </summary>
        private RowChangeEventArgs _CellEditChangeEventArgs = new RowChangeEventArgs();
        private bool _CopyOperation = false;
        /// <summary>
        /// Number of blank data rows the grid keeps. GridInitialize and GridResume create this many
        /// rows (plus two when the totals strip is shown), and DelRow tops the grid up so it does
        /// not fall below this count.
        /// </summary>
        private int _DataRows = 8;
        private string _DataTableName = string.Empty;
        private int _FixedRowHeigth = 21;
        private string _GridStylesCode = string.Empty;
        /// <summary>
        /// True only while InsertRow adds a row and moves the cursor onto it, so GridRowColChange
        /// raises no edit events for that move.
        /// </summary>
        private bool InsertRowTF = false;
        private int _OperationState = 0;
        private bool _Print = false;
        private bool _ReferenceDataOperation = false;
        private bool _Resume = true;
        private bool RowEditChangeTF = false;
        /// <summary>
        /// CellFocus resets this to true before it moves down a row. RowsCelValidity sets it false
        /// when a check fails, and CellFocus then leaves the column where the error put it.
        /// </summary>
        private bool RowValidityTF = true;
        private int _RowHeigth = 21;
        private bool _ReturnData = true;
        private string _SelectColumnName = string.Empty;
        private bool _ShowDelete = false;
        private bool _ShowErrMessage = false;
        private bool _ShowFixedRowInput = false;
        private bool _ShowInsert = false;
        private bool _ShowSelectColumn = false;
        private bool _ShowSumGrid = false;
        /// <summary>
        /// Name of the totals-strip column that receives the total caption text; an empty name
        /// means no caption is written.
        /// </summary>
        private string _SumLabel = string.Empty;
        /// <summary>
        /// 高度
        /// </summary>
        private int ScrollHeight = 16;
        /// <summary>
        /// One-row, read-only grid laid over the bottom of this grid as a totals strip.
        /// GridInitialize configures it and adds it as a child control only when ShowSumGrid is
        /// true.
        /// </summary>
        public C1FlexGrid Sum_FlexGrid = new C1FlexGrid();
        /// <summary>
        /// Holds the column values of the first selected row seen during DataValidity, keyed by
        /// column index. It is reset to null at the start of each DataValidity run.
        /// </summary>
        private Hashtable htRepeatRow = null;
        /// <summary>
        /// 行编辑后改变时产生
        /// </summary>
        [Category("新增"), Description("行编辑后改变时产生")]
        public event RowChangeEventHandler RowEditChange
        {
            // Raised from GridRowColChange and InsertRow for an edited row that was just left. A
            // handler that sets Cancel keeps the row edit pending, so the event fires again on the
            // next move.
            add
            {
                this.RowEditChangeEventHandler = (RowChangeEventHandler)Delegate.Combine(this.RowEditChangeEventHandler, value);
            }
            remove
            {
                this.RowEditChangeEventHandler = (RowChangeEventHandler)Delegate.Remove(this.RowEditChangeEventHandler, value);
            }
        }
        /// <summary>
        /// 行改变时产生
        /// </summary>
        [Category("新增"), Description("行改变时产生")]
        public event RowChangeEventHandler RowChange
        {
            // Raised through RowChangeEven once the cursor settles in a new cell, and after
            // InsertRow. Row and Col come from BeforeRow and BeforeCol, which GridRowColChange has
            // just set to the current cell.
            add
            {
                this.RowChangedEventHandler = (RowChangeEventHandler)Delegate.Combine(this.RowChangedEventHandler, value);
            }
            remove
            {
                this.RowChangedEventHandler = (RowChangeEventHandler)Delegate.Remove(this.RowChangedEventHandler, value);
            }
        }
        /// <summary>
        /// 单元格编辑后改变时产生
        /// </summary>
        [Category("新增"), Description("单元格编辑后改变时产生")]
        public event RowChangeEventHandler CellEditChange
        {
            // Raised from GridRowColChange and InsertRow when the cursor leaves an edited cell. A
            // cancel stops the rest of the cursor handling and leaves the edit pending.
            add
            {
                this.CellEditChangeEventHandler = (RowChangeEventHandler)Delegate.Combine(this.CellEditChangeEventHandler, value);
            }
            remove
            {
                this.CellEditChangeEventHandler = (RowChangeEventHandler)Delegate.Remove(this.CellEditChangeEventHandler, value);
            }
        }
        /// <summary>
        /// 启动参照之前产生
        /// </summary>
        [Category("新增"), Description("启动参照之前产生")]
        public event CellEditEventHandler BeforeCellShowConsult
        {
            // Raised by ShowHelp before a consult window opens; the built-in date and calculator
            // cases come earlier and skip it. Cancel makes ShowHelp return an empty string.
            add
            {
                this.BeginCellShowConsultEventHandler = (CellEditEventHandler)Delegate.Combine(this.BeginCellShowConsultEventHandler, value);
            }
            remove
            {
                this.BeginCellShowConsultEventHandler = (CellEditEventHandler)Delegate.Remove(this.BeginCellShowConsultEventHandler, value);
            }
        }
        /// <summary>
        /// 进行有效性判定之前产生
        /// </summary>
        [Category("新增"), Description("进行有效性判定之前产生")]
        public event CellEditEventHandler BeforeCellValidityCheck
        {
            // Raised by CellValidity before a column's server check. Cancel skips the check and
            // leaves the stored result for that row unchanged.
            add
            {
                this.BeginCellValidityCheckEventHandler = (CellEditEventHandler)Delegate.Combine(this.BeginCellValidityCheckEventHandler, value);
            }
            remove
            {
                this.BeginCellValidityCheckEventHandler = (CellEditEventHandler)Delegate.Remove(this.BeginCellValidityCheckEventHandler, value);
            }
        }
        /// <summary>
        /// 删除行之前产生
        /// </summary>
        [Category("新增"), Description("删除行之前产生")]
        public event RowEventHandler BeforeDeleteRow
        {
            // DelRow removes nothing unless at least one handler is attached here and leaves
            // Cancel false. Without a subscriber, the Delete key does nothing.
            add
            {
                this.DeleteRowEventHandler = (RowEventHandler)Delegate.Combine(this.DeleteRowEventHandler, value);
            }
            remove
            {
                this.DeleteRowEventHandler = (RowEventHandler)Delegate.Remove(this.DeleteRowEventHandler, value);
            }
        }
        /// <summary>
        /// 插入行之前产生
        /// </summary>
        [Category("新增"), Description("插入行之前产生")]
        public event RowEventHandler BeforeInsertRow
        {
            // InsertRow adds nothing unless a handler is attached here and leaves Cancel false.
            // The Insert key depends on this handler too.
            add
            {
                this.InsertRowEventHandler = (RowEventHandler)Delegate.Combine(this.InsertRowEventHandler, value);
            }
            remove
            {
                this.InsertRowEventHandler = (RowEventHandler)Delegate.Remove(this.InsertRowEventHandler, value);
            }
        }
        private System.ComponentModel.Container components = null;
        /// <summary>
        /// 元数据输入框构造函数
        /// </summary>
        public GridInput()
        {
            // Fixed-row word wrap lets long captions wrap inside the header rows. The bitmap
            // loaded after InitializeComponent replaces the CellButtonImage it set from resources,
            // because the later assignment wins.
            InitializeComponent();
            this.Styles.Fixed.WordWrap = true;
            this.CellButtonImage = (Image)ZENLEREX.Win.Common.CommonFunction.LoadBitmap(base.GetType(), "ZENLEREX.Win.UserControl.CellButtonImage.bmp", true, new Point(0, 0));
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && (null != this.components))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Sets the grid defaults and wires every handler. Merging is limited to fixed cells so
        /// equal header texts can merge, and sorting is off. KeyActionEnter is None, so Enter is
        /// left to Grid_KeyPress and Grid_KeyDownEdit, which move with CellFocus.
        /// </summary>
        private void InitializeComponent()
        {
            ResourceManager manager = new ResourceManager(typeof(GridInput));

            ((ISupportInitialize)this).BeginInit();

            this.AllowMerging = AllowMergingEnum.FixedOnly;
            this.AllowSorting = AllowSortingEnum.None;
            this.CellButtonImage = (Image)manager.GetObject("$this.CellButtonImage");
            this.ColumnInfo = "1,1,0,0,0,75,Columns:";
            this.ForeColor = SystemColors.WindowText;
            this.KeyActionEnter = KeyActionEnum.None;
            this.Rows.Count = 1;
            this.RowColChange += new System.EventHandler(this.Grid_RowColChange);
            this.Resize += new System.EventHandler(this.GridInput_Resize);
            this.AfterResizeColumn += new RowColEventHandler(this.Grid_AfterResizeColumn);
            this.ChangeEdit += new System.EventHandler(this.Grid_ChangeEdit);
            this.KeyDownEdit += new KeyEditEventHandler(this.Grid_KeyDownEdit);
            this.CellButtonClick += new RowColEventHandler(this.Grid_CellButtonClick);
            this.Leave += new System.EventHandler(this.GridInput_Leave);
            this.StartEdit += new RowColEventHandler(this.GridInput_StartEdit);
            this.ValidateEdit += new ValidateEditEventHandler(this.Grid_ValidateEdit);
            this.AfterScroll += new RangeEventHandler(this.Grid_AfterScroll);
            this.Enter += new System.EventHandler(this.Grid_Enter);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Grid_KeyDown);
            this.SetupEditor += new RowColEventHandler(this.GridInput_SetupEditor);
            this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.Grid_KeyPress);
            this.KeyPressEdit += new KeyPressEditEventHandler(this.Grid_KeyPressEdit);

            ((ISupportInitialize)this).EndInit();
        }

        #region C1FlexGrid事件
        /// <summary>
        /// Keeps the totals strip in step after a column is dragged. The strip column gets the same
        /// width, and the strip is resized because wider columns can bring up the horizontal scroll
        /// bar.
        /// </summary>
        private void Grid_AfterResizeColumn(object sender, RowColEventArgs e)
        {
            if (!this.ShowSumGrid)
            {
                return;
            }
            Sum_FlexGrid.Cols[e.Col].Width = base.Cols[e.Col].Width;
            // With a horizontal scroll bar the strip is one row tall and ends above the bar;
            // without one it grows by ScrollHeight to cover that space. Example: Height 200,
            // RowHeigth 21, BorderWidth 2 and ScrollHeight 16 put the strip top at 161, so a
            // 21-pixel strip ends at 182 and leaves 18 pixels for the bar and border.
            if (GridScrollX())
            {
                this.Sum_FlexGrid.Height = this.RowHeigth;
            }
            else
            {
                this.Sum_FlexGrid.Height = this.RowHeigth + ScrollHeight;
            }
            // When a vertical scroll bar is estimated, ScrollHeight is taken off the strip's width
            // so the strip does not cover the bar.
            if (GridScrollY())
            {
                this.Sum_FlexGrid.Width = base.Width - this.BorderWidth - ScrollHeight;
            }
            else
            {
                this.Sum_FlexGrid.Width = base.Width - this.BorderWidth;
            }
            // The strip's single row is stretched to fill the whole strip height.
            Sum_FlexGrid.Rows[0].Height = this.Sum_FlexGrid.Height;
        }

        /// <summary>
        /// Copies the horizontal scroll into the strip so totals stay under their columns; the
        /// strip keeps its own vertical position.
        /// </summary>
        private void Grid_AfterScroll(object sender, RangeEventArgs e)
        {
            if (!this.ShowSumGrid)
            {
                return;
            }

            this.Sum_FlexGrid.ScrollPosition = new Point(this.ScrollPosition.X, this.Sum_FlexGrid.ScrollPosition.Y);
            // Follow-up to the check in GridRowColChange. The current row's bottom is estimated as
            // its Top plus RowHeigth, minus RowHeigth for each row above TopRow less one; if that
            // passes the strip's Top, one more row is scrolled. With RowHeigth 21, a row Top of
            // 189 and TopRow 1, the estimate is 210, beyond a strip Top of 161, so TopRow becomes
            // 2.
            if (this.bTopRow)
            {
                if ((base.Rows[base.Row].Top + this.RowHeigth) - (this.RowHeigth * (base.TopRow - 1)) > this.Sum_FlexGrid.Top)
                {
                    base.TopRow++;
                }
                this.bTopRow = false;
            }
        }
        /// <summary>
        /// Works in the reverse direction of Grid_AfterScroll: a sideways scroll of the strip
        /// scrolls the main grid to the same X.
        /// </summary>
        private void Sum_FlexGrid_AfterScroll(object sender, RangeEventArgs e)
        {
            this.ScrollPosition = new Point(this.Sum_FlexGrid.ScrollPosition.X, this.ScrollPosition.Y);
        }
        /// <summary>
        /// 网格行(光标)改变时触发
        /// </summary>
        private void Grid_RowColChange(object sender, System.EventArgs e)
        {
            // Handles every cursor move. For the cell and row just left it raises CellEditChange
            // and, if the row changed, validates that row and raises RowEditChange. A failed check
            // or a cancel returns before BeforeRow is updated, so the pending events come again on
            // the next move. Afterwards it records the new cell, keeps the cursor out of
            // non-editable rows, raises RowChange and keeps the row clear of the totals strip.
            this.GridRowColChange();
        }
        /// <summary>
        /// 光标改变
        /// </summary>
        private void GridRowColChange()
        {
            // 行信息错误
            if (base.Row < 0)
            {
                return;
            }
            // 内部取消触发的事件
            if (this._CellEditChangeEventArgs.Cancel)
            {
                // Cancel is reset right after a cancel is seen, so it is still true here while a
                // CellEditChange handler that set it is running, for example when that handler
                // moves the cursor. The nested move then raises nothing.
                return;
            }

            //插入
            if (!this.InsertRowTF)
            {
                // 单元格编辑触发
                if (this.CellEditChangeTF)
                {
                    // Only a real move off the edited cell counts. A RowColChange that ends on the
                    // same cell leaves the edit pending.
                    if (this.BeforeRow != base.Row || this.BeforeCol != base.Col)
                    {
                        // BeforeRow can point past the end after rows were removed. Non-editable
                        // rows lie outside the input area. Neither case raises CellEditChange.
                        if (this.BeforeRow < base.Rows.Count && base.Rows[this.BeforeRow].AllowEditing)
                        {
                            this._CellEditChangeEventArgs.Row = this.BeforeRow;
                            this._CellEditChangeEventArgs.Col = this.BeforeCol;
                            this._CellEditChangeEventArgs.ColumnName = base.Cols[this.BeforeCol].Name.ToString();

                            if (this.CellEditChangeEventHandler != null)
                            {
                                // 触发网格Event事件的某个方法(在网格外在写Event的方法)
                                this.CellEditChangeEventHandler(this, this._CellEditChangeEventArgs);
                            }
                            //如果被取消
                            if (this._CellEditChangeEventArgs.Cancel)
                            {
                                // The cancel is consumed here and the flag goes back to false for
                                // the next edit. CellEditChangeTF stays true and
                                // BeforeRow/BeforeCol are not updated, so leaving the cell again
                                // raises the event again.
                                _CellEditChangeEventArgs.Cancel = false;
                                return;
                            }
                            // If the collection gives no settings for the column, handling ends
                            // here and the edit stays pending. A column with ShowSumOperation
                            // refreshes the totals as soon as the user leaves the cell.
                            GridInputColumnAttribute attribute = this._AddColmnsIndex[base.Cols[this.BeforeCol].Name];
                            if (attribute == null)
                            {
                                return;
                            }
                            if (attribute.ShowSumOperation)
                            {
                                this.SumOperation();
                            }
                            this.CellEditChangeTF = false;
                        }
                    }
                }

                // 行编辑触发
                if (this.RowEditChangeTF && this.BeforeRow != base.Row)
                {
                    // Row-level checks run only when the row changed. RowValidity may delete the
                    // left row if all its named columns are empty, or show an error for a required
                    // or failed column. In either case the method stops before BeforeRow is
                    // updated.
                    if (!this.RowValidity(false, this.BeforeRow))
                    {
                        return;
                    }
                    // Cleared before deciding whether to raise the event, so a left row that turns
                    // out not to hold data drops its pending edit.
                    RowEditChangeTF = false;
                    if (this.BeforeRow < base.Rows.Count)
                    {
                        bool flag2 = false;
                        // Decides whether the left row holds data. With ShowFixedRowInput, every
                        // editable row counts. Otherwise the last editable row is the blank entry
                        // row, so a row counts only if the row below it is editable too. For
                        // example, with rows 1 to 4 editable, leaving row 4 raises nothing.
                        if (this.ShowFixedRowInput)
                        {
                            if (base.Rows[this.BeforeRow].AllowEditing)
                            {
                                flag2 = true;
                            }
                        }
                        else if (this.BeforeRow < (base.Rows.Count - 1))
                        {
                            if (base.Rows[this.BeforeRow].AllowEditing && base.Rows[this.BeforeRow + 1].AllowEditing)
                            {
                                flag2 = true;
                            }
                        }
                        else
                        {
                            // In entry-row mode the grid's last row cannot hold data, so the
                            // method stops here without recording the new cell.
                            return;
                        }

                        if (flag2)
                        {
                            RowChangeEventArgs er = new RowChangeEventArgs();
                            er.Row = this.BeforeRow;
                            if (this.RowEditChangeEventHandler != null)
                            {
                                // 触发网格Event事件的某个方法(在网格外在写Event的方法)
                                this.RowEditChangeEventHandler(this, er);
                            }

                            // A cancel restores the pending row edit and stops before BeforeRow
                            // moves, so leaving the row again retries RowEditChange.
                            if (er.Cancel)
                            {
                                this.RowEditChangeTF = true;
                                er.Cancel = false;
                                er = null;
                                return;
                            }
                            er = null;
                        }
                    }
                }
            }
            // From this point the new cell is the reference for the next move's events.
            this.BeforeRow = base.Row;
            this.BeforeCol = base.Col;

            // The cursor may not rest in the non-editable rows below the input area. It is pulled
            // up to the nearest editable row, and the method returns before raising RowChange for
            // that move. If no row above is editable, the loop finds nothing and handling
            // continues.
            if (!base.Rows[base.Row].AllowEditing)
            {
                for (int i = base.Row; i > -1; i--)
                {
                    if (base.Rows[i].AllowEditing)
                    {
                        base.Row = i;
                        this.BeforeRow = base.Row;
                        return;
                    }
                }
            }
            // RowChange reports the new current cell, because BeforeRow and BeforeCol were just
            // set to it.
            RowChangeEven();
            if (!this.ShowSumGrid)
            {
                return;
            }
            // Arms the follow-up check in Grid_AfterScroll and applies the same estimate now. If
            // the current row would sit under the overlaid totals strip, the grid scrolls one row.
            this.bTopRow = true;
            if ((this.Rows[base.Row].Top + this.RowHeigth) - (this.RowHeigth * (this.TopRow - 1)) > this.Sum_FlexGrid.Top)
            {
                this.TopRow++;
            }
        }
        private void Sum_FlexGrid_Enter(object sender, System.EventArgs e)
        {
            // The totals strip is read-only, so focus goes straight back to the main grid and keys
            // keep reaching the input cells.
            this.Focus();
        }
        /// <summary>
        /// Handles keys pressed while a cell editor is open. Enter (13) moves on with CellFocus,
        /// and F2 (113) opens the column's help. A non-empty help result replaces the editor text
        /// and puts the caret at its end; the cast expects a TextBox editor.
        /// </summary>
        private void Grid_KeyDownEdit(object sender, KeyEditEventArgs e)
        {
            if (e.KeyValue == 13)
            {
                this.CellFocus();
            }
            if (e.KeyValue == 113)
            {
                string str = this.ShowHelp(e.Col, this.Editor.Text);
                if (str != "")
                {
                    this.Editor.Text = str;
                    TextBox box = (TextBox)this.Editor;
                    box.SelectionStart = this.Editor.Text.Length;
                }
            }
        }

        private void Grid_KeyPressEdit(object sender, KeyPressEditEventArgs e)
        {
            this.EditorKeyPress(e);
        }

        /// <summary>
        /// Handles the ellipsis button on columns whose ComboList is the help marker set by
        /// ColumnStylesInitialize. The cell's current text, or an empty string for a null cell,
        /// goes to ShowHelp. Editing starts whether or not a value comes back.
        /// </summary>
        private void Grid_CellButtonClick(object sender, RowColEventArgs e)
        {
            string str;
            if (base[e.Row, e.Col] == null)
            {
                str = this.ShowHelp(e.Col, "");
            }
            else
            {
                str = this.ShowHelp(e.Col, base[e.Row, e.Col].ToString());
            }
            if (str != "")
            {
                base.StartEditing();
                this.Editor.Text = str;
                TextBox box = (TextBox)this.Editor;
                box.SelectionStart = this.Editor.Text.Length;
            }
            else
            {
                base.StartEditing();
            }
        }
        //光标按下，Row为回车光标
        private void Grid_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            // Enter pressed outside the editor is swallowed and moves the cursor to the next
            // editable cell instead of using the grid's own Enter handling.
            if (e.KeyChar == '\r')
            {
                e.Handled = true;
                this.CellFocus();
            }
            
        }

        private void Grid_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // The shortcuts work only while the grid allows editing. OperationState 1 or 2 turns
            // editing on, and 3 turns it off.
            if (base.AllowEditing)
            {
                //快捷键
                if (this.ShowDelete && (e.KeyValue == 46))
                {
                    // The Delete key (46) with ShowDelete removes the current row through DelRow.
                    // DelRow still needs a BeforeDeleteRow handler and applies its own row checks.
                    this.DelRow(base.Row);
                }
                if (this.ShowInsert && (e.KeyValue == 45))
                {
                    // The Insert key (45) with ShowInsert adds a row above the current one through
                    // InsertRow, which needs a BeforeInsertRow handler.
                    this.InsertRow(base.Row);
                }

                //帮助
                if (e.KeyValue == 113)
                {
                    // F2 outside the editor. Unlike the cell button, editing starts only when help
                    // returns a value, and that value becomes the editor text.
                    string str;
                    if (base[base.Row, base.Col] == null)
                    {
                        str = this.ShowHelp(base.Col, "");
                    }
                    else
                    {
                        str = this.ShowHelp(base.Col, base[base.Row, base.Col].ToString());
                    }
                    if (str != "")
                    {
                        base.StartEditing();
                        this.Editor.Text = str;
                        TextBox box = (TextBox)this.Editor;
                        box.SelectionStart = this.Editor.Text.Length;
                    }
                }
            }
        }

        /// <summary>
        /// Normalises the editor text before the grid stores it. It strips apostrophes, reformats
        /// dates, applies numeric limits and decimal formatting, and runs the column's server
        /// check. In entry-row mode it then extends the input area once a non-blank value is
        /// entered. Any exception in the main block leaves the editor text empty.
        /// </summary>
        private void Grid_ValidateEdit(object sender, ValidateEditEventArgs e)
        {
            // With no editor open, the change is only recorded in the pending flags, so leaving
            // the cell or row still raises the edit events.
            if (this.Editor == null)
            {
                this.RowEditChangeTF = true;
                this.CellEditChangeTF = true;
                return;
            }
            try
            {
                GridInputColumnAttribute attribute = this._AddColmnsIndex[base.Cols[e.Col].Name];
                int dataType = attribute.DataType;
                int maxLimit = attribute.MaxLimit;
                decimal maxValue = attribute.MaxValue;
                int minLimit = attribute.MinLimit;
                decimal minValue = attribute.MinValue;
                int decimalLength = attribute.DecimalLength;
                // Apostrophes are removed for every data type; EditorKeyPress also blocks typing
                // them in text columns.
                this.Editor.Text = this.Editor.Text.Replace("'", "");
                // Date column (type 3). Blank text returns at once, which skips the server check
                // and the row extension. Parsed dates earlier than the cutoff in the comparison
                // are cleared, other dates are rewritten as yyyy-MM-dd, and unparsable text is set
                // to null.
                if (dataType == 3)
                {
                    if (this.Editor.Text.Trim() == "")
                    {
                        return;
                    }
                    try
                    {
                        DateTime time = DateTime.Parse(this.Editor.Text);
                        if (time < DateTime.Parse("1753-1-1"))
                        {
                            this.Editor.Text = "";
                        }
                        else
                        {
                            this.Editor.Text = time.ToString("yyyy-MM-dd");
                        }
                    }
                    catch
                    {
                        this.Editor.Text = null;
                    }
                }

                // Integer (1) and decimal (2) columns. Blank text clears the cell value as well as
                // the editor.
                if ((dataType == 1) || (dataType == 2))
                {
                    if (this.Editor.Text.Trim() == "")
                    {
                        base[e.Row, e.Col] = null;
                        this.Editor.Text = null;
                    }
                    else
                    {
                        decimal num4;
                        if (dataType == 1)
                        {
                            // int.Parse throws for text that is not a whole number; the exception
                            // lands in the outer catch, which empties the editor.
                            int.Parse(this.Editor.Text.Trim());
                            // Limit mode 1 clears a value beyond the bound, mode 2 replaces it
                            // with the bound, and 0 means no limit. For example, with MaxLimit 2
                            // and MaxValue 100, typing 150 gives 100; with MaxLimit 1 the value is
                            // cleared. If a minimum limit is also set, its parse throws on the
                            // cleared text and the catch leaves the editor empty.
                            if (maxLimit != 0)
                            {
                                if ((maxLimit == 1) && (maxValue < int.Parse(this.Editor.Text.Trim())))
                                {
                                    this.Editor.Text = null;
                                }
                                if ((maxLimit == 2) && (maxValue <= int.Parse(this.Editor.Text.Trim())))
                                {
                                    this.Editor.Text = int.Parse(maxValue.ToString()).ToString();
                                }
                            }
                            if (minLimit != 0)
                            {
                                if ((minLimit == 1) && (minValue > int.Parse(this.Editor.Text.Trim())))
                                {
                                    this.Editor.Text = null;
                                }
                                if ((minLimit == 2) && (minValue >= int.Parse(this.Editor.Text.Trim())))
                                {
                                    this.Editor.Text = minValue.ToString();
                                }
                            }
                        }
                        // Decimal columns apply the same limit modes using decimal comparisons,
                        // then parse the text again and reformat the result.
                        if (dataType == 2)
                        {
                            num4 = decimal.Parse(this.Editor.Text.Trim());
                            if (maxLimit != 0)
                            {
                                if ((maxLimit == 1) && (maxValue < num4))
                                {
                                    this.Editor.Text = null;
                                }
                                if ((maxLimit == 2) && (maxValue <= num4))
                                {
                                    this.Editor.Text = maxValue.ToString();
                                }
                            }
                            if (minLimit != 0)
                            {
                                if ((minLimit == 1) && (minValue > num4))
                                {
                                    this.Editor.Text = null;
                                }
                                if ((minLimit == 2) && (minValue >= num4))
                                {
                                    this.Editor.Text = minValue.ToString();
                                }
                            }
                            num4 = decimal.Parse(this.Editor.Text.Trim());
                            // Zero is written as 0 because the format below would print nothing
                            // for it.
                            if (num4 == 0M)
                            {
                                this.Editor.Text = "0";
                            }
                            else
                            {
                                // The format keeps up to DecimalLength digits after the point and
                                // drops trailing zeros and a leading zero. With DecimalLength 2,
                                // 12.30 becomes 12.3, 7.00 becomes 7 and 0.5 becomes .5.
                                string format = "###." + new string('#', decimalLength);
                                this.Editor.Text = num4.ToString(format);
                            }
                        }

                    }
                }
                // The server check may write values into this cell and other cells of row e.Row,
                // and may store an error message for the row.
                this.CellValidity(e.Row, e.Col, this.Editor.Text);
                // For a column with InputColumnId, the editor takes the cell's current value,
                // which the server check may just have set, so that value is what the grid
                // commits.
                if (base[e.Row, e.Col] != null)
                {
                    string inputColumnId = attribute.InputColumnId;
                    if ((attribute.InputColumnId != null) && (inputColumnId.Trim() != ""))
                    {
                        this.Editor.Text = base[e.Row, e.Col].ToString();
                    }
                }

            }
            catch
            {
                this.Editor.Text = "";
            }
            // Entry-row mode: a non-blank value in the last usable row opens a new row. Without
            // the totals strip that row is the grid's last row; with the strip, the two extra
            // bottom rows are skipped, so the test is three rows from the end. Example without the
            // strip: one fixed row and rows 1 to 8; a value entered in row 8 appends row 9, which
            // is then made editable and numbered 9.
            if (!this.ShowFixedRowInput && (this.Editor.Text.Trim() != ""))
            {
                if (this.ShowSumGrid)
                {
                    if (base.Row == (base.Rows.Count - 3))
                    {
                        this.AddRow(base.Rows.Count);
                    }
                }
                else if (base.Row == (base.Rows.Count - 1))
                {
                    this.AddRow(base.Rows.Count);
                }
                // Typing a value into the blank entry row turns it into a data row, and the row
                // below becomes the new entry row. For rows already inside the input area this
                // changes nothing.
                base.Rows[base.Row + 1].AllowEditing = true;
                // Numbers the grid's last row in column 0, counting from 1 below the fixed rows,
                // which covers a row appended just above.
                base[base.Rows.Count - 1, 0] = base.Rows.Count - base.Rows.Fixed;
            }
        }
        //调整实际输入后带出的值
        private void Grid_ChangeEdit(object sender, System.EventArgs e)
        {
            // Runs on every keystroke in the editor. EditorChanged trims digits or characters as
            // the user types, and the edit is marked pending for both the cell and the row.
            EditorChanged();
            this.RowEditChangeTF = true;
            this.CellEditChangeTF = true;
            // Keeps the edited row above the totals strip. The number of rows that fit is (strip
            // Top - FixedRowHeigth) / RowHeigth - 1 with integer division. With Top 161,
            // FixedRowHeigth 21 and RowHeigth 21 that is 6 - 1 = 5, so editing row 9 scrolls
            // TopRow to at least 4.
            if (this.ShowSumGrid)
            {
                int num = int.Parse((((this.Sum_FlexGrid.Top - this.FixedRowHeigth) / this.RowHeigth)).ToString()) - 1;
                if (base.TopRow < (base.Row - num))
                {
                    base.TopRow = base.Row - num;
                }
            }
        }

        //大小改变
        private void GridInput_Resize(object sender, EventArgs e)
        {
            if (this.ShowSumGrid)
            {
                // Places the strip at the bottom edge: its top is one row, plus ScrollHeight and
                // the border, above the grid's bottom. Height and width follow the same scroll bar
                // rules as in Grid_AfterResizeColumn. SumGrid_Initialize calls this handler with
                // null arguments.
                this.Sum_FlexGrid.Top = base.Height - this.RowHeigth - this.BorderWidth - ScrollHeight;
                if (this.GridScrollX())
                {
                    this.Sum_FlexGrid.Height = this.RowHeigth;
                }
                else
                {
                    this.Sum_FlexGrid.Height = this.RowHeigth + ScrollHeight;
                }
                if (this.GridScrollY())
                {
                    this.Sum_FlexGrid.Width = base.Width - this.BorderWidth - ScrollHeight;
                }
                else
                {
                    this.Sum_FlexGrid.Width = base.Width - this.BorderWidth;
                }
                Sum_FlexGrid.Rows[0].Height = this.Sum_FlexGrid.Height;
            }
        }
        private void Grid_Enter(object sender, EventArgs e)
        {
            // When focus enters, the current cell becomes the reference, so the first move
            // afterwards reports the cell the user started from.
            this.BeforeRow = base.Row;
            this.BeforeCol = base.Col;
        }
        private void GridInput_Leave(object sender, EventArgs e)
        {
            // Moving the cursor to column 0 and back gives the row and column change handling a
            // changed column to act on as focus leaves. The cursor ends in its original column.
            int num = base.Col;
            base.Col = 0;
            base.Col = num;
        }

        /// <summary>
        /// Sets the text editor's MaxLength for each column. Dates get 10, the length of
        /// yyyy-MM-dd. Text types 0 and 5 get their InputLength, where 0 means 32767. Other types
        /// get 32767 because EditorChanged limits them. A column without settings leaves the editor
        /// unchanged.
        /// </summary>
        private void GridInput_SetupEditor(object sender, RowColEventArgs e)
        {
            GridInputColumnAttribute attribute = this._AddColmnsIndex[base.Cols[e.Col].Name];
            if (attribute != null)
            {
                int dataType = attribute.DataType;
                if (((dataType == 0) || (dataType == 3)) || (dataType == 5))
                {
                    int inputLength = attribute.InputLength;
                    if (base.Editor is TextBox)
                    {
                        TextBox editor = (TextBox)base.Editor;
                        if (dataType == 3)
                        {
                            editor.MaxLength = 10;
                        }
                        else if (inputLength == 0)
                        {
                            editor.MaxLength = 32767;
                        }
                        else
                        {
                            editor.MaxLength = inputLength;
                        }
                    }
                }
                else if (base.Editor is TextBox)
                {
                    TextBox box2 = (TextBox)base.Editor;
                    box2.MaxLength = 32767;
                }
            }
        }
        //编辑前触发 
        private void GridInput_StartEdit(object sender, RowColEventArgs e)
        {
            // A column with InputColumnId starts editing from the value in that other column. The
            // value is copied into this cell before the editor opens, and ValidateEdit later puts
            // the cell value back into the editor.
            GridInputColumnAttribute attribute = this._AddColmnsIndex[base.Cols[e.Col].Name];
            if (attribute != null)
            {
                string inputColumnId = attribute.InputColumnId;
                if ((inputColumnId != null) && (inputColumnId.Trim() != ""))
                {
                    base[e.Row, e.Col] = base[e.Row, inputColumnId];
                }
            }
        }

        /// <summary>
        /// 是否出现水平滚动条
        /// </summary>
        private bool GridScrollX()
        {
            // Estimates whether a horizontal scroll bar appears. It sums the visible column widths
            // and all row heights; if the rows overflow the height, a vertical bar is assumed and
            // ScrollHeight is added to the width. For example, columns totalling 390 fit a grid
            // 400 wide with BorderWidth 4, but with overflowing rows the total is 406, which
            // exceeds 396, so the result is true.
            int colsWidth = 0;
            int rowsHeight = 0;
            for (int i = 0; i < base.Cols.Count; i++)
            {
                if (base.Cols[i].Visible)
                {
                    colsWidth += base.Cols[i].Width;
                }
            }
            for (int j = 0; j < base.Rows.Count; j++)
            {
                rowsHeight += base.Rows[j].Height;
            }
            if (rowsHeight > (base.Height - this.BorderWidth))
            {
                colsWidth += ScrollHeight;
            }
            if (colsWidth > (base.Width - this.BorderWidth))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 是否出现垂直滚动条
        /// </summary>
        private bool GridScrollY()
        {
            // Mirror of GridScrollX. A horizontal bar, assumed when the columns overflow, adds
            // ScrollHeight to the row total before it is compared with the height. Hidden rows'
            // heights are included in the total.
            int colsWidth = 0;
            int rowsHeight = 0;
            for (int i = 0; i < base.Cols.Count; i++)
            {
                if (base.Cols[i].Visible)
                {
                    colsWidth += base.Cols[i].Width;
                }
            }
            for (int j = 0; j < base.Rows.Count; j++)
            {
                rowsHeight += base.Rows[j].Height;
            }
            if (colsWidth > (base.Width - this.BorderWidth))
            {
                rowsHeight += ScrollHeight;
            }
            if (rowsHeight > (base.Height - this.BorderWidth))
            {
                return true;
            }
            return false;
        }

        #endregion

        #region 属性
        [Category("新增"), Description("数据集操作时返回数据")]
        public bool ReturnData
        {
            get
            {
                return this._ReturnData;
            }
            set
            {
                this._ReturnData = value;
            }
        }

        /// <summary>
        /// When true, SetGridDataSource copies only the columns whose CopyData setting is on and
        /// leaves the rest empty. The GridDataSource setter resets this to false once a table is
        /// loaded after initialization.
        /// </summary>
        [Category("新增"), Description("复制状态")]
        public bool CopyOperation
        {
            get
            {
                return this._CopyOperation;
            }
            set
            {
                this._CopyOperation = value;
            }
        }

        /// <summary>
        /// When true, SetGridDataSource focuses the grid and then reads each column from its
        /// ReferenceFieldName instead of FieldsName.
        /// </summary>
        [Category("新增"), Description("引用数据操作")]
        public bool ReferenceDataOperation
        {
            get
            {
                return this._ReferenceDataOperation;
            }
            set
            {
                this._ReferenceDataOperation = value;
            }
        }
        /// <summary>
        /// 是否显示合计显示网格
        /// </summary>

        [Category("新增"), Description("是否要合计网格")]
        public bool ShowSumGrid
        {
            // Read by much of the sizing and row-count logic. StylesInitialize sets it from the
            // style data, so it must be settled before GridInitialize builds the rows and the
            // strip.
            get
            {
                return this._ShowSumGrid;
            }
            set
            {
                this._ShowSumGrid = value;
            }
        }
        /// <summary>
        /// 合计网格背景颜色
        /// </summary>
        [Category("新增"), Description("合计网格背景颜色")]
        public Color SumGridBackColor
        {
            get
            {
                return this._SumGridBackColor;
            }
            set
            {
                this._SumGridBackColor = value;
            }
        }
        /// <summary>
        /// 数据行行高
        /// </summary>
        [Category("新增"), Description("数据行行高")]
        public int RowHeigth
        {
            // GridInitialize, GridResume and AddRow apply this height to data rows, and the
            // totals-strip geometry uses it as the row size.
            get
            {
                return this._RowHeigth;
            }
            set
            {
                this._RowHeigth = value;
            }
        }
        /// <summary>
        /// 固定行行高
        /// </summary>
        [Category("新增"), Description("固定行行高")]
        public int FixedRowHeigth
        {
            // Height of the header rows, also used as the header allowance in Grid_ChangeEdit's
            // calculation of how many rows fit.
            get
            {
                return this._FixedRowHeigth;
            }
            set
            {
                this._FixedRowHeigth = value;
            }
        }
        /// <summary>
        /// 数据行数
        /// </summary>
        [Category("新增"), Description("数据行数")]
        public int DataRows
        {
            get
            {
                return this._DataRows;
            }
            // Zero or negative values are stored as 0; for example, -3 becomes 0.
            set
            {
                if (value <= 0)
                {
                    this._DataRows = 0;
                }
                else
                {
                    this._DataRows = value;
                }
            }
        }
        /// <summary>
        /// 可用数据行数
        /// </summary>
        [Category("新增"), Description("可用数据行数")]
        public int AvailabilityDataRows
        {
            // Counts data rows from the first row below the header, stopping at the first row that
            // does not qualify. In entry-row mode the grid's last row is left out, and a row
            // counts only if the next row is editable. With one fixed row and rows 1 to 3
            // editable, the result is 2, because row 3 is the blank entry row.
            get
            {
                int num = 0;
                int r_R = base.Rows.Count;
                int fixRowNo = base.Rows.Fixed;
                if (!this.ShowFixedRowInput) r_R--;
                for (int i = fixRowNo; i < r_R; i++)
                {
                    if (!this.ShowFixedRowInput)
                    {
                        if (base.Rows[i].AllowEditing && base.Rows[i + 1].AllowEditing)
                        {
                            num++;
                        }
                        else
                        {
                            break;
                        }
                    }
                    else if (base.Rows[i].AllowEditing)
                    {
                        num++;
                    }
                    else
                    {
                        break;
                    }
                }
                return num;
            }
        }
        /// <summary>
        /// 启用Delete键
        /// </summary>
        [Category("新增"), Description("启用Delete键")]
        public bool ShowDelete
        {
            get
            {
                return this._ShowDelete;
            }
            set
            {
                this._ShowDelete = value;
            }
        }
        /// <summary>
        /// 启用Insert键
        /// </summary>
        [Category("新增"), Description("启用Insert键")]
        public bool ShowInsert
        {
            get
            {
                return this._ShowInsert;
            }
            set
            {
                this._ShowInsert = value;
            }
        }
        /// <summary>
        /// 网格列属性(返回GridInputAddColumnsIndex)
        /// </summary>
        [Category("新增"), Description("Colmns")]
        public GridInputAddColumnsIndex Colmns
        {
            // GridInitialize replaces this collection, so a collection assigned earlier is
            // discarded.
            get
            {
                return this._AddColmnsIndex;
            }
            set
            {
                this._AddColmnsIndex = value;
            }
        }
        /// <summary>
        /// 改变行时是否弹出错误信息窗口, 
        /// 如果不是一次录入多行窗体的应设置为False
        /// </summary>
        [Category("新增"), Description("在行改变时是否启动错误提示")]
        public bool ShowErrMessage
        {
            // When false, RowValidity skips the required-field and stored-message checks on row
            // change; DataValidity runs them either way.
            get
            {
                return this._ShowErrMessage;
            }
            set
            {
                this._ShowErrMessage = value;
            }
        }
        /// <summary>
        /// Values below 0 become 0 and values above 3 become 3. A value of 0 leaves AllowEditing
        /// unchanged; 1 and 2 allow editing; 3 stops editing and hides an open editor. For example,
        /// 7 is stored as 3 and locks the grid, while -5 is stored as 0 and changes nothing else,
        /// because the switch has no case for 0.
        /// </summary>
        [Category("新增"), Description("状态:0、无状态、1、增加 2、修改 3、浏览")]
        public int OperationState
        {
            get
            {
                return this._OperationState;
            }
            set
            {
                if (value < 0)
                {
                    this._OperationState = 0;
                }
                if (value > 3)
                {
                    this._OperationState = 3;
                }
                if ((value >= 0) && (value <= 3))
                {
                    this._OperationState = value;
                }
                if (value != 0)
                {
                    switch (this._OperationState)
                    {
                        case 1:
                            base.AllowEditing = true;
                            break;

                        case 2:
                            base.AllowEditing = true;
                            break;

                        case 3:
                            base.AllowEditing = false;
                            if (base.Editor != null)
                            {
                                base.Editor.Visible = false;
                            }
                            break;
                    }

                }
            }
        }
        /// <summary>
        /// Works both ways. After GridInitialize, reading rebuilds a fresh table from the grid's
        /// data rows through GetGridDataSource, so a table obtained earlier does not follow later
        /// edits. Setting a table after GridInitialize reloads the grid through SetGridDataSource
        /// and ends any copy operation. Before initialization both accessors only use the field,
        /// and GridInitialize loads whatever was set.
        /// </summary>
        [Category("新增"), Description("GridDataSource")]
        public System.Data.DataTable GridDataSource
        {
            get
            {
                if (this.bGridInitializeDone)
                {
                    this.GetGridDataSource(0);
                }
                return this._GridDataSource;
            }
            set
            {
                this._GridDataSource = value;
                if (this.bGridInitializeDone)
                {
                    this.SetGridDataSource();
                    this.CopyOperation = false;
                }
            }
        }
        /// <summary>
        /// 网格外观数据
        /// </summary>
        [Category("新增"), Description("网格外观数据")]
        public System.Data.DataTable StylesData
        {
            get
            {
                return this._StylesData;
            }
            set
            {
                this._StylesData = value;
            }
        }
        /// <summary>
        /// 网格外观数据集
        /// </summary>
        [Category("新增"), Description("网格外观数据")]
        public System.Data.DataSet StylesDatas
        {
            get
            {
                return this._StylesDatas;
            }
            set
            {
                this._StylesDatas = value;
            }
        }
        /// <summary>
        /// 网格列外观数据
        /// </summary>
        [Category("新增"), Description("网格列外观数据")]
        public System.Data.DataTable StylesDataColmns
        {
            get
            {
                return this._StylesDataColmns;
            }
            set
            {
                this._StylesDataColmns = value;
            }
        }

        /// <summary>
        /// Switches between two row models. In entry-row mode (false) the editable rows are the
        /// data rows plus one blank entry row below them. In fixed-row mode (true) the editable
        /// rows are the data rows only.
        /// </summary>
        [Category("新增"), Description("启用固定行录入")]
        public bool ShowFixedRowInput
        {
            get
            {
                return this._ShowFixedRowInput;
            }
            set
            {
                // On a change, the AllowEditing flags are converted. Turning it on locks the blank
                // entry row: the last grid row if that is editable, otherwise the row just above
                // the first non-editable one. Turning it off makes the first non-editable row
                // editable as the new entry row. With one fixed row, rows 1 to 3 editable and row
                // 4 not, turning it on locks row 3. A grid holding only fixed rows just stores the
                // flag.
                if (this._ShowFixedRowInput != value)
                {
                    int num = base.Rows.Count;
                    int fixRowNo = base.Rows.Fixed;
                    if (num > fixRowNo)
                    {
                        if (base.Rows[num - 1].AllowEditing && (value != false))
                        {
                            base.Rows[num - 1].AllowEditing = false;
                        }
                        else
                        {
                            for (int i = fixRowNo; i < num; i++)
                            {
                                if (!base.Rows[i].AllowEditing)
                                {
                                    if (value)
                                    {
                                        base.Rows[i - 1].AllowEditing = false;
                                    }
                                    else
                                    {
                                        base.Rows[i].AllowEditing = true;
                                    }
                                    break;
                                }
                            }
                        }
                    }
                }
                this._ShowFixedRowInput = value;
            }
        }
        /// <summary>
        /// 启用选定列
        /// </summary>
        [Category("新增"), Description("启用选定列")]
        public bool ShowSelectColumn
        {
            // When true, SelectColumnName names a bool column. GetGridDataSource returns only rows
            // whose cell there parses as true, and RowRepeatValidity compares only those rows.
            get
            {
                return this._ShowSelectColumn;
            }
            set
            {
                this._ShowSelectColumn = value;
            }
        }
        /// <summary>
        /// 选定列名称
        /// </summary>
        [Category("新增"), Description("选定列名称")]
        public string SelectColumnName
        {
            get
            {
                return this._SelectColumnName;
            }
            set
            {
                this._SelectColumnName = value;
            }
        }
        /// <summary>
        /// 访问数据表名
        /// </summary>
        [Category("新增"), Description("访问数据表名")]
        public string DataTableName
        {
            // Table name given to the DataTable that GetGridDataSource builds; an empty name gives
            // an unnamed table.
            get
            {
                return this._DataTableName;
            }
            set
            {
                this._DataTableName = value;
            }
        }
        /// <summary>
        /// 外观编码
        /// </summary>
        [Category("新增"), Description("外观编码"), Browsable(false)]
        public string GridStylesCode
        {
            get
            {
                return this._GridStylesCode;
            }
            set
            {
                this._GridStylesCode = value;
            }
        }
        /// <summary>
        /// 合计标签
        /// </summary>
        [Category("新增"), Description("合计标签"), Browsable(false)]
        public string SumLabel
        {
            get
            {
                return this._SumLabel;
            }
            set
            {
                this._SumLabel = value;
            }
        }
        /// <summary>
        /// 可恢复期初
        /// </summary>
        [Category("新增"), Description("可恢复期初")]
        public bool Resume
        {
            get
            {
                return this._Resume;
            }
            set
            {
                this._Resume = value;
            }
        }
        /// <summary>
        /// When true, GetGridDataSource includes every named column, whatever each column's
        /// ReturnData setting is.
        /// </summary>
        public bool Print
        {
            get
            {
                return this._Print;
            }
            set
            {
                this._Print = value;
            }
        }

        #endregion

        #region 网格事件操作
        /// <summary>
        /// SumGrid_Initialize
        /// </summary>
        private void SumGrid_Initialize()
        {
            // Redraw stays off while the strip is configured. It gets no fixed rows, one row, no
            // editing, no border and no scroll bars, plus the main grid's column count and frozen
            // columns so its cells line up. The highlight colours equal the normal ones, so a
            // selected strip cell looks unselected.
            this.Sum_FlexGrid.Redraw = false;
            this.Sum_FlexGrid.Name = "Sum_FlexGrid";
            // The strip has no scroll bars of its own. These handlers keep its horizontal scroll
            // in step with the main grid and send focus back to the main grid.
            this.Sum_FlexGrid.AfterScroll += new RangeEventHandler(this.Sum_FlexGrid_AfterScroll);
            this.Sum_FlexGrid.Enter += new System.EventHandler(this.Sum_FlexGrid_Enter);
            this.Sum_FlexGrid.Rows.Fixed = 0;
            this.Sum_FlexGrid.Rows.Count = 1;
            this.Sum_FlexGrid.AllowEditing = false;
            this.Sum_FlexGrid.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.None;
            this.Sum_FlexGrid.ScrollBars = ScrollBars.None;
            this.Sum_FlexGrid.BackColor = this.SumGridBackColor;
            this.Sum_FlexGrid.Styles.Highlight.BackColor = this.SumGridBackColor;
            this.Sum_FlexGrid.ForeColor = Color.White;
            this.Sum_FlexGrid.Styles.Highlight.ForeColor = this.Sum_FlexGrid.ForeColor;
            this.Sum_FlexGrid.Styles.EmptyArea.BackColor = base.Styles.EmptyArea.BackColor;
            this.Sum_FlexGrid.Styles.Fixed.BackColor = base.Styles.Fixed.BackColor;
            this.Sum_FlexGrid.Styles.Fixed.Border.Style = base.Styles.Fixed.Border.Style;
            this.Sum_FlexGrid.Styles.Frozen.BackColor = this.SumGridBackColor;
            this.Sum_FlexGrid.Cols.Frozen = this.Cols.Frozen;
            this.Sum_FlexGrid.Cols.Count = this.Cols.Count;
            // Sizes the strip and places it at the bottom edge using the current scroll bar
            // estimates.
            this.GridInput_Resize(null, null);
            this.Sum_FlexGrid.Redraw = true;
        }
        /// <summary>
        /// 向网格添加一行
        /// </summary>
        private void AddRow(int iRow)
        {
            // AddItem inserts an empty row at iRow and pushes lower rows down. A row appended at
            // the end gets RowHeigth and is locked, so it stays outside the input area until later
            // code opens it. A row inserted higher up only gets its height. For example, with 10
            // rows, AddRow(10) appends a locked row 10, while AddRow(3) inserts a new row 3.
            base.AddItem("", iRow);
            int num = base.Rows.Count;
            if (iRow == (num - 1))
            {
                base.Rows[num - 1].Height = this.RowHeigth;
                base.Rows[num - 1].AllowEditing = false;
                return;
            }
            base.Rows[iRow].Height = this.RowHeigth;
        }
        /// <summary>
        ///  启动帮助窗口
        /// </summary>
        /// <param name="iCol">列</param>
        /// <param name="sValue">当前单元格值</param>
        /// <returns></returns>
        private string ShowHelp(int iCol, string sValue)
        {
            // Returns the text to put in the cell, or an empty string for no selection. Help is
            // offered only for an editable column on an editable row whose ComboList is the help
            // marker set by ColumnStylesInitialize.
            if (!base.Cols[iCol].AllowEditing)
            {
                return "";
            }
            if (!base.Rows[base.Row].AllowEditing)
            {
                return "";
            }
            if (base.Cols[iCol].ComboList != "|...")
            {
                return "";
            }
            // ConsultCode decides between the built-in pickers and a consult query.
            string consultCode = _AddColmnsIndex[base.Cols[iCol].Name].ConsultCode.Trim();
            // A date column without a consult code gets a modal date picker, preset to sValue when
            // that parses. The chosen date is returned as yyyy-MM-dd, or an empty string if the
            // choice was not confirmed.
            if ((_AddColmnsIndex[base.Cols[iCol].Name].DataType == 3) && (consultCode == String.Empty))
            {
                DateForm actConsult = new DateForm();
                if (sValue != "")
                {
                    try
                    {
                        DateTime time = DateTime.Parse(sValue);
                        actConsult.SelectionDate = time;
                    }
                    catch
                    {
                    }
                }
                actConsult.ShowDialog();
                string str2 = string.Empty;
                if (actConsult.SelectionOk)
                {
                    str2 = actConsult.SelectionDate.ToString("yyyy-MM-dd");
                }
                actConsult = null;
                return str2;
            }
            // A decimal column without a consult code gets a modal calculator; this covers all
            // four style codes mapped to type 2. Whatever the calculator's result box holds is
            // returned.
            if ((_AddColmnsIndex[base.Cols[iCol].Name].DataType == 2) && (consultCode == String.Empty))
            {
                Calculator.Calculator actConsult = new Calculator.Calculator();
                actConsult.ShowDialog();
                string str2 = string.Empty;
                str2 = actConsult.txtResult.Text;
                actConsult = null;
                return str2;
            }
            // BeforeCellShowConsult is raised only on the consult path, after the two built-in
            // pickers; its Row is the current grid row.
            if (this.BeginCellShowConsultEventHandler != null)
            {
                RowChangeEventArgs e = new RowChangeEventArgs();
                e.Col = iCol;
                e.Row = base.Row;
                e.Cancel = false;
                e.ColumnName = base.Cols[iCol].Name.ToString();

                this.BeginCellShowConsultEventHandler(this, e);
                if (e.Cancel)
                {
                    return "";
                }
            }

            string returnString = "";
            // With a consult code, a DataConsult window is set up with the code and the current
            // text as the condition. Its query parameters come from
            // DecomposeObjectNameRow.Execute, given the column's ConsultSql, ConsultParameter, the
            // current grid row and the parent control. A non-blank ReturnValue is returned
            // trimmed; without a code the result is empty.
            if (consultCode != "")
            {
                DataConsult actConsult = new DataConsult();
                actConsult.ConsultCode = consultCode;
                actConsult.ConditionValue = sValue;
                ConsultQueryParameter qp = _AddColmnsIndex[base.Cols[iCol].Name].ConsultParameter;
                DecomposeObjectNameRow actCompose = new DecomposeObjectNameRow();
                String ss = _AddColmnsIndex[base.Cols[iCol].Name].ConsultSql;
                qp = (ConsultQueryParameter)actCompose.Execute(ss, base.Rows[base.Row], qp, base.Parent);
                actConsult.QueryParameter = qp;
                actConsult.Show();
                if (actConsult.ReturnValue.Trim() != "")
                {
                    returnString = actConsult.ReturnValue.Trim();
                }
                actConsult = null;
            }
            return returnString;
        }
        /// <summary>
        /// EditorKeyPress
        /// </summary>
        /// <param name="e"></param>
        private void EditorKeyPress(KeyPressEditEventArgs e)
        {
            // Without an editor, every key is swallowed. Otherwise keys are filtered by the
            // column's data type. For the numeric and date types, Enter and Backspace always get
            // through, and types 4 and 5 are not filtered here.
            if (this.Editor == null)
            {
                e.Handled = true;
            }
            else
            {
                GridInputColumnAttribute attribute = this._AddColmnsIndex[base.Cols[e.Col].Name];
                if (attribute != null)
                {
                    int dataType = attribute.DataType;
                    // Text (0): only the apostrophe is blocked, matching the strip in
                    // ValidateEdit.
                    if (dataType == 0)
                    {
                        if (e.KeyChar == '\'')
                        {
                            e.Handled = true;
                        }
                    }
                    else if (dataType == 1)
                    {
                        // Integer (1): only digits when Positive. Otherwise one minus sign is also
                        // allowed, as long as the text holds none yet; its position is not checked
                        // here.
                        if (attribute.Positive)
                        {
                            if (((e.KeyChar < '0') || (e.KeyChar > '9')) && !(((e.KeyChar == '\r') || (e.KeyChar == '\b'))))
                            {
                                e.Handled = true;
                            }
                        }
                        else if (((e.KeyChar < '0') || (e.KeyChar > '9')) && !((e.KeyChar == '\r') || (e.KeyChar == '\b')) && ((this.Editor.Text.IndexOf('-') != -1) || (e.KeyChar != '-')))
                        {
                            e.Handled = true;
                        }
                    }
                    else if (dataType == 2)
                    {
                        // Decimal (2): digits plus one decimal point, and one minus sign when not
                        // Positive. A second point or sign is blocked once the text already has
                        // one; for example, with 12.5 in the editor another point is swallowed.
                        if (attribute.Positive)
                        {
                            if (((e.KeyChar < '0') || (e.KeyChar > '9')) && !((e.KeyChar == '\r') || (e.KeyChar == '\b')))
                            {
                                if ((this.Editor.Text.IndexOf('.') != -1) || (e.KeyChar != '.'))
                                {
                                    e.Handled = true;
                                }
                            }
                        }
                        else if (((e.KeyChar < '0') || (e.KeyChar > '9')) && !((e.KeyChar == '\r') || (e.KeyChar == '\b')) && ((this.Editor.Text.IndexOf('.') != -1) || (e.KeyChar != '.')) && ((this.Editor.Text.IndexOf('-') != -1) || (e.KeyChar != '-')))
                        {
                            e.Handled = true;
                        }
                    }
                    else if (dataType == 3)
                    {
                        // Date (3): digits and minus signs, the minus being the separator of the
                        // yyyy-MM-dd form. The number of minus signs is not limited here.
                        if ((((e.KeyChar < '0') || (e.KeyChar > '9')) && !((e.KeyChar == '\r') || (e.KeyChar == '\b'))) && (e.KeyChar != '-'))
                        {
                            e.Handled = true;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// 检查格式
        /// </summary>
        private void EditorChanged()
        {
            // Runs on each editor change through Grid_ChangeEdit. It trims the text in place for
            // numeric and restricted-text columns and keeps the caret where it was when possible.
            GridInputColumnAttribute attribute = this._AddColmnsIndex[base.Cols[base.Col].Name];
            if (attribute != null)
            {
                // Any exception here, for example from the TextBox casts, is swallowed, and the
                // text stays as typed.
                try
                {
                    int dataType = attribute.DataType;
                    if ((dataType == 2) || (dataType == 1))
                    {
                        string str;
                        bool flag = false;
                        // A leading minus is set aside so the digit limits apply to the digits
                        // alone; it is put back afterwards.
                        if (this.Editor.Text.IndexOf('-') == 0)
                        {
                            str = this.Editor.Text.Remove(0, 1);
                            flag = true;
                        }
                        else
                        {
                            str = this.Editor.Text.Trim();
                            flag = false;
                        }
                        TextBox editor = (TextBox)this.Editor;
                        int selectionStart = editor.SelectionStart;
                        // With a decimal point, digits beyond DecimalLength after the point are
                        // cut first, then excess integer digits just before the point are removed.
                        // Without a point, the text is cut to IntLength. With IntLength 3 and
                        // DecimalLength 2, 12345.678 becomes 12345.67 and then 123.67, and 12345
                        // becomes 123.
                        int length = str.IndexOf('.');
                        if (length != -1)
                        {
                            if ((str.Length - length) > (attribute.DecimalLength + 1))
                            {
                                str = str.Remove((length + attribute.DecimalLength) + 1, str.Length - ((length + attribute.DecimalLength) + 1));
                            }
                            if (length > attribute.IntLength)
                            {
                                str = str.Remove(attribute.IntLength, length - attribute.IntLength);
                            }
                        }
                        else if (str.Trim().Length > attribute.IntLength)
                        {
                            str = str.Remove(attribute.IntLength, str.Trim().Length - attribute.IntLength);
                        }
                        if (flag)
                        {
                            this.Editor.Text = "-" + str;
                        }
                        else
                        {
                            this.Editor.Text = str;
                        }
                        // The caret goes back to its old position, or to the end if the text
                        // became shorter than that.
                        if (this.Editor.Text.Length < selectionStart)
                        {
                            editor.SelectionStart = this.Editor.Text.Length;
                        }
                        else
                        {
                            editor.SelectionStart = selectionStart;
                        }
                    }
                    // Type 5 (restricted text): characters with code 0 or below, or 127 and above,
                    // are removed, so only codes 1 to 126 remain. For example, a Chinese character
                    // typed between ab and c leaves abc.
                    if (dataType == 5)
                    {
                        TextBox box2 = (TextBox)this.Editor;
                        int num3 = box2.SelectionStart;
                        char[] chArray = box2.Text.ToCharArray(0, box2.Text.Length);
                        string text = box2.Text;
                        for (int i = 0; i < box2.Text.Length; i++)
                        {
                            int num5 = Convert.ToInt32(chArray[i]);
                            if ((num5 >= 0x7f) || (num5 <= 0))
                            {
                                text = text.Replace(chArray[i].ToString(), "");
                            }
                        }
                        box2.Text = text;
                        // A SelectionStart of -1 also sends the caret to the end.
                        if ((box2.Text.Length < num3) || (num3 == -1))
                        {
                            box2.SelectionStart = box2.Text.Length;
                        }
                        else
                        {
                            box2.SelectionStart = num3;
                        }
                    }
                }
                catch
                {
                }
            }
        }
        /// <summary>
        /// 对合计列进行合计操作
        /// </summary>
        public void SumOperation()
        {
            // Public so callers can refresh the totals after setting cells in code. It does
            // nothing without the totals strip. For each non-fixed column with ShowSum, it adds up
            // the cells of all editable rows below the header, including the blank entry row.
            if (this.ShowSumGrid)
            {
                int r_R = base.Rows.Count;
                int c_C = base.Cols.Count;
                int fixRowNo = base.Rows.Fixed;
                for (int i = base.Cols.Fixed; i < c_C; i++)
                {
                    try
                    {
                        // An error for one column is swallowed, and the loop goes on to the next
                        // column.
                        string name = base.Cols[i].Name;
                        GridInputColumnAttribute attribute = this._AddColmnsIndex[name];
                        if (attribute.ShowSum)
                        {
                            Sum_FlexGrid[0, name] = 0;
                            for (int j = fixRowNo; j < (r_R); j++)
                            {
                                if (base.Rows[j].AllowEditing)
                                {
                                    try
                                    {
                                        // Cells that are empty or not numeric fail to parse and
                                        // are skipped. For example, 1.5, 2 and an empty cell give
                                        // 3.5.
                                        Sum_FlexGrid[0, name] = decimal.Parse(Sum_FlexGrid[0, name].ToString()) + decimal.Parse(base[j, name].ToString());
                                    }
                                    catch
                                    {

                                    }
                                }
                            }
                            // A zero total is shown as an empty cell rather than 0.
                            if (decimal.Parse(Sum_FlexGrid[0, name].ToString()) == 0M)
                            {
                                Sum_FlexGrid[0, name] = null;
                            }
                        }
                    }
                    catch
                    { }
                }
            }
        }

        /// <summary>
        /// 行信息验证
        /// </summary>
        /// <param name="DelValidity"></param>
        /// <param name="iRow"></param>
        /// <returns></returns>
        private bool RowValidity(bool DelValidity, int iRow)
        {
            // Checks the row being left. Only a data row other than the grid's last row is
            // examined: in entry-row mode both it and the next row must be editable, and in
            // fixed-row mode it must be editable. Any other row passes. Returns false when the row
            // was deleted as empty or failed a check.
            if (iRow < (base.Rows.Count - 1))
            {
                bool flag = false;
                if (!this.ShowFixedRowInput)
                {
                    if (base.Rows[iRow].AllowEditing && base.Rows[iRow + 1].AllowEditing)
                    {
                        flag = true;
                    }
                }
                else if (base.Rows[iRow].AllowEditing)
                {
                    flag = true;
                }

                if (flag)
                {
                    // A row is empty when all its named columns are blank, with zero in a numeric
                    // column counting as blank. The first filled column ends the scan. Reaching
                    // the last column still empty clears the pending row edit and hands the row to
                    // DelRow, which removes it only if a BeforeDeleteRow handler allows it. This
                    // test is reached only when the last column has a name.
                    int c_C = base.Cols.Count;
                    int num2 = base.Cols.Fixed;
                    for (int i = num2; i < (c_C); i++)
                    {
                        if (base.Cols[i].Name.Trim() != "")
                        {
                            GridInputColumnAttribute attribute = this._AddColmnsIndex[base.Cols[i].Name];
                            if ((attribute.DataType == 1) || (attribute.DataType == 2))
                            {
                                if ((base[iRow, i] != null) && (decimal.Parse(base[iRow, i].ToString()) != 0M))
                                {
                                    break;
                                }
                            }
                            else if ((base[iRow, i] != null) && (base[iRow, i].ToString().Trim() != ""))
                            {
                                break;
                            }
                            if (i == (c_C - 1))
                            {
                                this.RowEditChangeTF = false;
                                this.DelRow(iRow);
                                return false;
                            }
                        }
                    }

                    // With DelValidity set, only the emptiness scan runs.
                    if (DelValidity)
                    {
                        return true;
                    }

                    // On row change, the required-field and stored-message checks run only when
                    // ShowErrMessage is on.
                    if (!this.ShowErrMessage)
                    {
                        return true;
                    }

                    if (!this.RowsCelValidity(iRow))
                        return false;
                    else
                        return true;
                }
            }

            return true;
        }

        /// <summary>
        /// 单元格验证
        /// </summary>
        /// <param name="iRow"></param>
        /// <returns></returns>
        private bool RowsCelValidity(int iRow)
        {
            // Row number as the user sees it, counted from 1 below the fixed rows; with two fixed
            // rows, grid row 3 is shown as row 2.
            string rowNoString = (((iRow - base.Rows.Fixed) + 1)).ToString();

            for (int i = base.Cols.Fixed; i < (base.Cols.Count); i++)
            {
                if (base.Cols[i].Name.Trim() != "")
                {
                    GridInputColumnAttribute attribute = this._AddColmnsIndex[base.Cols[i].Name];
                    // Columns with ShowIsNull, taken from the NotAllowEmptyType style field, must
                    // be filled, and a numeric zero counts as empty. On failure the cursor moves
                    // to the cell, the message names the row number and column caption,
                    // RowValidityTF is cleared, and the check stops at that first failure.
                    if (attribute.ShowIsNull)
                    {
                        if ((attribute.DataType == 1) || (attribute.DataType == 2))
                        {
                            if ((base[iRow, i] == null) || (decimal.Parse(base[iRow, i].ToString()) == 0M))
                            {
                                base.Row = iRow;
                                base.Col = i;
                                string[] strArray = new string[5];
                                strArray[0] = "第(";
                                strArray[1] = rowNoString;
                                strArray[2] = ")行,\"";
                                strArray[3] = base.Cols[i].Caption;
                                strArray[4] = "\"不能为空或零！  ";

                                MessageWindow.Show(String.Concat(strArray), StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                this.RowValidityTF = false;
                                this.Focus();
                                return false;
                            }
                        }
                        else if ((base[iRow, i] == null) || (base[iRow, i].ToString().Trim() == ""))
                        {
                            base.Row = iRow;
                            base.Col = i;
                            string[] strArray = new string[5];
                            strArray[0] = "第(";
                            strArray[1] = rowNoString;
                            strArray[2] = ")行,\"";
                            strArray[3] = base.Cols[i].Caption;
                            strArray[4] = "\"不能为空！  ";

                            MessageWindow.Show(String.Concat(strArray), StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            this.RowValidityTF = false;
                            this.Focus();
                            return false;
                        }
                    }
                    // Results of the column's server check are stored per row under a key built
                    // from the grid row index, for example {3}. For a column with a check code, a
                    // non-blank entry is shown as an error after the cursor moves to the cell.
                    if (attribute.ValidityValue["{" + iRow + "}"].Trim() != "")
                    {
                        if (attribute.ValidityCheckCode.Trim() != "")
                        {
                            base.Row = iRow;
                            base.Col = i;
                            MessageWindow.Show("第(" + rowNoString + ")行," + attribute.ValidityValue["{" + iRow + "}"].Trim(), StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            this.RowValidityTF = false;
                            return false;
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Runs the column's server-side check on the value just entered and applies the answer to
        /// the row. Nothing happens for a column without settings or without a ValidityCheckCode.
        /// </summary>
        private void CellValidity(int iRow, int iCol, string ParameterValue)
        {
            GridInputColumnAttribute attribute = this._AddColmnsIndex[base.Cols[iCol].Name];
            if (attribute != null)
            {
                string validityCheckCode = attribute.ValidityCheckCode.Trim();
                if (validityCheckCode != "")
                {
                    RowChangeEventArgs e = new RowChangeEventArgs();
                    // The handler sees base.Row, the current row, and can cancel the check before
                    // any stored result is overwritten.
                    if (this.BeginCellValidityCheckEventHandler != null)
                    {
                        e.Col = iCol;
                        e.Row = base.Row;
                        e.Cancel = false;
                        e.ColumnName = base.Cols[iCol].Name.ToString();
                        this.BeginCellValidityCheckEventHandler(this, e);
                        if (e.Cancel)
                        {
                            return;
                        }
                    }
                    // The row's stored result for this column is set to the Empty marker before
                    // the check, so an earlier result does not survive a new one.
                    attribute.ValidityValue["{" + iRow + "}"] = "Empty";
                    // The request holds two tables. InOperation has one row naming the
                    // ValidityCheck operation and the check code. The parameter table has Name and
                    // Value columns; it is copied from the column's ValidityCheckParameter when
                    // set, and a Code row holding the entered value is appended.
                    DataTable table = new DataTable("InOperation");
                    table.Columns.Add(new DataColumn("ObjectCode"));
                    table.Columns.Add(new DataColumn("JudgeCode"));
                    DataRow row = table.NewRow();
                    row["ObjectCode"] = "ValidityCheck";
                    row["JudgeCode"] = validityCheckCode;
                    table.Rows.Add(row);
                    DataTable validityCheckParameter = new ConsultQueryParameter();
                    if (attribute.ValidityCheckParameter != null)
                    {
                        validityCheckParameter = ((DataTable)attribute.ValidityCheckParameter).Copy();
                    }
                    DataRow row2 = validityCheckParameter.NewRow();
                    row2["Name"] = "Code";
                    row2["Value"] = ParameterValue;
                    validityCheckParameter.Rows.Add(row2);
                    DecomposeObjectNameRow row3 = new DecomposeObjectNameRow();
                    string validityCheckSql = attribute.ValidityCheckSql;
                    // DecomposeObjectNameRow.Execute receives the column's check SQL, the current
                    // grid row, the parameter table and the parent control, and its result is the
                    // parameter table that is sent.
                    validityCheckParameter = (DataTable)row3.Execute(validityCheckSql, base.Rows[base.Row], validityCheckParameter, base.Parent);
                    DataSet dsRequest = new DataSet();
                    dsRequest.Tables.Add(table);
                    dsRequest.Tables.Add(validityCheckParameter);
                    DataSet dsResult = null;
                    // On success, the first JudgeData row supplies the values, and
                    // System_JudgeReturnObject maps each target grid column (ObjectName) to a
                    // result field (DataField). Each target's stored result for the row is reset.
                    // For example, ObjectName Price with DataField UnitPrice copies
                    // JudgeData[0][UnitPrice] into this row's Price cell.
                    if (StaticVariable.sZENLEREXWebService.Execute(dsRequest, out dsResult))
                    {
                        //当确认更改时，将返回值注入相应网格
                        DataView view = dsResult.Tables["JudgeData"].DefaultView;
                        DataView view2 = dsResult.Tables["System_JudgeReturnObject"].DefaultView;
                        for (int i = 0; i < view2.Count; i++)
                        {
                            string str3 = view2[i]["ObjectName"].ToString().Trim();
                            string str4 = view2[i]["DataField"].ToString().Trim();
                            GridInputColumnAttribute attribute3 = this._AddColmnsIndex[str3];
                            //如果输入数据，没有带出相应数据
                            if ((str4 == "null") || (str4 == ""))
                            {
                                // A DataField that is blank or the text null clears the target
                                // cell. Date targets are reformatted as yyyy-MM-dd, and other
                                // values are stored as trimmed text.
                                base[iRow, str3] = null;
                            }
                            else if (attribute3.DataType == 3)
                            {
                                if (view[0][str4].ToString().Trim() == string.Empty)
                                {
                                    base[iRow, str3] = null;
                                }
                                else
                                {
                                    DateTime time = DateTime.Parse(view[0][str4].ToString().Trim());
                                    base[iRow, str3] = time.ToString("yyyy-MM-dd");
                                }
                            }
                            else
                            {
                                base[iRow, str3] = view[0][str4].ToString().Trim();
                            }

                            attribute3.ValidityValue["{" + iRow + "}"] = "Empty";
                        }
                    }
                    else if (dsResult.Tables["Exception"].Rows[0]["Code"].ToString().Trim() == "JudgeDataError")
                    {
                        //当取消更改，将空值注入相应网格
                        DataView view3 = dsResult.Tables["System_JudgeReturnObject"].DefaultView;
                        // A JudgeDataError answer clears every target column and its stored
                        // result. The server message is then kept as this column's stored result,
                        // unless the entered value is blank or the text null, so RowsCelValidity
                        // reports it when the row is checked.
                        for (int j = 0; j < view3.Count; j++)
                        {
                            string str2 = view3[j]["ObjectName"].ToString().Trim();
                            base[iRow, str2] = null;
                            GridInputColumnAttribute attribute2 = this._AddColmnsIndex[str2];
                            attribute2.ValidityValue["{" + iRow + "}"] = "Empty";
                        }
                        string str6 = dsResult.Tables["Exception"].Rows[0]["Message"].ToString();
                        if ((ParameterValue.Trim() != "") && (ParameterValue.Trim() != "null"))
                        {
                            attribute.ValidityValue["{" + iRow + "}"] = str6;
                        }
                    }
                    else
                    {
                        // Any other failure stores the message for the row and shows it
                        // immediately.
                        string str7 = dsResult.Tables["Exception"].Rows[0]["Message"].ToString();
                        attribute.ValidityValue["{" + iRow + "}"] = str7;
                        MessageWindow.Show(str7, StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    table.Dispose();
                    dsRequest.Dispose();
                    dsResult.Dispose();
                }
            }
        }

        private void RowNoChange(int now_rowno)
        {
            // Rewrites the row numbers in column 0 from now_rowno down to the last row, counting
            // from 1 below the fixed rows. With one fixed row, grid row 4 shows 4; with two, it
            // shows 3.
            int fixRowNo = base.Rows.Fixed;
            for (int i = now_rowno; i < base.Rows.Count; i++)
            {
                base[i, 0] = i - fixRowNo + 1;
            }
        }
        /// <summary>
        /// 外观数据表SetGridDataSource
        /// </summary>
        private void SetGridDataSource()
        {
            // Loads _GridDataSource into the grid. GridResume first resets the grid to blank rows,
            // so earlier content and stored check results are dropped.
            if (this._GridDataSource != null)
            {
                GridResume();
                if (this.ReferenceDataOperation)
                {
                    base.Focus();
                }
                base.Redraw = false;
                int c_C = base.Cols.Count;
                int num2 = base.Cols.Fixed;
                int count = this._GridDataSource.Rows.Count;
                int num4 = count;
                int fixRowNo = base.Rows.Fixed;
                // Rows are added when the table has more rows than DataRows, counting one extra
                // for the entry row in entry-row mode; with the strip, new rows go two higher so
                // the extra bottom rows stay last. Example: DataRows 8, 10 table rows, one fixed
                // row, entry-row mode and no strip: k runs from 8 to 10 and appends rows 9 to 11.
                // Rows 1 to 10 then hold data and row 11 is the entry row.
                if (!this.ShowFixedRowInput)
                {
                    num4++;
                }
                for (int k = this.DataRows; k < num4; k++)
                {
                    int iRow = k + fixRowNo;
                    if (this.ShowSumGrid)
                    {
                        iRow += 2;
                    }
                    this.AddRow(iRow);
                    // Each added row is numbered as it is created.
                    base[iRow, 0] = iRow - fixRowNo + 1;
                }
                // Becomes true when any column has CopyData on; it is checked while the first
                // table row is filled. During a copy it decides how row editability is set below.
                bool CopyData = false;
                bool flag = this._GridDataSource.Columns.Contains("GridRowBackColor");
                for (int i = 0; i < count; i++)
                {
                    int num6 = i + fixRowNo;
                    DataRow drSource = this._GridDataSource.Rows[i];
                    for (int j = num2; j < c_C; j++)
                    {
                        string str2;
                        string colName = base.Cols[j].Name.Trim();
                        if ((((i == 0) && !CopyData) && this._AddColmnsIndex[colName].CopyData))
                        {
                            CopyData = true;
                        }
                        // During a copy, only CopyData columns are filled. The source field is
                        // ReferenceFieldName or FieldsName, and a column is skipped when that
                        // field is blank or missing from the table.
                        if (!this.CopyOperation || this._AddColmnsIndex[colName].CopyData)
                        {
                            if (this.ReferenceDataOperation)
                            {
                                str2 = this._AddColmnsIndex[colName].ReferenceFieldName.Trim();
                            }
                            else
                            {
                                str2 = this._AddColmnsIndex[colName].FieldsName.Trim();
                            }
                            int iCol = this._AddColmnsIndex[colName].DataType;
                            // A value that fails to convert is skipped, and the cell keeps what
                            // GridResume left.
                            try
                            {
                                if (((str2 != "") && (colName != "")) && this._GridDataSource.Columns.Contains(str2))
                                {
                                    // Dates are stored as yyyy-MM-dd text, and blank values become
                                    // null.
                                    if (iCol == 3)
                                    {
                                        //日期
                                        if ((drSource[str2] == null) || (drSource[str2].ToString().Trim() == ""))
                                        {
                                            base[num6, colName] = null;
                                        }
                                        else
                                        {
                                            DateTime time = DateTime.Parse(drSource[str2].ToString());
                                            base[num6, colName] = time.ToString("yyyy-MM-dd");
                                        }
                                    }
                                    // Numbers that are blank or zero are left empty, so a zero
                                    // shows as a blank cell; other numbers are stored unchanged.
                                    if ((iCol == 1) || (iCol == 2))
                                    {
                                        //整型、小数
                                        if ((drSource[str2] == null) || (drSource[str2].ToString().Trim() == "") || (decimal.Parse(drSource[str2].ToString()) == 0M))
                                        {
                                            base[num6, colName] = null;
                                        }
                                        else
                                        {
                                            base[num6, colName] = drSource[str2];
                                        }
                                    }
                                    // Text types store trimmed text, and the literal text null
                                    // becomes an empty string.
                                    if ((iCol == 0) || (iCol == 5))
                                    {
                                        //字符
                                        if (drSource[str2] == null)
                                        {
                                            base[num6, colName] = drSource[str2];
                                        }
                                        else if (drSource[str2].ToString().Trim() == "null")
                                        {
                                            base[num6, colName] = "";
                                        }
                                        else
                                        {
                                            base[num6, colName] = drSource[str2].ToString().Trim();
                                        }
                                    }
                                    // Booleans: 0 and False give false, and any other non-null
                                    // value gives true.
                                    if (iCol == 4)
                                    {
                                        //布尔
                                        if (drSource[str2] == null)
                                        {
                                            base[num6, colName] = null;
                                        }
                                        else if ((drSource[str2].ToString().Trim() == "0") || (drSource[str2].ToString().Trim() == "False"))
                                        {
                                            base[num6, colName] = false;
                                        }
                                        else
                                        {
                                            base[num6, colName] = true;
                                        }
                                    }
                                }
                            }
                            catch
                            {
                            }
                        }
                    }
                    // An optional GridRowBackColor column shades the row through GridRowBackColor;
                    // codes other than 1, 2 and 3 leave the row unchanged.
                    if (flag)
                    {
                        object objStyleRow = drSource["GridRowBackColor"];
                        if (objStyleRow != null)
                        {
                            string sGridRowBackColor = objStyleRow.ToString();
                            this.GridRowBackColor(sGridRowBackColor, num6);
                        }
                    }
                    // Makes the loaded rows part of the input area. In entry-row mode the row
                    // below each loaded row is opened, so the row after the last one becomes the
                    // entry row. In fixed-row mode the loaded row itself is opened.
                    if (this.CopyOperation && !CopyData)
                    {
                        if (i == 0)
                        {
                            base.Rows[0].AllowEditing = true;
                        }
                    }
                    else if (!this.ShowFixedRowInput)
                    {
                        base.Rows[num6 + 1].AllowEditing = true;
                    }
                    else
                    {
                        base.Rows[num6].AllowEditing = true;
                    }
                }
                // Totals are recomputed once, after all rows are in.
                this.SumOperation();
                base.Redraw = true;
            }
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="iRow"></param>
        private void GetGridDataSource(int iRow)
        {
            // Rebuilds _GridDataSource from the grid as a new table of string columns, named by
            // FieldsName. There is one column for each named grid column with ReturnData, or for
            // every column when Print is on. Two columns with the same FieldsName make Columns.Add
            // throw a DuplicateNameException.
            string str;
            GridInputColumnAttribute attribute;
            int c_C = base.Cols.Count;
            int num2 = base.Cols.Fixed;
            this._GridDataSource = null;
            if (this.DataTableName.Trim() != "")
            {
                this._GridDataSource = new DataTable(this.DataTableName.Trim());
            }
            else
            {
                this._GridDataSource = new DataTable();
            }
            for (int j = num2; j < c_C; j++)
            {
                str = base.Cols[j].Name.Trim();
                attribute = this._AddColmnsIndex[str];
                if (attribute.ReturnData || this.Print)
                {
                    //FieldName 实际表格列名 和 fielname 外观里的名称是对应的
                    string fieldName = attribute.FieldsName.Trim();
                    this._GridDataSource.Columns.Add(new DataColumn(fieldName, typeof(string)));
                }
            }
            int r_R = base.Rows.Count;
            int fixRowNo = base.Rows.Fixed;
            // An iRow not less than Rows.Fixed selects that single row, as GetGridRowData uses it.
            // Otherwise, such as the getter's 0, every data row is read, and in entry-row mode the
            // grid's last row is left out. With no fixed rows, 0 would select row 0 alone.
            if (iRow >= fixRowNo)
            {
                fixRowNo = iRow;
                r_R = iRow + 1;
            }
            else if (!this.ShowFixedRowInput)
            {
                r_R--;
            }
            for (int i = fixRowNo; i < r_R; i++)
            {
                bool flag = false;
                // The scan stops at the first row that is not a data row, using the same tests as
                // elsewhere; the extra bounds check keeps the next-row lookup inside the grid.
                if (!this.ShowFixedRowInput)
                {
                    if (base.Rows[i].AllowEditing && (i + 1 < base.Rows.Count) && base.Rows[i + 1].AllowEditing)
                    {
                        flag = true;
                    }
                    else
                    {
                        break;
                    }
                }
                else if (base.Rows[i].AllowEditing)
                {
                    flag = true;
                }
                else
                {
                    break;
                }

                // With ShowSelectColumn, only rows whose select cell parses as true are returned;
                // an empty select cell excludes the row.
                if (this.ShowSelectColumn)
                {
                    if ((base[i, this.SelectColumnName] == null) || !bool.Parse(base[i, this.SelectColumnName].ToString()))
                    {
                        flag = false;
                    }
                }
                if (flag)
                {
                    DataRow drNew = this._GridDataSource.NewRow();
                    for (int k = num2; k < c_C; k++)
                    {
                        str = base.Cols[k].Name.Trim();
                        attribute = this._AddColmnsIndex[str];
                        if (attribute.ReturnData || this.Print)
                        {
                            int dataType;
                            string fieldName = attribute.FieldsName.Trim();
                            string columnDatasourceObject = attribute.ColumnDatasourceObject;
                            dataType = attribute.DataType;
                            bool isIdColumn = attribute.IdColumn;
                            bool returnNull = attribute.ReturnNull;
                            Control iControl = null;
                            // Value sources, in order of precedence. First, a form control named
                            // by ColumnDatasourceObject, whose Text is written into both the grid
                            // and the table. Next, an IdColumn, which takes the grid row index. A
                            // blank cell gives the text null when ReturnNull is set, otherwise a
                            // default for its type. A bool becomes 1 or 0, and anything else is
                            // copied as it is.
                            if ((fieldName != "") && (str != ""))
                            {
                                if (columnDatasourceObject != "")
                                {
                                    iControl = CommonFunction.FindControl(base.FindForm(), columnDatasourceObject);
                                }
                                if (iControl != null)
                                {
                                    base[i, k] = iControl.Text;
                                    drNew[fieldName] = iControl.Text;
                                }
                                else if (isIdColumn)
                                {
                                    base[i, k] = i;
                                    drNew[fieldName] = i;
                                }
                                else if ((base[i, k] == null) || (base[i, k].ToString().Trim() == ""))
                                {
                                    if (returnNull)
                                    {
                                        drNew[fieldName] = "null";
                                    }
                                    else
                                    {
                                        // Defaults for blank cells: empty text for text types, 0
                                        // for numbers and bool, and the text null for dates.
                                        switch (dataType)
                                        {
                                            case 0:
                                            case 5:
                                                drNew[fieldName] = "";
                                                break;

                                            case 1:
                                                drNew[fieldName] = "0";
                                                break;

                                            case 2:
                                                drNew[fieldName] = "0";
                                                break;

                                            case 3:
                                                drNew[fieldName] = "null";
                                                break;

                                            case 4:
                                                drNew[fieldName] = "0";
                                                break;
                                        }
                                    }
                                }
                                else if (dataType == 4)
                                {
                                    drNew[fieldName] = bool.Parse(base[i, k].ToString()) ? 1 : 0;
                                }
                                else
                                {
                                    drNew[fieldName] = base[i, k];
                                }
                            }
                        }
                    }
                    this._GridDataSource.Rows.Add(drNew);
                }
            }
        }
        /// <summary>
        /// 网页定义初始化
        /// </summary>
        private void StylesInitialize()
        {
            // Applies the style tables. When no grid-wide row is given, the fixed-row count
            // defaults to 1 and the frozen-column count to 0.
            int fixiRows = 1;
            int iFrozenColmns = 0;
            if (this.StylesData != null)
            {
                // The grid-wide settings rebuild the columns from scratch: the attributes are
                // cleared and only one column is kept. Every listed field must exist and parse, or
                // the DataRow lookup, int.Parse or bool.Parse throws.
                this.Colmns.Clear();
                base.Cols.Count = 1;
                //网格外观数据
                DataRow drStyle = this.StylesData.Rows[0];
                int iFixRowHeight = int.Parse(drStyle["FixRowHeight"].ToString());
                int iDataRowHeight = int.Parse(drStyle["DataRowHeight"].ToString());
                fixiRows = int.Parse(drStyle["FixRows"].ToString());
                int iKeepDataRows = int.Parse(drStyle["KeepDataRows"].ToString());
                iFrozenColmns = int.Parse(drStyle["FrozenColmns"].ToString());
                string dataTableName = drStyle["DataTableName"].ToString().Trim();
                string sumLabel = drStyle["SumLabel"].ToString().Trim();
                bool showSum = bool.Parse(drStyle["ShowSum"].ToString());
                bool showDelete = bool.Parse(drStyle["ShowDelete"].ToString());
                bool showInsert = bool.Parse(drStyle["ShowInsert"].ToString());
                bool showSelectionRow = bool.Parse(drStyle["ShowSelectionRow"].ToString());
                bool flag3 = bool.Parse(drStyle["ShowErrMessage"].ToString());
                bool showFixedRowInput = bool.Parse(drStyle["ShowFixedRowInput"].ToString());
                this.SumLabel = sumLabel;
                // The row count is cut to the fixed rows before the options are applied, so the
                // ShowFixedRowInput setter sees a grid with no data rows and only stores its flag.
                base.Rows.Count = fixiRows;
                this.FixedRowHeigth = iFixRowHeight;
                this.DataRows = iKeepDataRows;
                this.RowHeigth = iDataRowHeight;
                base.Rows.Fixed = fixiRows;
                this.ShowSumGrid = showSum;
                this.ShowDelete = showDelete;
                this.ShowInsert = showInsert;
                this.ShowErrMessage = flag3;
                this.ShowFixedRowInput = showFixedRowInput;
                this.DataTableName = dataTableName;
                // ShowSelectionRow switches to whole-row selection with a fixed highlight colour;
                // otherwise single cells are selected.
                if (showSelectionRow)
                {
                    Styles.Highlight.BackColor = Color.FromArgb(0xe6, 0xe6, 0xe6);
                    SelectionMode = SelectionModeEnum.Row;
                }
                else
                {
                    SelectionMode = SelectionModeEnum.Cell;
                }
            }
            if (this.StylesDataColmns != null)
            {
                // Column 0 becomes the single fixed row-number column: centered, 30 pixels wide
                // and not resizable. The style rows fill columns 1 onward, and the frozen-column
                // count comes from the grid-wide row.
                base.Cols.Count = 0;
                base.Cols.Count = this.StylesDataColmns.Rows.Count + 1;
                base.Cols.Fixed = 1;
                base.Cols[0].TextAlign = TextAlignEnum.CenterCenter;
                base.Cols[0].AllowResizing = false;
                base.Cols[0].Width = 30;
                base.Cols.Frozen = iFrozenColmns;
                base.Cols[0].AllowMerging = true;
                this.ColumnStylesInitialize(1, this.StylesDataColmns.Rows.Count, this.StylesDataColmns, fixiRows);
            }
        }
        /// <summary>
        /// 新增列属性
        /// </summary>
        /// <param name="dtStylesDataColumns">新增的列属性</param>
        public void AddColumns(System.Data.DataTable dtStylesDataColumns)
        {
            // Appends extra columns after those from the style tables. StylesInitialize rebuilds
            // the base columns first, so only the style-table columns plus this call's columns
            // remain. Nothing happens for null or empty input.
            if (dtStylesDataColumns != null)
            {
                int rowsCount = dtStylesDataColumns.Rows.Count;
                if (rowsCount > 0)
                {
                    this.StylesInitialize();
                    int fixRowNo = base.Rows.Fixed;
                    int iBeginCol = base.Cols.Count;
                    base.Cols.Count = iBeginCol + rowsCount;
                    this.ColumnStylesInitialize(iBeginCol, rowsCount, dtStylesDataColumns, fixRowNo);
                }
            }
        }
        /// <summary>
        /// 网页列属性定义初始化
        /// </summary>
        /// <param name="iBeginCol"></param>
        /// <param name="iRowsCount"></param>
        /// <param name="dtStylesDataColmns"></param>
        /// <param name="iFixRows"></param>
        private void ColumnStylesInitialize(int iBeginCol, int iRowsCount, System.Data.DataTable dtStylesDataColmns, int iFixRows)
        {
            // Turns each style row into a grid column at iBeginCol + i and registers a
            // GridInputColumnAttribute for it. Every field is optional, with these defaults: text
            // type, width 100, IntLength 7, visible, and CopyData, ReturnData and ReturnClientData
            // on. ColumnId defaults to the column index, and FieldsName defaults to ColumnId.
            for (int i = 0; i < iRowsCount; i++)
            {
                DataRow drColumnStyle = dtStylesDataColmns.Rows[i];
                GridInputColumnAttribute attribute = new GridInputColumnAttribute();
                int row = iBeginCol + i;
                base.Cols[row].AllowMerging = true;
                base.Cols[row].TextAlignFixed = TextAlignEnum.CenterCenter;
                int iColumnType = 0;
                if (dtStylesDataColmns.Columns.Contains("DataType"))
                {
                    iColumnType = int.Parse(drColumnStyle["DataType"].ToString());
                }
                int iColumnLength = 100;
                if (dtStylesDataColmns.Columns.Contains("Columnwidth"))
                {
                    iColumnLength = int.Parse(drColumnStyle["Columnwidth"].ToString());
                }
                string caption = string.Empty;
                if (dtStylesDataColmns.Columns.Contains("HeaderText1"))
                {
                    caption = drColumnStyle["HeaderText1"].ToString().Trim();
                }
                string sValue = string.Empty;
                if (dtStylesDataColmns.Columns.Contains("HeaderText2"))
                {
                    sValue = drColumnStyle["HeaderText2"].ToString().Trim();
                }
                string str4 = string.Empty;
                if (dtStylesDataColmns.Columns.Contains("HeaderText3"))
                {
                    str4 = drColumnStyle["HeaderText3"].ToString().Trim();
                }
                // ColumnId becomes both the column Name and the key under which the settings are
                // added, and every settings lookup in the grid goes through that name.
                string str5 = row.ToString();
                if (dtStylesDataColmns.Columns.Contains("ColumnId"))
                {
                    str5 = drColumnStyle["ColumnId"].ToString().Trim();
                }
                bool flag = true;
                if (dtStylesDataColmns.Columns.Contains("ColumnHidden"))
                {
                    flag = !bool.Parse(drColumnStyle["ColumnHidden"].ToString());
                }
                string fieldsName = str5;
                if (dtStylesDataColmns.Columns.Contains("FieldsName"))
                {
                    fieldsName = drColumnStyle["FieldsName"].ToString().Trim();
                }
                int iColumnAlign = 0;
                if (dtStylesDataColmns.Columns.Contains("ColumnAlignment"))
                {
                    iColumnAlign = int.Parse(drColumnStyle["ColumnAlignment"].ToString());
                }
                bool flag2 = false;
                if (dtStylesDataColmns.Columns.Contains("ColumnFormat"))
                {
                    flag2 = bool.Parse(drColumnStyle["ColumnFormat"].ToString());
                }
                int inputDeciLength = 0;
                if (dtStylesDataColmns.Columns.Contains("InputDeciLength"))
                {
                    inputDeciLength = int.Parse(drColumnStyle["InputDeciLength"].ToString());
                }
                int inputLength = 0;
                if (dtStylesDataColmns.Columns.Contains("InputLength"))
                {
                    inputLength = int.Parse(drColumnStyle["InputLength"].ToString());
                }
                bool edit = false;
                if (dtStylesDataColmns.Columns.Contains("EditFlag"))
                {
                    edit = bool.Parse(drColumnStyle["EditFlag"].ToString());
                }
                bool flag4 = false;
                if (dtStylesDataColmns.Columns.Contains("HelpFlag"))
                {
                    flag4 = bool.Parse(drColumnStyle["HelpFlag"].ToString());
                }
                bool showSum = false;
                if (dtStylesDataColmns.Columns.Contains("ColumnSum"))
                {
                    showSum = bool.Parse(drColumnStyle["ColumnSum"].ToString());
                }
                bool showSumOperation = false;
                if (dtStylesDataColmns.Columns.Contains("ColumnSumOperation"))
                {
                    showSumOperation = bool.Parse(drColumnStyle["ColumnSumOperation"].ToString());
                }
                string consultCode = string.Empty;
                if (dtStylesDataColmns.Columns.Contains("HelpCode"))
                {
                    consultCode = drColumnStyle["HelpCode"].ToString().Trim();
                }
                string validityCheckCode = string.Empty;
                if (dtStylesDataColmns.Columns.Contains("JudgeCode"))
                {
                    validityCheckCode = drColumnStyle["JudgeCode"].ToString().Trim();
                }
                int iLen = 7;
                if (dtStylesDataColmns.Columns.Contains("InputIntLength"))
                {
                    iLen = int.Parse(drColumnStyle["InputIntLength"].ToString());
                }
                bool flag5 = false;
                if (dtStylesDataColmns.Columns.Contains("NotAllowEmptyType"))
                {
                    flag5 = bool.Parse(drColumnStyle["NotAllowEmptyType"].ToString());
                }
                bool isIdColumn = false;
                if (dtStylesDataColmns.Columns.Contains("IdColumn"))
                {
                    isIdColumn = bool.Parse(drColumnStyle["IdColumn"].ToString());
                }
                bool returnNull = false;
                if (dtStylesDataColmns.Columns.Contains("ReturnNull"))
                {
                    returnNull = bool.Parse(drColumnStyle["ReturnNull"].ToString());
                }
                string iColumn = string.Empty;
                if (dtStylesDataColmns.Columns.Contains("InputColumnId"))
                {
                    iColumn = drColumnStyle["InputColumnId"].ToString().Trim();
                }
                string controlName = string.Empty;
                if (dtStylesDataColmns.Columns.Contains("ColumnDatasourceObject"))
                {
                    controlName = drColumnStyle["ColumnDatasourceObject"].ToString().Trim();
                }
                string expressionCode = string.Empty;
                if (dtStylesDataColmns.Columns.Contains("ExpressionCode"))
                {
                    expressionCode = drColumnStyle["ExpressionCode"].ToString().Trim();
                }
                string consultSql = string.Empty;
                if (dtStylesDataColmns.Columns.Contains("HelpSql"))
                {
                    consultSql = drColumnStyle["HelpSql"].ToString().Trim();
                }
                string judgeSql = string.Empty;
                if (dtStylesDataColmns.Columns.Contains("JudgeSql"))
                {
                    judgeSql = drColumnStyle["JudgeSql"].ToString().Trim();
                }
                int maxLimit = 0;
                if (dtStylesDataColmns.Columns.Contains("MaxLimit"))
                {
                    maxLimit = int.Parse(drColumnStyle["MaxLimit"].ToString());
                }
                decimal maxValue = 0M;
                if (dtStylesDataColmns.Columns.Contains("MaxValue"))
                {
                    maxValue = decimal.Parse(drColumnStyle["MaxValue"].ToString());
                }
                int minLimit = 0;
                if (dtStylesDataColmns.Columns.Contains("MinLimit"))
                {
                    minLimit = int.Parse(drColumnStyle["MinLimit"].ToString());
                }
                decimal minValue = 0M;
                if (dtStylesDataColmns.Columns.Contains("MinValue"))
                {
                    minValue = decimal.Parse(drColumnStyle["MinValue"].ToString());
                }
                bool flag6 = false;
                if (dtStylesDataColmns.Columns.Contains("Positive"))
                {
                    flag6 = bool.Parse(drColumnStyle["Positive"].ToString());
                }
                bool copyData = true;
                if (dtStylesDataColmns.Columns.Contains("CopyData"))
                {
                    copyData = bool.Parse(drColumnStyle["CopyData"].ToString());
                }
                bool returnData = true;
                if (dtStylesDataColmns.Columns.Contains("ReturnData"))
                {
                    returnData = bool.Parse(drColumnStyle["ReturnData"].ToString());
                }
                bool returnClientData = true;
                if (dtStylesDataColmns.Columns.Contains("ReturnClientData"))
                {
                    returnClientData = bool.Parse(drColumnStyle["ReturnClientData"].ToString());
                }
                string referenceFieldName = string.Empty;
                if (dtStylesDataColmns.Columns.Contains("ReferenceFieldName"))
                {
                    referenceFieldName = drColumnStyle["ReferenceFieldName"].ToString().Trim();
                }
                bool repeatValidity = false;
                if (dtStylesDataColmns.Columns.Contains("RepeatValidity"))
                {
                    repeatValidity = bool.Parse(drColumnStyle["RepeatValidity"].ToString());
                }
                // HeaderText1 becomes the caption. HeaderText2 goes into fixed row 1 when there
                // are two or three fixed rows, and HeaderText3 into fixed row 2 when there are
                // three. Equal neighbouring texts can merge because fixed cells and these columns
                // allow merging.
                base.Cols[row].Caption = caption;
                if ((iFixRows == 2) || (iFixRows == 3))
                {
                    base[1, row] = sValue;
                }
                if (iFixRows == 3)
                {
                    base[2, row] = str4;
                }
                base.Cols[row].Width = iColumnLength;
                base.Cols[row].Name = str5;
                base.Cols[row].Visible = flag;
                base.Cols[row].AllowEditing = edit;
                // HelpFlag gives the column the ComboList marker that shows a cell button and that
                // ShowHelp checks for.
                if (flag4)
                {
                    base.Cols[row].ComboList = "|...";
                }
                // Alignment codes 0, 1 and 2 mean left, center and right; other codes keep the
                // default alignment.
                switch (iColumnAlign)
                {
                    case 0:
                        base.Cols[row].TextAlign = TextAlignEnum.LeftCenter;
                        break;

                    case 1:
                        base.Cols[row].TextAlign = TextAlignEnum.CenterCenter;
                        break;

                    case 2:
                        base.Cols[row].TextAlign = TextAlignEnum.RightCenter;
                        break;
                }
                attribute.IntLength = iLen;
                // Style type codes map to grid and attribute types: 0 is text, 1 is int, 2 is a
                // decimal with InputDeciLength places, and 3 is a date kept as text. Codes 4, 5
                // and 6 are decimals whose digit counts come from the StaticVariable number, unit
                // price and money settings. Code 7 is bool (attribute type 4) and 8 is restricted
                // text (attribute type 5). Afterwards, all four decimal codes get attribute type
                // 2.
                switch (iColumnType)
                {
                    case 0:
                        base.Cols[row].DataType = typeof(string);
                        attribute.DataType = 0;
                        break;

                    case 1:
                        base.Cols[row].DataType = typeof(int);
                        attribute.DataType = 1;
                        break;

                    case 2:
                        base.Cols[row].DataType = typeof(decimal);
                        if (flag2)
                        {
                            // ColumnFormat adds thousands separators. With 2 places the format is
                            // ###,##0.00, which shows 1234.5 as 1,234.50; without separators it
                            // shows 1234.50.
                            base.Cols[row].Format = "###,##0." + new string(char.Parse("0"), inputDeciLength);
                        }
                        else
                        {
                            base.Cols[row].Format = "##0." + new string(char.Parse("0"), inputDeciLength);
                        }
                        attribute.DecimalLength = inputDeciLength;
                        break;

                    case 3:
                        base.Cols[row].DataType = typeof(string);
                        attribute.DataType = 3;
                        break;

                    case 4:
                        base.Cols[row].DataType = typeof(decimal);
                        if (flag2)
                        {
                            base.Cols[row].Format = "###,##0." + new string(char.Parse("0"), StaticVariable.NumberDecimalDigits);
                        }
                        else
                        {
                            base.Cols[row].Format = "##0." + new string(char.Parse("0"), StaticVariable.NumberDecimalDigits);
                        }
                        attribute.IntLength = StaticVariable.NumberIntDigits;
                        attribute.DecimalLength = StaticVariable.NumberDecimalDigits;
                        break;

                    case 5:
                        base.Cols[row].DataType = typeof(decimal);
                        if (flag2)
                        {
                            base.Cols[row].Format = "###,##0." + new string(char.Parse("0"), StaticVariable.UnitPriceDecimalDigits);
                        }
                        else
                        {
                            base.Cols[row].Format = "##0." + new string(char.Parse("0"), StaticVariable.UnitPriceDecimalDigits);
                        }
                        attribute.IntLength = StaticVariable.UnitPriceIntDigits;
                        attribute.DecimalLength = StaticVariable.UnitPriceDecimalDigits;
                        break;

                    case 6:
                        base.Cols[row].DataType = typeof(decimal);
                        if (flag2)
                        {
                            base.Cols[row].Format = "###,##0." + new string(char.Parse("0"), StaticVariable.MoneyDecimalDigits);
                        }
                        else
                        {
                            base.Cols[row].Format = "##0." + new string(char.Parse("0"), StaticVariable.MoneyDecimalDigits);
                        }
                        attribute.IntLength = StaticVariable.MoneyIntDigits;
                        attribute.DecimalLength = StaticVariable.MoneyDecimalDigits;
                        break;

                    case 7:
                        base.Cols[row].DataType = typeof(bool);
                        attribute.DataType = 4;
                        break;

                    case 8:
                        base.Cols[row].DataType = typeof(string);
                        attribute.DataType = 5;
                        break;
                }
                if (((iColumnType == 2) || (iColumnType == 4)) || ((iColumnType == 5) || (iColumnType == 6)))
                {
                    attribute.DataType = 2;
                }
                attribute.FieldsName = fieldsName;
                attribute.ShowSum = showSum;
                attribute.ShowSumOperation = showSumOperation;
                attribute.ConsultCode = consultCode;
                attribute.ValidityCheckCode = validityCheckCode;
                attribute.InputLength = inputLength;
                attribute.IdColumn = isIdColumn;
                attribute.InputColumnId = iColumn;
                attribute.ColumnDatasourceObject = controlName;
                attribute.Edit = edit;
                attribute.ReferenceFieldName = referenceFieldName;
                attribute.ReturnNull = returnNull;
                attribute.ReturnData = returnData;
                attribute.ExpressionCode = expressionCode;
                attribute.ConsultSql = consultSql;
                attribute.ValidityCheckSql = judgeSql;
                attribute.Positive = flag6;
                attribute.CopyData = copyData;
                attribute.ReturnClientData = returnClientData;
                attribute.MaxLimit = maxLimit;
                attribute.MaxValue = maxValue;
                attribute.MinLimit = minLimit;
                attribute.MinValue = minValue;
                attribute.ShowIsNull = flag5;
                attribute.RepeatValidity = repeatValidity;
                this.Colmns.Add(attribute, str5);
            }
        }
        /// <summary>
        /// 引起网格行值改变时,发生事件,并传递行号
        /// </summary>
        private void RowChangeEven()
        {
            // RowChange carries BeforeRow and BeforeCol, which GridRowColChange sets to the
            // current cell before calling here.
            RowChangeEventArgs e = new RowChangeEventArgs();
            e.Row = this.BeforeRow;
            e.Col = this.BeforeCol;
            if (this.RowChangedEventHandler != null)
            {
                this.RowChangedEventHandler(this, e);
            }
        }

        #region 设置网格样式

        private void GridRowBackColor(string sGridRowBackColor, int iRow)
        {
            // Codes 1, 2 and 3 pick one of three background colours. Each style is created once,
            // under the names sum1 to sum3, and shared by all rows with that code.
            switch (sGridRowBackColor)
            {
                case "1":
                    if (_CellStyle1 == null)
                    {
                        _CellStyle1 = base.Styles.Add("sum1");
                        _CellStyle1.BackColor = Color.FromArgb(0xe7, 0xeb, 250);
                    }
                    base.Rows[iRow].Style = _CellStyle1;
                    return;

                case "2":
                    if (_CellStyle2 == null)
                    {
                        _CellStyle2 = base.Styles.Add("sum2");
                        _CellStyle2.BackColor = Color.FromArgb(0xcb, 0xd3, 0xf3);
                    }
                    base.Rows[iRow].Style = _CellStyle2;
                    return;

                case "3":
                    if (_CellStyle3 == null)
                    {
                        _CellStyle3 = base.Styles.Add("sum3");
                        _CellStyle3.BackColor = Color.FromArgb(0xae, 0xbb, 0xee);
                    }
                    base.Rows[iRow].Style = _CellStyle3;
                    break;
            }
        }
        #endregion

        #region 公共方法
        /// <summary>
        /// 网格初始化，产生相应的网格事件
        /// </summary>
        public void GridInitialize()
        {
            // Builds the grid from the style settings; it must run before data is loaded or the
            // grid is used. Redraw stays off until the end, and a fresh settings collection
            // replaces the old one.
            base.Redraw = false;
            this._AddColmnsIndex = new GridInputAddColumnsIndex(this);
            // A strip left from an earlier call is removed before StylesInitialize, so repeated
            // initialization does not stack strips.
            C1FlexGrid sumGrid = (C1FlexGrid)CommonFunction.FindControl(this, "Sum_FlexGrid");
            if (sumGrid != null)
            {
                base.Controls.Remove(sumGrid);
            }
            this.StylesInitialize();
            // BorderWidth follows the border style; other styles keep their current value.
            if (this.BorderStyle == C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.Light3D)
            {
                this.BorderWidth = 2;
            }
            if (this.BorderStyle == C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.None)
            {
                this.BorderWidth = 0;
            }
            if (this.BorderStyle == C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.FixedSingle)
            {
                this.BorderWidth = 2;
            }
            int fixiRows = base.Rows.Fixed;
            // The grid gets DataRows blank rows below the fixed rows, plus two more when the
            // totals strip is shown; ValidateEdit and DelRow account for those two. With one fixed
            // row and DataRows 8, that is 11 rows with the strip and 9 without.
            if (this.ShowSumGrid)
            {
                base.Rows.Count = (this.DataRows + 2) + fixiRows;

            }
            else
            {
                base.Rows.Count = this.DataRows + fixiRows;

            }
            int r_R = base.Rows.Count;
            for (int i = fixiRows; i < r_R; i++)
            {
                base.Rows[i].Height = this.RowHeigth;
                // Entry-row mode starts with only the first data row editable, as the blank entry
                // row. Fixed-row mode starts with no editable data rows until data is loaded.
                if (!this.ShowFixedRowInput)
                {
                    if (i != fixiRows)
                    {
                        base.Rows[i].AllowEditing = false;
                    }
                }
                else
                {
                    base.Rows[i].AllowEditing = false;
                }
            }
            // The single space in column 0 gives every header row the same text there, so those
            // cells can merge into one.
            for (int j = 0; j < fixiRows; j++)
            {
                base.Rows[j].Height = this.FixedRowHeigth;
                base.Rows[j].AllowEditing = false;
                base.Rows[j].AllowMerging = true;
                base[j, 0] = " ";
            }
            for (int i = 0; i < base.Cols.Fixed; i++)
            {
                base.Cols[i].AllowEditing = false;
            }
            for (int j = fixiRows; j < r_R; j++)
            {
                base[j, 0] = j - fixiRows + 1;
            }
            if (this.ShowSumGrid)
            {
                this.SumGrid_Initialize();
                // The strip copies each column's width, name, format, alignment and visibility, so
                // its cells line up and can be addressed by column name. Bool columns keep the
                // strip's default data type.
                for (int j = 0; j < base.Cols.Count; j++)
                {
                    this.Sum_FlexGrid[0, j] = "";
                    this.Sum_FlexGrid.Cols[j].Width = base.Cols[j].Width;
                    this.Sum_FlexGrid.Cols[j].Name = base.Cols[j].Name;
                    if (base.Cols[j].DataType != typeof(bool))
                    {
                        this.Sum_FlexGrid.Cols[j].DataType = base.Cols[j].DataType;
                    }
                    this.Sum_FlexGrid.Cols[j].Format = base.Cols[j].Format;
                    this.Sum_FlexGrid.Cols[j].TextAlign = base.Cols[j].TextAlign;
                    this.Sum_FlexGrid.Cols[j].Visible = base.Cols[j].Visible;
                }
                // SumLabel names the strip column that shows the total caption, centered.
                if (this.SumLabel.Trim() != "")
                {
                    this.Sum_FlexGrid.Cols[this.SumLabel.Trim()].TextAlign = TextAlignEnum.CenterCenter;
                    this.Sum_FlexGrid[0, this.SumLabel.Trim()] = "合计";
                }
                this.Controls.Add(this.Sum_FlexGrid);
            }
            // A data source set before initialization is loaded now; later assignments load
            // through the GridDataSource setter.
            if (this._GridDataSource != null)
            {
                this.SetGridDataSource();
            }
            this.bGridInitializeDone = true;
            base.Redraw = true;
        }
        /// <summary>
        /// 网格初始化，产生相应的网格事件
        /// </summary>
        public void GridResume()
        {
            // Public reset to an empty grid. It clears the editor, the stored check results and
            // all data rows, rebuilds the blank rows as GridInitialize does, clears the strip and
            // scrolls back to the first data row. SetGridDataSource runs it before every load.
            base.Redraw = false;
            if (base.Editor != null)
            {
                base.Editor.Text = string.Empty;
            }
            int c_C = base.Cols.Count;
            int fixiRows = base.Rows.Fixed;
            int r_R = base.Rows.Count;
            for (int i = fixiRows; i < r_R; i++)
            {
                for (int j = 0; j < c_C; j++)
                {
                    if (base.Cols[j].Name.Trim() != "")
                    {
                        // Needs settings for every named column. Each row's stored check result is
                        // set to the Empty marker, and column editability is restored from the
                        // Edit setting.
                        GridInputColumnAttribute attribute = this._AddColmnsIndex[base.Cols[j].Name];
                        if (attribute.ValidityCheckCode.Trim() != "")
                        {
                            string editor = attribute.ValidityValue["{" + (i + 1) + "}"].Trim();
                            attribute.ValidityValue["{" + i + "}"] = "Empty";
                        }
                        base.Cols[j].AllowEditing = attribute.Edit;
                    }
                }
            }
            // Cutting the grid to the fixed rows and growing it again discards all data rows while
            // keeping the header.
            base.Rows.Count = fixiRows;
            if (this.ShowSumGrid)
            {
                this.Sum_FlexGrid.Redraw = false;
                int num5 = this.Sum_FlexGrid.Cols.Count;
                for (int k = 0; k < num5; k++)
                {
                    this.Sum_FlexGrid[0, k] = null;
                }
                if (this.SumLabel.Trim() != "")
                {
                    this.Sum_FlexGrid[0, this.SumLabel.Trim()] = "合计";
                }
                this.Sum_FlexGrid.Redraw = true;
                base.Rows.Count = (this.DataRows + 2) + fixiRows;
            }
            else
            {
                base.Rows.Count = this.DataRows + fixiRows;
            }
            int num6 = base.Rows.Count;
            for (int m = fixiRows; m < num6; m++)
            {
                base.Rows[m].Height = this.RowHeigth;
                if (!this.ShowFixedRowInput)
                {
                    if (m != fixiRows)
                    {
                        base.Rows[m].AllowEditing = false;
                    }
                }
                else
                {
                    base.Rows[m].AllowEditing = false;
                }
            }
            for (int n = fixiRows; n < num6; n++)
            {
                base[n, 0] = n - fixiRows + 1;
            }
            // The cursor goes to the first non-fixed column and, if a data row exists, to the
            // first data row. The strip's horizontal position is synced with the reset grid.
            base.TopRow = 0;
            base.Col = base.Cols.Fixed;
            this.Sum_FlexGrid.ScrollPosition = new Point(this.ScrollPosition.X, this.Sum_FlexGrid.ScrollPosition.Y);
            if (base.Rows.Count > fixiRows)
            {
                base.Row = fixiRows;
            }
            base.Redraw = true;
        }
        /// <summary>
        /// 删除行
        /// </summary>
        public void DelRow(int iRow)
        {
            // Deletes a data row after asking BeforeDeleteRow; without a handler, or when the
            // handler cancels, nothing is removed. Header rows, rows outside the grid and
            // non-editable rows are refused, and so is the blank entry row in entry-row mode.
            RowChangeEventArgs e = new RowChangeEventArgs();
            e.Row = iRow;
            e.Col = base.Col;
            e.ColumnName = base.Cols[base.Col].Name.ToString();
            if (this.DeleteRowEventHandler != null)
            {
                this.DeleteRowEventHandler(this, e);
            }
            else
            {
                return;
            }
            if (e.Cancel)
            {
                e = null;
            }
            else
            {
                e = null;
                int fixRowNo = base.Rows.Fixed;
                if (iRow < fixRowNo)
                {
                    return;
                }
                if (iRow > (base.Rows.Count - 1))
                {
                    return;
                }
                if (!base.Rows[iRow].AllowEditing)
                {
                    return;
                }
                if (!this.ShowFixedRowInput)
                {
                    if (iRow == (base.Rows.Count - 1))
                    {
                        return;
                    }
                    if (!base.Rows[iRow + 1].AllowEditing)
                    {
                        return;
                    }
                }
                // The grid is topped up first. When it holds exactly the minimum (DataRows rows,
                // plus two with the strip), a locked row is appended, so the count is still at the
                // minimum after the removal.
                if (this.ShowSumGrid)
                {
                    if ((base.Rows.Count - base.Rows.Fixed) == (this.DataRows + 2))
                    {
                        this.AddRow(base.Rows.Count);
                    }
                }
                else if ((base.Rows.Count - base.Rows.Fixed) == this.DataRows)
                {
                    this.AddRow(base.Rows.Count);
                }
                int num2 = base.Cols.Count;
                // Stored check results move up one row to follow the removal. Each key takes the
                // value of the key below it, with a blank value becoming the Empty marker, and the
                // last row's key is reset. For example, a message stored under {5} moves to {4}
                // when row 2 is deleted.
                for (int i = iRow; i < (base.Rows.Count - 1); i++)
                {
                    for (int j = 0; j < num2; j++)
                    {
                        if (base.Cols[j].Name.Trim() != "")
                        {
                            GridInputColumnAttribute attribute = this._AddColmnsIndex[base.Cols[j].Name];
                            if (attribute.ValidityCheckCode.Trim() != "")
                            {
                                string str = attribute.ValidityValue["{" + (i + 1) + "}"].Trim();
                                if (str == "")
                                {
                                    attribute.ValidityValue["{" + i + "}"] = "Empty";
                                }
                                else
                                {
                                    attribute.ValidityValue["{" + i + "}"] = str;
                                }
                            }
                        }
                    }
                }
                for (int n = 0; n < num2; n++)
                {
                    if (base.Cols[n].Name.Trim() != "")
                    {
                        GridInputColumnAttribute attribute2 = this._AddColmnsIndex[base.Cols[n].Name];
                        if (attribute2.ValidityCheckCode.Trim() != "")
                        {
                            attribute2.ValidityValue["{" + (base.Rows.Count - 1) + "}"] = "Empty";
                        }
                    }
                }
                // After the removal, the totals are recomputed and row numbers are rewritten from
                // iRow down.
                base.Rows.Remove(iRow);
                this.SumOperation();
                this.RowNoChange(iRow);
            }
        }

        /// <summary>
        /// 插入行
        /// </summary>
        public void InsertRow(int iRow)
        {
            // Inserts a blank row at iRow after asking BeforeInsertRow; without a handler, or when
            // the handler cancels, nothing happens. iRow must be a data row: an editable row in
            // fixed-row mode, or a row whose next row is editable in entry-row mode.
            RowChangeEventArgs e = new RowChangeEventArgs();
            e.Row = iRow;
            e.Col = base.Col;
            e.ColumnName = base.Cols[base.Col].Name.ToString();
            if (this.InsertRowEventHandler != null)
            {
                this.InsertRowEventHandler(this, e);
            }
            else
            {
                return;
            }
            if (e.Cancel)
            {
                e = null;
            }
            else
            {
                e = null;
                if (this.ShowFixedRowInput)
                {
                    if (iRow > (base.Rows.Count - 1))
                    {
                        return;
                    }
                    if (!base.Rows[iRow].AllowEditing)
                    {
                        return;
                    }
                }
                else
                {
                    if (iRow > (base.Rows.Count - 2))
                    {
                        return;
                    }
                    if (!base.Rows[iRow + 1].AllowEditing)
                    {
                        return;
                    }
                }

                // As GridRowColChange would on a move, the row being left is checked and its
                // pending events are raised first. A failed check, including deletion of an empty
                // row, or a cancel stops the insert.
                if (!this.RowValidity(false, this.BeforeRow))
                {
                    return;
                }

                if (this.CellEditChangeTF)
                {
                    this._CellEditChangeEventArgs.Row = this.BeforeRow;
                    this._CellEditChangeEventArgs.Col = this.BeforeCol;
                    this._CellEditChangeEventArgs.ColumnName = base.Cols[this.BeforeCol].Name.ToString();
                    if (this.CellEditChangeEventHandler != null)
                    {
                        this.CellEditChangeEventHandler(this, this._CellEditChangeEventArgs);
                    }
                    if (this._CellEditChangeEventArgs.Cancel)
                    {
                        this._CellEditChangeEventArgs.Cancel = false;
                        return;
                    }
                    GridInputColumnAttribute attribute = this._AddColmnsIndex[base.Cols[this.BeforeCol].Name];
                    if (attribute == null)
                    {
                        return;
                    }
                    if (attribute.ShowSumOperation)
                    {
                        this.SumOperation();
                    }
                    this.CellEditChangeTF = false;
                }

                if (this.RowEditChangeTF)
                {
                    this.RowEditChangeTF = false;
                    RowChangeEventArgs e3 = new RowChangeEventArgs();
                    e3.Row = this.BeforeRow;
                    if (this.RowEditChangeEventHandler != null)
                    {
                        this.RowEditChangeEventHandler(this, e3);
                    }
                    if (e3.Cancel)
                    {
                        this.RowEditChangeTF = true;
                        e3.Cancel = false;
                        e3 = null;
                        return;
                    }
                    e3 = null;
                }
                // InsertRowTF keeps GridRowColChange from raising edit events while the row is
                // added and the cursor moves onto it. The new row is then marked as row-edited, so
                // leaving it empty later sends it through RowValidity, which can delete it.
                this.BeforeRow = base.Row;
                this.BeforeCol = base.Col;
                this.InsertRowTF = true;
                this.AddRow(iRow);
                this.RowEditChangeTF = true;
                base.Row = iRow;
                this.InsertRowTF = false;
                int num = base.Cols.Count;
                // Stored check results move down one row, working from the end up to iRow + 1.
                // Each key takes the value of the key above it, and iRow's key is reset for the
                // new row. For example, a result under {3} moves to {4} when a row is inserted at
                // 3.
                for (int i = base.Rows.Count - 1; i > iRow; i--)
                {
                    for (int m = 0; m < num; m++)
                    {
                        if (base.Cols[m].Name.Trim() != "")
                        {
                            GridInputColumnAttribute attribute2 = this._AddColmnsIndex[base.Cols[m].Name];
                            if (attribute2.ValidityCheckCode.Trim() != "")
                            {
                                string str = attribute2.ValidityValue["{" + (i - 1) + "}"].Trim();
                                if (str == "")
                                {
                                    attribute2.ValidityValue["{" + i + "}"] = "Empty";
                                }
                                else
                                {
                                    attribute2.ValidityValue["{" + i + "}"] = str;
                                }
                            }
                        }
                    }
                }
                for (int j = 0; j < num; j++)
                {
                    GridInputColumnAttribute attribute = this._AddColmnsIndex[base.Cols[j].Name];
                    if ((base.Cols[j].Name.Trim() != "") && (attribute.ValidityCheckCode.Trim() != ""))
                    {
                        attribute.ValidityValue["{" + iRow + "}"] = "Empty";
                    }
                }
                // The rows are renumbered from the new row down, and RowChange is raised.
                this.RowNoChange(base.Row);
                this.RowChangeEven();
            }
        }

        /// <summary>
        /// 数据有效性判断，利用事件
        /// </summary>
        /// <returns></returns>
        public bool DataValidity()
        {
            // Checks the whole grid, for example before saving. The cursor is first sent to cell
            // 0,0. If any handling triggered by that move leaves the cursor elsewhere, as
            // RowsCelValidity does when it moves to a failing cell, the method returns false.
            this.htRepeatRow = null;
            int iCol = base.Col;
            int iRow = base.Row;
            base.Col = 0;
            base.Row = 0;
            if (base.Row == 0)
            {
                int r_R = base.Rows.Count;
                int fixRowNo = base.Rows.Fixed;
                int c_C = base.Cols.Count;
                if (!this.ShowFixedRowInput)
                {
                    r_R--;
                }
                // Every data row gets the required-field and stored-message check, and selected
                // rows also get the repeat check. The first failure returns false with the cursor
                // where the check put it; only success restores the old cursor.
                for (int i = fixRowNo; i < r_R; i++)
                {
                    bool flag = false;
                    if (!this.ShowFixedRowInput)
                    {
                        if (base.Rows[i].AllowEditing && base.Rows[i + 1].AllowEditing)
                        {
                            flag = true;
                        }
                    }
                    else if (base.Rows[i].AllowEditing)
                    {
                        flag = true;
                    }
                    if (flag)
                    {
                        if (!this.RowsCelValidity(i))
                        {
                            return false;
                        }
                        if (!this.RowRepeatValidity(i, fixRowNo, c_C))
                        {
                            return false;
                        }
                    }
                }
                base.Col = iCol;
                base.Row = iRow;
                return true;
            }
            return false;
        }
        /// <summary>
        /// 数据关联性判断
        /// </summary>
        /// <returns></returns>
        public bool RowRepeatValidity(int iRow, int iRowsFixed, int iColsCount)
        {
            // Applies only to rows checked in the select column, so ShowSelectColumn and
            // SelectColumnName must be set. The first checked row is stored by column index from 1
            // up, and each later checked row must match in every RepeatValidity column. For
            // example, if a RepeatValidity column of three checked rows holds A, A and B, the
            // third row fails.
            if ((this.ShowSelectColumn) && (base[iRow, this.SelectColumnName] != null) && bool.Parse(base[iRow, this.SelectColumnName].ToString()))
            {
                if (this.htRepeatRow != null)
                {
                    for (int i = 1; i < iColsCount; i++)
                    {
                        string colName = base.Cols[i].Name.Trim();
                        GridInputColumnAttribute attribute = this._AddColmnsIndex[colName];

                        if (attribute.RepeatValidity)
                        {
                            // A null on one side counts as different unless both sides are null;
                            // otherwise the trimmed texts are compared. A mismatch moves the
                            // cursor to the row and reports the column caption.
                            if ((base[iRow, i] == null) || (this.htRepeatRow[i] == null))
                            {
                                if (base[iRow, i] != this.htRepeatRow[i])
                                {
                                    base.Row = iRow;
                                    MessageWindow.Show("\"" + base.Cols[i].Caption + "\"不相同,不能选择！  ", StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    return false;
                                }
                            }
                            else if (base[iRow, i].ToString().Trim() != this.htRepeatRow[i].ToString().Trim())
                            {
                                base.Row = iRow;
                                MessageWindow.Show("\"" + base.Cols[i].Caption + "\"不相同,不能选择！  ", StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                return false;
                            }
                        }
                        // The stored value is then replaced by this row's value, so later rows are
                        // compared with the most recent checked row.
                        this.htRepeatRow[i] = base[iRow, i];
                    }
                }
                else
                {
                    this.htRepeatRow = new Hashtable();
                    for (int j = 1; j < iColsCount; j++)
                    {
                        this.htRepeatRow.Add(j, base[iRow, j]);
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// 获取网格指定行的RecordSet
        /// </summary>
        /// <param name="iRow"></param>
        /// <returns></returns>
        public System.Data.DataTable GetGridRowData(int iRow)
        {
            // Returns a one-row table built by GetGridDataSource; the table is empty if the row is
            // not a data row or is not selected. Header rows and indexes beyond the grid return
            // null. The table also replaces _GridDataSource.
            if (iRow < base.Rows.Fixed)
            {
                return null;
            }
            if (iRow >= base.Rows.Count)
            {
                return null;
            }
            this.GetGridDataSource(iRow);
            return this._GridDataSource;
        }

        /// <summary>
        /// 自动跳转单元格
        /// </summary>
        public void CellFocus()
        {
            // Moves the way Enter does: to the next editable, visible column to the right, or else
            // one row down to the first editable, visible column. On the grid's last row with no
            // editable column to the right, nothing moves.
            for (int i = base.Col + 1; i < base.Cols.Count; i++)
            {
                if (base.Cols[i].AllowEditing && base.Cols[i].Visible)
                {
                    base.Col = i;
                    return;
                }
            }
            if (base.Row < (base.Rows.Count - 1))
            {
                // RowValidityTF is reset before the row change. If the checks triggered by the
                // move fail, RowsCelValidity clears the flag and has already put the cursor on the
                // failing cell, so no column is chosen.
                this.RowValidityTF = true;

                base.Row++;

                if (this.RowValidityTF)
                {
                    for (int j = base.Cols.Fixed; j < base.Cols.Count; j++)
                    {
                        if (base.Cols[j].AllowEditing && base.Cols[j].Visible)
                        {
                            base.Col = j;
                            break;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// 获取合计列的值,利用列的名称
        /// </summary>
        /// <param name="sColmnName">列名称</param>
        /// <returns></returns>
        public object GetSumColmnValue(string sColmnName)
        {
            // Strip cells are addressed by column name, which GridInitialize copies from the main
            // grid.
            return this.Sum_FlexGrid[0, sColmnName];
        }
        /// <summary>
        /// 合计列设置值
        /// </summary>
        /// <param name="sColmnName">列名称</param>
        /// <param name="oValue">值</param>
        public void SetSumColmnValue(string sColmnName, object oValue)
        {
            // A value set here is overwritten by the next SumOperation for columns with ShowSum.
            this.Sum_FlexGrid[0, sColmnName] = oValue;
        }
        /// <summary>
        /// 删除指定列
        /// </summary>
        /// <param name="index">列名称</param>
        public void RemoveColumn(string index)
        {
            // Removes the column's settings and the grid column under the same name. Nothing
            // happens before GridInitialize has created the settings collection.
            if (_AddColmnsIndex != null)
            {
                _AddColmnsIndex.Remove(index);
                this.Cols.Remove(this.Cols[index]);
            }
        }

        #endregion

        #endregion

        #region 类
        /// <summary>
        /// RowChangeEventArgs类
        /// </summary>
        public class RowChangeEventArgs : System.EventArgs
        {
            /// <summary>
            /// Row and Col are grid indexes counted with the fixed rows and columns. For
            /// BeforeDeleteRow and BeforeInsertRow, Row is the target row and Col is the current
            /// column.
            /// </summary>
            private int _row = 0;
            private int _col = 0;
            /// <summary>
            /// Handlers set Cancel to veto the action, and each raising method reads it right after
            /// the handler call.
            /// </summary>
            private bool _Cancel = false;
            /// <summary>
            /// Name of the column involved, filled in for the cell-edit, consult, check, delete and
            /// insert events; RowEditChange and RowChange leave it empty.
            /// </summary>
            private string _ColumnName = string.Empty;
            /// <summary>
            /// 
            /// </summary>
            public RowChangeEventArgs()
            {
            }
            /// <summary>
            /// Row(Int)
            /// </summary>
            public int Row
            {
                get
                {
                    return this._row;
                }
                set
                {
                    this._row = value;
                }
            }
            /// <summary>
            /// Col(Int)
            /// </summary>
            public int Col
            {
                get
                {
                    return this._col;
                }
                set
                {
                    this._col = value;
                }
            }
            /// <summary>
            /// Cancel(bool)
            /// </summary>
            public bool Cancel
            {
                get
                {
                    return this._Cancel;
                }
                set
                {
                    this._Cancel = value;
                }
            }
            /// <summary>
            /// 列名称
            /// </summary>
            public string ColumnName
            {
                get
                {
                    return this._ColumnName;
                }
                set
                {
                    this._ColumnName = value;
                }
            }
        }
        #endregion

        #region 事件委托
        /// <summary>
        /// 启用行改变委托
        /// </summary>
        public delegate void RowChangeEventHandler(object sender, RowChangeEventArgs e);
        /// <summary>
        /// 启用单元格修改将委托
        /// </summary>
        public delegate void CellEditEventHandler(object sender, RowChangeEventArgs e);
        /// <summary>
        /// 启用删除行委托
        /// </summary>
        public delegate void RowEventHandler(object sender, RowChangeEventArgs e);
        #endregion
    }
}
