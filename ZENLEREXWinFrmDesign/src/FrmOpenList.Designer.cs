using C1.Win.C1FlexGrid;
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace ZENLEREX.Win.Frm.Design
{
	public class FrmOpenList : Form
	{
		private Label label1;

		private Panel panel1;

		private LumiSoft.UI.Controls.WOutlookBar.WOutlookBar outlookBar;

		private Button CancelOperationButton;

		private Button OkOperationButton;

		public ImageList imageListBase;

		private ColumnHeader columnHeader1;

		private ColumnHeader columnHeader2;

		private ColumnHeader columnHeader3;

		private ImageList listVImageList;

		public ListView GroupInputlistView;

		private ComboBox cbSysInfo;

		private IContainer components;

		private string _GroupInputCode = string.Empty;

		private bool _Project = true;

		[Category("新增")]
		[Description("分组编码")]
		public string GroupInputCode
		{
			get
			{
				return _GroupInputCode;
			}
			set
			{
				_GroupInputCode = value;
			}
		}

		[Category("新增")]
		[Description("工程方式打开")]
		public bool Project
		{
			get
			{
				return _Project;
			}
			set
			{
				_Project = value;
			}
		}

		public FrmOpenList()
		{
			InitializeComponent();
			outlookBar = new LumiSoft.UI.Controls.WOutlookBar.WOutlookBar();
			outlookBar.ViewStyle.BarClientAreaColor = SystemColors.Control;
			outlookBar.ViewStyle.BarItemTextColor = Color.Black;
			outlookBar.Dock = DockStyle.Fill;
			outlookBar.Name = "outlookBar";
			outlookBar.ImageList = imageListBase;
			outlookBar.ItemClicked += outlookBar_ItemClicked;
			LumiSoft.UI.Controls.WOutlookBar.Bar value = outlookBar.Bars.Add("显示方式");
			(value.Items.Add("大图标", 1)).Tag = "0";
			(value.Items.Add("小图标", 1)).Tag = "1";
			(value.Items.Add("列表", 1)).Tag = "2";
			(value.Items.Add("详细资料", 1)).Tag = "3";
			panel1.Controls.AddRange(new System.Windows.Forms.Control[1] { outlookBar });
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resourceManager = new System.Resources.ResourceManager(typeof(FrmOpenList));
			GroupInputlistView = new System.Windows.Forms.ListView();
			columnHeader1 = new System.Windows.Forms.ColumnHeader();
			columnHeader2 = new System.Windows.Forms.ColumnHeader();
			columnHeader3 = new System.Windows.Forms.ColumnHeader();
			listVImageList = new System.Windows.Forms.ImageList(components);
			imageListBase = new System.Windows.Forms.ImageList(components);
			OkOperationButton = new System.Windows.Forms.Button();
			CancelOperationButton = new System.Windows.Forms.Button();
			label1 = new System.Windows.Forms.Label();
			panel1 = new System.Windows.Forms.Panel();
			cbSysInfo = new System.Windows.Forms.ComboBox();
			SuspendLayout();
			GroupInputlistView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[3] { columnHeader1, columnHeader2, columnHeader3 });
			GroupInputlistView.FullRowSelect = true;
			GroupInputlistView.LargeImageList = listVImageList;
			GroupInputlistView.Location = new System.Drawing.Point(112, 32);
			GroupInputlistView.Name = "GroupInputlistView";
			GroupInputlistView.Size = new System.Drawing.Size(494, 298);
			GroupInputlistView.TabIndex = 0;
			GroupInputlistView.DoubleClick += new System.EventHandler(GroupInputlistView_DoubleClick);
			GroupInputlistView.SelectedIndexChanged += new System.EventHandler(GroupInputlistView_SelectedIndexChanged);
			columnHeader1.Text = "名称";
			columnHeader1.Width = 150;
			columnHeader2.Text = "编号";
			columnHeader2.Width = 120;
			columnHeader3.Text = "说明";
			columnHeader3.Width = 200;
			listVImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth16Bit;
			listVImageList.ImageSize = new System.Drawing.Size(32, 32);
			listVImageList.ImageStream = (System.Windows.Forms.ImageListStreamer)resourceManager.GetObject("listVImageList.ImageStream");
			listVImageList.TransparentColor = System.Drawing.Color.Transparent;
			imageListBase.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
			imageListBase.ImageSize = new System.Drawing.Size(20, 20);
			imageListBase.ImageStream = (System.Windows.Forms.ImageListStreamer)resourceManager.GetObject("imageListBase.ImageStream");
			imageListBase.TransparentColor = System.Drawing.Color.FromArgb(213, 221, 231);
			OkOperationButton.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			OkOperationButton.Location = new System.Drawing.Point(462, 4);
			OkOperationButton.Name = "OkOperationButton";
			OkOperationButton.Size = new System.Drawing.Size(68, 22);
			OkOperationButton.TabIndex = 2;
			OkOperationButton.Text = "确定(&O)";
			OkOperationButton.Click += new System.EventHandler(OkOperationButton_Click);
			CancelOperationButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			CancelOperationButton.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			CancelOperationButton.Location = new System.Drawing.Point(536, 4);
			CancelOperationButton.Name = "CancelOperationButton";
			CancelOperationButton.Size = new System.Drawing.Size(68, 22);
			CancelOperationButton.TabIndex = 3;
			CancelOperationButton.Text = "取消(&C)";
			CancelOperationButton.Click += new System.EventHandler(CancelOperationButton_Click);
			label1.AutoSize = true;
			label1.Location = new System.Drawing.Point(28, 8);
			label1.Name = "label1";
			label1.Size = new System.Drawing.Size(60, 17);
			label1.TabIndex = 5;
			label1.Text = "系统名称:";
			panel1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			panel1.Location = new System.Drawing.Point(0, 32);
			panel1.Name = "panel1";
			panel1.Size = new System.Drawing.Size(110, 298);
			panel1.TabIndex = 10;
			cbSysInfo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			cbSysInfo.Location = new System.Drawing.Point(112, 6);
			cbSysInfo.Name = "cbSysInfo";
			cbSysInfo.Size = new System.Drawing.Size(232, 20);
			cbSysInfo.TabIndex = 11;
			cbSysInfo.SelectedIndexChanged += new System.EventHandler(cbSysInfo_SelectedIndexChanged);
			base.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			base.CancelButton = CancelOperationButton;
			base.ClientSize = new System.Drawing.Size(606, 331);
			base.Controls.Add(cbSysInfo);
			base.Controls.Add(panel1);
			base.Controls.Add(label1);
			base.Controls.Add(CancelOperationButton);
			base.Controls.Add(OkOperationButton);
			base.Controls.Add(GroupInputlistView);
			base.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			base.MaximizeBox = false;
			base.MinimizeBox = false;
			base.Name = "FrmOpenList";
			base.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			Text = "打开";
			base.Load += new System.EventHandler(FrmOpenList_Load);
			ResumeLayout(false);
		}

		private void CancelOperationButton_Click(object sender, EventArgs e)
		{
			GroupInputCode = string.Empty;
			Close();
		}

		private void GroupInputQueryOperation()
		{
			DataSet dataSet = new ZENLEREX.Win.Common.AccessDataSet().CreatInDataSet("GroupInput_ConditionQueryOperation");
			DataTable dataTable = new ZENLEREX.Win.Common.CreatorQueryConditionTable().Creator();
			DataRow dataRow = dataTable.NewRow();
			dataRow["Name"] = "GroupInputCode";
			dataRow["Value"] = "SystemCode='" + cbSysInfo.SelectedValue.ToString().Trim().Replace("'", "''") + "'";
			dataTable.Rows.Add(dataRow);
			dataSet.Tables.Add(dataTable);
			GroupInputlistView.Items.Clear();
			DataSet ds = null;
			if (!ZENLEREX.Win.Common.StaticVariable.sZENLEREXWebService.Execute(dataSet, out ds))
			{
				ZENLEREX.Win.Common.MessageWindow.Show(ds.Tables["Exception"].Rows[0]["Message"].ToString().Trim(), "新世纪/ERP.net提示信息", MessageBoxButtons.OK, MessageBoxIcon.Hand);
				return;
			}
			DataTable dataTable2 = ds.Tables["BaseSetDataTable"];
			int count = dataTable2.Rows.Count;
			for (int i = 0; i < count; i++)
			{
				ListViewItem listViewItem = new ListViewItem(dataTable2.Rows[i]["GroupInputName"].ToString().Trim(), 0);
				listViewItem.SubItems.Add(dataTable2.Rows[i]["GroupInputCode"].ToString().Trim());
				GroupInputlistView.Items.Add(listViewItem);
			}
		}

		private void SysInfoQueryOperation()
		{
			DataSet ds = null;
			if (!ZENLEREX.Win.Common.StaticVariable.sZENLEREXWebService.Execute(new ZENLEREX.Win.Common.AccessDataSet().CreatInDataSet("GroupInput_SysInfoQueryOperation"), out ds))
			{
				ZENLEREX.Win.Common.MessageWindow.Show(ds.Tables["Exception"].Rows[0]["Message"].ToString().Trim(), "新世纪/ERP.net提示信息", MessageBoxButtons.OK, MessageBoxIcon.Hand);
				return;
			}
			if (Project)
			{
				cbSysInfo.Enabled = false;
				DataTable dataTable = ds.Tables["GroupInput"];
				int count = dataTable.Rows.Count;
				for (int i = 0; i < count; i++)
				{
					ListViewItem listViewItem = new ListViewItem(dataTable.Rows[i]["SystemName"].ToString().Trim(), 0);
					listViewItem.SubItems.Add(dataTable.Rows[i]["SystemCode"].ToString().Trim());
					GroupInputlistView.Items.Add(listViewItem);
				}
				return;
			}
			DataRow value = ds.Tables["GroupInput"].NewRow();
			ds.Tables["GroupInput"].Rows.InsertAt(value, 0);
			cbSysInfo.DataSource = ds.Tables["GroupInput"];
			cbSysInfo.DisplayMember = "SystemName";
			cbSysInfo.ValueMember = "SystemCode";
		}

		private void FrmOpenList_Load(object sender, EventArgs e)
		{
			SysInfoQueryOperation();
		}

		private void outlookBar_ItemClicked(object sender, LumiSoft.UI.Controls.WOutlookBar.ItemClicked_EventArgs e)
		{
			if (e.Item.Tag == null)
			{
				return;
			}
			switch (e.Item.Tag.ToString())
			{
			case "0":
				GroupInputlistView.View = View.LargeIcon;
				break;
			case "1":
				GroupInputlistView.View = View.SmallIcon;
				break;
			case "2":
				GroupInputlistView.View = View.List;
				break;
			case "3":
				GroupInputlistView.View = View.Details;
				break;
			}
		}

		private void GroupInputlistView_DoubleClick(object sender, EventArgs e)
		{
			GroupInputCode = GroupInputlistView.SelectedItems[0].SubItems[1].Text;
			Close();
		}

		private void GroupInputlistView_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (GroupInputlistView.SelectedItems.Count > 0)
			{
				GroupInputCode = GroupInputlistView.SelectedItems[0].SubItems[1].Text;
			}
		}

		private void OkOperationButton_Click(object sender, EventArgs e)
		{
			if (GroupInputCode != string.Empty)
			{
				Close();
			}
		}

		private void cbSysInfo_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (cbSysInfo.SelectedIndex > 0)
			{
				GroupInputQueryOperation();
			}
			else
			{
				GroupInputlistView.Items.Clear();
			}
		}
	}
}
