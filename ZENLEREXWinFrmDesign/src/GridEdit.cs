/*
 * Edits one Grid registration record and moves it to and from the server through
 * StaticVariable.sZENLEREXWebService. On Load, update, browse and copy modes fetch the record.
 * Save validates the input, builds an insert or update request by OperationState, sends it, and
 * then reads the record again. The result is pushed into QueryData and, when OperationObject is
 * set, into that GridInput, which is then reinitialized.
 */
namespace ZENLEREX.Win.Frm.Design
{
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;
    using System.Data;
    using ZENLEREX.Win.Common;
    using ZENLEREX.Win.Frm;
    using ZENLEREX.Win.UserControl;

    public class GridEdit : ZENLEREX.Win.Frm.FrmCommonlyInput
    {
        /// <summary>
        /// Optional target control. SaveOperation casts it to GridInput, so any other kind of
        /// control throws InvalidCastException after a save.
        /// </summary>
        private System.Windows.Forms.Control _OperationObject;

        private System.ComponentModel.Container components = null;

        public GridEdit()
        {
            InitializeComponent();
        }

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
        #region 组件设计器生成的代码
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
            this.InputControlsStylesCode = "GridEdit";
            this.Name = "GridEdit";
            this.QueryConditionObjectCode = "GridCode";
            this.ServerInsertOperationObjectCode = "Grid_InsertOperation";
            this.ServerQueryOperationObjectCode = "Grid_QueryOneOperation";
            this.ServerUpdateOperationObjectCode = "Grid_UpdateOperation";
            this.Text = "Grid注册信息";
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.GridEdit_KeyUp);
            this.OperationStateChange += new System.EventHandler(this.GridEdit_OperationStateChange);
            this.Load += new System.EventHandler(this.GridEdit_Load);
        }
        #endregion


        [Category("新增"), Description("操作对象")]
        public System.Windows.Forms.Control OperationObject
        {
            set
            {
                _OperationObject = value;
            }
            get
            {
                return _OperationObject;
            }
        }


        private void GridEdit_Load(object sender, System.EventArgs e)
        {

            // Adding without Copy skips the fetch. If the fetch fails or finds no row,
            // IsAllowOperation is set to false.
            if (OperationState == 1 || OperationState == 2 || Copy)
                if (!(BrowseOperation()))
                    IsAllowOperation = false;
        }


        private bool SaveOperation()
        {
            bool bSucceed = false;
            DataSet InDataSet = null;
            DataSet ReturnDataSet = null;

            // Invalid input returns false before any request is built.
            if (!(CommonlyInputDataValidity())) return false;
            if (OperationState == 0)
            {
                InDataSet = (new AccessDataSet()).CreatInDataSet(ServerInsertOperationObjectCode);
                CommonlyInputGetData(InDataSet);
            }
            if (OperationState == 1)
            {
                InDataSet = (new AccessDataSet()).CreatInDataSet(ServerUpdateOperationObjectCode);
                CommonlyInputGetData(InDataSet);
            }
            if (StaticVariable.sZENLEREXWebService.Execute(InDataSet, out ReturnDataSet))
            {
                // The record is read back under the updated condition. If that read fails,
                // bSucceed is still true: QueryOperation's error message shows first, then the
                // saved message.
                UpdateQueryCondition();
                DataSet dsQuery;

                if (QueryOperation(ServerQueryOperationObjectCode, out dsQuery))
                {
                    if (QueryData != null)
                    {
                        UpdateQueryData(dsQuery.Tables[MainTableName]);
                    }
                    if (OperationObject != null)
                    {
                        ZENLEREX.Win.UserControl.GridInput gridOperationObject = (ZENLEREX.Win.UserControl.GridInput)OperationObject;

                        gridOperationObject.StylesData = dsQuery.Tables[MainTableName];
                        gridOperationObject.GridInitialize();
                    }
                }
                bSucceed = true;
                MessageWindow.Show("保存完毕！", StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else
            {
                // The server's error text is read from the Message column of the first row of the
                // Exception table in the returned DataSet.
                MessageWindow.Show(ReturnDataSet.Tables["Exception"].Rows[0]["Message"].ToString().Trim(), StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return bSucceed;
        }


        private bool BrowseOperation()
        {
            DataSet dsQuery;

            if (QueryOperation(ServerQueryOperationObjectCode, out dsQuery))
            {
                // An empty result means the record no longer exists, so the caller marks the form
                // as not allowed to operate.
                if (dsQuery.Tables[MainTableName].Rows.Count == 0)
                {
                    MessageWindow.Show("此记录已被其他用户删除,不能操作！", StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
                CommonlyInputBrowseData(dsQuery);
                return true;
            }
            else
                return false;
        }


        /// <summary>
        /// The caller's QueryCondition table is added to a new request and removed by the name
        /// QueryCondition on both paths. ADO.NET lets a DataTable belong to only one DataSet, so
        /// without the removal the next call's Add would throw.
        /// </summary>
        private bool QueryOperation(string ObjectCode, out DataSet OutDataSet)
        {
            DataSet InDataSet = (new AccessDataSet()).CreatInDataSet(ObjectCode);

            OutDataSet = null;
            InDataSet.Tables.Add(QueryCondition);
            if (StaticVariable.sZENLEREXWebService.Execute(InDataSet, out OutDataSet))
            {
                InDataSet.Tables.Remove("QueryCondition");
                InDataSet = null;
                return true;
            }
            else
            {
                InDataSet.Tables.Remove("QueryCondition");
                InDataSet = null;
                MessageWindow.Show(OutDataSet.Tables["Exception"].Rows[0]["Message"].ToString().Trim(), StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }



        private void SaveButton_Click(object sender, System.EventArgs e)
        {
            if (SaveOperation())
            {
                // After a successful add the form stays open and OperationState is set to 0 again.
                // An update closes the form.
                if (OperationState == 0)
                {
                    OperationState = 0;
                }
                else
                {
                    Close();
                }
            }
        }

        private void CancelOperationButton_Click(object sender, System.EventArgs e)
        {
            Close();
        }

        private void GridEdit_OperationStateChange(object sender, System.EventArgs e)
        {
            // Browse mode disables Save. This handler never enables it again.
            if (OperationState == 2)
            {
                SaveButton.Enabled = false;
            }
        }

        private void GridEdit_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
                Close();
        }
    }
}
