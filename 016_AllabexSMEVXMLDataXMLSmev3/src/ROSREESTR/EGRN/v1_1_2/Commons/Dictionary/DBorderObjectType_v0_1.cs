using System;
using System.Xml.Serialization;

namespace Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.Dictionary;

public class DBorderObjectType_v0_1
{
    public const string NAMESPACE = "http://rosreestr.ru/services/v0.1/commons/directories/borderObjectType";

    [Serializable]
    [System.CodeDom.Compiler.GeneratedCode("System.Xml", "4.6.1590.0")]
    [XmlType(Namespace = NAMESPACE)]
    [XmlRoot(Namespace = NAMESPACE, IsNullable = false)]
    public enum DBorderObjectType
    {
        [XmlEnum("1")]
        CODE_1,

        [XmlEnum("2")]
        CODE_2,

        [XmlEnum("3")]
        CODE_3,

        [XmlEnum("4")]
        CODE_4,

        [XmlEnum("5")]
        CODE_5,

        [XmlEnum("6")]
        CODE_6,

        [XmlEnum("7")]
        CODE_7,

        [XmlEnum("8")]
        CODE_8,

        [XmlEnum("9")]
        CODE_9,

        [XmlEnum("10")]
        CODE_10,

        [XmlEnum("11")]
        CODE_11,

        [XmlEnum("12")]
        CODE_12,

        [XmlEnum("13")]
        CODE_13,

        [XmlEnum("14")]
        CODE_14,

        [XmlEnum("15")]
        CODE_15,

        [XmlEnum("16")]
        CODE_16,

        [XmlEnum("17")]
        CODE_17,
    }
}
