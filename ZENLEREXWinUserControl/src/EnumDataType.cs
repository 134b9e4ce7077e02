namespace ZENLEREX.Win.UserControl
{
	/// <summary>
	/// 网格列数据类型 (与 GridQueryColumnAttribute.DataType 对应)
	/// </summary>
	public class EnumDataType
	{
		public const int Char = 0;
	}
}
