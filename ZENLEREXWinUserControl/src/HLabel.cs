/*
 * Extends the standard WinForms label with designer-editable metadata: a field name, a reference
 * field name, a return-data flag and a default value, each stored in a private field behind a
 * plain get/set property. Text and drawing are left to the base label.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace ZENLEREX.Win.UserControl
{
    public class HLabel : System.Windows.Forms.Label
    {
        /// <summary>
        /// Created by InitializeComponent; Dispose checks it for null before releasing it.
        /// </summary>
        private System.ComponentModel.Container components = null;

        private string _DefaultValue = string.Empty;

        private string _FieldName = string.Empty;
        private string _ReferenceFieldName = string.Empty;

        /// <summary>
        /// Starts as true, unlike the string fields, which start empty.
        /// </summary>
        private bool _ReturnData = true;

        private bool _ReturnNull = false;

        public HLabel()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Frees the container only on explicit disposal, then always calls the base label's
        /// Dispose.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
        #endregion

        /// <summary>
        /// The Category attribute groups these properties under one heading in the property grid.
        /// </summary>
        [Category("新增"), Description("字段名")]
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

        [Category("新增"), Description("数据集操作时返回数据")]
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

        /// <summary>
        /// Nothing here copies this value into the label's Text.
        /// </summary>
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
    }
}
