/*
 * Builds, saves and deletes report templates held as DataSets. CreateTemplateStructure turns a
 * group-input layout (one row per control) and a list of grid-column rows into a template: label
 * and field elements in section2 and section8, a header grid with detail, subtotal and sum grids,
 * one column row per grid, and eight section rows whose heights come from the placed elements. The
 * private Insert helpers each add one element row for it. SaveReportTemplateDataBase writes a
 * template to XML, Base64-encodes it and sends it through the shared web service. DeleteReport
 * sends a delete request the same way, and both show the service's error message on failure.
 */
using System;
using System.IO;
using System.Data;
using System.Windows.Forms;
using ZENLEREX.Win.Reporting.Basics;
using ZENLEREX.Win.Common;

namespace ZENLEREX.Win.Reporting.Design
{
	/// <summary>
	/// ReportTemplateTransact 的摘要说明。
	/// </summary>
	public class ReportTemplateTransact
	{
		/// <summary>
		/// Height subtracted from each control's top when CreateTemplateStructure gets bToolHeight
		/// true; for example, a top of 60 becomes 18 and a top of 30 is clamped to 0.
		/// </summary>
		int iToolHeight = 42;

		public ReportTemplateTransact()
		{
		}
		/// <summary>
		/// 功能：保存报表结构
		/// 参数：sGroupInputCode：分组代码，dsReportTemplate：报表结构
		/// 返回：成功否
		/// </summary>
		/// <param name="sGroupInputCode"></param>
		/// <param name="dsReportTemplate"></param>
		/// <returns></returns>
		public bool SaveReportTemplateDataBase(string sReportCode, string sGroupInputCode,DataSet dsReportTemplate, bool bNew)
		{
			// The template is written as XML into memory so it can be stored as one text value.
			MemoryStream MS = new MemoryStream();
			dsReportTemplate.WriteXml(MS);
			// ToArray returns only the written XML bytes, without the unused buffer tail.
			byte[] bReport = MS.ToArray();
			DataSet dsInParameter;
			// bNew only chooses between the insert and update operation; the rest of the request
			// is the same.
			if(bNew)
				dsInParameter = new AccessDataSet().CreatInDataSet("Report_InsertOperation");
			else
				dsInParameter = new AccessDataSet().CreatInDataSet("Report_UpdateOperation");

			
			
			// Request table with one row holding the codes and the Base64 text of the XML
			// template.
			DataTable dtTable = new DataTable("Report");
			dtTable.Columns.Add("ReportCode");
			dtTable.Columns.Add("ReportFile");
			dtTable.Columns.Add("GroupInputCode");
			
			DataRow drNew=dtTable.NewRow();
			drNew["ReportCode"] = sReportCode;
			drNew["GroupInputCode"] = sGroupInputCode;
			drNew["ReportFile"] = Convert.ToBase64String(bReport);
			dtTable.Rows.Add(drNew);

			dsInParameter.Tables.Add(dtTable);

			DataSet dsOutParameter;
			// Execute fills dsOutParameter, and on failure the first row of its Exception table
			// supplies the message to show.
			if(StaticVariable.sZENLEREXWebService.Execute(dsInParameter,out dsOutParameter)==false)
			{
				// Messages longer than 200 characters are replaced by a fixed text with a warning
				// icon; shorter ones are shown trimmed with a stop icon.
				if(dsOutParameter.Tables["Exception"].Rows[0]["Message"].ToString().Length>200)
					MessageWindow.Show("保存失败！",StaticVariable.MessageBoxTitle,MessageBoxButtons.OK,MessageBoxIcon.Warning);
				else
					MessageWindow.Show(dsOutParameter.Tables["Exception"].Rows[0]["Message"].ToString().Trim(),StaticVariable.MessageBoxTitle,MessageBoxButtons.OK,MessageBoxIcon.Stop);
				return false;
			}
			return true;
		}
		/// <summary>
		/// 功能：删除报表
		/// 参数：sReportCode：代码
		/// 返回：成功否
		/// </summary>
		/// <param name="sReportCode"></param>
		/// <returns></returns>
		public bool DeleteReport(string sReportCode)
		{
			// The delete request carries one query-condition row naming ReportCode and its value.
			DataSet dsInParameter = new AccessDataSet().CreatInDataSet("Report_DeleteOperation");
			DataTable dt=new  CreatorQueryConditionTable().Creator();
			DataRow dr=dt.NewRow();
			dr["Name"]="ReportCode";
			dr["Value"]=sReportCode;
			dt.Rows.Add(dr);
			dsInParameter.Tables.Add(dt);
			DataSet dsOutParameter;
			// Failure handling matches the save method, including the same fixed fallback text.
			if(StaticVariable.sZENLEREXWebService.Execute(dsInParameter,out dsOutParameter))
				return true;
			else
			{
				if(dsOutParameter.Tables["Exception"].Rows[0]["Message"].ToString().Length>200)
					MessageWindow.Show("保存失败！",StaticVariable.MessageBoxTitle,MessageBoxButtons.OK,MessageBoxIcon.Warning);
				else
					MessageWindow.Show(dsOutParameter.Tables["Exception"].Rows[0]["Message"].ToString().Trim(),StaticVariable.MessageBoxTitle,MessageBoxButtons.OK,MessageBoxIcon.Stop);
				return false;
			}
		}

