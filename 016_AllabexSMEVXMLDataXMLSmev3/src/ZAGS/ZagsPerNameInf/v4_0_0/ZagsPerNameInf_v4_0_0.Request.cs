/*
 * Defines the XML request that asks the civil registry for name-change records under the
 * pernameinf 4.0.0 root namespace, 112-53. The root element PERNAMEINFRequest carries one СведОсн
 * with the ground for the request and a list of СведЗапрос, one per person, each holding a СведФЛ.
 * Each class narrows a generic ZagsInf base to the types of this schema. Properties typed as
 * object let XmlSerializer choose the element name from the type of the value stored in the base.
 * Every enum has a single member that serializes to a fixed code.
 */
namespace Allabex.SMEV.XML.Data.XML.Smev3.ZAGS.ZagsPerNameInf.v4_0_0 {
    using System.Xml.Serialization;

    /// <summary>
    /// Запрос сведений о перемене имени (ЗАГС, 4.0.0): основание запроса и по записи на человека.
    /// </summary>
    public partial class ZagsPerNameInf_v4_0_0 {

        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "urn://x-artefacts-zags-pernameinf/root/112-53/4.0.0")]
        [System.Xml.Serialization.XmlRootAttribute(Namespace = "urn://x-artefacts-zags-pernameinf/root/112-53/4.0.0", IsNullable = false)]
        public class PERNAMEINFRequest : ZagsInf.ZagsInfRequest<ZagsPerNameInf_v4_0_0.СведЗапрос> {

            /// <summary>
            /// Adds the z prefix for the root namespace and zt for the pernameinf types namespace
            /// to the base's Namespaces, then sets the default record type.
            /// </summary>
            public PERNAMEINFRequest() {
                this.Namespaces.Add("z", ZagsPerNameInf_v4_0_0.NAMESPACE);
                this.Namespaces.Add("zt", "urn://x-artefacts-zags-pernameinf/types/4.0.0");
                // CODE_06 is the only member of ТипАГС, so every request written without changes
                // carries ТипАГС="06".
                this.ТипАГС = ZagsPerNameInf_v4_0_0.ТипАГС.CODE_06;
            }

            /// <summary>
            /// Gives a typed view of the base value. A stored object of another type makes the
            /// getter's cast throw InvalidCastException, and null stays null.
            /// </summary>
            [System.Xml.Serialization.XmlElementAttribute("СведОсн")]
            public new ZagsPerNameInf_v4_0_0.СведОсн СведОсн {
                get { return (ZagsPerNameInf_v4_0_0.СведОсн)base.СведОсн; }
                set { base.СведОсн = value; }
            }

            [System.Xml.Serialization.XmlElementAttribute("СведЗапрос")]
            public override System.Collections.Generic.List<ZagsPerNameInf_v4_0_0.СведЗапрос> СведЗапрос {
                get; set;
            }

            [System.Xml.Serialization.XmlAttributeAttribute("ИдЗапрос")]
            public override string ИдЗапрос {
                get;
                set;
            }

            /// <summary>
            /// Stored as text but declared as xs:integer in the schema, so a value such as "2" is
            /// expected.
            /// </summary>
            [System.Xml.Serialization.XmlAttributeAttribute("КолДок", DataType = "integer")]
            public override string КолДок {
                get;
                set;
            }

            [System.Xml.Serialization.XmlAttributeAttribute("ТипАГС")]
            public ZagsPerNameInf_v4_0_0.ТипАГС ТипАГС {
                get;
                set;
            }
        }

        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "urn://x-artefacts-zags-pernameinf/root/112-53/4.0.0")]
        public class СведОсн : ZagsInf.СведОснБазовый<ZagsPerNameInf_v4_0_0.ПрСведДокОсн> {

            /// <summary>
            /// Supplies ПрСведДокОсн.CODE_01 to the base constructor; the enum has no other code.
            /// </summary>
            public СведОсн() : base(ПрСведДокОсн.CODE_01) {
            }

            /// <summary>
            /// The value in СведДокОснЗнач decides the element. A string like "решение" produces
            /// &lt;СведДокОсн&gt;решение&lt;/СведДокОсн&gt;, and ПрСведДокОсн.CODE_01 produces
            /// &lt;ПрСведДокОсн&gt;1&lt;/ПрСведДокОсн&gt;. Other types cannot be serialized.
            /// </summary>
            [System.Xml.Serialization.XmlElementAttribute("ПрСведДокОсн", typeof(ZagsPerNameInf_v4_0_0.ПрСведДокОсн))]
            [System.Xml.Serialization.XmlElementAttribute("СведДокОсн", typeof(string))]
            public object СведДокОсн {
                get => base.СведДокОснЗнач.Value;
                set => base.СведДокОснЗнач.Value = value;
            }

            [System.Xml.Serialization.XmlAttributeAttribute("КодНормОсн")]
            public override string КодНормОсн {
                get;
                set;
            }
        }

        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "urn://x-artefacts-zags-pernameinf/root/112-53/4.0.0")]
        public class СведЗапрос : ZagsInf.СведЗапросИнф<ZagsPerNameInf_v4_0_0.ПрРегионРегАГС> {

            /// <summary>
            /// Supplies ПрРегионРегАГС.CODE_01, the single code of that enum, to the base.
            /// </summary>
            public СведЗапрос() : base(ПрРегионРегАГС.CODE_01) {
            }

            [System.Xml.Serialization.XmlElementAttribute("СведФЛ")]
            public new ZagsPerNameInf_v4_0_0.СведФЛ СведФЛ {
                get { return (ZagsPerNameInf_v4_0_0.СведФЛ)base.СведФЛ; }
                set { base.СведФЛ = value; }
            }

            /// <summary>
            /// If the value is ПрРегионРегАГС, the output is
            /// &lt;ПрРегионРегАГС&gt;1&lt;/ПрРегионРегАГС&gt;. If it is a string, it is written
            /// inside &lt;РегионРегАГС&gt;.
            /// </summary>
            [System.Xml.Serialization.XmlElementAttribute("ПрРегионРегАГС", typeof(ZagsPerNameInf_v4_0_0.ПрРегионРегАГС))]
            [System.Xml.Serialization.XmlElementAttribute("РегионРегАГС", typeof(string))]
            public object РегионРегАГС {
                get => base.РегионРегАГСЗнач.Value;
                set => base.РегионРегАГСЗнач.Value = value;
            }

            [System.Xml.Serialization.XmlAttributeAttribute("ИдДок")]
            public override string ИдДок {
                get;
                set;
            }
        }

        /// <summary>
        /// Binds the base to ДатаДокТип from the pernameinf types namespace and to this namespace's
        /// ПрДатаРожд.
        /// </summary>
        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "urn://x-artefacts-zags-pernameinf/root/112-53/4.0.0")]
        public class СведФЛ : ZagsInf.СведФЛИнф<ZagsPerNameInfTypes_v4_0_0.ДатаДокТип, ZagsPerNameInf_v4_0_0.ПрДатаРожд> {

            public СведФЛ() : base(ПрДатаРожд.CODE_01) {
            }

            /// <summary>
            /// ФИО is narrowed to the types namespace's ФИОПрТип. The getter throws if base.ФИО
            /// holds a different type.
            /// </summary>
            [System.Xml.Serialization.XmlElementAttribute("ФИО")]
            public new ZagsPerNameInfTypes_v4_0_0.ФИОПрТип ФИО {
                get { return (ZagsPerNameInfTypes_v4_0_0.ФИОПрТип)(base.ФИО); }
                set { base.ФИО = value; }
            }

            /// <summary>
            /// Runtime type selects among three elements. ДатаДокТип goes to ДатаРождДок. A
            /// DateTime goes to ДатаРождКаленд as a date only, so new DateTime(1985, 12, 1) is
            /// written 1985-12-01. ПрДатаРожд.CODE_01 is written
            /// &lt;ПрДатаРожд&gt;1&lt;/ПрДатаРожд&gt;.
            /// </summary>
            [System.Xml.Serialization.XmlElementAttribute("ДатаРождДок", typeof(ZagsPerNameInfTypes_v4_0_0.ДатаДокТип))]
            [System.Xml.Serialization.XmlElementAttribute("ДатаРождКаленд", typeof(System.DateTime), DataType = "date")]
            [System.Xml.Serialization.XmlElementAttribute("ПрДатаРожд", typeof(ZagsPerNameInf_v4_0_0.ПрДатаРожд))]
            public object ДатаРожд {
                get => base.ДатаРождЗнач.Value;
                set => base.ДатаРождЗнач.Value = value;
            }

            [System.Xml.Serialization.XmlAttributeAttribute("СНИЛС")]
            public override string СНИЛС {
                get;
                set;
            }
        }

        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "urn://x-artefacts-zags-pernameinf/root/112-53/4.0.0")]
        public enum ПрДатаРожд {
            [System.Xml.Serialization.XmlEnumAttribute("1")]
            CODE_01,
        }

        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "urn://x-artefacts-zags-pernameinf/root/112-53/4.0.0")]
        public enum ПрРегионРегАГС {
            [System.Xml.Serialization.XmlEnumAttribute("1")]
            CODE_01,
        }

        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "urn://x-artefacts-zags-pernameinf/root/112-53/4.0.0")]
        public enum ПрСведДокОсн {
            [System.Xml.Serialization.XmlEnumAttribute("1")]
            CODE_01,
        }

        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "urn://x-artefacts-zags-pernameinf/root/112-53/4.0.0")]
        public enum ТипАГС {
            /// <summary>
            /// The text "06" is what the request's constructor writes into the ТипАГС attribute by
            /// default.
            /// </summary>
            [System.Xml.Serialization.XmlEnumAttribute("06")]
            CODE_06,
        }
    }
}
