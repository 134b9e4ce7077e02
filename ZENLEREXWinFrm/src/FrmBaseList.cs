/*
 * A base list form that puts a toolbar with print setup, print and print preview buttons above a
 * title image, which starts hidden. Toolbar clicks are matched to a button and routed to one of
 * three handlers. Setup passes only InputControlsStylesCode to PrintSetupOperation. Preview and
 * print first find the grid to output, then pass it with that code to PrintViewOperation or
 * PrintOperation. ShowPrintButton shows or hides all four toolbar items together.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using ZENLEREX.Win.UserControl;
using ZENLEREX.Win.Common;
using MagicLibrary;

namespace ZENLEREX.Win.Frm
{
	/// <summary>
	/// list frame 基类
	/// </summary>
	public	class FrmBaseList: FrmBaseInput 
	{
		#region 控件定义及初始化

		private System.Windows.Forms.Panel panel1;
		public System.Windows.Forms.ToolBar toolBarBase;
		private System.Windows.Forms.ToolBarButton PrintSetButton;
		private System.Windows.Forms.ToolBarButton PrintButton;
		private System.Windows.Forms.ToolBarButton PrintViewButton;
		private System.Windows.Forms.ToolBarButton toolBarButton;
		public System.Windows.Forms.ImageList imageListBase;
		public System.Windows.Forms.PictureBox TitleBar;
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// 构造方法
		/// </summary>
		public FrmBaseList()
		{
			InitializeComponent();
		}

		/// <summary>
		/// The components container owns imageListBase, so it is disposed only on an explicit
		/// dispose, before the base form releases its own resources.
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
		#region Designer generated code
		/// <summary>
		/// Designer support - do not modify
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FrmBaseList));
			this.panel1 = new System.Windows.Forms.Panel();
			this.toolBarBase = new System.Windows.Forms.ToolBar();
			this.PrintSetButton = new System.Windows.Forms.ToolBarButton();
			this.PrintButton = new System.Windows.Forms.ToolBarButton();
			this.PrintViewButton = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton = new System.Windows.Forms.ToolBarButton();
			this.imageListBase = new System.Windows.Forms.ImageList(this.components);
			this.TitleBar = new System.Windows.Forms.PictureBox();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// panel1
			// 
			this.panel1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panel1.BackgroundImage")));
			this.panel1.Controls.Add(this.toolBarBase);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel1.Location = new System.Drawing.Point(0, 0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(368, 42);
			this.panel1.TabIndex = 12;
			// 
			// toolBarBase
			// 
			this.toolBarBase.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.toolBarBase.Appearance = System.Windows.Forms.ToolBarAppearance.Flat;
			this.toolBarBase.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
																							this.PrintSetButton,
																							this.PrintButton,
																							this.PrintViewButton,
																							this.toolBarButton});
			this.toolBarBase.ButtonSize = new System.Drawing.Size(37, 39);
			this.toolBarBase.Divider = false;
			this.toolBarBase.Dock = System.Windows.Forms.DockStyle.None;
			this.toolBarBase.DropDownArrows = true;
			this.toolBarBase.ImageList = this.imageListBase;
			this.toolBarBase.Location = new System.Drawing.Point(10, 1);
			this.toolBarBase.Name = "toolBarBase";
			this.toolBarBase.ShowToolTips = true;
			this.toolBarBase.Size = new System.Drawing.Size(369, 43);
			this.toolBarBase.TabIndex = 13;
			this.toolBarBase.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBarBase_ButtonClick);
			// 
			// PrintSetButton
			// 
			this.PrintSetButton.ImageIndex = 1;
			this.PrintSetButton.Tag = "PrintSetButton";
			this.PrintSetButton.Text = "设置";
			this.PrintSetButton.ToolTipText = "打印设置";
			// 
			// PrintButton
			// 
			this.PrintButton.ImageIndex = 0;
			this.PrintButton.Tag = "PrintButton";
			this.PrintButton.Text = "打印";
			this.PrintButton.ToolTipText = "打印当前表格内容";
			// 
			// PrintViewButton
			// 
			this.PrintViewButton.ImageIndex = 2;
			this.PrintViewButton.Tag = "PrintViewButton";
			this.PrintViewButton.Text = "预览";
			this.PrintViewButton.ToolTipText = "打印预览";
			// 
			// toolBarButton
			// 
			this.toolBarButton.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// imageListBase
			// 
			this.imageListBase.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
			this.imageListBase.ImageSize = new System.Drawing.Size(20, 20);
			this.imageListBase.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListBase.ImageStream")));
			this.imageListBase.TransparentColor = System.Drawing.Color.FromArgb(((System.Byte)(213)), ((System.Byte)(221)), ((System.Byte)(231)));
			// 
			// TitleBar
			// 
			this.TitleBar.BackColor = System.Drawing.Color.White;
			this.TitleBar.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.TitleBar.Dock = System.Windows.Forms.DockStyle.Top;
			this.TitleBar.Image = ((System.Drawing.Image)(resources.GetObject("TitleBar.Image")));
			this.TitleBar.Location = new System.Drawing.Point(0, 42);
			this.TitleBar.Name = "TitleBar";
			this.TitleBar.Size = new System.Drawing.Size(368, 62);
			this.TitleBar.TabIndex = 14;
			this.TitleBar.TabStop = false;
			this.TitleBar.Visible = false;
			// 
			// FrmBaseList
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.ClientSize = new System.Drawing.Size(368, 273);
			this.Controls.Add(this.TitleBar);
			this.Controls.Add(this.panel1);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "FrmBaseList";
			this.Text = "FrmBaseList";
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion
		#endregion

		
		#region 属性定义

		private string _InputControlsStylesCode=string.Empty;
		private string _ReportCode=string.Empty;
		/// <summary>
		/// Starts true because the designer leaves every print button visible, so the setter only
		/// has work to do when the value actually changes.
		/// </summary>
		private bool _ShowPrintButton=true;
		private string _PrintGridName = string.Empty;

		[Category("新增"), Description("控件组外观编码"), Browsable(true)]
		public string InputControlsStylesCode
		{
			get{return _InputControlsStylesCode;}
			set{_InputControlsStylesCode=value;}
		}

		[Category("新增"), Description("启动打印按钮"), Browsable(true)]
		public bool ShowPrintButton
		{
			get{return _ShowPrintButton;}
			set{
				// The separator is toggled with the three print buttons so that hiding them leaves
				// no stray divider on the toolbar.
				if (_ShowPrintButton!=value) 
				{ 
					_ShowPrintButton=value;
					if (!value) 
					{
						this.PrintSetButton.Visible = false;
						this.PrintButton.Visible = false;
						this.PrintViewButton.Visible = false;
						this.toolBarButton.Visible = false;
					}
					else
					{
						this.PrintSetButton.Visible = true;
						this.PrintButton.Visible = true;
						this.PrintViewButton.Visible = true;
						this.toolBarButton.Visible = true;
					}
				}
			}
		}

		[Category("新增"), Description("打印Grid名称"), Browsable(true)]
		public string PrintGridName
		{
			get{return _PrintGridName;}
			set{_PrintGridName=value;}
		}

		#endregion


		#region 打印报表表操作触发

		/// <summary>
		/// Buttons are matched by reference. Any other button a derived form adds to the public
		/// toolBarBase falls through here with no action.
		/// </summary>
		private void toolBarBase_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			if (e.Button.Equals( PrintSetButton) ) 
			{
				this.PrintSetButtonOperation();
			}
			else if(e.Button.Equals(PrintViewButton))
			{
				this.PrintViewButtonOperation();
			}
			else if(e.Button.Equals(PrintButton))
			{
				this.PrintButtonOperation();
			}
		}

		//打印设置
		private void PrintSetButtonOperation() 
		{
			this.PrintSetupOperation(InputControlsStylesCode);
		}

		//打印预览
		private void PrintViewButtonOperation() 
		{
			System.Windows.Forms.Control ctl;
			// Trim makes a name of only spaces count as unset. The default search tries gridQuery1
			// first, then gridQueryPagination1, printing that control's inner Grid.
			if (PrintGridName.Trim() == string.Empty) 
			{
				ctl= CommonFunction.FindControl(this,"gridQuery1");
				if(ctl == null)
				{
					ctl= CommonFunction.FindControl(this,"gridQueryPagination1");
					ctl = ((GridQueryPagination)ctl).Grid;
				}
			}	
			else
			{
				//当有多个Grid时
				ctl= CommonFunction.FindControl(this,PrintGridName.Trim());
			}
			this.PrintViewOperation(InputControlsStylesCode, ctl);
		}


		//打印
		private void PrintButtonOperation() 
		{
			System.Windows.Forms.Control ctl;
			// Same grid lookup as the preview handler, so a change to the search order or the
			// default names must be made in both places.
			if (PrintGridName.Trim() == string.Empty) 
			{
				ctl= CommonFunction.FindControl(this,"gridQuery1");
				if(ctl == null)
				{
					ctl= CommonFunction.FindControl(this,"gridQueryPagination1");
					ctl = ((GridQueryPagination)ctl).Grid;
				}
			}	
			else
			{
				//当有多个Grid时
				ctl= CommonFunction.FindControl(this,PrintGridName.Trim());
			}
			this.PrintOperation(InputControlsStylesCode, ctl); 
		}
		#endregion 打印报表表操作触发
	}
}
