namespace Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.Dictionary
{
    public class DInterdepObjectType_v0_1
    {
        public const string NAMESPACE = "http://rosreestr.ru/services/v0.1/commons/directories/interdepobjecttype";

        [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://rosreestr.ru/services/v0.1/commons/directories/interdepobjecttype")]
        [System.Xml.Serialization.XmlRootAttribute(Namespace = "http://rosreestr.ru/services/v0.1/commons/directories/interdepobjecttype", IsNullable = false)]
        [System.Serializable()]
        [System.CodeDom.Compiler.GeneratedCode("System.Xml", "4.6.1590.0")]
        public enum DInterdepObjectType
        {
            [System.Xml.Serialization.XmlEnumAttribute("002001002000")]
            CODE_002001002000,

            [System.Xml.Serialization.XmlEnumAttribute("002001003000")]
            CODE_002001003000,

            [System.Xml.Serialization.XmlEnumAttribute("002001004000")]
            CODE_002001004000,
        }
    }
}
