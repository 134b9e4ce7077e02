/*
 * Modal lookup form that lists matching rows in a grid and hands back one column of the row the
 * user picks. On load it fills the condition box from ConditionValue and lays out the grid from
 * the System_Grid and System_GridList tables of OutStylesDataSet, so that dataset must be set
 * before the form is shown. The query button, or Enter in the condition box, sends a
 * Consult_GetDataItem request with the typed text plus any QueryParameter rows, then loads the
 * HelpData reply into the grid. Confirming by button or double-click stores the current row's cell
 * in the column named by ColumnId in the System_Help table as ReturnValue, and closes the form.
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

namespace ZENLEREX.Win.Consult
{
    /// <summary>
    /// 参照条件查询窗口
    /// 并返回选择的数据信息
    /// </summary>
    public class DataConsultCondition : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox tCondition;
        private System.Windows.Forms.Button bclose;
        private System.Windows.Forms.Button bEdit;
        private System.Windows.Forms.Button bQuery;
        private ZENLEREX.Win.UserControl.GridQuery gridQuery1;
        private System.Windows.Forms.Button bOk;
        /// <summary>
        /// Designer component container, released by Dispose only when it was created.
        /// </summary>
        private System.ComponentModel.Container components = null;

        public DataConsultCondition()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(Boolean disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码
        /// <summary>
        /// Designer layout: the grid is read-only with whole-row selection, so a double-click on a
        /// row confirms it instead of starting an edit.
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.tCondition = new System.Windows.Forms.TextBox();
            this.bclose = new System.Windows.Forms.Button();
            this.bOk = new System.Windows.Forms.Button();
            this.bEdit = new System.Windows.Forms.Button();
            this.bQuery = new System.Windows.Forms.Button();
            this.gridQuery1 = new ZENLEREX.Win.UserControl.GridQuery();
            ((System.ComponentModel.ISupportInitialize)(this.gridQuery1)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(8, 12);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(35, 17);
            this.label1.TabIndex = 1;
            this.label1.Text = "条件:";
            // 
            // tCondition
            // 
            this.tCondition.Location = new System.Drawing.Point(52, 8);
            this.tCondition.Name = "tCondition";
            this.tCondition.Size = new System.Drawing.Size(236, 21);
            this.tCondition.TabIndex = 2;
            this.tCondition.Text = "";
            this.tCondition.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tCondition_KeyDown);
            // 
            // bclose
            // 
            this.bclose.Location = new System.Drawing.Point(292, 374);
            this.bclose.Name = "bclose";
            this.bclose.Size = new System.Drawing.Size(86, 23);
            this.bclose.TabIndex = 7;
            this.bclose.Text = "取消&C";
            this.bclose.Click += new System.EventHandler(this.bclose_Click);
            // 
            // bOk
            // 
            this.bOk.Location = new System.Drawing.Point(186, 374);
            this.bOk.Name = "bOk";
            this.bOk.Size = new System.Drawing.Size(86, 23);
            this.bOk.TabIndex = 6;
            this.bOk.Text = "确定&D";
            this.bOk.Click += new System.EventHandler(this.bOk_Click);
            // 
            // bEdit
            // 
            this.bEdit.Location = new System.Drawing.Point(2, 374);
            this.bEdit.Name = "bEdit";
            this.bEdit.Size = new System.Drawing.Size(68, 23);
            this.bEdit.TabIndex = 8;
            this.bEdit.Text = "编辑&E";
            // 
            // bQuery
            // 
            this.bQuery.Location = new System.Drawing.Point(304, 8);
            this.bQuery.Name = "bQuery";
            this.bQuery.Size = new System.Drawing.Size(72, 23);
            this.bQuery.TabIndex = 9;
            this.bQuery.Text = "查询&Q";
            this.bQuery.Click += new System.EventHandler(this.bQuery_Click);
            // 
            // gridQuery1
            // 
            this.gridQuery1.AllowEditing = false;
            this.gridQuery1.AllowMerging = C1.Win.C1FlexGrid.AllowMergingEnum.Spill;
            this.gridQuery1.BackColor = System.Drawing.SystemColors.Window;
            this.gridQuery1.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.None;
            this.gridQuery1.ColumnInfo = "2,1,0,0,0,75,Columns:0{Width:18;AllowResizing:False;}\t1{Width:50;}\t";
            this.gridQuery1.DataRowHeigth = 20;
            this.gridQuery1.FixedRowHeigth = 20;
            this.gridQuery1.Location = new System.Drawing.Point(2, 36);
            this.gridQuery1.Name = "gridQuery1";
            this.gridQuery1.Rows.Count = 1;
            this.gridQuery1.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.Row;
            this.gridQuery1.ShowCursor = true;
            this.gridQuery1.Size = new System.Drawing.Size(380, 330);
            this.gridQuery1.SortString = "";
            this.gridQuery1.Styles = new C1.Win.C1FlexGrid.CellStyleCollection("Fixed{BackColor:Control;ForeColor:ControlText;Border:Flat,1,ControlDark,Both;}\tHighlight{Back" +
                "Color:Highlight;ForeColor:HighlightText;}\tSearch{BackColor:Highlight;ForeColor:" +
                "HighlightText;}\tFrozen{BackColor:Beige;}\tEmptyArea{BackColor:AppWorkspace;Border" +
                ":Flat,1,ControlDarkDark,Both;}\tGrandTotal{BackColor:Black;ForeColor:White;}\tSubto" +
                "tal0{BackColor:ControlDarkDark;ForeColor:White;}\tSubtotal1{BackColor:ControlDarkD" +
                "ark;ForeColor:White;}\tSubtotal2{BackColor:ControlDarkDark;ForeColor:White;}\tSubtot" +
                "al3{BackColor:ControlDarkDark;ForeColor:White;}\tSubtotal4{BackColor:ControlDarkDa" +
                "rk;ForeColor:White;}\tSubtotal5{BackColor:ControlDarkDark;ForeColor:White;}\t");
            this.gridQuery1.StylesData = null;
            this.gridQuery1.StylesDataColmns = null;
            this.gridQuery1.TabIndex = 10;
            this.gridQuery1.Click += new System.EventHandler(this.gridQuery1_Click);
            this.gridQuery1.DoubleClick += new System.EventHandler(this.gridQuery1_DoubleClick);
            // 
            // DataConsultCondition
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
            this.ClientSize = new System.Drawing.Size(384, 401);
            this.Controls.Add(this.gridQuery1);
            this.Controls.Add(this.bQuery);
            this.Controls.Add(this.bEdit);
            this.Controls.Add(this.bclose);
            this.Controls.Add(this.bOk);
            this.Controls.Add(this.tCondition);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DataConsultCondition";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "参照";
            this.Load += new System.EventHandler(this.Consult_Load);
            ((System.ComponentModel.ISupportInitialize)(this.gridQuery1)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
        private string _ConsultCode = string.Empty;
        /// <summary>
        /// 类型编码
        /// </summary>
        public string ConsultCode
        {
            get
            {
                return this._ConsultCode;
            }
            set
            {
                this._ConsultCode = value;
            }
        }
        /// <summary>
        /// Stays empty unless a data row is confirmed, for example when the form is closed with the
        /// cancel button.
        /// </summary>
        private string _ReturnValue = string.Empty;
        /// <summary>
        /// 返回查询值
        /// </summary>
        public string ReturnValue
        {
            get
            {
                return this._ReturnValue;
            }
        }
        private string _ConditionValue = string.Empty;
        /// <summary>
        /// 条件值
        /// </summary>
        public string ConditionValue
        {
            get
            {
                return this._ConditionValue;
            }
            set
            {
                this._ConditionValue = value;
            }
        }
        private ZENLEREX.Win.Common.ConsultQueryParameter _QueryParameter;
        /// <summary>
        /// 查询参数
        /// </summary> 
        public ZENLEREX.Win.Common.ConsultQueryParameter QueryParameter
        {
            get { return _QueryParameter; }
            set { _QueryParameter = value; }
        }
        /// <summary>
        /// Reply of the style request. Consult_Load reads its grid layout tables and bOk_Click
        /// reads its System_Help row, so it must be set before the form loads.
        /// </summary>
        private DataSet _OutStylesDataSet;
        /// <summary>
        /// 输出字段组
        /// </summary> 
        public DataSet OutStylesDataSet
        {
            get { return _OutStylesDataSet; }
            set { _OutStylesDataSet = value; }
        }

        #region 方法
        private void Consult_Load(object sender, System.EventArgs e)
        {
            // Only pre-fills the condition box; no query runs until the user asks for one.
            tCondition.Text = ConditionValue.Trim();
            DataTable tbGrid, tbGridList;
            tbGrid = OutStylesDataSet.Tables["System_Grid"];
            tbGridList = OutStylesDataSet.Tables["System_GridList"];
            // Both layout tables are assigned before StylesInitialize builds the grid columns from
            // them.
            gridQuery1.StylesData = tbGrid;
            gridQuery1.StylesDataColmns = tbGridList;
            gridQuery1.StylesInitialize(); //初始化表格
        }
        #endregion
        private void bQuery_Click(object sender, System.EventArgs e)
        {
            DataTable tbParameter;
            DataRow row;
            DataTable tb;
            int i;

            DataSet vInStylesDataSet;
            DataSet vOutStylesDataSet = null;
            try
            {
                tbParameter = new DataTable("InOperation");
                tbParameter.Columns.Add(new DataColumn("ObjectCode"));
                tbParameter.Columns.Add(new DataColumn("HelpCode"));
                row = tbParameter.NewRow();
                row["ObjectCode"] = "Consult_GetDataItem";
                row["HelpCode"] = ConsultCode;
                tbParameter.Rows.Add(row);
                tb = new DataTable("InParameter");
                tb.Columns.Add(new DataColumn("Name"));
                tb.Columns.Add(new DataColumn("Value"));
                row = tb.NewRow();
                row["Name"] = "Code";
                // The trimmed text is sent with a trailing %. For example, typing "01 " sends
                // "01%", and an empty box sends just "%".
                row["Value"] = tCondition.Text.Trim() + "%";
                tb.Rows.Add(row);
                // Each QueryParameter row is copied by Name and Value after the Code row, so the
                // typed condition always comes first. Duplicate names are sent as they are.
                if (this.QueryParameter != null)//按其它条件查询
                {
                    for (i = 0; i < this.QueryParameter.Rows.Count; i++)
                    {
                        row = tb.NewRow();
                        row["Name"] = this.QueryParameter.Rows[i]["Name"];
                        row["Value"] = this.QueryParameter.Rows[i]["Value"];
                        tb.Rows.Add(row);
                    }
                }
                vInStylesDataSet = new DataSet();
                vInStylesDataSet.Tables.Add(tbParameter);
                vInStylesDataSet.Tables.Add(tb);
                // On success the HelpData table is loaded into the grid. On failure the message
                // comes from the first row of the first reply table.
                if (StaticVariable.sZENLEREXWebService.Execute(vInStylesDataSet, out vOutStylesDataSet))
                    gridQuery1.DataInitialize(vOutStylesDataSet.Tables["HelpData"]);
                else
                    ZENLEREX.Win.Common.MessageWindow.Show(vOutStylesDataSet.Tables[0].Rows[0]["Message"].ToString(), "", MessageBoxButtons.OK, MessageBoxIcon.Error);

            }
            catch (System.Exception E)
            {
                ZENLEREX.Win.Common.MessageWindow.Show(E.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void tCondition_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // KeyValue 13 is the Enter key, which runs the same query as the button, passing null
            // sender and arguments.
            if (e.KeyValue == 13)
                bQuery_Click(null, null);
        }

        private void bclose_Click(object sender, System.EventArgs e)
        {
            this.Close();
        }

        private void bOk_Click(object sender, System.EventArgs e)
        {
            try
            {
                // Rows below Rows.Fixed are header rows. When no data row is current, nothing
                // happens and the form stays open.
                if (gridQuery1.Row >= gridQuery1.Rows.Fixed)
                {
                    string sColumnId;
                    // The column to return is named by ColumnId in the first System_Help row. For
                    // example, a ColumnId of "Code" makes the Code cell of the current row the
                    // ReturnValue.
                    sColumnId = OutStylesDataSet.Tables["System_Help"].Rows[0]["ColumnId"].ToString().Trim();
                    _ReturnValue = gridQuery1[gridQuery1.Row, sColumnId].ToString();
                    this.Close();
                }
            }
            catch (System.Exception E)
            {

                ZENLEREX.Win.Common.MessageWindow.Show(E.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void gridQuery1_DoubleClick(object sender, System.EventArgs e)
        {
            // Double-clicking a row confirms it through the same path as the OK button.
            bOk_Click(null, null);
        }

        private void gridQuery1_Click(object sender, System.EventArgs e)
        {

        }
    }
}
