/*
 * A contract for controls: an object value, field and reference field names, a focus string, two
 * int properties, five bool flags and ResumeDefaultValue; it sets no rules on their use.
 */
namespace ZENLEREX.Win.Common
{
	/// <summary>
	/// 提供IUserControl使用的接口。
	/// </summary>
	public interface IUserControl
	{
		object DataValue
		{
			set;get;
		}
		string MoveFocus
		{
			set;get;
		}
		int OperationState
		{
			set;get;
		}
		int QueryConnectionType
		{
			set;get;
		}
		string FieldName
		{
			set;get;
		}
		string ReferenceFieldName
		{
			set;get;
		}
		bool ReturnData
		{
			set;get;
		}
		bool StateUpdate
		{
			set;get;
		}
		bool StateAdd
		{
			set;get;
		}
		bool CopyData
		{
			set;get;
		}
		bool Design
		{
			set;get;
		}
		void ResumeDefaultValue();

	}
}
