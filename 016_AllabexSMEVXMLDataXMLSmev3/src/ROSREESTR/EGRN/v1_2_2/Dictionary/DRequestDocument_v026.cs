using System;
using System.CodeDom.Compiler;
using System.Xml;
using System.Xml.Serialization;

namespace Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_2_2.Dictionary
{
	public class DRequestDocument_v026
	{
		public const string NAMESPACE = "http://rosreestr.ru/services/v0.26/commons/directories/requestDocument";

		/// <remarks/>
		[GeneratedCode("System.Xml", "4.8.4084.0")]
		[Serializable]
		[XmlType(Namespace = DRequestDocument_v026.NAMESPACE)]
		[XmlRoot(Namespace = DRequestDocument_v026.NAMESPACE, IsNullable = false)]
		public enum	DRequestDocument
		{
			/// <remarks/>
			[XmlEnum("561010001000")]
			CODE_561010001000,

			/// <remarks/>
			[XmlEnum("561010002000")]
			CODE_561010002000,

			/// <remarks/>
			[XmlEnum("561010003000")]
			CODE_561010003000,

			/// <remarks/>
			[XmlEnum("561010004000")]
			CODE_561010004000,

			/// <remarks/>
			[XmlEnum("561010005000")]
			CODE_561010005000,

			/// <remarks/>
			[XmlEnum("561010006000")]
			CODE_561010006000,

			/// <remarks/>
			[XmlEnum("561010007000")]
			CODE_561010007000,

			/// <remarks/>
			[XmlEnum("561010008000")]
			CODE_561010008000,

			/// <remarks/>
			[XmlEnum("561010009000")]
			CODE_561010009000,

			/// <remarks/>
			[XmlEnum("561010010000")]
			CODE_561010010000,

			/// <remarks/>
			[XmlEnum("561010011000")]
			CODE_561010011000,

			/// <remarks/>
			[XmlEnum("561010012000")]
			CODE_561010012000,

			/// <remarks/>
			[XmlEnum("561010013000")]
			CODE_561010013000,

			/// <remarks/>
			[XmlEnum("561010014000")]
			CODE_561010014000,

			/// <remarks/>
			[XmlEnum("561010015000")]
			CODE_561010015000,

			/// <remarks/>
			[XmlEnum("561010016000")]
			CODE_561010016000,
		}
	}
}
