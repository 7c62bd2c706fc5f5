using System;
using static Allabex.SMEV.XML.Data.XML.Smev3.ALLABEX.StoveHeating.StoveHeatingHelper;

namespace Allabex.SMEV.XML.Data.XML.Smev3.ALLABEX.StoveHeating.v1_0_1
{
    public class StoveHeatingTypes_v1_0_1
    {
        public const string NAMESPACE = "urn://x-artefacts-allabex-ru/stove-heating/types/1.0.1";

        [Serializable]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3221.0")]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace = NAMESPACE)]
        [System.Xml.Serialization.XmlRootAttribute(Namespace = NAMESPACE, IsNullable = true)]
        public class DeclarantType : BaseDeclarantType<PersonType>
        {

        }

        [Serializable]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3221.0")]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace = NAMESPACE)]
        public class PersonType : BasePersonType<PersonNameType, IdentityDocumentType>
        {

        }

        [Serializable]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3221.0")]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace = NAMESPACE)]
        public class PersonNameType : IPersonNameType
        {

            /// <summary>
            /// Фамилия
            /// </summary>
            [System.Xml.Serialization.XmlAttributeAttribute("FamilyName")]
            public string FamilyName { get; set; }

            /// <summary>
            /// Имя
            /// </summary>
            [System.Xml.Serialization.XmlAttributeAttribute("FirstName")]
            public string FirstName { get; set; }

            /// <summary>
            /// Отчество
            /// </summary>
            [System.Xml.Serialization.XmlAttributeAttribute("Patronymic")]
            public string Patronymic { get; set; }

        }

        [Serializable]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3221.0")]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace = NAMESPACE)]
        public class IdentityDocumentType : BaseIdentityDocumentType
        {

        }

        [Serializable]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3221.0")]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace = NAMESPACE)]
        [System.Xml.Serialization.XmlRootAttribute(Namespace = NAMESPACE, IsNullable = true)]
        public class AddressRegionType : BaseAddressRegionType
        {

        }

        [Serializable]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3221.0")]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace = NAMESPACE)]
        [System.Xml.Serialization.XmlRootAttribute(Namespace = NAMESPACE, IsNullable = true)]
        public class AddressElementType : BaseAddressElementType
        {

        }

        [Serializable]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3221.0")]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace = NAMESPACE)]
        [System.Xml.Serialization.XmlRootAttribute(Namespace = NAMESPACE, IsNullable = true)]
        public class AddressType : BaseAddressType<AddressRegionType, AddressElementType>
        {

        }

        [Serializable]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3221.0")]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace = NAMESPACE)]
        [System.Xml.Serialization.XmlRootAttribute(Namespace = NAMESPACE, IsNullable = true)]
        public class BuildingType
        {

            /// <summary>
            /// Данные об объекте недвижимости по договору
            /// </summary>
            [System.Xml.Serialization.XmlElementAttribute("Address")]
            public AddressType Address { get; set; }

            /// <summary>
            /// Данные о печном отоплении
            /// </summary>
            [System.Xml.Serialization.XmlElementAttribute("StoveHeating")]
            public StoveHeatingType StoveHeating { get; set; }

        }

        [Serializable]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3221.0")]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace = NAMESPACE)]
        public class StoveHeatingType
        {

            /// <summary>
            /// Общая площадь в кв. м
            /// </summary>
            [System.Xml.Serialization.XmlAttributeAttribute("Area")]
            public decimal Area { get; set; }

        }
    }
}
