/*
 * Collects query conditions on a form whose input controls are built from a style code, turns them
 * into DataSets for the caller, and remembers both the last input and any named schemes. On load,
 * the form initializes its controls from InputControlsStylesCode and fills the combo lists of the
 * condition grid. It then restores the last values from a RunLog XML file, or only resumes the
 * controls when reading is off or fails. CreateQueryConditionString and CreateGridQueryCondition
 * validate the input, fill QueryCondition (the first also fills TitleCondition), and then rewrite
 * the log file. When the scheme group is visible, scheme names are listed, loaded and saved
 * through the web service, or through OnSubmitData when a handler is attached.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Xml;
using ZENLEREX.Win.Common;

namespace ZENLEREX.Win.Frm
{
	/// <summary>
	/// 输入窗体基类
	/// </summary>
	public class FrmQueryConditionInput : ZENLEREX.Win.Frm.FrmBaseInput
	{
        /// <summary>
        /// 方案改变时产生
        /// </summary>
        [Description("方案改变时产生"),
        Category("新增")]
		public event System.EventHandler OnSchemeNameSelectedIndexChanged;
		/// <summary>
		/// When a handler is attached, the scheme list, load and save requests go to it instead of
		/// the web service. It must put the reply in ReturnDataSet, from which SchemeTable or the
		/// first table's Message is read.
		/// </summary>
		public event SubmitDataEventHandler OnSubmitData;
        public ZENLEREX.Win.UserControl.XPButton SetupSchemeButton;
        /// <summary>
        /// No Click handler is attached to DefaultButton or OkButton in this class; being public
        /// fields, code outside it can attach one.
        /// </summary>
        public ZENLEREX.Win.UserControl.XPButton DefaultButton;
        public ZENLEREX.Win.UserControl.XPButton OkButton;
        private ZENLEREX.Win.UserControl.XPButton CancelOperationButton;
        /// <summary>
        /// Starts hidden; Load fetches the scheme list and selection only when this group is
        /// visible.
        /// </summary>
        private System.Windows.Forms.GroupBox QueryScheme;
        public ZENLEREX.Win.UserControl.XPButton SaveQuerySchemeButton;
        private System.Windows.Forms.CheckBox IsDefault;
        private System.Windows.Forms.ComboBox SchemeName;

        /// <summary>
        /// 控件需要的设计器变量。
		/// </summary>
		private System.ComponentModel.Container components = null;
        /// <summary>
        /// Name of the scheme flagged as default in the last name-list load; QueryScheme_Select
        /// ticks IsDefault only when the chosen name equals it.
        /// </summary>
        private string sDefaultSchemeName = string.Empty;//默认方案名称
        
        /// <summary>
		/// 构造函数
		/// </summary>
		public FrmQueryConditionInput()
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
			// Designer components are released only on an explicit Dispose, not on the finalizer
			// path.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		/// <summary>
		/// Places the scheme group across the top and the three action buttons along the bottom at
		/// y = 192. Only Cancel, Setup, Save and the scheme combo get handlers here, plus the
		/// form's Load and the inherited grid row/column change event.
		/// </summary>
		private void InitializeComponent()
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FrmQueryConditionInput));
            this.DefaultButton = new ZENLEREX.Win.UserControl.XPButton();
            this.OkButton = new ZENLEREX.Win.UserControl.XPButton();
            this.CancelOperationButton = new ZENLEREX.Win.UserControl.XPButton();
            this.QueryScheme = new System.Windows.Forms.GroupBox();
            this.SetupSchemeButton = new ZENLEREX.Win.UserControl.XPButton();
            this.SchemeName = new System.Windows.Forms.ComboBox();
            this.SaveQuerySchemeButton = new ZENLEREX.Win.UserControl.XPButton();
            this.IsDefault = new System.Windows.Forms.CheckBox();
            this.QueryScheme.SuspendLayout();
            this.SuspendLayout();
            // 
            // DefaultButton
            // 
            this.DefaultButton.BtnShape = ZENLEREX.Win.UserControl.emunType.BtnShape.Rectangle;
            this.DefaultButton.BtnStyle = ZENLEREX.Win.UserControl.emunType.XPStyle.Default;
            this.DefaultButton.Location = new System.Drawing.Point(8, 192);
            this.DefaultButton.Name = "DefaultButton";
            this.DefaultButton.OperationState = 0;
            this.DefaultButton.Size = new System.Drawing.Size(77, 22);
            this.DefaultButton.StateAdd = false;
            this.DefaultButton.StateBrowse = false;
            this.DefaultButton.StateUpdate = false;
            this.DefaultButton.TabIndex = 9;
            this.DefaultButton.Text = "默认(&D)";
            // 
            // OkButton
            // 
            this.OkButton.BtnShape = ZENLEREX.Win.UserControl.emunType.BtnShape.Rectangle;
            this.OkButton.BtnStyle = ZENLEREX.Win.UserControl.emunType.XPStyle.Default;
            this.OkButton.Location = new System.Drawing.Point(168, 192);
            this.OkButton.Name = "OkButton";
            this.OkButton.OperationState = 0;
            this.OkButton.Size = new System.Drawing.Size(77, 22);
            this.OkButton.StateAdd = false;
            this.OkButton.StateBrowse = false;
            this.OkButton.StateUpdate = false;
            this.OkButton.TabIndex = 10;
            this.OkButton.Text = "确定(&O)";
            // 
            // CancelOperationButton
            // 
            this.CancelOperationButton.BtnShape = ZENLEREX.Win.UserControl.emunType.BtnShape.Rectangle;
            this.CancelOperationButton.BtnStyle = ZENLEREX.Win.UserControl.emunType.XPStyle.Default;
            this.CancelOperationButton.Location = new System.Drawing.Point(256, 192);
            this.CancelOperationButton.Name = "CancelOperationButton";
            this.CancelOperationButton.OperationState = 0;
            this.CancelOperationButton.Size = new System.Drawing.Size(77, 22);
            this.CancelOperationButton.StateAdd = false;
            this.CancelOperationButton.StateBrowse = false;
            this.CancelOperationButton.StateUpdate = false;
            this.CancelOperationButton.TabIndex = 11;
            this.CancelOperationButton.Text = "取消(&C)";
            this.CancelOperationButton.Click += new System.EventHandler(this.CancelButton_Click);
            // 
            // QueryScheme
            // 
            this.QueryScheme.Controls.Add(this.SetupSchemeButton);
            this.QueryScheme.Controls.Add(this.SchemeName);
            this.QueryScheme.Controls.Add(this.SaveQuerySchemeButton);
            this.QueryScheme.Controls.Add(this.IsDefault);
            this.QueryScheme.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.QueryScheme.Location = new System.Drawing.Point(2, 4);
            this.QueryScheme.Name = "QueryScheme";
            this.QueryScheme.Size = new System.Drawing.Size(338, 38);
            this.QueryScheme.TabIndex = 12;
            this.QueryScheme.TabStop = false;
            this.QueryScheme.Text = "查询方案";
            this.QueryScheme.Visible = false;
            // 
            // SetupSchemeButton
            // 
            this.SetupSchemeButton.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.SetupSchemeButton.BackColor = System.Drawing.Color.Transparent;
            this.SetupSchemeButton.BtnShape = ZENLEREX.Win.UserControl.emunType.BtnShape.Rectangle;
            this.SetupSchemeButton.BtnStyle = ZENLEREX.Win.UserControl.emunType.XPStyle.Default;
            this.SetupSchemeButton.Location = new System.Drawing.Point(294, 12);
            this.SetupSchemeButton.Name = "SetupSchemeButton";
            this.SetupSchemeButton.OperationState = 0;
            this.SetupSchemeButton.Size = new System.Drawing.Size(40, 22);
            this.SetupSchemeButton.StateAdd = false;
            this.SetupSchemeButton.StateBrowse = false;
            this.SetupSchemeButton.StateUpdate = false;
            this.SetupSchemeButton.TabIndex = 14;
            this.SetupSchemeButton.Text = "设置";
            this.SetupSchemeButton.Click += new System.EventHandler(this.SetupSchemeButton_Click);
            // 
            // SchemeName
            // 
            this.SchemeName.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.SchemeName.Location = new System.Drawing.Point(4, 14);
            this.SchemeName.Name = "SchemeName";
            this.SchemeName.Size = new System.Drawing.Size(196, 20);
            this.SchemeName.TabIndex = 0;
            this.SchemeName.SelectedIndexChanged += new System.EventHandler(this.SchemeName_SelectedIndexChanged);
            // 
            // SaveQuerySchemeButton
            // 
            this.SaveQuerySchemeButton.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.SaveQuerySchemeButton.BackColor = System.Drawing.Color.Transparent;
            this.SaveQuerySchemeButton.BtnShape = ZENLEREX.Win.UserControl.emunType.BtnShape.Rectangle;
            this.SaveQuerySchemeButton.BtnStyle = ZENLEREX.Win.UserControl.emunType.XPStyle.Default;
            this.SaveQuerySchemeButton.Location = new System.Drawing.Point(252, 12);
            this.SaveQuerySchemeButton.Name = "SaveQuerySchemeButton";
            this.SaveQuerySchemeButton.OperationState = 0;
            this.SaveQuerySchemeButton.Size = new System.Drawing.Size(40, 22);
            this.SaveQuerySchemeButton.StateAdd = false;
            this.SaveQuerySchemeButton.StateBrowse = false;
            this.SaveQuerySchemeButton.StateUpdate = false;
            this.SaveQuerySchemeButton.TabIndex = 13;
            this.SaveQuerySchemeButton.Text = "保存";
            this.SaveQuerySchemeButton.Click += new System.EventHandler(this.SaveQuerySchemeButton_Click);
            // 
            // IsDefault
            // 
            this.IsDefault.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.IsDefault.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.IsDefault.Location = new System.Drawing.Point(204, 14);
            this.IsDefault.Name = "IsDefault";
            this.IsDefault.Size = new System.Drawing.Size(46, 20);
            this.IsDefault.TabIndex = 13;
            this.IsDefault.Text = "默认";
            // 
            // FrmQueryConditionInput
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
            this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(234)), ((System.Byte)(236)), ((System.Byte)(243)));
            this.ClientSize = new System.Drawing.Size(344, 227);
            this.Controls.Add(this.QueryScheme);
            this.Controls.Add(this.CancelOperationButton);
            this.Controls.Add(this.OkButton);
            this.Controls.Add(this.DefaultButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmQueryConditionInput";
            this.Text = "FrmQueryCondition";
            this.Load += new System.EventHandler(this.FrmQueryConditionInput_Load);
            this.InputGridAfterRowColChange += new C1.Win.C1FlexGrid.RangeEventHandler(this.FrmQueryConditionInput_InputGridAfterRowColChange);
            this.QueryScheme.ResumeLayout(false);
            this.ResumeLayout(false);
        }

		#region 重写或添加属性、方法



        /// <summary>
        /// Drives CommonlyInputInitialize on load, names the log file RunLog\&lt;code&gt;.QC, and
        /// is sent as GroupInputCode in every scheme request.
        /// </summary>
        string _InputControlsStylesCode = string.Empty;
        /// <summary>
        /// 控件组外观编码
        /// </summary>
        [Category("新增"),
        Description("控件组外观编码")]
        public string InputControlsStylesCode
        {
            get { return _InputControlsStylesCode; }
            set { _InputControlsStylesCode = value; }
        }

        /// <summary>
        /// Filled by the two condition builders and set to null by Cancel.
        /// </summary>
        DataSet _QueryCondition;
        /// <summary>
        /// 查询条件
        /// </summary>
        [Category("新增"),
        Description("查询条件")]
        public System.Data.DataSet QueryCondition
        {
            get { return _QueryCondition; }
            set { _QueryCondition = value; }
        }


        /// <summary>
        /// Built with CreateQueryConditionType 2 by CreateQueryConditionString, right after
        /// QueryCondition.
        /// </summary>
        DataSet _TitleCondition;
        /// <summary>
        /// 查询条件
        /// </summary>
        [Category("新增"),
        Description("查询条件")]
        public System.Data.DataSet TitleCondition
        {
            get { return _TitleCondition; }
            set { _TitleCondition = value; }
        }



        /// <summary>
        /// Name of the GridInput holding row-wise conditions; when empty, Load skips the grid setup
        /// and CreateGridQueryCondition builds no table.
        /// </summary>
        string _QcInputGridName = string.Empty;
        /// <summary>
        /// 查询条件录入网格名称
        /// </summary>
        [Category("新增"),
        Description("查询条件录入网格名称")]
        public string QcInputGridName
        {
            get { return _QcInputGridName; }
            set { _QcInputGridName = value; }
        }

        /// <summary>
        /// This and the next three names are grid column keys compared with Cols[j].Name;
        /// FieldColName also forms the lookup table name FieldColName + "data" in StylesDatas.
        /// </summary>
        string _FieldColName = "FieldColName";
        /// <summary>
        /// 字段列名称
        /// </summary>
        [Category("新增"),
        Browsable(false),
        Description("字段列名称")]
        public string FieldColName
        {
            get { return _FieldColName; }
            set { _FieldColName = value; }
        }

        /// <summary>
        /// Column whose cell holds the typed value; its data type and lookup follow the field
        /// chosen in the same row.
        /// </summary>
        string _ValueColName = "ValueColName";
        /// <summary>
        /// 值列名称
        /// </summary>
        [Category("新增"),
        Browsable(false),
        Description("值列名称")]
        public string ValueColName
        {
            get { return _ValueColName; }
            set { _ValueColName = value; }
        }

        /// <summary>
        /// Its chosen display name maps through StylesDatas to the Value written to
        /// QueryConnectionType.
        /// </summary>
        string _QueryConnectionTypeColName = "QcTypeColName";
        /// <summary>
        /// 查询条件类型列名称
        /// </summary>
        [Category("新增"),
        Browsable(false),
        Description("查询条件类型列名称")]
        public string QueryConnectionTypeColName
        {
            get { return _QueryConnectionTypeColName; }
            set { _QueryConnectionTypeColName = value; }
        }

        /// <summary>
        /// CreateGridQueryCondition requires this column on every row it reads except the last one.
        /// </summary>
        string _LogisticConnectionTypeColName = "LcTypeColName";
        /// <summary>
        /// 逻辑查询关系类型列名称
        /// </summary>
        [Category("新增"),
        Browsable(false),
        Description("逻辑查询关系类型列名称")]
        public string LogisticConnectionTypeColName
        {
            get { return _LogisticConnectionTypeColName; }
            set { _LogisticConnectionTypeColName = value; }
        }

        /// <summary>
        /// Column in the field lookup table read by the row/column change handler;
        /// CreateGridQueryCondition reads the fixed column name "DataType" instead.
        /// </summary>
        string _DataTypeFieldName = "DataType";
        /// <summary>
        /// 数据类型字段名称
        /// </summary>
        [Category("新增"),
        Browsable(false),
        Description("数据类型字段名称")]
        public string DataTypeFieldName
        {
            get { return _DataTypeFieldName; }
            set { _DataTypeFieldName = value; }
        }

        /// <summary>
        /// When true, Load tries to restore the last input from the RunLog file; when false, it
        /// only resumes the controls.
        /// </summary>
        bool _ReadLog = true;
        /// <summary>
        /// 启动时读日志信息
        /// </summary>
        [Category("新增"),
        Browsable(true),
        Description("启动时读日志信息")]
        public bool ReadLog
        {
            get { return _ReadLog; }
            set { _ReadLog = value; }
        }

        /// <summary>
        /// Set to the DataSet decoded from the most recently loaded scheme.
        /// </summary>
        DataSet _LogInfo = null;
        /// <summary>
        /// 日志信息
        /// </summary>
        [Category("新增"),
        Browsable(true),
        Description("日志信息")]
        public DataSet LogInfo
        {
            get { return _LogInfo; }
            set { _LogInfo = value; }
        }



        /// <summary>
        /// 保存日志信息
        /// </summary>
        private void SaveLog()
        {
            // Any failure while creating the folder or building or writing the XML is swallowed,
            // so logging never stops the caller from getting its conditions.
            try
            {
                string APath = System.Windows.Forms.Application.StartupPath;
                // The folder sits under the application's startup folder; Load reads from the same
                // path.
                DirectoryInfo DirLog = new DirectoryInfo(APath + "\\RunLog");

                if (!DirLog.Exists)
                {
                    DirLog.Create();
                }

                CommonProcess CProcess = new CommonProcess();
                // Type 1 builds the form-state content that Load later feeds back through
                // BrowseRowData.
                CProcess.CreateQueryConditionType = 1;

                DataSet Ds = CProcess.CreateQueryCondition(this);
                // One file per style code, and each save overwrites the previous one; for example,
                // code QC01 gives RunLog\QC01.QC.
                Ds.WriteXml(DirLog.ToString() + "\\" + this.InputControlsStylesCode + ".QC");
            }
            catch
            { }
        }

        /// <summary>
        /// 获得控件
        /// </summary>
        /// <param name="ControlName">控件名称</param>
        /// <returns>控件</returns>
        public System.Windows.Forms.Control FindControl(string ControlName)
        {
            // Delegates the search by name to CommonFunction; Load and CreateGridQueryCondition
            // use it to reach the condition grid.
            return CommonFunction.FindControl(this, ControlName);
        }

		 /// <summary>
        /// 执行查询条件窗体还原过程
        /// </summary>
        public void InputControlResume()
        {
            // The same resume step that Load runs when no log is read.
            CommonProcess CProcess = new CommonProcess();
            CProcess.InputControlResume(this);
        }

        /// <summary>
        /// 校验查询条件有效性
        /// </summary>
        /// <returns>是否通过校验</returns>
        public bool CreateQueryConditionString()
        {
            // Focus moves to OkButton before validation, taking it off the input control being
            // edited.
            OkButton.Focus();

            CommonProcess CProcess = new CommonProcess();

            // On failure the method returns false, with QueryCondition and TitleCondition
            // unchanged and no log written.
            if (!CProcess.DataValidity(this))
            {
                return false;
            }

            //创建快速查询条件
            CProcess.CreateQueryConditionType = 0;
            // Type 0 output becomes QueryCondition.
            QueryCondition = CProcess.CreateQueryCondition(this);

            //创建条件语句
            CommonProcess CProcess1 = new CommonProcess();
            // TitleCondition comes from a separate CommonProcess set to type 2.
            CProcess1.CreateQueryConditionType = 2;
            TitleCondition = CProcess1.CreateQueryCondition(this);

            // The log is written only after both sets are built, so the file holds input that
            // passed validation.
            SaveLog();
            return true;
        }
        #region 事件函数


        /// <summary>
        /// Order matters: controls are initialized before the grid is looked up, and the grid's
        /// combo lists are set before saved values are restored into them. Scheme loading runs
        /// last, so a default scheme replaces what the log restored.
        /// </summary>
        private void FrmQueryConditionInput_Load(object sender, System.EventArgs e)
        {
            //是否显示说明
            StateExplain = false;

            //初始化通用录入事件
            CommonlyInputInitialize(this.InputControlsStylesCode, 0);

            //初始化相关网格

            if (this.QcInputGridName.Trim() != string.Empty)
            {
                // A wrong name yields null or a non-grid control; the as-cast then makes the grid
                // setup skip.
                Win.UserControl.GridInput MyGridInput = this.FindControl(this.QcInputGridName) as Win.UserControl.GridInput;
                if (MyGridInput != null)
                {
                    // Every combo editor of this grid becomes a drop-down list; see
                    // _GridInput_SetupEditor.
                    MyGridInput.SetupEditor += new C1.Win.C1FlexGrid.RowColEventHandler(this._GridInput_SetupEditor);
                    int TempCount = MyGridInput.Cols.Count;
                    // Column 0 is skipped; from column 1 on, each column marked ReturnClientData
                    // takes its choices from the table <key>data.
                    for (int n = 1; n < TempCount; n++)
                    {
                        string KeyName = MyGridInput.Cols[n].Name;
                        string ColName = MyGridInput.Colmns[KeyName].FieldsName;
                        if (MyGridInput.Colmns[KeyName].ReturnClientData)
                        {
                            System.Data.DataTable DataTable = MyGridInput.StylesDatas.Tables[KeyName + "data"];
                            string strTemp = string.Empty;
                            // The list starts with a single space, giving a blank first choice;
                            // for example, names A and B give " |A|B".
                            strTemp = " ";
                            foreach (System.Data.DataRow DataRow in DataTable.Rows)
                            {
                                strTemp = strTemp + "|" + DataRow["Name"].ToString().Trim();
                            }
                            MyGridInput.Cols[n].ComboList = strTemp;
                        }
                    }
                }
            }


            //没有日志文件时执行还原过程
            try
            {

                if (ReadLog)
                {
                    //读取日志信息
                    string APath = System.Windows.Forms.Application.StartupPath;
                    DirectoryInfo DirLog = new DirectoryInfo(APath + "\\RunLog");

                    DataSet Ds = new DataSet();

                    // Throws when the file is missing or unreadable, and the catch then only
                    // resumes the controls.
                    Ds.ReadXml(DirLog.ToString() + "\\" + this.InputControlsStylesCode + ".QC");

                    // An empty file ends Load here, leaving the controls initialized but not
                    // resumed and skipping the scheme loading below.
                    if (Ds.Tables.Count == 0) return;

                    //按行数据绑定
                    CommonProcess RowData = new CommonProcess();

                    // BrowseRowData supplies the log DataSet as the QueryCondition source before
                    // the resume step reads it, with QueryConditionForm set in between;
                    // QueryScheme_Select uses the same sequence.
                    RowData.BrowseRowData(this, "QueryCondition", Ds);
                    RowData.QueryConditionForm = true;

                    //数据绑定
                    RowData.InputControlResume(this);
                }
                else
                {
                    //还原窗体
                    CommonProcess CProcess = new CommonProcess();
                    CProcess.InputControlResume(this);
                }
            }
            catch
            {
                {
                    CommonProcess CProcess = new CommonProcess();
                    CProcess.InputControlResume(this);
                }
            }
            ////是否查询方案
            if (!this.QueryScheme.Visible) return;
            // Names are loaded first so that QueryScheme_Select sees the default name already
            // placed in SchemeName.Text.
            QueryScheme_SelectName();
            this.QueryScheme_Select();
            
        }

        private void CancelButton_Click(object sender, System.EventArgs e)
        {
            // A null QueryCondition after closing tells the caller the input was cancelled.
            QueryCondition = null;
            this.Close();
        }

        /// <summary>
        /// Re-types the value column when the cursor moves into it, based on the field picked in
        /// the same row. Only the grid named QcInputGridName is handled, and fixed header rows are
        /// ignored.
        /// </summary>
        private void FrmQueryConditionInput_InputGridAfterRowColChange(object sender, C1.Win.C1FlexGrid.RangeEventArgs e)
        {
            //数据输入网格
            ZENLEREX.Win.UserControl.GridInput MyGridInput = sender as ZENLEREX.Win.UserControl.GridInput;

            //判断改输入网格是不是控制查询条件录入的网格
            if (QcInputGridName.Trim() != MyGridInput.Name) return;

            //数据行
            if (MyGridInput.Row < MyGridInput.Rows.Fixed)
                return;

            //取改文本框值
            if (MyGridInput.Cols[MyGridInput.Col].Name == ValueColName)
            {
                // A row with a field looks that field up by display name in the <FieldColName>data
                // table. Single quotes are doubled because the name sits inside a quoted Select
                // filter.
                if (MyGridInput[MyGridInput.Row, FieldColName] != null && MyGridInput[MyGridInput.Row, FieldColName].ToString().Trim() != "")
                {
                    System.Data.DataTable DataTable = MyGridInput.StylesDatas.Tables[FieldColName + "data"];
                    System.Data.DataRow[] DataRow = DataTable.Select("Name='" + MyGridInput[MyGridInput.Row, FieldColName].ToString().Trim().Replace("'", "''") + "'");
                    if (DataRow.Length > 0)
                    {
                        string strConsultCode = DataRow[0]["HelpCode"].ToString().Trim();
                        // int.Parse throws when the data type cell is not numeric.
                        int iDataType = int.Parse(DataRow[0][this.DataTypeFieldName].ToString());
                        MyGridInput.Colmns[ValueColName].DataType = iDataType;
                        // Types 2, 4, 5 and 6 are all edited as type 2; for example, field type 5
                        // gives the value column type 2, while type 3 stays 3.
                        switch (iDataType)
                        {
                            case 2:
                            case 4:
                            case 5:
                            case 6:
                                MyGridInput.Colmns[ValueColName].DataType = 2;
                                break;
                        }

                        // A non-empty HelpCode turns the value cell into a lookup with the "|..."
                        // combo list; otherwise the lookup and list are cleared.
                        if (strConsultCode != string.Empty)
                        {
                            MyGridInput.Colmns[ValueColName].ConsultCode = strConsultCode;
                            MyGridInput.Cols[ValueColName].ComboList = "|...";
                        }
                        else
                        {
                            MyGridInput.Colmns[ValueColName].ConsultCode = string.Empty;
                            MyGridInput.Cols[ValueColName].ComboList = string.Empty;
                        }
                    }
                }
                else
                {
                    // With no field chosen, the lookup and list are cleared and type 0 is set.
                    MyGridInput.Colmns[ValueColName].ConsultCode = string.Empty;
                    MyGridInput.Cols[ValueColName].ComboList = "";
                    MyGridInput.Colmns[ValueColName].DataType = 0;
                }
            }
        }

        //InputGrid的编辑器
        private void _GridInput_SetupEditor(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
        {
            // Acts only when the editor is a ComboBox. DropDownList stops free text, so cells hold
            // only listed names that the lookups by Name can match.
            Win.UserControl.GridInput GridInput = sender as Win.UserControl.GridInput;
            ComboBox MyCom = (GridInput.Editor as ComboBox);
            if (MyCom != null)
            {
                MyCom.DropDownStyle = ComboBoxStyle.DropDownList;
            }
        }

        /// <summary>
        /// Turns the condition grid into a QueryCondition table with one row per used grid row, or
        /// returns false with the grid cursor on the first bad cell.
        /// </summary>
        public bool CreateGridQueryCondition()
        {
            if (QcInputGridName.Trim() != string.Empty)
            {
                ZENLEREX.Win.UserControl.GridInput QueryConditionGridInput = this.FindControl(QcInputGridName) as Win.UserControl.GridInput;
                // The grid's own validity check runs before any row is read.
                if (!QueryConditionGridInput.DataValidity()) return false ;
                DataTable Dt = new System.Data.DataTable("QueryCondition");
                Dt.Columns.Add("Name");                 //名称
                Dt.Columns.Add("Value");                //值
                Dt.Columns.Add("FieldName");            //字段名称
                Dt.Columns.Add("DataType");            //数据类型
                Dt.Columns.Add("QueryConnectionType"); //查询关系类型
                Dt.Columns.Add("ConnectionType");       //逻辑关系类型

                int RowsFixed = QueryConditionGridInput.Rows.Fixed;             //行固定
                int ColsCount = QueryConditionGridInput.Cols.Count;             //字段数目
                int ColsFixed = QueryConditionGridInput.Cols.Fixed;             //列固定
                // Rows run from the first data row through AvailabilityDataRows of them; for
                // example, 1 fixed row and 3 used rows give i = 1, 2, 3.
                int Count = QueryConditionGridInput.AvailabilityDataRows + RowsFixed;//个数
                // Carries the type from the field column into the value check of the same row;
                // because columns are read left to right, the check uses whatever type was last
                // recorded.
                int DataType = 0 ;                                                   //数据类型
                //输出数据行
                for (int i = RowsFixed; i < Count; i++)
                {
                    DataRow Dr = Dt.NewRow();
                    for (int j = ColsFixed; j < ColsCount; j++)
                    {
                        string ColKey = QueryConditionGridInput.Cols[j].Name.Trim();
                        string ColKeyCaption = QueryConditionGridInput.Cols[j].Caption.Trim();

                        // Client-data columns store display names; the table <key>data maps each
                        // name to its stored Value.
                        if (QueryConditionGridInput.Colmns[ColKey].ReturnClientData)
                        {
                            System.Data.DataTable DataTable = QueryConditionGridInput.StylesDatas.Tables[ColKey + "data"];

                            string FilterName = string.Empty;
                            if (QueryConditionGridInput[i, ColKey] != null)
                                FilterName = (QueryConditionGridInput[i, ColKey]).ToString().Trim();

                            // An empty logic connection is refused on every row except the last
                            // one read (i = Count - 1). The message shows the grid row index, so
                            // with one fixed row the first data row appears as 1.
                            if (FilterName == string.Empty && this.LogisticConnectionTypeColName == ColKey && i != Count - 1)
                            {
                                MessageWindow.Show("第(" + i.ToString() + ")行,\"" + ColKeyCaption + "\"不能为空", StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                QueryConditionGridInput.Row = i;
                                QueryConditionGridInput.Col = j;
                                QueryConditionGridInput.Focus();
                                return false;
                            }


                            // An empty or unknown name matches nothing, leaving that output column
                            // empty.
                            System.Data.DataRow[] DataRow = DataTable.Select("Name='" + FilterName.Replace("'", "''") + "'");
                            if (DataRow.Length > 0)
                            {
                                if (this.FieldColName == ColKey)
                                {
                                    // Name receives the grid row index, not a label.
                                    Dr["Name"] = i;
                                    Dr["FieldName"] = DataRow[0]["Value"];
                                    Dr["DataType"] = DataRow[0]["DataType"];
                                    DataType = int.Parse(DataRow[0]["DataType"].ToString());
                                }
                                if (this.QueryConnectionTypeColName == ColKey)
                                    Dr["QueryConnectionType"] = DataRow[0]["Value"];
                                if (this.LogisticConnectionTypeColName == ColKey)
                                    Dr["ConnectionType"] = DataRow[0]["Value"];
                            }
                        }
                        else
                        {
                            if (this.ValueColName == ColKey)
                            {
                                if (QueryConditionGridInput[i, ColKey] != null)
                                {
                                    string FilterValue = QueryConditionGridInput[i, ColKey].ToString().Trim();
                                    if (FilterValue != string.Empty)
                                    {
                                        try
                                        {
                                            // Parsing serves only as a check: types 1, 2, 4, 5 and
                                            // 6 must parse as decimal and type 3 as a date, and a
                                            // parse exception lands in the catch below.
                                            switch (DataType)
                                            {
                                                case 1:
                                                case 2:
                                                case 4:
                                                case 5:
                                                case 6:
                                                    decimal decTemp = decimal.Parse(FilterValue);
                                                    break;
                                            }

                                            if (DataType == 3)
                                            {
                                                System.DateTime dtTemp = DateTime.Parse(FilterValue);
                                            }
                                            // Type 7 accepts only the text 0 or 1.
                                            if (DataType == 7)
                                            {
                                                if (FilterValue != "0" && FilterValue != "1")
                                                {
                                                    
                                                        MessageWindow.Show("第(" +
                                                        i.ToString() + ")行,\"" + ColKeyCaption + "\"输入错误", StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                                        QueryConditionGridInput.Row = i;
                                                        QueryConditionGridInput.Col = j;
                                                        QueryConditionGridInput.Focus();
                                                    return false;
                                                    
                                                }
                                            }

                                        }
                                        catch
                                        {
                                            MessageWindow.Show("第(" + i.ToString() + ")行,\"" + ColKeyCaption + "\"输入错误", StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                            QueryConditionGridInput.Row = i;
                                            QueryConditionGridInput.Col = j;
                                            QueryConditionGridInput.Focus();
                                            return false;
                                        }
                                    }

                                    // An empty value is still stored, as an empty string.
                                    Dr["Value"] = FilterValue;
                                }
                            }
                        }
                    }
                    Dt.Rows.Add(Dr);
                }

                // A new DataSet replaces QueryCondition only after every row has passed.
                this.QueryCondition = new DataSet();
                this.QueryCondition.Tables.Add(Dt);
            }

            // Also runs when no grid is named; QueryCondition then stays as it was and true is
            // returned.
            this.SaveLog();

            return true;
        }

        /// <summary>
        /// Saves the current input as a named scheme for this style code and the operating user; an
        /// empty name is refused before any request is built.
        /// </summary>
        private void SaveQuerySchemeButton_Click(object sender, System.EventArgs e)
        {
            if (this.SchemeName.Text.Trim() == string.Empty)
            {
                MessageWindow.Show("方案名称不能等于空!", StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                this.SchemeName.Focus();
            }
            else
            {
                // AccessDataSet creates the request under the operation name QueryScheme_Edit, and
                // the parameters follow as Name/Value rows in a table named QueryCondition.
                DataSet DataSet_Edit = new Common.AccessDataSet().CreatInDataSet("QueryScheme_Edit");

                DataTable Dt = new System.Data.DataTable("QueryCondition");
                Dt.Columns.Add("Name");
                Dt.Columns.Add("Value");

                //方案参数:
                //外观编码:
                DataRow Dr = Dt.NewRow();
                Dr["Name"] = "GroupInputCode";
                Dr["Value"] = this.InputControlsStylesCode;
                Dt.Rows.Add(Dr);
                //方案名称:
                Dr = Dt.NewRow();
                Dr["Name"] = "SchemeName";
                Dr["Value"] = this.SchemeName.Text.Trim();
                Dt.Rows.Add(Dr);
                //用户编码:
                Dr = Dt.NewRow();
                Dr["Name"] = "UserCode";
                Dr["Value"] = StaticVariable.OperationUserCode;
                Dt.Rows.Add(Dr);
                //是否默认
                Dr = Dt.NewRow();
                Dr["Name"] = "IsDefault";
                // Stored as 1 or 0.
                Dr["Value"] = this.IsDefault.Checked == true ? 1 : 0;
                Dt.Rows.Add(Dr);
                //保存查询条件日志文件
                Dr = Dt.NewRow();
                Dr["Name"] = "SchemeFile";
                CommonProcess QueryCondition = new CommonProcess();
                // The same type 1 content that SaveLog writes, so QueryScheme_Select can restore
                // it through BrowseRowData.
                QueryCondition.CreateQueryConditionType = 1;
                
                DataSet dsQueryCondition = QueryCondition.CreateQueryCondition(this);
                System.IO.MemoryStream MyStream = new MemoryStream();

                // The schema is written with the data so that column types survive reading back.
                dsQueryCondition.WriteXml(MyStream, XmlWriteMode.WriteSchema);
                // The bytes sent as SchemeFile are only those the XML writer put into the stream,
                // without the unused tail of its buffer.
                byte[] Data = MyStream.ToArray();
                // Base64 lets the XML travel as a plain string parameter.
                Dr["Value"] = Convert.ToBase64String(Data);
                Dt.Rows.Add(Dr);

                DataSet_Edit.Tables.Add(Dt);

                DataSet ReturnDataSet = null;

                // Without a handler, the web service runs the request and the names are reloaded
                // only on success. With a handler, the reply's first Message is shown whatever it
                // says, and the names are then reloaded.
                if (this.OnSubmitData == null)
                {
                    if (StaticVariable.sZENLEREXWebService.Execute(DataSet_Edit, out ReturnDataSet))
                    {
                        this.QueryScheme_SelectName();
                        MessageWindow.Show("保存成功!     ", StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    else
                        MessageWindow.Show("保存失败!     ", StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                else
                {
                    SubmitDataClass SubmitData = new SubmitDataClass();
                    SubmitData.sender = this;
                    SubmitData.DataSet = DataSet_Edit;
                    this.OnSubmitData(SubmitData);
                    ReturnDataSet = SubmitData.ReturnDataSet;

                    MessageWindow.Show(ReturnDataSet.Tables[0].Rows[0]["Message"].ToString(), StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    this.QueryScheme_SelectName();
                }
            }
        }

        #region 查询方案
        /// <summary>
        /// Loads the chosen scheme before notifying subscribers, so they see the restored controls.
        /// </summary>
        private void SchemeName_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            this.QueryScheme_Select();

            if (this.OnSchemeNameSelectedIndexChanged != null)
                this.OnSchemeNameSelectedIndexChanged(sender, e);
        }

        /// <summary>
        /// 查询方案名称
        /// </summary>
        private void QueryScheme_SelectName()
        {
            // Requests the scheme names stored for this style code and the operating user.
            DataSet DataSet_SelectName = new Common.AccessDataSet().CreatInDataSet("QueryScheme_SelectName");

            DataTable Dt = new System.Data.DataTable("QueryCondition");
            Dt.Columns.Add("Name");
            Dt.Columns.Add("Value");

            //外观编码:
            DataRow Dr = Dt.NewRow();
            Dr["Name"] = "GroupInputCode";
            Dr["Value"] = this.InputControlsStylesCode;
            Dt.Rows.Add(Dr);
            //用户编码:
            Dr = Dt.NewRow();
            Dr["Name"] = "UserCode";
            Dr["Value"] = StaticVariable.OperationUserCode;
            Dt.Rows.Add(Dr);

            DataSet_SelectName.Tables.Add(Dt);
            DataSet ReturnDataSet = null;

            if (this.OnSubmitData == null)
            {
                if (StaticVariable.sZENLEREXWebService.Execute(DataSet_SelectName, out ReturnDataSet))
                {

                    DataTable SchemeTable = ReturnDataSet.Tables["SchemeTable"];

                    // The list is rebuilt from scratch. Each row whose IsDefault parses as true
                    // becomes the shown text, so with several defaults the last one wins.
                    this.SchemeName.Items.Clear();
                    foreach (DataRow dr in SchemeTable.Rows)
                    {
                        this.SchemeName.Items.Add(dr["SchemeName"].ToString());
                        // bool.Parse accepts only true or false text, in any case, and throws
                        // otherwise.
                        if (bool.Parse(dr["IsDefault"].ToString()))
                        {
                            this.SchemeName.Text = dr["SchemeName"].ToString();
                            this.IsDefault.Checked = true;
                            this.sDefaultSchemeName = this.SchemeName.Text;
                        }
                    }
                }
                else
                    MessageWindow.Show(ReturnDataSet.Tables[0].Rows[0]["Message"].ToString(),
                        StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            else
            {
                SubmitDataClass SubmitData = new SubmitDataClass();
                SubmitData.sender = this;
                SubmitData.DataSet = DataSet_SelectName;
                this.OnSubmitData(SubmitData);
                ReturnDataSet = SubmitData.ReturnDataSet;

                DataTable SchemeTable = ReturnDataSet.Tables["SchemeTable"];

                this.SchemeName.Items.Clear();
                foreach (DataRow SchemeRow in SchemeTable.Rows)
                {
                    this.SchemeName.Items.Add(SchemeRow["SchemeName"].ToString());
                    if (bool.Parse(SchemeRow["IsDefault"].ToString()))
                    {
                        this.SchemeName.Text = SchemeRow["SchemeName"].ToString();
                        this.IsDefault.Checked = true;
                        this.sDefaultSchemeName = this.SchemeName.Text;
                    }
                }
            }
        }

        /// <summary>
        /// Loads the scheme named in SchemeName into the controls; an empty name only clears the
        /// default box.
        /// </summary>
        private void QueryScheme_Select()
        {
            if (this.SchemeName.Text.Trim() == string.Empty)
                this.IsDefault.Checked = false;
            else
            {
                // The default box mirrors whether the chosen name is the remembered default.
                if (this.SchemeName.Text.Trim() == this.sDefaultSchemeName)
                    this.IsDefault.Checked = true;
                else
                    this.IsDefault.Checked = false;

                // The request carries style code, scheme name and user code as Name/Value rows
                // under the operation QueryScheme_Select.
                DataSet DataSet_Select = new Common.AccessDataSet().CreatInDataSet("QueryScheme_Select");

                DataTable Dt = new System.Data.DataTable("QueryCondition");
                Dt.Columns.Add("Name");
                Dt.Columns.Add("Value");

                //外观编码:
                DataRow Dr = Dt.NewRow();
                Dr["Name"] = "GroupInputCode";
                Dr["Value"] = this.InputControlsStylesCode;
                Dt.Rows.Add(Dr);
                //方案名称:
                Dr = Dt.NewRow();
                Dr["Name"] = "SchemeName";
                Dr["Value"] = this.SchemeName.Text.Trim();
                Dt.Rows.Add(Dr);
                //用户编码:
                Dr = Dt.NewRow();
                Dr["Name"] = "UserCode";
                Dr["Value"] = StaticVariable.OperationUserCode;
                Dt.Rows.Add(Dr);
                DataSet_Select.Tables.Add(Dt);

                DataSet ReturnDataSet = null;

                if (this.OnSubmitData == null)
                {
                    if (StaticVariable.sZENLEREXWebService.Execute(DataSet_Select, out ReturnDataSet))
                    {
                        DataTable SchemeTable = ReturnDataSet.Tables["SchemeTable"];
                        // When no scheme is stored under that name, the controls are left
                        // untouched.
                        if (SchemeTable.Rows.Count == 0)
                            return;

                        // Reverses the save: the Base64 text becomes the XML bytes that were
                        // written with schema.
                        MemoryStream Stream = new MemoryStream(Convert.FromBase64String(SchemeTable.Rows[0]["SchemeFile"].ToString()));
                        DataSet Ds = new DataSet();

                        // DTD processing is prohibited while the stored XML is read.
                        Ds.ReadXml(XmlReader.Create(Stream, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit }));

                        this.LogInfo = Ds;

                        //按行数据绑定
                        CommonProcess RowData = new CommonProcess();
                        // Same restore sequence as Load: bind the decoded DataSet as the
                        // QueryCondition source, mark the form as a query condition form, then
                        // resume the controls.
                        RowData.BrowseRowData(this, "QueryCondition", Ds);
                        RowData.QueryConditionForm = true;
                        //数据绑定
                        RowData.InputControlResume(this);
                    }
                    else
                        MessageWindow.Show(ReturnDataSet.Tables[0].Rows[0]["Message"].ToString(), StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                else
                {
                    SubmitDataClass SubmitData = new SubmitDataClass();
                    SubmitData.sender = this;
                    SubmitData.DataSet = DataSet_Select;
                    this.OnSubmitData(SubmitData);
                    ReturnDataSet = SubmitData.ReturnDataSet;
                    
                    // The handler's reply must contain a SchemeTable, read the same way as the web
                    // service reply.
                    DataTable SchemeTable = ReturnDataSet.Tables["SchemeTable"];
                    if (SchemeTable.Rows.Count == 0)
                            return;

                    MemoryStream Stream = new MemoryStream(Convert.FromBase64String(SchemeTable.Rows[0]["SchemeFile"].ToString()));
                    DataSet Ds = new DataSet();

                    Ds.ReadXml(XmlReader.Create(Stream, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit }));

                    this.LogInfo = Ds;

                    //按行数据绑定
                    CommonProcess RowData = new CommonProcess();
                    RowData.BrowseRowData(this, "QueryCondition", Ds);
                    RowData.QueryConditionForm = true;
                    //数据绑定
                    RowData.InputControlResume(this);
                }
            }
        }

        private void SetupSchemeButton_Click(object sender, System.EventArgs e)
        {
            // Opens the scheme management form for the same style code and waits for it to close,
            // then reloads the names so the combo reflects any changes made there.
            FrmQueryScheme FrmQueryScheme = new FrmQueryScheme();
            FrmQueryScheme.InputControlsStylesCode = this.InputControlsStylesCode;
            FrmQueryScheme.ShowDialog();
            this.QueryScheme_SelectName();
        }

        #endregion

        #endregion
        #endregion
    }


}
