using System;
using System.CodeDom.Compiler;
using System.Xml;
using System.Xml.Serialization;
namespace Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_2_2.Commons
{
    public class DActionCode_v1_0_0
    {
        public const string NAMESPACE = "http://rosreestr.ru/services/v0.26/commons/directories/actionCode/1.0.0";
        public DActionCode_v1_0_0()
        {
        }
        [GeneratedCode("System.Xml", "4.8.4084.0")]
        [Serializable()]
        [XmlType(Namespace = "http://rosreestr.ru/services/v0.26/commons/directories/actionCode/1.0.0")]
        [XmlRoot(Namespace = "http://rosreestr.ru/services/v0.26/commons/directories/actionCode/1.0.0", IsNullable=false)]
        public enum DActionCode
        {

            [XmlEnum("659111111111")]
            CODE_659111111111,

            [XmlEnum("659111111112")]
            CODE_659111111112,

            [XmlEnum("659111111113")]
            CODE_659111111113,

            [XmlEnum("659111111114")]
            CODE_659111111114,

            [XmlEnum("659211111111")]
            CODE_659211111111,

            [XmlEnum("659211111112")]
            CODE_659211111112,

            [XmlEnum("659211111113")]
            CODE_659211111113,

            [XmlEnum("659211111114")]
            CODE_659211111114,

            [XmlEnum("659211111115")]
            CODE_659211111115,

            [XmlEnum("659211111116")]
            CODE_659211111116,

            [XmlEnum("659211111117")]
            CODE_659211111117,

            [XmlEnum("659311111111")]
            CODE_659311111111,

            [XmlEnum("659311111112")]
            CODE_659311111112,

            [XmlEnum("659311111113")]
            CODE_659311111113,

            [XmlEnum("659311111114")]
            CODE_659311111114,

            [XmlEnum("659311111115")]
            CODE_659311111115,

            [XmlEnum("659311111116")]
            CODE_659311111116,

            [XmlEnum("659311111117")]
            CODE_659311111117,

            [XmlEnum("659411111111")]
            CODE_659411111111,

            [XmlEnum("659411111112")]
            CODE_659411111112,

            [XmlEnum("659411111113")]
            CODE_659411111113,

            [XmlEnum("659411111114")]
            CODE_659411111114,

            [XmlEnum("659411111115")]
            CODE_659411111115,

            [XmlEnum("659411111116")]
            CODE_659411111116,

            [XmlEnum("659411111117")]
            CODE_659411111117,

            [XmlEnum("659411111118")]
            CODE_659411111118,

            [XmlEnum("659411111119")]
            CODE_659411111119,

            [XmlEnum("659411111120")]
            CODE_659411111120,

            [XmlEnum("659411111121")]
            CODE_659411111121,

            [XmlEnum("659411111122")]
            CODE_659411111122,

            [XmlEnum("659411111123")]
            CODE_659411111123,

            [XmlEnum("659411111124")]
            CODE_659411111124,

            [XmlEnum("659411111125")]
            CODE_659411111125,

            [XmlEnum("659411111126")]
            CODE_659411111126,

            [XmlEnum("659411111127")]
            CODE_659411111127,

            [XmlEnum("659411111128")]
            CODE_659411111128,

            [XmlEnum("659411111129")]
            CODE_659411111129,

            [XmlEnum("659411111130")]
            CODE_659411111130,

            [XmlEnum("659411111131")]
            CODE_659411111131,

            [XmlEnum("659411111132")]
            CODE_659411111132,

            [XmlEnum("659411111133")]
            CODE_659411111133,

            [XmlEnum("659411111134")]
            CODE_659411111134,

            [XmlEnum("659411111135")]
            CODE_659411111135,

            [XmlEnum("659411111136")]
            CODE_659411111136,

            [XmlEnum("659411111137")]
            CODE_659411111137,

            [XmlEnum("659411111138")]
            CODE_659411111138,

            [XmlEnum("659411111139")]
            CODE_659411111139,

            [XmlEnum("659411111140")]
            CODE_659411111140,

            [XmlEnum("659411111141")]
            CODE_659411111141,

            [XmlEnum("659411111142")]
            CODE_659411111142,

            [XmlEnum("659411111143")]
            CODE_659411111143,

            [XmlEnum("659411111144")]
            CODE_659411111144,

            [XmlEnum("659511111111")]
            CODE_659511111111,

            [XmlEnum("659511111112")]
            CODE_659511111112,

            [XmlEnum("659511111113")]
            CODE_659511111113,

            [XmlEnum("659511111114")]
            CODE_659511111114,

            [XmlEnum("659511111115")]
            CODE_659511111115,

            [XmlEnum("659511111116")]
            CODE_659511111116,

            [XmlEnum("659511111117")]
            CODE_659511111117,

            [XmlEnum("659511111118")]
            CODE_659511111118,

            [XmlEnum("659511111119")]
            CODE_659511111119,
        }
    }
}
