/*
 * A date-time picker that carries data-binding settings (field name, default value, query
 * relation, reference field) and enables or disables itself from an operation state. Setting
 * OperationState to 1 or 2 enables the control only if StateAdd or StateUpdate is true at that
 * moment, and 3 disables it. DataValue exposes the picker's Value as an object and parses text
 * back into it, falling back to the current time for empty or DBNull input. Pressing Enter, or
 * receiving focus while disabled or hidden outside state 3, passes focus to the control whose Name
 * is in MoveFocus. If that control sits on a Crownwood tab page, the page is brought to the front
 * first.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Crownwood.Magic.Controls;
using System.Data;
using ZENLEREX.Win.Common;

namespace ZENLEREX.Win.UserControl
{
    /// <summary>
    /// 时间选择器
    /// </summary>
    public class HDateTimePicker : DateTimePicker, IUserControl
    {
        /// <summary>
        /// Holds 0 to 3 after any set, because the OperationState setter clamps out-of-range
        /// values.
        /// </summary>
        private int _OperationState = 0;
        private int _QueryConnectionType = 0;
        private string _FieldName =string.Empty;
        private string _DefaultValue = string.Empty;
        private string _MoveFocus = string.Empty;
        private string _ReferenceFieldName= string.Empty;
        private bool _ReturnData = true;
        private bool _StateUpdate = false;
        private bool _StateAdd = false;
        private bool _CopyData = true;
        private bool _Design = false;

        public HDateTimePicker()
        {
            // Shows the date and the time to the second; earlier dates than MinDate cannot be
            // chosen or assigned.
            this.Format = DateTimePickerFormat.Custom;
            this.CustomFormat = "yyyy-MM-dd HH:mm:ss";
            this.MinDate = new DateTime(1953, 1, 1,0,0,0,0);
            // Wires Enter handling, which hands focus on to the MoveFocus target.
            this.KeyPress += new KeyPressEventHandler(HDateTimePicker_KeyPress);
        }
      
        /// <summary>
        /// 复制数据
        /// </summary>
        [DescriptionAttribute("复制数据")]
        [CategoryAttribute("新增")]
        public bool CopyData
        {
            set { this._CopyData = value; }
            get { return this._CopyData; }
        }

        /// <summary>
        /// 字段名
        /// </summary>
        [DescriptionAttribute("字段名")]
        [CategoryAttribute("新增")]
        public string FieldName
        {
            set { this._FieldName = value; }
            get { return this._FieldName; }
        }

        /// <summary>
        /// 引用名称
        /// </summary>
        [DescriptionAttribute("引用操作是对应名称字段")]
        [CategoryAttribute("新增")]
        public string ReferenceFieldName
        {
            set { this._ReferenceFieldName = value; }
            get { return this._ReferenceFieldName; }
        }

        /// <summary>
        /// 返回显示的数据
        /// </summary>
        [DescriptionAttribute("数据集操作时返回数据")]
        [CategoryAttribute("新增")]
        public bool ReturnData
        {
            set { this._ReturnData = value; }
            get { return this._ReturnData; }
        }

        /// <summary>
        /// 是否允许修改
        /// </summary>
        [DescriptionAttribute("新增状态")]
        [CategoryAttribute("新增")]
        public bool StateAdd
        {
            set { this._StateAdd = value; }
            get { return this._StateAdd; }
        }


        /// <summary>
        /// 是否允许修改
        /// </summary>
        [DescriptionAttribute("修改状态")]
        [CategoryAttribute("新增")]
        public bool StateUpdate
        {
            set { this._StateUpdate = value; }
            get { return this._StateUpdate; }
        }


        /// <summary>
        /// 操作状态
        /// </summary>
        [DescriptionAttribute("状态:0、无状态、1、增加 2、修改 3、浏览")]
        [CategoryAttribute("新增")]
        public int OperationState
        {
            set
            {
                // Clamps the input: 7 is stored as 3 and disables the control; -2 is stored as 0,
                // the switch matches no case, and Enabled is left unchanged.
                if (value < 0) this._OperationState = 0;
                if (value > 3) this._OperationState = 3;
                if (value >= 0 && value <= 3) this._OperationState = value;
                // A value of exactly 0 only records the state and leaves Enabled as it was.
                if (value == 0) return;

                switch (this._OperationState)
                { 
                    case 1:
                        // StateAdd is read only here, so changing it later has no effect until
                        // OperationState is set again.
                        this.Enabled = StateAdd ? true : false;
                        break;
                    case 2:
                        this.Enabled = StateUpdate ? true : false;
                        break;
                    case 3:
                        this.Enabled = false;
                        break;
                }
            }
            get { return this._OperationState; }
        }

        /// <summary>
        /// 默认值
        /// </summary>
        [DescriptionAttribute("默认值")]
        [CategoryAttribute("新增")]
        public string DefaultValue
        {
            set { this._DefaultValue = value; }
            get { return this._DefaultValue; }
        }

        /// <summary>
        /// 查询数据关系
        /// </summary>
        [DescriptionAttribute("查询关系类型：0、等于(=)"
             + "1、大于等于(>=) 2、小于等于(>=)"
             + "3、使用通配符 A*方式"
             + "4、使用通配符 *A方式 "
             + "5、使用通配符 *A*方式")]
        [CategoryAttribute("新增")]
        public int QueryConnectionType
        {
            // Stored as given, with no range check, unlike OperationState.
            set { this._QueryConnectionType = value; }
            get { return this._QueryConnectionType; }
        }

        /// <summary>
        /// 焦移位置
        /// </summary>
        [DescriptionAttribute("单击Enter键，焦点改变到某控件的Name")]
        [CategoryAttribute("新增")]
        public string MoveFocus
        {
            set { this._MoveFocus = value; }
            get { return this._MoveFocus; }
        }

        /// <summary>
        /// Browsable(false) keeps this out of the designer's property grid.
        /// </summary>
        [DefaultValue(false),
        DescriptionAttribute("设计"),
        Browsable(false),
        CategoryAttribute("设计")]
        public bool Design
        {
            get { return _Design; }
            set { _Design = value; }
        }

        [DescriptionAttribute("值")]
        [CategoryAttribute("新增")]
        public Object DataValue
        {
            // Returns the picker's DateTime boxed as an object, never DBNull.
            get { return this.Value; }
            set
            {
                // A DBNull value or text that trims to empty resets the picker to the current time
                // instead of parsing.
                if (value is DBNull || value.ToString().Trim() == "") { ResumeDefaultValue(); return; }
                // DateTime.Parse uses the current culture and throws FormatException on
                // unparseable text; a date before MinDate makes the Value assignment throw.
                this.Value= DateTime.Parse(value.ToString());
            }
        }


        protected override void Select(bool directed, bool forward)
        {
            // A disabled or hidden picker in any state but browse (3) forwards focus to the
            // MoveFocus target instead of taking it.
            if (!this.Enabled || !this.Visible)
            {
                if (this.OperationState != 3)
                {
                    MoveFocusOperation();
                    return;
                }
            }
            this.Focus();
        }

        private void MoveFocusOperation()
        {
            // An empty or blank MoveFocus makes this a no-op.
            if (this.MoveFocus.Trim() != "")
            {
                // The search starts at the topmost ancestor, so any control under the same root
                // can be targeted by name.
                Control _Control = CommonFunction.FindControl(this.ParentForm(this), MoveFocus.Trim());
                if (_Control != null)
                {
                    // The exact type is compared, so only a parent that is precisely a Crownwood
                    // TabPage triggers tab switching, and that page's parent is cast to the
                    // Crownwood TabControl.
                    if (typeof(Crownwood.Magic.Controls.TabPage) == _Control.Parent.GetType())
                    {
                        Crownwood.Magic.Controls.TabPage _tabPage = new Crownwood.Magic.Controls.TabPage();
                        _tabPage = (Crownwood.Magic.Controls.TabPage)_Control.Parent;
                        Crownwood.Magic.Controls.TabControl _tabControl = (Crownwood.Magic.Controls.TabControl)_tabPage.Parent;
                        // Switching the tab first makes the target visible before Select is called
                        // on it.
                        if (_tabControl.SelectedTab != _tabPage)
                            _tabControl.SelectedTab = _tabPage;
                    }
                    _Control.Select();
                }
            }
        }

        
        void HDateTimePicker_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == (char)Keys.Enter)
            {
                MoveFocusOperation();
                // Marking the key handled stops the Enter character from being processed further
                // by the picker.
                e.Handled = true;
            }
        }

        private System.Windows.Forms.Control ParentForm(Control _Control)
        {
            Control _tmp;
            // Climbs at most 50 parent links and returns the last control reached. For a picker in
            // a panel on a form, this is the form after two steps; a control with no parent
            // returns itself.
            for(int i=0;i<50;i++)
            {
                _tmp=_Control.Parent;
                if (_tmp == null)
                {
                    break;
                }

                _Control = _Control.Parent;
            }

            return _Control;
        }

        public void ResumeDefaultValue()
        {
            // Uses the current local date and time.
            this.Value = DateTime.Now;
        }
    }
}
