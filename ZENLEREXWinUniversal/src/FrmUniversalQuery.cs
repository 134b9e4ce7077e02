/*
 * Runs a configurable query in a list form and shows the results in gridQuery1. ShowA stores the
 * codes for the input styles, the condition group and the universal code, then shows the form. A
 * query runs either through QueryButtonOperation(true), which first asks the user for conditions
 * in a FrmUniversalQueryCon dialog, or through QueryButtonOperation(false), which reuses the
 * current QueryCondition. Before calling base.QueryOperation, it adds the universal code to the
 * condition as a "Universal" table. The first query runs automatically: Load runs it without a
 * dialog when ShowFormQuery is set, and otherwise the first Activated runs it with one.
 */
using System;

using System.Drawing;


using System.ComponentModel;

using System.Windows.Forms;

using ZENLEREX.Win.Frm;

using ZENLEREX.Win.UserControl;


namespace ZENLEREX.Win.Universal
{
	/// <summary>
	/// Toolbar clicks are routed by each button's Tag string, so a new button only acts if its Tag
	/// matches a case in BaseSettoolBar_ButtonClick.
	/// </summary>
	public class FrmUniversalQuery : ZENLEREX.Win.Frm.FrmList
	{
		#region Chief Toolbar Button Declare

		/// <summary>
		/// 退出按钮
		/// </summary>
		private System.Windows.Forms.ToolBarButton ExitButton;

		/// <summary>
		/// 刷新按钮
		/// </summary>
		private System.Windows.Forms.ToolBarButton RefreshButton;

		/// <summary>
		/// 系统帮助按钮
		/// </summary>
		private System.Windows.Forms.ToolBarButton SysHelpButton;

		/// <summary>
		/// 分隔符2按钮
		/// </summary>
		private System.Windows.Forms.ToolBarButton toolBarButton4;

		/// <summary>
		/// 查询按钮
		/// </summary>
		private System.Windows.Forms.ToolBarButton QueryButton;

		#endregion
        private System.Windows.Forms.ToolBarButton GraphicsButton;

        /// <summary>
		/// 显示查询条件输入窗台的引用顺序组代码
		/// </summary>
		private string sQueryConditionGroupCode;

        /// <summary>
        /// 显示查询条件输入窗台的数据字典值
        /// </summary>
        private string sQueryUniversalCode;

