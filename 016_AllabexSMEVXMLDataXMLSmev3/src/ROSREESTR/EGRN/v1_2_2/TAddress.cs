namespace Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_2_2
{
    /// <summary>Адрес в структурном виде</summary>

    public class TAddress_v026
    {
        public const string NAMESPACE = "http://rosreestr.ru/services/v0.26/commons/Address";
        public static string XSD => AssemblyResources.GetResourceUri("Resources/XSD/Smev3/ROSREESTR/EGRN/v1_2_2/TAddress.xsd");

        public TAddress_v026() { }

        public static readonly System.Xml.XmlQualifiedName QualifiedName = new System.Xml.XmlQualifiedName("adr", "http://rosreestr.ru/services/v0.26/commons/Address");

        /// <summary>
        /// Тип, описывающий элемент адреса, имеющий видовое обозначение и имя.
        /// </summary>
        [System.Serializable]
        [System.Xml.Serialization.XmlInclude(typeof(TAddress_v026.TAddressElement4Street))]
        [System.Xml.Serialization.XmlInclude(typeof(TAddress_v026.TAddressElement4))]
        [System.Xml.Serialization.XmlInclude(typeof(TAddress_v026.TAddressElement3))]
        [System.Xml.Serialization.XmlInclude(typeof(TAddress_v026.TAddressElement2))]
        [System.Xml.Serialization.XmlInclude(typeof(TAddress_v026.TAddressElement1))]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://rosreestr.ru/services/v0.26/commons/Address")]
        [System.Xml.Serialization.XmlRootAttribute(Namespace = "http://rosreestr.ru/services/v0.26/commons/Address", IsNullable = true)]
        public class TAddressElement : EgrnAddress.IAddressElement
        {

            [System.Xml.Serialization.XmlElementAttribute("code")]
            public string Code { get; set; }
            [System.Xml.Serialization.XmlIgnoreAttribute]
            public bool CodeSpecified => !string.IsNullOrWhiteSpace(this.Code);

            [System.Xml.Serialization.XmlElementAttribute("type")]
            public string Type { get; set; }
            [System.Xml.Serialization.XmlIgnoreAttribute]
            public bool TypeSpecified => !string.IsNullOrWhiteSpace(this.Type);

            [System.Xml.Serialization.XmlElementAttribute("name")]
            public string Name { get; set; }
            [System.Xml.Serialization.XmlIgnoreAttribute]
            public bool NameSpecified => !string.IsNullOrWhiteSpace(this.Name);
        }
        /// <summary>
        /// Тип, описывающий элемент адреса, имеющий видовое обозначение и имя.
        /// </summary>
        [System.Serializable]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://rosreestr.ru/services/v0.26/commons/Address")]
        public class TAddressElement4Street : TAddress_v026.TAddressElement
        {
        }
        /// <summary>
        /// Тип, описывающий элемент адреса, имеющий видовое обозначение и имя.
        /// </summary>
        [System.Serializable]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://rosreestr.ru/services/v0.26/commons/Address")]
        public class TAddressElement4 : TAddress_v026.TAddressElement
        {
        }
        /// <summary>
        /// Тип, описывающий часть ("1", "2" или "3") родительского элемента адреса, имеющего видовое обозначение и имя.
        /// </summary>
        [System.Serializable]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://rosreestr.ru/services/v0.26/commons/Address")]
        public class TAddressElement3 : TAddress_v026.TAddressElement
        {
        }
        /// <summary>
        /// Тип, описывающий часть ("1", "2" или "3") родительского элемента адреса, имеющего видовое обозначение и имя.
        /// </summary>
        [System.Serializable]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://rosreestr.ru/services/v0.26/commons/Address")]
        public class TAddressElement2 : TAddress_v026.TAddressElement
        {
        }
        /// <summary>
        /// Тип, описывающий часть ("1", "2" или "3") родительского элемента адреса, имеющего видовое обозначение и имя.
        /// </summary>
        [System.Serializable]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://rosreestr.ru/services/v0.26/commons/Address")]
        public class TAddressElement1 : TAddress_v026.TAddressElement
        {
        }
        /// <summary>
        /// Тип, описывающий основные элементы адреса расположенного в городе, имеющими видовое обозначение и имя.
        /// </summary>
        [System.Serializable]
        [System.Xml.Serialization.XmlInclude(typeof(TAddress_v026.TAddressCity))]
        [System.Xml.Serialization.XmlInclude(typeof(TAddress_v026.TAddress))]
        [System.Xml.Serialization.XmlInclude(typeof(TAddress_v026.TAddressNotary))]
        [System.Xml.Serialization.XmlInclude(typeof(TAddress_v026.TAddressLocality))]
        [System.Xml.Serialization.XmlInclude(typeof(TAddress_v026.TAddressRegion))]
        [System.Xml.Serialization.XmlInclude(typeof(TAddress_v026.TAddressCityBorder))]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://rosreestr.ru/services/v0.26/commons/Address")]
        [System.Xml.Serialization.XmlRootAttribute(Namespace = "http://rosreestr.ru/services/v0.26/commons/Address", IsNullable = true)]
        public class TAddressCityBase : Allabex.SMEV.XML.XML.Xml, EgrnAddress.IAddress
        {
            public TAddressCityBase() : base()
            {
                this.Namespaces.Add("adr", NAMESPACE);
            }

            [System.Xml.Serialization.XmlElementAttribute("fias")]
            public string Fias { get; set; }
            [System.Xml.Serialization.XmlIgnoreAttribute]
            public bool FiasSpecified => !string.IsNullOrEmpty(this.Fias);

            [System.Xml.Serialization.XmlElementAttribute("okato")]
            public string OKATO { get; set; }
            [System.Xml.Serialization.XmlIgnoreAttribute]
            public bool OKATOSpecified => !string.IsNullOrEmpty(this.OKATO);

            [System.Xml.Serialization.XmlElementAttribute("oktmo")]
            public string OKTMO { get; set; }
            [System.Xml.Serialization.XmlIgnoreAttribute]
            public bool OKTMOSpecified => !string.IsNullOrEmpty(this.OKTMO);

            [System.Xml.Serialization.XmlElementAttribute("kladr")]
            public string KLADR { get; set; }
            [System.Xml.Serialization.XmlIgnoreAttribute]
            public bool KLADRSpecified => !string.IsNullOrEmpty(this.KLADR);

            [System.Xml.Serialization.XmlElementAttribute("postalCode")]
            public string PostalCode { get; set; }
            [System.Xml.Serialization.XmlIgnoreAttribute]
            public bool PostalCodeSpecified => !string.IsNullOrEmpty(this.PostalCode);

            [System.Xml.Serialization.XmlElementAttribute("region")]
            public TAddress_v026.TAddressElement Region { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("autonomy")]
            public TAddress_v026.TAddressElement Autonomy { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("district")]
            public TAddress_v026.TAddressElement District { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("city")]
            public TAddress_v026.TAddressElement City { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("urbanDistrict")]
            public TAddress_v026.TAddressElement UrbanDistrict { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("locality")]
            public TAddress_v026.TAddressElement Locality { get; set; }
        }
        /// <summary>
        /// Тип, описывающий основные элементы адреса, имеющими видовое обозначение и имя.
        /// </summary>
        [System.Serializable]
        [System.Xml.Serialization.XmlInclude(typeof(TAddress_v026.TAddress))]
        [System.Xml.Serialization.XmlInclude(typeof(TAddress_v026.TAddressNotary))]
        [System.Xml.Serialization.XmlInclude(typeof(TAddress_v026.TAddressLocality))]
        [System.Xml.Serialization.XmlInclude(typeof(TAddress_v026.TAddressRegion))]
        [System.Xml.Serialization.XmlInclude(typeof(TAddress_v026.TAddressCityBorder))]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://rosreestr.ru/services/v0.26/commons/Address")]
        public class TAddressCity : TAddressCityBase
        {
        }
        /// <summary>
        /// Тип, представляющий полный адрес земельного участка, расположенного по адресу.
        /// </summary>
        [System.Serializable]
        [System.Xml.Serialization.XmlInclude(typeof(TAddress_v026.TAddressNotary))]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://rosreestr.ru/services/v0.26/commons/Address")]
        public class TAddress : TAddressCity
        {
            [System.Xml.Serialization.XmlElementAttribute("street")]
            public TAddress_v026.TAddressElement4Street Street { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("additionalElement")]
            public TAddress_v026.TAddressElement4 AdditionalElement { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("subordinateElement")]
            public TAddress_v026.TAddressElement3 SubordinateElement { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("house")]
            public THouse House { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("building")]
            public THouse Building { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("structure")]
            public THouse Structure { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("apartment")]
            public TApartment Apartment { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("other")]
            public string Other { get; set; }
            [System.Xml.Serialization.XmlIgnoreAttribute]
            public bool OtherSpecified => !string.IsNullOrEmpty(this.Other);

            [System.Xml.Serialization.XmlElementAttribute("note")]
            public string Note { get; set; }
            [System.Xml.Serialization.XmlIgnoreAttribute]
            public bool NoteSpecified => !string.IsNullOrEmpty(this.Note);
        }
        /// <summary>
        /// Тип, описывающий атрибуты номера и литер (дом, корпус или строение) адреса земельного участка.
        /// </summary>
        [System.Serializable]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://rosreestr.ru/services/v0.26/commons/Address")]
        public class THouse : EgrnAddress.IHouse<Dictionary.DHouse_v026.DHouse>
        {
            [System.Xml.Serialization.XmlElementAttribute("type")]
            public Dictionary.DHouse_v026.DHouse? Type { get; set; }
            [System.Xml.Serialization.XmlIgnoreAttribute]
            public bool TypeSpecified => this.Type.HasValue;

            [System.Xml.Serialization.XmlElementAttribute("value")]
            public string Value { get; set; }
            [System.Xml.Serialization.XmlIgnoreAttribute]
            public bool ValueSpecified => !string.IsNullOrWhiteSpace(this.Value);
        }
        /// <summary>
        /// Тип, описывающий атрибуты номера и литер квартирных единиц адреса
        /// </summary>
        [System.Serializable]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://rosreestr.ru/services/v0.26/commons/Address")]
        public class TApartment : EgrnAddress.IApartment<DApartment>
        {
            [System.Xml.Serialization.XmlElementAttribute("type")]
            public DApartment? Type { get; set; }
            [System.Xml.Serialization.XmlIgnoreAttribute]
            public bool TypeSpecified => this.Type.HasValue;

            [System.Xml.Serialization.XmlElementAttribute("name")]
            public string Name { get; set; }
            [System.Xml.Serialization.XmlIgnoreAttribute]
            public bool NameSpecified => !string.IsNullOrWhiteSpace(this.Name);
        }
        /// <summary>
        /// Тип, представляющий полный адрес земельного участка, расположенного по адресу.
        /// </summary>
        [System.Serializable]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://rosreestr.ru/services/v0.26/commons/Address")]
        public class TAddressNotary : TAddress
        {
            [System.Xml.Serialization.XmlElementAttribute("name")]
            public string Name { get; set; }
        }
        /// <summary>
        /// Тип, описывающий основные элементы адреса расположенного в населеннном пункте поселкового типа, имеющими видовое обозначение и имя.
        /// </summary>
        [System.Serializable]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://rosreestr.ru/services/v0.26/commons/Address")]
        public class TAddressLocality : TAddressCity
        {
        }
        /// <summary>
        /// Тип, описывающий основные элементы адреса расположенного в регионе, имеющими видовое обозначение и имя.
        /// </summary>
        [System.Serializable]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://rosreestr.ru/services/v0.26/commons/Address")]
        public class TAddressRegion : TAddressCity
        {
        }
        /// <summary>
        /// Тип, описывающий основные элементы, входящие в состав
        /// межселенной территории, имеющими видовое обозначение и имя.
        /// </summary>
        [System.Serializable]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://rosreestr.ru/services/v0.26/commons/Address")]
        public class TAddressCityBorder : TAddressCity
        {
        }
        /// <summary>
        /// Тип, описывающий атрибут значения квартиры.
        /// </summary>
        [System.Serializable]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://rosreestr.ru/services/v0.26/commons/Address")]
        public enum DApartment
        {
            /// <summary>
            /// Жилое помещение
            /// </summary>
            [System.Xml.Serialization.XmlEnum("кв")]
            Квартира,
            /// <summary>
            /// Бокс
            /// </summary>
            [System.Xml.Serialization.XmlEnum("бокс")]
            Бокс,
            /// <summary>
            /// Комната
            /// </summary>
            [System.Xml.Serialization.XmlEnum("ком")]
            Комната,
            /// <summary>
            /// Помещение на площадке, нумерация линейная
            /// </summary>
            [System.Xml.Serialization.XmlEnum("пом")]
            Помещение,
        }
    }
}
