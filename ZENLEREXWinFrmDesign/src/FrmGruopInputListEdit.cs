/*
 * Edits one GroupInputList record and, when a design form is supplied, keeps that form's controls
 * in step with the saved record. The caller sets OperationForm, OperationObject and GroupInputCode
 * before showing the dialog. Load fetches the record for modify, browse and copy, and Save
 * validates and sends an insert or update to the web service. After a successful save, the record
 * is queried again, the caller's QueryData is updated, and the matching control in OperationForm
 * is created, rebuilt or changed. Every server query goes through QueryOperation, which attaches
 * the shared QueryCondition table only for the duration of the call.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ZENLEREX.Win.UserControl ;
using ZENLEREX.Win.LoginDesktop;
using System.ComponentModel ;
using ZENLEREX.Win.Common;
using System.Data;
using  ZENLEREX.Data    ;

namespace ZENLEREX.Win.Frm.Design
{
	public class FrmGruopInputListEdit : FrmCommonlyInput
	{
		private Control _OperationObject ;
		private Form _OperationForm;
		private string _GroupInputCode;
		private System.ComponentModel.Container components = null;

		public FrmGruopInputListEdit()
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

		private void InitializeComponent()
		{
            this.CancelOperationButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.CancelOperationButton.Location = new System.Drawing.Point(319, 14);
            this.CancelOperationButton.Name = "CancelOperationButton";
            this.CancelOperationButton.Click += new System.EventHandler(this.CancelOperationButton_Click);
            this.SaveButton.Location = new System.Drawing.Point(237, 14);
            this.SaveButton.Name = "SaveButton";
            this.SaveButton.Click += new System.EventHandler(this.SaveButton_Click);
            //
            // FrmGruopInputListEdit
            //
            this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
            this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(234)), ((System.Byte)(236)), ((System.Byte)(243)));
            this.ClientSize = new System.Drawing.Size(442, 181);
            this.InputControlsStylesCode = "GroupInputListEdit";
            this.Name = "FrmGruopInputListEdit";
            this.QueryConditionComObjectCode = "ItemID";
            this.QueryConditionObjectCode = "GroupInputCode";
            this.ServerInsertOperationObjectCode = "GroupInputList_InsertOperation";
            this.ServerQueryOperationObjectCode = "GroupInputList_QueryOneOperation ";
            this.ServerUpdateOperationObjectCode = "GroupInputList_UpdateOperation ";
            this.Text = "GroupInputList注册信息";
            this.InputTextBeforeShowConsult += new System.EventHandler(this.FrmGruopInputListEdit_InputTextBeforeShowConsult);
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.FrmGruopInputListEdit_KeyUp);
            this.OperationStateChange += new System.EventHandler(this.FrmGruopInputListEdit_OperationStateChange);
            this.Load += new System.EventHandler(this.FrmGruopInputListEdit_Load);
            this.InputTextBeforeValidityCheck += new System.EventHandler(this.FrmGruopInputListEdit_InputTextBeforeValidityCheck);

        }

		
		#region 属性
		[DescriptionAttribute("操作窗体"), CategoryAttribute("新增")]
		public Form OperationForm
		{
			get{ return _OperationForm;}
			set{ _OperationForm=value;}
		}

		[DescriptionAttribute("操作对象"), CategoryAttribute("新增")]
		public Control OperationObject 
		{
			get{ return _OperationObject;}
			set{ _OperationObject=value;}
		}

		[DescriptionAttribute("组编码"), CategoryAttribute("新增")]
		public string GroupInputCode 
		{
			get{ return _GroupInputCode;}
			set{ _GroupInputCode=value;}
		}
		#endregion


		#region 响应函数
		private void FrmGruopInputListEdit_Load(object sender, System.EventArgs e)
		{
			// For modify, browse or copy, the record is loaded first; if the query fails or finds
			// no row, IsAllowOperation is turned off.
			if(OperationState==ZENLEREX.Data.ModeType.Modify || OperationState==ZENLEREX.Data.ModeType.Browse || Copy)
				if(!BrowseOperation())
				{		
					IsAllowOperation=false;
				}	

			// When adding from a design form, GroupInputCode is prefilled from the property and
			// made read-only, unless copying.
			if(OperationForm!=null && OperationState==ZENLEREX.Data.ModeType.Add)
			{
				MyInputText GroupInputCodeControl=(MyInputText)FindControl("GroupInputCode");
				if(!Copy)
					GroupInputCodeControl.ReadOnly=true;				
				GroupInputCodeControl.Text=GroupInputCode;
			}
		}
				
		private bool SaveOperation()
		{
			// Validation failure returns false before anything is sent.
			if(!CommonlyInputDataValidity())
				return false;	
			DataSet InObj=null;
			if(OperationState==ZENLEREX.Data.ModeType.Add)
			{
				//初始化数据
				InObj=new AccessDataSet().CreatInDataSet(ServerInsertOperationObjectCode);
				//从控件中取数据，并附带到InObj的主表中
				CommonlyInputGetData(InObj);
			}

			if(OperationState==ZENLEREX.Data.ModeType.Modify)
			{
				InObj=new AccessDataSet().CreatInDataSet(ServerUpdateOperationObjectCode);
				CommonlyInputGetData(InObj);
			}
			DataSet RefObj;
			if(StaticVariable.sZENLEREXWebService.Execute(InObj,out RefObj))
			{
				// The condition is refreshed before the saved record is queried again with
				// ServerQueryOperationObjectCode.
				UpdateQueryCondition();
				DataSet QueryObj;
				DataTable QueryTable=null;
				if(QueryOperation(ServerQueryOperationObjectCode,out QueryObj))
				{
					// Later steps read Rows[0] of this main table as the saved record.
					QueryTable=QueryObj.Tables[MainTableName];
					if(QueryData!=null)
						UpdateQueryData(QueryTable);
					// After an add from a design form, the new item's control is generated into
					// OperationForm from the saved row, and OperationObject then points to the
					// control named by ItemID.
					if(OperationState==ZENLEREX.Data.ModeType.Add && OperationForm!=null)
					{
						//表示在本窗体创建的实体窗体,修改属性后需要重新生成.
						CommonProcess OperationFormCp=new CommonProcess();
						OperationFormCp.bDesign =true;
						OperationFormCp.InputControlInitializeList(OperationForm,QueryTable.Rows[0],0);	
						OperationObject=CommonFunction.FindControl(OperationForm,FindControl("ItemID").Text.Trim());
					}
					
				}
								
				//刷新控件属性							
				if(OperationObject !=null &&  OperationState==ZENLEREX.Data.ModeType.Modify)
					if(OperationObject.GetType().Name=="GridInput")
					{
						//表格类型的控件需要重新生成
						if(QueryTable!=null)
						{
							string ItemID=FindControl("ItemID").Text.Trim();
							Control ReplaceControlOld=CommonFunction.FindControl(OperationForm,ItemID);
							ReplaceControlOld.Parent.Controls.Remove(ReplaceControlOld);
							CommonProcess FormProcess=new CommonProcess();
							FormProcess.bDesign =true;
							FormProcess.InputControlInitializeList(OperationForm,QueryTable.Rows[0],0);
							OperationObject=CommonFunction.FindControl(OperationForm,ItemID);
						}
					}
					else
					{
						// MyInputText takes the help flag and label, HDateTimePicker keeps its
						// text, and any other control gets ItemName as Text.
						if(OperationObject.GetType().Name=="MyInputText")
						{
							MyInputText Temp=(MyInputText)OperationObject;
							Temp.HelpButton=((InputCheckBox)FindControl("HelpFlag")).Checked;
							Temp.LabelText=FindControl("ItemName").Text.Trim();								
						}
						else
							if(OperationObject.GetType()!=typeof(HDateTimePicker))
							OperationObject.Text=FindControl("ItemName").Text.Trim();
						OperationObject.Visible=((InputCheckBox)FindControl("Visible")).Checked;
						string p=FindControl("Parent").Text.Trim();
						// An empty Parent, or a name not found in OperationForm (for example
						// "panel1" with no such control), puts the control directly on the form.
						if(p=="")
						{
							
							OperationObject.Parent=OperationForm;
						}
						else
						{
							Control parentControl=CommonFunction.FindControl(OperationForm,p);
							if(parentControl==null)
							{
								OperationObject.Parent=OperationForm;
							}
							else
							{

								OperationObject.Parent=parentControl;
							}
						}
						
						
					}
						
				// The success message follows any successful save, even when the re-query failed.
				MessageWindow.Show("保存完毕！",StaticVariable.MessageBoxTitle,MessageBoxButtons.OK,MessageBoxIcon.Information);
		
				return true;
			}
			else
			{
				// On failure, the first row of the response's Exception table supplies the
				// message.
				MessageWindow.Show(RefObj.Tables["Exception"].Rows[0]["Message"].ToString().Trim(),StaticVariable.MessageBoxTitle,MessageBoxButtons.OK,MessageBoxIcon.Error);
				return false;
			}				
		}

		/// <summary>
		/// Returns false when the query fails or returns zero rows; otherwise it fills the inputs
		/// from the response.
		/// </summary>
		private bool BrowseOperation()
		{
			DataSet RefObj;
			if(QueryOperation(ServerQueryOperationObjectCode,out RefObj))
			{
				if(RefObj.Tables[MainTableName].Rows.Count==0)
				{
					MessageWindow.Show("此记录已被其他用户删除,不能操作！",StaticVariable.MessageBoxTitle,MessageBoxButtons.OK,MessageBoxIcon.Error);
					return false;
				}
				CommonlyInputBrowseData(RefObj);				
				return true;
			}
				return false;
		}
		
		private bool QueryOperation(string ObjectCode,out DataSet OutDataSet)
		{
			DataSet InObj=new AccessDataSet().CreatInDataSet(ObjectCode);
			// The shared QueryCondition table is removed again on both paths, because a DataTable
			// can belong to only one DataSet and is attached again on the next call.
			InObj.Tables.Add (QueryCondition);
			if(StaticVariable.sZENLEREXWebService.Execute(InObj,out OutDataSet))
			{
				InObj.Tables.Remove("QueryCondition");
				InObj=null;
				return true;
			}
			else
			{
				InObj.Tables.Remove("QueryCondition");
				InObj=null;
				MessageWindow.Show(OutDataSet.Tables["Exception"].Rows[0]["Message"].ToString().Trim(),StaticVariable.MessageBoxTitle,MessageBoxButtons.OK,MessageBoxIcon.Error);
				return false;
			}
		}
		private void SaveButton_Click(object sender, System.EventArgs e)
		{
			if(SaveOperation())
			{
				// A plain add without a design form stays open for the next entry; every other
				// successful save closes the dialog.
				if(OperationState==ModeType.Add && OperationForm==null)
					OperationState=ModeType.Add;
				else
					this.Close();
			}
			
		}

		private void CancelOperationButton_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		private void FrmGruopInputListEdit_OperationStateChange(object sender, System.EventArgs e)
		{
			// Browse mode disables Save.
			if(OperationState==ModeType.Browse)
				SaveButton.Enabled=false;
		}

		private void FrmGruopInputListEdit_InputTextBeforeShowConsult(object sender, System.EventArgs e)
		{
			MyInputText ControlTemp=(MyInputText)sender;
			// Before the lookup list opens for Parent or MoveFocus, a Name/Value parameter row
			// carries the current GroupInputCode.
			if(ControlTemp.Name=="Parent" || ControlTemp.Name=="MoveFocus")
			{
				//计算出父控件的值,只对同一表单中的控件
				ConsultQueryParameter QueryParame=new ConsultQueryParameter();
				DataRow NewRow=QueryParame.NewRow();
				NewRow["Name"]="GroupInputCode";
				NewRow["Value"]=((MyInputText)FindControl("GroupInputCode")).TextBoxText.Trim();
				QueryParame.Rows.Add(NewRow);
				ControlTemp.ConsultParameter=QueryParame;				
			}
		}
		private void FrmGruopInputListEdit_InputTextBeforeValidityCheck(object sender, System.EventArgs e)
		{
			MyInputText ControlTemp=(MyInputText)sender;
			// Only Parent gets the same GroupInputCode parameter for its validity check; MoveFocus
			// does not.
			if(ControlTemp.Name=="Parent")
			{
				//计算出父控件的值,只对同一表单中的控件
				ConsultQueryParameter QueryParame=new ConsultQueryParameter();
				DataRow NewRow=QueryParame.NewRow();
				NewRow["Name"]="GroupInputCode";
				NewRow["Value"]=((MyInputText)FindControl("GroupInputCode")).TextBoxText.Trim();
				QueryParame.Rows.Add(NewRow);			
				ControlTemp.ValidityCheckParameter=QueryParame;					
			}
		}

		private void FrmGruopInputListEdit_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Escape closes without saving.
			if(e.KeyCode==Keys.Escape)
				this.Close();
		}
		#endregion
	}
}
