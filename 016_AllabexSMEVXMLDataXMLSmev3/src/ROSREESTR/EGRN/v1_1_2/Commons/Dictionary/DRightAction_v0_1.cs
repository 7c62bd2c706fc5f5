using System.Xml.Serialization;

namespace Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.Dictionary;

public class DRightAction_v0_1
{
	public const string NAMESPACE = "http://rosreestr.ru/services/v0.1/commons/directories/rightAction";

	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
	[System.SerializableAttribute]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace = NAMESPACE)]
	[System.Xml.Serialization.XmlRootAttribute(Namespace = NAMESPACE, IsNullable = false)]
	public enum DRightAction
	{
		[XmlEnum("111100001000")] CODE_111100001000,
		[XmlEnum("111100002000")] CODE_111100002000,
		[XmlEnum("111100003000")] CODE_111100003000,
		[XmlEnum("111100004000")] CODE_111100004000,
		[XmlEnum("111100005000")] CODE_111100005000,
		[XmlEnum("111100006000")] CODE_111100006000,
		[XmlEnum("111100007000")] CODE_111100007000,
		[XmlEnum("111100008000")] CODE_111100008000,
	}
}
