using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using ZENLEREX.Win.UserControl;

namespace ZENLEREX.Win.UserControl
{
    /// <summary>
    /// Extends the standard text box so one control can act as a text, integer, decimal, date or
    /// ASCII-only field. DataType picks which rules the handlers apply. KeyPress filters characters
    /// as they are typed, TextChanged cuts integer and decimal text to the digit limits, Leave
    /// parses and normalizes the value and applies the limits, and Enter strips decimal formatting
    /// so the value can be edited.
    /// </summary>
    public class BaseTextBox : TextBox
    {
        /// <summary>
        /// Nothing is ever added to this container in the shown code, so Dispose only releases it
        /// if it has been set.
        /// </summary>
        private System.ComponentModel.Container components = null;
        private string _LabelText = string.Empty;
        private string _MoveFocus = string.Empty;
        /// <summary>
        /// Holds 0 to 4, matching the codes in the DataType description; the setter keeps it in
        /// that range.
        /// </summary>
        private int _DataType = 0;
        /// <summary>
        /// Used by the decimal type both when cutting digits as text changes and as the number of
        /// places in the formats applied on Enter and Leave.
        /// </summary>
        private int _DecimalLength = 4;
        /// <summary>
        /// Maximum digits before the decimal point for the integer and decimal types; TextChanged
        /// enforces it.
        /// </summary>
        private int _IntLength = 7;
        private bool _Positive = true;
        private bool _InputAllChar = false;
        /// <summary>
        /// Limit modes 0 to 2; the limit values below are checked on Leave only when the matching
        /// mode is not 0.
        /// </summary>
        private int _MaxLimit = 0;
        private int _MinLimit = 0;
        private decimal _MaxValue = 0;
        private decimal _MinValue = 0;
        private bool _ZeroClear = true;
        /// <summary>
        /// Character code 39 is the apostrophe; when this is false, apostrophes are blocked for the
        /// text and ASCII types.
        /// </summary>
        private bool _Allow39 = false;
        /// <summary>
        /// When true, decimal values are written back with culture group separators using the "N"
        /// format.
        /// </summary>
        private bool _ShowKilobit = false;

        public BaseTextBox()
        {
            // 该调用是 Windows 窗体设计器所必需的。
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Called once from the constructor, so every instance handles these four events; LostFocus
        /// and GotFocus are attached to Leave and Enter.
        /// </summary>
        private void InitializeComponent()
        {
            this.Leave += new System.EventHandler(this.MyTextBox_LostFocus);
            this.Enter += new System.EventHandler(this.MyTextBox_GotFocus);
            this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.MyTextBox_KeyPress);
            this.TextChanged += new System.EventHandler(this.MyTextBox_TextChanged);
        }

        [Description("为零时清空")]
        [CategoryAttribute("新增")]
        public bool ZeroClear
        {
            set
            {
                this._ZeroClear = value;
            }
            get
            {
                return this._ZeroClear;
            }
        }

        [Description("数据类型: 0-字符型、1-整型、2-小数型、3-日期、4-数字和字母")]
        [CategoryAttribute("新增")]
        public int DataType
        {
            // Any value outside 0 to 4 becomes 0 instead of the nearest valid code, so setting 7
            // makes a plain text box.
            set
            {
                if (value > 4)
                {
                    this._DataType = 0;
                }
                else if (value < 0)
                {
                    this._DataType = 0;
                }
                else
                {
                    this._DataType = value;
                }
            }
            get
            {
                return this._DataType;
            }
        }

        [Description("正负")]
        [CategoryAttribute("新增")]
        public bool Positive
        {
            set { this._Positive = value; }
            get { return this._Positive; }
        }

        [Description("输入全部字符")]
        [CategoryAttribute("新增")]
        public bool InputAllChar
        {
            set { this._InputAllChar = value; }
            get { return this._InputAllChar; }
        }

