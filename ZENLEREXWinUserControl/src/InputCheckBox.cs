/*
 * A WinForms check box that holds binding settings (field name, default value, query relation
 * type) as designer properties, enables or disables itself from an operation state, and passes
 * focus to a named control when Enter is pressed. Setting OperationState changes Enabled according
 * to StateAdd and StateUpdate. Select and the KeyPress handler both go through MoveFocusOperation,
 * which looks up the target by name under the topmost ancestor that ParentForm finds.
 * ResumeDefaultValue turns the DefaultValue text into the Checked state.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;

namespace ZENLEREX.Win.UserControl
{
	/// <summary>
	/// InputCheckBox 的摘要说明。
	/// </summary>
	public class InputCheckBox : System.Windows.Forms.CheckBox
	{
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Holds 0 to 3 only, because the setter clamps out-of-range values.
		/// </summary>
		private int _OperationState = 0;
		private int _QueryConnectionType=0;
		private string _FieldName=string.Empty; 
		private string _DefaultValue=string.Empty;
		private string _MoveFocus=string.Empty;
		private string _ReferenceFieldName=string.Empty;
		private bool _ReturnData=true;
		private bool _StateUpdate=false;
		private bool _StateAdd=false ;
		private bool _CopyData=true;

		public InputCheckBox()
		{
			InitializeComponent();
		}

		/// 清理所有正在使用的资源。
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
		
		private void InitializeComponent()
		{
			this.BackColor = System.Drawing.Color.Transparent;
			//当单击回车键时，焦点跳转到某控件的Name
			this.KeyPress+=new KeyPressEventHandler(InputCheckBox_KeyPress);
		}

		#endregion

		[Category("新增"),
			Description("复制数据")]
			public bool CopyData
		{
			get{return _CopyData;}
			set{_CopyData =value ;}
		}
		[Category("新增"),
			Description("字段名")]
			public string FieldName
		{
			get{return _FieldName;}
			set{_FieldName =value ;}
		}
		[Category("新增"),
			Description("引用操作是对应名称字段")]
			public string ReferenceFieldName
		{
			get{return _ReferenceFieldName;}
			set{_ReferenceFieldName =value ;}
		}
		[Category("新增"),
			Description("数据集操作时返回数据")]
			public bool ReturnData
		{
			get{return _ReturnData;}
			set{_ReturnData =value ;}
		}
		[Category("新增"),
		Description("新增状态")]
		public bool StateAdd 
		{
			get{return _StateAdd;}
			set{_StateAdd=value;}
		}
		[Category("新增"),
		Description("修改状态")]
		public bool StateUpdate 
		{
			get{return _StateUpdate;}
			set{_StateUpdate=value;}
		}
		[Category("新增"),
			Description("状态:0、无状态、1、增加 2、修改 3、浏览")]
		public int OperationState
		{
			get{return _OperationState;}
			set
			{
					// The stored value is clamped, but the switch below reads the raw value:
					// setting 5 stores 3, falls to the default branch and leaves Enabled
					// unchanged.
					if(value<0)_OperationState=0;
					if(value>3)_OperationState=3;
					if(value>=0 && value<=3)_OperationState=value;
				switch (value)
				{
						//无操作
					case 0:
						break;
						//新增
					case 1:
							// A true StateAdd disables the box in add state; StateUpdate does the
							// same in update state.
							Enabled=(StateAdd==false);
						break;
						//修改
					case 2:
						Enabled=(StateUpdate==false);
						break;
						//浏览
					case 3:
							// Browse state always disables the box, whatever the two flags say.
							Enabled=false;
						break;
					default:
						break;
				}
		}}
		[Category("新增"),
		Description("默认值")]
					 public string DefaultValue 
		{
						get{return _DefaultValue;}
						set{_DefaultValue=value;}
		}
		[Category("新增"),
			Description("单击Enter键，焦点改变到某控件的Name")]
			public string MoveFocus 
		{
			get{return _MoveFocus;}
			set{_MoveFocus =value ;}
		}
		[Category("新增"),
		Description("查询关系类型：0、等于(=)1、大于等于(>=) 2、小于等于(>=)3、使用通配符 A*方式4、使用通配符 *A方式 5、使用通配符 *A*方式")]
		public int QueryConnectionType 
		{
			get{return _QueryConnectionType;}
			set{_QueryConnectionType=value;}
		}
	

		public void ResumeDefaultValue()
		{
					// An empty value, "0" or "false" in any letter case clears the box; any
					// other text checks it.
					switch (DefaultValue.Trim ().ToLower ())
					{
							//无默认值
						case "":
							Checked=false;
							break;
							//默认值为0、false
						case "0":
						case "false":
							Checked=false;
							break;
							//默认值为除0、false
						default:
							Checked=true;
							break;
					}
		}
		/// <summary>
		/// 此控件不可用时
		/// </summary>
		/// <param name="directed"></param>
		/// <param name="forward"></param>
		protected override void Select(bool directed, bool forward)
		{
			// A disabled or hidden box cannot hold focus, so outside browse state focus is handed
			// on to the MoveFocus target instead.
			if (Enabled==false || Visible==false)	
			{
				if (OperationState!=3)
				{
					MoveFocusOperation();
				}
				else
				{
					// In browse state no redirect happens, and Focus is tried even though the box
					// is disabled or hidden.
					Focus();
				}
			}
			else
			{
				Focus();
			}
		}
		/// <summary>
		/// 控件移动焦点操作
		/// </summary>
		private void MoveFocusOperation()
		{
			// A blank MoveFocus means nothing happens, and focus stays where it is.
			if (MoveFocus.Trim()!="")
			{
				System.Windows.Forms.Control X = ZENLEREX.Win.Common.CommonFunction.FindControl(ParentForm(this),MoveFocus.Trim());
				if (X!=null)
				{
					// If the target sits directly on a tab page, that page is brought to the front
					// first, because a control on a hidden page cannot take focus.
					if (typeof(Crownwood.Magic.Controls.TabPage) == X.Parent.GetType())
					{
						Crownwood.Magic.Controls.TabPage Page =new Crownwood.Magic.Controls.TabPage();
						Page=(Crownwood.Magic.Controls.TabPage)X.Parent;
						Crownwood.Magic.Controls.TabControl Page1=(Crownwood.Magic.Controls.TabControl)Page.Parent;
						if (Page1.SelectedTab!=Page)
							Page1.SelectedTab=Page;
					}
					X.Select();
				}
				X=null;
			}
		}
		
		/// <summary>
		/// inputCheckBox获取焦点时点回车键焦点转到指定控件
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void InputCheckBox_KeyPress(object sender, KeyPressEventArgs e)
		{
			// Character 13 is the carriage return sent by Enter. Marking it handled stops the
			// check box from processing the key any further.
			if(e.KeyChar==13)
			{
				MoveFocusOperation();
				e.Handled=true;
			}
		}
		private Control ParentForm(Control _Control)
		{
			Control p;
			// Climbs at most 50 parent levels and returns the highest ancestor reached. For
			// example, a box in a panel on a form returns the form after two steps, and a box with
			// no parent returns itself.
			for (int i=0;i<50 ;i++)
			{
				p=_Control.Parent;
				if (p==null)
				{
					break;					
				}
				else
					{
						_Control=_Control.Parent;
				}
			}
			return _Control;
		}
	}
}
