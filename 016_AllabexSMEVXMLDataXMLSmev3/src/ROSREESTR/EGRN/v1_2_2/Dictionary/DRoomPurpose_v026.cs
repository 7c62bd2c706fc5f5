using System;
using System.CodeDom.Compiler;
using System.Xml;
using System.Xml.Serialization;

namespace Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_2_2.Dictionary
{
	public class DRoomPurpose_v026
	{
		public const string NAMESPACE = "http://rosreestr.ru/services/v0.26/commons/directories/roomPurpose";

		/// <remarks/>
		[GeneratedCode("System.Xml", "4.8.4084.0")]
		[Serializable]
		[XmlType(Namespace = DRoomPurpose_v026.NAMESPACE)]
		[XmlRoot(Namespace = DRoomPurpose_v026.NAMESPACE, IsNullable = false)]
		public enum	DRoomPurpose
		{
			/// <remarks/>
			[XmlEnum("206001000000")]
			CODE_206001000000,

			/// <remarks/>
			[XmlEnum("206002000000")]
			CODE_206002000000,
		}
	}
}
