namespace ZENLEREX.Win.UserControl
{
    partial class TaskCenter
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        /// <summary> 
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(TaskCenter));
            this.imageListButton = new System.Windows.Forms.ImageList(this.components);
            this.MsgID = new System.Windows.Forms.ColumnHeader();
            this.Sender = new System.Windows.Forms.ColumnHeader();
            this.MsgName = new System.Windows.Forms.ColumnHeader();
            this.MsgDate = new System.Windows.Forms.ColumnHeader();
            this.lvTask = new System.Windows.Forms.ListView();
            this.panel2 = new System.Windows.Forms.Panel();
            this.panelControl1 = new DevExpress.XtraEditors.PanelControl();
            this.TimerAutoRefresh = new System.Windows.Forms.Timer(this.components);
            this.barManager1 = new DevExpress.XtraBars.BarManager();
            this.bar1 = new DevExpress.XtraBars.Bar();
            this.AddButton = new DevExpress.XtraBars.BarButtonItem();
            this.BrowseButton = new DevExpress.XtraBars.BarButtonItem();
            this.ReplyButton = new DevExpress.XtraBars.BarButtonItem();
            this.TransmitButton = new DevExpress.XtraBars.BarButtonItem();
            this.DelButton = new DevExpress.XtraBars.BarButtonItem();
            this.RefreshButton = new DevExpress.XtraBars.BarButtonItem();
            this.QueryButton = new DevExpress.XtraBars.BarButtonItem();
            this.SetButton = new DevExpress.XtraBars.BarButtonItem();
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.barEditItem1 = new DevExpress.XtraBars.BarEditItem();
            this.repositoryItemTextEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.barSubItem1 = new DevExpress.XtraBars.BarSubItem();
            this.panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).BeginInit();
            this.panelControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).BeginInit();
            this.SuspendLayout();
            // 
            // imageListButton
            // 
            this.imageListButton.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.imageListButton.ImageSize = new System.Drawing.Size(20, 20);
            this.imageListButton.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListButton.ImageStream")));
            this.imageListButton.TransparentColor = System.Drawing.Color.FromArgb(((int)(((byte)(213)))), ((int)(((byte)(221)))), ((int)(((byte)(231)))));
            // 
            // MsgID
            // 
            this.MsgID.Text = "编号";
            this.MsgID.Width = 40;
            // 
            // Sender
            // 
            this.Sender.Text = "发件人";
            this.Sender.Width = 120;
            // 
            // MsgName
            // 
            this.MsgName.Text = "主题";
            this.MsgName.Width = 170;
            // 
            // MsgDate
            // 
            this.MsgDate.Text = "产生时间";
            this.MsgDate.Width = 120;
            // 
            // lvTask
            // 
            this.lvTask.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.lvTask.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.MsgID,
            this.Sender,
            this.MsgName,
            this.MsgDate});
            this.lvTask.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvTask.FullRowSelect = true;
            this.lvTask.HideSelection = false;
            this.lvTask.Location = new System.Drawing.Point(2, 2);
            this.lvTask.Name = "lvTask";
            this.lvTask.Size = new System.Drawing.Size(444, 188);
            this.lvTask.TabIndex = 4;
            this.lvTask.View = System.Windows.Forms.View.Details;
            this.lvTask.KeyDown += new System.Windows.Forms.KeyEventHandler(this.lvTask_KeyDown);
            this.lvTask.DoubleClick += new System.EventHandler(this.lvTask_DoubleClick);
            this.lvTask.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.lvTask_ColumnClick);
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.panelControl1);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(0, 21);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(448, 192);
            this.panel2.TabIndex = 6;
            // 
            // panelControl1
            // 
            this.panelControl1.Controls.Add(this.lvTask);
            this.panelControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelControl1.Location = new System.Drawing.Point(0, 0);
            this.panelControl1.Name = "panelControl1";
            this.panelControl1.Size = new System.Drawing.Size(448, 192);
            this.panelControl1.TabIndex = 5;
            this.panelControl1.Text = "panelControl1";
            // 
            // TimerAutoRefresh
            // 
            this.TimerAutoRefresh.Tick += new System.EventHandler(this.TimerAutoRefresh_Tick);
            // 
            // barManager1
            // 
            this.barManager1.AllowCustomization = false;
            this.barManager1.AllowMoveBarOnToolbar = false;
            this.barManager1.AllowQuickCustomization = false;
            this.barManager1.AllowShowToolbarsPopup = false;
            this.barManager1.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
            this.bar1});
            this.barManager1.DockControls.Add(this.barDockControlTop);
            this.barManager1.DockControls.Add(this.barDockControlBottom);
            this.barManager1.DockControls.Add(this.barDockControlLeft);
            this.barManager1.DockControls.Add(this.barDockControlRight);
            this.barManager1.Form = this;
            this.barManager1.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.AddButton,
            this.BrowseButton,
            this.ReplyButton,
            this.TransmitButton,
            this.DelButton,
            this.barEditItem1,
            this.RefreshButton,
            this.QueryButton,
            this.SetButton,
            this.barSubItem1});
            this.barManager1.MaxItemId = 10;
            this.barManager1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemTextEdit1});
            this.barManager1.ShowFullMenusAfterDelay = false;
            this.barManager1.ShowScreenTipsInToolbars = false;
            this.barManager1.ShowShortcutInScreenTips = false;
            this.barManager1.UseAltKeyForMenu = false;
            this.barManager1.UseF10KeyForMenu = false;
            // 
            // bar1
            // 
            this.bar1.BarName = "Custom 1";
            this.bar1.DockCol = 0;
            this.bar1.DockRow = 0;
            this.bar1.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.bar1.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.AddButton),
            new DevExpress.XtraBars.LinkPersistInfo(this.BrowseButton),
            new DevExpress.XtraBars.LinkPersistInfo(this.ReplyButton),
            new DevExpress.XtraBars.LinkPersistInfo(this.TransmitButton),
            new DevExpress.XtraBars.LinkPersistInfo(this.DelButton),
            new DevExpress.XtraBars.LinkPersistInfo(this.RefreshButton),
            new DevExpress.XtraBars.LinkPersistInfo(this.QueryButton),
            new DevExpress.XtraBars.LinkPersistInfo(this.SetButton)});
            this.bar1.OptionsBar.AllowQuickCustomization = false;
            this.bar1.OptionsBar.UseWholeRow = true;
            this.bar1.Text = "Custom 1";
            // 
            // AddButton
            // 
            this.AddButton.Caption = "新建";
            this.AddButton.Id = 0;
            this.AddButton.Name = "AddButton";
            this.AddButton.Tag = "AddButton";
            this.AddButton.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.AddButton_ItemClick);
            // 
            // BrowseButton
            // 
            this.BrowseButton.Caption = "浏览";
            this.BrowseButton.Id = 1;
            this.BrowseButton.Name = "BrowseButton";
            this.BrowseButton.Tag = "BrowseButton";
            this.BrowseButton.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.BrowseButton_ItemClick);
            // 
            // ReplyButton
            // 
            this.ReplyButton.Caption = "答复";
            this.ReplyButton.Id = 2;
            this.ReplyButton.Name = "ReplyButton";
            this.ReplyButton.Tag = "ReplyButton";
            this.ReplyButton.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.ReplyButton_ItemClick);
            // 
            // TransmitButton
            // 
            this.TransmitButton.Caption = "转发";
            this.TransmitButton.Id = 3;
            this.TransmitButton.Name = "TransmitButton";
            this.TransmitButton.Tag = "TransmitButton";
            this.TransmitButton.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.TransmitButton_ItemClick);
            // 
            // DelButton
            // 
            this.DelButton.Caption = "删除";
            this.DelButton.Id = 4;
            this.DelButton.Name = "DelButton";
            this.DelButton.Tag = "DelButton";
            this.DelButton.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.DelButton_ItemClick);
            // 
            // RefreshButton
            // 
            this.RefreshButton.Caption = "刷新";
            this.RefreshButton.Id = 6;
            this.RefreshButton.Name = "RefreshButton";
            this.RefreshButton.Tag = "RefreshButton";
            this.RefreshButton.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.RefreshButton_ItemClick);
            // 
            // QueryButton
            // 
            this.QueryButton.Caption = "查找";
            this.QueryButton.Id = 7;
            this.QueryButton.Name = "QueryButton";
            this.QueryButton.Tag = "QueryButton";
            this.QueryButton.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.QueryButton_ItemClick);
            // 
            // SetButton
            // 
            this.SetButton.Caption = "设置";
            this.SetButton.Description = "SetButton";
            this.SetButton.Id = 8;
            this.SetButton.Name = "SetButton";
            this.SetButton.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.SetButton_ItemClick);
            // 
            // barEditItem1
            // 
            this.barEditItem1.Caption = "barEditItem1";
            this.barEditItem1.Edit = this.repositoryItemTextEdit1;
            this.barEditItem1.Id = 5;
            this.barEditItem1.Name = "barEditItem1";
            // 
            // repositoryItemTextEdit1
            // 
            this.repositoryItemTextEdit1.AutoHeight = false;
            this.repositoryItemTextEdit1.Name = "repositoryItemTextEdit1";
            // 
            // barSubItem1
            // 
            this.barSubItem1.Caption = "barSubItem1";
            this.barSubItem1.Id = 9;
            this.barSubItem1.Name = "barSubItem1";
            // 
            // TaskCenter
            // 
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.ForeColor = System.Drawing.SystemColors.WindowText;
            this.Name = "TaskCenter";
            this.Size = new System.Drawing.Size(448, 213);
            this.panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).EndInit();
            this.panelControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        /// <summary>
        /// 图像列表
        /// </summary>
        private System.Windows.Forms.ImageList imageListButton;

        /// <summary>
        /// 编号
        /// </summary>
        private System.Windows.Forms.ColumnHeader MsgID;
        /// <summary>
        /// 发件人
        /// </summary>
        private System.Windows.Forms.ColumnHeader Sender;
        /// <summary>
        /// 主题
        /// </summary>
        private System.Windows.Forms.ColumnHeader MsgName;
        /// <summary>
        /// 产生时间
        /// </summary>
        private System.Windows.Forms.ColumnHeader MsgDate;

        /// <summary>
        /// 全部邮件的集合
        /// </summary>
        private System.Windows.Forms.ListView lvTask;

        
        
        private DevExpress.XtraEditors.PanelControl panelControl1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Timer TimerAutoRefresh;
        public event System.EventHandler OnTimerAutoRefreshTick;
        private DevExpress.XtraBars.BarManager barManager1;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private DevExpress.XtraBars.Bar bar1;
        private DevExpress.XtraBars.BarEditItem barEditItem1;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit1;
        private DevExpress.XtraBars.BarSubItem barSubItem1;
        private DevExpress.XtraBars.BarButtonItem AddButton;
        private DevExpress.XtraBars.BarButtonItem BrowseButton;
        private DevExpress.XtraBars.BarButtonItem ReplyButton;
        private DevExpress.XtraBars.BarButtonItem TransmitButton;
        private DevExpress.XtraBars.BarButtonItem DelButton;
        private DevExpress.XtraBars.BarButtonItem RefreshButton;
        private DevExpress.XtraBars.BarButtonItem QueryButton;
        private DevExpress.XtraBars.BarButtonItem SetButton;
        
        
    }
}
