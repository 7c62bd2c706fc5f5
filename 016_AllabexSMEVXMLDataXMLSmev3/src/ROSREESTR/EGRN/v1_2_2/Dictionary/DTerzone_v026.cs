using System;
using System.CodeDom.Compiler;
using System.Xml;
using System.Xml.Serialization;

namespace Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_2_2.Dictionary
{
	public class DTerzone_v026
	{
		public const string NAMESPACE = "http://rosreestr.ru/services/v0.26/commons/directories/terzone";

		/// <remarks/>
		[GeneratedCode("System.Xml", "4.8.4084.0")]
		[Serializable]
		[XmlType(Namespace = DTerzone_v026.NAMESPACE)]
		[XmlRoot(Namespace = DTerzone_v026.NAMESPACE, IsNullable = false)]
		public enum	DTerzone
		{
			/// <remarks/>
			[XmlEnum("218010010000")]
			CODE_218010010000,

			/// <remarks/>
			[XmlEnum("218010020000")]
			CODE_218010020000,

			/// <remarks/>
			[XmlEnum("218010030000")]
			CODE_218010030000,

			/// <remarks/>
			[XmlEnum("218010040000")]
			CODE_218010040000,

			/// <remarks/>
			[XmlEnum("218010050000")]
			CODE_218010050000,

			/// <remarks/>
			[XmlEnum("218010060000")]
			CODE_218010060000,

			/// <remarks/>
			[XmlEnum("218010070000")]
			CODE_218010070000,

			/// <remarks/>
			[XmlEnum("218010080000")]
			CODE_218010080000,

			/// <remarks/>
			[XmlEnum("218010090000")]
			CODE_218010090000,

			/// <remarks/>
			[XmlEnum("218020010001")]
			CODE_218020010001,

			/// <remarks/>
			[XmlEnum("218020010002")]
			CODE_218020010002,

			/// <remarks/>
			[XmlEnum("218020010003")]
			CODE_218020010003,

			/// <remarks/>
			[XmlEnum("218020010004")]
			CODE_218020010004,

			/// <remarks/>
			[XmlEnum("218020010005")]
			CODE_218020010005,

			/// <remarks/>
			[XmlEnum("218020010006")]
			CODE_218020010006,

			/// <remarks/>
			[XmlEnum("218020020001")]
			CODE_218020020001,

			/// <remarks/>
			[XmlEnum("218020020002")]
			CODE_218020020002,

			/// <remarks/>
			[XmlEnum("218020020003")]
			CODE_218020020003,

			/// <remarks/>
			[XmlEnum("218020020004")]
			CODE_218020020004,

			/// <remarks/>
			[XmlEnum("218020020005")]
			CODE_218020020005,

			/// <remarks/>
			[XmlEnum("218020020006")]
			CODE_218020020006,

			/// <remarks/>
			[XmlEnum("218020020007")]
			CODE_218020020007,

			/// <remarks/>
			[XmlEnum("218020020008")]
			CODE_218020020008,

			/// <remarks/>
			[XmlEnum("218020020201")]
			CODE_218020020201,

			/// <remarks/>
			[XmlEnum("218020020202")]
			CODE_218020020202,

			/// <remarks/>
			[XmlEnum("218020020203")]
			CODE_218020020203,

			/// <remarks/>
			[XmlEnum("218020030001")]
			CODE_218020030001,

			/// <remarks/>
			[XmlEnum("218020030002")]
			CODE_218020030002,

			/// <remarks/>
			[XmlEnum("218020030003")]
			CODE_218020030003,

			/// <remarks/>
			[XmlEnum("218020030004")]
			CODE_218020030004,

			/// <remarks/>
			[XmlEnum("218020030005")]
			CODE_218020030005,

			/// <remarks/>
			[XmlEnum("218020030006")]
			CODE_218020030006,

			/// <remarks/>
			[XmlEnum("218020030007")]
			CODE_218020030007,

			/// <remarks/>
			[XmlEnum("218020030008")]
			CODE_218020030008,

			/// <remarks/>
			[XmlEnum("218020040001")]
			CODE_218020040001,

			/// <remarks/>
			[XmlEnum("218020040002")]
			CODE_218020040002,

			/// <remarks/>
			[XmlEnum("218020040003")]
			CODE_218020040003,

			/// <remarks/>
			[XmlEnum("218020040004")]
			CODE_218020040004,

			/// <remarks/>
			[XmlEnum("218020040005")]
			CODE_218020040005,

			/// <remarks/>
			[XmlEnum("218020040006")]
			CODE_218020040006,

			/// <remarks/>
			[XmlEnum("218020040007")]
			CODE_218020040007,

			/// <remarks/>
			[XmlEnum("218020040008")]
			CODE_218020040008,

			/// <remarks/>
			[XmlEnum("218020050001")]
			CODE_218020050001,
		}
	}
}
