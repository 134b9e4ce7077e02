/*
 * Fetches the coding scheme for an item from the web service and shows it in a chosen control as
 * groups of asterisks. GetCodeScheme puts the item code into a one-row Name/Value "QueryCondition"
 * table inside a "GetCodeSchemeInfo" request and sends it through
 * StaticVariable.sZENLEREXWebService.Execute. It keeps the first returned CodeScheme in the
 * CodeScheme property. The other properties only hold object codes, and the base form supplies
 * FindControl, the buttons and the operation-state handling.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using ZENLEREX.Win.Common;
using ZENLEREX.Win.UserControl;


namespace ZENLEREX.Win.Frm
{
	public class FrmCodeSchemeInput : FrmCommonlyInput
	{
		#region 属性

		private string _CodeScheme=string.Empty;//编码方案
		private string _CodeInputObjectCode=string.Empty;//编码输入对象代码
		private string _ParentCodeObjectCode=string.Empty;//上级对象代码
		private string _CodeLevelObjectCode=string.Empty;//级次对象代码
		private string _CodeSchemeCode=string.Empty;//编码规则代码
		private string _CodeSchemeShowObjectCode=string.Empty;//编码规则显示对象代码

		[Category("新增"),Description("编码方案"),Browsable(false)]
		public string CodeScheme
		{
			get{return _CodeScheme;}
			set{_CodeScheme=value;}
		}
		[Category("新增"),Description("编码输入对象代码")]
		public string CodeInputObjectCode
		{
			get{return _CodeInputObjectCode;}
			set{_CodeInputObjectCode=value;}
		}
		[Category("新增"),Description("上级对象代码")]
		public string ParentCodeObjectCode
		{
			get{return _ParentCodeObjectCode;}
			set{_ParentCodeObjectCode=value;}
		}
		[Category("新增"),Description("级次对象代码")]
		public string CodeLevelObjectCode
		{
			get{return _CodeLevelObjectCode;}
			set{_CodeLevelObjectCode=value;}
		}
		[Category("新增"),Description("编码规则代码")]
		public string CodeSchemeCode
		{
			get{return _CodeSchemeCode;}
			set{_CodeSchemeCode=value;}
		}
		[Category("新增"),Description("编码规则显示对象代码")]
		public string CodeSchemeShowObjectCode
		{
			get{return _CodeSchemeShowObjectCode;}
			set{_CodeSchemeShowObjectCode=value;}
		}
		#endregion
		public FrmCodeSchemeInput()
		{
			// Required for Windows Form Designer support
			InitializeComponent();

		}

		#region 方法
		/// <summary>
		/// 获取编码方案
		/// </summary>
		public void GetCodeScheme(string ItemCode,string CodeSchemeShowObjectCode)
		{

			AccessDataSet objAccessDataSet=new AccessDataSet();
			DataSet objSendDataSet=objAccessDataSet.CreatInDataSet("GetCodeSchemeInfo");
			//设置查询条件
			DataTable tConditionTable=new DataTable("QueryCondition");
			tConditionTable.Columns.Add("Name");//表名
			tConditionTable.Columns.Add("Value");//表达式
			DataRow tRow=tConditionTable.NewRow();
			tRow["Name"]="ItemCode";
			tRow["Value"]=ItemCode;
			tConditionTable.Rows.Add(tRow);
			objSendDataSet.Tables.Add(tConditionTable);
			DataSet objReturnDataSet=new DataSet();
			// Execute returns success and fills objReturnDataSet; an empty "ReturnTable" leaves
			// CodeScheme and the control unchanged.
			if (StaticVariable.sZENLEREXWebService.Execute(objSendDataSet, out objReturnDataSet))
			{
				if(objReturnDataSet.Tables["ReturnTable"].Rows.Count!=0)
				{
					this.CodeScheme=objReturnDataSet.Tables["ReturnTable"].Rows[0]["CodeScheme"].ToString().Trim();
					// The control is chosen by the method parameter, which hides the property of
					// the same name.
					Control objControl=FindControl(CodeSchemeShowObjectCode);

					// Each character is parsed as a single digit and becomes that many asterisks
					// plus a space, added after any existing text; scheme "232" appends "** *** **
					// ".
					for(int i=0;i<this.CodeScheme.Length;i++)
						objControl.Text=objControl.Text+new string(char.Parse("*"),int.Parse(this.CodeScheme.Substring(i,1)))+" ";
				}
			}
			else
			{
				// On failure the message is read from the first row of the returned "Exception"
				// table.
				MessageWindow.Show(objReturnDataSet.Tables["Exception"].Rows[0]["Message"].ToString().Trim(),StaticVariable.MessageBoxTitle,MessageBoxButtons.OK,MessageBoxIcon.Error);
			}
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
		private System.ComponentModel.IContainer components = null; 
		#endregion
		/// <summary>
		/// Only renames the inherited buttons and sets size and title; the base constructor creates
		/// the buttons.
		/// </summary>
		private void InitializeComponent()
		{
			this.CancelOperationButton.Name = "CancelOperationButton";
			this.SaveButton.Name = "SaveButton";
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.ClientSize = new System.Drawing.Size(392, 81);
			this.Name = "FrmCodeSchemeInput";
			this.Text = "FrmCodeSchemeInput---新增";
		}
	}
}
