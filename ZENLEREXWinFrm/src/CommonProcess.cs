using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using System.IO;
using C1.Win.C1FlexGrid ;
using Crownwood.Magic.Controls;
using System.Drawing;

using ZENLEREX.Win.Common ;
using ZENLEREX.Win.Reporting.Basics ;
using ZENLEREX.Win.Reporting.Export ;
using ZENLEREX.Win.UserControl ;
using TabControl = Crownwood.Magic.Controls.TabControl;
using TabPage = Crownwood.Magic.Controls.TabPage;
using PrintPreviewDialog = ZENLEREX.Win.Reporting.Export.PrintPreviewDialog;


namespace ZENLEREX.Win.Frm
{
	/// <summary>电算化通用处理
	/// 
	/// </summary>
	public class CommonProcess
    {
        // 通用通用窗体
        private Control FormControl;
        // 过程的输入控件
        private MyInputText typeMyInputText;
        // 过程的单选按钮组控件
        private GroupRadioButton typeGroupRadioButton;
        // 过程的复选按钮组控件
        private InputCheckBox typeInputCheckBox;
        // 过程的表格输入控件
        private GridInput typeGridInput;
        // 过程的下拉复选框
        private InputComboBox typeInputComboBox;
        // 标签控件
        private HLabel typeHLabel;
        // 数字输入控件
        private HNumericUpDown typeHNumericUpDown ;
        /// <summary>
        /// Like the other type* fields, this holds a freshly created sample at the start of a walk
        /// and is then overwritten with each matching control the walk reaches. After a walk it
        /// therefore refers to a live control on the form rather than a sample. Only
        /// InputControlResume uses this one, to send tab controls back to their first page.
        /// </summary>
        private Crownwood.Magic.Controls.TabControl typeTabControl ;

        // 特殊构建
        public bool bDesign = false;

        // 哈希表，取数使用
        private Hashtable htGetData;
        // 哈希表，取数编码使用
        private Hashtable htGetDataCode;
        /// <summary>
        /// Holds the next free key for htGetData and htGetDataCode. GetData resets it to 0 along
        /// with both tables, and each collected value raises it by one, so after a walk it equals
        /// the number of header values gathered. For example, two text boxes and one checkbox
        /// flagged ReturnData leave it at 3, with keys 0, 1 and 2 used in both tables.
        /// </summary>
        private int htGetDataIndex = 0;

        #region MyInputText委托和事件
        //MyInputText事件
        [Description("MyInputText控件KeyDown事件"), Category("新增")]
        public event KeyEventHandler InputTextKeyDown;
        /// <summary>
        /// Raised with the text box as sender whenever one of the text boxes created in
        /// InputControlInitializeList fires TextBoxKeyPress, through myInputText_TextBoxKeyPress.
        /// </summary>
        [Description("MyInputText控件KeyDown事件"), Category("新增")]
        public event KeyPressEventHandler InputTextKeyPress;
        /// <summary>
        /// Every text box created here wires both its help button click and its BeforeShowConsult
        /// notice, and each reaches subscribers through its own event here.
        /// </summary>
        [Description("MyInputText控件HelpButtonClick事件"), Category("新增")]
        public event EventHandler InputTextHelpButtonClick;
        [Description("MyInputText控件TextChangedLeave事件"), Category("新增")]
        public event EventHandler InputTextTextChangedLeave;
        [Description("MyInputText控件BeforeShowConsult事件"), Category("新增")]
        public event EventHandler InputTextBeforeShowConsult;
        [Description("MyInputText控件BeforeValidityCheck事件"), Category("新增")]
        public event EventHandler InputTextBeforeValidityCheck;
        [Description("InputCheckBox控件InputCheckBoxCheckedChanged事件"), Category("新增")]
        public event EventHandler InputCheckBoxCheckedChanged;
        /// <summary>
        /// Raised for each MyRadioButton that is placed in a group, with the option as sender, not
        /// the group.
        /// </summary>
        [Description("MyRadioButton控件RadioButtonCheckedChanged事件"), Category("新增")]
        public event EventHandler RadioButtonCheckedChanged;
        /// <summary>
        /// Grid events are forwarded from every GridInput that InputControlInitializeList wires,
        /// whether the grid was created there or found on the form. The sender tells subscribers
        /// which grid raised them.
        /// </summary>
        [Description("GridInput控件RowEditChange事件"), Category("新增")]
        public event GridInput.RowChangeEventHandler InputGridRowEditChange;
        [Description("GridInput控件CellEditChange事件"), Category("新增")]
        public event GridInput.RowChangeEventHandler InputGridCellEditChange;
        [Description("GridInput控件BeforeCellShowConsult事件"), Category("新增")]
        public event GridInput.CellEditEventHandler InputGridBeforeCellShowConsult;
        [Description("GridInput控件BeforeCellValidityCheck事件"), Category("新增")]
        public event GridInput.CellEditEventHandler InputGridBeforeCellValidityCheck;
        [Description("GridInput控件RowColChange事件"), Category("新增")]
        public event EventHandler InputGridRowColChange;
        [Description("GridInput控件AfterEdit事件"), Category("新增")]
        public event C1.Win.C1FlexGrid.RowColEventHandler InputGridAfterEdit;
        [Description("GridInput控件AfterRowColChange 事件"), Category("新增")]
        public event C1.Win.C1FlexGrid.RangeEventHandler InputGridAfterRowColChange;
        [Description("GridInput控件BeforeRowColChange 事件"), Category("新增")]
        public event C1.Win.C1FlexGrid.RangeEventHandler InputGridBeforeRowColChange;
        [Description("删除行之前产生"), Category("新增")]
        public event GridInput.RowEventHandler InputGridBeforeDeleteRow;
        [Description("插入行之前产生"), Category("新增")]
        public event GridInput.RowEventHandler InputGridBeforeInsertRow;
        /// <summary>
        /// Reached only from buttons that InputControlInitializeList creates. Buttons already on
        /// the form and found by name keep their own Click handlers and are not wired to this
        /// event.
        /// </summary>
        [Description("Button控件Click事件"), Category("新增")]
        public event EventHandler ButtonClick;
        [Description("InputComboBox控件SelectedIndexChange事件"), Category("新增")]
        public event EventHandler InputComboBoxSelectedIndexChanged;
        /// <summary>
        /// Raised by the text boxes, checkboxes, radio groups, grids and runtime combos built here.
        /// Labels, buttons, spinners, date pickers and picture boxes are not wired to it.
        /// </summary>
        [Description("输入控件Enter事件"), Category("新增")]
        public event EventHandler InputItemEnter;
        [Description("输入控件Leave事件"), Category("新增")]
        public event EventHandler InputItemLeave;
        #endregion

        #region 属性

        /// <summary>引用数据操作
        /// 
        /// </summary>
        [Description("引用数据操作"), Category("新增")]
        public bool ReferenceDataOperation
        {
            // When true, BrowseData reads each control's ReferenceFieldName column in place of
            // FieldName, and BrowseRowData looks rows up by ReferenceFieldName in place of the
            // control name. Grids get the same flag before their table is loaded, so the flag must
            // be set before calling either browse method.
            get { return bReferenceDataOperation; }
            set { bReferenceDataOperation = value; }
        }

        /// <summary>引用数据操作状态
        /// 
        /// </summary>
        private bool bReferenceDataOperation = false;

        /// <summary>复制操作
        /// 
        /// </summary>
        [Description("复制操作"), Category("新增")]
        public bool CopyOperation
        {
            // During BrowseData, only controls flagged CopyData receive values while this is true,
            // and every grid receives the flag before its table is set. BrowseRowData does not
            // pass this flag on to grids.
            get { return bCopyOperation; }
            set { bCopyOperation = value; }
        }

        /// <summary>复制操作状态
        /// 
        /// </summary>
        private bool bCopyOperation = false;

        /// <summary>打印状态
        /// 
        /// </summary>
        private bool bPrint = false;

        /// <summary>输入控件所用样式
        /// 
        /// </summary>
        public DataSet StylesData
        {
            // InputControlInitialize stores the caller's styles set here. Runtime combos look up
            // their item table in it as ItemID followed by "data", and when it is null no combo
            // receives items from it, though a period list is then also not built.
            get { return _StylesData;}
            set { _StylesData = value; }
        }
        
        /// <summary>输入控件所用样式
        /// 
        /// </summary>
        private DataSet _StylesData = null;

        /// <summary>GroupBox输入类型：1、2、3
        /// 
        /// </summary>
        public int GroupInputType
        {
            // Only the value 3 is tested. It stops labels from being forced to a Top anchor before
            // their anchor code applies, and it makes grids built here fill their parent. Any
            // other value, including the default 0, gives the ordinary anchored layout.
            get { return _GroupInputType;}
            set { _GroupInputType = value; }
        }

        /// <summary>GroupBox输入类型状态：1、2、3
        /// 
        /// </summary>
        private int _GroupInputType = 0;
        
        /// <summary>查询条件生成类型
		/// 0:本操作查询，正常状态GraidInput//
		/// 1:引用数据，需要跨账套GraidQuery或单个查询//
		/// 2:跨账套的汇总
		/// </summary>
        public int CreateQueryConditionType
        {
            // Read by CreateQueryCondition. In mode 0 only controls flagged ReturnData are
            // reported, and year-and-period combos are split into two rows. Modes 1 and 2 report
            // every text box, spinner, combo, checkbox and radio group. Mode 2 also reports
            // display text instead of stored values for combos and radio groups.
            get { return _CreateQueryConditionType; }
            set { _CreateQueryConditionType = value; }
        }

        private int _CreateQueryConditionType = 0;

        /// <summary>窗体TabIndex   
        /// 
        /// </summary>
        private int _TabIndex = 0;
        /// <summary>窗体TabIndex
        /// 
        /// </summary>
        public int TabIndex
        {
            // Acts as a running counter that InputControlInitializeList hands out to visible
            // editable text boxes, every checkbox and every created button, adding one each time.
            // It is never reset by this class, so a caller that builds a second form with the same
            // instance should set it back to the wanted start value first.
            get { return _TabIndex;}
            set { _TabIndex = value; }
        }
        
        /// <summary>打印
        /// 
        /// </summary>
        public bool Print
        {
            // While true, GetData collects every input whether or not ReturnData is set, also
            // reads visible labels, and takes display text for combos and radio groups. The print
            // methods raise and lower this flag around their own header read when PrintDataSource
            // is null, and they leave it false afterwards whatever it was before.
            get { return bPrint;}
            set { bPrint = value; }
        }
        
        /// <summary>表体表格
        /// 
        /// </summary>
        public GridInput BillGridInput
        {
            // GetMergeDataColumn reads merged values from this grid. While it is unset, every
            // ReferenceMerge text box reads as empty during a data read in GetData and is blanked
            // on screen, because GetData writes the merged result back into the box.
            get { return _BillGridInput;}
            set{_BillGridInput = value;}
        }
        private GridInput _BillGridInput = null;

        /// <summary>查询条件窗体
        /// 
        /// </summary>
        [Description("查询条件窗体"), Category("新增")]
        public bool QueryConditionForm
        {
            // When set, InputControlResume resets only text boxes and combos flagged
            // ShowDefaultValue. Containers are not entered in that mode, so only such controls
            // that are direct children of the control passed in are reset.
            get { return bQueryConditionForm; }
            set { bQueryConditionForm = value; }
        }

        /// <summary>查询条件窗体状态
        /// 
        /// </summary>
        private bool bQueryConditionForm = false;

        /// <summary>打印数据源
        /// 
        /// </summary>
        [Description("查询条件窗体"), Category("新增")]
        public DataSet PrintDataSource
        {
            // When this is non-null, both print paths hand it to the document as it is and skip
            // reading the form, so it must already hold the header table the template expects.
            get { return _PrintDataSource; }
            set { _PrintDataSource = value; }
        }

        /// <summary>打印数据源
        /// 
        /// </summary>
        private DataSet _PrintDataSource = null;

        /// <summary>引用整合
        /// 
        /// </summary>
        public bool QuoteMerge
        {
            // Read only by the ReferenceMerge branch of BrowseData. When true, values from the
            // main table are added to what the text box already shows instead of replacing it,
            // which lets repeated browses build up one comma list.
            get { return _QuoteMerge; }
            set { _QuoteMerge = value; }
        }

        /// <summary>引用整合
        /// 
        /// </summary>
        private bool _QuoteMerge = false;

        #endregion

        /// <summary>
        /// CommonProcess
        /// </summary>
        public CommonProcess()
		{
        }

        #region 整合数据,表格栏位
        /// <summary>整合数据,表格栏位
		/// 
		/// </summary>
        private string GetMergeDataColumn(string sDataColumnName, string sPristineText)
        {
            // Without a bill grid the merged value is empty.
            if (BillGridInput == null)
                return string.Empty;
            // An empty field name also gives an empty result rather than the caller's text. A
            // merged text box with no FieldName is therefore blanked when GetData writes the
            // result back.
            if (sDataColumnName == string.Empty)
                return string.Empty;
			
            // Zero serves as the not-found marker. This works because the search below starts at
            // column 1, so a match can never leave iColumn at 0.
            int iColumn = 0;
            int iColumnCount = BillGridInput.Cols.Count;
            // Column 0 is skipped. The search looks for the first column bound to the given field.
            for (int k = 1; k < iColumnCount; k++)
                if (BillGridInput.Colmns[BillGridInput.Cols[k].Name].FieldsName == sDataColumnName)
                {
                    iColumn = k;
                    break;
                }
            // When no column is bound to the field, the caller's text is returned unchanged.
            if (iColumn == 0)
                return sPristineText;
			
            // Rows are read from the first non-fixed row downward, and new values are appended as
            // they are met. The returned list therefore follows grid order rather than sorted
            // order.
            int iRows = BillGridInput.Rows.Count;
            int iFixedRow = BillGridInput.Rows.Fixed;
            string s = string.Empty;
            for (int i = iFixedRow; i < iRows; i++)
            {
                // Collection stops at the first read-only row, so rows below it are never merged,
                // including editable rows further down.
                if (!BillGridInput.Rows[i].AllowEditing)
                {
                    break;
                }

                // Null cells are skipped here, and cells whose text is empty are skipped just
                // below, so blank rows add nothing and no empty entry or stray comma appears in
                // the list.
                if (BillGridInput[i, iColumn] != null)
                {
                    string s1 = BillGridInput[i, iColumn].ToString();
                    if (s1 != string.Empty)
                        if (CommonFunction.GetStringValue(s1, s, ',') == string.Empty)
                        {
                            // The first accepted value starts the list without a leading comma,
                            // and each later accepted value follows a comma, so accepted values X
                            // and then Y give "X,Y".
                            if (s != string.Empty)
                                s = s + ',' + s1;
                            else s = s1;
                        }
                }
            }

            // The result is empty when the bound column has no non-empty cell above the first
            // read-only row. GetData then writes that empty string into the text box.
            return s;
        }
        #endregion

        #region 创建会计期间
        /// <summary>创建会计期间
		/// 
		/// </summary>
        private DataTable CreatePeriodTable(bool bInsertEmptyRow)
        {
            // The period list has Name and Value columns. It holds twelve entries for the year of
            // StaticVariable.NewDateTime, in the form year.MM with a two-digit month such as ".01"
            // or ".12".
            DataTable dt = new DataTable("PeriodTable");
            dt.Columns.Add("Name");
            dt.Columns.Add("Value");
            // The optional leading empty row lets the combo show no period.
            if (bInsertEmptyRow)
            {
                DataRow dr1 = dt.NewRow();
                // Both cells of this first row are left without a value, so the combo shows a
                // blank entry above the twelve periods.
                dr1["Name"] = null;
                dr1["Value"] = null;
                dt.Rows.Add(dr1);
            }
            // The year comes from StaticVariable.NewDateTime, which must hold a DateTime for this
            // cast to succeed. Every entry uses that one year, so the list never reaches into a
            // neighbouring year.
            string yValue = ((DateTime)StaticVariable.NewDateTime).Year.ToString();
            for (int i = 1; i <= 12; i++)
            {
                string p = i.ToString();
                // Single-digit months get a leading zero so every entry has the same layout. For
                // example, month 3 becomes "03" rather than "3", which keeps the month at a fixed
                // position after the dot.
                if (p.Length == 1) p = "0" + p;
                DataRow dr = dt.NewRow();
                // Name and Value get the same text, so the combo shows exactly what it stores.
                // CreateQueryCondition later cuts this stored value into a year, from the first
                // four characters, and a period, from characters 5 and 6.
                dr["Name"] = yValue + "." + p;
                dr["Value"] =yValue+"."+ p;
                dt.Rows.Add(dr);
            }
            return dt;
        }
        #endregion 

        #region 创建输入控件

        #region 创建输入控件
        /// <summary>创建输入控件
		/// 
		/// </summary>
        public void InputControlInitialize(Control obj, DataTable TextData, int OperationState, DataSet OutDataSet)
        {
            // The styles set is kept for combos that look up their item tables as ItemID + "data".
            // Rows are built in table order, so a parent must come before its children.
            StylesData = OutDataSet;
            FormControl = obj;
            for (int i = 0; i < TextData.Rows.Count; i++)
            {
                DataRow dr = TextData.Rows[i];
                // Each row is handled on its own with the same operation state, and nothing here
                // catches errors. A parse failure in one row ends the whole build, and the
                // controls already made stay on the form.
                InputControlInitializeList(obj, dr, OperationState);
            }
        }
        #endregion

