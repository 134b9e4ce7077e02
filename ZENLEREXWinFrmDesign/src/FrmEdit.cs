/*
 * Acts as the design surface for one input layout, identified by GroupInputCode. On load it
 * fetches the layout from the web service and has CommonProcess build its controls in design mode.
 * It then walks the control tree and wraps each designable control in a FocusOperation, stored in
 * htControls under consecutive integer keys. The context menu works on the first object selected
 * in the main form's property grid: edit, copy, delete, tab-page, grid and expression actions.
 * Each action opens a modal editor or sends a web-service request, then updates htControls, the
 * main form's object list and the selection. The main form's CurrentlyFrmEdit is pointed at this
 * form on load, enter and focus, and cleared on close.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;

using Crownwood.Magic.Controls;
using System.Resources;

namespace ZENLEREX.Win.Frm.Design
{
	#region CtrlsEventArgs 接口事件参数类.
    public class FrmEdit : System.Windows.Forms.Form
	{
		#region (Disposed) 对象释放处理
		#endregion
		
		#region 事件部分
		public event CopyCtrlsEventHandler CopyCtrls;
		public delegate void CopyCtrlsEventHandler(object sender,CopyCtrlsEventArgs e); 
		/// <summary>
		/// Event data carrying one selection string, set once in the constructor and exposed
		/// read-only.
		/// </summary>
		public class CopyCtrlsEventArgs:EventArgs
		{
			
			
			private string m_selection;
			public string Selection
			{
				get  
				{
					return m_selection;
				}
			}
			
			public CopyCtrlsEventArgs(string selection)
			{
				m_selection = selection;
			}
		}

		#endregion



		#region 变量和属性部分
		/// <summary>
		/// True from a Ctrl key-down until the matching key-up, or until the form loses focus
		/// (Leave clears it).
		/// </summary>
		public bool IsCtrl = false;
		/// <summary>
		/// Maps int keys to FocusOperation objects. Every loop reads htControls[i] for i from 0 to
		/// Count-1, so the keys must stay contiguous from 0; DeletehtControl shifts entries to keep
		/// them that way.
		/// </summary>
		public Hashtable htControls = new Hashtable();
		LocalOperation lo = new LocalOperation();
		/// <summary>
		/// Holds the whole data set returned when the layout was loaded, including the InputControl
		/// and InputControlList tables.
		/// </summary>
		public DataSet FormCtrls = new DataSet();
		private string _GroupInputCode = string.Empty;
		private bool _LockControl = false;

		/// <summary>
		/// Next key used while the whole tree is walked on load; single additions key by
		/// htControls.Count instead.
		/// </summary>
		private int index = 0;
		/// <summary>
		/// These instances serve mainly as type samples for exact GetType() comparisons. Several
		/// are later reassigned to the control being processed, which keeps the same runtime type.
		/// </summary>
		private UserControl.MyInputText typeMyInputText = new ZENLEREX.Win.UserControl.MyInputText();
		private ZENLEREX.Win.UserControl.GroupRadioButton typeGroupRadioButton = new ZENLEREX.Win.UserControl.GroupRadioButton();
		private ZENLEREX.Win.UserControl.MyRadioButton typeMyRadioButton = new ZENLEREX.Win.UserControl.MyRadioButton();
		private ZENLEREX.Win.UserControl.InputCheckBox typeInputCheckBox = new ZENLEREX.Win.UserControl.InputCheckBox();
		private ZENLEREX.Win.UserControl.GridInput typeGridInput = new ZENLEREX.Win.UserControl.GridInput();
		private ZENLEREX.Win.UserControl.HLabel typeLabel = new ZENLEREX.Win.UserControl.HLabel();
		private System.Windows.Forms.GroupBox typeGroupBox = new GroupBox();
		private System.Windows.Forms.Button typeButton = new ZENLEREX.Win.UserControl.XPButton();
		private System.Windows.Forms.PictureBox typePictureBox = new System.Windows.Forms.PictureBox();
		private ZENLEREX.Win.UserControl.HNumericUpDownDesign typeHNumericUpDownDesign = new ZENLEREX.Win.UserControl.HNumericUpDownDesign();

		private ZENLEREX.Win.UserControl.InputComboBoxDesign typeInputComboBoxDesign = new ZENLEREX.Win.UserControl.InputComboBoxDesign();
		private Crownwood.Magic.Controls.TabControl typeTabControl = new Crownwood.Magic.Controls.TabControl();
		private Crownwood.Magic.Controls.TabPage typeTabPage = new Crownwood.Magic.Controls.TabPage();

		#endregion

		#region 对象处理

        /// <summary>
        /// The property grid passed in here is handed to every FocusOperation and Extension created
        /// by this form. The main form supplies the shared selection, the object list and
        /// CurrentlyFrmEdit.
        /// </summary>
        public FrmEdit(FrmMain InFrmMin, PropertyGrid EditPropertyGrid)
		{
			InitializeComponent();
			this._EditPropertyGrid = EditPropertyGrid;
			this._InFrmMin = InFrmMin;
		}
		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#endregion
		


		#region 由 Windows 窗体设计器生成的代码
		private System.ComponentModel.IContainer components;
		private PropertyGrid _EditPropertyGrid;
        private FrmMain _InFrmMin;
		private ContextMenu contextMenu;
		private MenuItem GridColmenuItem;
		private MenuItem propertymenuItem;
		private MenuItem GridpropertymenuItem;
		private MenuItem PagepropertymenuItem;
		private MenuItem CopymenuItem;
		private MenuItem menuItem1;
		private MenuItem DeletemenuItem;
		private MenuItem PageCopymenuItem;
		private MenuItem PageDeletemenuItem;
		private MenuItem ExpressionmenuItem;
		private System.Windows.Forms.Panel Toolpanel;

		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FrmEdit));
			this.contextMenu = new System.Windows.Forms.ContextMenu();
			this.propertymenuItem = new System.Windows.Forms.MenuItem();
			this.PagepropertymenuItem = new System.Windows.Forms.MenuItem();
			this.GridpropertymenuItem = new System.Windows.Forms.MenuItem();
			this.GridColmenuItem = new System.Windows.Forms.MenuItem();
			this.ExpressionmenuItem = new System.Windows.Forms.MenuItem();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.CopymenuItem = new System.Windows.Forms.MenuItem();
			this.PageCopymenuItem = new System.Windows.Forms.MenuItem();
			this.DeletemenuItem = new System.Windows.Forms.MenuItem();
			this.PageDeletemenuItem = new System.Windows.Forms.MenuItem();
			this.Toolpanel = new System.Windows.Forms.Panel();
			this.SuspendLayout();
			// 
			// contextMenu
			// 
			this.contextMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						this.propertymenuItem,
																						this.PagepropertymenuItem,
																						this.GridpropertymenuItem,
																						this.GridColmenuItem,
																						this.ExpressionmenuItem,
																						this.menuItem1,
																						this.CopymenuItem,
																						this.PageCopymenuItem,
																						this.DeletemenuItem,
																						this.PageDeletemenuItem});
			this.contextMenu.Popup += new System.EventHandler(this.contextMenu_Popup);
			// 
			// propertymenuItem
			// 
			this.propertymenuItem.Index = 0;
			this.propertymenuItem.Text = "属性(&R)";
			this.propertymenuItem.Click += new System.EventHandler(this.propertymenuItem_Click);
			// 
			// PagepropertymenuItem
			// 
			this.PagepropertymenuItem.Index = 1;
			this.PagepropertymenuItem.Text = "页属性";
			this.PagepropertymenuItem.Visible = false;
			this.PagepropertymenuItem.Click += new System.EventHandler(this.PagepropertymenuItem_Click);
			// 
			// GridpropertymenuItem
			// 
			this.GridpropertymenuItem.Index = 2;
			this.GridpropertymenuItem.Text = "其他属性";
			this.GridpropertymenuItem.Visible = false;
			this.GridpropertymenuItem.Click += new System.EventHandler(this.GridpropertymenuItem_Click);
			// 
			// GridColmenuItem
			// 
			this.GridColmenuItem.Index = 3;
			this.GridColmenuItem.Text = "网格列属性";
			this.GridColmenuItem.Visible = false;
			this.GridColmenuItem.Click += new System.EventHandler(this.GridColmenuItem_Click);
			// 
			// ExpressionmenuItem
			// 
			this.ExpressionmenuItem.Index = 4;
			this.ExpressionmenuItem.Text = "表达式";
			this.ExpressionmenuItem.Visible = false;
			this.ExpressionmenuItem.Click += new System.EventHandler(this.ExpressionmenuItem_Click);
			// 
			// menuItem1
			// 
			this.menuItem1.Index = 5;
			this.menuItem1.Text = "-";
			// 
			// CopymenuItem
			// 
			this.CopymenuItem.Index = 6;
			this.CopymenuItem.Text = "复制(&Y)";
			this.CopymenuItem.Click += new System.EventHandler(this.CopymenuItem_Click);
			// 
			// PageCopymenuItem
			// 
			this.PageCopymenuItem.Index = 7;
			this.PageCopymenuItem.Text = "页复制";
			this.PageCopymenuItem.Visible = false;
			this.PageCopymenuItem.Click += new System.EventHandler(this.PageCopymenuItem_Click);
			// 
			// DeletemenuItem
			// 
			this.DeletemenuItem.Index = 8;
			this.DeletemenuItem.Text = "删除(&D)";
			this.DeletemenuItem.Click += new System.EventHandler(this.DeletemenuItem_Click);
			// 
			// PageDeletemenuItem
			// 
			this.PageDeletemenuItem.Index = 9;
			this.PageDeletemenuItem.Text = "页删除";
			this.PageDeletemenuItem.Visible = false;
			this.PageDeletemenuItem.Click += new System.EventHandler(this.PageDeletemenuItem_Click);
			// 
			// Toolpanel
			// 
			this.Toolpanel.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("Toolpanel.BackgroundImage")));
			this.Toolpanel.Dock = System.Windows.Forms.DockStyle.Top;
			this.Toolpanel.Location = new System.Drawing.Point(0, 0);
			this.Toolpanel.Name = "Toolpanel";
			this.Toolpanel.Size = new System.Drawing.Size(538, 42);
			this.Toolpanel.TabIndex = 0;
			this.Toolpanel.Visible = false;
			// 
			// FrmEdit
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.ClientSize = new System.Drawing.Size(538, 315);
			this.ContextMenu = this.contextMenu;
			this.Controls.Add(this.Toolpanel);
			this.ImeMode = System.Windows.Forms.ImeMode.On;
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FrmEdit";
			this.Text = "默认";
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FrmEdit_KeyDown);
			this.Closing += new System.ComponentModel.CancelEventHandler(this.FrmEdit_Closing);
			this.Load += new System.EventHandler(this.FrmEdit_Load);
			this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.FrmEdit_KeyUp);
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.FrmEdit_Paint);
			this.Leave += new System.EventHandler(this.FrmEdit_Leave);
			this.Enter += new System.EventHandler(this.FrmEdit_Enter);
			this.GotFocus += new System.EventHandler(this.FrmEdit_Enter);
			this.ResumeLayout(false);

		}
		/// <summary>
		/// Layout code. It is sent to the web service on load and as the GroupInputCode condition
		/// in every edit, delete and expression request.
		/// </summary>
		[CategoryAttribute("新增"),
		DescriptionAttribute("编码")]
		public string GroupInputCode
		{
			get 
			{ 
				return _GroupInputCode;
			}
			set
			{
				_GroupInputCode = value;
			}
		}
		/// <summary>
		/// Loaded from the layout's LockControl column. When true, entering a GridInput allows
		/// column resizing and dragging; when false both are turned off.
		/// </summary>
		[CategoryAttribute("新增"),
		DescriptionAttribute("锁定控件")]
		public bool LockControl
		{
			get 
			{ 
				return _LockControl;
			}
			set
			{
				_LockControl = value;
			}
		}
		#endregion


		#region (EventChange) 事件处理

		/// <summary>
		/// Builds the controls from the server first, because the walk below needs them in place.
		/// Then it registers the form itself with an Extension and registers the descendants
		/// through GetRecursiveControl.
		/// </summary>
		private void FrmEdit_Load(object sender, System.EventArgs e)
		{
			this.CommonlyInputInitialize(this.GroupInputCode,this);
			Extension extension = new Extension(this,this,htControls);
			extension.EditPropertyGrid = _EditPropertyGrid;
			// Top-level controls include Toolpanel. A plain Panel matches no branch, so it is only
			// searched for children and is never registered.
			int iCount = this.Controls.Count;
			for(int i = 0;i<iCount;i++)
			{
				GetRecursiveControl(this.Controls[i],false);
			}
			//重置当前_InFrmMin中CurrentlyFrmEdit FrmEdit指向
            _InFrmMin.CurrentlyFrmEdit = null;
            _InFrmMin.CurrentlyFrmEdit = this;
		}

		/// <summary>
		/// Shared paint handler for the form and for the TabPages, GroupBoxes and PictureBoxes
		/// found in the walk. It draws their background grid.
		/// </summary>
		private void FrmEdit_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			//绘制纯网格
			System.Drawing.Size szGrid=new System.Drawing.Size(8,8); //初始化网格的大小 
			// Red dots every 8 pixels. Only the invalidated clip rectangle is drawn, and
			// e.Graphics belongs to whichever control raised the event.
			ControlPaint.DrawGrid(e.Graphics,e.ClipRectangle,szGrid,Color.Red); 
		}

		/// <summary>
		/// Clears IsCtrl only when the released key is Ctrl itself; releasing C or another key
		/// leaves it set.
		/// </summary>
		private void FrmEdit_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if(e.KeyCode == Keys.ControlKey)
			{
				this.IsCtrl = false;
			}
		}

		/// <summary>
		/// KeyPreview is on, so this runs before any focused child control handles the key.
		/// </summary>
		private void FrmEdit_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if(e.KeyCode == Keys.ControlKey)
			{
				this.IsCtrl = true;
			}
			if((e.Modifiers == Keys.Control) && (e.KeyCode == Keys.C))
			{
				if (CopyCtrls!=null)
				{
				}
			}

		}
		#endregion

		#region (OperationMethod) 方法处理

		//递归所有控件
		private void GetRecursiveControl(System.Windows.Forms.Control obj,bool bSingular)
		{
			// Registers obj and, unless it is a leaf or bSingular is set, its descendants. Every
			// check uses an exact GetType() match except the IUserControl test, so derived types
			// fall through to later branches. bSingular=true adds one new control under key
			// htControls.Count and stops before any children. bSingular=false is the full walk on
			// load: it keys by the running index and recurses into container children.
			if (obj.GetType() == typeHNumericUpDownDesign.GetType())
			{
				FocusOperation focusOperation = new FocusOperation(obj,this,htControls);
				focusOperation.EditPropertyGrid = _EditPropertyGrid;
				// Example: with 7 entries, a singular add gets key 7, while the load walk uses
				// index 0, 1, 2 and so on in visit order.
				if (bSingular) 
				{
					htControls.Add(htControls.Count,focusOperation);
				}
				else
				{
					htControls.Add(index,focusOperation);
					index++;
				}
				
			}
			else if (obj is ZENLEREX.Win.Common.IUserControl)
			{
				// Any IUserControl whose exact type was not matched above is registered here as a
				// leaf, without recursion.
				FocusOperation focusOperation = new FocusOperation(obj,this,htControls);
				focusOperation.EditPropertyGrid = _EditPropertyGrid;
				if (bSingular) 
				{
					htControls.Add(htControls.Count,focusOperation);
				}
				else
				{
					htControls.Add(index,focusOperation);
					index++;
				}
			}
			else if (obj.GetType() == typeButton.GetType())
			{
				FocusOperation focusOperation = new FocusOperation(obj,this,htControls);
				focusOperation.EditPropertyGrid = _EditPropertyGrid;
				if (bSingular) 
				{
					htControls.Add(htControls.Count,focusOperation);
				}
				else
				{
					htControls.Add(index,focusOperation);
					index++;
				}
			}
			else
			{
				//需要递归的控件进行处理
				if (obj.GetType() == typeTabPage.GetType())
				{
					// A TabPage gets no FocusOperation. It receives an Extension and the grid
					// painting. On a singular add it stops here; during the walk it falls through
					// to the child recursion at the end.
					Extension extension = new Extension(obj,this,htControls);
					extension.EditPropertyGrid = _EditPropertyGrid;
					obj.Paint+=new PaintEventHandler(FrmEdit_Paint);
					if (bSingular) return;
				}

				if (obj.GetType() == typeMyInputText.GetType())
				{
					// The field now refers to the real control; only its type matters to later
					// comparisons.
					typeMyInputText =((ZENLEREX.Win.UserControl.MyInputText)(obj));
					// Disabling the inner label, text box and help button keeps them from taking
					// input while the layout is designed.
					typeMyInputText.label.Enabled = false;
					typeMyInputText.myTextBox1.Enabled = false;
					typeMyInputText.Help_Button.Enabled = false;
					typeMyInputText.Anchor = ((System.Windows.Forms.AnchorStyles)
						((System.Windows.Forms.AnchorStyles.Top|System.Windows.Forms.AnchorStyles.Right)));
					typeMyInputText.BackgroundImage = null;
					// Copies the parent's colour, so obj must already have a parent here.
					typeMyInputText.BackColor = typeMyInputText.Parent.BackColor;
					FocusOperation focusOperation = new FocusOperation(obj,this,htControls);
					focusOperation.EditPropertyGrid = _EditPropertyGrid;
					if (bSingular) 
					{
						htControls.Add(htControls.Count,focusOperation);
					}
					else
					{
						htControls.Add(index,focusOperation);
						index++;
					}
				}
				else if (obj.GetType() == typeInputComboBoxDesign.GetType())
				{
					typeInputComboBoxDesign =((ZENLEREX.Win.UserControl.InputComboBoxDesign)(obj));
					typeInputComboBoxDesign.Anchor = ((System.Windows.Forms.AnchorStyles)
						((System.Windows.Forms.AnchorStyles.Top|System.Windows.Forms.AnchorStyles.Right)));
					FocusOperation focusOperation = new FocusOperation(obj,this,htControls);
					focusOperation.EditPropertyGrid = _EditPropertyGrid;
					if (bSingular) 
					{
						htControls.Add(htControls.Count,focusOperation);
					}
					else
					{
						htControls.Add(index,focusOperation);
						index++;
					}
				}
				else
				{
					// After registration during the walk, a GroupRadioButton matches none of the
					// following exact types, so it reaches the final else and its children (e.g.
					// MyRadioButton items) are walked too.
					if (obj.GetType() == typeGroupRadioButton.GetType())
					{
						typeGroupRadioButton = (ZENLEREX.Win.UserControl.GroupRadioButton)obj;
						typeGroupRadioButton.BackColor = typeGroupRadioButton.Parent.BackColor;
						typeGroupRadioButton.BackgroundImage = null;
						typeGroupRadioButton.Anchor = ((System.Windows.Forms.AnchorStyles)
							((System.Windows.Forms.AnchorStyles.Top|System.Windows.Forms.AnchorStyles.Right)));
						Extension extension = new Extension(obj,this,htControls);
						extension.EditPropertyGrid = _EditPropertyGrid;
						FocusOperation focusOperation = new FocusOperation(obj,this,htControls);
						focusOperation.EditPropertyGrid = _EditPropertyGrid;
						if (bSingular) 
						{
							htControls.Add(htControls.Count,focusOperation);
							return;
						}
						else
						{
							htControls.Add(index,focusOperation);
							index++;
						}

					}
					if (obj.GetType() == typeMyRadioButton.GetType())
					{
						typeMyRadioButton = ((ZENLEREX.Win.UserControl.MyRadioButton)(obj));
						// Radio buttons are made transparent rather than copying the parent
						// colour.
						typeMyRadioButton.BackColor = System.Drawing.Color.Transparent;
						typeMyRadioButton.BackgroundImage = null;
						FocusOperation focusOperation = new FocusOperation(obj,this,htControls);
						focusOperation.EditPropertyGrid = _EditPropertyGrid;
						if (bSingular) 
						{
							htControls.Add(htControls.Count,focusOperation);
						}
						else
						{
							htControls.Add(index,focusOperation);
							index++;
						}
					}
					else if (obj.GetType() == typeLabel.GetType())
					{
						typeLabel = ((ZENLEREX.Win.UserControl.HLabel)(obj));
						typeLabel.Anchor = ((System.Windows.Forms.AnchorStyles)
							((System.Windows.Forms.AnchorStyles.Top|System.Windows.Forms.AnchorStyles.Right)));
						FocusOperation focusOperation = new FocusOperation(obj,this,htControls);
						focusOperation.EditPropertyGrid = _EditPropertyGrid;
						if (bSingular) 
						{
							htControls.Add(htControls.Count,focusOperation);
						}
						else
						{
							htControls.Add(index,focusOperation);
							index++;
						}
					}
					else if (obj.GetType() == typeInputCheckBox.GetType())
					{
						FocusOperation focusOperation = new FocusOperation(obj,this,htControls);
						typeInputCheckBox =((ZENLEREX.Win.UserControl.InputCheckBox)(obj));
						typeInputCheckBox.Anchor = ((System.Windows.Forms.AnchorStyles)
							((System.Windows.Forms.AnchorStyles.Top|System.Windows.Forms.AnchorStyles.Right)));
						focusOperation.EditPropertyGrid = _EditPropertyGrid;
						if (bSingular) 
						{
							htControls.Add(htControls.Count,focusOperation);
						}
						else
						{
							htControls.Add(index,focusOperation);
							index++;
						}
					}
					else if (obj.GetType() == typeGridInput.GetType())
					{
						FocusOperation focusOperation = new FocusOperation(obj,this,htControls);
						typeGridInput =((ZENLEREX.Win.UserControl.GridInput)(obj));
						// The grid is made read-only with resizing off. The handlers below
						// re-enable resizing and dragging per LockControl and keep any sum grid
						// aligned.
						typeGridInput.AllowEditing = false;
						typeGridInput.AllowResizing = C1.Win.C1FlexGrid.AllowResizingEnum.None;
						typeGridInput.MouseEnter +=new EventHandler(gridInput_MouseEnter);
						typeGridInput.AfterResizeColumn +=new C1.Win.C1FlexGrid.RowColEventHandler(gridInput_AfterResizeColumn);
						typeGridInput.AfterDragColumn +=new C1.Win.C1FlexGrid.DragRowColEventHandler(gridInput_AfterDragColumn);
						focusOperation.EditPropertyGrid = _EditPropertyGrid;
						if (bSingular) 
						{
							htControls.Add(htControls.Count,focusOperation);
						}
						else
						{
							htControls.Add(index,focusOperation);
							index++;
						}
					}
					else
					{
						// Containers that get their own FocusOperation. On a singular add each
						// returns after registering; during the walk each falls through to the
						// child recursion below.
						if (obj.GetType() == typeTabControl.GetType())
						{
							FocusOperation focusOperation = new FocusOperation(obj,this,htControls);
							focusOperation.EditPropertyGrid = _EditPropertyGrid;
							if (bSingular) 
							{
								htControls.Add(htControls.Count,focusOperation);
								return;
							}
							else
							{
								htControls.Add(index,focusOperation);
								index++;
							}
						}
						else if (obj.GetType() == typeGroupBox.GetType())
						{

							// A GroupBox also gets an Extension and the grid painting, like a
							// TabPage, but is registered for focus as well.
							obj.Anchor = ((System.Windows.Forms.AnchorStyles)
								((System.Windows.Forms.AnchorStyles.Top|System.Windows.Forms.AnchorStyles.Right)));
							FocusOperation focusOperation = new FocusOperation(obj,this,htControls);
							focusOperation.EditPropertyGrid = _EditPropertyGrid;
							Extension extension = new Extension(obj,this,htControls);
							extension.EditPropertyGrid = _EditPropertyGrid;
							obj.Paint+=new PaintEventHandler(FrmEdit_Paint);
							if (bSingular) 
							{
								htControls.Add(htControls.Count,focusOperation);
								return;
							}
							else
							{
								htControls.Add(index,focusOperation);
								index++;
							}
						}
						else if (obj.GetType() == typePictureBox.GetType())
						{
							FocusOperation focusOperation = new FocusOperation(obj,this,htControls);
							focusOperation.EditPropertyGrid = _EditPropertyGrid;
							Extension extension = new Extension(obj,this,htControls);
							extension.EditPropertyGrid = _EditPropertyGrid;
							obj.Paint+=new PaintEventHandler(FrmEdit_Paint);
							if (bSingular) 
							{
								htControls.Add(htControls.Count,focusOperation);
								return;
							}
							else
							{
								htControls.Add(index,focusOperation);
								index++;
							}
						}
						// Reached during the walk for TabPages, GroupRadioButtons, the three
						// containers above and any unmatched control; it visits their children in
						// Controls order.
						if (bSingular) return;
						int iCount = obj.Controls.Count;
						for(int i = 0;i<iCount;i++)
						{
							GetRecursiveControl(obj.Controls[i],false);
						}
					}
				}
			}
			
		}

		/// <summary>
		/// Re-applies the LockControl setting each time the pointer enters a grid, so a changed
		/// LockControl takes effect on the next hover.
		/// </summary>
		private void gridInput_MouseEnter(object sender, EventArgs e)
		{
			ZENLEREX.Win.UserControl.GridInput gridInput = (ZENLEREX.Win.UserControl.GridInput)sender;
			if (((bool)this.LockControl)) 
			{
				gridInput.AllowResizing = C1.Win.C1FlexGrid.AllowResizingEnum.Columns;
				gridInput.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.Columns;
			}
			else
			{
				gridInput.AllowResizing = C1.Win.C1FlexGrid.AllowResizingEnum.None;
				gridInput.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
			}
		}
		/// <summary>
		/// Keeps the sum grid's columns lined up with the main grid after a resize.
		/// </summary>
		private void gridInput_AfterResizeColumn(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
		{
			ZENLEREX.Win.UserControl.GridInput gridInput= (ZENLEREX.Win.UserControl.GridInput)sender;
			if (gridInput.ShowSumGrid && ((System.Windows.Forms.Control)gridInput).Controls.Count > 0)
			{
				// The first child control is taken to be the sum grid. Widths and visibility are
				// copied column by column, so the sum grid needs at least as many columns as the
				// main grid.
				C1.Win.C1FlexGrid.C1FlexGrid sumGrid = (C1.Win.C1FlexGrid.C1FlexGrid)((System.Windows.Forms.Control)gridInput).Controls[0];
				for (int i=0 ; i<((C1.Win.C1FlexGrid.C1FlexGridBase)gridInput).Cols.Count; i++)
				{
					sumGrid.Cols[i].Width = gridInput.Cols[i].Width;
					sumGrid.Cols[i].Visible = (bool)gridInput.Cols[i].Visible;
				}
			}
			gridInput = null;
		}
		/// <summary>
		/// Same column synchronisation as after a resize, run after a column is dragged to a new
		/// place.
		/// </summary>
		private void gridInput_AfterDragColumn(object sender, C1.Win.C1FlexGrid.DragRowColEventArgs e)
		{
			ZENLEREX.Win.UserControl.GridInput gridInput = (ZENLEREX.Win.UserControl.GridInput)sender;
			if (gridInput.ShowSumGrid && ((System.Windows.Forms.Control)gridInput).Controls.Count > 0)
			{
				C1.Win.C1FlexGrid.C1FlexGrid sumGrid = (C1.Win.C1FlexGrid.C1FlexGrid)((System.Windows.Forms.Control)gridInput).Controls[0];
				for (int i=0 ; i<((C1.Win.C1FlexGrid.C1FlexGridBase)gridInput).Cols.Count; i++)
				{
					sumGrid.Cols[i].Width = gridInput.Cols[i].Width;
					sumGrid.Cols[i].Visible = (bool)gridInput.Cols[i].Visible;
				}
			}
			gridInput = null;
		}
		/// <summary>
		/// Loads layout GroupInputCode from the web service and applies it to _form1: caption,
		/// size, LockControl, the controls themselves and, for TypeCode 1 or 3, the toolbar panel.
		/// The empty catch discards any exception, so a failure part-way leaves whatever had been
		/// applied up to that point.
		/// </summary>
		public void CommonlyInputInitialize(string GroupInputCode,System.Windows.Forms.Control _form1)
		{
			DataSet inDataSet;
			DataTable inDataTable1;
			DataRow inDataRow;
			try
			{
				//1、添加系统参数（存储过程名称、数据库连接字符串、存储过程中参数个数和对象）
				ZENLEREX.Win.Common.AccessDataSet ADS = new ZENLEREX.Win.Common.AccessDataSet();
				// Request shape: a "StylesInfo" data set plus an InParameter table with one row
				// (StylesCode = the layout code, StylesType "0", ReturnDataTableName
				// "InputControl").
				inDataSet = ADS.CreatInDataSet("StylesInfo");
				inDataTable1 = new DataTable("InParameter");
				inDataTable1.Columns.Add("StylesCode");
				inDataTable1.Columns.Add("StylesType");
				inDataTable1.Columns.Add("ReturnDataTableName");
				inDataRow = inDataTable1.NewRow();
				inDataRow["StylesCode"] = GroupInputCode;
				inDataRow["StylesType"] = "0";
				inDataRow["ReturnDataTableName"] = "InputControl";
				inDataTable1.Rows.Add(inDataRow);
				inDataSet.Tables.Add(inDataTable1);
				DataSet outDataSet = null;
				// On success the reply must hold an InputControlList table (the controls) and an
				// InputControl table (the form settings).
				if (ZENLEREX.Win.Common.StaticVariable.sZENLEREXWebService.Execute(inDataSet,out outDataSet))
				{
					DataTable dtInputControlList = outDataSet.Tables["InputControlList"];
					DataTable dtInputControl = outDataSet.Tables["InputControl"];
					// Only the first InputControl row is read. FormWidth, FormHeight, LockControl
					// and TypeCode must parse, otherwise the catch ends the method.
					_form1.Text = dtInputControl.Rows[0]["GroupInputName"].ToString().Trim();
					_form1.Width = int.Parse(dtInputControl.Rows[0]["FormWidth"].ToString());
					_form1.Height = int.Parse(dtInputControl.Rows[0]["FormHeight"].ToString());
					this.LockControl = bool.Parse(dtInputControl.Rows[0]["LockControl"].ToString());
					int groupInputType = int.Parse(dtInputControl.Rows[0]["TypeCode"].ToString());
					this.FormCtrls = outDataSet;
					CommonProcess commonProcess = new CommonProcess();
					commonProcess.GroupInputType = groupInputType;
					commonProcess.bDesign = true;
					// bDesign=true tells CommonProcess to build the controls for designing; the 0
					// and the full reply are passed through unchanged.
					commonProcess.InputControlInitialize(_form1,dtInputControlList,0,outDataSet);
					// Types 1 and 3 show the docked toolbar panel; all other types leave it hidden
					// as created.
					if (groupInputType == 1 || groupInputType == 3) this.Toolpanel.Visible = true;
				}
				else
				{
					// On failure the message comes from the first row of the reply's first table.
					ZENLEREX.Win.Common.MessageWindow.Show(outDataSet.Tables[0].Rows[0]["Message"].ToString(),"");
				}
			}
			catch
			{}
		}
		/// <summary>
		/// Prevents IsCtrl staying true when Ctrl is released while another window has focus.
		/// </summary>
		private void FrmEdit_Leave(object sender, System.EventArgs e)
		{
			this.IsCtrl = false;
		}

		/// <summary>
		/// Also wired to GotFocus, so either entering or focusing this form makes it the main
		/// form's current editor.
		/// </summary>
		private void FrmEdit_Enter(object sender, System.EventArgs e)
		{
			this._InFrmMin.CurrentlyFrmEdit = this;
		}

        /// <summary>
        /// Clears the main form's object list and property-grid selection, which refer to this
        /// form's controls, and drops the current-editor pointer.
        /// </summary>
        private void FrmEdit_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            _InFrmMin.cbObj.Items.Clear();
            _InFrmMin.propertyGrid1.SelectedObjects = null;
            _InFrmMin.CurrentlyFrmEdit = null;
        }

        #endregion

        #region (MenuClick) 菜单click

        /// <summary>
        /// Edits the selected control (state 1, no copy).
        /// </summary>
        private void propertymenuItem_Click(object sender, System.EventArgs e)
        {
            if (_InFrmMin.propertyGrid1.SelectedObjects != null)
            {
                GruopInputListEdit(1, false, _InFrmMin.propertyGrid1.SelectedObjects[0]);
            }
        }
        /// <summary>
        /// Copy runs as an add (state 0) with bCopy set, so the resulting control is registered,
        /// listed and selected like a new one.
        /// </summary>
        private void CopymenuItem_Click(object sender, System.EventArgs e)
        {
            if (_InFrmMin.propertyGrid1.SelectedObjects != null)
            {
                GruopInputListEdit(0, true, _InFrmMin.propertyGrid1.SelectedObjects[0]);
            }
        }
        #region (EventChange) 新增控件或编辑
		///<summary>
		///iOperationState 0 新增1 编辑。对现有控件操作
		///bCopy false false 控件右键编辑或菜单操作编辑  true 控件右键编辑或菜单操作复制
		///</summary>
		public void GruopInputListEdit(int iOperationState, bool bCopy, object oSelectedObject)
		{

			// Picks the editor style code from the selected control's exact type and opens
			// FrmGruopInputListEdit modally. It then re-registers and refocuses controls in
			// htControls. iOperationState 0 means add or copy and 1 means edit; any other non-zero
			// value is handled like edit here.
			FocusOperation focusOperation;
			#region 新增控件或编辑控件
			if (oSelectedObject != null)
			{
				Control cSelectedObject = (Control)oSelectedObject;
				FrmGruopInputListEdit frmGruopInputListEdit = new FrmGruopInputListEdit();
				// A type not listed below leaves InputControlsStylesCode unset on the dialog.
				if (cSelectedObject.GetType() == typeTabControl.GetType())
				{
					frmGruopInputListEdit.InputControlsStylesCode= "TabControlEdit";
				}
				else if (cSelectedObject.GetType() == typeTabPage.GetType())
				{
					frmGruopInputListEdit.InputControlsStylesCode= "TabPageEdit";
				}
				else if (cSelectedObject.GetType() == typeGroupBox.GetType())
				{
					frmGruopInputListEdit.InputControlsStylesCode= "GroupBoxEdit";
				}
				else if (cSelectedObject.GetType() == typeMyInputText.GetType())
				{
					frmGruopInputListEdit.InputControlsStylesCode= "InputTextEdit";
				}
				else if (cSelectedObject.GetType() == typeInputCheckBox.GetType())
				{
					frmGruopInputListEdit.InputControlsStylesCode= "InputCheckBoxEdit";
				}
				else if (cSelectedObject.GetType() == typeGroupRadioButton.GetType())
				{
					frmGruopInputListEdit.InputControlsStylesCode= "GroupRadioButtonEdit";
				}
				else if (cSelectedObject.GetType() == typeMyRadioButton.GetType())
				{
					frmGruopInputListEdit.InputControlsStylesCode= "RadioButtonEdit";
				}
				else if (cSelectedObject.GetType() == typeLabel.GetType())
				{
					frmGruopInputListEdit.InputControlsStylesCode= "LabelEdit";
				}
				else if (cSelectedObject.GetType() == typeGridInput.GetType())
				{
					frmGruopInputListEdit.InputControlsStylesCode= "GridInputEdit";
					// When a grid is edited, its focused entry is removed from htControls first,
					// because the grid returned by the dialog is registered again afterwards.
					if (iOperationState == 1) this.DeletehtControl();
				}
				else if(cSelectedObject.GetType() == typeButton.GetType())
				{
					frmGruopInputListEdit.InputControlsStylesCode= "ButtonEdit";
				}
				else if (cSelectedObject.GetType() == typeInputComboBoxDesign.GetType())
				{
					frmGruopInputListEdit.InputControlsStylesCode= "InputComboBoxEdit";
				}
				else if (cSelectedObject.GetType() == typeHNumericUpDownDesign.GetType())
				{
					frmGruopInputListEdit.InputControlsStylesCode= "HNumericUpDown";
				}
				else if (cSelectedObject.GetType() == typeof(ZENLEREX.Win.UserControl.HDateTimePicker))
				{
					frmGruopInputListEdit.InputControlsStylesCode= "HDateTimePicker";
				}
				else if (cSelectedObject.GetType() == typeof(ZENLEREX.Win.UserControl.HPictureBox))
				{
					frmGruopInputListEdit.InputControlsStylesCode= "HPictureBox";
				}

				//修改或复制操作需要传入对象
				if (iOperationState != 0)frmGruopInputListEdit.OperationObject = cSelectedObject;
				// The dialog finds the record by layout code plus ItemID, which is the control's
				// Name.
				DataTable QueryCondition1 = new ZENLEREX.Win.Common.CreatorQueryConditionTable().Creator();
				DataRow QueryConditionList1;
				QueryConditionList1= QueryCondition1.NewRow();
				QueryConditionList1["Name"]="GroupInputCode";
				QueryConditionList1["Value"]=this.GroupInputCode;
				QueryCondition1.Rows.Add(QueryConditionList1);
				QueryConditionList1= QueryCondition1.NewRow();
				QueryConditionList1["Name"]="ItemID";
				QueryConditionList1["Value"]=cSelectedObject.Name;
				QueryCondition1.Rows.Add(QueryConditionList1);
				frmGruopInputListEdit.QueryCondition = QueryCondition1;
				frmGruopInputListEdit.OperationState = iOperationState;
				frmGruopInputListEdit.Copy = bCopy;
				frmGruopInputListEdit.GroupInputCode = this.GroupInputCode;
				frmGruopInputListEdit.OperationForm = this;
				// Blocks until the editor closes; OperationObject is read afterwards as the
				// control it produced or edited.
				frmGruopInputListEdit.ShowDialog();
				// Adds, copies and grid edits register the resulting control as a singular add.
				// Only adds and copies also list it in the main form as "Name FullTypeName". In
				// all three cases it becomes the property-grid selection.
				if (iOperationState == 0 || ((frmGruopInputListEdit.OperationObject.GetType()).Name == "GridInput"))
				{
					if(((frmGruopInputListEdit.OperationObject) != null))
					{
						GetRecursiveControl(frmGruopInputListEdit.OperationObject,true);
						if (iOperationState == 0)
						{
							string strselectedObj = frmGruopInputListEdit.OperationObject.Name+" "+frmGruopInputListEdit.OperationObject.GetType().ToString();
							this._InFrmMin.cbObj.Items.Add(strselectedObj);
						}
						object[] oSelected =  new object[1]{frmGruopInputListEdit.OperationObject};
						this._InFrmMin.propertyGrid1.SelectedObjects = oSelected;
					}
				} 
				// For an add, copy or grid edit, the last key (the control just appended) gets
				// main focus and earlier focused entries are cleared. Example: with keys 0..5, key
				// 5 is focused and any of 0..4 still marked IsFocus have it cleared.
				int ctrlcount = htControls.Count;
				focusOperation = null;
                for (int i = 0; i < ctrlcount; i++)
				{
					focusOperation = (FocusOperation)htControls[i];
					if (iOperationState == 0 || ((frmGruopInputListEdit.OperationObject.GetType()).Name == "GridInput"))
					{
						if (i == ctrlcount - 1)
						{
							focusOperation.IsFocus = true;
							focusOperation.IsMainFocus = true;
							focusOperation.EnterFocus();
							break;
						}
						else
						{
							if(focusOperation.IsFocus)
							{
								focusOperation.IsFocus = false;
								focusOperation.IsMainFocus = false;
								focusOperation.LeaveFocus();
							}
						}
					}
					else
					{
						// For other edits, the main-focused entry is left and re-entered so its
						// focus display reflects the edited control.
						if (focusOperation.IsFocus && focusOperation.IsMainFocus)
						{
							focusOperation.LeaveFocus();
							focusOperation.EnterFocus();
							break;
						}
					}
				}
				// The dialog was shown with ShowDialog, so it is disposed explicitly here.
				frmGruopInputListEdit.Dispose();
			}
			#endregion
			return;
        }
        #endregion

        /// <summary>
        /// Shows the menu items that suit the first selected object. With nothing selected, every
        /// item is hidden.
        /// </summary>
        private void contextMenu_Popup(object sender, System.EventArgs e)
		{
            if (_InFrmMin.propertyGrid1.SelectedObjects != null && _InFrmMin.propertyGrid1.SelectedObjects.Length > 0)
            {
                this.propertymenuItem.Visible = true;
                this.CopymenuItem.Visible = true;
                this.menuItem1.Visible = true;
                this.DeletemenuItem.Visible = true;
                Control selectedObject = (Control)_InFrmMin.propertyGrid1.SelectedObjects[0];
                if (selectedObject.GetType()==typeGridInput.GetType())
                {
                    this.GridColmenuItem.Visible = true;
                    this.GridpropertymenuItem.Visible = true;
                }
                else
                {
                    this.GridColmenuItem.Visible = false;
                    this.GridpropertymenuItem.Visible = false;
                }
                if (selectedObject.GetType() == typeof(ZENLEREX.Win.UserControl.MyInputText))
                    this.ExpressionmenuItem.Visible = true;
                else
                    this.ExpressionmenuItem.Visible = false;
                if (selectedObject.GetType() == typeTabControl.GetType())
                {
                    // The type-sample field is reassigned to the selected tab control to read its
                    // page count.
                    typeTabControl = (Crownwood.Magic.Controls.TabControl)selectedObject;
                    if (typeTabControl.TabPages.Count > 0)
                    {
                        this.PagepropertymenuItem.Visible = true;
                        this.PageDeletemenuItem.Visible = true;
                        this.PageCopymenuItem.Visible = true;
                    }
                    else
                    {
                        this.PagepropertymenuItem.Visible = false;
                        this.PageDeletemenuItem.Visible = false;
                        this.PageCopymenuItem.Visible = false;
                    }
                }
                else
                {
                    this.PagepropertymenuItem.Visible = false;
                    this.PageDeletemenuItem.Visible = false;
                    this.PageCopymenuItem.Visible = false;
                }
            }
            else
            {
                // With no selection, every item including the separator is hidden.
                this.GridColmenuItem.Visible = false;
                this.GridpropertymenuItem.Visible = false;
                this.PagepropertymenuItem.Visible = false;

                this.propertymenuItem.Visible = false;
                this.CopymenuItem.Visible = false;
                this.menuItem1.Visible = false;
                this.DeletemenuItem.Visible = false;

                this.PageDeletemenuItem.Visible = false;
                this.PageCopymenuItem.Visible = false;
                this.ExpressionmenuItem.Visible = false;
            }
			
		}

		/// <summary>
		/// The local typeGridInput hides the field of the same name. The popup shows this item only
		/// when the selection is a GridInput.
		/// </summary>
		private void GridpropertymenuItem_Click(object sender, System.EventArgs e)
		{
			//编辑Grid属性
            ZENLEREX.Win.UserControl.GridInput typeGridInput = (ZENLEREX.Win.UserControl.GridInput)_InFrmMin.propertyGrid1.SelectedObjects[0];
			// A blank GridStylesCode (after trimming) gives a message instead of opening the
			// editor, because the editor is queried by that code.
			if (typeGridInput.GridStylesCode.Trim() == "")
			{
				ZENLEREX.Win.Common.MessageWindow.Show("网格GridStylesCode属性设置错误！");
			}
			else
			{
				GridEdit gridEdit = new GridEdit();
				DataTable QueryCondition1 = new ZENLEREX.Win.Common.CreatorQueryConditionTable().Creator();
				DataRow QueryConditionList1;
				QueryConditionList1= QueryCondition1.NewRow();
				QueryConditionList1["Name"]="GridCode";
				QueryConditionList1["Value"]=typeGridInput.GridStylesCode;
				QueryCondition1.Rows.Add(QueryConditionList1);
				gridEdit.QueryCondition = QueryCondition1;
				gridEdit.OperationObject = typeGridInput;
				gridEdit.OperationState = 1;
				gridEdit.ShowDialog();
				gridEdit.Dispose();
			}
		}

		/// <summary>
		/// Opens the column editor for the selected grid, passing the grid and the layout code; it
		/// also requires a non-blank GridStylesCode.
		/// </summary>
		private void GridColmenuItem_Click(object sender, System.EventArgs e)
		{
            ZENLEREX.Win.UserControl.GridInput typeGridInput = (ZENLEREX.Win.UserControl.GridInput)_InFrmMin.propertyGrid1.SelectedObjects[0];
			if (typeGridInput.GridStylesCode.Trim() == "")
			{
				ZENLEREX.Win.Common.MessageWindow.Show("网格GridStylesCode属性设置错误！");
			}
			else
			{
				FrmGridColumns gridColEdit = new FrmGridColumns();
				gridColEdit.CurrentlyGridInput = typeGridInput;
				gridColEdit.GroupInputCode = this.GroupInputCode;
				gridColEdit.ShowDialog();
			}
		}
        
        /// <summary>
        /// Edits the selected page of the selected tab control.
        /// </summary>
        private void PagepropertymenuItem_Click(object sender, System.EventArgs e)
        {
            TabPageEdit(1, false);
        }

        private void PageCopymenuItem_Click(object sender, System.EventArgs e)
        {
            TabPageEdit(0, true);
        }
        
        #region (EventChange) 

        /// <summary>
        /// Opens the TabPageEdit editor for a page of the selected TabControl; state 0 with bCopy
        /// set copies the selected page. The selection is cast only when editing or copying, and
        /// the popup offers these items only for a TabControl with pages.
        /// </summary>
        public void TabPageEdit(int iOperationState, bool bCopy)
        {
            Crownwood.Magic.Controls.TabControl typeTabControl1 = null;
            if (iOperationState != 0 || bCopy)
            {
                typeTabControl1 = (Crownwood.Magic.Controls.TabControl)_InFrmMin.propertyGrid1.SelectedObjects[0];
            }
            FrmGruopInputListEdit frmGruopInputListEdit = new FrmGruopInputListEdit();
            frmGruopInputListEdit.InputControlsStylesCode = "TabPageEdit";
            DataTable QueryCondition1 = new ZENLEREX.Win.Common.CreatorQueryConditionTable().Creator();
            DataRow QueryConditionList1;
            QueryConditionList1 = QueryCondition1.NewRow();
            QueryConditionList1["Name"] = "GroupInputCode";
            QueryConditionList1["Value"] = this.GroupInputCode;
            QueryCondition1.Rows.Add(QueryConditionList1);
            QueryConditionList1 = QueryCondition1.NewRow();
            // ItemID is the currently selected tab's Name. With no tab control or no pages, only
            // the GroupInputCode condition is sent and the extra row is left unused.
            if (typeTabControl1 != null && typeTabControl1.TabPages.Count > 0)
            {
                QueryConditionList1["Name"] = "ItemID";
                QueryConditionList1["Value"] = typeTabControl1.SelectedTab.Name;
                QueryCondition1.Rows.Add(QueryConditionList1);
            }
            frmGruopInputListEdit.QueryCondition = QueryCondition1;
            frmGruopInputListEdit.OperationState = iOperationState;
            frmGruopInputListEdit.Copy = bCopy;
            frmGruopInputListEdit.GroupInputCode = this.GroupInputCode;
            frmGruopInputListEdit.OperationForm = this;
            frmGruopInputListEdit.ShowDialog();
            // On add or copy the new page goes through the singular TabPage path (Extension and
            // grid painting, no htControls entry) and is selected in its tab control.
            if (iOperationState == 0)
            {
                if (((frmGruopInputListEdit.OperationObject) != null))
                {
                    GetRecursiveControl(frmGruopInputListEdit.OperationObject, true);
                    if (typeTabControl1 != null)
                    {
                        typeTabControl1.SelectedTab = (Crownwood.Magic.Controls.TabPage)frmGruopInputListEdit.OperationObject;
                    }
                }
            }
            frmGruopInputListEdit.Dispose();

        }
        #endregion
        #endregion

        #region 控件删除处理
        /// <summary>
        /// Deletes, after confirmation, either the selected control or the selected page of the
        /// selected tab control (bTabPage). The server record is deleted first, and the control is
        /// removed from the screen only if the request succeeds.
        /// </summary>
        private void DeleteOperation(bool bTabPage)
		{
			if (this._InFrmMin.propertyGrid1.SelectedObjects != null && 
                this._InFrmMin.propertyGrid1.SelectedObjects.Length > 0)
			{
				Control currentItem = null;
				Crownwood.Magic.Controls.TabControl typeTabControl = null;
				if (bTabPage) 
				{
                    typeTabControl = (Crownwood.Magic.Controls.TabControl)_InFrmMin.propertyGrid1.SelectedObjects[0];
					currentItem = typeTabControl.SelectedTab;
				}
				else
				{
					currentItem = (System.Windows.Forms.Control)
                    (_InFrmMin.propertyGrid1.SelectedObjects[0]);
				}
				// Cancel ends the method with nothing changed.
				System.Windows.Forms.DialogResult boxResult = ZENLEREX.Win.Common.MessageWindow.Show("您是否要删除当前"+
					currentItem.Name+"控件？",ZENLEREX.Win.Common.StaticVariable.MessageBoxTitle,
					System.Windows.Forms.MessageBoxButtons.OKCancel
					,MessageBoxIcon.Question);
				if (boxResult == System.Windows.Forms.DialogResult.Cancel) 
				{
					return;
				}
				DataSet PIDataSet;
				DataTable QueryCondition;
				// Delete request "GroupInputList_DeleteOperation" with the layout code and the
				// item's Name as conditions.
				PIDataSet = new ZENLEREX.Win.Common.AccessDataSet().CreatInDataSet("GroupInputList_DeleteOperation");
				QueryCondition = new ZENLEREX.Win.Common.CreatorQueryConditionTable().Creator();
				DataRow QueryConditionList;
				QueryConditionList= QueryCondition.NewRow();
				QueryConditionList["Name"]="GroupInputCode";
				QueryConditionList["Value"]=this.GroupInputCode;
				QueryCondition.Rows.Add(QueryConditionList);
				QueryConditionList= QueryCondition.NewRow();
				QueryConditionList["Name"]="ItemID";
				QueryConditionList["Value"]=currentItem.Name;
				QueryCondition.Rows.Add(QueryConditionList);
				PIDataSet.Tables.Add(QueryCondition);
				DataSet outPIDataSet = null;
				if (ZENLEREX.Win.Common.StaticVariable.sZENLEREXWebService.Execute(PIDataSet,out outPIDataSet))
				{
					// A deleted page is only removed from its tab control; pages have no
					// htControls or object-list entries to clear.
					if (bTabPage)
					{
						typeTabControl.TabPages.Remove((Crownwood.Magic.Controls.TabPage)currentItem);
					}
					else
					{
						DeletehtControl();
						// Must use the same "Name FullTypeName" form that GruopInputListEdit adds,
						// or the list entry is not found.
						string strselectedObj = currentItem.Name+" "+currentItem.GetType().ToString();
						this._InFrmMin.cbObj.Items.Remove(strselectedObj);
						this._InFrmMin.propertyGrid1.SelectedObjects = null;
						currentItem.Parent.Controls.Remove(currentItem);
					}
					
				}
				else
				{
					// On failure the message comes from the first row of the reply's "Exception"
					// table.
					ZENLEREX.Win.Common.MessageWindow.Show(outPIDataSet.Tables["Exception"].Rows[0]["Message"].ToString().Trim(),ZENLEREX.Win.Common.StaticVariable.MessageBoxTitle);
				}
				PIDataSet.Dispose();
			}
		}
		/// <summary>
		/// Removes the first entry that is both focused and main-focused and keeps the keys
		/// contiguous by moving later entries down one key. If no entry matches, nothing changes.
		/// </summary>
		private void DeletehtControl()
		{
			int ctrlcount = htControls.Count;
            FocusOperation focusOperation = null;
            for (int i = 0; i < ctrlcount; i++)
			{
				focusOperation = (FocusOperation)htControls[i];
				if (focusOperation.IsFocus && focusOperation.IsMainFocus)
				{
					focusOperation.LeaveFocus();
					// Example with 5 entries, focused at key 2: key 2 takes 3, key 3 takes 4, and
					// key 4 is removed, leaving keys 0..3.
					for(int j=i; j<ctrlcount-1; j++)
					{
						htControls[j] = htControls[j+1];
					}
					htControls.Remove(ctrlcount-1);
					break;
				}
			}
		}
		/// <summary>
		/// Deletes the selected control itself rather than a tab page.
		/// </summary>
		private void DeletemenuItem_Click(object sender, System.EventArgs e)
		{
			DeleteOperation(false);
		}

		private void PageDeletemenuItem_Click(object sender, System.EventArgs e)
		{
			DeleteOperation(true);
		}
		#endregion

        /// <summary>
        /// Opens the expression editor for the selected MyInputText, in edit state 1. The popup
        /// shows this item only when that type is selected, and the layout code and control name
        /// identify the record.
        /// </summary>
        private void ExpressionmenuItem_Click(object sender, EventArgs e)
        {
            ZENLEREX.Win.UserControl.MyInputText typeMyInputText = (ZENLEREX.Win.UserControl.MyInputText)_InFrmMin.propertyGrid1.SelectedObjects[0];
            FrmExpressionEdit expressionEdit = new FrmExpressionEdit();
            DataTable QueryCondition1 = new ZENLEREX.Win.Common.CreatorQueryConditionTable().Creator();
            DataRow QueryConditionList1;
            QueryConditionList1 = QueryCondition1.NewRow();
            QueryConditionList1["Name"] = "GroupInputCode";
            QueryConditionList1["Value"] = this.GroupInputCode;
            QueryCondition1.Rows.Add(QueryConditionList1);
            QueryConditionList1 = QueryCondition1.NewRow();
            QueryConditionList1["Name"] = "ItemID";
            QueryConditionList1["Value"] = typeMyInputText.Name;
            QueryCondition1.Rows.Add(QueryConditionList1);
            expressionEdit.GroupInputCode = this.GroupInputCode;
            expressionEdit.ItemID = typeMyInputText.Name;
            expressionEdit.InputControlsStylesCode = "ExpressionEdit";
            expressionEdit.QueryCondition = QueryCondition1;
            expressionEdit.OperationState = 1;
            expressionEdit.ShowDialog();
            expressionEdit.Dispose();
        }
	}
	#endregion
}
