/*
 * Defines the XmlSerializer model of a request that asks whether a civil-status record exists, for
 * one of seven record kinds chosen by ТипАГС. NALZAPAKTRequest holds one СведОсн and a list of
 * СведЗапрос items, and each item carries one СведФЛ person. Each class extends a generic ZagsInf
 * base, and the properties here only attach element or attribute names while the values stay in
 * the base storage. Properties that are typed object act as XML choices, where the runtime type of
 * the value picks the element name. Person names and document dates use the types in
 * ZagsNalZapAktTypes_v4_0_0, whose elements belong to the types namespace given the zt prefix.
 */
namespace Allabex.SMEV.XML.Data.XML.Smev3.ZAGS.ZagsNalZapAkt.v4_0_0 {
    using System.Xml.Serialization;

    /// <summary>
    /// Запрос сведений о наличии записи акта гражданского состояния (ЗАГС, 4.0.0) вида ТипАГС: основание
    /// запроса и по записи на человека.
    /// </summary>
    public partial class ZagsNalZapAkt_v4_0_0 {

        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "urn://x-artefacts-zags-nalzapakt/root/112-32/4.0.0")]
        [System.Xml.Serialization.XmlRootAttribute(Namespace = "urn://x-artefacts-zags-nalzapakt/root/112-32/4.0.0", IsNullable = false)]
        public class NALZAPAKTRequest : ZagsInf.ZagsInfRequest<ZagsNalZapAkt_v4_0_0.СведЗапрос> {

            /// <summary>
            /// Declares the z prefix for the root namespace and the zt prefix for the types
            /// namespace. ТипАГС is not set here, so a new request keeps the enum's zero value
            /// CODE_01, written as "01", until the caller assigns the record kind.
            /// </summary>
            public NALZAPAKTRequest() {
                this.Namespaces.Add("z", ZagsNalZapAkt_v4_0_0.NAMESPACE);
                this.Namespaces.Add("zt", "urn://x-artefacts-zags-nalzapakt/types/4.0.0");
            }

            /// <summary>
            /// Hides the base СведОсн so the serializer sees the concrete class. The getter casts
            /// the base value: null stays null, and a different СведОснБазовый subtype throws
            /// InvalidCastException.
            /// </summary>
            [System.Xml.Serialization.XmlElementAttribute("СведОсн")]
            public new ZagsNalZapAkt_v4_0_0.СведОсн СведОсн {
                get { return (ZagsNalZapAkt_v4_0_0.СведОсн)base.СведОсн; }
                set { base.СведОсн = value; }
            }

            [System.Xml.Serialization.XmlElementAttribute("СведЗапрос")]
            public override System.Collections.Generic.List<ZagsNalZapAkt_v4_0_0.СведЗапрос> СведЗапрос {
                get; set;
            }

            [System.Xml.Serialization.XmlAttributeAttribute("ИдЗапрос")]
            public override string ИдЗапрос {
                get;
                set;
            }

            /// <summary>
            /// Typed as string but serialized as xs:integer, so it must hold an integer literal
            /// such as "1".
            /// </summary>
            [System.Xml.Serialization.XmlAttributeAttribute("КолДок", DataType = "integer")]
            public override string КолДок {
                get;
                set;
            }

            /// <summary>
            /// An enum value type with no omission switch, so the attribute is emitted on every
            /// serialization, default value included.
            /// </summary>
            [System.Xml.Serialization.XmlAttributeAttribute("ТипАГС")]
            public ZagsNalZapAkt_v4_0_0.ТипАГС ТипАГС {
                get;
                set;
            }
        }

        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "urn://x-artefacts-zags-nalzapakt/root/112-32/4.0.0")]
        public class СведОсн : ZagsInf.СведОснБазовый<ZagsNalZapAkt_v4_0_0.ПрСведДокОсн> {

            /// <summary>
            /// The base receives the single marker member this schema allows for the grounds.
            /// </summary>
            public СведОсн() : base(ПрСведДокОсн.CODE_01) {
            }

            /// <summary>
            /// A string here is written as the СведДокОсн element. The ПрСведДокОсн marker is
            /// written as &lt;ПрСведДокОсн&gt;1&lt;/ПрСведДокОсн&gt;. Any other runtime type causes
            /// a serialization error.
            /// </summary>
            [System.Xml.Serialization.XmlElementAttribute("ПрСведДокОсн", typeof(ZagsNalZapAkt_v4_0_0.ПрСведДокОсн))]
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
        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "urn://x-artefacts-zags-nalzapakt/root/112-32/4.0.0")]
        public class СведЗапрос : ZagsInf.СведЗапросИнф<ZagsNalZapAkt_v4_0_0.ПрРегионРегАГС> {

            public СведЗапрос() : base(ПрРегионРегАГС.CODE_01) {
            }

            /// <summary>
            /// Narrows the base person to this file's СведФЛ by a cast, with the same null and
            /// InvalidCastException behaviour as СведОсн.
            /// </summary>
            [System.Xml.Serialization.XmlElementAttribute("СведФЛ")]
            public new ZagsNalZapAkt_v4_0_0.СведФЛ СведФЛ {
                get { return (ZagsNalZapAkt_v4_0_0.СведФЛ)base.СведФЛ; }
                set { base.СведФЛ = value; }
            }

            /// <summary>
            /// A region string produces &lt;РегионРегАГС&gt;, and the marker enum produces
            /// &lt;ПрРегионРегАГС&gt;1&lt;/ПрРегионРегАГС&gt;.
            /// </summary>
            [System.Xml.Serialization.XmlElementAttribute("ПрРегионРегАГС", typeof(ZagsNalZapAkt_v4_0_0.ПрРегионРегАГС))]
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
        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "urn://x-artefacts-zags-nalzapakt/root/112-32/4.0.0")]
        public class СведФЛ : ZagsInf.СведФЛИнф<ZagsNalZapAktTypes_v4_0_0.ДатаДокТип, ZagsNalZapAkt_v4_0_0.ПрДатаРожд> {

            public СведФЛ() : base(ПрДатаРожд.CODE_01) {
            }

            /// <summary>
            /// The cast expects the nalzapakt ФИОПрТип, in which Фамилия, Имя and Отчество each
            /// hold either a string or their own marker enum.
            /// </summary>
            [System.Xml.Serialization.XmlElementAttribute("ФИО")]
            public new ZagsNalZapAktTypes_v4_0_0.ФИОПрТип ФИО {
                get { return (ZagsNalZapAktTypes_v4_0_0.ФИОПрТип)(base.ФИО); }
                set { base.ФИО = value; }
            }

            /// <summary>
            /// The value's type picks the element. A ZagsNalZapAktTypes_v4_0_0.ДатаДокТип, with a
            /// day or month that may each be a number or a marker, gives ДатаРождДок. A DateTime
            /// gives ДатаРождКаленд with the date only, for example 1975-03-09. The ПрДатаРожд
            /// marker gives its own element.
            /// </summary>
            [System.Xml.Serialization.XmlElementAttribute("ДатаРождДок", typeof(ZagsNalZapAktTypes_v4_0_0.ДатаДокТип))]
            [System.Xml.Serialization.XmlElementAttribute("ДатаРождКаленд", typeof(System.DateTime), DataType = "date")]
            [System.Xml.Serialization.XmlElementAttribute("ПрДатаРожд", typeof(ZagsNalZapAkt_v4_0_0.ПрДатаРожд))]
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

        /// <summary>
        /// The only member is written as "1".
        /// </summary>
        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "urn://x-artefacts-zags-nalzapakt/root/112-32/4.0.0")]
        public enum ПрДатаРожд {
            [System.Xml.Serialization.XmlEnumAttribute("1")]
            CODE_01,
        }

        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "urn://x-artefacts-zags-nalzapakt/root/112-32/4.0.0")]
        public enum ПрРегионРегАГС {
            [System.Xml.Serialization.XmlEnumAttribute("1")]
            CODE_01,
        }

        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "urn://x-artefacts-zags-nalzapakt/root/112-32/4.0.0")]
        public enum ПрСведДокОсн {
            [System.Xml.Serialization.XmlEnumAttribute("1")]
            CODE_01,
        }

        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "urn://x-artefacts-zags-nalzapakt/root/112-32/4.0.0")]
        public enum ТипАГС {
            /// <summary>
            /// Codes are written with two digits, from "01" to "07". CODE_01 is the zero value, so
            /// it is the one sent when nothing is assigned.
            /// </summary>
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
        }
    }
}
