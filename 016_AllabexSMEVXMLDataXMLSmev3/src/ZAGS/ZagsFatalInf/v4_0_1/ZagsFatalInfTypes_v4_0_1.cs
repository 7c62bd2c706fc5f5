namespace Allabex.SMEV.XML.Data.XML.Smev3.ZAGS.ZagsFatalInf.v4_0_1
{
    using System;
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Xml.Serialization;

    /// <summary>
    /// Типы запроса сведений о смерти (ЗАГС, 4.0.1): дата документа и ФИО с признаками отсутствия.
    /// </summary>
    public class ZagsFatalInfTypes_v4_0_1
    {
        public const string NAMESPACE = "urn://x-artefacts-zags-fatalinf/types/4.0.1";

        /// <remarks />
        [GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [SerializableAttribute()]
        [DesignerCategoryAttribute("code")]
        [XmlTypeAttribute(Namespace="urn://x-artefacts-zags-fatalinf/types/4.0.1")]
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
        [XmlTypeAttribute(AnonymousType=true, Namespace="urn://x-artefacts-zags-fatalinf/types/4.0.1")]
        public enum ПрДень
        {
            /// <remarks/>
            [XmlEnumAttribute("1")]
            CODE_01,
        }

        /// <remarks />
        [GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [SerializableAttribute()]
        [XmlTypeAttribute(AnonymousType=true, Namespace="urn://x-artefacts-zags-fatalinf/types/4.0.1")]
        public enum ПрМесяц
        {
            /// <remarks/>
            [XmlEnumAttribute("1")]
            CODE_01,
        }

        /// <remarks />
        [GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [SerializableAttribute()]
        [XmlTypeAttribute(AnonymousType=true, Namespace="urn://x-artefacts-zags-fatalinf/types/4.0.1")]
        public enum ПрФамилия
        {
            /// <remarks/>
            [XmlEnumAttribute("1")]
            CODE_01,
        }

        /// <remarks />
        [GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [SerializableAttribute()]
        [XmlTypeAttribute(AnonymousType=true, Namespace="urn://x-artefacts-zags-fatalinf/types/4.0.1")]
        public enum ПрИмя
        {
            /// <remarks/>
            [XmlEnumAttribute("1")]
            CODE_01,
        }

        /// <remarks />
        [GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [SerializableAttribute()]
        [XmlTypeAttribute(AnonymousType=true, Namespace="urn://x-artefacts-zags-fatalinf/types/4.0.1")]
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
        [XmlTypeAttribute(Namespace="urn://x-artefacts-zags-fatalinf/types/4.0.1")]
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
    }
}
