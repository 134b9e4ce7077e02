using System;
using System.Windows.Forms;

namespace ZENLEREX.Win.Frm
{
    public class FrmBillDataSourceConsult : FrmBaseInput
    {
        /// <summary>
        /// 设计器变量
        /// </summary>
        private System.Windows.Forms.GroupBox QueryConditionGroupBox;
        public ZENLEREX.Win.UserControl.XPButton AllSelectButton;
        public ZENLEREX.Win.UserControl.XPButton AllClearButton;
        public ZENLEREX.Win.UserControl.XPButton OkButton;
        public ZENLEREX.Win.UserControl.XPButton CancelOperationButton;
        private ZENLEREX.Win.UserControl.XPButton DefaultButton;
        public ZENLEREX.Win.UserControl.XPButton QueryButton;
        private System.Data.DataTable dtSelected;
        private System.Data.DataTable dtAdded;
        
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.Container components = null;

        public FrmBillDataSourceConsult()
        {
            InitializeComponent();
        }
        
        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if( disposing )
            {
                if(components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

		#region Windows 窗体设计器生成的代码
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
            this.QueryConditionGroupBox = new System.Windows.Forms.GroupBox();
            this.QueryButton = new ZENLEREX.Win.UserControl.XPButton();
            this.DefaultButton = new ZENLEREX.Win.UserControl.XPButton();
            this.AllSelectButton = new ZENLEREX.Win.UserControl.XPButton();
            this.CancelOperationButton = new ZENLEREX.Win.UserControl.XPButton();
            this.OkButton = new ZENLEREX.Win.UserControl.XPButton();
            this.AllClearButton = new ZENLEREX.Win.UserControl.XPButton();
            this.QueryConditionGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // QueryConditionGroupBox
            // 
            this.QueryConditionGroupBox.Controls.Add(this.QueryButton);
            this.QueryConditionGroupBox.Controls.Add(this.DefaultButton);
            this.QueryConditionGroupBox.Location = new System.Drawing.Point(0, 0);
            this.QueryConditionGroupBox.Name = "QueryConditionGroupBox";
            this.QueryConditionGroupBox.Size = new System.Drawing.Size(592, 72);
            this.QueryConditionGroupBox.TabIndex = 0;
            this.QueryConditionGroupBox.TabStop = false;
            this.QueryConditionGroupBox.Text = "查询条件";
            // 
            // QueryButton
            // 
            this.QueryButton.BtnShape = ZENLEREX.Win.UserControl.emunType.BtnShape.Rectangle;
            this.QueryButton.BtnStyle = ZENLEREX.Win.UserControl.emunType.XPStyle.Summer;
            this.QueryButton.Location = new System.Drawing.Point(504, 40);
            this.QueryButton.Name = "QueryButton";
            this.QueryButton.OperationState = 0;
            this.QueryButton.Size = new System.Drawing.Size(77, 23);
            this.QueryButton.StateAdd = false;
            this.QueryButton.StateBrowse = false;
            this.QueryButton.StateUpdate = false;
            this.QueryButton.TabIndex = 7;
            this.QueryButton.Text = "查询(&Q)";
            this.QueryButton.Click += new System.EventHandler(this.QueryButton_Click);
            // 
            // DefaultButton
            // 
            this.DefaultButton.BtnShape = ZENLEREX.Win.UserControl.emunType.BtnShape.Rectangle;
            this.DefaultButton.BtnStyle = ZENLEREX.Win.UserControl.emunType.XPStyle.Summer;
            this.DefaultButton.Location = new System.Drawing.Point(504, 16);
            this.DefaultButton.Name = "DefaultButton";
            this.DefaultButton.OperationState = 0;
            this.DefaultButton.Size = new System.Drawing.Size(77, 23);
            this.DefaultButton.StateAdd = false;
            this.DefaultButton.StateBrowse = false;
            this.DefaultButton.StateUpdate = false;
            this.DefaultButton.TabIndex = 6;
            this.DefaultButton.Text = "默认";
            this.DefaultButton.Click += new System.EventHandler(this.DefaultButton_Click);
            // 
            // AllSelectButton
            // 
            this.AllSelectButton.BtnShape = ZENLEREX.Win.UserControl.emunType.BtnShape.Rectangle;
            this.AllSelectButton.BtnStyle = ZENLEREX.Win.UserControl.emunType.XPStyle.Summer;
            this.AllSelectButton.Location = new System.Drawing.Point(16, 296);
            this.AllSelectButton.Name = "AllSelectButton";
            this.AllSelectButton.OperationState = 0;
            this.AllSelectButton.Size = new System.Drawing.Size(64, 23);
            this.AllSelectButton.StateAdd = false;
            this.AllSelectButton.StateBrowse = false;
            this.AllSelectButton.StateUpdate = false;
            this.AllSelectButton.TabIndex = 5;
            this.AllSelectButton.Text = "全选";
            this.AllSelectButton.Click += new System.EventHandler(this.AllSelectButton_Click);
            // 
            // CancelOperationButton
            // 
            this.CancelOperationButton.BtnShape = ZENLEREX.Win.UserControl.emunType.BtnShape.Rectangle;
            this.CancelOperationButton.BtnStyle = ZENLEREX.Win.UserControl.emunType.XPStyle.Summer;
            this.CancelOperationButton.Location = new System.Drawing.Point(496, 296);
            this.CancelOperationButton.Name = "CancelOperationButton";
            this.CancelOperationButton.OperationState = 0;
            this.CancelOperationButton.Size = new System.Drawing.Size(80, 23);
            this.CancelOperationButton.StateAdd = false;
            this.CancelOperationButton.StateBrowse = false;
            this.CancelOperationButton.StateUpdate = false;
            this.CancelOperationButton.TabIndex = 7;
            this.CancelOperationButton.Text = "取消(&C)";
            this.CancelOperationButton.Click += new System.EventHandler(this.CancelOperationButton_Click);
            // 
            // OkButton
            // 
            this.OkButton.BtnShape = ZENLEREX.Win.UserControl.emunType.BtnShape.Rectangle;
            this.OkButton.BtnStyle = ZENLEREX.Win.UserControl.emunType.XPStyle.Summer;
            this.OkButton.Location = new System.Drawing.Point(392, 296);
            this.OkButton.Name = "OkButton";
            this.OkButton.OperationState = 0;
            this.OkButton.Size = new System.Drawing.Size(80, 23);
            this.OkButton.StateAdd = false;
            this.OkButton.StateBrowse = false;
            this.OkButton.StateUpdate = false;
            this.OkButton.TabIndex = 8;
            this.OkButton.Text = "确定(&O)";
            this.OkButton.Click += new System.EventHandler(this.OkButton_Click);
            // 
            // AllClearButton
            // 
            this.AllClearButton.BtnShape = ZENLEREX.Win.UserControl.emunType.BtnShape.Rectangle;
            this.AllClearButton.BtnStyle = ZENLEREX.Win.UserControl.emunType.XPStyle.Summer;
            this.AllClearButton.Location = new System.Drawing.Point(104, 296);
            this.AllClearButton.Name = "AllClearButton";
            this.AllClearButton.OperationState = 0;
            this.AllClearButton.Size = new System.Drawing.Size(64, 23);
            this.AllClearButton.StateAdd = false;
            this.AllClearButton.StateBrowse = false;
            this.AllClearButton.StateUpdate = false;
            this.AllClearButton.TabIndex = 9;
            this.AllClearButton.Text = "全清";
            this.AllClearButton.Click += new System.EventHandler(this.AllClearButton_Click);
            // 
            // FrmBillDataSourceConsult
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(234)))), ((int)(((byte)(236)))), ((int)(((byte)(243)))));
            this.ClientSize = new System.Drawing.Size(592, 325);
            this.Controls.Add(this.AllClearButton);
            this.Controls.Add(this.OkButton);
            this.Controls.Add(this.CancelOperationButton);
            this.Controls.Add(this.AllSelectButton);
            this.Controls.Add(this.QueryConditionGroupBox);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmBillDataSourceConsult";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.StateExplain = false;
            this.Load += new System.EventHandler(this.FrmBillDataSourceConsult_Load);
            this.QueryConditionGroupBox.ResumeLayout(false);
            this.ResumeLayout(false);
        }
		#endregion


        private string _InputTextStylesCode=string.Empty;
        [System.ComponentModel.DescriptionAttribute("InputText外观编码"),System.ComponentModel.CategoryAttribute("新增")]
        public string InputTextStylesCode
        {
            get
            {
                return _InputTextStylesCode;
            }
            set
            {
                _InputTextStylesCode = value;
            }
        }
	
        private string _ServerQueryOperationObjectCode=string.Empty;
        [System.ComponentModel.DescriptionAttribute("Server端进行查询操作的对象代码"),System.ComponentModel.CategoryAttribute("新增")]
        public string ServerQueryOperationObjectCode
        {
            get
            {
                return _ServerQueryOperationObjectCode;
            }
            set
            {
                _ServerQueryOperationObjectCode = value;
            }
        }

	    private string _QueryReturnTableName=string.Empty;
        [System.ComponentModel.DescriptionAttribute("查询返回表名"),System.ComponentModel.CategoryAttribute("新增")]
        public string QueryReturnTableName
        {
            get
            {
                return _QueryReturnTableName;
            }
            set
            {
                _QueryReturnTableName = value;
            }
        }

        private string _GridName = "Grid";
        [System.ComponentModel.DescriptionAttribute("网格名称")]
        [System.ComponentModel.Category("新增")]
        public string GridName
        {
            get { return _GridName; }
            set { _GridName = value; }
        }

        private string _ConsignGridName = "ConsignGrid";
        [System.ComponentModel.DescriptionAttribute("关系网格名称")]
        [System.ComponentModel.Category("新增")]
        public string ConsignGridName
        {
            get { return _ConsignGridName; }
            set { _ConsignGridName = value; }
        }
        private string _SelectColumnName="Select";
        [System.ComponentModel.DescriptionAttribute("选定列名称"),System.ComponentModel.CategoryAttribute("新增")]
        public string SelectColumnName
        {
            get
            {
                return _SelectColumnName;
            }
            set
            {
                _SelectColumnName = value;
            }
        }

	    private System.Data.DataSet _SelectData=null;
        [System.ComponentModel.DescriptionAttribute("选定列名称"),System.ComponentModel.CategoryAttribute("新增")]
        public System.Data.DataSet SelectData
        {
            get
            {
                return _SelectData;
            }
            set
            {
                _SelectData = value;
            }
        }

        /// <summary> 
        /// State＝0：签收、质检、验收等
        /// State=1：业务关联
        /// </summary>
        public int QuoteMergeState = 0;
        private string sKey1Field = string.Empty;
        private string sKey2Field = string.Empty;
        private string sKey3Field = string.Empty;
        /// <summary>             新增报价单时判断业务关联的品牌必须一致
        /// 对指定的客户进行判断  如果相同则可以选择，，否则不能选择 
        /// 需要的参数：
        /// 1.选择对应的表的GridInput 
        /// 2.附加表
        /// 3.客户编码字段名
        /// </summary>
        /// newAdd  在公司内部报价单界面附加订单查询时新增
        /// <param name="_GridInput">主表已经加进去的网格</param>
        /// <param name="AddDataTable">企业报价附加业务关联订单表</param>
        /// <param name="sKey1ColumnName">4个参数分别为客户编码、商品编码、币种、合计</param>
        ///  <param name="sKey2ColumnName"></param>
        ///   <param name="sKey3ColumnName"></param>
        public void SetQuoteMergePara(ZENLEREX.Win.UserControl.GridInput _GridInput, System.Data.DataTable AddDataTable,string sKey1ColumnName,string sKey2ColumnName,string sKey3ColumnName)
        {
            if (_GridInput == null || sKey1ColumnName == "")
            {
                ZENLEREX.Win.Common.MessageWindow.Show("输入参数不正确", ZENLEREX.Win.Common.StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
            else
            {
                QuoteMergeState = 1;
                dtSelected = _GridInput.GridDataSource;
                dtAdded = AddDataTable;
                sKey1Field = sKey1ColumnName;
                sKey2Field = sKey2ColumnName;
                sKey3Field = sKey3ColumnName;
            }
        }
       /// <summary>
       /// 查找指定的控件
       /// </summary>
       /// <param name="ControlName">控件名称，</param>
       /// <returns>控件的引用</returns>
        public System.Windows.Forms.Control FindControl(string ControlName)
        {
            return ZENLEREX.Win.Common.CommonFunction.FindControl(this, ControlName);
        }

        public void AllSelect()
        {
            ZENLEREX.Win.UserControl.GridInput GridInput1 = (ZENLEREX.Win.UserControl.GridInput)this.FindControl(this.GridName);
            int TotalRow = GridInput1.Rows.Count;
            int FixedRow = GridInput1.Rows.Fixed;

            for (int i = FixedRow; i < TotalRow; i++)
            {
                if(!(GridInput1.Rows[i].AllowEditing))
                {
                    //第一行为新增行	
                    return;
                }
                GridInput1[i, this.SelectColumnName] = true;
            }
        }

        public void AllClear()
        {
            ZENLEREX.Win.UserControl.GridInput GridInput1 = (ZENLEREX.Win.UserControl.GridInput)this.FindControl(this.GridName);
            int TotalRow = GridInput1.Rows.Count;
            int FixedRow = GridInput1.Rows.Fixed;

            for (int i = FixedRow; i < TotalRow; i++)
            {
                if (!(GridInput1.Rows[i].AllowEditing))
                {
                    //第一行为新增行	
                    return;
                }
                GridInput1[i, this.SelectColumnName] = false;
            }
        }

        private void QueryOperation(string ObjectCode,System.Data.DataTable QueryCondition)
		{
			ZENLEREX.Win.Common.AccessDataSet Cds=new ZENLEREX.Win.Common.AccessDataSet();
			System.Data.DataSet Ds=Cds.CreatInDataSet(ObjectCode);
            if (QueryCondition != null)
            {
				Ds.Tables.Add(QueryCondition);
            }

            System.Data.DataSet ReturnDataSet=new System.Data.DataSet();
			if(ZENLEREX.Win.Common.StaticVariable.sZENLEREXWebService.Execute(Ds,out ReturnDataSet))
			{
                System.Data.DataTable dt = ReturnDataSet.Tables[this.QueryReturnTableName];
                ZENLEREX.Win.UserControl.GridInput grid = (ZENLEREX.Win.UserControl.GridInput)this.FindControl(GridName);
                grid.SelectColumnName = this.SelectColumnName;
                grid.ShowSelectColumn = true;

                //根据所选定公司表中的关键字字段，将查到的数据进行筛选，相同的选中。
                if (dtSelected != null && dtSelected.Rows.Count > 0 && dt.Rows.Count > 0)
                {
                    string Key1Field = "";
                    string Key2Field = "";
                    string Key3Field = "";
                    string Key3Value = "";
                    string fldName = "";
                    fldName = grid.Colmns[SelectColumnName].FieldsName;
                    if (dt.Columns[fldName] == null)
                    {
                        dt.Columns.Add(fldName, Type.GetType("System.Boolean"));            
                        for (int i = 0; i < dt.Rows.Count; i++)  dt.Rows[i][fldName] = false;
                    }

                    //查询条件，一定要和BinSelect中对应dtSelected数据源的列名对应
                    //查找已经选中的客户
                    for (int i = 0; i < dtSelected.Rows.Count; i++)
                    {
                        Key1Field = dtSelected.Rows[i][this.sKey1Field].ToString().Trim();
                        Key3Value = this.sKey1Field + " = '" + Key1Field.Replace("'", "''") + "'";
                        if (this.sKey2Field != string.Empty && dtSelected.Columns[this.sKey2Field] != null)
                        {
                            Key2Field = dtSelected.Rows[i][this.sKey2Field].ToString().Trim();
                            Key3Value = Key3Value + " AND " + this.sKey2Field + " = '" + Key2Field.Replace("'", "''") + "'";
                        }
                        if (this.sKey3Field != string.Empty && dtSelected.Columns[this.sKey3Field] != null)
                        {
                            Key3Field = dtSelected.Rows[i][this.sKey3Field].ToString().Trim();
                            Key3Value = Key3Value + " AND " + this.sKey3Field + " = '" + Key3Field.Replace("'", "''") + "'";
                        }

                        System.Data.DataRow[] drs = dt.Select(Key3Value);
                        if (drs.Length > 0)
                        {
                            drs[0][fldName] = true;
                        }
                    }
                }

                grid.GridDataSource = dt;
			}
			else
			{
				ZENLEREX.Win.Common.MessageWindow.Show(ReturnDataSet.Tables["Exception"].Rows[0]["Message"].ToString().Trim() ,ZENLEREX.Win.Common.StaticVariable.MessageBoxTitle,MessageBoxButtons.OK,MessageBoxIcon.Stop);
			}

			//如果外面传来了一个查询条件的话，要将其移除
			if(QueryCondition!=null)
			{
				Ds.Tables.Remove(QueryCondition);
			}
		}

		/// <summary>
        /// 初始化查询条件下拉框,对于选择项的Code与Name不同时，设置查询条件参照功能
        /// 对于查询条件录入时的改变都由控件自己维护
        /// 由其他控件赋值的操作由实际实现赋值的控件调用各自的AfterLevel来实现
		/// </summary>
        private void FrmBillDataSourceConsult_Load(object sender, System.EventArgs e)
        {
            //初始化标准输入控件的参照及其他一些赋值
            this.CommonlyInputInitialize(this.InputTextStylesCode, 0);

			CommonProcess CommonProcess1=new CommonProcess();

			//将查询条件控件清除
			CommonProcess1.InputControlResume(QueryConditionGroupBox);
            LoadLog();
        }

      
		/// <summary>
		/// 处理默认按钮的事件，清除查询条件
		/// </summary>
		private void DefaultButton_Click(object sender, System.EventArgs e)
		{
			CommonProcess CommonProcess1=new CommonProcess();

			//将查询条件控件清除
			CommonProcess1.InputControlResume(QueryConditionGroupBox);
		}

		/// <summary>
		/// 处理查询按钮的事件
		/// 执行查询条件检查->产生查询条件->查询返回数据源->制作Grid控件->退出
		/// </summary>
		private void QueryButton_Click(object sender, System.EventArgs e)
		{
            this.QueryButton.Focus();
			CommonProcess CommonProcess1=new CommonProcess();
			if(!CommonProcess1.DataValidity(QueryConditionGroupBox))
			{
				return;
			}
			System.Data.DataSet ds=CommonProcess1.CreateQueryCondition(QueryConditionGroupBox);
            System.Data.DataTable QueryCondition = ds.Tables["QueryCondition"];
			ds.Tables.Remove(QueryCondition);
           
			QueryOperation(this.ServerQueryOperationObjectCode,QueryCondition);

			this.SaveLog();
		}

        private void CancelOperationButton_Click(object sender, System.EventArgs e)
		{
            this.Close();
		}

        private void AllSelectButton_Click(object sender, System.EventArgs e)
		{
            this.AllSelect();
		}

        private void AllClearButton_Click(object sender, System.EventArgs e)
		{
			this.AllClear();
		}
        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
        }


        private void SaveLog()
        {
            try
            {
                System.IO.DirectoryInfo LogDir = new System.IO.DirectoryInfo(".\\RunLog");
                if (!LogDir.Exists)
                {
                    LogDir.Create();
                }

                CommonProcess CommonProcess1 = new CommonProcess();
                CommonProcess1.CreateQueryConditionType = 1;
                System.Data.DataSet ds = CommonProcess1.CreateQueryCondition(this.QueryConditionGroupBox);
                ds.WriteXml(LogDir.ToString() + "\\" + this.InputTextStylesCode + ".QC");
            }
            catch 
            {
            }
        }

        private void LoadLog()
        {
            CommonProcess CommonProcess1 = new CommonProcess();
            try
            {
                System.IO.DirectoryInfo aDir = new System.IO.DirectoryInfo(".\\RunLog");

                System.Data.DataSet ds1 = new System.Data.DataSet();
                System.Xml.XmlReaderSettings ReaderSettings = new System.Xml.XmlReaderSettings();
                ReaderSettings.DtdProcessing = System.Xml.DtdProcessing.Prohibit;
                ReaderSettings.XmlResolver = null;
                using (System.IO.FileStream LogStream = new System.IO.FileStream(aDir.ToString() + "\\" + this.InputTextStylesCode + ".QC", System.IO.FileMode.Open, System.IO.FileAccess.Read))
                using (System.Xml.XmlReader LogReader = System.Xml.XmlReader.Create(LogStream, ReaderSettings))
                {
                    ds1.ReadXml(LogReader);
                }
                if (ds1.Tables.Count == 0)
                {
                    return;
                }

                CommonProcess1.BrowseRowData(QueryConditionGroupBox, "QueryCondition", ds1);
            }
            catch{}
        }



        private void OkButton_Click(object sender, System.EventArgs e)
        {
            try
            {
                if (this.QuoteMergeState != 0)
                {
                    this.QuoteMergeState = 1;
                    ZENLEREX.Win.UserControl.GridInput grid = (ZENLEREX.Win.UserControl.GridInput)this.FindControl(this.GridName);
                    System.Data.DataTable dt = grid.GridDataSource;
                    if (dt.Rows.Count <= 0)
                        return;
                    string fldName = "";
                    string key1value = "";
                    string key2value = "";                    
                    for (int i = 1; i < grid.Cols.Count; i++)
                    {
                        if (grid.Colmns[grid.Cols[i].Name].RepeatValidity)
                        {
                            fldName = grid.Colmns[grid.Cols[i].Name].FieldsName;

                            if (dtSelected != null && dtSelected.Rows.Count > 0 && dtAdded != null && dtAdded.Rows.Count > 0 && dtAdded.Columns[fldName] != null && dtAdded.Rows[0][fldName] != null)
                                key1value = dtAdded.Rows[0][fldName].ToString().Trim();
                            else if (dt.Rows[0][fldName] != null)
                                key1value = dt.Rows[0][fldName].ToString().Trim();
                            else key1value = "";

                            for (int ii = 0; ii < dt.Rows.Count; ii++)
                            {
                                if (dt.Rows[ii][fldName] != null)
                                    key2value = dt.Rows[ii][fldName].ToString().Trim();
                                else key2value = "";

                                if (key1value != key2value)// 判断两个表中的是否相同
                                {
                                    ZENLEREX.Win.Common.MessageWindow.Show("\"" + grid.Cols[i].Caption + "\"不相同,不能选择！  ", ZENLEREX.Win.Common.StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                                    this.QuoteMergeState = 2;
                                    return;
                                }                                                   
                            }
                        } 
                    }
                }
            }
            catch(Exception err)
            {
                ZENLEREX.Win.Common.MessageWindow.Show(err.Message, ZENLEREX.Win.Common.StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
        }
	}
}
