/*
 * Lists the named columns of a GridInput in a list box and lets the user change a column's width,
 * add, copy or edit a column through the column editor dialog, delete a column through the web
 * service, or edit a column expression. The caller sets CurrentlyGridInput, and GroupInputCode for
 * expressions, before the form loads. The Load handler fills the list. The add, copy, edit and
 * delete paths call it again afterwards and restore the selection. Each handler finds its column
 * by the selected list value, which is the column name.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using ZENLEREX.Win.Common;
using ZENLEREX.Win.UserControl;

namespace ZENLEREX.Win.Frm.Design
{
	/// <summary>
	/// 网格列窗体编辑
	/// </summary>
	public class FrmGridColumns : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label;
		private System.Windows.Forms.ListBox lBGridColumns;
		private System.Windows.Forms.Button bProperty;
		private System.Windows.Forms.Button butCopy;
		private System.Windows.Forms.Button butNew;
		private System.Windows.Forms.Button butDelete;
		private System.Windows.Forms.Button bExpression;
		private MyInputText ColumnHeight;
		private System.Windows.Forms.Button btnExit;
		/// <summary>
		/// The grid whose columns are shown; when it is null, the load, selection, width and
		/// add/copy/edit handlers do nothing.
		/// </summary>
		private GridInput _CurrentlyGridInput;//当前的Grid
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Sent to the expression editor both as a property and as a query condition; it stays
		/// empty unless the caller sets it.
		/// </summary>
		private string _GroupInputCode = string.Empty;
	
		public FrmGridColumns()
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
			this.lBGridColumns = new System.Windows.Forms.ListBox();
			this.label = new System.Windows.Forms.Label();
			this.bProperty = new System.Windows.Forms.Button();
			this.btnExit = new System.Windows.Forms.Button();
			this.butCopy = new System.Windows.Forms.Button();
			this.butNew = new System.Windows.Forms.Button();
			this.butDelete = new System.Windows.Forms.Button();
			this.bExpression = new System.Windows.Forms.Button();
			this.ColumnHeight = new MyInputText();
			this.SuspendLayout();
			// 
			// ColumnHeight
			// 
			this.ColumnHeight.DataType = 1;
			this.ColumnHeight.HelpButton = false;
			this.ColumnHeight.LabelText = "";
			this.ColumnHeight.Location = new System.Drawing.Point(48, 269);
			this.ColumnHeight.Name = "ColumnHeight";
			this.ColumnHeight.Size = new System.Drawing.Size(100, 21);
			this.ColumnHeight.TabIndex = 1;
			this.ColumnHeight.Leave += new System.EventHandler(this.ColumnHeight_Leave);
			// 
			// lBGridColumns
			// 
			this.lBGridColumns.ItemHeight = 12;
			this.lBGridColumns.Location = new System.Drawing.Point(8, 8);
			this.lBGridColumns.Name = "lBGridColumns";
			this.lBGridColumns.Size = new System.Drawing.Size(272, 256);
			this.lBGridColumns.TabIndex = 0;
            this.lBGridColumns.DoubleClick += new System.EventHandler(this.lBGridColumns_DoubleClick);
			this.lBGridColumns.SelectedIndexChanged += new System.EventHandler(this.lBGridColumns_SelectedIndexChanged);
			// 
			// label
			// 
			this.label.Location = new System.Drawing.Point(8, 272);
			this.label.Name = "label";
			this.label.Size = new System.Drawing.Size(38, 16);
			this.label.TabIndex = 2;
			this.label.Text = "宽度:";
			// 
			// bProperty
			// 
			this.bProperty.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.bProperty.Location = new System.Drawing.Point(288, 116);
			this.bProperty.Name = "bProperty";
			this.bProperty.Size = new System.Drawing.Size(78, 22);
			this.bProperty.TabIndex = 3;
			this.bProperty.Text = "高级(&R)";
            this.bProperty.Click += new System.EventHandler(this.bProperty_Click);
			// 
			// btnExit
			// 
			this.btnExit.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnExit.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnExit.Location = new System.Drawing.Point(286, 268);
			this.btnExit.Name = "btnExit";
			this.btnExit.Size = new System.Drawing.Size(78, 22);
			this.btnExit.TabIndex = 4;
			this.btnExit.Text = "关闭(&C)";
			this.btnExit.Click += new System.EventHandler(this.btnExit_Click);
			// 
			// butCopy
			// 
			this.butCopy.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.butCopy.Location = new System.Drawing.Point(288, 44);
			this.butCopy.Name = "butCopy";
			this.butCopy.Size = new System.Drawing.Size(78, 22);
			this.butCopy.TabIndex = 5;
			this.butCopy.Text = "复制(&C)";
			this.butCopy.Click += new System.EventHandler(this.butCopy_Click);
			// 
			// butNew
			// 
			this.butNew.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.butNew.Location = new System.Drawing.Point(288, 8);
			this.butNew.Name = "butNew";
			this.butNew.Size = new System.Drawing.Size(78, 22);
			this.butNew.TabIndex = 6;
			this.butNew.Text = "新增(&A)";
			this.butNew.Click += new System.EventHandler(this.butNew_Click);
			// 
			// butDelete
			// 
			this.butDelete.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.butDelete.Location = new System.Drawing.Point(288, 80);
			this.butDelete.Name = "butDelete";
			this.butDelete.Size = new System.Drawing.Size(78, 22);
			this.butDelete.TabIndex = 7;
			this.butDelete.Text = "删除(&D)";
			this.butDelete.Click += new System.EventHandler(this.butDelete_Click);
			// 
			// bExpression
			// 
			this.bExpression.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.bExpression.Location = new System.Drawing.Point(288, 176);
			this.bExpression.Name = "bExpression";
			this.bExpression.Size = new System.Drawing.Size(78, 22);
			this.bExpression.TabIndex = 8;
			this.bExpression.Text = "表达式";
			this.bExpression.Click += new System.EventHandler(this.bExpression_Click);
			// 
			// FrmGridColumns
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.CancelButton = this.btnExit;
			this.ClientSize = new System.Drawing.Size(370, 298);
			this.Controls.Add(this.bExpression);
			this.Controls.Add(this.butDelete);
			this.Controls.Add(this.butNew);
			this.Controls.Add(this.butCopy);
			this.Controls.Add(this.btnExit);
			this.Controls.Add(this.bProperty);
			this.Controls.Add(this.label);
			this.Controls.Add(this.ColumnHeight);
			this.Controls.Add(this.lBGridColumns);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FrmGridColumns";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "FrmGridColumns";
			this.Load += new System.EventHandler(this.FrmGridColumns_Load);
			this.ResumeLayout(false);
		}
		#endregion
	
		[
		Category("新增"),
		Description("当前Grid")
		]
		public GridInput CurrentlyGridInput
		{
			get
			{
				return _CurrentlyGridInput;
			}
			set
			{
				_CurrentlyGridInput = value;
			}
		}
		[
		Category("新增"),
		Description("项目编码")
		]
		public string GroupInputCode
		{
			get
			{
				return _GroupInputCode;
			}
			set
			{
				_GroupInputCode = value;
			}
		}
		/// <summary>
		/// Adds one entry for each column whose trimmed name is not blank, so unnamed columns never
		/// appear.
		/// </summary>
		private void FrmGridColumns_Load(object sender, System.EventArgs e)
		{
			if (CurrentlyGridInput != null)
			{
				this.Text = "网格--"+CurrentlyGridInput.Name;
				int ColCount = CurrentlyGridInput.Cols.Count;
				ArrayList myAL = new ArrayList();
				for(int intCol=0;intCol<ColCount;intCol++)
				{
					if (CurrentlyGridInput.Cols[intCol].Name.Trim() != "")
					{
						string ColCaption = string.Empty;
						// The caption joins the header cells of every fixed row with backslashes.
						// With two fixed rows, caption "Amount" and a row-1 cell "Tax" give
						// "Amount\Tax". Any other fixed-row count leaves the caption empty.
						if (CurrentlyGridInput.Rows.Fixed == 1)
							ColCaption = CurrentlyGridInput.Cols[intCol].Caption;
						if (CurrentlyGridInput.Rows.Fixed == 2)
							ColCaption = CurrentlyGridInput.Cols[intCol].Caption+"\\"+CurrentlyGridInput[1,intCol].ToString();
						if (CurrentlyGridInput.Rows.Fixed == 3)
							ColCaption = CurrentlyGridInput.Cols[intCol].Caption+"\\"+CurrentlyGridInput[1,intCol].ToString()+"\\"+CurrentlyGridInput[2,intCol].ToString();
						myAL.Add(new ListValueMember(ColCaption,CurrentlyGridInput.Cols[intCol].Name));
					}
				}
				// When no column qualifies, DataSource is not reassigned, so an earlier binding
				// stays in place.
				if (myAL.Count > 0)
				{
					// SelectedValue then yields the column name that the other handlers use as the
					// key into Cols.
					lBGridColumns.DataSource = myAL;
					lBGridColumns.DisplayMember = "Name";
					lBGridColumns.ValueMember = "Value";
				}
			}
		}

		private void lBGridColumns_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			try
			{
				if (CurrentlyGridInput != null && lBGridColumns.Items.Count > 0)
				{
					// Any exception here, such as a missing selection while the list is being
					// rebound, is ignored and the width box keeps its text.
					ColumnHeight.Text = CurrentlyGridInput.Cols[lBGridColumns.SelectedValue.ToString()].Width.ToString();
				}
			}
			catch
			{
			}
		}

		private void ColumnHeight_Leave(object sender, System.EventArgs e)
		{
			if (CurrentlyGridInput != null && lBGridColumns.Items.Count > 0)
			{
				// Runs when the width box loses focus; the text goes through int.Parse, so it must
				// be a whole number.
				CurrentlyGridInput.Cols[lBGridColumns.SelectedValue.ToString()].Width = int.Parse(ColumnHeight.Text);
			}
		}
		private void bProperty_Click(object sender, System.EventArgs e)
		{
			ShowGridListEdit(1,false);
		}

		private void butCopy_Click(object sender, System.EventArgs e)
		{
			ShowGridListEdit(0,true);
		}

		private void butNew_Click(object sender, System.EventArgs e)
		{
			ShowGridListEdit(0,false);
		}
		/// <summary>
		/// An iOperationState of 0 opens the editor for a new column and 1 opens it for the
		/// selected column. bCopy with state 0 starts a new column from the selected one. For a
		/// copy or an edit, the dialog gets GridCode and ColumnId condition rows.
		/// </summary>
		private void ShowGridListEdit(int iOperationState,bool bCopy)
		{
			if(CurrentlyGridInput != null)
			{
				// A copy or an edit needs an existing column as its source.
				if((bCopy || iOperationState==1) && lBGridColumns.Items.Count==0)
					return;
				// Captured before the dialog so the position can be restored after the list is
				// rebuilt.
				int iIndex = lBGridColumns.SelectedIndex;
				GridListEdit dialogGridListEdit = new GridListEdit();
				dialogGridListEdit.InputControlsStylesCode = "GridListEdit";
				if(bCopy || iOperationState==1)
				{
					DataTable myCondition = new CreatorQueryConditionTable().Creator();
					DataRow er = myCondition.NewRow();
					er["Name"] = "GridCode";
					er["Value"] = CurrentlyGridInput.GridStylesCode;
					myCondition.Rows.Add(er);
					er = myCondition.NewRow();
					er["Name"] = "ColumnId";
					er["Value"] = lBGridColumns.SelectedValue.ToString();
					myCondition.Rows.Add(er);
					dialogGridListEdit.QueryCondition = myCondition;
				}
				dialogGridListEdit.OperationState = iOperationState;
				dialogGridListEdit.CurrentlyGridInput = CurrentlyGridInput;
				dialogGridListEdit.Copy = bCopy;
				dialogGridListEdit.ShowDialog();
				dialogGridListEdit.Dispose();
			
				FrmGridColumns_Load(null,null);
				// The old index is clamped to the new list. Index 4 with only 4 items left selects
				// index 3.
				if(iIndex<lBGridColumns.Items.Count)
					lBGridColumns.SelectedIndex = iIndex;
				else
					lBGridColumns.SelectedIndex = lBGridColumns.Items.Count-1;
			}
		}

		/// <summary>
		/// Asks for confirmation, then sends a GridList_DeleteOperation input set with GridCode and
		/// ColumnId conditions to the web service.
		/// </summary>
		private void butDelete_Click(object sender, System.EventArgs e)
		{
			if (lBGridColumns.Items.Count == 0)
				return;		
			DialogResult iResult = MessageWindow.Show("您是否要删除当前列？",StaticVariable.MessageBoxTitle, MessageBoxButtons.OKCancel,MessageBoxIcon.Question);
			if(iResult == DialogResult.Cancel)
				return;
			DataSet InDataSet = new AccessDataSet().CreatInDataSet("GridList_DeleteOperation");
			DataTable conditionTable = new CreatorQueryConditionTable().Creator();
			DataRow iDataRow = conditionTable.NewRow();
			iDataRow["Name"] = "GridCode";
			iDataRow["Value"] = CurrentlyGridInput.GridStylesCode;
			conditionTable.Rows.Add(iDataRow);
			iDataRow = conditionTable.NewRow();
			iDataRow["Name"] = "ColumnId";
			iDataRow["Value"] = lBGridColumns.SelectedValue.ToString();
			conditionTable.Rows.Add(iDataRow);
			InDataSet.Tables.Add(conditionTable);
			DataSet outDataSet;
			if(StaticVariable.sZENLEREXWebService.Execute(InDataSet,out outDataSet))
			{
				// On success, the matching style row is removed and GridInitialize runs, so the
				// grid drops the column before the list is rebuilt.
				DataTable myDataTable = CurrentlyGridInput.StylesDataColmns;
				// Single quotes are doubled so the values stay literal inside the Select filter
				// string.
				DataRow[] iAbs = myDataTable.Select("GridCode='"+CurrentlyGridInput.GridStylesCode.Replace("'","''")+"' and ColumnId='"+lBGridColumns.SelectedValue.ToString().Replace("'","''")+"'");
				CurrentlyGridInput.StylesDataColmns.Rows.Remove(iAbs[0]);
				CurrentlyGridInput.GridInitialize();
				int iIndex = lBGridColumns.SelectedIndex;
				FrmGridColumns_Load(null,null);
				if(iIndex<lBGridColumns.Items.Count)
					lBGridColumns.SelectedIndex = iIndex;
				else
					lBGridColumns.SelectedIndex = lBGridColumns.Items.Count-1;
			}
			else
				MessageWindow.Show(outDataSet.Tables["Exception"].Rows[0]["Message"].ToString().Trim(),StaticVariable.MessageBoxTitle,MessageBoxButtons.OK,MessageBoxIcon.Error);
			InDataSet.Dispose();
		}

		/// <summary>
		/// Opens the expression editor in state 1 for the selected column. The column is identified
		/// by GroupInputCode, the grid's Name as ItemID, and the column name, passed both as
		/// properties and as three condition rows.
		/// </summary>
		private void bExpression_Click(object sender, System.EventArgs e)
		{
			//底层的主键组合
			if (lBGridColumns.Items.Count == 0)
				return;
			FrmExpressionEdit frmExpressionEdit = new FrmExpressionEdit();
			DataTable myCondition = new CreatorQueryConditionTable().Creator();
			DataRow er = myCondition.NewRow();
			er["Name"] = "GroupInputCode";
			er["Value"] = GroupInputCode;
			myCondition.Rows.Add(er);
			er = myCondition.NewRow();
			er["Name"] = "ItemID";
			er["Value"] = CurrentlyGridInput.Name;
			myCondition.Rows.Add(er);
			er = myCondition.NewRow();
			er["Name"] = "ColumnId";
			er["Value"] = lBGridColumns.SelectedValue.ToString();
			myCondition.Rows.Add(er);

			frmExpressionEdit.InputControlsStylesCode = "GridColExpressionEdit";
			frmExpressionEdit.GroupInputCode = GroupInputCode;
			frmExpressionEdit.ItemID = CurrentlyGridInput.Name;
			frmExpressionEdit.ColumnId = lBGridColumns.SelectedValue.ToString();
			frmExpressionEdit.QueryCondition = myCondition;
			frmExpressionEdit.OperationState = 1;
			frmExpressionEdit.ShowDialog();
			frmExpressionEdit.Dispose();
		}

        /// <summary>
        /// A double-click on a column opens the same edit dialog as the advanced button.
        /// </summary>
        private void lBGridColumns_DoubleClick(object sender, System.EventArgs e)
        {
            ShowGridListEdit(1,false);
        }

        private void btnExit_Click(object sender, System.EventArgs e)
        {
        }
	}
}
