/*
 * Constants 0, 1 and 2 name the add, modify and browse states.
 */
namespace ZENLEREX.Data
{
	/// <summary>
	/// 窗体操作状态(与int型OperationState比较):0-新增,1-修改,2-浏览
	/// </summary>
	public class ModeType
	{
		public const int Add=0;
		public const int Modify=1;
		public const int Browse=2;
	}
}
