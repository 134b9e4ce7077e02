/*
 * Keeps extra settings for query grid columns, stored by string key in a Hashtable-backed index.
 * GridQueryColumnAttribute holds one column's settings, and its setters limit the numeric ones to
 * fixed ranges. Callers Add an attribute under a key, read it back through the indexer, and Clear
 * the whole set.
 */
using System.ComponentModel;
using System.Drawing.Design;

namespace ZENLEREX.Win.UserControl
{
    /// <summary>
    /// 用来保存定义列的属性
    /// </summary>
    public class GridQueryAddColmnsIndex
    {
        private System.Collections.Hashtable _AddColumnAttribut;

        public GridQueryAddColmnsIndex()
        {
            _AddColumnAttribut = new System.Collections.Hashtable();
        }


        /// <summary>
        /// A key that was never added gives null, because the Hashtable indexer returns null for
        /// missing keys.
        /// </summary>
        public GridQueryColumnAttribute this[string index]
        {
            get
            {
                if (_AddColumnAttribut == null)
                    return null;
                else
                    return (GridQueryColumnAttribute)_AddColumnAttribut[index];
            }
        }


        /// <summary>
        /// The attribute comes first and the key second. Hashtable.Add throws if the key already
        /// exists or is null, so each key can be added only once until Clear is called.
        /// </summary>
        public void Add(GridQueryColumnAttribute GriColAtt, string index)
        {
            _AddColumnAttribut.Add(index, GriColAtt);
        }

        public void Clear()
        {
            _AddColumnAttribut.Clear();
        }
    }

    /// <summary>
    /// 对列属性进行扩展
    /// </summary>
    public class GridQueryColumnAttribute
    {
        private int _DataType = 0;
        private int _DecimalLength = 2;
        private string _FieldsName = string.Empty;
        private bool _QueryColumnSubtotal = false;
        private bool _QueryColumnSum = false;
        private int _QueryColumnSort = 0;
        private int _ChartAnalyse = 0;


        public GridQueryColumnAttribute()
        {
            
        }
        [Category("新增"),Description("数据类型: 0-字符型、1-整型、2-小数型、3-日期")]
        public int DataType
        {
            get { return _DataType; }
            set 
            {
                // Values 0 to 4 are kept and anything else becomes 0, so 5 becomes 0 and 3 stays
                // 3.
                if (value > 4)
                    _DataType = 0;
                else if (value < 0)
                    _DataType = 0;
                else
                    _DataType = value;
            }
        }
        [Category("新增"),Description("小数位数,当数据类型为小数型此属性有效")]
        public int DecimalLength
        {
            get { return _DecimalLength; }
            set 
            {
                // Only 0 to 10 is kept and out-of-range values reset to 0 rather than the nearest
                // limit, so 12 gives 0, not 10.
                if(value < 0)
                    _DecimalLength = 0;
                else if (value > 10)
                    _DecimalLength = 0;
                else
                    _DecimalLength = value;
            }
        }
        [Category("新增"), Description("字段名称")]
        public string FieldsName
        {
            get { return _FieldsName; }
            set { _FieldsName = value; }
        }
        [Category("新增"), Description("查询时小计")]
        public bool QueryColumnSubtotal
        {
            get { return _QueryColumnSubtotal; }
            set { _QueryColumnSubtotal = value; }
        }
        [Category("新增"), Description("查询时合计")]
        public bool QueryColumnSum
        {
            get { return _QueryColumnSum; }
            set { _QueryColumnSum = value; }
        }
        [Category("新增"), Description("查询时排序")]
        public int QueryColumnSort
        {
            get { return _QueryColumnSort; }
            set { _QueryColumnSort = value; }
        }
        [Category("新增"), Description("启动图形分析时列行为")]
        public int ChartAnalyse
        {
            get { return _ChartAnalyse; }
            set 
            {
                // Unlike the other setters, a value outside 0 to 3 is ignored, so the previous
                // value stays.
                if (value > 3 || value < 0)
                    return;
                _ChartAnalyse = value;
            }
        }
    }
}