        [Description("小数位数,当数据类型为小数型此属性有效")]
        [CategoryAttribute("新增")]
        public int DecimalLength
        {
            // Values outside 0 to 10 are reset to 0, not clamped, so setting 12 gives zero decimal
            // places.
            set
            {
                if (value < 0)
                {
                    this._DecimalLength = 0;
                }
                else if (value > 10)
                {
                    this._DecimalLength = 0;
                }
                else
                {
                    this._DecimalLength = value;
                }
            }
            get { return this._DecimalLength; }
        }

        [Description("整数位数,当数据类型为小数型此属性有效")]
        [CategoryAttribute("新增")]
        public int IntLength
        {
            // Values outside 1 to 15 reset to 1, so setting 20 leaves room for a single integer
            // digit.
            set
            {
                if (value < 1)
                {
                    this._IntLength = 1;
                }
                else if (value > 15)
                {
                    this._IntLength = 1;
                }
                else
                {
                    this._IntLength = value;
                }
            }
            get { return this._IntLength; }
        }

        [Description("最大值限制类型（0-无限制 1-小于 2-小于等于）")]
        [CategoryAttribute("新增")]
        public int MaxLimit
        {
            // Unlike the length properties this one clamps: -1 becomes 0 and 5 becomes 2.
            set
            {
                if (value < 0)
                {
                    this._MaxLimit = 0;
                }
                else if (value > 2)
                {
                    this._MaxLimit = 2;
                }
                else
                {
                    this._MaxLimit = value;
                }
            }
            get { return this._MaxLimit; }
        }

        [Description("限制最大值")]
        [CategoryAttribute("新增")]
        public decimal MaxValue
        {
            set { this._MaxValue = value; }
            get { return this._MaxValue; }
        }

        [Description("最小值限制类型（0-无限制 1-小于 2-大于等于）")]
        [CategoryAttribute("新增")]
        public int MinLimit
        {
            // Clamped the same way as MaxLimit; in LostFocus, 1 clears values below MinValue and 2
            // replaces values at or below it with MinValue.
            set
            {
                if (value < 0)
                {
                    this._MinLimit = 0;
                }
                else if (value > 2)
                {
                    this._MinLimit = 2;
                }
                else
                {
                    this._MinLimit = value;
                }
            }
            get { return this._MinLimit; }
        }

        [Description("限制最小值")]
        [CategoryAttribute("新增")]
        public decimal MinValue
        {
            set { this._MinValue = value; }
            get { return this._MinValue; }
        }

        public bool Allow39
        {
            get { return this._Allow39; }
            set { this._Allow39 = value; }
        }

        [Description("是否启用千分符")]
        [CategoryAttribute("新增")]
        public bool ShowKilobit
        {
            get { return this._ShowKilobit; }
            set { this._ShowKilobit = value; }
        }

