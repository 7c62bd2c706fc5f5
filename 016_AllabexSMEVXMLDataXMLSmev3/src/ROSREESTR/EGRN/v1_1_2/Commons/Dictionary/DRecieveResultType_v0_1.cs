namespace Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.Dictionary
{
    public class DRecieveResultType_v0_1
    {
        public const string NAMESPACE = "http://rosreestr.ru/services/v0.1/commons/directories/recieveResultType";

        [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://rosreestr.ru/services/v0.1/commons/directories/recieveResultType")]
        [System.Xml.Serialization.XmlRootAttribute(Namespace = "http://rosreestr.ru/services/v0.1/commons/directories/recieveResultType", IsNullable = false)]
        [System.Serializable()]
        [System.CodeDom.Compiler.GeneratedCode("System.Xml", "4.6.1590.0")]
        public enum DERGRNRequestReceiveResultType
        {
            [System.Xml.Serialization.XmlEnumAttribute("regRightAuthority")]
            RegRightAuthority = 0,

            [System.Xml.Serialization.XmlEnumAttribute("mfc")]
            MFC = 1,

            [System.Xml.Serialization.XmlEnumAttribute("postMail")]
            POSTMail = 2,

            [System.Xml.Serialization.XmlEnumAttribute("webService")]
            WebService = 3,

            [System.Xml.Serialization.XmlEnumAttribute("eMail")]
            EMail = 4,
        }

        [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://rosreestr.ru/services/v0.1/commons/directories/recieveResultType")]
        [System.Xml.Serialization.XmlRootAttribute(Namespace = "http://rosreestr.ru/services/v0.1/commons/directories/recieveResultType", IsNullable = false)]
        [System.Serializable()]
        [System.CodeDom.Compiler.GeneratedCode("System.Xml", "4.6.1590.0")]
        public enum DRecieveResultType
        {
            [System.Xml.Serialization.XmlEnumAttribute("regRightAuthority")]
            RegRightAuthority = 0,

            [System.Xml.Serialization.XmlEnumAttribute("mfc")]
            MFC = 1,

            [System.Xml.Serialization.XmlEnumAttribute("courier")]
            Courier = 2,

            [System.Xml.Serialization.XmlEnumAttribute("postMail")]
            POSTMail = 3,

            [System.Xml.Serialization.XmlEnumAttribute("webService")]
            WebService = 4,

            [System.Xml.Serialization.XmlEnumAttribute("eMail")]
            EMail = 5,
        }
    }
}
