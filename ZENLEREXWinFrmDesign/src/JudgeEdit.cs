/*
 * Inserts, edits or views one Judge record, depending on the OperationState set by the list (0
 * insert, 1 update, 2 view) and the Copy flag. On load, states 1 and 2, and copies, fetch the
 * record through Judge_QueryOneOperation using the list's QueryCondition and fill the inputs. Save
 * validates the inputs and builds an insert or update request DataSet filled from them, then
 * executes it on the shared web service. When the list supplied QueryData, save then re-queries
 * the record to update that table. Server errors are read from the Message column of the first row
 * of an Exception table.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using ZENLEREX.Win.Common;
using ZENLEREX.Win.UserControl;
using ZENLEREX.Win.Frm;
namespace ZENLEREX.Win.Frm.Design
{
	/// <summary>
	/// 用来新增、浏览Judge注册信息
	/// </summary>
	public class JudgeEdit : ZENLEREX.Win.Frm.FrmCommonlyInput
	{
		/// <summary> 
		/// 必需的设计器变量。
		/// </summary>
		private System.ComponentModel.Container components = null;

		public JudgeEdit()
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
			// 
			// CancelButton
			// 
			this.CancelOperationButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.CancelOperationButton.Name = "CancelOperationButton";
			this.CancelOperationButton.Click += new System.EventHandler(this.CancelOperationButton_Click);
			// 
			// SaveButton
			// 
			this.SaveButton.Name = "SaveButton";
			this.SaveButton.Click += new System.EventHandler(this.SaveButton_Click);
			// 
			// JudgeEdit
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(234)), ((System.Byte)(236)), ((System.Byte)(243)));
			this.ClientSize = new System.Drawing.Size(392, 311);
			this.InputControlsStylesCode = "JudgeEdit";
			this.Name = "JudgeEdit";
			this.QueryConditionObjectCode = "JudgeCode";
			this.ServerInsertOperationObjectCode = "Judge_InsertOperation";
			this.ServerQueryOperationObjectCode = "Judge_QueryOneOperation";
			this.ServerUpdateOperationObjectCode = "Judge_UpdateOperation";
			this.Text = "Judge注册信息";
			this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.JudgeEdit_KeyUp);
			this.Load += new System.EventHandler(this.JudgeEdit_Load);
			this.OperationStateChange += new System.EventHandler(this.JudgeEdit_OperationStateChange);

		}
		#endregion

		private void JudgeEdit_Load(object sender, System.EventArgs e)
		{
			// A copy opens in state 0 with Copy true, so the source record is still loaded as a
			// template and is later saved as an insert.
			if (this.OperationState == 1 || this.OperationState == 2 || this.Copy)
			{
				if (!BrowseOperation())
				{
					// Marks the form as not operable when the record could not be loaded or no
					// longer exists.
					base.IsAllowOperation=false;
					return;
				}
			}
		}
		

		/// <summary>
		/// 保存操作
		/// </summary>
		private bool SaveOperation()
		{
			//如果条件过滤，返回
			if (!base.CommonlyInputDataValidity() )
			{
				// Returning false keeps the dialog open, because SaveButton_Click closes or resets
				// only on success.
				return false;
			}

			bool bSucceed=false;
			DataSet  OperationDataSet=null;
			DataSet OutDataSet;

			//新增数据
			if(this.OperationState==0)
			{
                // State 0 builds an insert request from the insert object code.
                OperationDataSet = new AccessDataSet().CreatInDataSet(base.ServerInsertOperationObjectCode);

				//得到数据
				base.CommonlyInputGetData(OperationDataSet);
				
			}

			//修改数据
			if(this.OperationState==1)
			{								
                // State 1 builds an update request from the update object code.
                OperationDataSet = new AccessDataSet().CreatInDataSet(base.ServerUpdateOperationObjectCode);
				
				//得到数据
				base.CommonlyInputGetData(OperationDataSet);				
			}

			//操作数据			
			if(StaticVariable.sZENLEREXWebService.Execute(OperationDataSet,out OutDataSet))
			{						
				// QueryData is null when no list table was passed in; in that case nothing is
				// re-queried after saving.
				if(base.QueryData != null)
				{
					//设置查询条件
					base.UpdateQueryCondition();
                    
                    DataSet QueryOutDataSet;
                    // Re-queries with the condition refreshed by UpdateQueryCondition, so the
                    // list's table gets the row as stored on the server.
                    if (QueryOperation(base.ServerQueryOperationObjectCode,out QueryOutDataSet))
					{
						base.UpdateQueryData(QueryOutDataSet.Tables[base.MainTableName]);
					}
				}
				bSucceed=true;
				MessageWindow.Show("保存完毕！", ZENLEREX.Win.Common.StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
			else
			{
				MessageWindow.Show(OutDataSet.Tables["Exception"].Rows[0]["Message"].ToString().Trim(), ZENLEREX.Win.Common.StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			return bSucceed;
		}
		
		/// <summary>
		/// 浏览操作
		/// </summary>
		private bool BrowseOperation()
		{		
			
			//根据关键字查询资料
			DataSet OutDataSet;
            if(this.QueryOperation(base.ServerQueryOperationObjectCode,out OutDataSet))
			{		
				// A successful query with an empty main table means the record is gone, so loading
				// stops with an error message.
				if(OutDataSet.Tables[base.MainTableName].Rows.Count==0)
				{
					MessageWindow.Show("此记录已被其他用户删除,不能操作！", ZENLEREX.Win.Common.StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
					return false;
				}
				else
				{						
					//显示数据
					this.CommonlyInputBrowseData(OutDataSet);
					return true;
				}
			}	
			else
			{
				return false;
			}

		}

		/// <summary>
		/// 查询操作
		/// </summary>
		/// <param name="ObjectCode">查询对象代码</param>
		/// <param name="OutDataSet">返回数据集</param>
		/// <returns>是否成功</returns>
		private bool QueryOperation(string ObjectCode ,out DataSet OutDataSet)
		{

			//查询条件参数
			DataSet InDataSet = new AccessDataSet().CreatInDataSet(ObjectCode);
			//设置查询的查询条件
			InDataSet.Tables.Add(this.QueryCondition);
			// The QueryCondition table is added to a fresh request and then removed by name on
			// both branches. A DataTable can belong to only one DataSet, and removing it lets the
			// same table be added again on the next query, such as the reload after a save.
			if(StaticVariable.sZENLEREXWebService.Execute( InDataSet,out OutDataSet))
			{
				InDataSet.Tables.Remove("QueryCondition");
				InDataSet =null;
				return true;
			}
			else
			{				
				InDataSet.Tables.Remove("QueryCondition");
				InDataSet =null;
				
				MessageWindow.Show(OutDataSet.Tables["Exception"].Rows[0]["Message"].ToString().Trim(), ZENLEREX.Win.Common.StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
				return false;
			}
		}

		/// <summary>
		/// 保存
		/// </summary>
		private void SaveButton_Click(object sender, System.EventArgs e)
		{

			if(SaveOperation())
			{
				//为新增状态
				if(this.OperationState==0)
				{
					// After a successful insert, state 0 is assigned again so the dialog stays
					// open for another entry; an update closes the dialog.
					base.OperationState = 0;
                }
                else
                {
					this.Close();			
				}
			}

		}

		private void CancelOperationButton_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}


		/// <summary>
		/// 操作状态发生变化时更新保存按钮的可用性
		/// </summary>
		private void JudgeEdit_OperationStateChange(object sender, System.EventArgs e)
		{
			// Only view state 2 disables Save; no branch here enables it again.
			if (this.OperationState == 2)
			{
				this.SaveButton.Enabled=false;
			}
		}

		private void JudgeEdit_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if(e.KeyCode == System.Windows.Forms.Keys.Escape)
			{
				this.Close();
			}
		}
	}
}
