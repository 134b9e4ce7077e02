/*
 * Hosts a maximized form filled by one ReportDesignRegion and passes the host program's calls
 * straight through to it. Selection, layering, alignment, insert-type changes and template import
 * and export all delegate to the region. The region's add, delete and selection-changed events are
 * raised again as this form's own events. KeyPreview lets the form see Ctrl presses before its
 * child control does, so it can toggle the region's IsCtrlKey flag. File name, group code and
 * report code are only held here for callers, while ReportTemplate is refreshed on each import and
 * export.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Resources;
using ZENLEREX.Win.Reporting.Basics;
using ZENLEREX.Win.Reporting.Basics.Sections;
using ZENLEREX.Win.Reporting.Basics.ElementList;
using System.Data;

namespace ZENLEREX.Win.Reporting.Design
{
	/// <summary>
	/// ReportDesign 的摘要说明。
	/// </summary>
	public class ReportDesign : System.Windows.Forms.Form
	{
	
		/// <summary>
		/// 增加了一个元素
		/// </summary>
		[
			Category("新增"),
			Description("新增元素时产生")
		]
		public event EventHandler AddElementEvent;
		/// <summary>
		/// 选择一个或几个元素 
		/// </summary>
		[
			Description("选定元素改变时产生"),
			Category("新增")
		]
		public event SelectElementChangedEventHandler SelectElementChanged;
		/// <summary>
		/// 删除了一个或几个元素
		/// </summary>
		[
			Category("新增"),
			Description("删除元素时产生")
		]
		public event EventHandler DeleteElementEvent;

		
		
		/// <summary>
		/// 必需的设计器变量。
		/// </summary>
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// The only child control; every design operation and the Lock property go through it.
		/// </summary>
		private ZENLEREX.Win.Reporting.Basics.ReportDesignRegion reportDesignRegion1;
		private string _FileName = string.Empty;		//读入的文件名和路径
		private string _GroupCode;
		private string _ReportCode;
		/// <summary>
		/// Last template imported or exported; InputReportTemplate and ExportReportTemplate set it,
		/// and otherwise it is null until a caller assigns it.
		/// </summary>
		private DataSet _ReportTemplate;

		public ReportDesign()
		{
			// Windows 窗体设计器支持所必需的
			InitializeComponent();
		}

		/// <summary>
		/// 清理所有正在使用的资源。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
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
      System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ReportDesign));
      this.reportDesignRegion1 = new ZENLEREX.Win.Reporting.Basics.ReportDesignRegion();
      this.SuspendLayout();
      // reportDesignRegion1
      this.reportDesignRegion1.Dock = System.Windows.Forms.DockStyle.Fill;
      this.reportDesignRegion1.dsDataSource = null;
      this.reportDesignRegion1.IsCtrlKey = false;
      this.reportDesignRegion1.Location = new System.Drawing.Point(0, 0);
      this.reportDesignRegion1.Lock = false;
      this.reportDesignRegion1.Name = "reportDesignRegion1";
      this.reportDesignRegion1.Size = new System.Drawing.Size(464, 342);
      this.reportDesignRegion1.TabIndex = 0;
      this.reportDesignRegion1.AddElementEvent += new System.EventHandler(this.reportDesignRegion1_AddElementEvent);
      this.reportDesignRegion1.DeleteElementEvent += new System.EventHandler(this.reportDesignRegion1_DeleteElementEvent);
      this.reportDesignRegion1.SelectElementChanged += new ZENLEREX.Win.Reporting.Basics.Sections.SelectElementChangedEventHandler(this.reportDesignRegion1_SelectElementChanged);
      // ReportDesign
      this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
      this.BackColor = System.Drawing.SystemColors.Control;
      this.ClientSize = new System.Drawing.Size(464, 342);
      this.Controls.Add(this.reportDesignRegion1);
      this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
      this.KeyPreview = true;
      this.Name = "ReportDesign";
      this.Text = "ReportDesign";
      this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
      this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ReportDesign_KeyDown);
      this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.ReportDesign_KeyUp);
      this.ResumeLayout(false);

    }
		#endregion


		#region 属性
		/// <summary>
		/// 功能：报表文件名称
		/// </summary>
		public string FileName
		{
			get{return _FileName;}
			set{_FileName = value;}
		}

		/// <summary>
		/// 功能：大类代码
		/// </summary>
		public string GroupCode
		{
			get{return _GroupCode;}
			set{_GroupCode = value;}
		}
		/// <summary>
		/// 功能：报表代码
		/// </summary>
		public string ReportCode
		{
			get{return _ReportCode;}
			set{_ReportCode = value;}
		}
		/// <summary>
		/// 功能：报表结构
		/// </summary>
		public DataSet ReportTemplate
		{
			get{return _ReportTemplate;}
			set{_ReportTemplate = value;}
		}

		/// <summary>
		/// 功能：报表设计锁定选中
		/// </summary>
		public bool Lock
		{
			// Lock is not stored on the form; reading or writing it goes straight to the region.
			get{return reportDesignRegion1.Lock;}
			set{reportDesignRegion1.Lock = value;}
		}
		#endregion


		/// <summary>
		/// Runs even while the child control has focus, because KeyPreview is set in
		/// InitializeComponent; only the Ctrl key itself changes the flag.
		/// </summary>
		private void ReportDesign_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if(e.KeyCode==Keys.ControlKey)
				reportDesignRegion1.IsCtrlKey = true;
		}

		/// <summary>
		/// Clears the flag set by KeyDown once Ctrl is released.
		/// </summary>
		private void ReportDesign_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if(e.KeyCode==Keys.ControlKey)
				reportDesignRegion1.IsCtrlKey = false;
		}
		
		#region 报表设计调用的函数

		/// <summary>
		/// Raises the form's event with the region's sender; the null check skips the call when
		/// nothing has subscribed.
		/// </summary>
		private void reportDesignRegion1_AddElementEvent(object sender, System.EventArgs e)
		{
			if(AddElementEvent != null)
				AddElementEvent(sender,e);
		}

		/// <summary>
		/// Passes the region's list of selected elements along unchanged.
		/// </summary>
		private void reportDesignRegion1_SelectElementChanged(ArrayList sender)
		{
			if(SelectElementChanged != null)
				SelectElementChanged(sender);
		}
		/// <summary>
		/// Unlike the other two forwarders, this one reports the form itself as the sender.
		/// </summary>
		private void reportDesignRegion1_DeleteElementEvent(object sender, System.EventArgs e)
		{
			if(DeleteElementEvent != null)
				DeleteElementEvent(this,e);
		}
		#endregion
		
		#region 程序调用
		/// <summary>
		/// 功能：取得图形元素
		/// 参数：图形元素名
		/// 返回：图形元素
		/// </summary>
		
		public object SelectElement(string sElementName)
		{
			return	reportDesignRegion1.SelectElement(sElementName);
		}
		/// <summary>
		/// 功能：选中所有的元素
		/// </summary>
		public System.Collections.ArrayList SelectAllElement()
		{
			return reportDesignRegion1.SelectAllElement();
		}
		/// <summary>
		/// 功能：前移层次
		/// </summary>
		public void FrontOperation()
		{
			reportDesignRegion1.FrontOperation();
		}
		/// <summary>
		/// 功能：后移层次
		/// </summary>
		public void BachOperation()
		{
			reportDesignRegion1.BachOperation();
		}
		/// <summary>
		/// 功能：控制选择元素编辑操作(0-宽度，1-高度，2-宽高，3-左边距，4-上边距，5-左右边距，6-上下边距)
		/// </summary>
		public void EqualOperation(int iType)
		{
			reportDesignRegion1.EqualOperation(iType);
		}
		/// <summary>
		/// 功能：导出为报表结构
		/// 参数：无
		/// 返回：报表结构，保存在数据库中
		/// </summary>
		public DataSet ExportReportTemplate()
		{
			// Keeps the exported DataSet in ReportTemplate so the property matches what is
			// returned.
			ReportTemplate = reportDesignRegion1.ExportReportTemplate();
			return ReportTemplate;
		} 
		/// <summary>
		/// 功能：将文件导入到设计区
		/// 参数：dsTemplate：报表结构，保存在数据库中
		/// </summary>
		/// <param name="dsTemplate"></param>
		/// <param name="bNew"></param>
		public void InputReportTemplate(DataSet dsTemplate,bool bNew)
		{
			// The same DataSet goes to the property, to the region's dsDataSource and to the
			// region's loader; the data source is assigned before the loading call.
			ReportTemplate = dsTemplate;

			reportDesignRegion1.dsDataSource = dsTemplate;

			reportDesignRegion1.InputReportTemplate(dsTemplate,bNew);
		}

		/// <summary>
		/// 更改创建对象类型
		/// Date：2007-2-9
		/// </summary>
		/// <param name="eInsertObjectType"></param>
		public void ChangedInsertObjectType(Element eInsertObjectType)
		{
			reportDesignRegion1.ChangedInsertObjectType(eInsertObjectType);
		}

		#endregion
	}
}
