using System.Collections;

namespace ZENLEREX.Win.UserControl
{
    /// <summary>
    /// GridInput新增列属性索引
    /// </summary>
    public class GridInputAddColumnsIndex
    {
        /// <summary>
        /// Keys are column names; values are the settings for that added column.
        /// </summary>
        private Hashtable _AddColumnAttribut;//增加的列的属性集合

        /// <summary>
        /// 构造方法
        /// </summary>
        /// <param name="_grid">GridInput</param>
        public GridInputAddColumnsIndex(GridInput _grid)
        {
            // The grid argument is not kept; the collection starts empty.
            _AddColumnAttribut = new Hashtable();
        }


        /// <summary>
        /// 索引
        /// </summary>
        /// <param name="index">键</param>
        /// <returns>GridInputColumnAtt</returns>
        public GridInputColumnAttribute this[string index]
        {
            get
            {
                // A key that was never added returns null rather than throwing.
                if (_AddColumnAttribut == null)
                    return null;
                else
                    return (GridInputColumnAttribute)_AddColumnAttribut[index];
            }
        }

        /// <summary>
        /// 增加GridInput列属性
        /// </summary>
        /// <param name="GriColAtt">GridInputColumnAtt </param>
        /// <param name="index">键</param>
        public void Add(GridInputColumnAttribute GriColAtt, string index)
        {
            // Hashtable.Add throws ArgumentException if the key already exists, so remove the old
            // entry before replacing it.
            _AddColumnAttribut.Remove(index);
            _AddColumnAttribut.Add(index, GriColAtt);
        }

        /// <summary>
        /// 清除所有的GridInput列属性
        /// </summary>
        public void Clear()
        {
            _AddColumnAttribut.Clear();
        }

        /// <summary>
        /// 移除指定项
        /// </summary>
        /// <param name="index">键</param>
        public void Remove(string index)
        {
            // Removing a key that is not present does nothing.
            _AddColumnAttribut.Remove(index);
        }
    }

}
