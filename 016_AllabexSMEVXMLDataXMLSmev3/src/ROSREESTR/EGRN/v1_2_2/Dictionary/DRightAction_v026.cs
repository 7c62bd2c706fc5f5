using System;
using System.CodeDom.Compiler;
using System.Xml;
using System.Xml.Serialization;

namespace Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_2_2.Dictionary
{
	public class DRightAction_v026
	{
		public const string NAMESPACE = "http://rosreestr.ru/services/v0.26/commons/directories/rightAction";

		/// <remarks/>
		[GeneratedCode("System.Xml", "4.8.4084.0")]
		[Serializable]
		[XmlType(Namespace = DRightAction_v026.NAMESPACE)]
		[XmlRoot(Namespace = DRightAction_v026.NAMESPACE, IsNullable = false)]
		public enum	DRightAction
		{
			/// <remarks/>
			[XmlEnum("111100001000")]
			CODE_111100001000,

			/// <remarks/>
			[XmlEnum("111100002000")]
			CODE_111100002000,

			/// <remarks/>
			[XmlEnum("111100003000")]
			CODE_111100003000,

			/// <remarks/>
			[XmlEnum("111100004000")]
			CODE_111100004000,

			/// <remarks/>
			[XmlEnum("111100005000")]
			CODE_111100005000,

			/// <remarks/>
			[XmlEnum("111100006000")]
			CODE_111100006000,

			/// <remarks/>
			[XmlEnum("111100007000")]
			CODE_111100007000,

			/// <remarks/>
			[XmlEnum("111100008000")]
			CODE_111100008000,
		}
	}
}
