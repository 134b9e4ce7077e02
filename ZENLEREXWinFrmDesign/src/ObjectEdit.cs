/*
 * Dialog for one Object registration record on the base input form. In edit, browse or copy mode
 * it loads the record matching QueryCondition into the controls when opened. Save validates the
 * input and sends an insert (state 0) or update (state 1) to the web service. After a successful
 * save, when the opener supplied QueryData, the record is queried again and passed to
 * UpdateQueryData; the form then stays open after an insert and closes after an update. Browse
 * mode disables Save, and Escape or Cancel closes the form.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using ZENLEREX.Win.Common;

using ZENLEREX.Win.Frm;

namespace ZENLEREX.Win.Frm.Design
{
	/// <summary>
	/// Object 的摘要说明。
	/// </summary>
	public class ObjectEdit : ZENLEREX.Win.Frm.FrmCommonlyInput
	{
		/// <summary>
		/// 必需的设计器变量。
		/// </summary>
		private System.ComponentModel.Container components = null;

        public ObjectEdit()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region 窗体设计生成代码
        /// <summary>
        /// 设计器支持所需的方法 - 不要使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.CancelOperationButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.CancelOperationButton.Name = "CancelOperationButton";
            this.CancelOperationButton.Click += new System.EventHandler(this.CancelOperationButton_Click);
            // 
            // SaveButton
            // 
            this.SaveButton.Name = "SaveButton";
            this.SaveButton.Click += new System.EventHandler(this.SaveButton_Click);
            // 
            // ObjectEdit
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
            this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(234)), ((System.Byte)(236)), ((System.Byte)(243)));
            this.ClientSize = new System.Drawing.Size(392, 311);
			this.InputControlsStylesCode = "ObjectEdit";
			this.Name = "ObjectEdit";
            this.QueryConditionObjectCode = "ObjectCode";
            this.ServerInsertOperationObjectCode = "Object_InsertOperation";
            this.ServerQueryOperationObjectCode = "Object_QueryOneOperation";
            this.ServerUpdateOperationObjectCode = "Object_UpdateOperation";
            this.Text = "Object注册信息";
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.ObjectEdit_KeyUp);
            this.OperationStateChange += new System.EventHandler(this.ObjectEdit_OperationStateChange);
            this.Load += new System.EventHandler(this.ObjectEdit_Load);
        }
        #endregion

        #region 窗体事件处理程序
        private void ObjectEdit_Load(object sender, System.EventArgs e)
        {
            // States 1 and 2, and copies, need the stored record first. If it can't be loaded,
            // because of a query error or a deleted row, IsAllowOperation is set to false.
            if (this.OperationState == 1 || this.OperationState == 2 || this.Copy)
                if (!this.BrowseOperation())
                {
                    this.IsAllowOperation = false;
                    return;
                }
        }

        /// <summary>
        /// 保存操作
        /// </summary>
        /// <returns></returns>
        private bool SaveOperation()
        {
            // Validation runs before any dataset is built; invalid input returns false and leaves
            // the form open.
            if (!this.CommonlyInputDataValidity())
            {
                return false;
            }

            bool SaveFlag = false;
            DataSet iDataSet = null;
            DataSet ReturnDataSet = null;
            // The request type follows OperationState: 0 builds an insert and 1 an update.
            if (this.OperationState == 0)
            {
                //创建数据集
                iDataSet = new AccessDataSet().CreatInDataSet(this.ServerInsertOperationObjectCode);
                this.CommonlyInputGetData(iDataSet);           //获取数据	
            }
            if (this.OperationState == 1)
            {
                iDataSet = new AccessDataSet().CreatInDataSet(this.ServerUpdateOperationObjectCode);
                this.CommonlyInputGetData(iDataSet);           //获取数据							
            }

            //执行操作
            if (StaticVariable.sZENLEREXWebService.Execute(iDataSet, out ReturnDataSet))
            {
                // QueryData is set only when an opener passed its table in. The saved record is
                // read back by QueryCondition and its main table is handed to UpdateQueryData.
                if (this.QueryData != null)
                {
                    this.UpdateQueryCondition();
                    DataSet OutDataSet;
                    if (this.QueryOperation(this.ServerQueryOperationObjectCode, out OutDataSet))
                    {
                        this.UpdateQueryData(OutDataSet.Tables[this.MainTableName]);
                    }
                }
                SaveFlag = true;
                MessageWindow.Show("保存完毕！", StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else
            {
                MessageWindow.Show(ReturnDataSet.Tables["Exception"].Rows[0]["Message"].ToString().Trim(), StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            return SaveFlag;
        }

        /// <summary>
        /// 实现数据的浏览
        /// </summary>
        private bool BrowseOperation()
        {
            DataSet OutDataSet;//返回数据集
            if (QueryOperation(this.ServerQueryOperationObjectCode, out OutDataSet))
            {
                // An empty main table means the record no longer exists on the server.
                if (OutDataSet.Tables[this.MainTableName].Rows.Count == 0)
                {
                    MessageWindow.Show("此记录已被其他用户删除,不能操作！", StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
                this.CommonlyInputBrowseData(OutDataSet);
                return true;
            }

            return false;
        }

        /// <summary>
        /// 数据查询
        /// </summary>
        /// <param name="ObjectCode"></param>
        /// <param name="OutDataSet"></param>
        /// <returns></returns>
        private bool QueryOperation(string ObjectCode, out DataSet OutDataSet)
        {
            // 创建数据集
            DataSet iDataSet = new AccessDataSet().CreatInDataSet(ObjectCode);
            // QueryCondition is attached only for this request and removed on both paths. A
            // DataTable can belong to only one DataSet at a time, and the same table is reused for
            // every query.
            iDataSet.Tables.Add(this.QueryCondition);
            OutDataSet = null;
            if (StaticVariable.sZENLEREXWebService.Execute(iDataSet, out OutDataSet))
            {
                //清除查询条件
                iDataSet.Tables.Remove("QueryCondition");
                iDataSet = null;
                return true;
            }
            //清除查询条件
            iDataSet.Tables.Remove("QueryCondition");
            iDataSet = null;
            
            // On failure the first row of the server's Exception table is shown.
            MessageWindow.Show(OutDataSet.Tables["Exception"].Rows[0]["Message"].ToString().Trim(), StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
            return false;
        }

        private void SaveButton_Click(object sender, System.EventArgs e)
        {
            if (this.SaveOperation())
            {
                // After an insert the form stays in add mode for the next record; after an update
                // it closes.
                if (this.OperationState == 0)
                {
                    this.OperationState = 0;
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

        private void ObjectEdit_OperationStateChange(object sender, System.EventArgs e)
        {
            // Only browse mode disables Save; other states leave its Enabled value as it is.
            if (this.OperationState == 2)
                this.SaveButton.Enabled = false;
        }

        private void ObjectEdit_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                this.Close();
            }
        }
        #endregion
    }
}
