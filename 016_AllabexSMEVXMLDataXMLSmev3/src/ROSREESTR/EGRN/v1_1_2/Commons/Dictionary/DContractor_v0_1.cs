using System;
using System.Xml.Serialization;

namespace Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.Dictionary;

public class DContractor_v0_1
{
    public const string NAMESPACE = "http://rosreestr.ru/services/v0.1/commons/directories/contractor";

    [Serializable]
    [System.CodeDom.Compiler.GeneratedCode("System.Xml", "4.6.1590.0")]
    [XmlType(Namespace = NAMESPACE)]
    [XmlRoot(Namespace = NAMESPACE, IsNullable = false)]
    public enum DContractor
    {
        [XmlEnum("1")]
        CODE_1,

        [XmlEnum("2")]
        CODE_2,

        [XmlEnum("3")]
        CODE_3,
    }
}
