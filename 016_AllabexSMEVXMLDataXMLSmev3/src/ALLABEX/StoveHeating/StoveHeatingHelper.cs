using System;
using System.Xml;
using System.Xml.Serialization;
using Allabex.SMEV.XML.XML;
using Allabex.SMEV.XML.Data.XML.Smev3.ALLABEX.StoveHeating.v1_0_0;
using Allabex.SMEV.XML.Data.XML.Smev3.ALLABEX.StoveHeating.v1_0_1;

namespace Allabex.SMEV.XML.Data.XML.Smev3.ALLABEX.StoveHeating
{
    /// <summary>
    /// Version dispatch and the shared base contracts that both schema versions' generated types
    /// derive from.
    /// </summary>
    public static class StoveHeatingHelper
    {
        /// <summary>
        /// Only the delegate for the given version is invoked, so version-specific work can be
        /// passed in lazily. Both delegates must be non-null, because either one may be picked.
        /// </summary>
        public static T ByVersion<T>(this StoveHeatingVersion version, Func<T> v100, Func<T> v101)
        {
            switch (version)
            {
                case StoveHeatingVersion.V_1_0_0:
                    return v100();
                case StoveHeatingVersion.V_1_0_1:
                    return v101();
                default:
                    // An enum value with no case here, such as a newly added version or a cast
                    // integer, throws. Extend this switch together with IsStoveHeatingNS.
                    throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Maps an element's namespace URI to a schema version. Only the exact root namespaces of
        /// 1.0.0 and 1.0.1 match. The "types" namespaces do not, and neither do prefix or case
        /// variants.
        /// </summary>
        public static bool IsStoveHeatingNS(XmlElement element, out StoveHeatingVersion version)
        {
            switch (element.NamespaceURI)
            {
                case StoveHeating_v1_0_0.NAMESPACE:
                    version = StoveHeatingVersion.V_1_0_0; return true;
                case StoveHeating_v1_0_1.NAMESPACE:
                    version = StoveHeatingVersion.V_1_0_1; return true;
                default:
                    // On no match, version is still set to V_1_0_0 so the out parameter is
                    // assigned. Callers must check the return value before using version.
                    version = StoveHeatingVersion.V_1_0_0; return false;
            }
        }

        /// <summary>
        /// Данные о сведениях о наличии печного отопления при наличии газоснабжения
        /// </summary>
        [Serializable]
        public abstract class BaseStoveHeatingRequestType<TAddressType, TDeclarantType> : BaseStoveHeatingRequestType
             where TAddressType : BaseAddressType
             where TDeclarantType : BaseDeclarantType
        {
            /// <summary>
            /// Заявитель
            /// </summary>
            [XmlElement("Declarant")]
            public new TDeclarantType Declarant { get => (TDeclarantType)base.Declarant; set => base.Declarant = value; }

            /// <summary>
            /// Объект недвижимости – адрес места проживания 
            /// </summary>
            [XmlElement("BuildingAddress")]
            public new TAddressType BuildingAddress { get => (TAddressType)base.BuildingAddress; set => base.BuildingAddress = value; }
        }

        /// <summary>
        /// Данные о сведениях о наличии печного отопления при наличии газоснабжения
        /// </summary>
        [Serializable]
        public abstract class BaseStoveHeatingRequestType : IStoveHeatingRequestType
        {
            /// <summary>
            /// Идентификатор просмотра сведений ЕГР ЗАГС
            /// </summary>
            [XmlIgnore]
            public abstract string ISC { get; set; }

            /// <summary>
            /// Заявитель
            /// </summary>
            [XmlIgnore]
            public BaseDeclarantType Declarant { get; set; }

            /// <summary>
            /// Объект недвижимости – адрес места проживания 
            /// </summary>
            [XmlIgnore]
            public BaseAddressType BuildingAddress { get; set; }

            /// <summary>
            /// Уникальный идентификатор (номер) родительского запроса
            /// </summary>
            [XmlAttribute("RequestID")]
            public string RequestID { get; set; }

            /// <summary>
            /// Код ОКТМО
            /// </summary>
            [XmlAttribute("OKTMO")]
            public string OKTMO { get; set; }
        }

        /// <summary>
        /// Данные о заявителе
        /// </summary>
        [Serializable]
        public abstract class BaseDeclarantType<TPersonType> : BaseDeclarantType
             where TPersonType : BasePersonType
        {
            /// <summary>
            /// Физическое лицо
            /// </summary>
            [XmlElement("Person")]
            public new TPersonType Item { get => (TPersonType)base.Item; set => base.Item = value; }
        }

        /// <summary>
        /// Данные о заявителе
        /// </summary>
        [Serializable]
        public abstract class BaseDeclarantType
        {
            /// <summary>
            /// Физическое лицо
            /// </summary>
            [XmlIgnore]
            public BasePersonType Item { get; set; }
        }

        /// <summary>
        /// Сведения о физическом лице
        /// </summary>
        [Serializable]
        public abstract class BasePersonType<TPersonNameType, TIdentityDocumentType> : BasePersonType
             where TPersonNameType : IPersonNameType
             where TIdentityDocumentType : BaseIdentityDocumentType
        {
            /// <summary>
            /// Фамилия, имя и отчество физического лица
            /// </summary>
            [XmlElement("PersonName")]
            public new TPersonNameType PersonName { get => (TPersonNameType)base.PersonName; set => base.PersonName = value; }

            /// <summary>
            /// Данные об документе, удостоверяющем личность
            /// </summary>
            [XmlElement("IdentityDocument")]
            public new TIdentityDocumentType IdentityDocument { get => (TIdentityDocumentType)(base.IdentityDocument); set => base.IdentityDocument = value; }
        }

        /// <summary>
        /// Сведения о физическом лице
        /// </summary>
        [Serializable]
        public abstract class BasePersonType
        {
            /// <summary>
            /// Фамилия, имя и отчество физического лица
            /// </summary>
            [XmlIgnore]
            public IPersonNameType PersonName { get; set; }

            /// <summary>
            /// Данные об документе, удостоверяющем личность
            /// </summary>
            [XmlIgnore]
            public BaseIdentityDocumentType IdentityDocument { get; set; }
        }

        /// <summary>
        /// Interface rather than a base class, because each version's PersonNameType maps its own
        /// attributes directly and derives from nothing. BasePersonType's cast relies on this
        /// interface being implemented.
        /// </summary>
        public interface IPersonNameType
        {
            /// <summary>
            /// Фамилия
            /// </summary>
            public string FamilyName { get; set; }

            /// <summary>
            /// Имя
            /// </summary>
            public string FirstName { get; set; }

            /// <summary>
            /// Отчество
            /// </summary>
            public string Patronymic { get; set; }
        }

        /// <summary>
        /// Данные об документе, удостоверяющем личность
        /// </summary>
        public abstract class BaseIdentityDocumentType
        {
            /// <summary>
            /// Код вида документа
            /// </summary>
            [XmlAttribute("DocumentCode")]
            public string DocumentCode { get; set; }

            /// <summary>
            /// Серия бланка документа
            /// </summary>
            [XmlAttribute("Series")]
            public string Series { get; set; }

            /// <summary>
            /// Номер бланка документа
            /// </summary>
            [XmlAttribute("Number")]
            public string Number { get; set; }

            /// <summary>
            /// Дата выдачи бланка документа
            /// </summary>
            [XmlIgnore]
            public DateTime? IssueDate { get; set; }

            /// <summary>
            /// XmlSerializer cannot write a nullable DateTime as an attribute, so this string
            /// carries IssueDate instead. Only the date part is kept, formatted with the invariant
            /// culture. For example, 2021-03-05 14:00 is written as "2021-03-05".
            /// </summary>
            [XmlAttribute("IssueDate")]
            public string IssueDateString
            {
                get
                {
                    // A null date yields an empty string rather than null, so the attribute is
                    // written as IssueDate="" instead of being left out.
                    return IssueDate.HasValue ? IssueDate.Value.ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture) : string.Empty;
                }
                set
                {
                    // Null or empty input clears the date. Any text that is not exactly yyyy-MM-dd
                    // throws FormatException during deserialization.
                    IssueDate = !string.IsNullOrEmpty(value) ?
                            DateTime.ParseExact(value, "yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture) :
                            null;
                }
            }

            /// <summary>
            /// Кем выдан
            /// </summary>
            [XmlAttribute("Issuer")]
            public string Issuer { get; set; }

            /// <summary>
            /// Код подразделения
            /// </summary>
            [XmlAttribute("IssuerCode")]
            public string IssuerCode { get; set; }
        }

        /// <summary>
        /// Typed view over BaseAddressType. The base properties carry XmlIgnore, and these `new`
        /// properties carry the XmlElement mapping, so the serializer sees the version's concrete
        /// types. The getters cast what is stored in the base, so assigning another version's
        /// element type through the base reference makes them throw InvalidCastException.
        /// </summary>
        [Serializable]
        public abstract class BaseAddressType<TRegionType, TElementType> : BaseAddressType
             where TRegionType : BaseAddressRegionType
             where TElementType : BaseAddressElementType
        {
            /// <summary>
            /// Регион
            /// </summary>
            [XmlElement("Region")]
            public new TRegionType Region { get => (TRegionType)base.Region; set => base.Region = value; }

            /// <summary>
            /// Район
            /// </summary>
            [XmlElement("District")]
            public new TElementType District { get => (TElementType)base.District; set => base.District = value; }

            /// <summary>
            /// Город
            /// </summary>
            [XmlElement("City")]
            public new TElementType City { get => (TElementType)base.City; set => base.City = value; }

            /// <summary>
            /// Населенный пункт
            /// </summary>
            [XmlElement("PopulatedLocality")]
            public new TElementType PopulatedLocality { get => (TElementType)base.PopulatedLocality; set => base.PopulatedLocality = value; }

            /// <summary>
            /// Улица
            /// </summary>
            [XmlElement("Street")]
            public new TElementType Street { get => (TElementType)base.Street; set => base.Street = value; }
        }

        /// <summary>
        /// Version-neutral address. Code that must work with both versions reads the XmlIgnore'd
        /// properties here, and only the typed subclass is serialized.
        /// </summary>
        [Serializable]
        public abstract class BaseAddressType
        {
            /// <summary>
            /// Регион
            /// </summary>
            [XmlIgnore]
            public BaseAddressRegionType Region { get; set; }

            /// <summary>
            /// Район
            /// </summary>
            [XmlIgnore]
            public BaseAddressElementType District { get; set; }

            /// <summary>
            /// Город
            /// </summary>
            [XmlIgnore]
            public BaseAddressElementType City { get; set; }

            /// <summary>
            /// Населенный пункт
            /// </summary>
            [XmlIgnore]
            public BaseAddressElementType PopulatedLocality { get; set; }

            /// <summary>
            /// Улица
            /// </summary>
            [XmlIgnore]
            public BaseAddressElementType Street { get; set; }

            /// <summary>
            /// Номер дома
            /// </summary>
            [XmlAttribute("HouseNumber")]
            public string HouseNumber { get; set; }
            /// <summary>
            /// XmlSerializer's "Specified" convention: when this is false, HouseNumber is not
            /// written. Null, empty and whitespace-only values all count as absent.
            /// </summary>
            [XmlIgnore]
            public bool HouseNumberSpecified { get => !string.IsNullOrWhiteSpace(HouseNumber); }

            /// <summary>
            /// Номер корпуса
            /// </summary>
            [XmlAttribute("BuildingNumber")]
            public string BuildingNumber { get; set; }
            /// <summary>
            /// Same rule for BuildingNumber: whitespace-only values are not written.
            /// </summary>
            [XmlIgnore]
            public bool BuildingNumberSpecified { get => !string.IsNullOrWhiteSpace(BuildingNumber); }

            /// <summary>
            /// Номер квартиры
            /// </summary>
            [XmlAttribute("ApartmentNumber")]
            public string ApartmentNumber { get; set; }
            /// <summary>
            /// Same rule for ApartmentNumber: whitespace-only values are not written.
            /// </summary>
            [XmlIgnore]
            public bool ApartmentNumberSpecified { get => !string.IsNullOrWhiteSpace(ApartmentNumber); }
        }

        /// <summary>
        /// Данные о регионе
        /// </summary>
        [Serializable]
        public abstract class BaseAddressRegionType : BaseAddressElementType
        {
            /// <summary>
            /// Код
            /// </summary>
            [XmlAttribute("Code")]
            public string Code { get; set; }

            /// <summary>
            /// Adds Code to the element text, for example "Code: 77, Type: г, Name: Москва".
            /// </summary>
            public override string ToString() => $"Code: {Code}, Type: {Type}, Name: {Name}";
        }

        /// <summary>
        /// Данные об элементе адреса
        /// </summary>
        [Serializable]
        public abstract class BaseAddressElementType()
        {
            /// <summary>
            /// Тип
            /// </summary>
            [XmlAttribute("Type")]
            public string Type { get; set; }

            /// <summary>
            /// Наименование адресного объекта ФИАС
            /// </summary>
            [XmlAttribute("Name")]
            public string Name { get; set; }

            /// <summary>
            /// Produces "Type: ул, Name: Ленина" for logging. A null property prints as an empty
            /// value.
            /// </summary>
            public override string ToString() => $"Type: {Type}, Name: {Name}";
        }

        /// <summary>
        /// Version-neutral request view. Declarant and BuildingAddress return the base instances
        /// that the typed subclass properties cast from.
        /// </summary>
        public interface IStoveHeatingRequestType
        {
            /// <summary>
            /// Заявитель
            /// </summary>
            BaseDeclarantType Declarant { get; set; }

            /// <summary>
            /// Объект недвижимости – адрес места проживания 
            /// </summary>
            BaseAddressType BuildingAddress { get; set; }

            /// <summary>
            /// Уникальный идентификатор (номер) родительского запроса
            /// </summary>
            string RequestID { get; set; }

            /// <summary>
            /// Код ОКТМО
            /// </summary>
            string OKTMO { get; set; }

            /// <summary>
            /// Only 1.0.1 maps ISC to an XML attribute. In 1.0.0 it is XmlIgnore'd, so a value set
            /// there is never sent or read.
            /// </summary>
            string ISC { get; set; }
        }

        /// <summary>
        /// Response contract. The implementations also register the "sh" and "sht" namespace
        /// prefixes in their constructors.
        /// </summary>
        public interface IStoveHeatingResponseType : IXml
        {
            /// <summary>
            /// Уникальный идентификатор (номер) родительского запроса
            /// </summary>
            string RequestID { get; set; }

            /// <summary>
            /// Код ОКТМО
            /// </summary>
            string OKTMO { get; set; }

            /// <summary>
            /// As with the request, ISC is serialized only in the 1.0.1 response.
            /// </summary>
            string ISC { get; set; }
        }
    }
}
