namespace ZENLEREX.Win.Common
{
	/// <summary>
	/// 输入框数据类型(同 MyInputText.DataType):0 文本,1 整数,2 数值,3 日期
	/// </summary>
	public class emunDataType
	{
		public const int Int = 1;
	}
}
