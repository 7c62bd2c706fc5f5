using System;
using System.CodeDom.Compiler;
using System.Xml;
using System.Xml.Serialization;

namespace Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_2_2.Dictionary
{
	public class DRight_v026
	{
		public const string NAMESPACE = "http://rosreestr.ru/services/v0.26/commons/directories/right";

		/// <remarks/>
		[GeneratedCode("System.Xml", "4.8.4084.0")]
		[Serializable]
		[XmlType(Namespace = DRight_v026.NAMESPACE)]
		[XmlRoot(Namespace = DRight_v026.NAMESPACE, IsNullable = false)]
		public enum	DRight
		{
			/// <remarks/>
			[XmlEnum("001001000000")]
			CODE_001001000000,

			/// <remarks/>
			[XmlEnum("001002000000")]
			CODE_001002000000,

			/// <remarks/>
			[XmlEnum("001003000000")]
			CODE_001003000000,

			/// <remarks/>
			[XmlEnum("001004000000")]
			CODE_001004000000,

			/// <remarks/>
			[XmlEnum("001005000000")]
			CODE_001005000000,

			/// <remarks/>
			[XmlEnum("001006000000")]
			CODE_001006000000,

			/// <remarks/>
			[XmlEnum("001007000000")]
			CODE_001007000000,

			/// <remarks/>
			[XmlEnum("001008000000")]
			CODE_001008000000,

			/// <remarks/>
			[XmlEnum("001009000000")]
			CODE_001009000000,
		}
	}
}
