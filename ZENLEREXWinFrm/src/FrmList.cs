/*
 * Runs a list query against a server object through the web service, stores the returned table
 * (optionally re-sorted) in QueryReturnTable and binds it to gridQuery1, and deletes the current
 * record on the server and locally. QueryOperation builds the request from
 * ServerQueryOperationObjectCode plus copies of the QueryCondition tables, keeps the whole reply
 * in QueryReturnAllInfo and attaches row handlers, so later additions and edits to the table reach
 * the grid through Row_Changed. DeleteRow confirms, refreshes BrowseRowQueryCondition from the
 * current grid row and sends it, then on success removes the matching row from QueryReturnTable
 * before removing the grid row. After a grid column sort, QueryReturnTable is rebuilt in the new
 * order and its handlers are attached again.
 */
using System;
using System.Data;
using System.ComponentModel;
using System.Windows.Forms;

using ZENLEREX.Win.Common;
using ZENLEREX.Win.UserControl;

namespace ZENLEREX.Win.Frm
{
	/// <summary>
	/// FrmList 的摘要说明。
	/// </summary>
	public partial class FrmList : ZENLEREX.Win.Frm.FrmBaseList
	{
		#region 公共属性
		/// <summary>
		/// 查询返回结果的DataTable
		/// </summary>
		public DataTable QueryReturnTable;
		
		/// <summary>
		/// 与浏览表行相关的查询条件
		/// </summary>
		public DataTable BrowseRowQueryCondition;

		/// <summary>
		/// 本地的查询条件
		/// </summary>
		public DataSet QueryCondition;
		#endregion

		#region CustomInit

		/// <summary>
		/// Grid column code whose FieldsName and current cell value identify the table row to
		/// delete; it is also passed to UpdateListBrowseRowQueryCondition.
		/// </summary>
		private string _BrowseQueryConditionColmnsCode = string.Empty;

		/// <summary>
		/// 浏览查询条件列代码
		/// </summary>
		[CategoryAttribute("新增"),
		DescriptionAttribute("浏览查询条件列代码")]
		public string BrowseQueryConditionColmnsCode
		{
			get
			{
                return _BrowseQueryConditionColmnsCode;
            }
            set
            {
                _BrowseQueryConditionColmnsCode = value;
            }
		}

        /// <summary>
        /// Optional second column code; when it is non-blank after Trim, a table row must match
        /// both columns' values to be deleted.
        /// </summary>
        private string _BrowseQueryConditionComColmnsCode = string.Empty;

		/// <summary>
		/// 浏览查询条件组合列代码
		/// </summary>
		[CategoryAttribute("新增"),
		DescriptionAttribute("浏览查询条件组合列代码")]
		public string BrowseQueryConditionComColmnsCode
		{
			get
			{
                return _BrowseQueryConditionComColmnsCode;
            }
            set
            {
                _BrowseQueryConditionComColmnsCode = value;
            }
		}

		/// <summary>
		/// Passed to CreatInDataSet to build the request dataset for QueryOperation.
		/// </summary>
		private string _ServerQueryOperationObjectCode = string.Empty;

        /// <summary>
        /// Server端进行查询操作的对象代码
        /// </summary>
        [CategoryAttribute("新增"),
        Description("Server端进行查询操作的对象代码")]
        public string ServerQueryOperationObjectCode
        {
            get
            {
                return _ServerQueryOperationObjectCode;
            }
            set 
            {
                _ServerQueryOperationObjectCode = value;
            }
        }

        /// <summary>
        /// Passed to CreatInDataSet to build the request dataset for DeleteRow.
        /// </summary>
        private string _ServerDelOperationObjectCode = string.Empty;

        /// <summary>
        /// Server端进行删除操作的对象代码
        /// </summary>
        [CategoryAttribute("新增"),
        Description("Server端进行删除操作的对象代码")]
        public string ServerDelOperationObjectCode
        {
            get
            {
                return _ServerDelOperationObjectCode;
            }
            set 
            {
                _ServerDelOperationObjectCode = value;
            }
        }

		/// <summary>
		/// Name of the table taken from the server reply; when the sort string is empty and the
		/// reply lacks this table, QueryReturnTable becomes null and the grid is left unbound.
		/// </summary>
		private string _QueryReturnTableName = "BaseSetDataTable";

