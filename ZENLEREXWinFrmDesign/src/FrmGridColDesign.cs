/*
 * Loads a grid layout from the web service by its styles code, shows it in a GridQuery control,
 * and sends the user's column order and widths back to be saved. On Load the title is set from
 * GridStylesCode, then GridStylesInitialize requests StylesInfo and hands the returned header and
 * column tables to the grid. The OK button collects every named column's position and width into a
 * table named Grid and sends it to a save operation. It then reports either success or the
 * service's exception message. GridStylesCode is read both at load and at save, so it needs to be
 * set before the form is shown.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using ZENLEREX.Win.UserControl;
namespace ZENLEREX.Win.Frm.Design
{
	public class FrmGridColDesign : System.Windows.Forms.Form
    {
        /// <summary>
        /// Defaults to an empty string, which is then sent unchanged as StylesCode and GridCode if
        /// the property is never set.
        /// </summary>
        private string _GridStylesCode=string.Empty;
        [System.ComponentModel.CategoryAttribute("新增"),DescriptionAttribute("网格编码")]
        public string GridStylesCode
        {
            get{return _GridStylesCode;}
            set{_GridStylesCode=value;}
        }
		private ZENLEREX.Win.UserControl.GridQuery gridQuery1;
        private System.Windows.Forms.Button OkButton;
        /// <summary>
        /// This field hides Form.CancelButton, so InitializeComponent assigns base.CancelButton
        /// explicitly to register the button as the form's Escape button.
        /// </summary>
        private System.Windows.Forms.Button CancelButton;
		private System.ComponentModel.Container components = null;

		public FrmGridColDesign()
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
			base.Dispose( disposing );
		}

		#region C#代码
		private void InitializeComponent()
		{
            this.gridQuery1 = new ZENLEREX.Win.UserControl.GridQuery();
            this.OkButton = new System.Windows.Forms.Button();
            this.CancelButton = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.gridQuery1)).BeginInit();
            this.SuspendLayout();
            // 
            // gridQuery1
            // 
            this.gridQuery1.AllowFreezing = C1.Win.C1FlexGrid.AllowFreezingEnum.Both;
            this.gridQuery1.AllowMerging = C1.Win.C1FlexGrid.AllowMergingEnum.Spill;
            this.gridQuery1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.gridQuery1.BackColor = System.Drawing.SystemColors.Window;
            this.gridQuery1.ColumnInfo = "10,1,0,0,0,75,Columns:";
            this.gridQuery1.DataRowHeigth = 20;
            this.gridQuery1.DataTableName = "";
            this.gridQuery1.FixedRowHeigth = 20;
            this.gridQuery1.ForeColor = System.Drawing.SystemColors.WindowText;
            this.gridQuery1.GroupSortString = "";
            this.gridQuery1.IFColsChanged = false;
            this.gridQuery1.Location = new System.Drawing.Point(0, 0);
            this.gridQuery1.Name = "gridQuery1";
            this.gridQuery1.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.Row;
            this.gridQuery1.ShowCursor = true;
            this.gridQuery1.ShowSheetObjName = "";
            this.gridQuery1.ShowSubtotalRow = true;
            this.gridQuery1.Size = new System.Drawing.Size(640, 72);
            this.gridQuery1.SortString = "";
            this.gridQuery1.Styles = new C1.Win.C1FlexGrid.CellStyleCollection("Fixed{BackColor:Control;ForeColor:ControlText;Border:Flat,1,ControlDark,Bot" +
                "h;}\tHighlight{BackColor:Highlight;ForeColor:HighlightText;}\tSearch{BackColor:High" +
                "light;ForeColor:HighlightText;}\tFrozen{BackColor:Beige;}\tEmptyArea{BackColor:Ap" +
                "pWorkspace;Border:Flat,1,ControlDarkDark,Both;}\tGrandTotal{BackColor:Black;Fore" +
                "Color:White;}\tSubtotal0{BackColor:ControlDarkDark;ForeColor:White;}\tSubtotal1{B" +
                "ackColor:ControlDarkDark;ForeColor:White;}\tSubtotal2{BackColor:ControlDarkDark;F" +
                "oreColor:White;}\tSubtotal3{BackColor:ControlDarkDark;ForeColor:White;}\tSubtotal" +
                "4{BackColor:ControlDarkDark;ForeColor:White;}\tSubtotal5{BackColor:ControlDarkDar" +
                "k;ForeColor:White;}\t");
            this.gridQuery1.StylesData = null;
            this.gridQuery1.StylesDataColmns = null;
            this.gridQuery1.SumLabel = "";
            this.gridQuery1.TabIndex = 0;
            this.gridQuery1.ZeroClear = false;
            // 
            // OkButton
            // 
            this.OkButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.OkButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.OkButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.OkButton.Location = new System.Drawing.Point(464, 80);
            this.OkButton.Name = "OkButton";
            this.OkButton.Size = new System.Drawing.Size(80, 23);
            this.OkButton.TabIndex = 1;
            this.OkButton.Text = "确定(&D)";
            this.OkButton.Click += new System.EventHandler(this.OkButton_Click);
            // 
            // CancelButton
            // 
            this.CancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.CancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.CancelButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.CancelButton.Location = new System.Drawing.Point(552, 80);
            this.CancelButton.Name = "CancelButton";
            this.CancelButton.Size = new System.Drawing.Size(80, 23);
            this.CancelButton.TabIndex = 2;
            this.CancelButton.Text = "取消(&C)";
            // 
            // FrmGridColDesign
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
            base.CancelButton = this.CancelButton;
            this.ClientSize = new System.Drawing.Size(640, 110);
            this.Controls.Add(this.CancelButton);
            this.Controls.Add(this.OkButton);
            this.Controls.Add(this.gridQuery1);
            this.Name = "FrmGridColDesign";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "FrmGridColDesign";
            this.Load += new System.EventHandler(this.FrmGridColDesign_Load);
            ((System.ComponentModel.ISupportInitialize)(this.gridQuery1)).EndInit();
            this.ResumeLayout(false);

		}
		#endregion
		public void GridStylesInitialize()
		{
			// The request asks the service for the grid layout under GridStylesCode; StylesType 1
			// and the ReturnDataTableName QueryGrid name the result table read back below.
			System.Data.DataSet InDataSet=new ZENLEREX.Win.Common.AccessDataSet().CreatInDataSet("StylesInfo");

			System.Data.DataTable dt = new System.Data.DataTable("InParameter");
			dt.Columns.Add("StylesCode");
			dt.Columns.Add("StylesType");
			dt.Columns.Add("ReturnDataTableName");
			System.Data.DataRow dr = dt.NewRow();
			dr["StylesCode"] = this.GridStylesCode;
			dr["StylesType"] = "1";
			dr["ReturnDataTableName"] = "QueryGrid";
			dt.Rows.Add(dr);
			InDataSet.Tables.Add(dt);

			System.Data.DataSet OutDataSet=null;

			if(ZENLEREX.Win.Common.StaticVariable.sZENLEREXWebService.Execute(InDataSet,out OutDataSet))
			{
				// The service returns the grid header in QueryGrid and its columns in
				// QueryGridList; both must be set before StylesInitialize builds the grid.
				System.Data.DataTable StylesData = OutDataSet.Tables["QueryGrid"];
				System.Data.DataTable StylesDataColmns =OutDataSet.Tables["QueryGridList"];
				gridQuery1.StylesData=StylesData;
				gridQuery1.StylesDataColmns=StylesDataColmns;
				gridQuery1.StylesInitialize();
			}
			else
			{
				// On failure the text shown comes from the first row of the Exception table in
				// OutDataSet, and the grid keeps whatever layout it had before.
				ZENLEREX.Win.Common.MessageWindow.Show(OutDataSet.Tables["Exception"].Rows[0]["Message"].ToString().Trim(),ZENLEREX.Win.Common.StaticVariable.MessageBoxTitle,System.Windows.Forms.MessageBoxButtons.OK,System.Windows.Forms.MessageBoxIcon.Error);				
			}
			OutDataSet=null;
		}
		private void FrmGridColDesign_Load(object sender, System.EventArgs e)
		{
			// The title is the styles code followed by a fixed suffix, so code G01 gives
			// "G01网格设计".
			this.Text=GridStylesCode+"网格设计";
			GridStylesInitialize();
		}
		private void OkButton_Click(object sender, System.EventArgs e)
		{
			// All four columns are typed String, so the integer index assigned to ColumnOrder
			// below is stored as text too.
			System.Data.DataTable dt= new System.Data.DataTable("Grid");
			dt.Columns.Add("GridCode",System.Type.GetType("System.String"));
			dt.Columns.Add("ColumnId",System.Type.GetType("System.String"));
			dt.Columns.Add("ColumnOrder",System.Type.GetType("System.String"));
			dt.Columns.Add("ColumnWidth",System.Type.GetType("System.String"));			
			
			// Each named column is saved with its current visual index as ColumnOrder, so dragging
			// a column changes its stored order; columns without a name are skipped, which leaves
			// gaps, for example 0, 2, 3.
			int GridColmn=gridQuery1.Cols.Count;
			// The loop walks every column of the grid by position, so the saved order follows what
			// the user currently sees.
			for(int i=0;i<GridColmn;i++)
			{
				if(gridQuery1.Cols[i].Name.Trim() != "")
				{
					System.Data.DataRow dr=dt.NewRow();
					dr["GridCode"]=this.GridStylesCode;
					dr["ColumnId"]=gridQuery1.Cols[i].Name;
					dr["ColumnOrder"]=i;
					// Width is stored in pixels as a string, like every field in this table.
					dr["ColumnWidth"]=gridQuery1.Cols[i].Width;
					dt.Rows.Add(dr);
				}
			}
            
			// The operation code keeps its trailing space exactly as written; the request is sent
			// under that code.
			System.Data.DataSet InData=new ZENLEREX.Win.Common.AccessDataSet().CreatInDataSet("GroupInput_SavePositionOperation ");
			InData.Tables.Add(dt);		

			System.Data.DataSet OutData=null;
			// Success only shows a message; the grid is not reloaded from the service.
			if(ZENLEREX.Win.Common.StaticVariable.sZENLEREXWebService.Execute(InData,out OutData))
			{
				ZENLEREX.Win.Common.MessageWindow.Show("保存完毕！",ZENLEREX.Win.Common.StaticVariable.MessageBoxTitle,System.Windows.Forms.MessageBoxButtons.OK,System.Windows.Forms.MessageBoxIcon.Information);				
			}
			else
			{
				ZENLEREX.Win.Common.MessageWindow.Show(OutData.Tables["Exception"].Rows[0]["Message"].ToString().Trim(),ZENLEREX.Win.Common.StaticVariable.MessageBoxTitle,System.Windows.Forms.MessageBoxButtons.OK,System.Windows.Forms.MessageBoxIcon.Error);				
			}
			// The grid stays open after saving, so a user can adjust the layout and save it again.
			InData.Dispose();
		}
	}
}
