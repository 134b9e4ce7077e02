/*
 * A base Windows Forms input form that builds its layout from a server-side configuration and
 * passes on the input events that CommonProcess raises through its own public events.
 * CommonlyInputInitialize sends a request through the shared web service. It sizes, re-centres and
 * titles the form from the first returned row, then hands the control list to CommonProcess. After
 * that it subscribes this form's relay handlers to CommonProcess's events. The text-leave and grid
 * cell-edit relays also run ExpressionExecute against the Expression table loaded during that
 * call. The three print methods share the ReportTemplate field, each replacing it with the
 * template that the dialog or the print call returns.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using ZENLEREX.Win.Common;
using ZENLEREX.Win.Reporting.Export;

namespace ZENLEREX.Win.Frm
{
	/// <summary>
	/// FrmBaseInput 的摘要说明。
	/// </summary>
	public class FrmBaseInput : System.Windows.Forms.Form
	{
		/// <summary>
		/// Help provider for the whole form; CommonlyInputInitialize points it at
		/// StaticVariable.HelpNamespace with HelpKeyword, or clears it when HelpKeyword is empty.
		/// </summary>
		private System.Windows.Forms.HelpProvider helpProviderBase;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		#region 自定义事件
		/// <summary>
		/// Each public event below is raised only by its matching InputItem_ relay handler, and
		/// those handlers are attached to CommonProcess inside CommonlyInputInitialize, so nothing
		/// fires before that method succeeds.
		/// </summary>
		[Category("新增")]
		[Description("MyInputText控件KeyDown事件")]
		public event KeyEventHandler InputTextKeyDown;
		[Category("新增")]
		[Description("MyInputText控件KeyDown事件")]
		public event KeyPressEventHandler InputTextKeyPress;
		[Category("新增")]
		[Description("MyInputText控件HelpButtonClick事件")]
		public event System.EventHandler InputTextHelpButtonClick;
		[Category("新增")]
		[Description("MyInputText控件BeforeShowConsult事件")]
		public event System.EventHandler InputTextBeforeShowConsult;
		[Category("新增")]
		[Description("MyInputText控件BeforeValidityCheck事件")]
		public event System.EventHandler InputTextBeforeValidityCheck;
		[Category("新增")]
		[Description("MyInputText控件TextChangedLeave事件")]
		public event System.EventHandler InputTextTextChangedLeave;
		[Category("新增")]
		[Description("InputCheckBox控件InputCheckBoxCheckedChanged事件")]
		public event System.EventHandler InputCheckBoxCheckedChanged;
		[Category("新增")]
		[Description("MyRadioButton控件RadioButtonCheckedChanged事件")]
		public event System.EventHandler RadioButtonCheckedChanged;	
		[Category("新增")]
		[Description("GridInput控件RowEditChange事件")]
		public event UserControl.GridInput.RowChangeEventHandler InputGridRowEditChange;
		[Category("新增")]
		[Description("GridInput控件CellEditChange事件")]
		public event UserControl.GridInput.RowChangeEventHandler InputGridCellEditChange;
		[Category("新增")]
		[Description("GridInput控件BeforeCellShowConsult事件")]
		public event UserControl.GridInput.CellEditEventHandler InputGridBeforeCellShowConsult;
		[Category("新增")]
		[Description("GridInput控件BeforeCellValidityCheck事件")]
		public event UserControl.GridInput.CellEditEventHandler InputGridBeforeCellValidityCheck;
		[Category("新增")]
		[Description("GridInput控件AfterRowColChange 事件")]
		public event C1.Win.C1FlexGrid.RangeEventHandler InputGridAfterRowColChange;
		[Category("新增")]
		[Description("GridInput控件BeforeRowColChange 事件")]
		public event C1.Win.C1FlexGrid.RangeEventHandler InputGridBeforeRowColChange;
		[Category("新增")]
		[Description("删除行之前产生")]
		public event UserControl.GridInput.RowEventHandler InputGridBeforeDeleteRow;
		[Category("新增")]
		[Description("插入行之前产生")]
		public event UserControl.GridInput.RowEventHandler InputGridBeforeInsertRow;
		[Category("新增")]
		[Description("Button控件Click事件")]
		public event System.EventHandler ButtonClick;
		[Category("新增")]
		[Description("InputComboBox控件SelectedIndexChange事件")]
		public event System.EventHandler InputComboBoxSelectedIndexChanged;
		[Category("新增")]
		[Description("输入控件Enter事件")]
		public event EventHandler InputItemEnter;
		[Category("新增")]
		[Description("输入控件Leave事件")]
		public event EventHandler InputItemLeave;
		#endregion

		#region 自定义属性成员
		/// <summary>
		/// Caption without the operation-state suffix; it is assigned only when StateExplain is
		/// true.
		/// </summary>
		public string _Text = string.Empty;
		/// <summary>
		/// True by default, so captions get an add/modify/browse suffix unless a caller turns this
		/// off before initialization.
		/// </summary>
		private bool _StateExplain = true;
		private string _DefaultFocus = string.Empty;
		/// <summary>
		/// When true, FrmBaseInput_KeyPress turns Enter into Tab; CommonlyInputInitialize
		/// overwrites it from the server row.
		/// </summary>
		private bool _LocationFocus = false;
		/// <summary>
		/// Holds the "InputControlExpression" table from the server response, which is null if the
		/// response has no such table.
		/// </summary>
		private DataTable _Expression = null;
		#endregion

		#region 自定义属性接口"
		/// <summary>
		/// Passed unchanged to every ExpressionExecute.Execute call in the text-leave and cell-edit
		/// relays.
		/// </summary>
		[Category("新增")]
		[Description("表达式")]
		[Browsable(false)]
		public DataTable Expression
		{
			get
			{ 
				return this._Expression;
			}
			set
			{
				this._Expression = value;
			}
		}

		/// <summary>
		/// Read only in CommonlyInputInitialize, so changing it afterwards does not update an
		/// existing caption.
		/// </summary>
		[Category("新增")]
		[Description("状态说明")]
		public bool StateExplain
		{
			get
			{ 
				return this._StateExplain;
			}
			set
			{
				this._StateExplain = value;
			}
		}
		/// <summary>
		/// Control name resolved with CommonFunction.FindControl; the server value replaces
		/// whatever was set here, and an empty string means no default focus.
		/// </summary>
		[Category("新增")]
		[Description("默认焦点")]
		public string DefaultFocus
		{
			get
			{ 
				return this._DefaultFocus;
			}
			set
			{
				this._DefaultFocus = value;
			}
		}
		[Category("新增")]
		[Description("根据位置控制焦点")]
		public bool LocationFocus
		{
			get
			{ 
				return this._LocationFocus;
			}
			set
			{
				this._LocationFocus = value;
			}
		}

		#region ReportTemplate属性成员
		/// <summary>
		/// Shared by PrintSetupOperation, PrintViewOperation and PrintOperation; each one reads it
		/// and stores the template that comes back.
		/// </summary>
		private DataTable _ReportTemplate = null;
		[Category("新增")]
		[Description("")]
		[Browsable(false)]
		public DataTable ReportTemplate
		{
			get
			{ 
				return this._ReportTemplate;
			}
			set
			{
				this._ReportTemplate = value;
			}
		}
		#endregion

		#region HelpKeyword属性成员
		/// <summary>
		/// Filled from the server row; a non-empty value enables keyword help on this form.
		/// </summary>
		private string _HelpKeyword = String.Empty;
		[Category("新增")]
		[Description("")]
		[Browsable(false)]
		public string HelpKeyword
		{
			get
			{ 
				return this._HelpKeyword;
			}
			set
			{
				this._HelpKeyword = value;
			}
		}
		#endregion

		#region RegisteredQueryOperationObjectCode属性成员
		/// <summary>
		/// Copied from the ServerQueryOperationObjectCode column during initialization.
		/// </summary>
		private string _RegisteredQueryOperationObjectCode = String.Empty;
		[Category("新增")]
		[Description("Server端进行查询操作的对象代码")]
		[Browsable(false)]
		public string RegisteredQueryOperationObjectCode
		{
			get
			{ 
				return this._RegisteredQueryOperationObjectCode;
			}
			set
			{
				this._RegisteredQueryOperationObjectCode = value;
			}
		}
		#endregion
		#region ActiveControlName属性成员
		private string _ActiveControlName = String.Empty;
		[Category("新增")]
		[Description("ActiveControlName")]
		[Browsable(false)]
		public string ActiveControlName
		{
			get
			{ 
				return this._ActiveControlName;
			}
			set
			{
				this._ActiveControlName = value;
			}
		}
		#endregion
		#endregion

		#region 构造函数及资源释放代码
		/// <summary>
		/// InitializeComponent sets KeyPreview, which lets FrmBaseInput_KeyPress see key presses
		/// before the focused child control does.
		/// </summary>
		public FrmBaseInput()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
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
		#endregion

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FrmBaseInput));
			this.helpProviderBase = new System.Windows.Forms.HelpProvider();
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.ClientSize = new System.Drawing.Size(312, 266);
			this.helpProviderBase.SetHelpNavigator(this, System.Windows.Forms.HelpNavigator.Topic);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.KeyPreview = true;
			this.Name = "FrmBaseInput";
			this.helpProviderBase.SetShowHelp(this, true);
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "FrmBaseInput";
			this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.FrmBaseInput_KeyPress);

		}
		#endregion

		#region 自定义事件绑定
		/// <summary>
		/// Every relay handler checks for subscribers before raising, so an event that has no
		/// handler is simply skipped.
		/// </summary>
		private void InputItem_InputTextKeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			
			if(InputTextKeyDown != null)
			{
				InputTextKeyDown(sender,e);
			}
		}
		private void InputItem_InputTextKeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			
			if(InputTextKeyPress!=null)
			{
				InputTextKeyPress(sender,e);
			}
		}
		private void InputItem_InputTextHelpButtonClick(object sender, EventArgs e)
		{
			if(InputTextHelpButtonClick!=null)
			{
				InputTextHelpButtonClick(sender,e);
			}
		}

		private void InputItem_InputTextBeforeShowConsult(object sender, EventArgs e)
		{
			if(InputTextBeforeShowConsult!=null)
			{
				InputTextBeforeShowConsult(sender,e);
			}
		}

		private void InputItem_InputTextBeforeValidityCheck(object sender, EventArgs e)
		{
			if(InputTextBeforeValidityCheck!=null)
			{
				InputTextBeforeValidityCheck(sender,e);
			}
		}

		/// <summary>
		/// Subscribers run first, then any expression bound to the text box, so a subscriber can
		/// change the value before the expression reads it.
		/// </summary>
		private void InputItem_InputTextTextChangedLeave(object sender, EventArgs e)
		{
			if(InputTextTextChangedLeave!=null)
			{
				InputTextTextChangedLeave(sender,e);
			}
			// This is an exact type comparison, so a class derived from MyInputText does not
			// trigger expression evaluation here.
			if(sender.GetType() == typeof(UserControl.MyInputText))
			{
				UserControl.MyInputText mInputText=(UserControl.MyInputText)sender;
				// An empty ExpressionCode means the control has no bound expression.
				if(mInputText.ExpressionCode!=string.Empty)
				{
					ExpressionExecute _ExpressionExecute = new ExpressionExecute();
					_ExpressionExecute.Execute(this,mInputText,this.Expression,mInputText.ExpressionCode);
				}
			}
		}

		private void InputItem_InputCheckBoxCheckedChanged(object sender, EventArgs e)
		{
			if(InputCheckBoxCheckedChanged!=null)
			{
				InputCheckBoxCheckedChanged(sender,e);
			}
		}

		
		
		private void InputItem_RadioButtonCheckedChanged(object sender, EventArgs e)
		{
			
			if(RadioButtonCheckedChanged!=null)
			{
				RadioButtonCheckedChanged(sender,e);
			}
		}

		private void InputItem_InputGridRowEditChange(object sender, UserControl.GridInput.RowChangeEventArgs e)
		{
			if(InputGridRowEditChange!=null)
			{
				InputGridRowEditChange(sender,e);
			}
		}
		/// <summary>
		/// As with text boxes, subscribers run before the column's expression is evaluated.
		/// </summary>
		private void InputItem_InputGridCellEditChange(object sender, UserControl.GridInput.RowChangeEventArgs e)
		{
			if(InputGridCellEditChange!=null)
			{
				InputGridCellEditChange(sender,e);
			}
			// The cast assumes the sender is a GridInput; any other sender throws
			// InvalidCastException.
			UserControl.GridInput mInputGrid = (UserControl.GridInput)sender;
			// The expression code is looked up per column, using the name of the edited cell's
			// column.
			string sExpressionCode = mInputGrid.Colmns[e.ColumnName].ExpressionCode;
			if(sExpressionCode!=string.Empty)
			{
				ExpressionExecute _ExpressionExecute = new ExpressionExecute();
				// Row tells ExpressionExecute which grid row the edited cell belongs to.
				_ExpressionExecute.Row=e.Row;
				_ExpressionExecute.Execute(this,mInputGrid,this.Expression,sExpressionCode);
			}
		}
		private void InputItem_InputGridBeforeCellShowConsult(object sender, UserControl.GridInput.RowChangeEventArgs e)
		{
			if(InputGridBeforeCellShowConsult!=null)
			{
				InputGridBeforeCellShowConsult(sender,e);
			}
		}
		private void InputItem_InputGridBeforeCellValidityCheck(object sender, UserControl.GridInput.RowChangeEventArgs e)
		{
			if(InputGridBeforeCellValidityCheck!=null)
			{
				InputGridBeforeCellValidityCheck(sender,e);
			}
		}

		private void InputItem_InputGridBeforeRowColChange(object sender, C1.Win.C1FlexGrid.RangeEventArgs e)
		{
			if(InputGridBeforeRowColChange!=null)
			{
				InputGridBeforeRowColChange(sender,e);
			}
		}

		private void InputItem_InputGridAfterRowColChange(object sender, C1.Win.C1FlexGrid.RangeEventArgs e)
		{
			if(InputGridAfterRowColChange!=null)
			{
				InputGridAfterRowColChange(sender,e);
			}
		}

		private void InputItem_GridInputBeforeDeleteRow(object sender, UserControl.GridInput.RowChangeEventArgs e)
		{
			if(InputGridBeforeDeleteRow!=null)
			{
				InputGridBeforeDeleteRow(sender,e);
			}
		}

		private void InputItem_GridInputBeforeInsertRow(object sender, UserControl.GridInput.RowChangeEventArgs e)
		{
			if(InputGridBeforeInsertRow!=null)
			{
				InputGridBeforeInsertRow(sender,e);
			}
		}

		private void InputItem_ButtonClick(object sender, EventArgs e)
		{
			if(ButtonClick!=null)
			{
				ButtonClick(sender,e);
			}
		}

		private void InputItem_InputComboBoxSelectedIndexChanged(object sender, EventArgs e)
		{
			
			if(InputComboBoxSelectedIndexChanged!=null)
			{
				InputComboBoxSelectedIndexChanged(sender,e);
			}
		}

		private void InputItem_InputItemEnter(object sender, System.EventArgs e)
		{
			
			if(InputItemEnter!=null)
			{
				InputItemEnter(sender,e);
			}
		}

		private void InputItem_InputItemLeave(object sender, System.EventArgs e)
		{
			
			if(InputItemLeave!=null)
			{
				InputItemLeave(sender,e);
			}
		}
		#endregion

		#region 自定义方法
		/// <summary>
		/// KeyChar 13 is carriage return (Enter); sending {TAB} moves focus along the tab order,
		/// and Handled stops the Enter from reaching the control.
		/// </summary>
		private void FrmBaseInput_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			if(LocationFocus && e.KeyChar==13)
			{
				System.Windows.Forms.SendKeys.Send("{TAB}");
				e.Handled=true;
			}
		}

		/// <summary>
		/// OperationState 0, 1 and 2 select the add, modify and browse caption suffixes; 2 also
		/// skips default focus. Any exception is shown in a message window and is not rethrown.
		/// </summary>
		public void CommonlyInputInitialize(string GroupInputCode,int OperationState)
		{
			try
			{
				AccessDataSet _AccessDataSet = new AccessDataSet();
				
				// The request carries one InParameter row: the group code, StylesType "0", and
				// "InputControl" as the name of the table expected back.
				DataSet _InDataSet = _AccessDataSet.CreatInDataSet("StylesInfo");
				DataTable _InParameter = new DataTable("InParameter");
				_InParameter.Columns.Add("StylesCode");
				_InParameter.Columns.Add("StylesType");
				_InParameter.Columns.Add("ReturnDataTableName");
				DataRow _InParameterNewRow = _InParameter.NewRow();
				_InParameterNewRow["StylesCode"]=GroupInputCode;
				_InParameterNewRow["StylesType"]="0";
				_InParameterNewRow["ReturnDataTableName"]="InputControl";
				_InParameter.Rows.Add(_InParameterNewRow);
				_InDataSet.Tables.Add(_InParameter);
				DataSet _OutDataSet = null;
				// Execute reports success as a bool; on failure the response's first table is
				// expected to hold a Message column.
				if(StaticVariable.sZENLEREXWebService.Execute(_InDataSet,out _OutDataSet))
				{
					// Only row 0 is read; an empty table throws and ends up in the catch block,
					// and int.Parse throws FormatException on non-numeric sizes.
					DataTable dt = _OutDataSet.Tables["InputControl"];
					int iWidth = int.Parse( dt.Rows[0]["FormWidth"].ToString());
					int iHeight = int.Parse( dt.Rows[0]["FormHeight"].ToString());
					int iTypeCode = int.Parse( dt.Rows[0]["TypeCode"].ToString());
					string sText = dt.Rows[0]["GroupInputName"].ToString().Trim();
					this.DefaultFocus = dt.Rows[0]["DefaultFocus"].ToString().Trim();
					// bool.Parse accepts "True"/"False" in any letter case; any other text throws.
					this.LocationFocus = bool.Parse( dt.Rows[0]["LocationFocus"].ToString());
					this.HelpKeyword = dt.Rows[0]["HelpKeyword"].ToString().Trim();
					this.RegisteredQueryOperationObjectCode= dt.Rows[0]["ServerQueryOperationObjectCode"].ToString().Trim();

					// Moves the form by half of the size change so it grows around its centre. For
					// example, Height 300 and iHeight 500 move Top up by 100. Integer division
					// drops odd remainders.
					this.Top -= (iHeight-this.Height)/2;
					this.Left -= (iWidth-this.Width)/2;
					this.Width=iWidth;
					this.Height=iHeight;

					// An OperationState other than 0 to 2 leaves the existing caption unchanged.
					if(this.StateExplain)
					{
						this._Text=sText;
						switch(OperationState)
						{
							case 0:
								this.Text=this._Text+"---新增";
								break;
							case 1:
								this.Text=this._Text+"---修改";
								break;
							case 2:
								this.Text=this._Text+"---浏览";
								break;
						}
					}
					else
					{
						this.Text=sText;
					}
					this.Expression = _OutDataSet.Tables["InputControlExpression"];
					DataTable dt_List = _OutDataSet.Tables["InputControlList"];
					// InputControlInitialize creates the controls from dt_List, and GroupInputType
					// has to be set before that call. The relay handlers are attached only
					// afterwards, so any event raised during initialization is not passed on.
					CommonProcess mCommonProcess=new CommonProcess();
					mCommonProcess.GroupInputType=iTypeCode;
					mCommonProcess.InputControlInitialize(this,dt_List,OperationState,_OutDataSet);
					mCommonProcess.InputItemEnter+=new EventHandler(this.InputItem_InputItemEnter);
					mCommonProcess.InputItemLeave += new EventHandler(this.InputItem_InputItemLeave);
					mCommonProcess.InputTextKeyDown += new KeyEventHandler(this.InputItem_InputTextKeyDown);
					mCommonProcess.InputTextKeyPress += new KeyPressEventHandler(this.InputItem_InputTextKeyPress);
					mCommonProcess.InputTextHelpButtonClick += new EventHandler(this.InputItem_InputTextHelpButtonClick);
					mCommonProcess.InputTextBeforeShowConsult += new EventHandler(this.InputItem_InputTextBeforeShowConsult);
					mCommonProcess.InputTextBeforeValidityCheck += new EventHandler(this.InputItem_InputTextBeforeValidityCheck);
					mCommonProcess.InputTextTextChangedLeave+=new EventHandler(this.InputItem_InputTextTextChangedLeave);
					mCommonProcess.InputCheckBoxCheckedChanged+=new EventHandler(this.InputItem_InputCheckBoxCheckedChanged);
					mCommonProcess.RadioButtonCheckedChanged+=new EventHandler(this.InputItem_RadioButtonCheckedChanged);
					mCommonProcess.ButtonClick+=new EventHandler(this.InputItem_ButtonClick);
					mCommonProcess.InputGridRowEditChange+=new UserControl.GridInput.RowChangeEventHandler(this.InputItem_InputGridRowEditChange);
					mCommonProcess.InputGridCellEditChange+=new UserControl.GridInput.RowChangeEventHandler(this.InputItem_InputGridCellEditChange);
					mCommonProcess.InputGridBeforeCellShowConsult+=new UserControl.GridInput.CellEditEventHandler(this.InputItem_InputGridBeforeCellShowConsult);
					mCommonProcess.InputGridBeforeCellValidityCheck+=new UserControl.GridInput.CellEditEventHandler(this.InputItem_InputGridBeforeCellValidityCheck);
					mCommonProcess.InputGridAfterRowColChange+=new C1.Win.C1FlexGrid.RangeEventHandler(this.InputItem_InputGridAfterRowColChange);
					mCommonProcess.InputGridBeforeRowColChange+=new C1.Win.C1FlexGrid.RangeEventHandler(this.InputItem_InputGridBeforeRowColChange);
					mCommonProcess.InputGridBeforeDeleteRow+=new UserControl.GridInput.RowEventHandler(this.InputItem_GridInputBeforeDeleteRow);
					mCommonProcess.InputGridBeforeInsertRow+=new UserControl.GridInput.RowEventHandler(this.InputItem_GridInputBeforeInsertRow);
					mCommonProcess.InputComboBoxSelectedIndexChanged+=new EventHandler(this.InputItem_InputComboBoxSelectedIndexChanged);
					
					// An empty keyword clears the namespace, so pressing F1 shows no help file for
					// this form.
					if(this.HelpKeyword!=string.Empty)
					{
						this.helpProviderBase.HelpNamespace=StaticVariable.HelpNamespace;
						this.helpProviderBase.SetHelpKeyword(this, this.HelpKeyword);
					}
					else
					{
						this.helpProviderBase.HelpNamespace=null;
						this.helpProviderBase.SetHelpKeyword(this,string.Empty);
					}
					// Default focus is applied only in add and modify states, not in browse (2).
					if(OperationState != 2)
					{
						if(this.DefaultFocus!=string.Empty)
						{
							Control mControl;
							mControl = CommonFunction.FindControl(this,this.DefaultFocus );
							if(mControl!=null)
							{
								int count;
								count = this.Controls.Count;
								// Only direct children of the form are checked: any child with
								// TabIndex 0 is moved to 1, so the target is left alone at 0.
								for(int i=0;i<count;i++)
								{
									if(this.Controls[i].TabIndex ==0)
									{
										this.Controls[i].TabIndex =1;
									}
								}
								mControl.TabIndex =0;
								// Each container between the target and the form also gets
								// TabIndex 0, so tabbing reaches the nested target first. The walk
								// stops at the first Form ancestor.
								while(true)
								{
									mControl= mControl.Parent ;
									if(mControl is Form)
									{
										break;
									}
									else
									{
										mControl.TabIndex =0;
									}
								}
							}
						}
					}
				}
				else
				{
					// The failure message is shown in place of building the form, so the form
					// keeps its designer size and caption.
					MessageWindow.Show(_OutDataSet.Tables[0].Rows[0]["Message"].ToString(),StaticVariable.MessageBoxTitle,MessageBoxButtons.OK,MessageBoxIcon.Error);
				}
				_OutDataSet = null;			
			}
			catch(Exception ex)
			{
				MessageWindow.Show(ex.Message,StaticVariable.MessageBoxTitle,MessageBoxButtons.OK,MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// A null template returned by the dialog leaves the current ReportTemplate in place.
		/// </summary>
		public void PrintSetupOperation(string sGroupInputCode)
		{
			ZENLEREX.Win.Reporting.Export.PageSetupDialog _PageSetupDialog = new ZENLEREX.Win.Reporting.Export.PageSetupDialog();
			_PageSetupDialog.GroupInputCode=sGroupInputCode;
			_PageSetupDialog.ReportTemplate=this.ReportTemplate;
			_PageSetupDialog.ShowDialog();
			if(_PageSetupDialog.ReportTemplate != null)
			{
				this.ReportTemplate=_PageSetupDialog.ReportTemplate;
			}
		}
		/// <summary>
		/// Differs from PrintOperation only in passing true as ShowPrint's fourth argument; both
		/// replace ReportTemplate with the result, including null.
		/// </summary>
		public void PrintViewOperation(string sGroupInputCode,System.Windows.Forms.Control cGrid)
		{
			CommonProcess mCommonProcess = new CommonProcess();
			this.ReportTemplate =mCommonProcess.ShowPrint(this.ReportTemplate,sGroupInputCode,this,true,cGrid);
		}
		public void PrintOperation(string sGroupInputCode,System.Windows.Forms.Control cGrid)
		{
			CommonProcess mCommonProcess = new CommonProcess();
			this.ReportTemplate =mCommonProcess.ShowPrint(this.ReportTemplate,sGroupInputCode,this,false,cGrid);
		}
		#endregion
	}
}
