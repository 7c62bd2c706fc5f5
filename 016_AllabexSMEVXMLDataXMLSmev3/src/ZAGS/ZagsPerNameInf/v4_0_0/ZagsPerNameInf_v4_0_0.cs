namespace Allabex.SMEV.XML.Data.XML.Smev3.ZAGS.ZagsPerNameInf.v4_0_0 {
    using System.Xml.Serialization;


    /// <summary>
    /// Ответ ЗАГС (перемена имени): корень ответа и сведения по каждому документу запроса. Сведения о
    /// самих записях актов в ответе не разбираются.
    /// </summary>
    public partial class ZagsPerNameInf_v4_0_0 {
        public const string NAMESPACE = "urn://x-artefacts-zags-pernameinf/root/112-53/4.0.0";

        public ZagsPerNameInf_v4_0_0() {
        }

        public static readonly string XSD = AssemblyResources.GetResourceUri("Resources/XSD/Smev3/ZAGS/ZagsPerNameInf/v4_0_0/zags-pernameinf-ru-root.xsd");

        /// <remarks/>
        [System.SerializableAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "urn://x-artefacts-zags-pernameinf/root/112-53/4.0.0")]
        [System.Xml.Serialization.XmlRootAttribute(Namespace = "urn://x-artefacts-zags-pernameinf/root/112-53/4.0.0", IsNullable = false)]
        public class PERNAMEINFResponse : ZagsInf.ZagsInfResponse<ZagsPerNameInf_v4_0_0.СведОтветАГС, ZagsPerNameInf_v4_0_0.ТипАГСЗапрос> {

            /// <remarks/>
            [System.Xml.Serialization.XmlElementAttribute("СведОтветАГС")]
            public override System.Collections.Generic.List<ZagsPerNameInf_v4_0_0.СведОтветАГС> СведОтветАГС {
                get; set;
            }

            /// <remarks/>
            [System.Xml.Serialization.XmlAttributeAttribute("ИдЗапрос")]
            public override string ИдЗапрос {
                get;
                set;
            }

            /// <remarks/>
            [System.Xml.Serialization.XmlAttributeAttribute("КолДок", DataType="integer")]
            public override string КолДок {
                get;
                set;
            }

            /// <remarks/>
            [System.Xml.Serialization.XmlAttributeAttribute("ДатаСвед", DataType="date")]
            public override System.DateTime ДатаСвед {
                get;
                set;
            }

            /// <remarks/>
            [System.Xml.Serialization.XmlAttributeAttribute("ТипАГСЗапрос")]
            public override ZagsPerNameInf_v4_0_0.ТипАГСЗапрос ТипАГСЗапрос {
                get;
                set;
            }
        }

        /// <remarks/>
        [System.SerializableAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "urn://x-artefacts-zags-pernameinf/root/112-53/4.0.0")]
        public class СведОтветАГС : ZagsInf.СведОтветАГСБазовый<ZagsPerNameInf_v4_0_0.РезОбраб> {

            /// <remarks/>
            [System.Xml.Serialization.XmlAttributeAttribute("ИдДок")]
            public override string ИдДок {
                get;
                set;
            }

            /// <remarks/>
            [System.Xml.Serialization.XmlAttributeAttribute("РезОбраб")]
            public override ZagsPerNameInf_v4_0_0.РезОбраб РезОбраб {
                get;
                set;
            }
        }

        /// <remarks/>
        [System.SerializableAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "urn://x-artefacts-zags-pernameinf/root/112-53/4.0.0")]
        public enum РезОбраб {

            /// <remarks/>
            [System.Xml.Serialization.XmlEnumAttribute("1")]
            CODE_01,

            /// <remarks/>
            [System.Xml.Serialization.XmlEnumAttribute("2")]
            CODE_02,

            /// <remarks/>
            [System.Xml.Serialization.XmlEnumAttribute("3")]
            CODE_03,

            /// <remarks/>
            [System.Xml.Serialization.XmlEnumAttribute("4")]
            CODE_04,
        }

        /// <remarks/>
        [System.SerializableAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "urn://x-artefacts-zags-pernameinf/root/112-53/4.0.0")]
        public enum ТипАГСЗапрос {
            /// <remarks/>
            [System.Xml.Serialization.XmlEnumAttribute("06")]
            CODE_06,
        }
    }
}
