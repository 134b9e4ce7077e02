/*
 * Finger, value 0, is also the enum's default value.
 */
namespace ZENLEREX.Win.Reporting.Basics
{
	/// <summary>设计区下一次点击或拖动时插入的对象：指针、标签、字段、斜线、横线、竖线、表格</summary>
	public enum Element
	{
		Finger,
		Label,
		Field,
		Line,
		HorizontalLine,
		VerticalLine,
		Grid
	}
}
