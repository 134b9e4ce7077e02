/*
 * Wraps one BaseTextBox in a white user control and draws a border around it. The inner box sits 3
 * pixels in from each edge. Almost every public property passes straight through to the inner box,
 * so that box holds the editing state. Only the border color and border style are stored here, and
 * setting either one repaints the control. Resize keeps the inner box fitted inside the margin,
 * and OnPaint draws the border over the whole client area.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace ZENLEREX.Win.UserControl
{
	/// <summary>
	/// MyTextBox 的摘要说明。
	/// </summary>
	public class MyTextBox : System.Windows.Forms.UserControl
	{
        /// <summary>
        /// The inner editor. It is public, so callers can reach it directly as well as through the
        /// pass-through properties below.
        /// </summary>
        public ZENLEREX.Win.UserControl.BaseTextBox baseTextBox1;
        /// <summary> 
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.Container components = null;
        /// <summary>
        /// Border color that OnPaint uses until BorderColor is set.
        /// </summary>
        private Color _BorderColor = Color.FromArgb(125, 147, 175);
        /// <summary>
        /// Solid by default, which gives a one-style outline when passed to
        /// ControlPaint.DrawBorder.
        /// </summary>
        private ButtonBorderStyle _BorderStyle = ButtonBorderStyle.Solid;

		public MyTextBox()
		{
			// 该调用是 Windows.Forms 窗体设计器所必需的。
			InitializeComponent();
		}
		/// <summary> 
		/// 清理所有正在使用的资源。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Managed components are released only on an explicit Dispose, not during
			// finalization.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region 组件设计器生成的代码
        /// <summary> 
        /// 设计器支持所需的方法 - 不要使用代码编辑器修改
        /// 此方法的内容。
        /// </summary>
		private void InitializeComponent()
		{
            this.baseTextBox1 = new ZENLEREX.Win.UserControl.BaseTextBox();
            this.SuspendLayout();
            // 
            // baseTextBox1
            // 
            this.baseTextBox1.AutoSize = false;
            this.baseTextBox1.BackColor = System.Drawing.Color.White;
            this.baseTextBox1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.baseTextBox1.DataType = 0;
            this.baseTextBox1.DecimalLength = 4;
            this.baseTextBox1.IntLength = 7;
            this.baseTextBox1.Location = new System.Drawing.Point(3, 3);
            this.baseTextBox1.MaxLimit = 0;
            this.baseTextBox1.MaxValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.baseTextBox1.MinLimit = 0;
            this.baseTextBox1.MinValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.baseTextBox1.Name = "baseTextBox1";
            this.baseTextBox1.Positive = true;
            this.baseTextBox1.Size = new System.Drawing.Size(94, 15);
            this.baseTextBox1.TabIndex = 0;
            this.baseTextBox1.Text = "";
            // 
            // MyTextBox
            // 
            this.BackColor = System.Drawing.Color.White;
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.baseTextBox1});
            this.Name = "MyTextBox";
            this.Size = new System.Drawing.Size(100, 21);
            this.Resize += new System.EventHandler(this.MyTextBox_Resize);
            this.ResumeLayout(false);

        }
		#endregion
        #region 数据属性
        /// <summary>
        /// 数据类型0-字符型、1-整型、2-小数型、3-日期、4-数字和字母
        /// </summary>
        [Category("新增"), Description("数据类型: 0-字符型、1-整型、2-小数型、3-日期、4-数字和字母")]
        public int DataType
        {
            // The getter and setter both go to baseTextBox1, so the value lives only in the inner
            // box. The other pass-through properties below follow the same pattern.
            set
            {
                this.baseTextBox1.DataType=value;
            }
            get
            {
                return (this.baseTextBox1.DataType);
            }
        }

        /// <summary>
        /// 是否有负数
        /// </summary>
        [Category("新增"), Description("正负")]
        public bool Positive
        {
            set
            {
                this.baseTextBox1.Positive=value;
            }
            get
            {
                return (this.baseTextBox1.Positive);
            }
        }

        /// <summary>
        /// 是否清空
        /// </summary>
        [Category("新增"), Description("为零时清空")]
        public bool ZeroClear
        {
            set
            {
                this.baseTextBox1.ZeroClear=value;
            }
            get
            {
                return (this.baseTextBox1.ZeroClear);
            }
        }
        /// <summary>
        /// 是否允许输入英文、数字等符号
        /// </summary>
        [Category("新增"), Description("输入全部字符")]
        public bool InputAllChar
        {
            set
            {
                this.baseTextBox1.InputAllChar=value;
            }
            get
            {
                return (this.baseTextBox1.InputAllChar);
            }
        }

        /// <summary>
        /// 小数位数
        /// </summary>
        [Category("新增"), Description("小数位数,当数据类型为小数型此属性有效")]
        public int DecimalLength
        {
            set
            {
                this.baseTextBox1.DecimalLength=value;
            }
            get
            {
                return (this.baseTextBox1.DecimalLength);
            }
        }

        /// <summary>
        /// 整数位数
        /// </summary>
        [Category("新增"), Description("整数位数,当数据类型为小数型此属性有效")]
        public int IntLength
        {
            set
            {
                this.baseTextBox1.IntLength=value;
            }
            get
            {
                return (this.baseTextBox1.IntLength);
            }
        }

        /// <summary>
        /// 小数允许的最大值限制类型（0无限制  1小于 2小于等于）
        /// </summary>
        [Category("新增"), Description("最大值限制类型（0-无限制 1-小于 2-小于等于）")]
        public int MaxLimit
        {
            set
            {
                this.baseTextBox1.MaxLimit=value;
            }
            get
            {
                return (this.baseTextBox1.MaxLimit);
            }
        }

        /// <summary>
        /// 小数允许的最大值
        /// </summary>
        [Category("新增"),Description("限制最大值")]
        public decimal MaxValue
        {
            set
            {
                this.baseTextBox1.MaxValue=value;
            }
            get
            {
                return (this.baseTextBox1.MaxValue);
            }
        }

        /// <summary>
        /// 小数允许的最小值限制类型（0无限制  1小于 2大于等于）
        /// </summary>
        [Category("新增"),Description("最小值限制类型（0-无限制 1-小于 2-大于等于）")]
        public int MinLimit
        {
            set
            {
                this.baseTextBox1.MinLimit=value;
            }
            get
            {
                return (this.baseTextBox1.MinLimit);
            }
        }

        /// <summary>
        /// 小数允许的最小值
        /// </summary>
        [Category("新增"), Description("限制最小值")]
        public decimal MinValue
        {
            set
            {
                this.baseTextBox1.MinValue=value;
            }
            get
            {
                return (this.baseTextBox1.MinValue);
            }
        }

        /// <summary>
        /// 是否只读
        /// </summary>
        [Category("新增"), Description("TextBox:是否只读")]
        public bool ReadOnly
        {
            set
            {
                this.baseTextBox1.ReadOnly=value;
            }
            get
            {
                return (this.baseTextBox1.ReadOnly);
            }
        }

        /// <summary>
        /// 编辑框最大字符输入长度
        /// </summary>
        [Category("新增"), Description("编辑框最大字符输入长度")]
        public int MaxLength
        {
            set
            {
                this.baseTextBox1.MaxLength=value;
            }
            get
            {
                return (this.baseTextBox1.MaxLength);
            }
        }

        /// <summary>
        /// 是否多行
        /// </summary>
        [Category("新增"),Description("是否多行")]
        public bool Multiline
        {
            set
            {
                this.baseTextBox1.Multiline=value;
                // Only turning Multiline on changes ScrollBars and AcceptsReturn. Turning it off
                // later leaves them as they were.
                if(value)
                {
                    // Both scroll bars plus AcceptsReturn let Enter start a new line instead of
                    // going to the form.
                    this.baseTextBox1.ScrollBars=System.Windows.Forms.ScrollBars.Both;
                    this.baseTextBox1.AcceptsReturn=true;
                }
            }
            get
            {
                return (this.baseTextBox1.Multiline);
            }
        }

        /// <summary>
        /// 边框颜色
        /// </summary>
        [Category("新增"),Description("边框颜色")]
        public Color BorderColor
        {
            set
            {
                this._BorderColor = value;
                // Refresh repaints at once, so OnPaint redraws the border with the new color.
                this.Refresh();
            }
            get
            {
                return (this._BorderColor);
            }
        }

        /// <summary>
        /// 边框样式
        /// </summary>
        [Category("新增"), Description("边框样式")]
        public ButtonBorderStyle BorderStyle
        {
            set
            {
                this._BorderStyle = value;
                // Repaints at once, so the new ButtonBorderStyle shows without waiting for another
                // paint.
                this.Refresh();
            }
            get
            {
                return (this._BorderStyle);
            }
        }

        /// <summary>
        /// 控件中的文本
        /// </summary>
        [Category("新增"), Description("TextBox:控件中包含的文本")]
        public string TextBoxText
        {
            set
            {
                // The text is written first, so the lost-focus handler below sees the new value.
                this.baseTextBox1.Text= value;
                // Calls the inner box's lost-focus handler with a null sender and null args.
                // Whatever that handler does when the user leaves the field also happens for text
                // set in code. The handler has to cope with null arguments when called this way.
                this.baseTextBox1.MyTextBox_LostFocus(null,null);
            }
            get
            {
                // Trim is used only for the emptiness test. For example, text "  " with DataType 2
                // returns "0", while with DataType 0 it returns "  " unchanged.
                if(this.baseTextBox1.Text.Trim()=="")
                {
                    // Types 1 and 2 are the numeric types in the DataType description. For these,
                    // a blank box reads as zero, so callers parsing the result always get a
                    // number.
                    if(this.DataType==1 || this.DataType==2)
                    {
                        return ("0");
                    }
                }
                
                // The returned text is untrimmed whenever it is not blank or the type is not
                // numeric.
                return (this.baseTextBox1.Text);
            }
        }

        /// <summary>
		/// 密码字符
		/// </summary>
        [Category("新增"),Description("密码字符")]
		public char PasswordChar
		{
			get
			{
				return (this.baseTextBox1.PasswordChar);
			}
			set
			{
				this.baseTextBox1.PasswordChar=value;
			}
        }
        #endregion

        /// <summary>
        ///改变大小 
        /// </summary>
        private void MyTextBox_Resize(object sender, System.EventArgs e)
        {
            // The 6 pixels subtracted here match the 3-pixel Location offset on each side. For
            // example, a 100x21 control gives a 94x15 inner box, the same size InitializeComponent
            // sets. A control smaller than 6 pixels in either direction would give a negative
            // size.
            this.baseTextBox1.Width=this.Width-6;
            this.baseTextBox1.Height=this.Height-6;
            // Forces a repaint so the border is redrawn at the new size.
            this.Refresh();
        }
        protected override void OnPaint(PaintEventArgs e)
        {
            // The rectangle covers the whole control, from 0,0 to Width by Height. DrawBorder
            // draws inside its edges, in the 3-pixel gap around baseTextBox1.
            Rectangle rec = new Rectangle(0, 0, this.Width, this.Height);
            ControlPaint.DrawBorder(e.Graphics, rec, this.BorderColor, this.BorderStyle);
        }
	}
}
