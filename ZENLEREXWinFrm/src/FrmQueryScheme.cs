/*
 * Lets the operator manage saved query schemes for one module code: the left list shows the
 * operator's own schemes and the right list shows shared schemes that can be imported. Delete,
 * set-shared and import each check for a selection, then build a request with
 * AccessDataSet.CreatInDataSet and a command name. They append a "QueryCondition" table of
 * Name/Value rows and send it through StaticVariable.sZENLEREXWebService.Execute. On success they
 * rerun the load handler to refresh both lists; on failure they show the Message column of the
 * first row of the result's first table.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using ZENLEREX.Win.UserControl;
using ZENLEREX.Win.Common;

namespace ZENLEREX.Win.Frm
{
	public class FrmQueryScheme : System.Windows.Forms.Form
	{
		#region 公用类

		private System.Windows.Forms.ColumnHeader columnHeader1;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.ListView lvSchemeName;
		private System.Windows.Forms.ColumnHeader ColumnHeader3;
		
		private System.Windows.Forms.ColumnHeader ColumnHeader2;
		public ZENLEREX.Win.UserControl.XPButton butDelete;
		private System.Windows.Forms.ListView lvCommSchemeName;
		public ZENLEREX.Win.UserControl.XPButton butComm;
		public ZENLEREX.Win.UserControl.XPButton butImport;
		/// <summary>
		/// Zero-width column that hides the scheme owner's user code; butImport_Click reads it back
		/// as SubItems[2].
		/// </summary>
		private System.Windows.Forms.ColumnHeader usercode;

		#endregion


		#region code 属性,方法
		/// <summary>
		/// Stays empty unless InputControlsStylesCode is set, and every request sends it as
		/// GroupInputCode, so set it before the form loads.
		/// </summary>
		private string _InputControlsStylesCode=string.Empty;
		#endregion

		#region Windows 窗体设计器生成的代码
		/// <summary>
		/// 必需的设计器变量。
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Only builds the controls; the lists are filled later by the Load handler.
		/// </summary>
		public FrmQueryScheme()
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
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#endregion

		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FrmQueryScheme));
            lvSchemeName = new System.Windows.Forms.ListView();
            columnHeader1 = new System.Windows.Forms.ColumnHeader();
            lvCommSchemeName = new System.Windows.Forms.ListView();
            ColumnHeader3 = new System.Windows.Forms.ColumnHeader();
            ColumnHeader2 = new System.Windows.Forms.ColumnHeader();
            usercode = new System.Windows.Forms.ColumnHeader();
            butImport = new ZENLEREX.Win.UserControl.XPButton();
            label1 = new System.Windows.Forms.Label();
            label2 = new System.Windows.Forms.Label();
            butDelete = new ZENLEREX.Win.UserControl.XPButton();
            butComm = new ZENLEREX.Win.UserControl.XPButton();
            SuspendLayout();
            // 
            // lvSchemeName
            // 
            lvSchemeName.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] { columnHeader1 });
            lvSchemeName.FullRowSelect = true;
            lvSchemeName.HideSelection = false;
            lvSchemeName.LabelWrap = false;
            lvSchemeName.Location = new System.Drawing.Point(0, 18);
            lvSchemeName.MultiSelect = false;
            lvSchemeName.Name = "lvSchemeName";
            lvSchemeName.Size = new System.Drawing.Size(160, 240);
            lvSchemeName.TabIndex = 0;
            lvSchemeName.TabStop = false;
            lvSchemeName.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader1
            // 
            columnHeader1.Text = "方案";
            columnHeader1.Width = 150;
            // 
            // lvCommSchemeName
            // 
            lvCommSchemeName.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] { ColumnHeader3, ColumnHeader2, usercode });
            lvCommSchemeName.FullRowSelect = true;
            lvCommSchemeName.HideSelection = false;
            lvCommSchemeName.Location = new System.Drawing.Point(220, 18);
            lvCommSchemeName.Name = "lvCommSchemeName";
            lvCommSchemeName.Size = new System.Drawing.Size(236, 240);
            lvCommSchemeName.TabIndex = 1;
            lvCommSchemeName.View = System.Windows.Forms.View.Details;
            // 
            // ColumnHeader3
            // 
            ColumnHeader3.Text = "方案";
            ColumnHeader3.Width = 150;
            // 
            // ColumnHeader2
            // 
            ColumnHeader2.Text = "操作员";
            // 
            // usercode
            // 
            usercode.Width = 0;
            // 
            // butImport
            // 
            butImport.BackColor = System.Drawing.Color.Transparent;
            butImport.BtnShape = ZENLEREX.Win.UserControl.emunType.BtnShape.Rectangle;
            butImport.BtnStyle = ZENLEREX.Win.UserControl.emunType.XPStyle.Default;
            butImport.Location = new System.Drawing.Point(162, 18);
            butImport.Name = "butImport";
            butImport.OperationState = ZENLEREX.Win.UserControl.emunType.OperationState.Leisure;
            butImport.Size = new System.Drawing.Size(56, 22);
            butImport.StateAdd = false;
            butImport.StateBrowse = false;
            butImport.StateUpdate = false;
            butImport.TabIndex = 14;
            butImport.Text = "引入";
            butImport.Click += new System.EventHandler(butImport_Click);
            // 
            // label1
            // 
            label1.Location = new System.Drawing.Point(0, 4);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(100, 16);
            label1.TabIndex = 15;
            label1.Text = "我的方案:";
            // 
            // label2
            // 
            label2.Location = new System.Drawing.Point(220, 4);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(100, 16);
            label2.TabIndex = 16;
            label2.Text = "可引入方案:";
            // 
            // butDelete
            // 
            butDelete.BackColor = System.Drawing.Color.Transparent;
            butDelete.BtnShape = ZENLEREX.Win.UserControl.emunType.BtnShape.Rectangle;
            butDelete.BtnStyle = ZENLEREX.Win.UserControl.emunType.XPStyle.Default;
            butDelete.Location = new System.Drawing.Point(162, 46);
            butDelete.Name = "butDelete";
            butDelete.OperationState = ZENLEREX.Win.UserControl.emunType.OperationState.Leisure;
            butDelete.Size = new System.Drawing.Size(56, 22);
            butDelete.StateAdd = false;
            butDelete.StateBrowse = false;
            butDelete.StateUpdate = false;
            butDelete.TabIndex = 17;
            butDelete.Text = "删除";
            butDelete.Click += new System.EventHandler(butDelete_Click);
            // 
            // butComm
            // 
            butComm.BackColor = System.Drawing.Color.Transparent;
            butComm.BtnShape = ZENLEREX.Win.UserControl.emunType.BtnShape.Rectangle;
            butComm.BtnStyle = ZENLEREX.Win.UserControl.emunType.XPStyle.Default;
            butComm.Location = new System.Drawing.Point(162, 238);
            butComm.Name = "butComm";
            butComm.OperationState = ZENLEREX.Win.UserControl.emunType.OperationState.Leisure;
            butComm.Size = new System.Drawing.Size(56, 22);
            butComm.StateAdd = false;
            butComm.StateBrowse = false;
            butComm.StateUpdate = false;
            butComm.TabIndex = 18;
            butComm.Text = "公用";
            butComm.Click += new System.EventHandler(butComm_Click);
            // 
            // FrmQueryScheme
            // 
            AutoScaleBaseSize = new System.Drawing.Size(6, 14);
            BackColor = System.Drawing.Color.FromArgb(((System.Byte)(234)), ((System.Byte)(236)), ((System.Byte)(243)));
            ClientSize = new System.Drawing.Size(458, 260);
            Controls.Add(lvSchemeName);
            Controls.Add(lvCommSchemeName);
            Controls.Add(butComm);
            Controls.Add(butDelete);
            Controls.Add(label2);
            Controls.Add(label1);
            Controls.Add(butImport);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FrmQueryScheme";
            StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            Text = "方案设置";
            Load += new System.EventHandler(FrmQueryScheme_Load);
            ResumeLayout(false);
        }
		#region 公共属性
        /// <summary>
        /// 本模块代号
        /// </summary>
        public string InputControlsStylesCode
		{
			set
			{
				// Setting this after the form has loaded does not refresh the lists until another
				// load runs.
				this._InputControlsStylesCode=value;
			}
			get
			{
				return this._InputControlsStylesCode;
			}
		}
		#endregion

		/// <summary>
		/// Loads both lists with two requests in sequence, and is also called directly with null
		/// arguments after each successful action, which works because sender and e are never read.
		/// </summary>
		private void FrmQueryScheme_Load(object sender, System.EventArgs e)
		{
			//加载我的方案名称
			AccessDataSet objAccessDataSet=new AccessDataSet();
			DataSet objDataSet=objAccessDataSet.CreatInDataSet("QueryScheme_SelectName") ;
			DataSet objResultDataSet=null;

			// The same condition rows, GroupInputCode and UserCode, drive both queries.
			DataTable dtbCondition=new DataTable("QueryCondition");
			dtbCondition.Columns.Add("Name");
			dtbCondition.Columns.Add("Value");

			DataRow Row;
			Row=dtbCondition.NewRow();
			Row["Name"]="GroupInputCode";
			Row["Value"]=this._InputControlsStylesCode;
			dtbCondition.Rows.Add(Row);

			Row=dtbCondition.NewRow();
			Row["Name"]="UserCode";
			Row["Value"]=StaticVariable.OperationUserCode;
			dtbCondition.Rows.Add(Row);

			objDataSet.Tables.Add(dtbCondition);
			
			// Execute returns false on failure and still fills objResultDataSet with a message
			// table, which the else branch reads.
			if (StaticVariable.sZENLEREXWebService.Execute(objDataSet,out objResultDataSet)==true) 
			{
				DataTable dtbSchemeName=objResultDataSet.Tables["SchemeTable"];
				// Clearing first matters because this method reruns after every action; without it
				// the rows would be duplicated.
				this.lvSchemeName.Items.Clear();
				foreach (DataRow rw in dtbSchemeName.Rows )
				{
					this.lvSchemeName.Items.Add(rw["SchemeName"].ToString()) ;
				}
			}
			else 
			{
				MessageWindow.Show(objResultDataSet.Tables[0].Rows[0]["Message"].ToString(),StaticVariable.MessageBoxTitle,MessageBoxButtons.OK,MessageBoxIcon.Error);
				// Returning here skips the second query, so the shared list keeps whatever it
				// showed before.
				return;
			}

			//加载可用方案名称
			objDataSet=objAccessDataSet.CreatInDataSet("QueryScheme_SelectCommName") ;
			// A copy is needed because dtbCondition already belongs to the first DataSet, and
			// DataTableCollection.Add throws ArgumentException for a table owned by another
			// DataSet.
			objDataSet.Tables.Add(dtbCondition.Copy());

			if (StaticVariable.sZENLEREXWebService.Execute(objDataSet,out objResultDataSet)==true) 
			{
				DataTable dtbSchemeName=objResultDataSet.Tables["SchemeTable"];
				this.lvCommSchemeName.Items.Clear();
				foreach (DataRow rw in dtbSchemeName.Rows )
				{
					// The order must match the columns: scheme name, operator name, then the
					// hidden owner code.
					string[] strarray = new string[3] { rw["SchemeName"].ToString(),rw["UserName"].ToString(),rw["UserCode"].ToString()};
					ListViewItem itm=new ListViewItem(strarray) ;
					this.lvCommSchemeName.Items.Add(itm) ;
				}
			}
			else 
			{
				MessageWindow.Show(objResultDataSet.Tables[0].Rows[0]["Message"].ToString(),StaticVariable.MessageBoxTitle,MessageBoxButtons.OK,MessageBoxIcon.Error);
				return;
			}
		}

		/// <summary>
		/// Deletes the selected own scheme, identified by GroupInputCode, the current UserCode and
		/// the SchemeName.
		/// </summary>
		private void butDelete_Click(object sender, System.EventArgs e)
		{
			if (this.lvSchemeName.SelectedItems.Count==0) 
			{
				MessageWindow.Show(@"请选择一个""我的方案""! ",StaticVariable.MessageBoxTitle,MessageBoxButtons.OK,MessageBoxIcon.Information);
				return ;
			}
			
			
			//删除方案
			AccessDataSet objAccessDataSet=new AccessDataSet();
			DataSet objDataSet=objAccessDataSet.CreatInDataSet("QueryScheme_Delete") ;
			DataSet objResultDataSet=null;

			DataTable dtbCondition=new DataTable("QueryCondition");
			dtbCondition.Columns.Add("Name");
			dtbCondition.Columns.Add("Value");

			DataRow Row;
			Row=dtbCondition.NewRow();
			Row["Name"]="GroupInputCode";
			Row["Value"]=this._InputControlsStylesCode;
			dtbCondition.Rows.Add(Row);

			Row=dtbCondition.NewRow();
			Row["Name"]="UserCode";
			Row["Value"]=StaticVariable.OperationUserCode;
			dtbCondition.Rows.Add(Row);

			Row=dtbCondition.NewRow();
			Row["Name"]="SchemeName";
			// MultiSelect is false, so at most one item is selected, and the count check above
			// ensures index 0 exists.
			Row["Value"]=this.lvSchemeName.SelectedItems[0].Text;
			dtbCondition.Rows.Add(Row);

			objDataSet.Tables.Add(dtbCondition);
			
			// Both lists are reloaded after success because removing an own scheme may also change
			// what the shared query returns.
			if (StaticVariable.sZENLEREXWebService.Execute(objDataSet,out objResultDataSet)==true) 
			{
				//重新加载方案列表
				this.FrmQueryScheme_Load(null,null);
			}
			else 
			{
				MessageWindow.Show(objResultDataSet.Tables[0].Rows[0]["Message"].ToString(),StaticVariable.MessageBoxTitle,MessageBoxButtons.OK,MessageBoxIcon.Error);
				return;
			}		
		}

		/// <summary>
		/// Sends the selected own scheme with the same three conditions as delete, under the
		/// command QueryScheme_SetComm.
		/// </summary>
		private void butComm_Click(object sender, System.EventArgs e)
		{
			if (this.lvSchemeName.SelectedItems.Count==0) 
			{
				MessageWindow.Show(@"请选择一个""我的方案""! ",StaticVariable.MessageBoxTitle,MessageBoxButtons.OK,MessageBoxIcon.Information);
				return ;
			}
			
			//设置公用
			AccessDataSet objAccessDataSet=new AccessDataSet();
			DataSet objDataSet=objAccessDataSet.CreatInDataSet("QueryScheme_SetComm") ;
			DataSet objResultDataSet=null;

			DataTable dtbCondition=new DataTable("QueryCondition");
			dtbCondition.Columns.Add("Name");
			dtbCondition.Columns.Add("Value");

			DataRow Row;
			Row=dtbCondition.NewRow();
			Row["Name"]="GroupInputCode";
			Row["Value"]=this._InputControlsStylesCode;
			dtbCondition.Rows.Add(Row);

			Row=dtbCondition.NewRow();
			Row["Name"]="UserCode";
			Row["Value"]=StaticVariable.OperationUserCode;
			dtbCondition.Rows.Add(Row);

			Row=dtbCondition.NewRow();
			Row["Name"]="SchemeName";
			Row["Value"]=this.lvSchemeName.SelectedItems[0].Text;
			dtbCondition.Rows.Add(Row);

			objDataSet.Tables.Add(dtbCondition);
			
			// Reloading lets the right-hand list reflect any change the server made to the shared
			// schemes.
			if (StaticVariable.sZENLEREXWebService.Execute(objDataSet,out objResultDataSet)==true) 
			{
				//重新加载方案列表
				this.FrmQueryScheme_Load(null,null);
			}
			else 
			{
				MessageWindow.Show(objResultDataSet.Tables[0].Rows[0]["Message"].ToString(),StaticVariable.MessageBoxTitle,MessageBoxButtons.OK,MessageBoxIcon.Error);
				return;
			}		
		}

		/// <summary>
		/// Imports the selected shared scheme, which may belong to another operator, into the
		/// current operator's schemes.
		/// </summary>
		private void butImport_Click(object sender, System.EventArgs e)
		{
			if (this.lvCommSchemeName.SelectedItems.Count==0) 
			{
				MessageWindow.Show(@"请选择一个""可引用方案""! ",StaticVariable.MessageBoxTitle,MessageBoxButtons.OK,MessageBoxIcon.Information);
				return ;
			}
			
			//引用方案
			AccessDataSet objAccessDataSet=new AccessDataSet();
			DataSet objDataSet=objAccessDataSet.CreatInDataSet("QueryScheme_Import") ;
			DataSet objResultDataSet=null;

			DataTable dtbCondition=new DataTable("QueryCondition");
			dtbCondition.Columns.Add("Name");
			dtbCondition.Columns.Add("Value");

			DataRow Row;
			Row=dtbCondition.NewRow();
			Row["Name"]="GroupInputCode";
			Row["Value"]=this._InputControlsStylesCode;
			dtbCondition.Rows.Add(Row);

			Row=dtbCondition.NewRow();
			// The current operator goes under NewUserCode because the UserCode key is taken by the
			// source scheme's owner below.
			Row["Name"]="NewUserCode";
			Row["Value"]=StaticVariable.OperationUserCode;
			dtbCondition.Rows.Add(Row);

			Row=dtbCondition.NewRow();
			Row["Name"]="SchemeName";
			Row["Value"]=this.lvCommSchemeName.SelectedItems[0].Text;
			dtbCondition.Rows.Add(Row);


			Row=dtbCondition.NewRow();
			Row["Name"]="UserCode";
			// This is the owner code stored in the hidden third column at load time; a scheme name
			// alone would not say whose scheme to copy.
			Row["Value"]=this.lvCommSchemeName.SelectedItems[0].SubItems[2].Text;
			dtbCondition.Rows.Add(Row);


			objDataSet.Tables.Add(dtbCondition);
			
			if (StaticVariable.sZENLEREXWebService.Execute(objDataSet,out objResultDataSet)==true) 
			{
				//重新加载方案列表
				this.FrmQueryScheme_Load(null,null);
			}
			else 
			{
				// Shows the server's message, and the lists keep their previous contents because
				// no reload happens.
				MessageWindow.Show(objResultDataSet.Tables[0].Rows[0]["Message"].ToString(),StaticVariable.MessageBoxTitle,MessageBoxButtons.OK,MessageBoxIcon.Error);
				return;
			}		
		}
	}
}
