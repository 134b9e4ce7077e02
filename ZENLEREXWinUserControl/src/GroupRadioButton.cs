/*
 * Groups MyRadioButton children in a group box and treats the checked one as the group's value.
 * Reading value or GetItemText scans the children for the checked button, and setting value checks
 * each button whose value matches. Setting OperationState enables or disables the box according to
 * StateAdd and StateUpdate, so those flags must be set before the state. Select hands focus to the
 * checked button.
 */
using System.ComponentModel;
using System.Windows.Forms;
using Crownwood.Magic.Controls;


namespace ZENLEREX.Win.UserControl 
{
	public class GroupRadioButton : GroupBox
	{

		/// <summary> 
		/// 必需的设计器变量。
		/// </summary>
		private System.ComponentModel.Container components = null;

		#region 变量区域
		private int _OperationState = 0;
		private int _QueryConnectionType = 0;
		private string _FieldName = string.Empty;
		private string _DefaultValue = string.Empty;
		private string _value = string.Empty;
		private string _ReferenceFieldName = string.Empty;
		private bool _ReturnData = true;
		private bool _StateUpdate = false;
		private bool _StateAdd = false;
		private bool _CopyData = true;		
		#endregion
		public GroupRadioButton()
		{
			//
			// Windows 窗体设计器支持所必需的
			//
			InitializeComponent();
		}

		/// <summary> 
		/// 清理所有正在使用的资源。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region 代码
		private void InitializeComponent()
		{
		}

		[DescriptionAttribute("复制数据")]
		[CategoryAttribute("新增")]
		public bool CopyData
		{
			get
			{
				return this._CopyData;
			}
			set
			{
				this._CopyData = value;
			}
		}

		[DescriptionAttribute("值")]
		[CategoryAttribute("新增")]
		public string value
		{
			get
			{
				// With no children the stored string is returned. Once children exist, _value is
				// ignored, and a group with nothing checked reads as an empty string.
				if (this.Controls.Count == 0)
					return this._value;
				else
				{
					MyRadioButton _MyRadioButton = new MyRadioButton();
					int _ControlCount = this.Controls.Count;
					for (int i = 0; i < _ControlCount; i++)
					{
						// This is an exact type match, so controls of any other type, including
						// classes derived from MyRadioButton, are skipped.
						if ( this.Controls[i].GetType() == _MyRadioButton.GetType() )
						{
							_MyRadioButton = (MyRadioButton)this.Controls[i];
							if (_MyRadioButton.Checked)
								return _MyRadioButton.value;
						}
					}

					_MyRadioButton = null;
					return string.Empty;
				}
			}

			set
			{
				// The value is stored first so it is kept while there are no children yet, which
				// is the only case in which the getter returns it.
				this._value = value;

				MyRadioButton _MyRadioButton = new MyRadioButton();
				int _ControlCount = this.Controls.Count;
				for (int i = 0; i < _ControlCount; i++)
				{
					if ( this.Controls[i].GetType() == _MyRadioButton.GetType() )
					{
						_MyRadioButton = (MyRadioButton)this.Controls[i];
						// Each button whose value equals the new one is checked and the rest are
						// unchecked. If the value matches no button, as with "9" against buttons
						// holding "1" and "2", every button ends up unchecked.
						if (_MyRadioButton.value == value.ToString())
							_MyRadioButton.Checked = true;
						else
							_MyRadioButton.Checked = false;
					}
				}

				_MyRadioButton = null;
			}
		}
		
		[CategoryAttribute("新增")]
		[DescriptionAttribute("字段名")]
		public string FieldName
		{
			get
			{
				return this._FieldName;
			}
			set
			{
				this._FieldName = value;
			}
		}

		[DescriptionAttribute("引用字段名")]
		[CategoryAttribute("新增")]
		public string ReferenceFieldName
		{
			get
			{
				return this._ReferenceFieldName;
			}
			set
			{
				this._ReferenceFieldName = value;
			}
		}
		
		[CategoryAttribute("新增")]
		[DescriptionAttribute("数据集操作时返回数据")]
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