		/// <summary>
		/// 查询返回表名
		/// </summary>
		[CategoryAttribute("新增"),
		DescriptionAttribute("查询返回表名")]
		public string QueryReturnTableName
		{
			get
			{
                return _QueryReturnTableName;
            }
            set 
            {
                _QueryReturnTableName = value;
            }
		}

		

        /// <summary>
        /// Replaced by the whole server reply after each successful query, including any
        /// GridTitleDynamic table.
        /// </summary>
        private DataSet _QueryReturnAllInfo = null;

		/// <summary>
		/// 查询返回的全部信息
		/// </summary>
		[CategoryAttribute("新增"),
		BrowsableAttribute(false),
		DescriptionAttribute("查询返回的全部信息")]
		public DataSet QueryReturnAllInfo
		{
			get
			{
                return _QueryReturnAllInfo;
            }
            set 
            {
                _QueryReturnAllInfo = value;
            }
		}


		private bool _ShowFormQuery = false;

		
		/// <summary>
		/// 启动窗体时执行查询 
		/// </summary>
		[CategoryAttribute("新增"),
		DescriptionAttribute("启动窗体时执行查询")]
		public bool ShowFormQuery
		{
			get
			{
				return _ShowFormQuery;
			}

			set
			{
				_ShowFormQuery = value;
			}
		}

        private bool _IsFirstLoad = true;


        /// <summary>
        /// 第一次激活窗体
        /// </summary>
        [CategoryAttribute("新增"),
        DescriptionAttribute("第一次激活窗体"),
        BrowsableAttribute(false)]
        public bool IsFirstLoad
        {
            get
            {
                return _IsFirstLoad;
            }

            set
            {
                _IsFirstLoad = value;
            }
        }
		#endregion

		#region UserCode

		#region Control Events
		private void FrmList_Load(object sender, System.EventArgs e)
		{
            this.StateExplain = false;

            this.gridQuery1.InputControlsStylesCode = this.InputControlsStylesCode;

            this.CommonlyInputInitialize(this.InputControlsStylesCode,0);   
        }
		#endregion


