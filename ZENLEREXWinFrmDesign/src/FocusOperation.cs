/*
 * Gives one control on a design surface eight small square handles, plus mouse and keyboard
 * handling, so it can be selected, dragged, nudged and resized. Every instance shares one
 * Hashtable of instances keyed by integers 0 to Count-1. Each selection, move or resize walks that
 * table and acts on every entry whose IsFocus flag is set, so a selected group moves together, and
 * setting one entry as main clears the main flag on all the others. EnterFocus adds the handles to
 * the control's parent and LeaveFocus removes them. Press handlers hide the handles and release
 * handlers show them again at the new geometry. After each selection change the selected controls
 * are pushed to EditPropertyGrid, and the FrmEdit passed in supplies the LockControl and IsCtrl
 * flags that block or change these actions.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using System.ComponentModel;
namespace ZENLEREX.Win.Frm.Design
{
    /// <summary>
    /// Wraps one control. The drag fields below come in one group per handle: a Move value with the
    /// last pointer coordinate seen, a Click flag that is true from a left press until release, and
    /// an AlreadyMove value with how far the edge or control has already shifted in the current
    /// drag.
    /// </summary>
    public class FocusOperation
    {
        #region 内部变量


        /// <summary>
        /// The eight 6 by 6 handle panels, one at each edge midpoint and each corner. They belong
        /// to the wrapped control's parent only while EnterFocus has them shown.
        /// </summary>
        private System.Windows.Forms.Panel TopDot = null;
        private System.Windows.Forms.Panel DownDot = null;
        private System.Windows.Forms.Panel RightDot = null;
        private System.Windows.Forms.Panel LeftDot = null;
        private System.Windows.Forms.Panel LeftTopDot = null;
        private System.Windows.Forms.Panel RightTopDot = null;
        private System.Windows.Forms.Panel LeftDownDot = null;
        private System.Windows.Forms.Panel RightDownDot = null;
        /// <summary>
        /// Other instances read this through the shared table when they move, resize or list the
        /// selected controls.
        /// </summary>
        public Control obj; //得到传递给构造函数中的对象
        /// <summary>
        /// Supplies LockControl, which blocks moving and resizing and switches handle cursors and
        /// colours, and IsCtrl, which makes a mouse press toggle selection instead of replacing it.
        /// </summary>
        private FrmEdit CtrlObj; //得到传递给构造函数中的对象
        /// <summary>
        /// Shared by all instances. Entries are read with integer keys 0 to Count-1 and cast to
        /// FocusOperation. A missing key yields null, and the member access that follows then
        /// throws.
        /// </summary>
        private Hashtable objHashtable;

        //二种布尔型的变量,用于判字对象是否被选中主选中
        private bool _IsFocus = false;
        /// <summary>
        /// IsFocus marks membership in the current selection. IsMainFocus marks the one selected
        /// control drawn with darker handles.
        /// </summary>
        private bool _IsMainFocus = false;

        //主对象移动用到的参数
        private int iObjMoveX = 0;
        /// <summary>
        /// iObjMoveX/Y keep the last pointer position in obj's client coordinates. bObjClick is set
        /// by a left press and cleared on release. iObjAlreadyMoveX/Y accumulate the shift applied
        /// so far. obj_MouseMove keeps iObjMoveX minus iObjAlreadyMoveX equal to the pointer X at
        /// the press.
        /// </summary>
        private int iObjMoveY = 0;
        private bool bObjClick = false;
        private int iObjAlreadyMoveX = 0;
        private int iObjAlreadyMoveY = 0;


        /// <summary>
        /// Top-handle state. Pointer Y is in TopDot's client coordinates, so the readings shift
        /// whenever the handle itself is moved with the edge.
        /// </summary>
        private int iTopDotMoveY = 0;
        private bool bTopDotClick = false;
        private int iTopDotAlreadyMoveY = 0;


        /// <summary>
        /// Bottom-handle state, laid out like the top-handle fields.
        /// </summary>
        private int iDownDotMoveY = 0;
        private bool bDownDotClick = false;
        private int iDownDotAlreadyMoveY = 0;

        /// <summary>
        /// Left and right handle state, the horizontal counterparts of the top and bottom fields.
        /// </summary>
        private int iLeftDotMoveX = 0;
        private bool bLeftDotClick = false;
        private int iLeftDotAlreadyMoveX = 0;


        private int iRightDotMoveX = 0;
        private bool bRightDotClick = false;
        private int iRightDotAlreadyMoveX = 0;

        /// <summary>
        /// Corner handles track both axes, each with its own accumulator.
        /// </summary>
        private int iLeftTopDotMoveX = 0;
        private int iLeftTopDotMoveY = 0;
        private bool bLeftTopDotClick = false;
        private int iLeftTopDotAlreadyMoveX = 0;
        private int iLeftTopDotAlreadyMoveY = 0;

        private int iRightTopDotDotMoveX = 0;
        private int iRightTopDotDotMoveY = 0;
        private bool bRightTopDotDotClick = false;
        private int iRightTopDotAlreadyMoveX = 0;
        private int iRightTopDotAlreadyMoveY = 0;

        private int iLeftDownDotMoveX = 0;
        private int iLeftDownDotMoveY = 0;
        private bool bLeftDownDotClick = false;
        private int iLeftDownDotAlreadyMoveX = 0;
        private int iLeftDownDotAlreadyMoveY = 0;

        private int iRightDownDotMoveX = 0;
        private int iRightDownDotMoveY = 0;
        private bool bRightDownDotClick = false;
        private int iRightDownDotAlreadyMoveX = 0;
        private int iRightDownDotAlreadyMoveY = 0;
        #endregion
        #region 构造器
        /// <summary>
        /// 构造器
        /// </summary>
        /// <param name="InObj">传递的对象</param>
        /// <param name="InHashtable">保存传递对象哈希表集合</param>
        public FocusOperation(System.Windows.Forms.Control InObj, FrmEdit inCtrlObj, Hashtable InHashtable)
        {

            // The constructor only creates and wires the handles. They stay invisible until
            // EnterFocus adds them to obj's parent.
            this.obj = InObj;
            this.CtrlObj = inCtrlObj;
            this.objHashtable = InHashtable;

            this.TopDot = new Panel();
            this.DownDot = new Panel();
            this.LeftDot = new Panel();
            this.RightDot = new Panel();
            this.LeftTopDot = new Panel();
            this.RightTopDot = new Panel();
            this.LeftDownDot = new Panel();
            this.RightDownDot = new Panel();

            // All handles are 6 by 6 pixels. Every position formula later offsets by 6, or by 3
            // (half of 6) to centre a handle on an edge.
            this.TopDot.Size = new Size(6, 6);
            this.DownDot.Size = new Size(6, 6);
            this.LeftDot.Size = new Size(6, 6);
            this.RightDot.Size = new Size(6, 6);
            this.LeftTopDot.Size = new Size(6, 6);
            this.RightTopDot.Size = new Size(6, 6);
            this.LeftDownDot.Size = new Size(6, 6);
            this.RightDownDot.Size = new Size(6, 6);

            this.TopDot.BorderStyle = BorderStyle.FixedSingle;
            this.DownDot.BorderStyle = BorderStyle.FixedSingle;
            this.LeftDot.BorderStyle = BorderStyle.FixedSingle;
            this.RightDot.BorderStyle = BorderStyle.FixedSingle;
            this.LeftTopDot.BorderStyle = BorderStyle.FixedSingle;
            this.RightTopDot.BorderStyle = BorderStyle.FixedSingle;
            this.LeftDownDot.BorderStyle = BorderStyle.FixedSingle;
            this.RightDownDot.BorderStyle = BorderStyle.FixedSingle;

            // Press, move and release on the control drive selection and dragging. Key down and
            // key up drive one-pixel nudging and resizing with the arrow keys.
            this.obj.Click += new EventHandler(obj_Click);
            this.obj.MouseDown += new MouseEventHandler(obj_MouseDown);
            this.obj.MouseUp += new MouseEventHandler(obj_MouseUp);
            this.obj.MouseMove += new MouseEventHandler(obj_MouseMove);
            this.obj.KeyDown += new KeyEventHandler(obj_KeyDown);
            this.obj.KeyUp += new KeyEventHandler(obj_KeyUp);


            // Each handle gets its own press, move and release trio. A handle's move handler acts
            // only while its Click flag is set, so moves without an active left press are ignored.
            this.TopDot.MouseDown += new MouseEventHandler(TopDot_MouseDown);
            this.TopDot.MouseUp += new MouseEventHandler(TopDot_MouseUp);
            this.TopDot.MouseMove += new MouseEventHandler(TopDot_MouseMove);
            this.DownDot.MouseDown += new MouseEventHandler(DownDot_MouseDown);
            this.DownDot.MouseUp += new MouseEventHandler(DownDot_MouseUp);
            this.DownDot.MouseMove += new MouseEventHandler(DownDot_MouseMove);
            this.LeftDot.MouseDown += new MouseEventHandler(LeftDot_MouseDown);
            this.LeftDot.MouseUp += new MouseEventHandler(LeftDot_MouseUp);
            this.LeftDot.MouseMove += new MouseEventHandler(LeftDot_MouseMove);
            this.RightDot.MouseDown += new MouseEventHandler(RightDot_MouseDown);
            this.RightDot.MouseUp += new MouseEventHandler(RightDot_MouseUp);
            this.RightDot.MouseMove += new MouseEventHandler(RightDot_MouseMove);
            this.LeftTopDot.MouseDown += new MouseEventHandler(LeftTopDot_MouseDown);
            this.LeftTopDot.MouseUp += new MouseEventHandler(LeftTopDot_MouseUp);
            this.LeftTopDot.MouseMove += new MouseEventHandler(LeftTopDot_MouseMove);
            this.RightTopDot.MouseDown += new MouseEventHandler(RightTopDot_MouseDown);
            this.RightTopDot.MouseUp += new MouseEventHandler(RightTopDot_MouseUp);
            this.RightTopDot.MouseMove += new MouseEventHandler(RightTopDot_MouseMove);
            this.LeftDownDot.MouseDown += new MouseEventHandler(LeftDownDot_MouseDown);
            this.LeftDownDot.MouseUp += new MouseEventHandler(LeftDownDot_MouseUp);
            this.LeftDownDot.MouseMove += new MouseEventHandler(LeftDownDot_MouseMove);
            this.RightDownDot.MouseDown += new MouseEventHandler(RightDownDot_MouseDown);
            this.RightDownDot.MouseUp += new MouseEventHandler(RightDownDot_MouseUp);
            this.RightDownDot.MouseMove += new MouseEventHandler(RightDownDot_MouseMove);
        }
        #endregion

        private void obj_Click(object sender, EventArgs e)
        {
        }

        #region 得到对象的X、Y
        /// <summary>
        /// Location of obj in its parent's coordinates.
        /// </summary>
        [Description("得到对象的X、Y")]
        [Category("新增")]
        public Point objPoint
        {
            get
            {
                return obj.Location;
            }
        }
        #endregion
        #region 是否被选中
        /// <summary>
        /// Plain flag. Setting it neither shows nor hides handles; that stays the job of EnterFocus
        /// and LeaveFocus.
        /// </summary>
        [Category("新增")]
        [Description("是否被选中")]
        public bool IsFocus
        {
            get
            {
                return this._IsFocus;
            }

            set
            {
                this._IsFocus = value;
            }
        }
        #endregion
        #region 是否主选中
        [Category("新增")]
        [Description("是否主选中")]
        public bool IsMainFocus
        {
            get
            {
                return _IsMainFocus;
            }

            set
            {
                this._IsMainFocus = value;
                // Only setting true touches other entries. Setting false just clears this one
                // flag, so a selection can be left with no main entry.
                if (value)
                {
                    // Clears the flag on every table entry, including this instance when it is in
                    // the table. That is why the flag is written true again after the loop.
                    for (int i = 0; i < objHashtable.Count; i++)
                    {
                        FocusOperation inFocusOperation = (FocusOperation)objHashtable[i];
                        inFocusOperation.IsMainFocus = false;
                    }
                    this._IsMainFocus = true;
                }
            }
        }
        #endregion
        #region 进入被选中
        /// <summary>
        /// Picks cursors and colours from the lock and main state, places the handles around obj's
        /// bounds in parent coordinates, and brings them to the front. obj must have a parent.
        /// </summary>
        public void EnterFocus()
        {
            Control CurObjParent = this.obj.Parent;

            // Unlocked handles show the resize cursor for their direction; locked handles show the
            // No cursor.
            if (!this.CtrlObj.LockControl)
            {
                this.TopDot.Cursor = System.Windows.Forms.Cursors.SizeNS;
                this.DownDot.Cursor = System.Windows.Forms.Cursors.SizeNS;
                this.LeftDot.Cursor = System.Windows.Forms.Cursors.SizeWE;
                this.RightDot.Cursor = System.Windows.Forms.Cursors.SizeWE;
                this.LeftTopDot.Cursor = System.Windows.Forms.Cursors.SizeNWSE;
                this.RightTopDot.Cursor = System.Windows.Forms.Cursors.SizeNESW;
                this.LeftDownDot.Cursor = System.Windows.Forms.Cursors.SizeNESW;
                this.RightDownDot.Cursor = System.Windows.Forms.Cursors.SizeNWSE;
            }
            else
            {
                this.TopDot.Cursor = System.Windows.Forms.Cursors.No;
                this.DownDot.Cursor = System.Windows.Forms.Cursors.No;
                this.LeftDot.Cursor = System.Windows.Forms.Cursors.No;
                this.RightDot.Cursor = System.Windows.Forms.Cursors.No;
                this.LeftTopDot.Cursor = System.Windows.Forms.Cursors.No;
                this.RightTopDot.Cursor = System.Windows.Forms.Cursors.No;
                this.LeftDownDot.Cursor = System.Windows.Forms.Cursors.No;
                this.RightDownDot.Cursor = System.Windows.Forms.Cursors.No;
            }
            // Four colour cases: main and unlocked is Blue, main and locked is Black, other
            // selected and unlocked is White, other selected and locked is Silver. The first else
            // binds to the inner LockControl test and the second else to the IsMainFocus test.
            if (!this.IsMainFocus)
                if (!this.CtrlObj.LockControl)
                {
                    this.TopDot.BackColor = Color.White;
                    this.DownDot.BackColor = Color.White;
                    this.LeftDot.BackColor = Color.White;
                    this.RightDot.BackColor = Color.White;
                    this.LeftTopDot.BackColor = Color.White;
                    this.RightTopDot.BackColor = Color.White;
                    this.LeftDownDot.BackColor = Color.White;
                    this.RightDownDot.BackColor = Color.White;
                }
                else
                {
                    this.TopDot.BackColor = System.Drawing.Color.Silver;
                    this.DownDot.BackColor = System.Drawing.Color.Silver;
                    this.LeftDot.BackColor = System.Drawing.Color.Silver;
                    this.RightDot.BackColor = System.Drawing.Color.Silver;
                    this.LeftTopDot.BackColor = System.Drawing.Color.Silver;
                    this.RightTopDot.BackColor = System.Drawing.Color.Silver;
                    this.LeftDownDot.BackColor = System.Drawing.Color.Silver;
                    this.RightDownDot.BackColor = System.Drawing.Color.Silver;
                }
            else
                if (!this.CtrlObj.LockControl)
                {
                    this.TopDot.BackColor = Color.Blue;
                    this.DownDot.BackColor = Color.Blue;
                    this.LeftDot.BackColor = Color.Blue;
                    this.RightDot.BackColor = Color.Blue;
                    this.LeftTopDot.BackColor = Color.Blue;
                    this.RightTopDot.BackColor = Color.Blue;
                    this.LeftDownDot.BackColor = Color.Blue;
                    this.RightDownDot.BackColor = Color.Blue;
                }
                else
                {
                    this.TopDot.BackColor = System.Drawing.Color.Black;
                    this.DownDot.BackColor = System.Drawing.Color.Black;
                    this.LeftDot.BackColor = System.Drawing.Color.Black;
                    this.RightDot.BackColor = System.Drawing.Color.Black;
                    this.LeftTopDot.BackColor = System.Drawing.Color.Black;
                    this.RightTopDot.BackColor = System.Drawing.Color.Black;
                    this.LeftDownDot.BackColor = System.Drawing.Color.Black;
                    this.RightDownDot.BackColor = System.Drawing.Color.Black;
                }
            int x = this.obj.Left;
            int y = this.obj.Top;
            int width = this.obj.Width;
            int height = this.obj.Height;

            // Example: a control at (100,50) sized 80 by 40 puts TopDot at (137,44), DownDot at
            // (137,90), LeftDot at (94,67), RightDot at (180,67), and the corners at (94,44),
            // (180,44), (94,90) and (180,90). Each handle sits just outside the bounds.
            this.TopDot.Location = new Point(x + width / 2 - 3, y - 6);
            this.DownDot.Location = new Point(x + width / 2 - 3, y + height);
            this.LeftDot.Location = new Point(x - 6, y + height / 2 - 3);
            this.RightDot.Location = new Point(x + width, y + height / 2 - 3);
            this.LeftTopDot.Location = new Point(x - 6, y - 6);
            this.RightTopDot.Location = new Point(x + width, y - 6);
            this.LeftDownDot.Location = new Point(x - 6, y + height);
            this.RightDownDot.Location = new Point(x + width, y + height);

            // Handles are siblings of obj, not children, so they can be drawn outside obj's
            // bounds.
            CurObjParent.Controls.AddRange(new Control[] { this.TopDot, this.LeftDot, this.RightDot, this.DownDot, this.LeftTopDot, this.RightTopDot, this.LeftDownDot, this.RightDownDot });

            // Index 0 is the top of the parent's z-order. Moving each handle there keeps it drawn
            // above obj and its other siblings.
            CurObjParent.Controls.SetChildIndex(this.TopDot, 0);
            CurObjParent.Controls.SetChildIndex(this.LeftDot, 0);
            CurObjParent.Controls.SetChildIndex(this.RightDot, 0);
            CurObjParent.Controls.SetChildIndex(this.DownDot, 0);
            CurObjParent.Controls.SetChildIndex(this.LeftTopDot, 0);
            CurObjParent.Controls.SetChildIndex(this.RightTopDot, 0);
            CurObjParent.Controls.SetChildIndex(this.LeftDownDot, 0);
            CurObjParent.Controls.SetChildIndex(this.RightDownDot, 0);

        }
        #endregion
        #region 离开得到对象的焦点
        /// <summary>
        /// Removes the eight handles from the parent but leaves IsFocus and IsMainFocus unchanged.
        /// Press handlers use it to hide handles while geometry changes, and release handlers call
        /// EnterFocus to restore them. It reads obj.Parent, so obj must still sit under the parent
        /// the handles were added to.
        /// </summary>
        public void LeaveFocus()
        {
            Control CurObjParent = this.obj.Parent;
            CurObjParent.Controls.Remove(this.TopDot);
            CurObjParent.Controls.Remove(this.LeftDot);
            CurObjParent.Controls.Remove(this.RightDot);
            CurObjParent.Controls.Remove(this.DownDot);

            CurObjParent.Controls.Remove(this.LeftTopDot);
            CurObjParent.Controls.Remove(this.RightTopDot);
            CurObjParent.Controls.Remove(this.LeftDownDot);
            CurObjParent.Controls.Remove(this.RightDownDot);
        }
        #endregion


        /// <summary>
        /// Arrow keys with exactly Alt move every selected control by one pixel; arrow keys with
        /// exactly Control resize them by one pixel. Modifiers is compared for equality, so
        /// Alt+Shift or Control+Shift match neither. Both branches do nothing while LockControl is
        /// set. Handles are hidden here and re-added by obj_KeyUp.
        /// </summary>
        private void obj_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == System.Windows.Forms.Keys.Left || e.KeyCode == System.Windows.Forms.Keys.Right || e.KeyCode == System.Windows.Forms.Keys.Up || e.KeyCode == System.Windows.Forms.Keys.Down)
            {
                if (e.Modifiers == System.Windows.Forms.Keys.Alt && !this.CtrlObj.LockControl)
                {
                    Control parentInControl = null;
                    // Hides the handles of each selected entry and shifts it. parentInControl ends
                    // as the selected control with the highest key, or null when nothing is
                    // selected.
                    for (int i = 0; i < objHashtable.Count; i++)
                    {
                        FocusOperation inFocusOperation = (FocusOperation)objHashtable[i];
                        if (inFocusOperation.IsFocus)
                        {
                            inFocusOperation.LeaveFocus();
                            parentInControl = inFocusOperation.obj;
                            if (e.Modifiers == System.Windows.Forms.Keys.Alt)
                            {
                                // Left and Up decrease the coordinate and Right and Down increase
                                // it, by one pixel per key event, so a held key repeats the step.
                                switch (e.KeyCode)
                                {
                                    case System.Windows.Forms.Keys.Left:
                                        parentInControl.Left -= 1;
                                        break;
                                    case System.Windows.Forms.Keys.Right:
                                        parentInControl.Left += 1;
                                        break;
                                    case System.Windows.Forms.Keys.Up:
                                        parentInControl.Top -= 1;
                                        break;
                                    case System.Windows.Forms.Keys.Down:
                                        parentInControl.Top += 1;
                                        break;
                                }

                            }
                        }
                    }

                    // With nothing selected, this control becomes the only selected one and the
                    // main one.
                    if (parentInControl == null)
                    {
                        this.IsFocus = true;
                        this.IsMainFocus = true;
                    }
                    else if (this.obj.Parent.Equals(parentInControl))
                    {
                        // When the last selected control found is this control's parent, the key
                        // toggles this control: a selected one is dropped and an unselected one is
                        // added as main.
                        if (this.IsFocus)
                        {
                            this.IsFocus = false;
                            if (this.IsMainFocus)
                            {
                                this.IsMainFocus = false;
                                // Hands main focus on by setting each remaining selected entry as
                                // main in key order. Because the setter clears all others, the
                                // highest-key selected entry ends as main; with none left, no
                                // entry is main.
                                for (int i = 0; i < objHashtable.Count; i++)
                                {
                                    FocusOperation inFocusOperation = (FocusOperation)objHashtable[i];
                                    if (inFocusOperation.IsFocus) inFocusOperation.IsMainFocus = true;
                                }
                            }
                        }
                        else
                        {
                            this.IsFocus = true;
                            this.IsMainFocus = true;
                        }
                    }
                    parentInControl = null;

                    // Copies the selected controls in key order into a temporary table keyed 0 to
                    // n-1, then into an array for the grid. With nothing selected the grid
                    // receives an empty array. EditPropertyGrid must be set before this runs.
                    Hashtable objHashtableCount = new Hashtable();
                    int iObjHashtableCount = 0;
                    for (int i = 0; i < objHashtable.Count; i++)
                    {
                        FocusOperation inFocusOperation = (FocusOperation)objHashtable[i];
                        if (inFocusOperation.IsFocus)
                        {
                            objHashtableCount.Add(iObjHashtableCount, inFocusOperation.obj);
                            iObjHashtableCount++;
                        }
                    }
                    Object[] myObject = new Object[objHashtableCount.Count];
                    for (int i = 0; i < objHashtableCount.Count; i++) myObject[i] = objHashtableCount[i];
                    this.EditPropertyGrid.SelectedObjects = myObject;
                    objHashtableCount = null;
                    myObject = null;
                }
            }
            if (e.KeyCode == System.Windows.Forms.Keys.Left || e.KeyCode == System.Windows.Forms.Keys.Right || e.KeyCode == System.Windows.Forms.Keys.Up || e.KeyCode == System.Windows.Forms.Keys.Down)
            {
                // Same flow as the Alt branch, except Left and Up shrink Width or Height by one
                // and Right and Down grow them.
                if (e.Modifiers == System.Windows.Forms.Keys.Control && !this.CtrlObj.LockControl)
                {
                    Control parentInControl = null;
                    for (int i = 0; i < objHashtable.Count; i++)
                    {
                        FocusOperation inFocusOperation = (FocusOperation)objHashtable[i];
                        if (inFocusOperation.IsFocus)
                        {
                            inFocusOperation.LeaveFocus();
                            parentInControl = inFocusOperation.obj;
                            switch (e.KeyCode)
                            {
                                case System.Windows.Forms.Keys.Left:
                                    parentInControl.Width -= 1;
                                    break;
                                case System.Windows.Forms.Keys.Right:
                                    parentInControl.Width += 1;
                                    break;
                                case System.Windows.Forms.Keys.Up:
                                    parentInControl.Height -= 1;
                                    break;
                                case System.Windows.Forms.Keys.Down:
                                    parentInControl.Height += 1;
                                    break;
                            }

                        }
                    }

                    // Selection handling is the same as after an Alt arrow key.
                    if (parentInControl == null)
                    {
                        this.IsFocus = true;
                        this.IsMainFocus = true;
                    }
                    else if (this.obj.Parent.Equals(parentInControl))
                    {
                        if (this.IsFocus)
                        {
                            this.IsFocus = false;
                            if (this.IsMainFocus)
                            {
                                this.IsMainFocus = false;
                                for (int i = 0; i < objHashtable.Count; i++)
                                {
                                    FocusOperation inFocusOperation = (FocusOperation)objHashtable[i];
                                    if (inFocusOperation.IsFocus) inFocusOperation.IsMainFocus = true;
                                }
                            }
                        }
                        else
                        {
                            this.IsFocus = true;
                            this.IsMainFocus = true;
                        }
                    }

                    parentInControl = null;

                    // Property grid refresh, as in the Alt branch.
                    Hashtable objHashtableCount = new Hashtable();
                    int iObjHashtableCount = 0;
                    for (int i = 0; i < objHashtable.Count; i++)
                    {
                        FocusOperation inFocusOperation = (FocusOperation)objHashtable[i];
                        if (inFocusOperation.IsFocus)
                        {
                            objHashtableCount.Add(iObjHashtableCount, inFocusOperation.obj);
                            iObjHashtableCount++;
                        }
                    }
                    Object[] myObject = new Object[objHashtableCount.Count];
                    for (int i = 0; i < objHashtableCount.Count; i++) myObject[i] = objHashtableCount[i];
                    this.EditPropertyGrid.SelectedObjects = myObject;
                    objHashtableCount = null;
                    myObject = null;
                }
            }
        }
        /// <summary>
        /// Runs for any key. It shows handles again for every selected entry at its current bounds,
        /// after obj_KeyDown hid them.
        /// </summary>
        private void obj_KeyUp(object sender, KeyEventArgs e)
        {
            for (int i = 0; i < objHashtable.Count; i++)
            {
                FocusOperation inFocusOperation = (FocusOperation)objHashtable[i];
                if (inFocusOperation.IsFocus) inFocusOperation.EnterFocus();
            }
        }

        /// <summary>
        /// Only a left press selects; other buttons leave the selection and drag state alone.
        /// </summary>
        private void obj_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {

                // For controls whose exact type is GroupRadioButton, GroupBox or PictureBox, a
                // press with client Y above 10 returns early. Only the top strip up to Y 10
                // selects or starts a drag. Subclasses are not matched by this type equality.
                if (this.obj.GetType() == typeof(ZENLEREX.Win.UserControl.GroupRadioButton) || this.obj.GetType() == typeof(System.Windows.Forms.GroupBox) || this.obj.GetType() == typeof(System.Windows.Forms.PictureBox))
                    if (e.Y > 10)
                        return;

                // With IsCtrl set, a press toggles this control within a multi-selection instead
                // of replacing it. Handles of selected controls are hidden but their flags are
                // kept.
                if (this.CtrlObj.IsCtrl)
                {
                    Control parentControl = null;
                    for (int i = 0; i < objHashtable.Count; i++)
                    {
                        FocusOperation inFocusOperation = (FocusOperation)objHashtable[i];
                        if (inFocusOperation.IsFocus)
                        {
                            inFocusOperation.LeaveFocus();
                            // parentControl ends as the parent of the highest-key selected entry.
                            parentControl = inFocusOperation.obj.Parent;
                        }
                    }

                    if (parentControl == null)
                    {
                        this.IsFocus = true;
                        this.IsMainFocus = true;
                    }
                    else if (this.obj.Parent.Equals(parentControl))
                    {
                        // The toggle happens only when this control shares that parent. A press on
                        // a control under a different parent changes no flags.
                        if (this.IsFocus)
                        {
                            this.IsFocus = false;
                            if (this.IsMainFocus)
                            {
                                this.IsMainFocus = false;
                                for (int i = 0; i < objHashtable.Count; i++)
                                {
                                    FocusOperation inFocusOperation = (FocusOperation)objHashtable[i];
                                    if (inFocusOperation.IsFocus) inFocusOperation.IsMainFocus = true;
                                }
                            }
                        }
                        else
                        {
                            this.IsFocus = true;
                            this.IsMainFocus = true;
                        }
                    }
                    parentControl = null;
                }
                else
                {
                    // Without IsCtrl, pressing an already selected control keeps the whole group
                    // selected, so the drag that follows moves all of it. Pressing an unselected
                    // control first hides and clears every other selection.
                    if (this.IsFocus)
                    {
                        for (int i = 0; i < objHashtable.Count; i++)
                        {
                            FocusOperation inFocusOperation = (FocusOperation)objHashtable[i];
                            if (inFocusOperation.IsFocus) inFocusOperation.LeaveFocus();
                        }
                    }
                    else
                    {
                        for (int i = 0; i < objHashtable.Count; i++)
                        {
                            FocusOperation inFocusOperation = (FocusOperation)objHashtable[i];
                            if (inFocusOperation.IsFocus)
                            {
                                inFocusOperation.LeaveFocus();
                                inFocusOperation.IsFocus = false;
                            }
                        }
                    }

                    // In both cases this control ends selected and main.
                    this.IsFocus = true;
                    this.IsMainFocus = true;
                }

                // Pushes the resulting selection to the grid, in the same way as the key handler.
                Hashtable objHashtableCount = new Hashtable();
                int iObjHashtableCount = 0;
                for (int i = 0; i < objHashtable.Count; i++)
                {
                    FocusOperation inFocusOperation = (FocusOperation)objHashtable[i];
                    if (inFocusOperation.IsFocus)
                    {
                        objHashtableCount.Add(iObjHashtableCount, inFocusOperation.obj);
                        iObjHashtableCount++;
                    }
                }
                Object[] myObject = new Object[objHashtableCount.Count];
                for (int i = 0; i < objHashtableCount.Count; i++) myObject[i] = objHashtableCount[i];
                this.EditPropertyGrid.SelectedObjects = myObject;
                objHashtableCount = null;
                myObject = null;

                // Drag origin in obj's client coordinates. It is reset on every left press, even
                // when IsCtrl makes obj_MouseMove refuse to drag.
                this.iObjMoveX = e.X;
                this.iObjMoveY = e.Y;
                this.iObjAlreadyMoveX = 0;
                this.iObjAlreadyMoveY = 0;
                this.bObjClick = true;
            }
        }

        /// <summary>
        /// Dragging moves every selected control by the same step, computed from this control's
        /// pointer readings.
        /// </summary>
        private void obj_MouseMove(object sender, MouseEventArgs e)
        {
            // Docked controls are placed by their parent's layout, so they are never dragged here.
            if (this.obj.Dock != DockStyle.None)
                return;
            if (this.bObjClick && !this.CtrlObj.LockControl)
            {
                if (this.CtrlObj.IsCtrl)
                    return;
                // Every selected entry, including this one when selected, moves by the same step,
                // so the group keeps its spacing.
                for (int i = 0; i < objHashtable.Count; i++)
                {
                    FocusOperation inFocusOperation = (FocusOperation)objHashtable[i];
                    if (inFocusOperation.IsFocus)
                    {
                        // Example: a press at X 10 gives iObjMoveX 10 and AlreadyMove 0. At X 15
                        // the step is 15+0-10 = 5, each selected control moves right 5,
                        // AlreadyMove becomes 5 and MoveX 15. Because obj moved too, a further
                        // 2-pixel pointer move reads X 12, giving 12+5-15 = 2. MoveX minus
                        // AlreadyMove stays 10, the grab point.
                        inFocusOperation.obj.Left = inFocusOperation.obj.Location.X + (e.X + this.iObjAlreadyMoveX - this.iObjMoveX);
                        inFocusOperation.obj.Top = inFocusOperation.obj.Location.Y + (e.Y + this.iObjAlreadyMoveY - this.iObjMoveY);
                    }
                }
                // Keeps iObjMoveX minus iObjAlreadyMoveX equal to the grab point while the X
                // readings shift with obj.
                this.iObjAlreadyMoveX = e.X + this.iObjAlreadyMoveX - this.iObjMoveX;
                this.iObjAlreadyMoveY = e.Y + this.iObjAlreadyMoveY - this.iObjMoveY;
                this.iObjMoveX = e.X;
                this.iObjMoveY = e.Y;
            }
        }

        /// <summary>
        /// Runs for any button. It shows the handles of all selected controls at their final
        /// positions and ends the drag.
        /// </summary>
        private void obj_MouseUp(object sender, MouseEventArgs e)
        {
            for (int i = 0; i < objHashtable.Count; i++)
            {
                FocusOperation inFocusOperation = (FocusOperation)objHashtable[i];
                if (inFocusOperation.IsFocus) inFocusOperation.EnterFocus();
            }
            this.bObjClick = false;
        }

        /// <summary>
        /// The top handle starts a resize only when obj is undocked or docked to the bottom, where
        /// its top edge is still free.
        /// </summary>
        private void TopDot_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                if (this.obj.Dock == DockStyle.None || this.obj.Dock == DockStyle.Bottom)
                {
                    this.iTopDotMoveY = e.Y;
                    this.iTopDotAlreadyMoveY = 0;
                    this.bTopDotClick = true;
                }
            }
        }
        public void TopDot_MouseMove(object sender, MouseEventArgs e)
        {
            // The step is e.Y + AlreadyMove - MoveY. It is applied only while Height exceeds step
            // + 6, so the new height stays above 6. Example: Height 20 with step 13 gives Height
            // 7; step 14 is refused and dropped.
            if (this.bTopDotClick && !this.CtrlObj.LockControl && this.obj.Height > (e.Y + this.iTopDotAlreadyMoveY - this.iTopDotMoveY + 6))
            {
                this.iTopDotAlreadyMoveY = e.Y + this.iTopDotAlreadyMoveY - this.iTopDotMoveY;
                // Moving the top edge by the step shifts Top and changes Height by opposite
                // amounts, so the bottom edge stays put. The handle follows the edge, so the
                // grab-point bookkeeping works as in obj_MouseMove.
                this.obj.Top = this.obj.Location.Y + this.iTopDotAlreadyMoveY;
                this.obj.Height = this.obj.Height - this.iTopDotAlreadyMoveY;
                this.iTopDotMoveY = e.Y;

                // All eight handles move, since a top-edge change also moves the vertical centre.
                int x = this.obj.Left;
                int y = this.obj.Top;
                int width = this.obj.Width;
                int height = this.obj.Height;

                this.TopDot.Location = new Point(x + width / 2 - 3, y - 6);
                this.DownDot.Location = new Point(x + width / 2 - 3, y + height);
                this.LeftDot.Location = new Point(x - 6, y + height / 2 - 3);
                this.RightDot.Location = new Point(x + width, y + height / 2 - 3);
                this.LeftTopDot.Location = new Point(x - 6, y - 6);
                this.RightTopDot.Location = new Point(x + width, y - 6);
                this.LeftDownDot.Location = new Point(x - 6, y + height);
                this.RightDownDot.Location = new Point(x + width, y + height);
            }
        }
        private void TopDot_MouseUp(object sender, MouseEventArgs e)
        {
            this.bTopDotClick = false;
        }

        /// <summary>
        /// The bottom handle is free when obj is undocked or docked to the top.
        /// </summary>
        private void DownDot_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                if (this.obj.Dock == DockStyle.None || this.obj.Dock == DockStyle.Top)
                {
                    this.iDownDotMoveY = e.Y;
                    this.iDownDotAlreadyMoveY = 0;
                    this.bDownDotClick = true;
                }
            }
        }
        private void DownDot_MouseMove(object sender, MouseEventArgs e)
        {
            // On the first step after a press (AlreadyMove 0) the guard reads Height > MoveY - e.Y
            // + 6. An upward drag of d pixels is applied only while Height exceeds d + 6; a
            // downward drag gives 6 - d, which passes for any larger height.
            if (this.bDownDotClick && !this.CtrlObj.LockControl && this.obj.Height > (this.iDownDotMoveY - e.Y + this.iDownDotAlreadyMoveY + 6))
            {
                this.iDownDotAlreadyMoveY = e.Y + this.iDownDotAlreadyMoveY - this.iDownDotMoveY;
                // Only Height changes. Top stays, so the bottom edge follows the pointer.
                this.obj.Height = this.obj.Height + this.iDownDotAlreadyMoveY;
                this.iDownDotMoveY = e.Y;

                int x = this.obj.Left;
                int y = this.obj.Top;
                int width = this.obj.Width;
                int height = this.obj.Height;

                // Only handles on the bottom edge or at the vertical centre move; the top-row
                // handles keep their places.
                this.DownDot.Top = y + height; ;
                this.LeftDot.Location = new Point(x - 6, y + height / 2 - 3);
                this.RightDot.Location = new Point(x + width, y + height / 2 - 3);
                this.LeftDownDot.Location = new Point(x - 6, y + height);
                this.RightDownDot.Location = new Point(x + width, y + height);
            }
        }
        private void DownDot_MouseUp(object sender, MouseEventArgs e)
        {
            this.bDownDotClick = false;
        }

        /// <summary>
        /// Unlike the top and bottom handles, the side handles start a drag without checking Dock.
        /// </summary>
        private void LeftDot_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                this.iLeftDotMoveX = e.X;
                this.iLeftDotAlreadyMoveX = 0;
                this.bLeftDotClick = true;
            }
        }
        private void LeftDot_MouseMove(object sender, MouseEventArgs e)
        {
            // Horizontal counterpart of the top handle: Left moves by the step and Width shrinks
            // by it. A step that would leave a width of 6 or less is refused.
            if (this.bLeftDotClick && !this.CtrlObj.LockControl && this.obj.Width > (e.X + this.iLeftDotAlreadyMoveX - this.iLeftDotMoveX + 6))
            {
                this.iLeftDotAlreadyMoveX = e.X + this.iLeftDotAlreadyMoveX - this.iLeftDotMoveX;
                this.obj.Left = this.obj.Left + this.iLeftDotAlreadyMoveX;
                this.obj.Width = this.obj.Width - this.iLeftDotAlreadyMoveX;
                this.iLeftDotMoveX = e.X;

                int x = this.obj.Left;
                int y = this.obj.Top;
                int width = this.obj.Width;
                int height = this.obj.Height;

                this.TopDot.Location = new Point(x + width / 2 - 3, y - 6);
                this.DownDot.Location = new Point(x + width / 2 - 3, y + height);
                this.LeftDot.Location = new Point(x - 6, y + height / 2 - 3);
                this.RightDot.Location = new Point(x + width, y + height / 2 - 3);
                this.LeftTopDot.Location = new Point(x - 6, y - 6);
                this.RightTopDot.Location = new Point(x + width, y - 6);
                this.LeftDownDot.Location = new Point(x - 6, y + height);
                this.RightDownDot.Location = new Point(x + width, y + height);
            }
        }
        private void LeftDot_MouseUp(object sender, MouseEventArgs e)
        {
            this.bLeftDotClick = false;
        }




        /// <summary>
        /// Right handle: press records the grab X and starts the accumulator at zero.
        /// </summary>
        private void RightDot_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                this.iRightDotMoveX = e.X;
                this.iRightDotAlreadyMoveX = 0;
                this.bRightDotClick = true;
            }
        }
        private void RightDot_MouseMove(object sender, MouseEventArgs e)
        {
            // Horizontal counterpart of the bottom-handle guard. Only Width changes and Left
            // stays.
            if (this.bRightDotClick && !this.CtrlObj.LockControl && this.obj.Width > (this.iRightDotMoveX - e.X + this.iRightDotAlreadyMoveX + 6))
            {
                this.iRightDotAlreadyMoveX = e.X + this.iRightDotAlreadyMoveX - this.iRightDotMoveX;
                this.obj.Width = this.obj.Width + this.iRightDotAlreadyMoveX;
                this.iRightDotMoveX = e.X;

                int x = this.obj.Left;
                int y = this.obj.Top;
                int width = this.obj.Width;
                int height = this.obj.Height;

                // Left-column handles keep their places, since Left did not change.
                this.RightDot.Left = x + this.obj.Width;
                this.TopDot.Location = new Point(x + width / 2 - 3, y - 6);
                this.DownDot.Location = new Point(x + width / 2 - 3, y + height);
                this.RightTopDot.Location = new Point(x + width, y - 6);
                this.RightDownDot.Location = new Point(x + width, y + height);

            }
        }
        private void RightDot_MouseUp(object sender, MouseEventArgs e)
        {
            this.bRightDotClick = false;
        }


        /// <summary>
        /// Corner press records both axes and starts both accumulators at zero.
        /// </summary>
        private void LeftTopDot_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                this.iLeftTopDotMoveX = e.X;
                this.iLeftTopDotMoveY = e.Y;
                this.iLeftTopDotAlreadyMoveX = 0;
                this.iLeftTopDotAlreadyMoveY = 0;
                this.bLeftTopDotClick = true;
            }
        }
        private void LeftTopDot_MouseMove(object sender, MouseEventArgs e)
        {
            // The two axes are guarded and applied separately. When one axis reaches its minimum
            // size, the other can still change in the same step.
            if (this.bLeftTopDotClick && !this.CtrlObj.LockControl)
            {
                if (this.obj.Height > (e.Y + this.iLeftTopDotAlreadyMoveY - this.iLeftTopDotMoveY + 6))
                {
                    // Vertical part works like the top handle.
                    this.iLeftTopDotAlreadyMoveY = e.Y + this.iLeftTopDotAlreadyMoveY - this.iLeftTopDotMoveY;
                    this.obj.Top = this.obj.Location.Y + this.iLeftTopDotAlreadyMoveY;
                    this.obj.Height = this.obj.Height - this.iLeftTopDotAlreadyMoveY;
                    this.iLeftTopDotMoveY = e.Y;
                }
                if (this.obj.Width > (e.X + this.iLeftTopDotAlreadyMoveX - this.iLeftTopDotMoveX + 6))
                {
                    // Horizontal part works like the left handle.
                    this.iLeftTopDotAlreadyMoveX = e.X + this.iLeftTopDotAlreadyMoveX - this.iLeftTopDotMoveX;
                    this.obj.Left = this.obj.Left + this.iLeftTopDotAlreadyMoveX;
                    this.obj.Width = this.obj.Width - this.iLeftTopDotAlreadyMoveX;
                    this.iLeftTopDotMoveX = e.X;
                }
                // All eight handles are repositioned from the final bounds after both axes are
                // applied.
                int x = this.obj.Left;
                int y = this.obj.Top;
                int width = this.obj.Width;
                int height = this.obj.Height;

                this.TopDot.Location = new Point(x + width / 2 - 3, y - 6);
                this.DownDot.Location = new Point(x + width / 2 - 3, y + height);
                this.LeftDot.Location = new Point(x - 6, y + height / 2 - 3);
                this.RightDot.Location = new Point(x + width, y + height / 2 - 3);
                this.LeftTopDot.Location = new Point(x - 6, y - 6);
                this.RightTopDot.Location = new Point(x + width, y - 6);
                this.LeftDownDot.Location = new Point(x - 6, y + height);
                this.RightDownDot.Location = new Point(x + width, y + height);
            }
        }
        private void LeftTopDot_MouseUp(object sender, MouseEventArgs e)
        {
            this.bLeftTopDotClick = false;
        }


        private void RightTopDot_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                this.iRightTopDotDotMoveX = e.X;
                this.iRightTopDotDotMoveY = e.Y;
                this.iRightTopDotAlreadyMoveX = 0;
                this.iRightTopDotAlreadyMoveY = 0;
                this.bRightTopDotDotClick = true;
            }
        }
        /// <summary>
        /// Top edge works like the top handle and right edge like the right handle. Left never
        /// changes here.
        /// </summary>
        private void RightTopDot_MouseMove(object sender, MouseEventArgs e)
        {
            if (this.bRightTopDotDotClick && !this.CtrlObj.LockControl)
            {
                if (this.obj.Height > (e.Y + this.iRightTopDotAlreadyMoveY - this.iRightTopDotDotMoveY + 6))
                {
                    this.iRightTopDotAlreadyMoveY = e.Y + this.iRightTopDotAlreadyMoveY - this.iRightTopDotDotMoveY;
                    this.obj.Top = this.obj.Location.Y + this.iRightTopDotAlreadyMoveY;
                    this.obj.Height = this.obj.Height - this.iRightTopDotAlreadyMoveY;
                    this.iRightTopDotDotMoveY = e.Y;
                }
                if (this.obj.Width > (this.iRightTopDotDotMoveX - e.X + this.iRightTopDotAlreadyMoveX + 6))
                {
                    this.iRightTopDotAlreadyMoveX = e.X + this.iRightTopDotAlreadyMoveX - this.iRightTopDotDotMoveX;
                    this.obj.Width = this.obj.Width + this.iRightTopDotAlreadyMoveX;
                    this.iRightTopDotDotMoveX = e.X;
                }
                int x = this.obj.Left;
                int y = this.obj.Top;
                int width = this.obj.Width;
                int height = this.obj.Height;

                this.TopDot.Location = new Point(x + width / 2 - 3, y - 6);
                this.DownDot.Location = new Point(x + width / 2 - 3, y + height);
                this.LeftDot.Location = new Point(x - 6, y + height / 2 - 3);
                this.RightDot.Location = new Point(x + width, y + height / 2 - 3);
                this.LeftTopDot.Location = new Point(x - 6, y - 6);
                this.RightTopDot.Location = new Point(x + width, y - 6);
                this.LeftDownDot.Location = new Point(x - 6, y + height);
                this.RightDownDot.Location = new Point(x + width, y + height);

            }
        }
        private void RightTopDot_MouseUp(object sender, MouseEventArgs e)
        {
            this.bRightTopDotDotClick = false;
        }


        private void LeftDownDot_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                this.iLeftDownDotMoveX = e.X;
                this.iLeftDownDotMoveY = e.Y;
                this.iLeftDownDotAlreadyMoveX = 0;
                this.iLeftDownDotAlreadyMoveY = 0;
                this.bLeftDownDotClick = true;
            }
        }
        /// <summary>
        /// Bottom edge works like the bottom handle and left edge like the left handle. Top never
        /// changes here.
        /// </summary>
        private void LeftDownDot_MouseMove(object sender, MouseEventArgs e)
        {
            if (this.bLeftDownDotClick && !this.CtrlObj.LockControl)
            {
                if (this.obj.Height > (this.iLeftDownDotMoveY - e.Y + this.iLeftDownDotAlreadyMoveY + 6))
                {
                    this.iLeftDownDotAlreadyMoveY = e.Y + this.iLeftDownDotAlreadyMoveY - this.iLeftDownDotMoveY;
                    this.obj.Height = this.obj.Height + this.iLeftDownDotAlreadyMoveY;
                    this.iLeftDownDotMoveY = e.Y;
                }
                if (this.obj.Width > (e.X + this.iLeftDownDotAlreadyMoveX - this.iLeftDownDotMoveX + 6))
                {
                    this.iLeftDownDotAlreadyMoveX = e.X + this.iLeftDownDotAlreadyMoveX - this.iLeftDownDotMoveX;
                    this.obj.Left = this.obj.Left + this.iLeftDownDotAlreadyMoveX;
                    this.obj.Width = this.obj.Width - this.iLeftDownDotAlreadyMoveX;
                    this.iLeftDownDotMoveX = e.X;
                }

                int x = this.obj.Left;
                int y = this.obj.Top;
                int width = this.obj.Width;
                int height = this.obj.Height;

                this.TopDot.Location = new Point(x + width / 2 - 3, y - 6);
                this.DownDot.Location = new Point(x + width / 2 - 3, y + height);
                this.LeftDot.Location = new Point(x - 6, y + height / 2 - 3);
                this.RightDot.Location = new Point(x + width, y + height / 2 - 3);
                this.LeftTopDot.Location = new Point(x - 6, y - 6);
                this.RightTopDot.Location = new Point(x + width, y - 6);
                this.LeftDownDot.Location = new Point(x - 6, y + height);
                this.RightDownDot.Location = new Point(x + width, y + height);

            }
        }
        private void LeftDownDot_MouseUp(object sender, MouseEventArgs e)
        {
            this.bLeftDownDotClick = false;
        }



        private void RightDownDot_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                this.iRightDownDotMoveX = e.X;
                this.iRightDownDotMoveY = e.Y;
                this.iRightDownDotAlreadyMoveX = 0;
                this.iRightDownDotAlreadyMoveY = 0;
                this.bRightDownDotClick = true;
            }
        }
        /// <summary>
        /// Only the bottom and right edges move, so Left and Top stay fixed and the control grows
        /// or shrinks from its top-left corner.
        /// </summary>
        private void RightDownDot_MouseMove(object sender, MouseEventArgs e)
        {
            if (this.bRightDownDotClick && !this.CtrlObj.LockControl)
            {
                if (this.obj.Height > (this.iRightDownDotMoveY - e.Y + this.iRightDownDotAlreadyMoveY + 6))
                {
                    this.iRightDownDotAlreadyMoveY = e.Y + this.iRightDownDotAlreadyMoveY - this.iRightDownDotMoveY;
                    this.obj.Height = this.obj.Height + this.iRightDownDotAlreadyMoveY;
                    this.iRightDownDotMoveY = e.Y;
                }
                if (this.obj.Width > (this.iRightDownDotMoveX - e.X + this.iRightDownDotAlreadyMoveX + 6))
                {
                    this.iRightDownDotAlreadyMoveX = e.X + this.iRightDownDotAlreadyMoveX - this.iRightDownDotMoveX;
                    this.obj.Width = this.obj.Width + this.iRightDownDotAlreadyMoveX;
                    this.iRightDownDotMoveX = e.X;
                }
                int x = this.obj.Left;
                int y = this.obj.Top;
                int width = this.obj.Width;
                int height = this.obj.Height;

                this.TopDot.Location = new Point(x + width / 2 - 3, y - 6);
                this.DownDot.Location = new Point(x + width / 2 - 3, y + height);
                this.LeftDot.Location = new Point(x - 6, y + height / 2 - 3);
                this.RightDot.Location = new Point(x + width, y + height / 2 - 3);
                this.LeftTopDot.Location = new Point(x - 6, y - 6);
                this.RightTopDot.Location = new Point(x + width, y - 6);
                this.LeftDownDot.Location = new Point(x - 6, y + height);
                this.RightDownDot.Location = new Point(x + width, y + height);

            }
        }
        private void RightDownDot_MouseUp(object sender, MouseEventArgs e)
        {
            this.bRightDownDotClick = false;
        }


        /// <summary>
        /// Grid that receives the selected controls after each selection change. Press and key
        /// handlers write its SelectedObjects without a null check, so it must be assigned before
        /// the control takes input.
        /// </summary>
        private System.Windows.Forms.PropertyGrid _EditPropertyGrid;
        [Category("新增")]
        [Description("属性网格")]
        public System.Windows.Forms.PropertyGrid EditPropertyGrid
        {
            get
            {
                return _EditPropertyGrid;
            }
            set
            {
                _EditPropertyGrid = value;
            }
        }
    }
}
