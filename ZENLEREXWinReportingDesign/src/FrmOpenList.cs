/*
 * Shows a picker dialog that lists codes fetched through the web service and hands the chosen one
 * back through GroupInputCode. On Load, SysInfoQueryOperation asks the service for systems. When
 * Project is true, those systems fill the list directly. Otherwise they feed the combo box, and
 * picking a system there makes GroupInputQueryOperation list that system's group inputs. Selecting
 * or double-clicking a row copies its second column into GroupInputCode, while Cancel empties it,
 * so an empty code means no choice. Project must be set before the form is shown, because it is
 * read only during Load.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Data;
using LumiSoft.UI.Controls.WOutlookBar;

using ZENLEREX.Win.Common;



namespace ZENLEREX.Win.Reporting.Design
{
	/// <summary>
	/// Summary description for FrmOpenList.
	/// </summary>
	public class FrmOpenList : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Panel panel1;
		private LumiSoft.UI.Controls.WOutlookBar.WOutlookBar outlookBar;
		private System.Windows.Forms.Button CancelOperationButton;
		private System.Windows.Forms.Button OkOperationButton;
		public System.Windows.Forms.ImageList imageListBase;
		private System.Windows.Forms.ColumnHeader columnHeader1;
		private System.Windows.Forms.ColumnHeader columnHeader2;
		private System.Windows.Forms.ColumnHeader columnHeader3;
		private System.Windows.Forms.ImageList listVImageList;
		public System.Windows.Forms.ListView GroupInputlistView;
		private System.Windows.Forms.ComboBox cbSysInfo;
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// An empty string means nothing is chosen: OK will not close while it is empty, and Cancel
		/// resets it to this.
		/// </summary>
		private string _GroupInputCode = string.Empty;
		private bool _Project = true;

		public FrmOpenList()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// 初始化
			outlookBar = new WOutlookBar();
			outlookBar.ViewStyle.BarClientAreaColor = SystemColors.Control;
			outlookBar.ViewStyle.BarItemTextColor = Color.Black;

			// 设置外观界面
			outlookBar.Dock = System.Windows.Forms.DockStyle.Fill;
			outlookBar.Name = "outlookBar";
			// 设置ImageList
			outlookBar.ImageList = imageListBase;
			// The item tags "0" to "3" set below are what outlookBar_ItemClicked switches on to
			// pick the list view style.
			outlookBar.ItemClicked += new LumiSoft.UI.Controls.WOutlookBar.ItemClickedEventHandler(this.outlookBar_ItemClicked);

			// 添加一些Bar
			Bar bar1 = outlookBar.Bars.Add("显示方式");
			Item item1 = bar1.Items.Add("大图标",1);
			item1.Tag = "0";
			item1 = bar1.Items.Add("小图标",1);
			item1.Tag = "1";
			item1 = bar1.Items.Add("列表",1);
			item1.Tag = "2";
			item1 = bar1.Items.Add("详细资料",1);
			item1.Tag = "3";
			// 添加控件
			this.panel1.Controls.AddRange(new System.Windows.Forms.Control[] {this.outlookBar});
		}

		/// <summary>
		/// Clean up any resources being used.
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

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FrmOpenList));
			this.GroupInputlistView = new System.Windows.Forms.ListView();
			this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
			this.listVImageList = new System.Windows.Forms.ImageList(this.components);
			this.imageListBase = new System.Windows.Forms.ImageList(this.components);
			this.OkOperationButton = new System.Windows.Forms.Button();
			this.CancelOperationButton = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			this.panel1 = new System.Windows.Forms.Panel();
			this.cbSysInfo = new System.Windows.Forms.ComboBox();
			this.SuspendLayout();
			// 
			// GroupInputlistView
			// 
			this.GroupInputlistView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																								 this.columnHeader1,
																								 this.columnHeader2,
																								 this.columnHeader3});
			this.GroupInputlistView.FullRowSelect = true;
			this.GroupInputlistView.LargeImageList = this.listVImageList;
			this.GroupInputlistView.Location = new System.Drawing.Point(112, 32);
			this.GroupInputlistView.Name = "GroupInputlistView";
			this.GroupInputlistView.Size = new System.Drawing.Size(494, 298);
			this.GroupInputlistView.TabIndex = 0;
			this.GroupInputlistView.DoubleClick += new System.EventHandler(this.GroupInputlistView_DoubleClick);
			this.GroupInputlistView.SelectedIndexChanged += new System.EventHandler(this.GroupInputlistView_SelectedIndexChanged);
			// 
			// columnHeader1
			// 
			this.columnHeader1.Text = "名称";
			this.columnHeader1.Width = 150;
			// 
			// columnHeader2
			// 
			this.columnHeader2.Text = "编号";
			this.columnHeader2.Width = 120;
			// 
			// columnHeader3
			// 
			this.columnHeader3.Text = "说明";
			this.columnHeader3.Width = 200;
			// 
			// listVImageList
			// 
			this.listVImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth16Bit;
			this.listVImageList.ImageSize = new System.Drawing.Size(32, 32);
			this.listVImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("listVImageList.ImageStream")));
			this.listVImageList.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// imageListBase
			// 
			this.imageListBase.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
			this.imageListBase.ImageSize = new System.Drawing.Size(20, 20);
			this.imageListBase.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListBase.ImageStream")));
			this.imageListBase.TransparentColor = System.Drawing.Color.FromArgb(((System.Byte)(213)), ((System.Byte)(221)), ((System.Byte)(231)));
			// 
			// OkOperationButton
			// 
			this.OkOperationButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.OkOperationButton.Location = new System.Drawing.Point(462, 4);
			this.OkOperationButton.Name = "OkOperationButton";
			this.OkOperationButton.Size = new System.Drawing.Size(68, 22);
			this.OkOperationButton.TabIndex = 2;
			this.OkOperationButton.Text = "确定(&O)";
			this.OkOperationButton.Click += new System.EventHandler(this.OkOperationButton_Click);
			// 
			// CancelOperationButton
			// 
			this.CancelOperationButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.CancelOperationButton.Location = new System.Drawing.Point(536, 4);
			this.CancelOperationButton.Name = "CancelOperationButton";
			this.CancelOperationButton.Size = new System.Drawing.Size(68, 22);
			this.CancelOperationButton.TabIndex = 3;
			this.CancelOperationButton.Text = "取消(&C)";
			this.CancelOperationButton.Click += new System.EventHandler(this.CancelOperationButton_Click);
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(28, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(60, 17);
			this.label1.TabIndex = 5;
			this.label1.Text = "系统名称:";
			// 
			// panel1
			// 
			this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.panel1.Location = new System.Drawing.Point(0, 32);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(110, 298);
			this.panel1.TabIndex = 10;
			// 
			// cbSysInfo
			// 
			this.cbSysInfo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbSysInfo.Location = new System.Drawing.Point(112, 6);
			this.cbSysInfo.Name = "cbSysInfo";
			this.cbSysInfo.Size = new System.Drawing.Size(232, 20);
			this.cbSysInfo.TabIndex = 11;
			this.cbSysInfo.SelectedIndexChanged += new System.EventHandler(this.cbSysInfo_SelectedIndexChanged);
			// 
			// FrmOpenList
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.ClientSize = new System.Drawing.Size(606, 331);
			this.Controls.Add(this.cbSysInfo);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.CancelOperationButton);
			this.Controls.Add(this.OkOperationButton);
			this.Controls.Add(this.GroupInputlistView);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FrmOpenList";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "打开";
			this.Load += new System.EventHandler(this.FrmOpenList_Load);
			this.ResumeLayout(false);

		}
		#endregion
		
		/// <summary>
		/// 编码
		/// </summary>
		[CategoryAttribute("新增"),DescriptionAttribute("编码")]
		public string GroupInputCode
		{
			set
			{
				_GroupInputCode = value;
			}
			get
			{
				return _GroupInputCode;
			}
		}

		/// <summary>
		/// 工程方式打开
		/// </summary>
		[CategoryAttribute("新增"),DescriptionAttribute("工程方式打开")]
		public bool Project
		{
			set
			{
				_Project = value;
			}
			get
			{
				return _Project;
			}
		}
		
		#region 事件
		private void CancelOperationButton_Click(object sender, System.EventArgs e)
		{
			// Clearing the code means the caller sees no choice, even if a row had been
			// highlighted before cancelling.
			this.GroupInputCode = string.Empty;
			this.Close();
		}

		/// <summary>
		/// GroupInputQueryOperation
		/// </summary>
		private void GroupInputQueryOperation()
		{
			AccessDataSet stAccessDataSet = new AccessDataSet();
			DataSet stDS = stAccessDataSet.CreatInDataSet("GroupInput_ConditionQueryOperation");
			CreatorQueryConditionTable stCreatorQueryConditionTable = new CreatorQueryConditionTable();
			DataTable tab = stCreatorQueryConditionTable.Creator();
			DataRow r = tab.NewRow();
			r["Name"] = "GroupInputCode";
			// The value is a condition clause with single quotes doubled, so a system code A'B
			// becomes SystemCode='A''B'. SelectedValue is the combo's SystemCode column.
			r["Value"] = "SystemCode='" + this.cbSysInfo.SelectedValue.ToString().Trim().Replace("'", "''") + "'";
			tab.Rows.Add(r);
			stDS.Tables.Add(tab);

			// The list is cleared before the call, so a failed query leaves an empty list instead
			// of the previous system's rows.
			this.GroupInputlistView.Items.Clear();
			DataSet ds;				
			if (StaticVariable.sZENLEREXWebService.Execute(stDS,out ds))
			{
				DataTable tab1 = ds.Tables["BaseSetDataTable"];
				int iRow = tab1.Rows.Count;
				for (int i=0; i<iRow; i++)
				{
					ListViewItem lvi = new ListViewItem(tab1.Rows[i]["GroupInputName"].ToString().Trim(),0);
					// The code goes in the second column, which is where the selection and
					// double-click handlers read it through SubItems[1].
					lvi.SubItems.Add(tab1.Rows[i]["GroupInputCode"].ToString().Trim());
					this.GroupInputlistView.Items.Add(lvi);
				}
			}
			else
			{
				MessageWindow.Show(ds.Tables["Exception"].Rows[0]["Message"].ToString().Trim(),
					"新世纪/ERP.net提示信息",MessageBoxButtons.OK,MessageBoxIcon.Error);
				return;
			}
		}

		private void SysInfoQueryOperation()
		{
			AccessDataSet stAccessDataSet = new AccessDataSet();
			DataSet stDS = stAccessDataSet.CreatInDataSet("Report_NewReportWizardSys");
			DataSet ds;				
			if (StaticVariable.sZENLEREXWebService.Execute(stDS,out ds))
			{
				if (this.Project)
				{
					// In project mode the systems themselves are the choices, so the combo is
					// disabled and left unbound, and GroupInputCode ends up holding a SystemCode.
					this.cbSysInfo.Enabled=false;
					DataTable tab1 = ds.Tables["System_SysInfo"];
					int iRow1 = tab1.Rows.Count;
					for (int i1=0; i1<iRow1; i1++)
					{
						ListViewItem lvi = new ListViewItem(tab1.Rows[i1]["SystemName"].ToString().Trim(),0);
						lvi.SubItems.Add(tab1.Rows[i1]["SystemCode"].ToString().Trim());
						this.GroupInputlistView.Items.Add(lvi);
					}
					return;
				}
				DataTable tab2 = ds.Tables["System_SysInfo"];
				// The blank row inserted first gives the combo an empty entry at index 0, which
				// cbSysInfo_SelectedIndexChanged treats as no system and answers by clearing the
				// list.
				tab2.Rows.InsertAt(tab2.NewRow(), 0);
				// The display and value members are set before DataSource, so any selection event
				// raised by the binding already sees SystemCode as the value.
				this.cbSysInfo.DisplayMember = "SystemName";
				this.cbSysInfo.ValueMember = "SystemCode";
				this.cbSysInfo.DataSource = tab2;
			}
			else
			{
				MessageWindow.Show(ds.Tables["Exception"].Rows[0]["Message"].ToString().Trim(),
					"新世纪/ERP.net提示信息",MessageBoxButtons.OK,MessageBoxIcon.Error);
				return;
			}
		}

		private void FrmOpenList_Load(object sender, System.EventArgs e)
		{
			SysInfoQueryOperation();
		}

		private void outlookBar_ItemClicked(object sender, LumiSoft.UI.Controls.WOutlookBar.ItemClicked_EventArgs e)
		{
			// 确保不会引发空引起
			if(e.Item.Tag == null){
				return;
			}

			switch(e.Item.Tag.ToString())
			{
				// 大图标
				case "0":
					// Column headers and the second and third columns are only visible in Details
					// view.
					this.GroupInputlistView.View = System.Windows.Forms.View.LargeIcon;
					break;

					// 小图标
				case "1":
					this.GroupInputlistView.View = System.Windows.Forms.View.SmallIcon;
					break;

					// 列表
				case "2":
					this.GroupInputlistView.View = System.Windows.Forms.View.List;
					break;

					// 详细资料
				case "3":
					this.GroupInputlistView.View = System.Windows.Forms.View.Details;
					break;				
			}
		}

		private void GroupInputlistView_DoubleClick(object sender, System.EventArgs e)
		{
			// Takes the first selected row's code and closes the dialog, so the caller receives it
			// without pressing OK.
			this.GroupInputCode = this.GroupInputlistView.SelectedItems[0].SubItems[1].Text;
			this.Close();
		}

		private void GroupInputlistView_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// SelectedIndexChanged also fires when the selection is cleared; the guard keeps the
			// last chosen code instead of emptying it.
			if (this.GroupInputlistView.SelectedItems.Count > 0)
				this.GroupInputCode = this.GroupInputlistView.SelectedItems[0].SubItems[1].Text;
		}

		private void OkOperationButton_Click(object sender, System.EventArgs e)
		{
			// With an empty code, the click is ignored and the dialog stays open.
			if (this.GroupInputCode != string.Empty)
				this.Close();
		}

		private void cbSysInfo_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Index 0 is the blank row inserted by SysInfoQueryOperation, and an index of -1 means
			// nothing is selected. Both clear the list instead of querying.
			if (this.cbSysInfo.SelectedIndex>0)
			{
				this.GroupInputQueryOperation();
			}
			else
			{
				this.GroupInputlistView.Items.Clear();
			}
		}
		#endregion

		
	}
}
