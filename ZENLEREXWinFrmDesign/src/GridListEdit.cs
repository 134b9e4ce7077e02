/*
 * Edits one GridList registration row, keyed by GridCode and ColumnId, in a dialog whose
 * OperationState picks the mode: 0 is new, 1 is update, 2 is browse. On load, states 1 and 2 and
 * copies fetch the row through QueryOperation and fill the inputs. SaveOperation validates the
 * inputs, builds an insert or update dataset, and sends it to the web service. After a successful
 * save it fetches the saved row again and copies it into the list's QueryData and, when
 * CurrentlyGridInput is set, into that grid's StylesDataColmns. BrowseOperation and SaveOperation
 * share QueryOperation, which attaches QueryCondition only for the time of the call.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using System.ComponentModel;
//自定制类
using ZENLEREX.Win.UserControl;//用户自定制控件
using ZENLEREX.Win.Frm;//窗口基类->自定义
using ZENLEREX.Win.Common;//公共类
using System.Configuration;//读取.config参数
namespace ZENLEREX.Win.Frm.Design
{
	/// <summary>
	/// GridListEdit 的摘要说明。
	/// </summary>
	public class GridListEdit : ZENLEREX.Win.Frm.FrmCommonlyInput
	{
		/// <summary>
		/// This is an optional host grid set by the caller. When it is set, new records get a
		/// locked GridCode taken from it, and saved rows are mirrored into its StylesDataColmns.
		/// </summary>
		private ZENLEREX.Win.UserControl.GridInput _CurrentlyGridInput;
		private System.ComponentModel.Container components = null;
		public GridListEdit()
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
				if (components != null) 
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
			this.CancelOperationButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.CancelOperationButton.Name = "CancelOperationButton";
			this.CancelOperationButton.Click += new System.EventHandler(this.CancelOperationButton_Click);
			this.SaveButton.Name = "SaveButton";
			this.SaveButton.Click += new System.EventHandler(this.SaveButton_Click);
			// 
			// GridListEdit
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(234)), ((System.Byte)(236)), ((System.Byte)(243)));
			this.ClientSize = new System.Drawing.Size(392, 311);
			this.InputControlsStylesCode = "GridListEdit";
			this.Name = "GridListEdit";
			this.QueryConditionComObjectCode = "ColumnId";
			this.QueryConditionObjectCode = "GridCode";
			this.ServerInsertOperationObjectCode = "GridList_InsertOperation";
			this.ServerQueryOperationObjectCode = "GridList_QueryOneOperation ";
			this.ServerUpdateOperationObjectCode = "GridList_UpdateOperation ";
			this.Text = "GridList注册信息";
			this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.GridListEdit_KeyUp);
			this.OperationStateChange += new System.EventHandler(this.GridListEdit_OperationStateChange);
			this.Load += new System.EventHandler(this.GridListEdit_Load);

		}
		#endregion
		#region public Property
		/// <summary>
		/// Exposed under the designer category so the host grid can be assigned before ShowDialog.
		/// </summary>
		[Category("新增"), Description("当前Grid"),]
		public ZENLEREX.Win.UserControl.GridInput CurrentlyGridInput
		{
			get{return this._CurrentlyGridInput;}
			set{this._CurrentlyGridInput=value;}
		}
		#endregion
		#region Event

		private void GridListEdit_Load(object sender, System.EventArgs e)
		{
			//判断当前操作状态
			if(this.OperationState==1||this.OperationState==2||this.Copy==true)//修改浏览/浏览
			{
				//调用后台操作
				if(!this.BrowseOperation())
				{
					// A row that cannot be loaded, whether deleted or because of a server error,
					// leaves IsAllowOperation false in the base form.
					base.IsAllowOperation=false;
				}
			}
			// Only new records with a host grid get their GridCode locked to that grid's
			// GridStylesCode.
			if(this.CurrentlyGridInput!=null&&this.OperationState==0)
			{
				// The cast expects the input control named GridCode to be a MyInputText.
				MyInputText jtxt_GridCode=(MyInputText)this.FindControl("GridCode");
				jtxt_GridCode.ReadOnly=true;
				jtxt_GridCode.Text=CurrentlyGridInput.GridStylesCode;
			}
		}
		#endregion
		#region private function
		private bool SaveOperation()
		{
			// Validation failure returns false before any dataset is built or the server is
			// called.
			if(!this.CommonlyInputDataValidity())
				return false;
			bool ReturnValue=false;
			///创建数据集
			System.Data.DataSet NewAddSaveDataSet=null;
			// State 0 covers both plain adds and copies, so a copied record is sent as an insert.
			if(this.OperationState==0)
			{
				NewAddSaveDataSet=new AccessDataSet().CreatInDataSet(this.ServerInsertOperationObjectCode);
				this.CommonlyInputGetData(NewAddSaveDataSet);

			}
		
			// State 2 builds no dataset; the Save button is disabled in that state by
			// GridListEdit_OperationStateChange.
			if(this.OperationState==1)
			{
				NewAddSaveDataSet=new AccessDataSet().CreatInDataSet(this.ServerUpdateOperationObjectCode);
				this.CommonlyInputGetData(NewAddSaveDataSet);

			}

			///后台服务器交互
			System.Data.DataSet OutData=null;
			if (StaticVariable.sZENLEREXWebService.Execute(NewAddSaveDataSet,out OutData))
			{
				//保留查询条件
				this.UpdateQueryCondition();
				//返回操作成功后------还要查询一次数据
				System.Data.DataSet OutDataSet;
				// UpdateQueryCondition runs first, so this query fetches the row just saved; for
				// an insert that means the new record.
				if(this.QueryOperation(this.ServerQueryOperationObjectCode,out OutDataSet))
				{
					System.Data.DataTable NewBrowseDataTable=OutDataSet.Tables[this.MainTableName];
					//除了当前输入窗口外还有主窗口显示的数据都作相应的更新
					if(this.QueryData!=null)
						this.UpdateQueryData(NewBrowseDataTable);
					if(this.CurrentlyGridInput!=null)
					{
						///更新Grid数据源
						if(this.OperationState==1)
						{
							// The filter reads, for example, GridCode='G1' and ColumnId='C2',
							// built from the host grid's code and the ColumnId input. The first
							// match is then overwritten.
							DataRow[] ColumnRow=CurrentlyGridInput.StylesDataColmns.Select("GridCode='"+CurrentlyGridInput.GridStylesCode+"' and ColumnId='"+this.FindControl("ColumnId").Text+"'");
							// ItemArray copies values by position, so the query result's column
							// order must match StylesDataColmns.
							ColumnRow[0].ItemArray=NewBrowseDataTable.Rows[0].ItemArray;
							CurrentlyGridInput.GridInitialize();

						}
						if(this.OperationState==0)
						{
							DataRow NewRow=CurrentlyGridInput.StylesDataColmns.NewRow();
							NewRow.ItemArray=NewBrowseDataTable.Rows[0].ItemArray;
							CurrentlyGridInput.StylesDataColmns.Rows.Add(NewRow);
							// GridInitialize is called after each change to StylesDataColmns, in
							// both the update and the insert branch.
							CurrentlyGridInput.GridInitialize();
						}

					}
				}
				//操作
				ReturnValue=true;
				MessageWindow.Show("保存完毕！",StaticVariable.MessageBoxTitle,MessageBoxButtons.OK,MessageBoxIcon.Information);
			}
			else
				//操作
				MessageWindow.Show(OutData.Tables["Exception"].Rows[0]["Message"].ToString().Trim(),StaticVariable.MessageBoxTitle,MessageBoxButtons.OK,MessageBoxIcon.Error);  
			// The result is true whenever the server save succeeded, even if the follow-up query
			// failed.
			return ReturnValue;
		}
		/// <summary>
		/// 改变值时操作->浏览及查询时
		/// </summary>
		/// <returns></returns>
		private bool BrowseOperation()
		{
			// Returns false on a server error or when no row comes back. Zero rows means the
			// record was deleted, and a message says so.
			System.Data.DataSet OutDataSet;
			//查询数据
			if(this.QueryOperation(this.ServerQueryOperationObjectCode,out OutDataSet))
			{
				if(OutDataSet.Tables[this.MainTableName].Rows.Count==0)
				{
					MessageWindow.Show("此记录已被其他用户删除,不能操作！",StaticVariable.MessageBoxTitle,MessageBoxButtons.OK,MessageBoxIcon.Error);  
					return false;
				}
				//共用
				this.CommonlyInputBrowseData(OutDataSet);
				return true;

			}
			else
				return false;
		}
		/// <summary>
		/// Sends a request dataset built for ObjectCode with QueryCondition attached, and returns
		/// the server's reply through OutDataSet.
		/// </summary>
		private bool QueryOperation(string ObjectCode,out System.Data.DataSet OutDataSet)
		{
			///创建数据集
			System.Data.DataSet InDataSet=new AccessDataSet().CreatInDataSet(ObjectCode);
			// An ADO.NET DataTable can belong to only one DataSet, which is why both branches
			// remove it again. Otherwise the next call, for example the query after a save, could
			// not add it.
			InDataSet.Tables.Add(this.QueryCondition);
			///后台服务器交互
			if (StaticVariable.sZENLEREXWebService.Execute(InDataSet,out OutDataSet))
			{
				InDataSet.Tables.Remove("QueryCondition");
				InDataSet=null;
				return true;
			}
			else
			{
				InDataSet.Tables.Remove("QueryCondition");
				InDataSet=null;
				MessageWindow.Show(OutDataSet.Tables["Exception"].Rows[0]["Message"].ToString().Trim(),StaticVariable.MessageBoxTitle,MessageBoxButtons.OK,MessageBoxIcon.Error);  
				return false;
			}
			
		}
		#endregion
		#region 按钮：保存/退出
		/// <summary>
		/// 保存
		/// </summary>
		private void SaveButton_Click(object sender, System.EventArgs e)
		{
			// After a successful save, an add keeps the form open in state 0 for the next record,
			// and an update closes it.
			if(this.SaveOperation())
				if(this.OperationState==0)//新增->保持新增状态
					this.OperationState=0;
				else
					this.Close();//修改->关闭退出

		}
		/// <summary>
		/// 退出
		/// </summary>
		private void CancelOperationButton_Click(object sender, System.EventArgs e)
		{
			this.Close();

		}
		#endregion
		/// <summary>
		/// Only browse mode disables Save, and no other state enables it again here.
		/// </summary>
		private void GridListEdit_OperationStateChange(object sender, System.EventArgs e)
		{
			//浏览设置不能保存功能
			if(base.OperationState==2)
				SaveButton.Enabled=false;
		}

		/// <summary>
		/// Escape closes the dialog without saving.
		/// </summary>
		private void GridListEdit_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if(e.KeyCode==Keys.Escape)
			{
				this.Close();
			}
		}

	}
}
