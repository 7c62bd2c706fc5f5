using System.Xml.Serialization;

namespace Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.Dictionary;

public class DRequestType_v0_1
{
	public const string NAMESPACE = "http://rosreestr.ru/services/v0.1/commons/directories/requestType";

	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
	[System.SerializableAttribute]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace = NAMESPACE)]
	[System.Xml.Serialization.XmlRootAttribute(Namespace = NAMESPACE, IsNullable = false)]
	public enum DRequestType
	{
		[XmlEnum("111300001000")] CODE_111300001000,
		[XmlEnum("111300002000")] CODE_111300002000,
		[XmlEnum("111300003000")] CODE_111300003000,
		[XmlEnum("111300004000")] CODE_111300004000,
		[XmlEnum("111300005000")] CODE_111300005000,
		[XmlEnum("111300006000")] CODE_111300006000,
		[XmlEnum("111300007000")] CODE_111300007000,
		[XmlEnum("111300008000")] CODE_111300008000,
		[XmlEnum("111300009000")] CODE_111300009000,
		[XmlEnum("111300010000")] CODE_111300010000,
		[XmlEnum("111300011000")] CODE_111300011000,
		[XmlEnum("111300012000")] CODE_111300012000,
		[XmlEnum("111300013000")] CODE_111300013000,
		[XmlEnum("111300014000")] CODE_111300014000,
		[XmlEnum("111300015000")] CODE_111300015000,
		[XmlEnum("111300016000")] CODE_111300016000,
		[XmlEnum("111300017000")] CODE_111300017000,
		[XmlEnum("111300018000")] CODE_111300018000,
		[XmlEnum("111300019000")] CODE_111300019000,
		[XmlEnum("111300020000")] CODE_111300020000,
	}
}
