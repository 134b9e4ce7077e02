/*
 * Dialog that fetches table and view names from a web service, lets the user check some, then
 * requests their structures and appends one row per returned column to the caller-supplied
 * ColumnsCollection table. Load fills the checked list; OK sends the checked names, converts each
 * returned column into a row, optionally appends fixed InOperation and QueryCondition rows, and
 * closes. The caller must set ColumnsCollection beforehand to a table with InOutFlag,
 * DataTableName, FieldName, DataType and Description columns, because rows are added to it
 * directly.
 */
using System;
using System.ComponentModel;
using System.Data;
using ZENLEREX.Win.Common;
using System.Windows.Forms;
namespace ZENLEREX.Win.Frm.Design
{
	/// <summary>
	/// 接口定义列名导入
	/// </summary>
	public class InterfaceImport : System.Windows.Forms.Form
	{
		private System.Windows.Forms.CheckBox chkInOut;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.CheckedListBox clbTableView;
		private System.Windows.Forms.TextBox txtTableName;
		private System.Windows.Forms.Label labTableCaption;
		/// <summary>
		/// Read and written through ColumnsCollection. Import appends to it, so rows already
		/// present are kept; after a failed import, OK leaves it null.
		/// </summary>
		private System.Data.DataTable _ColumnsCollection;
		private System.Windows.Forms.CheckBox chkInOperation;
		private System.Windows.Forms.CheckBox chkQueryCondition;
		/// <summary>
		/// 必需的设计器变量。
		/// </summary>
		private System.ComponentModel.Container components = null;

