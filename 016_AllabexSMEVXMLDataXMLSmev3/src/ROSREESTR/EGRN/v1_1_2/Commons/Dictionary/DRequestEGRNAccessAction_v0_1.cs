using System.Xml.Serialization;

namespace Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.Dictionary;

public class DRequestEGRNAccessAction_v0_1
{
	public const string NAMESPACE = "http://rosreestr.ru/services/v0.1/commons/directories/requestEGRNAccessAction";

	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
	[System.SerializableAttribute]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace = NAMESPACE)]
	[System.Xml.Serialization.XmlRootAttribute(Namespace = NAMESPACE, IsNullable = false)]
	public enum DRequestEGRNAccessAction
	{
		[XmlEnum("563010001000")] CODE_563010001000,

		[XmlEnum("563010002000")] CODE_563010002000,

		[XmlEnum("563010003000")] CODE_563010003000,

		[XmlEnum("563010004000")] CODE_563010004000,

		[XmlEnum("563010005000")] CODE_563010005000,

		[XmlEnum("563010006000")] CODE_563010006000,

		[XmlEnum("563010007000")] CODE_563010007000,

		[XmlEnum("563010008000")] CODE_563010008000,

		[XmlEnum("563010009000")] CODE_563010009000,

		[XmlEnum("563010010000")] CODE_563010010000,

		[XmlEnum("563010011000")] CODE_563010011000,

		[XmlEnum("563010012000")] CODE_563010012000,

		[XmlEnum("563010013000")] CODE_563010013000,
	}
}
