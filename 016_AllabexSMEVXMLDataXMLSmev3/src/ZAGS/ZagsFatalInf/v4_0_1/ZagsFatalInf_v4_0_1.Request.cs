/*
 * Defines the XmlSerializer model of a death-record request. FATALINFRequest holds one СведОсн
 * (the grounds) and a list of СведЗапрос items, and each item wraps one СведФЛ describing a
 * person. Every nested class extends a generic base from ZagsInf and adds only the attributes that
 * give the serializer concrete element and attribute names. Values are kept in the base's storage,
 * which the hiding properties and the choice properties read and write. For each choice property
 * typed object, the runtime type of the stored value decides which element name is written. The
 * enums map C# members to the exact codes the schema expects.
 */
namespace Allabex.SMEV.XML.Data.XML.Smev3.ZAGS.ZagsFatalInf.v4_0_1 {
    using System.Xml.Serialization;

    /// <summary>
    /// Запрос сведений о смерти (ЗАГС, 4.0.1): основание запроса и по записи на человека.
    /// </summary>
    public partial class ZagsFatalInf_v4_0_1 {

        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "urn://x-artefacts-zags-fatalinf/root/112-52/4.0.1")]
        [System.Xml.Serialization.XmlRootAttribute(Namespace = "urn://x-artefacts-zags-fatalinf/root/112-52/4.0.1", IsNullable = false)]
        public class FATALINFRequest : ZagsInf.ZagsInfRequest<ZagsFatalInf_v4_0_1.СведЗапрос> {

            /// <summary>
            /// Runs once for each new request: it declares the z and zt prefixes in this.Namespaces
            /// and presets the request kind, which is written as ТипАГС="07".
            /// </summary>
            public FATALINFRequest() {
                this.Namespaces.Add("z", ZagsFatalInf_v4_0_1.NAMESPACE);
                this.Namespaces.Add("zt", "urn://x-artefacts-zags-fatalinf/types/4.0.1");
                this.ТипАГС = ZagsFatalInf_v4_0_1.ТипАГС.CODE_07;
            }

            /// <summary>
            /// Hides the base property so the serializer sees the concrete СведОсн type. The getter
            /// casts the base value: null passes through, but a base value of another
            /// СведОснБазовый subtype throws InvalidCastException.
            /// </summary>
            [System.Xml.Serialization.XmlElementAttribute("СведОсн")]
            public new ZagsFatalInf_v4_0_1.СведОсн СведОсн {
                get { return (ZagsFatalInf_v4_0_1.СведОсн)base.СведОсн; }
                set { base.СведОсн = value; }
            }

            [System.Xml.Serialization.XmlElementAttribute("СведЗапрос")]
            public override System.Collections.Generic.List<ZagsFatalInf_v4_0_1.СведЗапрос> СведЗапрос {
                get; set;
            }

            [System.Xml.Serialization.XmlAttributeAttribute("ИдЗапрос")]
            public override string ИдЗапрос {
                get;
                set;
            }

            /// <summary>
            /// The value is held as a string but written as xs:integer, so it has to be an integer
            /// literal such as "2".
            /// </summary>
            [System.Xml.Serialization.XmlAttributeAttribute("КолДок", DataType = "integer")]
            public override string КолДок {
                get;
                set;
            }

            [System.Xml.Serialization.XmlAttributeAttribute("ТипАГС")]
            public ZagsFatalInf_v4_0_1.ТипАГС ТипАГС {
                get;
                set;
            }
        }

        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "urn://x-artefacts-zags-fatalinf/root/112-52/4.0.1")]
        public class СведОсн : ZagsInf.СведОснБазовый<ZagsFatalInf_v4_0_1.ПрСведДокОсн> {

            /// <summary>
            /// Hands the base constructor the only member of the marker enum.
            /// </summary>
            public СведОсн() : base(ПрСведДокОсн.CODE_01) {
            }

            /// <summary>
            /// A choice element chosen by runtime type. A ПрСведДокОсн value is written as
            /// &lt;ПрСведДокОсн&gt;1&lt;/ПрСведДокОсн&gt; and a string as &lt;СведДокОсн&gt;. A
            /// value of any other type makes serialization fail.
            /// </summary>
            [System.Xml.Serialization.XmlElementAttribute("ПрСведДокОсн", typeof(ZagsFatalInf_v4_0_1.ПрСведДокОсн))]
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
        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "urn://x-artefacts-zags-fatalinf/root/112-52/4.0.1")]
        public class СведЗапрос : ZagsInf.СведЗапросИнф<ZagsFatalInf_v4_0_1.ПрРегионРегАГС> {

            public СведЗапрос() : base(ПрРегионРегАГС.CODE_01) {
            }

            /// <summary>
            /// Uses the same hiding cast as СведОсн, so only a ZagsFatalInf_v4_0_1.СведФЛ stored in
            /// the base can be read back through this property.
            /// </summary>
            [System.Xml.Serialization.XmlElementAttribute("СведФЛ")]
            public new ZagsFatalInf_v4_0_1.СведФЛ СведФЛ {
                get { return (ZagsFatalInf_v4_0_1.СведФЛ)base.СведФЛ; }
                set { base.СведФЛ = value; }
            }

            /// <summary>
            /// Holds either a region string, written as &lt;РегионРегАГС&gt;, or the marker enum,
            /// written as &lt;ПрРегионРегАГС&gt;1&lt;/ПрРегионРегАГС&gt;.
            /// </summary>
            [System.Xml.Serialization.XmlElementAttribute("ПрРегионРегАГС", typeof(ZagsFatalInf_v4_0_1.ПрРегионРегАГС))]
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

        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "urn://x-artefacts-zags-fatalinf/root/112-52/4.0.1")]
        public class СведФЛ : ZagsInf.СведФЛИнф<ZagsFatalInfTypes_v4_0_1.ДатаДокТип, ZagsFatalInf_v4_0_1.ПрДатаРожд> {

            public СведФЛ() : base(ПрДатаРожд.CODE_01) {
            }

            [System.Xml.Serialization.XmlElementAttribute("ФИО")]
            public new ZagsFatalInfTypes_v4_0_1.ФИОПрТип ФИО {
                get { return (ZagsFatalInfTypes_v4_0_1.ФИОПрТип)(base.ФИО); }
                set { base.ФИО = value; }
            }

            /// <summary>
            /// A three-way choice decided by the value's type. A ДатаДокТип gives ДатаРождДок. A
            /// DateTime gives ДатаРождКаленд with only its date part, for example 1980-05-17 with
            /// the time dropped. The marker enum gives ПрДатаРожд.
            /// </summary>
            [System.Xml.Serialization.XmlElementAttribute("ДатаРождДок", typeof(ZagsFatalInfTypes_v4_0_1.ДатаДокТип))]
            [System.Xml.Serialization.XmlElementAttribute("ДатаРождКаленд", typeof(System.DateTime), DataType = "date")]
            [System.Xml.Serialization.XmlElementAttribute("ПрДатаРожд", typeof(ZagsFatalInf_v4_0_1.ПрДатаРожд))]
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
        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "urn://x-artefacts-zags-fatalinf/root/112-52/4.0.1")]
        public enum ПрДатаРожд {
            /// <summary>
            /// Serializes as "1"; the name CODE_01 exists only on the C# side.
            /// </summary>
            [System.Xml.Serialization.XmlEnumAttribute("1")]
            CODE_01,
        }

        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "urn://x-artefacts-zags-fatalinf/root/112-52/4.0.1")]
        public enum ПрРегионРегАГС {
            [System.Xml.Serialization.XmlEnumAttribute("1")]
            CODE_01,
        }

        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "urn://x-artefacts-zags-fatalinf/root/112-52/4.0.1")]
        public enum ПрСведДокОсн {
            [System.Xml.Serialization.XmlEnumAttribute("1")]
            CODE_01,
        }

        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "urn://x-artefacts-zags-fatalinf/root/112-52/4.0.1")]
        public enum ТипАГС {
            /// <summary>
            /// Written with its leading zero as "07". The FATALINFRequest constructor sets this
            /// member, so a new request already carries it.
            /// </summary>
            [System.Xml.Serialization.XmlEnumAttribute("07")]
            CODE_07,
        }
    }
}
