/*
 * A four-function calculator dialog. Buttons and typed keys both go through Press, which either
 * edits the entry text or calls Compute to apply the pending operator. dAcc holds the running
 * result, sOp the pending operator, and bNew whether the next digit starts a new entry. Operators
 * apply left to right without precedence: 2+3*4= gives 20. OK applies any pending operator; Cancel
 * empties txtResult.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
namespace Calculator
{
	/// <summary>
	/// 计算器:网格小数列无参照时弹出,确定后 txtResult 为计算结果,取消时为空
	/// </summary>
	public class Calculator : Form
	{
		public TextBox txtResult;
		private decimal dAcc = 0M;
		private string sOp = string.Empty;
		private bool bNew = true;
		public Calculator()
		{
			this.Text = "计算器";
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.StartPosition = FormStartPosition.CenterScreen;
			this.MaximizeBox = this.MinimizeBox = this.ShowInTaskbar = false;
			this.ClientSize = new Size(172, 196);
			// With KeyPreview set, the form's KeyPress sees the keys first; the buttons have
			// TabStop off.
			this.KeyPreview = true;
			txtResult = new TextBox();
			txtResult.ReadOnly = true;
			txtResult.TextAlign = HorizontalAlignment.Right;
			txtResult.BackColor = Color.White;
			txtResult.SetBounds(4, 4, 164, 20);
			txtResult.Text = "0";
			Controls.Add(txtResult);
			string[] keys = { "7", "8", "9", "/", "4", "5", "6", "*", "1", "2", "3", "-", "0", ".", "=", "+" };
			for (int i = 0; i < keys.Length; i++)
				AddKey(keys[i], 4 + (i % 4) * 41, 28 + (i / 4) * 28, 40);
			AddKey("C", 4, 140, 81);
			AddKey("←", 86, 140, 81);
			Button ok = AddKey("确定", 4, 168, 81);
			Button cancel = AddKey("取消", 86, 168, 81);
			ok.DialogResult = DialogResult.OK;
			cancel.DialogResult = DialogResult.Cancel;
			this.AcceptButton = ok;
			this.CancelButton = cancel;
			this.KeyPress += new KeyPressEventHandler(Calculator_KeyPress);
		}
		private Button AddKey(string text, int x, int y, int w)
		{
			Button b = new Button();
			b.Text = text;
			b.SetBounds(x, y, w, 26);
			b.TabStop = false;
			b.Click += new EventHandler(Key_Click);
			Controls.Add(b);
			return b;
		}
		private void Key_Click(object sender, EventArgs e)
		{
			Press(((Button)sender).Text);
		}
		private void Calculator_KeyPress(object sender, KeyPressEventArgs e)
		{
			string k = e.KeyChar.ToString();
			// '\b' is the Backspace key and is mapped to the "←" button.
			if ("0123456789.+-*/=".IndexOf(k) >= 0) { Press(k); e.Handled = true; }
			else if (e.KeyChar == '\b') { Press("←"); e.Handled = true; }
		}
		/// <summary>
		/// 按键处理:数字、小数点、运算符、等号、清除、退格、确定、取消
		/// </summary>
		public void Press(string key)
		{
			switch (key)
			{
				case "确定":
					Compute();
					return;
				case "取消":
					txtResult.Text = string.Empty;
					return;
				case "C":
					dAcc = 0M; sOp = string.Empty; txtResult.Text = "0"; bNew = true;
					return;
				case "←":
					// Backspace on a one-character entry, or on a just-computed result, resets the
					// display to "0": "12" becomes "1", then "0".
					if (!bNew && txtResult.Text.Length > 1) txtResult.Text = txtResult.Text.Substring(0, txtResult.Text.Length - 1);
					else { txtResult.Text = "0"; bNew = true; }
					return;
				case "+": case "-": case "*": case "/": case "=":
					Compute();
					// "=" clears the pending operator, so the next Compute simply takes the entry
					// as the new accumulator.
					sOp = key == "=" ? string.Empty : key;
					return;
			}
			// A leading "." becomes "0.". A second decimal point in the same entry is ignored.
			if (bNew) { txtResult.Text = key == "." ? "0." : key; bNew = false; }
			else if (key != "." || txtResult.Text.IndexOf('.') < 0) txtResult.Text += key;
		}
		private void Compute()
		{
			// Parsed with the invariant culture so that "." is always the decimal separator.
			decimal d = decimal.Parse(txtResult.Text, CultureInfo.InvariantCulture);
			switch (sOp)
			{
				case "+": d = dAcc + d; break;
				case "-": d = dAcc - d; break;
				case "*": d = dAcc * d; break;
				// Dividing by zero gives 0 instead of throwing.
				case "/": d = d == 0M ? 0M : dAcc / d; break;
			}
			// The result becomes the accumulator, so the next operator continues from it.
			dAcc = d;
			sOp = string.Empty;
			txtResult.Text = d.ToString(CultureInfo.InvariantCulture);
			bNew = true;
		}
	}
}
