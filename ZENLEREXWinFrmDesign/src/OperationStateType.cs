/*
 * Constants 0, 1 and 2 name the new, edit and check bill states.
 */
namespace ZENLEREX.Win.Frm.Design
{
	/// <summary>
	/// 单据操作状态(与FrmBill.OperationState比较):0-新增,1-修改,2-查看
	/// </summary>
	public class OperationStateType
	{
		public const int New=0;
		public const int Edit=1;
		public const int Check=2;
	}
}
