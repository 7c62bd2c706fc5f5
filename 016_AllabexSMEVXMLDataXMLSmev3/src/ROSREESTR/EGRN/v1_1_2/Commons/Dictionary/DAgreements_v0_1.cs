using System;
using System.Xml.Serialization;

namespace Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.Dictionary;

public class DAgreements_v0_1
{
    public const string NAMESPACE = "http://rosreestr.ru/services/v0.1/commons/directories/agreements";

    [Serializable]
    [System.CodeDom.Compiler.GeneratedCode("System.Xml", "4.6.1590.0")]
    [XmlType(Namespace = NAMESPACE)]
    [XmlRoot(Namespace = NAMESPACE, IsNullable = false)]
    public enum DActualDataAgreements
    {
        [XmlEnum("01")]
        CODE_01,

        [XmlEnum("02")]
        CODE_02,

        [XmlEnum("03")]
        CODE_03,

        [XmlEnum("04")]
        CODE_04,
    }

    [Serializable]
    [System.CodeDom.Compiler.GeneratedCode("System.Xml", "4.6.1590.0")]
    [XmlType(Namespace = NAMESPACE)]
    [XmlRoot(Namespace = NAMESPACE, IsNullable = false)]
    public enum DPersDataAgreements
    {
        [XmlEnum("01")]
        CODE_01,

        [XmlEnum("02")]
        CODE_02,
    }

    [Serializable]
    [System.CodeDom.Compiler.GeneratedCode("System.Xml", "4.6.1590.0")]
    [XmlType(Namespace = NAMESPACE)]
    [XmlRoot(Namespace = NAMESPACE, IsNullable = false)]
    public enum DQualityOfServiceAgreements
    {
        [XmlEnum("01")]
        CODE_01,

        [XmlEnum("02")]
        CODE_02,
    }
}
