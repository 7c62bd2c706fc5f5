using System;
using System.CodeDom.Compiler;
using System.Xml;
using System.Xml.Serialization;


namespace Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_2_2.Dictionary
{
    public class DUsageType_v026
    {
        public const string NAMESPACE = "http://rosreestr.ru/services/v0.26/commons/directories/usageType";
        public DUsageType_v026()
        {
        }
        [GeneratedCode("System.Xml", "4.8.4084.0")]
        [Serializable()]
        [XmlType(Namespace = "http://rosreestr.ru/services/v0.26/commons/directories/usageType")]
        [XmlRoot(Namespace = "http://rosreestr.ru/services/v0.26/commons/directories/usageType", IsNullable=false)]
        public enum DUsageType
        {

            [XmlEnum("214001001001")]
            CODE_214001001001,

            [XmlEnum("214001001002")]
            CODE_214001001002,

            [XmlEnum("214001001003")]
            CODE_214001001003,

            [XmlEnum("214001001004")]
            CODE_214001001004,

            [XmlEnum("214001001005")]
            CODE_214001001005,

            [XmlEnum("214001002001")]
            CODE_214001002001,

            [XmlEnum("214001002002")]
            CODE_214001002002,

            [XmlEnum("214001002003")]
            CODE_214001002003,

            [XmlEnum("214001002004")]
            CODE_214001002004,

            [XmlEnum("214001003000")]
            CODE_214001003000,

            [XmlEnum("214001004000")]
            CODE_214001004000,

            [XmlEnum("214001005000")]
            CODE_214001005000,

            [XmlEnum("214001006000")]
            CODE_214001006000,

            [XmlEnum("214001007000")]
            CODE_214001007000,

            [XmlEnum("214001008000")]
            CODE_214001008000,

            [XmlEnum("214001009000")]
            CODE_214001009000,

            [XmlEnum("214002001001")]
            CODE_214002001001,

            [XmlEnum("214002002000")]
            CODE_214002002000,

            [XmlEnum("214002003000")]
            CODE_214002003000,

            [XmlEnum("214002004000")]
            CODE_214002004000,

            [XmlEnum("214002005000")]
            CODE_214002005000,

            [XmlEnum("214002006000")]
            CODE_214002006000,

            [XmlEnum("214002007001")]
            CODE_214002007001,

            [XmlEnum("214003001000")]
            CODE_214003001000,

            [XmlEnum("214003002000")]
            CODE_214003002000,

            [XmlEnum("214003003000")]
            CODE_214003003000,

            [XmlEnum("214003004001")]
            CODE_214003004001,

            [XmlEnum("214003004002")]
            CODE_214003004002,

            [XmlEnum("214003005001")]
            CODE_214003005001,

            [XmlEnum("214003005002")]
            CODE_214003005002,

            [XmlEnum("214003006000")]
            CODE_214003006000,

            [XmlEnum("214003007000")]
            CODE_214003007000,

            [XmlEnum("214003008000")]
            CODE_214003008000,

            [XmlEnum("214003009001")]
            CODE_214003009001,

            [XmlEnum("214003010001")]
            CODE_214003010001,

            [XmlEnum("214003010002")]
            CODE_214003010002,

            [XmlEnum("214004001000")]
            CODE_214004001000,

            [XmlEnum("214004002000")]
            CODE_214004002000,

            [XmlEnum("214004003000")]
            CODE_214004003000,

            [XmlEnum("214004004000")]
            CODE_214004004000,

            [XmlEnum("214004005000")]
            CODE_214004005000,

            [XmlEnum("214004006000")]
            CODE_214004006000,

            [XmlEnum("214004007000")]
            CODE_214004007000,

            [XmlEnum("214004008000")]
            CODE_214004008000,

            [XmlEnum("214004009001")]
            CODE_214004009001,

            [XmlEnum("214004010000")]
            CODE_214004010000,

            [XmlEnum("214005001000")]
            CODE_214005001000,

            [XmlEnum("214005002001")]
            CODE_214005002001,

            [XmlEnum("214005003000")]
            CODE_214005003000,

            [XmlEnum("214005004000")]
            CODE_214005004000,

            [XmlEnum("214005005000")]
            CODE_214005005000,

            [XmlEnum("214006001000")]
            CODE_214006001000,

            [XmlEnum("214006002001")]
            CODE_214006002001,

            [XmlEnum("214006003001")]
            CODE_214006003001,

            [XmlEnum("214006004000")]
            CODE_214006004000,

            [XmlEnum("214006005000")]
            CODE_214006005000,

            [XmlEnum("214006006000")]
            CODE_214006006000,

            [XmlEnum("214006007001")]
            CODE_214006007001,

            [XmlEnum("214006008000")]
            CODE_214006008000,

            [XmlEnum("214006009000")]
            CODE_214006009000,

            [XmlEnum("214006011000")]
            CODE_214006011000,

            [XmlEnum("214007000000")]
            CODE_214007000000,

            [XmlEnum("214008001000")]
            CODE_214008001000,

            [XmlEnum("214008002000")]
            CODE_214008002000,

            [XmlEnum("214008003000")]
            CODE_214008003000,

            [XmlEnum("214008004000")]
            CODE_214008004000,

            [XmlEnum("214008005000")]
            CODE_214008005000,

            [XmlEnum("214009000000")]
            CODE_214009000000,

            [XmlEnum("214010000000")]
            CODE_214010000000,

            [XmlEnum("214011000000")]
            CODE_214011000000,

            [XmlEnum("214012000000")]
            CODE_214012000000,

            [XmlEnum("214013000000")]
            CODE_214013000000,

            [XmlEnum("214014000000")]
            CODE_214014000000,

            [XmlEnum("214015000000")]
            CODE_214015000000,

            [XmlEnum("214016001000")]
            CODE_214016001000,

            [XmlEnum("214017000000")]
            CODE_214017000000,

            [XmlEnum("214018001000")]
            CODE_214018001000,

            [XmlEnum("214018002000")]
            CODE_214018002000,

            [XmlEnum("214018003000")]
            CODE_214018003000,

            [XmlEnum("214018004000")]
            CODE_214018004000,

            [XmlEnum("214019000000")]
            CODE_214019000000,

            [XmlEnum("214020000000")]
            CODE_214020000000,

            [XmlEnum("214021000000")]
            CODE_214021000000,

            [XmlEnum("214022000000")]
            CODE_214022000000,

            [XmlEnum("214023000000")]
            CODE_214023000000,

            [XmlEnum("214024000000")]
            CODE_214024000000,

            [XmlEnum("214025000000")]
            CODE_214025000000,

            [XmlEnum("214026000000")]
            CODE_214026000000,

            [XmlEnum("214027001000")]
            CODE_214027001000,

            [XmlEnum("214027002000")]
            CODE_214027002000,

            [XmlEnum("214027003000")]
            CODE_214027003000,

            [XmlEnum("214099000000")]
            CODE_214099000000,
        }
    }
}
