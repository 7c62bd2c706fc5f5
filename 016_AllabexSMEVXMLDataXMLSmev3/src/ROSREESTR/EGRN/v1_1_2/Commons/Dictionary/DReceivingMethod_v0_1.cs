namespace Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.Dictionary
{
    public class DReceivingMethod_v0_1
    {
        public const string NAMESPACE = "http://rosreestr.ru/services/v0.1/commons/directories/receivingMethod";

        [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://rosreestr.ru/services/v0.1/commons/directories/receivingMethod")]
        [System.Xml.Serialization.XmlRootAttribute(Namespace = "http://rosreestr.ru/services/v0.1/commons/directories/receivingMethod", IsNullable = false)]
        [System.Serializable()]
        [System.CodeDom.Compiler.GeneratedCode("System.Xml", "4.6.1590.0")]
        public enum DEGRNRequestReceivingMethod
        {
            [System.Xml.Serialization.XmlEnumAttribute("regRightAuthority")]
            RegRightAuthority = 0,

            [System.Xml.Serialization.XmlEnumAttribute("mfc")]
            MFC = 1,

            [System.Xml.Serialization.XmlEnumAttribute("postalDelivery")]
            PostalDelivery = 2,

            [System.Xml.Serialization.XmlEnumAttribute("electronically")]
            Electronically = 3,
        }

        [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://rosreestr.ru/services/v0.1/commons/directories/receivingMethod")]
        [System.Xml.Serialization.XmlRootAttribute(Namespace = "http://rosreestr.ru/services/v0.1/commons/directories/receivingMethod", IsNullable = false)]
        [System.Serializable()]
        [System.CodeDom.Compiler.GeneratedCode("System.Xml", "4.6.1590.0")]
        public enum DReceivingMethod
        {
            [System.Xml.Serialization.XmlEnumAttribute("regRightAuthority")]
            RegRightAuthority = 0,

            [System.Xml.Serialization.XmlEnumAttribute("mfc")]
            MFC = 1,

            [System.Xml.Serialization.XmlEnumAttribute("extReceipt")]
            ExtReceipt = 2,

            [System.Xml.Serialization.XmlEnumAttribute("postalDelivery")]
            PostalDelivery = 3,

            [System.Xml.Serialization.XmlEnumAttribute("electronically")]
            Electronically = 4,
        }
    }
}
