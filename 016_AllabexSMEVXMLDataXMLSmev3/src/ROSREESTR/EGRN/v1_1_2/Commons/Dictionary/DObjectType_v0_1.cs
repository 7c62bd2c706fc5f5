namespace Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.Dictionary
{
    public class DObjectType_v0_1
    {
        public const string NAMESPACE = "http://rosreestr.ru/services/v0.1/commons/directories/objectType";

        [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://rosreestr.ru/services/v0.1/commons/directories/objectType")]
        [System.Xml.Serialization.XmlRootAttribute(Namespace = "http://rosreestr.ru/services/v0.1/commons/directories/objectType", IsNullable = false)]
        [System.Serializable()]
        [System.CodeDom.Compiler.GeneratedCode("System.Xml", "4.6.1590.0")]
        public enum DObjectType
        {
            [System.Xml.Serialization.XmlEnumAttribute("002001001000")]
            CODE_002001001000,

            [System.Xml.Serialization.XmlEnumAttribute("002001002000")]
            CODE_002001002000,

            [System.Xml.Serialization.XmlEnumAttribute("002001003000")]
            CODE_002001003000,

            [System.Xml.Serialization.XmlEnumAttribute("002001004000")]
            CODE_002001004000,

            [System.Xml.Serialization.XmlEnumAttribute("002001005000")]
            CODE_002001005000,

            [System.Xml.Serialization.XmlEnumAttribute("002001006000")]
            CODE_002001006000,

            [System.Xml.Serialization.XmlEnumAttribute("002001008000")]
            CODE_002001008000,

            [System.Xml.Serialization.XmlEnumAttribute("002001009000")]
            CODE_002001009000,

            [System.Xml.Serialization.XmlEnumAttribute("002001010000")]
            CODE_002001010000,
        }
    }
}
