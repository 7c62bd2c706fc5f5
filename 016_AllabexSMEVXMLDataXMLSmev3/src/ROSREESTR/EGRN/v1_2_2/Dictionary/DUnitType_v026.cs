using System;
using System.CodeDom.Compiler;
using System.Xml;
using System.Xml.Serialization;

namespace Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_2_2.Dictionary
{
	public class DUnitType_v026
	{
		public const string NAMESPACE = "http://rosreestr.ru/services/v0.26/commons/directories/unitType";

		/// <remarks/>
		[GeneratedCode("System.Xml", "4.8.4084.0")]
		[Serializable]
		[XmlType(Namespace = DUnitType_v026.NAMESPACE)]
		[XmlRoot(Namespace = DUnitType_v026.NAMESPACE, IsNullable = false)]
		public enum	DUnitType
		{
			/// <remarks/>
			[XmlEnum("012001001000")]
			CODE_012001001000,

			/// <remarks/>
			[XmlEnum("012001002000")]
			CODE_012001002000,

			/// <remarks/>
			[XmlEnum("012001003000")]
			CODE_012001003000,

			/// <remarks/>
			[XmlEnum("012001004000")]
			CODE_012001004000,

			/// <remarks/>
			[XmlEnum("012001004700")]
			CODE_012001004700,

			/// <remarks/>
			[XmlEnum("012001005000")]
			CODE_012001005000,

			/// <remarks/>
			[XmlEnum("012001009000")]
			CODE_012001009000,

			/// <remarks/>
			[XmlEnum("012002000500")]
			CODE_012002000500,

			/// <remarks/>
			[XmlEnum("012002000510")]
			CODE_012002000510,

			/// <remarks/>
			[XmlEnum("012002000530")]
			CODE_012002000530,

			/// <remarks/>
			[XmlEnum("012002001000")]
			CODE_012002001000,

			/// <remarks/>
			[XmlEnum("012002002000")]
			CODE_012002002000,

			/// <remarks/>
			[XmlEnum("012002003000")]
			CODE_012002003000,

			/// <remarks/>
			[XmlEnum("012002004000")]
			CODE_012002004000,

			/// <remarks/>
			[XmlEnum("012002009000")]
			CODE_012002009000,

			/// <remarks/>
			[XmlEnum("012003001000")]
			CODE_012003001000,

			/// <remarks/>
			[XmlEnum("012003002000")]
			CODE_012003002000,

			/// <remarks/>
			[XmlEnum("012003003000")]
			CODE_012003003000,

			/// <remarks/>
			[XmlEnum("012003004000")]
			CODE_012003004000,

			/// <remarks/>
			[XmlEnum("012003005000")]
			CODE_012003005000,

			/// <remarks/>
			[XmlEnum("012003006000")]
			CODE_012003006000,

			/// <remarks/>
			[XmlEnum("012003007000")]
			CODE_012003007000,

			/// <remarks/>
			[XmlEnum("012003008000")]
			CODE_012003008000,

			/// <remarks/>
			[XmlEnum("012003009000")]
			CODE_012003009000,

			/// <remarks/>
			[XmlEnum("012004001000")]
			CODE_012004001000,

			/// <remarks/>
			[XmlEnum("012004002000")]
			CODE_012004002000,

			/// <remarks/>
			[XmlEnum("012004003000")]
			CODE_012004003000,

			/// <remarks/>
			[XmlEnum("012004004000")]
			CODE_012004004000,

			/// <remarks/>
			[XmlEnum("012004005000")]
			CODE_012004005000,

			/// <remarks/>
			[XmlEnum("012004006000")]
			CODE_012004006000,

			/// <remarks/>
			[XmlEnum("012005001000")]
			CODE_012005001000,

			/// <remarks/>
			[XmlEnum("012005002000")]
			CODE_012005002000,

			/// <remarks/>
			[XmlEnum("012005003000")]
			CODE_012005003000,

			/// <remarks/>
			[XmlEnum("012005004000")]
			CODE_012005004000,

			/// <remarks/>
			[XmlEnum("012005005000")]
			CODE_012005005000,

			/// <remarks/>
			[XmlEnum("012005099000")]
			CODE_012005099000,
		}
	}
}
