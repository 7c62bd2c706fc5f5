namespace Allabex.SMEV.XML.Data.XML.Smev3.ZAGS.ZagsRogdInf.v4_0_1
{
    using System;
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Xml.Serialization;


    public class ZagsRogdInfTypes_v4_0_1
    {
        public const string NAMESPACE = "urn://x-artefacts-zags-rogdinf/types/4.0.1";

        /// <remarks />
        [GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [SerializableAttribute()]
        [DesignerCategoryAttribute("code")]
        [XmlTypeAttribute(Namespace="urn://x-artefacts-zags-rogdinf/types/4.0.1")]
        [XmlRootAttribute(Namespace="urn://x-artefacts-zags-rogdinf/types/4.0.1", IsNullable=true)]
        public partial class СведЕГРРазд2Тип
        {
            /// <remarks/>
            [XmlElementAttribute("ПрСвУведомл", typeof(СведЕГРРазд2ТипПрСвУведомл))]
            [XmlElementAttribute("СвУведомл", typeof(СведЕГРРазд2ТипСвУведомл))]
            public object Item { get; set; }

            /// <remarks/>
            public СведЕГРРазд2ТипСвДокИн СвДокИн { get; set; }
        }

        /// <remarks />
        [GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [SerializableAttribute()]
        [XmlTypeAttribute(AnonymousType=true, Namespace="urn://x-artefacts-zags-rogdinf/types/4.0.1")]
        public enum СведЕГРРазд2ТипПрСвУведомл
        {
            /// <remarks/>
            [XmlEnumAttribute("1")]
            Item1,
        }

        /// <remarks />
        [GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [SerializableAttribute()]
        [DesignerCategoryAttribute("code")]
        [XmlTypeAttribute(AnonymousType=true, Namespace="urn://x-artefacts-zags-rogdinf/types/4.0.1")]
        public partial class СведЕГРРазд2ТипСвУведомл
        {
            /// <remarks/>
            [XmlElementAttribute("КодВидУвед", typeof(string))]
            [XmlElementAttribute("ПрКодВидУвед", typeof(СведЕГРРазд2ТипСвУведомлПрКодВидУвед))]
            public object Item { get; set; }

            /// <remarks/>
            [XmlElementAttribute("ДатаУвед", typeof(System.DateTime), DataType="date")]
            [XmlElementAttribute("ПрДатаУвед", typeof(СведЕГРРазд2ТипСвУведомлПрДатаУвед))]
            public object Item1 { get; set; }

            /// <remarks/>
            public СведЕГРРазд2ТипСвУведомлСведЗАГСУвед СведЗАГСУвед { get; set; }

            /// <remarks/>
            [XmlAttributeAttribute()]
            public СведЕГРРазд2ТипСвУведомлСпоcПод СпоcПод { get; set; }

            /// <remarks/>
            [XmlAttributeAttribute(DataType="integer")]
            public string КолЛистДок { get; set; }
        }

        /// <remarks />
        [GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [SerializableAttribute()]
        [XmlTypeAttribute(AnonymousType=true, Namespace="urn://x-artefacts-zags-rogdinf/types/4.0.1")]
        public enum СведЕГРРазд2ТипСвУведомлПрКодВидУвед
        {
            /// <remarks/>
            [XmlEnumAttribute("1")]
            Item1,
        }

        /// <remarks />
        [GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [SerializableAttribute()]
        [XmlTypeAttribute(AnonymousType=true, Namespace="urn://x-artefacts-zags-rogdinf/types/4.0.1")]
        public enum СведЕГРРазд2ТипСвУведомлПрДатаУвед
        {
            /// <remarks/>
            [XmlEnumAttribute("1")]
            Item1,
        }

        /// <remarks />
        [GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [SerializableAttribute()]
        [DesignerCategoryAttribute("code")]
        [XmlTypeAttribute(AnonymousType=true, Namespace="urn://x-artefacts-zags-rogdinf/types/4.0.1")]
        public partial class СведЕГРРазд2ТипСвУведомлСведЗАГСУвед
        {
            /// <remarks/>
            public ОрганЗАГСТип ОрганЗАГС { get; set; }

            /// <remarks/>
            [XmlElementAttribute("ПрФИООтв", typeof(СведЕГРРазд2ТипСвУведомлСведЗАГСУведПрФИООтв))]
            [XmlElementAttribute("ФИООтв", typeof(ФИОПрТип))]
            public object Item { get; set; }

            /// <remarks/>
            [XmlAttributeAttribute(DataType="date")]
            public System.DateTime ДатаПринят { get; set; }

            /// <remarks/>
            [XmlAttributeAttribute()]
            public string ДолжнОтв { get; set; }
        }

        /// <remarks />
        [GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [SerializableAttribute()]
        [XmlTypeAttribute(AnonymousType=true, Namespace="urn://x-artefacts-zags-rogdinf/types/4.0.1")]
        public enum СведЕГРРазд2ТипСвУведомлСведЗАГСУведПрФИООтв
        {
            /// <remarks/>
            [XmlEnumAttribute("1")]
            Item1,
        }

        /// <remarks />
        [GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [SerializableAttribute()]
        [XmlTypeAttribute(AnonymousType=true, Namespace="urn://x-artefacts-zags-rogdinf/types/4.0.1")]
        public enum СведЕГРРазд2ТипСвУведомлСпоcПод
        {
            /// <remarks/>
            [XmlEnumAttribute("1")]
            Item1,

            /// <remarks/>
            [XmlEnumAttribute("2")]
            Item2,

            /// <remarks/>
            [XmlEnumAttribute("3")]
            Item3,
        }

        /// <remarks />
        [GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [SerializableAttribute()]
        [DesignerCategoryAttribute("code")]
        [XmlTypeAttribute(AnonymousType=true, Namespace="urn://x-artefacts-zags-rogdinf/types/4.0.1")]
        public partial class СведЕГРРазд2ТипСвДокИн
        {
            /// <remarks/>
            [XmlElementAttribute("КодОКСМ", typeof(string))]
            [XmlElementAttribute("ПрКодОКСМ", typeof(СведЕГРРазд2ТипСвДокИнПрКодОКСМ))]
            public object Item { get; set; }

            /// <remarks/>
            public string НаимСтраны { get; set; }

            /// <remarks/>
            public СведЕГРРазд2ТипСвДокИнРеквизИнДок РеквизИнДок { get; set; }

            /// <remarks/>
            public СведЕГРРазд2ТипСвДокИнЮрЗначДок ЮрЗначДок { get; set; }
        }

        /// <remarks />
        [GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [SerializableAttribute()]
        [XmlTypeAttribute(AnonymousType=true, Namespace="urn://x-artefacts-zags-rogdinf/types/4.0.1")]
        public enum СведЕГРРазд2ТипСвДокИнПрКодОКСМ
        {
            /// <remarks/>
            [XmlEnumAttribute("1")]
            Item1,
        }

        /// <remarks />
        [GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [SerializableAttribute()]
        [DesignerCategoryAttribute("code")]
        [XmlTypeAttribute(AnonymousType=true, Namespace="urn://x-artefacts-zags-rogdinf/types/4.0.1")]
        public partial class СведЕГРРазд2ТипСвДокИнРеквизИнДок
        {
            /// <remarks/>
            [XmlElementAttribute("НаимДокТекст", typeof(string))]
            [XmlElementAttribute("ПрНаимДокТекст", typeof(СведЕГРРазд2ТипСвДокИнРеквизИнДокПрНаимДокТекст))]
            public object Item { get; set; }

            /// <remarks/>
            [XmlElementAttribute("Номер", typeof(string))]
            [XmlElementAttribute("ПрНомер", typeof(СведЕГРРазд2ТипСвДокИнРеквизИнДокПрНомер))]
            public object Item1 { get; set; }

            /// <remarks/>
            [XmlElementAttribute("ДатаДок", typeof(ДатаДокТип))]
            [XmlElementAttribute("ДатаКаленд", typeof(System.DateTime), DataType="date")]
            [XmlElementAttribute("ПрДата", typeof(СведЕГРРазд2ТипСвДокИнРеквизИнДокПрДата))]
            public object Item2 { get; set; }

            /// <remarks/>
            [XmlElementAttribute("НаимОрган", typeof(string))]
            [XmlElementAttribute("ПрНаимОрган", typeof(СведЕГРРазд2ТипСвДокИнРеквизИнДокПрНаимОрган))]
            public object Item3 { get; set; }

            /// <remarks/>
            [XmlAttributeAttribute()]
            public string ТипДок { get; set; }
        }

        /// <remarks />
        [GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [SerializableAttribute()]
        [XmlTypeAttribute(AnonymousType=true, Namespace="urn://x-artefacts-zags-rogdinf/types/4.0.1")]
        public enum СведЕГРРазд2ТипСвДокИнРеквизИнДокПрНаимДокТекст
        {
            /// <remarks/>
            [XmlEnumAttribute("1")]
            Item1,
        }

        /// <remarks />
        [GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [SerializableAttribute()]
        [XmlTypeAttribute(AnonymousType=true, Namespace="urn://x-artefacts-zags-rogdinf/types/4.0.1")]
        public enum СведЕГРРазд2ТипСвДокИнРеквизИнДокПрНомер
        {
            /// <remarks/>
            [XmlEnumAttribute("1")]
            Item1,
        }

        /// <remarks />
        [GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [SerializableAttribute()]
        [XmlTypeAttribute(AnonymousType=true, Namespace="urn://x-artefacts-zags-rogdinf/types/4.0.1")]
        public enum СведЕГРРазд2ТипСвДокИнРеквизИнДокПрДата
        {
            /// <remarks/>
            [XmlEnumAttribute("1")]
            Item1,
        }

        /// <remarks />
        [GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [SerializableAttribute()]
        [XmlTypeAttribute(AnonymousType=true, Namespace="urn://x-artefacts-zags-rogdinf/types/4.0.1")]
        public enum СведЕГРРазд2ТипСвДокИнРеквизИнДокПрНаимОрган
        {
            /// <remarks/>
            [XmlEnumAttribute("1")]
            Item1,
        }

        /// <remarks />
        [GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [SerializableAttribute()]
        [DesignerCategoryAttribute("code")]
        [XmlTypeAttribute(AnonymousType=true, Namespace="urn://x-artefacts-zags-rogdinf/types/4.0.1")]
        public partial class СведЕГРРазд2ТипСвДокИнЮрЗначДок
        {
            /// <remarks/>
            [XmlElementAttribute("ПрПодпИн", typeof(СведЕГРРазд2ТипСвДокИнЮрЗначДокПрПодпИн))]
            [XmlElementAttribute("СвПодпТекст", typeof(string))]
            public object Item { get; set; }

            /// <remarks/>
            [XmlElementAttribute("ЗасвидДок", typeof(ЗасвидТип))]
            [XmlElementAttribute("ПрЗасвидДок", typeof(СведЕГРРазд2ТипСвДокИнЮрЗначДокПрЗасвидДок))]
            public object Item1 { get; set; }

            /// <remarks/>
            [XmlElementAttribute("ЗасвидПеревод", typeof(ЗасвидТип))]
            [XmlElementAttribute("ПрЗасвидПеревод", typeof(СведЕГРРазд2ТипСвДокИнЮрЗначДокПрЗасвидПеревод))]
            public object Item2 { get; set; }

            /// <remarks/>
            [XmlElementAttribute("Легализация", typeof(СведЕГРРазд2ТипСвДокИнЮрЗначДокЛегализация))]
            [XmlElementAttribute("СвОтказЛегализ", typeof(СведЕГРРазд2ТипСвДокИнЮрЗначДокСвОтказЛегализ))]
            public object Item3 { get; set; }

            /// <remarks/>
            [XmlAttributeAttribute(DataType="integer")]
            public string КолЛистДок { get; set; }

            /// <remarks/>
            [XmlAttributeAttribute()]
            public СведЕГРРазд2ТипСвДокИнЮрЗначДокСвОттискПеч СвОттискПеч { get; set; }

            /// <remarks/>
            [XmlAttributeAttribute()]
            public СведЕГРРазд2ТипСвДокИнЮрЗначДокСвЛегал СвЛегал { get; set; }
        }

        /// <remarks />
        [GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [SerializableAttribute()]
        [XmlTypeAttribute(AnonymousType=true, Namespace="urn://x-artefacts-zags-rogdinf/types/4.0.1")]
        public enum СведЕГРРазд2ТипСвДокИнЮрЗначДокПрПодпИн
        {
            /// <remarks/>
            [XmlEnumAttribute("1")]
            Item1,
        }

        /// <remarks />
        [GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [SerializableAttribute()]
        [XmlTypeAttribute(AnonymousType=true, Namespace="urn://x-artefacts-zags-rogdinf/types/4.0.1")]
        public enum СведЕГРРазд2ТипСвДокИнЮрЗначДокПрЗасвидДок
        {
            /// <remarks/>
            [XmlEnumAttribute("1")]
            Item1,
        }

        /// <remarks />
        [GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [SerializableAttribute()]
        [XmlTypeAttribute(AnonymousType=true, Namespace="urn://x-artefacts-zags-rogdinf/types/4.0.1")]
        public enum СведЕГРРазд2ТипСвДокИнЮрЗначДокПрЗасвидПеревод
        {
            /// <remarks/>
            [XmlEnumAttribute("1")]
            Item1,
        }

        /// <remarks />
        [GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [SerializableAttribute()]
        [DesignerCategoryAttribute("code")]
        [XmlTypeAttribute(AnonymousType=true, Namespace="urn://x-artefacts-zags-rogdinf/types/4.0.1")]
        public partial class СведЕГРРазд2ТипСвДокИнЮрЗначДокЛегализация
        {
            /// <remarks/>
            [XmlElementAttribute("ОрганЛегал", typeof(string))]
            [XmlElementAttribute("ПрОрганЛегал", typeof(СведЕГРРазд2ТипСвДокИнЮрЗначДокЛегализацияПрОрганЛегал))]
            public object Item { get; set; }

            /// <remarks/>
            [XmlElementAttribute("ДатаЛегал", typeof(System.DateTime), DataType="date")]
            [XmlElementAttribute("ПрДатаЛегал", typeof(СведЕГРРазд2ТипСвДокИнЮрЗначДокЛегализацияПрДатаЛегал))]
            public object Item1 { get; set; }

            /// <remarks/>
            [XmlElementAttribute("НомерЛегал", typeof(string))]
            [XmlElementAttribute("ПрНомерЛегал", typeof(СведЕГРРазд2ТипСвДокИнЮрЗначДокЛегализацияПрНомерЛегал))]
            public object Item2 { get; set; }
        }

        /// <remarks />
        [GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [SerializableAttribute()]
        [XmlTypeAttribute(AnonymousType=true, Namespace="urn://x-artefacts-zags-rogdinf/types/4.0.1")]
        public enum СведЕГРРазд2ТипСвДокИнЮрЗначДокЛегализацияПрОрганЛегал
        {
            /// <remarks/>
            [XmlEnumAttribute("1")]
            Item1,
        }

        /// <remarks />
        [GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [SerializableAttribute()]
        [XmlTypeAttribute(AnonymousType=true, Namespace="urn://x-artefacts-zags-rogdinf/types/4.0.1")]
        public enum СведЕГРРазд2ТипСвДокИнЮрЗначДокЛегализацияПрДатаЛегал
        {
            /// <remarks/>
            [XmlEnumAttribute("1")]
            Item1,
        }

        /// <remarks />
        [GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [SerializableAttribute()]
        [XmlTypeAttribute(AnonymousType=true, Namespace="urn://x-artefacts-zags-rogdinf/types/4.0.1")]
        public enum СведЕГРРазд2ТипСвДокИнЮрЗначДокЛегализацияПрНомерЛегал
        {
            /// <remarks/>
            [XmlEnumAttribute("1")]
            Item1,
        }

        /// <remarks />
        [GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [SerializableAttribute()]
        [XmlTypeAttribute(AnonymousType=true, Namespace="urn://x-artefacts-zags-rogdinf/types/4.0.1")]
        public enum СведЕГРРазд2ТипСвДокИнЮрЗначДокСвОттискПеч
        {
            /// <remarks/>
            [XmlEnumAttribute("1")]
            Item1,

            /// <remarks/>
            [XmlEnumAttribute("2")]
            Item2,
        }

        /// <remarks />
        [GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [SerializableAttribute()]
        [XmlTypeAttribute(AnonymousType=true, Namespace="urn://x-artefacts-zags-rogdinf/types/4.0.1")]
        public enum СведЕГРРазд2ТипСвДокИнЮрЗначДокСвЛегал
        {
            /// <remarks/>
            [XmlEnumAttribute("1")]
            Item1,

            /// <remarks/>
            [XmlEnumAttribute("2")]
            Item2,

            /// <remarks/>
            [XmlEnumAttribute("3")]
            Item3,

            /// <remarks/>
            [XmlEnumAttribute("4")]
            Item4,
        }

        /// <remarks />
        [GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [SerializableAttribute()]
        [XmlTypeAttribute(AnonymousType=true, Namespace="urn://x-artefacts-zags-rogdinf/types/4.0.1")]
        public enum СведЕГРРазд2ТипСвДокИнЮрЗначДокСвОтказЛегализ
        {
            /// <remarks/>
            [XmlEnumAttribute("1")]
            Item1,
        }

        /// <remarks />
        [GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [SerializableAttribute()]
        [DesignerCategoryAttribute("code")]
        [XmlTypeAttribute(Namespace="urn://x-artefacts-zags-rogdinf/types/4.0.1")]
        public partial class ЗасвидТип
        {
            /// <remarks/>
            [XmlAttributeAttribute()]
            public string РегНомРеестрНотар { get; set; }

            /// <remarks/>
            [XmlAttributeAttribute(DataType="date")]
            public System.DateTime ДатаНотарДейств { get; set; }

            /// <remarks/>
            [XmlAttributeAttribute()]
            public string ФИОНотар { get; set; }

            /// <remarks/>
            [XmlAttributeAttribute()]
            public string ФИОПеревод { get; set; }

            /// <remarks/>
            [XmlAttributeAttribute(DataType="integer")]
            public string КолЛистДок { get; set; }
        }

        /// <remarks />
        [GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [SerializableAttribute()]
        [DesignerCategoryAttribute("code")]
        [XmlTypeAttribute(Namespace="urn://x-artefacts-zags-rogdinf/types/4.0.1")]
        [XmlRootAttribute(Namespace="urn://x-artefacts-zags-rogdinf/types/4.0.1", IsNullable=true)]
        public partial class УдЛичнФЛСНТип : ZagsInf.УдЛичнФЛТипБазовый
        {
            /// <remarks/>
            [XmlAttributeAttribute("КодВидДок")]
            public override string КодВидДок { get; set; }

            /// <remarks/>
            [XmlAttributeAttribute("СерДок")]
            public override string СерДок { get; set; }

            /// <remarks/>
            [XmlAttributeAttribute("НомДок")]
            public override string НомДок { get; set; }

            /// <remarks/>
            [XmlAttributeAttribute("ДатаДок")]
            public override string ДатаДок { get; set; }

            /// <remarks/>
            [XmlAttributeAttribute("ВыдДок")]
            public override string ВыдДок { get; set; }

            /// <remarks/>
            [XmlAttributeAttribute("КодВыдДок")]
            public override string КодВыдДок { get; set; }
        }

        /// <remarks />
        [GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [SerializableAttribute()]
        [DesignerCategoryAttribute("code")]
        [XmlTypeAttribute(Namespace="urn://x-artefacts-zags-rogdinf/types/4.0.1")]
        [XmlRootAttribute(Namespace="urn://x-artefacts-zags-rogdinf/types/4.0.1", IsNullable=true)]
        public partial class МестоТип
        {
            /// <remarks/>
            [XmlAttributeAttribute()]
            public МестоТипПризнМесто ПризнМесто { get; set; }

            /// <remarks/>
            [XmlAttributeAttribute()]
            public string МестоТекст { get; set; }

            /// <remarks/>
            [XmlAttributeAttribute()]
            public string КодСтраны { get; set; }

            /// <remarks/>
            [XmlAttributeAttribute()]
            public string НаимСтраны { get; set; }

            /// <remarks/>
            [XmlAttributeAttribute()]
            public string Регион { get; set; }

            /// <remarks/>
            [XmlAttributeAttribute()]
            public string НаимСубъект { get; set; }

            /// <remarks/>
            [XmlAttributeAttribute()]
            public string Район { get; set; }

            /// <remarks/>
            [XmlAttributeAttribute()]
            public string Город { get; set; }

            /// <remarks/>
            [XmlAttributeAttribute()]
            public string НаселПункт { get; set; }

            /// <remarks/>
            [XmlAttributeAttribute()]
            public string ОКТМО { get; set; }
        }

        /// <remarks />
        [GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [SerializableAttribute()]
        [XmlTypeAttribute(AnonymousType=true, Namespace="urn://x-artefacts-zags-rogdinf/types/4.0.1")]
        public enum МестоТипПризнМесто
        {
            /// <remarks/>
            [XmlEnumAttribute("1")]
            Item1,

            /// <remarks/>
            [XmlEnumAttribute("2")]
            Item2,

            /// <remarks/>
            [XmlEnumAttribute("3")]
            Item3,
        }

        /// <remarks />
        [GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [SerializableAttribute()]
        [DesignerCategoryAttribute("code")]
        [XmlTypeAttribute(Namespace="urn://x-artefacts-zags-rogdinf/types/4.0.1")]
        [XmlRootAttribute(Namespace="urn://x-artefacts-zags-rogdinf/types/4.0.1", IsNullable=true)]
        public partial class АдрМЖТип
        {
            /// <remarks/>
            [XmlElementAttribute("АдрМЖИн", typeof(АдрМЖТипАдрМЖИн))]
            [XmlElementAttribute("АдрМЖКонв", typeof(string))]
            [XmlElementAttribute("АдрМЖРФ", typeof(АдрМЖТипАдрМЖРФ))]
            public object Item { get; set; }
        }

        /// <remarks />
        [GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [SerializableAttribute()]
        [DesignerCategoryAttribute("code")]
        [XmlTypeAttribute(AnonymousType=true, Namespace="urn://x-artefacts-zags-rogdinf/types/4.0.1")]
        public partial class АдрМЖТипАдрМЖИн
        {
            /// <remarks/>
            [XmlElementAttribute("ОКСМ", typeof(string))]
            [XmlElementAttribute("ПрОКСМ", typeof(АдрМЖТипАдрМЖИнПрОКСМ))]
            public object Item { get; set; }

            /// <remarks/>
            public string АдрТекст { get; set; }
        }

        /// <remarks />
        [GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [SerializableAttribute()]
        [XmlTypeAttribute(AnonymousType=true, Namespace="urn://x-artefacts-zags-rogdinf/types/4.0.1")]
        public enum АдрМЖТипАдрМЖИнПрОКСМ
        {
            /// <remarks/>
            [XmlEnumAttribute("1")]
            Item1,
        }

        /// <remarks />
        [GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [SerializableAttribute()]
        [DesignerCategoryAttribute("code")]
        [XmlTypeAttribute(AnonymousType=true, Namespace="urn://x-artefacts-zags-rogdinf/types/4.0.1")]
        public partial class АдрМЖТипАдрМЖРФ
        {
            /// <remarks/>
            [XmlElementAttribute("АдрРФНеФИАС", typeof(АдрРФТип))]
            [XmlElementAttribute("АдрРФФИАС", typeof(АдрРФТип))]
            [XmlElementAttribute("АдрТекст", typeof(string))]
            [XmlChoiceIdentifierAttribute("ItemElementName")]
            public object Item { get; set; }

            /// <remarks/>
            [XmlIgnoreAttribute()]
            public АдрМЖТипАдрМЖРФItemChoiceType1 ItemElementName { get; set; }
        }

        /// <remarks />
        [GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [SerializableAttribute()]
        [XmlTypeAttribute(Namespace="urn://x-artefacts-zags-rogdinf/types/4.0.1", IncludeInSchema=false)]
        public enum АдрМЖТипАдрМЖРФItemChoiceType1
        {
            /// <remarks/>
            АдрРФНеФИАС,

            /// <remarks/>
            АдрРФФИАС,

            /// <remarks/>
            АдрТекст,
        }

        /// <remarks />
        [GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [SerializableAttribute()]
        [DesignerCategoryAttribute("code")]
        [XmlTypeAttribute(Namespace="urn://x-artefacts-zags-rogdinf/types/4.0.1")]
        public partial class АдрРФТип
        {
            /// <remarks/>
            [XmlAttributeAttribute()]
            public string АдрТекст { get; set; }

            /// <remarks/>
            [XmlAttributeAttribute()]
            public string ИдНом { get; set; }

            /// <remarks/>
            [XmlAttributeAttribute()]
            public string ОКТМО { get; set; }

            /// <remarks/>
            [XmlAttributeAttribute()]
            public string Индекс { get; set; }

            /// <remarks/>
            [XmlAttributeAttribute()]
            public string КодРегион { get; set; }

            /// <remarks/>
            [XmlAttributeAttribute()]
            public string НаимРегион { get; set; }

            /// <remarks/>
            [XmlAttributeAttribute()]
            public string Район { get; set; }

            /// <remarks/>
            [XmlAttributeAttribute()]
            public string Город { get; set; }

            /// <remarks/>
            [XmlAttributeAttribute()]
            public string НаселПункт { get; set; }

            /// <remarks/>
            [XmlAttributeAttribute()]
            public string Улица { get; set; }

            /// <remarks/>
            [XmlAttributeAttribute()]
            public string Дом { get; set; }

            /// <remarks/>
            [XmlAttributeAttribute()]
            public string Корпус { get; set; }

            /// <remarks/>
            [XmlAttributeAttribute()]
            public string Кварт { get; set; }
        }

        /// <remarks />
        [GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [SerializableAttribute()]
        [DesignerCategoryAttribute("code")]
        [XmlTypeAttribute(Namespace="urn://x-artefacts-zags-rogdinf/types/4.0.1")]
        public partial class ДатаДокТип : ZagsInf.ДатаДокТипБазовый<ПрДень, ПрМесяц>
        {
            public ДатаДокТип() : base(ПрДень.CODE_01, ПрМесяц.CODE_01)
            {
            }

            /// <remarks/>
            [XmlElementAttribute("День", typeof(string), DataType="integer")]
            [XmlElementAttribute("ПрДень", typeof(ПрДень))]
            public object День
            {
                get
                {
                    return this.ДеньЗнач.Value;
                }
                set
                {
                    this.ДеньЗнач.Value = value;
                }
            }

            /// <remarks/>
            [XmlElementAttribute("Месяц", typeof(string), DataType="integer")]
            [XmlElementAttribute("ПрМесяц", typeof(ПрМесяц))]
            public object Месяц
            {
                get
                {
                    return this.МесяцЗнач.Value;
                }
                set
                {
                    this.МесяцЗнач.Value = value;
                }
            }

            /// <remarks/>
            [XmlElementAttribute(DataType="gYear")]
            public override string Год { get; set; }
        }

        /// <remarks />
        [GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [SerializableAttribute()]
        [XmlTypeAttribute(AnonymousType=true, Namespace="urn://x-artefacts-zags-rogdinf/types/4.0.1")]
        public enum ПрДень
        {
            /// <remarks/>
            [XmlEnumAttribute("1")]
            CODE_01,
        }

        /// <remarks />
        [GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [SerializableAttribute()]
        [XmlTypeAttribute(AnonymousType=true, Namespace="urn://x-artefacts-zags-rogdinf/types/4.0.1")]
        public enum ПрМесяц
        {
            /// <remarks/>
            [XmlEnumAttribute("1")]
            CODE_01,
        }

        /// <remarks />
        [GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [SerializableAttribute()]
        [XmlTypeAttribute(AnonymousType=true, Namespace="urn://x-artefacts-zags-rogdinf/types/4.0.1")]
        public enum ПрФамилия
        {
            /// <remarks/>
            [XmlEnumAttribute("1")]
            CODE_01,
        }

        /// <remarks />
        [GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [SerializableAttribute()]
        [XmlTypeAttribute(AnonymousType=true, Namespace="urn://x-artefacts-zags-rogdinf/types/4.0.1")]
        public enum ПрИмя
        {
            /// <remarks/>
            [XmlEnumAttribute("1")]
            CODE_01,
        }

        /// <remarks />
        [GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [SerializableAttribute()]
        [XmlTypeAttribute(AnonymousType=true, Namespace="urn://x-artefacts-zags-rogdinf/types/4.0.1")]
        public enum ПрОтчество
        {
            /// <remarks/>
            [XmlEnumAttribute("1")]
            CODE_01,
        }

        /// <remarks />
        [GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [SerializableAttribute()]
        [DesignerCategoryAttribute("code")]
        [XmlTypeAttribute(Namespace="urn://x-artefacts-zags-rogdinf/types/4.0.1")]
        public partial class ФИОПрТип : ZagsInf.ФИОПрТипБазовый<ПрФамилия, ПрИмя, ПрОтчество>
        {
            public ФИОПрТип() : base(ПрФамилия.CODE_01, ПрИмя.CODE_01, ПрОтчество.CODE_01)
            {
            }

            /// <remarks/>
            [XmlElementAttribute("ПрФамилия", typeof(ПрФамилия))]
            [XmlElementAttribute("Фамилия", typeof(string))]
            public object Фамилия
            {
                get
                {
                    return this.ФамилияЗнач.Value;
                }
                set
                {
                    this.ФамилияЗнач.Value = value;
                }
            }

            /// <remarks/>
            [XmlElementAttribute("Имя", typeof(string))]
            [XmlElementAttribute("ПрИмя", typeof(ПрИмя))]
            public object Имя
            {
                get
                {
                    return this.ИмяЗнач.Value;
                }
                set
                {
                    this.ИмяЗнач.Value = value;
                }
            }

            /// <remarks/>
            [XmlElementAttribute("Отчество", typeof(string))]
            [XmlElementAttribute("ПрОтчество", typeof(ПрОтчество))]
            public object Отчество
            {
                get
                {
                    return this.ОтчествоЗнач.Value;
                }
                set
                {
                    this.ОтчествоЗнач.Value = value;
                }
            }
        }

        /// <remarks />
        [GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [SerializableAttribute()]
        [XmlTypeAttribute(AnonymousType=true, Namespace="urn://x-artefacts-zags-rogdinf/types/4.0.1")]
        public enum ЗапАктТипПрДатаЗапис
        {
            /// <remarks/>
            [XmlEnumAttribute("1")]
            Item1,
        }

        /// <remarks />
        [GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [SerializableAttribute()]
        [DesignerCategoryAttribute("code")]
        [XmlTypeAttribute(Namespace="urn://x-artefacts-zags-rogdinf/types/4.0.1")]
        public partial class ЗапАктТип
        {
            /// <remarks/>
            [XmlElementAttribute("ДатаЗапис", typeof(System.DateTime), DataType="date")]
            [XmlElementAttribute("ДатаЗаписДок", typeof(ДатаДокТип))]
            [XmlElementAttribute("ПрДатаЗапис", typeof(ЗапАктТипПрДатаЗапис))]
            public object Item { get; set; }

            /// <remarks/>
            public ОрганЗАГСТип ОрганЗАГС { get; set; }

            /// <remarks/>
            [XmlAttributeAttribute()]
            public ЗапАктТипТипАГС ТипАГС { get; set; }

            /// <remarks/>
            [XmlAttributeAttribute()]
            public string НомерЗапис { get; set; }
        }

        /// <remarks />
        [GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [SerializableAttribute()]
        [XmlTypeAttribute(AnonymousType=true, Namespace="urn://x-artefacts-zags-rogdinf/types/4.0.1")]
        public enum ЗапАктТипТипАГС
        {
            /// <remarks/>
            [XmlEnumAttribute("01")]
            Item01,
        }

        /// <remarks />
        [GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [SerializableAttribute()]
        [DesignerCategoryAttribute("code")]
        [XmlTypeAttribute(Namespace="urn://x-artefacts-zags-rogdinf/types/4.0.1")]
        [XmlRootAttribute(Namespace="urn://x-artefacts-zags-rogdinf/types/4.0.1", IsNullable=true)]
        public partial class ОрганЗАГСНТип : ZagsInf.ОрганЗАГСТипБазовый
        {
            /// <remarks/>
            [XmlAttributeAttribute("НаимЗАГС")]
            public override string НаимЗАГС { get; set; }

            /// <remarks/>
            [XmlAttributeAttribute("КодЗАГС")]
            public override string КодЗАГС { get; set; }
        }

        /// <remarks />
        [GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [SerializableAttribute()]
        [DesignerCategoryAttribute("code")]
        [XmlTypeAttribute(Namespace="urn://x-artefacts-zags-rogdinf/types/4.0.1")]
        public partial class ОрганЗАГСТип
        {
            /// <remarks/>
            [XmlAttributeAttribute()]
            public string НаимЗАГС { get; set; }

            /// <remarks/>
            [XmlAttributeAttribute()]
            public string КодЗАГС { get; set; }
        }

        /// <remarks />
        [GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [SerializableAttribute()]
        [XmlTypeAttribute(Namespace="urn://x-artefacts-zags-rogdinf/types/4.0.1", IncludeInSchema=false)]
        public enum СведДокТипItemChoiceType
        {
            /// <remarks/>
            КодДок,

            /// <remarks/>
            НаимДок,

            /// <remarks/>
            ПрДок,
        }

        /// <remarks />
        [GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [SerializableAttribute()]
        [XmlTypeAttribute(AnonymousType=true, Namespace="urn://x-artefacts-zags-rogdinf/types/4.0.1")]
        public enum СведДокТипПрДок
        {
            /// <remarks/>
            [XmlEnumAttribute("1")]
            Item1,
        }

        /// <remarks />
        [GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [SerializableAttribute()]
        [XmlTypeAttribute(AnonymousType=true, Namespace="urn://x-artefacts-zags-rogdinf/types/4.0.1")]
        public enum СведДокТипПрСерНомДок
        {
            /// <remarks/>
            [XmlEnumAttribute("1")]
            Item1,
        }

        /// <remarks />
        [GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [SerializableAttribute()]
        [XmlTypeAttribute(AnonymousType=true, Namespace="urn://x-artefacts-zags-rogdinf/types/4.0.1")]
        public enum СведДокТипПрДатаДок
        {
            /// <remarks/>
            [XmlEnumAttribute("1")]
            Item1,
        }

        /// <remarks />
        [GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [SerializableAttribute()]
        [XmlTypeAttribute(AnonymousType=true, Namespace="urn://x-artefacts-zags-rogdinf/types/4.0.1")]
        public enum СведДокТипПрНаимОрг
        {
            /// <remarks/>
            [XmlEnumAttribute("1")]
            Item1,
        }

        /// <remarks />
        [GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [SerializableAttribute()]
        [DesignerCategoryAttribute("code")]
        [XmlTypeAttribute(Namespace="urn://x-artefacts-zags-rogdinf/types/4.0.1")]
        public partial class СведДокТип
        {
            /// <remarks/>
            [XmlElementAttribute("КодДок", typeof(string))]
            [XmlElementAttribute("НаимДок", typeof(string))]
            [XmlElementAttribute("ПрДок", typeof(СведДокТипПрДок))]
            [XmlChoiceIdentifierAttribute("ItemElementName")]
            public object Item { get; set; }

            /// <remarks/>
            [XmlIgnoreAttribute()]
            public СведДокТипItemChoiceType ItemElementName { get; set; }

            /// <remarks/>
            [XmlElementAttribute("ПрСерНомДок", typeof(СведДокТипПрСерНомДок))]
            [XmlElementAttribute("СерНомДок", typeof(string))]
            public object Item1 { get; set; }

            /// <remarks/>
            [XmlElementAttribute("ДатаДокКаленд", typeof(System.DateTime), DataType="date")]
            [XmlElementAttribute("ДатаДокНеполн", typeof(ДатаДокТип))]
            [XmlElementAttribute("ПрДатаДок", typeof(СведДокТипПрДатаДок))]
            public object Item2 { get; set; }

            /// <remarks/>
            [XmlElementAttribute("НаимОрг", typeof(string))]
            [XmlElementAttribute("ПрНаимОрг", typeof(СведДокТипПрНаимОрг))]
            public object Item3 { get; set; }
        }

        /// <remarks />
        [GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [SerializableAttribute()]
        [DesignerCategoryAttribute("code")]
        [XmlTypeAttribute(Namespace="urn://x-artefacts-zags-rogdinf/types/4.0.1")]
        [XmlRootAttribute(Namespace="urn://x-artefacts-zags-rogdinf/types/4.0.1", IsNullable=true)]
        public partial class СведДокОснТип
        {
            /// <remarks/>
            [XmlElementAttribute("ДокОсн", typeof(СведДокТип))]
            [XmlElementAttribute("ЗапАктОсн", typeof(ЗапАктТип))]
            public object Item { get; set; }
        }

        /// <remarks />
        [GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [SerializableAttribute()]
        [DesignerCategoryAttribute("code")]
        [XmlTypeAttribute(Namespace="urn://x-artefacts-zags-rogdinf/types/4.0.1")]
        [XmlRootAttribute(Namespace="urn://x-artefacts-zags-rogdinf/types/4.0.1", IsNullable=true)]
        public partial class СведСвидетТип
        {
            /// <remarks/>
            [XmlElementAttribute("ПрСерияСвидет", typeof(СведСвидетТипПрСерияСвидет))]
            [XmlElementAttribute("СерияСвидет", typeof(string))]
            public object Item { get; set; }

            /// <remarks/>
            [XmlElementAttribute("НомерСвидет", typeof(string))]
            [XmlElementAttribute("ПрНомерСвидет", typeof(СведСвидетТипПрНомерСвидет))]
            public object Item1 { get; set; }

            /// <remarks/>
            [XmlElementAttribute("ДатаВыдСвидет", typeof(System.DateTime), DataType="date")]
            [XmlElementAttribute("ДатаВыдСвидетДок", typeof(ДатаДокТип))]
            [XmlElementAttribute("ПрДатаВыдСвидет", typeof(СведСвидетТипПрДатаВыдСвидет))]
            public object Item2 { get; set; }

            /// <remarks/>
            [XmlAttributeAttribute()]
            public СведСвидетТипТипСвидет ТипСвидет { get; set; }
        }

        /// <remarks />
        [GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [SerializableAttribute()]
        [XmlTypeAttribute(AnonymousType=true, Namespace="urn://x-artefacts-zags-rogdinf/types/4.0.1")]
        public enum СведСвидетТипПрСерияСвидет
        {
            /// <remarks/>
            [XmlEnumAttribute("1")]
            Item1,
        }

        /// <remarks />
        [GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [SerializableAttribute()]
        [XmlTypeAttribute(AnonymousType=true, Namespace="urn://x-artefacts-zags-rogdinf/types/4.0.1")]
        public enum СведСвидетТипПрНомерСвидет
        {
            /// <remarks/>
            [XmlEnumAttribute("1")]
            Item1,
        }

        /// <remarks />
        [GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [SerializableAttribute()]
        [XmlTypeAttribute(AnonymousType=true, Namespace="urn://x-artefacts-zags-rogdinf/types/4.0.1")]
        public enum СведСвидетТипПрДатаВыдСвидет
        {
            /// <remarks/>
            [XmlEnumAttribute("1")]
            Item1,
        }

        /// <remarks />
        [GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [SerializableAttribute()]
        [XmlTypeAttribute(AnonymousType=true, Namespace="urn://x-artefacts-zags-rogdinf/types/4.0.1")]
        public enum СведСвидетТипТипСвидет
        {
            /// <remarks/>
            [XmlEnumAttribute("1")]
            Item1,

            /// <remarks/>
            [XmlEnumAttribute("2")]
            Item2,
        }

        /// <remarks />
        [GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [SerializableAttribute()]
        [XmlTypeAttribute(AnonymousType=true, Namespace="urn://x-artefacts-zags-rogdinf/types/4.0.1")]
        public enum УдЛичнФЛПрТипПрКодВидДок
        {
            /// <remarks/>
            [XmlEnumAttribute("1")]
            Item1,
        }

        /// <remarks />
        [GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [SerializableAttribute()]
        [XmlTypeAttribute(AnonymousType=true, Namespace="urn://x-artefacts-zags-rogdinf/types/4.0.1")]
        public enum УдЛичнФЛПрТипПрСерДок
        {
            /// <remarks/>
            [XmlEnumAttribute("1")]
            Item1,
        }

        /// <remarks />
        [GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [SerializableAttribute()]
        [XmlTypeAttribute(AnonymousType=true, Namespace="urn://x-artefacts-zags-rogdinf/types/4.0.1")]
        public enum УдЛичнФЛПрТипПрНомДок
        {
            /// <remarks/>
            [XmlEnumAttribute("1")]
            Item1,
        }

        /// <remarks />
        [GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [SerializableAttribute()]
        [XmlTypeAttribute(AnonymousType=true, Namespace="urn://x-artefacts-zags-rogdinf/types/4.0.1")]
        public enum УдЛичнФЛПрТипПрДатаДок
        {
            /// <remarks/>
            [XmlEnumAttribute("1")]
            CODE_01,
        }

        /// <remarks />
        [GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [SerializableAttribute()]
        [XmlTypeAttribute(AnonymousType=true, Namespace="urn://x-artefacts-zags-rogdinf/types/4.0.1")]
        public enum УдЛичнФЛПрТипПрВыдДок
        {
            /// <remarks/>
            [XmlEnumAttribute("1")]
            Item1,
        }

        /// <remarks />
        [GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [SerializableAttribute()]
        [XmlTypeAttribute(AnonymousType=true, Namespace="urn://x-artefacts-zags-rogdinf/types/4.0.1")]
        public enum УдЛичнФЛПрТипПрКодВыдДок
        {
            /// <remarks/>
            [XmlEnumAttribute("1")]
            Item1,
        }

        /// <remarks />
        [GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [SerializableAttribute()]
        [DesignerCategoryAttribute("code")]
        [XmlTypeAttribute(Namespace="urn://x-artefacts-zags-rogdinf/types/4.0.1")]
        [XmlRootAttribute(Namespace="urn://x-artefacts-zags-rogdinf/types/4.0.1", IsNullable=true)]
        public partial class УдЛичнФЛПрТип
        {
            /// <remarks/>
            [XmlElementAttribute("КодВидДок", typeof(string))]
            [XmlElementAttribute("ПрКодВидДок", typeof(УдЛичнФЛПрТипПрКодВидДок))]
            public object Item { get; set; }

            /// <remarks/>
            [XmlElementAttribute("ПрСерДок", typeof(УдЛичнФЛПрТипПрСерДок))]
            [XmlElementAttribute("СерДок", typeof(string))]
            public object Item1 { get; set; }

            /// <remarks/>
            [XmlElementAttribute("НомДок", typeof(string))]
            [XmlElementAttribute("ПрНомДок", typeof(УдЛичнФЛПрТипПрНомДок))]
            public object Item2 { get; set; }

            /// <remarks/>
            [XmlElementAttribute("ДатаДокКаленд", typeof(System.DateTime), DataType="date")]
            [XmlElementAttribute("ДатаДокНеполн", typeof(ДатаДокТип))]
            [XmlElementAttribute("ПрДатаДок", typeof(УдЛичнФЛПрТипПрДатаДок))]
            public object Item3 { get; set; }

            /// <remarks/>
            [XmlElementAttribute("ВыдДок", typeof(string))]
            [XmlElementAttribute("ПрВыдДок", typeof(УдЛичнФЛПрТипПрВыдДок))]
            public object Item4 { get; set; }

            /// <remarks/>
            [XmlElementAttribute("КодВыдДок", typeof(string))]
            [XmlElementAttribute("ПрКодВыдДок", typeof(УдЛичнФЛПрТипПрКодВыдДок))]
            public object Item5 { get; set; }
        }

        /// <remarks />
        [GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [SerializableAttribute()]
        [DesignerCategoryAttribute("code")]
        [XmlTypeAttribute(Namespace="urn://x-artefacts-zags-rogdinf/types/4.0.1")]
        public partial class СведРодитТип
        {
            /// <remarks />
            public ФИОПрТип ФИО { get; set; }

            /// <remarks />
            [XmlElementAttribute("ГраждОКСМ", typeof(string))]
            [XmlElementAttribute("ГраждТекст", typeof(string))]
            [XmlElementAttribute("ПрГражданство", typeof(string))]
            [XmlChoiceIdentifierAttribute("ItemElementName")]
            public object Item { get; set; }

            /// <remarks />
            [XmlIgnoreAttribute()]
            public ZagsRogdInf_v4_0_1.СведРодитТипItemChoiceType ItemElementName { get; set; }

            /// <remarks />
            [XmlElementAttribute("ДатаРождДок", typeof(ДатаДокТип))]
            [XmlElementAttribute("ДатаРождКаленд", typeof(System.DateTime), DataType="date")]
            public object Item1 { get; set; }

            /// <remarks />
            public МестоТип МестоРожден { get; set; }

            /// <remarks />
            public АдрМЖТип АдрМЖ { get; set; }

            /// <remarks />
            public УдЛичнФЛПрТип УдЛичнФЛ { get; set; }

            /// <remarks />
            [XmlAttributeAttribute()]
            public string СНИЛС { get; set; }
        }
    }
}