        /// <summary>
        /// Setting e.Handled to true drops the typed character. Codes 48 to 57 are the digits 0 to
        /// 9, and backspace and Enter always get through for the numeric and date types.
        /// </summary>
        private void MyTextBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            #region 输入数据合法性验证
            int charCode = System.Convert.ToInt32(e.KeyChar);
            switch (this._DataType)
            {
                case 0:
                    // Plain text blocks only the apostrophe, and only when neither InputAllChar
                    // nor Allow39 is set.
                    if (!this._InputAllChar && charCode == 39 && !this._Allow39)
                    {
                        e.Handled = true;
                    }
                    break;
                case 1:
                    if (this._Positive)
                    {
                        if (charCode < 48 || charCode > 57)
                        {
                            switch (charCode)
                            {
                                case 8:			//退格
                                case 13:		//回车
                                    break;
                                default:
                                    e.Handled = true;
                                    break;
                            }
                        }
                    }
                    else
                    {
                        if (charCode < 48 || charCode > 57)
                        {
                            switch (charCode)
                            {
                                case 8:			//退格
                                case 13:		//回车
                                    break;
                                default:
                                    // A minus is accepted only if the text has no '-' yet; its
                                    // position is not checked here, and TextChanged treats only a
                                    // '-' in first position as a sign.
                                    if (this.Text.IndexOf('-') != -1 || charCode != 45)
                                    {
                                        e.Handled = true;
                                    }
                                    break;
                            }
                        }
                    }
                    break;
                case 2:
                    if (this._Positive)
                    {
                        if (charCode < 48 || charCode > 57)
                        {
                            switch (charCode)
                            {
                                case 8:			//退格
                                case 13:		//回车
                                    break;
                                default:
                                    // At most one '.' may be typed; any other non-digit is
                                    // dropped.
                                    if (this.Text.IndexOf('.') != -1 || charCode != 46)
                                    {
                                        e.Handled = true;
                                    }
                                    break;
                            }
                        }

                    }
                    else
                    {
                        if (charCode < 48 || charCode > 57)
                        {
                            switch (charCode)
                            {
                                case 8:			//退格
                                case 13:		//回车
                                    break;
                                default:
                                    if (this.Text.IndexOf('.') != -1 || charCode != 46)
                                    {
                                        // The character passes if it is a '.' while none is
                                        // present, or a '-' while none is present; anything else
                                        // falls through both tests and is dropped.
                                        if (this.Text.IndexOf('-') != -1 || charCode != 45)
                                        {
                                            e.Handled = true;
                                        }
                                    }
                                    break;
                            }
                        }
                    }
                    break;
                case 3:
                    // Dates accept only digits and '-', so typed dates use dashes and Leave parses
                    // them.
                    if (charCode < 48 || charCode > 57)
                    {
                        switch (charCode)
                        {
                            case 8:			//退格
                            case 13:		//回车
                            case 45:		//减号
                                break;
                            default:
                                e.Handled = true;
                                break;
                        }
                    }
                    break;
                case 4:
                    // Only the apostrophe is blocked at the key stage; other non-ASCII characters
                    // are removed later in TextChanged.
                    if (charCode == 39 && !this._Allow39)
                    {
                        e.Handled = true;
                    }
                    break;
            }
            #endregion
        }

