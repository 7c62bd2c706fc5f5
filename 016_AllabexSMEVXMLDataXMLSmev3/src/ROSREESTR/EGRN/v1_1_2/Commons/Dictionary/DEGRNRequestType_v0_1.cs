namespace Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.Dictionary
{
    public class DEGRNRequestType_v0_1
    {
        public const string NAMESPACE = "http://rosreestr.ru/services/v0.1/commons/directories/egrnrequesttype";

        [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://rosreestr.ru/services/v0.1/commons/directories/egrnrequesttype")]
        [System.Xml.Serialization.XmlRootAttribute(Namespace = "http://rosreestr.ru/services/v0.1/commons/directories/egrnrequesttype", IsNullable = false)]
        [System.Serializable()]
        [System.CodeDom.Compiler.GeneratedCode("System.Xml", "4.6.1590.0")]
        public enum DEGRNRequestType
        {
            [System.Xml.Serialization.XmlEnumAttribute("558630100000")]
            CODE_558630100000,

            [System.Xml.Serialization.XmlEnumAttribute("558630200000")]
            CODE_558630200000,

            [System.Xml.Serialization.XmlEnumAttribute("558630300000")]
            CODE_558630300000,

            [System.Xml.Serialization.XmlEnumAttribute("558630400000")]
            CODE_558630400000,

            [System.Xml.Serialization.XmlEnumAttribute("558630500000")]
            CODE_558630500000,
        }
    }
}
