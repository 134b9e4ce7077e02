/*
 * An add, modify and browse dialog for one Help record, driven by OperationState (0 add, 1 modify,
 * 2 browse) and the Copy flag. On load, states 1 and 2 and copies fetch the record through
 * QueryOperation, using the QueryCondition the caller supplied. Save validates the inputs and
 * sends an insert or update request built from the input controls to the web service. When the
 * caller supplied a QueryData table, it then re-queries the saved record and pushes it back into
 * that table. Service failures are reported from the first row of the reply's Exception table.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using C1.Win.C1FlexGrid;
using C1.Win.C1FlexGrid.Util;
using ZENLEREX.Win.UserControl;
using ZENLEREX.Win.Common;

namespace ZENLEREX.Win.Frm.Design
{
	/// <summary>
	/// Help编辑类
	/// </summary>
	public class HelpEdit : ZENLEREX.Win.Frm.FrmCommonlyInput
	{
		/// <summary>
		/// 必需的设计器变量。
		/// </summary>
		private System.ComponentModel.Container components = null;

		public HelpEdit()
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
    
        #region Windows Form Designer generated code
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
            this.InputControlsStylesCode = "HelpEdit";
            this.Name = "HelpEdit";
            this.QueryConditionObjectCode = "HelpCode";
            this.ServerInsertOperationObjectCode = "Help_InsertOperation";
            this.ServerQueryOperationObjectCode = "Help_QueryOneOperation";
            this.ServerUpdateOperationObjectCode = "Help_UpdateOperation";
            this.Text = "Help注册信息";
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.HelpEdit_KeyUp);
            this.OperationStateChange += new System.EventHandler(this.HelpEdit_OperationStateChange);
            this.Load += new System.EventHandler(this.HelpEdit_Load);
        }
        #endregion

        //事件处理

        /// <summary>
        /// 窗体首先浏览数据
        /// </summary>
        private void HelpEdit_Load(object sender, System.EventArgs e)
        {			
            // Add mode without Copy has nothing to load. If loading fails, IsAllowOperation is
            // cleared.
            if (this.OperationState == 1 || this.OperationState == 2 || this.Copy)            
                if(!BrowseOperation()) this.IsAllowOperation = false;				
        }

        
        //浏览窗体数据
        private bool BrowseOperation()
        {
            DataSet vDataSet;
            // Returns false when the query fails or finds no row in MainTableName. It returns true
            // only after the row has been shown through CommonlyInputBrowseData.
            if (QueryOperation(ServerQueryOperationObjectCode, out vDataSet))
            {
                if (vDataSet.Tables[MainTableName].Rows.Count == 0)
                {
                    MessageWindow.Show("此记录已被其他用户删除,不能操作！", StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
                else
                {
                    CommonlyInputBrowseData(vDataSet);
                    return true;
                }
            }
            else
                return false;
        }			

        //执行查询操作,输出数据集OutDataSet
        private bool QueryOperation(string ObjectCode, out DataSet OutDataSet)
        {
            // Wraps this.QueryCondition in a request for the given object code, so the same helper
            // serves both the load and the re-query after a save.
            DataSet vInDataSet = new AccessDataSet().CreatInDataSet(ObjectCode);            
            vInDataSet.Tables.Add(this.QueryCondition);             
            if (StaticVariable.sZENLEREXWebService.Execute(vInDataSet, out OutDataSet))
            {
                // A DataTable can belong to only one DataSet at a time, so the condition table is
                // detached on both paths. Without this, the next call, such as the re-query after
                // a save, could not add it again. Removal is by the name "QueryCondition".
                vInDataSet.Tables.Remove("QueryCondition");
                vInDataSet = null;                
                return true;
            }
            else
            {
                vInDataSet.Tables.Remove("QueryCondition");
                vInDataSet = null;
                MessageWindow.Show(OutDataSet.Tables["Exception"].Rows[0]["Message"].ToString().Trim(), StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }	            			 
        }

        //执行保存操作       
        private bool SaveOperation()
        {
            bool _bSaveDataSucced = false;
            // Nothing is sent to the service when validation fails.
            if (!CommonlyInputDataValidity()) return false;//检验数据是否合法
            DataSet vInDataSet = null, vOutDataSet = default(DataSet);

            // Only states 0 and 1 build a request: state 0 uses the insert object code and state 1
            // the update code.
            if (this.OperationState == 0) //增加时
            {
                vInDataSet = new AccessDataSet().CreatInDataSet(ServerInsertOperationObjectCode);
                CommonlyInputGetData(vInDataSet);                
            }
            if (this.OperationState == 1) //修改时
            {
                vInDataSet = new AccessDataSet().CreatInDataSet(ServerUpdateOperationObjectCode);
                CommonlyInputGetData(vInDataSet);
            }
            if (StaticVariable.sZENLEREXWebService.Execute(vInDataSet, out vOutDataSet))
            {
                if (this.QueryData != null)
                {
                    // The key is refreshed first, so the re-query finds the saved record even if
                    // its key was edited.
                    UpdateQueryCondition();  //更新QueryCondition主键值，因为键值可能被修改
                    DataSet vDataSetQuery;
                    if (QueryOperation(ServerQueryOperationObjectCode, out vDataSetQuery))
                        UpdateQueryData(vDataSetQuery.Tables[MainTableName]); //回传数据
                }               
                
                // The save counts as successful even if the follow-up re-query fails; that failure
                // shows its own message.
                _bSaveDataSucced = true;
                MessageWindow.Show("保存完毕！", StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else
                MessageWindow.Show(vOutDataSet.Tables["Exception"].Rows[0]["Message"].ToString().Trim(), StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
            return _bSaveDataSucced;//保存成功返回：true,保存失败返回：false
        }

        private void SaveButton_Click(object sender, System.EventArgs e)
        {
            // After a successful save in add mode, the dialog stays open and OperationState is
            // assigned 0 again. In any other state, a successful save closes the dialog. A failed
            // save leaves it open.
            if (SaveOperation()) 
                if (this.OperationState == 0)  //新增状态保存成功
                    this.OperationState = 0;
                else
                    Close();
        }

        private void CancelOperationButton_Click(object sender, System.EventArgs e)
        {               
            Close();            
        }

        private void HelpEdit_OperationStateChange(object sender, System.EventArgs e)
        {
            // Browse mode is read-only: Save is disabled whenever the state changes to 2.
            if (this.OperationState == 2) this.SaveButton.Enabled = false;
        }

        //事件处理
        
        private void HelpEdit_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape) Close();
        }
    }
}
