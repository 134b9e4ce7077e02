/*
 * Represents one band of a report: a type code, an on/off flag, a height clamped at zero, and the
 * elements drawn inside it. Its caption joins the type's display name with its Name.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using ZENLEREX.Win.Reporting.Basics.ElementList;

namespace ZENLEREX.Win.Reporting.Basics.Sections
{
	/// <summary>选定元素改变，sender 为选中的元素列表</summary>
	public delegate void SelectElementChangedEventHandler(ArrayList sender);

	/// <summary>
	/// 报表的一段。SectionType：0报表头,1页眉,5组头,2明细,6组尾,7页合计,3页脚,4报表尾
	/// </summary>
	public class Section
	{
		/// <summary>
		/// Indexed by SectionType, so the order follows the codes 0 to 7, not the print order.
		/// </summary>
		private static readonly string[] TypeNames = { "报表头", "页眉", "明细", "页脚", "报表尾", "组头", "组尾", "页合计" };
		internal readonly List<BaseElement> Elements = new List<BaseElement>();

		internal Section(string sName, int iSectionType, bool bEmploy, int iHeight)
		{
			Name = sName; SectionType = iSectionType; Employ = bEmploy; EditRegionHeight = iHeight;
		}

		[Category("段"), Description("段名")]
		public string Name { get; private set; }

		[Category("段"), Description("0报表头,1页眉,2明细,3页脚,4报表尾,5组头,6组尾,7页合计")]
		public int SectionType { get; private set; }

		[Category("段"), Description("是否使用此段")]
		public bool Employ { get; set; }

		private int _EditRegionHeight;
		[Category("段"), Description("段的高度")]
		public int EditRegionHeight
		{
			get { return _EditRegionHeight; }
			// Negative heights are stored as 0, so stacking sections never moves upward.
			set { _EditRegionHeight = Math.Max(0, value); }
		}

		internal string Caption
		{
			// A type code outside 0 to 7 shows only "(Name)".
			get { return (SectionType >= 0 && SectionType < TypeNames.Length ? TypeNames[SectionType] : "") + "(" + Name + ")"; }
		}

		public override string ToString()
		{
			return Caption;
		}
	}
}
