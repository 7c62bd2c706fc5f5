using System;
using System.CodeDom.Compiler;
using System.Xml;
using System.Xml.Serialization;

namespace Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_2_2.Dictionary
{
	public class DStatementType_v026
	{
		public const string NAMESPACE = "http://rosreestr.ru/services/v0.26/commons/directories/statementType";

		/// <remarks/>
		[GeneratedCode("System.Xml", "4.8.4084.0")]
		[Serializable]
		[XmlType(Namespace = DStatementType_v026.NAMESPACE)]
		[XmlRoot(Namespace = DStatementType_v026.NAMESPACE, IsNullable = false)]
		public enum	DStatementType
		{
			/// <remarks/>
			[XmlEnum("558610100000")]
			CODE_558610100000,

			/// <remarks/>
			[XmlEnum("558610200000")]
			CODE_558610200000,

			/// <remarks/>
			[XmlEnum("558610300000")]
			CODE_558610300000,

			/// <remarks/>
			[XmlEnum("558610400000")]
			CODE_558610400000,

			/// <remarks/>
			[XmlEnum("558610500000")]
			CODE_558610500000,

			/// <remarks/>
			[XmlEnum("558610600000")]
			CODE_558610600000,

			/// <remarks/>
			[XmlEnum("558610700000")]
			CODE_558610700000,

			/// <remarks/>
			[XmlEnum("558610800000")]
			CODE_558610800000,

			/// <remarks/>
			[XmlEnum("558610900000")]
			CODE_558610900000,

			/// <remarks/>
			[XmlEnum("558620100000")]
			CODE_558620100000,

			/// <remarks/>
			[XmlEnum("558620200000")]
			CODE_558620200000,

			/// <remarks/>
			[XmlEnum("558620300000")]
			CODE_558620300000,

			/// <remarks/>
			[XmlEnum("558620400000")]
			CODE_558620400000,

			/// <remarks/>
			[XmlEnum("558620500000")]
			CODE_558620500000,

			/// <remarks/>
			[XmlEnum("558620600000")]
			CODE_558620600000,

			/// <remarks/>
			[XmlEnum("558620700000")]
			CODE_558620700000,

			/// <remarks/>
			[XmlEnum("558620800000")]
			CODE_558620800000,

			/// <remarks/>
			[XmlEnum("558620900000")]
			CODE_558620900000,

			/// <remarks/>
			[XmlEnum("558621000000")]
			CODE_558621000000,

			/// <remarks/>
			[XmlEnum("558630100000")]
			CODE_558630100000,

			/// <remarks/>
			[XmlEnum("558630200000")]
			CODE_558630200000,

			/// <remarks/>
			[XmlEnum("558630300000")]
			CODE_558630300000,

			/// <remarks/>
			[XmlEnum("558630400000")]
			CODE_558630400000,

			/// <remarks/>
			[XmlEnum("558630500000")]
			CODE_558630500000,

			/// <remarks/>
			[XmlEnum("558640100000")]
			CODE_558640100000,
		}
	}
}
