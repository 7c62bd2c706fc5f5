using System.Xml.Serialization;

namespace Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.Dictionary;

public class DRight_v0_1
{
	public const string NAMESPACE = "http://rosreestr.ru/services/v0.1/commons/directories/right";

	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
	[System.SerializableAttribute]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace = NAMESPACE)]
	[System.Xml.Serialization.XmlRootAttribute(Namespace = NAMESPACE, IsNullable = false)]
	public enum DRight
	{
		[XmlEnum("001001000000")] CODE_001001000000,

		[XmlEnum("001002000000")] CODE_001002000000,

		[XmlEnum("001003000000")] CODE_001003000000,

		[XmlEnum("001004000000")] CODE_001004000000,

		[XmlEnum("001005000000")] CODE_001005000000,

		[XmlEnum("001006000000")] CODE_001006000000,

		[XmlEnum("001007000000")] CODE_001007000000,

		[XmlEnum("001008000000")] CODE_001008000000,

		[XmlEnum("001009000000")] CODE_001009000000,

		[XmlEnum("001099000000")] CODE_001099000000,
	}
}
