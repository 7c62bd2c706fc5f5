using System;
using System.CodeDom.Compiler;
using System.Xml;
using System.Xml.Serialization;
namespace Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_2_2.Commons
{
    public class DRegionsRF_v1_0_0
    {
        public const string NAMESPACE = "http://rosreestr.ru/services/v0.26/commons/directories/regionrf/1.0.0";
        public DRegionsRF_v1_0_0()
        {
        }
        [GeneratedCode("System.Xml", "4.8.4084.0")]
        [Serializable()]
        [XmlType(Namespace = "http://rosreestr.ru/services/v0.26/commons/directories/regionrf/1.0.0")]
        [XmlRoot(Namespace = "http://rosreestr.ru/services/v0.26/commons/directories/regionrf/1.0.0", IsNullable=false)]
        public enum dRegionsRF
        {

            [XmlEnum("01")]
            CODE_01,

            [XmlEnum("02")]
            CODE_02,

            [XmlEnum("03")]
            CODE_03,

            [XmlEnum("04")]
            CODE_04,

            [XmlEnum("05")]
            CODE_05,

            [XmlEnum("06")]
            CODE_06,

            [XmlEnum("07")]
            CODE_07,

            [XmlEnum("08")]
            CODE_08,

            [XmlEnum("09")]
            CODE_09,

            [XmlEnum("10")]
            CODE_10,

            [XmlEnum("11")]
            CODE_11,

            [XmlEnum("12")]
            CODE_12,

            [XmlEnum("13")]
            CODE_13,

            [XmlEnum("14")]
            CODE_14,

            [XmlEnum("15")]
            CODE_15,

            [XmlEnum("16")]
            CODE_16,

            [XmlEnum("17")]
            CODE_17,

            [XmlEnum("18")]
            CODE_18,

            [XmlEnum("19")]
            CODE_19,

            [XmlEnum("20")]
            CODE_20,

            [XmlEnum("21")]
            CODE_21,

            [XmlEnum("22")]
            CODE_22,

            [XmlEnum("23")]
            CODE_23,

            [XmlEnum("24")]
            CODE_24,

            [XmlEnum("25")]
            CODE_25,

            [XmlEnum("26")]
            CODE_26,

            [XmlEnum("27")]
            CODE_27,

            [XmlEnum("28")]
            CODE_28,

            [XmlEnum("29")]
            CODE_29,

            [XmlEnum("30")]
            CODE_30,

            [XmlEnum("31")]
            CODE_31,

            [XmlEnum("32")]
            CODE_32,

            [XmlEnum("33")]
            CODE_33,

            [XmlEnum("34")]
            CODE_34,

            [XmlEnum("35")]
            CODE_35,

            [XmlEnum("36")]
            CODE_36,

            [XmlEnum("37")]
            CODE_37,

            [XmlEnum("38")]
            CODE_38,

            [XmlEnum("39")]
            CODE_39,

            [XmlEnum("40")]
            CODE_40,

            [XmlEnum("41")]
            CODE_41,

            [XmlEnum("42")]
            CODE_42,

            [XmlEnum("43")]
            CODE_43,

            [XmlEnum("44")]
            CODE_44,

            [XmlEnum("45")]
            CODE_45,

            [XmlEnum("46")]
            CODE_46,

            [XmlEnum("47")]
            CODE_47,

            [XmlEnum("48")]
            CODE_48,

            [XmlEnum("49")]
            CODE_49,

            [XmlEnum("50")]
            CODE_50,

            [XmlEnum("51")]
            CODE_51,

            [XmlEnum("52")]
            CODE_52,

            [XmlEnum("53")]
            CODE_53,

            [XmlEnum("54")]
            CODE_54,

            [XmlEnum("55")]
            CODE_55,

            [XmlEnum("56")]
            CODE_56,

            [XmlEnum("57")]
            CODE_57,

            [XmlEnum("58")]
            CODE_58,

            [XmlEnum("59")]
            CODE_59,

            [XmlEnum("60")]
            CODE_60,

            [XmlEnum("61")]
            CODE_61,

            [XmlEnum("62")]
            CODE_62,

            [XmlEnum("63")]
            CODE_63,

            [XmlEnum("64")]
            CODE_64,

            [XmlEnum("65")]
            CODE_65,

            [XmlEnum("66")]
            CODE_66,

            [XmlEnum("67")]
            CODE_67,

            [XmlEnum("68")]
            CODE_68,

            [XmlEnum("69")]
            CODE_69,

            [XmlEnum("70")]
            CODE_70,

            [XmlEnum("71")]
            CODE_71,

            [XmlEnum("72")]
            CODE_72,

            [XmlEnum("73")]
            CODE_73,

            [XmlEnum("74")]
            CODE_74,

            [XmlEnum("75")]
            CODE_75,

            [XmlEnum("76")]
            CODE_76,

            [XmlEnum("77")]
            CODE_77,

            [XmlEnum("78")]
            CODE_78,

            [XmlEnum("79")]
            CODE_79,

            [XmlEnum("83")]
            CODE_83,

            [XmlEnum("86")]
            CODE_86,

            [XmlEnum("87")]
            CODE_87,

            [XmlEnum("89")]
            CODE_89,

            [XmlEnum("91")]
            CODE_91,

            [XmlEnum("92")]
            CODE_92,

            [XmlEnum("98")]
            CODE_98,

            [XmlEnum("99")]
            CODE_99,
        }
    }
}
