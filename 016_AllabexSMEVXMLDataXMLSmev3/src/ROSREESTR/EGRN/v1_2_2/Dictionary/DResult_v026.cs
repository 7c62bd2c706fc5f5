using System;
using System.CodeDom.Compiler;
using System.Xml;
using System.Xml.Serialization;

namespace Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_2_2.Dictionary
{
	public class DResult_v026
	{
		public const string NAMESPACE = "http://rosreestr.ru/services/v0.26/commons/directories/result";

		/// <remarks/>
		[GeneratedCode("System.Xml", "4.8.4084.0")]
		[Serializable]
		[XmlType(Namespace = DResult_v026.NAMESPACE)]
		[XmlRoot(Namespace = DResult_v026.NAMESPACE, IsNullable = false)]
		public enum	DResult
		{
			/// <remarks/>
			[XmlEnum("562010001000")]
			CODE_562010001000,

			/// <remarks/>
			[XmlEnum("562010002000")]
			CODE_562010002000,
		}
	}
}
