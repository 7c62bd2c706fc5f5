using System;
using System.CodeDom.Compiler;
using System.Xml;
using System.Xml.Serialization;

namespace Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_2_2.Dictionary
{
	public class DRegistryAction_v026
	{
		public const string NAMESPACE = "http://rosreestr.ru/services/v0.26/commons/directories/registryAction";

		/// <remarks/>
		[GeneratedCode("System.Xml", "4.8.4084.0")]
		[Serializable]
		[XmlType(Namespace = DRegistryAction_v026.NAMESPACE)]
		[XmlRoot(Namespace = DRegistryAction_v026.NAMESPACE, IsNullable = false)]
		public enum	DRegistryAction
		{
			/// <remarks/>
			[XmlEnum("559010101000")]
			CODE_559010101000,

			/// <remarks/>
			[XmlEnum("559010102000")]
			CODE_559010102000,

			/// <remarks/>
			[XmlEnum("559010103000")]
			CODE_559010103000,

			/// <remarks/>
			[XmlEnum("559010104000")]
			CODE_559010104000,

			/// <remarks/>
			[XmlEnum("559010105000")]
			CODE_559010105000,

			/// <remarks/>
			[XmlEnum("559010106000")]
			CODE_559010106000,

			/// <remarks/>
			[XmlEnum("559010107000")]
			CODE_559010107000,

			/// <remarks/>
			[XmlEnum("559010108000")]
			CODE_559010108000,

			/// <remarks/>
			[XmlEnum("559010201000")]
			CODE_559010201000,

			/// <remarks/>
			[XmlEnum("559010202000")]
			CODE_559010202000,

			/// <remarks/>
			[XmlEnum("559010203000")]
			CODE_559010203000,

			/// <remarks/>
			[XmlEnum("559010204000")]
			CODE_559010204000,

			/// <remarks/>
			[XmlEnum("559010205000")]
			CODE_559010205000,

			/// <remarks/>
			[XmlEnum("559010206000")]
			CODE_559010206000,

			/// <remarks/>
			[XmlEnum("559010207000")]
			CODE_559010207000,

			/// <remarks/>
			[XmlEnum("559010208000")]
			CODE_559010208000,

			/// <remarks/>
			[XmlEnum("559010209000")]
			CODE_559010209000,

			/// <remarks/>
			[XmlEnum("559010210000")]
			CODE_559010210000,

			/// <remarks/>
			[XmlEnum("559010211000")]
			CODE_559010211000,

			/// <remarks/>
			[XmlEnum("559010212000")]
			CODE_559010212000,

			/// <remarks/>
			[XmlEnum("559010213000")]
			CODE_559010213000,

			/// <remarks/>
			[XmlEnum("559010214000")]
			CODE_559010214000,

			/// <remarks/>
			[XmlEnum("559010215000")]
			CODE_559010215000,

			/// <remarks/>
			[XmlEnum("559010216000")]
			CODE_559010216000,

			/// <remarks/>
			[XmlEnum("559010217000")]
			CODE_559010217000,

			/// <remarks/>
			[XmlEnum("559010218000")]
			CODE_559010218000,

			/// <remarks/>
			[XmlEnum("559010219000")]
			CODE_559010219000,

			/// <remarks/>
			[XmlEnum("559010220000")]
			CODE_559010220000,

			/// <remarks/>
			[XmlEnum("559010221000")]
			CODE_559010221000,

			/// <remarks/>
			[XmlEnum("559010222000")]
			CODE_559010222000,

			/// <remarks/>
			[XmlEnum("559010223000")]
			CODE_559010223000,

			/// <remarks/>
			[XmlEnum("559010224000")]
			CODE_559010224000,

			/// <remarks/>
			[XmlEnum("559010225000")]
			CODE_559010225000,

			/// <remarks/>
			[XmlEnum("559010226000")]
			CODE_559010226000,

			/// <remarks/>
			[XmlEnum("559010300000")]
			CODE_559010300000,
		}
	}
}