		#region Windows Form Designer generated code
		/// <summary>
		/// 必需的设计器变量。
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// 构造函数
		/// </summary>
		public FrmUniversalQuery()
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
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FrmUniversalQuery));
            this.RefreshButton = new System.Windows.Forms.ToolBarButton();
            this.toolBarButton4 = new System.Windows.Forms.ToolBarButton();
            this.SysHelpButton = new System.Windows.Forms.ToolBarButton();
            this.ExitButton = new System.Windows.Forms.ToolBarButton();
            this.QueryButton = new System.Windows.Forms.ToolBarButton();
            this.GraphicsButton = new System.Windows.Forms.ToolBarButton();
            ((System.ComponentModel.ISupportInitialize)(this.BrowseRowQueryCondition)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridQuery1)).BeginInit();
            // 
            // gridQuery1
            // 
            this.gridQuery1.Name = "gridQuery1";
            this.gridQuery1.Rows.Count = 1;
            // 
            // toolBarBase
            // 
            this.toolBarBase.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
            this.QueryButton,
            this.RefreshButton,
            this.GraphicsButton,
            this.toolBarButton4,
            this.SysHelpButton,
            this.ExitButton});
            this.toolBarBase.Name = "toolBarBase";
            this.toolBarBase.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.BaseSettoolBar_ButtonClick);
            // 
            // imageListBase
            // 
            this.imageListBase.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListBase.ImageStream")));
            // 
            // TitleBar
            // 
            this.TitleBar.Name = "TitleBar";
            // 
            // RefreshButton
            // 
            this.RefreshButton.ImageIndex = 8;
            this.RefreshButton.Tag = "RefreshButton";
            this.RefreshButton.Text = "刷新";
            // 
            // toolBarButton4
            // 
            this.toolBarButton4.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            // 
            // SysHelpButton
            // 
            this.SysHelpButton.ImageIndex = 9;
            this.SysHelpButton.Tag = "SysHelpButton";
            this.SysHelpButton.Text = "帮助";
            this.SysHelpButton.ToolTipText = "系统帮助信息(F1)";
            // 
            // ExitButton
            // 
            this.ExitButton.ImageIndex = 10;
            this.ExitButton.Tag = "ExitButton";
            this.ExitButton.Text = "退出";
            // 
            // QueryButton
            // 
            this.QueryButton.ImageIndex = 11;
            this.QueryButton.Tag = "QueryButton";
            this.QueryButton.Text = "查询";
            this.QueryButton.ToolTipText = "录入查询条件";
            // 
            // GraphicsButton
            // 
            this.GraphicsButton.ImageIndex = 12;
            this.GraphicsButton.Tag = "GraphicsButton";
            this.GraphicsButton.Text = "图形";
            // 
            // FrmUniversalQuery
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
            this.ClientSize = new System.Drawing.Size(592, 323);
            this.Name = "FrmUniversalQuery";
            this.QueryReturnTableName = "ReturnTable";
            this.Text = "FrmUniversalQuery";
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FrmUniversalQuery_KeyDown);
            this.Activated += new System.EventHandler(this.FrmUniversalQuery_Activated);
            this.Load += new System.EventHandler(this.FrmUniversalQuery_Load);
            ((System.ComponentModel.ISupportInitialize)(this.BrowseRowQueryCondition)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridQuery1)).EndInit();

		}
		#endregion	

        /// <summary>
        /// 显示此模块
        /// </summary>
        public void ShowA(string sQueryGroupCode,string sQueryConGroupCode, string sUniversalCode)
        {
            // These fields must be set before Show, because the Load and Activated events raised
            // by Show read them to run the first query.
            this.InputControlsStylesCode = sQueryGroupCode;

            sQueryConditionGroupCode = sQueryConGroupCode;

            sQueryUniversalCode = sUniversalCode;

            this.Show();

        }

        /// <summary>
        /// 查询按钮的动作
        /// </summary>
        /// <param name="bShowDialog">是否显示查询条件输入窗口</param>
        private void QueryButtonOperation(bool bShowDialog)
        {
            if (bShowDialog)
            {
                // When a registered operation object code is non-empty, it replaces the server one
                // before each query started from the dialog.
                if (RegisteredQueryOperationObjectCode != string.Empty)
                    ServerQueryOperationObjectCode = RegisteredQueryOperationObjectCode;

                ZENLEREX.Win.Universal.FrmUniversalQueryCon frm = new ZENLEREX.Win.Universal.FrmUniversalQueryCon();

                frm.InputControlsStylesCode = this.sQueryConditionGroupCode;

                // ShowDialog blocks until the condition form closes. A null QueryCondition
                // afterwards means no valid condition was built, so the method returns without
                // querying and keeps the previous condition.
                frm.ShowDialog();

                if (frm.QueryCondition != null)
                {
                    this.QueryCondition = frm.QueryCondition;

                    CommonProcess cp = new CommonProcess();
                    // Copies the dialog's readable condition text into the TitleBar's
                    // "QueryCondition" field, so the title shows what the grid was filtered by.
                    cp.BrowseRowData(TitleBar, "QueryCondition", frm.TitleCondition);
                }
                else
                    return;
            }

            // Refresh and Load come straight here; if no condition was ever set, nothing is
            // queried.
            if (this.QueryCondition != null)
            {
                if (this.sQueryUniversalCode != string.Empty)
                {
                    // The Contains check adds the table only once per condition DataSet, so
                    // repeated refreshes don't add a duplicate "Universal" table.
                    if (!this.QueryCondition.Tables.Contains("Universal"))
                    {
                        System.Data.DataTable dt = new System.Data.DataTable("Universal");

                        dt.Columns.Add("UniversalCode");

                        System.Data.DataRow dr = dt.NewRow();

                        // The result is a one-row table, for example UniversalCode = the
                        // sUniversalCode value passed to ShowA.
                        dr["UniversalCode"] = this.sQueryUniversalCode;

                        dt.Rows.Add(dr);

                        this.QueryCondition.Tables.Add(dt);

                    }
                }
                base.QueryOperation();
            }
            
        }

		/// <summary>
		/// 动作过程代码
		/// </summary>
		private void BaseSettoolBar_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			// Buttons without a Tag, such as the separator, do nothing.
			if(e.Button.Tag == null )
				return;

			switch(e.Button.Tag.ToString() )
			{
				case "QueryButton" : // 查询
                    QueryButtonOperation(true);

					break;

				case "RefreshButton" : // 刷新
                    QueryButtonOperation(false);					
	
					break;

                case "GraphicsButton" : // 图形显示
                    ZENLEREX.Win.Frm.CommonProcess cp = new ZENLEREX.Win.Frm.CommonProcess();
                    
                    // Charts the rows currently in gridQuery1 and uses the form's title as the
                    // chart caption.
                    cp.ShowChart(gridQuery1, this.Text);

                    break;

				case "SysHelpButton" : // 帮助

					// Help is reached by simulating F1, so it follows the form's existing F1
					// handling.
					SendKeys.Send("{F1}");

					break;

				case "ExitButton" : // 退出

					this.Close();

					break;
			}

		}



		private void FrmUniversalQuery_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			switch( e.KeyCode )
			{
				// Esc Key
				case Keys.Escape :
					
					this.Close();

					break;
			}
		}

		private void FrmUniversalQuery_Activated(object sender, System.EventArgs e)
		{
			// With ShowFormQuery set, Load has already queried without a dialog, so activation
			// must not open one.
			if (this.ShowFormQuery) return;

			// IsFirstLoad is cleared before the dialog opens. Closing the modal dialog reactivates
			// this form, and without the flag the dialog would open again. Refresh repaints the
			// form first so it is visible behind the dialog.
			if(IsFirstLoad)
			{
                this.Refresh();
                IsFirstLoad = false;
                QueryButtonOperation(true);

			}
		}

		private void FrmUniversalQuery_Load(object sender, System.EventArgs e)
		{
            
			if ( this.ShowFormQuery )
                QueryButtonOperation(false);
		}


	}
}
