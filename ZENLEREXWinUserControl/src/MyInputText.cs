/*
 * Composite input control that combines a formatted text box, an optional caption label, a lookup
 * button and a small red required-field marker, and lays them out whenever its size or layout
 * properties change. Most formatting and range properties pass straight through to the inner
 * MyTextBox, while lookup, validation and focus-routing settings are stored here. The lookup
 * button or F2 opens a date picker for the date data type, or a lookup dialog driven by
 * ConsultCode whose parameters are gathered by name from other controls on the parent form. When
 * focus leaves after the text was edited and ValidityCheckCode is set, a validity request goes to
 * the web service; the reply either fills named controls on the form or leaves an error message in
 * ValidityValue. The Enter key, and Select on a control that cannot take focus, move focus to the
 * control named by MoveFocus.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data ;

using ZENLEREX.Win.Common ;
using ZENLEREX.Win.Consult ;
namespace ZENLEREX.Win.UserControl
{
	/// <summary>
	/// Summary description for MyInputText.
	/// </summary>
	public class MyInputText : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Inner formatted text box; its baseTextBox1 is the real edit box, and most key, text and
		/// focus handling below is attached to that inner box.
		/// </summary>
		public MyTextBox myTextBox1;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Caption shown to the left of or above the text box; LabelText hides it when the text is
		/// blank.
		/// </summary>
		public System.Windows.Forms.Label label;
		/// <summary>
		/// Tiny red marker placed at the text box's top-left corner; the ReadOnly setter shows it
		/// when the control becomes editable and NotAllowEmpty is true.
		/// </summary>
		public System.Windows.Forms.Label label1;
		/// <summary>
		/// Lookup button placed to the right of the text box; clicking it or pressing F2 runs
		/// Help_Button_Click.
		/// </summary>
		public XPButton Help_Button;
		private System.Windows.Forms.ImageList imageList1;
		/// <summary>
		/// TextBox:在首次按下某个键时产生
		/// </summary>
		[Category("新增"),Description("TextBox:在首次按下某个键时产生")]   
		public event System.Windows.Forms.KeyEventHandler TextBoxKeyDown;
		/// <summary>
		/// TextBox:用户完成按键后发生
		/// </summary>
		[Category("新增"),Description("TextBox:用户完成按键后发生")]   
		public event System.Windows.Forms.KeyPressEventHandler TextBoxKeyPress;
		/// <summary>
		/// 单击参照按钮时产生
		/// </summary>
		[Description("单击参照按钮时产生"), Category("新增")]
		public event System.EventHandler HelpButtonClick ;
		/// <summary>
		/// 启动参照之前产生
		/// </summary>
		[Description("启动参照之前产生"), Category("新增")]
		public event System.EventHandler BeforeShowConsult ;
		/// <summary>
		/// 进行有效性判定之前产生
		/// </summary>
		[Description("进行有效性判定之前产生"), Category("新增")]
		public event System.EventHandler BeforeValidityCheck ;
		/// <summary>
		/// Text属性改变和失去焦点时产生
		/// </summary>
		[Description("Text属性改变和失去焦点时产生"), Category("新增")]
		public event System.EventHandler TextChangedLeave ;
		/// <summary>
		/// Set by myTextBox1_TextChanged when the text changes while the control is editable, and
		/// cleared in MyInputText_Leave; validation and TextChangedLeave run only when it is true.
		/// </summary>
		public bool bTextChanged = false ;
		public MyInputText()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			// The inner box's own focus formatting is detached here, because MyInputText_Enter and
			// MyInputText_Leave call those same handlers themselves at the level of this whole
			// control.
			myTextBox1.Leave -= new System.EventHandler(myTextBox1.baseTextBox1.MyTextBox_LostFocus);
			myTextBox1.Enter -= new System.EventHandler(myTextBox1.baseTextBox1.MyTextBox_GotFocus);
			// Key and text events are taken from baseTextBox1 rather than from myTextBox1, since
			// that inner box is where typing actually happens.
			myTextBox1.baseTextBox1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.myTextBox1_KeyDown);
			myTextBox1.baseTextBox1.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.myTextBox1_KeyPress);
			myTextBox1.baseTextBox1.TextChanged +=new EventHandler(myTextBox1_TextChanged);
			// Transparent background must be allowed as a style before Color.Transparent can be
			// assigned on the next line.
			this.SetStyle(ControlStyles.SupportsTransparentBackColor,true);
			this.BackColor = Color.Transparent ;
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only managed components such as the image list are disposed when disposing is true;
			// base.Dispose still runs in both cases.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(MyInputText));
			this.myTextBox1 = new ZENLEREX.Win.UserControl.MyTextBox();
			this.label = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.Help_Button = new ZENLEREX.Win.UserControl.XPButton();
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.SuspendLayout();
			// 
			// myTextBox1
			// 
			this.myTextBox1.BackColor = System.Drawing.Color.White;
			this.myTextBox1.BorderColor = System.Drawing.Color.Black;
			this.myTextBox1.BorderStyle = System.Windows.Forms.ButtonBorderStyle.Solid;
			this.myTextBox1.DataType = 0;
			this.myTextBox1.DecimalLength = 4;
			this.myTextBox1.InputAllChar = false;
			this.myTextBox1.IntLength = 7;
			this.myTextBox1.Location = new System.Drawing.Point(0, 1);
			this.myTextBox1.MaxLength = 32767;
			this.myTextBox1.MaxLimit = 0;
			this.myTextBox1.MaxValue = new decimal(0);
			this.myTextBox1.MinLimit = 0;
			this.myTextBox1.MinValue = new decimal(0);
			this.myTextBox1.Multiline = false;
			this.myTextBox1.Name = "myTextBox1";
			this.myTextBox1.PasswordChar = '\0';
			this.myTextBox1.Positive = true;
			this.myTextBox1.ReadOnly = false;
			this.myTextBox1.Size = new System.Drawing.Size(100, 19);
			this.myTextBox1.TabIndex = 0;
			this.myTextBox1.TextBoxText = "";
			this.myTextBox1.ZeroClear = true;
			// 
			// label1
			// 
			this.label1.BackColor = System.Drawing.Color.Red;
			this.label1.Location = new System.Drawing.Point(2, 2);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(3, 3);
			this.label1.TabIndex = 1;
			this.label1.Visible = false;
			// 
			// label
			// 
			this.label.AutoSize = true;
			this.label.BackColor = System.Drawing.Color.Transparent;
			this.label.Location = new System.Drawing.Point(8, 0);
			this.label.Name = "label";
			this.label.Size = new System.Drawing.Size(0, 17);
			this.label.TabIndex = 2;
			this.label.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.label.Visible = false;
			// 
			// Help_Button
			// 
			this.Help_Button.BtnShape = ZENLEREX.Win.UserControl.emunType.BtnShape.Rectangle;
			this.Help_Button.BtnStyle = ZENLEREX.Win.UserControl.emunType.XPStyle.Default;
			this.Help_Button.ImageIndex = 0;
			this.Help_Button.ImageList = this.imageList1;
			this.Help_Button.Location = new System.Drawing.Point(64, 0);
			this.Help_Button.Name = "Help_Button";
			this.Help_Button.Size = new System.Drawing.Size(21, 21);
			this.Help_Button.TabIndex = 3;
			this.Help_Button.TabStop = false;
			this.Help_Button.Click += new System.EventHandler(this.Help_Button_Click);
			// 
			// imageList1
			// 
			this.imageList1.ImageSize = new System.Drawing.Size(13, 13);
			this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
			this.imageList1.TransparentColor = System.Drawing.Color.FromArgb(((System.Byte)(218)), ((System.Byte)(230)), ((System.Byte)(243)));
			// 
			// MyInputText
			// 
			this.BackColor = System.Drawing.SystemColors.Window;
			this.Controls.Add(this.label1);
			this.Controls.Add(this.Help_Button);
			this.Controls.Add(this.myTextBox1);
			this.Controls.Add(this.label);
			this.Name = "MyInputText";
			this.Size = new System.Drawing.Size(100, 24);
			this.Resize += new System.EventHandler(this.MyInputText_Resize);
			this.Enter += new System.EventHandler(this.MyInputText_Enter);
			this.Leave += new System.EventHandler(this.MyInputText_Leave);
			this.ResumeLayout(false);
		}
		#endregion

		#region 属性

		#region Code！！！！！！！！！
		/// <summary>
		/// Lookup code; when non-blank and DataType is not 3, the lookup button opens a DataConsult
		/// dialog with this code.
		/// </summary>
		string _ConsultCode = string.Empty ;
		/// <summary>
		/// 参照编码
		/// </summary>
		[Description("参照编码"), Category("新增")]
		public string ConsultCode
		{
			get{return _ConsultCode ;}
			set{_ConsultCode = value;}
		}
		string _FieldName = string.Empty ;
		/// <summary>
		/// 字段名
		/// </summary>
		[Description("字段名"), Category("新增")]
		public string FieldName
		{
			get{return _FieldName ;}
			set{_FieldName = value;}
		}
		/// <summary>
		/// Judge code sent to the web service on leave; a blank value skips validation entirely.
		/// </summary>
		string _ValidityCheckCode = string.Empty ;
		/// <summary>
		/// 有效性判断编码
		/// </summary>
		[Description("有效性判断编码"), Category("新增")]
		public string ValidityCheckCode
		{
			get{return _ValidityCheckCode ;}
			set{_ValidityCheckCode = value;}
		}
		/// <summary>
		/// Holds the error message from the last validity check, or an empty string when it passed;
		/// it is reset at the start of each check that runs.
		/// </summary>
		string _ValidityValue = string.Empty ;
		/// <summary>
		/// 当前值是否有效性
		/// </summary>
		[Description("当前值是否有效性"), Category("新增")]
		public string ValidityValue
		{
			get{return _ValidityValue ;}
			set{_ValidityValue = value;}
		}
		#endregion
		string _ErrorMessageName = string.Empty ;
		/// <summary>
		/// 错误提示名
		/// </summary>
		[Category("新增"),Description("错误提示名")]
		public string ErrorMessageName
		{
			get{return _ErrorMessageName ;}
			set{_ErrorMessageName = value ;}
		}
		string _ExpressionCode = string.Empty ;
		/// <summary>
		/// 表达式编码
		/// </summary>
		[Category("新增"),Description("表达式编码")]
		public string ExpressionCode
		{
			get{return _ExpressionCode ;}
			set{_ExpressionCode = value ;}
		}
		/// <summary>
		/// Either a literal value or one of the keywords handled by ResumeDefaultValue, such as
		/// OperationUserCode.
		/// </summary>
		string _DefaultValue = string.Empty ;
		/// <summary>
		/// 默认值
		/// </summary>
		[Category("新增"),Description("默认值")]
		public string  DefaultValue 
		{
			get{return _DefaultValue ;}
			set{_DefaultValue = value ;}
		}
		string _ReferenceFieldName = string.Empty ;
		/// <summary>
		/// 引用字段名
		/// </summary>
		[Category("新增"),Description("引用字段名")]
		public string  ReferenceFieldName 
		{
			get{return _ReferenceFieldName ;}
			set{_ReferenceFieldName = value ;}
		}
		/// <summary>
		/// 边框颜色
		/// </summary>
		[Category("新增"),Description("边框颜色")]
		public System.Drawing.Color BorderColor 
		{
			get{return myTextBox1.BorderColor ;}
			set{myTextBox1.BorderColor = value ;}
		}
		/// <summary>
		/// 边框样式
		/// </summary>
		[Category("新增"),Description("边框样式")]
		public System.Windows.Forms.ButtonBorderStyle BorderStyle 
		{
			get{return myTextBox1.BorderStyle ;}
			set{myTextBox1.BorderStyle = value ;}
		}
		/// <summary>
		/// Scanned by DecomposeObjectName for control names whose current values become lookup
		/// parameters.
		/// </summary>
		string _ConsultSql = string.Empty ;
		/// <summary>
		/// 参照Sql
		/// </summary>
		[Description("参照Sql"), Category("新增")]
		public string ConsultSql
		{
			get{return _ConsultSql ;}
			set{_ConsultSql = value;}
		}
		/// <summary>
		/// Scanned the same way as ConsultSql, but for the parameters added to the validity check.
		/// </summary>
		string _ValidityCheckSql = string.Empty ;
		/// <summary>
		/// 有效性判断Sql
		/// </summary>
		[Description("有效性判断Sql"), Category("新增")]
		public string ValidityCheckSql
		{
			get{return _ValidityCheckSql ;}
			set{_ValidityCheckSql = value;}
		}
		
		/// <summary>
		/// DataType 3 switches the lookup button to the date picker, and 1 or 2 make an empty box
		/// read as "0" through Text and TextBoxText.
		/// </summary>
		[Category("新增"),Description("数据类型: 0-字符型、1-整型、2-小数型、3-日期、4-数字和字母")]    
		public int DataType
		{
			get{return this.myTextBox1.DataType;}
			set{this.myTextBox1.DataType = value;}
		}
		
		[Description("正负"), Category("新增")]
		public bool Positive
		{
			get{return this.myTextBox1.Positive ;}
			set{this.myTextBox1.Positive = value;}
		}
		/// <summary>
		/// 输入全部字符
		/// </summary>
		[Category("新增"),Description("输入全部字符")]
		public bool InputAllChar
		{
			get{return this.myTextBox1.InputAllChar; }
			set{this.myTextBox1.InputAllChar = value;}
		}
		
		[Description("是否有帮助钮扣"), Category("新增")]
		public bool HelpButton
		{
			get{return this.Help_Button.Visible ;}
			// Re-runs the layout so the text box widens or narrows by the button's width at once.
			set{this.Help_Button.Visible = value ;this.MyInputText_Resize(null,null);}
		}
		/// <summary>
		/// 是否启用帮助钮扣
		/// </summary>
		[Category("新增"),Description("是否启用帮助钮扣")]
		public bool HelpButtonEnabled
		{
			get{return this.Help_Button.Enabled;}
			set{this.Help_Button.Enabled = value;}
		}
		/// <summary>
		/// Lookup parameters; Help_Button_Click disposes and clears this before raising
		/// BeforeShowConsult, so subscribers can supply fresh rows, and it creates one only if
		/// names were found in ConsultSql.
		/// </summary>
		ConsultQueryParameter _ConsultParameter ;
		/// <summary>
		/// 参照查询条件
		/// </summary>
		[Description("参照查询条件"), Category("新增")]
		public ZENLEREX.Win.Common.ConsultQueryParameter ConsultParameter
		{
			get{return _ConsultParameter;}
			set{_ConsultParameter = value;}
		}
		/// <summary>
		/// Extra validity parameters; MyInputText_Leave works on a copy, so rows it adds never
		/// reach this table.
		/// </summary>
		ConsultQueryParameter _ValidityCheckParameter ;
		/// <summary>
		/// 有效性判断条件
		/// </summary>
		[Description("有效性判断条件"), Category("新增")]
		public ZENLEREX.Win.Common.ConsultQueryParameter ValidityCheckParameter
		{
			get{return _ValidityCheckParameter;}
			set{_ValidityCheckParameter = value;}
		}
		/// <summary>
		/// 标签文本
		/// </summary>
		[Description("标签文本"), Category("新增")]
		public string LabelText
		{
			get{return this.label.Text;}
			// A whitespace-only caption hides the label and takes no room in the layout; the
			// Resize call moves the text box right by the label's width or restores it.
			set{this.label.Text = value ;
				//如果LabelText为空时 不再显示label
				if(value.Trim()=="")label.Visible=false;
				else label.Visible=true;
				this.MyInputText_Resize(null,null);
			}
		}
		bool _LabelAlign = true ;
		/// <summary>
		/// 标签排列位置:true左,false上
		/// </summary>
		[Category("新增"),Description("标签排列位置:true左,false上")]
		public bool  LabelAlign
		{
			get{return _LabelAlign;}
			set{_LabelAlign = value;
				// Layout depends on this flag, so changing it re-runs the resize logic.
				this.MyInputText_Resize(null,null);}
		}
		/// <summary>
		/// 单击Enter键，焦点改变到某控件的Name
		/// </summary>
		string _MoveFocus = string.Empty ;
		/// <summary>
		/// Name looked up on the parent form by MoveFocusOperation; a blank value turns focus
		/// routing off.
		/// </summary>
		[Description("单击Enter键，焦点改变到某控件的Name"), Category("新增")]
		public string  MoveFocus
		{
			get{return _MoveFocus;}
			set{_MoveFocus = value;}
		}
		/// <summary>
		/// 小数位数,当数据类型为小数型此属性有效
		/// </summary>
		[Description("小数位数,当数据类型为小数型此属性有效")  , Category("新增")]
		public int DecimalLength
		{
			get{return this.myTextBox1.DecimalLength;}
			set{this.myTextBox1.DecimalLength = value;}
		}
		/// <summary>
		/// 整数位数,当数据类型为小数型此属性有效
		/// </summary>
		[Description("整数位数,当数据类型为小数型此属性有效") , Category("新增")]
		public int IntLength
		{
			get{return this.myTextBox1.IntLength;}
			set{this.myTextBox1.IntLength = value;}
		}
		/// <summary>
		/// 是否多行
		/// </summary>
		[Description("是否多行"), Category("新增")]
		public bool Multiline
		{
			get{return this.myTextBox1.Multiline;}
			// The layout runs only when switching to single-line, where the label is centred
			// against the text box height.
			set{this.myTextBox1.Multiline = value;if(!value)this.MyInputText_Resize(null,null);}
		}
		/// <summary>
		/// TextBox:控件中包含的文本
		/// </summary>
		[Category("新增"),Description("TextBox:控件中包含的文本")  ]    
		public string TextBoxText
		{
			// Reads the raw inner text to choose a result: blank with ReturnNull gives the string
			// "null"; blank with DataType 1 or 2 gives "0"; otherwise the formatted text, minus
			// thousands separators when ShowKilobit is on, so "1,234.50" comes back as "1234.50".
			get{
				//从0改为空 2005.1.1
				if(this.myTextBox1.baseTextBox1.Text.Trim()=="" && ReturnNull)
					return "null";
				else
				{
					//数值型
					if(this.myTextBox1.baseTextBox1.Text.Trim()=="")
					if (DataType==1 || DataType==2)
						return "0";
					if (this.ShowKilobit)
						return this.myTextBox1.TextBoxText.Replace(",","");
					else
						return this.myTextBox1.TextBoxText ;
				}
				
			}
			// The inner box's own focus handlers are detached, so its lost-focus formatting is
			// called directly to format the new value at once.
			set{this.myTextBox1.TextBoxText  = value;this.myTextBox1.baseTextBox1.MyTextBox_LostFocus(null,null);}
		}
        /// <summary>
        /// TextBox:控件中包含的文本
        /// </summary>
        [Category("新增"), Description("TextBox:控件中包含的文本")]
        public override string Text
        {
            // Uses the same rules as the TextBoxText getter, so "null" and "0" stand in for blank
            // input here as well.
            get
            {
                //从0改为空 2005.1.1
                if (this.myTextBox1.baseTextBox1.Text.Trim() == "" && ReturnNull)
                    return "null";
                else
                {
                    //数值型
                    if (this.myTextBox1.baseTextBox1.Text.Trim() == "")
                        if (DataType == 1 || DataType == 2)
                            return "0";
                    if (this.ShowKilobit)
                        return this.myTextBox1.TextBoxText.Replace(",", "");
                    else
                        return this.myTextBox1.TextBoxText;
                }

            }
            // Like TextBoxText, this runs the lost-focus formatting right after the assignment.
            set { this.myTextBox1.TextBoxText = value; this.myTextBox1.baseTextBox1.MyTextBox_LostFocus(null, null); }
        }
		/// <summary>
		/// When true, a blank box reads as the four-letter string "null", not as an empty string.
		/// </summary>
		bool _ReturnNull=false ;
		/// <summary>
		/// 没有内容时返回null
		/// </summary>
		[Description("没有内容时返回null"), Category("新增")]
		public bool ReturnNull 
		{
			get{return _ReturnNull ;}
			set{_ReturnNull = value ;}
		}
		[Category("新增"),Description("TextBox:是否启用该控件")]      
		public bool TextBoxEnabled
		{
			get{return this.myTextBox1.Enabled;}
			set{this.myTextBox1.Enabled = value;}
		}
		[Category("新增"),Description("TextBox:是否只读")]          
		public bool TextBoxReadOnly
		{
			get{return this.myTextBox1.ReadOnly;}
			set{this.myTextBox1.ReadOnly =  value;}
		}
		[Category("新增"),Description("编辑框最大字符输入长度")]  
		public int MaxLength
		{
			get{return this.myTextBox1.MaxLength;}
			set{this.myTextBox1.MaxLength = value;}
		}
		[Category("新增"),Description("最大值限制类型（0-无限制 1-小于 2-小于等于）")]  
		public int MaxLimit
		{
			get{return this.myTextBox1.MaxLimit;}
			set{this.myTextBox1.MaxLimit = value;}
		}
		[Description("限制最大值"), Category("新增")]
		public decimal MaxValue
		{
			get{return this.myTextBox1.MaxValue;}
			set{this.myTextBox1.MaxValue = value;}
		}
		[Category("新增"),Description("最小值限制类型（0-无限制 1-小于 2-大于等于）")]  
		public int MinLimit
		{
			get{return this.myTextBox1.MinLimit;}
			set{this.myTextBox1.MinLimit = value;}
		}
		[Description("限制最小值"), Category("新增")]
		public decimal MinValue
		{
			get{return this.myTextBox1.MinValue;}
			set{this.myTextBox1.MinValue= value;}
		}
		/// <summary>
		/// 是否不允许为空
		/// </summary>
		bool _NotAllowEmpty = false ;
		[Category("新增"),Description("是否不允许为空")]
		public bool NotAllowEmpty
		{
			get{return _NotAllowEmpty;}
			set{_NotAllowEmpty = value;}
		}
		/// <summary>
		/// 新增状态
		/// </summary>
		bool _StateAdd = false ;
		[Description("新增状态"), Category("新增")]
		public bool StateAdd
		{
			get{return _StateAdd;}
			set{_StateAdd = value;}
		}
		/// <summary>
		/// 修改状态
		/// </summary>
		bool _StateUpdate = false ;
		[Category("新增"),Description("修改状态")]
		public bool StateUpdate
		{
			get{return _StateUpdate;}
			set{_StateUpdate = value;}
		}
		/// <summary>
		/// Kept within 0 to 3; the setter below turns it into a ReadOnly value.
		/// </summary>
		int _OperationState = 0 ;
		/// <summary>
		/// 状态:0、无状态、1、增加 2、修改 3、浏览
		/// </summary>
		[Category("新增"),Description("状态:0、无状态、1、增加 2、修改 3、浏览")]
		public int OperationState
		{
			get{return _OperationState;}
			set{
				// The clamps and the final assignment leave the field at 0 for a negative value
				// and 3 for anything above 3; for example 5 is stored as 3 and makes the control
				// read-only.
				if(value < 0)
					_OperationState = 0 ;
				if(value > 3)
					_OperationState = 3 ;
				if(value >= 0 && value <= 3)
					_OperationState = value ;
				// A value of exactly 0 leaves ReadOnly as it is; a negative value is stored as 0
				// and then matches no case, so the effect is the same.
				if(value == 0)
					return ;
				switch(_OperationState)
				{
					// In add state the control is read-only when StateAdd is true, so StateAdd
					// marks fields that are locked while adding.
					case 1:
						this.ReadOnly = this.StateAdd ;
						break;
					// In update state StateUpdate plays the same role as StateAdd does in add
					// state.
					case 2:
						this.ReadOnly = this.StateUpdate ;
						break;
					// Browse state always locks the field.
					case 3:
						this.ReadOnly = true ;
						break;
				}
			}
		}
		/// <summary>
		/// Applied to both the inner box and its base box when ReadOnly becomes true; changing it
		/// later does not repaint a control that is already read-only.
		/// </summary>
		System.Drawing.Color  _ReadOnlyBackColor = Color.FromArgb(223,227,239);
		/// <summary>
		/// 是否只读背景颜色
		/// </summary>
		[Category("新增"),Description("是否只读背景颜色")]
		public System.Drawing.Color ReadOnlyBackColor
		{
			get{return _ReadOnlyBackColor;}
			set{_ReadOnlyBackColor = value;}
		}
		bool _ReadOnly = false ;
		/// <summary>
		/// 是否只读
		/// </summary>
		[Category("新增"),Description("是否只读")]
		public bool ReadOnly
		{
			get{return  _ReadOnly;}
			// Keeps this flag, the inner box's ReadOnly, the lookup button's Enabled and both
			// background colors in step; the help button is enabled exactly when the control is
			// editable.
			set{
				_ReadOnly = value ;
				this.myTextBox1.ReadOnly = value;
				//只读时不可点击
				this.Help_Button.Enabled = value?false:true;
				// Both layers of the inner box are recolored, because myTextBox1 draws a border
				// around baseTextBox1 and each has its own background.
				if(value)
				{
					myTextBox1.baseTextBox1.BackColor = ReadOnlyBackColor;
					myTextBox1.BackColor = ReadOnlyBackColor;
				}
				else
				{
					myTextBox1.baseTextBox1.BackColor = Color.White ;
					myTextBox1.BackColor = Color.White ;
					// The required marker is only shown here, when the control becomes editable.
					if(this.NotAllowEmpty)
						this.label1.Visible = true ;
				}
			}
		}
		int _QueryConnectionType = 0 ;
		/// <summary>
		/// 查询关系类型：0、等于(=)1、大于等于(>=) 2、小于等于(>=)3、使用通配符 A*方式4、使用通配符 *A方式 5、使用通配符 *A*方式
		/// </summary>
		[Category("新增"),Description("查询关系类型：0、等于(=)1、大于等于(>=) 2、小于等于(>=)3、使用通配符 A*方式4、使用通配符 *A方式 5、使用通配符 *A*方式")]
		public int QueryConnectionType 
		{
			get{return _QueryConnectionType;}
			set{_QueryConnectionType = value;}
		}
		bool _ReturnData=true ;
		/// <summary>
		/// 数据集操作时返回数据
		/// </summary>
		[Category("新增"),Description("数据集操作时返回数据")]
		public bool ReturnData
		{
			get{return _ReturnData ;}
			set{_ReturnData = value ;}
		}
		bool _CopyData=true ;
		/// <summary>
		/// 复制数据
		/// </summary>
		[Category("新增"),Description("复制数据")]
		public bool CopyData 
		{
			get{return _CopyData ;}
			set{_CopyData = value ;}
		}
		bool _ReferenceMerge=false ;
		/// <summary>
		/// 引用操作时合并数据
		/// </summary>
		[Category("新增"),Description("引用操作时合并数据")]
		public bool ReferenceMerge
		{
			get{return _ReferenceMerge ;}
			set{_ReferenceMerge = value ;}
		}
		bool _ShowValidityMessage=true ;
		/// <summary>
		/// 启动有效性提示
		/// </summary>
		[Description("启动有效性提示"), Category("新增")]
		public bool ShowValidityMessage
		{
			get{return _ShowValidityMessage ;}
			set{_ShowValidityMessage = value ;}
		}
		bool _Resume=true ;
		/// <summary>
		/// 可恢复期初
		/// </summary>
		[Category("新增"),Description("可恢复期初")]
		public bool Resume
		{
			get{return _Resume ;}
			set{_Resume = value ;}
		}
		/// <summary>
		/// 密码字符
		/// </summary>
		[Description("密码字符"), Category("新增")]
		public char PasswordChar
		{
			get{return this.myTextBox1.PasswordChar;}
			set{this.myTextBox1.PasswordChar = value;}
		}
		/// <summary>
		/// 查询窗体:启动时启用默认值
		/// </summary>
		[Category("新增"),Description("查询窗体:启动时启用默认值")]
		public bool ShowDefaultValue
		{
			get{return this._ShowDefaultValue;}
			set{_ShowDefaultValue = value;}
		}
		/// <summary>
		/// 为零时清空
		/// </summary>
		[Category("新增"),Description("为零时清空")]
		public bool ZeroClear
		{
			get{return this.myTextBox1.ZeroClear;}
			set{this.myTextBox1.ZeroClear = value;}
		}
		/// <summary>
		/// Also pushed down to baseTextBox1, which formats the display, while the getters above
		/// strip the commas again.
		/// </summary>
		bool _ShowKilobit = false ;
		/// <summary>
		/// 是否启用千分符
		/// </summary>
		[Description("是否启用千分符"), Category("新增")]
		public bool ShowKilobit
		{
			get{return _ShowKilobit;}
			set{_ShowKilobit = value ;this.myTextBox1.baseTextBox1.ShowKilobit = value;}
		}
        /// <summary>
        /// Name text returned by the last lookup; only Help_Button_Click sets it, and only when the
        /// dialog returns a non-empty name.
        /// </summary>
        string _ReturnName=string.Empty ;	

        //2007-11-10
        public string ReturnName
        {
            get { return _ReturnName; }
        }

		#endregion

		#region 重要事件处理
		/// <summary>
		/// 引导焦点改变
		/// </summary>
		/// <param name="directed"></param>
		/// <param name="forward"></param>
		protected override void Select(bool directed, bool forward) 
		{
			//经过一个研究得出，当此控件中的不可选择的时候，比如只读或者ReadOnly的时候。为此，为此控件加入两个属性，用来判断是否只读			
			if(!this.Enabled 
                || !this.Visible 
                || this.ReadOnly)
                if (this.OperationState != 3)
                {
                    // A disabled, hidden or read-only control hands focus on to the MoveFocus
                    // target, unless it is in browse state 3, where it keeps focus even though it
                    // is read-only.
                    this.MoveFocusOperation() ;
                    return;
                }
			// Reached for editable controls and for browse state; MyInputText_Enter then passes
			// focus on to the inner text box.
			this.Focus() ;
        }
		/// <summary>
		/// Does nothing when MoveFocus is blank or when no control of that name is found on the
		/// parent form.
		/// </summary>
		private void MoveFocusOperation()
		{
			//如果此属性为空的话，将不会引导焦点转移
			if(this.MoveFocus.Trim() != "")
			{
				//1.循环查找此控件中的控件
				Control control = ZENLEREX.Win.Common.CommonFunction.FindControl(this.ParentForm,this.MoveFocus.Trim());
				if(control != null)
				{
					// A target inside a Crownwood tab page would not be visible, so its page is
					// brought forward in the owning tab control before Select is called.
					if(typeof(Crownwood.Magic.Controls.TabPage) == control.Parent.GetType())
					{
						Crownwood.Magic.Controls.TabPage tabPage = new Crownwood.Magic.Controls.TabPage() ;
						tabPage = (Crownwood.Magic.Controls.TabPage)control.Parent ;
						Crownwood.Magic.Controls.TabControl tabControl = (Crownwood.Magic.Controls.TabControl)tabPage.Parent ;
						if(tabControl.SelectedTab != tabPage)
							tabControl.SelectedTab = tabPage ;
					}
					// Select goes through the target's own Select logic, so a target MyInputText
					// that cannot take focus passes it on to its own MoveFocus target in turn.
					control.Select() ;
				}
			}		
		}
		private void myTextBox1_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// F2 opens the lookup before subscribers see the key; every key, F2 included, is then
			// forwarded to TextBoxKeyDown.
			if(e.KeyCode == Keys.F2)
				Help_Button_Click(null,null);
			//从事件
			if(this.TextBoxKeyDown != null)
				this.TextBoxKeyDown(sender,e);
		}

		private void myTextBox1_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			// Enter is never forwarded to TextBoxKeyPress; in single-line mode it moves focus and
			// is marked handled, so no character reaches the box.
			if(e.KeyChar == '\r')
			{
				// In multi-line mode Enter is left unhandled so the box inserts a new line.
				if(this.Multiline) return ;
				//引导焦点改变
				this.MoveFocusOperation();
				e.Handled = true ;
			}
			else
			{
				//从事件
				if(this.TextBoxKeyPress != null)
					this.TextBoxKeyPress(sender,e);
			}
		}

		/// <summary>
		/// Also called directly with null arguments whenever label, button or multi-line settings
		/// change.
		/// </summary>
		private void MyInputText_Resize(object sender, System.EventArgs e)
		{
			this.Refresh();
			// nLeft collects the width taken from the text box by a left label and the button;
			// nHeight is the height taken by a label placed above.
			int nLeft = 0;
			int nHeight = 0 ;
			if(this.label.Text.Trim() != "")
			{
				if(this.LabelAlign)
				{
					this.label.Left = 0 ;
					nLeft = label.Width ;
					// Tall (multi-line) boxes align the label with the text box top; shorter ones
					// centre it, for example (19 - 17) / 2 = 1 pixel below the box top.
					if(myTextBox1.Height>50)
						this.label.Top = myTextBox1.Top ;
					else
						this.label.Top = myTextBox1.Location.Y+ int.Parse((((this.myTextBox1.Height - this.label.Height)/2)).ToString()) ;
					// The text box always starts right after a left label; with a label above,
					// only the height is reduced below.
					this.myTextBox1.Left = label.Width ;
				}
				else
					nHeight = this.label.Height ;
			}
			if(this.Help_Button.Visible)
				nLeft += this.Help_Button.Width ;
			// Keeps at least 21 pixels for the text box; with a 50-pixel label and a 21-pixel
			// button, a control narrower than 92 pixels is widened to 92.
			if(this.Width <= (nLeft+21))
				this.Width = nLeft+21;
			// Worked example: Width 100, label 50, button 21 gives a 29-pixel text box, with the
			// button placed at Left 50 + 29 = 79.
			this.myTextBox1.Width = this.Width - nLeft;
			if(this.Help_Button.Visible)
			{
				Help_Button.Top = myTextBox1.Top-1 ;
				Help_Button.Left = myTextBox1.Left+myTextBox1.Width;
			}
			// The text box fills the remaining height minus 2 pixels; a 24-pixel control with no
			// label above gives a 22-pixel box.
			this.myTextBox1.Height = this.Height - nHeight - 2;
			// The required marker follows the text box so it stays one pixel inside its top-left
			// corner.
			this.label1.Top = this.myTextBox1.Top + 1 ;
			this.label1.Left = this.myTextBox1.Left + 1 ;
		}
		/// <summary>
		/// 帮助按钮单击事件
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void Help_Button_Click(object sender, System.EventArgs e)
		{
			// Checked here because F2 reaches this method directly, not only through a click on
			// the visible button.
			if(!Help_Button.Visible)   return ;
			if(this.ReadOnly)   return       ;			
			//先触发 从事件
			if(this.HelpButtonClick != null)
				this.HelpButtonClick(this,e) ;
			//判断 日期 还是 参照查询
            if (DataType == 3)
            {
                ZENLEREX.Win.Consult.DateForm dateDataForm = new DateForm();
                try
                {
                    // The current text seeds the picker; text that cannot be parsed as a date,
                    // such as "null", is ignored and the picker keeps its own initial date.
                    DateTime dateTime = DateTime.Parse(this.Text);
                    dateDataForm.SelectionDate = dateTime;
                }
                catch
                { }
                dateDataForm.ShowDialog();
                if (dateDataForm.SelectionOk)
                    this.myTextBox1.baseTextBox1.Text = dateDataForm.SelectionDate.ToString("yyyy-MM-dd");
                this.myTextBox1.Focus();
            }
            else if (ConsultCode.Trim() != "")
            {
                //参照前
                if (this.ConsultParameter != null)
                {
                    // Parameters from the previous lookup are dropped, so each lookup starts from
                    // whatever BeforeShowConsult supplies.
                    this.ConsultParameter.Dispose();
                    this.ConsultParameter = null;
                }
                //从事件
                if (this.BeforeShowConsult != null)
                    this.BeforeShowConsult(this, e);

                ZENLEREX.Win.Consult.DataConsult dataConsult = new ZENLEREX.Win.Consult.DataConsult();
                dataConsult.ConsultCode = this.ConsultCode.Trim();
                // The current text is passed as the starting filter for the lookup.
                dataConsult.ConditionValue = this.myTextBox1.baseTextBox1.Text;

                DecomposeObjectName decomposeControl = new DecomposeObjectName();
                System.Collections.Hashtable decomposeResult = decomposeControl.Execute(ConsultSql);
                if (decomposeResult.Count > 0)
                {
                    if (ConsultParameter == null)
                        ConsultParameter = new ConsultQueryParameter();
                    // DecomposeObjectName's result is read by integer keys 0 to Count-1; each name
                    // that matches a control on the parent form adds one Name/Value row.
                    for (int i = 0; i < decomposeResult.Count; i++)
                    {
                        string columnName = decomposeResult[i].ToString().Trim();
                        Control cControl = CommonFunction.FindControl(this.ParentForm, columnName);
                        if (cControl != null)
                        {
                            DataRow newRow = this.ConsultParameter.NewRow();
                            // Combo boxes contribute their SelectedValue rather than their display
                            // text; all other controls give their Text.
                            if (cControl.GetType() == new InputComboBox().GetType())
                            {
                                InputComboBox combobox = (InputComboBox)cControl;
                                newRow["Name"] = columnName;
                                newRow["Value"] = combobox.SelectedValue;
                            }
                            else
                            {
                                newRow["Name"] = columnName;
                                newRow["Value"] = cControl.Text;
                            }
                            this.ConsultParameter.Rows.Add(newRow);
                        }
                    }
                }
                dataConsult.QueryParameter = ConsultParameter;
                dataConsult.Show();
                // A blank return value leaves the text and ReturnName unchanged.
                if (dataConsult.ReturnValue.Trim() != "")
                {
                    this.myTextBox1.baseTextBox1.Text = dataConsult.ReturnValue.Trim();
                    //2007-11-10
                    if (dataConsult.ReturnName != "")
                    {
                        _ReturnName = dataConsult.ReturnName;
                        string nameColumn = string.Empty;
                        // Finds a companion name control by swapping the suffix of this control's
                        // Name; for example CustomerCode gives CustomerName and DeptID gives
                        // DeptName.
                        if (base.Name.EndsWith("Code"))
                            nameColumn = base.Name.Substring(0, base.Name.Length - 4) + "Name";
                        else if (base.Name.EndsWith("ID"))
                            nameColumn = base.Name.Substring(0, base.Name.Length - 2) + "Name";
                        else if (base.Name.EndsWith("Id"))
                            nameColumn = base.Name.Substring(0, base.Name.Length - 2) + "Name";
                        if (nameColumn != string.Empty)
                        {
                            Control nameControl = ZENLEREX.Win.Common.CommonFunction.FindControl(this.ParentForm, nameColumn);
                            // The name is written only if the companion is also exactly a
                            // MyInputText.
                            if (nameControl != null && nameControl.GetType() == this.GetType())
                                nameControl.Text = _ReturnName;
                        }
                    }
                }
                this.myTextBox1.Focus();
            }
		}

		private void MyInputText_Leave(object sender, System.EventArgs e)
		{
			// Leaving without an edit does nothing, not even TextChangedLeave.
			if(!this.bTextChanged)
				return ;
			this.bTextChanged = false ;
			this._ValidityValue = string.Empty ;
            // Formats the text as the inner box would on losing focus, before it is read for the
            // request.
            this.myTextBox1.baseTextBox1.MyTextBox_LostFocus(this.myTextBox1, null);
			try
			{
				//有效性判断
				if(ValidityCheckCode.Trim() != "")
				{
					//从事件
					if(this.BeforeValidityCheck!=null)
						this.BeforeValidityCheck(this,e);
					//判断
					DataTable judgeData = new DataTable("InOperation");
					judgeData.Columns.Add(new DataColumn("ObjectCode"));
					judgeData.Columns.Add(new DataColumn("JudgeCode"));
					DataRow row0 = judgeData.NewRow() ;
					row0["ObjectCode"] = "ValidityCheck" ;
					row0["JudgeCode"] = this.ValidityCheckCode ;
					judgeData.Rows.Add(row0) ;
					//参数
					DataTable parameter = new ConsultQueryParameter();
					if(this.ValidityCheckParameter != null)
						parameter = this.ValidityCheckParameter.Copy() ;
					DataRow paramRow = parameter.NewRow() ;
					paramRow["Name"] = "Code" ;
					// The value under test goes in as "Code"; because TextBoxText is used, a blank
					// box may be sent as "null" or "0".
					paramRow["Value"] = this.TextBoxText.Trim();
					parameter.Rows.Add(paramRow);
					DecomposeObjectName decomposeObjectName = new DecomposeObjectName();
					System.Collections.Hashtable decomposeResult = decomposeObjectName.Execute(this.ValidityCheckSql);
					if(decomposeResult.Count > 0)
					{
						for(int i=0;i<decomposeResult.Count;i++)
						{
							string columnName = decomposeResult[i].ToString().Trim();
							Control cControl = CommonFunction.FindControl(this.ParentForm,columnName);
							if(cControl != null)
							{
								DataRow newRow = parameter.NewRow() ;
								if(cControl.GetType() == new InputComboBox().GetType())
								{
									InputComboBox combobox = (InputComboBox)cControl ;
									newRow["Name"] = columnName ;
									newRow["Value"] = combobox.SelectedValue ;
								}
								else
								{
									newRow["Name"] = columnName ;
									newRow["Value"] = cControl.Text ;
								}
								parameter.Rows.Add(newRow);
							}
						}
					}
					//数据集
					DataSet dataSet = new DataSet();
					//添加数据
					dataSet.Tables.Add(judgeData);
					dataSet.Tables.Add(parameter);
					//返回
					DataSet returnData ;
					// A true result means the check passed; the reply's JudgeData row is then
					// copied into the controls listed in System_JudgeReturnObject.
					if(ZENLEREX.Win.Common.StaticVariable.sZENLEREXWebService.Execute(dataSet,out returnData))
					{
						DataView sourceData = returnData.Tables["JudgeData"].DefaultView ;
						DataView fieldData = returnData.Tables["System_JudgeReturnObject"].DefaultView ;
						for(int i=0;i<fieldData.Count;i++)
						{
							string controlName = fieldData[i]["ObjectName"].ToString().Trim();
							string dataField = fieldData[i]["DataField"].ToString().Trim();
							Control control = CommonFunction.FindControl(this.ParentForm,controlName);
                            // Each listed control is filled from column DataField of the first
                            // JudgeData row; a DataField of "null" clears it instead.
                            if (control.GetType() == new MyInputText().GetType())
                            {
                                MyInputText myInputTextBox = (MyInputText)control;
                                if (dataField == "null")
                                    myInputTextBox.TextBoxText = "";
                                else
                                    myInputTextBox.TextBoxText = sourceData[0][dataField].ToString().Trim();
                            }
                            else
                            {
                                // For combo boxes, "null" selects the first item when there is
                                // one, and any other field sets SelectedValue.
                                if (control.GetType() == new InputComboBox().GetType())
                                {
                                    InputComboBox myInputTextBox = (InputComboBox)control;
                                    if (dataField == "null")
                                    {
                                        //第一条
                                        if (myInputTextBox.Items.Count > 0)
                                            myInputTextBox.SelectedIndex = 0;
                                    }
                                    else
                                        myInputTextBox.SelectedValue = sourceData[0][dataField].ToString().Trim();
                                }
                                // Other non-MyInputText controls, but not combo boxes, get Text
                                // assigned.
                                else if (dataField == "null")
                                    control.Text = "";
                                else
                                    control.Text = sourceData[0][dataField].ToString().Trim();
                            }
                            
						}
					}
					else
					{
						// JudgeDataError means the value matched nothing: the listed controls are
						// cleared and the message is kept without a message box.
						if(returnData.Tables["Exception"].Rows[0]["Code"].ToString().Trim() == "JudgeDataError")
						{
							//清空数据
							bool tempBool = false ;
							// Decided before the clearing loop, which may clear this same control;
							// a blank or "null" entry is not reported as invalid.
							if(this.Text.Trim() != "" && this.Text.Trim() != "null")
								tempBool = true ;
							DataView fieldData = returnData.Tables["System_JudgeReturnObject"].DefaultView ;
							for(int i=0;i<fieldData.Count;i++)
							{
								string controlName = fieldData[i]["ObjectName"].ToString().Trim();
								Control control = CommonFunction.FindControl(this.ParentForm,controlName);
                                if (control.GetType() == new MyInputText().GetType())
                                {
                                    MyInputText myInputTextBox = (MyInputText)control;
                                    myInputTextBox.TextBoxText = "";
                                }
                                else
                                    control.Text = "";
							}
							string errorMessage = returnData.Tables["Exception"].Rows[0]["Message"].ToString();
							if(tempBool)
								this._ValidityValue = errorMessage ;
						}
						else
						{
							string errorMessage = returnData.Tables["Exception"].Rows[0]["Message"].ToString();
							this._ValidityValue = errorMessage ;
							MessageBox.Show(errorMessage,"",MessageBoxButtons.OK,MessageBoxIcon.Error);
						}
					}
					dataSet.Dispose();
				}
			}
			catch(Exception err)
			{
				// Exceptions, such as a reply missing an expected table, are shown in a message
				// box, and TextChangedLeave is still raised afterwards.
				MessageBox.Show(err.Message,"Error",MessageBoxButtons.OK,MessageBoxIcon.Error);
			}
			//从事件
			if(this.TextChangedLeave!=null)
				this.TextChangedLeave(this,e);
		}

		private void MyInputText_Enter(object sender, System.EventArgs e)
		{
            // Applies the inner box's entering behaviour that the constructor detached from its
            // own Enter event, then moves focus into it.
            this.myTextBox1.baseTextBox1.MyTextBox_GotFocus(this.myTextBox1, null);
			this.myTextBox1.Focus();
		}

		private void myTextBox1_TextChanged(object sender, EventArgs e)
		{
			// Changes made while read-only, including those made through ReadOnly state, do not
			// trigger validation on leave.
			if(!this.ReadOnly)
				bTextChanged = true  ;
		}
		private bool _ShowDefaultValue=false ;
		#endregion	
		#region 其它函数
		/// <summary>
		/// 恢复默认值
		/// </summary>
		public void ResumeDefaultValue() 
		{
            // NewDateTime applies only to date-type controls; other keywords map to session values
            // held in StaticVariable, and any other text is used as a literal value.
            if (this.DataType == 3 
                && this.DefaultValue.Trim() == "NewDateTime")
                this.myTextBox1.baseTextBox1.Text 
                    = ZENLEREX.Win.Common.StaticVariable.NewDateTime.ToString("yyyy-MM-dd");
            else if (this.DefaultValue.Trim() == "OperationUserCode")
                this.myTextBox1.baseTextBox1.Text = ZENLEREX.Win.Common.StaticVariable.OperationUserCode;
            else if (this.DefaultValue.Trim() == "OperationUserName")
                this.myTextBox1.baseTextBox1.Text = ZENLEREX.Win.Common.StaticVariable.OperationUserName;
            else if (this.DefaultValue.Trim() == "OperationCompanyID")
                this.myTextBox1.baseTextBox1.Text = ZENLEREX.Win.Common.StaticVariable.OperationCompanyID;
            else if (this.DefaultValue.Trim() == "OperationCompanyName")
                this.myTextBox1.baseTextBox1.Text = ZENLEREX.Win.Common.StaticVariable.OperationCompanyName;
            else if (this.DefaultValue.Trim() == "DefaultForeignCurr")
                this.myTextBox1.baseTextBox1.Text = ZENLEREX.Win.Common.StaticVariable.ForeignCurrCode;
            else if (this.DefaultValue.Trim() == "DefaultForeignCurrName")
                this.myTextBox1.baseTextBox1.Text = ZENLEREX.Win.Common.StaticVariable.ForeignCurrName;
            else
                this.TextBoxText = this.DefaultValue;
        }
		#endregion
	}
}