        /// <summary>
        /// Blank or whitespace-only text is left as is. Any parse or conversion error in the switch
        /// reaches the catch, which clears the box, so invalid input never stays after Leave.
        /// </summary>
        public void MyTextBox_LostFocus(object sender, EventArgs e)
        {
            if (this.Text.Trim() == "")
            {
                return;
            }
            else
            {
                try
                {
                    switch (this._DataType)
                    {
                        case 0:
                            if (!this._InputAllChar && !this._Allow39)
                            {
                                // Removes apostrophes that came in by paste, which KeyPress cannot
                                // see.
                                this.Text = this.Text.Replace("'", "");
                            }
                            break;
                        case 1:
                            // Throws for text that is not a whole number, such as "1.5", sending
                            // control to the catch and clearing the box.
                            long.Parse(this.Text);
                            // Both "0" and "-0" parse to zero and clear the box when ZeroClear is
                            // true.
                            if (this.ZeroClear && long.Parse(this.Text) == 0)
                            {
                                base.Clear();
                                return;
                            }
                            if (this.MaxLimit != 0)
                            {
                                // Convert.ToInt64 rounds MaxValue to the nearest integer with
                                // banker's rounding, so a decimal limit such as 2.5 compares as 2.
                                if (this.MaxLimit == 1 && System.Convert.ToInt64(this.MaxValue) < System.Convert.ToInt64(this.Text))
                                {
                                    this.Text = "";
                                }
                                if (this.MaxLimit == 2 && System.Convert.ToInt64(this.MaxValue) <= System.Convert.ToInt64(this.Text))
                                {
                                    this.Text = System.Convert.ToInt64(this.MaxValue).ToString();
                                }
                            }
                            if (this.MinLimit != 0)
                            {
                                // If a max check emptied the text, Convert.ToInt64("") throws here
                                // and the catch clears the box.
                                if (this.MinLimit == 1 && System.Convert.ToInt64(this.MinValue) > System.Convert.ToInt64(this.Text))
                                {
                                    this.Text = "";
                                }
                                // Example with MinValue 10 and text "5": mode 2 writes "10"; text
                                // equal to the minimum is rewritten to the same number.
                                if (this.MinLimit == 2 && System.Convert.ToInt64(this.MinValue) >= System.Convert.ToInt64(this.Text))
                                {
                                    this.Text = System.Convert.ToInt64(this.MinValue).ToString();
                                }
                            }
                            // Converts the final text once more; the result is discarded, so this
                            // only makes an emptied value fall into the catch.
                            System.Convert.ToInt64(this.Text);
                            break;
                        case 2:
                            // decimal.Parse uses the current culture and accepts group separators,
                            // so text already shown with ShowKilobit parses again.
                            Decimal num = decimal.Parse(this.Text);
                            if (this.ZeroClear && num == 0)
                            {
                                base.Clear();
                                return;
                            }
                            if (this.MaxLimit != 0)
                            {
                                if (this.MaxLimit == 1 && this.MaxValue < num)
                                {
                                    this.Text = "";
                                }
                                if (this.MaxLimit == 2 && this.MaxValue <= num)
                                {
                                    // The replacement keeps group separators when ShowKilobit is
                                    // on; the re-parse below accepts them.
                                    this.Text = this.ShowKilobit ? this.MaxValue.ToString("N") : this.MaxValue.ToString();
                                }
                            }
                            if (this.MinLimit != 0)
                            {
                                if (this.MinLimit == 1 && this.MinValue > num)
                                {
                                    this.Text = "";
                                }
                                if (this.MinLimit == 2 && this.MinValue >= num)
                                {
                                    this.Text = this.ShowKilobit ? this.MinValue.ToString("N") : this.MinValue.ToString();
                                }
                            }
                            // Re-reads the text after any limit rewrite; if a limit emptied it,
                            // parsing throws and the catch clears the box.
                            num = decimal.Parse(this.Text);
                            // With DecimalLength 2 the pattern is "#0.00", so 3.456 is shown as
                            // "3.46" and 5 as "5.00".
                            string strFormat = "#0." + new string('0', this.DecimalLength);
                            // With ShowKilobit the value is rounded first, then shown with "N",
                            // which uses the current culture's separators and DecimalLength
                            // decimal places.
                            this.Text = this.ShowKilobit ? decimal.Parse(num.ToString(strFormat)).ToString("N" + this.DecimalLength) : num.ToString(strFormat);
                            break;
                        case 3:
                            // Parses with the current culture; dates outside the two bounds are
                            // cleared, others are rewritten as year-month-day with any time part
                            // dropped.
                            DateTime time = DateTime.Parse(this.Text);
                            if (time < DateTime.Parse("1754-1-1") || time > DateTime.Parse("9000-1-1"))
                                this.Text = "";
                            else
                            this.Text = time.ToString("yyyy-MM-dd");
                            break;
                        case 4:
                            // Apostrophes are stripped unless Allow39 is set; InputAllChar has no
                            // effect on this type.
                            if (!this._Allow39)
                            {
                                this.Text = this.Text.Replace("'", "");
                            }
                            break;
                    }
                }
                catch
                {
                    base.Clear();
                }
            }
        }

        /// <summary>
        /// Read-only boxes and blank text are left untouched, and only the decimal type is
        /// rewritten on entry.
        /// </summary>
        public void MyTextBox_GotFocus(object sender, EventArgs e)
        {
            if (this.Text.Trim() == "")
            {
                return;
            }
            if (this.ReadOnly)
            {
                return;
            }
            if (this._DataType == 2)
            {
                try
                {
                    // On entry, decimals lose trailing zeros and separators for editing. With
                    // DecimalLength 4, "1,234.5000" becomes "1234.5". Zero stays "0" under the
                    // "0." pattern.
                    this.Text = decimal.Parse(this.Text).ToString("0." + new string('#', this.DecimalLength));
                }
                catch
                {
                    base.Clear();
                }
            }

        }

