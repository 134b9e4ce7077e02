/*
 * A date picker dialog. A caller can set SelectionDate, show the form, then read SelectionOk after
 * it closes to learn whether the user confirmed, and only then use SelectionDate. Only the OK
 * button or Enter on the calendar sets the flag before closing, so cancelling or closing the
 * window leaves it false.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace ZENLEREX.Win.Consult
{
	/// <summary>
	/// DateForm 的摘要说明。
	/// </summary>
	public class DateForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.MonthCalendar monthCalendar1;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Set true only by OK or Enter and never reset, so reusing one instance keeps an earlier
		/// confirmation.
		/// </summary>
		private bool _SelectionOk=false;
		private ZENLEREX.Win.UserControl.XPButton OkButton;
		private ZENLEREX.Win.UserControl.XPButton bclose;

		public DateForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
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

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(DateForm));
            this.monthCalendar1 = new System.Windows.Forms.MonthCalendar();
            this.OkButton = new ZENLEREX.Win.UserControl.XPButton();
            this.bclose = new ZENLEREX.Win.UserControl.XPButton();
            this.SuspendLayout();
            // 
            // monthCalendar1
            // 
            this.monthCalendar1.Location = new System.Drawing.Point(0, -1);
            this.monthCalendar1.MaxSelectionCount = 1;
            this.monthCalendar1.Name = "monthCalendar1";
            this.monthCalendar1.TabIndex = 0;
            this.monthCalendar1.TitleBackColor = System.Drawing.SystemColors.Desktop;
            this.monthCalendar1.TodayDate = new System.DateTime(2002, 10, 22, 0, 0, 0, 0);
            this.monthCalendar1.TrailingForeColor = System.Drawing.SystemColors.InactiveCaption;
            this.monthCalendar1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.monthCalendar1_KeyDown);
            // 
            // OkButton
            // 
            this.OkButton.BtnShape = ZENLEREX.Win.UserControl.emunType.BtnShape.Rectangle;
            this.OkButton.BtnStyle = ZENLEREX.Win.UserControl.emunType.XPStyle.Default;
            this.OkButton.Location = new System.Drawing.Point(104, 152);
            this.OkButton.Name = "OkButton";
            this.OkButton.OperationState = 0;
            this.OkButton.Size = new System.Drawing.Size(77, 22);
            this.OkButton.StateAdd = false;
            this.OkButton.StateBrowse = false;
            this.OkButton.StateUpdate = false;
            this.OkButton.TabIndex = 19;
            this.OkButton.Text = "确定(&O)";
            this.OkButton.Click += new System.EventHandler(this.OkButton_Click);
            // 
            // bclose
            // 
            this.bclose.BtnShape = ZENLEREX.Win.UserControl.emunType.BtnShape.Rectangle;
            this.bclose.BtnStyle = ZENLEREX.Win.UserControl.emunType.XPStyle.Default;
            this.bclose.Location = new System.Drawing.Point(187, 152);
            this.bclose.Name = "bclose";
            this.bclose.OperationState = 0;
            this.bclose.Size = new System.Drawing.Size(77, 22);
            this.bclose.StateAdd = false;
            this.bclose.StateBrowse = false;
            this.bclose.StateUpdate = false;
            this.bclose.TabIndex = 20;
            this.bclose.Text = "取消(&C)";
            this.bclose.Click += new System.EventHandler(this.button2_Click);
            // 
            // DateForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
            this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(234)), ((System.Byte)(236)), ((System.Byte)(243)));
            this.ClientSize = new System.Drawing.Size(269, 180);
            this.Controls.Add(this.bclose);
            this.Controls.Add(this.OkButton);
            this.Controls.Add(this.monthCalendar1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DateForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "日期";
            this.Load += new System.EventHandler(this.DateForm_Load);
            this.ResumeLayout(false);

		}
		#endregion

		[Category("新增"),Description("当前日期")]
		public DateTime SelectionDate
		{
			// MaxSelectionCount is 1, so SelectionEnd is the single picked day.
			get{ return monthCalendar1.SelectionEnd;}
			set { monthCalendar1.SelectionEnd = value;}
		}
		[Description("是否确定"), Category("新增")]
		public bool SelectionOk
		{
			get{ return _SelectionOk;}
		}
		private void DateForm_Load(object sender, System.EventArgs e)
		{
			// Replaces the fixed designer-time today date with the current clock.
			monthCalendar1.TodayDate=DateTime.Now;
		}

		private void OkButton_Click(object sender, System.EventArgs e)
		{
			_SelectionOk=true;
			this.Close();
		}
		private void monthCalendar1_KeyDown(object sender, KeyEventArgs e)
		{
			if(e.KeyCode==Keys.Enter)
			{
				_SelectionOk=true;
				this.Close();
			}
		}

		private void button2_Click(object sender, System.EventArgs e)
		{
			// Closes without setting the flag, so SelectionOk stays false.
			this.Close();
		}
	}
}
