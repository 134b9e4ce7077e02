/*
 * Holds the settings for one GridInput column: the data type code, digit counts, min/max limit
 * rules, lookup and validity-check SQL, codes and parameters, summing flags, and a store for
 * values returned by a validity check. Most properties only read and write a private field that
 * starts with a default. The setters of DataType, DecimalLength, IntLength, MaxLimit and MinLimit
 * correct out-of-range input, so a stored value always stays within its range. The Description and
 * Category attributes come from System.ComponentModel and label each property in a designer
 * property grid. The nested GroupValidityValue keeps name/value pairs in one delimited string,
 * read and written through its indexer.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using ZENLEREX.Win.Common;

namespace ZENLEREX.Win.UserControl
{
    /// <summary>
    /// GridInput列属性
    /// </summary>
    public class GridInputColumnAttribute
    {
        #region 私有成员

        /// <summary>
        /// Created in the constructor, so a new instance always has a usable store. The
        /// ValidityValue setter can still replace it later.
        /// </summary>
        private GroupValidityValue _ValidityValue;        //检查时临时保存数据的集合(如检查是否有效返回数据集，用于保存返回的数据)
        /// <summary>
        /// Not created by the constructor, so it stays null until a caller assigns a
        /// ConsultQueryParameter. Code reading ConsultParameter must allow for null.
        /// </summary>
        private ConsultQueryParameter _ConsultParameter;        //参照查询参数的集合
        /// <summary>
        /// Like _ConsultParameter, this starts null and is only set through ValidityCheckParameter.
        /// </summary>
        private ConsultQueryParameter _ValidityCheckParameter;        //参照有效性判断参数的集合
        private string _ExpressionCode = string.Empty;        //表达式编码
        private bool _ShowIsNull = false;                //是否启用比较Null
        private int _DataType = 0;                //数据类型       0-字符型  1-整型  2-小数型  3-日期   4-布尔   5-字符型(不包含双字节字符)
        private bool _ShowSum = false;                //是否启用合计
        private bool _ShowSumOperation = false;                //是否启用合计运算
        private bool _IdColumn = false;                //是否为ID列
        private int _DecimalLength = 2;                //小数位数,当数据类型为小数型此属性有效
        private int _IntLength = 7;                    //整数位数,当数据类型为小数型此属性有效
        private int _InputLength = 0;                    //当数据类型为字符型时此属性有效(设置要输入长度,默认为不限制长度)
        private bool _Positive = true;                    //正负
        private string _FieldsName = string.Empty;                //字段名称
        private string _ConsultSql = string.Empty;
        private string _ConsultCode = string.Empty;        //参照编码
        private string _ValidityCheckSql = string.Empty;
        private string _ValidityCheckCode = string.Empty;        //有效性判断编码
        private string _InputColumnId = string.Empty;
        private int _DataType1 = 0;
        private string _ColumnDatasourceObject = string.Empty;//列数据来源对象名称
        private bool _Edit = false;                    //编辑
        private bool _ReturnNull = false;                //是否输出null
        private string _ReferenceFieldName = string.Empty;        //引用操作是对应名称字段
        private bool _ReturnData = true;                //数据集操作时是否返回数据
        private bool _CopyData = true;
        private bool _ReturnClientData = false;
        private int _MaxLimit = 0;                    //最大值限制类型     （0-无限制  1-小于  2-小于等于）
        private int _MinLimit = 0;                    //最小值限制类型    （0-无限制  1-小于  2-大于等于）
        private decimal _MaxValue = 0;                    //限制最大值
        private decimal _MinValue = 0;                    //限制最小值
        private bool _RepeatValidity = false;                //重复有效性判断
        private bool _Format = false;//千分符

        #endregion

        #region 构造方法
        /// <summary>
        /// 构造方法
        /// </summary>
        public GridInputColumnAttribute()
        {
            // Building the store here lets callers use ValidityValue["key"] on a fresh instance
            // without a null check.
            _ValidityValue = new GroupValidityValue();
        }
        #endregion

        #region 公有属性

        /// <summary>
        /// 表达式编码
        /// </summary>
        [Description("表达式编码"), Category("新增")]
        public string ExpressionCode
        {
            get
            {
                return _ExpressionCode;
            }
            set
            {
                _ExpressionCode = value;
            }
        }


        /// <summary>
        /// 参照Sql
        /// </summary>
        [Description("参照Sql"), Category("新增")]
        public string ConsultSql
        {
            get
            {
                return _ConsultSql;
            }
            set
            {
                _ConsultSql = value;
            }
        }


        /// <summary>
        /// 有效性判断Sql
        /// </summary>
        [Description("有效性判断Sql"), Category("新增")]
        public string ValidityCheckSql
        {
            get
            {
                return _ValidityCheckSql;
            }
            set
            {
                _ValidityCheckSql = value;
            }
        }
        /// <summary>
        /// 复制数据
        /// </summary>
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
        /// <summary>
        /// 参照查询条件
        /// </summary>
        [Description("参照查询条件"), Category("新增")]
        public ConsultQueryParameter ConsultParameter
        {
            // Returns null until a value has been assigned, because the constructor leaves this
            // field unset.
            get
            {
                return _ConsultParameter;
            }
            set
            {
                _ConsultParameter = value;
            }
        }

        /// <summary>
        /// 有效性判断条件
        /// </summary>
        [Description("有效性判断条件"), Category("新增")]
        public ConsultQueryParameter ValidityCheckParameter
        {
            get
            {
                return _ValidityCheckParameter;
            }
            set
            {
                _ValidityCheckParameter = value;
            }
        }

        /// <summary>
        /// ID列
        /// </summary>
        [Description("ID列"), Category("新增")]
        public bool IdColumn
        {
            get
            {
                return _IdColumn;
            }
            set
            {
                _IdColumn = value;
            }
        }

        /// <summary>
        /// 输入相关网格列ID(索引列)
        /// </summary>
        [Description("输入相关网格列ID(索引列)"), Category("新增")]
        public string InputColumnId
        {
            get
            {
                return _InputColumnId;
            }
            set
            {
                _InputColumnId = value;
            }
        }
        /// <summary>
        /// 数据来源对象名称)
        /// </summary>
        [Description("数据来源对象名称)"), Category("新增")]
        public string ColumnDatasourceObject
        {
            get
            {
                return _ColumnDatasourceObject;
            }
            set
            {
                _ColumnDatasourceObject = value;
            }
        }
        /// <summary>
        /// 没有内容时返回null
        /// </summary>
        [Description("没有内容时返回null"), Category("新增")]
        public bool ReturnNull
        {
            get
            {
                return _ReturnNull;
            }
            set
            {
                _ReturnNull = value;
            }
        }

        /// <summary>
        /// 初始化时返回数据
        /// </summary>
        [Description("初始化时返回数据"), Category("新增")]
        public bool ReturnClientData
        {
            get
            {
                return _ReturnClientData;
            }
            set
            {
                _ReturnClientData = value;
            }
        }
        /// <summary>
        /// 是否启用比较Null
        /// </summary>
        [Description("是否启用比较Null"), Category("新增")]
        public bool ShowIsNull
        {
            get
            {
                return _ShowIsNull;
            }
            set
            {
                _ShowIsNull = value;
            }
        }
        /// <summary>
        /// 数据类型       0-字符型  1-整型  2-小数型  3-日期   4-布尔   5-字符型(不包含双字节字符)
        /// </summary>
        [Description("数据类型: 0-字符型、1-整型、2-小数型、3-日期、4-布尔、5-字符型(不包含双字节字符)"), Category("新增")]
        public int DataType
        {
            get
            {
                return _DataType;
            }
            set
            {
                // Any value outside 0 through 6 falls back to 0 and is not clamped to the nearest
                // bound. Setting 7 gives 0, setting -1 gives 0, and setting 6 keeps 6.
                if (value > 6) _DataType = 0;
                else if (value < 0) _DataType = 0;
                else _DataType = value;
            }
        }
        /// <summary>
        /// 数据类型)
        /// </summary>
        [Description("数据类型)"), Category("新增")]
        public int DataType1
        {
            get
            {
                return _DataType1;
            }
            set
            {
                _DataType1 = value;
            }
        }
        /// <summary>
        /// 千分符
        /// </summary>
        [Description("千分符"), Category("新增")]
        public bool Format
        {
            get { return _Format; }
            set { _Format = value; }
        }
        /// <summary>
        /// 是否启用合计
        /// </summary>
        [Description("是否启用合计"), Category("新增")]
        public bool ShowSum
        {
            get
            {
                return _ShowSum;
            }
            set
            {
                _ShowSum = value;
            }
        }
        /// <summary>
        /// 是否启用合计运算
        /// </summary>
        [Description("是否启用合计运算"), Category("新增")]
        public bool ShowSumOperation
        {
            get
            {
                return _ShowSumOperation;
            }
            set
            {
                _ShowSumOperation = value;
            }
        }
        /// <summary>
        /// 输入长度
        /// </summary>
        [Description("输入长度"), Category("新增")]
        public int InputLength
        {
            get
            {
                return _InputLength;
            }
            set
            {
                _InputLength = value;
            }
        }
        /// <summary>
        /// 小数位数,当数据类型为小数型此属性有效
        /// </summary>
        [Description("小数位数,当数据类型为小数型此属性有效"), Category("新增")]
        public int DecimalLength
        {
            get
            {
                return _DecimalLength;
            }
            set
            {
                // Values outside 0 through 10 reset to 0 and are not clamped. Setting 12 stores 0,
                // not 10, and setting -3 also stores 0.
                if (value < 0) _DecimalLength = 0;
                else if (value > 10) _DecimalLength = 0;
                else _DecimalLength = value;
            }
        }
        /// <summary>
        /// 整数位数,当数据类型为小数型此属性有效
        /// </summary>
        [Description("整数位数,当数据类型为小数型此属性有效"), Category("新增")]
        public int IntLength
        {
            get
            {
                return _IntLength;
            }
            set
            {
                // Values outside 1 through 15 reset to 1, the lowest allowed count. Setting 20
                // stores 1, not 15, and setting 0 stores 1.
                if (value < 1) _IntLength = 1;
                else if (value > 15) _IntLength = 1;
                else _IntLength = value;
            }
        }
        /// <summary>
        /// 正负
        /// </summary>
        [Description("正负"), Category("新增")]
        public bool Positive
        {
            get
            {
                return _Positive;
            }
            set
            {
                _Positive = value;
            }
        }
        /// <summary>
        /// 编辑
        /// </summary>
        [Description("编辑"), Category("新增")]
        public bool Edit
        {
            get
            {
                return _Edit;
            }
            set
            {
                _Edit = value;
            }
        }
        /// <summary>
        /// 最大值限制类型     （0-无限制  1-小于  2-小于等于）
        /// </summary>
        [Description("最大值限制类型（0-无限制 1-小于 2-小于等于）"), Category("新增")]
        public int MaxLimit
        {
            get
            {
                return _MaxLimit;
            }
            set
            {
                // This setter clamps to the nearest bound, unlike the digit-count setters, which
                // reset. Setting 5 stores 2, setting -4 stores 0, and setting 1 stays 1.
                if (value < 0) _MaxLimit = 0;
                else if (value > 2) _MaxLimit = 2;
                else _MaxLimit = value;
            }
        }
        /// <summary>
        /// 限制最大值
        /// </summary>
        [Description("限制最大值"), Category("新增")]
        public decimal MaxValue
        {
            get
            {
                return _MaxValue;
            }
            set
            {
                // Any decimal is accepted. Nothing here compares MaxValue with MinValue or checks
                // MaxLimit, so a caller can set a maximum below the minimum.
                _MaxValue = value;
            }
        }

        /// <summary>
        /// 最小值限制类型    （0-无限制  1-小于  2-大于等于）
        /// </summary>
        [Description("最小值限制类型（0-无限制 1-小于 2-大于等于）"), Category("新增")]
        public int MinLimit
        {
            get
            {
                return _MinLimit;
            }
            set
            {
                // Clamps the same way as MaxLimit: values below 0 become 0 and values above 2
                // become 2. Setting 9 stores 2.
                if (value < 0) _MinLimit = 0;
                else if (value > 2) _MinLimit = 2;
                else _MinLimit = value;
            }
        }

        /// <summary>
        /// 限制最小值
        /// </summary>
        [Description("限制最小值"), Category("新增")]
        public decimal MinValue
        {
            get
            {
                return _MinValue;
            }
            set
            {
                _MinValue = value;
            }
        }

        /// <summary>
        /// 字段名称
        /// </summary>
        [Description("字段名称"), Category("新增")]
        public string FieldsName
        {
            get
            {
                return _FieldsName;
            }
            set
            {
                _FieldsName = value;
            }
        }
        /// <summary>
        /// 引用操作是对应名称字段
        /// </summary>
        [Description("引用操作是对应名称字段"), Category("新增")]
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
        /// <summary>
        /// 数据集操作时返回数据
        /// </summary>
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



        /// <summary>
        /// 参照编码
        /// </summary>
        [Description("参照编码"), Category("新增")]
        public string ConsultCode
        {
            get
            {
                return _ConsultCode;
            }
            set
            {
                _ConsultCode = value;
            }
        }

        /// <summary>
        /// 有效性判断编码
        /// </summary>
        [Description("有效性判断编码"), Category("新增")]
        public string ValidityCheckCode
        {
            get
            {
                return _ValidityCheckCode;
            }
            set
            {
                _ValidityCheckCode = value;
            }
        }
        /// <summary>
        /// 重复有效性判断
        /// </summary>
        [Description("重复有效性判断"), Category("新增")]
        public bool RepeatValidity
        {
            get
            {
                return _RepeatValidity;
            }
            set
            {
                _RepeatValidity = value;
            }
        }

        /// <summary>
        /// 当前值是否有效性
        /// </summary>
        [Description("当前值是否有效性"), Category("新增")]
        public GroupValidityValue ValidityValue
        {
            get
            {
                return _ValidityValue;
            }
            // Assigning a new GroupValidityValue replaces the whole store, so every pair written
            // through the old instance is no longer reachable from this column.
            set
            {
                _ValidityValue = value;
            }
        }
        #endregion

        #region 嵌套类
        /// <summary>
        /// 当输入类型有效性判断登记时，用来保存类型有效的该行的数据
        /// </summary>
        public class GroupValidityValue
        {
            /// <summary>
            /// All pairs live in this one string, in the form "key=value;" repeated. It starts
            /// empty, which GetNameValue treats as holding no pairs.
            /// </summary>
            private string StrName = string.Empty;
            public GroupValidityValue()
            {
            }

            /// <summary>
            /// 有效性数据
            /// </summary>
            /// <param name="sRow">行</param>
            /// <returns>sValue</returns>
            public string this[string sRow]
            {
                get
                {
                    // GetNameValue returns "" both when the key is absent and when it is blank, so
                    // a caller cannot tell a missing key from an empty value.
                    string sValue = GetNameValue(sRow, StrName);
                    // A stored value that is the literal text "Empty" reads back as string.Empty.
                    // Any other stored value is returned as it is.
                    if (sValue == "Empty") sValue = string.Empty;
                    return sValue;
                }
                set
                {
                    // Writing through the indexer goes through Add, so the same syntax inserts a
                    // new key or overwrites an existing one.
                    Add(sRow, value);
                }
            }

            private void Add(string sRow, string sValue)
            {
                // Only the key is trimmed here. The indexer getter passes its key untrimmed, so "
                // A" finds the stored "A" only when written, not when read.
                sRow = sRow.Trim();
                // '=' and ';' are the delimiters inside StrName, so they are stripped from the
                // value to keep the pairs parseable. For example, "a=b;c" is stored as "abc". A
                // null value throws here, because Replace is called on it.
                sValue = sValue.Replace("=", "");
                sValue = sValue.Replace(";", "");
                // The current value for the key decides between appending a new pair and rewriting
                // an existing one.
                string NameValue = GetNameValue(sRow, StrName);
                // When the lookup gives "", the pair is appended. Otherwise ";" is put in front so
                // that the first pair also matches the ";key=old;" pattern, the replacement is
                // made, and Substring(1) drops that added ";". For example, "A=1;B=2;" with A set
                // to 3 becomes ";A=1;B=2;", then ";A=3;B=2;", then "A=3;B=2;". A key whose stored
                // value is blank also gives "", so it takes the append branch and gets a second
                // entry.
                if (NameValue == "") StrName = StrName + sRow + "=" + sValue + ";";
                else StrName = (";" + StrName).Replace(";" + sRow + "=" + NameValue + ";", ";" + sRow + "=" + sValue + ";").Substring(1);
            }

            /// <summary>
            /// Scans StrName piece by piece and returns the value of the first piece whose key
            /// matches. It returns "" when nothing matches, so "" means either absent or blank.
            /// </summary>
            private string GetNameValue(string sName, string str)
            {
                // A blank key can never match a stored pair, so the scan is skipped.
                if (sName.Trim() == "") return "";
                // An empty store has no pairs, so there is nothing to search.
                if (str.Trim() == "") return "";
                // The trailing ";" after the last pair yields an empty final piece. Splitting that
                // piece on '=' gives a single empty key, which never equals a non-blank name, so
                // VH[1] is not read for it.
                foreach (string SplitStr in str.Split(';'))
                {
                    string[] VH = SplitStr.Split('=');
                    // The comparison is exact and case-sensitive, and the first match wins. For
                    // example, on "A=1;a=2;" a lookup of "a" returns "2" and a lookup of "A"
                    // returns "1".
                    if (sName == VH[0]) return VH[1];
                }
                return "";
            }
        }
        #endregion
    }

}
