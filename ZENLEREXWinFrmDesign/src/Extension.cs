/*
 * Adds rubber-band selection to a container control in a form designer. A left-button press on the
 * container adds four thin panels that outline a rectangle, dragging resizes them, and release
 * focuses each item whose anchor point lies strictly inside the rectangle. The result is then
 * handed to the property grid. The drag start point (iMoveX, iMoveY) and the bClick flag are set
 * by the press and read by move and release. EditPropertyGrid must be assigned before any release,
 * because the release handler writes SelectedObjects on it.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;

using ZENLEREX.Win.UserControl;
using ZENLEREX.Win.Frm;

namespace ZENLEREX.Win.Frm.Design
{
	public class Extension //扩展类
	{
		/// <summary>
		/// Edge strips of the selection rectangle, each one pixel thick; they are added to
		/// obj.Controls on each press and removed again on release.
		/// </summary>
		private Panel TopLine;
		private Panel DownLine;
		private Panel RightLine;
		private Panel LeftLine;

		private Control obj;
		/// <summary>
		/// Read with integer keys 0 to Count-1, and every value is cast to FocusOperation.
		/// </summary>
		private System.Collections.Hashtable objHashtable;
		private FrmEdit CtrlObj;
		private System.Windows.Forms.PropertyGrid _EditPropertyGrid;

		/// <summary>
		/// Instances kept only so their runtime types can be compared with obj's type in the press
		/// handler.
		/// </summary>
		private GroupRadioButton typeGroupRadioButton = new GroupRadioButton();
		private System.Windows.Forms.GroupBox typeGroupBox = new GroupBox();
	
		/// <summary>
		/// Drag start point in obj's client coordinates, recorded on press.
		/// </summary>
		private int iMoveX = 0;
		private int iMoveY = 0;

		/// <summary>
		/// True only between an accepted press and the next release; move and release do nothing
		/// while it is false.
		/// </summary>
		private bool bClick = false;

		/// <summary>
		/// The mouse handlers are attached here once per container and are never detached in this
		/// class.
		/// </summary>
		public Extension(Control InObj,FrmEdit inCtrlObj,System.Collections.Hashtable InHashtable)
		{
			obj = InObj;
			CtrlObj = inCtrlObj;
			objHashtable = InHashtable;

			TopLine = new Panel();
			DownLine = new Panel();
			RightLine = new Panel();
			LeftLine = new Panel();

			TopLine.Paint += new System.Windows.Forms.PaintEventHandler(this.Line_Paint);
			DownLine.Paint += new System.Windows.Forms.PaintEventHandler(this.Line_Paint);
			RightLine.Paint += new System.Windows.Forms.PaintEventHandler(this.Line_Paint);
			LeftLine.Paint += new System.Windows.Forms.PaintEventHandler(this.Line_Paint);

			obj.MouseDown += new System.Windows.Forms.MouseEventHandler(this.obj_MouseDown);
			obj.MouseUp += new System.Windows.Forms.MouseEventHandler(this.obj_MouseUp);
			obj.MouseMove += new System.Windows.Forms.MouseEventHandler(this.obj_MouseMove);
		}

		[Description("属性网格"),Category("新增")]
		public PropertyGrid EditPropertyGrid
		{
			set{_EditPropertyGrid = value;}
			get{return _EditPropertyGrid;}
		}

		private void Line_Paint(object sender, PaintEventArgs e)
		{
			// Fills the strip with a dot grid spaced 2 pixels apart, passing red as the colour
			// DrawGrid draws against.
			System.Drawing.Size s = new System.Drawing.Size(2,2);
			ControlPaint.DrawGrid(e.Graphics,e.ClipRectangle,s,System.Drawing.Color.Red);
		}

		private void obj_MouseDown(object sender, MouseEventArgs e)
		{
			if((int)e.Button == (int)MouseButtons.Left)
			{
				// Docked containers never start a selection.
				if(obj.Dock != DockStyle.None) 
					return;
				// For group radio buttons, group boxes and picture boxes, presses in the top 10
				// pixels are ignored; for example y=5 returns and y=12 starts a drag.
				if((obj.GetType() == typeGroupRadioButton.GetType()) || (obj.GetType() == typeGroupBox.GetType()) || (obj.GetType() == typeof(System.Windows.Forms.PictureBox)))
					if(e.Y < 10) 
						return;

				if(CtrlObj.IsCtrl == true) 
					return;

				FocusOperation objFcous;
				int i;
				// Every item loses focus first, so each drag replaces the previous selection
				// instead of adding to it.
				for(i = 0;i < objHashtable.Count;i++)
				{
					objFcous = (FocusOperation)objHashtable[i];
					objFcous.LeaveFocus();
					objFcous.IsFocus = false;

				}

				TopLine.Location = new System.Drawing.Point(e.X,e.Y);
				LeftLine.Location = new System.Drawing.Point(e.X,e.Y);
				DownLine.Location = new System.Drawing.Point(e.X,e.Y);
				RightLine.Location = new System.Drawing.Point(e.X,e.Y);

				// The strips start at zero length at the press point and grow in the move handler.
				TopLine.Width = 0;
				TopLine.Height = 1;
				DownLine.Width = 0;
				DownLine.Height = 1;
				LeftLine.Height = 0;
				LeftLine.Width = 1;
				RightLine.Height = 0;
				RightLine.Width = 1;

				iMoveX = e.X;
				iMoveY = e.Y;

				// SetChildIndex 0 moves each strip to the front of the z-order, so the outline
				// draws over the container's other children.
				obj.Controls.AddRange(new System.Windows.Forms.Control[]{LeftLine, TopLine, RightLine,DownLine});
				obj.Controls.SetChildIndex(LeftLine,0);
				obj.Controls.SetChildIndex(TopLine,0);
				obj.Controls.SetChildIndex(RightLine,0);
				obj.Controls.SetChildIndex(DownLine,0);

				bClick = true;
			}
		}

		private void obj_MouseMove(object sender, MouseEventArgs e)
		{
			if(bClick)
			{
				int i;
				// Horizontal strips start at the smaller X and get the absolute width; for
				// example, a start of 50 and a pointer at 30 give left 30 and width 20.
				if(e.X > iMoveX || e.X == iMoveX)
				{
					i = e.X - iMoveX;
					TopLine.Left = iMoveX;
					DownLine.Left = iMoveX;
				}
				else
				{
					i = iMoveX - e.X;
					TopLine.Left = e.X;
					DownLine.Left = e.X;
				}

				int j;
				if(e.Y > iMoveY || e.Y == iMoveY)
				{
					j = e.Y - iMoveY;
					LeftLine.Top = iMoveY;
					RightLine.Top = iMoveY;
				}
				else
				{
					j = iMoveY - e.Y;
					LeftLine.Top = e.Y;
					RightLine.Top = e.Y;
				}

				TopLine.Width = i;

				// The bottom and right strips follow the pointer while the top and left strips
				// stay at the start point, so dragging up or left swaps their visual sides but
				// still closes the rectangle.
				DownLine.Top = e.Y;
				DownLine.Width = i;
				LeftLine.Height = j;
				RightLine.Left = e.X;
				RightLine.Height = j;

				// The full repaint clears strips drawn at their previous positions.
				obj.Refresh();
			}
		}

		private void obj_MouseUp(object sender, MouseEventArgs e)
		{
			if(bClick)
			{
				bClick = false;

				FocusOperation objFcous;
				int iCount = objHashtable.Count;
				int i;

				// Normalised bounds work for drags in any direction; for example, from (100,80) to
				// (10,10) gives left 10, right 100, top 10, bottom 80.
				int iLeft = Math.Min(iMoveX,e.X);
				int iRight = Math.Max(iMoveX,e.X);
				int iTop = Math.Min(iMoveY,e.Y);
				int iBottom = Math.Max(iMoveY,e.Y);

				for(i = 0;i < iCount;i++)
				{
					objFcous = (FocusOperation)objHashtable[i];

					// The tests are strict, so a point lying on the border is not selected. For
					// example, within 10..100 and 10..80, (50,40) is selected but (100,40) is not.
					// An item also needs sender as its direct parent.
					if(iLeft < objFcous.objPoint.X)
						if(iRight > objFcous.objPoint.X)
							if(iTop < objFcous.objPoint.Y)
								if(iBottom > objFcous.objPoint.Y)
									if(sender.Equals(objFcous.obj.Parent))
									{
										// Newly selected items are first marked as not main.
										objFcous.IsMainFocus = false;
										objFcous.EnterFocus();
										objFcous.IsFocus = true;
									}
				}

				System.Collections.Hashtable htFocusHashtable = new System.Collections.Hashtable();
				int k = 0;
				for(i = 0;i < iCount;i++)
				{
					objFcous = (FocusOperation)objHashtable[i];
					if(objFcous.IsFocus == true)
					{
						// The first focused item in key order becomes the main focus; it leaves
						// and re-enters focus after IsMainFocus is set.
						if(k == 0)
						{
							objFcous.IsMainFocus = true;
							objFcous.LeaveFocus();
							objFcous.EnterFocus();
						}

						// Focused controls are collected in key order under keys 0..k-1, which the
						// copy loop below relies on.
						htFocusHashtable.Add(k,objFcous.obj);
						k = k + 1;
					}
				}

				int iFocusControlCount = htFocusHashtable.Count;

				// This local array hides the obj field, which is why the strips are removed
				// through this.obj.
				object [] obj = new object[iFocusControlCount];
				for(i = 0;i < iFocusControlCount;i++)
					obj[i] = htFocusHashtable[i];

				// If nothing is inside the rectangle, an empty array is assigned.
				EditPropertyGrid.SelectedObjects = obj;

				obj = null;
				htFocusHashtable = null;

				// The strips are removed so the outline disappears; the next press adds them back.
				this.obj.Controls.Remove(LeftLine);
				this.obj.Controls.Remove(TopLine);
				this.obj.Controls.Remove(RightLine);
				this.obj.Controls.Remove(DownLine);
			}
		}
	}
}