        /// <summary>
        /// The empty catch at the end swallows any error, so editing never throws from this handler
        /// and the text is simply left as it was.
        /// </summary>
        private void MyTextBox_TextChanged(object sender, EventArgs e)
        {

            try
            {

                if (this._DataType == 2 || this._DataType == 1)
                {
                    string strIN;
                    bool blnHaveNeg = false;
                    // Only a '-' in first position counts as a sign; it is set aside so the digit
                    // limits apply to the digits alone, then put back.
                    if (this.Text.IndexOf('-') == 0)
                    {
                        strIN = this.Text.Remove(0, 1);
                        blnHaveNeg = true;
                    }
                    else
                    {
                        // Without a leading sign the text is trimmed of surrounding spaces before
                        // the limits are applied.
                        strIN = this.Text.Trim();
                        blnHaveNeg = false;
                    }
                    int intStart = this.SelectionStart;
                    int intPoint = strIN.IndexOf('.');
                    // When the text contains group separators, the integer-digit limit is skipped,
                    // since the separators would be counted as digits.
                    bool blnGrouped = this.ShowKilobit && strIN.IndexOf(System.Globalization.NumberFormatInfo.CurrentInfo.NumberGroupSeparator) != -1;
                    if (intPoint != -1)
                    {
                        if (strIN.Length - intPoint > (this.DecimalLength + 1))
                        {
                            // Example with DecimalLength 2 and "12.3456": the point is at 2 and
                            // the length is 7, so Remove(5, 2) leaves "12.34".
                            strIN = strIN.Remove(intPoint + this.DecimalLength + 1, strIN.Length - (intPoint + this.DecimalLength) - 1);
                        }
                        if (intPoint > this.IntLength && !blnGrouped)
                        {
                            // Example with IntLength 3 and "12345.6": the point is at 5, so
                            // Remove(3, 2) keeps the leading digits and gives "123.6".
                            strIN = strIN.Remove(this.IntLength, intPoint - this.IntLength);
                        }
                    }
                    else if (strIN.Trim().Length > this.IntLength && !blnGrouped)
                    {
                        // Without a point the excess is cut from the end: IntLength 7 turns
                        // "123456789" into "1234567".
                        strIN = strIN.Remove(this.IntLength, strIN.Trim().Length - this.IntLength);
                    }
                    if (blnHaveNeg)
                    {
                        this.Text = "-" + strIN;
                    }
                    else
                    {
                        this.Text = strIN;
                    }
                    // Assigning Text moves the caret, so the saved position is restored, or the
                    // caret goes to the end if the text became shorter than that position.
                    if (this.Text.Length < intStart || intStart == -1)
                    {
                        this.SelectionStart = this.Text.Length;
                    }
                    else
                    {
                        this.SelectionStart = intStart;
                    }
                }
                // The ASCII type keeps only characters with codes 1 to 126; for example "abé"
                // becomes "ab".
                if (this._DataType == 4)
                {
                    int iStart = this.SelectionStart;
                    // The loop reads this copy while strTemp is edited, so removals do not shift
                    // the indexes being checked.
                    char[] CNTX = this.Text.ToCharArray(0, this.Text.Length);
                    string strTemp = this.Text;
                    for (int i = 0; i < this.Text.Length; i++)
                    {
                        int charCode = System.Convert.ToInt32(CNTX[i]);
                        if (charCode >= 127 || charCode <= 0)
                        {
                            // Replace removes every occurrence of the character at once, so a
                            // repeated character is removed completely the first time it is met.
                            strTemp = strTemp.Replace(CNTX[i].ToString(), "");
                        }
                    }
                    this.Text = strTemp;
                    if (this.Text.Length < iStart || iStart == -1)
                    {
                        this.SelectionStart = this.Text.Length;
                    }
                    else
                    {
                        this.SelectionStart = iStart;
                    }
                }
            }
            catch
            {
            }
        }

    }
}
