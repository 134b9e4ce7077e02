/*
 * Edits one ComboBox registration record in a dialog opened by ComboBoxList. OperationState
 * selects the mode: 0 inserts, 1 updates and 2 only browses, while the Copy flag loads an existing
 * record into an insert. On load, modes 1 and 2 and copies read the record through QueryOperation,
 * using the QueryCondition the caller set. Saving posts the inputs to the insert or update server
 * object. When the caller supplied QueryData, it then re-reads the record to refresh the caller's
 * list. The lookup and validity check of the ColumnId input are both filtered by the current
 * GridCode value.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using ZENLEREX.Win.Common;
using ZENLEREX.Win.UserControl;

namespace ZENLEREX.Win.Frm.Design
{
	public class ComboBoxEdit : FrmCommonlyInput
	{
		private System.ComponentModel.Container components = null;

		public ComboBoxEdit()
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
				if( components != null )
					components.Dispose();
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
			this.CancelOperationButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.CancelOperationButton.Name = "CancelOperationButton";
			this.CancelOperationButton.Click += new System.EventHandler(this.CancelOperationButton_Click);
			this.SaveButton.Name = "SaveButton";
			this.SaveButton.Click += new System.EventHandler(this.SaveButton_Click);
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(234)), ((System.Byte)(236)), ((System.Byte)(243)));
			this.ClientSize = new System.Drawing.Size(392, 311);
			this.InputControlsStylesCode = "ComboBoxEdit";
			this.Name = "ComboBoxEdit";
			this.QueryConditionObjectCode = "HelpCode";
			this.ServerInsertOperationObjectCode = "ComboBox_InsertOperation";
			this.ServerQueryOperationObjectCode = "ComboBox_QueryOneOperation";
			this.ServerUpdateOperationObjectCode = "ComboBox_UpdateOperation";
			this.Text = "ComboBox注册信息";

			this.InputTextBeforeShowConsult += new System.EventHandler(this.ComboBoxEdit_InputTextBeforeShowConsult);
			this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.ComboBoxEdit_KeyUp);
			this.OperationStateChange += new System.EventHandler(this.ComboBoxEdit_OperationStateChange);
			this.Load += new System.EventHandler(this.ComboBoxEdit_Load);
			this.InputTextBeforeValidityCheck += new System.EventHandler(this.ComboBoxEdit_InputTextBeforeValidityCheck);
		}
		#endregion

		/// <summary>
		/// 下载数据
		/// </summary>
		private void ComboBoxEdit_Load(object sender, System.EventArgs e)
		{
			// A copy arrives with OperationState 0 but still needs the source record loaded, hence
			// the separate Copy test. If the record can't be read or no longer exists,
			// IsAllowOperation is cleared.
			if(this.OperationState == 1 || this.OperationState == 2 || this.Copy)
				if(!BrowseOperation())
					this.IsAllowOperation = false;
		}

		/// <summary>
		/// 保存
		/// </summary>
		private bool SaveOperation()
		{
			//数据验证
			if(!CommonlyInputDataValidity())
				return false;
            System.Data.DataSet PostDataSet = null, ReceiveDataSet = null;
			bool Success = false;
			//设置传输数据集
			PostDataSet = null;
			//如果是新增操作
			if(OperationState == 0)
			{
				// Only states 0 and 1 fill PostDataSet. State 2 does not reach here through the
				// button, because the state-change handler disables SaveButton.
				PostDataSet = new AccessDataSet().CreatInDataSet(ServerInsertOperationObjectCode);
                CommonlyInputGetData(PostDataSet);
			}
			//修改操作
			if(OperationState == 1)
			{
				PostDataSet = new AccessDataSet().CreatInDataSet(ServerUpdateOperationObjectCode);
                CommonlyInputGetData(PostDataSet);
			}
            if (StaticVariable.sZENLEREXWebService.Execute(PostDataSet, out ReceiveDataSet))
			{
				//判断是否需要调用主窗口的查询操作*
				if(QueryData != null)
				{
					// QueryCondition is refreshed before the follow-up single-record query. Its
					// main table is then passed to UpdateQueryData for the list that supplied
					// QueryData.
					UpdateQueryCondition();
                    System.Data.DataSet MainTable;
					if(QueryOperation(ServerQueryOperationObjectCode, out MainTable))
						UpdateQueryData(MainTable.Tables[MainTableName]);
				}

				Success = true;
				MessageWindow.Show("保存完毕！"  , StaticVariable.MessageBoxTitle , MessageBoxButtons.OK , MessageBoxIcon.Information);
			}
			else
			{
				// On failure the server's reply carries the message in the first row of its
				// Exception table.
				MessageWindow.Show(ReceiveDataSet.Tables["Exception"].Rows[0]["Message"].ToString().Trim() , StaticVariable.MessageBoxTitle , MessageBoxButtons.OK , MessageBoxIcon.Warning);
			}
			return Success;
		}

		/// <summary>
		/// 浏览操作*
		/// </summary>
		private bool BrowseOperation()
		{
            System.Data.DataSet OutDataSet;
			//进行查询操作
			if (QueryOperation(ServerQueryOperationObjectCode, out OutDataSet))
			{
				//如果记录已被清除则提示并返回
				if (OutDataSet.Tables[MainTableName].Rows.Count == 0)
				{
					// An empty main table means the query succeeded but the row is gone, so the
					// caller gets false, the same as for a failed query.
					MessageWindow.Show("此记录已被其他用户删除,不能操作！"  , StaticVariable.MessageBoxTitle , MessageBoxButtons.OK , MessageBoxIcon.Error);
					return false;
				}
				else
				{
					CommonlyInputBrowseData(OutDataSet);
					return true;
				}
			}
			else
				return false;
		}

		/// <summary>
		/// 查询操作*
		/// </summary>
		private bool QueryOperation(string ObjectCode , out System.Data.DataSet OutDataSet)
		{
            System.Data.DataSet PostDataSet = new AccessDataSet().CreatInDataSet(ObjectCode);
			// The shared QueryCondition table is attached only for this call and is removed by the
			// name QueryCondition in both branches. A DataTable can belong to only one DataSet at
			// a time, so leaving it attached would make the next Add of the same table throw.
			PostDataSet.Tables.Add(QueryCondition);
			if (StaticVariable.sZENLEREXWebService.Execute(PostDataSet , out OutDataSet))
			{
				PostDataSet.Tables.Remove("QueryCondition");
				PostDataSet = null;
				return true;
			}
			else
			{
				PostDataSet.Tables.Remove("QueryCondition");
				PostDataSet = null;
				MessageWindow.Show(OutDataSet.Tables["Exception"].Rows[0]["Message"].ToString().Trim()  , StaticVariable.MessageBoxTitle , MessageBoxButtons.OK , MessageBoxIcon.Error);
				return false;
			}
		}

		#region 按钮操作

		private void SaveButton_Click(object sender, System.EventArgs e)
		{
			// After a successful insert the dialog stays open in add mode for another entry; after
			// an update it closes.
			if(SaveOperation())
				if(OperationState == 0 )
					OperationState = 0;
				else
					this.Close();
		}

		private void CancelOperationButton_Click(object sender, System.EventArgs e)
		{
			Close();
		}
		#endregion

		/// <summary>
		/// 操作状态改变时包含的操作
		/// </summary>
		private void ComboBoxEdit_OperationStateChange(object sender, System.EventArgs e)
		{
			// Browse mode (2) is read-only, so saving is switched off.
			if (OperationState == 2)
			{
				this.SaveButton.Enabled = false;
			}
		}

		#region InputText事件

		private void ComboBoxEdit_InputTextBeforeShowConsult(object sender, System.EventArgs e)
		{
			MyInputText InputText_Temp = (MyInputText)sender;
			// When the ColumnId lookup opens, it receives one parameter row named GridCode that
			// holds the trimmed GridCode input, so the choices depend on the grid code already
			// typed. For example, the text " G1 " is sent as "G1".
			if(InputText_Temp.Name == "ColumnId")
			{
				ConsultQueryParameter Information_Temp = new ConsultQueryParameter();
				DataRow DataRow_Temp = Information_Temp.NewRow();
				DataRow_Temp["Name"] = "GridCode";
				DataRow_Temp["Value"] = ((MyInputText)FindControl("GridCode")).TextBoxText.Trim();
				Information_Temp.Rows.Add(DataRow_Temp);

				InputText_Temp.ConsultParameter = Information_Temp;
			}
		}

		private void ComboBoxEdit_InputTextBeforeValidityCheck(object sender, System.EventArgs e)
		{
			MyInputText InputText_Temp = (MyInputText)sender;
			// Builds the same GridCode parameter as the lookup handler, here for the validity
			// check, so picked and typed ColumnId values are filtered by the same grid code.
			if(InputText_Temp.Name == "ColumnId")
			{
				ConsultQueryParameter Information_Temp = new ConsultQueryParameter();
				DataRow DataRow_Temp = Information_Temp.NewRow();
				DataRow_Temp["Name"] = "GridCode";
				DataRow_Temp["Value"] = ((MyInputText)FindControl("GridCode")).TextBoxText.Trim();
				Information_Temp.Rows.Add(DataRow_Temp);

				InputText_Temp.ValidityCheckParameter = Information_Temp;
			}
		}

		#endregion

		/// <summary>
		/// 按下Esc关闭界面
		/// </summary>
		private void ComboBoxEdit_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Escape closes the dialog without saving.
			if(e.KeyCode == Keys.Escape)
				this.Close();
		}
	}
}
