using System;
using System.Xml.Serialization;

namespace Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.Dictionary;

public class DCadastralAction_v0_1
{
    public const string NAMESPACE = "http://rosreestr.ru/services/v0.1/commons/directories/cadastralAction";

    [Serializable]
    [System.CodeDom.Compiler.GeneratedCode("System.Xml", "4.6.1590.0")]
    [XmlType(Namespace = NAMESPACE)]
    [XmlRoot(Namespace = NAMESPACE, IsNullable = false)]
    public enum DCadastralAction
    {
        [XmlEnum("111200001000")]
        CODE_111200001000,

        [XmlEnum("111200002000")]
        CODE_111200002000,

        [XmlEnum("111200003010")]
        CODE_111200003010,

        [XmlEnum("111200003020")]
        CODE_111200003020,

        [XmlEnum("111200003030")]
        CODE_111200003030,

        [XmlEnum("111200003040")]
        CODE_111200003040,

        [XmlEnum("111200003050")]
        CODE_111200003050,

        [XmlEnum("111200003060")]
        CODE_111200003060,

        [XmlEnum("111200003070")]
        CODE_111200003070,

        [XmlEnum("111200004000")]
        CODE_111200004000,
    }
}
