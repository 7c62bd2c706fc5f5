namespace Allabex.SMEV.XML.Data.XML.Smev3.ZAGS.ZagsFatalInf.v4_0_1 {
    using System.Xml.Serialization;


    /// <summary>
    /// Ответ ЗАГС (смерть): корень ответа и сведения по каждому документу запроса. Сведения о
    /// самих записях актов в ответе не разбираются.
    /// </summary>
    public partial class ZagsFatalInf_v4_0_1 {
        public const string NAMESPACE = "urn://x-artefacts-zags-fatalinf/root/112-52/4.0.1";

        public ZagsFatalInf_v4_0_1() {
        }

        public static readonly string XSD = AssemblyResources.GetResourceUri("Resources/XSD/Smev3/ZAGS/ZagsFatalInf/v4_0_1/zags-fatalinf-ru-root.xsd");

        /// <remarks/>
        [System.SerializableAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "urn://x-artefacts-zags-fatalinf/root/112-52/4.0.1")]
        [System.Xml.Serialization.XmlRootAttribute(Namespace = "urn://x-artefacts-zags-fatalinf/root/112-52/4.0.1", IsNullable = false)]
        public class FATALINFResponse : ZagsInf.ZagsInfResponse<ZagsFatalInf_v4_0_1.СведОтветАГС, ZagsFatalInf_v4_0_1.ТипАГСЗапрос> {

            /// <remarks/>
            [System.Xml.Serialization.XmlElementAttribute("СведОтветАГС")]
            public override System.Collections.Generic.List<ZagsFatalInf_v4_0_1.СведОтветАГС> СведОтветАГС {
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
            public override ZagsFatalInf_v4_0_1.ТипАГСЗапрос ТипАГСЗапрос {
                get;
                set;
            }
        }

        /// <remarks/>
        [System.SerializableAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "urn://x-artefacts-zags-fatalinf/root/112-52/4.0.1")]
        public class СведОтветАГС : ZagsInf.СведОтветАГСБазовый<ZagsFatalInf_v4_0_1.РезОбраб> {

            /// <remarks/>
            [System.Xml.Serialization.XmlAttributeAttribute("ИдДок")]
            public override string ИдДок {
                get;
                set;
            }

            /// <remarks/>
            [System.Xml.Serialization.XmlAttributeAttribute("РезОбраб")]
            public override ZagsFatalInf_v4_0_1.РезОбраб РезОбраб {
                get;
                set;
            }
        }

        /// <remarks/>
        [System.SerializableAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "urn://x-artefacts-zags-fatalinf/root/112-52/4.0.1")]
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
        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "urn://x-artefacts-zags-fatalinf/root/112-52/4.0.1")]
        public enum ТипАГСЗапрос {
            /// <remarks/>
            [System.Xml.Serialization.XmlEnumAttribute("07")]
            CODE_07,
        }
    }
}
