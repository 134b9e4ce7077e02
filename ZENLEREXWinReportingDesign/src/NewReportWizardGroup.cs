/*
 * Runs a two-page wizard that builds report templates for several input groups at once and saves
 * them. On load it makes one web service call for the system list and all input groups, and keeps
 * the groups in dtGroupInput. Choosing a system or a type filters that table locally into the
 * checked list. On Finish it walks every group row and handles each one that is checked in the
 * list: it fetches the group's metadata and grid columns, drops invisible inputs, builds a
 * template from the page-two options, and saves it over any existing template. dtGroupInput must
 * be filled before the list handlers can show any items.
 */
#region ********** 引用命名空间 *************
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;

using LumiSoft.UI.Controls;
using ZENLEREX.Win.Common;
using ZENLEREX.Win.LoginDesktop;
using ZENLEREX.Win.Reporting.Basics;
using ZENLEREX.Win.Reporting.Export;
#endregion ********** 引用命名空间 *************

// 批报表生成器向导
namespace ZENLEREX.Win.Reporting.Design
{
	/// <summary>
	/// 批报表生成向导窗体。
	/// </summary>
	public class NewReportWizardGroup : System.Windows.Forms.Form
	{
		#region ********* WIN窗体附加 *********//
		/// <summary>
		/// The first page holds the system and type pickers and the checked group list; the second
		/// page holds the layout options read at Finish.
		/// </summary>
		private Crownwood.Magic.Controls.WizardPage wizardPage1;
		private System.Windows.Forms.Button butAllClear;
		private System.Windows.Forms.Button butAllSelect;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ComboBox cSystemInfo;
		private System.Windows.Forms.CheckedListBox cheGroupInfo;
		private System.Windows.Forms.ComboBox cGropType;
		private System.Windows.Forms.Label label2;
		/// <summary>
		/// Set only in the Load handler from the service reply; it is null until then, so the list
		/// handler shows nothing.
		/// </summary>
		private System.Data.DataTable dtGroupInput;
		private Crownwood.Magic.Controls.WizardPage wizardPage2;
		private System.Windows.Forms.CheckBox cheToolHeight;
		/// <summary>
		/// ReadOnly stops typing, but the spin buttons still change the value; it starts at 20 and
		/// is passed as an int detail height.
		/// </summary>
		private System.Windows.Forms.NumericUpDown nDetailsIHeight;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.TextBox tSumRowTitle;
		private System.Windows.Forms.CheckBox cheSumRow;
		private System.Windows.Forms.TextBox tSubtotalTitle;
		private System.Windows.Forms.CheckBox cheSubtotal;
		/// <summary>
		/// Hidden and disabled, so its fixed text "PageHeaderDataSource" is what gets passed as the
		/// page header data source name.
		/// </summary>
		private System.Windows.Forms.TextBox tPageHeaderDataSource;
		private System.Windows.Forms.CheckBox cPageNumber;
		private System.Windows.Forms.CheckBox chePrintDate;
		private Crownwood.Magic.Controls.WizardControl wizardCReport;
		#endregion ********* WIN窗体附加 *********//

		/// <summary>
		/// 必需的设计器变量。
		/// </summary>
		private System.ComponentModel.Container components = null;

		#region ********* 构造函数及事件初始化 *********//
		/// <summary>
		/// 无参构造方法(WIN默认生成的构造方法)，用于系统创建时由系统自动调用
		/// </summary>
		public NewReportWizardGroup()
		{
			InitializeComponent();
		}
		/// <summary>
		/// 清理所有正在使用的资源。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				// InitializeComponent never assigns components, so it stays null here and only the
				// base class disposes the child controls.
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion ********* 构造函数及事件初始化 *********//

