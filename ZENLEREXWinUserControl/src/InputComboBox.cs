/*
 * Extends the WinForms combo box into a data-entry field that binds to a DataView with Name and
 * Value columns, exposes its selection through the string Value property, and runs a server-side
 * validity check whenever the selected index changes. The check packs ValidityCheckCode, the
 * current Value and values read from sibling controls named in ValidityCheckSql into a DataSet,
 * sends it through the shared web service, and writes returned fields into controls found by name
 * on the top-level ancestor. OperationState together with StateAdd and StateUpdate decides whether
 * the box is enabled, and Enter, or an attempt to select a disabled box, jumps focus to the
 * control named by MoveFocus.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.Data;
using ZENLEREX.Win.Common;

namespace ZENLEREX.Win.UserControl
{
	public class InputComboBox : System.Windows.Forms.ComboBox
	{
		/// <summary>
		/// When a caller sets this to false, the next SelectedIndexChanged skips the validity check
		/// once and resets it to true, so a programmatic selection can avoid a server round trip.
		/// </summary>
		public bool bSelectedIndexChanged=true;

		private Container components = null;
		/// <summary>
		/// Kept in the range 0 to 3 by the OperationState setter.
		/// </summary>
		private int _OperationState = 0;
		private int _QueryConnectionType = 0;
		private string _FieldName=string.Empty;
		private string _DefaultValue=string.Empty;
		private string _MoveFocus=string.Empty;
		private string  _ReferenceFieldName=string.Empty;	
		private bool _ReturnData=true;	
		private bool _ReturnNull=false;
		private bool _StateUpdate=false;
		private bool _StateAdd=false;
		private bool _NotAllowEmpty=false;		
		private bool _CopyData=true;
		/// <summary>
		/// Trimmed copy of the last assigned Value; the getter reads the control, not this field.
		/// </summary>
		private string _Value=string.Empty;
		private string _ValidityValue=string.Empty;
		private string _Caption=string.Empty;
		private string _ValidityCheckCode=string.Empty;
		private string _ValidityCheckSql=string.Empty;
		private bool _YearAndPeriod=false;
		private bool _ShowDefaultValue=false;	
		private ConsultQueryParameter _ValidityCheckParameter;
		/// <summary>
		/// Backing delegate for BeforeValidityCheck, raised just before each server validity check.
		/// </summary>
		private EventHandler beforeValidityCheck;
		public InputComboBox()
		{
			InitializeComponent();
		}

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
		
		private void InitializeComponent()
		{
			this.IntegralHeight = false;
			this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.InputComboBox_KeyPress);
			this.SelectedIndexChanged += new System.EventHandler(this.InputComboBox_SelectedIndexChanged);
		}
		#region 自定义属性
		[Category("新增"),Description("有效性判断条件")]  
		public ConsultQueryParameter ValidityCheckParameter
		{
			get 
			{
				return _ValidityCheckParameter;
			}
			set 
			{
				_ValidityCheckParameter=value;
			}
		}
		[Description("有效性判Sql"),Category("新增"),]  
		public String ValidityCheckSql
		{
			get 
			{
				return _ValidityCheckSql;
			}
			set 
			{
				_ValidityCheckSql=value;
			}
		}
		[Category("新增"),Description("标题")]  
		public String Caption
		{
			get 
			{
				return _Caption;
			}
			set 
			{
				_Caption=value;
			}
		}
		[Description("字段名"),Category("新增"),]  
		public String FieldName
		{
			get 
			{
				return _FieldName;
			}
			set 
			{
				_FieldName=value;
			}
		}
		[Description("引用操作是对应名称字段"),Category("新增"),]  
		public String ReferenceFieldName
		{
			get 
			{
				return _ReferenceFieldName;
			}
			set 
			{
				_ReferenceFieldName=value;
			}
		}
		[Category("新增"),Description("数据集操作时返回数据")]  
		public bool ReturnData
		{
			get 
			{
				return _ReturnData;
			}
			set 
			{
				_ReturnData=value;
			}
		}
		[Category("新增"),Description("不能等于空")]  
		public bool NotAllowEmpty
		{
			get 
			{
				return _NotAllowEmpty;
			}
			set 
			{
				_NotAllowEmpty=value;
			}
		}
		[Category("新增"),Description("没有内容时返回null")]  
		public bool ReturnNull
		{
			get 
			{
				return _ReturnNull;
			}
			set 
			{
				_ReturnNull=value;
			}
		}
		[Category("新增"),Description("有效性")]  
		public String ValidityValue
		{
			get 
			{
				return _ValidityValue;
			}
			set 
			{
				_ValidityValue=value;
			}
		}
		[Category("新增"),Description("有效性判断代码")]  
		public String ValidityCheckCode
		{
			get 
			{
				return _ValidityCheckCode;
			}
			set 
			{
				_ValidityCheckCode=value;
			}
		}
		[Category("新增"),Description("新增状态")]  
		public bool StateAdd
		{
			get 
			{
				return _StateAdd;
			}
			set 
			{
				_StateAdd=value;
			}
		}
		[Category("新增"),Description("修改状态")]  
		public bool StateUpdate
		{
			get 
			{
				return _StateUpdate;
			}
			set 
			{
				_StateUpdate=value;
			}
		}
		[Category("新增"),Description("复制")]  
		public bool CopyData
		{
			get 
			{
				return _CopyData;
			}
			set 
			{
				_CopyData=value;
			}
		}
		[Category("新增"),Description("状态:0、无状态、1、增加 2、修改 3、浏览")]  
		public int OperationState
		{
			get 
			{
				return _OperationState;
			}
			// Out-of-range input is clamped, e.g. 7 becomes 3 and -2 becomes 0. State 0 leaves
			// Enabled unchanged, 1 and 2 disable the box when StateAdd or StateUpdate is set, and
			// 3 disables it; StateAdd and StateUpdate are read only here, so changing them takes
			// effect on the next OperationState assignment.
			set 
			{
				//状态:0、无状态、1、增加2、修改3、浏览				
				if (value < 0)
				{
					_OperationState = 0;
				} 
				if (value > 3)
				{
					_OperationState = 3;
				}
				
				if (value >=0 && value <=3)
				{
					_OperationState = value;
				}
				
				switch (_OperationState)
				{
					case 1: //增加
						this.Enabled = !StateAdd;
						break;
					case 2: //修改
						this.Enabled = !StateUpdate;
						break;
					case 3:
						this.Enabled = false;
						break;
				}
			}
		}
		[Category("新增"),Description("默认值")]  
		public string DefaultValue
		{
			get 
			{
				return _DefaultValue;
			}
			set 
			{
				_DefaultValue=value;
			}
		}
		[Category("新增"),Description("查询窗体:启动时启用默认值")]  
		public bool ShowDefaultValue
		{
			get 
			{
				return _ShowDefaultValue;
			}
			set 
			{
				_ShowDefaultValue=value;
			}
		}
		[Category("新增"),Description("单击Enter键，焦点改变到某控件的Name")]  
		public string MoveFocus
		{
			get 
			{
				return _MoveFocus;
			}
			set 
			{
				_MoveFocus=value;
			}
		}
		[Category("新增"),Description("年月方式")]  
		public bool YearAndPeriod
		{
			get 
			{
				return _YearAndPeriod;
			}
			set 
			{
				_YearAndPeriod=value;
			}
		}
		[Category("新增"),Description("查询关系类型：0、等于(=)1、大于等于(>=) 2、小于等于(>=)3、使用通配符 A*方式4、使用通配符 *A方式 5、使用通配符 *A*方式")]  
		public int QueryConnectionType
		{
			get 
			{
				return _QueryConnectionType;
			}
			set 
			{
				_QueryConnectionType = value;
			}
		}
		
		[Category("新增"),Description("值")]  
		public string Value
		{
			// Returns the trimmed SelectedValue in DropDownList mode and the trimmed Text
			// otherwise; when ReturnNull is set, an empty result becomes the literal string "null"
			// rather than a C# null.
			get
			{
				if (this.DropDownStyle == ComboBoxStyle.DropDownList)
				{
					if(this.SelectedValue!=null)
					{
						if (this.ReturnNull && this.SelectedValue.ToString().Trim()=="")
						{
							return "null";
						}	
						return this.SelectedValue.ToString().Trim();
					}					
					else
					{
						if (this.ReturnNull)
						{
							return "null";
						}	
						return string.Empty;
					}
				}
				else
				{
					if (this.ReturnNull && this.Text.Trim()=="")
					{
						return "null";
					}	
					return this.Text.Trim();
				}
			}
			set
			{
				_Value=value.Trim();

				// The cast assumes the box is bound to a DataView. Rebinding the same view when
				// nothing is selected and restoring the Name/Value members reloads the items
				// before the search below.
				DataView oldView = (DataView)this.DataSource;

				if(oldView!=null && this.SelectedValue==null)
				{
					this.DataSource=null;
					this.DataSource=oldView;	
					
					this.DisplayMember="Name";
					this.ValueMember="Value";
				}
		
	

				if (_Value == "")
				{
					this.SelectedIndex = -1;
				}
				else if (this.DropDownStyle == ComboBoxStyle.DropDownList)
				{
					if (this.DataSource!= null)
					{
						// Boolean text is mapped to 0/1 codes, so assigning "True" selects the row
						// whose Value is "1".
						if(_Value=="False")
						_Value="0";
						if(_Value=="True")
						_Value="1";
						DataTable dataTable;
						dataTable = ((DataView)this.DataSource).Table ;
						// Rows are compared by trimmed ValueMember text; with no break the last
						// matching row wins, and with no match the selection stays as it was.
						for (int i = 0; i <= dataTable.Rows.Count - 1; i = i + 1)
						{
							if(dataTable.Rows[i][this.ValueMember].ToString().Trim() == _Value.Trim())
							{
								this.SelectedIndex = i;
							}
						}
					}
				}
				else
				{
					// Editable styles take the value as free text.
					this.SelectedIndex = -1;
					this.Text = _Value;
				}
			}
		}
		#endregion

		#region 普通方法
		/// <summary>
		/// A disabled or hidden box passes focus to the MoveFocus target instead, unless it is in
		/// browse state 3, where it falls through to Focus.
		/// </summary>
		protected override void Select(bool directed, bool forward)
		{
			if (!this.Enabled || !this.Visible)
			{
				//基础方式
				if (this.OperationState!=3)
				{
					MoveFocusOperation();
					return;
				}
			}
			this.Focus();
		}
		private void MoveFocusOperation()
		{
			if (this.MoveFocus.Trim()!="")
			{
				Control control1;

				// The target is searched by name from the outermost ancestor, so it may sit
				// anywhere on the form.
				control1 = CommonFunction.FindControl(this.ParentForm(this),this.MoveFocus.Trim());
				if (control1!=null)
				{
					// A target on a Crownwood TabPage that is not the selected tab is brought into
					// view by switching tabs before Select is called.
					if (typeof(Crownwood.Magic.Controls.TabPage) == control1.Parent.GetType())
					{
						Crownwood.Magic.Controls.TabPage i = new Crownwood.Magic.Controls.TabPage();
						i = (Crownwood.Magic.Controls.TabPage)control1.Parent;
						Crownwood.Magic.Controls.TabControl t = (Crownwood.Magic.Controls.TabControl)i.Parent;
						if (t.SelectedTab != i)
						{
							t.SelectedTab = i;
						}
					}
					control1.Select();
				}
			}
		}
		#endregion

		#region 事件
		private void InputComboBox_KeyPress(object sender, KeyPressEventArgs e)
		{
			// Enter moves focus onward and is marked handled so the combo box does not process it.
			if (e.KeyChar=='\r')
			{
				MoveFocusOperation();
				e.Handled = true;
			}
		}

		/// <summary>
		/// Restores DefaultValue: with no default, a DropDownList picks its first item and other
		/// styles clear the selection. The tokens DefaultForeignCurr and OperationCompanyID are
		/// replaced with values from StaticVariable.
		/// </summary>
		public void ResumeDefaultValue()
		{
			DataView oldView = (DataView)this.DataSource;
			if(oldView!=null && this.SelectedValue==null)
			{
				this.DataSource=null;
				this.DataSource=oldView;
	
				this.DisplayMember="Name";
				this.ValueMember="Value";
			}
			if (this.DefaultValue.Trim()=="")
			{
				if (this.DropDownStyle == ComboBoxStyle.DropDownList)
				{
					if (this.Items.Count>0)
					{
						this.SelectedIndex=0;
					}
				}
				else
				{
					this.SelectedIndex = -1;
				}
			}
			else
			{
				if (this.DropDownStyle == ComboBoxStyle.DropDownList)
				{
					string tag=string.Empty;
					tag = this.DefaultValue;
					if (this.DefaultValue.Trim()=="DefaultForeignCurr")
						tag = StaticVariable.ForeignCurrCode;

					if (this.DefaultValue.Trim()=="OperationCompanyID")
						tag = StaticVariable.OperationCompanyID;
					//如果显示值与设置值一样，只做有效性判断后退出
					if(this.SelectedValue!=null)
					{
						// When the current selection already equals the default, only the validity
						// check reruns and the selection is left alone.
						string name = this.SelectedValue.ToString().Trim();
						if(tag==name)
						{
							this.InputComboBox_Leave();
							return;
						}
					}
					// The row scan selects the first match by its Value column, and assigning
					// SelectedValue then selects by value as well; any exception here is
					// swallowed, so a missing default leaves the box as it was.
					try
					{				
						for(int i=0;i<oldView.Count;i++)
						{
							if (oldView.Table.Rows[i]["Value"].ToString()==tag)
							{
								this.SelectedIndex=i;
								break;
							}
						}
						this.SelectedValue=tag;
					}
					catch
					{
					}
				}
				else
				{
					this.Text = this.DefaultValue;
				}
			}
		}

		private  void InputComboBox_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Consumes the one-shot suppression flag set by callers.
			if(bSelectedIndexChanged==false) {bSelectedIndexChanged=true;return;}		
			InputComboBox_Leave();
		}
		/// <summary>
		/// Runs the validity check; it is wired to SelectedIndexChanged and called from
		/// ResumeDefaultValue, not attached to the Leave event.
		/// </summary>
		private  void InputComboBox_Leave()
		{
			try
			{
				// Only DropDownList boxes with a nonempty ValidityCheckCode are checked;
				// ValidityValue is cleared before the code test, so an empty code also leaves it
				// empty.
				if (this.DropDownStyle != ComboBoxStyle.DropDownList)
				{
					return;
				}
				//初始化有效性变量
				this._ValidityValue = string.Empty;
				//判断有效性判断代码是既为空
				if (this.ValidityCheckCode.Trim()=="")
				{
					return;
				}		
				if (beforeValidityCheck!=null)
				{
					// Handlers receive null event args and can adjust ValidityCheckParameter
					// before it is copied below.
					beforeValidityCheck(this,null);
				}
				//***************
				//服务器端判断
				//***************
				//初始化提交服务 Ds
				DataTable order = new DataTable("InOperation");
				//加入列
				order.Columns.Add(new DataColumn("ObjectCode"));
				// The request's first table names the operation and carries the check code; the
				// second holds Name/Value parameter rows.
				order.Columns.Add(new DataColumn("JudgeCode"));
				//加入行
				DataRow row = order.NewRow();
				row["ObjectCode"] = "ValidityCheck";	//指定为有效性判断
				row["JudgeCode"] = this.ValidityCheckCode;	//具体的判断代码
				order.Rows.Add(row);
				//加入有效性判别条件
				ConsultQueryParameter OrderSelect = new ConsultQueryParameter();
				//加入参数系列
				if (this.ValidityCheckParameter!=null)
				{
					// Copied so that the Code row and sibling values added below do not accumulate
					// in the designer-set parameter object.
					OrderSelect = (ConsultQueryParameter)this.ValidityCheckParameter.Copy();
				}
				//加入当前默认条件
				DataRow drPara = OrderSelect.NewRow();
				drPara["Name"] = "Code";
				// The current Value, including "null" under ReturnNull, is sent under the
				// parameter name Code.
				drPara["Value"] = this.Value;
				OrderSelect.Rows.Add(drPara);

				//加入有效性判别语句中参数
				DecomposeObjectName Dn = new DecomposeObjectName();	//分解对象名
				// The names parsed from ValidityCheckSql are read by integer keys 0 to Count-1,
				// each is resolved among this control's parent's children, and its Text is added
				// as a parameter of the same name.
				Hashtable ht = Dn.Execute(this.ValidityCheckSql);	//分解出来的结果

				if (ht.Count>0)
				{
					for (int i=0;i<ht.Count;i++)
					{
						string ObjKey = ht[i].ToString().Trim();	//对象显示值
						Control Obj =  CommonFunction.FindControl(this.Parent,ObjKey);	//得到对象						
						DataRow drKey = OrderSelect.NewRow();
						drKey["Name"] = ObjKey;
						drKey["Value"] = Obj.Text;
						OrderSelect.Rows.Add(drKey);
					}
				}


				//******************
				//初始化提交服务 Ds
				DataSet dsRequest = new DataSet();
				dsRequest.Tables.Add(order);	//操作条件
				dsRequest.Tables.Add(OrderSelect);	//参数条件
				DataSet dsResult = null;	//返回的结果
			
				//提交服务器端执行
				if (StaticVariable.sZENLEREXWebService.Execute(dsRequest, out dsResult))
				{
					//有效性判定正确
					//得返回数据，并扩大到对应窗体
					DataView JudgeData = dsResult.Tables["JudgeData"].DefaultView;
					// On success, each System_JudgeReturnObject row names a control on the form
					// and a column of JudgeData; the control's Text takes that column from the
					// first JudgeData row, or becomes empty when the column is given as "null".
					DataView ReturnObject = dsResult.Tables["System_JudgeReturnObject"].DefaultView; 
					for (int i=0;i<ReturnObject.Count;i++)
					{
						string ObjName = ReturnObject[i]["ObjectName"].ToString().Trim();
						string DataField = ReturnObject[i]["DataField"].ToString().Trim();
					
						Control control = CommonFunction.FindControl(this.ParentForm(this),ObjName);	//得到对象
					
						//同意服务器端null处理方式
						if (control.GetType().Name=="MyInputText")
						{				
							if (DataField=="null")
							{
								control.Text="";
							}
							else
							{
								control.Text = JudgeData[0][DataField].ToString().Trim();
							}							
						}
						else
						{
							if (DataField=="null")
							{
								control.Text="";
							}
							else
							{
								control.Text = JudgeData[0][DataField].ToString().Trim();
							}
						}
					}
				}
				else
				{
					//有效性判定id:JudgeDataError
					if (dsResult.Tables["Exception"].Rows[0]["Code"].ToString().Trim()=="JudgeDataError")
					{
						// JudgeDataError marks a failed check: the linked controls are cleared and
						// the message is stored in ValidityValue without a dialog, whereas any
						// other server error is stored and also shown.
						DataView ReturnObject = dsResult.Tables["System_JudgeReturnObject"].DefaultView; 
						//得到辅助显示控件
						for (int i=0;i<ReturnObject.Count;i++)
						{
							string ObjName = ReturnObject[i]["ObjectName"].ToString().Trim();
							Control control = CommonFunction.FindControl(this.ParentForm(this),ObjName);	//得到对象
							if (control.GetType().Name=="MyInputText")
							{
								control.Text="";
							}
							else
							{
								control.Text="";
							}													
						}
						//循环结束
						//存储错误(判定返回信息)
						string sMessage; 
						sMessage=dsResult.Tables["Exception"].Rows[0]["Message"].ToString();
						this._ValidityValue=sMessage;
					}
					else
					{
						//其他返回错误
						string sMessage=dsResult.Tables["Exception"].Rows[0]["Message"].ToString();
						this._ValidityValue=sMessage;
						MessageBox.Show(sMessage,"",MessageBoxButtons.OK,MessageBoxIcon.Error);
					}
				}
				//有效性判断代码调用完毕
				//释放资源
				dsResult.Dispose();
			}
			catch (Exception ex)
			{
				// Any exception, including a missing table, control or column, ends the check with
				// its message stored and shown.
				this._ValidityValue = ex.Message;
				MessageBox.Show(ex.Message,"Error",MessageBoxButtons.OK,MessageBoxIcon.Error);
			}
		}
		#endregion

		#region 成员函数
		/// <summary>
		/// Climbs at most 50 parent links and returns the topmost control reached, which is the
		/// control itself when it has no parent.
		/// </summary>
		private System.Windows.Forms.Control ParentForm(Control _Control) 
		{
			Control tempControl;
			for (int i=0;i<50;i++)
			{
				tempControl = _Control.Parent;
				if (tempControl ==null)
				{
					break;
				}
				_Control = _Control.Parent;	
			}
			return _Control;
		}
		#endregion
		[Category("新增"),Description("进行有效性判定之前产生")]  
		public event EventHandler BeforeValidityCheck
		{
			// Synchronized accessors lock the instance while a handler is combined or removed.
			[MethodImpl(MethodImplOptions.Synchronized)]
			add {beforeValidityCheck +=value;}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove {beforeValidityCheck -=value;}
		}
	}
}