		#region 查询相关
		/// <summary>
		/// 进行查询操作
		/// </summary>
		public void QueryOperation()
		{
			// A new request dataset is built on every call and disposed at the end.
			DataSet dsClient = new AccessDataSet().CreatInDataSet(this.ServerQueryOperationObjectCode);

			if(this.QueryCondition != null)
			{
				// The grid gets its own copy, and dsClient receives copies of each table, because
				// a DataTable can belong to only one DataSet and adding QueryCondition's own
				// tables would throw.
				this.gridQuery1.DSQueryCondition = this.QueryCondition.Copy();

				//附加这个参数
				int iTableCount = this.QueryCondition.Tables.Count;
				for(int i = 0; i < iTableCount; i++)
				{
					DataTable dtQueryCondition = this.QueryCondition.Tables[i].Copy();

					dsClient.Tables.Add(dtQueryCondition);
				}

			}

			// On failure the reply is expected to carry an Exception table whose first row's
			// Message is shown to the user.
			DataSet dsServerReturn = new DataSet();

			//执行server方法
			if( StaticVariable.sZENLEREXWebService.Execute(dsClient, out dsServerReturn) )
			{
				this.QueryReturnAllInfo = dsServerReturn;
				//获取查询结果数据
				string sSortString = string.Empty;
				// Group sort comes first, for example GroupSortString "Dept" and SortString "Name
				// DESC" give "Dept,Name DESC"; with only one of them set, that one is used alone.
				if(this.gridQuery1.GroupSortString != string.Empty)
				{
					sSortString = this.gridQuery1.GroupSortString;
					if(this.gridQuery1.SortString != string.Empty)
						sSortString = sSortString + "," + this.gridQuery1.SortString;
				}
				else
				{
					if( this.gridQuery1.SortString != string.Empty )
						sSortString = this.gridQuery1.SortString;
				}
					
				// With no sort, the reply's table is used directly, without copying.
				if(sSortString == "")
				{
                    this.QueryReturnTable = dsServerReturn.Tables[this.QueryReturnTableName];
				}
				else
				{
                    // Select returns the rows in sorted order but leaves the table unchanged, so
                    // the rows are re-added to an empty clone to give QueryReturnTable the sorted
                    // row order.
                    DataTable dtTemporary = dsServerReturn.Tables[this.QueryReturnTableName].Copy();
					DataRow[] drsTemporary = dtTemporary.Select(string.Empty,sSortString);
					this.QueryReturnTable = dtTemporary.Clone();

					foreach(DataRow drTemporary in drsTemporary)
						this.QueryReturnTable.Rows.Add(drTemporary.ItemArray);

					dtTemporary = null;
					drsTemporary = null;
				}

				if(this.QueryReturnTable != null)
				{

					DataTable dtTemp = null;

					// When a sum label is set, the grid is bound to a separate copy; handlers go
					// on both tables, so changes to either one reach the grid.
					if(this.gridQuery1.SumLabel.Trim() != string.Empty)
					{
						dtTemp = this.QueryReturnTable.Copy();

						dtTemp.RowChanged += new System.Data.DataRowChangeEventHandler(Row_Changed);  
						dtTemp.RowDeleting += new System.Data.DataRowChangeEventHandler(Row_RowDeleting);
					}

					this.QueryReturnTable.RowChanged += new System.Data.DataRowChangeEventHandler(Row_Changed);

					this.QueryReturnTable.RowDeleting += new System.Data.DataRowChangeEventHandler(Row_RowDeleting);

					// Columns are set up before DataInitialize: from the reply's GridTitleDynamic
					// table when present, otherwise styles are reinitialized only if the grid
					// reports changed columns.
					DataTable dtTitle = dsServerReturn.Tables["GridTitleDynamic"];

					if(dtTitle != null)
                        this.gridQuery1.AddColumns(dtTitle);
					else if( gridQuery1.IFColsChanged == true )	//判断是否需要改变数据列
						this.gridQuery1.StylesInitialize();

					if(this.gridQuery1.SumLabel.Trim() != string.Empty)
						this.gridQuery1.DataInitialize(dtTemp);
					else
						this.gridQuery1.DataInitialize(this.QueryReturnTable);

				}
			}
			else
			{
                MessageWindow.Show(dsServerReturn.Tables["Exception"].Rows[0]["Message"].ToString().Trim(), StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}


			// Only dsClient is disposed; QueryCondition was never attached to it, only copies of
			// its tables.
			dsClient.Dispose();
        }


        /// <summary>
        /// 使用浏览对象类的数据集作为参数，来进行删除操作
        /// </summary>
        public void DeleteOperation()
        {
            // With a null parameter, only BrowseRowQueryCondition is sent to the server.
            this.DeleteRow(null);
        }

        /// <summary>
        /// 使用浏览对象类的数据集作为参数，来进行删除操作
        /// </summary>
        public void DeleteOperation(DataSet dsParameter)
        {
            this.DeleteRow(dsParameter);
        }
        /// <summary>
        /// Returns early when the grid holds only fixed rows or the cursor is on the last fixed
        /// row; for example, with Fixed = 1, Rows.Count = 1 or Row = 0 means there is nothing to
        /// delete.
        /// </summary>
        private void DeleteRow(DataSet dsParameter)
        {

            //空表、第一行、固定行
            if (this.gridQuery1.Rows.Count == this.gridQuery1.Rows.Fixed || this.gridQuery1.Row == this.gridQuery1.Rows.Fixed - 1)
                return;

            DialogResult dlgResult = MessageWindow.Show("请确认是否删除当前记录？", StaticVariable.MessageBoxTitle, MessageBoxButtons.OKCancel, MessageBoxIcon.Question);

            if (dlgResult == DialogResult.Cancel)
                return;

            DataSet dsClient = new AccessDataSet().CreatInDataSet(this.ServerDelOperationObjectCode);

            if (dsParameter != null)
            {
                int iTableCount = dsParameter.Tables.Count;
                for (int i = 0; i < iTableCount; i++)
                {
                    DataTable dtQueryCondition = dsParameter.Tables[i].Copy();

                    dsClient.Tables.Add(dtQueryCondition);
                }
            }



            // The condition must be refreshed from the current grid row before it is sent, or the
            // server would receive the previous row's values.
            this.UpdateBrowseRowQueryCondition();

            // The form's own table is added here and removed again after the call, so it can be
            // added to the next delete request, since a table can belong to only one DataSet.
            dsClient.Tables.Add(this.BrowseRowQueryCondition);

            DataSet dsServerReturn = new DataSet();

            if (StaticVariable.sZENLEREXWebService.Execute(dsClient, out dsServerReturn))
            {
                //删除grid记录
                int iRow = this.gridQuery1.Row;

                // The local row must be deleted before the grid row is removed, because
                // DelQueryReturnTableRow reads the key values from the grid at iRow.
                this.DelQueryReturnTableRow(iRow);

                this.gridQuery1.Rows.Remove(iRow);
            }
            else
            {
                MessageWindow.Show(dsServerReturn.Tables["Exception"].Rows[0]["Message"].ToString().Trim(), StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }

            dsClient.Tables.Remove(this.BrowseRowQueryCondition); //删除
        }
		#endregion

		#region DataRow关闭和实例化实例
		/// <summary>
		/// Deletes the first QueryReturnTable row whose trimmed field value equals the trimmed grid
		/// cell, for example a cell " A01 " under a column mapped to ITEM_NO matches the row with
		/// ITEM_NO "A01"; when a combination column is set, its field must match too.
		/// </summary>
		public void DelQueryReturnTableRow(int iRow)
		{
			string sFieldRelation = this.gridQuery1.Colmns[this.BrowseQueryConditionColmnsCode].FieldsName;
			string sValue = this.gridQuery1[iRow,this.BrowseQueryConditionColmnsCode].ToString().Trim();

            string sOneFieldRelation = String.Empty;
            string sOneValue = String.Empty;

            if (this.BrowseQueryConditionComColmnsCode.Trim() != string.Empty)
            {
                sOneFieldRelation = this.gridQuery1.Colmns[this.BrowseQueryConditionComColmnsCode].FieldsName;
                sOneValue = this.gridQuery1[iRow, this.BrowseQueryConditionComColmnsCode].ToString().Trim();
            }

			// The row count is cached, so the loop must break after a match: Delete followed by
			// AcceptChanges removes the row and shifts the indexes after it.
			int iRows =  this.QueryReturnTable.Rows.Count;
			for(int i = 0;i < iRows ; i++) 
			{
                if (this.BrowseQueryConditionComColmnsCode.Trim() == string.Empty)
                {
                    //现阶段，没有关键字段，所以用所有关联字段的值进行确认
                    if (this.QueryReturnTable.Rows[i][sFieldRelation].ToString().Trim() == sValue)
                    {
                        this.QueryReturnTable.Rows[i].Delete();
                        this.QueryReturnTable.AcceptChanges();
                        break;
                    }
                }
                else
                {
                    if (this.QueryReturnTable.Rows[i][sFieldRelation].ToString().Trim() == sValue && this.QueryReturnTable.Rows[i][sOneFieldRelation].ToString().Trim() == sOneValue)
                    {
                        this.QueryReturnTable.Rows[i].Delete();
                        this.QueryReturnTable.AcceptChanges();
                        break;
                    }
                }
            }
		}
		#endregion

		#region 控件数据相关关联
		/// <summary>
		/// Fills BrowseRowQueryCondition from the grid's current row, using the browse column code
		/// and the combination column code.
		/// </summary>
		public void UpdateBrowseRowQueryCondition()
		{
			CommonProcess comProc = new CommonProcess();

            comProc.UpdateListBrowseRowQueryCondition(this.gridQuery1, this.BrowseRowQueryCondition,
                this.BrowseQueryConditionColmnsCode, this.BrowseQueryConditionComColmnsCode);
		}
		#endregion

		#region grid的数据关联
		/// <summary>
		/// Does nothing; deletions reach the grid only through the explicit Rows.Remove in
		/// DeleteRow.
		/// </summary>
		private void Row_RowDeleting(object sender, DataRowChangeEventArgs e)
		{
		}

		/// <summary>
		/// Edits are passed to UpdateQueryGridRow together with BrowseRowQueryCondition; added rows
		/// are appended to the end of the grid.
		/// </summary>
		private void Row_Changed(object sender, DataRowChangeEventArgs e)
		{
			if(e.Action == DataRowAction.Change)
			{
				CommonProcess comProc = new CommonProcess();

				comProc.UpdateQueryGridRow(this.gridQuery1,this.BrowseRowQueryCondition,e);
			}
			else if(e.Action == DataRowAction.Add)
			{
				//grid追加一行
				this.gridQuery1.Rows.Count++;

				//一次性赋值
				int iCount = this.gridQuery1.Cols.Count;
				int iFixed = this.gridQuery1.Cols.Fixed;

				// Rows.Count has just been incremented, so this is the new row's index.
				int iLastRow = this.gridQuery1.Rows.Count - 1;	//最后一行

				this.gridQuery1.Rows[iLastRow].Height = this.gridQuery1.DataRowHeigth;

				// Only non-fixed columns are filled; each column's Name is looked up in Colmns to
				// get its field name and input type.
				for(int j = iFixed; j < iCount;j++)
				{
					//列对应数据类型
					int iDataType = this.gridQuery1.Colmns[this.gridQuery1.Cols[j].Name].DataType;
					//列对应的字段名
					string sColmnFieldsName = this.gridQuery1.Colmns[this.gridQuery1.Cols[j].Name].FieldsName;

					// Columns whose field is missing from the table are set to null.
					if(e.Row.Table.Columns.Contains(sColmnFieldsName))
					{
						//根据不同的列数据类型附值
						if(iDataType == (int)InputControlType.InputText) 
						{
							// Text values keep their leading spaces and lose only their trailing
							// ones.
							this.gridQuery1[iLastRow,j] = e.Row[sColmnFieldsName].ToString().TrimEnd();
						}
						else if(iDataType == (int)InputControlType.InputBox || iDataType == (int)InputControlType.NumericUpDown)
						{
							// The else belongs to the inner if: a value that parses to zero
							// ("0.00") becomes null, any other non-blank value is copied, and a
							// blank value leaves the cell unassigned.
							if(this.gridQuery1.ZeroClear == true)
							{
								if(e.Row[sColmnFieldsName].ToString().Trim()!=string.Empty)
								if(decimal.Parse(e.Row[sColmnFieldsName].ToString())==0)
									this.gridQuery1[iLastRow,j]=null;
								else
									this.gridQuery1[iLastRow,j]  = e.Row[sColmnFieldsName];
							}
							else
							{
								this.gridQuery1[iLastRow,j] = e.Row[sColmnFieldsName];    
							}
						}
						else 
							this.gridQuery1[iLastRow,j] = e.Row[sColmnFieldsName];
					}
					else
						this.gridQuery1[iLastRow,j] = null; //赋值null
				}
			}
		}
		#endregion
		#endregion

        /// <summary>
        /// Rebuilds QueryReturnTable in the order of the column the grid was just sorted on, so the
        /// table's row order follows the grid's.
        /// </summary>
        private void gridQuery1_AfterSort(object sender, C1.Win.C1FlexGrid.SortColEventArgs e)
        {
            try
            {
                //排序
                if (this.QueryReturnTable is DataTable)
                {
                    DataTable dt = this.QueryReturnTable.Copy();
                    DataTable dt2 = dt.Clone();

                    string fieldname = this.gridQuery1.Colmns[this.gridQuery1.Cols[e.Col].Name].FieldsName;
                    string sortname = fieldname;
                    // For example, a descending sort on field PRICE gives the sort expression
                    // "PRICE DESC".
                    if (this.gridQuery1.Cols[e.Col].Sort == C1.Win.C1FlexGrid.SortFlags.Descending)
                    {
                        sortname += " DESC";
                    }
                    // The table is left unchanged when the column has no field name or the field
                    // is not in the table.
                    if (fieldname != "" && dt.Columns[fieldname] != null)
                    {
                        DataRow[] drNew = dt.Select("", sortname);
                        foreach (DataRow dr in drNew)
                        {
                            dt2.Rows.Add(dr.ItemArray);
                        }
                        // The new table is a copy, so the row handlers are attached to it again
                        // and later changes still reach the grid.
                        this.QueryReturnTable = dt2.Copy();
                        this.QueryReturnTable.RowChanged += new System.Data.DataRowChangeEventHandler(Row_Changed);
                        this.QueryReturnTable.RowDeleting += new System.Data.DataRowChangeEventHandler(Row_RowDeleting);
                    }
                }
            }
            catch (Exception me)
            {
                // Any error is only reported; the grid keeps its sorted order even if the table
                // was not rebuilt.
                MessageWindow.Show(me.Message,StaticVariable.MessageBoxTitle,MessageBoxButtons.OK,MessageBoxIcon.Hand);            
            }
        }
    }
}
