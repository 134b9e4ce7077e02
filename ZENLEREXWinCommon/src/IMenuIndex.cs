namespace ZENLEREX.Win.Common
{
	/// <summary>
	/// 提供菜单索引。
	/// </summary>
	public interface IMenuIndex
	{
		/// <summary>
		/// Gives the menu index.
		/// </summary>
		object MenuIndex
		{
			set;get;
		}

	}
}
