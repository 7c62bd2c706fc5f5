namespace Allabex.SMEV.XML.Data.XML.Smev3.ZAGS.ZagsBrakRastInf.v4_0_0
{
    using System.Xml.Serialization;
    public class ZagsBrakRastInfTypes_v4_0_0
    {

        public const string NAMESPACE = "urn://x-artefacts-zags-brakrastinf/types/4.0.0";

        [System.Xml.Serialization.XmlTypeAttribute(Namespace = NAMESPACE)]
        [System.Xml.Serialization.XmlRootAttribute(Namespace = NAMESPACE, IsNullable = true)]
        [System.SerializableAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        public partial class СупругТип
        {

            private object item;

            private object item4;

            private СупругТипItem4ChoiceType item4ElementName;

            private object item6;

            private object item7;

            private string sНИЛСField;

            [System.Xml.Serialization.XmlElementAttribute("ПрФамилияДо", typeof(СупругТипПрФамилияДо))]
            [System.Xml.Serialization.XmlElementAttribute("ФамилияДо", typeof(string))]
            public object Item
            {
                get
                {
                    return this.item;
                }
                set
                {
                    this.item = value;
                }
            }

            [System.Xml.Serialization.XmlElementAttribute("ПрФамилияПосле", typeof(СупругТипПрФамилияПосле))]
            [System.Xml.Serialization.XmlElementAttribute("ФамилияПосле", typeof(string))]
            public object Item1
            {
                get;
                set;
            }

            [System.Xml.Serialization.XmlElementAttribute("Имя", typeof(string))]
            [System.Xml.Serialization.XmlElementAttribute("ПрИмя", typeof(СупругТипПрИмя))]
            public object Item2
            {
                get;
                set;
            }

            [System.Xml.Serialization.XmlElementAttribute("Отчество", typeof(string))]
            [System.Xml.Serialization.XmlElementAttribute("ПрОтчество", typeof(СупругТипПрОтчество))]
            public object Item3
            {
                get;
                set;
            }

            [System.Xml.Serialization.XmlElementAttribute("ГраждОКСМ", typeof(string))]
            [System.Xml.Serialization.XmlElementAttribute("ГраждТекст", typeof(string))]
            [System.Xml.Serialization.XmlElementAttribute("ПрГражданство", typeof(СупругТипПрГражданство))]
            [System.Xml.Serialization.XmlChoiceIdentifierAttribute("Item4ElementName")]
            public object Item4
            {
                get
                {
                    return this.item4;
                }
                set
                {
                    this.item4 = value;
                }
            }

            [System.Xml.Serialization.XmlIgnoreAttribute()]
            public СупругТипItem4ChoiceType Item4ElementName
            {
                get
                {
                    return this.item4ElementName;
                }
                set
                {
                    this.item4ElementName = value;
                }
            }

            [System.Xml.Serialization.XmlElementAttribute("ДатаРождДок", typeof(ДатаДокТип))]
            [System.Xml.Serialization.XmlElementAttribute("ДатаРождКаленд", typeof(System.DateTime), DataType = "date")]
            [System.Xml.Serialization.XmlElementAttribute("ПрДатаРожд", typeof(СупругТипПрДатаРожд))]
            public object Item5
            {
                get;
                set;
            }

            [System.Xml.Serialization.XmlElementAttribute("МестоРожден", typeof(МестоТип))]
            [System.Xml.Serialization.XmlElementAttribute("ПрМестоРожден", typeof(СупругТипПрМестоРожден))]
            public object Item6
            {
                get
                {
                    return this.item6;
                }
                set
                {
                    this.item6 = value;
                }
            }

            [System.Xml.Serialization.XmlElementAttribute("АдрМЖ", typeof(АдрМЖТип))]
            [System.Xml.Serialization.XmlElementAttribute("ПрАдрМЖ", typeof(СупругТипПрАдрМЖ))]
            public object Item7
            {
                get
                {
                    return this.item7;
                }
                set
                {
                    this.item7 = value;
                }
            }

            [System.Xml.Serialization.XmlElementAttribute("ПрУдЛичнФЛ", typeof(СупругТипПрУдЛичнФЛ))]
            [System.Xml.Serialization.XmlElementAttribute("УдЛичнФЛ", typeof(УдЛичнФЛПрТип))]
            public object Item8
            {
                get;
                set;
            }

            [System.Xml.Serialization.XmlAttributeAttribute()]
            public string СНИЛС
            {
                get
                {
                    return this.sНИЛСField;
                }
                set
                {
                    this.sНИЛСField = value;
                }
            }
        }

        [System.Xml.Serialization.XmlTypeAttribute(Namespace = NAMESPACE)]
        [System.SerializableAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        public partial class МестоТип
        {

            private МестоТипПризнМесто признМестоField;

            private string местоТекстField;

            private string кодСтраныField;

            private string наимСтраныField;

            private string регионField;

            private string наимСубъектField;

            private string районField;

            private string городField;

            private string населПунктField;

            private string оКТМОField;

            [System.Xml.Serialization.XmlAttributeAttribute()]
            public МестоТипПризнМесто ПризнМесто
            {
                get
                {
                    return this.признМестоField;
                }
                set
                {
                    this.признМестоField = value;
                }
            }

            [System.Xml.Serialization.XmlAttributeAttribute()]
            public string МестоТекст
            {
                get
                {
                    return this.местоТекстField;
                }
                set
                {
                    this.местоТекстField = value;
                }
            }

            [System.Xml.Serialization.XmlAttributeAttribute()]
            public string КодСтраны
            {
                get
                {
                    return this.кодСтраныField;
                }
                set
                {
                    this.кодСтраныField = value;
                }
            }

            [System.Xml.Serialization.XmlAttributeAttribute()]
            public string НаимСтраны
            {
                get
                {
                    return this.наимСтраныField;
                }
                set
                {
                    this.наимСтраныField = value;
                }
            }

            [System.Xml.Serialization.XmlAttributeAttribute()]
            public string Регион
            {
                get
                {
                    return this.регионField;
                }
                set
                {
                    this.регионField = value;
                }
            }

            [System.Xml.Serialization.XmlAttributeAttribute()]
            public string НаимСубъект
            {
                get
                {
                    return this.наимСубъектField;
                }
                set
                {
                    this.наимСубъектField = value;
                }
            }

            [System.Xml.Serialization.XmlAttributeAttribute()]
            public string Район
            {
                get
                {
                    return this.районField;
                }
                set
                {
                    this.районField = value;
                }
            }

            [System.Xml.Serialization.XmlAttributeAttribute()]
            public string Город
            {
                get
                {
                    return this.городField;
                }
                set
                {
                    this.городField = value;
                }
            }

            [System.Xml.Serialization.XmlAttributeAttribute()]
            public string НаселПункт
            {
                get
                {
                    return this.населПунктField;
                }
                set
                {
                    this.населПунктField = value;
                }
            }

            [System.Xml.Serialization.XmlAttributeAttribute()]
            public string ОКТМО
            {
                get
                {
                    return this.оКТМОField;
                }
                set
                {
                    this.оКТМОField = value;
                }
            }
        }

        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = NAMESPACE)]
        [System.SerializableAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        public enum МестоТипПризнМесто
        {

            [System.Xml.Serialization.XmlEnumAttribute("1")]
            Item1,

            [System.Xml.Serialization.XmlEnumAttribute("2")]
            Item2,

            [System.Xml.Serialization.XmlEnumAttribute("3")]
            Item3,
        }

        [System.Xml.Serialization.XmlTypeAttribute(Namespace = NAMESPACE)]
        [System.SerializableAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        public partial class АдрМЖТип
        {

            private object item;

            [System.Xml.Serialization.XmlElementAttribute("АдрМЖИн", typeof(АдрМЖТипАдрМЖИн))]
            [System.Xml.Serialization.XmlElementAttribute("АдрМЖКонв", typeof(string))]
            [System.Xml.Serialization.XmlElementAttribute("АдрМЖРФ", typeof(АдрМЖТипАдрМЖРФ))]
            public object Item
            {
                get
                {
                    return this.item;
                }
                set
                {
                    this.item = value;
                }
            }
        }

        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = NAMESPACE)]
        [System.SerializableAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        public partial class АдрМЖТипАдрМЖИн
        {

            private object item;

            private string адрТекстField;

            [System.Xml.Serialization.XmlElementAttribute("ОКСМ", typeof(string))]
            [System.Xml.Serialization.XmlElementAttribute("ПрОКСМ", typeof(АдрМЖТипАдрМЖИнПрОКСМ))]
            public object Item
            {
                get
                {
                    return this.item;
                }
                set
                {
                    this.item = value;
                }
            }

            public string АдрТекст
            {
                get
                {
                    return this.адрТекстField;
                }
                set
                {
                    this.адрТекстField = value;
                }
            }
        }

        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = NAMESPACE)]
        [System.SerializableAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        public enum АдрМЖТипАдрМЖИнПрОКСМ
        {

            [System.Xml.Serialization.XmlEnumAttribute("1")]
            Item1,
        }

        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = NAMESPACE)]
        [System.SerializableAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        public partial class АдрМЖТипАдрМЖРФ
        {

            private object item;

            private АдрМЖТипАдрМЖРФItemChoiceType itemElementName;

            [System.Xml.Serialization.XmlElementAttribute("АдрРФНеФИАС", typeof(АдрРФТип))]
            [System.Xml.Serialization.XmlElementAttribute("АдрРФФИАС", typeof(АдрРФТип))]
            [System.Xml.Serialization.XmlElementAttribute("АдрТекст", typeof(string))]
            [System.Xml.Serialization.XmlChoiceIdentifierAttribute("ItemElementName")]
            public object Item
            {
                get
                {
                    return this.item;
                }
                set
                {
                    this.item = value;
                }
            }

            [System.Xml.Serialization.XmlIgnoreAttribute()]
            public АдрМЖТипАдрМЖРФItemChoiceType ItemElementName
            {
                get
                {
                    return this.itemElementName;
                }
                set
                {
                    this.itemElementName = value;
                }
            }
        }

        [System.Xml.Serialization.XmlTypeAttribute(Namespace = NAMESPACE, IncludeInSchema = false)]
        [System.SerializableAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        public enum АдрМЖТипАдрМЖРФItemChoiceType
        {

            АдрРФНеФИАС,

            АдрРФФИАС,

            АдрТекст,
        }

        [System.Xml.Serialization.XmlTypeAttribute(Namespace = NAMESPACE)]
        [System.SerializableAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        public partial class АдрРФТип
        {

            private string адрТекстField;

            private string иДНомField;

            private string оКТМОField;

            private string индексField;

            private string кодРегионField;

            private string наимРегионField;

            private string районField;

            private string городField;

            private string населПунктField;

            private string улицаField;

            private string домField;

            private string корпусField;

            private string квартField;

            [System.Xml.Serialization.XmlAttributeAttribute()]
            public string АдрТекст
            {
                get
                {
                    return this.адрТекстField;
                }
                set
                {
                    this.адрТекстField = value;
                }
            }

            [System.Xml.Serialization.XmlAttributeAttribute()]
            public string ИдНом
            {
                get
                {
                    return this.иДНомField;
                }
                set
                {
                    this.иДНомField = value;
                }
            }

            [System.Xml.Serialization.XmlAttributeAttribute()]
            public string ОКТМО
            {
                get
                {
                    return this.оКТМОField;
                }
                set
                {
                    this.оКТМОField = value;
                }
            }

            [System.Xml.Serialization.XmlAttributeAttribute()]
            public string Индекс
            {
                get
                {
                    return this.индексField;
                }
                set
                {
                    this.индексField = value;
                }
            }

            [System.Xml.Serialization.XmlAttributeAttribute()]
            public string КодРегион
            {
                get
                {
                    return this.кодРегионField;
                }
                set
                {
                    this.кодРегионField = value;
                }
            }

            [System.Xml.Serialization.XmlAttributeAttribute()]
            public string НаимРегион
            {
                get
                {
                    return this.наимРегионField;
                }
                set
                {
                    this.наимРегионField = value;
                }
            }

            [System.Xml.Serialization.XmlAttributeAttribute()]
            public string Район
            {
                get
                {
                    return this.районField;
                }
                set
                {
                    this.районField = value;
                }
            }

            [System.Xml.Serialization.XmlAttributeAttribute()]
            public string Город
            {
                get
                {
                    return this.городField;
                }
                set
                {
                    this.городField = value;
                }
            }

            [System.Xml.Serialization.XmlAttributeAttribute()]
            public string НаселПункт
            {
                get
                {
                    return this.населПунктField;
                }
                set
                {
                    this.населПунктField = value;
                }
            }

            [System.Xml.Serialization.XmlAttributeAttribute()]
            public string Улица
            {
                get
                {
                    return this.улицаField;
                }
                set
                {
                    this.улицаField = value;
                }
            }

            [System.Xml.Serialization.XmlAttributeAttribute()]
            public string Дом
            {
                get
                {
                    return this.домField;
                }
                set
                {
                    this.домField = value;
                }
            }

            [System.Xml.Serialization.XmlAttributeAttribute()]
            public string Корпус
            {
                get
                {
                    return this.корпусField;
                }
                set
                {
                    this.корпусField = value;
                }
            }

            [System.Xml.Serialization.XmlAttributeAttribute()]
            public string Кварт
            {
                get
                {
                    return this.квартField;
                }
                set
                {
                    this.квартField = value;
                }
            }
        }

        [System.Xml.Serialization.XmlTypeAttribute(Namespace = NAMESPACE)]
        [System.SerializableAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        public partial class ФИОПрТип : ZagsInf.ФИОПрТипБазовый<ПрФамилия, ПрИмя, ПрОтчество>
        {

            public ФИОПрТип() : base(ПрФамилия.CODE_01, ПрИмя.CODE_01, ПрОтчество.CODE_01)
            {
            }

            [System.Xml.Serialization.XmlElementAttribute("ПрФамилия", typeof(ПрФамилия))]
            [System.Xml.Serialization.XmlElementAttribute("Фамилия", typeof(string))]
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

            [System.Xml.Serialization.XmlElementAttribute("Имя", typeof(string))]
            [System.Xml.Serialization.XmlElementAttribute("ПрИмя", typeof(ПрИмя))]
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

            [System.Xml.Serialization.XmlElementAttribute("Отчество", typeof(string))]
            [System.Xml.Serialization.XmlElementAttribute("ПрОтчество", typeof(ПрОтчество))]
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

        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = NAMESPACE)]
        [System.SerializableAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        public enum ПрФамилия
        {

            [System.Xml.Serialization.XmlEnumAttribute("1")]
            CODE_01,
        }

        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = NAMESPACE)]
        [System.SerializableAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        public enum ПрИмя
        {

            [System.Xml.Serialization.XmlEnumAttribute("1")]
            CODE_01,
        }

        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = NAMESPACE)]
        [System.SerializableAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        public enum ПрОтчество
        {

            [System.Xml.Serialization.XmlEnumAttribute("1")]
            CODE_01,
        }

        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = NAMESPACE)]
        [System.SerializableAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        public enum СупругТипПрФамилияДо
        {

            [System.Xml.Serialization.XmlEnumAttribute("1")]
            Item1,
        }

        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = NAMESPACE)]
        [System.SerializableAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        public enum СупругТипПрФамилияПосле
        {

            [System.Xml.Serialization.XmlEnumAttribute("1")]
            Item1,
        }

        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = NAMESPACE)]
        [System.SerializableAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        public enum СупругТипПрИмя
        {

            [System.Xml.Serialization.XmlEnumAttribute("1")]
            Item1,
        }

        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = NAMESPACE)]
        [System.SerializableAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        public enum СупругТипПрОтчество
        {

            [System.Xml.Serialization.XmlEnumAttribute("1")]
            Item1,
        }

        [System.Xml.Serialization.XmlTypeAttribute(Namespace = NAMESPACE, IncludeInSchema = false)]
        [System.SerializableAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        public enum СупругТипItem4ChoiceType
        {

            ГраждОКСМ,

            ГраждТекст,

            ПрГражданство,
        }

        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = NAMESPACE)]
        [System.SerializableAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        public enum СупругТипПрГражданство
        {

            [System.Xml.Serialization.XmlEnumAttribute("1")]
            Item1,
        }

        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = NAMESPACE)]
        [System.SerializableAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        public enum СупругТипПрДатаРожд
        {

            [System.Xml.Serialization.XmlEnumAttribute("1")]
            Item1,
        }

        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = NAMESPACE)]
        [System.SerializableAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        public enum СупругТипПрМестоРожден
        {

            [System.Xml.Serialization.XmlEnumAttribute("1")]
            Item1,
        }

        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = NAMESPACE)]
        [System.SerializableAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        public enum СупругТипПрАдрМЖ
        {

            [System.Xml.Serialization.XmlEnumAttribute("1")]
            Item1,
        }

        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = NAMESPACE)]
        [System.SerializableAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        public enum СупругТипПрУдЛичнФЛ
        {

            [System.Xml.Serialization.XmlEnumAttribute("1")]
            Item1,
        }

        [System.Xml.Serialization.XmlTypeAttribute(Namespace = NAMESPACE)]
        [System.Xml.Serialization.XmlRootAttribute(Namespace = NAMESPACE, IsNullable = true)]
        [System.SerializableAttribute(), System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0"), System.ComponentModel.DesignerCategoryAttribute("code")]
        public partial class УдЛичнФСНЛТип : ZagsInf.УдЛичнФЛТипБазовый
        {

            [System.Xml.Serialization.XmlAttributeAttribute("КодВидДок")]
            public override string КодВидДок { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("СерДок")]
            public override string СерДок { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("НомДок")]
            public override string НомДок { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("ДатаДок")]
            public override string ДатаДок { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("ВыдДок")]
            public override string ВыдДок { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("КодВыдДок")]
            public override string КодВыдДок { get; set; }
        }

        [System.Xml.Serialization.XmlTypeAttribute(Namespace = NAMESPACE)]
        [System.SerializableAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        public partial class УдЛичнФЛПрТип
        {

            private object item;

            private object item1;

            private object item2;

            private object item3;

            private object item4;

            [System.Xml.Serialization.XmlElementAttribute("КодВидДок", typeof(string))]
            [System.Xml.Serialization.XmlElementAttribute("ПрКодВидДок", typeof(УдЛичнФЛПрТипПрКодВидДок))]
            public object Item
            {
                get
                {
                    return this.item;
                }
                set
                {
                    this.item = value;
                }
            }

            [System.Xml.Serialization.XmlElementAttribute("ПрСерДок", typeof(УдЛичнФЛПрТипПрСерДок))]
            [System.Xml.Serialization.XmlElementAttribute("СерДок", typeof(string))]
            public object Item1
            {
                get
                {
                    return this.item1;
                }
                set
                {
                    this.item1 = value;
                }
            }

            [System.Xml.Serialization.XmlElementAttribute("НомДок", typeof(string))]
            [System.Xml.Serialization.XmlElementAttribute("ПрНомДок", typeof(УдЛичнФЛПрТипПрНомДок))]
            public object Item2
            {
                get
                {
                    return this.item2;
                }
                set
                {
                    this.item2 = value;
                }
            }

            [System.Xml.Serialization.XmlElementAttribute("ДатаДокКаленд", typeof(System.DateTime), DataType = "date")]
            [System.Xml.Serialization.XmlElementAttribute("ДатаДокНеполн", typeof(ДатаДокТип))]
            [System.Xml.Serialization.XmlElementAttribute("ПрДатаДок", typeof(УдЛичнФЛПрТипПрДатаДок))]
            public object Item3
            {
                get
                {
                    return this.item3;
                }
                set
                {
                    this.item3 = value;
                }
            }

            [System.Xml.Serialization.XmlElementAttribute("ВыдДок", typeof(string))]
            [System.Xml.Serialization.XmlElementAttribute("ПрВыдДок", typeof(УдЛичнФЛПрТипПрВыдДок))]
            public object Item4
            {
                get
                {
                    return this.item4;
                }
                set
                {
                    this.item4 = value;
                }
            }

            [System.Xml.Serialization.XmlElementAttribute("КодВыдДок", typeof(string))]
            [System.Xml.Serialization.XmlElementAttribute("ПрКодВыдДок", typeof(УдЛичнФЛПрТипПрКодВыдДок))]
            public object Item5
            {
                get;
                set;
            }
        }

        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = NAMESPACE)]
        [System.SerializableAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        public enum УдЛичнФЛПрТипПрКодВидДок
        {

            [System.Xml.Serialization.XmlEnumAttribute("1")]
            Item1,
        }

        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = NAMESPACE)]
        [System.SerializableAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        public enum УдЛичнФЛПрТипПрСерДок
        {

            [System.Xml.Serialization.XmlEnumAttribute("1")]
            Item1,
        }

        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = NAMESPACE)]
        [System.SerializableAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        public enum УдЛичнФЛПрТипПрНомДок
        {

            [System.Xml.Serialization.XmlEnumAttribute("1")]
            Item1,
        }

        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = NAMESPACE)]
        [System.SerializableAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        public enum УдЛичнФЛПрТипПрДатаДок
        {

            [System.Xml.Serialization.XmlEnumAttribute("1")]
            Item1,
        }

        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = NAMESPACE)]
        [System.SerializableAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        public enum УдЛичнФЛПрТипПрВыдДок
        {

            [System.Xml.Serialization.XmlEnumAttribute("1")]
            Item1,
        }

        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = NAMESPACE)]
        [System.SerializableAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        public enum УдЛичнФЛПрТипПрКодВыдДок
        {

            [System.Xml.Serialization.XmlEnumAttribute("1")]
            Item1,
        }

        [System.Xml.Serialization.XmlTypeAttribute(Namespace = NAMESPACE)]
        [System.Xml.Serialization.XmlRootAttribute(Namespace = NAMESPACE, IsNullable = true)]
        [System.SerializableAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        public partial class СведСвидетТип
        {

            private object item;

            private object item1;

            private object item2;

            private СведСвидетТипТипСвидет типСвидетField;

            [System.Xml.Serialization.XmlElementAttribute("ПрСерияСвидет", typeof(СведСвидетТипПрСерияСвидет))]
            [System.Xml.Serialization.XmlElementAttribute("СерияСвидет", typeof(string))]
            public object Item
            {
                get
                {
                    return this.item;
                }
                set
                {
                    this.item = value;
                }
            }

            [System.Xml.Serialization.XmlElementAttribute("НомерСвидет", typeof(string))]
            [System.Xml.Serialization.XmlElementAttribute("ПрНомерСвидет", typeof(СведСвидетТипПрНомерСвидет))]
            public object Item1
            {
                get
                {
                    return this.item1;
                }
                set
                {
                    this.item1 = value;
                }
            }

            [System.Xml.Serialization.XmlElementAttribute("ДатаВыдСвидет", typeof(System.DateTime), DataType = "date")]
            [System.Xml.Serialization.XmlElementAttribute("ДатаВыдСвидетДок", typeof(ДатаДокТип))]
            [System.Xml.Serialization.XmlElementAttribute("ПрДатаВыдСвидет", typeof(СведСвидетТипПрДатаВыдСвидет))]
            public object Item2
            {
                get
                {
                    return this.item2;
                }
                set
                {
                    this.item2 = value;
                }
            }

            [System.Xml.Serialization.XmlAttributeAttribute()]
            public СведСвидетТипТипСвидет ТипСвидет
            {
                get
                {
                    return this.типСвидетField;
                }
                set
                {
                    this.типСвидетField = value;
                }
            }
        }

        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = NAMESPACE)]
        [System.SerializableAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        public enum СведСвидетТипПрСерияСвидет
        {

            [System.Xml.Serialization.XmlEnumAttribute("1")]
            Item1,
        }

        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = NAMESPACE)]
        [System.SerializableAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        public enum СведСвидетТипПрНомерСвидет
        {

            [System.Xml.Serialization.XmlEnumAttribute("1")]
            Item1,
        }

        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = NAMESPACE)]
        [System.SerializableAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        public enum СведСвидетТипПрДатаВыдСвидет
        {

            [System.Xml.Serialization.XmlEnumAttribute("1")]
            Item1,
        }

        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = NAMESPACE)]
        [System.SerializableAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        public enum СведСвидетТипТипСвидет
        {

            [System.Xml.Serialization.XmlEnumAttribute("1")]
            Item1,

            [System.Xml.Serialization.XmlEnumAttribute("2")]
            Item2,
        }

        [System.Xml.Serialization.XmlTypeAttribute(Namespace = NAMESPACE)]
        [System.Xml.Serialization.XmlRootAttribute(Namespace = NAMESPACE, IsNullable = true)]
        [System.SerializableAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        public partial class СведЕГРРазд2Тип
        {

            private object item;

            private СведЕГРРазд2ТипСвДокИн свДокИнField;

            [System.Xml.Serialization.XmlElementAttribute("ПрСвУведомл", typeof(СведЕГРРазд2ТипПрСвУведомл))]
            [System.Xml.Serialization.XmlElementAttribute("СвУведомл", typeof(СведЕГРРазд2ТипСвУведомл))]
            public object Item
            {
                get
                {
                    return this.item;
                }
                set
                {
                    this.item = value;
                }
            }

            public СведЕГРРазд2ТипСвДокИн СвДокИн
            {
                get
                {
                    return this.свДокИнField;
                }
                set
                {
                    this.свДокИнField = value;
                }
            }
        }

        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = NAMESPACE)]
        [System.SerializableAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        public enum СведЕГРРазд2ТипПрСвУведомл
        {

            [System.Xml.Serialization.XmlEnumAttribute("1")]
            Item1,
        }

        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = NAMESPACE)]
        [System.SerializableAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        public partial class СведЕГРРазд2ТипСвУведомл
        {

            private object item;

            private object item1;

            private СведЕГРРазд2ТипСвУведомлСведЗАГСУвед сведЗАГСУведField;

            private СведЕГРРазд2ТипСвУведомлСпоcПод споcПодField;

            private string колЛистДокField;

            [System.Xml.Serialization.XmlElementAttribute("КодВидУвед", typeof(string))]
            [System.Xml.Serialization.XmlElementAttribute("ПрКодВидУвед", typeof(СведЕГРРазд2ТипСвУведомлПрКодВидУвед))]
            public object Item
            {
                get
                {
                    return this.item;
                }
                set
                {
                    this.item = value;
                }
            }

            [System.Xml.Serialization.XmlElementAttribute("ДатаУвед", typeof(System.DateTime), DataType = "date")]
            [System.Xml.Serialization.XmlElementAttribute("ПрДатаУвед", typeof(СведЕГРРазд2ТипСвУведомлПрДатаУвед))]
            public object Item1
            {
                get
                {
                    return this.item1;
                }
                set
                {
                    this.item1 = value;
                }
            }

            public СведЕГРРазд2ТипСвУведомлСведЗАГСУвед СведЗАГСУвед
            {
                get
                {
                    return this.сведЗАГСУведField;
                }
                set
                {
                    this.сведЗАГСУведField = value;
                }
            }

            [System.Xml.Serialization.XmlAttributeAttribute()]
            public СведЕГРРазд2ТипСвУведомлСпоcПод СпоcПод
            {
                get
                {
                    return this.споcПодField;
                }
                set
                {
                    this.споcПодField = value;
                }
            }

            [System.Xml.Serialization.XmlAttributeAttribute(DataType = "integer")]
            public string КолЛистДок
            {
                get
                {
                    return this.колЛистДокField;
                }
                set
                {
                    this.колЛистДокField = value;
                }
            }
        }

        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = NAMESPACE)]
        [System.SerializableAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        public enum СведЕГРРазд2ТипСвУведомлПрКодВидУвед
        {

            [System.Xml.Serialization.XmlEnumAttribute("1")]
            Item1,
        }

        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = NAMESPACE)]
        [System.SerializableAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        public enum СведЕГРРазд2ТипСвУведомлПрДатаУвед
        {

            [System.Xml.Serialization.XmlEnumAttribute("1")]
            Item1,
        }

        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = NAMESPACE)]
        [System.SerializableAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        public partial class СведЕГРРазд2ТипСвУведомлСведЗАГСУвед
        {

            private ОрганЗАГСТип организЗАГСField;

            private object item;

            private System.DateTime датаПринятField;

            private string должнОтвField;

            public ОрганЗАГСТип ОрганЗАГС
            {
                get
                {
                    return this.организЗАГСField;
                }
                set
                {
                    this.организЗАГСField = value;
                }
            }

            [System.Xml.Serialization.XmlElementAttribute("ПрФИООтв", typeof(СведЕГРРазд2ТипСвУведомлСведЗАГСУведПрФИООтв))]
            [System.Xml.Serialization.XmlElementAttribute("ФИООтв", typeof(ФИОПрТип))]
            public object Item
            {
                get
                {
                    return this.item;
                }
                set
                {
                    this.item = value;
                }
            }

            [System.Xml.Serialization.XmlAttributeAttribute(DataType = "date")]
            public System.DateTime ДатаПринят
            {
                get
                {
                    return this.датаПринятField;
                }
                set
                {
                    this.датаПринятField = value;
                }
            }

            [System.Xml.Serialization.XmlAttributeAttribute()]
            public string ДолжнОтв
            {
                get
                {
                    return this.должнОтвField;
                }
                set
                {
                    this.должнОтвField = value;
                }
            }
        }

        [System.Xml.Serialization.XmlTypeAttribute(Namespace = NAMESPACE)]
        [System.SerializableAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        public partial class ОрганЗАГСТип
        {

            private string наимЗАГСField;

            private string кодЗАГСField;

            [System.Xml.Serialization.XmlAttributeAttribute()]
            public string НаимЗАГС
            {
                get
                {
                    return this.наимЗАГСField;
                }
                set
                {
                    this.наимЗАГСField = value;
                }
            }

            [System.Xml.Serialization.XmlAttributeAttribute()]
            public string КодЗАГС
            {
                get
                {
                    return this.кодЗАГСField;
                }
                set
                {
                    this.кодЗАГСField = value;
                }
            }
        }

        [System.Xml.Serialization.XmlTypeAttribute(Namespace = NAMESPACE)]
        [System.Xml.Serialization.XmlRootAttribute(Namespace = NAMESPACE, IsNullable = true)]
        [System.SerializableAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        public partial class ОрганЗАГСНТип : ZagsInf.ОрганЗАГСТипБазовый
        {

            [System.Xml.Serialization.XmlAttributeAttribute("НаимЗАГС")]
            public override string НаимЗАГС { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("КодЗАГС")]
            public override string КодЗАГС { get; set; }
        }

        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = NAMESPACE)]
        [System.SerializableAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        public enum СведЕГРРазд2ТипСвУведомлСведЗАГСУведПрФИООтв
        {

            [System.Xml.Serialization.XmlEnumAttribute("1")]
            Item1,
        }

        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = NAMESPACE)]
        [System.SerializableAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        public enum СведЕГРРазд2ТипСвУведомлСпоcПод
        {

            [System.Xml.Serialization.XmlEnumAttribute("1")]
            Item1,

            [System.Xml.Serialization.XmlEnumAttribute("2")]
            Item2,

            [System.Xml.Serialization.XmlEnumAttribute("3")]
            Item3,
        }

        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = NAMESPACE)]
        [System.SerializableAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        public partial class СведЕГРРазд2ТипСвДокИн
        {

            private object item;

            private string наимСтраныField;

            private СведЕГРРазд2ТипСвДокИнРеквизИнДок реквизИнДокField;

            private СведЕГРРазд2ТипСвДокИнЮрЗначДок юрЗначДокField;

            [System.Xml.Serialization.XmlElementAttribute("КодОКСМ", typeof(string))]
            [System.Xml.Serialization.XmlElementAttribute("ПрКодОКСМ", typeof(СведЕГРРазд2ТипСвДокИнПрКодОКСМ))]
            public object Item
            {
                get
                {
                    return this.item;
                }
                set
                {
                    this.item = value;
                }
            }

            public string НаимСтраны
            {
                get
                {
                    return this.наимСтраныField;
                }
                set
                {
                    this.наимСтраныField = value;
                }
            }

            public СведЕГРРазд2ТипСвДокИнРеквизИнДок РеквизИнДок
            {
                get
                {
                    return this.реквизИнДокField;
                }
                set
                {
                    this.реквизИнДокField = value;
                }
            }

            public СведЕГРРазд2ТипСвДокИнЮрЗначДок ЮрЗначДок
            {
                get
                {
                    return this.юрЗначДокField;
                }
                set
                {
                    this.юрЗначДокField = value;
                }
            }
        }

        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = NAMESPACE)]
        [System.SerializableAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        public enum СведЕГРРазд2ТипСвДокИнПрКодОКСМ
        {

            [System.Xml.Serialization.XmlEnumAttribute("1")]
            Item1,
        }

        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = NAMESPACE)]
        [System.SerializableAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        public partial class СведЕГРРазд2ТипСвДокИнРеквизИнДок
        {

            private object item;

            private object item1;

            private object item2;

            private object item3;

            private string типДокField;

            [System.Xml.Serialization.XmlElementAttribute("НаимДокТекст", typeof(string))]
            [System.Xml.Serialization.XmlElementAttribute("ПрНаимДокТекст", typeof(СведЕГРРазд2ТипСвДокИнРеквизИнДокПрНаимДокТекст))]
            public object Item
            {
                get
                {
                    return this.item;
                }
                set
                {
                    this.item = value;
                }
            }

            [System.Xml.Serialization.XmlElementAttribute("Номер", typeof(string))]
            [System.Xml.Serialization.XmlElementAttribute("ПрНомер", typeof(СведЕГРРазд2ТипСвДокИнРеквизИнДокПрНомер))]
            public object Item1
            {
                get
                {
                    return this.item1;
                }
                set
                {
                    this.item1 = value;
                }
            }

            [System.Xml.Serialization.XmlElementAttribute("ДатаДок", typeof(ДатаДокТип))]
            [System.Xml.Serialization.XmlElementAttribute("ДатаКаленд", typeof(System.DateTime), DataType = "date")]
            [System.Xml.Serialization.XmlElementAttribute("ПрДата", typeof(СведЕГРРазд2ТипСвДокИнРеквизИнДокПрДата))]
            public object Item2
            {
                get
                {
                    return this.item2;
                }
                set
                {
                    this.item2 = value;
                }
            }

            [System.Xml.Serialization.XmlElementAttribute("НаимОрган", typeof(string))]
            [System.Xml.Serialization.XmlElementAttribute("ПрНаимОрган", typeof(СведЕГРРазд2ТипСвДокИнРеквизИнДокПрНаимОрган))]
            public object Item3
            {
                get
                {
                    return this.item3;
                }
                set
                {
                    this.item3 = value;
                }
            }

            [System.Xml.Serialization.XmlAttributeAttribute()]
            public string ТипДок
            {
                get
                {
                    return this.типДокField;
                }
                set
                {
                    this.типДокField = value;
                }
            }
        }

        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = NAMESPACE)]
        [System.SerializableAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        public enum СведЕГРРазд2ТипСвДокИнРеквизИнДокПрНаимДокТекст
        {

            [System.Xml.Serialization.XmlEnumAttribute("1")]
            Item1,
        }

        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = NAMESPACE)]
        [System.SerializableAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        public enum СведЕГРРазд2ТипСвДокИнРеквизИнДокПрНомер
        {

            [System.Xml.Serialization.XmlEnumAttribute("1")]
            Item1,
        }

        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = NAMESPACE)]
        [System.SerializableAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        public enum СведЕГРРазд2ТипСвДокИнРеквизИнДокПрДата
        {

            [System.Xml.Serialization.XmlEnumAttribute("1")]
            Item1,
        }

        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = NAMESPACE)]
        [System.SerializableAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        public enum СведЕГРРазд2ТипСвДокИнРеквизИнДокПрНаимОрган
        {

            [System.Xml.Serialization.XmlEnumAttribute("1")]
            Item1,
        }

        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = NAMESPACE)]
        [System.SerializableAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        public partial class СведЕГРРазд2ТипСвДокИнЮрЗначДок
        {

            private object item;

            private object item1;

            private object item2;

            private object item3;

            private string колЛистДокField;

            private СведЕГРРазд2ТипСвДокИнЮрЗначДокСвОттискПеч свОттискПечField;

            private СведЕГРРазд2ТипСвДокИнЮрЗначДокСвЛегал свЛегалField;

            [System.Xml.Serialization.XmlElementAttribute("ПрПодпИн", typeof(СведЕГРРазд2ТипСвДокИнЮрЗначДокПрПодпИн))]
            [System.Xml.Serialization.XmlElementAttribute("СвПодпТекст", typeof(string))]
            public object Item
            {
                get
                {
                    return this.item;
                }
                set
                {
                    this.item = value;
                }
            }

            [System.Xml.Serialization.XmlElementAttribute("ЗасвидДок", typeof(ЗасвидТип))]
            [System.Xml.Serialization.XmlElementAttribute("ПрЗасвидДок", typeof(СведЕГРРазд2ТипСвДокИнЮрЗначДокПрЗасвидДок))]
            public object Item1
            {
                get
                {
                    return this.item1;
                }
                set
                {
                    this.item1 = value;
                }
            }

            [System.Xml.Serialization.XmlElementAttribute("ЗасвидПеревод", typeof(ЗасвидТип))]
            [System.Xml.Serialization.XmlElementAttribute("ПрЗасвидПеревод", typeof(СведЕГРРазд2ТипСвДокИнЮрЗначДокПрЗасвидПеревод))]
            public object Item2
            {
                get
                {
                    return this.item2;
                }
                set
                {
                    this.item2 = value;
                }
            }

            [System.Xml.Serialization.XmlElementAttribute("Легализация", typeof(СведЕГРРазд2ТипСвДокИнЮрЗначДокЛегализация))]
            [System.Xml.Serialization.XmlElementAttribute("СвОтказЛегализ", typeof(СведЕГРРазд2ТипСвДокИнЮрЗначДокСвОтказЛегализ))]
            public object Item3
            {
                get
                {
                    return this.item3;
                }
                set
                {
                    this.item3 = value;
                }
            }

            [System.Xml.Serialization.XmlAttributeAttribute(DataType = "integer")]
            public string КолЛистДок
            {
                get
                {
                    return this.колЛистДокField;
                }
                set
                {
                    this.колЛистДокField = value;
                }
            }

            [System.Xml.Serialization.XmlAttributeAttribute()]
            public СведЕГРРазд2ТипСвДокИнЮрЗначДокСвОттискПеч СвОттискПеч
            {
                get
                {
                    return this.свОттискПечField;
                }
                set
                {
                    this.свОттискПечField = value;
                }
            }

            [System.Xml.Serialization.XmlAttributeAttribute()]
            public СведЕГРРазд2ТипСвДокИнЮрЗначДокСвЛегал СвЛегал
            {
                get
                {
                    return this.свЛегалField;
                }
                set
                {
                    this.свЛегалField = value;
                }
            }
        }

        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = NAMESPACE)]
        [System.SerializableAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        public enum СведЕГРРазд2ТипСвДокИнЮрЗначДокПрПодпИн
        {

            [System.Xml.Serialization.XmlEnumAttribute("1")]
            Item1,
        }

        [System.Xml.Serialization.XmlTypeAttribute(Namespace = NAMESPACE)]
        [System.SerializableAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        public partial class ЗасвидТип
        {

            private string рег_н_реестр_нотарField;

            private System.DateTime датаНотарДействField;

            private string фИОНотарField;

            private string фИОПеревод_Field;

            private string колЛистДок_Field;

            [System.Xml.Serialization.XmlAttributeAttribute()]
            public string РегНомРеестрНотар
            {
                get
                {
                    return this.рег_н_реестр_нотарField;
                }
                set
                {
                    this.рег_н_реестр_нотарField = value;
                }
            }

            [System.Xml.Serialization.XmlAttributeAttribute(DataType = "date")]
            public System.DateTime ДатаНотарДейств
            {
                get
                {
                    return this.датаНотарДействField;
                }
                set
                {
                    this.датаНотарДействField = value;
                }
            }

            [System.Xml.Serialization.XmlAttributeAttribute()]
            public string ФИОНотар
            {
                get
                {
                    return this.фИОНотарField;
                }
                set
                {
                    this.фИОНотарField = value;
                }
            }

            [System.Xml.Serialization.XmlAttributeAttribute()]
            public string ФИОПеревод
            {
                get
                {
                    return this.фИОПеревод_Field;
                }
                set
                {
                    this.фИОПеревод_Field = value;
                }
            }

            [System.Xml.Serialization.XmlAttributeAttribute(DataType = "integer")]
            public string КолЛистДок
            {
                get
                {
                    return this.колЛистДок_Field;
                }
                set
                {
                    this.колЛистДок_Field = value;
                }
            }
        }

        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = NAMESPACE)]
        [System.SerializableAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        public enum СведЕГРРазд2ТипСвДокИнЮрЗначДокПрЗасвидДок
        {

            [System.Xml.Serialization.XmlEnumAttribute("1")]
            Item1,
        }

        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = NAMESPACE)]
        [System.SerializableAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        public enum СведЕГРРазд2ТипСвДокИнЮрЗначДокПрЗасвидПеревод
        {

            [System.Xml.Serialization.XmlEnumAttribute("1")]
            Item1,
        }

        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = NAMESPACE)]
        [System.SerializableAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        public partial class СведЕГРРазд2ТипСвДокИнЮрЗначДокЛегализация
        {

            private object item;

            private object item1;

            private object item2;

            [System.Xml.Serialization.XmlElementAttribute("ОрганЛегал", typeof(string))]
            [System.Xml.Serialization.XmlElementAttribute("ПрОрганЛегал", typeof(СведЕГРРазд2ТипСвДокИнЮрЗначДокЛегализацияПрОрганЛегал))]
            public object Item
            {
                get
                {
                    return this.item;
                }
                set
                {
                    this.item = value;
                }
            }

            [System.Xml.Serialization.XmlElementAttribute("ДатаЛегал", typeof(System.DateTime), DataType = "date")]
            [System.Xml.Serialization.XmlElementAttribute("ПрДатаЛегал", typeof(СведЕГРРазд2ТипСвДокИнЮрЗначДокЛегализацияПрДатаЛегал))]
            public object Item1
            {
                get
                {
                    return this.item1;
                }
                set
                {
                    this.item1 = value;
                }
            }

            [System.Xml.Serialization.XmlElementAttribute("НомерЛегал", typeof(string))]
            [System.Xml.Serialization.XmlElementAttribute("ПрНомерЛегал", typeof(СведЕГРРазд2ТипСвДокИнЮрЗначДокЛегализацияПрНомерЛегал))]
            public object Item2
            {
                get
                {
                    return this.item2;
                }
                set
                {
                    this.item2 = value;
                }
            }
        }

        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = NAMESPACE)]
        [System.SerializableAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        public enum СведЕГРРазд2ТипСвДокИнЮрЗначДокЛегализацияПрОрганЛегал
        {

            [System.Xml.Serialization.XmlEnumAttribute("1")]
            Item1,
        }

        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = NAMESPACE)]
        [System.SerializableAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        public enum СведЕГРРазд2ТипСвДокИнЮрЗначДокЛегализацияПрДатаЛегал
        {

            [System.Xml.Serialization.XmlEnumAttribute("1")]
            Item1,
        }

        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = NAMESPACE)]
        [System.SerializableAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        public enum СведЕГРРазд2ТипСвДокИнЮрЗначДокЛегализацияПрНомерЛегал
        {

            [System.Xml.Serialization.XmlEnumAttribute("1")]
            Item1,
        }

        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = NAMESPACE)]
        [System.SerializableAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        public enum СведЕГРРазд2ТипСвДокИнЮрЗначДокСвОттискПеч
        {

            [System.Xml.Serialization.XmlEnumAttribute("1")]
            Item1,

            [System.Xml.Serialization.XmlEnumAttribute("2")]
            Item2,
        }

        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = NAMESPACE)]
        [System.SerializableAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        public enum СведЕГРРазд2ТипСвДокИнЮрЗначДокСвЛегал
        {

            [System.Xml.Serialization.XmlEnumAttribute("1")]
            Item1,

            [System.Xml.Serialization.XmlEnumAttribute("2")]
            Item2,

            [System.Xml.Serialization.XmlEnumAttribute("3")]
            Item3,

            [System.Xml.Serialization.XmlEnumAttribute("4")]
            Item4,
        }

        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = NAMESPACE)]
        [System.SerializableAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        public enum СведЕГРРазд2ТипСвДокИнЮрЗначДокСвОтказЛегализ
        {

            [System.Xml.Serialization.XmlEnumAttribute("1")]
            Item1,
        }

        [System.Xml.Serialization.XmlTypeAttribute(Namespace = NAMESPACE)]
        [System.Xml.Serialization.XmlRootAttribute(Namespace = NAMESPACE, IsNullable = true)]
        [System.SerializableAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        public partial class СведДокТип
        {

            private object item;

            private СведДокТипItemChoiceType1 item1ElementName;

            private object item2;

            private object item3;

            [System.Xml.Serialization.XmlElementAttribute("КодДок", typeof(string))]
            [System.Xml.Serialization.XmlElementAttribute("НаимДок", typeof(string))]
            [System.Xml.Serialization.XmlElementAttribute("ПрДок", typeof(СведДокТипПрДок))]
            [System.Xml.Serialization.XmlChoiceIdentifierAttribute("ItemElementName")]
            public object Item
            {
                get
                {
                    return this.item;
                }
                set
                {
                    this.item = value;
                }
            }

            [System.Xml.Serialization.XmlIgnoreAttribute()]
            public СведДокТипItemChoiceType1 ItemElementName
            {
                get
                {
                    return this.item1ElementName;
                }
                set
                {
                    this.item1ElementName = value;
                }
            }

            [System.Xml.Serialization.XmlElementAttribute("ПрСерНомДок", typeof(СведДокТипПрСерНомДок))]
            [System.Xml.Serialization.XmlElementAttribute("СерНомДок", typeof(string))]
            public object Item1
            {
                get
                {
                    return this.item2;
                }
                set
                {
                    this.item2 = value;
                }
            }

            [System.Xml.Serialization.XmlElementAttribute("ДатаДокКаленд", typeof(System.DateTime), DataType = "date")]
            [System.Xml.Serialization.XmlElementAttribute("ДатаДокНеполн", typeof(ДатаДокТип))]
            [System.Xml.Serialization.XmlElementAttribute("ПрДатаДок", typeof(СведДокТипПрДатаДок))]
            public object Item2
            {
                get
                {
                    return this.item3;
                }
                set
                {
                    this.item3 = value;
                }
            }

            [System.Xml.Serialization.XmlElementAttribute("НаимОрг", typeof(string))]
            [System.Xml.Serialization.XmlElementAttribute("ПрНаимОрг", typeof(СведДокТипПрНаимОрг))]
            public object Item3
            {
                get;
                set;
            }
        }

        [System.Xml.Serialization.XmlTypeAttribute(Namespace = NAMESPACE, IncludeInSchema = false)]
        [System.SerializableAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        public enum СведДокТипItemChoiceType1
        {

            КодДок,

            НаимДок,

            ПрДок,
        }

        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = NAMESPACE)]
        [System.SerializableAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        public enum СведДокТипПрДок
        {

            [System.Xml.Serialization.XmlEnumAttribute("1")]
            Item1,
        }

        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = NAMESPACE)]
        [System.SerializableAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        public enum СведДокТипПрСерНомДок
        {

            [System.Xml.Serialization.XmlEnumAttribute("1")]
            Item1,
        }

        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = NAMESPACE)]
        [System.SerializableAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        public enum СведДокТипПрДатаДок
        {

            [System.Xml.Serialization.XmlEnumAttribute("1")]
            Item1,
        }

        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = NAMESPACE)]
        [System.SerializableAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        public enum СведДокТипПрНаимОрг
        {

            [System.Xml.Serialization.XmlEnumAttribute("1")]
            Item1,
        }

        [System.Xml.Serialization.XmlTypeAttribute(Namespace = NAMESPACE)]
        [System.Xml.Serialization.XmlRootAttribute(Namespace = NAMESPACE, IsNullable = true)]
        [System.SerializableAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        public partial class ЗапАктТип
        {

            private object item;

            private ОрганЗАГСТип организЗАГСField;

            private string типАГСField;

            private string номерЗаписField;

            [System.Xml.Serialization.XmlElementAttribute("ДатаЗапис", typeof(System.DateTime), DataType = "date")]
            [System.Xml.Serialization.XmlElementAttribute("ДатаЗаписДок", typeof(ДатаДокТип))]
            [System.Xml.Serialization.XmlElementAttribute("ПрДатаЗапис", typeof(ЗапАктТипПрДатаЗапис))]
            public object Item
            {
                get
                {
                    return this.item;
                }
                set
                {
                    this.item = value;
                }
            }

            public ОрганЗАГСТип ОрганЗАГС
            {
                get
                {
                    return this.организЗАГСField;
                }
                set
                {
                    this.организЗАГСField = value;
                }
            }

            [System.Xml.Serialization.XmlAttributeAttribute()]
            public string ТипАГС
            {
                get
                {
                    return this.типАГСField;
                }
                set
                {
                    this.типАГСField = value;
                }
            }

            [System.Xml.Serialization.XmlAttributeAttribute()]
            public string НомерЗапис
            {
                get
                {
                    return this.номерЗаписField;
                }
                set
                {
                    this.номерЗаписField = value;
                }
            }
        }

        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = NAMESPACE)]
        [System.SerializableAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        public enum ЗапАктТипПрДатаЗапис
        {

            [System.Xml.Serialization.XmlEnumAttribute("1")]
            Item1,
        }

        [System.Xml.Serialization.XmlTypeAttribute(Namespace = NAMESPACE)]
        [System.Xml.Serialization.XmlRootAttribute(Namespace = NAMESPACE, IsNullable = true)]
        [System.SerializableAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        public partial class СведДокОснТип
        {

            private object item;

            [System.Xml.Serialization.XmlElementAttribute("ДокОсн", typeof(СведДокТип))]
            [System.Xml.Serialization.XmlElementAttribute("ЗапАктОсн", typeof(ЗапАктТип))]
            public object Item
            {
                get
                {
                    return this.item;
                }
                set
                {
                    this.item = value;
                }
            }
        }

        [System.Xml.Serialization.XmlTypeAttribute(Namespace = NAMESPACE)]
        [System.Xml.Serialization.XmlRootAttribute(Namespace = NAMESPACE, IsNullable = true)]
        [System.SerializableAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        public partial class ДатаДокТип : ZagsInf.ДатаДокТипБазовый<ПрДень, ПрМесяц>
        {

            public ДатаДокТип() : base(ПрДень.CODE_01, ПрМесяц.CODE_01)
            {
            }

            [System.Xml.Serialization.XmlElementAttribute("День", typeof(string), DataType = "integer")]
            [System.Xml.Serialization.XmlElementAttribute("ПрДень", typeof(ПрДень))]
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

            [System.Xml.Serialization.XmlElementAttribute("Месяц", typeof(string), DataType = "integer")]
            [System.Xml.Serialization.XmlElementAttribute("ПрМесяц", typeof(ПрМесяц))]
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

            [System.Xml.Serialization.XmlElementAttribute(DataType = "gYear")]
            public override string Год { get; set; }
        }

        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = NAMESPACE)]
        [System.SerializableAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        public enum ПрДень
        {

            [System.Xml.Serialization.XmlEnumAttribute("1")]
            CODE_01,
        }

        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = NAMESPACE)]
        [System.SerializableAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        public enum ПрМесяц
        {

            [System.Xml.Serialization.XmlEnumAttribute("1")]
            CODE_01,
        }
    }
}
