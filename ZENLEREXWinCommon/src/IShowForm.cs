namespace ZENLEREX.Win.Common
{
	/// <summary>
	/// 提供MDI窗口的设置接口。
	/// </summary>
	public interface IShowForm
	{
		/// <summary>
		/// Settable MDI parent, typed as object.
		/// </summary>
		object MdiParent
		{
			set;get;
		}

	}
}