		/// <summary>
		/// 功能：产生报表模版
		/// 参数：dtGroupInputList：分组输入项，arrGridList：表格列
		/// 返回：报表结构
		/// Data:2006-11-21
		/// </summary>
		public DataSet CreateTemplateStructure(DataTable dtGroupInputList,System.Collections.ArrayList arrGridList,
			string sPageHeaderDataSource,string sDetailsDataSource,bool bToolHeight,int iDetailsHeight,
			bool bSubtotal,bool bSumRow,string sSubtotalTitle,string sSumRowTitle,
			bool bPageNumber,string sTitle,bool bPrinteDate)
		{
			// Tracks the bottom of the section2 content, which becomes the y position of the grid
			// header.
			int iMaxy=0;	//y 坐标最大值
			int iSection4Ymax=0;	//明细部分最大高度
			int iHeight=0;//SubtotalGrid1 最大y坐标
			// Only caption labels of anchor-2 controls raise this value, and it becomes section8's
			// height.
			int iSection8Height=0;	//section8 最大高度
			TemplateStructure tstTemplate = new TemplateStructure();
			//产生报表模板
			DataSet dsReportTemplate = tstTemplate.CreateTemplateStructure();

			// TemplateStructure supplies the empty tables that every row below is added to.
			DataTable dtReportTemplate = dsReportTemplate.Tables["ReportTemplate"];
			DataTable dtSections = dsReportTemplate.Tables["Sections"];
			DataTable dtElementList = dsReportTemplate.Tables["ElementList"];
			DataTable dtGridColumnElement = dsReportTemplate.Tables["GridColumnElement"];

			DataRow drNew;

			drNew = dtReportTemplate.NewRow();
			drNew["DetailsDataSource"] = sDetailsDataSource;	//明细部分的显示方式 0：重复，1：交叉，2：独立
			drNew["Landscape"] = false;	//方向
			dtReportTemplate.Rows.Add(drNew);

			string sItemID,sItemName;
			int iConType,iDataType;
			string sFieldName,sReferenceFieldName;

			int iItemHeight,iItemWidth,iItemTop,iItemLeft,iAnchor;	//以上
			float	fFontSize;
			bool bFontBold;

			// Reused for every input row; its Text is set to the row's caption so PreferredWidth
			// gives the caption width.
			System.Windows.Forms.Label lblTest = new Label();	//用于得到文字的长度时使用
			lblTest.AutoSize = true;	//文字长度取 PreferredWidth：未显示的标签在 Mono 下 Width 不随 Text 改变

			//如果是勾选下面的选项就要许添加固定的元素
			//PageNumber
			//PrinteDate
			//标题
			iMaxy = InsertFixedElement(dtElementList,bPageNumber);
			// InsertFixedElement returns 16 even when bPageNumber is false; with no group-input
			// rows a title is added and iMaxy becomes 34 instead.
			if(dtGroupInputList.Rows.Count==0)
				iMaxy= InsertTitle(dtElementList,sTitle);
			// The print date sits at fixed coordinates and does not change iMaxy.
			if(bPrinteDate)
				InsertPrintDate(dtElementList);
			//将数据表的数据加入
			foreach(DataRow dr in dtGroupInputList.Rows)
			{
				
				// Each input row must carry the columns read below; int.Parse, float.Parse and
				// bool.Parse throw on empty or malformed values.
				sItemID = dr["ItemID"].ToString().Trim();
				sItemName = dr["ItemName"].ToString().Trim();
				lblTest.Text = sItemName;
				iConType= int.Parse(dr["ControlType"].ToString());
				// 容器、单选项、表格、按钮、线和图片不生成元素(表格另由 arrGridList 生成)
				if(iConType!=3 && iConType!=4 && iConType!=5 && iConType!=7 && iConType!=10 && iConType!=12 && iConType!=13)
					continue;
				// DataType 7 from the input is mapped to 0, then date pickers (type 13) are set to
				// 7, so an output DataType of 7 comes only from type 13.
				iDataType = int.Parse(dr["DataType"].ToString());
				if(iDataType==7)
					//分组输入没有Short类型
					iDataType = 0;
				if(iConType==13)	//日期类型转化为文本型
					iDataType=7;
				sFieldName = dr["FieldName"].ToString().Trim();
				sReferenceFieldName = dr["ReferenceFieldName"].ToString().Trim();

				iItemHeight = int.Parse(dr["ItemHeight"].ToString());	//Heigth
				iItemWidth = int.Parse(dr["ItemWidth"].ToString());		//Width
				iItemTop = int.Parse(dr["ItemTop"].ToString());			//Top
				iItemLeft = int.Parse(dr["ItemLeft"].ToString());	//Left
				iAnchor = int.Parse(dr["Anchor"].ToString());	//Anchor
				fFontSize = float.Parse(dr["FontSize"].ToString());	//FontSize
				bFontBold = bool.Parse(dr["FontBold"].ToString());	//FontBold

				if(bToolHeight)	//根据是否减去工具条高度
				{
					iItemTop = iItemTop - iToolHeight;
					if(iItemTop<0)
						iItemTop = 0;	//如果小于0就=0
				}
				// Anchor-2 controls do not count toward the header height. Example: top 60, height
				// 22, with the tool height removed gives 18 + 22 = 40, which raises iMaxy from 16
				// to 40.
				if(iAnchor != 2 && iItemTop + iItemHeight > iMaxy)	//放置在第一部分 y 坐标最大值
					iMaxy=iItemTop+iItemHeight;


						/*数据中的标准控件名称(与界面生成 CommonProcess 相同)
						 *0:TabControl,1:TabPage,2:GroupBox,3:MyInputText(带标题的输入框)
						 *4:MyCheckBox,5:MyGroupRadioButton,6:MyRadioButton,7:Label标签
						 *8:GridInput,9:Button,10:MyComboBox(带标题的下拉框),11:Line
						 *12:HNumericUpDown,13:HDateTimePicker,14:HPictureBox
						 */
					//插入基本控件

					//首先设置Lable value

					//往白纸中添加元素
					drNew = dtElementList.NewRow();
					// The element keeps the control's ItemID as its name; its caption label, if
					// any, gets the same ID with an L prefix.
					drNew["Name"] = sItemID;
					// Starts as a plain text element (type 4); bound controls and labels with a
					// reference field are switched to type 5 below.
					drNew["ElementType"] = 4;

					//首先判断是否是label contorl
					if(iConType == 7)	//lable
					{
						// A label with a reference field is bound to that field with DataType 0;
						// otherwise it shows its caption as static text.
						if(sReferenceFieldName!=string.Empty)
						{
							drNew["ElementType"] = 5;
							drNew["DataSource"] = sPageHeaderDataSource;
							drNew["FieldName"] = sReferenceFieldName;
							drNew["DataType"] = 0;
						}
						else
							drNew["Text"] = sItemName;
					}
					// Input-style controls are bound to sFieldName in the page-header data source
					// with the adjusted data type.
					switch(iConType)
					{
						case 3:	//MyInputText
						case 4:	//MyCheckBox
						case 5:	//MyGroupRadioButton
						case 10:	//MyComboBox
						case 12:	//HNumericUpDown
						case 13:	//HDateTimePicker
							drNew["ElementType"] = 5;
							drNew["DataSource"] = sPageHeaderDataSource;
							drNew["FieldName"] = sFieldName;
							drNew["DataType"] = iDataType;
							break;

						default:
							break;
					}
					drNew["TopLineStyle"] = 0;
					drNew["BottonLineStyle"] = 0;
					drNew["LeftLineStyle"] = 0;
					drNew["RightLineStyle"] = 0;

					// Anchor 2 moves the element to section8 at y 0; all others keep their
					// tool-adjusted top in section2.
					if(iAnchor != 2)
					{
						drNew["SectionName"] = "section2";
						drNew["LocationY"] = iItemTop;
					}
					else
					{
						drNew["SectionName"] = "section8";
						drNew["LocationY"] = 0;
					}

					drNew["FontSize"] = fFontSize;
					drNew["FontBold"] = bFontBold;

					drNew["SizeHeight"] = iItemHeight;


					// These controls have no caption, so they keep their own left and width, with
					// 100 used for a zero width and 10 or 3 pixels added depending on font size.
					if(iConType == 7 || iConType==12 || iConType==13)	//标签和不带标题的控件
					{
						if(iItemWidth == 0)
							iItemWidth = 100;
						drNew["LocationX"] = iItemLeft;
						if(fFontSize > 9)	//字号大，则元素长也大，防止大号字体超出边框
							drNew["SizeWidth"] = iItemWidth+10;
						else
							drNew["SizeWidth"] = iItemWidth+3;
					}
					else	//其他的只有与标签相连才行
					{
						// Captioned controls give up the caption's width. Left 10, width 200 and a
						// caption 48 wide put the value at x 63 with width 152, leaving x 10 to 63
						// for the caption label.
						drNew["LocationX"] = iItemLeft + lblTest.PreferredWidth + 5;
						drNew["SizeWidth"] = iItemWidth - lblTest.PreferredWidth ;
					}
					dtElementList.Rows.Add(drNew);


					//然后处理生成标签
					switch(iConType)
					{
							//带标题的控件另生成标题标签(Label)：
							//MyInputText：输入框，MyCheckBox：复选框
							//MyGroupRadioButton：单选组，MyComboBox：下拉框
						case 3:	//MyInputText
						case 4:	//MyCheckBox
						case 5:	//MyGroupRadioButton
						case 10:	//MyComboBox
							// An empty caption produces no label element.
							if(sItemName == string.Empty)
								break;
							drNew = dtElementList.NewRow();
							drNew["Name"] = "L" + sItemID;
							drNew["ElementType"] = 4;
							drNew["Text"] = sItemName;
							drNew["TopLineStyle"] = 0;
							drNew["BottonLineStyle"] = 0;
							drNew["LeftLineStyle"] = 0;
							drNew["RightLineStyle"] = 0;
							if(iAnchor != 2)
							{
								drNew["SectionName"] = "section2";
								drNew["LocationY"] = iItemTop;
							}
							else
							{
								drNew["SectionName"] = "section8";
								drNew["LocationY"] = 0;
								// Only anchored caption labels set section8's height; value
								// elements placed there do not change it.
								if(iItemHeight>iSection8Height)
									iSection8Height = iItemHeight;
							}
							drNew["LocationX"] = iItemLeft ;
							drNew["SizeHeight"] = iItemHeight;
							// Caption width is the measured text plus 5, matching the offset given
							// to the value element.
							drNew["SizeWidth"] = lblTest.PreferredWidth + 5;
							dtElementList.Rows.Add(drNew);
							break;
						default:
							break;
					}
				
				}


				

			//加入valuegrid
			iSection4Ymax = iMaxy;	//为grid分配空间
			System.Data.DataRow drTemp;
			int iGridCount = arrGridList.Count ;
			int iFixRows=0;
			int iFixRowHeight=0;
			// With no grid columns, no grid elements are added and section2's height is just the
			// header content plus 1.
			if(iGridCount>0)
			{
				//在set4中插入行
				iFixRows=int.Parse(((DataRow)arrGridList[0])["FixRows"].ToString());
				// FixRows and FixRowHeight are both read from the first grid row only.
				iFixRowHeight = int.Parse(((DataRow)arrGridList[0])["FixRowHeight"].ToString());
				// The header grid sits in section2 directly under the header content; the detail
				// grid is one row of iDetailsHeight at the top of section4.
				InsertGridElement(dtElementList,"Grid1","section2",iFixRows,iFixRowHeight,string.Empty,iSection4Ymax);
				InsertGridElement(dtElementList,"Grid1","section4",1,iDetailsHeight,sDetailsDataSource,0);
				if(bSubtotal)
				{
					// iHeight adds one details height for each enabled subtotal or sum grid and
					// becomes section5's height.
					iHeight=iDetailsHeight;
					InsertGridElement(dtElementList,"SubtotalGrid1","section5",1,iDetailsHeight,sDetailsDataSource,0);
				}
				if(bSumRow)
				{
					iHeight+=iDetailsHeight;
					// When both are enabled, the sum grid is placed iDetailsHeight below the
					// subtotal grid at the top of section5.
					if(bSubtotal)
						InsertGridElement(dtElementList,"SumGrid1","section5",1,iDetailsHeight,sDetailsDataSource,iDetailsHeight);
					else
						InsertGridElement(dtElementList,"SumGrid1","section5",1,iDetailsHeight,sDetailsDataSource,0);
				}

				// Section2 must also hold the header grid. For example, iMaxy 40 with 2 fixed rows
				// of 20 gives 80, and section2's edit height becomes 81.
				iSection4Ymax+=iFixRows*iFixRowHeight;
			}

			string sColumnId,sHeaderText1,sHeaderText2,sHeaderText3,sFieldsName;
			int iFieldSize,iFieldAlignment,iFieldWidth;
			bool bSubtotalField;
			//加入gridcolumn<===================================================
			for(int j=0;j<iGridCount;j++)
			{
				drTemp = (DataRow)arrGridList[j];
				sColumnId = drTemp["ColumnId"].ToString().Trim();
				sHeaderText1 = drTemp["HeaderText1"].ToString().Trim();
				sHeaderText2 = drTemp["HeaderText2"].ToString().Trim();
				sHeaderText3 = drTemp["HeaderText3"].ToString().Trim();
				sFieldsName = drTemp["FieldsName"].ToString().Trim();
				iFieldWidth = int.Parse(drTemp["ColumnWidth"].ToString());
				iFieldSize = int.Parse(drTemp["DataType"].ToString());
				// Grid data type 8 is mapped to 0 before being stored on the detail column.
				if(iFieldSize==8)
					iFieldSize = 0;
				iFieldAlignment = int.Parse(drTemp["ColumnAlignment"].ToString());
				bSubtotalField = bool.Parse(drTemp["ColumnSum"].ToString());

				// Each grid column yields a header cell in section2 with alignment 1 and a detail
				// cell in section4 bound to its field.
				drNew = dtGridColumnElement.NewRow();
				drNew["Name"] = sColumnId;
				drNew["GridName"] = "Grid1";
				drNew["SectionName"] = "section2";
				drNew["TextRow1"] = sHeaderText1;
				drNew["TextRow2"] = sHeaderText2;
				drNew["TextRow3"] = sHeaderText3;
				drNew["Width"] = iFieldWidth;
				drNew["Alignment"] = 1;	//1
				dtGridColumnElement.Rows.Add(drNew);

				//section2
				//加入到section4
				drNew = dtGridColumnElement.NewRow();
				drNew["Name"] = sColumnId;
				drNew["GridName"] = "Grid1";
				drNew["FieldName"] = sFieldsName;
				drNew["DataType"] = iFieldSize;
				drNew["SectionName"] = "section4";
				drNew["Width"] = iFieldWidth;
				//FieldAlignment
				drNew["Alignment"] = iFieldAlignment;	//FieldAlignment
				dtGridColumnElement.Rows.Add(drNew);


				//section5
				
				if(bSubtotal)	//判断小计中存在此列
				{
					// Fields set after Rows.Add still reach the table because drNew refers to the
					// row the table now holds.
					drNew = dtGridColumnElement.NewRow();
					drNew["Name"] = sColumnId;
					drNew["GridName"] = "SubtotalGrid1";
					drNew["SectionName"] = "section5";
					drNew["Width"] = iFieldWidth;
					drNew["Alignment"] = iFieldAlignment;
					dtGridColumnElement.Rows.Add(drNew);

					//0：字符，1求和,2平均值,3最大值,4最小值
					if(bSubtotalField && j!=0)		//判断此列是否是小计列
					{
						drNew["DataType"] = iFieldSize;
						drNew["FieldName"] = sFieldsName;
						drNew["FieldElementType"] = 1;
					}
					else if(j==0)
						drNew["TextRow1"] = sSubtotalTitle;

				}
				if(bSumRow)
				{
					drNew = dtGridColumnElement.NewRow();
					drNew["Name"] = sColumnId;
					drNew["GridName"] = "SumGrid1";
					drNew["SectionName"] = "section5";
					drNew["Width"] = iFieldWidth;
					drNew["Alignment"] = iFieldAlignment;
					dtGridColumnElement.Rows.Add(drNew);

					//0：字符，1求和,2平均值,3最大值,4最小值
					if(bSubtotalField && j!=0)		//判断此列是否是小计列
					{
						// Sum-row cells follow the same rule, with FieldElementType 3 and the sum
						// title in the first column.
						drNew["DataType"] = iFieldSize;
						drNew["FieldName"] = sFieldsName;
						drNew["FieldElementType"] = 3;

					}
					else if(j==0)
						drNew["TextRow1"] = sSumRowTitle;
				}
			}
			//增加段
			for(int i=1;i<9;i++)
			{
				// Creates section1 to section8 in order; section3 and section6 are created but
				// marked as not in use.
				drNew = dtSections.NewRow();
				drNew["Name"] = "section" + i.ToString();
				if(i==3 || i==6)
					drNew["Employ"] = false;
				else
					drNew["Employ"] = true;
				switch(i)
				{
					case 1:
						drNew["SectionType"] = 0;
						break;
					case 2:
						drNew["SectionType"] = 1;
						// Header height plus 1, so it covers both the header content and the grid
						// header rows.
						drNew["EditRegionHeight"] = iSection4Ymax+1;
						break;
					case 3:
						drNew["SectionType"] = 5;
						break;
					case 4:
						drNew["SectionType"] = 2;
						drNew["EditRegionHeight"] = iDetailsHeight+1;
						break;
					case 5:
						drNew["SectionType"] = 7;

						// Zero when neither subtotal nor sum rows are requested.
						drNew["EditRegionHeight"] = iHeight;
						break;
					case 6:
						drNew["SectionType"] = 6;
						break;
					case 7:
						drNew["SectionType"] = 3;
						break;
					case 8:
						drNew["SectionType"] = 4;
						// Stays 0 when no anchored captioned control exists.
						drNew["EditRegionHeight"] = iSection8Height;
						break;
				}
				dtSections.Rows.Add(drNew);
			}
			return dsReportTemplate;
		}
		/// <summary>
		/// 插入GridElement到DtElementList
		/// </summary>
		/// <param name="dtElementList"></param>
		private void InsertGridElement(System.Data.DataTable dtElementList,string sGridName,string sSectionName,int iRows,int iRowsHeight,string sDataSource,int iLocationY)
		{
			// Grid elements start at x 0; iRows and iRowsHeight set their row count and row
			// height.
			DataRow drNew = dtElementList.NewRow();
			drNew["Name"] = sGridName;
			drNew["ElementType"] = 6;
			drNew["DataSource"] = sDataSource;
			drNew["SectionName"] = sSectionName;
			drNew["LocationX"] = 0;
			drNew["LocationY"] = iLocationY;
			drNew["Rows"] = iRows;
			drNew["RowsHeight"] = iRowsHeight;
 			dtElementList.Rows.Add(drNew);
		}
		/// <summary>
		/// 加入固动的PageNumaber元素
		/// 增加框架：内定字段PageNumber
		/// </summary>
		/// <param name="dtElementList"></param>
		private int InsertFixedElement(System.Data.DataTable dtElementList,bool bPageNumber)
		{
			DataRow drNew;
			if(bPageNumber)
			{
				drNew = dtElementList.NewRow();
				drNew["Name"] = "PageNumber";
				drNew["ElementType"] = 4;
				drNew["LabelElementType"] = 1;	//页码
				drNew["Text"] = "第X页";
				drNew["TopLineStyle"] = 0;
				drNew["BottonLineStyle"] = 0;
				drNew["LeftLineStyle"] = 0;
				drNew["RightLineStyle"] = 0;
				drNew["SectionName"] = "section2";	//固动元素默认
				drNew["LocationY"] = 0;	//固动元素默认
				drNew["LocationX"] = 0;	//固动元素默认
				drNew["SizeHeight"] = 16;	//固动元素默认
				drNew["SizeWidth"] = 100;	//固动元素默认
				dtElementList.Rows.Add(drNew);
			}
			// Returns 16 in both cases, so the caller reserves room for the page-number row even
			// when none is added.
			return 16;

		}
		/// <summary>
		/// 加入固动的打印日期元素
		/// </summary>
		/// <param name="dtElementList"></param>
		private void InsertPrintDate(System.Data.DataTable dtElementList)
		{
			DataRow drNew;
			drNew = dtElementList.NewRow();
			drNew["Name"] = "PrintDate";
			drNew["ElementType"] = 4;
			drNew["LabelElementType"] = 0;	//标签
			drNew["Text"] = "打印日期";
			drNew["TopLineStyle"] = 0;
			drNew["BottonLineStyle"] = 0;
			drNew["LeftLineStyle"] = 0;
			drNew["RightLineStyle"] = 0;
			drNew["FontSize"] = 9;
			drNew["FontBold"] = false;
			// The width comes from a temporary 20-point bold label holding the same text, plus 10;
			// the label and font are disposed after measuring.
			System.Windows.Forms.Label lblTest = new Label();	//用于得到文字的长度时使用
			lblTest.AutoSize = true;
			System.Drawing.FontStyle fsStyle;fsStyle = new System.Drawing.FontStyle();fsStyle |= System.Drawing.FontStyle.Bold;
			System.Drawing.Font fFont = new System.Drawing.Font("宋体",20,fsStyle);
			lblTest.Font = fFont;
			lblTest.Text="打印日期";
			drNew["SectionName"] = "section2";	//固动元素默认
			drNew["LocationY"] = -5;	//固动元素默认
			drNew["LocationX"] = 50;	//固动元素默认
			drNew["SizeHeight"] = 24;	//固动元素默认
			drNew["SizeWidth"] = lblTest.PreferredWidth + 10;	//固动元素默认
			dtElementList.Rows.Add(drNew);
 
			lblTest.Dispose();
			fFont.Dispose();

		}
		/// <summary>
		/// 加入标题元素
		/// </summary>
		/// <param name="dtElementList"></param>
		private int InsertTitle(System.Data.DataTable dtElementList,string sTitle)
		{
			DataRow drNew;
			drNew = dtElementList.NewRow();
			drNew["Name"] = "PageNumber";
			drNew["ElementType"] = 4;	//标签
			drNew["LabelElementType"] = 0;
			drNew["Text"] = sTitle;
			drNew["TopLineStyle"] = 0;
			drNew["BottonLineStyle"] = 0;
			drNew["LeftLineStyle"] = 0;
			drNew["RightLineStyle"] = 0;
			drNew["FontSize"] = 12;
			drNew["FontBold"] = true;
			System.Windows.Forms.Label lblTest = new Label();	//用于得到文字的长度时使用
			lblTest.AutoSize = true;
			System.Drawing.FontStyle fsStyle;fsStyle = new System.Drawing.FontStyle();fsStyle |= System.Drawing.FontStyle.Bold;
			// Measured with the same 12-point bold font the element is stored with, so the width
			// fits the title text plus 10.
			System.Drawing.Font fFont = new System.Drawing.Font("宋体",12,fsStyle);
			lblTest.Font = fFont;
			lblTest.Text=sTitle;
			drNew["SectionName"] = "section2";	//固动元素默认
			drNew["LocationY"] = 12;	//固动元素默认
			drNew["LocationX"] = 100;	//固动元素默认
			drNew["SizeHeight"] = 24;	//固动元素默认
			drNew["SizeWidth"] = lblTest.PreferredWidth + 10;	//固动元素默认
			dtElementList.Rows.Add(drNew);

			lblTest.Dispose();
			fFont.Dispose();
			// The caller uses this value as the header height when the title is added.
			return 34;
		}
	}
}
