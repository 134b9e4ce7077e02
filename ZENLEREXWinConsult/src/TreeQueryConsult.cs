/*
 * Shows a lookup dialog with a category tree on the left and a checkable grid on the right, and
 * returns the chosen rows as comma-joined code and name strings. On Load it builds the grid,
 * applies column styles from OutStylesDataSet, derives a name column from ColumnId, and runs
 * QueryOperation. QueryOperation sends ConsultCode and the parameters to
 * StaticVariable.sZENLEREXWebService.Execute, fills the grid from HelpData and, only on the first
 * call, the tree from TreeData. Selecting a tree node reruns the query filtered by that node's
 * Tag. Callers set ConsultCode, ColumnId, OutStylesDataSet and optionally QueryParameter before
 * showing the form, then read ReturnValue and ReturnName after it closes.
 */
using System;
using System.Data;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using ZENLEREX.Win.UserControl;
using ZENLEREX.Win.Common;

namespace ZENLEREX.Win.Consult
{
	public class TreeQueryConsult : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components;
        private ZENLEREX.Win.UserControl.XPButton OKButton;
        private ZENLEREX.Win.UserControl.XPButton CancelButton;
		private System.Windows.Forms.Panel panelButton;
		private System.Windows.Forms.TreeView treeView1;
		private System.Windows.Forms.Splitter splitter1;
		private System.Windows.Forms.Panel panelGrid;
        private ZENLEREX.Win.UserControl.XPButton AllClearButton;
        private ZENLEREX.Win.UserControl.XPButton AllSelectButton;
        private System.Windows.Forms.ImageList imageListTree;
		/// <summary>
		/// Stays true until Load finishes. QueryOperation sends it as the "Loading" flag and only
		/// builds the tree while it is true, so the tree is built once.
		/// </summary>
		bool bLoading = true;			//加载标志
		/// <summary>
		/// Grid row where a mouse-down in the Select column started. Zero means no drag start is
		/// recorded.
		/// </summary>
		int BeginRow = 0;				//开始行
		int EndRow = 0;					//尾行
		/// <summary>
		/// Column name taken from the first TreeData row. QueryOperation uses it as the left side
		/// of the filter built from the selected node's Tag.
		/// </summary>
		string sTreeGridConnectCode = string.Empty;
		/// <summary>
		/// AddTreeNode can overwrite this from MultiSelected. When it is false, Load disables the
		/// all/none buttons and drag selection, and gridQuery1_Click clears other rows before
		/// checking one.
		/// </summary>
		bool bMultiSelected = true;		//是否多选
        private ZENLEREX.Win.UserControl.GridQuery gridQuery1;
        private DataTable dtGridList;
		private string _ConsultCode = string.Empty;
		private string _ConditionValue = string.Empty;
		private string _ReturnValue = string.Empty;
		private string _ReturnName = string.Empty;
		private string _ColumnId = string.Empty;
		/// <summary>
		/// Name column derived from _ColumnId in Load; empty when the grid has no such column, so
		/// only codes are returned.
		/// </summary>
		private string _ColumnName = string.Empty;
        private ConsultQueryParameter _QueryParameter;
        private DataSet _OutStylesDataSet;
        /// <summary>
        /// Built on first read of InParameter and cached afterwards.
        /// </summary>
        private System.Data.DataTable _InParameter;