		[CategoryAttribute("新增")]
		[DescriptionAttribute("新增状态")]
		public bool StateAdd
		{
			get
			{
				return this._StateAdd;
			}
			set
			{
				this._StateAdd = value;
			}
		}

		[CategoryAttribute("新增")]
		[DescriptionAttribute("修改状态")]
		public bool StateUpdate
		{
			get
			{
				return this._StateUpdate;
			}
			set
			{
				this._StateUpdate = value;
			}
		}
		
		[CategoryAttribute("新增")]
		[DescriptionAttribute("状态:0、无状态、1、增加 2、修改 3、浏览")]
		public int OperationState
		{
			get
			{
				return this._OperationState;
			}
			set
			{
				// The value is clamped to 0..3, so -2 is stored as 0 and 7 as 3. The return below
				// tests the raw argument, so only an explicit 0 skips the switch. A clamped -2
				// still reaches the switch, hits default, and leaves Enabled as it was.
				if (value < 0)
					this._OperationState = 0;
				if (value > 3)
					this._OperationState = 3;
				if (value >= 0 && value <= 3)
					this._OperationState = value;
				if ( value == 0 ) return;  // 无状态
				switch (_OperationState)
					{
						case 1:  
							// StateAdd and StateUpdate are read only at this moment, so changing
							// them later has no effect until OperationState is set again.
							this.Enabled = this.StateAdd ? true : false; break;
						case 2: 
							this.Enabled = this.StateUpdate ? true : false; break;
						case 3:
							this.Enabled = false; break;
						default:
							break;
				}
			}
		}

		[CategoryAttribute("新增")]
		[DescriptionAttribute("默认值")]
		public string DefaultValue
		{
			get
			{
				return this._DefaultValue;
			}
			set
			{
				this._DefaultValue = value;
			}
		}

		[CategoryAttribute("新增")]
		[DescriptionAttribute("查询关系类型：0、等于(=)1、大于等于(>=) 2、小于等于(>=)3、使用通配符 A"
			+ "*方式4、使用通配符 *A方式 5、使用通配符 *A*方式")]
		public int QueryConnectionType
		{
			get
			{
				return this._QueryConnectionType;
			}
			set
			{
				this._QueryConnectionType = value;
			}
		}
		
        /// <summary>
        /// Because this field is static, one flag is shared by every GroupRadioButton.
        /// </summary>
        public static bool bRadioButtonClick = false;

		
		public void ResumeDefaultValue()
		{
			// This goes through the value setter, so the matching button is checked as well as the
			// string being stored.
			this.value = this.DefaultValue;
		}

		/// <summary>
		/// Uses the same scan as the value getter but returns the checked button's caption instead
		/// of its value.
		/// </summary>
		public string GetItemText()
		{
			if (this.Controls.Count == 0)
				return this._value;
			else
			{
				MyRadioButton _MyRadioButton = new MyRadioButton();
				int _ControlCount = this.Controls.Count;
				for (int i = 0; i < _ControlCount; i++)
				{
					if ( this.Controls[i].GetType() == _MyRadioButton.GetType() )
					{
						_MyRadioButton = (MyRadioButton)this.Controls[i];
						if (_MyRadioButton.Checked)
							return _MyRadioButton.Text;
					}
				}

				_MyRadioButton = null;
				return string.Empty;
			}
		}

		protected override void Select(bool directed, bool forward)
		{
			MyRadioButton _MyRadioButton = new MyRadioButton();
			int _ControlCount = this.Controls.Count;
			for (int i = 0; i < _ControlCount; i++)
			{
				if ( this.Controls[i].GetType() == _MyRadioButton.GetType() )
				{
					_MyRadioButton = (MyRadioButton)this.Controls[i];
					if (_MyRadioButton.Checked)
					{
						_MyRadioButton.Select();
						_MyRadioButton = null;
						return;
					}
				}
			}

			// With no checked button, focus goes to the first child, whatever its type. An empty
			// box does nothing.
			if (_ControlCount > 0 )
				this.Controls[0].Select();
			_MyRadioButton = null;
		}
		#endregion


	}
}
