/*
 * A transparent radio button that carries its own value string and can pass focus to another
 * control named in MoveFocus. It does this when Enter is pressed, or when asked to take focus
 * while its group is disabled or hidden. The target is looked up from the topmost ancestor, and
 * the tab page holding it is brought to the front first.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using ZENLEREX.Win.Common;
using Crownwood.Magic.Controls;
using TabPage = Crownwood.Magic.Controls.TabPage;
using TabControl = Crownwood.Magic.Controls.TabControl;

namespace ZENLEREX.Win.UserControl 
{
    /// <summary>
    /// 目的：透明的RadioButton
    /// </summary>
	public class MyRadioButton :RadioButton
	{
		/// <summary> 
		/// 必需的设计器变量。
		/// </summary>
		private System.ComponentModel.Container components = null;

		#region 变量区域
		private string _value  = string.Empty;
		private string _MoveFocus = string.Empty;		
		#endregion


		public MyRadioButton()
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

		#region 代码
		private void InitializeComponent()
		{
			this.BackColor = System.Drawing.Color.Transparent;
			this.KeyPress += new KeyPressEventHandler(MyRadioButton_KeyPress);
		}

		[CategoryAttribute("新增")]
		[DescriptionAttribute("值")]
		public string value
		{
			get
			{
				return this._value;
			}

			set
			{
				this._value = value;
			}
		}

		[CategoryAttribute("新增")]
		[DescriptionAttribute("单击Enter键，焦点改变到某控件的Name")]
		public string MoveFocus
		{
			get
			{
				return this._MoveFocus;
			}
			set
			{
				this._MoveFocus = value;
			}
		}
		
		protected override void Select(bool directed, bool forward)
		{
			// The parent must be a GroupRadioButton or this cast throws. In browse state 3 the
			// button takes focus even when its group is disabled or hidden; in other states it
			// hands focus on.
			GroupRadioButton _TempGroupRadioButton = (GroupRadioButton)this.Parent;
			if (!this.Parent.Enabled || !this.Parent.Visible)
			{
				if (_TempGroupRadioButton.OperationState != 3)
				{
					this.MoveFocusOperation();
					return;
				}
			}
			this.Focus();
		}

		private void MyRadioButton_KeyPress(object sender, KeyPressEventArgs e)
		{
			// 13 is the carriage return sent by Enter. Marking the event handled stops its default
			// processing.
			if(e.KeyChar == 13)
			{
				this.MoveFocusOperation();
				e.Handled = true;
			}
		}

		private void MoveFocusOperation()
		{
			if ( this.MoveFocus.Trim() != "" )
			{
				Control _Control = CommonFunction.FindControl(this.ParentForm(this),this.MoveFocus.Trim());
				if (_Control != null)
				{
					// Tabs are switched only when the control sits directly on a TabPage; that
					// page is shown before the control is selected.
					if (typeof(TabPage)== _Control.Parent.GetType())
					{
						TabPage _TempTabPage = new TabPage();
						_TempTabPage = (TabPage)_Control.Parent;
						TabControl _TabControl = (TabControl)_TempTabPage.Parent;
						if (_TabControl.SelectedTab != _TempTabPage) 
							_TabControl.SelectedTab = _TempTabPage;
					}
					_Control.Select();
				}
			}
		}
		private System.Windows.Forms.Control ParentForm(System.Windows.Forms.Control _Control)
		{
			System.Windows.Forms.Control _TempControl;
			// Climbs at most 50 parents. A control with no parent returns itself, and deeper
			// nesting stops at the 50th ancestor.
			for(int i=0; i<50; i++)
			{
				_TempControl = _Control.Parent;
				if (_TempControl == null)
				{
					break;
				}
				_Control = _Control.Parent;
			}
			return _Control;
		} 
		#endregion


	}
}
