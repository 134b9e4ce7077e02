/*
 * Lets the user change a report template's orientation and its DetailsTemplateCurrentlyGrid flag.
 * On Load, it fetches the System_Report table from the web service by GroupInputCode when none was
 * supplied. It then decodes the Base64 ReportFile of the first row into a DataSet and reads the
 * current values through ReportModel. OK writes the two values into the first row of the
 * ReportTemplate table, re-encodes the XML, and replaces ReportTemplate with a copy holding the
 * new ReportFile.
 */
using System;
using System.Data;
using System.IO;
using System.Windows.Forms;
using ZENLEREX.Win.Common;

namespace ZENLEREX.Win.Reporting.Export
{
	/// <summary>
	/// 页面设置：修改报表模板的打印方向与“明细按当前表格栏位打印”。ReportTemplate 为 System_Report 表
	/// （ReportFile 为 Base64 的模板 XML）；为空时按 GroupInputCode 从服务器取。确定后返回改过的表，取消则原样返回。
	/// </summary>
	public class PageSetupDialog : Form
	{
		private string _GroupInputCode;
		private DataTable _ReportTemplate;
		private DataSet _Template;
		/// <summary>
		/// Both radio buttons sit in the form itself, so checking one clears the other.
		/// </summary>
		private readonly RadioButton rbPortrait = new RadioButton { Text = "纵向", Left = 24, Top = 36, Width = 80, Checked = true };
		private readonly RadioButton rbLandscape = new RadioButton { Text = "横向", Left = 120, Top = 36, Width = 80 };
		private readonly CheckBox cbCurrentlyGrid = new CheckBox { Text = "明细按当前表格的栏位打印", Left = 24, Top = 72, Width = 240 };

		public PageSetupDialog()
		{
			Text = "页面设置";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = MinimizeBox = ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterScreen;
			ClientSize = new System.Drawing.Size(290, 150);
			Button bOk = new Button { Text = "确定", Left = 100, Top = 110, Width = 80, DialogResult = DialogResult.OK };
			Button bCancel = new Button { Text = "取消", Left = 190, Top = 110, Width = 80, DialogResult = DialogResult.Cancel };
			bOk.Click += new EventHandler(bOk_Click);
			Controls.AddRange(new Control[] { new Label { Text = "方向：", Left = 12, Top = 12, Width = 100 }, rbPortrait, rbLandscape, cbCurrentlyGrid, bOk, bCancel });
			AcceptButton = bOk; CancelButton = bCancel;
			Load += new EventHandler(PageSetupDialog_Load);
		}

		public string GroupInputCode
		{
			get { return _GroupInputCode; }
			set { _GroupInputCode = value; }
		}

		public DataTable ReportTemplate
		{
			get { return _ReportTemplate; }
			set { _ReportTemplate = value; }
		}

		private void PageSetupDialog_Load(object sender, EventArgs e)
		{
			if (_ReportTemplate == null && !string.IsNullOrEmpty(_GroupInputCode))
			{
				// Sends the operation "Report_QueryOneOperation" with a single condition row, Name
				// = GroupInputCode.
				DataSet dsIn = new AccessDataSet().CreatInDataSet("Report_QueryOneOperation");
				DataTable dt = new CreatorQueryConditionTable().Creator();
				DataRow dr = dt.NewRow();
				dr["Name"] = "GroupInputCode";
				dr["Value"] = _GroupInputCode;
				dt.Rows.Add(dr);
				dsIn.Tables.Add(dt);
				DataSet dsOut;
				// On failure, the message comes from the first row of the returned Exception
				// table. _ReportTemplate stays null, which leads to the warning below.
				if (StaticVariable.sZENLEREXWebService.Execute(dsIn, out dsOut))
					_ReportTemplate = dsOut.Tables["System_Report"];
				else
					MessageWindow.Show(dsOut.Tables["Exception"].Rows[0]["Message"].ToString().Trim(), StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			if (_ReportTemplate == null || _ReportTemplate.Rows.Count == 0 || _ReportTemplate.Rows[0]["ReportFile"].ToString() == string.Empty)
			{
				MessageWindow.Show("没有报表模板！", StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				// Close is posted with BeginInvoke so that the form closes after the Load handler
				// has returned.
				BeginInvoke(new MethodInvoker(Close));
				return;
			}
			_Template = new DataSet();
			_Template.ReadXml(new MemoryStream(Convert.FromBase64String(_ReportTemplate.Rows[0]["ReportFile"].ToString())));
			Basics.ReportModel m = Basics.ReportModel.Load(_Template);
			rbLandscape.Checked = m.Landscape;
			rbPortrait.Checked = !m.Landscape;
			cbCurrentlyGrid.Checked = m.DetailsTemplateCurrentlyGrid;
		}

		private void bOk_Click(object sender, EventArgs e)
		{
			// If no template was decoded, OK leaves ReportTemplate as it was.
			if (_Template == null) return;
			DataTable dt = _Template.Tables["ReportTemplate"];
			// When the decoded XML has no ReportTemplate table or no row in it, an empty clone of
			// the standard structure with one blank row takes its place.
			if (dt == null || dt.Rows.Count == 0)
			{
				dt = new Basics.TemplateStructure().CreateTemplateStructure().Tables["ReportTemplate"].Clone();
				if (_Template.Tables.Contains("ReportTemplate")) _Template.Tables.Remove("ReportTemplate");
				_Template.Tables.Add(dt);
				dt.Rows.Add(dt.NewRow());
			}
			foreach (string s in new string[] { "Landscape", "DetailsTemplateCurrentlyGrid" })
				if (!dt.Columns.Contains(s)) dt.Columns.Add(s);
			dt.Rows[0]["Landscape"] = rbLandscape.Checked;
			dt.Rows[0]["DetailsTemplateCurrentlyGrid"] = cbCurrentlyGrid.Checked;
			MemoryStream ms = new MemoryStream();
			_Template.WriteXml(ms);
			// The new Base64 goes into a copy, so the table first passed in keeps its original
			// ReportFile.
			DataTable dtReport = _ReportTemplate.Copy();
			dtReport.Rows[0]["ReportFile"] = Convert.ToBase64String(ms.ToArray());
			_ReportTemplate = dtReport;
		}
	}
}
