using System.Xml.Serialization;

namespace Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.Dictionary;

public class DRequestDocument_v0_1
{
	public const string NAMESPACE = "http://rosreestr.ru/services/v0.1/commons/directories/requestDocument";

	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
	[System.SerializableAttribute]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace = NAMESPACE)]
	[System.Xml.Serialization.XmlRootAttribute(Namespace = NAMESPACE, IsNullable = false)]
	public enum DRequestDocument
	{
		[XmlEnum("561010001000")] CODE_561010001000,
		[XmlEnum("561010002000")] CODE_561010002000,
		[XmlEnum("561010003000")] CODE_561010003000,
		[XmlEnum("561010004000")] CODE_561010004000,
		[XmlEnum("561010005000")] CODE_561010005000,
		[XmlEnum("561010006000")] CODE_561010006000,
		[XmlEnum("561010007000")] CODE_561010007000,
		[XmlEnum("561010008000")] CODE_561010008000,
		[XmlEnum("561010009000")] CODE_561010009000,
		[XmlEnum("561010010000")] CODE_561010010000,
		[XmlEnum("561010011000")] CODE_561010011000,
		[XmlEnum("561010012000")] CODE_561010012000,
		[XmlEnum("561010013000")] CODE_561010013000,
		[XmlEnum("561010014000")] CODE_561010014000,
		[XmlEnum("561010015000")] CODE_561010015000,
		[XmlEnum("561010016000")] CODE_561010016000
	}
}
