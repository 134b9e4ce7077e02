/*
 * Lets the user type text to jump to a matching row in a C1FlexGrid, and press F3 to find the next
 * match further down. The Load handler hooks the inner text box's TextChanged and KeyDown events.
 * Both handlers pick either the single column name or the column list, depending on IsMultiQuery,
 * and pass it to MultiQuickFindOperation. TextChanged always searches from the top. A hit saves
 * the matched row and the upper-cased text, and F3 only resumes, one row below that row, while the
 * box still holds that same text. QuickGrid, the column settings and QueryType must be set before
 * typing, since a null grid makes both handlers do nothing.
 */
using System;
using C1.Win.C1FlexGrid;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using ZENLEREX.Win.Common;

namespace ZENLEREX.Win.UserControl
{
    /// <summary>
    /// Match modes used by MultiQuickFindOperation, numbered 0 to 3 in declaration order.
    /// </summary>
    public enum QueryType
    {
        StartsWith = 0,
        IndexOf,
        LastIndexOf,
        EndsWith
    }

    /// <summary>
    /// 根据输入的文字快速定位
    /// </summary>
    public class QuickLocateMyInputText : ZENLEREX.Win.UserControl.MyInputText
    {
        /// <summary>
        /// 快速定位的单据
        /// </summary>
        private C1FlexGrid _QuickGrid = null;
        /// <summary>
        /// 查询列是否为多列
        /// </summary>
        private bool _IsMultiQuery = false;
        /// <summary>
        /// 单列查询列名
        /// </summary>
        private string _QueryColName = string.Empty;
        /// <summary>
        /// 查询列的序号 从0开始
        /// </summary>
        private int _QueryColIndex = 0;
        /// <summary>
        /// 查询列名列表
        /// </summary>
        private string[] _QueryColNames = null;
        /// <summary>
        /// 查询行
        /// </summary>
        private int _iQueryRow = -1;
        /// <summary>
        /// 查询内容
        /// </summary>
        private string _sQueryText = string.Empty;
        /// <summary>
        /// 查询类型
        /// </summary>
        private QueryType _QueryType = QueryType.EndsWith;

        /// <summary>
        /// 查询类型
        /// </summary>
        public QueryType QueryType
        {
            // The default is EndsWith, from the backing field.
            get { return _QueryType; }
            set { _QueryType = value; }
        }

        /// <summary>
        /// 查询列序号
        /// </summary>
        public int QueryColIndex
        {
            // This is not the searched column: after a match it becomes the grid's current column
            // (default 0).
            set
            {
                _QueryColIndex = value;
            }
        }

        /// <summary>
        /// 查询列名 针对单列
        /// </summary>
        public string QueryColName
        {
            get { return _QueryColName; }
            set { _QueryColName = value; }
        }

        /// <summary>
        /// 查询列名 针对多列
        /// </summary>
        public string[] QueryColNames
        {
            // Only read when IsMultiQuery is true; null or empty makes the handlers return early.
            set
            {
                _QueryColNames = value;
            }
        }

        /// <summary>
        /// 查询列是否为多列
        /// </summary>
        public bool IsMultiQuery
        {
            // Decides whether the handlers search QueryColNames (true) or only QueryColName
            // (false).
            get { return _IsMultiQuery; }
            set { _IsMultiQuery = value; }
        }

        /// <summary>
        /// 定位单据
        /// </summary>
        public C1FlexGrid QuickGrid
        {
            // Write-only; while it is null, typing and F3 are ignored.
            set
            {
                _QuickGrid = value;
            }
        }

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// The search handlers are attached in the Load handler, not here, so no searching happens
        /// before Load.
        /// </summary>
        public QuickLocateMyInputText()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components is never assigned in InitializeComponent, so this branch only runs if
            // something else fills it.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.myTextBox1.BorderColor = System.Drawing.Color.FromArgb(((System.Byte)(127)), ((System.Byte)(147)), ((System.Byte)(175)));
            // 
            // myTextBox1
            // 
            this.myTextBox1.Name = "myTextBox1";
            this.myTextBox1.Size = new System.Drawing.Size(100, 22);
            // 
            // label
            // 
            this.label.Name = "label";
            this.BorderColor = System.Drawing.Color.FromArgb(((System.Byte)(127)), ((System.Byte)(147)), ((System.Byte)(175)));
            this.HelpButton = false;
            this.HelpButtonEnabled = false;
            this.Name = "QuickLocateMyInputText";
            this.Load += new System.EventHandler(this.QuickLocateMyInputText_Load);

        }
        #endregion

