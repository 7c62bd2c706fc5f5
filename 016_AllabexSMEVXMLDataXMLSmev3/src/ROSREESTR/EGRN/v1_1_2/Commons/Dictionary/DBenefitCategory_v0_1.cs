using System;
using System.Xml.Serialization;

namespace Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.Dictionary;

public class DBenefitCategory_v0_1
{
    public const string NAMESPACE = "http://rosreestr.ru/services/v0.1/commons/directories/benefitCategory";

    [Serializable]
    [System.CodeDom.Compiler.GeneratedCode("System.Xml", "4.6.1590.0")]
    [XmlType(Namespace = NAMESPACE)]
    [XmlRoot(Namespace = NAMESPACE, IsNullable = false)]
    public enum DBenefitCategory
    {
        [XmlEnum("358000000001")]
        CODE_358000000001,

        [XmlEnum("358000000002")]
        CODE_358000000002,

        [XmlEnum("358000000003")]
        CODE_358000000003,

        [XmlEnum("358000000004")]
        CODE_358000000004,

        [XmlEnum("358000000005")]
        CODE_358000000005,

        [XmlEnum("358000000006")]
        CODE_358000000006,

        [XmlEnum("358000000007")]
        CODE_358000000007,

        [XmlEnum("358000000008")]
        CODE_358000000008,

        [XmlEnum("358000000009")]
        CODE_358000000009,
    }
}