		public InterfaceImport()
		{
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

		#region Windows 窗体设计器生成的代码
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器 
		/// 修改此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			this.clbTableView = new System.Windows.Forms.CheckedListBox();
			this.txtTableName = new System.Windows.Forms.TextBox();
			this.labTableCaption = new System.Windows.Forms.Label();
			this.chkInOut = new System.Windows.Forms.CheckBox();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.chkInOperation = new System.Windows.Forms.CheckBox();
			this.chkQueryCondition = new System.Windows.Forms.CheckBox();
			this.SuspendLayout();
			// 
			// clbTableView
			// 
			this.clbTableView.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.clbTableView.Location = new System.Drawing.Point(8, 48);
			this.clbTableView.Name = "clbTableView";
			this.clbTableView.Size = new System.Drawing.Size(464, 212);
			this.clbTableView.TabIndex = 0;
			// 
			// txtTableName
			// 
			this.txtTableName.Location = new System.Drawing.Point(96, 12);
			this.txtTableName.Name = "txtTableName";
			this.txtTableName.Size = new System.Drawing.Size(224, 21);
			this.txtTableName.TabIndex = 1;
			this.txtTableName.Text = "";
			// 
			// labTableCaption
			// 
			this.labTableCaption.BackColor = System.Drawing.Color.Transparent;
			this.labTableCaption.Location = new System.Drawing.Point(8, 14);
			this.labTableCaption.Name = "labTableCaption";
			this.labTableCaption.Size = new System.Drawing.Size(88, 16);
			this.labTableCaption.TabIndex = 2;
			this.labTableCaption.Text = "DataTable名称";
			// 
			// chkInOut
			// 
			this.chkInOut.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.chkInOut.BackColor = System.Drawing.Color.Transparent;
			this.chkInOut.Checked = true;
			this.chkInOut.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkInOut.Location = new System.Drawing.Point(368, 12);
			this.chkInOut.Name = "chkInOut";
			this.chkInOut.TabIndex = 3;
			this.chkInOut.Text = "作为输入参数";
			// 
			// btnOK
			// 
			this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnOK.BackColor = System.Drawing.Color.Transparent;
			this.btnOK.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnOK.Location = new System.Drawing.Point(296, 284);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(80, 24);
			this.btnOK.TabIndex = 4;
			this.btnOK.Text = "确定(&O)";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnCancel.BackColor = System.Drawing.Color.Transparent;
			this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnCancel.Location = new System.Drawing.Point(384, 284);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(80, 24);
			this.btnCancel.TabIndex = 5;
			this.btnCancel.Text = "取消(&C)";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// chkInOperation
			// 
			this.chkInOperation.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.chkInOperation.BackColor = System.Drawing.Color.Transparent;
			this.chkInOperation.Location = new System.Drawing.Point(8, 268);
			this.chkInOperation.Name = "chkInOperation";
			this.chkInOperation.Size = new System.Drawing.Size(184, 28);
			this.chkInOperation.TabIndex = 6;
			this.chkInOperation.Text = "导入InOperation表结构";
			// 
			// chkQueryCondition
			// 
			this.chkQueryCondition.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.chkQueryCondition.BackColor = System.Drawing.Color.Transparent;
			this.chkQueryCondition.Location = new System.Drawing.Point(8, 296);
			this.chkQueryCondition.Name = "chkQueryCondition";
			this.chkQueryCondition.Size = new System.Drawing.Size(176, 24);
			this.chkQueryCondition.TabIndex = 7;
			this.chkQueryCondition.Text = "导入QueryCondition表结构";
			// 
			// InterfaceImport
			// 
			this.AutoScale = false;
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(213)), ((System.Byte)(217)), ((System.Byte)(231)));
			this.ClientSize = new System.Drawing.Size(480, 325);
			this.Controls.Add(this.chkQueryCondition);
			this.Controls.Add(this.chkInOperation);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.chkInOut);
			this.Controls.Add(this.labTableCaption);
			this.Controls.Add(this.txtTableName);
			this.Controls.Add(this.clbTableView);
			this.HelpButton = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "InterfaceImport";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "接口信息:数据表列名导入";
			this.Load += new System.EventHandler(this.InterfaceImport_Load);
			this.Activated += new System.EventHandler(this.InterfaceImport_Activated);
			this.ResumeLayout(false);

		}
		#endregion
		/// <summary>
		/// 列集合
		/// </summary>
		[Category("新增"),Description("列集合")]
		public System.Data.DataTable ColumnsCollection
		{
			get{return this._ColumnsCollection;}
			set{this._ColumnsCollection=value;}
		}
		
		/// <summary>
		/// Appends three fixed rows (ObjectCode, ConnectionString, CompanyID) tagged InOperation
		/// with flag "true" and type "01". Because this runs after the column loop, these rows come
		/// after the imported ones.
		/// </summary>
		private void InitInOperationData(System.Data.DataTable dt)
		{
			System.Data.DataRow newrow=dt.NewRow();
			newrow["InOutFlag"]="true";
			newrow["DataTableName"]="InOperation";
			newrow["FieldName"]="ObjectCode";
			newrow["DataType"]="01";
			newrow["Description"]="操作对象编码";
			dt.Rows.Add(newrow);

			newrow=dt.NewRow();
			newrow["InOutFlag"]="true";
			newrow["DataTableName"]="InOperation";
			newrow["FieldName"]="ConnectionString";
			newrow["DataType"]="01";
			newrow["Description"]="连接字符串";
			dt.Rows.Add(newrow);

			newrow=dt.NewRow();
			newrow["InOutFlag"]="true";
			newrow["DataTableName"]="InOperation";
			newrow["FieldName"]="CompanyID";
			newrow["DataType"]="01";
			newrow["Description"]="公司号";
			dt.Rows.Add(newrow);


		}

		/// <summary>
		/// Appends two fixed rows, Name and Value, tagged QueryCondition. When both boxes are
		/// checked, they follow the InOperation rows.
		/// </summary>
		private void InitQueryConditionData(System.Data.DataTable dt)
		{
			System.Data.DataRow newrow=dt.NewRow();
			newrow["InOutFlag"]="true";
			newrow["DataTableName"]="QueryCondition";
			newrow["FieldName"]="Name";
			newrow["DataType"]="01";
			newrow["Description"]="字段名称";
			dt.Rows.Add(newrow);

			newrow=dt.NewRow();
			newrow["InOutFlag"]="true";
			newrow["DataTableName"]="QueryCondition";
			newrow["FieldName"]="Value";
			newrow["DataType"]="01";
			newrow["Description"]="值";
			dt.Rows.Add(newrow);

		}

		/// <summary>
		/// 获取本地表、视图名称
		/// </summary>
		/// <returns></returns>
		private bool GetTablesAndViews()
		{
			// Sends the InterfaceInfo_GetTablesAndViews request. On success, the TablesViews table
			// of the reply fills the list. On failure, the message from the first row of the
			// reply's Exception table is shown. The returned bool is ignored by Load.
			AccessDataSet ads=new AccessDataSet();
			System.Data.DataSet dsInfo=ads.CreatInDataSet("InterfaceInfo_GetTablesAndViews");
			System.Data.DataSet dsOut=null;
			if(StaticVariable.sZENLEREXWebService.Execute(dsInfo,out dsOut))
			{
				System.Data.DataTable dt=dsOut.Tables["TablesViews"];
				this.FillCheckedListBox(dt);
				dsInfo.Dispose();
				return true;
			}
			else
			{
				dsInfo.Dispose();
				MessageWindow.Show(dsOut.Tables["Exception"].Rows[0]["Message"].ToString().Trim(),StaticVariable.MessageBoxTitle,MessageBoxButtons.OK,MessageBoxIcon.Error);
				return false;
			}
		}

		private void FillCheckedListBox(System.Data.DataTable dt)
		{
			// The list is not cleared first, so a second call would add each name again.
			foreach(System.Data.DataRow row in dt.Rows)
			{
				this.clbTableView.Items.Add(row["Name"].ToString().Trim());
			}
		}

		/// <summary>
		/// 获取列集合
		/// </summary>
		/// <returns>列集合</returns>
		private System.Data.DataTable GetColumnsCollection()
		{
			AccessDataSet ads=new AccessDataSet();
			// The request carries the checked names in a TablesViews table with one Name column,
			// the same shape as the reply used to fill the list.
			System.Data.DataTable dtTableNames=new System.Data.DataTable("TablesViews");
			dtTableNames.Columns.Add("Name");
			for(int i=0;i<this.clbTableView.CheckedItems.Count;i++)
			{
				System.Data.DataRow newrow=dtTableNames.NewRow();
				newrow["Name"]=this.clbTableView.CheckedItems[i].ToString();
				dtTableNames.Rows.Add(newrow);
			}
			System.Data.DataSet dsInfo=ads.CreatInDataSet("InterfaceInfo_GetTableStructure");
			dsInfo.Tables.Add(dtTableNames);
			System.Data.DataSet dsOut=null;
			if(StaticVariable.sZENLEREXWebService.Execute(dsInfo,out dsOut))
			{
				string TableName;
				// With the name box empty, each row is tagged with its own source table.
				// Otherwise, every row shares the typed name; for example, checking A (2 columns)
				// and B (3 columns) with "T" typed gives 5 rows all tagged T.
				if(this.txtTableName.Text.Trim()=="")
				{
					for(int i=0;i<this.clbTableView.CheckedItems.Count;i++)
					{
						TableName=this.clbTableView.CheckedItems[i].ToString();
						// The reply is expected to hold one table per checked item, looked up by
						// the item's untrimmed text.
						System.Data.DataTable dt=dsOut.Tables[TableName];
						foreach(DataColumn col in dt.Columns)
						{
							System.Data.DataRow newrow=this._ColumnsCollection.NewRow();
							// bool.ToString gives "True" or "False", unlike the lowercase "true"
							// written by the fixed-row helpers.
							newrow["InOutFlag"]=this.chkInOut.Checked.ToString();
							newrow["DataTableName"]=TableName;
							// DataColumn.ToString yields the column name, which is used for both
							// the field name and the description.
							newrow["FieldName"]=col.ToString().Trim();
							newrow["DataType"]="01";
							newrow["Description"]=col.ToString().Trim();
							this._ColumnsCollection.Rows.Add(newrow);
						}
					}
				}
				else
				{
					for(int i=0;i<this.clbTableView.CheckedItems.Count;i++)
					{
						TableName=this.clbTableView.CheckedItems[i].ToString();
						System.Data.DataTable dt=dsOut.Tables[TableName];
						foreach(DataColumn col in dt.Columns)
						{
							System.Data.DataRow newrow=this._ColumnsCollection.NewRow();
							newrow["InOutFlag"]=this.chkInOut.Checked.ToString();
							newrow["DataTableName"]=this.txtTableName.Text.Trim();
							newrow["FieldName"]=col.ToString().Trim();
							newrow["DataType"]="01";
							newrow["Description"]=col.ToString().Trim();
							this._ColumnsCollection.Rows.Add(newrow);
						}
					}
				}
				dsInfo.Dispose();
				if(this.chkInOperation.Checked)
				{
					this.InitInOperationData(this._ColumnsCollection);
				}
				if(this.chkQueryCondition.Checked)
				{
					this.InitQueryConditionData(this._ColumnsCollection);
				}
				return this._ColumnsCollection;
			}
			else
			{
				dsInfo.Dispose();
				MessageWindow.Show(dsOut.Tables["Exception"].Rows[0]["Message"].ToString().Trim(),StaticVariable.MessageBoxTitle,MessageBoxButtons.OK,MessageBoxIcon.Error);
				return null;
			}

		}
		#region Event
		#region btnCancel_Click(object sender, System.EventArgs e)
		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}
		#endregion

		#region btnOK_Click(object sender, System.EventArgs e)
		private void btnOK_Click(object sender, System.EventArgs e)
		{
			// A failed request makes GetColumnsCollection return null, which replaces the field.
			// The form closes whether or not the import succeeded.
			this._ColumnsCollection=this.GetColumnsCollection();
			this.Close();
		}
		#endregion

		#region InterfaceImport_Load(object sender, System.EventArgs e)
		private void InterfaceImport_Load(object sender, System.EventArgs e)
		{
			// Runs once when the form loads, so the list reflects the service state at that
			// moment.
			this.GetTablesAndViews();		
		}
		#endregion

		private void InterfaceImport_Activated(object sender, System.EventArgs e)
		{
			// Runs on every activation, so returning to the dialog always puts the cursor in the
			// table name box.
			this.txtTableName.Focus();
		}
		#endregion

	}
}
