/*
 * Edits one GroupInput registration record in the same way ComboBoxEdit does: OperationState 0
 * inserts, 1 updates, 2 browses, and Copy preloads an existing record for an insert. Load reads
 * the record with the single-record query when needed. Saving validates the inputs, posts them to
 * the insert or update server object and refreshes the caller's QueryData. After a successful save
 * it also reads the FormWidth and FormHeight inputs into the public ObjWidth and ObjHeight.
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
	public class FrmControlEdit : FrmCommonlyInput
	{
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Both stay 0 until a save succeeds.
		/// </summary>
		int _ObjWidth = 0;
		int _ObjHeight = 0;

		public FrmControlEdit()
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
			this.ClientSize = new System.Drawing.Size(392, 165);
			this.InputControlsStylesCode = "GroupInput";
			this.Name = "FrmControlEdit";
			this.QueryConditionObjectCode = "GroupInputCode";
			this.ServerInsertOperationObjectCode = "GroupInput_InsertOperation";
			this.ServerQueryOperationObjectCode = "GroupInput_QueryOneOperation";
			this.ServerUpdateOperationObjectCode = "GroupInput_UpdateOperation";
			this.Text = "GroupInput注册信息";
			
			this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.FrmControlEdit_KeyUp);
			this.OperationStateChange += new System.EventHandler(this.FrmControlEdit_OperationStateChange);
			this.Load += new System.EventHandler(this.FrmControlEdit_Load);
		}		
		#endregion

		/// <summary>
		/// 对象宽度
		/// </summary>
		[Description("对象宽度") , Category("新增")]
		public int ObjWidth
		{
			get
			{
				return _ObjWidth;
			}
			set
			{
				_ObjWidth = value;
			}
		}
		/// <summary>
		/// 对象高度
		/// </summary>
		[Description("对象高度") , Category("新增")]
		public int ObjHeight
		{
			get
			{
				return _ObjHeight;
			}
			set
			{
				_ObjHeight = value;
			}
		}
		
		/// <summary>
		/// 下载数据
		/// </summary>
		private void FrmControlEdit_Load(object sender, System.EventArgs e)
		{
			// Modes 1 and 2 and copies need the stored record; if it can't be read,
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
			//设置传输数据集
			PostDataSet = null;
			//如果是新增操作
			if(OperationState == 0)
			{
				// In state 2 PostDataSet stays null, but the save button is disabled in that
				// state.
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
					// Refreshes the caller's list only when QueryData was supplied.
					UpdateQueryCondition();
                    System.Data.DataSet MainTable;
					if(QueryOperation(ServerQueryOperationObjectCode, out MainTable))
						UpdateQueryData(MainTable.Tables[MainTableName]);
				}

				// These are read only after the server has accepted the save. int.Parse throws on
				// empty or non-numeric text, and at that point the record is already stored. For
				// example, a FormWidth of "800" gives an ObjWidth of 800.
				ObjWidth = int.Parse(FindControl("FormWidth").Text);
				ObjHeight = int.Parse(FindControl("FormHeight").Text);
				
				MessageWindow.Show("保存完毕！"  , StaticVariable.MessageBoxTitle , MessageBoxButtons.OK , MessageBoxIcon.Information);
				return true;
			}
			else
			{
				// The first row of the reply's Exception table holds the server message.
				MessageWindow.Show(ReceiveDataSet.Tables["Exception"].Rows[0]["Message"].ToString().Trim() , StaticVariable.MessageBoxTitle , MessageBoxButtons.OK , MessageBoxIcon.Warning);
				return false;
			}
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
					// A successful query with no rows means the record was deleted by another
					// user.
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
			// QueryCondition is detached by name after the call in both branches. A DataTable may
			// belong to only one DataSet at a time, and the same table is reused for later
			// queries.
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
			// A successful insert keeps the dialog open for the next entry; an update closes it.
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
		private void FrmControlEdit_OperationStateChange(object sender, System.EventArgs e)
		{
			// Browse mode is read-only, so saving is switched off.
			if (OperationState == 2)
				this.SaveButton.Enabled =  false;
		}

		/// <summary>
		/// 按下Esc关闭界面
		/// </summary>
		private void FrmControlEdit_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Escape closes the dialog without saving.
			if(e.KeyCode == Keys.Escape)
				this.Close();
		}
	}
}
