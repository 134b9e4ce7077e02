/*
 * Evaluates formula rows from an expression table and writes the results into grid cells or form
 * controls. Execute selects the rows whose Code matches and splits each Expression on ';' into
 * target=formula pairs. It replaces every [name] with a literal taken from the grid's row Row or
 * from a control, then evaluates the text with DataTable.Compute. SetValue rounds and stores each
 * result, then runs the target's own expression code, so one change can cascade. iDepth stops the
 * cascade after nine nested calls and lets errors rise to the outermost call, which alone shows
 * them. With Row left at -1, names resolve only against controls.
 */
using System;
using System.Data;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using ZENLEREX.Win.Common;
using ZENLEREX.Win.UserControl;

namespace ZENLEREX.Win.Frm
{
	/// <summary>
	/// 表达式执行：取表达式表(InputControlExpression)中 Code 等于表达式编码的行，其 Expression 列写作
	/// "目标=公式"(多个以";"分隔)。公式中的[名称]取网格第 Row 行的列(列名或字段名)，否则取窗体上同名控件的值；
	/// 结果写入目标列或控件，目标若有表达式编码则接着执行。
	/// </summary>
	public class ExpressionExecute
	{
		private int _Row = -1;
		private int iDepth = 0;
		public int Row
		{
			get { return _Row; }
			set { _Row = value; }
		}

		public void Execute(Form form, Control control, DataTable expression, string expressionCode)
		{
			if (expression == null || expressionCode == null || expressionCode.Trim() == string.Empty || iDepth > 8)
				return;
			GridInput grid = control as GridInput;
			iDepth++;
			try
			{
				// Quotes in the code are doubled so the Select filter stays valid.
				foreach (DataRow dr in expression.Select("Code='" + expressionCode.Trim().Replace("'", "''") + "'"))
				{
					foreach (string sFormula in dr["Expression"].ToString().Split(';'))
					{
						int i = sFormula.IndexOf('=');
						// Parts with no '=' or starting with '=', such as the empty piece after a
						// trailing ';', are skipped.
						if (i <= 0)
							continue;
						// Brackets around the target are optional: "[Total]" and "Total" name the
						// same item.
						string sTarget = sFormula.Substring(0, i).Trim().Trim('[', ']');
						// For example, "Total=[Qty]*[Price]" with Qty 3 and Price 2.5 becomes
						// "3*2.5", and Compute returns 7.5.
						string sExpr = Regex.Replace(sFormula.Substring(i + 1), @"\[([^\]]+)\]", m => Literal(GetValue(form, grid, m.Groups[1].Value.Trim())));
						SetValue(form, grid, sTarget, expression, new DataTable().Compute(sExpr, null));
					}
				}
			}
			catch (Exception ex)
			{
				// Nested calls rethrow so the outermost call reports once, with its own code;
				// finally still restores the depth at every level.
				if (iDepth > 1)
					throw;
				MessageWindow.Show("表达式[" + expressionCode + "]计算错误：" + ex.Message, StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			finally
			{
				iDepth--;
			}
		}

		//网格当前行中列名或字段名为 sName 的列
		private int GridCol(GridInput grid, string sName)
		{
			// Rows and columns before Fixed are headers and are never matched.
			if (grid == null || _Row < grid.Rows.Fixed || _Row >= grid.Rows.Count)
				return -1;
			for (int j = grid.Cols.Fixed; j < grid.Cols.Count; j++)
			{
				// A column matches by its Name first, then by the field name in its attribute.
				if (grid.Cols[j].Name == sName)
					return j;
				GridInputColumnAttribute att = grid.Colmns[grid.Cols[j].Name];
				if (att != null && att.FieldsName == sName)
					return j;
			}
			return -1;
		}

		private object GetValue(Form form, GridInput grid, string sName)
		{
			int j = GridCol(grid, sName);
			if (j >= 0)
				return grid[_Row, j];
			Control c = CommonFunction.FindControl(form, sName);
			if (c == null)
				throw new ArgumentException("表达式引用的项目不存在：" + sName);
			if (c is CheckBox)
				return ((CheckBox)c).Checked ? 1 : 0;
			return c.Text;
		}

		private static string Literal(object o)
		{
			// Empty text and "null" become 0; numbers, with commas removed, become invariant
			// decimal text (for example, "1,234.50" becomes 1234.50); anything else is quoted,
			// with inner quotes doubled.
			string s = o == null || o == DBNull.Value ? "" : o.ToString().Trim();
			decimal d;
			if (s == "" || s == "null")
				return "0";
			if (decimal.TryParse(s.Replace(",", ""), NumberStyles.Number, CultureInfo.InvariantCulture, out d))
				return d.ToString(CultureInfo.InvariantCulture);
			return "'" + s.Replace("'", "''") + "'";
		}

		private void SetValue(Form form, GridInput grid, string sTarget, DataTable expression, object oResult)
		{
			int j = GridCol(grid, sTarget);
			if (j >= 0)
			{
				GridInputColumnAttribute att = grid.Colmns[grid.Cols[j].Name];
				grid[_Row, j] = Round(oResult, att.DecimalLength);
				Execute(form, grid, expression, att.ExpressionCode);
				return;
			}
			Control c = CommonFunction.FindControl(form, sTarget);
			if (c == null)
				throw new ArgumentException("表达式目标项目不存在：" + sTarget);
			MyInputText mInputText = c as MyInputText;
			// Integer inputs (DataType 1) round to 0 places; controls that are not MyInputText get
			// -1, meaning no rounding.
			object o = Round(oResult, mInputText != null ? (mInputText.DataType == 1 ? 0 : mInputText.DecimalLength) : -1);
			// Decimals are written in invariant form so Literal can parse them back in a later
			// formula.
			c.Text = o is decimal ? ((decimal)o).ToString(CultureInfo.InvariantCulture) : Convert.ToString(o);
			if (mInputText != null)
				Execute(form, mInputText, expression, mInputText.ExpressionCode);
		}

		//数值结果按小数位数四舍五入
		private static object Round(object o, int iDecimals)
		{
			// Strings and booleans, such as a comparison result, pass through unchanged; any other
			// value must convert to decimal or Convert throws, and Execute then reports the error.
			if (o == null || o == DBNull.Value || o is string || o is bool)
				return o;
			decimal d = Convert.ToDecimal(o, CultureInfo.InvariantCulture);
			// Midpoints round away from zero: 2.345 to two places gives 2.35.
			return iDecimals >= 0 ? Math.Round(d, iDecimals, MidpointRounding.AwayFromZero) : d;
		}
	}
}
