using System.Xml.Serialization;

namespace Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.Dictionary;

public class DStatementType_v0_1
{
	public const string NAMESPACE = "http://rosreestr.ru/services/v0.1/commons/directories/statementType";

	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
	[System.SerializableAttribute]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace = NAMESPACE)]
	[System.Xml.Serialization.XmlRootAttribute(Namespace = NAMESPACE, IsNullable = false)]
	public enum DStatementType
	{
		[XmlEnum("558610100000")] CODE_558610100000,
		[XmlEnum("558610200000")] CODE_558610200000,
		[XmlEnum("558610300000")] CODE_558610300000,
		[XmlEnum("558610400000")] CODE_558610400000,
		[XmlEnum("558610500000")] CODE_558610500000,
		[XmlEnum("558610600000")] CODE_558610600000,
		[XmlEnum("558610700000")] CODE_558610700000,
		[XmlEnum("558610800000")] CODE_558610800000,
		[XmlEnum("558610900000")] CODE_558610900000,
		[XmlEnum("558620100000")] CODE_558620100000,
		[XmlEnum("558621000000")] CODE_558621000000,
		[XmlEnum("558620200000")] CODE_558620200000,
		[XmlEnum("558620300000")] CODE_558620300000,
		[XmlEnum("558620400000")] CODE_558620400000,
		[XmlEnum("558620500000")] CODE_558620500000,
		[XmlEnum("558620600000")] CODE_558620600000,
		[XmlEnum("558620700000")] CODE_558620700000,
		[XmlEnum("558620800000")] CODE_558620800000,
		[XmlEnum("558620900000")] CODE_558620900000,
		[XmlEnum("558630100000")] CODE_558630100000,
		[XmlEnum("558630200000")] CODE_558630200000,
		[XmlEnum("558630300000")] CODE_558630300000,
		[XmlEnum("558630400000")] CODE_558630400000,
	}
}
