namespace Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.Dictionary
{
    public class DRegionsRF_v0_1
    {
        public const string NAMESPACE = "http://rosreestr.ru/services/v0.1/commons/directories/regionrf";

        [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://rosreestr.ru/services/v0.1/commons/directories/regionrf")]
        [System.Xml.Serialization.XmlRootAttribute(Namespace = "http://rosreestr.ru/services/v0.1/commons/directories/regionrf", IsNullable = false)]
        [System.Serializable()]
        [System.CodeDom.Compiler.GeneratedCode("System.Xml", "4.6.1590.0")]
        public enum dRegionsRF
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

            [System.Xml.Serialization.XmlEnumAttribute("33")]
            CODE_33,

            [System.Xml.Serialization.XmlEnumAttribute("34")]
            CODE_34,

            [System.Xml.Serialization.XmlEnumAttribute("35")]
            CODE_35,

            [System.Xml.Serialization.XmlEnumAttribute("36")]
            CODE_36,

            [System.Xml.Serialization.XmlEnumAttribute("37")]
            CODE_37,

            [System.Xml.Serialization.XmlEnumAttribute("38")]
            CODE_38,

            [System.Xml.Serialization.XmlEnumAttribute("39")]
            CODE_39,

            [System.Xml.Serialization.XmlEnumAttribute("40")]
            CODE_40,

            [System.Xml.Serialization.XmlEnumAttribute("41")]
            CODE_41,

            [System.Xml.Serialization.XmlEnumAttribute("42")]
            CODE_42,

            [System.Xml.Serialization.XmlEnumAttribute("43")]
            CODE_43,

            [System.Xml.Serialization.XmlEnumAttribute("44")]
            CODE_44,

            [System.Xml.Serialization.XmlEnumAttribute("45")]
            CODE_45,

            [System.Xml.Serialization.XmlEnumAttribute("46")]
            CODE_46,

            [System.Xml.Serialization.XmlEnumAttribute("47")]
            CODE_47,

            [System.Xml.Serialization.XmlEnumAttribute("48")]
            CODE_48,

            [System.Xml.Serialization.XmlEnumAttribute("49")]
            CODE_49,

            [System.Xml.Serialization.XmlEnumAttribute("50")]
            CODE_50,

            [System.Xml.Serialization.XmlEnumAttribute("51")]
            CODE_51,

            [System.Xml.Serialization.XmlEnumAttribute("52")]
            CODE_52,

            [System.Xml.Serialization.XmlEnumAttribute("53")]
            CODE_53,

            [System.Xml.Serialization.XmlEnumAttribute("54")]
            CODE_54,

            [System.Xml.Serialization.XmlEnumAttribute("55")]
            CODE_55,

            [System.Xml.Serialization.XmlEnumAttribute("56")]
            CODE_56,

            [System.Xml.Serialization.XmlEnumAttribute("57")]
            CODE_57,

            [System.Xml.Serialization.XmlEnumAttribute("58")]
            CODE_58,

            [System.Xml.Serialization.XmlEnumAttribute("59")]
            CODE_59,

            [System.Xml.Serialization.XmlEnumAttribute("60")]
            CODE_60,

            [System.Xml.Serialization.XmlEnumAttribute("61")]
            CODE_61,

            [System.Xml.Serialization.XmlEnumAttribute("62")]
            CODE_62,

            [System.Xml.Serialization.XmlEnumAttribute("63")]
            CODE_63,

            [System.Xml.Serialization.XmlEnumAttribute("64")]
            CODE_64,

            [System.Xml.Serialization.XmlEnumAttribute("65")]
            CODE_65,

            [System.Xml.Serialization.XmlEnumAttribute("66")]
            CODE_66,

            [System.Xml.Serialization.XmlEnumAttribute("67")]
            CODE_67,

            [System.Xml.Serialization.XmlEnumAttribute("68")]
            CODE_68,

            [System.Xml.Serialization.XmlEnumAttribute("69")]
            CODE_69,

            [System.Xml.Serialization.XmlEnumAttribute("70")]
            CODE_70,

            [System.Xml.Serialization.XmlEnumAttribute("71")]
            CODE_71,

            [System.Xml.Serialization.XmlEnumAttribute("72")]
            CODE_72,

            [System.Xml.Serialization.XmlEnumAttribute("73")]
            CODE_73,

            [System.Xml.Serialization.XmlEnumAttribute("74")]
            CODE_74,

            [System.Xml.Serialization.XmlEnumAttribute("75")]
            CODE_75,

            [System.Xml.Serialization.XmlEnumAttribute("76")]
            CODE_76,

            [System.Xml.Serialization.XmlEnumAttribute("77")]
            CODE_77,

            [System.Xml.Serialization.XmlEnumAttribute("78")]
            CODE_78,

            [System.Xml.Serialization.XmlEnumAttribute("79")]
            CODE_79,

            [System.Xml.Serialization.XmlEnumAttribute("83")]
            CODE_83,

            [System.Xml.Serialization.XmlEnumAttribute("86")]
            CODE_86,

            [System.Xml.Serialization.XmlEnumAttribute("87")]
            CODE_87,

            [System.Xml.Serialization.XmlEnumAttribute("89")]
            CODE_89,

            [System.Xml.Serialization.XmlEnumAttribute("91")]
            CODE_91,

            [System.Xml.Serialization.XmlEnumAttribute("92")]
            CODE_92,

            [System.Xml.Serialization.XmlEnumAttribute("98")]
            CODE_98,

            [System.Xml.Serialization.XmlEnumAttribute("99")]
            CODE_99,
        }
    }
}
