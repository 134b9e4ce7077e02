/*
 * A WinForms control that draws an image inside a border and exchanges it with callers as a base64
 * string through DataValue, as the IUserControl contract requires. Users load a picture by
 * double-clicking or with the first context-menu item, both of which reach the file dialog in
 * OnDoubleClick; the second item and ResumeDefaultValue set the image to null. OperationState,
 * together with StateAdd and StateUpdate, decides whether the control is enabled, and the
 * background colour follows that. Setting Design to true removes the context menu and blocks
 * double-click loading. FieldName, DefaultValue and the other plain properties only store their
 * values.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;

namespace ZENLEREX.Win.UserControl
{
    public class HPictureBox : Control, ZENLEREX.Win.Common.IUserControl
    {
        private int _OperationState = 0;

        private int _QueryConnectionType = 0;

        private string _FieldName = string.Empty;

        private string _DefaultValue = string.Empty;

        private string _MoveFocus = string.Empty;

        private string _ReferenceFieldName = string.Empty;

        /// <summary>
        /// 数据集操作时返回数据
        /// </summary>
        private bool _ReturnData = true;

        /// <summary>
        /// 是否修改状态
        /// </summary>
        private bool _StateUpdate = false;

        /// <summary>
        /// 是否新增状态
        /// </summary>
        private bool _StateAdd = false;

        /// <summary>
        /// 是否拷贝数据
        /// </summary>
        private bool _CopyData = true;

        private bool _Design = false;


        private Image _Image = null;

        public HPictureBox()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Both menu items share one handler, which tells them apart by their position in the menu,
        /// so the open item must stay first.
        /// </summary>
        private void InitializeComponent()
        {
            this.BackColor = Color.White;

            ContextMenu oContextMenu = new ContextMenu();

            MenuItem oMenuItemOpen = new MenuItem("打开图片", new EventHandler(MenuItem_Click));

            MenuItem oMenuItemClear = new MenuItem("清除图片", new EventHandler(MenuItem_Click));

            oContextMenu.MenuItems.AddRange(new MenuItem[] { oMenuItemOpen, oMenuItemClear  });

            this.ContextMenu = oContextMenu;
        }

        #region 新增
        [Description("复制数据"), Category("新增")]
        public bool CopyData
        {
            get
            {
                return _CopyData;
            }
            set
            {
                _CopyData = value;
            }
        }

        [Description("字段名"), Category("新增")]
        public string FieldName
        {
            get
            {
                return _FieldName;
            }
            set
            {
                _FieldName = value;
            }
        }

        [Category("新增"), Description("引用操作是对应名称字段")]
        public string ReferenceFieldName
        {
            get
            {
                return _ReferenceFieldName;
            }
            set
            {
                _ReferenceFieldName = value;
            }
        }

        [Description("数据集操作时返回数据"), Category("新增")]
        public bool ReturnData
        {
            get
            {
                return _ReturnData;
            }
            set
            {
                _ReturnData = value;
            }
        }

        [Description("新增状态"), Category("新增")]
        public bool StateAdd
        {
            get
            {
                return _StateAdd;
            }
            set
            {
                _StateAdd = value;
            }
        }

        [Category("新增"), Description("修改状态")]
        public bool StateUpdate
        {
            get
            {
                return _StateUpdate;
            }
            set
            {
                _StateUpdate = value;
            }
        }

        [Description("状态:0、无状态、1、增加 2、修改 3、浏览"), Category("新增")]
        public int OperationState
        {
            get
            {
                return _OperationState;
            }
            // The value is clamped to 0..3: 5 becomes 3 and -2 becomes 0. The enable logic is
            // skipped only when the raw value is 0. So -2 stores 0, matches no case, leaves
            // Enabled as it was, and still recolours the background.
            set
            {
                if (value < 0)
                {
                    _OperationState = 0;
                }
                if (value > 3)
                {
                    _OperationState = 3;
                }
                if (value >= 0 && value <= 3)
                {
                    _OperationState = value;
                }
                if (value != 0)
                {
                    switch (_OperationState)
                    {
                        case 1:
                            // In add state, StateAdd true disables the control; in update state,
                            // StateUpdate does the same; browse state always disables it.
                            this.Enabled = StateAdd ? false : true;
                            break;
                        case 2:
                            this.Enabled = StateUpdate ? false : true;
                            break;
                        case 3:
                            this.Enabled = false;
                            break;
                    }
                    // The background reflects the resulting Enabled: white when editable, a
                    // grey-blue when disabled.
                    if (Enabled == true)
                    {
                        BackColor = Color.White;
                    }
                    else
                    {
                        BackColor = Color.FromArgb(223, 227, 239);
                    }
                }
            }
        }

        [Category("新增"), Description("默认值")]
        public string DefaultValue
        {
            get
            {
                return _DefaultValue;
            }
            set
            {
                _DefaultValue = value;
            }
        }

        [Category("新增"), Description("查询关系类型：0、等于(=)1、大于等于(>=) 2、小于等于(>=)3、使用通配符 A*方式4、使用通配符 *A方式 5、使用通配符 *A*方式")]
        public int QueryConnectionType
        {
            get
            {
                return _QueryConnectionType;
            }
            set
            {
                _QueryConnectionType = value;
            }
        }

        [Category("新增"), Description("单击Enter键，焦点改变到某控件的Name")]
        public string MoveFocus
        {
            get
            {
                return _MoveFocus;
            }
            set
            {
                _MoveFocus = value;
            }
        }
        #endregion

        #region 设计
        [DefaultValue(false), Browsable(false), Description("设计"), Category("设计")]
        public bool Design
        {
            get
            {
                return _Design;
            }
            set
            {
                _Design = value;
                // Only true changes the menu; setting false leaves ContextMenu as it already is.
                if (value == true)
                {
                    this.ContextMenu = null;
                }
            }
        }

        #endregion

        #region 图片
        [DefaultValue(null)]
        [Browsable(true), Category("新增"), Description("图片")]
        public Image Image
        {
            get
            {
                return this._Image;
            }

            // The setter does not repaint. DataValue, the file dialog and the clear menu item call
            // Invalidate themselves after setting it.
            set
            {
                this._Image = value;
            }
        }

        #endregion

        #region ZENLEREX.Win.Common.IUserControl 成员

        [Category("新增"), Description("值")]
        public object DataValue
        {
            // The image is saved in its own RawFormat and then base64-encoded. With no image, the
            // getter returns the literal text "null", which the setter reads back as no image.
            get
            {
                if (Image != null)
                {
                    MemoryStream mstream = new MemoryStream();
                    Image.Save(mstream, Image.RawFormat);
                    byte[] tmpByte = mstream.ToArray();
                    return Convert.ToBase64String(tmpByte);
                }
                else
                {
                    return "null";
                }
            }
            set
            {
                // Null, empty and "null" all clear the image. Any other text must be valid base64
                // of an image, or Convert.FromBase64String or the Bitmap constructor throws. GDI+
                // needs the stream to stay open while the Bitmap lives, so it is not disposed
                // here.
                if (value != null && value.ToString() != string.Empty && value.ToString() != "null")
                {
                    MemoryStream mstream = new MemoryStream(Convert.FromBase64String(value.ToString()));
                    this.Image = new Bitmap(mstream);
                }
                else
                {
                    this.Image = null;
                }
                this.Invalidate();  
            }
        }

        /// <summary>
        /// The border is drawn on a rectangle one pixel smaller than the control so that its right
        /// and bottom edges stay visible. The image is stretched to fill the interior without
        /// keeping its aspect ratio. For example, a 100x50 control gives a border of 0,0,99,49 and
        /// an image area of 1,1,97,47.
        /// </summary>
        protected override void OnPaint(PaintEventArgs pe)
        {
            Color color = Color.FromArgb(125, 147, 175);
            ButtonBorderStyle style = ButtonBorderStyle.Solid;
            Rectangle rect = new Rectangle(0, 0, this.Width - 1, this.Height - 1);
            ControlPaint.DrawBorder(pe.Graphics, rect, color, style);
            if (Image != null)
            {
                Rectangle rect1 = new Rectangle(1, 1, this.Width - 3, this.Height - 3);
                pe.Graphics.DrawImage(Image, rect1);
            }
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            // The stretched image and the border depend on the size, so the whole control is
            // redrawn after a resize.
            this.Invalidate();
        }

        protected override void OnDoubleClick(EventArgs kevent)
        {
            // In design mode a double-click does nothing.
            if (!Design)
            {
                OpenFileDialog openFileDialog = new OpenFileDialog();
                openFileDialog.InitialDirectory = new DirectoryInfo(@".\").ToString();//设置对话框最初打开的目录。InitialDirectory
                openFileDialog.Filter = "图像文件 (*.BMP;*.JPG;*.GIF)|*.BMP;*.JPG;*.GIF"; //设置文件类型
                openFileDialog.FilterIndex = 2;//设置默认文件类型显示顺序
                openFileDialog.RestoreDirectory = true;//保存对话框是否记忆上次打开的目录


                if (openFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    // If the chosen file cannot be read as an image, the exception is swallowed
                    // and the previous image is kept. Image.FromFile keeps the file open for as
                    // long as the image is in use.
                    try
                    {
                        Image = System.Drawing.Image.FromFile(openFileDialog.FileName);
                        this.Invalidate();
                    }
                    catch
                    {
                    }
                }
            }
        }

        /// <summary>
        /// This clears the image without repainting. The DefaultValue string is not applied here.
        /// </summary>
        public void ResumeDefaultValue()
        {
            Image = null;
        }

        #endregion        


        /// <summary>
        /// Index 0, the open item, reuses the double-click path, which ignores its event argument,
        /// so null is passed. Any other index clears the image and repaints.
        /// </summary>
        private void MenuItem_Click(object sender, EventArgs e)
        {
            MenuItem oMenuItem = (MenuItem)sender;

            if (oMenuItem.Index == 0)
            {
                OnDoubleClick(null);
            }
            else
            {
                Image = null;
                Invalidate();
            }
        }

    }
}
