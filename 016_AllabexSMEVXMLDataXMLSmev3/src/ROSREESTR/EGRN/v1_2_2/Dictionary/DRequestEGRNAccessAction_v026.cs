using System;
using System.CodeDom.Compiler;
using System.Xml;
using System.Xml.Serialization;

namespace Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_2_2.Dictionary
{
	public class DRequestEGRNAccessAction_v026
	{
		public const string NAMESPACE = "http://rosreestr.ru/services/v0.26/commons/directories/requestEGRNAccessAction";

		/// <remarks/>
		[GeneratedCode("System.Xml", "4.8.4084.0")]
		[Serializable]
		[XmlType(Namespace = DRequestEGRNAccessAction_v026.NAMESPACE)]
		[XmlRoot(Namespace = DRequestEGRNAccessAction_v026.NAMESPACE, IsNullable = false)]
		public enum	DRequestEGRNAccessAction
		{
			/// <remarks/>
			[XmlEnum("563010001000")]
			CODE_563010001000,

			/// <remarks/>
			[XmlEnum("563010002000")]
			CODE_563010002000,

			/// <remarks/>
			[XmlEnum("563010003000")]
			CODE_563010003000,

			/// <remarks/>
			[XmlEnum("563010004000")]
			CODE_563010004000,

			/// <remarks/>
			[XmlEnum("563010005000")]
			CODE_563010005000,

			/// <remarks/>
			[XmlEnum("563010006000")]
			CODE_563010006000,

			/// <remarks/>
			[XmlEnum("563010007000")]
			CODE_563010007000,

			/// <remarks/>
			[XmlEnum("563010008000")]
			CODE_563010008000,

			/// <remarks/>
			[XmlEnum("563010009000")]
			CODE_563010009000,

			/// <remarks/>
			[XmlEnum("563010010000")]
			CODE_563010010000,

			/// <remarks/>
			[XmlEnum("563010011000")]
			CODE_563010011000,

			/// <remarks/>
			[XmlEnum("563010012000")]
			CODE_563010012000,

			/// <remarks/>
			[XmlEnum("563010013000")]
			CODE_563010013000,
		}
	}
}
