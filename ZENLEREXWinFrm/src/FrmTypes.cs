using System.Data;

namespace ZENLEREX.Win.Frm
{
	/// <summary>
	/// 提交数据：FrmQueryConditionInput.OnSubmitData 的处理者代为执行查询方案请求，并把回复放入 ReturnDataSet。
	/// </summary>
	public class SubmitDataClass
	{
		public object sender;
		public DataSet DataSet;
		public DataSet ReturnDataSet;
	}

	public delegate void SubmitDataEventHandler(SubmitDataClass SubmitData);

	/// <summary>
	/// 查询列表的列数据类型（0 文本, 1 整数, 2 数值；同 CommonProcess.UpdateQueryGridRow）。
	/// </summary>
	public enum InputControlType { InputText = 0, InputBox = 1, NumericUpDown = 2 }

	/// <summary>
	/// 分页列表的列数据类型（0 文本, 1 整数, 2 数值）。
	/// </summary>
	public enum CodeDataype { String = 0, Int = 1, Decimal = 2 }
}
