namespace Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.Dictionary
{
    public class DKindInfo_v0_1
    {
        public const string NAMESPACE = "http://rosreestr.ru/services/v0.1/commons/directories/kindInfo";

        [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://rosreestr.ru/services/v0.1/commons/directories/kindInfo")]
        [System.Xml.Serialization.XmlRootAttribute(Namespace = "http://rosreestr.ru/services/v0.1/commons/directories/kindInfo", IsNullable = false)]
        [System.Serializable()]
        [System.CodeDom.Compiler.GeneratedCode("System.Xml", "4.6.1590.0")]
        public enum DKindInfo
        {
            [System.Xml.Serialization.XmlEnumAttribute("01")]
            CODE_01,

            [System.Xml.Serialization.XmlEnumAttribute("02")]
            CODE_02,

            [System.Xml.Serialization.XmlEnumAttribute("03")]
            CODE_03,

            [System.Xml.Serialization.XmlEnumAttribute("04")]
            CODE_04,

            [System.Xml.Serialization.XmlEnumAttribute("05")]
            CODE_05,

            [System.Xml.Serialization.XmlEnumAttribute("06")]
            CODE_06,

            [System.Xml.Serialization.XmlEnumAttribute("07")]
            CODE_07,

            [System.Xml.Serialization.XmlEnumAttribute("08")]
            CODE_08,

            [System.Xml.Serialization.XmlEnumAttribute("09")]
            CODE_09,

            [System.Xml.Serialization.XmlEnumAttribute("10")]
            CODE_10,

            [System.Xml.Serialization.XmlEnumAttribute("11")]
            CODE_11,

            [System.Xml.Serialization.XmlEnumAttribute("12")]
            CODE_12,

            [System.Xml.Serialization.XmlEnumAttribute("13")]
            CODE_13,

            [System.Xml.Serialization.XmlEnumAttribute("14")]
            CODE_14,

            [System.Xml.Serialization.XmlEnumAttribute("15")]
            CODE_15,

            [System.Xml.Serialization.XmlEnumAttribute("16")]
            CODE_16,

            [System.Xml.Serialization.XmlEnumAttribute("17")]
            CODE_17,

            [System.Xml.Serialization.XmlEnumAttribute("18")]
            CODE_18,

            [System.Xml.Serialization.XmlEnumAttribute("19")]
            CODE_19,

            [System.Xml.Serialization.XmlEnumAttribute("20")]
            CODE_20,

            [System.Xml.Serialization.XmlEnumAttribute("21")]
            CODE_21,

            [System.Xml.Serialization.XmlEnumAttribute("22")]
            CODE_22,

            [System.Xml.Serialization.XmlEnumAttribute("23")]
            CODE_23,

            [System.Xml.Serialization.XmlEnumAttribute("24")]
            CODE_24,

            [System.Xml.Serialization.XmlEnumAttribute("25")]
            CODE_25,

            [System.Xml.Serialization.XmlEnumAttribute("26")]
            CODE_26,

            [System.Xml.Serialization.XmlEnumAttribute("27")]
            CODE_27,

            [System.Xml.Serialization.XmlEnumAttribute("28")]
            CODE_28,

            [System.Xml.Serialization.XmlEnumAttribute("29")]
            CODE_29,

            [System.Xml.Serialization.XmlEnumAttribute("30")]
            CODE_30,

            [System.Xml.Serialization.XmlEnumAttribute("31")]
            CODE_31,

            [System.Xml.Serialization.XmlEnumAttribute("32")]
            CODE_32,
        }
    }
}
