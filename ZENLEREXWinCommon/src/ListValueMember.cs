namespace ZENLEREX.Win.Common
{
	/// <summary>
	/// 下拉框值节点
	/// </summary>
	public class ListValueMember
	{
		//默认节点名称
		private string _Name;
		//默认节点值
		private string _Value;
		/// <summary>
		/// 构造函数
		/// </summary>
		/// <param name="sName">节点名称</param>
		/// <param name="sValue">节点值</param>
		public ListValueMember(string sName,string sValue)
		{  
			// Both values are fixed once set; there are no setters.
			_Name =sName;
			_Value=sValue;
		}
		//默认节点名称
		public string Name
		{
			get{return _Name;}
		}
		//默认节点值
		public string Value
		{
			get{return _Value;}
		}
		/// <summary>
		/// 重载显示节点值
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			// The Value, not the Name, is shown when the item is displayed in a list.
			return this.Value;
		}
	}
}
