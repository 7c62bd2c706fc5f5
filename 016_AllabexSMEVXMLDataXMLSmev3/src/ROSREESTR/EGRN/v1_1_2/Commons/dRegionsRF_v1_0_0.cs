using System;
using System.CodeDom.Compiler;
using System.Xml;
using System.Xml.Serialization;

namespace Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons
{
    public class dRegionsRF_v1_0_0
    {
        public const string NAMESPACE = "urn://x-artefacts-rosreestr-gov-ru/virtual-services/egrn-statement/dRegionsRF/1.0.0";
        public dRegionsRF_v1_0_0()
        {

        }
        
        /// <remarks/>
        [XmlType(Namespace = NAMESPACE)]
        [XmlRoot(Namespace = NAMESPACE, IsNullable = false)]
        [Serializable()]
        [GeneratedCode("System.Xml", "4.6.1590.0")]
        public enum sRegionsRF
        {
            /// <remarks/>
            [XmlEnum("01")]
            CODE_01,

            /// <remarks/>
            [XmlEnum("02")]
            CODE_02,

            /// <remarks/>
            [XmlEnum("03")]
            CODE_03,

            /// <remarks/>
            [XmlEnum("04")]
            CODE_04,

            /// <remarks/>
            [XmlEnum("05")]
            CODE_05,

            /// <remarks/>
            [XmlEnum("06")]
            CODE_06,

            /// <remarks/>
            [XmlEnum("07")]
            CODE_07,

            /// <remarks/>
            [XmlEnum("08")]
            CODE_08,

            /// <remarks/>
            [XmlEnum("09")]
            CODE_09,

            /// <remarks/>
            [XmlEnum("10")]
            CODE_10,

            /// <remarks/>
            [XmlEnum("11")]
            CODE_11,

            /// <remarks/>
            [XmlEnum("12")]
            CODE_12,

            /// <remarks/>
            [XmlEnum("13")]
            CODE_13,

            /// <remarks/>
            [XmlEnum("14")]
            CODE_14,

            /// <remarks/>
            [XmlEnum("15")]
            CODE_15,

            /// <remarks/>
            [XmlEnum("16")]
            CODE_16,

            /// <remarks/>
            [XmlEnum("17")]
            CODE_17,

            /// <remarks/>
            [XmlEnum("18")]
            CODE_18,

            /// <remarks/>
            [XmlEnum("19")]
            CODE_19,

            /// <remarks/>
            [XmlEnum("20")]
            CODE_20,

            /// <remarks/>
            [XmlEnum("21")]
            CODE_21,

            /// <remarks/>
            [XmlEnum("22")]
            CODE_22,

            /// <remarks/>
            [XmlEnum("23")]
            CODE_23,

            /// <remarks/>
            [XmlEnum("24")]
            CODE_24,

            /// <remarks/>
            [XmlEnum("25")]
            CODE_25,

            /// <remarks/>
            [XmlEnum("26")]
            CODE_26,

            /// <remarks/>
            [XmlEnum("27")]
            CODE_27,

            /// <remarks/>
            [XmlEnum("28")]
            CODE_28,

            /// <remarks/>
            [XmlEnum("29")]
            CODE_29,

            /// <remarks/>
            [XmlEnum("30")]
            CODE_30,

            /// <remarks/>
            [XmlEnum("31")]
            CODE_31,

            /// <remarks/>
            [XmlEnum("32")]
            CODE_32,

            /// <remarks/>
            [XmlEnum("33")]
            CODE_33,

            /// <remarks/>
            [XmlEnum("34")]
            CODE_34,

            /// <remarks/>
            [XmlEnum("35")]
            CODE_35,

            /// <remarks/>
            [XmlEnum("36")]
            CODE_36,

            /// <remarks/>
            [XmlEnum("37")]
            CODE_37,

            /// <remarks/>
            [XmlEnum("38")]
            CODE_38,

            /// <remarks/>
            [XmlEnum("39")]
            CODE_39,

            /// <remarks/>
            [XmlEnum("40")]
            CODE_40,

            /// <remarks/>
            [XmlEnum("41")]
            CODE_41,

            /// <remarks/>
            [XmlEnum("42")]
            CODE_42,

            /// <remarks/>
            [XmlEnum("43")]
            CODE_43,

            /// <remarks/>
            [XmlEnum("44")]
            CODE_44,

            /// <remarks/>
            [XmlEnum("45")]
            CODE_45,

            /// <remarks/>
            [XmlEnum("46")]
            CODE_46,

            /// <remarks/>
            [XmlEnum("47")]
            CODE_47,

            /// <remarks/>
            [XmlEnum("48")]
            CODE_48,

            /// <remarks/>
            [XmlEnum("49")]
            CODE_49,

            /// <remarks/>
            [XmlEnum("50")]
            CODE_50,

            /// <remarks/>
            [XmlEnum("51")]
            CODE_51,

            /// <remarks/>
            [XmlEnum("52")]
            CODE_52,

            /// <remarks/>
            [XmlEnum("53")]
            CODE_53,

            /// <remarks/>
            [XmlEnum("54")]
            CODE_54,

            /// <remarks/>
            [XmlEnum("55")]
            CODE_55,

            /// <remarks/>
            [XmlEnum("56")]
            CODE_56,

            /// <remarks/>
            [XmlEnum("57")]
            CODE_57,

            /// <remarks/>
            [XmlEnum("58")]
            CODE_58,

            /// <remarks/>
            [XmlEnum("59")]
            CODE_59,

            /// <remarks/>
            [XmlEnum("60")]
            CODE_60,

            /// <remarks/>
            [XmlEnum("61")]
            CODE_61,

            /// <remarks/>
            [XmlEnum("62")]
            CODE_62,

            /// <remarks/>
            [XmlEnum("63")]
            CODE_63,

            /// <remarks/>
            [XmlEnum("64")]
            CODE_64,

            /// <remarks/>
            [XmlEnum("65")]
            CODE_65,

            /// <remarks/>
            [XmlEnum("66")]
            CODE_66,

            /// <remarks/>
            [XmlEnum("67")]
            CODE_67,

            /// <remarks/>
            [XmlEnum("68")]
            CODE_68,

            /// <remarks/>
            [XmlEnum("69")]
            CODE_69,

            /// <remarks/>
            [XmlEnum("70")]
            CODE_70,

            /// <remarks/>
            [XmlEnum("71")]
            CODE_71,

            /// <remarks/>
            [XmlEnum("72")]
            CODE_72,

            /// <remarks/>
            [XmlEnum("73")]
            CODE_73,

            /// <remarks/>
            [XmlEnum("74")]
            CODE_74,

            /// <remarks/>
            [XmlEnum("75")]
            CODE_75,

            /// <remarks/>
            [XmlEnum("76")]
            CODE_76,

            /// <remarks/>
            [XmlEnum("77")]
            CODE_77,

            /// <remarks/>
            [XmlEnum("78")]
            CODE_78,

            /// <remarks/>
            [XmlEnum("79")]
            CODE_79,

            /// <remarks/>
            [XmlEnum("83")]
            CODE_83,

            /// <remarks/>
            [XmlEnum("86")]
            CODE_86,

            /// <remarks/>
            [XmlEnum("87")]
            CODE_87,

            /// <remarks/>
            [XmlEnum("89")]
            CODE_89,

            /// <remarks/>
            [XmlEnum("91")]
            CODE_91,

            /// <remarks/>
            [XmlEnum("92")]
            CODE_92,

            /// <remarks/>
            [XmlEnum("98")]
            CODE_98,

            /// <remarks/>
            [XmlEnum("99")]
            CODE_99,
        }

    }
}
