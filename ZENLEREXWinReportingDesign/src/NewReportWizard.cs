/*
 * Wizard form that lets the user build a report template for a group in three pages. On load it
 * sends a named query plus a GroupCode condition row through the shared web service. The header
 * item list is filled from System_GroupInputList and the grid picker from System_GridList; picking
 * a grid refills the detail column list. The Finish button is enabled only on the third page,
 * where clicking it removes unchecked header rows from dtGroupInputList, collects the checked grid
 * rows, builds the template from them and the page-three options, then saves it and closes.
 * GroupCode must be set before the form loads, and ReportTemplate holds the result.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using ZENLEREX.Win.Common;

namespace ZENLEREX.Win.Reporting.Design
{


	/// <summary>
	/// 报表生成向导
	/// </summary>
    public class NewReportWizard : System.Windows.Forms.Form
    {
        /// <summary>
        /// Hosts the three wizard pages; its SelectionChanged event toggles the Finish button, and
        /// its Finish and Cancel events end the wizard.
        /// </summary>
        private Crownwood.Magic.Controls.WizardControl wizardCReport;
        private Crownwood.Magic.Controls.WizardPage wizardPage1;
        /// <summary>
        /// Header items, each shown as "ItemID(ItemName)"; the finish handler finds items by
        /// rebuilding this exact text, so the format must stay the same in both places.
        /// </summary>
        private System.Windows.Forms.CheckedListBox chLMainItem;
        private System.Windows.Forms.Button butAllSelect;
        private System.Windows.Forms.Button butAllClear;
        private Crownwood.Magic.Controls.WizardPage wizardPage2;
        /// <summary>
        /// Holds one entry per distinct GridCode; changing the selection rebuilds chlDetailsItem.
        /// </summary>
        private System.Windows.Forms.ComboBox comGrid;
        /// <summary>
        /// Detail columns of the selected grid, shown as
        /// "ColumnId(HeaderText1/HeaderText2/HeaderText3)"; finish looks them up by rebuilding that
        /// text.
        /// </summary>
        private System.Windows.Forms.CheckedListBox chlDetailsItem;
        /// <summary>
        /// 主栏位列表
        /// </summary>
        private DataTable dtGroupInputList;
        /// <summary>
        /// 网格设置
        /// </summary>
        private DataTable dtGridList;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button butDetailsAllClear;
        private System.Windows.Forms.Button butDetailAllSelect;
        private Crownwood.Magic.Controls.WizardPage wizardPage3;
        private System.Windows.Forms.CheckBox chePrintDate;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        /// <summary>
        /// Disabled, so its design-time default text is always what gets passed as the header data
        /// source name.
        /// </summary>
        private System.Windows.Forms.TextBox tPageHeaderDataSource;
        /// <summary>
        /// Disabled; set by the grid selection handler rather than by the user.
        /// </summary>
        private System.Windows.Forms.TextBox tDetailsDataSource;
        private System.Windows.Forms.Label labelLength;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label label5;
        /// <summary>
        /// Read-only with a default of 20; converted to int when the template is built.
        /// </summary>
        private System.Windows.Forms.NumericUpDown nDetailsIHeight;
        /// <summary>
        /// Checked by default; its state is passed straight to template creation.
        /// </summary>
        private System.Windows.Forms.CheckBox cheToolHeight;
        private System.Windows.Forms.TextBox tReportCode;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.CheckBox cPageNumber;
        private System.Windows.Forms.TextBox tSumRowTitle;
        private System.Windows.Forms.CheckBox cheSumRow;
        private System.Windows.Forms.TextBox tSubtotalTitle;
        private System.Windows.Forms.CheckBox cheSubtotal;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;


        /// <summary>
        /// Supplied by the caller; used as the query condition, the default report code and the
        /// group key when saving.
        /// </summary>
        private string _GroupCode = string.Empty;
        /// <summary>
        /// Only passed on to template creation at finish.
        /// </summary>
        private string _GroupName = string.Empty;
        /// <summary>
        /// Stays null until a save succeeds; reset to null when saving fails.
        /// </summary>
        private System.Data.DataSet _ReportTemplate = null;

		public NewReportWizard()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if( components != null )
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

		#region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(NewReportWizard));
            this.wizardCReport = new Crownwood.Magic.Controls.WizardControl();
            this.wizardPage1 = new Crownwood.Magic.Controls.WizardPage();
            this.labelLength = new System.Windows.Forms.Label();
            this.butAllClear = new System.Windows.Forms.Button();
            this.butAllSelect = new System.Windows.Forms.Button();
            this.chLMainItem = new System.Windows.Forms.CheckedListBox();
            this.wizardPage2 = new Crownwood.Magic.Controls.WizardPage();
            this.butDetailsAllClear = new System.Windows.Forms.Button();
            this.butDetailAllSelect = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.comGrid = new System.Windows.Forms.ComboBox();
            this.chlDetailsItem = new System.Windows.Forms.CheckedListBox();
            this.wizardPage3 = new Crownwood.Magic.Controls.WizardPage();
            this.label6 = new System.Windows.Forms.Label();
            this.tReportCode = new System.Windows.Forms.TextBox();
            this.cheToolHeight = new System.Windows.Forms.CheckBox();
            this.nDetailsIHeight = new System.Windows.Forms.NumericUpDown();
            this.label5 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.tSumRowTitle = new System.Windows.Forms.TextBox();
            this.cheSumRow = new System.Windows.Forms.CheckBox();
            this.tSubtotalTitle = new System.Windows.Forms.TextBox();
            this.cheSubtotal = new System.Windows.Forms.CheckBox();
            this.tDetailsDataSource = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.tPageHeaderDataSource = new System.Windows.Forms.TextBox();
            this.cPageNumber = new System.Windows.Forms.CheckBox();
            this.chePrintDate = new System.Windows.Forms.CheckBox();
            this.wizardPage1.SuspendLayout();
            this.wizardPage2.SuspendLayout();
            this.wizardPage3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nDetailsIHeight)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // wizardCReport
            // 
            this.wizardCReport.ButtonBackText = "< 上一步";
            this.wizardCReport.ButtonCancelText = "取消";
            this.wizardCReport.ButtonFinishText = "完成";
            this.wizardCReport.ButtonNextText = "下一步>";
            this.wizardCReport.Dock = System.Windows.Forms.DockStyle.Fill;
            this.wizardCReport.Location = new System.Drawing.Point(0, 0);
            this.wizardCReport.Name = "wizardCReport";
            this.wizardCReport.Picture = ((System.Drawing.Image)(resources.GetObject("wizardCReport.Picture")));
            this.wizardCReport.SelectedIndex = 0;
            this.wizardCReport.Size = new System.Drawing.Size(500, 338);
            this.wizardCReport.TabIndex = 0;
            this.wizardCReport.Title = "欢迎使用报表生成向导";
            this.wizardCReport.WizardPages.AddRange(new Crownwood.Magic.Controls.WizardPage[] {
                                                                                                  this.wizardPage1,
                                                                                                  this.wizardPage2,
                                                                                                  this.wizardPage3});
            this.wizardCReport.CancelClick += new System.EventHandler(this.wizardCReport_CancelClick);
            this.wizardCReport.FinishClick += new System.EventHandler(this.wizardCReport_FinishClick);
            this.wizardCReport.SelectionChanged += new System.EventHandler(this.wizardCReport_SelectionChanged);
            // 
            // wizardPage1
            // 
            this.wizardPage1.CaptionTitle = "(Page Title)";
            this.wizardPage1.Controls.Add(this.labelLength);
            this.wizardPage1.Controls.Add(this.butAllClear);
            this.wizardPage1.Controls.Add(this.butAllSelect);
            this.wizardPage1.Controls.Add(this.chLMainItem);
            this.wizardPage1.FullPage = false;
            this.wizardPage1.Location = new System.Drawing.Point(0, 0);
            this.wizardPage1.Name = "wizardPage1";
            this.wizardPage1.Size = new System.Drawing.Size(500, 209);
            this.wizardPage1.SubTitle = "(请选择页眉项目)";
            this.wizardPage1.TabIndex = 0;
            // 
            // labelLength
            // 
            this.labelLength.AutoSize = true;
            this.labelLength.Location = new System.Drawing.Point(220, 2);
            this.labelLength.Name = "labelLength";
            this.labelLength.Size = new System.Drawing.Size(73, 17);
            this.labelLength.TabIndex = 4;
            this.labelLength.Text = "labelLength";
            this.labelLength.Visible = false;
            // 
            // butAllClear
            // 
            this.butAllClear.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.butAllClear.Location = new System.Drawing.Point(442, 0);
            this.butAllClear.Name = "butAllClear";
            this.butAllClear.Size = new System.Drawing.Size(56, 22);
            this.butAllClear.TabIndex = 2;
            this.butAllClear.Text = "全清";
            this.butAllClear.Click += new System.EventHandler(this.butAllClear_Click);
            // 
            // butAllSelect
            // 
            this.butAllSelect.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.butAllSelect.Location = new System.Drawing.Point(372, 0);
            this.butAllSelect.Name = "butAllSelect";
            this.butAllSelect.Size = new System.Drawing.Size(56, 22);
            this.butAllSelect.TabIndex = 1;
            this.butAllSelect.Text = "全选";
            this.butAllSelect.Click += new System.EventHandler(this.butAllSelect_Click);
            // 
            // chLMainItem
            // 
            this.chLMainItem.Anchor = (System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top 
                | System.Windows.Forms.AnchorStyles.Bottom) 
                | System.Windows.Forms.AnchorStyles.Left) 
                | System.Windows.Forms.AnchorStyles.Right);
            this.chLMainItem.Location = new System.Drawing.Point(0, 24);
            this.chLMainItem.Name = "chLMainItem";
            this.chLMainItem.Size = new System.Drawing.Size(498, 180);
            this.chLMainItem.TabIndex = 0;
            // 
            // wizardPage2
            // 
            this.wizardPage2.CaptionTitle = "(Page Title)";
            this.wizardPage2.Controls.Add(this.butDetailsAllClear);
            this.wizardPage2.Controls.Add(this.butDetailAllSelect);
            this.wizardPage2.Controls.Add(this.label1);
            this.wizardPage2.Controls.Add(this.comGrid);
            this.wizardPage2.Controls.Add(this.chlDetailsItem);
            this.wizardPage2.FullPage = false;
            this.wizardPage2.Location = new System.Drawing.Point(0, 0);
            this.wizardPage2.Name = "wizardPage2";
            this.wizardPage2.Selected = false;
            this.wizardPage2.Size = new System.Drawing.Size(500, 209);
            this.wizardPage2.SubTitle = "(请选择详细资料项目)";
            this.wizardPage2.TabIndex = 1;
            // 
            // butDetailsAllClear
            // 
            this.butDetailsAllClear.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.butDetailsAllClear.Location = new System.Drawing.Point(442, 0);
            this.butDetailsAllClear.Name = "butDetailsAllClear";
            this.butDetailsAllClear.Size = new System.Drawing.Size(56, 22);
            this.butDetailsAllClear.TabIndex = 4;
            this.butDetailsAllClear.Text = "全清";
            this.butDetailsAllClear.Click += new System.EventHandler(this.butDetailsAllClear_Click);
            // 
            // butDetailAllSelect
            // 
            this.butDetailAllSelect.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.butDetailAllSelect.Location = new System.Drawing.Point(372, 0);
            this.butDetailAllSelect.Name = "butDetailAllSelect";
            this.butDetailAllSelect.Size = new System.Drawing.Size(56, 22);
            this.butDetailAllSelect.TabIndex = 3;
            this.butDetailAllSelect.Text = "全选";
            this.butDetailAllSelect.Click += new System.EventHandler(this.butDetailAllSelect_Click);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(8, 4);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(44, 16);
            this.label1.TabIndex = 2;
            this.label1.Text = "网格:";
            // 
            // comGrid
            // 
            this.comGrid.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comGrid.Location = new System.Drawing.Point(58, 2);
            this.comGrid.Name = "comGrid";
            this.comGrid.Size = new System.Drawing.Size(172, 20);
            this.comGrid.TabIndex = 1;
            this.comGrid.SelectedIndexChanged += new System.EventHandler(this.comGrid_SelectedIndexChanged);
            // 
            // chlDetailsItem
            // 
            this.chlDetailsItem.Location = new System.Drawing.Point(0, 24);
            this.chlDetailsItem.Name = "chlDetailsItem";
            this.chlDetailsItem.Size = new System.Drawing.Size(498, 180);
            this.chlDetailsItem.TabIndex = 0;
            // 
            // wizardPage3
            // 
            this.wizardPage3.CaptionTitle = "(Page Title)";
            this.wizardPage3.Controls.Add(this.label6);
            this.wizardPage3.Controls.Add(this.tReportCode);
            this.wizardPage3.Controls.Add(this.cheToolHeight);
            this.wizardPage3.Controls.Add(this.nDetailsIHeight);
            this.wizardPage3.Controls.Add(this.label5);
            this.wizardPage3.Controls.Add(this.groupBox1);
            this.wizardPage3.Controls.Add(this.tDetailsDataSource);
            this.wizardPage3.Controls.Add(this.label3);
            this.wizardPage3.Controls.Add(this.label2);
            this.wizardPage3.Controls.Add(this.tPageHeaderDataSource);
            this.wizardPage3.Controls.Add(this.cPageNumber);
            this.wizardPage3.Controls.Add(this.chePrintDate);
            this.wizardPage3.FullPage = false;
            this.wizardPage3.Location = new System.Drawing.Point(0, 0);
            this.wizardPage3.Name = "wizardPage3";
            this.wizardPage3.Selected = false;
            this.wizardPage3.Size = new System.Drawing.Size(500, 209);
            this.wizardPage3.SubTitle = "(其他设置)";
            this.wizardPage3.TabIndex = 2;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(14, 18);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(60, 17);
            this.label6.TabIndex = 14;
            this.label6.Text = "报表编码:";
            // 
            // tReportCode
            // 
            this.tReportCode.Location = new System.Drawing.Point(136, 16);
            this.tReportCode.Name = "tReportCode";
            this.tReportCode.Size = new System.Drawing.Size(128, 21);
            this.tReportCode.TabIndex = 13;
            this.tReportCode.Text = "";
            // 
            // cheToolHeight
            // 
            this.cheToolHeight.Checked = true;
            this.cheToolHeight.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cheToolHeight.Location = new System.Drawing.Point(278, 60);
            this.cheToolHeight.Name = "cheToolHeight";
            this.cheToolHeight.Size = new System.Drawing.Size(226, 20);
            this.cheToolHeight.TabIndex = 12;
            this.cheToolHeight.Text = "页眉项目Top值,减去标准工具条高度";
            // 
            // nDetailsIHeight
            // 
            this.nDetailsIHeight.Location = new System.Drawing.Point(368, 90);
            this.nDetailsIHeight.Name = "nDetailsIHeight";
            this.nDetailsIHeight.ReadOnly = true;
            this.nDetailsIHeight.Size = new System.Drawing.Size(52, 21);
            this.nDetailsIHeight.TabIndex = 11;
            this.nDetailsIHeight.Value = new System.Decimal(new int[] {
                                                                          20,
                                                                          0,
                                                                          0,
                                                                          0});
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(280, 92);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(86, 14);
            this.label5.TabIndex = 9;
            this.label5.Text = "详细资料高为:";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.tSumRowTitle);
            this.groupBox1.Controls.Add(this.cheSumRow);
            this.groupBox1.Controls.Add(this.tSubtotalTitle);
            this.groupBox1.Controls.Add(this.cheSubtotal);
            this.groupBox1.Location = new System.Drawing.Point(12, 114);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(218, 74);
            this.groupBox1.TabIndex = 8;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "合计数据行";
            // 
            // tSumRowTitle
            // 
            this.tSumRowTitle.Location = new System.Drawing.Point(118, 42);
            this.tSumRowTitle.Name = "tSumRowTitle";
            this.tSumRowTitle.Size = new System.Drawing.Size(92, 21);
            this.tSumRowTitle.TabIndex = 9;
            this.tSumRowTitle.Text = "总计";
            // 
            // cheSumRow
            // 
            this.cheSumRow.Location = new System.Drawing.Point(12, 44);
            this.cheSumRow.Name = "cheSumRow";
            this.cheSumRow.Size = new System.Drawing.Size(92, 18);
            this.cheSumRow.TabIndex = 8;
            this.cheSumRow.Text = "添加页总计行";
            // 
            // tSubtotalTitle
            // 
            this.tSubtotalTitle.Location = new System.Drawing.Point(118, 16);
            this.tSubtotalTitle.Name = "tSubtotalTitle";
            this.tSubtotalTitle.Size = new System.Drawing.Size(92, 21);
            this.tSubtotalTitle.TabIndex = 7;
            this.tSubtotalTitle.Text = "小计";
            // 
            // cheSubtotal
            // 
            this.cheSubtotal.Location = new System.Drawing.Point(12, 18);
            this.cheSubtotal.Name = "cheSubtotal";
            this.cheSubtotal.Size = new System.Drawing.Size(92, 18);
            this.cheSubtotal.TabIndex = 6;
            this.cheSubtotal.Text = "添加页小计行";
            // 
            // tDetailsDataSource
            // 
            this.tDetailsDataSource.Enabled = false;
            this.tDetailsDataSource.Location = new System.Drawing.Point(136, 86);
            this.tDetailsDataSource.Name = "tDetailsDataSource";
            this.tDetailsDataSource.Size = new System.Drawing.Size(130, 21);
            this.tDetailsDataSource.TabIndex = 5;
            this.tDetailsDataSource.Text = "";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(14, 88);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(110, 17);
            this.label3.TabIndex = 4;
            this.label3.Text = "详细资料关联表名:";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(14, 60);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(110, 17);
            this.label2.TabIndex = 3;
            this.label2.Text = "页眉数据关联表名:";
            // 
            // tPageHeaderDataSource
            // 
            this.tPageHeaderDataSource.Enabled = false;
            this.tPageHeaderDataSource.Location = new System.Drawing.Point(136, 56);
            this.tPageHeaderDataSource.Name = "tPageHeaderDataSource";
            this.tPageHeaderDataSource.Size = new System.Drawing.Size(130, 21);
            this.tPageHeaderDataSource.TabIndex = 2;
            this.tPageHeaderDataSource.Text = "PageHeaderDataSource";
            // 
            // cPageNumber
            // 
            this.cPageNumber.Checked = true;
            this.cPageNumber.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cPageNumber.Location = new System.Drawing.Point(300, 154);
            this.cPageNumber.Name = "cPageNumber";
            this.cPageNumber.Size = new System.Drawing.Size(118, 20);
            this.cPageNumber.TabIndex = 1;
            this.cPageNumber.Text = "添加页码";
            // 
            // chePrintDate
            // 
            this.chePrintDate.Location = new System.Drawing.Point(300, 130);
            this.chePrintDate.Name = "chePrintDate";
            this.chePrintDate.Size = new System.Drawing.Size(104, 18);
            this.chePrintDate.TabIndex = 0;
            this.chePrintDate.Text = "添加打印日期";
            // 
            // NewReportWizard
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
            this.ClientSize = new System.Drawing.Size(500, 338);
            this.Controls.Add(this.wizardCReport);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "NewReportWizard";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "报表生成向导";
            this.Load += new System.EventHandler(this.NewReportWizard_Load);
            this.wizardPage1.ResumeLayout(false);
            this.wizardPage2.ResumeLayout(false);
            this.wizardPage3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.nDetailsIHeight)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
		#endregion

        #region Properties
        /// <summary>
        /// Must be assigned before the form is shown, because the Load handler reads it.
        /// </summary>
        public string GroupCode
        {
            get { return _GroupCode; }
            set { _GroupCode = value; }
        }
        public string GroupName
        {
            get { return _GroupName; }
            set { _GroupName = value; }
        }
        /// <summary>
        /// Reads the text box live, so it returns whatever the user typed over the GroupCode
        /// default.
        /// </summary>
        public string ReportCode
        {
            get { return this.tReportCode.Text; }
        }
        /// <summary>
        /// Callers can check this after the form closes: non-null means the template was built and
        /// saved.
        /// </summary>
        public System.Data.DataSet ReportTemplate
        {
            get { return _ReportTemplate; }
            set { _ReportTemplate = value; }
        }
        #endregion

        #region Private Functions
        /// <summary>
        /// 初始化
        /// </summary>
        private void NewReportWizard_Load(object sender, System.EventArgs e)
        {
            // Finish starts disabled; only moving to the third page turns it on.
            this.wizardCReport.EnableFinishButton = Crownwood.Magic.Controls.WizardControl.Status.No;
            this.tReportCode.Text = GroupCode;
            AccessDataSet ds = new AccessDataSet();
            // The query dataset carries a condition table with one Name/Value row restricting
            // results to the current GroupCode.
            DataSet dsQuery = ds.CreatInDataSet("Report_NewReportWizardCQO");
            CreatorQueryConditionTable c = new CreatorQueryConditionTable();
            DataTable QueryCondition = c.Creator();
            DataRow newDr = QueryCondition.NewRow();
            newDr["Name"] = "GroupCode";
            newDr["Value"] = GroupCode;
            QueryCondition.Rows.Add(newDr);
            dsQuery.Tables.Add(QueryCondition);
            DataSet dataSetRes = null;
            // Execute reports success by its return value and hands back results, or an Exception
            // table on failure, through dataSetRes.
            if (StaticVariable.sZENLEREXWebService.Execute(dsQuery, out dataSetRes))
            {
                // A missing table yields null, and the matching list stays empty.
                dtGroupInputList = dataSetRes.Tables["System_GroupInputList"];
                if (dtGroupInputList != null)
                {
                    foreach (DataRow dr in dtGroupInputList.Rows)
                    {
                        string itemID = dr["ItemID"].ToString().Trim();
                        string itemName = dr["ItemName"].ToString().Trim();
                        // Visible must parse as a boolean string ("True"/"False", any case); it
                        // sets the initial check state.
                        bool visible = bool.Parse(dr["Visible"].ToString());
                        this.chLMainItem.Items.Add(itemID + "(" + itemName + ")");
                        if (visible)
                        {
                            // The item just added is the last one, so Count - 1 is its index.
                            this.chLMainItem.SetItemChecked(this.chLMainItem.Items.Count - 1, true);
                        }
                    }
                }
                this.dtGridList = dataSetRes.Tables["System_GridList"];
                if (dtGridList != null)
                {
                    foreach (DataRow dr in dtGridList.Rows)
                    {
                        string gridCode = dr["GridCode"].ToString();
                        // Grid rows repeat their GridCode once per column, so a code is added only
                        // if not already found.
                        int pos = this.comGrid.FindString(gridCode);
                        if (pos < 0)
                        {
                            this.comGrid.Items.Add(gridCode);
                        }
                    }
                    if (this.comGrid.Items.Count > 0)
                    {
                        // Setting the index raises SelectedIndexChanged, which fills the detail
                        // list for the first grid.
                        this.comGrid.SelectedIndex = 0;
                    }
                }
            }
            else
            {
                // On failure the first row of the Exception table carries the message shown to the
                // user.
                MessageWindow.Show(dataSetRes.Tables["Exception"].Rows[0]["Message"].ToString().Trim(),
                    "新世纪/ERP.net提示信息", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// 主栏位列表，全选
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void butAllSelect_Click(object sender, System.EventArgs e)
        {
            // Checks every header item.
            int count = this.chLMainItem.Items.Count;
            for(int i=0;i<count;i++)
            {
                this.chLMainItem.SetItemChecked(i,true);
            }
        }
        /// <summary>
        /// 主栏位列表，全清
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void butAllClear_Click(object sender, System.EventArgs e)
        {
            // Unchecks every header item.
            int count = this.chLMainItem.Items.Count;
            for(int i=0;i<count;i++)
            {
                this.chLMainItem.SetItemChecked(i,false);
            }
        }
        /// <summary>
        /// 显示网格中的项
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void comGrid_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Cleared first so switching grids never mixes columns from two grids.
            this.chlDetailsItem.Items.Clear();
            // Single quotes are doubled so a code containing a quote stays a valid DataTable
            // filter literal.
            DataRow[] drs = dtGridList.Select("GridCode='" + this.comGrid.Text.Trim().Replace("'", "''") + "'");
            for(int i=0;i<drs.Length;i++)
            {
                string columnId = drs[i]["ColumnId"].ToString().Trim();
                string headerText1 = drs[i]["HeaderText1"].ToString().Trim();
                string headerText2 = drs[i]["HeaderText2"].ToString().Trim();
                // A slash is added only before non-empty parts: HeaderText1 "Qty", HeaderText2 "",
                // HeaderText3 "Box" gives "(Qty/Box)".
                if (headerText2 != string.Empty) headerText2 = "/" + headerText2;
                string headerText3 = drs[i]["HeaderText3"].ToString().Trim();
                if (headerText3 != string.Empty) headerText3 = "/" + headerText3;
                string dataTableName = drs[i]["DataTableName"].ToString().Trim();
                // Runs per row, so the last row's DataTableName wins; an empty name falls back to
                // "Table1".
                if (dataTableName == string.Empty)
                    this.tDetailsDataSource.Text = "Table1";
                else
                    this.tDetailsDataSource.Text = dataTableName;

                bool columnHidden = bool.Parse(drs[i]["ColumnHidden"].ToString()); 
                    
                this.chlDetailsItem.Items.Add(columnId + "(" + headerText1 + headerText2 + headerText3 + ")");
                // Columns not hidden in the grid start out checked.
                if (!columnHidden)
                    this.chlDetailsItem.SetItemChecked(this.chlDetailsItem.Items.Count - 1, true);
            }
        }
        /// <summary>
        /// 详细资料项目，全选按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void butDetailAllSelect_Click(object sender, System.EventArgs e)
        {
            // Checks every detail column.
            int count = this.chlDetailsItem.Items.Count;
            for(int i=0;i<count;i++)
            {
                this.chlDetailsItem.SetItemChecked(i,true);
            }
        }
        /// <summary>
        /// 详细资料项目，全清按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void butDetailsAllClear_Click(object sender, System.EventArgs e)
        {
            // Unchecks every detail column.
            int count = this.chlDetailsItem.Items.Count;
            for(int i=0;i<count;i++)
            {
                this.chlDetailsItem.SetItemChecked(i,false);
            }
        }
        /// <summary>
        /// 取消按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void wizardCReport_CancelClick(object sender, System.EventArgs e)
        {
            // Closing here leaves ReportTemplate unchanged, normally null.
            this.Close();
        }
        /// <summary>
        /// 不同页面的按钮状态
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void wizardCReport_SelectionChanged(object sender, System.EventArgs e)
        {
            // Index 2 is the third page; every other page disables Finish.
            if (this.wizardCReport.SelectedIndex != 2)
            {
                this.wizardCReport.EnableFinishButton = Crownwood.Magic.Controls.WizardControl.Status.No;
            }
            else
            {
                this.wizardCReport.EnableFinishButton = Crownwood.Magic.Controls.WizardControl.Status.Yes;
            }
        }
        /// <summary>
        /// 完成
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void wizardCReport_FinishClick(object sender, System.EventArgs e)
        {
            // If loading failed or a table was missing, Finish does nothing and the form stays
            // open.
            if (this.dtGroupInputList == null || this.dtGridList == null)
                return;
            // Rows are removed in place; after RemoveAt the later rows shift down, so i and count
            // are decreased. With four rows and row 1 unchecked, the old row 2 moves to index 1, i
            // drops to 0, and the next pass checks index 1 again.
            int count = this.dtGroupInputList.Rows.Count;
            for(int i=0;i<count;i++)
            {
                DataRow dr = dtGroupInputList.Rows[i];
                string itemID = dr["ItemID"].ToString().Trim();
                string itemName = dr["ItemName"].ToString().Trim();
                // Finds the list entry for this row by rebuilding its display text.
                int pos = this.chLMainItem.FindString(itemID + "(" + itemName + ")");
                if (!this.chLMainItem.GetItemChecked(pos))
                {
                    dtGroupInputList.Rows.RemoveAt(i);
                    i--;
                    count--;
                }
            }
            // Uses the same filter as the selection handler, so these rows match the ones listed
            // on page two.
            DataRow[] drs = dtGridList.Select("GridCode='" + this.comGrid.Text.Trim().Replace("'", "''") + "'");
            DataRow dr1;
            System.Collections.ArrayList arrayList = new System.Collections.ArrayList();
            int count1 = drs.Length;
            for(int i=0;i<count1;i++)
            {
                dr1=drs[i];
                string columnId = dr1["ColumnId"].ToString().Trim();
                string headerText1 = dr1["HeaderText1"].ToString().Trim();
                string headerText2 = dr1["HeaderText2"].ToString().Trim();
                if (headerText2 != string.Empty) headerText2 = "/" + headerText2;
                string headerText3 = dr1["HeaderText3"].ToString().Trim();
                if (headerText3 != string.Empty) headerText3 = "/" + headerText3;
                    
                // The label is rebuilt in the same format used to fill chlDetailsItem.
                int pos = this.chlDetailsItem.FindString(columnId + "(" + headerText1 + headerText2 + headerText3 + ")");
                if (this.chlDetailsItem.GetItemChecked(pos))
                {
                    // Checked grid rows are collected in grid order and passed as DataRow objects.
                    arrayList.Add(dr1);
                }
            }
            ReportTemplateTransact reportTemplateTransact = new ReportTemplateTransact();
            // Builds the template from the pruned header rows, the checked columns and all
            // page-three options.
            ReportTemplate = reportTemplateTransact.CreateTemplateStructure(dtGroupInputList,
                                                                             arrayList,
                                                                             tPageHeaderDataSource.Text.Trim(),
                                                                             tDetailsDataSource.Text.Trim(),
                                                                             cheToolHeight.Checked,
                                                                             System.Convert.ToInt32(nDetailsIHeight.Value),
                                                                             cheSubtotal.Checked,
                                                                             cheSumRow.Checked,
                                                                             tSubtotalTitle.Text.Trim(),
                                                                             tSumRowTitle.Text.Trim(),
                                                                             cPageNumber.Checked,
                                                                             GroupName,
                                                                             chePrintDate.Checked);
            ReportTemplateTransact reportDataSetTransact = new ReportTemplateTransact();           
            // On success the form closes with ReportTemplate set; on failure it stays open and
            // ReportTemplate is cleared so callers see null.
            if (reportDataSetTransact.SaveReportTemplateDataBase(this.tReportCode.Text, this.GroupCode, ReportTemplate,true))
            {
                this.Close();
            }
            else
            {
                ReportTemplate = null;
            }
        }
        #endregion
    }
}
