/*
 * An empty class with only a default constructor and no behavior.
 */
using ZENLEREX.Win.Common;
using System.Windows.Forms;


namespace ZENLEREX.Win.Common
{
	public class ExportExcel
	{
		public ExportExcel()
		{ 
		}
	}
}