        #region 创建输入控件
        /// <summary>创建输入控件数据列表
		/// 
		/// </summary>
        public void InputControlInitializeList(Control obj, DataRow drBillList, int OperationState)
        {
            //0:TabControl,1:TabPage,2:GroupBox,3:MyInputText,4:MyCheckBox,5:MyGroupRadioButton,
            //6:MyRadioButton,7:Lable,8:GridInput,9:Button,10:MyComboBox,11:Line,12:HNumericUpDown,13:HDateTimePicker,14:HPictureBox
            //控件类型
            int iTypeControl = int.Parse(drBillList["ControlType"].ToString());
            //控件编号
            string sItemID = drBillList["ItemID"].ToString().Trim();
            //控件名称
            string sItemName = drBillList["ItemName"].ToString().Trim();
            //控件Top
            int sItemTop = int.Parse(drBillList["ItemTop"].ToString());
            //控件Left
            int sItemLeft = int.Parse(drBillList["ItemLeft"].ToString());
            //控件Width
            int sItemWidth = int.Parse(drBillList["ItemWidth"].ToString());
            //控件Height
            int sItemHeight = int.Parse(drBillList["ItemHeight"].ToString());
            //数据类型
            int sDataTypeControl = int.Parse(drBillList["DataType"].ToString());
            //停靠类型
            int iAnchorType = int.Parse(drBillList["Anchor"].ToString());
            //是否需要帮助
            bool bHelp = bool.Parse(drBillList["HelpFlag"].ToString());
            //帮助编码
            string sHelpCode = drBillList["HelpCode"].ToString().Trim();
            //判断编码
            string sJudgeCode = drBillList["JudgeCode"].ToString().Trim();
            //录入长度
            int iInputlength = int.Parse(drBillList["Inputlength"].ToString());
            //整数录入长度
            int iInputIntlength = int.Parse(drBillList["InputIntlength"].ToString());
            //小数录入长度
            int iInputDeciLength = int.Parse(drBillList["InputDeciLength"].ToString());
            //查询关联级别
            int iQueryConnectionType = int.Parse(drBillList["QueryConnectionType"].ToString());
            //不允许为空类型
            bool iNotAllowEmptyType = bool.Parse(drBillList["NotAllowEmptyType"].ToString());
            //是否启用
            bool bVisible = bool.Parse(drBillList["Visible"].ToString());
            //修改状态
            bool bStateUpdate = bool.Parse(drBillList["StateUpdate"].ToString());
            //新增状态
            bool bStateAdd = bool.Parse(drBillList["StateAdd"].ToString());
            ////浏览状态
            bool bStateBrowse = bool.Parse(drBillList["StateBrowse"].ToString());
            //自动产生GroupBox
            bool bNotAutoCreated = bool.Parse(drBillList["NotAutoCreated"].ToString());
            //多行输入
            bool bMultiline = bool.Parse(drBillList["Multiline"].ToString());
            //返回空值
            bool bReturnNull = bool.Parse(drBillList["ReturnNull"].ToString());
            //输入所有字符
            bool bInputAllChar = bool.Parse(drBillList["InputAllChar"].ToString());
            //返回数据
            bool bReturnData = bool.Parse(drBillList["ReturnData"].ToString());
            //表示只读
            bool bReadOnly = bool.Parse(drBillList["ReadOnly"].ToString());
            //复制数据
            bool bCopyData = bool.Parse(drBillList["CopyData"].ToString());
            //插入空行
            bool bInsertEmptyRow = bool.Parse(drBillList["InsertEmptyRow"].ToString());
            //插入会汁期间
            bool bInsertPeriod = bool.Parse(drBillList["InsertPeriod"].ToString());
            //引用整合列
            bool bReferenceMerge = bool.Parse(drBillList["ReferenceMerge"].ToString());
            //带正负
            bool bPositive = bool.Parse(drBillList["Positive"].ToString());
            //错误消息窗口
            bool bShowValidityMessage = bool.Parse(drBillList["ShowValidityMessage"].ToString());
            //零不显示
            bool bZeroClear = bool.Parse(drBillList["ZeroClear"].ToString());
            //恢复上次录入
            bool bResume = bool.Parse(drBillList["Resume"].ToString());
            //年度和期间
            bool bYearAndPeriod = bool.Parse(drBillList["YearAndPeriod"].ToString());
            //默认查询条件
            bool bShowDefaultValue = bool.Parse(drBillList["ShowDefaultValue"].ToString());
            //表达式编码
            string sExpressionCode = drBillList["ExpressionCode"].ToString().Trim();
            //字段名
            string sFieldName = drBillList["FieldName"].ToString().Trim();
            //引用字段名
            string sReferenceFieldName = drBillList["ReferenceFieldName"].ToString().Trim();
            //移动焦点
            string sMoveFocus = drBillList["MoveFocus"].ToString().Trim();
            //默认值
            string sDefaultValue = drBillList["DefaultValue"].ToString().Trim();
            //字体名称
            string sFontName = drBillList["FontName"].ToString().Trim();
            //表格样式编码
            string sGridStylesCode = drBillList["GridStylesCode"].ToString().Trim();
            //错误信息提示栏位名称
            string sErrorMessageName = drBillList["ErrorMessageName"].ToString().Trim();
            // Both SQL strings stay empty in design mode, so text boxes and combos built for the
            // designer carry no help query or check query.
            string sHelpSql = string.Empty;
            string sJudgeSql = string.Empty;
            // The help and check SQL are read only outside design mode. Design rows are not
            // required to supply them.
            if (!bDesign)
            {
                sHelpSql = drBillList["HelpSql"].ToString().Trim();
                sJudgeSql = drBillList["JudgeSql"].ToString().Trim();
            }
            //字体大小
            float sFontSize = float.Parse(drBillList["FontSize"].ToString());
            //字体
            Font sFont = null;
            //字体加粗
            if (bool.Parse(drBillList["FontBold"].ToString()))
                sFont = new Font(sFontName, sFontSize, FontStyle.Bold);
            else
                sFont = new Font(sFontName, sFontSize);
            //最大录入提示0为忽略
            int iMaxLimit = int.Parse(drBillList["MaxLimit"].ToString());
            //最小录入提示0为忽略
            int iMinLimit = int.Parse(drBillList["Minlimit"].ToString());
            //最大录入限制0为忽略
            decimal iMaxValue = decimal.Parse(drBillList["MaxValue"].ToString());
            //最小录入限制0为忽略
            decimal iMinValue = decimal.Parse(drBillList["MinValue"].ToString());
            //父窗体
            string sParent = drBillList["Parent"].ToString().Trim();

            #region TabControl
            // Each ControlType code has its own independent block below. Only one block can match
            // a row, and a code outside 0 to 14 creates nothing for that row.
            if (iTypeControl == 0)
            {
                TabControl TC = new TabControl();
                // Anchor codes: 1 Top, 2 Bottom, 3 Top|Left, 4 Top|Right, 5 all four sides. Any
                // other code keeps the control's current anchor.
                if (iAnchorType == 1)
                    TC.Anchor = AnchorStyles.Top;
                else if (iAnchorType == 2)
                    TC.Anchor = AnchorStyles.Bottom;
                else if (iAnchorType == 3)
                    TC.Anchor = (AnchorStyles.Top | AnchorStyles.Left);
                else if (iAnchorType == 4)//右设置为锚定上右
                    TC.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
                else if (iAnchorType == 5)
                    TC.Anchor = (AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
                TC.Name = sItemID;
                TC.Visible = bVisible;
                TC.Location = new Point(sItemLeft, sItemTop);
                TC.Size = new Size(sItemWidth, sItemHeight);
                TC.Appearance = Crownwood.Magic.Controls.TabControl.VisualAppearance.MultiDocument;
                TC.ShowClose = false;
                TC.ShowArrows = false;
                TC.IDEPixelArea = true;
                TC.IDEPixelBorder = true;
                TC.BackColor = System.Drawing.Color.FromArgb(213, 217, 231);
                // A named parent that cannot be found falls back to the root control, so the
                // control is still placed rather than lost.
                if (sParent.Trim() != "")
                {
                    // The parent is searched for from the root control passed in, so a row can
                    // name any control that an earlier row built or that already sits on the form.
                    Control c2 = CommonFunction.FindControl(obj, sParent);
                    if (c2 != null)
                        c2.Controls.Add(TC);
                    else
                        obj.Controls.Add(TC);
                }
                else
                    obj.Controls.Add(TC);
            }
            #endregion
            #region TabPage
            if (iTypeControl == 1)
            {
                // A tab page takes only its name and title from the row. The position, size,
                // visibility and anchor columns are not applied to it.
                TabPage TP = new TabPage();
                TP.Name = sItemID;
                TP.Title = sItemName;
                // A tab page needs an existing TabControl named by Parent. If none is found, the
                // page is never attached.
                TabControl TC = (TabControl)CommonFunction.FindControl(obj, sParent);
                // Parent must name a TabControl. A control of another type under that name makes
                // the cast above throw, while no control of that name simply leaves the page
                // unattached.
                if (TC != null)
                    TC.TabPages.Add(TP);
                TC = null;
                TP = null;
            }
            #endregion
            #region GroupBox
            // Group boxes are the usual containers that later rows name as Parent, so their rows
            // must come before the rows of the controls they hold.
            if (iTypeControl == 2)
            {
                // Controls marked NotAutoCreated already exist on the form, and outside design
                // mode the row only moves, sizes and shows them.
                if (bNotAutoCreated && !bDesign)
                {
                    // A group box marked as existing that cannot be found is skipped without a
                    // message. When it is found, its caption, name and anchor stay as they were
                    // designed on the form.
                    Control c = CommonFunction.FindControl(obj, sItemID);
                    if (c != null)
                    {
                        c.Top = sItemTop;
                        c.Left = sItemLeft;
                        c.Width = sItemWidth;
                        c.Height = sItemHeight;
                        c.Visible = bVisible;
                    }
                }
                else
                {
                    GroupBox GB = new GroupBox();
                    GB.Name = sItemID;
                    GB.Text = sItemName;
                    GB.Top = sItemTop;
                    GB.Left = sItemLeft;
                    GB.Width = sItemWidth;
                    GB.Height = sItemHeight;
                    GB.Visible = bVisible;
                    // Top is the starting anchor, so an anchor code outside 1 to 5 leaves the new
                    // box anchored to the top only.
                    GB.Anchor = AnchorStyles.Top;
                    if (iAnchorType == 1)
                        GB.Anchor = AnchorStyles.Top;
                    else if (iAnchorType == 2)
                        GB.Anchor = AnchorStyles.Bottom;
                    else if (iAnchorType == 3)
                        GB.Anchor = (AnchorStyles.Top | AnchorStyles.Left);
                    else if (iAnchorType == 4)//右设置为锚定上右
                        GB.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
                    else if (iAnchorType == 5)
                        GB.Anchor = (AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
                    if (sParent.Trim() != "")
                    {
                        Control c2 = CommonFunction.FindControl(obj, sParent);
                        if (c2 != null)
                            c2.Controls.Add(GB);
                        else
                            obj.Controls.Add(GB);
                    }
                    else
                        obj.Controls.Add(GB);
                    // The back colour is copied after the box is added, because Parent is null
                    // until then.
                    GB.BackColor = GB.Parent.BackColor;
                }
            }
            #endregion
            #region MyInputText
            // Text boxes are created in every mode, design mode included. They carry all of the
            // row's validation, help, range and data-binding settings.
            if (iTypeControl == 3)
            {
                //控件MyInputText
                MyInputText T1 = new MyInputText();

                // Enter and Leave go to the shared InputItemEnter and InputItemLeave events. The
                // key, help, validity and text-change events go to the events meant only for text
                // boxes.
                T1.Enter += new EventHandler(InputItem_Enter);
                T1.Leave += new EventHandler(InputItem_Leave);
                T1.TextBoxKeyDown += new KeyEventHandler(myInputText_TextBoxKeyDown);
                T1.TextBoxKeyPress += new KeyPressEventHandler(myInputText_TextBoxKeyPress);
                //帮助执行的两个事件
                T1.HelpButtonClick += new EventHandler(myInputText_HelpButtonClick);
                T1.BeforeShowConsult += new EventHandler(myInputText_BeforeShowConsult);
                
                T1.BeforeValidityCheck += new EventHandler(myInputText_BeforeValidityCheck);
                T1.TextChangedLeave += new EventHandler(myInputText_TextChangedLeave);
                if (iAnchorType == 1)
                    T1.Anchor = AnchorStyles.Top;
                else if (iAnchorType == 2)
                    T1.Anchor = AnchorStyles.Bottom;
                else if (iAnchorType == 3)
                    T1.Anchor = (AnchorStyles.Top | AnchorStyles.Left);
                else if (iAnchorType == 4)//右设置为锚定上右
                    T1.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
                else if (iAnchorType == 5)
                    T1.Anchor = (AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
                T1.BorderColor = System.Drawing.Color.FromArgb(125, 147, 175);
                T1.BorderStyle = System.Windows.Forms.ButtonBorderStyle.Solid;
                T1.Name = sItemID;//控件名称可修改//
                T1.Multiline = bMultiline;//是否多行输入//
                T1.FieldName = sFieldName;//字段名//
                T1.ReferenceFieldName = sReferenceFieldName;//引用字段名//
                T1.ReturnData = bReturnData;//是否取数//
                T1.LabelText = sItemName;
                T1.Top = sItemTop;
                T1.Left = sItemLeft;
                // The help button comes from HelpFlag, and its code and query come from HelpCode
                // and HelpSql. Clicks reach subscribers through InputTextHelpButtonClick.
                T1.HelpButton = bHelp;
                T1.ConsultCode = sHelpCode;
                T1.ValidityCheckCode = sJudgeCode;
                T1.IntLength = iInputIntlength;
                T1.MaxLimit = iMaxLimit;/*//最大录入提示0为忽略*///
                T1.MinLimit = iMinLimit;/*//最小录入提示0为忽略//*/
                T1.MaxValue = iMaxValue;/*//最大录入限制0为忽略//*/
                T1.MinValue = iMinValue;/*//最小录入限制0为忽略//*/
                T1.NotAllowEmpty = iNotAllowEmptyType;//不允许为空//
                T1.MoveFocus = sMoveFocus;//移入移出执行的操作//
                T1.QueryConnectionType = iQueryConnectionType;/*//查询关联级别//*/
                T1.Size = new Size(sItemWidth, sItemHeight);
                T1.Positive = bPositive;//是否带正负//允许输入正负号//
                T1.ShowValidityMessage = bShowValidityMessage;//错误消息窗口//
                T1.Visible = bVisible;
                T1.ReturnNull = bReturnNull;//返回空值//
                // MaxLength limits the number of characters typed and comes from the Inputlength
                // column. It is separate from the integer and decimal digit limits used for
                // numeric data types.
                T1.MaxLength = iInputlength;
                T1.ConsultSql = sHelpSql;//帮助SQL//
                T1.ValidityCheckSql = sJudgeSql;//判断SQL//
                T1.ExpressionCode = sExpressionCode;//表达式编码//
                T1.CopyData = bCopyData;//复制数据//
                T1.ReferenceMerge = bReferenceMerge;//引用整合列//
                T1.Resume = bResume;//恢复上次录入//
                T1.ErrorMessageName = sErrorMessageName;
                T1.StateAdd = bStateAdd;//
                T1.StateUpdate = bStateUpdate;//
                T1.InputAllChar = bInputAllChar;//
                // Controls keep the state plus one. ControlOperationState applies the same offset
                // later.
                T1.OperationState = OperationState + 1;//通半操作状态 +1//
                T1.DefaultValue = sDefaultValue;//默认值//
                T1.ZeroClear = bZeroClear;
                T1.ShowDefaultValue = bShowDefaultValue;//
                // Only visible, enabled, editable boxes take the next tab index. This check runs
                // before the ReadOnly column is applied.
                if (!T1.ReadOnly && T1.Visible && T1.Enabled)
                {
                    // The counter lives on this instance and spans every row of every build. The
                    // first visible editable text box of a build started with TabIndex 0 gets 0,
                    // and the next one gets 1 unless a checkbox or button took 1 in between.
                    T1.TabIndex = this.TabIndex;
                    this.TabIndex++;
                }
                // Types 4, 5 and 6 are numeric boxes whose integer and decimal lengths come from
                // the global quantity, unit price and money settings, overriding the row's
                // lengths. The InsertEmptyRow column doubles as the thousands-separator flag.
                switch (sDataTypeControl)
                {
                    // A DataType code outside 0 to 7 matches no case and leaves the box with its
                    // own default data type.
                    case 0:
                        T1.DataType = 0;
                        break;
                    case 1:
                        T1.DataType = 1;
                        break;
                    // Only plain numeric type 2 takes its decimal length from the row. The integer
                    // length set earlier from InputIntlength also stays in effect for it.
                    case 2:
                        T1.DataType = 2;//数字型//
                        T1.DecimalLength = iInputDeciLength;//小数录入长度//
                        T1.ShowKilobit = bInsertEmptyRow;//是否千分位显示//
                        break;
                    case 3:
                        T1.DataType = 3;//日期型//
                        break;
                    //数量
                    case 4:
                        T1.DataType = 2;//数字型//
                        T1.IntLength = StaticVariable.NumberIntDigits;//整数录入长度//
                        T1.DecimalLength = StaticVariable.NumberDecimalDigits;//小数录入长度//
                        T1.ShowKilobit = bInsertEmptyRow;//是否千分位显示//
                        break;
                    //单价
                    case 5:
                        T1.DataType = 2;//数字型//
                        T1.IntLength = StaticVariable.UnitPriceIntDigits;//整数录入长度//
                        T1.DecimalLength = StaticVariable.UnitPriceDecimalDigits;//小数录入长度//
                        T1.ShowKilobit = bInsertEmptyRow;//是否千分位显示//
                        break;
                    //金额
                    case 6:
                        T1.DataType = 2;//数字型//
                        T1.IntLength = StaticVariable.MoneyIntDigits;//整数录入长度//
                        T1.DecimalLength = StaticVariable.MoneyDecimalDigits;//小数录入长度//
                        T1.ShowKilobit = bInsertEmptyRow;//是否千分位显示//
                        break;
                    // Type 7 maps to data type 4.
                    case 7:
                        T1.DataType = 4;//日期时间型//
                        break;
                }
                if (sParent.Trim() != "")
                {
                    Control c2 = CommonFunction.FindControl(obj, sParent);
                    if (c2 != null)
                        c2.Controls.Add(T1);
                    else
                        obj.Controls.Add(T1);
                }
                else
                    obj.Controls.Add(T1);
                // The colour is copied from whichever container actually received the box. That
                // container may be the root control when the named parent was not found.
                T1.BackColor = T1.Parent.BackColor;
                T1 = null;
            }
            #endregion
            #region MyCheckBox
            // Checkboxes are built the same way in design mode as at runtime, and their stored
            // values are read back by the browse walks as 1 or 0.
            if (iTypeControl == 4)
            {
                InputCheckBox MCB = new InputCheckBox();
                MCB.CheckedChanged += new EventHandler(InputCheckBox_CheckedChanged);
                MCB.Enter += new EventHandler(InputItem_Enter);
                MCB.Leave += new EventHandler(InputItem_Leave);
                MCB.Anchor = AnchorStyles.Top;
                if (iAnchorType == 1)
                    MCB.Anchor = AnchorStyles.Top;
                else if (iAnchorType == 2)
                    MCB.Anchor = AnchorStyles.Bottom;
                else if (iAnchorType == 3)
                    MCB.Anchor = (AnchorStyles.Top | AnchorStyles.Left);
                else if (iAnchorType == 4)//右设置为锚定上右
                    MCB.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
                else if (iAnchorType == 5)
                    MCB.Anchor = (AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
                MCB.FlatStyle = FlatStyle.System;
                MCB.Name = sItemID;
                MCB.FieldName = sFieldName;//字段名//
                MCB.ReferenceFieldName = sReferenceFieldName;//引用字段名//
                MCB.ReturnData = bReturnData;//是否取数//
                MCB.Text = sItemName;
                MCB.Top = sItemTop;
                MCB.Left = sItemLeft;
                MCB.Width = sItemWidth;
                MCB.Height = sItemHeight;
                MCB.Visible = bVisible;
                MCB.StateAdd = bStateAdd;//
                MCB.StateUpdate = bStateUpdate;//
                MCB.OperationState = OperationState + 1;//通半操作状态 +1//
                MCB.DefaultValue = sDefaultValue;//默认值//
                MCB.MoveFocus = sMoveFocus;//移入移出执行的操作//
                MCB.QueryConnectionType = iQueryConnectionType;/*//查询关联级别//*/
                MCB.CopyData = bCopyData;//复制数据//
                // No visibility or enabled check is made here, unlike for text boxes, so hidden
                // and disabled checkboxes also take up a tab index.
                MCB.TabIndex = this.TabIndex;
                this.TabIndex++;
                if (sParent.Trim() != "")
                {
                    Control c2 = CommonFunction.FindControl(obj, sParent);
                    if (c2 != null)
                        c2.Controls.Add(MCB);
                    else
                        obj.Controls.Add(MCB);
                }
                else
                    obj.Controls.Add(MCB);
                MCB.BackColor = MCB.Parent.BackColor;
            }
            #endregion
            #region MyGroupRadioButton
            // A radio group gets no tab index here. Its options are added by later rows of type 6
            // that name this group as their Parent, so those rows must come after this one.
            if (iTypeControl == 5)
            {
                GroupRadioButton GRB = new GroupRadioButton();
                GRB.Enter += new EventHandler(InputItem_Enter);
                GRB.Leave += new EventHandler(InputItem_Leave);
                GRB.Anchor = AnchorStyles.Top;
                if (iAnchorType == 1)
                    GRB.Anchor = AnchorStyles.Top;
                else if (iAnchorType == 2)
                    GRB.Anchor = AnchorStyles.Bottom;
                else if (iAnchorType == 3)
                    GRB.Anchor = (AnchorStyles.Top | AnchorStyles.Left);
                else if (iAnchorType == 4)//右设置为锚定上右
                    GRB.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
                else if (iAnchorType == 5)
                    GRB.Anchor = (AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
                GRB.Name = sItemID;
                GRB.FieldName = sFieldName;//字段名//
                GRB.ReferenceFieldName = sReferenceFieldName;//引用字段名//
                GRB.ReturnData = bReturnData;//是否取数//
                GRB.Text = sItemName;
                GRB.Top = sItemTop;
                GRB.Left = sItemLeft;
                GRB.Width = sItemWidth;
                GRB.Height = sItemHeight;
                GRB.Visible = bVisible;
                GRB.StateAdd = bStateAdd;//
                GRB.StateUpdate = bStateUpdate;//
                GRB.OperationState = OperationState + 1;//通半操作状态 +1//
                GRB.DefaultValue = sDefaultValue;//默认值//
                GRB.QueryConnectionType = iQueryConnectionType;/*//查询关联级别//*/
                GRB.CopyData = bCopyData;//复制数据//
                if (sParent.Trim() != "")
                {
                    Control c2 = CommonFunction.FindControl(obj, sParent);
                    if (c2 != null)
                        c2.Controls.Add(GRB);
                    else
                        obj.Controls.Add(GRB);
                }
                else
                    obj.Controls.Add(GRB);
                GRB.BackColor = GRB.Parent.BackColor;
                GRB = null;
            }
            #endregion
            #region MyRadioButton
            // An option gets no anchor, operation state or data field of its own. The group holds
            // the field and the selected value that the browse, read and query walks use.
            if (iTypeControl == 6)
            {
                MyRadioButton MRB = new MyRadioButton();
                MRB.CheckedChanged += new EventHandler(MyRadioButton_CheckedChanged);
                MRB.Name = sItemID;//控件名称可修改//
                MRB.Text = sItemName;
                MRB.Top = sItemTop;
                MRB.Left = sItemLeft;
                MRB.Width = sItemWidth;
                MRB.Height = sItemHeight;
                MRB.Visible = bVisible;
                // The DefaultValue column holds the value this option stands for, not a
                // preselection. Whether it starts checked is decided by comparing it with the
                // group's value below.
                MRB.value = sDefaultValue;//默认值//
                MRB.MoveFocus = sMoveFocus;//移入移出执行的操作//
                MRB.FlatStyle = FlatStyle.System;
                // A radio button is placed only inside the GroupRadioButton named as its parent.
                // It starts checked when its value equals the group's current value.
                GroupRadioButton GRB = (GroupRadioButton)CommonFunction.FindControl(obj, sParent);
                if (GRB != null)
                {
                    // A group whose value is still null leaves every option unchecked when it is
                    // added.
                    if (GRB.value != null)
                        if (GRB.value.ToString() == MRB.value.ToString())
                            MRB.Checked = true;
                    // If the named group is not found, the option is never added to any container,
                    // although its CheckedChanged handler has already been wired.
                    GRB.Controls.Add(MRB);
                    MRB.BackColor = GRB.BackColor;
                }
                MRB = null;
            }
            #endregion
            #region MyLable
            // Labels are created in every mode and never take a tab index.
            if (iTypeControl == 7)
            {
                HLabel L = new HLabel();
                // Labels on type 3 layouts are not forced to Top before the anchor codes are
                // applied.
                if (GroupInputType != 3)
                    L.Anchor = AnchorStyles.Top;
                if (iAnchorType == 1)
                    L.Anchor = AnchorStyles.Top;
                else if (iAnchorType == 2)
                    L.Anchor = AnchorStyles.Bottom;
                else if (iAnchorType == 3)
                    L.Anchor = (AnchorStyles.Top | AnchorStyles.Left);
                else if (iAnchorType == 4)//右设置为锚定上右
                    L.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
                else if (iAnchorType == 5)
                    L.Anchor = (AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
                L.BackColor = System.Drawing.Color.Transparent;
                L.Name = sItemID;
                L.Text = sItemName;
                L.Top = sItemTop;
                L.Left = sItemLeft;
                // AutoSize makes the label fit its text, which is why the row's width and height
                // are not applied to labels.
                L.AutoSize = true;
                L.Visible = bVisible;
                // A label is the only control that receives the font built from FontName, FontSize
                // and FontBold. Every other control keeps its own font.
                L.Font = sFont;
                L.FieldName = sFieldName;//字段名//
                L.ReferenceFieldName = sReferenceFieldName;//引用字段名//
                // ReferenceFieldName also names the column under which GetData stores the label's
                // caption while printing, and BrowseRowData uses it to look the label up in
                // reference mode.
                L.ReturnData = bReturnData;//是否取数//
                if (sParent.Trim() != "")
                {
                    Control c2 = CommonFunction.FindControl(obj, sParent);
                    if (c2 != null)
                        c2.Controls.Add(L);
                    else
                        obj.Controls.Add(L);
                }
                else
                    obj.Controls.Add(L);
                L = null;
            }
            #endregion
            #region MyGrid
            // A grid row either reuses a grid already on the form or creates a new GridInput.
            // GridStylesInitialize runs for each of the three grid types found, and for every grid
            // created here.
            if (iTypeControl == 8)
            {
                GridInput G = null;
                // Outside design mode an existing grid is looked up by name. GridQuery and
                // GridQueryPagination grids only load their styles, and only a GridInput is wired
                // up below.
                if (bNotAutoCreated && !bDesign)
                {
                    Control c = CommonFunction.FindControl(obj, sItemID);
                    if (c.GetType() == typeof(GridQuery))
                    {
                        //设置表格属性
                        GridStylesInitialize(sGridStylesCode, c);
                        GridQuery GQ = (GridQuery)c;
                        GQ.StylesInitialize();
                    }
                    if (c.GetType() == typeof(GridQueryPagination))
                    {
                        //设置表格属性
                        GridStylesInitialize(sGridStylesCode, c);
                        GridQueryPagination GQ = (GridQueryPagination)c;
                        GQ.Grid.StylesInitialize();
                    }
                    if (c.GetType() == typeof(GridInput))
                        G = (GridInput)c;
                }
                else
                    G = new GridInput();
                // G stays null when the found control is a GridQuery or GridQueryPagination. Those
                // grids get their styles but none of the events or settings that follow.
                if (G != null)
                {
                    // All grid events are forwarded through this class, so form code subscribes
                    // once to the CommonProcess instance rather than to each grid.
                    G.RowEditChange += new GridInput.RowChangeEventHandler(GridInput_RowEditChange);
                    G.CellEditChange += new GridInput.RowChangeEventHandler(GridInput_CellEditChange);
                    G.BeforeCellShowConsult += new GridInput.CellEditEventHandler(GridInput_BeforeCellShowConsult);
                    G.BeforeCellValidityCheck += new GridInput.CellEditEventHandler(GridInput_BeforeCellValidityCheck);
                    G.RowColChange += new EventHandler(GridInput_RowColChange);
                    G.AfterEdit += new C1.Win.C1FlexGrid.RowColEventHandler(GridInput_AfterEdit);
                    G.AfterRowColChange += new C1.Win.C1FlexGrid.RangeEventHandler(GridInput_AfterRowColChange);
                    G.BeforeRowColChange += new C1.Win.C1FlexGrid.RangeEventHandler(GridInput_BeforeRowColChange);
                    G.BeforeDeleteRow += new GridInput.RowEventHandler(GridInput_BeforeDeleteRow);
                    G.BeforeInsertRow += new GridInput.RowEventHandler(GridInput_BeforeInsertRow);
                    G.Enter += new EventHandler(InputItem_Enter);
                    G.Leave += new EventHandler(InputItem_Leave);
                    G.Name = sItemID;//控件名称可修改//
                    G.GridStylesCode = sGridStylesCode;//表格样式编码//
                    G.SumGridBackColor = System.Drawing.Color.FromArgb(91, 122, 159);//合计表体的背景色//
                    G.Styles.Highlight.BackColor = Color.White;
                    G.Styles.Highlight.ForeColor = Color.Black;
                    G.ReturnData = bReturnData;//是否取数//
                    G.Top = sItemTop;
                    G.Left = sItemLeft;
                    G.Width = sItemWidth;
                    G.Height = sItemHeight;
                    G.Visible = bVisible;
                    G.Resume = bResume;//恢复上次录入//
                    G.OperationState = OperationState + 1;//通半操作状态 +1//
                    G.Styles.EmptyArea.BackColor = Color.White;
                    G.Styles.Fixed.BackColor = System.Drawing.Color.FromArgb(223, 223, 223);
                    G.Styles.Fixed.WordWrap = true;
                    G.Styles.Normal.WordWrap = true;
                    // On type 3 layouts a grid the code creates fills its parent. Otherwise it
                    // anchors on all sides, or Top|Left in design mode.
                    if (GroupInputType == 3)
                    {
                        if (bNotAutoCreated == false || bDesign)
                            G.Dock = DockStyle.Fill;
                    }
                    else
                    {
                        if (bDesign)
                            G.Anchor = (AnchorStyles.Top | AnchorStyles.Left);
                        else
                            if (bNotAutoCreated == false)
                            G.Anchor = (AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
                    }
                    // Styles are loaded before GridInitialize, which builds the grid from them.
                    GridStylesInitialize(sGridStylesCode, G);
                    // Outside design mode, column dragging is switched off so users cannot reorder
                    // the columns. In design mode the grid keeps its own dragging setting.
                    if (!bDesign)
                        G.AllowDragging = AllowDraggingEnum.None;
                    G.GridInitialize();
                    // Only a grid created here is added to a parent. An existing grid is already
                    // in place.
                    if (bNotAutoCreated == false || bDesign)
                        if (sParent.Trim() != "")
                        {
                            Control c2 = CommonFunction.FindControl(obj, sParent);
                            if (c2 != null)
                                c2.Controls.Add(G);
                            else
                                obj.Controls.Add(G);
                        }
                        else
                            obj.Controls.Add(G);
                    // In design mode a docked grid is moved to the front of the z-order so it
                    // fills the area left by siblings docked before it.
                    if (bDesign && GroupInputType == 3)
                        G.Parent.Controls.SetChildIndex(G, 0);
                    G = null;
                }
            }
            #endregion
            #region MyButton
            if (iTypeControl == 9)
            {
                // A button already on the form is re-anchored, moved, sized, shown or hidden, and
                // moved under its parent. Its text and Click handlers are left unchanged.
                if (bNotAutoCreated && !bDesign)
                {
                    Control c = CommonFunction.FindControl(obj, sItemID);
                    if (c != null)
                    {
                        if (iAnchorType == 1)
                            c.Anchor = AnchorStyles.Top;
                        else if (iAnchorType == 2)
                            c.Anchor = AnchorStyles.Bottom;
                        else if (iAnchorType == 3)
                            c.Anchor = (AnchorStyles.Top | AnchorStyles.Left);
                        else if (iAnchorType == 4)//右设置为锚定上右
                            c.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
                        else if (iAnchorType == 5)
                            c.Anchor = (AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
                        c.Top = sItemTop;
                        c.Left = sItemLeft;
                        c.Width = sItemWidth;
                        c.Height = sItemHeight;
                        c.Visible = bVisible;
                        // Only a control whose exact type is XPButton receives the add, update and
                        // browse state flags. Other existing control types are only placed.
                        if (c.GetType() == typeof(XPButton))
                        {
                            XPButton XPB = (XPButton)c;
                            XPB.StateAdd = bStateAdd;//
                            XPB.StateUpdate = bStateUpdate;//
                            XPB.StateBrowse = bStateBrowse;//
                            XPB.OperationState = OperationState + 1;//通半操作状态 +1//
                        }
                        // An existing button is moved under its named parent only if that parent
                        // is found.
                        if (sParent.Trim() != "")
                        {
                            Control c2 = CommonFunction.FindControl(obj, sParent);
                            if (c2 != null)
                                c.Parent = c2;
                        }
                    }
                }
                else
                {
                    // A new button takes its name, text and geometry from the row, and its Click
                    // is forwarded through ButtonClick. In design mode its state flags are left
                    // unset.
                    XPButton XPB = new XPButton();
                    XPB.Click += new EventHandler(Button_Click);
                    if (iAnchorType == 1)
                        XPB.Anchor = AnchorStyles.Top;
                    else if (iAnchorType == 2)
                        XPB.Anchor = AnchorStyles.Bottom;
                    else if (iAnchorType == 3)
                        XPB.Anchor = (AnchorStyles.Top | AnchorStyles.Left);
                    else if (iAnchorType == 4)//右设置为锚定上右
                        XPB.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
                    else if (iAnchorType == 5)
                        XPB.Anchor = (AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
                    XPB.Name = sItemID;
                    XPB.FlatStyle = FlatStyle.Popup;
                    XPB.Text = sItemName;
                    XPB.Top = sItemTop;
                    XPB.Left = sItemLeft;
                    XPB.Width = sItemWidth;
                    XPB.Height = sItemHeight;
                    XPB.Visible = bVisible;
                    // Every created button takes the next tab index, including in design mode.
                    XPB.TabIndex = this.TabIndex;
                    if (!bDesign)
                    {
                        XPB.StateAdd = bStateAdd;//
                        XPB.StateUpdate = bStateUpdate;//
                        XPB.StateBrowse = bStateBrowse;//
                        XPB.OperationState = OperationState + 1;//通半操作状态 +1//
                    }
                    this.TabIndex++;
                    if (sParent.Trim() != "")
                    {
                        Control c2 = CommonFunction.FindControl(obj, sParent);
                        if (c2 != null)
                            c2.Controls.Add(XPB);
                        else
                            obj.Controls.Add(XPB);
                    }
                    else
                        obj.Controls.Add(XPB);
                    XPB = null;
                }
            }
            #endregion
            #region MyComboBox
            // Runtime combos are fully configured and bound. In design mode the row produces an
            // InputComboBoxDesign that carries only the name, geometry and visibility.
            if (iTypeControl == 10)
            {
                if (!bDesign)
                {
                    InputComboBox CB = new InputComboBox();
                    CB.Anchor = AnchorStyles.Top;
                    if (iAnchorType == 1)
                        CB.Anchor = AnchorStyles.Top;
                    else if (iAnchorType == 2)
                        CB.Anchor = AnchorStyles.Bottom;
                    else if (iAnchorType == 3)
                        CB.Anchor = (AnchorStyles.Top | AnchorStyles.Left);
                    else if (iAnchorType == 4)//右设置为锚定上右
                        CB.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
                    else if (iAnchorType == 5)
                        CB.Anchor = (AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
                    // From combos, only SelectedIndexChanged, Enter and Leave are forwarded.
                    CB.SelectedIndexChanged += new EventHandler(InputComboBox_SelectedIndexChanged);
                    CB.Enter += new EventHandler(InputItem_Enter);
                    CB.Leave += new EventHandler(InputItem_Leave);
                    CB.Name = sItemID;//控件名称可修改//
                    CB.Caption = sItemName;
                    CB.FieldName = sFieldName;//字段名//
                    CB.ReferenceFieldName = sReferenceFieldName;//引用字段名//
                    CB.ReturnData = bReturnData;
                    CB.Text = sItemName;
                    CB.Top = sItemTop;
                    CB.Left = sItemLeft;
                    CB.Width = sItemWidth;
                    CB.Height = sItemHeight;
                    CB.Visible = bVisible;
                    CB.StateAdd = bStateAdd;//
                    CB.StateUpdate = bStateUpdate;//
                    CB.OperationState = OperationState + 1;//通半操作状态 +1//
                    CB.DefaultValue = sDefaultValue;//默认值//
                    CB.QueryConnectionType = iQueryConnectionType;/*//查询关联级别//*/
                    CB.ReturnNull = bReturnNull;//
                    CB.MoveFocus = sMoveFocus;/*//移入移出执行的操作//*/
                    CB.NotAllowEmpty = iNotAllowEmptyType;//不允许为空//
                    CB.ValidityCheckCode = sJudgeCode;//判断编码//
                    CB.ValidityCheckSql = sJudgeSql;//判断SQL//
                    CB.CopyData = bCopyData;//复制数据//
                    // YearAndPeriod makes CreateQueryCondition in mode 0 split the stored value
                    // into a year condition and a period condition.
                    CB.YearAndPeriod = bYearAndPeriod;//返回年度和期间//
                    CB.ShowDefaultValue = bShowDefaultValue;//
                    // Read-only combos allow choosing from the list only, with no typing.
                    if (bReadOnly)
                        CB.DropDownStyle = ComboBoxStyle.DropDownList;/*//只读//*/
                    // Combo items come from the styles set only when one was given. A generated
                    // period list replaces the style table, and a combo with no table of its own
                    // gets no items.
                    if (StylesData != null)
                    {
                        //如果此控件是插入会计期间，则不从样式组中取此样式值，而是生成会计期间
                        if (bInsertPeriod)
                        {
                            // For combos, InsertEmptyRow means a blank first entry in the period
                            // list. On numeric text boxes the same column switches on thousands
                            // separators instead.
                            DataTable dt = CreatePeriodTable(bInsertEmptyRow);
                            CB.DataSource = dt.DefaultView;
                            CB.DisplayMember = "Name";
                            CB.ValueMember = "Value";
                        }
                        else
                        {
                            // Item tables are matched by name. A combo with ItemID "Status", for
                            // example, reads the table "Statusdata", which must have Name and
                            // Value columns for display and storage.
                            DataTable dt = StylesData.Tables[sItemID + "data"];
                            if (dt != null)
                            {
                                CB.DataSource = dt.DefaultView;
                                CB.DisplayMember = "Name";
                                CB.ValueMember = "Value";
                            }
                        }
                    }
                    if (sParent.Trim() != "")
                    {
                        Control c2 = CommonFunction.FindControl(obj, sParent);
                        if (c2 != null)
                            c2.Controls.Add(CB);
                        else
                            obj.Controls.Add(CB);
                    }
                    else
                        obj.Controls.Add(CB);
                }
                else//生成设计时可打开的控件//
                {
                    InputComboBoxDesign CB = new InputComboBoxDesign();
                    CB.Name = sItemID;
                    CB.Top = sItemTop;
                    CB.Left = sItemLeft;
                    CB.Width = sItemWidth;
                    CB.Height = sItemHeight;
                    CB.Visible = bVisible;
                    if (sParent.Trim() != "")
                    {
                        Control c2 = CommonFunction.FindControl(obj, sParent);
                        if (c2 != null)
                            c2.Controls.Add(CB);
                        else
                            obj.Controls.Add(CB);
                    }
                    else
                        obj.Controls.Add(CB);
                }
            }
            #endregion
            #region MyLine
            // A line is a thin box with a 3D border docked to the top of its parent. Several line
            // rows give horizontal separators.
            if (iTypeControl == 11)
            {
                // An existing line is docked to the top. A new line is a 3D-bordered PictureBox
                // docked to the top.
                if (!bDesign && bNotAutoCreated != false)
                {
                    // An existing line takes only its height and visibility from the row. Its
                    // width follows the parent because of the top docking.
                    Control c = CommonFunction.FindControl(obj, sItemID);
                    if (c != null)
                    {
                        c.Dock = DockStyle.Top;
                        c.Height = sItemHeight;
                        c.Visible = bVisible;
                    }
                }
                else
                {
                    PictureBox MLine = new System.Windows.Forms.PictureBox();
                    // With Dock set to Top, the Top, Left and Width values assigned after it are
                    // overridden by the layout, so only Height has a visible effect.
                    MLine.Dock = DockStyle.Top;
                    MLine.Name = sItemID;
                    MLine.Top = sItemTop;
                    MLine.Left = sItemLeft;
                    MLine.Width = sItemWidth;
                    MLine.Height = sItemHeight;
                    MLine.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
                    MLine.Visible = bVisible;
                    if (sParent.Trim() != "")
                    {
                        Control c2 = CommonFunction.FindControl(obj, sParent);
                        if (c2 != null)
                            c2.Controls.Add(MLine);
                        else
                            obj.Controls.Add(MLine);
                    }
                    else
                        obj.Controls.Add(MLine);
                    // The line is moved to index 0 so that, when docked, it stacks after the
                    // siblings docked before it.
                    MLine.Parent.Controls.SetChildIndex(MLine, 0);
                }
            }
            #endregion
            #region MyNumberUpDown
            // The row's limits are applied to the spinner directly, without the zero-means-ignore
            // rule that the text box columns follow. A row with both limits at 0 gives a range of
            // just 0.
            if (iTypeControl == 12)
            {
                if (!bDesign)
                {
                    HNumericUpDown NUD = new HNumericUpDown();
                    NUD.Anchor = AnchorStyles.Top;
                    if (iAnchorType == 1)
                        NUD.Anchor = AnchorStyles.Top;
                    else if (iAnchorType == 2)
                        NUD.Anchor = AnchorStyles.Bottom;
                    else if (iAnchorType == 3)
                        NUD.Anchor = (AnchorStyles.Top | AnchorStyles.Left);
                    else if (iAnchorType == 4)//右设置为锚定上右
                        NUD.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
                    else if (iAnchorType == 5)
                        NUD.Anchor = (AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
                    NUD.Name = sItemID;
                    NUD.Top = sItemTop;
                    NUD.Left = sItemLeft;
                    NUD.Width = sItemWidth;
                    NUD.Height = sItemHeight;
                    NUD.Visible = bVisible;
                    NUD.FieldName = sFieldName;//字段名//
                    NUD.ReferenceFieldName = sReferenceFieldName;//引用字段名//
                    NUD.ReturnData = bReturnData;//是否取数//
                    NUD.StateAdd = bStateAdd;//
                    NUD.StateUpdate = bStateUpdate;//
                    NUD.OperationState = OperationState + 1;//通半操作状态 +1//
                    NUD.DefaultValue = sDefaultValue;//默认值//
                    NUD.QueryConnectionType = iQueryConnectionType;/*//查询关联级别//*/
                    NUD.MoveFocus = sMoveFocus;/*//移入移出执行的操作//*/
                    NUD.CopyData = bCopyData;//复制数据//
                    // The spinner range comes from the row's MaxValue and MinValue. Loaded values
                    // must lie inside this range.
                    NUD.Maximum = iMaxValue;//
                    NUD.Minimum = iMinValue;//
                    // AddtoParentControl does the same find-or-root placement that the earlier
                    // branches write out inline.
                    AddtoParentControl(obj, NUD, sParent);
                }
                else 
                { 
                    HNumericUpDownDesign NUD = new HNumericUpDownDesign();
                    NUD.Name = sItemID;
                    NUD.Top = sItemTop;
                    NUD.Left = sItemLeft;
                    NUD.Width = sItemWidth;
                    NUD.Height = sItemHeight;
                    NUD.Visible = bVisible;
                    AddtoParentControl(obj, NUD, sParent);
                }
            }
            #endregion
            #region MyDateTimePicker
            // Date pickers are built the same way in both modes, except for the Design flag and
            // the anchor codes, which only the runtime branch applies. Neither branch sets Height
            // from the row.
            if (iTypeControl == 13)
            {
                if (!bDesign)
                {
                    HDateTimePicker DateTimePicker = new HDateTimePicker();
                    DateTimePicker.Anchor = AnchorStyles.Top;
                    if (iAnchorType == 1)
                        DateTimePicker.Anchor = AnchorStyles.Top;
                    else if (iAnchorType == 2)
                        DateTimePicker.Anchor = AnchorStyles.Bottom;
                    else if (iAnchorType == 3)
                        DateTimePicker.Anchor = (AnchorStyles.Top | AnchorStyles.Left);
                    else if (iAnchorType == 4)//右设置为锚定上右
                        DateTimePicker.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
                    else if (iAnchorType == 5)
                        DateTimePicker.Anchor = (AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
                    DateTimePicker.Design = bDesign;
                    DateTimePicker.Name = sItemID;
                    DateTimePicker.Top = sItemTop;
                    DateTimePicker.Left = sItemLeft;
                    DateTimePicker.Width = sItemWidth;
                    DateTimePicker.Visible = bVisible;
                    DateTimePicker.FieldName = sFieldName;//字段名//
                    DateTimePicker.ReferenceFieldName = sReferenceFieldName;//引用字段名//
                    DateTimePicker.ReturnData = bReturnData;//是否取数//
                    DateTimePicker.StateAdd = bStateAdd;//
                    DateTimePicker.StateUpdate = bStateUpdate;//
                    DateTimePicker.OperationState = OperationState + 1;//通半操作状态 +1//
                    DateTimePicker.DefaultValue = sDefaultValue;//默认值//
                    DateTimePicker.QueryConnectionType = iQueryConnectionType;/*//查询关联级别//*/
                    DateTimePicker.MoveFocus = sMoveFocus;/*//移入移出执行的操作//*/
                    DateTimePicker.CopyData = bCopyData;//复制数据//
                    AddtoParentControl(obj, DateTimePicker, sParent);
                }
                else
                {
                    HDateTimePicker DateTimePicker = new HDateTimePicker();
                    DateTimePicker.Design = bDesign;
                    DateTimePicker.Name = sItemID;
                    DateTimePicker.Top = sItemTop;
                    DateTimePicker.Left = sItemLeft;
                    DateTimePicker.Width = sItemWidth;
                    DateTimePicker.Visible = bVisible;
                    DateTimePicker.FieldName = sFieldName;//字段名//
                    DateTimePicker.ReferenceFieldName = sReferenceFieldName;//引用字段名//
                    DateTimePicker.ReturnData = bReturnData;//是否取数//
                    DateTimePicker.StateAdd = bStateAdd;//
                    DateTimePicker.StateUpdate = bStateUpdate;//
                    DateTimePicker.OperationState = OperationState + 1;//通半操作状态 +1//
                    DateTimePicker.DefaultValue = sDefaultValue;//默认值//
                    DateTimePicker.QueryConnectionType = iQueryConnectionType;/*//查询关联级别//*/
                    DateTimePicker.MoveFocus = sMoveFocus;/*//移入移出执行的操作//*/
                    DateTimePicker.CopyData = bCopyData;//复制数据//
                    AddtoParentControl(obj, DateTimePicker, sParent);
                }
            }
            #endregion
            #region MyPictureBox
            // Picture boxes ignore the Anchor column. The runtime branch anchors them to the top,
            // and the design branch keeps the default anchor.
            if (iTypeControl == 14)
            {
                if (!bDesign)
                {
                    HPictureBox Logo = new HPictureBox();
                    Logo.Anchor = AnchorStyles.Top;
                    Logo.Design = bDesign;
                    Logo.Name = sItemID;
                    Logo.Top = sItemTop;
                    Logo.Left = sItemLeft;
                    Logo.Width = sItemWidth;
                    Logo.Height = sItemHeight;
                    Logo.Visible = bVisible;
                    Logo.FieldName = sFieldName;//字段名//
                    Logo.ReferenceFieldName = sReferenceFieldName;//引用字段名//
                    Logo.ReturnData = bReturnData;//是否取数//
                    Logo.StateAdd = bStateAdd;//
                    Logo.StateUpdate = bStateUpdate;//
                    Logo.OperationState = OperationState + 1;//通半操作状态 +1//
                    Logo.DefaultValue = sDefaultValue;//默认值//
                    Logo.QueryConnectionType = iQueryConnectionType;/*//查询关联级别//*/
                    Logo.MoveFocus = sMoveFocus;/*//移入移出执行的操作//*/
                    Logo.CopyData = bCopyData;//复制数据//
                    AddtoParentControl(obj, Logo, sParent);
                }
                else
                {
                    HPictureBox Logo = new HPictureBox();
                    Logo.Design = bDesign;
                    Logo.Name = sItemID;//控件名称可修改//
                    Logo.Top = sItemTop;
                    Logo.Left = sItemLeft;
                    Logo.Width = sItemWidth;
                    Logo.Height = sItemHeight;
                    Logo.Visible = bVisible;
                    Logo.FieldName = sFieldName;//字段名//
                    Logo.ReferenceFieldName = sReferenceFieldName;//引用字段名//
                    Logo.ReturnData = bReturnData;//是否取数//
                    Logo.StateAdd = bStateAdd;//
                    Logo.StateUpdate = bStateUpdate;//
                    Logo.OperationState = OperationState + 1;//通半操作状态 +1//
                    Logo.DefaultValue = sDefaultValue;//默认值//
                    Logo.QueryConnectionType = iQueryConnectionType;/*//查询关联级别//*/
                    Logo.MoveFocus = sMoveFocus;/*//移入移出执行的操作//*/
                    Logo.CopyData = bCopyData;//复制数据//
                    AddtoParentControl(obj, Logo, sParent);
                }
            }
            #endregion
        }
        #endregion

        #region 添加父控件
        /// <summary>添加父控件，如果父控件为空，则加入到主控件
		/// 
		/// </summary>
        public void AddtoParentControl(Control cMainControl, Control cControl,string sParent)
        {
            // A blank Parent, or a Parent that cannot be found, puts the control on the main
            // control.
            if (sParent.Trim() != "")
            {
                Control cParent = CommonFunction.FindControl(cMainControl, sParent);
                if (cParent != null)
                    cParent.Controls.Add(cControl);
                else
                    cMainControl.Controls.Add(cControl);
            }
            else
                cMainControl.Controls.Add(cControl);
        }
        #endregion

        #endregion

        #region InputCheckBox、InputComboBox、HCommandButton、GridInput、MyInputText、MyGroupRadioButton事件
        /// <summary>
        /// Each handler below forwards a control event to the matching public event, when one is
        /// subscribed, with the original sender.
        /// </summary>
        private void myInputText_TextBoxKeyDown(object sender, KeyEventArgs e)
        {
            // The null check is needed because raising an event with no subscribers would invoke a
            // null delegate and throw. The same guard is repeated in every forwarder below.
            if (InputTextKeyDown != null)
                InputTextKeyDown(sender, e);
        }

        private void myInputText_TextBoxKeyPress(object sender, KeyPressEventArgs e)
        {
            if (InputTextKeyPress != null)
                InputTextKeyPress(sender, e);
        }

        private void myInputText_HelpButtonClick(object sender, EventArgs e)
        {
            if (InputTextHelpButtonClick != null)
                InputTextHelpButtonClick(sender, e);
        }

        private void myInputText_BeforeShowConsult(object sender, EventArgs e)
        {
            if (InputTextBeforeShowConsult != null)
                InputTextBeforeShowConsult(sender, e);
        }

        private void myInputText_BeforeValidityCheck(object sender, EventArgs e)
        {
            if (InputTextBeforeValidityCheck != null)
                InputTextBeforeValidityCheck(sender, e);
        }

        private void myInputText_TextChangedLeave(object sender, EventArgs e)
        {
            if (InputTextTextChangedLeave != null)
                InputTextTextChangedLeave(sender, e);
        }

        private void InputCheckBox_CheckedChanged(object sender,EventArgs e)
        {
            if (InputCheckBoxCheckedChanged != null)
                InputCheckBoxCheckedChanged(sender, e);
        }
        
        private void MyRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            if (RadioButtonCheckedChanged != null)
                RadioButtonCheckedChanged(sender, e);
        }
        
        private void GridInput_RowEditChange(object sender, GridInput.RowChangeEventArgs e)
        {
            if (InputGridRowEditChange != null)
                InputGridRowEditChange(sender, e);
        }

        private void GridInput_CellEditChange(object sender, GridInput.RowChangeEventArgs e)
        {
            if (InputGridCellEditChange != null)
                InputGridCellEditChange(sender, e);
        }

        private void GridInput_BeforeCellShowConsult(object sender, GridInput.RowChangeEventArgs e)
        {
            if (InputGridBeforeCellShowConsult != null)
                InputGridBeforeCellShowConsult(sender, e);
        }

        private void GridInput_BeforeCellValidityCheck(object sender, GridInput.RowChangeEventArgs e)
        {
            if (InputGridBeforeCellValidityCheck != null)
                InputGridBeforeCellValidityCheck(sender, e);
        }

        private void GridInput_RowColChange(object sender, EventArgs e)
        {
            if (InputGridRowColChange != null)
                InputGridRowColChange(sender, e);
        }

        private void GridInput_AfterEdit(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
        {
            if (InputGridAfterEdit != null)
                InputGridAfterEdit(sender, e);
        }

        private void GridInput_BeforeRowColChange(object sender, C1.Win.C1FlexGrid.RangeEventArgs e)
        {
            if (InputGridBeforeRowColChange != null)
                InputGridBeforeRowColChange(sender, e);
        }

        private void GridInput_AfterRowColChange(object sender, C1.Win.C1FlexGrid.RangeEventArgs e)
        {
            if (InputGridAfterRowColChange != null)
                InputGridAfterRowColChange(sender, e);
        }

        private void GridInput_BeforeDeleteRow(object sender, GridInput.RowChangeEventArgs e)
        {
            if (InputGridBeforeDeleteRow != null)
                InputGridBeforeDeleteRow(sender, e);
        }

        private void GridInput_BeforeInsertRow(object sender, GridInput.RowChangeEventArgs e)
        {
            if (InputGridBeforeInsertRow != null)
                InputGridBeforeInsertRow(sender, e);
        }

        /// <summary>
        /// Reached only from XPButtons created in InputControlInitializeList.
        /// </summary>
        private void Button_Click(object sender, EventArgs e)
        {
            if (ButtonClick != null)
                ButtonClick(sender, e);
        }

        private void InputComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (InputComboBoxSelectedIndexChanged != null)
                InputComboBoxSelectedIndexChanged(sender, e);
        }
        /// <summary>
        /// One handler serves every input type wired to it, so subscribers tell the controls apart
        /// by the sender.
        /// </summary>
        private void InputItem_Enter(object sender, EventArgs e)
        {
            if (InputItemEnter != null)
                InputItemEnter(sender, e);
        }

        private void InputItem_Leave(object sender, EventArgs e)
        {
            if (InputItemLeave != null)
                InputItemLeave(sender, e);
        }
        #endregion 

        #region 表格初始化
        /// <summary>表格初始化
		/// 
		/// </summary>		
		public void GridStylesInitialize(string sGridInputStylesCode,Control cGrid)
		{
			// 交易数据集//
			DataSet outset = new AccessDataSet().CreatInDataSet("StylesInfo");
			// One request asks for the style rows of this code, of style type "1", under the table
			// name "BillGrid". The reply is expected in the tables "BillGrid" and "BillGridList".
			DataTable dt = new DataTable("InParameter");
			dt.Columns.Add("StylesCode");
			dt.Columns.Add("StylesType");
			dt.Columns.Add("ReturnDataTableName");
			DataRow dr = dt.NewRow();
			dr["StylesCode"] =sGridInputStylesCode;
			dr["StylesType"] = "1";
			dr["ReturnDataTableName"] = "BillGrid" ;
			dt.Rows.Add(dr);
			outset.Tables.Add(dt);
			// 请求数据集//
			DataSet returnset = new DataSet();
			// Execute sends the request set and fills returnset. When it returns false, the
			// failure text is read from the Message column of the first row of the reply's first
			// table.
			if (StaticVariable.sZENLEREXWebService.Execute(outset, out returnset))
			{
                DataTable StylesDataColmns = returnset.Tables["BillGridList"];
                // This local variable hides the class's StylesData property for the rest of the
                // block. Loading grid styles therefore leaves the combo style set untouched.
                DataTable StylesData = returnset.Tables["BillGrid"];
                if (cGrid.GetType() == typeof(GridInput))
                {
                    GridInput BillGrid = (GridInput)cGrid;
                    BillGrid.StylesData = StylesData;
                    BillGrid.StylesDataColmns = StylesDataColmns;
                    // Only GridInput also keeps the whole reply set.
                    BillGrid.StylesDatas = returnset;
                }
                else if(cGrid.GetType() == typeof(GridQuery))
                {
                    GridQuery BillGrid = (GridQuery)cGrid;
                    BillGrid.StylesData = StylesData;
                    BillGrid.StylesDataColmns = StylesDataColmns;
                }
                else
                {
                    // cGrid must be a GridInput, GridQuery or GridQueryPagination. Any other
                    // control reaches this cast and throws.
                    GridQueryPagination BillGrid = (GridQueryPagination)cGrid;
                    BillGrid.Grid.StylesData = StylesData;
                    BillGrid.Grid.StylesDataColmns = StylesDataColmns;
                }
			}
			else
				MessageWindow.Show(returnset.Tables[0].Rows[0]["Message"].ToString() ,"",MessageBoxButtons.OK,MessageBoxIcon.Error);
			returnset = null;
		}
		#endregion
		
		#region 恢复输入值
		/// <summary>恢复输入值
		/// 
		/// </summary>
		public void InputControlResume(Control obj)
        {
            // Fresh samples are created because earlier walks leave these fields pointing at live
            // form controls. The exact type comparisons only need an object of the right class.
            typeMyInputText = new MyInputText();
            typeInputCheckBox = new InputCheckBox();
            typeGroupRadioButton = new GroupRadioButton();
            typeGridInput = new GridInput();
            typeInputComboBox = new InputComboBox();
            typeHNumericUpDown = new HNumericUpDown();
            typeTabControl = new TabControl();
            // Only the children of obj are visited, not obj itself, so passing a single input
            // control directly resets nothing.
            for (int i = 0; i < obj.Controls.Count; i++)
                GetRecursiveInputControlResume(obj.Controls[i]);
        }

        /// <summary>
        /// A matched input control is handled and not searched further. Only containers that match
        /// no input type have their children walked.
        /// </summary>
        private void GetRecursiveInputControlResume(Control obj)
        {
            // The type* fields act only as type samples for an exact GetType match, so a subclass
            // of these controls falls through to the recursive branch. They are recreated at the
            // start of each public walk.
            if (obj.GetType() == typeMyInputText.GetType())
            {
                typeMyInputText = (MyInputText)obj;
                // On a query-condition form, only text boxes and combos flagged ShowDefaultValue
                // are reset. Every other type is skipped below without recursing.
                if (bQueryConditionForm && !typeMyInputText.ShowDefaultValue)
                    return;
                // Text boxes are reset only when flagged Resume. The validity message is cleared
                // as well, so a reset value is not reported as invalid.
                if (typeMyInputText.Resume)
                {
                    typeMyInputText.ResumeDefaultValue();
                    typeMyInputText.ValidityValue = string.Empty;
                }
            }
            else if (obj.GetType() == typeInputComboBox.GetType())
            {
                typeInputComboBox = (InputComboBox)obj;
                if (bQueryConditionForm && !typeInputComboBox.ShowDefaultValue)
                    return;
                // Combos are reset whenever they are reached, with no Resume flag to check, unlike
                // text boxes and grids.
                typeInputComboBox.ResumeDefaultValue();
            }
            else
            {
                if (bQueryConditionForm)
                    return;
                else if (obj.GetType() == typeGroupRadioButton.GetType())
                {
                    typeGroupRadioButton = (GroupRadioButton)obj;
                    typeGroupRadioButton.ResumeDefaultValue();
                }
                else if (obj.GetType() == typeInputCheckBox.GetType())
                {
                    typeInputCheckBox = (InputCheckBox)obj;
                    typeInputCheckBox.ResumeDefaultValue();
                }
                else if (obj.GetType() == typeGridInput.GetType())
                {
                    typeGridInput = (GridInput)obj;
                    if (typeGridInput.Resume)
                        typeGridInput.GridResume();
                }
                else if (obj.GetType() == typeHNumericUpDown.GetType())
                {
                    typeHNumericUpDown = (HNumericUpDown)obj;
                    typeHNumericUpDown.ResumeDefaultValue();
                }
                else if (obj is IUserControl)
                {
                    // IUserControl is tested only after the concrete types, so a control whose
                    // exact type is one of those is handled by that type's own branch.
                    IUserControl userControl = (IUserControl)obj;
                    userControl.ResumeDefaultValue();
                }
                else
                {
                    // Tab controls go back to their first page, and every unmatched container is
                    // searched for inputs.
                    if (obj.GetType() == typeTabControl.GetType())
                    {
                        typeTabControl = (TabControl)obj;
                        typeTabControl.SelectedIndex = 0;
                    }
                    int iCount = obj.Controls.Count;
                    for (int i = 0; i < iCount; i++)
                        GetRecursiveInputControlResume(obj.Controls[i]);
                }
            }
        }
        #endregion
		
		#region 窗体验证
		/// <summary>窗体验证
		/// 
		/// </summary>
		public Boolean DataValidity(Control obj)
		{
            // Only the four samples the checks need are recreated. The other type* fields keep
            // whatever earlier walks left in them.
            typeMyInputText = new MyInputText();
			typeGroupRadioButton = new GroupRadioButton();
            typeGridInput = new GridInput();
            typeInputComboBox = new InputComboBox();

			// Controls are checked in child-collection order, and the first failure returns false.
			int iCount = obj.Controls.Count;
			// Only the children of obj are checked, in collection order, and obj itself is not.
			for (int i = 0 ; i < iCount;i ++)
				if (!GetRecursiveDataValidity(obj.Controls[i]))
					return false;
			return true;
		}
		
		/// <summary>
		/// Returns false after showing a message and moving focus for the first invalid control.
		/// Returns true when this control and all of its descendants pass.
		/// </summary>
		private Boolean GetRecursiveDataValidity(Control obj)
		{
			//单选按钮组的值一定，不需要验证//
			if (obj.GetType() == typeGroupRadioButton.GetType())
				return (true);
			if (obj.GetType() == typeMyInputText.GetType())
			{
				// For NotAllowEmpty boxes, numeric zero counts as empty. A data type 2 box holding
				// "0.00" parses to 0 and fails, and for data type 1 the text is parsed as a long,
				// so "007" passes while "0" fails.
				typeMyInputText = (MyInputText)obj;
                //如果当前的录入不是编辑状态，不需要检查//
                if (!typeMyInputText.ShowValidityMessage)
                    return true;
				//录入框是不可为空
                if (typeMyInputText.NotAllowEmpty)
                    if (typeMyInputText.TextBoxText.Trim() == "" || (typeMyInputText.DataType == 1 && long.Parse(typeMyInputText.TextBoxText.Trim()) == 0) || (typeMyInputText.DataType == 2 && decimal.Parse(typeMyInputText.TextBoxText.Trim()) == 0))
					{
                        // Colons are removed so the message names the field cleanly. For example,
                        // the label "Amount:" gives "Amount".
                        string s = typeMyInputText.LabelText.Replace(":", "");
                        // When the label holds only a colon, ErrorMessageName names the field in
                        // the message.
                        if (s.Trim() == string.Empty)
                            s = typeMyInputText.ErrorMessageName.Trim();
                        if ((typeMyInputText.DataType == 1) || (typeMyInputText.DataType == 2))
                            MessageWindow.Show("\"" + s + "\"不能为空或为零！", StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        else
                            MessageWindow.Show("\"" + s + "\"不能为空！", StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        // When the failing control sits directly on a TabPage, that page is
                        // selected first so the control can take focus.
                        Crownwood.Magic.Controls.TabPage tp = new TabPage();
                        if (tp.GetType() == typeMyInputText.Parent.GetType())
                        {
                            tp = (Crownwood.Magic.Controls.TabPage)typeMyInputText.Parent;
                            tp.Selected = true;
                        }
                        // Focus moves to the failing box after its page has been selected, so the
                        // user lands on the field named in the message.
                        typeMyInputText.Focus();
                        tp = null;
                        return false;
					}
				//不通过正则表验证//
                if (typeMyInputText.ValidityValue != string.Empty)
				{
                    // A non-empty ValidityValue is taken as the message of a failed check and is
                    // shown exactly as stored.
                    MessageWindow.Show(typeMyInputText.ValidityValue, StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    Crownwood.Magic.Controls.TabPage tp = new TabPage();
                    if (tp.GetType() == typeMyInputText.Parent.GetType())
                    {
                        tp = (Crownwood.Magic.Controls.TabPage)typeMyInputText.Parent;
                        tp.Selected = true;
                    }
                    typeMyInputText.Focus();
                    tp = null;
                    return false;
				}
			}
			
			// The combo's empty check compares the Value property with an empty string. Its other
			// check reports the ValidityValue message.
			if (obj.GetType() == typeInputComboBox.GetType())
			{
                typeInputComboBox = (InputComboBox)obj;
                //录入框是不可为空
                if (typeInputComboBox.NotAllowEmpty && typeInputComboBox.Value == "")
				{
                    // Combo messages always use the wording for empty values only, because a combo
                    // value is never tested for zero.
                    string s = typeInputComboBox.Caption.Replace(":", "");
                    MessageWindow.Show("\"" + s + "\"不能为空！", StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    Crownwood.Magic.Controls.TabPage tp = new TabPage();
                    if (tp.GetType() == typeInputComboBox.Parent.GetType())
                    {
                        tp = (Crownwood.Magic.Controls.TabPage)typeInputComboBox.Parent;
                        tp.Selected = true;
                    }
                    typeInputComboBox.Focus();
                    tp = null;
                    return false;
				}

                if(typeInputComboBox.ValidityValue !=string.Empty)
				{
                    MessageWindow.Show(typeInputComboBox.ValidityValue, StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    Crownwood.Magic.Controls.TabPage tp = new TabPage();
                    if (tp.GetType() == typeInputComboBox.Parent.GetType())
                    {
                        tp = (Crownwood.Magic.Controls.TabPage)typeInputComboBox.Parent;
                        tp.Selected = true;
                    }
                    typeInputComboBox.Focus();
                    tp = null;
                    return false;
				}
			}

            // A grid validates itself. The walk stops at the first failing control, so only one
            // error is shown at a time.
            if (obj.GetType() == typeGridInput.GetType())
            {
                typeGridInput = (GridInput)obj;
                if (!typeGridInput.DataValidity())
                {
                    Crownwood.Magic.Controls.TabPage tp = new TabPage();
                    if (tp.GetType() == typeGridInput.Parent.GetType())
                    {
                        tp = (Crownwood.Magic.Controls.TabPage)typeGridInput.Parent;
                        tp.Selected = true;
                    }
                    typeGridInput.Focus();
                    tp = null;
                    return false;
                }
            }
            // Every control that passed, text boxes, combos and grids included, also has its own
            // child controls walked. Only radio groups return before their children.
            int iCount = obj.Controls.Count;
			for(int i = 0;i < iCount;i ++)
				if(!GetRecursiveDataValidity(obj.Controls[i]))
					return false ;
			return true;
		}
		#endregion
		
		#region 表单浏览过程
		/// <summary>表单浏览过程
        /// 表单浏览数据到控件
		/// </summary>
        public void BrowseData(Control obj, string sMainTableName, DataSet dsBillData)
        {
            // The walk visits only obj's children, in collection order, and compares each against
            // these freshly created samples.
            typeMyInputText = new MyInputText();
            typeInputCheckBox = new InputCheckBox();
            typeGroupRadioButton = new GroupRadioButton();
            typeInputComboBox = new InputComboBox();
            typeGridInput = new GridInput();
            typeHNumericUpDown = new HNumericUpDown();

            DataRow drBillMain;
            // A missing or empty main table gives a null row. The single-value controls then
            // return early, while grids still load their own tables.
            if (dsBillData.Tables[sMainTableName] == null || dsBillData.Tables[sMainTableName].Rows.Count == 0)
                drBillMain = null;
            else
                drBillMain = dsBillData.Tables[sMainTableName].Rows[0];

            // The main table itself, which may be null, is passed along for the ReferenceMerge
            // branch. That branch reads every row of the table, not just the first.
            int iCount = obj.Controls.Count;
            for (int i = 0; i < iCount; i++)
                GetRecursiveBrowseData(obj.Controls[i], drBillMain, dsBillData,dsBillData.Tables[sMainTableName]);
        }

        /// <summary>
        /// Handles one control, and its children only when it matches no input type. Each input
        /// branch returns, so the children of an input control are never browsed.
        /// </summary>
        private void GetRecursiveBrowseData(Control obj, DataRow drBillMain, DataSet dsBillData,DataTable dtBillMain)
        {
            // Any exception thrown while browsing is swallowed here, which ends this branch of the
            // walk with no message.
            try
            {
                if (obj.GetType() == typeMyInputText.GetType())
                {
                    if (drBillMain == null)
                        return;

                    typeMyInputText = (MyInputText)obj;

                    // During a copy, only controls flagged CopyData receive values. The others
                    // keep what they hold.
                    if (CopyOperation && !typeMyInputText.CopyData)
                        return;

                    string s;
                    // Reference mode reads the ReferenceFieldName column instead of FieldName. The
                    // same switch is applied to every control type below.
                    if (this.bReferenceDataOperation)
                        s = typeMyInputText.ReferenceFieldName.Trim();
                    else
                        s = typeMyInputText.FieldName.Trim();

                    // A field missing from the main table leaves the control untouched rather than
                    // blanking it.
                    if (s.Trim() != "" && drBillMain.Table.Columns.Contains(s))
                    {
                        //文本整合
                        string sValue = drBillMain[s].ToString().Trim();
                        // ReferenceMerge fills the box with the field's distinct non-empty values
                        // from every row of the main table, joined by commas, instead of the value
                        // from the first row alone.
                        if (typeMyInputText.ReferenceMerge)
                        {
                            string ss = string.Empty;
                            // With QuoteMerge the current text is kept and new values are appended
                            // to it. Otherwise the list is rebuilt from the rows of the main table
                            // alone.
                            if (QuoteMerge)
                                ss = typeMyInputText.TextBoxText;
                            // dtBillMain is not null here, because a non-null drBillMain was taken
                            // from it.
                            foreach (DataRow dr in dtBillMain.Rows)
                            {
                                string s1 = dr[s].ToString().Trim();
                                if (s1 != string.Empty)
                                {
                                    // Commas inside a single stored value are hidden behind "#&*"
                                    // so GetStringValue does not split them as list separators.
                                    // They are put back after the list is built. For example,
                                    // "a,b" and "c" give "a#&*b,c", which is shown as "a,b,c".
                                    s1 = s1.Replace(",", "#&*");
                                    // A value is appended only if it is not already in the list,
                                    // so duplicate rows contribute once.
                                    if (CommonFunction.GetStringValue(s1, ss, ',') == string.Empty)
                                        if (ss != "")
                                            ss = ss + "," + s1;
                                        else ss = s1;
                                }
                            }
                            typeMyInputText.TextBoxText = ss.Replace("#&*", ",");
                        }
                        else
                            typeMyInputText.TextBoxText = sValue;
                        // Loading clears the changed flag and any earlier validity message, so
                        // freshly browsed data is not re-checked as an edit.
                        typeMyInputText.bTextChanged = false;
                        typeMyInputText.ValidityValue = string.Empty;
                    }
                    return;
                }

                if (obj.GetType() == typeInputComboBox.GetType())
                {
                    if (drBillMain == null)
                        return;

                    typeInputComboBox = (InputComboBox)obj;

                    if (CopyOperation && !typeInputComboBox.CopyData)
                        return;
                    string s;
                    if (this.bReferenceDataOperation)
                        s = typeInputComboBox.ReferenceFieldName.Trim();
                    else
                        s = typeInputComboBox.FieldName.Trim();

                    if (s.Trim() != "" && drBillMain.Table.Columns.Contains(s))
                    {
                        // bSelectedIndexChanged is cleared around the assignment and restored
                        // afterwards, so loading a stored value is not treated as a user
                        // selection.
                        typeInputComboBox.bSelectedIndexChanged = false;
                        typeInputComboBox.Value = drBillMain[s].ToString().Trim();
                        typeInputComboBox.bSelectedIndexChanged = true;
                    }
                    return;
                }

                if (obj.GetType() == typeHNumericUpDown.GetType())
                {
                    if (drBillMain == null)
                        return;

                    typeHNumericUpDown = (HNumericUpDown)obj;

                    if (CopyOperation && !typeHNumericUpDown.CopyData)
                        return;

                    string s;
                    if (this.bReferenceDataOperation)
                        s = typeHNumericUpDown.ReferenceFieldName.Trim();
                    else
                        s = typeHNumericUpDown.FieldName.Trim();

                    // An empty stored value sets the spinner to its Minimum. Other text is parsed
                    // as a decimal, and a value that cannot be parsed or set ends this branch
                    // through the catch below.
                    if (s.Trim() != "" && drBillMain.Table.Columns.Contains(s))
                        if (drBillMain[s].ToString().Trim() == "")
                            typeHNumericUpDown.Value = typeHNumericUpDown.Minimum;
                        else
                            typeHNumericUpDown.Value = decimal.Parse(drBillMain[s].ToString().Trim());
                    return;
                }

                if (obj is IUserControl)
                {
                    if (drBillMain == null)
                        return;

                    IUserControl userControl = (IUserControl)obj;

                    if (CopyOperation && !userControl.CopyData)
                        return;
                    string s;
                    if (this.bReferenceDataOperation)
                        s = userControl.ReferenceFieldName.Trim();
                    else
                        s = userControl.FieldName.Trim();

                    // Custom controls receive the stored text untrimmed, while the other
                    // single-value controls receive trimmed text.
                    if (s.Trim() != "" && drBillMain.Table.Columns.Contains(s))
                        userControl.DataValue = drBillMain[s].ToString();
                    return;
                }

                if (obj.GetType() == typeInputCheckBox.GetType())
                {
                    if (drBillMain == null)
                        return;

                    typeInputCheckBox = (InputCheckBox)obj;

                    if (CopyOperation && !typeInputCheckBox.CopyData)
                        return;

                    string s;
                    if (this.bReferenceDataOperation)
                        s = typeInputCheckBox.ReferenceFieldName.Trim();
                    else
                        s = typeInputCheckBox.FieldName.Trim();

                    // Only "0" and "False" read as unchecked. Any other text, including an empty
                    // string, checks the box.
                    if (s.Trim() != "" && drBillMain.Table.Columns.Contains(s))
                        typeInputCheckBox.Checked = (drBillMain[s].ToString().Trim() == "0" || drBillMain[s].ToString().Trim() == "False") ? false : true;
                    return;
                }

                if (obj.GetType() == typeGroupRadioButton.GetType())
                {
                    if (drBillMain == null)
                        return;

                    typeGroupRadioButton = (GroupRadioButton)obj;

                    if (CopyOperation && !typeGroupRadioButton.CopyData)
                        return;
                    string s;
                    if (this.bReferenceDataOperation)
                        s = typeGroupRadioButton.ReferenceFieldName.Trim();
                    else
                        s = typeGroupRadioButton.FieldName.Trim();
                    if (s.Trim() != "" && drBillMain.Table.Columns.Contains(s))
                        typeGroupRadioButton.value = drBillMain[s].ToString().Trim();
                    return;
                }

                if (obj.GetType() == typeGridInput.GetType())
                {
                    typeGridInput = (GridInput)obj;

                    // The grid receives the reference and copy flags before its data source is
                    // set, so the load sees the right mode.
                    typeGridInput.ReferenceDataOperation = this.bReferenceDataOperation;

                    // A grid keeps the copy flag from the most recent BrowseData call, because
                    // BrowseRowData never sets it.
                    typeGridInput.CopyOperation = this.bCopyOperation;

                    // A grid with no DataTableName keeps its current data. The table is looked up
                    // by that name in the data set.
                    if (typeGridInput.DataTableName.Trim() != "")
                        typeGridInput.GridDataSource = dsBillData.Tables[typeGridInput.DataTableName];
                    return;
                }
                int iCount = obj.Controls.Count;
                for (int i = 0; i < iCount; i++)
                    GetRecursiveBrowseData(obj.Controls[i], drBillMain, dsBillData, dtBillMain);
            }
            catch
            {
            }
        }
		#endregion

		#region 取得控件内数据过程
		/// <summary>取得控件内数据过程
		/// 
		/// </summary>		
		public DataSet GetData(Control obj,string sMainTableName)
		{
			// The returned set holds the grid tables in walk order, followed by the main header
			// table.
			DataSet ds = new DataSet();
			typeMyInputText = new MyInputText();
			typeInputCheckBox = new InputCheckBox();
			typeGroupRadioButton = new GroupRadioButton();
			typeGridInput = new GridInput();
            typeInputComboBox = new InputComboBox();
            typeHNumericUpDown = new HNumericUpDown();
			// htGetData and htGetDataCode are parallel tables keyed by the same running index
			// 0..n-1. Every add to one must be paired with an add to the other, and the index must
			// then be bumped.
			htGetData = new Hashtable();
			htGetDataCode = new Hashtable();
			htGetDataIndex = 0;
			DataTable dt = new DataTable(sMainTableName);
			
			int iCount = obj.Controls.Count;

            for (int i = 0; i < iCount; i++)
                GetRecursiveGetData(obj.Controls[i],ds);
			
			// Column order follows the order in which controls were found during the walk. A
			// FieldName used twice makes Columns.Add throw, because a DataTable cannot hold two
			// columns of the same name.
			int iHtGetDataCodeCount = htGetDataCode.Count;
			for (int i = 0;i < iHtGetDataCodeCount;i ++)
				dt.Columns.Add(htGetDataCode[i].ToString());
			// For example, a text box with FieldName Code holding " A1 " and a checked checkbox
			// with FieldName Closed give the columns Code and Closed and one row holding "A1" and
			// "1". The columns are text columns, so the numeric 1 is stored as text. With nothing
			// collected, the table has no columns but still one row.
			DataRow dtr = dt.NewRow();
			
			// Exactly one row is produced. Value i goes into the column named by code i, so the
			// two tables must stay the same length.
			int iHtGetDataCount = htGetData.Count;
			for (int i = 0;i < iHtGetDataCount;i ++)
				dtr[htGetDataCode[i].ToString()] = htGetData[i];
			dt.Rows.Add(dtr);
			// The main table is added after the walk, so it comes after any grid tables in
			// ds.Tables.
			ds.Tables.Add(dt);
			return ds;
		}
		
		/// <summary>
		/// Collects one control's value into the parallel hashtables, or adds a grid's table to ds,
		/// and walks children only for controls that match none of the types below.
		/// </summary>
		private void GetRecursiveGetData(Control obj, DataSet ds)
		{
            // While printing, a visible HLabel with a ReferenceFieldName adds its caption as a
            // header value under that name. Labels are never read outside printing, and a label
            // never recurses into children.
            if (bPrint && obj.GetType() == typeof(HLabel))
            {
                HLabel hLabel = (HLabel)obj;
                if (obj.Visible && hLabel.ReferenceFieldName.Trim() != string.Empty)
                {
                    htGetData.Add(htGetDataIndex, hLabel.Text);
                    htGetDataCode.Add(htGetDataIndex, hLabel.ReferenceFieldName);
                    htGetDataIndex += 1;
                }
                return;
            }
			
			if (obj.GetType() == typeMyInputText.GetType())
			{
				typeMyInputText = (MyInputText)obj;
				// When bPrint is set, every text box is collected whether or not ReturnData is
				// set, so printed headers see all fields.
				if (typeMyInputText.ReturnData || this.bPrint)
				{
					// Merging runs only for a real data read, not for printing. It also writes the
					// merged list back into the text box before storing it.
					if (typeMyInputText.ReferenceMerge && this.bPrint == false)
					{
                        // The merged list replaces the text the user sees and is stored untrimmed,
                        // unlike the plain branch below, which stores trimmed text.
                        typeMyInputText.TextBoxText = GetMergeDataColumn(typeMyInputText.FieldName, typeMyInputText.TextBoxText);
                        htGetData.Add(htGetDataIndex, typeMyInputText.TextBoxText);
					}
					else
                        htGetData.Add(htGetDataIndex, typeMyInputText.TextBoxText.Trim());
                    // The column is always named by FieldName, even in reference mode.
                    // ReferenceFieldName is used only when data is read back in.
                    htGetDataCode.Add(htGetDataIndex, typeMyInputText.FieldName);
					htGetDataIndex += 1;
				}
				return;
			}
			
			if (obj.GetType() == typeInputComboBox.GetType())
			{
				typeInputComboBox = (InputComboBox) obj;
				if (typeInputComboBox.ReturnData || this.bPrint)
				{
					// For printing, combo boxes and radio groups give their display text. For data
					// they give the stored value.
					if (this.bPrint)
                        htGetData.Add(htGetDataIndex, typeInputComboBox.Text);
					else
                        htGetData.Add(htGetDataIndex, typeInputComboBox.Value);
                    htGetDataCode.Add(htGetDataIndex, typeInputComboBox.FieldName);
					htGetDataIndex += 1;
				}
				return;
			}
			
            if (obj.GetType() == typeHNumericUpDown.GetType())
            {
                typeHNumericUpDown = (HNumericUpDown)obj;
                if (typeHNumericUpDown.ReturnData || this.bPrint)
                {
                    // The spinner value is rounded to a whole number through the "0" format before
                    // it is stored, so 3.6 is stored as 4.
                    htGetData.Add(htGetDataIndex, int.Parse(typeHNumericUpDown.Value.ToString("0")));
                    htGetDataCode.Add(htGetDataIndex, typeHNumericUpDown.FieldName);
                    htGetDataIndex += 1;
                }
                return;
            }

			if (obj.GetType() == typeInputCheckBox.GetType())
			{
				typeInputCheckBox = (InputCheckBox)obj;
				if (typeInputCheckBox.ReturnData || this.bPrint)
				{
					// The checkbox is stored as 1 or 0, the same encoding the browse path reads
					// back.
					if (typeInputCheckBox.Checked)
					{
                        htGetData.Add(htGetDataIndex, 1);
					}
					else
                        htGetData.Add(htGetDataIndex, 0);
                    htGetDataCode.Add(htGetDataIndex, typeInputCheckBox.FieldName);
					htGetDataIndex += 1;
				}
				return;
			}
			
			if (obj.GetType() == typeGroupRadioButton.GetType())
			{
				typeGroupRadioButton = (GroupRadioButton) obj;
				if (typeGroupRadioButton.ReturnData || this.bPrint)
				{
					if (this.bPrint)
                        htGetData.Add(htGetDataIndex, typeGroupRadioButton.GetItemText());
					else
                        htGetData.Add(htGetDataIndex, typeGroupRadioButton.value);
                    htGetDataCode.Add(htGetDataIndex, typeGroupRadioButton.FieldName);
					htGetDataIndex += 1;
				}
				return;
			}
			
			if (obj is IUserControl)
			{
                IUserControl userControl = (IUserControl)obj;
				if (userControl.ReturnData || this.bPrint)
				{
                    htGetData.Add(htGetDataIndex, userControl.DataValue.ToString());
                    htGetDataCode.Add(htGetDataIndex, userControl.FieldName);
					htGetDataIndex += 1;
				}
				return;
			}

            if (obj.GetType() == typeGridInput.GetType())
            {
                typeGridInput = (GridInput)obj;
                if (typeGridInput.ReturnData || this.bPrint)
                {
                    typeGridInput.Print = this.bPrint;
                    // Grids add a copy of their data table, so the returned set does not share the
                    // live grid table. Two grids whose tables share a name would clash when added
                    // to the same data set.
                    ds.Tables.Add(typeGridInput.GridDataSource.Copy());
                }
                return;
            }

            // A GridQuery is always collected, with no ReturnData check, through its own
            // GetGridDataSource.
            if (obj.GetType() == typeof(GridQuery))
            {
                GridQuery obj1 = (GridQuery)obj;
                // The table is added exactly as GetGridDataSource returns it. Unlike GridInput
                // tables, no copy is made here.
                ds.Tables.Add(obj1.GetGridDataSource());
                return;
            }
            // Only controls that matched none of the types above are searched recursively. A
            // matched input control's own children are never visited.
            int iCount = obj.Controls.Count;
            for (int i = 0; i < iCount; i++)
                GetRecursiveGetData(obj.Controls[i], ds);
		}
		#endregion
		
		#region 控件操作过程
		/// <summary>控件操作状态过程
		/// 
		/// </summary>
		public void ControlOperationState(Control obj,int iOperationState)
        {
            typeMyInputText = new MyInputText();
            typeInputCheckBox = new InputCheckBox();
            typeGroupRadioButton = new GroupRadioButton();
            typeGridInput = new GridInput();
            typeInputComboBox = new InputComboBox();
            typeHNumericUpDown = new HNumericUpDown();
            int iCount = obj.Controls.Count;
            // Inputs, custom controls, grids and exact XPButtons receive the shifted state.
            // Labels, date pickers and picture boxes that are not IUserControl, and plain
            // containers, are only walked through.
            for(int i = 0;i < iCount;i ++)
				GetRecursiveControlOperationState(obj.Controls[i],iOperationState);
		}

		/// <summary>
		/// This method compares against the type* fields, so a public walk such as
		/// ControlOperationState must have created them first. Until then they are null and the
		/// first GetType call on them throws.
		/// </summary>
		public void GetRecursiveControlOperationState(Control obj,int iOperationState)
		{
			if (obj.GetType() == typeMyInputText.GetType())
			{
				typeMyInputText =(MyInputText) obj;
				// Controls store the caller's state plus one, matching the offset applied when
				// they were created.
				typeMyInputText.OperationState = iOperationState + 1 ;
				return ;
			}
			
			if (obj.GetType() == typeInputCheckBox.GetType())
			{
				typeInputCheckBox =(InputCheckBox) obj;
				typeInputCheckBox.OperationState = iOperationState + 1;
				return ;
			}
			
			if (obj.GetType() == typeGroupRadioButton.GetType())
			{
				typeGroupRadioButton =(GroupRadioButton) obj;
				typeGroupRadioButton.OperationState = iOperationState + 1;
				return ; 
			}
			
			if (obj.GetType() == typeInputComboBox.GetType())
			{
				typeInputComboBox =(InputComboBox) obj;
				typeInputComboBox.OperationState = iOperationState + 1 ;
				return ; 
			}
			
			if (obj.GetType() == typeHNumericUpDown.GetType())
			{
				typeHNumericUpDown =(HNumericUpDown) obj;
				typeHNumericUpDown.OperationState = iOperationState + 1;
				return ;
			}
			
			if (obj is IUserControl)
			{
                IUserControl userControl = (IUserControl)obj;
				userControl.OperationState = iOperationState + 1;
				return ;
			}
			
			if (obj.GetType() == typeGridInput.GetType())
			{
				typeGridInput =(GridInput) obj ;
				typeGridInput.OperationState = iOperationState + 1 ;
                return;
			}

            // Buttons take the state too, and matched controls do not recurse.
            if (obj.GetType() == typeof(XPButton))
            {
                XPButton XPB = (XPButton)obj;
                XPB.OperationState = iOperationState + 1;
                return;
            }

			int iCount = obj.Controls.Count;
			for(int i = 0;i < iCount ;i ++ )
				GetRecursiveControlOperationState(obj.Controls[i],iOperationState);
		}
		#endregion

		#region 创建查询条件过程
		/// <summary>创建查询条件过程
		/// 
		/// </summary>
		public DataSet CreateQueryCondition(Control obj)
		{
            typeMyInputText = new MyInputText();
            typeInputComboBox = new InputComboBox();
            typeInputCheckBox = new InputCheckBox();
			typeGroupRadioButton = new GroupRadioButton();
            typeHNumericUpDown = new HNumericUpDown();
            typeGridInput = new GridInput();
			// There is one row per condition. Name is the control name, and DataType and
			// QueryConnectionType use the codes listed below.
			DataTable dtQueryCondition = new DataTable("QueryCondition");
			// All five columns are created as text columns, so numeric codes such as DataType 2 or
			// a checkbox value of 1 are stored as their text.
			dtQueryCondition.Columns.Add("Name");
			dtQueryCondition.Columns.Add("Value");
            dtQueryCondition.Columns.Add("FieldName");
			//0：字符串,1:整数,2:数值,3:日期,4:日期时间,5:日期范围
            dtQueryCondition.Columns.Add("DataType");
            //0:操作，1：=关联，3：>=关联，4：<=关联
            dtQueryCondition.Columns.Add("QueryConnectionType");
            DataSet ds = new DataSet();
            for (int i = 0; i < obj.Controls.Count; i++)
                GetRecursiveCreateQueryCondition(obj.Controls[i],dtQueryCondition,ds);
			// The condition table is added last, after any grid tables collected during the walk.
			ds.Tables.Add(dtQueryCondition);
			return ds;
		}
		
		private void GetRecursiveCreateQueryCondition(Control obj,DataTable dtQueryCondition,DataSet ds)
		{
			if (obj.GetType() == typeMyInputText.GetType())
			{
				typeMyInputText = (MyInputText)obj;
                // In mode 0 only controls flagged ReturnData become conditions. Modes 1 and 2 take
                // every control of these types.
                if (this.CreateQueryConditionType == 0 && !typeMyInputText.ReturnData)
                    return;
				DataRow dr = dtQueryCondition.NewRow();
				// Name holds the control's own name, while FieldName is stored separately below.
				// Just after this, only the exact lowercase text "null" in an integer or numeric
				// box is turned into an empty value.
				dr["Name"] = typeMyInputText.Name;
                //数字录入为"null"时取空值
                if ((typeMyInputText.DataType == 2 || typeMyInputText.DataType == 1) && typeMyInputText.TextBoxText == "null")
                    dr["Value"] = string.Empty;
                else
                    dr["Value"] = typeMyInputText.TextBoxText.Trim();
                dr["FieldName"] = typeMyInputText.FieldName;
                // DataType is the box's own code from the layout row, so a date box reports 3 and
                // a date-time box reports 4.
                dr["DataType"] = typeMyInputText.DataType;
                dr["QueryConnectionType"] = typeMyInputText.QueryConnectionType ;
                dtQueryCondition.Rows.Add(dr);
                return;
			}

            if (obj.GetType() == typeHNumericUpDown.GetType())
            {
                typeHNumericUpDown = (HNumericUpDown)obj;
                if (this.CreateQueryConditionType == 0 && !typeHNumericUpDown.ReturnData)
                    return;
                DataRow dr = dtQueryCondition.NewRow();
                dr["Name"] = typeHNumericUpDown.Name;
                // The "###" format rounds to a whole number and gives an empty string for zero, so
                // a zero spinner adds an empty value typed as integer.
                dr["Value"] = typeHNumericUpDown.Value.ToString("###");
                dr["FieldName"] = typeHNumericUpDown.FieldName;
                // Spinners are always reported as integer conditions, whatever their decimal
                // places.
                dr["DataType"] = 1;
                dr["QueryConnectionType"] = typeHNumericUpDown.QueryConnectionType;
                dtQueryCondition.Rows.Add(dr);
                return;
            }

            if (obj.GetType() == typeInputComboBox.GetType())
            {
                typeInputComboBox = (InputComboBox)obj;
                if (this.CreateQueryConditionType == 0 && !typeInputComboBox.ReturnData)
                    return;
                // A year-and-period combo is split into two conditions only in mode 0. Modes 1 and
                // 2 pass the combined value as one row.
                if (typeInputComboBox.YearAndPeriod == false || this.CreateQueryConditionType == 1 || this.CreateQueryConditionType == 2)
                {
                    DataRow dr = dtQueryCondition.NewRow();
                    dr["Name"] = typeInputComboBox.Name;
                    // Mode 2 passes display text, while the other modes pass the stored value.
                    if (this.CreateQueryConditionType == 2)
                        dr["Value"] = typeInputComboBox.Text;
                    else
                        dr["Value"] = typeInputComboBox.Value;
                    dr["FieldName"] = typeInputComboBox.FieldName;
                    // Combos are always reported as string conditions, even when their values look
                    // numeric.
                    dr["DataType"] = 0;
                    dr["QueryConnectionType"] = typeInputComboBox.QueryConnectionType;
                    dtQueryCondition.Rows.Add(dr);
                }
                else
                {//如果是年度和期间形式的查询条件,增加一个字段：年度编码+Period
                    DataRow dr1 = dtQueryCondition.NewRow();
                    dr1["Name"] = typeInputComboBox.Name;
                    // The first four characters are taken as the year, which assumes the year.MM
                    // layout built by CreatePeriodTable. A shorter non-empty value makes Substring
                    // throw.
                    if (typeInputComboBox.Value.Trim() == string.Empty)
                        dr1["Value"] = "";
                    else
                        dr1["Value"] = typeInputComboBox.Value.Substring(0, 4);
                    dr1["FieldName"] = typeInputComboBox.FieldName;
                    dr1["DataType"] = 0;
                    dr1["QueryConnectionType"] = typeInputComboBox.QueryConnectionType;
                    dtQueryCondition.Rows.Add(dr1);

                    DataRow dr2 = dtQueryCondition.NewRow();
                    // The period row's name is the combo name followed by "_Period".
                    dr2["Name"] = typeInputComboBox.Name + "_Period";
                    // Characters 5 and 6 are the month after the dot, so one stored value is split
                    // into a year row and a period row.
                    if (typeInputComboBox.Value.Trim() == string.Empty)
                        dr2["Value"] = "";
                    else
                        dr2["Value"] = typeInputComboBox.Value.Substring(5, 2);
                    // The period row takes the combo's ReferenceFieldName as its field, so that
                    // column must name the period field for the split condition to work.
                    dr2["FieldName"] = typeInputComboBox.ReferenceFieldName;
                    dr2["DataType"] = 0;
                    dr2["QueryConnectionType"] = typeInputComboBox.QueryConnectionType;
                    dtQueryCondition.Rows.Add(dr2);
                }
                return;
            }
			
			if (obj.GetType() == typeInputCheckBox.GetType())
			{
				typeInputCheckBox=(InputCheckBox)obj;
                if (this.CreateQueryConditionType == 0 && !typeInputCheckBox.ReturnData)
                    return;
				DataRow dr = dtQueryCondition.NewRow();
				dr["Name"] = typeInputCheckBox.Name;
				// A checkbox always gives 1 or 0 typed as integer, so an unchecked box still adds
				// a condition on 0.
				dr["Value"] = typeInputCheckBox.Checked ? 1:0;
                dr["FieldName"] = typeInputCheckBox.FieldName;
                dr["DataType"] = 1;
                dr["QueryConnectionType"] = typeInputCheckBox.QueryConnectionType;
                dtQueryCondition.Rows.Add(dr);
				return;
			}
			
			if (obj.GetType() == typeGroupRadioButton.GetType())
			{
				typeGroupRadioButton = (GroupRadioButton)obj;
                if (this.CreateQueryConditionType == 0 && !typeGroupRadioButton.ReturnData)
                    return;
				DataRow dr = dtQueryCondition.NewRow();
				dr["Name"] = typeGroupRadioButton.Name;
                if (this.CreateQueryConditionType == 2)
                    dr["Value"] = typeGroupRadioButton.GetItemText();
                else
                    dr["Value"] = typeGroupRadioButton.value;
                dr["FieldName"] = typeGroupRadioButton.FieldName;
                // Radio groups are always reported as string conditions.
                dr["DataType"] = 0;
                dr["QueryConnectionType"] = typeGroupRadioButton.QueryConnectionType;
                dtQueryCondition.Rows.Add(dr);
				return;
			}

            if (obj.GetType() == typeGridInput.GetType())
            {
                typeGridInput = (GridInput)obj;
                // Grids are not turned into conditions. A grid flagged ReturnData adds a copy of
                // its table to the returned set, whatever the mode.
                if (typeGridInput.ReturnData)
                    ds.Tables.Add(typeGridInput.GridDataSource.Copy());
                return;
            }

			int iCount = obj.Controls.Count;
			for (int i = 0;i < iCount; i++)
				GetRecursiveCreateQueryCondition(obj.Controls[i],dtQueryCondition,ds);
		}
		#endregion

        #region 修改GridQuery明细行数据
        /// <summary>
        /// 修改GridQuery明细行数据
        /// </summary>
        public void UpdateQueryGridRow(GridQuery cGridQuery, DataTable BrowseRowQueryCondition, DataRowChangeEventArgs e)
        {
            // Overwrites the grid row that matches the key held in BrowseRowQueryCondition with
            // the values from e.Row, so the list shows an edited record without being reloaded.
            if (cGridQuery == null)
                return;
            int iCount = BrowseRowQueryCondition.Rows.Count;
            // Only a one-field or two-field key is handled. Any other condition count leaves the
            // grid untouched.
            if (iCount == 1 || iCount == 2)
            {
                // The first condition row supplies the main key, and the optional second row
                // supplies the companion key. Both values are trimmed before they are compared
                // with the cells.
                string s1 = BrowseRowQueryCondition.Rows[0]["Name"].ToString();
                string s2 = BrowseRowQueryCondition.Rows[0]["Value"].ToString().Trim();
                string s3 = string.Empty;
                string s4 = string.Empty;
                if (iCount > 1)
                {
                    s3 = BrowseRowQueryCondition.Rows[1]["Name"].ToString();
                    s4 = BrowseRowQueryCondition.Rows[1]["Value"].ToString().Trim();
                }
                //判断栏位
                int iColumn = cGridQuery.Cols.Count;
                // Fixed columns are skipped in the key search and in the copy loops, so header
                // columns are never matched or overwritten.
                int iColumnStart = cGridQuery.Cols.Fixed;
                //查询列
                int iRows = cGridQuery.Rows.Count;
                int iRowsStart = cGridQuery.Rows.Fixed;

                // The key names arrive as field names and are swapped here for the matching grid
                // column names, so the cells can be indexed by column name.
                for (int k = iColumnStart; k < iColumn; k++)
                {
                    string s = cGridQuery.Cols[k].Name;
                    if (cGridQuery.Colmns[s].FieldsName == s1.ToString())
                        s1 = cGridQuery.Cols[s].Name;
                    if (iCount > 1)
                        if (cGridQuery.Colmns[s].FieldsName == s3.ToString())
                            s3 = cGridQuery.Cols[s].Name;
                }


                // Only the first row whose key cells match is overwritten, after which the loop
                // stops. A key matching no row changes nothing.
                for (int i = iRowsStart; i < iRows; i++)
                {
                    if (iCount > 1)
                    {
                        if (cGridQuery[i, s1].ToString() == s2 && cGridQuery[i, s3].ToString() == s4)
                        {
                            // Every non-fixed column is copied from e.Row by its FieldsName, so
                            // e.Row must hold a column for each such grid field.
                            for (int j = iColumnStart; j < iColumn; j++)
                            {
                                int iDataType = cGridQuery.Colmns[cGridQuery.Cols[j].Name].DataType;

                                // Text cells lose only trailing spaces in this two-key branch,
                                // while the one-key branch below trims both ends.
                                if (iDataType == 0)
                                    cGridQuery[i, j] = e.Row[cGridQuery.Colmns[cGridQuery.Cols[j].Name].FieldsName].ToString().TrimEnd();
                                else if (iDataType == 1 || iDataType == 2)
                                {
                                    // With ZeroClear, a numeric zero becomes an empty cell. An
                                    // empty source value then leaves the old cell content in place
                                    // rather than clearing it.
                                    if (cGridQuery.ZeroClear)
                                    {
                                        if (e.Row[cGridQuery.Colmns[cGridQuery.Cols[j].Name].FieldsName].ToString().Trim() != "")
                                        {
                                            // With ZeroClear set, a source value such as "0.00"
                                            // parses to 0 and empties the cell, while "12.5" is
                                            // stored as the raw row value.
                                            if (decimal.Parse(e.Row[cGridQuery.Colmns[cGridQuery.Cols[j].Name].FieldsName].ToString()) == 0)
                                                cGridQuery[i, j] = null;
                                            else
                                                cGridQuery[i, j] = e.Row[cGridQuery.Colmns[cGridQuery.Cols[j].Name].FieldsName];
                                        }
                                    }
                                    else
                                        cGridQuery[i, j] = e.Row[cGridQuery.Colmns[cGridQuery.Cols[j].Name].FieldsName];
                                }
                                else
                                {
                                    // For types other than text and number, an empty source value
                                    // clears the cell.
                                    if (e.Row[cGridQuery.Colmns[cGridQuery.Cols[j].Name].FieldsName].ToString().Trim() == "")
                                        cGridQuery[i, j] = null;
                                    else
                                        cGridQuery[i, j] = e.Row[cGridQuery.Colmns[cGridQuery.Cols[j].Name].FieldsName];
                                }
                            }
                            break;
                        }
                    }
                    else
                    {
                        // With a single key, the first row whose key cell text equals the value is
                        // updated, and any later rows with the same key are left as they are.
                        if (cGridQuery[i, s1].ToString() == s2)
                        {
                            for (int j = iColumnStart; j < iColumn; j++)
                            {
                                int iDataType = cGridQuery.Colmns[cGridQuery.Cols[j].Name].DataType;

                                if (iDataType == 0)
                                    cGridQuery[i, j] = e.Row[cGridQuery.Colmns[cGridQuery.Cols[j].Name].FieldsName].ToString().Trim();
                                else if (iDataType == 1 || iDataType == 2)
                                {
                                    if (cGridQuery.ZeroClear)
                                    {
                                        if (e.Row[cGridQuery.Colmns[cGridQuery.Cols[j].Name].FieldsName].ToString().Trim() != "")
                                        {
                                            if (decimal.Parse(e.Row[cGridQuery.Colmns[cGridQuery.Cols[j].Name].FieldsName].ToString()) == 0)
                                                cGridQuery[i, j] = null;
                                            else
                                                cGridQuery[i, j] = e.Row[cGridQuery.Colmns[cGridQuery.Cols[j].Name].FieldsName];
                                        }
                                    }
                                    else
                                        cGridQuery[i, j] = e.Row[cGridQuery.Colmns[cGridQuery.Cols[j].Name].FieldsName];
                                }
                                else
                                {
                                    if (e.Row[cGridQuery.Colmns[cGridQuery.Cols[j].Name].FieldsName].ToString().Trim() == "")
                                        cGridQuery[i, j] = null;
                                    else
                                        cGridQuery[i, j] = e.Row[cGridQuery.Colmns[cGridQuery.Cols[j].Name].FieldsName];
                                }
                            }
                            break;
                        }
                    }
                }
            }
        }
        #endregion

        #region 更新表单的查询条件
        /// <summary>更新表单的查询条件
        /// 
        /// </summary>
        public void UpdateListBrowseRowQueryCondition(GridQuery cGridQuery, DataTable BrowseRowQueryCondition, string BrowseQueryConditionColmnsCode, string BrowseQueryConditionComColmnsCode)
        {
            // The condition is always cleared first, so an early return leaves it empty rather
            // than pointing at a stale row.
            BrowseRowQueryCondition.Clear();
            // There is nothing to record when the grid has no data rows or the cursor sits on the
            // last header row.
            if (cGridQuery.Rows.Count == cGridQuery.Rows.Fixed || cGridQuery.Row == cGridQuery.Rows.Fixed - 1)
                return;
            // BrowseQueryConditionColmnsCode is a grid column name. A null key cell leaves the
            // condition empty, so no row is selected for browsing.
            if (cGridQuery[cGridQuery.Row, BrowseQueryConditionColmnsCode] == null)
                BrowseRowQueryCondition.Clear();
            else
            {
                // The condition table must already have Name and Value columns. Rows are added
                // main key first, and UpdateQueryGridRow relies on that order.
                DataRow dr = BrowseRowQueryCondition.NewRow();
                // Name holds the column's field name, not the column name, which is the form
                // UpdateQueryGridRow expects.
                dr["Name"] = cGridQuery.Colmns[BrowseQueryConditionColmnsCode].FieldsName;
                dr["Value"] = cGridQuery[cGridQuery.Row, BrowseQueryConditionColmnsCode].ToString().Trim();
                BrowseRowQueryCondition.Rows.Add(dr);
                // The companion key is optional. When it is named but its cell is null, the main
                // key row is removed too, so the condition ends up empty rather than half filled.
                if (BrowseQueryConditionComColmnsCode.Trim() != "")
                    if (cGridQuery[cGridQuery.Row, BrowseQueryConditionComColmnsCode] == null)
                        BrowseRowQueryCondition.Clear();
                    else
                    {
                        dr = BrowseRowQueryCondition.NewRow();
                        dr["Name"] = cGridQuery.Colmns[BrowseQueryConditionComColmnsCode].FieldsName;
                        dr["Value"] = cGridQuery[cGridQuery.Row, BrowseQueryConditionComColmnsCode].ToString().Trim();
                        BrowseRowQueryCondition.Rows.Add(dr);
                    }
            }
        }
        #endregion
        
        #region 行数据浏览过程
        /// <summary>行数据浏览过程
		/// 
		/// </summary>
        public void BrowseRowData(Control obj, string sMainTableName, DataSet dsData)
        {
            // Unlike BrowseData, this walk also recreates a label sample, because row browsing
            // fills label captions too.
            typeMyInputText = new MyInputText();
            typeInputCheckBox = new InputCheckBox();
            typeGroupRadioButton = new GroupRadioButton();
            typeInputComboBox = new InputComboBox();
            typeHLabel = new HLabel();
            typeHNumericUpDown = new HNumericUpDown();
            typeGridInput = new GridInput();
            // A missing main table gives null. Single-value controls then keep their contents,
            // while grids still load from the data set.
            DataTable dtMainTableName = dsData.Tables[sMainTableName];
            int iCount = obj.Controls.Count;
            for (int i = 0; i < iCount; i++)
                GetRecursiveBrowseRowData(obj.Controls[i], dtMainTableName,dsData);
        }

        private void GetRecursiveBrowseRowData(Control obj, DataTable dtMainTableName,DataSet dsData)
        {
            // In row browsing, the main table holds Name/Value pairs looked up by control name, or
            // by ReferenceFieldName in reference mode, rather than one column per field.
            if (obj.GetType() == typeHLabel.GetType())
            {
                if (dtMainTableName != null)
                {
                    string sID = string.Empty;
                    typeHLabel = (HLabel)obj;

                    if (this.bReferenceDataOperation)
                        sID = typeHLabel.ReferenceFieldName.Trim();
                    else
                        sID = obj.Name;
                    if (sID == string.Empty)
                        return;
                    // Single quotes are doubled so that a name containing one still forms a valid
                    // Select filter.
                    DataRow[] rd = dtMainTableName.Select("Name='" + sID.Replace("'", "''") + "'");
                    // Only the first matching row is used, so a name listed twice resolves to the
                    // earlier row.
                    if (rd.Length > 0)
                        typeHLabel.Text = rd[0]["Value"].ToString();
                }
                return;
            }

            if (obj.GetType() == typeHNumericUpDown.GetType())
            {
                if (dtMainTableName != null)
                {
                    string sID = string.Empty;
                    typeHNumericUpDown = (HNumericUpDown)obj;

                    if (this.bReferenceDataOperation)
                        sID = typeHNumericUpDown.ReferenceFieldName.Trim();
                    else
                        sID = obj.Name;
                    if (sID == string.Empty)
                        return;
                    DataRow[] rd = dtMainTableName.Select("Name='" + sID.Replace("'", "''") + "'");
                    // An empty value sets the spinner to its Minimum. Any other value is parsed as
                    // a decimal.
                    if (rd.Length > 0)
                        if (rd[0]["Value"].ToString() == "")
                            typeHNumericUpDown.Value = typeHNumericUpDown.Minimum;
                        else
                            typeHNumericUpDown.Value = decimal.Parse(rd[0]["Value"].ToString());
                }
                return;
            }

            if (obj.GetType() == typeMyInputText.GetType())
            {
                if (dtMainTableName != null)
                {
                    string sID = string.Empty;
                    typeMyInputText = (MyInputText)obj;
                    // Text boxes that show a default value keep it and are not overwritten by row
                    // data.
                    if (typeMyInputText.ShowDefaultValue)
                        return;
                    if (this.bReferenceDataOperation)
                        sID = typeMyInputText.ReferenceFieldName.Trim();
                    else
                        sID = obj.Name;
                    if (sID == string.Empty)
                        return;
                    DataRow[] rd = dtMainTableName.Select("Name='" + sID.Replace("'", "''") + "'");
                    // The Text property is set here, whereas BrowseData sets TextBoxText.
                    if (rd.Length > 0)
                        typeMyInputText.Text = rd[0]["Value"].ToString();
                }
                return;
            }

            if (obj.GetType() == typeInputComboBox.GetType())
            {
                if (dtMainTableName != null)
                {
                    string sID = string.Empty;
                    typeInputComboBox = (InputComboBox)obj;

                    if (this.bReferenceDataOperation)
                        sID = typeInputComboBox.ReferenceFieldName.Trim();
                    else
                        sID = obj.Name;
                    if (sID == string.Empty)
                        return;
                    DataRow[] rd = dtMainTableName.Select("Name='" + sID.Replace("'", "''") + "'");
                    if (rd.Length > 0)
                    {
                        typeInputComboBox.bSelectedIndexChanged = false;
                        typeInputComboBox.Value = rd[0]["Value"].ToString();
                        typeInputComboBox.bSelectedIndexChanged = true;
                    }
                }
                return;
            }

            if (obj.GetType() == typeInputCheckBox.GetType())
            {
                if (dtMainTableName != null)
                {
                    string sID = string.Empty;
                    typeInputCheckBox = (InputCheckBox)obj;

                    if (this.bReferenceDataOperation)
                        sID = typeInputCheckBox.ReferenceFieldName.Trim();
                    else
                        sID = obj.Name;
                    if (sID == string.Empty)
                        return;
                    DataRow[] rd = dtMainTableName.Select("Name='" + sID.Replace("'", "''") + "'");
                    // The value is compared without trimming, so " 0" with a space would check the
                    // box.
                    if (rd.Length > 0)
                        typeInputCheckBox.Checked = (rd[0]["Value"].ToString() == "0" || rd[0]["Value"].ToString() == "False") ? false : true;
                }
                return;
            }

            if (obj.GetType() == typeGroupRadioButton.GetType())
            {
                if (dtMainTableName != null)
                {
                    string sID = string.Empty;
                    typeGroupRadioButton = (GroupRadioButton)obj;

                    if (this.bReferenceDataOperation)
                        sID = typeGroupRadioButton.ReferenceFieldName.Trim();
                    else
                        sID = obj.Name;
                    if (sID == string.Empty)
                        return;
                    DataRow[] rd = dtMainTableName.Select("Name='" + sID.Replace("'", "''") + "'");
                    if (rd.Length > 0)
                        typeGroupRadioButton.value = rd[0]["Value"].ToString();
                }
                return;
            }

            if (obj.GetType() == typeGridInput.GetType())
            {
                typeGridInput = (GridInput)obj;

                // Only the reference flag is passed to the grid before its table is set.
                typeGridInput.ReferenceDataOperation = this.bReferenceDataOperation;

                // Grids are loaded by their DataTableName from the same data set. The copy flag is
                // not passed here, unlike in BrowseData.
                if (typeGridInput.DataTableName.Trim() != "")
                    typeGridInput.GridDataSource = dsData.Tables[typeGridInput.DataTableName];
                return;
            }

			int iCount = obj.Controls.Count;
			for (int i = 0; i < iCount ; i ++)
                GetRecursiveBrowseRowData(obj.Controls[i], dtMainTableName,dsData);
		}
        #endregion
		
        #region 报表打印

        #region ToPrint
        /// <summary>显示报表，返回报表模板数据表
        /// 
        /// </summary>
        /// <param name="sInputControlsStylesCode"></param>
        /// <returns></returns>
        public DataTable ShowPrint(DataTable dtReportTemplate, string sInputControlsStylesCode, Control obj, bool bShowPrintPreview,Control cGrid)
        {
            // This overload always shows the printer dialog when printing without preview.
            return ShowPrint(dtReportTemplate, sInputControlsStylesCode, obj, bShowPrintPreview, true,cGrid);
        }

        /// <summary>显示报表，返回报表模板数据表
        /// 
        /// </summary>
        /// <param name="sInputControlsStylesCode"></param>
        /// <returns></returns>
        public DataTable ShowPrint(DataTable dtReportTemplate, string sInputControlsStylesCode, Control obj, bool bShowPrintPreview, bool bShowPrintDialog, Control cGrid)
        {
            // A template passed in is used as it is, and only a null template triggers a fetch
            // from the web service.
            if (dtReportTemplate != null)
            {
                if (bShowPrintPreview)
                    ShowPrintPreviewDialog(dtReportTemplate, obj, cGrid);
                else
                    ShowPrintDialog(dtReportTemplate, obj,cGrid, bShowPrintDialog);
                // The same template is returned unchanged, so the caller can keep passing it in
                // and avoid repeated fetches.
                return dtReportTemplate;
            }
            else
            {
                // With no cached template, the report is fetched by the input-group code. The
                // template that is fetched is returned so the caller can pass it back next time.
                DataSet outset = new AccessDataSet().CreatInDataSet("Report_QueryOneOperation");
                DataTable dt = new CreatorQueryConditionTable().Creator();
                DataRow dr = dt.NewRow();
                // The request asks for the report tied to the input-group code, under the
                // condition name GroupInputCode.
                dr["Name"] = "GroupInputCode";
                dr["Value"] = sInputControlsStylesCode;
                dt.Rows.Add(dr);
                outset.Tables.Add(dt);
                DataSet returnset;
                if (StaticVariable.sZENLEREXWebService.Execute(outset, out returnset))
                {
                    // The reply's System_Report table is passed straight on. A missing or empty
                    // table makes the preview and print methods return without showing anything.
                    DataTable d = returnset.Tables["System_Report"];
                    if (bShowPrintPreview)
                        ShowPrintPreviewDialog(d, obj, cGrid);
                    else
                        ShowPrintDialog(d, obj, cGrid, bShowPrintDialog);
                    return d;
                }
                else
                {
                    // On failure the message is read from the reply's "Exception" table, and null
                    // is returned.
                    MessageWindow.Show(returnset.Tables["Exception"].Rows[0]["Message"].ToString().Trim(), StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return null;
                }
            }
        }

        /// <summary>显示报表，返回报表模板数据表，根据功能编码自动选择报表
        /// 
        /// </summary>
        /// <param name="sReportCode"></param>
        /// <returns></returns>
        public DataTable ShowPrint(string sReportCode, Control obj, Control cGrid, bool bShowPrintPreview, bool bShowPrintDialog)
        {
            // This overload chooses the report by report code rather than by input group.
            DataSet outset = new AccessDataSet().CreatInDataSet("Report_QueryOneOperation");
            DataTable dt = new CreatorQueryConditionTable().Creator();
            DataRow dr = dt.NewRow();
            // This is the same request as the input-group overload, but keyed by ReportCode.
            dr["Name"] = "ReportCode";
            dr["Value"] = sReportCode;
            dt.Rows.Add(dr);
            outset.Tables.Add(dt);
            DataSet returnset;
            if (StaticVariable.sZENLEREXWebService.Execute(outset, out returnset))
            {
                DataTable d = returnset.Tables["System_Report"];
                if (bShowPrintPreview)
                    ShowPrintPreviewDialog(d, obj, cGrid);
                else
                    ShowPrintDialog(d, obj, cGrid, bShowPrintDialog);
                return d;
            }
            else
            {
                MessageWindow.Show(returnset.Tables["Exception"].Rows[0]["Message"].ToString().Trim(), StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return null;
            }
        }
        #endregion

        #region 预览
        /// <summary>
        /// Reads the first template row, builds a printable document from the template and the
        /// page-header data, and shows it in a modal preview. Nothing is shown when the table is
        /// null, has no rows, or holds an empty ReportFile.
        /// </summary>
        private void ShowPrintPreviewDialog(DataTable dtReports,Control obj,Control cGrid)
        {
            if (dtReports == null)
                return;
            if (dtReports.Rows.Count == 0)
                return;
            if (dtReports.Rows[0]["ReportFile"].ToString() != string.Empty)
            {
                try
                {
                    //没有安装打印机，返回
                    if (System.Drawing.Printing.PrinterSettings.InstalledPrinters.Count == 0)
                    {
                        MessageWindow.Show("没有安装打印机！", StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                    //默认打印机不可用，返回
                    System.Drawing.Printing.PrintDocument printDocument = new System.Drawing.Printing.PrintDocument();
                    // A default printer that reports no paper sizes is treated as unusable. Only
                    // the first size is probed.
                    IEnumerator paperSizesEnumerator = printDocument.PrinterSettings.PaperSizes.GetEnumerator();
                    // The result of MoveNext is not checked, so the null test on Current decides
                    // whether a first paper size exists.
                    paperSizesEnumerator.MoveNext();
                    if (paperSizesEnumerator.Current == null)
                    {
                        MessageWindow.Show("当前打印机不可用！", StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                    // The template is held as Base64 text of a serialized DataSet in the
                    // ReportFile column, and only the first row of the table is used.
                    MemoryStream memoryStream = new MemoryStream(Convert.FromBase64String(dtReports.Rows[0]["ReportFile"].ToString()));
                    DataSet dtReport = new DataSet();
                    dtReport.ReadXml(memoryStream);

                    //从栏位设置获得ColumnId、HeaderText、FieldsName、ColumnWidth、DataType、Anchor
                    CreateDetailsTemplateCurrentlyGrid(dtReport, cGrid);

                    DataSet source;
                    // A caller-supplied PrintDataSource takes priority. Otherwise the header
                    // values are read from the form under the table name "PageHeaderDataSource".
                    if (PrintDataSource != null)
                        source = PrintDataSource;
                    else
                    {
                        // bPrint is raised only for the duration of this GetData call and then
                        // lowered, so later reads return data values rather than print text.
                        this.bPrint = true;
                        source = GetData(obj, "PageHeaderDataSource");
                        this.bPrint = false;
                    }
                    //创建打印文档
                    ExportPrinterDocument ppt = new ExportPrinterDocument();
                    PrintPreviewDialog ppd0 = new PrintPreviewDialog();
                    ppt.ReportTemplate = dtReport;
                    ppt.DataSource = source;
                    ppd0.Document = ppt;
                    ppd0.StartPosition = FormStartPosition.CenterScreen;
                    ppd0.ShowDialog();

                }
                catch (Exception e)
                {
                    // Any failure in the printer checks, the decoding or the document build is
                    // shown as a message instead of being thrown to the caller.
                    MessageWindow.Show(e.Message, StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }
        #endregion

        #region 打印

        /// <summary>
        /// Unlike the preview path, this path does not check for a printer. Decoding and template
        /// building run outside the try, so a bad ReportFile value throws to the caller.
        /// </summary>
        private void ShowPrintDialog(DataTable dtReportTemplate, Control obj,Control cGrid,bool bShowPrintDialog)
        {
            if (dtReportTemplate == null)
                return;
            if (dtReportTemplate.Rows.Count == 0)
                return;
            if (dtReportTemplate.Rows[0]["ReportFile"].ToString() != string.Empty)
            {
                MemoryStream memoryStream = new MemoryStream(Convert.FromBase64String(dtReportTemplate.Rows[0]["ReportFile"].ToString()));
                DataSet dtReport = new DataSet();
                dtReport.ReadXml(memoryStream);
                
                //从栏位设置获得ColumnId、HeaderText、FieldsName、ColumnWidth、DataType、Anchor
                CreateDetailsTemplateCurrentlyGrid(dtReport, cGrid);
                
                DataSet source = null;
                if (PrintDataSource != null)
                    source = PrintDataSource;
                else
                {
                    this.bPrint = true;
                    source = GetData(obj, "PageHeaderDataSource");
                    this.bPrint = false;
                }
                //创建打印文档
                ExportPrinterDocument ppt = new ExportPrinterDocument();
                ppt.ReportTemplate = dtReport;                
                ppt.DataSource = source;
                //设置文档的打印参数
                //PageSettings　　页面数值，比如说页面的大小等等 
                //PrinterSettings　打印机数据
                //PrintOnPaperSetting　打印纸的数据
                //使用系统的打印对话框，得到打印数据
                try
                {
                    // When bShowPrintDialog is false, the document prints at once with its default
                    // printer settings and no range selection.
                    if (bShowPrintDialog)
                    {
                        // The dialog is given the document so that its range limits can be set
                        // from the built page count.
                        PrintDialog pd = new PrintDialog();
                        pd.Document = ppt;
                        // The dialog is bounded to pages 1..AllPageNumber of the built document,
                        // and all pages are selected by default.
                        pd.Document.PrinterSettings.MaximumPage = ppt.AllPageNumber;
                        pd.Document.PrinterSettings.MinimumPage = 1;
                        pd.Document.PrinterSettings.FromPage = 1;
                        pd.Document.PrinterSettings.ToPage = ppt.AllPageNumber;
                        // AllowSomePages lets the user pick a page range within the bounds set
                        // above.
                        pd.AllowSomePages = true;
                        pd.PrinterSettings.PrintRange = System.Drawing.Printing.PrintRange.AllPages;
                        DialogResult dr = pd.ShowDialog();
                        //如果要求打印，则开始打印
                        if (dr == DialogResult.OK)
                        {//用户所设置的打印起始页和结束页传给ppt文档对象
                            // The range chosen in the dialog is copied onto the document's own
                            // settings, because Print reads from the document's settings rather
                            // than the dialog's.
                            ppt.DefaultPageSettings.PrinterSettings.MaximumPage = ppt.AllPageNumber;
                            ppt.DefaultPageSettings.PrinterSettings.MinimumPage = 1;
                            ppt.DefaultPageSettings.PrinterSettings.PrintRange = pd.PrinterSettings.PrintRange;
                            ppt.DefaultPageSettings.PrinterSettings.FromPage = pd.Document.PrinterSettings.FromPage;
                            ppt.DefaultPageSettings.PrinterSettings.ToPage = pd.Document.PrinterSettings.ToPage;
                            ppt.DefaultPageSettings.PrinterSettings.PrintToFile = pd.Document.PrinterSettings.PrintToFile;
                            ppt.Print();
                        }
                    }
                    else
                        ppt.Print();
                }
                catch (Exception e)
                {
                    MessageBox.Show(e.Message, StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }
        #endregion

        /// <summary>创建明细模板
        /// 
        /// </summary>
        private void CreateDetailsTemplateCurrentlyGrid(DataSet dsReportTemplate,Control cGrid)
        {
            // When the template asks for it, rebuilds the report's detail section from the visible
            // columns of the on-screen grid. A null grid leaves the template unchanged.
            if (cGrid == null)
                return;
            if (dsReportTemplate != null)
            {
                bool bDetailsTemplateCurrentlyGrid = false;
                // Only the first row of ReportTemplate is read. Its DetailsTemplateCurrentlyGrid
                // text must parse as a boolean such as "True".
                DataTable dt = dsReportTemplate.Tables["ReportTemplate"];
                if (dt != null)
                    bDetailsTemplateCurrentlyGrid = bool.Parse(dt.Rows[0]["DetailsTemplateCurrentlyGrid"].ToString());

                if (bDetailsTemplateCurrentlyGrid)
                {
                    // These are fallbacks for a grid of another type. For a GridQuery or a
                    // GridInput they are replaced by the grid's fixed-row count and its row
                    // heights.
                    int HeaderNumber = 1;  //列头的行数
                    int HeaderHeight = 20; //列头的行高度
                    int TableHeight = 16;  //列的行高度

                    // All design columns are text columns, so the widths, type codes and alignment
                    // codes stored below are kept as their text.
                    DataTable dtGridDesign = new DataTable();
                    dtGridDesign.Columns.Add("ColumnId");
                    dtGridDesign.Columns.Add("HeaderText1");
                    dtGridDesign.Columns.Add("HeaderText2");
                    dtGridDesign.Columns.Add("HeaderText3");
                    dtGridDesign.Columns.Add("FieldsName");
                    dtGridDesign.Columns.Add("ColumnWidth");
                    dtGridDesign.Columns.Add("DataType");
                    dtGridDesign.Columns.Add("ColumnAlignment");
                    dtGridDesign.Columns.Add("DataFormat");
                    dtGridDesign.Columns.Add("AllowMerging");
                    
                    if (cGrid.GetType() == typeof(GridQuery))
                    {
                        GridQuery cGridSign = (GridQuery)cGrid;
                        int iColumn = cGridSign.Cols.Count;
                        // The number of fixed rows is taken as the number of header lines. Only
                        // the first three header lines are copied.
                        HeaderNumber = cGridSign.Rows.Fixed;
                        // Header height comes from the first fixed row. Body height comes from the
                        // first data row when there is one; otherwise the fallback of 16 stays.
                        HeaderHeight = cGridSign.Rows[0].Height;
                        if (cGridSign.Rows.Count > HeaderNumber)
                            TableHeight = cGridSign.Rows[HeaderNumber].Height;
                        // Column 0 is skipped, as elsewhere in this class, and hidden columns are
                        // left out of the printed detail.
                        for (int i = 1; i < iColumn; i++)
                        {
                            if (cGridSign.Cols[i].Visible)
                            {
                                string s = cGridSign.Cols[i].Name;
                                DataRow drGridDesign = dtGridDesign.NewRow();
                                drGridDesign["ColumnId"] = s;
                                // The header cells of the first three fixed rows give up to three
                                // header lines per column. An empty cell in those rows would make
                                // ToString fail, so header rows must be filled.
                                drGridDesign["HeaderText1"] = cGridSign[0, i].ToString();
                                if (HeaderNumber > 1)
                                    drGridDesign["HeaderText2"] = cGridSign[1, i].ToString();
                                if (HeaderNumber > 2)
                                    drGridDesign["HeaderText3"] = cGridSign[2, i].ToString();
                                drGridDesign["FieldsName"] = cGridSign.Colmns[s].FieldsName;
                                // Widths are copied in grid units, so the printed columns keep the
                                // on-screen proportions.
                                drGridDesign["ColumnWidth"] = cGridSign.Cols[i].Width;
                                // Grid data type 4 is recorded as template type 7, and every other
                                // type passes through unchanged.
                                if (cGridSign.Colmns[s].DataType == 4)
                                    drGridDesign["DataType"] = 7;
                                else
                                    drGridDesign["DataType"] = cGridSign.Colmns[s].DataType;
                                // A display format is carried only for data type 2 columns.
                                if (cGridSign.Colmns[s].DataType == 2)
                                    drGridDesign["DataFormat"] = cGridSign.Cols[i].Format;
                                // Only left, centre and right-centre alignments are mapped, to 0,
                                // 1 and 2. Any other alignment leaves ColumnAlignment empty.
                                switch (cGridSign.Cols[i].TextAlign)
                                {
                                    case TextAlignEnum.LeftCenter:
                                        drGridDesign["ColumnAlignment"] = 0;
                                        break;
                                    case TextAlignEnum.CenterCenter:
                                        drGridDesign["ColumnAlignment"] = 1;
                                        break;
                                    case TextAlignEnum.RightCenter:
                                        drGridDesign["ColumnAlignment"] = 2;
                                        break;
                                }
                                // Per-column merging is copied only when the grid restricts
                                // merging to columns.
                                if (cGridSign.AllowMerging == AllowMergingEnum.RestrictCols)
                                    drGridDesign["AllowMerging"] = cGridSign.Cols[i].AllowMerging;
                                dtGridDesign.Rows.Add(drGridDesign);
                            }
                        }
                    }
                    else if (cGrid.GetType() == typeof(GridInput))
                    {
                        GridInput cGridSign = (GridInput)cGrid;
                        int iColumn = cGridSign.Cols.Count;
                        HeaderNumber = cGridSign.Rows.Fixed;
                        HeaderHeight = cGridSign.Rows[0].Height;
                        if (cGridSign.Rows.Count > HeaderNumber)
                            TableHeight = cGridSign.Rows[HeaderNumber].Height;
                        for (int i = 1; i < iColumn; i++)
                        {
                            if (cGridSign.Cols[i].Visible)
                            {
                                string s = cGridSign.Cols[i].Name;
                                DataRow drGridDesign = dtGridDesign.NewRow();
                                drGridDesign["ColumnId"] = s;
                                drGridDesign["HeaderText1"] = cGridSign[0, i].ToString();
                                if (HeaderNumber > 1)
                                    drGridDesign["HeaderText2"] = cGridSign[1, i].ToString();
                                if (HeaderNumber > 2)
                                    drGridDesign["HeaderText3"] = cGridSign[2, i].ToString();
                                drGridDesign["FieldsName"] = cGridSign.Colmns[s].FieldsName;
                                int iDataType = cGridSign.Colmns[s].DataType;
                                drGridDesign["ColumnWidth"] = cGridSign.Cols[i].Width;
                                // An input grid also maps type 5 to template type 0, in addition
                                // to mapping 4 to 7.
                                if (iDataType == 4)
                                    drGridDesign["DataType"] = 7;
                                else if (iDataType == 5)
                                    drGridDesign["DataType"] = 0;
                                else
                                    drGridDesign["DataType"] = cGridSign.Colmns[s].DataType;
                                if (cGridSign.Colmns[s].DataType == 2)
                                    drGridDesign["DataFormat"] = cGridSign.Cols[i].Format;
                                switch (cGridSign.Cols[i].TextAlign)
                                {
                                    case TextAlignEnum.LeftCenter:
                                        drGridDesign["ColumnAlignment"] = 0;
                                        break;
                                    case TextAlignEnum.CenterCenter:
                                        drGridDesign["ColumnAlignment"] = 1;
                                        break;
                                    case TextAlignEnum.RightCenter:
                                        drGridDesign["ColumnAlignment"] = 2;
                                        break;
                                }
                                if (cGridSign.AllowMerging == AllowMergingEnum.RestrictCols)
                                    drGridDesign["AllowMerging"] = cGridSign.Cols[i].AllowMerging;
                                dtGridDesign.Rows.Add(drGridDesign);
                            }
                        }
                    }
                    // Nothing is returned here. The template set passed in is the one the caller
                    // prints afterwards.
                    TemplateStructure TS = new TemplateStructure();
                    TS.CreateDetailsTemplateCurrentlyGrid(dsReportTemplate, dtGridDesign, HeaderNumber, HeaderHeight, TableHeight);
                }
            }
        }

        #endregion

        #region 图形显示
        /// <summary>
        /// Chart type 0 is used when no type is given.
        /// </summary>
        public void ShowChart(Control cGrid, string sTitle) 
        {
            ShowChart(cGrid, sTitle, 0);
        }
        public void ShowChart(Control cGrid, string sTitle, int iChartType)
        {
            DataTable dtColumnTitle;
            DataTable dtRowsTitle;
            DataTable dtDataSource;
            // The grid is turned into series titles, row titles and data before the dialog opens.
            CreateChartData(cGrid, out dtColumnTitle, out dtRowsTitle, out dtDataSource);
            ShowChart(dtColumnTitle, dtRowsTitle, sTitle, dtDataSource, iChartType);
        }

        public void ShowChart(DataTable dtColumnTitle, DataTable dtRowsTitle, string sTitle,DataTable dtDataSource,int iChartType)
        {
            // The chart dialog receives the three tables and the title, and is shown modally.
            ZENLEREX.Win.Chart.ChartDialog CD = new ZENLEREX.Win.Chart.ChartDialog();
            CD.ColumnTitle = dtColumnTitle;
            CD.ChartType = iChartType;
            CD.RowsTitle = dtRowsTitle;
            CD.Text = sTitle;
            CD.DataSource = dtDataSource;
            CD.ShowDialog();
        }

        private void CreateChartData(Control cGrid,out DataTable dtColumnTitle,out DataTable dtRowsTitle,out DataTable dtDataSource)
        {
            dtColumnTitle = null;
            dtRowsTitle = null;
            dtDataSource = null;
            // Only a GridQuery produces chart data. Any other control leaves all three tables
            // null.
            if (cGrid.GetType() == typeof(GridQuery))
            {
                GridQuery cGridSign = (GridQuery)cGrid;
                int iColumnTitle = cGridSign.Rows.Fixed;
                int iColumn = cGridSign.Cols.Count;
                int iRow = cGridSign.Rows.Count;
                dtColumnTitle = new DataTable();
                dtColumnTitle.Columns.Add("Name");
                dtColumnTitle.Columns.Add("Key");
                dtColumnTitle.Columns.Add("Select");
                // A series starts unselected unless its column's ChartAnalyse value is 3.
                dtColumnTitle.Columns["Select"].DefaultValue = false;

                for (int i = 1; i < iColumn; i++)
                {
                    string sName = cGridSign.Cols[i].Name;
                    if (cGridSign.Cols[i].Visible && sName != string.Empty)
                    {
                        //是列
                        int iChartAnalyse = cGridSign.Colmns[sName].ChartAnalyse;
                        // The column's ChartAnalyse value decides its chart role: 1 marks a column
                        // that labels rows, above 1 makes it a selectable data series, and 3 also
                        // preselects that series.
                        if (iChartAnalyse > 1)
                        {
                            string s = string.Empty;
                            // A series name joins up to three header lines with "/". With two
                            // header rows "Sales" and "Q1", for example, the name is "Sales/Q1".
                            if (iColumnTitle > 0)
                                s = cGridSign.Rows[0][i].ToString();
                            if (iColumnTitle > 1)
                                s = s + "/" + cGridSign.Rows[1][i].ToString();
                            if (iColumnTitle > 2)
                                s = s + "/" + cGridSign.Rows[2][i].ToString();
                            DataRow dr = dtColumnTitle.NewRow();
                            dr["Name"] = s;
                            // Key is the column's field name, which links a series to the matching
                            // column of the data table returned below.
                            dr["Key"] = cGridSign.Colmns[cGridSign.Cols[i].Name].FieldsName;
                            if (iChartAnalyse == 3)
                                dr["Select"] = true;
                            dtColumnTitle.Rows.Add(dr);
                        }
                    }
                }
                dtRowsTitle = new DataTable();
                dtRowsTitle.Columns.Add("Name");
                dtRowsTitle.Columns.Add("Key");
                dtRowsTitle.Columns.Add("Select");
                // Every data row starts selected.
                dtRowsTitle.Columns["Select"].DefaultValue = true;

                // Each data row becomes one row title even when no label column has text, in which
                // case its name is empty.
                for (int i = iColumnTitle; i < iRow; i++)
                {
                    string s = string.Empty;
                    for (int j = 1; j < iColumn; j++)
                    {
                        string sName = cGridSign.Cols[j].Name;
                        int iChartAnalyse = cGridSign.Colmns[sName].ChartAnalyse;
                        // A row label joins the non-empty cells of all label columns with "/".
                        // Hidden label columns are included as well.
                        if (iChartAnalyse == 1 && cGridSign[i, j] != null && cGridSign[i, j].ToString().Trim() != string.Empty)
                            if (s != string.Empty)
                                s = s + "/" + cGridSign[i, j].ToString();
                            else
                                s = cGridSign[i, j].ToString();
                    }
                    DataRow dr = dtRowsTitle.NewRow();
                    dr["Name"] = s;
                    // The key is the row's position counted from the first data row, so the first
                    // data row is 0.
                    dr["Key"] = i - iColumnTitle;
                    dtRowsTitle.Rows.Add(dr);
                }

                // The data source is the table returned by GetGridDataSource, taken as it is.
                dtDataSource = cGridSign.GetGridDataSource();
            }
        }
        #endregion
    }

}
