/*
 * Entry form for bills made of a header and a detail grid: it takes a bill through add, edit and
 * browse states and talks to the server only through StaticVariable.sZENLEREXWebService.Execute,
 * passing DataSets built by AccessDataSet.CreatInDataSet with a service object code. The shared
 * QueryCondition table of Name/Value rows identifies the current bill. SaveOperation rebuilds it
 * from the key controls, QueryOperation and DeleteOperation send it, and HeadPage, EndPage,
 * TopPage and DownPage move it across the rows of QueryData for single-bill paging. OperationState
 * drives the title suffix, control states and print buttons, but control states and the change
 * event only apply once BillInitialize has set bInitialize, which is why Load reassigns the state.
 * Input events feed a dirty flag that OnClosing uses to offer a save, and F7 opens a linked form
 * for the focused field through reflection.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using ZENLEREX.Win.UserControl;
using ZENLEREX.Win.Common;

namespace ZENLEREX.Win.Frm
{
	/// <summary>
	/// Derives from FrmBaseInput, whose initialization, DefaultFocus, print helpers and input
	/// events this class uses without declaring them.
	/// </summary>
	public class FrmBill : FrmBaseInput
	{
		#region 自定义事件
		//OperationState属性改变时发生的事件
		[Category("新增"),Description("OperationState改变时产生")]
		public event System.EventHandler OperationStateChange;
		#endregion
		#region 常量、变量设置
		/// <summary>
		/// Set only after BillInitialize succeeds; until then OperationState changes only update
		/// the title, and GetBillData returns null.
		/// </summary>
		bool bInitialize = false;
		/// <summary>
		/// Form title captured at initialization, before StateText is appended.
		/// </summary>
		string sText = string.Empty;
		/// <summary>
		/// Dirty flag: set by the input handlers, cleared after a successful save, and read by
		/// OnClosing to decide whether to offer saving.
		/// </summary>
		bool bChange = false;
		/// <summary>
		/// Suffix appended to the title in BillInitialize; starts empty.
		/// </summary>
		string StateText = string.Empty;
		/// <summary>
		/// Style code handed to initialization and printing, and sent as GroupInputCode by the F7
		/// lookup.
		/// </summary>
		string _InputTextStylesCode = string.Empty;

		//单据表设置
		private string _MainTableName = "BillMainDataTable";				//单据主表
		/// <summary>
		/// Name of the table in a query result that is kept as BillConsignDataTable and sent back
		/// on save with the bill ID stamped into it.
		/// </summary>
		private string _ConsignDataTableName = string.Empty;				//关系数据表名称		
		/// <summary>
		/// Name of the detail grid control, looked up with FindControl for data collection, the
		/// empty-detail check and printing.
		/// </summary>
		private string _GridInputName = "Grid";								//单据明细窗口名称
		private string _BillIdNumberCode = string.Empty;				//单据ID、编号设置代码
		/// <summary>
		/// Passed to CommonProcess as CopyOperation when browsing data.
		/// </summary>
		private bool _Copy = false;											//复制标志
		//调用的服务对象代码
		private string _ServerQueryOperationObjectCode = string.Empty;	//查询服务对象代码
		/// <summary>
		/// The insert and update codes also decide in OnClosing whether a save prompt is possible:
		/// an empty code for the current state closes without asking.
		/// </summary>
		private string _ServerInsertOperationObjectCode = string.Empty;	//插入服务对象代码
		private string _ServerUpdateOperationObjectCode = string.Empty;	//修改服务对象代码
		private string _ServerDelOperationObjectCode = string.Empty;		//删除服务对象代码
		private string _ServerCheckOperationObjectCode = string.Empty;		//审核服务对象代码
		private string _ServerAbandonCheckOperationObjectCode = string.Empty;//反审核服务对象代码
		//查询条件代码
		private string _QueryConditionObjectCode = string.Empty;		//查询条件对象代码
		/// <summary>
		/// Second key control; SaveOperation adds its field as the second QueryCondition row.
		/// </summary>
		private string _QueryConditionComObjectCode = string.Empty;	//查询条件联合对象代码
		/// <summary>
		/// Name of a date control; when set, SaveOperation asks the server for KjYear and Period
		/// before saving.
		/// </summary>
		private string _GetKyYearPeriodDateObjectCode = string.Empty;//得到会计年月的日期对象代码
		private int _OperationState = 0;									//操作状态：0新增  1修改  2浏览
		/// <summary>
		/// The bill number and bill ID controls receive the BillCode and BillId that the save
		/// service returns.
		/// </summary>
		private string _BillCodeObjectCode = string.Empty;					//单据编号对象代码
		private string _BillIDObjectCode = string.Empty;						//单据ID对象代码
		private string _CheckObjectCode = string.Empty;						//审核对象代码
		//查询条件
		private DataTable _QueryCondition;									//查询条件
		/// <summary>
		/// Rows of the current result list; paging walks these rows, and DelQueryDataRow removes
		/// deleted bills from it.
		/// </summary>
		private DataTable _QueryData;											//查询的数据
		private bool _NotBillList = false;									//没有单据明细，也可以保存
		/// <summary>
		/// Set by GridDataQuoteMerge and passed to CommonProcess.QuoteMerge on every later
		/// BillBrowseData call; nothing here resets it.
		/// </summary>
		private bool _QuoteMerge = false;									//引用合并				
		//单据数据表
		private DataTable _BillConsignDataTable;
		/// <summary>
		/// Search state for GetFocusControl: the flag stops the recursion once objFocus is found,
		/// and both must be reset before each search.
		/// </summary>
		private bool bGetFocusControl = false;
		private object objFocus;
		//追加数据表
		public DataTable AddDataTable;
		#endregion

		/// <summary>
		/// The form subscribes to its own OperationStateChange so the print buttons follow the
		/// state.
		/// </summary>
		public FrmBill()
		{
			//
			// Windows 窗体设计器支持所必需的
			//
			InitializeComponent();
			OperationStateChange += new EventHandler(FrmBill_OperationStateChange);
		}

		/// <summary>
		/// Zero-sized button used only as a focus target in BillDataValidity.
		/// </summary>
		private System.Windows.Forms.Button FocusButton;
		private System.Windows.Forms.PictureBox pbBackGround;
		public System.Windows.Forms.ImageList imageListBase;
		private System.Windows.Forms.Panel panel1;
		public System.Windows.Forms.ToolBar toolBarBase;
		public System.Windows.Forms.ToolBarButton PrintButton;
		public System.Windows.Forms.ToolBarButton PrintViewButton;
		private System.ComponentModel.IContainer components;
		public System.Windows.Forms.ToolBarButton SeparatorButton1;

		/// <summary>
		/// 清理所有正在使用的资源。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Designer components are released only on explicit disposal; the base call runs in
			// both cases.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows 窗体设计器生成的代码
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FrmBill));
			this.FocusButton = new System.Windows.Forms.Button();
			this.pbBackGround = new System.Windows.Forms.PictureBox();
			this.imageListBase = new System.Windows.Forms.ImageList(this.components);
			this.panel1 = new System.Windows.Forms.Panel();
			this.toolBarBase = new System.Windows.Forms.ToolBar();
			this.PrintButton = new System.Windows.Forms.ToolBarButton();
			this.PrintViewButton = new System.Windows.Forms.ToolBarButton();
			this.SeparatorButton1 = new System.Windows.Forms.ToolBarButton();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// FocusButton
			// 
			this.FocusButton.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.FocusButton.Location = new System.Drawing.Point(234, 0);
			this.FocusButton.Name = "FocusButton";
			this.FocusButton.Size = new System.Drawing.Size(0, 0);
			this.FocusButton.TabIndex = 1;
			this.FocusButton.Text = "FocusButton";
			// 
			// pbBackGround
			// 
			this.pbBackGround.BackColor = System.Drawing.Color.Transparent;
			this.pbBackGround.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pbBackGround.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pbBackGround.Image = ((System.Drawing.Image)(resources.GetObject("pbBackGround.Image")));
			this.pbBackGround.Location = new System.Drawing.Point(0, 42);
			this.pbBackGround.Name = "pbBackGround";
			this.pbBackGround.Size = new System.Drawing.Size(680, 361);
			this.pbBackGround.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.pbBackGround.TabIndex = 0;
			this.pbBackGround.TabStop = false;
			// 
			// imageListBase
			// 
			this.imageListBase.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
			this.imageListBase.ImageSize = new System.Drawing.Size(20, 20);
			this.imageListBase.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListBase.ImageStream")));
			this.imageListBase.TransparentColor = System.Drawing.Color.FromArgb(((System.Byte)(213)), ((System.Byte)(221)), ((System.Byte)(231)));
			// 
			// panel1
			// 
			this.panel1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panel1.BackgroundImage")));
			this.panel1.Controls.Add(this.toolBarBase);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel1.Location = new System.Drawing.Point(0, 0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(680, 42);
			this.panel1.TabIndex = 13;
			// 
			// toolBarBase
			// 
			this.toolBarBase.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.toolBarBase.Appearance = System.Windows.Forms.ToolBarAppearance.Flat;
			this.toolBarBase.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
																							this.PrintButton,
																							this.PrintViewButton,
																							this.SeparatorButton1});
			this.toolBarBase.Divider = false;
			this.toolBarBase.Dock = System.Windows.Forms.DockStyle.None;
			this.toolBarBase.DropDownArrows = true;
			this.toolBarBase.ImageList = this.imageListBase;
			this.toolBarBase.Location = new System.Drawing.Point(10, 1);
			this.toolBarBase.Name = "toolBarBase";
			this.toolBarBase.ShowToolTips = true;
			this.toolBarBase.Size = new System.Drawing.Size(678, 43);
			this.toolBarBase.TabIndex = 12;
			this.toolBarBase.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBarBase_ButtonClick);
			// 
			// PrintButton
			// 
			this.PrintButton.Enabled = false;
			this.PrintButton.ImageIndex = 14;
			this.PrintButton.Tag = "PrintButton";
			this.PrintButton.Text = "打印";
			this.PrintButton.ToolTipText = "单据打印";
			// 
			// PrintViewButton
			// 
			this.PrintViewButton.Enabled = false;
			this.PrintViewButton.ImageIndex = 15;
			this.PrintViewButton.Tag = "PrintViewButton";
			this.PrintViewButton.Text = "预览";
			this.PrintViewButton.ToolTipText = "单据打印预览";
			// 
			// SeparatorButton1
			// 
			this.SeparatorButton1.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// FrmBill
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(213)), ((System.Byte)(217)), ((System.Byte)(231)));
			this.ClientSize = new System.Drawing.Size(680, 403);
			this.Controls.Add(this.pbBackGround);
			this.Controls.Add(this.FocusButton);
			this.Controls.Add(this.panel1);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "FrmBill";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "FrmBill";
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FrmBill_KeyDown);
			this.Load += new System.EventHandler(this.FrmBill_Load);
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);

		}			
		#endregion
		#region 属性定义
		//查询服务对象代码
		[Category("新增"),Description("Server端进行查询操作的对象代码")]
		public string ServerQueryOperationObjectCode
		{
			get
			{
				return _ServerQueryOperationObjectCode;
			}
			set
			{
				_ServerQueryOperationObjectCode = value;
			}
		}
		//插入服务对象代码
		[Category("新增"),Description("Server端进行插入操作的对象代码")]
		public string ServerInsertOperationObjectCode
		{
			get
			{
				return _ServerInsertOperationObjectCode;
			}
			set
			{
				_ServerInsertOperationObjectCode = value;
			}
		}
		//修改服务对象代码
		[Category("新增"),Description("Server端进行修改操作的对象代码")]
		public string ServerUpdateOperationObjectCode
		{
			get
			{
				return _ServerUpdateOperationObjectCode;
			}
			set
			{
				_ServerUpdateOperationObjectCode = value;
			}
		}
		//删除服务对象代码
		[Category("新增"),Description("Server端进行删除操作的对象代码")]
		public string ServerDelOperationObjectCode
		{
			get
			{
				return _ServerDelOperationObjectCode;
			}
			set
			{
				_ServerDelOperationObjectCode = value;
			}
		}
		//审核服务对象代码
		[Category("新增"),Description("Server端进行审核操作的对象代码")]
		public string ServerCheckOperationObjectCode
		{
			get
			{
				return _ServerCheckOperationObjectCode;
			}
			set
			{
				_ServerCheckOperationObjectCode = value;
			}
		}
		//反审核服务对象代码
		[Category("新增"),Description("Server端进行审核操作的对象代码")]
		public string ServerAbandonCheckOperationObjectCode
		{
			get
			{
				return _ServerAbandonCheckOperationObjectCode;
			}
			set
			{
				_ServerAbandonCheckOperationObjectCode = value;
			}
		}
		//查询条件对象代码
		[Category("新增"),Description("查询条件对象代码")]
		public string QueryConditionObjectCode
		{
			get
			{
				return _QueryConditionObjectCode;
			}
			set
			{
				_QueryConditionObjectCode = value;
			}
		}
		//查询条件联合对象代码
		[Category("新增"),Description("查询条件联合对象代码")]
		public string QueryConditionComObjectCode
		{
			get
			{
				return _QueryConditionComObjectCode;
			}
			set
			{
				_QueryConditionComObjectCode = value;
			}
		}
		//操作状态：0新增  1修改  2浏览
		[Browsable(false),Description("操作状态:0-新增  1-修改  2-浏览"),Category("新增")]
		public int OperationState
		{
			get
			{
				return _OperationState;
			}
			// The state is stored first so the switch and CommonProcess see the new value. _Text
			// keeps the untagged title, captured only while it is empty, so each change replaces
			// the suffix instead of stacking it: a title Bill becomes Bill---新增, then Bill---修改.
			set
			{
				_OperationState = value;
				if (_Text == string.Empty)
					_Text = this.Text;
				switch (OperationState)
				{
					case 0:
						this.Text = _Text + "---新增";
						// Entering add state restores the previously entered values through
						// InputControlResume, then focuses the DefaultFocus control if it can be
						// found.
						CommonProcess c = new CommonProcess();
						//记录上一次录入的数据
						c.InputControlResume(this);
						//设置默认的焦点控件
						if (DefaultFocus != string.Empty)
						{
							Control ctr = FindControl(DefaultFocus);
							if (ctr != null)
								ctr.Focus();
						}
						break;
					case 1:
						this.Text = _Text + "---修改";
						break;
					case 2:
						this.Text = _Text + "---浏览";
						break;
				}
				// Control states and the event are skipped before BillInitialize; FrmBill_Load
				// reassigns state 0 afterwards so they apply. Values outside 0 to 2 change no
				// title but still reach ControlOperationState.
				if (bInitialize)
				{
					CommonProcess commonProcess = new CommonProcess();
					commonProcess.ControlOperationState(this, _OperationState);//输入界面中各个控件的状态
					//激发OperationStateChange事件
					if (OperationStateChange != null)
						OperationStateChange(this, System.EventArgs.Empty);
				}
			}
		}
		//InputText外观的编码
		[Category("新增"),Description("InputText外观编码")]
		public string InputTextStylesCode
		{
			get
			{
				return _InputTextStylesCode;
			}
			set
			{
				_InputTextStylesCode = value;
			}
		}
		//输入网格名称
		[Category("新增"),Description("输入网格名称")]
		public string GridInputName
		{
			get
			{
				return _GridInputName;
			}
			set
			{
				_GridInputName = value;
			}
		}
		//修改时的查询条件
		[Browsable(false),Category("新增"),Description("修改时的查询条件")]
		public DataTable QueryCondition
		{
			get
			{
				return _QueryCondition;
			}
			// Stores a copy, so this form's own changes (renaming, Clear, paging values) do not
			// reach the caller's table, and the caller's later edits do not reach this one.
			set
			{
				if (value != null)
					_QueryCondition = value.Copy();
				else
					_QueryCondition = value;
			}
		}
		//查询的数据
		[Browsable(false),Category("新增"),Description("查询的数据")]
		public DataTable QueryData
		{
			get
			{
				return _QueryData;
			}
			set
			{
				_QueryData = value;
			}
		}
		//主表名
		[Category("新增"),Description("主数据表名称")]
		public string MainTableName
		{
			get
			{
				return _MainTableName;
			}
			set
			{
				_MainTableName = value;
			}
		}
		//关系数据表名称
		[Category("新增"),Description("关系数据表名称")]
		public string ConsignDataTableName
		{
			get
			{
				return _ConsignDataTableName;
			}
			set
			{
				_ConsignDataTableName = value;
			}
		}
		//获得单据数据源
		[Browsable(false),Category("新增"),Description("单据数据")]
		public DataSet GetBillData
		{
			get
			{
				// Collects the entered bill as a DataSet through CommonProcess.GetData, with
				// MainTableName as the header table; the grid is attached only when the named
				// control is exactly of type GridInput.
				if (bInitialize)
				{
					CommonProcess c = new CommonProcess();
					Control ctr = FindControl(GridInputName);
					if (ctr != null && ctr.GetType() == typeof(ZENLEREX.Win.UserControl.GridInput))
						c.BillGridInput = ((GridInput)ctr);
					return c.GetData(this, MainTableName);
				}
				else
					return null;
			}
		}
		//单据关系数据表
		[Browsable(false),Category("新增"),Description("单据关系数据表")]
		public DataTable BillConsignDataTable
		{
			get
			{
				return _BillConsignDataTable;
			}
			set
			{
				_BillConsignDataTable = value;
			}
		}
		//复制
		[Browsable(false),Category("新增"),Description("复制")]
		public bool Copy
		{
			get
			{
				return _Copy;
			}
			set
			{
				_Copy = value;
			}
		}
		//单据ID、编号设置代码
		[Category("新增"),Description("单据ID、编号设置代码")]
		public string BillIdNumberCode
		{
			get
			{
				return _BillIdNumberCode;
			}
			set
			{
				_BillIdNumberCode = value;
			}
		}
		//得到会计年月的日期对象代码
		[Category("新增"),Description("得到会计年月的日期对象代码")]
		public string GetKyYearPeriodDateObjectCode
		{
			get
			{
				return _GetKyYearPeriodDateObjectCode;
			}
			set
			{
				_GetKyYearPeriodDateObjectCode = value;
			}
		}
		//单据ID对象代码
		[Category("新增"),Description("单据ID对象代码")]
		public string BillIDObjectCode
		{
			get
			{
				return _BillIDObjectCode;
			}
			set
			{
				_BillIDObjectCode = value;
			}
		}
		//单据编号对象代码
		[Category("新增"),Description("单据编号对象代码")]
		public string BillCodeObjectCode
		{
			get
			{
				return _BillCodeObjectCode;
			}
			set
			{
				_BillCodeObjectCode = value;
			}
		}
		//审核对象代码
		[Category("新增"),Description("审核对象代码")]
		public string CheckObjectCode
		{
			get
			{
				return _CheckObjectCode;
			}
			set
			{
				_CheckObjectCode = value;
			}
		}
		//没有单据明细,可以保存
		[Category("新增"),DefaultValue(false),Description("没有单据明细,可以保存")]
		public bool NotBillList
		{
			get
			{
				return _NotBillList;
			}
			set
			{
				_NotBillList = value;
			}
		}
		#endregion
		#region 方法
		//查找控件对象
		public Control FindControl(string ControlName)
		{
			// Delegates the search by name, starting from this form, to
			// CommonFunction.FindControl.
			return CommonFunction.FindControl(this, ControlName);
		}
		//将界面控件复原到初始状态，并且记录数据
		public void BillInputControlResume()
		{
			// Resets the inputs and drops the relation table, so the next save does not send links
			// from a previously loaded bill.
			CommonProcess c = new CommonProcess();
			c.InputControlResume(this);
			BillConsignDataTable = null;
		}
		//将数据集中的数据显示在界面中
		public void BillBrowseData(DataSet OutDataSet, bool bReferenceDataOperation)
		{
			// The copy, reference and quote-merge flags are handed to CommonProcess.BrowseData
			// together with MainTableName to fill the controls from OutDataSet.
			CommonProcess c = new CommonProcess();
			c.CopyOperation = Copy;
			c.ReferenceDataOperation = bReferenceDataOperation;
			c.QuoteMerge = _QuoteMerge;
			c.BrowseData(this, MainTableName, OutDataSet);
		}
		//输入窗体单据公共初始化过程
		public void BillInitialize()
		{
			// Any exception is swallowed and leaves bInitialize false, so control states and the
			// state-change event stay off.
			try
			{
				CommonlyInputInitialize(_InputTextStylesCode, OperationState);
				bInitialize = true;
				sText = this.Text;
				this.Text = sText + StateText;
				// Moving the background picture to the last child index puts it at the back of the
				// z-order, behind the controls added by derived forms.
				this.Controls.SetChildIndex(pbBackGround, this.Controls.Count - 1);
			}
			catch
			{
			}
		}
		//单据数据合法性检查过程
		public bool BillDataValidity()
		{
			FocusButton.Focus();//由于进入时的焦点可能不能触发Validating事件，所以在此设置一个焦点
			// The result comes from CommonProcess.DataValidity over the whole form.
			CommonProcess c = new CommonProcess();
			return c.DataValidity(this);
		}
		//调Server层方法得到BillCode、BillId
		public bool GetBillIdCode(string BillCode, string BillDate, string ItemCode, bool Option, out string outsBillId, out string outsBillCode)
		{
			// The outputs are cleared first so they are empty on the failure path. The request is
			// a Name/Value table with BillCode, BillDate, ItemCode and Option, where true is sent
			// as "1" and false as "0".
			outsBillId = string.Empty;
			outsBillCode = string.Empty;
			DataTable dtQueryCondition = new DataTable("QueryCondition");
			dtQueryCondition.Columns.Add("Name");
			dtQueryCondition.Columns.Add("Value");
			DataRow dr = dtQueryCondition.NewRow();
			dr["Name"] = "BillCode";
			dr["Value"] = BillCode;
			dtQueryCondition.Rows.Add(dr);

			dr = dtQueryCondition.NewRow();
			dr["Name"] = "BillDate";
			dr["Value"] = BillDate;
			dtQueryCondition.Rows.Add(dr);

			dr = dtQueryCondition.NewRow();
			dr["Name"] = "ItemCode";
			dr["Value"] = ItemCode;
			dtQueryCondition.Rows.Add(dr);

			dr = dtQueryCondition.NewRow();
			dr["Name"] = "Option";
			dr["Value"] = (Option == true?"1":"0");
			dtQueryCondition.Rows.Add(dr);

			DataSet Input = new AccessDataSet().CreatInDataSet("GetBillIdCode ");
			Input.Tables.Add(dtQueryCondition);
			DataSet OutDataSet;
			// On success the first row of the first result table carries BillCode, which is
			// trimmed, and BillId.
			if (StaticVariable.sZENLEREXWebService.Execute(Input, out OutDataSet))
			{
				outsBillCode = OutDataSet.Tables[0].Rows[0]["BillCode"].ToString().Trim();
				outsBillId = OutDataSet.Tables[0].Rows[0]["BillId"].ToString();
				// The condition table is detached before the request DataSet is disposed.
				Input.Tables.Remove(dtQueryCondition);
				Input.Dispose();
				return true;
			}
			else
			{
				// On failure the server message is shown and the form switches to browse state 2
				// through the OperationState setter.
				Input.Tables.Remove(dtQueryCondition);
				Input.Dispose();
				MessageWindow.Show(OutDataSet.Tables[0].Rows[0]["Message"].ToString(),StaticVariable.MessageBoxTitle,MessageBoxButtons.OK,MessageBoxIcon.Error);
				OperationState = 2;
				return false;
			}
		}
		//调Server层方法得到BillCode、BillId
		public bool GetBillIdCode(string CompanyID, string BillCode, string BillDate, string ItemCode, bool Option, out string outsBillId, out string outsBillCode)
		{
			// Works like the overload above, with CompanyID sent as the first condition row.
			outsBillId = string.Empty;
			outsBillCode = string.Empty;
			DataTable dtQueryCondition = new DataTable("QueryCondition");
			dtQueryCondition.Columns.Add("Name");
			dtQueryCondition.Columns.Add("Value");
			DataRow dr = dtQueryCondition.NewRow();
            dr["Name"] = "CompanyID";
            dr["Value"] = CompanyID;
            dtQueryCondition.Rows.Add(dr);

			dr = dtQueryCondition.NewRow();
			dr["Name"] = "BillCode";
			dr["Value"] = BillCode;
			dtQueryCondition.Rows.Add(dr);

			dr = dtQueryCondition.NewRow();
			dr["Name"] = "BillDate";
			dr["Value"] = BillDate;
			dtQueryCondition.Rows.Add(dr);

			dr = dtQueryCondition.NewRow();
			dr["Name"] = "ItemCode";
			dr["Value"] = ItemCode;
			dtQueryCondition.Rows.Add(dr);

			dr = dtQueryCondition.NewRow();
			dr["Name"] = "Option";
			dr["Value"] = (Option == true?"1":"0");
			dtQueryCondition.Rows.Add(dr);

			DataSet Input = new AccessDataSet().CreatInDataSet("GetBillIdCode ");
			Input.Tables.Add(dtQueryCondition);
			DataSet OutDataSet;
			if (StaticVariable.sZENLEREXWebService.Execute(Input, out OutDataSet))
			{
				outsBillCode = OutDataSet.Tables[0].Rows[0]["BillCode"].ToString().Trim();
				outsBillId = OutDataSet.Tables[0].Rows[0]["BillId"].ToString();
				Input.Tables.Remove(dtQueryCondition);
				Input.Dispose();
				return true;
			}
			else
			{
				Input.Tables.Remove(dtQueryCondition);
				Input.Dispose();
				MessageWindow.Show(OutDataSet.Tables[0].Rows[0]["Message"].ToString(),StaticVariable.MessageBoxTitle,MessageBoxButtons.OK,MessageBoxIcon.Error);
				OperationState = 2;
				return false;
			}
		}		
		//调Server层的Select方法
		public bool QueryOperation(string ObjectCode, out DataSet OutDataSet)
		{
			// Returns false with a null OutDataSet when no condition is set or it has no rows,
			// without contacting the server.
			if (QueryCondition == null)
			{
				OutDataSet = null;
				return false;
			}
			else if (QueryCondition.Rows.Count < 1)
			{
				OutDataSet = null;
				return false;
			}
			else
			{
				// The table is renamed so it can be removed by that name after the call.
				QueryCondition.TableName = "QueryCondition";
				DataSet Input = new AccessDataSet().CreatInDataSet(ObjectCode);
				Input.Tables.Add(QueryCondition);
				if (StaticVariable.sZENLEREXWebService.Execute(Input, out OutDataSet))
				{
					// The relation table is taken from the result by ConsignDataTableName; the
					// name indexer of DataTableCollection returns null when the result has no such
					// table.
					BillConsignDataTable = OutDataSet.Tables[ConsignDataTableName];
					// Removing the table from Input before Dispose lets the same QueryCondition be
					// added to the next request, since a DataTable can belong to only one DataSet.
					Input.Tables.Remove("QueryCondition");
					Input.Dispose();
					return true;
				}
				else
				{
					Input.Tables.Remove("QueryCondition");
					Input.Dispose();
					return false;
				}
			}
		}
		//调Server层的Delete方法
		public bool DeleteOperation(string ObjectCode, out DataSet OutDataSet)
		{
            // Unlike QueryOperation, a missing condition yields an OutDataSet holding an exception
            // table so the caller can show the message; a condition with zero rows is still sent.
            if (QueryCondition == null)//如果查询条件为空，给出提示信息
            {
                OutDataSet = new DataSet();
                new AddExceptionTable(OutDataSet, "","没有查询条件！  ");
                return false;
            }
            else
            {
                QueryCondition.TableName = "QueryCondition";
                DataSet Input = new AccessDataSet().CreatInDataSet(ObjectCode);
                Input.Tables.Add(QueryCondition);
                if (StaticVariable.sZENLEREXWebService.Execute(Input, out OutDataSet))
                {
                    Input.Tables.Remove("QueryCondition");
                    Input.Dispose();
                    // After the server deletes the bill, it is also removed from the local list,
                    // and the condition moves to the first remaining row.
                    DelQueryDataRow();
                    return true;
                }
                else
                {
                    Input.Tables.Remove("QueryCondition");
                    Input.Dispose();
                    return false;
                }
            }            
		}
		//从QueryData中将删除的一行记录去掉
		public void DelQueryDataRow()
		{
			// With no list to update, the condition is simply cleared.
			if (QueryData == null)
				QueryCondition = null;
			else
			{
				// Only the first one or two condition rows take part in matching; QueryCondition
				// must have at least one row here.
				string ColumnName = QueryCondition.Rows[0]["Name"].ToString();
				string ColumnValue = QueryCondition.Rows[0]["Value"].ToString();
				string ColumnName1 = string.Empty;
				string ColumnValue1 = string.Empty;
				int RowCount = QueryCondition.Rows.Count;
				if (RowCount > 1)
				{
					ColumnName1 = QueryCondition.Rows[1]["Name"].ToString();
					ColumnValue1 = QueryCondition.Rows[1]["Value"].ToString();
				}
				int TotalRow = QueryData.Rows.Count;
				for (int i = 0; i < TotalRow; i++)
				{
					if (RowCount < 2)
					{
						if (QueryData.Rows[i][ColumnName].ToString().Trim() == ColumnValue)
						{
							// Delete followed by AcceptChanges removes the row from the collection
							// at once, so i and TotalRow are stepped back to recheck the row that
							// moved into position i.
							QueryData.Rows[i].Delete();
							QueryData.AcceptChanges();
							i--;
							TotalRow--;
						}
					}
					else
					{
						if (QueryData.Rows[i][ColumnName].ToString().Trim() == ColumnValue && QueryData.Rows[i][ColumnName1].ToString().Trim() == ColumnValue1)
						{
							QueryData.Rows[i].Delete();
							QueryData.AcceptChanges();
							i--;
							TotalRow--;
						}
					}
				}
				// HeadPage points the condition at the new first row; when the list is now empty,
				// the condition is cleared so no bill is selected.
				HeadPage();
				if (QueryData == null || (QueryData.Rows.Count == 0))
					QueryCondition = null;
			}
		}
		//调Server层的SaveOperation方法，由于增发记录时，单据需要保险成功以后得到服务器返回的单据号
		//以及插入的数据有多个DataTable，所以将dsData的DataTable放到OutDataSet中返回
		public bool SaveOperation(string ObjectCode, DataSet dsData, out DataSet OutDataSet)
		{
			// On every false return OutDataSet carries the reason: an exception table for a bill
			// without details, or the service reply when a call fails.
			OutDataSet = null;
			// CompanyID is read from the table literally named BillMainDataTable rather than
			// MainTableName, and only from its first row; it is forwarded to the period lookup
			// when it is not empty.
			DataTable dtRecordCompany = dsData.Tables["BillMainDataTable"];
			string sCompanyID = "";
			if (dtRecordCompany != null && dtRecordCompany.Columns.Contains("CompanyID") && dtRecordCompany.Rows[0]["CompanyID"] != null)
				sCompanyID = dtRecordCompany.Rows[0]["CompanyID"].ToString().Trim();
			//需要判断单据是否有明细数据
			if (!NotBillList && GridInputName.Trim() != "")
			{
				GridInput GridInput = (GridInput)FindControl(GridInputName);
				if (GridInput != null)
				{
					DataTable dtGridInput = dsData.Tables[GridInput.DataTableName];
					if (dtGridInput == null || dtGridInput.Rows.Count == 0)
					{
						OutDataSet = new DataSet();
                        new ZENLEREX.Win.Common.AddExceptionTable(OutDataSet, "", "单据没有明细数据,不能保存！");
						GridInput.Focus();
						return false;
					}
				}
			}
			// Period lookup: the date comes from the named control, as a short date string for
			// HDateTimePicker or as plain Text otherwise, and CompanyID is added as a second row
			// when known.
			if (GetKyYearPeriodDateObjectCode.Trim() != "")
			{
				DataTable dt = new DataTable("QueryCondition");
				dt.Columns.Add("Name");
				dt.Columns.Add("Value");
				DataRow dr = dt.NewRow();
				dr["Name"] = "Date";
				if (FindControl(GetKyYearPeriodDateObjectCode).GetType() == typeof(ZENLEREX.Win.UserControl.HDateTimePicker))
					dr["Value"] = ((ZENLEREX.Win.UserControl.HDateTimePicker)FindControl(GetKyYearPeriodDateObjectCode)).Value.ToShortDateString();
				else
					dr["Value"] = FindControl(GetKyYearPeriodDateObjectCode).Text;
				dt.Rows.Add(dr);
				if (sCompanyID != "")
				{
					dr = dt.NewRow();
					dr["Name"] = "CompanyID";
					dr["Value"] = sCompanyID;
					dt.Rows.Add(dr);
				}
				DataSet sInput = new AccessDataSet().CreatInDataSet("GetKyYearPeriod");
				sInput.Tables.Add(dt);
				if (StaticVariable.sZENLEREXWebService.Execute(sInput, out OutDataSet))
				{
					// The returned year and period are written into new columns on the first
					// header row; SecondKjYear is filled only when the service returns it.
					DataTable dtMD = dsData.Tables[MainTableName];//主数据
					dtMD.Columns.Add("KjYear");
					dtMD.Columns.Add("Period");
					dtMD.Columns.Add("SecondKjYear");
					DataRow drMD = dtMD.Rows[0];
					drMD["KjYear"] = OutDataSet.Tables["ReturnTable"].Rows[0]["KjYear"];
					drMD["Period"] = OutDataSet.Tables["ReturnTable"].Rows[0]["Period"];
					if (OutDataSet.Tables["ReturnTable"].Columns.Contains("SecondKjYear"))
						drMD["SecondKjYear"] = OutDataSet.Tables["ReturnTable"].Rows[0]["SecondKjYear"];
					OutDataSet.Dispose();
				}
				else
				{
					// A failed lookup stops the save, and OutDataSet holds the lookup reply.
					sInput.Dispose();
					return false;
				}
			}
			DataSet ds = new AccessDataSet().CreatInDataSet(ObjectCode);
			//将表取出来
			int TotalTables = dsData.Tables.Count;
			// Moves every table from dsData into the request. t stays 0 because t-- and t++
			// cancel, while TotalTables counts down: with 3 tables, Tables[0] is moved three
			// times. A table must leave dsData before it can join ds, so dsData ends up empty.
			for (int t = 0; t < TotalTables; t--, TotalTables--, t++)
			{
				DataTable dtSingle = dsData.Tables[t];
				dsData.Tables.Remove(dtSingle);
				ds.Tables.Add(dtSingle);
			}
			// Each relation row gets the current bill ID, taken from the BillIDObjectCode control,
			// in that control's FieldName column, and a copy is sent so the kept table stays out
			// of the request.
			if (BillConsignDataTable != null)
			{
				MyInputText myit = (MyInputText)FindControl(BillIDObjectCode);
				for (int j = 0; j < BillConsignDataTable.Rows.Count; j++)
				{
					BillConsignDataTable.Rows[j][myit.FieldName] = myit.Text;
				}
				DataTable dtBillConsign = BillConsignDataTable.Copy();
				ds.Tables.Add(dtBillConsign);
			}
            if (StaticVariable.sZENLEREXWebService.Execute(ds,out OutDataSet))
			{
				ds.Dispose();
				// A successful save clears the dirty flag, so closing afterwards does not prompt.
				bChange = false;
				// The ID and number assigned by the server are written back into their controls
				// when the reply contains a BillIdCode table.
				DataTable dt = OutDataSet.Tables["BillIdCode"];
				if (dt != null)
				{
					if (OutDataSet.Tables["BillIdCode"].Columns.Contains("BillId"))
						FindControl(BillIDObjectCode).Text = OutDataSet.Tables["BillIdCode"].Rows[0]["BillId"].ToString().Trim();
					if (OutDataSet.Tables["BillIdCode"].Columns.Contains("BillCode"))
						FindControl(BillCodeObjectCode).Text = OutDataSet.Tables["BillIdCode"].Rows[0]["BillCode"].ToString().Trim();
				}
				//Input的查询条件
				if (QueryCondition == null)
				{
					QueryCondition = new DataTable("QueryCondition");
					QueryCondition.Columns.Add("Name");
					QueryCondition.Columns.Add("Value");
				}
				else
					QueryCondition.Clear();
				//主表ID
				if (QueryConditionObjectCode != "")
				{
					DataRow dr1 = QueryCondition.NewRow();
					dr1["Name"] = ((MyInputText)FindControl(QueryConditionObjectCode)).FieldName;
					dr1["Value"] = ((MyInputText)FindControl(QueryConditionObjectCode)).TextBoxText.Trim();
					QueryCondition.Rows.Add(dr1);
				}
				//参加条件
				if (QueryConditionComObjectCode.Trim() != "")
				{
					DataRow dr1 = QueryCondition.NewRow();
					dr1["Name"] = ((MyInputText)CommonFunction.FindControl(this, QueryConditionComObjectCode)).FieldName;
					dr1["Value"] = ((MyInputText)CommonFunction.FindControl(this, QueryConditionComObjectCode)).TextBoxText.Trim();
					QueryCondition.Rows.Add(dr1);
				}
				return true;
			}
			else
			{
				ds.Dispose();
				return false;
			}
		}		
		//应用单据服务对象,主要进行单据操作
		public bool CheckOperation(string ObjectCode, DataTable dtQueryCondition, out DataSet OutDataSet)
		{
			// Sends the caller's condition table under ObjectCode and detaches it before
			// disposing, so the table stays usable by the caller.
			DataSet ds = new AccessDataSet().CreatInDataSet(ObjectCode);
			ds.Tables.Add(dtQueryCondition);
			if (StaticVariable.sZENLEREXWebService.Execute(ds, out OutDataSet))
			{
				ds.Tables.Remove(dtQueryCondition);
				ds.Dispose();
				return true;
			}
			else
			{
				ds.Tables.Remove(dtQueryCondition);
				ds.Dispose();
				return false;
			}
		}
		//调Server层的公共服务方法
		public bool PublicServerOperation(string ObjectCode, DataTable dtQueryCondition, out DataSet OutDataSet)
		{
			// Uses the same request pattern as CheckOperation for general service calls, such as
			// the F7 record lookup.
			DataSet Input = new AccessDataSet().CreatInDataSet(ObjectCode);
			Input.Tables.Add(dtQueryCondition);
			if (StaticVariable.sZENLEREXWebService.Execute(Input, out OutDataSet))
			{
				Input.Tables.Remove(dtQueryCondition);
				Input.Dispose();
				return true;
			}
			else
			{
				Input.Tables.Remove(dtQueryCondition);
				Input.Dispose();
				return false;
			}
		}
		//单页翻页-首单
		public bool HeadPage()
		{
			// Returns false when there is no list, or when the condition already matches the first
			// row in every Name/Value pair. Otherwise it copies the first row's values into the
			// condition and returns true: with condition BillId=7 and first row BillId=3, the
			// value becomes 3.
			if (QueryData != null && QueryData.Rows.Count != 0)
			{
				DataRow dr = QueryData.Rows[0];
				int RowCount = QueryCondition.Rows.Count;
				for (int i = 0; i < RowCount; i++)
				{
					// The first mismatch ends the check; only a full match through the last pair
					// means this bill is already the first one.
					if (QueryCondition.Rows[i]["Value"].ToString() == dr[QueryCondition.Rows[i]["Name"].ToString()].ToString())
					{
						if (i == RowCount - 1)
							return false;
					}
					else
						break;
				}
				for (int i = 0; i < RowCount; i++)
				{
					QueryCondition.Rows[i]["Value"] = dr[QueryCondition.Rows[i]["Name"].ToString()];
				}
				return true;
			}
			else
				return false;
		}
		//单页翻页-尾单
		public bool EndPage()
		{
			// Works like HeadPage, using the last row of QueryData.
			if (QueryData != null && QueryData.Rows.Count != 0)
			{
				DataRow dr = QueryData.Rows[QueryData.Rows.Count - 1];
				int RowCount = QueryCondition.Rows.Count;
				for (int i = 0; i < RowCount; i++)
				{
					if (QueryCondition.Rows[i]["Value"].ToString() == dr[QueryCondition.Rows[i]["Name"].ToString()].ToString())
					{
						if (i == RowCount - 1)
							return false;
					}
					else
						break;
				}
				for (int i = 0; i < RowCount; i++)
				{
					QueryCondition.Rows[i]["Value"] = dr[QueryCondition.Rows[i]["Name"].ToString()];
				}
				return true;
			}
			else
				return false;
		}
		//单页翻页-上一张
		public bool TopPage()
		{
			// Finds the first row that matches every condition pair, with values trimmed, and
			// selects the row before it. Returns false when the match is row 0 or no row matches.
			// With list rows 5, 6, 7 and current 6, the condition becomes 5.
			if (QueryData != null && QueryData.Rows.Count != 0)
			{
				int TotalRows = QueryData.Rows.Count;
				int RowCount = QueryCondition.Rows.Count;
				bool Success = false;
				DataRow drT = null;
				for (int i = 0; i < TotalRows; i++)
				{
					DataRow dr = QueryData.Rows[i];
					for (int j = 0; j < RowCount; j++)
					{
						if (QueryCondition.Rows[j]["Value"].ToString().Trim() == dr[QueryCondition.Rows[j]["Name"].ToString()].ToString().Trim())
						{
							if (j == RowCount - 1)
							{
								if (i != 0)
								{
									drT = QueryData.Rows[i - 1];
									Success = true;
								}
								else
									return false;
							}
						}
						else
							break;
					}
					// Success ends the outer scan at the first full match.
					if (Success)
						break;
				}
				if (drT != null)
				{
					for (int k = 0; k < QueryCondition.Rows.Count; k++)
					{
						QueryCondition.Rows[k]["Value"] = drT[QueryCondition.Rows[k]["Name"].ToString()];
					}
					return true;
				}
			}
			return false;
		}
		//单页翻页-下一张
		public bool DownPage()
		{
			// Scans backwards for the last matching row and selects the row after it; returns
			// false when that row is the last one or nothing matches. With rows 5, 6, 7 and
			// current 6, the condition becomes 7.
			if (QueryData != null && QueryData.Rows.Count != 0)
			{
				int TotalRows = QueryData.Rows.Count;
				int RowCount = QueryCondition.Rows.Count;
				bool Success = false;
				DataRow drT = null;
				for (int i = TotalRows - 1; i >= 0; i--)
				{
					DataRow dr = QueryData.Rows[i];
					for (int j = 0; j < RowCount; j++)
					{
						if (QueryCondition.Rows[j]["Value"].ToString().Trim() == dr[QueryCondition.Rows[j]["Name"].ToString()].ToString().Trim())
						{
							if (j == RowCount - 1)
							{
								if (i != TotalRows - 1)
								{
									drT = QueryData.Rows[i + 1];
									Success = true;
								}
								else
									return false;
							}
						}
						else
							break;
					}
					if (Success)
						break;
				}
				if (drT != null)
				{
					for (int k = 0; k < QueryCondition.Rows.Count; k++)
					{
						QueryCondition.Rows[k]["Value"] = drT[QueryCondition.Rows[k]["Name"].ToString()];
					}
					return true;
				}
			}
			return false;
		}
		#endregion

		private void FrmBill_Load(object sender, System.EventArgs e)
		{
			//单据初始化
			BillInitialize();
			// Reassigning state 0 reruns the setter now that bInitialize is true, which applies
			// the control states and raises OperationStateChange.
			if (OperationState == 0)
				OperationState = 0;
			// Browse state is not reassigned, so the print buttons are enabled directly here.
			if (OperationState == 2)
			{
				PrintButton.Enabled = true;
				PrintViewButton.Enabled = true;
			}
			//事件的响应
			OnEvent();
		}
		private void toolBarBase_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			// Only the print and preview buttons are handled here; other toolbar buttons are
			// ignored.
			if (e.Button.Equals(PrintButton))//打印
				PrintButtonOperation();
			else if (e.Button.Equals(PrintViewButton))//预览
				PrintViewButtonOperation();
		}
		private void PrintViewButtonOperation()
		{
			try
			{
				// The grid found by GridInputName is passed with the style code to the preview
				// helper, and any error is reported in a message box.
				Control SummaryGrid = ZENLEREX.Win.Common.CommonFunction.FindControl(this, GridInputName);
				PrintViewOperation(InputTextStylesCode, SummaryGrid);
			}
			catch (Exception e)
			{
                ZENLEREX.Win.Common.MessageWindow.Show(e.Message, StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}
		private void PrintButtonOperation()
		{
			Control SummaryGrid = ZENLEREX.Win.Common.CommonFunction.FindControl(this, GridInputName);
			PrintOperation(InputTextStylesCode, SummaryGrid);
		}
		private void FrmBill_OperationStateChange(object sender, EventArgs e)
		{
			// Printing is allowed only in browse state 2; the add and edit states disable both
			// buttons.
			if (OperationState == 2)//浏览状态
			{
				PrintButton.Enabled = true;
				PrintViewButton.Enabled = true;
			}
			else//修改状态
			{
				PrintButton.Enabled = false;
				PrintViewButton.Enabled = false;
			}
		}
		//界面中各个控件的响应事件
		private void OnEvent()
		{
			// Change tracking is attached only here, after initialization, so input events raised
			// while the form loads leave bChange untouched.
			this.InputCheckBoxCheckedChanged += new EventHandler(FrmBill_InputChanged);
			this.InputGridCellEditChange += new GridInput.RowChangeEventHandler(FrmBill_InputGridEditChange);
			this.InputGridRowEditChange += new GridInput.RowChangeEventHandler(FrmBill_InputGridEditChange);
			this.InputTextTextChangedLeave += new EventHandler(FrmBill_InputChanged);
			this.RadioButtonCheckedChanged += new EventHandler(FrmBill_InputChanged);
			this.InputComboBoxSelectedIndexChanged += new EventHandler(FrmBill_InputChanged);
		}
		private void FrmBill_InputChanged(object sender, EventArgs e)
		{
			// Browse state never marks the bill as changed.
			if (OperationState == 2)
				return;
			try
			{
				#region 文本框的改变
				// Types are matched exactly, so subclasses of these controls fall through to the
				// final line and always set the flag. Each branch compares the sender's current
				// value with its DefaultValue, so bChange reflects only the control that raised
				// the latest event.
				if (sender.GetType().Equals(typeof(ZENLEREX.Win.UserControl.MyInputText)))
				{
					if (((ZENLEREX.Win.UserControl.MyInputText)sender).DefaultValue != ((ZENLEREX.Win.UserControl.MyInputText)sender).Text)
						bChange = true;
					else
						bChange = false;
					return;
				}
				#endregion
				#region CheckBox的改变
				if (sender.GetType().Equals(typeof(ZENLEREX.Win.UserControl.InputCheckBox)))
				{
					if (((ZENLEREX.Win.UserControl.InputCheckBox)sender).DefaultValue != ((ZENLEREX.Win.UserControl.InputCheckBox)sender).Checked.ToString())
						bChange = true;
					else
						bChange = false;
					return;
				}
				#endregion
				#region ComboBox的改变
				if (sender.GetType().Equals(typeof(ZENLEREX.Win.UserControl.InputComboBox)))
				{
					if (((ZENLEREX.Win.UserControl.InputComboBox)sender).DefaultValue != ((ZENLEREX.Win.UserControl.InputComboBox)sender).SelectedValue.ToString())
						bChange = true;
					else
						bChange = false;
					return;
				}		
				#endregion
				#region RadioButton的改变
				if (sender.GetType().Equals(typeof(ZENLEREX.Win.UserControl.GroupRadioButton)))
				{
					if (((ZENLEREX.Win.UserControl.GroupRadioButton)sender).DefaultValue != ((ZENLEREX.Win.UserControl.MyRadioButton)sender).value)
						bChange = true;
					else
						bChange = false;
					return;
				}
				#endregion
				// Any other sender counts as a change. Exceptions in the comparisons are swallowed
				// and leave the flag as it was.
				bChange = true;
			}
			catch
			{}
		}
		private void FrmBill_InputGridEditChange(object sender, GridInput.RowChangeEventArgs e)
		{
			if (OperationState == 2)
				return;
			// Any grid cell or row edit outside browse state marks the bill as changed.
			bChange = true;
		}
		//窗体的Closing事件
		protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
		{
			//如果没有插入、修改代码，则直接退出。
			if ((ServerInsertOperationObjectCode == "" && OperationState == 0) || (ServerUpdateOperationObjectCode == "" && OperationState == 1))
				return;
			#region 如果没有发生变化则返回
			// Unchanged bills and browse state close normally. Otherwise the user is asked, with
			// No as the default. Yes validates and then saves through the insert service in state
			// 0 or the update service in state 1, and closing is cancelled when validation or
			// saving fails.
			if (!bChange)
				base.OnClosing (e);	
			else if (OperationState == 2)
				base.OnClosing (e);	
			else
			{
				string sServiceCode = OperationState == 0 ? ServerInsertOperationObjectCode : ServerUpdateOperationObjectCode;
				if (ZENLEREX.Win.Common.MessageWindow.Show("单据数据已改变,是否保存？",StaticVariable.MessageBoxTitle,MessageBoxButtons.YesNo, MessageBoxIcon.Question,MessageBoxDefaultButton.Button2) == DialogResult.Yes)
				{
					if (BillDataValidity())
					{
						DataSet OutDataSet;
						if (SaveOperation(sServiceCode, GetBillData, out OutDataSet))
							base.OnClosing(e);
						else
							e.Cancel = true;
					}
					else
						e.Cancel = true;
				}
				base.OnClosing(e);
			}
			#endregion
		}
		//查询操作
		private void QueryRecordOperation()
		{
			//先得到查询条件（字段名、查询条件）
			string FieldName = string.Empty;
			string QueryValue = string.Empty;
			// F7 lookup: finds the focused control and derives a field name and value from it. It
			// then asks Sys_GetRecordConnect which form handles that field for this
			// InputTextStylesCode, and opens that form in browse state for the value.
			objFocus = null;
			bGetFocusControl = false;
			GetFocusControl(this);//得到焦点控件
			try
			{
				if (objFocus != null)
				{
					// A focused inner text box belongs to a MyInputText two parents up, which
					// supplies the field name and text; an empty value or the text null ends the
					// lookup.
					if (objFocus.GetType().FullName == "ZENLEREX.Win.UserControl.BaseTextBox")
					{
						ZENLEREX.Win.UserControl.MyInputText MyIT = (ZENLEREX.Win.UserControl.MyInputText)((ZENLEREX.Win.UserControl.BaseTextBox)objFocus).Parent.Parent;
						FieldName = MyIT.FieldName;
						QueryValue = MyIT.TextBoxText.Trim();
						if (QueryValue == string.Empty || QueryValue == "null")
							return;
					}
					if (objFocus.GetType().FullName == "ZENLEREX.Win.UserControl.InputComboBox")
					{
						ZENLEREX.Win.UserControl.InputComboBox IComb = (ZENLEREX.Win.UserControl.InputComboBox)objFocus;
						FieldName = IComb.FieldName;
						QueryValue = IComb.SelectedValue.ToString().Trim();
						if (QueryValue == string.Empty || QueryValue == "null")
							return;
					}
					else if (objFocus.GetType().FullName == "ZENLEREX.Win.UserControl.GridInput")
					{
						// For the grid, the current cell's column maps through Colmns to its field
						// name; an empty or null cell ends the lookup.
						ZENLEREX.Win.UserControl.GridInput GridInput = (ZENLEREX.Win.UserControl.GridInput)objFocus;
						if (GridInput[GridInput.Row, GridInput.Col] != null && GridInput[GridInput.Row, GridInput.Col] != DBNull.Value && GridInput[GridInput.Row, GridInput.Col].ToString().Trim() != string.Empty)
						{
							FieldName = GridInput.Colmns[GridInput.Cols[GridInput.Col].Name].FieldsName;
							QueryValue = GridInput[GridInput.Row, GridInput.Col].ToString().Trim();
						}
						else
							return;
					}
				}
			}
			catch
			{
				// Any failure while reading the focused control silently ends the lookup.
				return;
			}
			//首先使用窗体代码设置进行查询
			DataTable QueryCondition = new DataTable("QueryCondition");
			// This local table hides the QueryCondition property and carries the style code and
			// field name rather than Name/Value pairs.
			QueryCondition.Columns.Add("GroupInputCode");
			QueryCondition.Columns.Add("FieldName");
			DataRow dr = QueryCondition.NewRow();
			dr["GroupInputCode"] = InputTextStylesCode;
			dr["FieldName"] = FieldName;
			QueryCondition.Rows.Add(dr);
			DataSet OutDataSet;
			// A failed service call shows the message from the reply's Exception table.
			if (PublicServerOperation("Sys_GetRecordConnect", QueryCondition, out OutDataSet))
			{
				// Only a single matching row is acted on; zero or several rows end the lookup
				// without a message.
				if (OutDataSet.Tables["ReturnTable"].Rows.Count == 1)//如果不存在定制程序，则退出
				{
					try
					{
						// The DLL is loaded from the application folder, and the class named in
						// ClassName is resolved case-insensitively, throwing when it is missing,
						// then created through the given binding flags.
						System.Reflection.Assembly MyReportAssembly = System.Reflection.Assembly.LoadFrom(Application.StartupPath + "\\" + OutDataSet.Tables["ReturnTable"].Rows[0]["DLLFileName"].ToString().Trim());
						Type MyReport = null;
						object obj = null;
						MyReport = MyReportAssembly.GetType(OutDataSet.Tables["ReturnTable"].Rows[0]["ClassName"].ToString().Trim(), true, true);
						obj = MyReport.InvokeMember(null, System.Reflection.BindingFlags.CreateInstance | System.Reflection.BindingFlags.DeclaredOnly | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, null, null);
						//设置查询条件：QueryCondition
						DataTable dtQuery = new DataTable("QueryCondition");
						dtQuery.Columns.Add("Name");
						dtQuery.Columns.Add("Value");
						DataRow drQuery = dtQuery.NewRow();
						drQuery["Name"] = FieldName;
						drQuery["Value"] = QueryValue;
						dtQuery.Rows.Add(drQuery);
						object[] obj1 = new object[1];
						obj1[0] = dtQuery;
						int OperationStateValue = 2;
						object[] obj2 = new object[1];
						obj2[0] = OperationStateValue;
						// QueryCondition and OperationState are set through the type that declares
						// them, because DeclaredOnly limits the member search. That is the direct
						// base for FrmCommonlyInput forms and one level higher for
						// FrmCodeSchemeInput forms; other base types get neither value.
						if (MyReport.BaseType.FullName == "ZENLEREX.Win.Frm.FrmCommonlyInput")
						{
							MyReport.BaseType.InvokeMember("QueryCondition", System.Reflection.BindingFlags.DeclaredOnly | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.SetProperty, null, obj, obj1);
							MyReport.BaseType.InvokeMember("OperationState", System.Reflection.BindingFlags.DeclaredOnly | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.SetProperty, null, obj, obj2);
						}
						else if (MyReport.BaseType.FullName == "ZENLEREX.Win.Frm.FrmCodeSchemeInput")
						{
							MyReport.BaseType.BaseType.InvokeMember("QueryCondition", System.Reflection.BindingFlags.DeclaredOnly | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.SetProperty, null, obj, obj1);
							MyReport.BaseType.BaseType.InvokeMember("OperationState", System.Reflection.BindingFlags.DeclaredOnly | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.SetProperty, null, obj, obj2);
						}
						string MethodName = OutDataSet.Tables["ReturnTable"].Rows[0]["Method"].ToString().Trim();
						// The method named in the Method column is called with no arguments, and
						// any error in this block is swallowed.
						System.Reflection.MethodInfo M = MyReport.GetMethod (MethodName, new System.Type[0] {});
						M.Invoke(obj,null);
					}
					catch
					{
					}
				}
			}
			else
				ZENLEREX.Win.Common.MessageWindow.Show(OutDataSet.Tables["Exception"].Rows[0]["Message"].ToString(), StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
		}
		/// <summary>
		/// Depth-first search for the focused control, starting at obj; it stops descending once
		/// bGetFocusControl is set. Callers must clear objFocus and bGetFocusControl first, as
		/// QueryRecordOperation does.
		/// </summary>
		private void GetFocusControl(object obj)
		{
			if (((Control)obj).Focused)
			{
				objFocus =obj;
				bGetFocusControl = true;
			}
			else
			{
				for (int i = 0;i < ((Control)obj).Controls.Count; i++)
				{
					GetFocusControl(((Control)obj).Controls[i]);
					if (bGetFocusControl)
						return;
				}
			}
		}

		private void FrmBill_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Only a plain F7 with no modifier keys starts the lookup.
			if (e.KeyData == Keys.F7)
				QueryRecordOperation();
		}
		/// <summary>
		/// Appends rows from dtAddData to the grid's data table, skipping any row whose key values
		/// already exist there, and marks the form for quote merging in later BillBrowseData calls.
		/// </summary>
		public void GridDataQuoteMerge(ZENLEREX.Win.UserControl.GridInput _GridInput, DataTable dtAddData, string sKey1ColumnName, string sKey2ColumnName, string sKey3ColumnName)
		{
			// Key 1 is required and must exist in dtAddData; keys 2 and 3 are optional and are
			// ignored when their names are empty or missing from dtAddData.
			if (_GridInput == null || dtAddData == null || sKey1ColumnName == null || sKey1ColumnName == string.Empty || dtAddData.Columns[sKey1ColumnName] == null)
			{
				ZENLEREX.Win.Common.MessageWindow.Show("输入参数不正确", StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
			AddDataTable = dtAddData;
			_QuoteMerge = true;
			DataTable dt = _GridInput.GridDataSource;
			string sKey1Value = string.Empty;
			string sKey2Value = string.Empty;
			string sKey3Value = string.Empty;
			string sFilter = string.Empty;
			string sDataTableColumnName = string.Empty;
			for (int r = 0; r < dtAddData.Rows.Count; r++)
			{
				sKey1Value = dtAddData.Rows[r][sKey1ColumnName].ToString().Trim();
				// Single quotes are doubled for the DataTable.Select expression: a key value A'1
				// on column ItemCode gives ItemCode = 'A''1'. The key columns must also exist in
				// the grid's table for Select to evaluate.
				sFilter = sKey1ColumnName + " = '" + sKey1Value.Replace("'", "''") + "'";
				if (sKey2ColumnName != null && sKey2ColumnName != string.Empty && dtAddData.Columns[sKey2ColumnName] != null)
				{
					sKey2Value = dtAddData.Rows[r][sKey2ColumnName].ToString().Trim();
					sFilter = sFilter + " AND " + sKey2ColumnName + " = '" + sKey2Value.Replace("'", "''") + "'";
				}
				if (sKey3ColumnName != null && sKey3ColumnName != string.Empty && dtAddData.Columns[sKey3ColumnName] != null)
				{
					sKey3Value = dtAddData.Rows[r][sKey3ColumnName].ToString().Trim();
					sFilter = sFilter + " AND " + sKey3ColumnName + " = '" + sKey3Value.Replace("'", "''") + "'";

				}
				DataRow[] drs = dt.Select(sFilter);
				// Rows already present are left unchanged; only missing ones are added.
				if (drs.Length <= 0)//如果不存在则加入
				{
					DataRow drNew = dt.NewRow();
					for (int c = 0; c < dt.Columns.Count; c++)
					{
						// Each grid column is filled from the dtAddData column named by its
						// ReferenceFieldName. The text null becomes an empty string, and columns
						// with no source keep their defaults.
						sDataTableColumnName = _GridInput.Colmns[dt.Columns[c].ColumnName.ToString().Trim()].ReferenceFieldName;
						if (dtAddData.Columns.Contains(sDataTableColumnName))
							if (dtAddData.Rows[r][sDataTableColumnName] != null && dtAddData.Rows[r][sDataTableColumnName].ToString().Trim() == "null")
								drNew[dt.Columns[c].ColumnName.ToString().Trim()] = "";
							else
								drNew[dt.Columns[c].ColumnName.ToString().Trim()] = dtAddData.Rows[r][sDataTableColumnName];
					}
					dt.Rows.Add(drNew);
				}
			}
			// The table is assigned back so the grid shows the added rows.
			_GridInput.GridDataSource = dt;
		}
	}
}
