/*
 * Lets the user pick which columns are shown. It lists each entry of a column-definition table
 * that is not marked ColumnHidden as a grid row with a checkbox, then writes the choices back into
 * that same table. The caller sets StylesDataColmns, and optionally FixedRows, before the form
 * loads. On load, each grid row stores its ColumnID and its source row index in hidden columns 3
 * and 4. On OK, those indexes map each checkbox back to its table row.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;

namespace ZENLEREX.Win.UserControl
{
	public class ColumnShowForm : System.Windows.Forms.Form
	{
		public ColumnShowForm()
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
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows 窗体设计器生成的代码
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private System.ComponentModel.Container components = null;
		private C1.Win.C1FlexGrid.C1FlexGrid flexGrid=null;
		private System.Windows.Forms.Button button2;
		private System.Windows.Forms.Button butOK;
		private System.Data.DataTable _StylesDataColmns;
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ColumnShowForm));
			this.flexGrid = new C1.Win.C1FlexGrid.C1FlexGrid();
			this.butOK = new System.Windows.Forms.Button();
			this.button2 = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.flexGrid)).BeginInit();
			this.SuspendLayout();
			// 
			// flexGrid
			// 
			this.flexGrid.BackColor = System.Drawing.SystemColors.Window;
			this.flexGrid.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.Light3D;
			this.flexGrid.ColumnInfo = "5,1,0,0,0,75,Columns:0{Width:20;}\t1{Width:179;Caption:\"列名\";TextAlignFixed:Center" +
				"Center;}\t2{Caption:\"显示\";DataType:System.Boolean;TextAlignFixed:CenterCenter;ImageAlig" +
				"n:CenterCenter;}\t3{Visible:False;}\t4{Visible:False;}\t";
			this.flexGrid.FocusRect = C1.Win.C1FlexGrid.FocusRectEnum.None;
			this.flexGrid.ForeColor = System.Drawing.SystemColors.WindowText;
			this.flexGrid.Location = new System.Drawing.Point(0, 0);
			this.flexGrid.Name = "flexGrid";
			this.flexGrid.Rows.Count = 1;
			this.flexGrid.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.RowRange;
			this.flexGrid.Size = new System.Drawing.Size(290, 248);
			this.flexGrid.Styles = new C1.Win.C1FlexGrid.CellStyleCollection("Fixed{BackColor:Control;ForeColor:ControlText;Border:Flat,1,ControlDark,Bo" +
				"th;}\tHighlight{BackColor:Highlight;ForeColor:HighlightText;}\tSearch{BackColor:" +
				"Highlight;ForeColor:HighlightText;}\tFrozen{BackColor:Beige;}\tEmptyArea{BackCol" +
				"or:AppWorkspace;Border:Flat,1,ControlDarkDark,Both;}\tGrandTotal{BackColor:Black" +
				";ForeColor:White;}\tSubtotal0{BackColor:ControlDarkDark;ForeColor:White;}\tSubto" +
				"tal1{BackColor:ControlDarkDark;ForeColor:White;}\tSubtotal2{BackColor:ControlDar" +
				"kDark;ForeColor:White;}\tSubtotal3{BackColor:ControlDarkDark;ForeColor:White;}\tS" +
				"ubtotal4{BackColor:ControlDarkDark;ForeColor:White;}\tSubtotal5{BackColor:Control" +
				"DarkDark;ForeColor:White;}\t");
			this.flexGrid.TabIndex = 0;
			// 
			// butOK
			// 
			this.butOK.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.butOK.Location = new System.Drawing.Point(122, 250);
			this.butOK.Name = "butOK";
			this.butOK.Size = new System.Drawing.Size(80, 22);
			this.butOK.TabIndex = 1;
			this.butOK.Text = "确定(&D)";
			this.butOK.Click += new System.EventHandler(this.butOK_Click);
			// 
			// button2
			// 
			this.button2.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.button2.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.button2.Location = new System.Drawing.Point(210, 250);
			this.button2.Name = "button2";
			this.button2.Size = new System.Drawing.Size(80, 22);
			this.button2.TabIndex = 2;
			this.button2.Text = "取消(&C)";
			// 
			// ColumnShowForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(213)), ((System.Byte)(217)), ((System.Byte)(231)));
			this.ClientSize = new System.Drawing.Size(292, 274);
			this.Controls.Add(this.button2);
			this.Controls.Add(this.butOK);
			this.Controls.Add(this.flexGrid);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ColumnShowForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "列";
			this.Load += new System.EventHandler(this.ColumnShowForm_Load);
			((System.ComponentModel.ISupportInitialize)(this.flexGrid)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		private int _FixedRows = 1;

		/// <summary>
		/// 属性:栏位
		/// </summary>
		public System.Data.DataTable StylesDataColmns
		{
			set
			{
				this._StylesDataColmns=value;
			}
			get
			{
				return this._StylesDataColmns;
			}
		}
		/// <summary>
		/// 属性:固定行数
		/// </summary>
		public int FixedRows
		{
			set
			{
				this._FixedRows=value;
			}
			get
			{
				return this._FixedRows;
			}
		}

		private void ColumnShowForm_Load(object sender, System.EventArgs e)
		{
			// With no table set, the grid keeps only its fixed header row.
			if (this.StylesDataColmns==null) return;
			this.flexGrid.Redraw=false;
			// RowsNumber counts every table row, hidden ones included, so column 4 holds the true
			// index into StylesDataColmns.Rows.
			int RowsNumber=0;
			foreach(DataRow dr in StylesDataColmns.Rows)
			{
				if (!(bool)dr["ColumnHidden"])
				{
					bool ColumnUserInHidden=false;
					if(dr["UserColumnHidden"]!=DBNull.Value)
						ColumnUserInHidden=(bool)dr["UserColumnHidden"];
					string ColumnID=dr["ColumnID"].ToString();
					string GridColumnName1=dr["HeaderText1"].ToString().Trim();
					string GridColumnName2=dr["HeaderText2"].ToString().Trim();
					string GridColumnName3=dr["HeaderText3"].ToString().Trim();

					// Example: headers "A", "B", "B" leave GridColumnName3 empty and
					// GridColumnName2 as "\B", so FixedRows 3 gives the caption "A\B".
					if (GridColumnName2==GridColumnName3)	GridColumnName3=string.Empty; else GridColumnName3="\\"+GridColumnName3;
					if (GridColumnName1==GridColumnName2)	GridColumnName2=string.Empty; else GridColumnName2="\\"+GridColumnName2;
					// FixedRows picks how many joined parts follow the first header; any value other
					// than 2 or 3 shows only HeaderText1.
					if (this.FixedRows==2) GridColumnName1=GridColumnName1+GridColumnName2;
					if (this.FixedRows==3) GridColumnName1=GridColumnName1+GridColumnName2+GridColumnName3;

					this.flexGrid.Rows.Count++;
					this.flexGrid[this.flexGrid.Rows.Count-1,1]=GridColumnName1;
					// An unset UserColumnHidden counts as shown, so the box starts checked.
					if (ColumnUserInHidden) this.flexGrid[this.flexGrid.Rows.Count-1,2]=false; else this.flexGrid[this.flexGrid.Rows.Count-1,2]=true;
					this.flexGrid[this.flexGrid.Rows.Count-1,3]=ColumnID;
					this.flexGrid[this.flexGrid.Rows.Count-1,4]=RowsNumber;
				}
				RowsNumber++;
			}
			this.flexGrid.Redraw=true;
		}

		private void butOK_Click(object sender, System.EventArgs e)
		{
			int i=this.flexGrid.Rows.Count;
			// Starts at 1 to skip the single fixed header row.
			for(int j=1;j<i;j++)
			{
				int RowsNumber=int.Parse(this.flexGrid[j,4].ToString());
				bool CheckCol=bool.Parse(this.flexGrid[j,2].ToString());
				// The checkbox means shown, so its inverse is stored as the hidden flag.
				this.StylesDataColmns.Rows[RowsNumber]["UserColumnHidden"]=!CheckCol;
			}
			// Lets ShowDialog callers tell OK apart from the cancel button, whose DialogResult is
			// Cancel.
			this.DialogResult = DialogResult.OK;
			this.Close();
		}
	}
}
