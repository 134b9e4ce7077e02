/*
 * Wraps a NumericUpDown with designer-editable settings for field binding, default values,
 * operation state and Enter-key navigation. OperationState drives Enabled from the StateAdd and
 * StateUpdate flags, so set those flags before the state. Pressing Enter, or tabbing onto the
 * control while it is disabled or hidden outside state 3, moves focus to the control named by
 * MoveFocus. Leaving the control rounds the value and clamps it to the range.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace ZENLEREX.Win.UserControl
{
	public class HNumericUpDown : System.Windows.Forms.NumericUpDown
	{
		/// <summary> 
		/// 必需的设计器变量。
		/// </summary>
		private System.ComponentModel.Container components = null;

		private string _DefaultValue=string.Empty;
		private string _FieldName=string.Empty;
		private string _ReferenceFieldName=string.Empty;
		private string _MoveFocus=string.Empty;
		private bool _ReturnData=true;
		private bool _StateUpdate=false;
		private bool _StateAdd=false;
		private bool _CopyData=true;
		private int _OperationState = 0;
		private int _QueryConnectionType=0;

	
		public HNumericUpDown()
		{
			// 该调用是 Windows.Forms 窗体设计器所必需的。
			InitializeComponent();
		}

		/// <summary> 
		/// 清理所有正在使用的资源。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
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
			((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
			this.Size = new System.Drawing.Size(160, 21);
			this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.HNumericUpDown_KeyPress);
			this.Leave += new System.EventHandler(this.HNumericUpDown_Leave);
			((System.ComponentModel.ISupportInitialize)(this)).EndInit();

		}
		#endregion

		[Description("复制")]
		[Category("新增")]
		public bool CopyData
		{
			set
			{
				_CopyData=value;
			}
			get
			{
				return _CopyData;
			}
		}

		[Description("字段名")]
		[Category("新增")]
		public string FieldName
		{
			set
			{
				_FieldName=value;
			}
			get
			{
				return _FieldName;
			}
		}
		[Category("新增")]
		[Description("引用操作是对应名称字段")]
		public string ReferenceFieldName
		{
			set
			{
				_ReferenceFieldName=value;
			}
			get
			{
				return _ReferenceFieldName;
			}
		}

		[Description("数据集操作时返回数据")]
		[Category("新增")]
		public bool ReturnData
		{
			set
			{
				_ReturnData=value;
			}
			get
			{
				return _ReturnData;
			}
		}

		[Category("新增")]
		[Description("默认值")]
		public string DefaultValue
		{
			set
			{
				_DefaultValue=value;
			}
			get
			{
				return _DefaultValue;
			}
		}
	

		[Category("新增")]
		[Description("新增状态")]
		public bool StateAdd
		{
			set
			{
				_StateAdd=value;
			}
			get
			{
				return _StateAdd;
			}
		}

		[Description("修改状态")]
		[Category("新增")]
		public bool StateUpdate
		{
			set
			{
				_StateUpdate=value;
			}
			get
			{
				return _StateUpdate;
			}
		}

		/// <summary>
		/// Out-of-range input is clamped: -2 stores 0, and 7 stores 3 and disables the control.
		/// Setting exactly 0 returns early, so Enabled keeps its current value. A negative value
		/// also leaves Enabled alone, because the stored 0 matches no case.
		/// </summary>
		[Category("新增")]
		[Description("状态:0、无状态、1、增加 2、修改 3、浏览")]
		public int OperationState
		{
			set
			{
				if(value<0)
					_OperationState=0;
				if(value>3)
					_OperationState=3;
				if(value>=0&&value<=3)
					_OperationState=value;
				if(value==0)
					return;
				switch (_OperationState)
				{
					case 1:
						this.Enabled=!this.StateAdd;
						break;
					case 2:
						this.Enabled=!this.StateUpdate;
						break;
					case 3:
						this.Enabled=false;
						break;
				}
			}
			get
			{
				return _OperationState;
			}
		}

		[Category("新增")]
		[Description("单击Enter键，焦点改变到某控件的Name")]
		public string MoveFocus
		{
			set
			{
				_MoveFocus=value;
			}
			get
			{
				return _MoveFocus;
			}
		}

		[Description("查询关系类型：0、等于(=)1、大于等于(>=) 2、小于等于(>=)3、使用通配符 A*方式4、使用通配符 *A方式 5、使用通配符 *A*方式")]
		[Category("新增")]
		public int QueryConnectionType
		{
			set
			{
				_QueryConnectionType=value;
			}
			get
			{
				return _QueryConnectionType;
			}
		}

		/// <summary>
		/// A blank or whitespace DefaultValue restores Minimum. Otherwise DefaultValue must parse
		/// as an integer or int.Parse throws: "0" loads KjYear, and any other number, such as "1",
		/// loads Period. The loaded value must lie within Minimum and Maximum, since NumericUpDown
		/// rejects values outside that range.
		/// </summary>
		public void ResumeDefaultValue()
		{
			if(this.DefaultValue.Trim()=="")
			{
				this.Value=this.Minimum;
			}
			else
			{	//如果是会计年/期：取系统年、期
				if(int.Parse(this.DefaultValue)==0)  //年
				{
					this.Value = decimal.Parse(Common.StaticVariable.KjYear.ToString()); 
				}
				else
				{
					this.Value = decimal.Parse(Common.StaticVariable.Period.ToString());
				}
			}
		}

		/// <summary>
		/// Zero is skipped because it is already whole; the two comparisons afterwards hold the
		/// value between Minimum and Maximum.
		/// </summary>
		private void HNumericUpDown_Leave(object sender, System.EventArgs e)
		{
			// Format "0" rounds to a whole number, so 12.6 becomes 13 and 0.4 becomes 0.
			if(this.Value!=0)
				this.Value=decimal.Parse(this.Value.ToString("0"));
			if(this.Value<this.Minimum) this.Value=this.Minimum;
			if(this.Value>this.Maximum) this.Value=this.Maximum;
		}

		/// <summary>
		/// Tab navigation reaches the control through this override. When the control cannot take
		/// focus and is not in state 3, focus passes to the MoveFocus target instead.
		/// </summary>
		protected override void Select(bool directed, bool forward)
		{
			if((!this.Enabled) || (!this.Visible))
				if(this.OperationState != 3 )
				{

						MoveFocusOperation();
						return;

				}
			this.Focus();
		}

		/// <summary>
		/// Does nothing when MoveFocus is blank or names no control on the parent form.
		/// </summary>
		private void MoveFocusOperation()
		{
			if(MoveFocus.Trim()!="")
			{
				Control lm=Common.CommonFunction.FindControl(this.ParentForm,this.MoveFocus.Trim());

				if(lm!=null)
				{
					// A control on a hidden tab page cannot be selected, so its page is brought to
					// the front first.
					if(lm.Parent.GetType()==typeof(Crownwood.Magic.Controls.TabPage) )
					{
						Crownwood.Magic.Controls.TabPage tabpage=new Crownwood.Magic.Controls.TabPage();
						tabpage=(Crownwood.Magic.Controls.TabPage)lm.Parent;
						Crownwood.Magic.Controls.TabControl tabcontrol=(Crownwood.Magic.Controls.TabControl)tabpage.Parent;
						if(tabcontrol.SelectedTab!=tabpage)
							tabcontrol.SelectedTab=tabpage;
					}
					lm.Select();
				}

			}
		}

		private void HNumericUpDown_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			if(e.KeyChar=='\r')
			{
				MoveFocusOperation();
				// Marking the key handled stops the control from processing the Enter character
				// any further.
				e.Handled=true;
			}
		}
	}
}