        /// <summary>
        /// 多列快速定位
        /// </summary>
        /// <param name="iQueryStartIndex">定位开始行</param>
        /// <param name="iColNameIndex">定位列</param>
        /// <param name="sColNames">查询的列名</param>
        private void MultiQuickFindOperation(int iQueryStartIndex ,int iColNameIndex, string[] sColNames)
        {
            // Both this text and each cell's text are trimmed and upper-cased, so case and
            // surrounding spaces do not affect a match. An empty box matches the first row that
            // has a non-null cell in the searched columns.
            string sQueryText = this.Text.ToString().Trim().ToUpper();//要定位的关键字

            bool bIsFind = false;//是否找到

            //行数
            int iRowCount = _QuickGrid.Rows.Count;

            //起始行小于非固定行则以非固定行开始
            if (iQueryStartIndex < _QuickGrid.Rows.Fixed) 
                iQueryStartIndex = _QuickGrid.Rows.Fixed;

            // A grid with only fixed rows is skipped. The start row is clamped first, so with one
            // fixed row a start of 0 becomes 1.
            if (iRowCount > _QuickGrid.Rows.Fixed)
            {
                // Rows are scanned downward with no wrap-around. If nothing more matches, the
                // selection and the saved row stay as they were, so F3 keeps trying from the same
                // place.
                for (int i = iQueryStartIndex; i <= iRowCount - 1; i++)
                {
                    // Within a row, columns are tried in array order, and the first matching
                    // column ends the whole search.
                    foreach (string sColName in sColNames)
                    {
                        // Empty (null) cells never match and are skipped.
                        if (_QuickGrid[i, sColName] != null)
                        {
                            string sGridText = (_QuickGrid[i, sColName]).ToString().Trim().ToUpper();//单据内容

                            switch(_QueryType)
                            {
                                // Every mode accepts a match on either the cell text itself or the
                                // result of CommonFunction.GetFirstLetter for that text.
                                case QueryType.StartsWith:
                                    bIsFind = sGridText.StartsWith(sQueryText)
                                              || CommonFunction.GetFirstLetter(sGridText).StartsWith(sQueryText);
                                    break;
                                case QueryType.IndexOf:
                                    bIsFind = sGridText.IndexOf(sQueryText) != -1
                                              || CommonFunction.GetFirstLetter(sGridText).IndexOf(sQueryText) != -1;
                                    break;
                                case QueryType.LastIndexOf:
                                    bIsFind = sGridText.LastIndexOf(sQueryText) != -1
                                              || CommonFunction.GetFirstLetter(sGridText).LastIndexOf(sQueryText) != -1;
                                    break;
                                case QueryType.EndsWith:
                                    bIsFind = sGridText.EndsWith(sQueryText)
                                            || CommonFunction.GetFirstLetter(sGridText).EndsWith(sQueryText);
                                    break;
                            }
                            // TopRow scrolls the hit to the top of the view, and Row selects it.
                            if (bIsFind)
                            {
                                //将单据设置到定位行
                                _QuickGrid.TopRow = i;
                                _QuickGrid.Row = i;

                                //保存查询信息
                                _iQueryRow = i;
                                // Saved for F3: the next search starts at _iQueryRow + 1, but only
                                // while the box text still equals _sQueryText.
                                _sQueryText = sQueryText;
                                _QuickGrid.Col = iColNameIndex;
                                return;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 输入文字快速定位
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void baseTextBox1_TextChanged(object sender, System.EventArgs e)
        {
            #region 异常处理
            // Without a grid there is nothing to search.
            if (_QuickGrid == null) return;
            #endregion
            if (_IsMultiQuery)
            {
                if (_QueryColNames == null || _QueryColNames.Length == 0) return;
                MultiQuickFindOperation(0,_QueryColIndex, _QueryColNames);
            }
            
            else
            {
                // Only null is rejected; an empty name is passed through to the grid indexer as
                // is.
                if (_QueryColName == null) return;
                MultiQuickFindOperation(0,_QueryColIndex, new string[] { _QueryColName });
            }
        }
        /// <summary>
        /// 定义F3为查找下一个
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void baseTextBox1_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            #region 异常处理
            if (_QuickGrid == null) return;
            #endregion
            // F3 only continues the current search. If the text has changed, TextChanged has
            // already restarted from the top. Example: after a hit at row 5, F3 searches from row
            // 6. Before any hit, _iQueryRow is -1, so the start is 0, which is then clamped to the
            // first non-fixed row.
            if (e.KeyCode == Keys.F3 && _sQueryText == this.Text.ToString().Trim().ToUpper())
            {
                if (_IsMultiQuery)
                {
                    if (_QueryColNames == null || _QueryColNames.Length == 0) return;
                    MultiQuickFindOperation(_iQueryRow + 1, _QueryColIndex, _QueryColNames);
                }
                else
                {
                    if (_QueryColName == null) return;
                    MultiQuickFindOperation(_iQueryRow + 1, _QueryColIndex, new string[] { _QueryColName });
                }
            }
        }

        /// <summary>
        /// 加载时绑定事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void QuickLocateMyInputText_Load(object sender, System.EventArgs e)
        {
            // The handlers go on the nested baseTextBox1 inside myTextBox1, where the key presses
            // and text edits actually occur.
            this.myTextBox1.baseTextBox1.KeyDown += new KeyEventHandler(baseTextBox1_KeyDown);
            this.myTextBox1.baseTextBox1.TextChanged += new EventHandler(this.baseTextBox1_TextChanged);
        }
    }
}
