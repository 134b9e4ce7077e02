using System.Windows.Forms;

namespace ZENLEREX.Win.Common
{
	/// <summary>
	/// MessageWindow 的摘要说明。
	/// </summary>
	public class MessageWindow
	{
		/// <summary>
		/// 公共调用方法
		/// </summary>
		public MessageWindow()
		{
		}
		/// <summary>
		/// 公共调用方法
		/// </summary>
		/// <param name="strMessageContent">消息框文本</param>
		/// <param name="strMessageTitle">消息框标题</param>
		/// <param name="intMessageBoxButtons"></param>
		/// <param name="intMessageBoxIcon"></param>
		/// <param name="intMessageBoxDefaultButton"></param>
		/// <returns></returns>
		public static DialogResult Show(string strMessageContent,string strMessageTitle,MessageBoxButtons intMessageBoxButtons,MessageBoxIcon intMessageBoxIcon,MessageBoxDefaultButton intMessageBoxDefaultButton)
		{
			// Thin wrappers over MessageBox.Show so callers get one entry point; they pass
			// arguments through unchanged.
			return MessageBox.Show(strMessageContent,strMessageTitle,intMessageBoxButtons,intMessageBoxIcon,intMessageBoxDefaultButton);
		}
		//
		// 摘要:
		//     显示一个消息框，该消息框中含有消息并显示按钮和图标。
		//
		// 参数:
		//   text:
		//     要在消息框中显示的文本。
		//
		//   icon:
		//     要在消息框中显示的图标。
		//
		//   buttons:
		//     要在消息框中显示的按钮。
		//
		//   caption:
		//     消息框的标题。
		//
		// 返回结果:
		//     System.Windows.Forms.DialogResult 值之一。
		//
		// 异常:
		//   System.ComponentModel.InvalidEnumArgumentException:
		//   
		//             buttons  中不是有效的 System.Windows.Forms.MessageBoxButtons 值。-或- icon  不是有效的 System.Windows.Forms.MessageBoxIcon 值。
		//
		//
		public static DialogResult Show(string strMessageContent,string strMessageTitle,MessageBoxButtons intMessageBoxButtons,MessageBoxIcon intMessageBoxIcon)
		{
			return MessageBox.Show(strMessageContent,strMessageTitle,intMessageBoxButtons,intMessageBoxIcon);
		}
		//
		// 摘要:
		//     显示一个消息框。此消息框中具有指定的文本和标题，并显示按钮。
		//
		// 参数:
		//   text:
		//     要在消息框中显示的文本。
		//
		//   caption:
		//     消息框的标题。
		//
		//   buttons:
		//     要在消息框中显示的按钮。
		//
		// 返回结果:
		//     System.Windows.Forms.DialogResult 值之一。
		//
		// 异常:
		//   System.ComponentModel.InvalidEnumArgumentException:
		//   
		//             buttons  中不是有效的 System.Windows.Forms.MessageBoxButtons 值。
		//
		public static DialogResult Show(string strMessageContent,string strMessageTitle,MessageBoxButtons intMessageBoxButtons)
		{
			return MessageBox.Show(strMessageContent,strMessageTitle,intMessageBoxButtons);
		}

		/// <summary>
		/// 公共调用方法
		/// </summary>
		/// <param name="strMessageContent">消息框文本</param>
		/// <param name="strMessageTitle">消息框标题</param>
		/// <returns></returns>
		public static DialogResult Show(string strMessageContent,string strMessageTitle)
		{
			return MessageBox.Show(strMessageContent,strMessageTitle);
		}
		/// <summary>
		/// 公共调用方法
		/// </summary>
		/// <param name="strMessageContent">消息框文本</param>
		/// <returns></returns>
		public static DialogResult Show(string strMessageContent)
		{
			// The one-argument form always uses the app title, an OK button and a warning icon,
			// unlike the two-argument form, which shows no icon.
			return MessageBox.Show(strMessageContent,StaticVariable.MessageBoxTitle,MessageBoxButtons.OK,MessageBoxIcon.Warning);
		}

	}
}
