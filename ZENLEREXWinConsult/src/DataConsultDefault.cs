/*
 * A lookup dialog that fetches rows for a lookup code from the web service, shows them in a grid
 * and hands back one column of the row the user picks. The caller sets ConsultCode and
 * OutStylesDataSet, and optionally QueryParameter, ConditionValue, Pagination and ConsultType,
 * before showing the form. Load then builds either a plain grid or a paginated grid, applies the
 * grid styles and runs the first query. Typing in the search box only moves the grid cursor over
 * rows already loaded, while the query button, F3 and Refresh fetch again from the server.
 * Confirming stores the chosen cell in ReturnValue and closes the form.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;

using ZENLEREX.Win.UserControl;
using ZENLEREX.Win.Common;


namespace ZENLEREX.Win.Consult
{
	/// <summary>
	/// 参照窗口。
	/// </summary>
	public class DataConsultDefault : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button bEdit;
		private System.Windows.Forms.TextBox tCondition;
		private System.Windows.Forms.Label label1;
		private System.Data.DataTable dtGridList;
		private ZENLEREX.Win.Common.ConsultQueryParameter _QueryParameter;
		private System.Data.DataTable _InParameter;
		private System.Data.DataSet _OutStylesDataSet;
		/// <summary>
		/// gridQuery2 is the grid that queries and confirmation work on: GridInitialize sets it to
		/// gridQuery1 or to the inner grid of gridQueryPagination1, depending on Pagination.
		/// </summary>
		private ZENLEREX.Win.UserControl.GridQuery gridQuery1;
		private ZENLEREX.Win.UserControl.GridQuery gridQuery2;
		private ZENLEREX.Win.UserControl.GridQueryPagination gridQueryPagination1;
		private ZENLEREX.Win.UserControl.XPButton bRefresh;
		/// <summary>
		/// Read by GridInitialize and Load, so it must be set before the form loads; changing it
		/// afterwards does not rebuild the grid.
		/// </summary>
		private bool _Pagination=false;
		private ZENLEREX.Win.UserControl.XPButton bOk;
		private ZENLEREX.Win.UserControl.XPButton bclose;
		private System.Windows.Forms.CheckBox cheBlurry;
		public System.Windows.Forms.ImageList imageListBase;
		private ZENLEREX.Win.UserControl.XPButton bQuery;
		/// <summary>
		/// Stays false until the first Activated event, so the TextChanged fired when Load fills
		/// the search box does not search a grid that has no data yet.
		/// </summary>
		private bool bActivatedStatus=false;
		/// <summary>
		/// Upper-case search text that a full scan of the plain grid failed to find; while the box
		/// still starts with it, TextChanged skips further scans.
		/// </summary>
		private string sDoneWithStr=string.Empty;
		private System.ComponentModel.IContainer components;
        private string _ConsultCode = string.Empty;
        private string _ReturnValue = string.Empty;
        private string _ConditionValue = string.Empty;
        private string _ObjectCode = string.Empty;

        /// <summary>
        /// 0 hides the query button and widens the search box. Any other value hides Refresh, and 1
        /// also makes QueryOperation send the search text as a filter.
        /// </summary>
        private int _ConsultType = 0;
        /// <summary>
        /// 初始化窗口。
        /// </summary>
        public DataConsultDefault()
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
			// The form owns the designer container, so disposing it releases the image list
			// created against it.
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
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(DataConsultDefault));
			this.bEdit = new System.Windows.Forms.Button();
			this.tCondition = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.bOk = new ZENLEREX.Win.UserControl.XPButton();
			this.bRefresh = new ZENLEREX.Win.UserControl.XPButton();
			this.bclose = new ZENLEREX.Win.UserControl.XPButton();
			this.cheBlurry = new System.Windows.Forms.CheckBox();
			this.bQuery = new ZENLEREX.Win.UserControl.XPButton();
			this.imageListBase = new System.Windows.Forms.ImageList(this.components);
			this.SuspendLayout();
			// 
			// bEdit
			// 
			this.bEdit.Enabled = false;
			this.bEdit.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.bEdit.Location = new System.Drawing.Point(7, 386);
			this.bEdit.Name = "bEdit";
			this.bEdit.Size = new System.Drawing.Size(56, 22);
			this.bEdit.TabIndex = 15;
			this.bEdit.Text = "编辑(&E)";
			this.bEdit.Visible = false;
			this.bEdit.Click += new System.EventHandler(this.bEdit_Click);
			// 
			// tCondition
			// 
			this.tCondition.Location = new System.Drawing.Point(40, 4);
			this.tCondition.Name = "tCondition";
			this.tCondition.Size = new System.Drawing.Size(318, 21);
			this.tCondition.TabIndex = 12;
			this.tCondition.Text = "";
			this.tCondition.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tCondition_KeyDown);
			this.tCondition.TextChanged += new System.EventHandler(this.tCondition_TextChanged);
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(5, 7);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(35, 17);
			this.label1.TabIndex = 11;
			this.label1.Text = "查找:";
			// 
			// bOk
			// 
			this.bOk.BtnShape = ZENLEREX.Win.UserControl.emunType.BtnShape.Rectangle;
			this.bOk.BtnStyle = ZENLEREX.Win.UserControl.emunType.XPStyle.Normal;
			this.bOk.Location = new System.Drawing.Point(306, 386);
			this.bOk.Name = "bOk";
			this.bOk.OperationState = 0;
			this.bOk.Size = new System.Drawing.Size(77, 22);
			this.bOk.StateAdd = false;
			this.bOk.StateBrowse = false;
			this.bOk.StateUpdate = false;
			this.bOk.TabIndex = 17;
			this.bOk.Text = "确定(&O)";
			this.bOk.Click += new System.EventHandler(this.bOk_Click);
			// 
			// bRefresh
			// 
			this.bRefresh.BtnShape = ZENLEREX.Win.UserControl.emunType.BtnShape.Rectangle;
			this.bRefresh.BtnStyle = ZENLEREX.Win.UserControl.emunType.XPStyle.Normal;
			this.bRefresh.Location = new System.Drawing.Point(1, 386);
			this.bRefresh.Name = "bRefresh";
			this.bRefresh.OperationState = 0;
			this.bRefresh.Size = new System.Drawing.Size(56, 22);
			this.bRefresh.StateAdd = false;
			this.bRefresh.StateBrowse = false;
			this.bRefresh.StateUpdate = false;
			this.bRefresh.TabIndex = 18;
			this.bRefresh.Text = "刷新(&R)";
			this.bRefresh.Click += new System.EventHandler(this.bRefresh_Click);
			// 
			// bclose
			// 
			this.bclose.BtnShape = ZENLEREX.Win.UserControl.emunType.BtnShape.Rectangle;
			this.bclose.BtnStyle = ZENLEREX.Win.UserControl.emunType.XPStyle.Normal;
			this.bclose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.bclose.Location = new System.Drawing.Point(386, 386);
			this.bclose.Name = "bclose";
			this.bclose.OperationState = 0;
			this.bclose.Size = new System.Drawing.Size(77, 22);
			this.bclose.StateAdd = false;
			this.bclose.StateBrowse = false;
			this.bclose.StateUpdate = false;
			this.bclose.TabIndex = 19;
			this.bclose.Text = "取消(&C)";
			this.bclose.Click += new System.EventHandler(this.bclose_Click);
			// 
			// cheBlurry
			// 
			this.cheBlurry.Location = new System.Drawing.Point(390, 6);
			this.cheBlurry.Name = "cheBlurry";
			this.cheBlurry.Size = new System.Drawing.Size(74, 18);
			this.cheBlurry.TabIndex = 20;
			this.cheBlurry.Text = "模糊定位";
			this.cheBlurry.CheckedChanged += new System.EventHandler(this.cheBlurry_CheckedChanged);
			// 
			// bQuery
			// 
			this.bQuery.BtnShape = ZENLEREX.Win.UserControl.emunType.BtnShape.Rectangle;
			this.bQuery.BtnStyle = ZENLEREX.Win.UserControl.emunType.XPStyle.Normal;
			this.bQuery.ImageIndex = 0;
			this.bQuery.ImageList = this.imageListBase;
			this.bQuery.Location = new System.Drawing.Point(358, 2);
			this.bQuery.Name = "bQuery";
			this.bQuery.OperationState = 0;
			this.bQuery.Size = new System.Drawing.Size(28, 24);
			this.bQuery.StateAdd = false;
			this.bQuery.StateBrowse = false;
			this.bQuery.StateUpdate = false;
			this.bQuery.TabIndex = 21;
			this.bQuery.Click += new System.EventHandler(this.bQuery_Click);
			// 
			// imageListBase
			// 
			this.imageListBase.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
			this.imageListBase.ImageSize = new System.Drawing.Size(20, 20);
			this.imageListBase.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListBase.ImageStream")));
			this.imageListBase.TransparentColor = System.Drawing.Color.FromArgb(((System.Byte)(213)), ((System.Byte)(221)), ((System.Byte)(231)));
			// 
			// DataConsultDefault
			// 
			this.AcceptButton = this.bOk;
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(234)), ((System.Byte)(236)), ((System.Byte)(243)));
			this.CancelButton = this.bclose;
			this.ClientSize = new System.Drawing.Size(470, 410);
			this.Controls.Add(this.bQuery);
			this.Controls.Add(this.cheBlurry);
			this.Controls.Add(this.bclose);
			this.Controls.Add(this.bRefresh);
			this.Controls.Add(this.bOk);
			this.Controls.Add(this.bEdit);
			this.Controls.Add(this.tCondition);
			this.Controls.Add(this.label1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "DataConsultDefault";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "参照";
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.DataConsultDefault_KeyDown);
			this.Load += new System.EventHandler(this.DataConsultDefault_Load);
			this.Activated += new System.EventHandler(this.DataConsultDefault_Activated);
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// 参照定义编码。
		/// </summary>
		public string ConsultCode
		{
			get{return _ConsultCode;}
			set{_ConsultCode = value;}
		}

		/// <summary>
		/// 参照返回值,用户需要得到系统返回值.
		/// </summary>
		public string ReturnValue
		{
			// Read-only and empty until bOk_Click fills it, so a cancelled dialog returns an empty
			// string.
			get{return _ReturnValue;}
		}

		/// <summary>
		/// 初始化条件。
		/// </summary>
		public string ConditionValue
		{
			get{return _ConditionValue;}
			set{_ConditionValue=value;}
		}

		/// <summary>
		/// 对象代码,用于参照修改。
		/// </summary>
		public string ObjectCode
		{
			get{return _ObjectCode;}
			set{_ObjectCode=value;}
		}

        /// <summary>
        /// 查询参数
        /// </summary>
        public ZENLEREX.Win.Common.ConsultQueryParameter QueryParameter
        {
            get { return _QueryParameter; }
            set { _QueryParameter = value; }
        }

		/// <summary>
		/// 输出样式数据集。
		/// </summary>
		public System.Data.DataSet OutStylesDataSet
		{
			get{return this._OutStylesDataSet;}
			set{this._OutStylesDataSet=value;}
		}

		/// <summary>
		/// 分页设置。
		/// </summary>
		public bool Pagination
		{
			get{return _Pagination;}
			set{_Pagination=value;}
		}

		/// <summary>
		/// 查询条件参数集
		/// </summary>
		public System.Data.DataTable InParameter
		{
			get 
			{
				// Built once on first read and then cached: later changes to QueryParameter are
				// not picked up unless InParameter is set to null again.
				if(_InParameter==null)
				{
					_InParameter=new DataTable("InParameter");
					_InParameter.Columns.Add(new DataColumn("Name"));
					_InParameter.Columns.Add(new DataColumn("Value"));
					if(QueryParameter!=null)
					{													
						// Copies only the Name and Value columns of each QueryParameter row into
						// the two-column table sent to the service.
						for(int i=0;i<QueryParameter.Rows.Count;i++)
						{
							DataRow dr=_InParameter.NewRow();
							dr["Name"]=QueryParameter.Rows[i]["Name"];
							dr["Value"]=QueryParameter.Rows[i]["Value"];
							_InParameter.Rows.Add(dr);
						}
					}
				}
				return _InParameter;
			}
			set{_InParameter=value;}
		}

		/// <summary>
		/// 解析系统参照数据。
		/// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DataConsultDefault_Load(object sender, System.EventArgs e)
		{
			try
			{
				// The grid must exist before styles are applied, so GridInitialize has to run
				// before the StylesData assignments below.
				if(ConsultType==0)
				{
					bQuery.Visible=false;
					tCondition.Width=348;
				}	
				else
				{
					bRefresh.Visible=false;
				}

				GridInitialize();
				// Runs before activation, so the TextChanged it raises returns early; the first
				// local search happens in DataConsultDefault_Activated instead.
				tCondition.Text=ConditionValue.Trim();
				// OutStylesDataSet must contain System_Grid and System_GridList; if it is missing,
				// the exception is caught below and shown as a message.
				DataTable dt=OutStylesDataSet.Tables["System_Grid"];
				dtGridList=OutStylesDataSet.Tables["System_GridList"];
				if(Pagination)
				{
					gridQueryPagination1.Grid.StylesData=dt;
					gridQueryPagination1.Grid.StylesDataColmns=dtGridList;
					gridQueryPagination1.Grid.StylesInitialize();
					QueryOperationPagination(1,true);
				}
				else
				{
					gridQuery1.StylesData=dt;
					gridQuery1.StylesDataColmns=dtGridList;
					gridQuery1.StylesInitialize();
                    // With ConsultType 1 and an empty condition the plain grid starts empty, and
                    // the user must query explicitly; every other case loads at once.
                    if (tCondition.Text.Trim() != string.Empty || ConsultType != 1)
					{
						QueryOperation();
					}
				}
			}
			catch(Exception ex)
			{                
                ZENLEREX.Win.Common.MessageWindow.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}
        /// <summary>
        /// 设置分页控件和表格控件。
        /// </summary>
		private void GridInitialize()
		{
			// Only one of the two grid fields is created; code that uses gridQuery1 or
			// gridQueryPagination1 directly must check Pagination first.
			if(Pagination)
			{
				this.gridQueryPagination1 = new ZENLEREX.Win.UserControl.GridQueryPagination();
				this.gridQueryPagination1.Help=true;
				this.gridQueryPagination1.Grid.DoubleClick +=new EventHandler(this.gridQuery1_DoubleClick);
				this.gridQueryPagination1.CommandClick +=new System.EventHandler(this.gridQueryPagination1_CommandClick);
				this.gridQueryPagination1.Location = new System.Drawing.Point(2, 30);
				this.gridQueryPagination1.Size = new System.Drawing.Size(465, 352);
				// The grid ignores Enter, so Enter reaches the form's AcceptButton and confirms
				// the selection.
				this.gridQueryPagination1.Grid.KeyActionEnter = C1.Win.C1FlexGrid.KeyActionEnum.None;
				gridQuery2=this.gridQueryPagination1.Grid;
				base.Controls.Add(gridQueryPagination1);
			}
			else
			{
				this.gridQuery1 = new ZENLEREX.Win.UserControl.GridQuery();
				gridQuery2=gridQuery1;
				this.gridQuery1.AllowMerging = C1.Win.C1FlexGrid.AllowMergingEnum.Spill;
				this.gridQuery1.BackColor = System.Drawing.SystemColors.Window;
				this.gridQuery1.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.Flat;
				this.gridQuery1.Location = new System.Drawing.Point(2, 30);
				this.gridQuery1.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.Row;
				this.gridQuery1.Size = new System.Drawing.Size(465, 352);
				this.gridQuery1.Styles.Focus.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(91)), ((System.Byte)(122)), ((System.Byte)(159)));
				this.gridQuery1.Styles.Focus.ForeColor = System.Drawing.Color.White;
				this.gridQuery1.Styles.Highlight.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(91)), ((System.Byte)(122)), ((System.Byte)(159)));
				this.gridQuery1.DoubleClick += new EventHandler(this.gridQuery1_DoubleClick);
				this.gridQuery1.Styles.Fixed.Border.Style = C1.Win.C1FlexGrid.BorderStyleEnum.Flat;
				this.gridQuery1.KeyActionEnter = C1.Win.C1FlexGrid.KeyActionEnum.None;
				base.Controls.Add(gridQuery1);
			}
			
		}

		/// <summary>
		/// Loads one page of rows. Refresh and Load request page 1 with bExecute true, while the
		/// pager's command requests its current page with bExecute false.
		/// </summary>
		private void QueryOperationPagination(int iPage,bool bExecute)
		{
			AccessDataSet dataSetProxy = new AccessDataSet();
			DataSet ds=dataSetProxy.CreatInDataSet("Consult_GetDataItem",iPage,ZENLEREX.Win.Common.StaticVariable.iPageRows,bExecute);
			// The service receives the lookup code as an extra HelpCode column on the InOperation
			// row that CreatInDataSet produces.
			ds.Tables["InOperation"].Columns.Add(new DataColumn("HelpCode"));
			ds.Tables["InOperation"].Rows[0]["HelpCode"]=this.ConsultCode;
			// The cached InParameter table itself is added, not a copy, so it is removed again
			// below; a DataTable can belong to only one DataSet at a time, and without the removal
			// the next call would fail.
			ds.Tables.Add(this.InParameter);
			DataSet RetDs=new DataSet();
			if(ZENLEREX.Win.Common.StaticVariable.sZENLEREXWebService.Execute(ds,out RetDs))
			{
				DataTable dtHelp=RetDs.Tables["HelpData"];
				gridQueryPagination1.Grid.DataInitialize(dtHelp);
				DataTable dtPagination=RetDs.Tables["PaginationInfo"];
				// PaginationInfo row 0 must hold numeric Page, AllPage, AllRows, BeginRow and
				// EndRow values; a missing or non-numeric value throws here.
				gridQueryPagination1.Page=Int32.Parse(dtPagination.Rows[0]["Page"].ToString());
				gridQueryPagination1.AllPage=Int32.Parse(dtPagination.Rows[0]["AllPage"].ToString());
				gridQueryPagination1.AllRows=Int32.Parse(dtPagination.Rows[0]["AllRows"].ToString());
				gridQueryPagination1.BeginRow=Int32.Parse(dtPagination.Rows[0]["BeginRow"].ToString());
				gridQueryPagination1.EndRow=Int32.Parse(dtPagination.Rows[0]["EndRow"].ToString());
				// Puts the cursor on column 1 so that column 0 is not the selected cell.
				if(this.gridQueryPagination1.Grid.Cols.Count>1) this.gridQueryPagination1.Grid.Col=1;
			}
			else
			{
				ZENLEREX.Win.Common.MessageWindow.Show(RetDs.Tables["Exception"].Rows[0]["Message"].ToString().Trim(),ZENLEREX.Win.Common.StaticVariable.MessageBoxTitle,MessageBoxButtons.OK,MessageBoxIcon.Error);
			}
			ds.Tables.Remove(InParameter);
			ds.Dispose();
			
		}

		/// <summary>
		/// Sends one InOperation row naming Consult_GetDataItem and the lookup code, plus a copy of
		/// InParameter, and loads the returned HelpData into gridQuery2, whichever grid that is.
		/// </summary>
		private void QueryOperation()
		{
			DataTable dtInOperation=new DataTable("InOperation");
			dtInOperation.Columns.Add(new DataColumn("ObjectCode"));
			dtInOperation.Columns.Add(new DataColumn("HelpCode"));
			DataRow dr=dtInOperation.NewRow();
			dr["ObjectCode"]="Consult_GetDataItem";
			dr["HelpCode"]=this.ConsultCode;
			dtInOperation.Rows.Add(dr);
			// A copy is used so the Code row added below never accumulates in the cached
			// InParameter.
			DataTable dtInParameter=InParameter.Copy();
			if(ConsultType==1)
			{
				DataRow drSearch=dtInParameter.NewRow();
				drSearch["Name"]="Code";
				string vSearch=tCondition.Text.Trim();
				string vSearchValue=string.Empty;
				if(vSearch!=string.Empty)
				{
					// Each space-separated word becomes an OR over every FieldsName in
					// System_GridList, and the words are joined with AND. Example: "ab c" over
					// fields Code and Name without fuzzy matching gives (Code Like 'ab%' OR Name
					// Like 'ab%') AND (Code Like 'c%' OR Name Like 'c%').
					string[] sSearchList=vSearch.Split(' ');
					for(int j=0;j<sSearchList.Length;j++)
					{
						// Doubling single quotes keeps a quote in the word inside the quoted
						// literal.
						string vSearchWord=sSearchList[j].Replace("'","''");
						string vK=string.Empty;
						foreach(DataRow drConditionCol in dtGridList.Rows)
						{
							string vName=drConditionCol["FieldsName"].ToString();
							if(vK!=string.Empty)vK+=" OR ";
							// Fuzzy mode matches the word anywhere in the field; otherwise the
							// field must begin with it.
							if(cheBlurry.Checked)
							{
								vK+=vName+" Like '%"+vSearchWord+"%'";
							}
							else
							{
								vK+=vName+" Like '"+vSearchWord+"%'";
							}
						}
						if(vSearchValue!=string.Empty) vSearchValue+=" AND ";
						vK="("+vK+")";
						vSearchValue+=vK;
					}
				}
				else
				{
					// An empty search box still sends a Code parameter, holding a condition that
					// is always true.
					vSearchValue="1=1";
				}
				drSearch["Value"]=vSearchValue;
				dtInParameter.Rows.Add(drSearch);
			}
			DataSet dsIn=new DataSet();
			dsIn.Tables.Add(dtInOperation);
			dsIn.Tables.Add(dtInParameter);
			DataSet dsRet=new DataSet();
			if(ZENLEREX.Win.Common.StaticVariable.sZENLEREXWebService.Execute(dsIn,out dsRet))
			{
				gridQuery2.DataInitialize(dsRet.Tables["HelpData"]);
				if(this.gridQuery2.Cols.Count>1)this.gridQuery2.Col=1;
			}
			else
			{
				// On failure the message is read from the first table of the response.
				ZENLEREX.Win.Common.MessageWindow.Show(dsRet.Tables[0].Rows[0]["Message"].ToString(),"",MessageBoxButtons.OK,MessageBoxIcon.Error);
			}
			dsIn.Tables.Remove(dtInParameter);
			dsIn.Dispose();
		}

		private void gridQueryPagination1_CommandClick(object sender, System.EventArgs e)
		{
			QueryOperationPagination(this.gridQueryPagination1.Page,false);
		}

        /// <summary>
        /// 参照确认。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bOk_Click(object sender, System.EventArgs e)
		{
			try
			{
			// Rows below Rows.Fixed are header rows, so nothing happens until a data row is
			// current.
			if(gridQuery2.Row>=gridQuery2.Rows.Fixed)
			{
				// System_Help row 0 names, in ColumnId, the grid column whose value becomes the
				// result.
				string vColumnId=OutStylesDataSet.Tables["System_Help"].Rows[0]["ColumnId"].ToString().Trim();
				this._ReturnValue=gridQuery2[gridQuery2.Row,vColumnId].ToString();
				this.Close();
			}
			}
			catch(Exception ex)
			{				
                ZENLEREX.Win.Common.MessageWindow.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

        /// <summary>
        /// 关闭对话框。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bclose_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

        /// <summary>
        /// 对话框设置值。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void gridQuery1_DoubleClick(object sender, System.EventArgs e)
		{
			// A double-click on either grid confirms through the same path as the OK button.
			bOk_Click(null,null);
		}
		
		#region 打开编辑器.
        /// <summary>
        /// 编辑按钮。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bEdit_Click(object sender, System.EventArgs e)
		{
			ConsultEdit frm=new ConsultEdit();
			frm.Show(this.ObjectCode);
		}
		#endregion
        /// <summary>
        /// 刷新按钮。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bRefresh_Click(object sender, System.EventArgs e)
		{
			// Reloads from the server with the current search text; in paginated mode this always
			// goes back to page 1.
			if(Pagination)
				QueryOperationPagination(1,true);
			else
				QueryOperation();
		}

        /// <summary>
        /// 快捷键。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tCondition_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			switch(e.KeyCode)
			{					
				// Each navigation key is passed to the grid by focusing it, sending the key and
				// taking focus back, so the user can move through rows while typing. Handled stops
				// the text box from acting on the key itself.
				case Keys.Up:
					e.Handled=true;
					if(Pagination)
					{
						gridQueryPagination1.Grid.Focus();
						SendKeys.SendWait("{UP}");
						tCondition.Focus();
					}
					else
					{
						this.gridQuery1.Focus();
						SendKeys.SendWait("{UP}");
						tCondition.Focus();
					}
					break;
				case Keys.Down:
					e.Handled=true;
					if(Pagination)
					{
						gridQueryPagination1.Grid.Focus();
						SendKeys.SendWait("{DOWN}");
						tCondition.Focus();
					}
					else
					{
						this.gridQuery1.Focus();
						SendKeys.SendWait("{DOWN}");
						tCondition.Focus();
					}
					break;
				case Keys.PageUp:
					e.Handled=true;
					if(Pagination)
					{
						gridQueryPagination1.Grid.Focus();
						SendKeys.SendWait("{PGUP}");
						tCondition.Focus();
					}
					else
					{
						this.gridQuery1.Focus();
						SendKeys.SendWait("{PGUP}");
						tCondition.Focus();
					}
					break;
				case Keys.PageDown:
					e.Handled=true;
					if(Pagination)
					{
						gridQueryPagination1.Grid.Focus();
						SendKeys.SendWait("{PGDN}");
						tCondition.Focus();		
					}
					else
					{
						this.gridQuery1.Focus();
						SendKeys.SendWait("{PGDN}");
						tCondition.Focus();		
					}					
					break;
			}
		}

        /// <summary>
        /// 检索文字已经改变。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tCondition_TextChanged(object sender, System.EventArgs e)
		{
			if(!bActivatedStatus)
				return;
			if(sDoneWithStr!=string.Empty)
			{
				// Text that merely extends an unmatched string cannot match either, so it is
				// skipped. Example: "AB" found nothing, so "ABC" is not searched, but deleting
				// back to "A" clears the memo and searches again.
				if(!this.tCondition.Text.ToUpper().StartsWith(sDoneWithStr))
				{
					sDoneWithStr=string.Empty;
					FindText(this.tCondition.Text.Trim());
				}
			}
			else
			{
				FindText(this.tCondition.Text.Trim());
			}
		}

		/// <summary>
		/// 查找文字。
		/// </summary>
		private void FindText(string sFindText)
		{
			// Upper-casing both sides makes the match case-insensitive.
			sFindText=sFindText.ToUpper();
			if(sFindText==string.Empty)
				return;
			if(Pagination)
			{
				if(this.gridQueryPagination1.Grid.Rows.Count>this.gridQueryPagination1.Grid.Rows.Fixed)
				{
					// Scans column by column from column 1, and top to bottom within each column,
					// so the first match found in the lowest-numbered column wins, not the topmost
					// row.
					for(int i=1;i<=(this.gridQueryPagination1.Grid.Cols.Count-1);i++)
					{
						for(int j=this.gridQueryPagination1.Grid.Rows.Fixed;j<=(this.gridQueryPagination1.Grid.Rows.Count-1);j++)
						{
							if(this.gridQueryPagination1.Grid[j,i]!=null)
							{
								string sValue=this.gridQueryPagination1.Grid[j,i].ToString().Trim().ToUpper();
								if(cheBlurry.Checked)
								{
									string sFirstLetter=ZENLEREX.Win.Common.CommonFunction.GetFirstLetter(sValue);
									// The Replace comparison is a contains test: it is true when
									// the search text occurs in the cell value or in the string
									// GetFirstLetter derives from it.
									if(sValue.Replace(sFindText,"")!=sValue||sFirstLetter.Replace(sFindText,"")!=sFirstLetter)
									{
										this.gridQueryPagination1.Grid.Row=j;
										// Setting TopRow scrolls the match to the top of the view
										// as well as selecting it.
										this.gridQueryPagination1.Grid.TopRow=j;
										return;
									}
								}
								else
								{
									if(sValue.StartsWith(sFindText)||ZENLEREX.Win.Common.CommonFunction.GetFirstLetter(sValue).StartsWith(sFindText))
									{
										this.gridQueryPagination1.Grid.Row=j;
										this.gridQueryPagination1.Grid.TopRow=j;
										return;
									}
								}
							}
						}
					}
				}				
			}
			else
			{			
				int iColCount=gridQuery1.Cols.Count;
				int iRowCount=gridQuery1.Rows.Count;
				if(iRowCount>gridQuery1.Rows.Fixed)
				{
					for(int i=1;i<=(iColCount-1);i++)
					{
						int j=0;
						for(j=gridQuery1.Rows.Fixed;j<=(iRowCount-1);j++)
						{														
							if(gridQuery1[j,i]!=null)
							{
								string sValue=gridQuery1[j,i].ToString().Trim().ToUpper();
								if(cheBlurry.Checked)
								{
									string sFirstLetter=ZENLEREX.Win.Common.CommonFunction.GetFirstLetter(sValue);
									if(sValue.Replace(sFindText,"")!=sValue||sFirstLetter.Replace(sFindText,"")!=sFirstLetter)
									{
										gridQuery1.Row=j;
										gridQuery1.TopRow=j;
										return;
									}
								}
								else
								{
									if(sValue.StartsWith(sFindText)||ZENLEREX.Win.Common.CommonFunction.GetFirstLetter(sValue).StartsWith(sFindText))
									{
										gridQuery1.Row=j;
										gridQuery1.TopRow=j;
										return;
									}
								}	
							}
						}
						// j equals iRowCount only when the last column was scanned to the end with
						// no match; the unmatched text is then remembered. The paginated branch
						// never records it.
						if((i==(iColCount-1))&&(j==iRowCount))
							sDoneWithStr=sFindText.ToUpper();					
					}							
				}
			}
		}

        /// <summary>
        /// 窗口激活之后才查找数据.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DataConsultDefault_Activated(object sender, System.EventArgs e)
		{
			// Runs the deferred first search once, after Load has filled the grid, then allows
			// TextChanged to search.
			if(!bActivatedStatus)
				FindText(this.tCondition.Text.Trim());
			bActivatedStatus=true;
		}

        /// <summary>
        /// 选择模糊定位之后的事件.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cheBlurry_CheckedChanged(object sender, System.EventArgs e)
		{
			// Repeats the local search so the cursor follows the new matching rule at once; the
			// server query is not rerun.
			FindText(this.tCondition.Text.Trim());
		}

        /// <summary>
        /// 相应查询按钮的单击事件.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bQuery_Click(object sender, System.EventArgs e)
		{
			// Calls QueryOperation in both modes, so in paginated mode the result replaces the
			// page grid's data without updating the pager counts.
			QueryOperation();
		}

        /// <summary>
        /// 窗体上按下键盘事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DataConsultDefault_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// KeyPreview is on, so F3 runs a server query wherever focus is in the form.
			if(e.KeyCode==Keys.F3)	
				QueryOperation();
		}

        /// <summary>
        /// 参照类型
        /// </summary>
        public int ConsultType
        {
            get
            {
                return _ConsultType;
            }
            set
            {
                _ConsultType=value;
            }
        }
    }
}
