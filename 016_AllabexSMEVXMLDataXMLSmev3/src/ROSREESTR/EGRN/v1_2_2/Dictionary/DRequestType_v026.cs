using System;
using System.CodeDom.Compiler;
using System.Xml;
using System.Xml.Serialization;

namespace Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_2_2.Dictionary
{
	public class DRequestType_v026
	{
		public const string NAMESPACE = "http://rosreestr.ru/services/v0.26/commons/directories/requestType";

		/// <remarks/>
		[GeneratedCode("System.Xml", "4.8.4084.0")]
		[Serializable]
		[XmlType(Namespace = DRequestType_v026.NAMESPACE)]
		[XmlRoot(Namespace = DRequestType_v026.NAMESPACE, IsNullable = false)]
		public enum	DRequestType
		{
			/// <remarks/>
			[XmlEnum("111300001000")]
			CODE_111300001000,

			/// <remarks/>
			[XmlEnum("111300002000")]
			CODE_111300002000,

			/// <remarks/>
			[XmlEnum("111300003000")]
			CODE_111300003000,

			/// <remarks/>
			[XmlEnum("111300004000")]
			CODE_111300004000,

			/// <remarks/>
			[XmlEnum("111300005000")]
			CODE_111300005000,

			/// <remarks/>
			[XmlEnum("111300006000")]
			CODE_111300006000,

			/// <remarks/>
			[XmlEnum("111300007000")]
			CODE_111300007000,

			/// <remarks/>
			[XmlEnum("111300008000")]
			CODE_111300008000,

			/// <remarks/>
			[XmlEnum("111300009000")]
			CODE_111300009000,

			/// <remarks/>
			[XmlEnum("111300010000")]
			CODE_111300010000,

			/// <remarks/>
			[XmlEnum("111300011000")]
			CODE_111300011000,

			/// <remarks/>
			[XmlEnum("111300012000")]
			CODE_111300012000,

			/// <remarks/>
			[XmlEnum("111300013000")]
			CODE_111300013000,

			/// <remarks/>
			[XmlEnum("111300014000")]
			CODE_111300014000,

			/// <remarks/>
			[XmlEnum("111300015000")]
			CODE_111300015000,

			/// <remarks/>
			[XmlEnum("111300016000")]
			CODE_111300016000,

			/// <remarks/>
			[XmlEnum("111300017000")]
			CODE_111300017000,

			/// <remarks/>
			[XmlEnum("111300018000")]
			CODE_111300018000,

			/// <remarks/>
			[XmlEnum("111300019000")]
			CODE_111300019000,

			/// <remarks/>
			[XmlEnum("111300020000")]
			CODE_111300020000,

			/// <remarks/>
			[XmlEnum("111300023000")]
			CODE_111300023000,

			/// <remarks/>
			[XmlEnum("111300024000")]
			CODE_111300024000,

			/// <remarks/>
			[XmlEnum("111300025000")]
			CODE_111300025000,

			/// <remarks/>
			[XmlEnum("111300026000")]
			CODE_111300026000,

			/// <remarks/>
			[XmlEnum("111300027000")]
			CODE_111300027000,

			/// <remarks/>
			[XmlEnum("111300028000")]
			CODE_111300028000,

			/// <remarks/>
			[XmlEnum("111300029000")]
			CODE_111300029000,

			/// <remarks/>
			[XmlEnum("111300030000")]
			CODE_111300030000,

			/// <remarks/>
			[XmlEnum("111300031000")]
			CODE_111300031000,

			/// <remarks/>
			[XmlEnum("111300032000")]
			CODE_111300032000,
		}
	}
}
