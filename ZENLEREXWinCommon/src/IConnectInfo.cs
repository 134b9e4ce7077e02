/*
 * Declares one read-write property, typed as object, so implementers can hold any value.
 */
namespace ZENLEREX.Win.Common
{
	/// <summary>
	/// 提供连接DataServer的信息。
	/// </summary>
	public interface IConnectInfo
	{
		object ConnectInfo
		{
			set;get;
		}

	}
}
