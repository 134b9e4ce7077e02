/*
 * A query-and-display form. The user fills condition controls in QueryConditionGroupBox, and
 * QueryButton_Click validates them and turns them into a QueryCondition table. QueryOperation
 * sends that table with ServerQueryOperationObjectCode through the web service, and a successful
 * reply is written back into the form's controls under QueryReturnTableName. On load the style
 * code is applied, any preset QueryCondition rows are copied into the condition controls, and the
 * query runs by itself when the query button is hidden. SaveOperation is the matching send path
 * for edited data, and GetBillData reads the form back into a DataSet.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using ZENLEREX.Win.Common;

using ZENLEREX.Win.UserControl;



namespace ZENLEREX.Win.Frm
{
	public class FrmRowInput : ZENLEREX.Win.Frm.FrmBaseInput
	{

		#region 字段区

		public System.Windows.Forms.ImageList imageListBase;
		private System.Windows.Forms.ToolBarButton PrintButton;
		private System.Windows.Forms.ToolBarButton PrintViewButton;
		private System.Windows.Forms.ToolBarButton SeparatorButton1;
		private System.Windows.Forms.Panel panel1;
		public System.Windows.Forms.ToolBar toolBarBase;
		private System.Windows.Forms.GroupBox QueryConditionGroupBox;
		private System.Windows.Forms.Button QueryButton;
		private System.Windows.Forms.Button FocusButton;
		/// <summary>
		/// Name/Value rows that FrmRow_Load copies into the matching condition controls before any
		/// query runs; when null that step is skipped.
		/// </summary>
		private System.Data.DataTable _QueryCondition;
		/// <summary>
		/// The four type* fields start as throwaway instances whose runtime types
		/// GetRecursiveBrowseData compares against, and are then overwritten with whichever control
		/// matched.
		/// </summary>
		private MyInputText typeMyInputText;
		private GroupRadioButton typeGroupRadioButton;
		private InputCheckBox typeInputCheckBox;
		private InputComboBox typeInputComboBox;
		/// <summary>
		/// 必须的设计器变量
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private string _InputTextStylesCode = string.Empty;
		private string _QueryReturnTableName = string.Empty;
		private string _ServerQueryOperationObjectCode = string.Empty;
		private string _ServerSaveOperationObjectCode = string.Empty;
		#endregion
		
		public FrmRowInput()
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

		#region Windows 窗体设计器生成的代码
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FrmRowInput));
			this.imageListBase = new System.Windows.Forms.ImageList(this.components);
			this.PrintButton = new System.Windows.Forms.ToolBarButton();
			this.PrintViewButton = new System.Windows.Forms.ToolBarButton();
			this.SeparatorButton1 = new System.Windows.Forms.ToolBarButton();
			this.panel1 = new System.Windows.Forms.Panel();
			this.toolBarBase = new System.Windows.Forms.ToolBar();
			this.FocusButton = new System.Windows.Forms.Button();
			this.QueryConditionGroupBox = new System.Windows.Forms.GroupBox();
			this.QueryButton = new System.Windows.Forms.Button();
			this.panel1.SuspendLayout();
			this.QueryConditionGroupBox.SuspendLayout();
			this.SuspendLayout();
			// 
			// imageListBase
			// 
			this.imageListBase.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
			this.imageListBase.ImageSize = new System.Drawing.Size(20, 20);
			this.imageListBase.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListBase.ImageStream")));
			this.imageListBase.TransparentColor = System.Drawing.Color.FromArgb(((System.Byte)(213)), ((System.Byte)(221)), ((System.Byte)(231)));
			// 
			// PrintButton
			// 
			this.PrintButton.ImageIndex = 14;
			this.PrintButton.Tag = "PrintButton";
			this.PrintButton.Text = "打印";
			this.PrintButton.ToolTipText = "单据打印";
			// 
			// PrintViewButton
			// 
			this.PrintViewButton.ImageIndex = 15;
			this.PrintViewButton.Tag = "PrintViewButton";
			this.PrintViewButton.Text = "预览";
			this.PrintViewButton.ToolTipText = "单据打印预览";
			// 
			// SeparatorButton1
			// 
			this.SeparatorButton1.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// panel1
			// 
			this.panel1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panel1.BackgroundImage")));
			this.panel1.Controls.AddRange(new System.Windows.Forms.Control[] {
																				 this.toolBarBase,
																				 this.FocusButton});
			this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel1.Location = new System.Drawing.Point(0, 0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(624, 42);
			this.panel1.TabIndex = 16;
			// 
			// toolBarBase
			// 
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
			// 
			// FocusButton
			// 
			this.FocusButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.FocusButton.Location = new System.Drawing.Point(128, 16);
			this.FocusButton.Name = "FocusButton";
			this.FocusButton.Size = new System.Drawing.Size(8, 16);
			this.FocusButton.TabIndex = 18;
			this.FocusButton.Text = "FocusButton";
			// 
			// QueryConditionGroupBox
			// 
			this.QueryConditionGroupBox.Controls.AddRange(new System.Windows.Forms.Control[] {
																								 this.QueryButton});
			this.QueryConditionGroupBox.Location = new System.Drawing.Point(0, 42);
			this.QueryConditionGroupBox.Name = "QueryConditionGroupBox";
			this.QueryConditionGroupBox.Size = new System.Drawing.Size(624, 53);
			this.QueryConditionGroupBox.TabIndex = 17;
			this.QueryConditionGroupBox.TabStop = false;
			// 
			// QueryButton
			// 
			this.QueryButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.QueryButton.Location = new System.Drawing.Point(536, 16);
			this.QueryButton.Name = "QueryButton";
			this.QueryButton.Size = new System.Drawing.Size(80, 22);
			this.QueryButton.TabIndex = 0;
			this.QueryButton.Text = "查询(&Q)";
			this.QueryButton.Click += new System.EventHandler(this.QueryButton_Click);
			// 
			// FrmRowInput
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(213)), ((System.Byte)(217)), ((System.Byte)(231)));
			this.ClientSize = new System.Drawing.Size(624, 317);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.QueryConditionGroupBox,
																		  this.panel1});
			this.Name = "FrmRowInput";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "FrmRowInput";
			this.Load += new System.EventHandler(this.FrmRow_Load);
			this.panel1.ResumeLayout(false);
			this.QueryConditionGroupBox.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
		#region 属性区
		[Description("Server端进行查询操作的对象代码"),Category("新增")]
		public  string ServerQueryOperationObjectCode
		{
			set
			{
				this._ServerQueryOperationObjectCode = value;
			}
			get
			{
				return this._ServerQueryOperationObjectCode;
			}
		}	

		[Description("Server端进行插入操作的对象代码"),Category("新增")]
		public  string ServerSaveOperationObjectCode
		{
			set
			{
				this._ServerSaveOperationObjectCode = value;
			}
			get
			{
				return this._ServerSaveOperationObjectCode;
			}
		}	

		[Description("InputText外观编码"),Category("新增")]
		public  string InputTextStylesCode
		{
			set
			{
				this._InputTextStylesCode = value;
			}
			get
			{
				return this._InputTextStylesCode;
			}
		}	
	
		[Description("查询条件"),Category("新增"),Browsable(false)]
		public  System.Data.DataTable QueryCondition
		{
			set
			{
				this._QueryCondition = value;
			}
			get
			{
				return this._QueryCondition;
			}
		}	

		[Description("查询返回表名"),Category("新增")]
		public  string QueryReturnTableName
		{
			set
			{
				this._QueryReturnTableName = value;
			}
			get
			{
				return this._QueryReturnTableName;
			}
		}	

		[Description("单据数据"),Category("新增"),Browsable(false)]
		public  DataSet GetBillData
		{
			get
			{
				// Nothing is cached: every read builds a new CommonProcess and calls GetData
				// again.
				CommonProcess commonProcess = new CommonProcess();
				return commonProcess.GetData(this,this.QueryReturnTableName);
			}
		}
		#endregion
		#region 方法区
		public Control FindControl(string ControlName)
		{
			return CommonFunction.FindControl(this, ControlName);
		}
	
		public void BillBrowseData(DataSet OutDataSet,bool bReferenceDataOperation)
		{
			CommonProcess commonProcess = new CommonProcess();
			commonProcess.ReferenceDataOperation=bReferenceDataOperation;
			commonProcess.BrowseData(this,this.QueryReturnTableName, OutDataSet);
		}
		
		public void BillInitialize()
		{
			try
			{
				// Any exception from initialization is swallowed, so the form still loads with
				// whatever styling was applied before the failure.
				CommonlyInputInitialize(this._InputTextStylesCode,0);
			}
			catch{}
		}
		

		public bool BillDataValidity()
		{
			// Moving focus onto the tiny FocusButton takes it away from any input control, so that
			// control's leave handling runs before DataValidity reads the form.
			FocusButton.Focus();
			CommonProcess d = new CommonProcess();
			return d.DataValidity(this);
		}
		#endregion

		#region 操作
		/// <summary>
		/// 查询操作方法
		/// </summary>
		/// <param name="ObjectCode">Server端数据库对象代码</param>
		/// <param name="QueryCondition">查询条件表值</param>
		private void QueryOperation(string ObjectCode,DataTable QueryCondition)
		{
			AccessDataSet Accessds= new AccessDataSet();
			DataSet InDataSet=Accessds.CreatInDataSet(ObjectCode);
			// The condition table is attached only for this call and detached afterwards. A
			// DataTable cannot belong to two DataSets at once, and detaching leaves the caller's
			// table free again.
			if(QueryCondition!=null)
				InDataSet.Tables.Add(QueryCondition);
			DataSet OutDataSet = new DataSet();
			// On success the reply is browsed into the form with reference-data handling off. On
			// failure the reply must carry an Exception table, and the Message of its first row is
			// shown.
			if(StaticVariable.sZENLEREXWebService.Execute(InDataSet,out OutDataSet))
				BillBrowseData(OutDataSet,false);
			else
				MessageWindow.Show(OutDataSet.Tables["Exception"].Rows[0]["Message"].ToString().Trim(),StaticVariable.MessageBoxTitle,MessageBoxButtons.OK,MessageBoxIcon.Error);
			if(QueryCondition!=null)
				InDataSet.Tables.Remove(QueryCondition);
			InDataSet.Dispose();
		}
		/// <summary>
		/// 插入更改操作
		/// </summary>
		/// <param name="ObjectCode">Server端数据库对象代码</param>
		/// <param name="dsData">表结果集</param>
		protected bool SaveOperation(string ObjectCode,DataSet dsData,out DataSet OutDataSet)
		{
			AccessDataSet Accessds= new AccessDataSet();
			DataSet InDataSet=Accessds.CreatInDataSet(ObjectCode);
			int TableQuantity = dsData.Tables.Count;
			// The i++ and i-- cancel out, so every pass takes table 0 while TableQuantity counts
			// down. With 3 tables there are 3 passes, and dsData ends empty. Each table must leave
			// dsData before it can join InDataSet.
			for(int i=0;i<TableQuantity;i++,TableQuantity--,i--)
			{
				DataTable dt = dsData.Tables[i];
				dsData.Tables.Remove(dt);
				InDataSet.Tables.Add(dt);
			}
			OutDataSet = new DataSet();
			if(StaticVariable.sZENLEREXWebService.Execute(InDataSet,out OutDataSet))
				return true;
			else
				return false;
		}
		#endregion

		#region 事件
		private void QueryButton_Click(object sender, System.EventArgs e)
		{
			CommonProcess commonProcess = new CommonProcess();
			if(!commonProcess.DataValidity(this.QueryConditionGroupBox))
				return;
			DataSet QueryConditionDataSet=commonProcess.CreateQueryCondition(this.QueryConditionGroupBox);
			DataTable tbconditionpriority=QueryConditionDataSet.Tables["QueryCondition"];
			// Detached first because QueryOperation adds this table to another DataSet, which
			// would throw while it still belongs to this one.
			QueryConditionDataSet.Tables.Remove(tbconditionpriority);
			this.QueryOperation(this.ServerQueryOperationObjectCode,tbconditionpriority);	
		}

		private void FrmRow_Load(object sender, System.EventArgs e)
		{
			this.BillInitialize();
			if(this.QueryCondition!=null)
				this.BrowseData(this.QueryConditionGroupBox,this.QueryCondition);
			// With the query button hidden, the query runs once after the form is shown using the
			// conditions already filled in.
			this.BeginInvoke(new MethodInvoker(this.RunQueryIfButtonHidden));
		}

		private void RunQueryIfButtonHidden()
		{
			if(!this.QueryButton.Visible)
				this.QueryButton_Click(this,EventArgs.Empty);
		}
		#endregion

		#region 组件方法区
		/// <summary>
		/// Browse界面数据
		/// </summary>
		/// <param name="obj">窗体</param>
		/// <param name="dtBillData">最顶层数据集</param>
		public void BrowseData(Control obj,DataTable dtBillData)
		{
			typeMyInputText=new MyInputText();
			typeInputCheckBox=new InputCheckBox();
			typeGroupRadioButton=new GroupRadioButton();
			typeInputComboBox=new InputComboBox();
			int ControlQuantity=obj.Controls.Count;
			// Every direct child of obj is tried against every row. An exception, such as a
			// missing Name or Value column, abandons the remaining rows for that child only.
			for(int i=0;i<ControlQuantity;i++)
			{
				try
				{
					for(int j=0;j<dtBillData.Rows.Count;j++)
					{
						DataRow drBillData=dtBillData.Rows[j];
						GetRecursiveBrowseData(obj.Controls[i],drBillData);
					}
				}
				catch{}
				
			}
		}
		/// <summary>
		/// Browse界面数据
		/// </summary>
		/// <param name="obj">控件</param>
		/// <param name="drBillData">数据行</param>
		private void GetRecursiveBrowseData(Control obj,DataRow drBillData)
		{
			// Types must match exactly, so subclasses of these controls are not filled. Only obj
			// itself is examined, never its children. A return ends only this row's call, so a
			// later row with the same Name overwrites the value.
			if(obj.GetType()==typeMyInputText.GetType())
			{
				typeMyInputText=(MyInputText)obj;
				if(typeMyInputText.FieldName.Trim()==drBillData["Name"].ToString().Trim())
				{
					// Example: a row with Name "Code" and Value " A01 " sets the control whose
					// FieldName is "Code" to "A01".
					typeMyInputText.TextBoxText=drBillData["Value"].ToString().Trim();
					return;
				}				
			}
			if(obj.GetType()==typeInputComboBox.GetType())
			{
				typeInputComboBox=(InputComboBox)obj;
				if(typeInputComboBox.FieldName.Trim()==drBillData["Name"].ToString().Trim())
				{
					typeInputComboBox.Value=drBillData["Value"].ToString().Trim();
					return;
				}				
			}
			if(obj.GetType()==typeInputCheckBox.GetType())
			{
				typeInputCheckBox=(InputCheckBox)obj;
				if(typeInputCheckBox.FieldName.Trim()==drBillData["Name"].ToString().Trim())
				{
					// Only "0" or "False" after trimming clears the box; any other value,
					// including an empty one, checks it.
					typeInputCheckBox.Checked=drBillData["Value"].ToString().Trim()=="0"||drBillData["Value"].ToString().Trim()=="False"?false:true;
					return;
				}				
			}
			if(obj.GetType()==typeGroupRadioButton.GetType())
			{
				typeGroupRadioButton=(GroupRadioButton)obj;
				if(typeGroupRadioButton.FieldName.Trim()==drBillData["Name"].ToString().Trim())
					typeGroupRadioButton.value=drBillData["Value"].ToString().Trim();
			}
		}
		#endregion
	}
}
