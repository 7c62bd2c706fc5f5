namespace Allabex.SMEV.XML.Data.XML.Smev3.FNS.NDFL3DOH.v4_0_0
{
    /// <summary>
    /// Общие типы сведений о доходах ФЛ по форме 3-НДФЛ: ФИО, документ, удостоверяющий личность, адрес в РФ.
    /// </summary>
    public class Ndfl3DohTypes_v4_0_0
    {
        public const string NAMESPACE = "urn://x-artefacts-fns-ndfl3doh/types/4.0.0";

        /// <summary>
        /// Фамилия, имя, отчество физического лица.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3221.0")]
        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace = "urn://x-artefacts-fns-ndfl3doh/types/4.0.0")]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        public class PhysicalPersonNameType
        {
            /// <remarks/>
            [System.Xml.Serialization.XmlAttributeAttribute()]
            public string FamilyName { get; set; }

            /// <remarks/>
            [System.Xml.Serialization.XmlAttributeAttribute()]
            public string FirstName { get; set; }

            /// <remarks/>
            [System.Xml.Serialization.XmlAttributeAttribute()]
            public string Patronymic { get; set; }
        }

        /// <summary>
        /// Вид и серия с номером документа, удостоверяющего личность.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3221.0")]
        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace = "urn://x-artefacts-fns-ndfl3doh/types/4.0.0")]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        public class IdentityDocumentShortType
        {
            /// <remarks/>
            [System.Xml.Serialization.XmlAttributeAttribute()]
            public string DocumentCode { get; set; }

            /// <remarks/>
            [System.Xml.Serialization.XmlAttributeAttribute()]
            public string SeriesNumber { get; set; }
        }

        /// <summary>
        /// Адрес места жительства в Российской Федерации.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3221.0")]
        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace = "urn://x-artefacts-fns-ndfl3doh/types/4.0.0")]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        public class AddressLocationType
        {
            /// <remarks/>
            [System.Xml.Serialization.XmlAttributeAttribute()]
            public string Index { get; set; }

            /// <remarks/>
            [System.Xml.Serialization.XmlAttributeAttribute()]
            public string RegionCode { get; set; }

            /// <remarks/>
            [System.Xml.Serialization.XmlAttributeAttribute()]
            public string District { get; set; }

            /// <remarks/>
            [System.Xml.Serialization.XmlAttributeAttribute()]
            public string City { get; set; }

            /// <remarks/>
            [System.Xml.Serialization.XmlAttributeAttribute()]
            public string Locality { get; set; }

            /// <remarks/>
            [System.Xml.Serialization.XmlAttributeAttribute()]
            public string Street { get; set; }

            /// <remarks/>
            [System.Xml.Serialization.XmlAttributeAttribute()]
            public string House { get; set; }

            /// <remarks/>
            [System.Xml.Serialization.XmlAttributeAttribute()]
            public string Building { get; set; }

            /// <remarks/>
            [System.Xml.Serialization.XmlAttributeAttribute()]
            public string Apartment { get; set; }
        }
    }
}
