namespace Allabex.SMEV.XML.Data.XML.Smev3.ZAGS.ZagsBrakZakInf.v4_0_0 {
    using System.Xml.Serialization;


    /// <summary>
    /// Ответ ЗАГС (брак (заключение брака)): корень ответа и сведения по каждому документу запроса. Сведения о
    /// самих записях актов в ответе не разбираются.
    /// </summary>
    public partial class ZagsBrakZakInf_v4_0_0 {
        public const string NAMESPACE = "urn://x-artefacts-zags-brakzakinf/root/112-54/4.0.0";

        public ZagsBrakZakInf_v4_0_0() {
        }

        public static readonly string XSD = AssemblyResources.GetResourceUri("Resources/XSD/Smev3/ZAGS/ZagsBrakZakInf/v4_0_0/zags-brakzakinf-ru-root.xsd");

        /// <remarks/>
        [System.SerializableAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "urn://x-artefacts-zags-brakzakinf/root/112-54/4.0.0")]
        [System.Xml.Serialization.XmlRootAttribute(Namespace = "urn://x-artefacts-zags-brakzakinf/root/112-54/4.0.0", IsNullable = false)]
        public class BRAKZAKINFResponse : ZagsInf.ZagsInfResponse<ZagsBrakZakInf_v4_0_0.СведОтветАГС, ZagsBrakZakInf_v4_0_0.ТипАГСЗапрос> {

            /// <remarks/>
            [System.Xml.Serialization.XmlElementAttribute("СведОтветАГС")]
            public override System.Collections.Generic.List<ZagsBrakZakInf_v4_0_0.СведОтветАГС> СведОтветАГС {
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
            public override ZagsBrakZakInf_v4_0_0.ТипАГСЗапрос ТипАГСЗапрос {
                get;
                set;
            }
        }

        /// <remarks/>
        [System.SerializableAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "urn://x-artefacts-zags-brakzakinf/root/112-54/4.0.0")]
        public class СведОтветАГС : ZagsInf.СведОтветАГСБазовый<ZagsBrakZakInf_v4_0_0.РезОбраб> {

            /// <remarks/>
            [System.Xml.Serialization.XmlAttributeAttribute("ИдДок")]
            public override string ИдДок {
                get;
                set;
            }

            /// <remarks/>
            [System.Xml.Serialization.XmlAttributeAttribute("РезОбраб")]
            public override ZagsBrakZakInf_v4_0_0.РезОбраб РезОбраб {
                get;
                set;
            }
        }

        /// <remarks/>
        [System.SerializableAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "urn://x-artefacts-zags-brakzakinf/root/112-54/4.0.0")]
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
        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "urn://x-artefacts-zags-brakzakinf/root/112-54/4.0.0")]
        public enum ТипАГСЗапрос {
            /// <remarks/>
            [System.Xml.Serialization.XmlEnumAttribute("02")]
            CODE_02,
        }
    }
}
