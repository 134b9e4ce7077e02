/*
 * Execute pulls every bracketed part out of a string into a Hashtable, rightmost first, with
 * integer keys 0, 1, 2 in the order found.
 */
using System;
using System.Collections;

namespace ZENLEREX.Win.Common
{
	public class DecomposeObjectName
	{
		/// <summary>
		/// 构造函数
		/// </summary>
		public DecomposeObjectName()
		{
		}
		/// <summary>
		/// 剥离 []
		/// </summary>
		/// <param name="sStr"></param>
		/// <returns></returns>
		public Hashtable Execute(string sStr)
		{
			Hashtable ht =new Hashtable();
			int i=0;
			string sValue=string.Empty;
			while(true)
			{
				int a=sStr.LastIndexOf("[");
				if(a==-1)break;
				int b=sStr.LastIndexOf("]");
				if(b==-1)break;
				sValue=sStr.Substring(a+1,b-a-1);
				ht.Add(i,sValue);
				i=i+1;
				// Removing every copy of "[value]" shrinks the string so the loop ends, and
				// identical parts are kept once; for "[dbo].[T]" it stores 0→"T", then "[dbo]."
				// gives 1→"dbo".
				sStr=sStr.Replace("["+sValue+"]","");
			}
			return ht;

		}
	}
}
