/*
 * Base input dialog with Save and Cancel buttons that tracks an add/edit/browse state and keeps a
 * local result table in step with saved records. Setting OperationState retitles the form, resets
 * it for adding, and raises OperationStateChange. CommonProcess does the validation, gathers
 * control values into data tables and shows returned data in the controls. For edits,
 * UpdateQueryCondition must first build QueryCondition from up to two key controls.
 * FindCurrentRecordNo, called by UpdateQueryData, then locates the matching QueryData row, which
 * must already be set.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;
using System.Data;
using ZENLEREX.Win.Common;
using ZENLEREX.Win.UserControl;


namespace ZENLEREX.Win.Frm
{
	public class FrmCommonlyInput : FrmBaseInput
	{
		public XPButton CancelOperationButton;
		public XPButton SaveButton;
		#region 属性

		/// <summary>
		/// Only 0, 1 and 2 have cases in OperationStatus and UpdateQueryData; any other value
		/// changes neither title nor data.
		/// </summary>
		private int _OperationState=0;//操作状态(0-新增,1-修改,2-浏览)
		private bool _Copy=false;//复制
		private DataTable _QueryCondition;//修改时的查询条件
		private DataTable _QueryData;//查询的数据
		private bool _IsAllowOperation=true;//是否允许操作
		private string _InputControlsStylesCode=string.Empty;//控件组外观编码
		/// <summary>
		/// Passed to CommonProcess as the table name when gathering or showing data.
		/// </summary>
		private string _MainTableName="BaseSetDataTable";//主数据表名称

		private string _ServerQueryOperationObjectCode = string.Empty;//Server端进行查询操作的对象代码
		private string _ServerInsertOperationObjectCode = string.Empty;//Server端进行插入操作的对象代码
		private string _ServerUpdateOperationObjectCode = string.Empty;//Server端进行修改操作的对象代码
		/// <summary>
		/// Names the control that supplies the first key row in UpdateQueryCondition; the next
		/// field names the optional second key control.
		/// </summary>
		private string _QueryConditionObjectCode = string.Empty;//查询条件对象代码
		private string _QueryConditionComObjectCode = string.Empty;//查询条件联合对象代码


		[Category("新增"),Description("Server端进行查询操作的对象代码")]
		public string ServerQueryOperationObjectCode
		{
			get{return _ServerQueryOperationObjectCode;}
			set{_ServerQueryOperationObjectCode=value;}
		}
		[Category("新增"),Description("Server端进行插入操作的对象代码")]
		public string ServerInsertOperationObjectCode
		{
			get{return _ServerInsertOperationObjectCode;}
			set{_ServerInsertOperationObjectCode=value;}
		}
		[Category("新增"),Description("Server端进行修改操作的对象代码")]
		public string ServerUpdateOperationObjectCode
		{
			get{return _ServerUpdateOperationObjectCode;}
			set{_ServerUpdateOperationObjectCode=value;}
		}
		[Category("新增"),Description("查询条件对象代码")]
		public string QueryConditionObjectCode
		{
			get{return _QueryConditionObjectCode;}
			set{_QueryConditionObjectCode=value;}
		}
		[Category("新增"),Description("查询条件联合对象代码")]
		public string QueryConditionComObjectCode
		{
			get{return _QueryConditionComObjectCode;}
			set{_QueryConditionComObjectCode=value;}
		}
		#endregion
	
		#region  自定义事件
		/// <summary>
		/// OperationState改变时产生
		/// </summary>
		[Category("新增"),Description("OperationState改变时产生")]
		public event EventHandler OperationStateChange;//OperationState改变时产生
		#endregion

		public FrmCommonlyInput()
		{
			InitializeComponent();
		}

		#region 自定义属性
		/// <summary>
		/// 操作状态(0-新增,1-修改,2-浏览)
		/// </summary>
		[Category("新增"),Description("操作状态(0-新增,1-修改,2-浏览"),Browsable(false)]
		public int OperationState
		{
			get{return _OperationState;}
			// The setter runs OperationStatus and raises the event even when the value is
			// unchanged, which the Load handler relies on.
			set 
			{
				_OperationState=value;
				OperationStatus();
				if(OperationStateChange!=null)
				{
					OperationStateChange(this,EventArgs.Empty);
				}
			}
		}
		/// <summary>
		/// 复制
		/// </summary>
		[Category("新增"),Description("复制"),Browsable(false)]
		public bool Copy
		{
			get{return _Copy;}
			set{_Copy=value;}
		}
		/// <summary>
		/// 修改时的查询条件
		/// </summary>
		[Category("新增"),Description("修改时的查询条件"),Browsable(false)]
		public DataTable QueryCondition
		{
			get{return _QueryCondition;}
			set{_QueryCondition=value;}
		}
		/// <summary>
		/// 查询的数据
		/// </summary>
		[Category("新增"),Description("查询的数据"),Browsable(false)]
		public DataTable QueryData
		{
			get{return _QueryData;}
			set{_QueryData=value;}
		}
		/// <summary>
		/// 是否允许操作
		/// </summary>
		[Category("新增"),Description("是否允许操作"),Browsable(false)]
		public bool IsAllowOperation
		{
			get{return _IsAllowOperation;}
			set{_IsAllowOperation=value;}
		}
		/// <summary>
		/// 控件组外观编码
		/// </summary>
		[Category("新增"),Description("控件组外观编码")]
		public string InputControlsStylesCode
		{
			get{return _InputControlsStylesCode;}
			set{_InputControlsStylesCode=value;}
		}
		[Category("新增"),Description("主数据表名称")]
		public string MainTableName
		{
			get{return _MainTableName;}
			set{_MainTableName=value;}
		}
		#endregion
		#region 共用自定义函数

		/// <summary>
		/// 根据控件名称获得控件句柄
		/// </summary>
		/// <param name="ControlName"></param>
		/// <returns></returns>
		public System.Windows.Forms.Control FindControl(string ControlName)
		{
			return CommonFunction.FindControl(this,ControlName);
		}
		/// <summary>
		/// 更新修改时的查询条件
		/// </summary>
		public void UpdateQueryCondition()
		{
			// The first row is always added, even when QueryConditionObjectCode is blank or its
			// control is missing, so its Name and Value can stay DBNull; the second row is added
			// only when QueryConditionComObjectCode is set.
			DataTable tableStruct=new DataTable("QueryCondition");
			tableStruct.Columns.Add("Name");//表名
			tableStruct.Columns.Add("Value");//表达式
			DataRow tRow=tableStruct.NewRow();
			//保存判断，查询条件控件是可选择的
			if(QueryConditionObjectCode.Trim() != string.Empty)
			{
				Control objTextCode = this.FindControl(QueryConditionObjectCode);
				if(objTextCode!=null)//记录编码
				{
					// Compares exact runtime types, so a control derived from MyInputText or
					// InputComboBox leaves the row's fields unset.
					if(objTextCode.GetType()==typeof(MyInputText))
					{
						tRow["Name"]=((MyInputText)objTextCode).FieldName;
						tRow["Value"]=((MyInputText)objTextCode).TextBoxText.Trim();
					}
					if(objTextCode.GetType()==typeof(InputComboBox))
					{
						tRow["Name"]=((InputComboBox)objTextCode).FieldName;
						tRow["Value"]=((InputComboBox)objTextCode).Value;
					}
				}
			}
			tableStruct.Rows.Add(tRow);
			//修改查询条件联合对象代码
			if(QueryConditionComObjectCode.Trim() != string.Empty)
			{
				// A fresh row is needed because tRow already belongs to the table.
				tRow=tableStruct.NewRow();
				Control objTextLabel = this.FindControl(QueryConditionComObjectCode);
				if(objTextLabel!=null)
				{
					if(objTextLabel.GetType()==typeof(MyInputText))
					{
						tRow["Name"]=((MyInputText)objTextLabel).FieldName;
						tRow["Value"]=((MyInputText)objTextLabel).TextBoxText.Trim();
					}
					if(objTextLabel.GetType()==typeof(InputComboBox))
					{
						tRow["Name"]=((InputComboBox)objTextLabel).FieldName;
						tRow["Value"]=((InputComboBox)objTextLabel).Value;
					}
				}
				tableStruct.Rows.Add(tRow);
			}
			this.QueryCondition=tableStruct;
		}


		/// <summary>
		/// 通用输入框功能：输入数据有效性判断函数
		/// 
		/// </summary>
		/// <returns></returns>
		public bool CommonlyInputDataValidity()//基础设置维护网络资源公共函数――数据有效性判断函数
		{
			SaveButton.Focus();
			CommonProcess objCommonProcess=new CommonProcess();
			return objCommonProcess.DataValidity(this);
		}
		/// <summary>
		/// 通用输入框功能：从控件中收集数据
		/// 
		/// </summary>
		/// <param name="inDataSet"></param>
		public void CommonlyInputGetData(DataSet inDataSet)//基础设置维护网络资源公共函数――数据准备
		{
			CommonProcess objCommonProcess=new CommonProcess();
			DataSet ds=objCommonProcess.GetData(this,MainTableName);
			// i++ and i-- cancel, so each pass takes Tables[0] while l counts down; with three
			// tables the loop runs three times. A table can belong to only one DataSet, so it is
			// removed before being added to inDataSet.
			int l=ds.Tables.Count;
			//将数据转移作为返回值
			for(int i=0;i<l;i++,l--,i--)
			{
				System.Data.DataTable t=ds.Tables[i];
				ds.Tables.Remove(t);
				inDataSet.Tables.Add(t);
			}
		}
		/// <summary>
		/// 通用输入框功能：将数据显示在控件中
		/// 基础设置维护网络资源公共函数――从BaseSetReturnData获取数据显示在控件中函数
		/// 调用该函数后会复制数据
		/// </summary>
		/// <param name="BaseSetReturnData"></param>
		public void CommonlyInputBrowseData(DataSet BaseSetReturnData)
		{
			CommonProcess objCommonProcess=new CommonProcess();
			// The copy flag is set only for this BrowseData call and cleared afterwards.
			objCommonProcess.CopyOperation=Copy;
			objCommonProcess.BrowseData(this,MainTableName,BaseSetReturnData);
			objCommonProcess.CopyOperation=false;
		}
		/// <summary>
		/// 通用输入框功能：更新DataTable查询到的数据
		/// 基础设置维护网络公共资源――刷新数据
		/// </summary>
		/// <param name="BaseSetReturnTable"></param>
		public void UpdateQueryData(DataTable BaseSetReturnTable)
		{
			// A null or empty result changes nothing; only the first returned row is used.
			if(BaseSetReturnTable==null) return ;
			if (BaseSetReturnTable.Rows.Count == 0)
				return;

			// Adding appends a new QueryData row, copying each column by name; columns missing
			// from the result are skipped and keep their defaults.
			if(this.OperationState==0)
			{
				DataRow tNewRow=this.QueryData.NewRow();
				for(int i=0;i<this.QueryData.Columns.Count;i++)
				{
					try
					{
						tNewRow[i]=BaseSetReturnTable.Rows[0][QueryData.Columns[i].ToString()];
					}
					catch
					{
					}
				}
				QueryData.Rows.Add(tNewRow);
			}
			// Editing overwrites the located row's whole ItemArray with values matched by column
			// name; browse state (2) changes nothing.
			if(this.OperationState==1)
			{
				// The returned row is null when the condition values no longer match a row, and
				// nothing is updated then.
				DataRow dr=FindCurrentRecordNo();
				if(dr==null) return;
				int nColumns=this.QueryData.Columns.Count;
                object[] objValues = new object[nColumns];
				for (int i = 0; i < nColumns; i++)
				{
					try
					{
						objValues[i]=BaseSetReturnTable.Rows[0][QueryData.Columns[i].ColumnName];
					}
					catch
					{
					}
				}
                dr.ItemArray = objValues;
			}
		}
		/// <summary>
		/// 通用输入框功能：查询到当前记录所在DataTable的行数
		/// 基础设置维护网络公共资源――查询
		/// </summary>
		/// <returns></returns>
		public DataRow FindCurrentRecordNo()
		{
			// QueryCondition must exist with at least one row; at most its first two rows become
			// the key.
			string strMainTableFieldName1=QueryCondition.Rows[0]["Name"].ToString();
			string strMainTableFieldValue1=QueryCondition.Rows[0]["Value"].ToString().Trim();
			//两个关键字
			string strMainTableFieldName2=string.Empty;
			string strMainTableFieldValue2=string.Empty;
			int nKeyValuesCount = QueryCondition.Rows.Count;
			object[] objKeyValues;//关键字
			DataColumn[] objKeys;//关键字集合
			if (nKeyValuesCount > 1)
			{
				objKeyValues = new object[2];
				objKeys = new DataColumn[2];
				strMainTableFieldName2=QueryCondition.Rows[1]["Name"].ToString();
				strMainTableFieldValue2=QueryCondition.Rows[1]["Value"].ToString().Trim();
				objKeyValues[0] = strMainTableFieldValue1;
				objKeys[0] = this.QueryData.Columns[strMainTableFieldName1];
				objKeyValues[1] = strMainTableFieldValue2;
				objKeys[1] = this.QueryData.Columns[strMainTableFieldName2];
			}
			else
			{
				objKeyValues = new object[1];
				objKeyValues[0] = strMainTableFieldValue1;
				objKeys = new DataColumn[1];
				objKeys[0] = this.QueryData.Columns[strMainTableFieldName1];
			}
			// Setting PrimaryKey adds a unique constraint on these columns, so their values in
			// QueryData must be unique.
			this.QueryData.PrimaryKey = objKeys;
            // Find takes key values in PrimaryKey order and returns null when no row matches.
            DataRow row = this.QueryData.Rows.Find(objKeyValues);
            return row;
		}
		/// <summary>
		/// 基础设置维护网络资源公共函数――输入框操作状态
		/// </summary>
		private void OperationStatus()
		{
			// The title without a suffix is saved once, so later state changes replace the suffix
			// instead of stacking it: "Dept" becomes "Dept---新增", then "Dept---修改".
			if(_Text==string.Empty)
				_Text=this.Text;
			switch(OperationState)
			{
				case 0:
					if(StateExplain)
						this.Text=this._Text+"---新增";
					CommonProcess objCommonProcess=new CommonProcess();
					// Only the add state resets the controls through CommonProcess and moves focus
					// to DefaultFocus, if that control is found.
					objCommonProcess.InputControlResume(this);
					if(DefaultFocus!=string.Empty)
					{
						Control objControl=FindControl(DefaultFocus);
						if(objControl != null)
							objControl.Focus();
					}
					break;	
				case 1:
					if(StateExplain)
						this.Text=this._Text+"---修改";
					break;
				case 2:
					if(StateExplain)
						this.Text=this._Text+"---浏览";
					break;
			}
		}
		#endregion
		#region 窗体事件
		private void FrmCommonlyInput_Paint(object sender, PaintEventArgs e)
		{
			// A form that disallows operation closes itself the first time it paints.
			if(this.IsAllowOperation==false)
				this.Close();
		}
		private void FrmCommonlyInput_Load(object sender, EventArgs e)
		{
			// Assigning 0 again runs the setter (title, reset, focus, event), which a field that
			// starts at 0 never went through.
			CommonlyInputInitialize(InputControlsStylesCode,OperationState);
			if(OperationState==0)
				OperationState=0;
		}
		#endregion
		/// <summary>
		/// Clean up any resources being used.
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

		#region Windows Form Designer generated code

		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Creates the two shared buttons and wires the Load and Paint handlers that derived forms
		/// inherit.
		/// </summary>
		private void InitializeComponent()
		{
			ResourceManager resources = new ResourceManager(typeof(FrmCommonlyInput));
			this.SaveButton = new XPButton();
			this.CancelOperationButton = new XPButton();
			this.SuspendLayout();
			// 
			// SaveButton
			// 
			this.SaveButton.BtnShape= ZENLEREX.Win.UserControl.emunType.BtnShape.Rectangle;
			this.SaveButton.BtnStyle= ZENLEREX.Win.UserControl.emunType.XPStyle.NORMAL;
			this.SaveButton.Location=new Point(186,18);
			this.SaveButton.Name = "SaveButton";
			this.SaveButton.TabIndex=79;
			this.SaveButton.Text = "保存(&S)";
			// 
			// CancelOperationButton
			// 
			this.CancelOperationButton.BtnShape= ZENLEREX.Win.UserControl.emunType.BtnShape.Rectangle;
			this.CancelOperationButton.BtnStyle= ZENLEREX.Win.UserControl.emunType.XPStyle.NORMAL;
			this.CancelOperationButton.Location=new Point(288,18);
			this.CancelOperationButton.Name = "CancelOperationButton";
			this.CancelOperationButton.TabIndex=0;
			this.CancelOperationButton.Text = "取消(&C)";
			// 
			// FrmCommonlyInput
			// 
			this.AutoScaleBaseSize = new Size(6,14);
			this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(234)),((System.Byte)(236)),((System.Byte)(243)));
			this.ClientSize = new Size(392,81);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.CancelOperationButton,
																		  this.SaveButton});
			this.FormBorderStyle = FormBorderStyle.FixedSingle;
			this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FrmCommonlyInput";
			this.Text = "FrmCommonlyInput";
			this.Load += new EventHandler(this.FrmCommonlyInput_Load);
			this.Paint += new PaintEventHandler(this.FrmCommonlyInput_Paint);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