		#region ********* 设计器代码 ********* //
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(NewReportWizardGroup));
			this.wizardCReport = new Crownwood.Magic.Controls.WizardControl();
			this.wizardPage1 = new Crownwood.Magic.Controls.WizardPage();
			this.label2 = new System.Windows.Forms.Label();
			this.cGropType = new System.Windows.Forms.ComboBox();
			this.cSystemInfo = new System.Windows.Forms.ComboBox();
			this.label1 = new System.Windows.Forms.Label();
			this.butAllClear = new System.Windows.Forms.Button();
			this.butAllSelect = new System.Windows.Forms.Button();
			this.cheGroupInfo = new System.Windows.Forms.CheckedListBox();
			this.wizardPage2 = new Crownwood.Magic.Controls.WizardPage();
			this.cheToolHeight = new System.Windows.Forms.CheckBox();
			this.nDetailsIHeight = new System.Windows.Forms.NumericUpDown();
			this.label5 = new System.Windows.Forms.Label();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.tSumRowTitle = new System.Windows.Forms.TextBox();
			this.cheSumRow = new System.Windows.Forms.CheckBox();
			this.tSubtotalTitle = new System.Windows.Forms.TextBox();
			this.cheSubtotal = new System.Windows.Forms.CheckBox();
			this.tPageHeaderDataSource = new System.Windows.Forms.TextBox();
			this.cPageNumber = new System.Windows.Forms.CheckBox();
			this.chePrintDate = new System.Windows.Forms.CheckBox();
			this.wizardPage1.SuspendLayout();
			this.wizardPage2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nDetailsIHeight)).BeginInit();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// wizardCReport
			//     
			this.wizardCReport.ButtonBackText = "< 上一步";
			this.wizardCReport.ButtonCancelText = "取消";
			this.wizardCReport.ButtonCloseText = "取消";
			this.wizardCReport.ButtonFinishText = "完成";
			this.wizardCReport.ButtonNextText = "下一步 >";
			this.wizardCReport.Dock = System.Windows.Forms.DockStyle.Fill;
			this.wizardCReport.Location = new System.Drawing.Point( 0, 0 );
			this.wizardCReport.Name = "wizardCReport";
			this.wizardCReport.Picture = ( (System.Drawing.Image)( resources.GetObject( "wizardCReport.Picture" ) ) );
			this.wizardCReport.SelectedIndex = 0;
			this.wizardCReport.Size = new System.Drawing.Size( 488, 334 );
			this.wizardCReport.TabIndex = 0;
			this.wizardCReport.Title = "欢迎使用批报表生成向导";
			this.wizardCReport.WizardPages.AddRange( new Crownwood.Magic.Controls.WizardPage[] {
																																													 this.wizardPage1,
																																													 this.wizardPage2} );
			this.wizardCReport.CancelClick += new System.EventHandler( this.wizardControl1_CloseClick );
			this.wizardCReport.CloseClick += new System.EventHandler( this.wizardControl1_CloseClick );
			this.wizardCReport.FinishClick += new System.EventHandler( this.wizardControl1_FinishClick );
			this.wizardCReport.SelectionChanged += new System.EventHandler( this.wizardCReport_SelectionChanged );
			// 
			// wizardPage1
			// 
			this.wizardPage1.CaptionTitle = "(Page Title)";
			this.wizardPage1.Controls.Add( this.label2 );
			this.wizardPage1.Controls.Add( this.cGropType );
			this.wizardPage1.Controls.Add( this.cSystemInfo );
			this.wizardPage1.Controls.Add( this.label1 );
			this.wizardPage1.Controls.Add( this.butAllClear );
			this.wizardPage1.Controls.Add( this.butAllSelect );
			this.wizardPage1.Controls.Add( this.cheGroupInfo );
			this.wizardPage1.FullPage = false;
			this.wizardPage1.Location = new System.Drawing.Point( 0, 0 );
			this.wizardPage1.Name = "wizardPage1";
			this.wizardPage1.Size = new System.Drawing.Size( 488, 205 );
			this.wizardPage1.SubTitle = "(请选择要生成报表模板的项目)";
			this.wizardPage1.TabIndex = 3;
			// 
			// label2
			//     
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point( 232, 6 );
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size( 35, 17 );
			this.label2.TabIndex = 8;
			this.label2.Text = "类型:";
			// 
			// cGropType
			//     
			this.cGropType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cGropType.Items.AddRange( new object[] {
																										"一般录入",
																										"单据",
																										"查询条件",
																										"列表和报表"} );
			this.cGropType.Location = new System.Drawing.Point( 278, 2 );
			this.cGropType.Name = "cGropType";
			this.cGropType.Size = new System.Drawing.Size( 72, 20 );
			this.cGropType.TabIndex = 7;
			this.cGropType.SelectedIndexChanged += new System.EventHandler( this.cGropType_SelectedIndexChanged );
			// 
			// cSystemInfo
			//     
			this.cSystemInfo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cSystemInfo.Location = new System.Drawing.Point( 56, 2 );
			this.cSystemInfo.Name = "cSystemInfo";
			this.cSystemInfo.Size = new System.Drawing.Size( 112, 20 );
			this.cSystemInfo.TabIndex = 6;
			this.cSystemInfo.SelectedIndexChanged += new System.EventHandler( this.cSystemInfo_SelectedIndexChanged );
			// 
			// label1
			//     
			this.label1.Location = new System.Drawing.Point( 8, 6 );
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size( 48, 16 );
			this.label1.TabIndex = 5;
			this.label1.Text = "系统:";
			// 
			// butAllClear
			//     
			this.butAllClear.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.butAllClear.Location = new System.Drawing.Point( 432, 0 );
			this.butAllClear.Name = "butAllClear";
			this.butAllClear.Size = new System.Drawing.Size( 56, 22 );
			this.butAllClear.TabIndex = 4;
			this.butAllClear.Text = "全清";
			this.butAllClear.Click += new System.EventHandler( this.butAllClear_Click );
			// 
			// butAllSelect
			//     
			this.butAllSelect.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.butAllSelect.Location = new System.Drawing.Point( 360, 0 );
			this.butAllSelect.Name = "butAllSelect";
			this.butAllSelect.Size = new System.Drawing.Size( 56, 22 );
			this.butAllSelect.TabIndex = 3;
			this.butAllSelect.Text = "全选";
			this.butAllSelect.Click += new System.EventHandler( this.butAllSelect_Click );
			// 
			// cheGroupInfo
			//     
			this.cheGroupInfo.Location = new System.Drawing.Point( 0, 24 );
			this.cheGroupInfo.Name = "cheGroupInfo";
			this.cheGroupInfo.Size = new System.Drawing.Size( 488, 180 );
			this.cheGroupInfo.TabIndex = 0;
			// 
			// wizardPage2
			// 
			this.wizardPage2.CaptionTitle = "(Page Title)";
			this.wizardPage2.Controls.Add( this.cheToolHeight );
			this.wizardPage2.Controls.Add( this.nDetailsIHeight );
			this.wizardPage2.Controls.Add( this.label5 );
			this.wizardPage2.Controls.Add( this.groupBox1 );
			this.wizardPage2.Controls.Add( this.tPageHeaderDataSource );
			this.wizardPage2.Controls.Add( this.cPageNumber );
			this.wizardPage2.Controls.Add( this.chePrintDate );
			this.wizardPage2.FullPage = false;
			this.wizardPage2.Location = new System.Drawing.Point( 0, 0 );
			this.wizardPage2.Name = "wizardPage2";
			this.wizardPage2.Selected = false;
			this.wizardPage2.Size = new System.Drawing.Size( 488, 205 );
			this.wizardPage2.SubTitle = "(其他选项)";
			this.wizardPage2.TabIndex = 4;
			// 
			// cheToolHeight
			//     
			this.cheToolHeight.Checked = true;
			this.cheToolHeight.CheckState = System.Windows.Forms.CheckState.Checked;
			this.cheToolHeight.Location = new System.Drawing.Point( 8, 48 );
			this.cheToolHeight.Name = "cheToolHeight";
			this.cheToolHeight.Size = new System.Drawing.Size( 226, 20 );
			this.cheToolHeight.TabIndex = 22;
			this.cheToolHeight.Text = "页眉项目Top值,减去标准工具条高度";
			// 
			// nDetailsIHeight
			//     
			this.nDetailsIHeight.Location = new System.Drawing.Point( 360, 48 );
			this.nDetailsIHeight.Name = "nDetailsIHeight";
			this.nDetailsIHeight.ReadOnly = true;
			this.nDetailsIHeight.Size = new System.Drawing.Size( 52, 21 );
			this.nDetailsIHeight.TabIndex = 21;
			this.nDetailsIHeight.Value = new System.Decimal( new int[] {
																																  20,
																																  0,
																																  0,
																																  0} );
			// 
			// label5
			//     
			this.label5.Location = new System.Drawing.Point( 272, 48 );
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size( 86, 14 );
			this.label5.TabIndex = 20;
			this.label5.Text = "详细资料高为:";
			// 
			// groupBox1
			//     
			this.groupBox1.Controls.Add( this.tSumRowTitle );
			this.groupBox1.Controls.Add( this.cheSumRow );
			this.groupBox1.Controls.Add( this.tSubtotalTitle );
			this.groupBox1.Controls.Add( this.cheSubtotal );
			this.groupBox1.Location = new System.Drawing.Point( 8, 88 );
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size( 218, 74 );
			this.groupBox1.TabIndex = 19;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "合计数据行";
			// 
			// tSumRowTitle
			//     
			this.tSumRowTitle.Location = new System.Drawing.Point( 118, 42 );
			this.tSumRowTitle.Name = "tSumRowTitle";
			this.tSumRowTitle.Size = new System.Drawing.Size( 92, 21 );
			this.tSumRowTitle.TabIndex = 9;
			this.tSumRowTitle.Text = "总计";
			// 
			// cheSumRow
			//     
			this.cheSumRow.Location = new System.Drawing.Point( 12, 44 );
			this.cheSumRow.Name = "cheSumRow";
			this.cheSumRow.Size = new System.Drawing.Size( 92, 18 );
			this.cheSumRow.TabIndex = 8;
			this.cheSumRow.Text = "添加页总计行";
			// 
			// tSubtotalTitle
			//     
			this.tSubtotalTitle.Location = new System.Drawing.Point( 118, 16 );
			this.tSubtotalTitle.Name = "tSubtotalTitle";
			this.tSubtotalTitle.Size = new System.Drawing.Size( 92, 21 );
			this.tSubtotalTitle.TabIndex = 7;
			this.tSubtotalTitle.Text = "小计";
			// 
			// cheSubtotal
			//     
			this.cheSubtotal.Location = new System.Drawing.Point( 12, 18 );
			this.cheSubtotal.Name = "cheSubtotal";
			this.cheSubtotal.Size = new System.Drawing.Size( 92, 18 );
			this.cheSubtotal.TabIndex = 6;
			this.cheSubtotal.Text = "添加页小计行";
			// 
			// tPageHeaderDataSource
			//     
			this.tPageHeaderDataSource.Enabled = false;
			this.tPageHeaderDataSource.Location = new System.Drawing.Point( 80, 0 );
			this.tPageHeaderDataSource.Name = "tPageHeaderDataSource";
			this.tPageHeaderDataSource.Size = new System.Drawing.Size( 130, 21 );
			this.tPageHeaderDataSource.TabIndex = 15;
			this.tPageHeaderDataSource.Text = "PageHeaderDataSource";
			this.tPageHeaderDataSource.Visible = false;
			// 
			// cPageNumber
			//     
			this.cPageNumber.Checked = true;
			this.cPageNumber.CheckState = System.Windows.Forms.CheckState.Checked;
			this.cPageNumber.Location = new System.Drawing.Point( 296, 128 );
			this.cPageNumber.Name = "cPageNumber";
			this.cPageNumber.Size = new System.Drawing.Size( 118, 20 );
			this.cPageNumber.TabIndex = 14;
			this.cPageNumber.Text = "添加页码";
			// 
			// chePrintDate
			//     
			this.chePrintDate.Location = new System.Drawing.Point( 296, 104 );
			this.chePrintDate.Name = "chePrintDate";
			this.chePrintDate.Size = new System.Drawing.Size( 104, 18 );
			this.chePrintDate.TabIndex = 13;
			this.chePrintDate.Text = "添加打印日期";
			// 
			// NewReportWizardGroup
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size( 6, 14 );
			this.ClientSize = new System.Drawing.Size( 488, 334 );
			this.Controls.Add( this.wizardCReport );
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ( (System.Drawing.Icon)( resources.GetObject( "$this.Icon" ) ) );
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "NewReportWizardGroup";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "批报表生成向导";
			this.Load += new System.EventHandler( this.NewReportWizardGroup_Load );
			this.wizardPage1.ResumeLayout( false );
			this.wizardPage2.ResumeLayout( false );
			((System.ComponentModel.ISupportInitialize)(this.nDetailsIHeight)).EndInit();
			this.groupBox1.ResumeLayout( false );
			this.ResumeLayout( false );

		}
		#endregion ********* 设计器代码 ********* //

		#region ********* 自定义的事件、方法 *********//		
		private void NewReportWizardGroup_Load(object sender, System.EventArgs e)
		{
			// The finish button starts disabled until the user reaches the options page.
			wizardCReport.EnableFinishButton = Crownwood.Magic.Controls.WizardControl.Status.No;
			// Setting the index raises cGropType_SelectedIndexChanged, which clears the group
			// list. dtGroupInput is still null at this point, so nothing is listed yet.
			cGropType.SelectedIndex=0;				// 选中一般录入作为默认的设置
			
			// 获取数据源
			AccessDataSet dsqCondition = new AccessDataSet();
			// A single request returns both the system list and every group input, so later
			// filtering needs no further calls.
			DataSet dsSource = dsqCondition.CreatInDataSet("Report_NewReportWizardSys");
			DataSet dsTarget = null;
			// Execute reports success through its return value and hands back the reply in
			// dsTarget.
			if ( StaticVariable.sZENLEREXWebService.Execute( dsSource,out dsTarget) )
			{
				DataTable dtSysInfo = dsTarget.Tables["System_SysInfo"];
				// This must be set before cSystemInfo is bound below, because the change event
				// raised by binding reads it to fill the list.
				dtGroupInput= dsTarget.Tables["System_GroupInput"];	

				if(dtSysInfo!=null)
				{
					// Binding the data source raises cSystemInfo_SelectedIndexChanged, which fills
					// the group list for the current system and type.
					cSystemInfo.DataSource=dtSysInfo;
					cSystemInfo.DisplayMember="SystemName";
					// SelectedValue becomes the SystemCode, which the list filter compares with
					// each group row's SystemCode column.
					cSystemInfo.ValueMember="SystemCode";
					// Index 1 picks the second system row, so at least two rows must come back, or
					// setting the index throws.
					cSystemInfo.SelectedIndex=1;
				}
			}
			else
			{
				// On failure the service puts the message in the first row of its "Exception"
				// table.
				MessageWindow.Show(dsTarget.Tables["Exception"].Rows[0]["Message"].ToString().Trim(),"新世纪/ERP.net提示信息" ,MessageBoxButtons.OK,MessageBoxIcon.Error);
				return;
			}
		}

		#region ********* 控制 WIZAR按钮的功能 *********		
		// 向导的下一步按钮控制
		private void wizardCReport_SelectionChanged(object sender, System.EventArgs e)
		{
			// The finish button is enabled only on the second page, index 1, the last one in the
			// wizard.
			if(wizardCReport.SelectedIndex!=1)
			{
				wizardCReport.EnableFinishButton=Crownwood.Magic.Controls.WizardControl.Status.No;
			}
			else
			{
				wizardCReport.EnableFinishButton=Crownwood.Magic.Controls.WizardControl.Status.Yes;
			}
		}
		#endregion ********* 控制 WIZAR按钮的功能 *********
		
		#region ********* 控制 WIZAR控件 *********

		// 当选择系统发生变化时,发生的事件
		private void cSystemInfo_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Clearing first keeps items from another system or type from staying behind, and it
			// also drops every check whenever either picker changes.
			cheGroupInfo.Items.Clear();						// 清空数据
			if(dtGroupInput!=null)
			{
				// With system code "01" and the third type chosen, sSystemCode is "01" and sType
				// is "2", so the filter is SystemCode='01' And TypeCode=2.
				string sSystemCode=cSystemInfo.SelectedValue.ToString().Trim();
				string sType=((int)cGropType.SelectedIndex).ToString();
				// TypeCode is the SelectedIndex of cGropType, so the order of its items must match
				// the type codes stored with each input group.
				DataRow[] arySel =dtGroupInput.Select("SystemCode='"+sSystemCode+"' And TypeCode="+sType+"");
				int iSel=arySel.Length;
				string sName,sCode;
				for(int i=0;i<iSel;i++)
				{
					sName=arySel[i]["GroupInputName"].ToString().Trim();
					sCode=arySel[i]["GroupInputCode"].ToString().Trim();
					// This "name(code)" label is the exact text FinishClick searches for to learn
					// whether a group is checked.
					cheGroupInfo.Items.Add(sName+"("+sCode+")");
				}
			}
		}
		// 按选择组输入的类型来过滤
		private void cGropType_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// This reuses the system handler to rebuild the list. That handler ignores its
			// arguments, so passing null is allowed.
			cSystemInfo_SelectedIndexChanged(null,null);
		}
		// 单击 Finish事件
		private void wizardControl1_FinishClick(object sender, System.EventArgs e)
		{
			string sName,sCode;
			int iFind;
			// Every group row is visited, not just the listed ones. Each checked group builds and
			// saves one template, in the order of the rows.
			foreach(DataRow dr in dtGroupInput.Rows)
			{
				sName=dr["GroupInputName"].ToString().Trim();
				sCode=dr["GroupInputCode"].ToString().Trim();
				// Checked groups are matched by their "name(code)" label, the same text the list
				// builds for each item. FindString returns the first item that starts with this
				// text, or -1 when none does. Rows of other systems or types are never in the
				// list, so they are skipped.
				iFind=cheGroupInfo.FindString(sName+"("+sCode+")");
				if(iFind>-1 && cheGroupInfo.GetItemChecked(iFind))
				{
					// Each checked group makes its own service call and its own save, so three
					// checked groups mean three requests and three templates.
					SelectGroupInputList( sCode ,sName);			// 按 组名获取 其 组名列表信息
				}
			}
			// The form closes only after every checked group has been handled. A failing group
			// shows its message, and the loop goes on to the next group.
			this.Close();
		}

		// 按 组名获取 其 组名列表信息
		private void SelectGroupInputList( string sGroupCode  ,string sGroupName)
		{
			// 生成数据源
			AccessDataSet dsqCondition = new AccessDataSet();
			// The group code is the only condition row the server receives for this request.
			DataSet dsSource = dsqCondition.CreatInDataSet("Report_NewReportWizardCQO");
			// The condition table has Name and Value columns, and each row is one named parameter
			// sent with the request.
			CreatorQueryConditionTable ctQueryCondition =new CreatorQueryConditionTable();				
			DataTable dtCon =ctQueryCondition.Creator(); 
			// 添加参数
			DataRow drData=dtCon.NewRow(); 
			drData["Name"]="GroupCode"; 
			drData["Value"]=sGroupCode; 
			dtCon.Rows.Add(drData);	
			// 添加参数
			dsSource.Tables.Add(dtCon);	

			DataSet dsTarget = null;
			// The reply carries the group's input metadata in System_GroupInputList and its grid
			// column rows in System_GridList.
			if( StaticVariable.sZENLEREXWebService.Execute( dsSource,out dsTarget ) )
			{
				DataTable dtGroupInputList = dsTarget.Tables["System_GroupInputList"];	// 组输入MetaData列表信息值				
				DataTable dtGridList = dsTarget.Tables["System_GridList"];				// 输入列表的列信息			
				
				string sTableName=string.Empty;
				ArrayList alGridList=new ArrayList();	
				// When no grid rows come back, sTableName stays empty and alGridList stays empty,
				// and both are passed on like that.
				if(dtGridList!=null && dtGridList.Rows.Count>0)
				{
					// Only the first grid row supplies the table name and GridCode, and the column
					// filter below keeps only that grid's rows.
					sTableName=dtGridList.Rows[0]["DataTableName"].ToString().Trim();
					string sGridCode =  dtGridList.Rows[0]["GridCode"].ToString().Trim();					
					// When the grid has no table name, "Table1" is used as the detail table name.
					if(sTableName==string.Empty) sTableName="Table1";
					
					// 获取可见列的集合(注:这个可见不是Visible,而是ColumnHidden=false)
					DataRow[] arySel =dtGridList.Select("GridCode='"+sGridCode+"' AND ColumnHidden=false");					
					// Select keeps the table's row order, so the kept columns reach the template
					// in the order the service returned them.
					int iSelCount = arySel.Length;
					for(int i=0;i<iSelCount;i++)
					{
						alGridList.Add(arySel[i]);			// 是个DataRow集合	
					}					
				}
				// Group inputs whose Visible value is false are dropped before the template is
				// built. Parsing throws if the value is not "True" or "False".
				int iCount = dtGroupInputList.Rows.Count;
				for(int i=0;i<iCount;i++)
				{
					DataRow drGroupInputList=dtGroupInputList.Rows[i];
					if(!bool.Parse(drGroupInputList["Visible"].ToString().Trim()))		
					{
						// Removing row i shifts the next row into index i. Stepping i and iCount
						// back one makes that row get checked and keeps the loop inside the
						// shrunken table.
						dtGroupInputList.Rows.RemoveAt(i);					
						--i;		// 当删除一行之后,解决循环当次里面对数据的影响
						--iCount;
					}	
				}
				// The page-two options are read at Finish time and are the same for every group in
				// the batch; only the group's data and its name as title differ.
				ReportTemplateTransact rTrans = new ReportTemplateTransact();
				DataSet dsNewReportTemplate = rTrans.CreateTemplateStructure(dtGroupInputList , alGridList ,
																																	tPageHeaderDataSource.Text.Trim(), 
																																	sTableName,
																																	cheToolHeight.Checked, 
																																	Convert.ToInt32(nDetailsIHeight.Value),
																																	cheSubtotal.Checked,cheSumRow.Checked,
																																	tSubtotalTitle.Text.Trim(),tSumRowTitle.Text.Trim(),
																																	cPageNumber.Checked,				// 添加页码
																																	sGroupName,							// 添加组名代表标题事件显示完整
																																	chePrintDate.Checked);		// 添加打印日期

				// A second instance does the save; it is given the built DataSet and does not use
				// rTrans.
				ReportTemplateTransact reportTemplateTransact = new ReportTemplateTransact();
				
				// The group code is given as both arguments, and true makes the save replace an
				// existing template.
				reportTemplateTransact.SaveReportTemplateDataBase(sGroupCode ,sGroupCode, dsNewReportTemplate,true);		// 直接替换一般录入和列表
			}
			else
			{
				MessageWindow.Show(dsTarget.Tables["Exception"].Rows[0]["Message"].ToString().Trim(),"新世纪/ERP.net提示信息" ,MessageBoxButtons.OK,MessageBoxIcon.Error);
			}
		}
		#endregion ********* 控制 WIZAR控件 *********

		#region ********* 控制全选操作 *********
		// 当单击操作
		private void wizardControl1_CloseClick(object sender, System.EventArgs e)
		{
			// Cancel and Close both lead here, and closing saves nothing.
			this.Close();
		}
		// 全选按钮事件
		private void butAllSelect_Click(object sender, System.EventArgs e)
		{
			// Only items now in the list are changed, that is, the groups of the current system
			// and type.
			int iChe=cheGroupInfo.Items.Count;
			for(int i=0;i<iChe;i++)
			{
				cheGroupInfo.SetItemChecked(i,true);
			}
		}
		// 全清按钮事件
		private void butAllClear_Click(object sender, System.EventArgs e)
		{
			int iChe=cheGroupInfo.Items.Count;
			for(int i=0;i<iChe;i++)
			{
				// Unchecking every item makes Finish skip all groups, since only checked items
				// start a template.
				cheGroupInfo.SetItemChecked(i,false);
			}
		}
		#endregion ********* 控制全选操作 *********
		#endregion ********* 自定义的事件、方法 *********
	}
}