		public TreeQueryConsult()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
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

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(TreeQueryConsult));
            this.OKButton = new ZENLEREX.Win.UserControl.XPButton();
            this.CancelButton = new ZENLEREX.Win.UserControl.XPButton();
            this.panelButton = new System.Windows.Forms.Panel();
            this.AllClearButton = new ZENLEREX.Win.UserControl.XPButton();
            this.AllSelectButton = new ZENLEREX.Win.UserControl.XPButton();
            this.treeView1 = new System.Windows.Forms.TreeView();
            this.imageListTree = new System.Windows.Forms.ImageList(this.components);
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.panelGrid = new System.Windows.Forms.Panel();
            this.panelButton.SuspendLayout();
            this.SuspendLayout();
            // 
            // OKButton
            // 
            this.OKButton.BtnShape = ZENLEREX.Win.UserControl.emunType.BtnShape.Rectangle;
            this.OKButton.BtnStyle = ZENLEREX.Win.UserControl.emunType.XPStyle.Default;
            this.OKButton.Location = new System.Drawing.Point(482, 8);
            this.OKButton.Name = "OKButton";
            this.OKButton.OperationState = 0;
            this.OKButton.Size = new System.Drawing.Size(77, 22);
            this.OKButton.StateAdd = false;
            this.OKButton.StateBrowse = false;
            this.OKButton.StateUpdate = false;
            this.OKButton.TabIndex = 17;
            this.OKButton.Text = "确定(&O)";
            this.OKButton.Click += new System.EventHandler(this.OKButton_Click);
            // 
            // CancelButton
            // 
            this.CancelButton.BtnShape = ZENLEREX.Win.UserControl.emunType.BtnShape.Rectangle;
            this.CancelButton.BtnStyle = ZENLEREX.Win.UserControl.emunType.XPStyle.Default;
            this.CancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.CancelButton.Location = new System.Drawing.Point(562, 8);
            this.CancelButton.Name = "CancelButton";
            this.CancelButton.OperationState = 0;
            this.CancelButton.Size = new System.Drawing.Size(77, 22);
            this.CancelButton.StateAdd = false;
            this.CancelButton.StateBrowse = false;
            this.CancelButton.StateUpdate = false;
            this.CancelButton.TabIndex = 19;
            this.CancelButton.Text = "取消(&C)";
            this.CancelButton.Click += new System.EventHandler(this.CancelButton_Click);
            // 
            // panelButton
            // 
            this.panelButton.Controls.Add(this.AllClearButton);
            this.panelButton.Controls.Add(this.AllSelectButton);
            this.panelButton.Controls.Add(this.OKButton);
            this.panelButton.Controls.Add(this.CancelButton);
            this.panelButton.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelButton.Location = new System.Drawing.Point(0, 339);
            this.panelButton.Name = "panelButton";
            this.panelButton.Size = new System.Drawing.Size(646, 36);
            this.panelButton.TabIndex = 20;
            // 
            // AllClearButton
            // 
            this.AllClearButton.BtnShape = ZENLEREX.Win.UserControl.emunType.BtnShape.Rectangle;
            this.AllClearButton.BtnStyle = ZENLEREX.Win.UserControl.emunType.XPStyle.Default;
            this.AllClearButton.Location = new System.Drawing.Point(88, 8);
            this.AllClearButton.Name = "AllClearButton";
            this.AllClearButton.OperationState = 0;
            this.AllClearButton.Size = new System.Drawing.Size(77, 22);
            this.AllClearButton.StateAdd = false;
            this.AllClearButton.StateBrowse = false;
            this.AllClearButton.StateUpdate = false;
            this.AllClearButton.TabIndex = 21;
            this.AllClearButton.Text = "全清(&U)";
            this.AllClearButton.Click += new System.EventHandler(this.AllClearButton_Click);
            // 
            // AllSelectButton
            // 
            this.AllSelectButton.BtnShape = ZENLEREX.Win.UserControl.emunType.BtnShape.Rectangle;
            this.AllSelectButton.BtnStyle = ZENLEREX.Win.UserControl.emunType.XPStyle.Default;
            this.AllSelectButton.Location = new System.Drawing.Point(8, 8);
            this.AllSelectButton.Name = "AllSelectButton";
            this.AllSelectButton.OperationState = 0;
            this.AllSelectButton.Size = new System.Drawing.Size(77, 22);
            this.AllSelectButton.StateAdd = false;
            this.AllSelectButton.StateBrowse = false;
            this.AllSelectButton.StateUpdate = false;
            this.AllSelectButton.TabIndex = 20;
            this.AllSelectButton.Text = "全选(&S)";
            this.AllSelectButton.Click += new System.EventHandler(this.AllSelectButton_Click);
            // 
            // treeView1
            // 
            this.treeView1.Dock = System.Windows.Forms.DockStyle.Left;
            this.treeView1.HideSelection = false;
            this.treeView1.ImageList = this.imageListTree;
            this.treeView1.Location = new System.Drawing.Point(0, 0);
            this.treeView1.Name = "treeView1";
            this.treeView1.ShowRootLines = false;
            this.treeView1.Size = new System.Drawing.Size(180, 339);
            this.treeView1.TabIndex = 21;
            this.treeView1.AfterExpand += new System.Windows.Forms.TreeViewEventHandler(this.treeView1_AfterExpand);
            this.treeView1.AfterCollapse += new System.Windows.Forms.TreeViewEventHandler(this.treeView1_AfterCollapse);
            this.treeView1.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeView1_AfterSelect);
            this.treeView1.BeforeCollapse += new System.Windows.Forms.TreeViewCancelEventHandler(this.treeView1_BeforeCollapse);
            // 
            // imageListTree
            // 
            this.imageListTree.ColorDepth = System.Windows.Forms.ColorDepth.Depth24Bit;
            this.imageListTree.ImageSize = new System.Drawing.Size(16, 16);
            this.imageListTree.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListTree.ImageStream")));
            this.imageListTree.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // splitter1
            // 
            this.splitter1.Location = new System.Drawing.Point(180, 0);
            this.splitter1.Name = "splitter1";
            this.splitter1.Size = new System.Drawing.Size(3, 339);
            this.splitter1.TabIndex = 22;
            this.splitter1.TabStop = false;
            // 
            // panelGrid
            // 
            this.panelGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelGrid.Location = new System.Drawing.Point(183, 0);
            this.panelGrid.Name = "panelGrid";
            this.panelGrid.Size = new System.Drawing.Size(463, 339);
            this.panelGrid.TabIndex = 23;
            // 
            // TreeQueryConsult
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
            this.BackColor = System.Drawing.Color.FromArgb(((byte)(234)), ((byte)(236)), ((byte)(243)));
            this.ClientSize = new System.Drawing.Size(646, 375);
            this.Controls.Add(this.panelGrid);
            this.Controls.Add(this.splitter1);
            this.Controls.Add(this.treeView1);
            this.Controls.Add(this.panelButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TreeQueryConsult";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "参照";
            this.Load += new System.EventHandler(this.TreeQueryConsult_Load);
            this.panelButton.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion

		//参照代码
		public string ConsultCode
		{
			set { _ConsultCode = value; }
			get { return _ConsultCode; }
		}
        //参照条件
		public string ConditionValue
		{
			set { _ConditionValue = value; }
			get { return _ConditionValue; }
		}
		//参照返回值，代码
		public string ReturnValue
		{
			get { return _ReturnValue; }
		}
		//参照返回值，名称
		public string ReturnName
		{
			get { return _ReturnName; }
		}
		//参照列名
		public string ColumnId
		{
			set { _ColumnId = value; }
			get { return _ColumnId; }
		}
		/// <summary>
		/// 查询条件参数
		/// </summary>
        public ConsultQueryParameter QueryParameter
		{
			set { _QueryParameter = value; }
			get { return _QueryParameter; }
		}
        /// <summary>
        /// 参照显示参数
        /// </summary>
        public DataSet OutStylesDataSet
        {
            set { _OutStylesDataSet = value; }
            get { return _OutStylesDataSet; }
        }

		/// <summary>
		/// 传值参数（从参照窗口传入查询视图）
		/// </summary>
		public System.Data.DataTable InParameter
		{
			set{_InParameter = value;}
			get
			{
                // Built lazily from QueryParameter's Name/Value rows; an empty two-column table if
                // QueryParameter is null. Later reads return the same table, so QueryParameter
                // changes made after the first read are not picked up.
                if (_InParameter == null)
                {
                    _InParameter = new DataTable("InParameter");
                    _InParameter.Columns.Add(new DataColumn("Name"));
                    _InParameter.Columns.Add(new DataColumn("Value"));

                    if (QueryParameter != null)
                    {
                        DataRow dr;
                        for (int i = 0; i < QueryParameter.Rows.Count; i++)
                        {
                            dr = _InParameter.NewRow();
                            dr["Name"] = QueryParameter.Rows[i]["Name"];
                            dr["Value"] = QueryParameter.Rows[i]["Value"];
                            _InParameter.Rows.Add(dr);
                        }
                    }
                }
				return _InParameter;
			}
		}

        private void TreeQueryConsult_Load(System.Object sender, EventArgs e)
        {
            try
            {
                this.GridInitialize();
                // Both style tables must exist in OutStylesDataSet. A null set or a missing table
                // throws and is reported by the catch below, leaving the grid unstyled.
                this.dtGridList = OutStylesDataSet.Tables["System_GridList"];
                this.gridQuery1.StylesData = OutStylesDataSet.Tables["System_Grid"];
                this.gridQuery1.StylesDataColmns = this.dtGridList;
                this.gridQuery1.StylesInitialize();

                // Derives the name column by swapping the suffix, e.g. "DeptCode" becomes
                // "DeptName" and "UserID" becomes "UserName". Other suffixes leave _ColumnName
                // empty.
                if (this.ColumnId.EndsWith("Code"))
                    this._ColumnName = this.ColumnId.Substring(0, this.ColumnId.Length - 4) + "Name";
                else if (this.ColumnId.EndsWith("ID"))
                    this._ColumnName = this.ColumnId.Substring(0, this.ColumnId.Length - 2) + "Name";
                else if (this.ColumnId.EndsWith("Id"))
                    this._ColumnName = this.ColumnId.Substring(0, this.ColumnId.Length - 2) + "Name";

                if (this.gridQuery1.Cols[this._ColumnName] == null)
                    this._ColumnName = string.Empty;

                // Runs while bLoading is still true, so the tree is built and bMultiSelected is
                // read from TreeData before the check below uses it.
                this.QueryOperation();

                if (this.bMultiSelected == false)
                {
                    this.AllSelectButton.Enabled = false;
                    this.AllClearButton.Enabled = false;
                    // Unhooking these turns off drag range checking, so single-select mode can
                    // only check one row at a time through Click.
                    this.gridQuery1.MouseDown -= new System.Windows.Forms.MouseEventHandler(this.gridQuery1_MouseDown);
                    this.gridQuery1.MouseUp -= new System.Windows.Forms.MouseEventHandler(this.gridQuery1_MouseUp);
                }

                // From here on, tree selections reload only the grid, not the tree.
                this.bLoading = false;
            }
            catch (Exception ex)
            {
                MessageWindow.Show(ex.Message, StaticVariable.MessageBoxTitle, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Grid初始化
        /// </summary>
        private void GridInitialize()
        {
            // Creates the grid at runtime; Load must call this before assigning styles. The
            // MouseDown/MouseUp handlers attached here may be removed again by Load.
            this.gridQuery1 = new ZENLEREX.Win.UserControl.GridQuery();
            this.gridQuery1.AllowMerging = C1.Win.C1FlexGrid.AllowMergingEnum.FixedOnly;
            this.gridQuery1.BackColor = System.Drawing.SystemColors.Window;
            this.gridQuery1.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.Light3D;
            this.gridQuery1.Location = new System.Drawing.Point(2, 30);
            this.gridQuery1.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.Row;
            this.gridQuery1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridQuery1.Styles.Focus.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(91)))), ((int)(((byte)(122)))), ((int)(((byte)(159)))));
            this.gridQuery1.Styles.Focus.ForeColor = System.Drawing.Color.White;
            this.gridQuery1.Styles.Highlight.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(91)))), ((int)(((byte)(122)))), ((int)(((byte)(159)))));
            this.gridQuery1.Click += new System.EventHandler(this.gridQuery1_Click);
            this.gridQuery1.Styles.Fixed.Border.Style = C1.Win.C1FlexGrid.BorderStyleEnum.Raised;
            this.gridQuery1.KeyActionEnter = C1.Win.C1FlexGrid.KeyActionEnum.None;
            this.gridQuery1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.gridQuery1_MouseDown);
            this.gridQuery1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.gridQuery1_MouseUp);
            this.panelGrid.Controls.Add(this.gridQuery1);
        }

        /// <summary>
        /// 查询操作，并更新grid
        /// </summary>
		private void QueryOperation()
		{
            // The request is one InOperation row naming the server object, the consult code and
            // the loading flag "1" or "0", plus the parameter table.
            DataTable dtInOperation = new DataTable("InOperation");
            dtInOperation.Columns.Add(new DataColumn("ObjectCode"));
            dtInOperation.Columns.Add(new DataColumn("HelpCode"));
            dtInOperation.Columns.Add(new DataColumn("Loading"));
            DataRow dr = dtInOperation.NewRow();
            dr["ObjectCode"] = "Consult_GetDataItem";
            dr["HelpCode"] = this.ConsultCode;
            dr["Loading"] = bLoading ? "1" : "0";
            dtInOperation.Rows.Add(dr);

            // Works on a copy so the "Code" filter row added below never builds up in the cached
            // InParameter table; each query adds exactly one.
            DataTable dtInParameter = this.InParameter.Copy();
			DataRow drNew = dtInParameter.NewRow();
			drNew["Name"] = "Code";
			// "1=1" means no filter when nothing or the first root node is selected. Otherwise,
			// with connect column "DeptCode" and node Tag "A'B", the value becomes
			// DeptCode='A''B', with single quotes doubled.
			drNew["Value"] = "1=1";
			if(treeView1.SelectedNode != null && treeView1.SelectedNode != treeView1.Nodes[0])
                drNew["Value"] = this.sTreeGridConnectCode + "='" + treeView1.SelectedNode.Tag.ToString().Trim().Replace("'", "''") + "'";
            dtInParameter.Rows.Add(drNew);

            DataSet dsInParamters = new DataSet();
            dsInParamters.Tables.Add(dtInOperation);
            dsInParamters.Tables.Add(dtInParameter);
            DataSet dsReturn = null;
            if (StaticVariable.sZENLEREXWebService.Execute(dsInParamters, out dsReturn))
            {
                // Grid data is replaced on every successful call; the tree is filled only during
                // loading.
                this.gridQuery1.DataInitialize(dsReturn.Tables["HelpData"]);
                if (bLoading)
                    this.AddTreeNode(dsReturn.Tables["TreeData"]);

                // Moves the cursor to column 1 when the grid has more than one column.
                if (this.gridQuery1.Cols.Count > 1)
                    this.gridQuery1.Col = 1;
            }
            else
                MessageWindow.Show(dsReturn.Tables["Exception"].Rows[0]["Message"].ToString(),
                StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);

            dsInParamters.Tables.Remove(dtInParameter);
            dsInParamters.Dispose();
		}

		//确定按钮
		private void OKButton_Click(object sender, System.EventArgs e)
		{
            try
            {
                // Collects the ColumnId value of every non-fixed row whose Select cell is true,
                // each followed by a comma, e.g. codes 01 and 03 give "01,03" after the trailing
                // comma is cut. Names are gathered the same way when _ColumnName is set. A Select
                // value that bool.Parse rejects throws and is shown by the catch.
                for (int i = this.gridQuery1.Rows.Fixed; i < this.gridQuery1.Rows.Count; i++)
                {
                    if (this.gridQuery1[i, "Select"] != null && bool.Parse(this.gridQuery1[i, "Select"].ToString()))
                    {
                        this._ReturnValue += this.gridQuery1.Rows[i][this.ColumnId].ToString() + ",";
                        if (this._ColumnName != string.Empty)
                            this._ReturnName += this.gridQuery1.Rows[i][this._ColumnName].ToString() + ",";
                    }
                }

                if (this._ReturnValue != string.Empty)
                {
                    this._ReturnValue = this._ReturnValue.Substring(0, this._ReturnValue.Length - 1);
                    if (this._ReturnName != string.Empty)
                        this._ReturnName = this._ReturnName.Substring(0, this._ReturnName.Length - 1);

                    // The form closes only when at least one row is checked; otherwise it stays
                    // open. Cancel closes with ReturnValue left empty, so an empty ReturnValue
                    // means nothing was chosen.
                    this.Close();
                }
                else
                {
                    MessageWindow.Show("请选择一条记录！", StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
            }
            catch (Exception ex)
            {
                MessageWindow.Show(ex.Message, StaticVariable.MessageBoxTitle, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
		}

		//取消按钮
		private void CancelButton_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		//添加树节点
		private void AddTreeNode(System.Data.DataTable dtMenuList)
		{
			//菜单必须有才加载
			if(dtMenuList.Rows.Count == 0)
				return;

			string MenuCode = string.Empty;
			string MenuName = string.Empty;
			string DisplayFieldCode = string.Empty;
			string ParentCode = string.Empty;
			// These hold over from row to row: when a column is missing, the previous value (or
			// the default, true for bEndFlag) is reused.
			bool bEndFlag = true;

			//树Grid关联Code字段检查
			if(dtMenuList.Columns["TreeGridConnectCode"] != null && dtMenuList.Rows[0]["TreeGridConnectCode"] != null && dtMenuList.Rows[0]["TreeGridConnectCode"].ToString().Trim() != string.Empty)
				sTreeGridConnectCode = dtMenuList.Rows[0]["TreeGridConnectCode"].ToString().Trim();
			else
			{
				this.gridQuery1.Rows.Count = 0;
				MessageWindow.Show("参照设置不正确,请与管理员联系！", StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
			//显示字段检查
			bool bDisplayFieldCode = false;
			if(dtMenuList.Columns["DisplayFieldCode"] != null && dtMenuList.Rows[0]["DisplayFieldCode"] != null && dtMenuList.Rows[0]["DisplayFieldCode"].ToString().Trim() != string.Empty)
				bDisplayFieldCode = true;
			//隐藏节点
			bool bHideNode = false;
			// HideNodeCode "1" makes labels show only the name. MultiSelected "1" means true, any
			// other non-blank value means false, and a missing or blank value leaves the current
			// setting.
			if(dtMenuList.Columns["HideNodeCode"] != null && dtMenuList.Rows[0]["HideNodeCode"] != null && dtMenuList.Rows[0]["HideNodeCode"].ToString().Trim() != string.Empty)
				bHideNode = dtMenuList.Rows[0]["HideNodeCode"].ToString().Trim() == "1" ? true : false;
			//是否多选
			if(dtMenuList.Columns["MultiSelected"] != null && dtMenuList.Rows[0]["MultiSelected"] != null && dtMenuList.Rows[0]["MultiSelected"].ToString().Trim() != string.Empty)
				bMultiSelected = dtMenuList.Rows[0]["MultiSelected"].ToString().Trim() == "1" ? true : false;

			//遍历该数据集
			for(int i=0;i<dtMenuList.Rows.Count;i++)
			{
				DataRow dr = dtMenuList.Rows[i];
				//节点代码
				MenuCode = dr["NodeCode"].ToString().Trim();
				//节点名称
				MenuName = dr["NodeName"].ToString().Trim();
				//显示字段（用于显示其他列）
				if(bDisplayFieldCode)
					DisplayFieldCode = dr["DisplayFieldCode"].ToString().Trim();
				//父代码
				if(dtMenuList.Columns["ParentCode"] != null && dtMenuList.Rows[0]["ParentCode"] != null)
					ParentCode = dr["ParentCode"].ToString().Trim();
				//是否末级
				if(dtMenuList.Columns["EndFlag"] != null && dtMenuList.Rows[0]["EndFlag"] != System.DBNull.Value)
					bEndFlag = dr["EndFlag"].ToString().Trim() == "1" ? true : false;
				//创建节点
				TreeNode tmpNode;
				// Label choice: name only when hiding codes, "(display field)name" when a display
				// field exists, otherwise "(code)name". The result of
				// CommonFunction.GetStringNameValue replaces MenuCode in that label when it is not
				// empty.
				if(bHideNode)
					tmpNode= new TreeNode(MenuName);
				else if(!bDisplayFieldCode)
				{
                    if (CommonFunction.GetStringNameValue("NodeCode", MenuCode, '\'') == string.Empty)
                        tmpNode = new TreeNode("(" + MenuCode + ")" + MenuName);
                    else
                        tmpNode = new TreeNode("(" + CommonFunction.GetStringNameValue("NodeCode", MenuCode, '\'') + ")" + MenuName);

                }
				else
					tmpNode = new TreeNode("(" + DisplayFieldCode + ")" + MenuName);//如果显示字段则在菜单名称前加上
				// Tag keeps the full trimmed MenuCode; QueryOperation uses it as the filter value,
				// and BeforeCollapse treats a null Tag as a node that must not collapse.
				tmpNode.Tag = MenuCode;//设置节点菜单代码
				//设置节点图片
				if(bEndFlag)
				{
					// Image index 3 marks end nodes and 1 other nodes, with 4 while selected. The
					// expand and collapse handlers switch between 2 and 1.
					tmpNode.SelectedImageIndex = 4;
					tmpNode.ImageIndex = 3;
				}
				else
				{
					tmpNode.SelectedImageIndex = 4;
					tmpNode.ImageIndex = 1;
				}
				//添加节点
				if(ParentCode == "")
					treeView1.Nodes.Add(tmpNode);
				else
				{
                    TreeNode parentNode = CommonFunction.TreeCallRecursive(treeView1, ParentCode);
					// A node whose parent lookup returns null is not added to the tree.
					if(parentNode != null)
						parentNode.Nodes.Add(tmpNode);
				}
			}

			//展开第一节点
			treeView1.Nodes[0].Expand();
		}

		private void gridQuery1_Click(object sender, System.EventArgs e)
		{
			// Toggles the current row's Select cell only when the clicked column is Select and the
			// current row is a data row. For example, with one fixed row and Rows.Count 1 there
			// are no data rows and nothing happens.
			if(this.gridQuery1.Cols[this.gridQuery1.Col].Name != "Select")
				return;

            if (this.gridQuery1.Rows.Count == this.gridQuery1.Rows.Fixed || this.gridQuery1.Row <= this.gridQuery1.Rows.Fixed - 1)
				return;

            if (this.gridQuery1[this.gridQuery1.Row, "Select"] == null || !bool.Parse(this.gridQuery1[this.gridQuery1.Row, "Select"].ToString()))
			{
				// In single-select mode every row is cleared first, so at most one row stays
				// checked.
				if(!this.bMultiSelected)
					this.AllClearButton_Click(null,null);

                this.gridQuery1[this.gridQuery1.Row, "Select"] = true;
			}
			else
                this.gridQuery1[this.gridQuery1.Row, "Select"] = false;
		}

		//全选
		private void AllSelectButton_Click(object sender, System.EventArgs e)
		{
            // Covers every row from the first non-fixed row to the end; AllClearButton_Click does
            // the same with false.
            for (int i = this.gridQuery1.Rows.Fixed; i < gridQuery1.Rows.Count; i++)
				this.gridQuery1[i,"Select"] = true;
		}

		//全清
		private void AllClearButton_Click(object sender, System.EventArgs e)
		{
            for (int i = this.gridQuery1.Rows.Fixed; i < gridQuery1.Rows.Count; i++)
				this.gridQuery1[i,"Select"] = false;
		}

		//获取树展开前的图标
		private void treeView1_AfterCollapse(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			//有子节点，且是正常节点
			if(e.Node.Tag != null && e.Node.Nodes.Count > 0)
				e.Node.ImageIndex = 1;
		}

		//获取树展开后的图标
		private void treeView1_AfterExpand(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			//有子节点，且是正常节点
			if(e.Node.Tag != null && e.Node.Nodes.Count > 0)
				e.Node.ImageIndex = 2;
		}

		//折叠前的处理，主要用于隐藏节点
		private void treeView1_BeforeCollapse(object sender, System.Windows.Forms.TreeViewCancelEventArgs e)
		{
			// Only nodes that have a Tag can collapse.
			if(e.Node.Tag == null)//如果隐藏节点则取消折叠
				e.Cancel = true;
		}

		//选中树节点时，刷新查询视图
		private void treeView1_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			// Runs with bLoading already false, so only the grid reloads, filtered by the new
			// node.
			this.QueryOperation();
		}

		//gridQuery开始行
		private void gridQuery1_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Records the start row of a possible drag, but only when the current column is
			// Select.
			if (this.gridQuery1.Cols[this.gridQuery1.Col].Name.Trim() == "Select")
				this.BeginRow = this.gridQuery1.Row;
		}

		//gridQuery尾行
		private void gridQuery1_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// A drag that starts and ends on different rows of the Select column checks every row
			// between them, inclusive. For example, a press on row 5 and a release on row 2 swap
			// to 2..5 and check four rows. Releasing on the start row resets the start and leaves
			// toggling to gridQuery1_Click.
			if (this.gridQuery1.Cols[this.gridQuery1.Col].Name.Trim() == "Select")
			{
				// Row 0 doubles as the "no start row" marker, so a press on row 0 never starts a
				// range.
				if (this.BeginRow != 0 )
				{
					if (this.BeginRow != this.gridQuery1.Row)
					{
						this.EndRow = this.gridQuery1.Row;
						if (this.BeginRow > this.EndRow)
						{
							int iTmp = this.BeginRow;
							this.BeginRow = this.EndRow;
							this.EndRow = iTmp;
						}
						for (int i = this.BeginRow; i <= this.EndRow ; i++)
                            this.gridQuery1[i, "Select"] = true;
						this.BeginRow = 0;
						this.EndRow = 0;
					}
					else
						this.BeginRow = 0;
				}
			}
			else
				this.BeginRow = 0;
		}
	}
}
