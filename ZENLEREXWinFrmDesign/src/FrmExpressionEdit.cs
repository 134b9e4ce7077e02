/*
 * Edits one expression record through the shared web service. On load in update, query or copy
 * mode, it queries the record that matches the query condition and shows it in the inputs. If no
 * row comes back, it fills the group code, item ID and column inputs from the properties instead.
 * Saving validates the inputs, sends them as an insert or update request and, when the caller
 * supplied query data, re-queries and refreshes it. After a successful save the form stays open in
 * insert mode and closes otherwise.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;


namespace ZENLEREX.Win.Frm.Design
{
    public class FrmExpressionEdit : ZENLEREX.Win.Frm.FrmCommonlyInput
    {        
        /// <summary>
        /// 项目ID
        /// </summary>
        private string _ItemID=string.Empty;
        /// <summary>
        /// Set by the caller before loading; copied into the ItemID input when the query finds no
        /// row.
        /// </summary>
        [System.ComponentModel.CategoryAttribute("新增"),DescriptionAttribute("项目ID")]
        public string ItemID
        {
            get { return _ItemID;}
            set { _ItemID = value;}
        }
        /// <summary>
        /// 组编码
        /// </summary>
        private string _GroupInputCode=string.Empty;
        [System.ComponentModel.CategoryAttribute("新增"),DescriptionAttribute("组编码")]
        public string GroupInputCode
        {
            get { return _GroupInputCode;}
            set { _GroupInputCode = value;}
        }
        /// <summary>
        /// 列ID
        /// </summary>
        private string _ColumnId = string.Empty;
        [System.ComponentModel.CategoryAttribute("新增"), DescriptionAttribute("列ID")]
        public string ColumnId
        {
            get { return _ColumnId; }
            set { _ColumnId = value; }
        }
        /// <summary>
        /// Disposed in Dispose only when not null; this form never assigns it.
        /// </summary>
        private System.ComponentModel.Container components = null;
        public FrmExpressionEdit()
        {            
            InitializeComponent();
        }       
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if(components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }
        private void InitializeComponent()
        {
            this.CancelOperationButton.DialogResult=System.Windows.Forms.DialogResult.Cancel;
			
			this.CancelOperationButton.Name="CancelOperationButton";
			this.CancelOperationButton.Click+=new System.EventHandler(CancelOperationButton_Click);

			this.SaveButton.Name="SaveButton";
			this.SaveButton.Click+=new System.EventHandler(SaveButton_Click);

			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
            this.BackColor=System.Drawing.Color.FromArgb(234, 236, 243);
			this.CancelButton=this.CancelOperationButton;
            this.ClientSize = new System.Drawing.Size(392, 231);
			this.InputControlsStylesCode="GridColExpressionEdit";
            this.Name = "FrmExpressionEdit";
			this.QueryConditionObjectCode="Code";
			this.ServerInsertOperationObjectCode="Expression_InsertOperation";
			this.ServerQueryOperationObjectCode="Expression_QueryOneOperation";
			this.ServerUpdateOperationObjectCode="Expression_InsertOperation";
			this.Text="Expression注册信息";
			this.OperationStateChange+=new System.EventHandler(FrmExpressionEdit_OperationStateChange);
			this.Load+=new System.EventHandler(FrmExpressionEdit_Load);
		}
		private void FrmExpressionEdit_Load(object sender, System.EventArgs e)
		{
			// A failed query leaves the form open but sets IsAllowOperation to false. Insert mode
			// that is not a copy skips the query.
			if(this.OperationState==ZENLEREX.Win.Common.StaticVariable.Update||this.OperationState==ZENLEREX.Win.Common.StaticVariable.Query||this.Copy)
				if(!BrowseOperation())
					this.IsAllowOperation=false;
		
		}
		private bool SaveOperation()
		{
			bool Result;
			System.Data.DataSet InDataSet;
			System.Data.DataSet OutDataSet=null;

			// Invalid input stops the save before any request is built or sent.
			if(!CommonlyInputDataValidity())
				return false;

			Result=false;
			InDataSet=null;
			

			if(this.OperationState==ZENLEREX.Win.Common.StaticVariable.Insert)
			{
				InDataSet=new ZENLEREX.Win.Common.AccessDataSet().CreatInDataSet(ServerInsertOperationObjectCode);
				CommonlyInputGetData(InDataSet);
			}
			if(this.OperationState==ZENLEREX.Win.Common.StaticVariable.Update)
			{
				InDataSet=new ZENLEREX.Win.Common.AccessDataSet().CreatInDataSet(ServerUpdateOperationObjectCode);
				CommonlyInputGetData(InDataSet);
			}


			// On failure the error text is read from the first row of the Exception table in the
			// returned dataset.
			if(ZENLEREX.Win.Common.StaticVariable.sZENLEREXWebService.Execute(InDataSet,out OutDataSet))
			{
				// QueryData is refreshed only when present: the query condition is updated, the
				// record is queried again, and the main table of the result goes back into
				// QueryData.
				if(this.QueryData!=null)
				{
					UpdateQueryCondition();

                    System.Data.DataSet QueryDataSet;
					if(QueryOperation(ServerQueryOperationObjectCode,out QueryDataSet))
						UpdateQueryData(QueryDataSet.Tables[this.MainTableName]);
				
				}	

				Result=true;
				
				ZENLEREX.Win.Common.MessageWindow.Show("保存完毕！",ZENLEREX.Win.Common.StaticVariable.MessageBoxTitle,System.Windows.Forms.MessageBoxButtons.OK,System.Windows.Forms.MessageBoxIcon.Information);				
				
			}
			else
			{
				ZENLEREX.Win.Common.MessageWindow.Show(OutDataSet.Tables["Exception"].Rows[0]["Message"].ToString().Trim(),ZENLEREX.Win.Common.StaticVariable.MessageBoxTitle,System.Windows.Forms.MessageBoxButtons.OK,System.Windows.Forms.MessageBoxIcon.Error);				
			}
			
			return Result;
		}
		private bool BrowseOperation()
		{
			System.Data.DataSet OutDataSet;

			if(QueryOperation(ServerQueryOperationObjectCode,out OutDataSet))
			{
				// Zero rows means nothing is stored yet, so only the caller's identifying values
				// are placed in the inputs.
				if(OutDataSet.Tables[MainTableName].Rows.Count==0)
				{
					this.FindControl("GroupInputCode").Text=GroupInputCode;
					this.FindControl("ItemID").Text=ItemID;
                    // The column input is optional on this form and is filled only when it exists
                    // and ColumnId is not empty.
                    if (ColumnId != string.Empty && this.FindControl("ColumnIDa") != null)
                    {
                        this.FindControl("ColumnIDa").Text = ColumnId;
                    }

					return true;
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
        private bool QueryOperation(string ObjectCode, out System.Data.DataSet OutDataSet)
		{
			// The query sends the form's QueryCondition table inside the dataset built for the
			// given object code.
			System.Data.DataSet InDataSet=new ZENLEREX.Win.Common.AccessDataSet().CreatInDataSet(ObjectCode);
			InDataSet.Tables.Add(QueryCondition);

			OutDataSet=null;
			if(ZENLEREX.Win.Common.StaticVariable.sZENLEREXWebService.Execute(InDataSet,out OutDataSet))
			{
				// The condition table is removed in both branches because a DataTable belongs to
				// one DataSet at a time, so it could not be added again on the next query.
				InDataSet.Tables.Remove("QueryCondition");
				InDataSet=null;

				return true;
			}
			else
			{
				InDataSet.Tables.Remove("QueryCondition");
				InDataSet=null;
					
				ZENLEREX.Win.Common.MessageWindow.Show(OutDataSet.Tables["Exception"].Rows[0]["Message"].ToString().Trim(),ZENLEREX.Win.Common.StaticVariable.MessageBoxTitle,System.Windows.Forms.MessageBoxButtons.OK,System.Windows.Forms.MessageBoxIcon.Error);				

				return false;
			}
		}
		private void SaveButton_Click(object sender, System.EventArgs e)
		{						
			if(SaveOperation())
			{
				// Insert mode assigns Insert again instead of closing, so several records can be
				// entered in a row.
				if(this.OperationState==ZENLEREX.Win.Common.StaticVariable.Insert)
					this.OperationState=ZENLEREX.Win.Common.StaticVariable.Insert;
				else
					this.Close();
			}
		}		
		private void CancelOperationButton_Click(object sender, System.EventArgs e)
		{							
			this.Close();
		}
		private void FrmExpressionEdit_OperationStateChange(object sender, EventArgs e)
		{
			// Query mode is read-only, so Save is disabled whenever the state changes to Query.
			if(this.OperationState==ZENLEREX.Win.Common.StaticVariable.Query)
			{					
				
				this.SaveButton.Enabled=false;
	
			}
		}
    }

}
