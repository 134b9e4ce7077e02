/*
 * A bill-style Windows Forms editor for interface information records, built on FrmBill, that
 * turns toolbar button tags into add, edit, save, delete, cancel, check, uncheck, import, export,
 * record navigation and close actions. The form's OperationStateChange event is wired to a handler
 * that calls ToolState, which enables buttons for the New, Edit and Check states. Server work goes
 * through inherited helpers keyed by the operation codes set in InitializeComponent. When a call
 * fails, the message from the returned DataSet is shown. Export turns the grid's DataTableName and
 * FieldName rows into a DataSet and writes it as XML with schema once the save dialog is
 * confirmed.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using ZENLEREX.Win.Common;
using ZENLEREX.Win.UserControl;
///单据打表框架基本类
namespace ZENLEREX.Win.Frm.Design
{
	public class InterfaceInfoBill : ZENLEREX.Win.Frm.FrmBill
	{	
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.ToolBar toolBar1;
		private System.Windows.Forms.ToolBarButton AddButton;
		private System.Windows.Forms.ToolBarButton UpdateButton;
		private System.Windows.Forms.ToolBarButton DelButton;
		private System.Windows.Forms.ToolBarButton SaveButton;
		private System.Windows.Forms.ToolBarButton QuitButton;
		private System.Windows.Forms.ToolBarButton toolBarButton1;
		private System.Windows.Forms.ToolBarButton HeadRowButton;
		private System.Windows.Forms.ToolBarButton TopRowButton;
		private System.Windows.Forms.ToolBarButton DownRowButton;
		private System.Windows.Forms.ToolBarButton EndRowButton;
		private System.Windows.Forms.ToolBarButton toolBarButton2;
		private System.Windows.Forms.ToolBarButton ExitButton;
		private System.Windows.Forms.ToolBarButton toolBarButton3;
		private System.Windows.Forms.ToolBarButton AbandonCheckButton;
		private System.Windows.Forms.ToolBarButton CheckButton;
		private System.Windows.Forms.ToolBarButton toolBarButton4;
		private System.Windows.Forms.ToolBarButton ImportButton;
		private System.Windows.Forms.ToolBarButton ExportButton;
		private System.Windows.Forms.ToolBarButton toolBarButton6;
		/// <summary>
		/// Showing this dialog does not write anything by itself; its FileOk handler builds the
		/// DataSet and writes the file.
		/// </summary>
		private System.Windows.Forms.SaveFileDialog saveDlg;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		public InterfaceInfoBill()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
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
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(InterfaceInfoBill));
			this.panel1 = new System.Windows.Forms.Panel();
			this.toolBar1 = new System.Windows.Forms.ToolBar();
			this.AddButton = new System.Windows.Forms.ToolBarButton();
			this.UpdateButton = new System.Windows.Forms.ToolBarButton();
			this.DelButton = new System.Windows.Forms.ToolBarButton();
			this.SaveButton = new System.Windows.Forms.ToolBarButton();
			this.QuitButton = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton1 = new System.Windows.Forms.ToolBarButton();
			this.HeadRowButton = new System.Windows.Forms.ToolBarButton();
			this.TopRowButton = new System.Windows.Forms.ToolBarButton();
			this.DownRowButton = new System.Windows.Forms.ToolBarButton();
			this.EndRowButton = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton2 = new System.Windows.Forms.ToolBarButton();
			this.ExitButton = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton3 = new System.Windows.Forms.ToolBarButton();
			this.AbandonCheckButton = new System.Windows.Forms.ToolBarButton();
			this.CheckButton = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton4 = new System.Windows.Forms.ToolBarButton();
			this.ImportButton = new System.Windows.Forms.ToolBarButton();
			this.ExportButton = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton6 = new System.Windows.Forms.ToolBarButton();
			this.saveDlg = new System.Windows.Forms.SaveFileDialog();
			//
			// imageListBase
			//
			this.imageListBase.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListBase.ImageStream")));
			//
			// toolBarBase
			//
			this.toolBarBase.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
																							this.AddButton,
																							this.UpdateButton,
																							this.DelButton,
																							this.SaveButton,
																							this.QuitButton,
																							this.toolBarButton3,
																							this.CheckButton,
																							this.AbandonCheckButton,
																							this.toolBarButton4,
																							this.ImportButton,
																							this.toolBarButton1,
																							this.ExportButton,
																							this.toolBarButton6,
																							this.HeadRowButton,
																							this.TopRowButton,
																							this.DownRowButton,
																							this.EndRowButton,
																							this.toolBarButton2,
																							this.ExitButton});
			this.toolBarBase.ButtonSize = new System.Drawing.Size(27, 26);
			this.toolBarBase.Name = "toolBarBase";
			this.toolBarBase.Size = new System.Drawing.Size(678, 43);
			this.toolBarBase.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBarBase_ButtonClick);
			//
			// panel1
			//
			this.panel1.Location = new System.Drawing.Point(0, 0);
			this.panel1.Name = "panel1";
			this.panel1.TabIndex = 0;
			//
			// toolBar1
			//
			this.toolBar1.DropDownArrows = true;
			this.toolBar1.Location = new System.Drawing.Point(0, 0);
			this.toolBar1.Name = "toolBar1";
			this.toolBar1.ShowToolTips = true;
			this.toolBar1.Size = new System.Drawing.Size(100, 42);
			this.toolBar1.TabIndex = 0;
			//
			// AddButton
			//
			this.AddButton.ImageIndex = 0;
			this.AddButton.Tag = "AddButton";
			this.AddButton.Text = "新增";
			//
			// UpdateButton
			//
			this.UpdateButton.ImageIndex = 1;
			this.UpdateButton.Tag = "UpdateButton";
			this.UpdateButton.Text = "修改";
			//
			// DelButton
			//
			this.DelButton.ImageIndex = 3;
			this.DelButton.Tag = "DelButton";
			this.DelButton.Text = "删除";
			//
			// SaveButton
			//
			this.SaveButton.ImageIndex = 2;
			this.SaveButton.Tag = "SaveButton";
			this.SaveButton.Text = "保存";
			//
			// QuitButton
			//
			this.QuitButton.ImageIndex = 4;
			this.QuitButton.Tag = "QuitButton";
			this.QuitButton.Text = "放弃";
			//
			// toolBarButton1
			//
			this.toolBarButton1.Pushed = true;
			this.toolBarButton1.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			//
			// HeadRowButton
			//
			this.HeadRowButton.ImageIndex = 8;
			this.HeadRowButton.Tag = "HeadRowButton";
			this.HeadRowButton.Text = "首页";
			//
			// TopRowButton
			//
			this.TopRowButton.ImageIndex = 9;
			this.TopRowButton.Tag = "TopRowButton";
			this.TopRowButton.Text = "上页";
			//
			// DownRowButton
			//
			this.DownRowButton.ImageIndex = 10;
			this.DownRowButton.Tag = "DownRowButton";
			this.DownRowButton.Text = "下页";
			//
			// EndRowButton
			//
			this.EndRowButton.ImageIndex = 11;
			this.EndRowButton.Tag = "EndRowButton";
			this.EndRowButton.Text = "末页";
			//
			// toolBarButton2
			//
			this.toolBarButton2.Pushed = true;
			this.toolBarButton2.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			//
			// ExitButton
			//
			this.ExitButton.ImageIndex = 13;
			this.ExitButton.Tag = "ExitButton";
			this.ExitButton.Text = "退出";
			//
			// toolBarButton3
			//
			this.toolBarButton3.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			this.toolBarButton3.Visible = false;
			//
			// AbandonCheckButton
			//
			this.AbandonCheckButton.ImageIndex = 6;
			this.AbandonCheckButton.Tag = "AbandonCheckButton";
			this.AbandonCheckButton.Text = "弃审";
			this.AbandonCheckButton.Visible = false;
			//
			// CheckButton
			//
			this.CheckButton.ImageIndex = 5;
			this.CheckButton.Tag = "CheckButton";
			this.CheckButton.Text = "审核";
			this.CheckButton.Visible = false;
			//
			// toolBarButton4
			//
			this.toolBarButton4.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			//
			// ImportButton
			//
			this.ImportButton.ImageIndex = 17;
			this.ImportButton.Tag = "ImportButton";
			this.ImportButton.Text = "导入";
			this.ImportButton.ToolTipText = "导入DataTable列名称";
			//
			// ExportButton
			//
			this.ExportButton.ImageIndex = 16;
			this.ExportButton.Tag = "ExportButton";
			this.ExportButton.Text = "导出";
			this.ExportButton.ToolTipText = "导出xml文件";
			//
			// toolBarButton6
			//
			this.toolBarButton6.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			//
			// saveDlg
			//
			this.saveDlg.FileOk += new System.ComponentModel.CancelEventHandler(this.saveDlg_FileOk);
			//
			// InterfaceInfoBill
			//
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.ClientSize = new System.Drawing.Size(680, 403);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.InputTextStylesCode = "Sys_InterfaceInfo";
			this.Name = "InterfaceInfoBill";
			this.QueryConditionObjectCode = "InterfaceCode";
			this.ServerDelOperationObjectCode = "InterfaceInfo_Delete";
			this.ServerInsertOperationObjectCode = "InterfaceInfo_Insert";
			this.ServerQueryOperationObjectCode = "InterfaceInfo_QueryOne";
			this.ServerUpdateOperationObjectCode = "InterfaceInfo_Update";
			this.Text = "接口信息";
			this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.InterfaceInfoBill_KeyUp);
			this.OperationStateChange += new System.EventHandler(this.Model_OrderBillBill_OperationStateChange);
			this.Load += new System.EventHandler(this.Model_OrderBillBill_Load);

		}
		#endregion

		///ToolBar操作状态
		#region ToolState
		private void ToolState()
		{
			// New and Edit enable Save, Quit and Import and disable the browse-side buttons, and
			// Check does the reverse. Any other state has no case, so every button keeps its
			// previous Enabled value.
			switch (this.OperationState)
			{
				case OperationStateType.New://增加
					AddButton.Enabled = false;
					UpdateButton.Enabled = false;
					DelButton.Enabled = false;
					SaveButton.Enabled = true;
					QuitButton.Enabled = true;
					ImportButton.Enabled = true;

					HeadRowButton.Enabled = false;
					TopRowButton.Enabled = false;
					DownRowButton.Enabled = false;
					EndRowButton.Enabled = false;
					// Check and AbandonCheck are hidden in InitializeComponent, so toggling
					// Enabled here has no visible effect unless another piece of code makes them
					// visible.
					CheckButton.Enabled = false;
					AbandonCheckButton.Enabled = false;
					break;
				case OperationStateType.Edit://修改
					AddButton.Enabled = false;
					UpdateButton.Enabled = false;
					DelButton.Enabled = false;
					SaveButton.Enabled = true;
					ImportButton.Enabled = true;
					QuitButton.Enabled = true;

					HeadRowButton.Enabled = false;
					TopRowButton.Enabled = false;
					DownRowButton.Enabled = false;
					EndRowButton.Enabled = false;
					CheckButton.Enabled = false;
					AbandonCheckButton.Enabled = false;
					break;
				case OperationStateType.Check://查看
					AddButton.Enabled = true;
					UpdateButton.Enabled = true;
					DelButton.Enabled = true;
					SaveButton.Enabled = false;
					ImportButton.Enabled = false;
					QuitButton.Enabled = false;

					HeadRowButton.Enabled = true;
					TopRowButton.Enabled = true;
					DownRowButton.Enabled = true;
					EndRowButton.Enabled = true;
					CheckButton.Enabled = true;
					AbandonCheckButton.Enabled = true;

					break;
			}
		}
		#endregion

		///光标在记录上切换 控制ToolBar操作
		#region ToolStateData
		private void ToolStateData()
		{
		}
		#endregion


		///双击Grid， 
		#region BrowseOperation
		private void BrowseOperation()
		{
			System.Data.DataSet ReturnDataSet;
			// On success, BillBrowseData fills the bill controls from the returned DataSet. The
			// toolbar data refresh is skipped while Copy is set, and the load handler clears that
			// flag afterwards.
			if(QueryOperation(ServerQueryOperationObjectCode, out ReturnDataSet ))
			{
				BillBrowseData(ReturnDataSet, false); //单据数据刷新
				if(!this.Copy)
				{
					ToolStateData(); //工具条及对象状态刷新
				}
			}
			else
			{
				if(this.OperationState == OperationStateType.Check)
				{
					// A failed query in browse state resets the input controls, so values from a
					// previous record are not left on screen.
					BillInputControlResume();
				}
				
				// ReturnDataSet can be null on failure, and then nothing is shown. Otherwise the
				// message is read from the first row of its "Exception" table.
				if(ReturnDataSet != null)
				{
					ZENLEREX.Win.Common.MessageWindow.Show(ReturnDataSet.Tables["Exception"].Rows[0]["Message"].ToString().Trim(), ZENLEREX.Win.Common.StaticVariable.MessageBoxTitle,MessageBoxButtons.OK,MessageBoxIcon.Error);
				}
			}
		}
		#endregion

		///单据保存操作工具条处理
		#region SaveButtonOperation
		private void SaveButtonOperation()
		{
			// Validation runs before the DataSet is built, so an invalid bill never reaches the
			// server.
			if(!BillDataValidity())   //单据不符合验证性操作
				return; 
			System.Data.DataSet ReturnDataSet;
			System.Data.DataSet ds=this.GetBillData;
			// Only New and Edit save. In Check state the button is disabled by ToolState, and a
			// call would fall through the switch and do nothing.
			switch (this.OperationState)
			{
				case OperationStateType.New:
					if(SaveOperation(ServerInsertOperationObjectCode, ds, out ReturnDataSet))
					{
						// Setting the state to Check raises the state-change handler wired in
						// InitializeComponent, which re-enables the browse and navigation buttons.
						this.OperationState = OperationStateType.Check;  //新增操作完成后, 变查看状态
					}
					else
					{
						// Unlike the other failure paths, this one reads the message from the
						// first table by index rather than the "Exception" table by name.
						ZENLEREX.Win.Common.MessageWindow.Show(ReturnDataSet.Tables[0].Rows[0]["Message"].ToString(), ZENLEREX.Win.Common.StaticVariable.MessageBoxTitle,MessageBoxButtons.OK,MessageBoxIcon.Error);
					}
					break;
				case OperationStateType.Edit:
					if(SaveOperation(ServerUpdateOperationObjectCode, ds, out ReturnDataSet))
					{
						this.OperationState = OperationStateType.Check;  //修改操作完成后, 变查看状态
					}
					else
					{
						ZENLEREX.Win.Common.MessageWindow.Show(ReturnDataSet.Tables[0].Rows[0]["Message"].ToString(), ZENLEREX.Win.Common.StaticVariable.MessageBoxTitle,MessageBoxButtons.OK,MessageBoxIcon.Error);
					}
					break;
			}
		}
		#endregion

		///删除单据操作
		#region DelButtonOperation
		private void DelButtonOperation()
		{
			System.Data.DataSet ReturnDataSet;
            // The control named by QueryConditionObjectCode holds the current bill's key. If it is
            // blank, no bill is loaded and deletion stops here.
            if (FindControl(this.QueryConditionObjectCode).Text.Trim() == "")
			{
				ZENLEREX.Win.Common.MessageWindow.Show("请选择一个单据! ", ZENLEREX.Win.Common.StaticVariable.MessageBoxTitle,MessageBoxButtons.OK,MessageBoxIcon.Error);
				return; //删除被删单据, 效验
			}
			// A checker value other than empty or the literal text "null" marks the bill as
			// checked, and checked bills are refused.
			if(FindControl(this.CheckObjectCode).Text.Trim() != "" && FindControl(this.CheckObjectCode).Text.Trim() != "null")
			{
				ZENLEREX.Win.Common.MessageWindow.Show("此单据已审核，不能删除! ", ZENLEREX.Win.Common.StaticVariable.MessageBoxTitle,MessageBoxButtons.OK,MessageBoxIcon.Error);
				return; //判断被删单据是否已审
			}
			// Without a stored query condition there is nothing to identify the bill on the
			// server, so the method returns without a message.
			if(this.QueryCondition == null)  //查找条件为null, 返回
			{
				return;
			}
			if(ZENLEREX.Win.Common.MessageWindow.Show("您是否要删除此单据?   ", ZENLEREX.Win.Common.StaticVariable.MessageBoxTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Question)== DialogResult.No ) 
			{
				return;
			}
			// After a successful delete, the controls are cleared first and then the query is
			// re-run. The form then shows whatever the server now returns for that condition.
			if(DeleteOperation(ServerDelOperationObjectCode, out ReturnDataSet))	//删除当前查询出的单据
			{
				BillInputControlResume();     //单据控件清空和刷新
				if(this.QueryCondition != null)
				{
					BrowseOperation();				//当前查询
				}
			}
			else
			{
				ZENLEREX.Win.Common.MessageWindow.Show(ReturnDataSet.Tables["Exception"].Rows[0]["Message"].ToString().Trim(), ZENLEREX.Win.Common.StaticVariable.MessageBoxTitle,MessageBoxButtons.OK,MessageBoxIcon.Error);
			}
		}
		#endregion

		///修改单据操作
		#region UpdateButtonOperation
		private void UpdateButtonOperation()
		{
			if (FindControl(this.QueryConditionObjectCode).Text.Trim() == "")
			{
				ZENLEREX.Win.Common.MessageWindow.Show("请选择一个单据! ", ZENLEREX.Win.Common.StaticVariable.MessageBoxTitle,MessageBoxButtons.OK,MessageBoxIcon.Error);
				return; //
			}
			// Only the state changes here; the state-change handler adjusts the toolbar, and the
			// edited values are sent later by SaveButtonOperation.
			this.OperationState = OperationStateType.Edit;
		}
		#endregion

		///放弃操作
		#region QuitButtonOperation
		private void QuitButtonOperation()
		{
			// The state is set to Check before clearing and re-querying, so the toolbar leaves
			// edit mode and unsaved edits are replaced by the stored record.
			this.OperationState = OperationStateType.Check;
			BillInputControlResume();     //单据控件清空和刷新
			if(this.QueryCondition != null)
			{
				BrowseOperation();        //当前查询一个单据
			}
		}
		#endregion

		///审核操作
		#region CheckButtonOperation
		private void CheckButtonOperation()
		{
			if (FindControl(this.QueryConditionObjectCode).Text.Trim() == "")
			{
				ZENLEREX.Win.Common.MessageWindow.Show("请选择一个单据! ", ZENLEREX.Win.Common.StaticVariable.MessageBoxTitle,MessageBoxButtons.OK,MessageBoxIcon.Error);
				return; //审核被删单据, 效验
			}
			// The condition is copied so that the extra Checker and CheckDate rows go only to this
			// server call. The stored QueryCondition that browsing reuses stays unchanged. For
			// example, a one-row key condition becomes a three-row table here.
			DataTable DT=QueryCondition.Copy();
			System.Data.DataRow dr=DT.NewRow();
			dr["Name"]="Checker";
			dr["Value"]=ZENLEREX.Win.Common.StaticVariable.OperationUserCode;
			DT.Rows.Add(dr);
			dr=DT.NewRow();
			dr["Name"]="CheckDate";
			dr["Value"]=ZENLEREX.Win.Common.StaticVariable.NewDateTime.ToString();
			DT.Rows.Add(dr);
			System.Data.DataSet ReturnDataSet; 
			if(CheckOperation(ServerCheckOperationObjectCode, DT, out ReturnDataSet))
			{
				// On success the checker and date fields are filled locally instead of re-querying
				// the bill.
				FindControl(this.CheckObjectCode).Text=ZENLEREX.Win.Common.StaticVariable.OperationUserCode;
				FindControl("CheckDate").Text=ZENLEREX.Win.Common.StaticVariable.NewDateTime.ToString() ;
				ToolStateData();            //控制工具条状态
			}
			else
			{
				ZENLEREX.Win.Common.MessageWindow.Show(ReturnDataSet.Tables["Exception"].Rows[0]["Message"].ToString().Trim(), ZENLEREX.Win.Common.StaticVariable.MessageBoxTitle,MessageBoxButtons.OK,MessageBoxIcon.Error);
			}
		}
		#endregion

		///弃审操作
		#region AbandonCheckButtonOperation
		private void AbandonCheckButtonOperation()
		{
			if (FindControl(this.QueryConditionObjectCode).Text.Trim() == "")
			{
				ZENLEREX.Win.Common.MessageWindow.Show("请选择一个单据! ", ZENLEREX.Win.Common.StaticVariable.MessageBoxTitle,MessageBoxButtons.OK,MessageBoxIcon.Error);
				return; //弃审操作, 效验
			}
			System.Data.DataTable DT=QueryCondition.Copy();
			System.Data.DataSet ReturnDataSet; 
			// Unchecking sends the unmodified condition copy, with no user or date rows, and on
			// success blanks both fields.
			if(CheckOperation(ServerAbandonCheckOperationObjectCode, DT, out ReturnDataSet))
			{
				FindControl(this.CheckObjectCode).Text="";
				FindControl("CheckDate").Text="" ;
				ToolStateData();            //控制工具条状态
			}
			else
			{
				ZENLEREX.Win.Common.MessageWindow.Show(ReturnDataSet.Tables["Exception"].Rows[0]["Message"].ToString().Trim(), ZENLEREX.Win.Common.StaticVariable.MessageBoxTitle,MessageBoxButtons.OK,MessageBoxIcon.Error);
			}
		}
		#endregion	

		#region ImportOperation
		private void ImportOperation()
		{
			// The grid is found by GridInputName and cast to GridInput, so that control must be a
			// GridInput.
			ZENLEREX.Win.UserControl.GridInput gridControl=(GridInput)FindControl(this.GridInputName);
			InterfaceImport input=new InterfaceImport();
			input.ColumnsCollection=gridControl.GridDataSource;
			// The dialog result is ignored: whatever ColumnsCollection holds after the modal
			// dialog closes is written back to the grid, even if the dialog was cancelled.
			input.ShowDialog();
			DataTable dt=input.ColumnsCollection;
			gridControl.GridDataSource=dt;
		}
		#endregion

		#region ExportOperation
		private void ExportOperation()
		{
			// The suggested file name is the InterfaceCode control's text plus ".xml"; for
			// example, a code of ABC gives ABC.xml.
			string fileName=((MyInputText)FindControl("InterfaceCode")).TextBoxText;
			this.saveDlg.CheckPathExists=true ;
			this.saveDlg.DefaultExt="xml" ;
			this.saveDlg.OverwritePrompt=true ;
			this.saveDlg.FileName=fileName+".xml" ;
			this.saveDlg.Title="数据保存为XML文件";

			saveDlg.ShowDialog() ;
		}

		private void saveDlg_FileOk(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Runs only when the user confirms a path. The schema is written with the data, so the
			// empty tables keep their column definitions in the file.
			System.Data.DataSet ds=this.GetInterfaceDataSet();
			ds.WriteXml(this.saveDlg.FileName , XmlWriteMode.WriteSchema);
		}
		
		#endregion

		#region GetDataSet
		private System.Data.DataSet GetInterfaceDataSet()
		{
			System.Data.DataSet ds=new DataSet();

			// "tTable" marks that no grid row has started a real table yet, so this placeholder is
			// never added when the grid has rows.
			System.Data.DataTable dt=new DataTable("tTable");

			ZENLEREX.Win.UserControl.GridInput gridControl=(GridInput)FindControl(this.GridInputName);
			System.Data.DataTable dtSource=gridControl.GridDataSource;

			// A new table starts whenever DataTableName differs from the previous row's. The rows
			// must therefore be grouped by table name; a name that reappears later would be added
			// twice, and DataSet rejects duplicate table names. Rows (A, Id), (A, Name), (B, Code)
			// give table A with columns Id and Name and table B with column Code.
			foreach(DataRow dr in dtSource.Rows)
			{
				if(dt.TableName!=dr["DataTableName"].ToString().Trim())
				{
					if(dt.TableName!="tTable")
					{
						ds.Tables.Add(dt);
					}
					dt=new DataTable(dr["DataTableName"].ToString().Trim());
					dt.Columns.Add(dr["FieldName"].ToString().Trim());
				}
				else
				{
					dt.Columns.Add(dr["FieldName"].ToString().Trim());
				}
			}
			// The last table is only added after the loop. With an empty grid, this adds the empty
			// "tTable" placeholder.
			ds.Tables.Add(dt);

			ds.AcceptChanges();
			return ds;
		}
		#endregion

		#region Model_OrderBillBillEvent
		#region Model_OrderBillBill_UserControlStateChange
		private void Model_OrderBillBill_OperationStateChange(object sender, System.EventArgs e)
		{
			ToolState();

			// The data-dependent toolbar refresh only applies while browsing, after ToolState has
			// set the state defaults.
			if(this.OperationState == OperationStateType.Check)
			{
				this.ToolStateData();   //="控制工具条状态");
			}
		}
		#endregion

		/// <summary>
		/// 计算单据ID和流程流水号
		/// </summary>
		private void GetBillIdCodeOperation()
		{
			string billID,billCode;
			// Asks the base class for a new bill ID and code, using the numbering code and the
			// date control's text. The ID and code controls are written only when the call
			// succeeds.
			if(this.GetBillIdCode(base.BillIdNumberCode, FindControl(this.GetKyYearPeriodDateObjectCode).Text, "", false, out billID,out billCode))
			{
				FindControl(this.BillCodeObjectCode).Text=billCode;
				FindControl(this.BillIDObjectCode).Text=billID;
			}
			
		}
		#endregion

		#region Model_OrderBillBillEvent

		#region toolBarBase_ButtonClick
		private void toolBarBase_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			// Separators have no Tag, so clicks on them are ignored here. Every other button is
			// dispatched by the tag string set in InitializeComponent.
			if (e.Button.Tag == null) return;
			string strButtonTag = e.Button.Tag.ToString();
			switch (strButtonTag)
			{
				case "AddButton":
                    // Add only switches the state; clearing the controls for a new bill is left to
                    // the state change.
                    this.OperationState = OperationStateType.New; break;

				case "UpdateButton":
                    UpdateButtonOperation(); break;

				case "QuitButton":
                    QuitButtonOperation(); break;

				case "SaveButton":
                    SaveButtonOperation(); break;

				case "DelButton":
                    DelButtonOperation(); break;

				case "CheckButton":
                    CheckButtonOperation(); break;
				
		
				case "AbandonCheckButton":
					AbandonCheckButtonOperation(); break;

				case "ImportButton":
					ImportOperation(); break;

				case "ExportButton":
					ExportOperation(); break;
				
				case "HeadRowButton":
                    // Each navigation step reloads the bill only when the paging call returns
                    // true.
                    if (this.HeadPage())    //当第一个时返回true, 否则返回false
					{
						BrowseOperation();
					}
					break;
				
				case "EndRowButton":
					if (this.EndPage())    //当最末一个时返回true, 否则返回false
					{
						BrowseOperation();
					}
					break;

				case "TopRowButton":
					// If moving back fails, it falls back to jumping to the first record.
					if (this.TopPage())    //当第一个时返回true, 否则返回false
					{
						BrowseOperation();
					}
					else
					{
						if (this.HeadPage())    //当第一个时返回true, 否则返回false
						{
							BrowseOperation();
						}
					}
					break;

			
				case "DownRowButton":
					// If moving forward fails, it falls back to jumping to the last record.
					if (this.DownPage())    //当最末一个时返回true, 否则返回false
					{
						BrowseOperation();
					}
					else
					{
						if (this.EndPage())    //当最末一个时返回true, 否则返回false
						{
							BrowseOperation();
						}
					}
					break;

				case "ExitButton":
                    this.Close(); break;
			}
		}
		#endregion


		#region Model_OrderBillBill_Load
		private void Model_OrderBillBill_Load(object sender, System.EventArgs e)
		{
			// The buttons are set for the initial state before any record is loaded, so the
			// toolbar is right even if the query fails.
			ToolState();
			// Browse, edit and copy load the record; a copy clears its flag afterwards so later browsing
			// refreshes the toolbar normally.
			if(this.OperationState == OperationStateType.Check || this.OperationState == OperationStateType.Edit || this.Copy)
			{
				this.BrowseOperation();	//="当前查询
				if(this.Copy)
				{
					this.Copy=false;
				}
			}
		}
		#endregion

	
		#region InterfaceInfoBill_KeyUp
		private void InterfaceInfoBill_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Escape closes the form the same way as the Exit button.
			if( e.KeyCode == Keys.Escape)
			{
				this.Close();
			}
		}

		#endregion

		#endregion


	}
}
