using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml;
using System.Xml.Serialization;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_2_2.Dictionary;
using Allabex.SMEV.XML.XML;
using static Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.EgrnSubject;

namespace Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_2_2
{
    /// <summary>
    /// Сведения о субъекте
    /// </summary>
    public class TSubject_v026
    {
        /// <summary>
        /// 
        /// </summary>
        public const string NAMESPACE = "http://rosreestr.ru/services/v0.26/commons/Subjects";
        /// <summary>
        /// 
        /// </summary>
        public static string XSD { get { return AssemblyResources.GetResourceUri("Resources/XSD/Smev3/ROSREESTR/EGRN/v1_2_2/TSubject.xsd"); } }
        /// <summary>
        /// 
        /// </summary>
        public static readonly XmlQualifiedName QualifiedName = new XmlQualifiedName("subject", NAMESPACE);
        

        /// <summary>
        /// Сведения о субъекте информационного взаимодействия
        /// </summary>
        [Serializable]
        [XmlRoot(IsNullable = true, Namespace = NAMESPACE)]
        [XmlType(Namespace = NAMESPACE)]
        [GeneratedCode("System.Xml", "4.8.4084.0")]
        [DesignerCategory("code")]
        [XmlInclude(typeof(TBasicOtherSubject))]
        [XmlInclude(typeof(TEGRNRequestOtherSubjectListCV))]
        [XmlInclude(typeof(TEGRNRequestOtherSubject))]
        [XmlInclude(typeof(TOtherSubject))]
        [XmlInclude(typeof(TCity))]
        [XmlInclude(typeof(TRFSubject))]
        [XmlInclude(typeof(TCountry))]
        [XmlInclude(typeof(TBasicOrganization))]
        [XmlInclude(typeof(TAppliedDocumentOrganization))]
        [XmlInclude(typeof(TEGRNRequestOrganization))]
        [XmlInclude(typeof(TInterdepOrganization))]
        [XmlInclude(typeof(TOrganizationReturnOfFunds))]
        [XmlInclude(typeof(TOrganization))]
        [XmlInclude(typeof(TBasicPerson))]
        [XmlInclude(typeof(TBasicRegistrar))]
        [XmlInclude(typeof(TStructRegistrar))]
        [XmlInclude(typeof(TRegistrar))]
        [XmlInclude(typeof(TInterdepPreviligedPerson))]
        [XmlInclude(typeof(TEGRNRequestPreviligedPerson))]
        [XmlInclude(typeof(TAppliedDocumentOwner))]
        [XmlInclude(typeof(TEGRNRequestOwner))]
        [XmlInclude(typeof(TEGRNRequestPerson))]
        [XmlInclude(typeof(TPersonForm2))]
        [XmlInclude(typeof(TPerson))]
        [XmlInclude(typeof(TStrictPerson))]
        [XmlInclude(typeof(TPreviligedPersonForm2))]
        [XmlInclude(typeof(TPreviligedPerson))]
        public class TSubject : Xml, ISubject
        {
            /// <summary>
            /// 
            /// </summary>
            public TSubject() { Namespaces.Add("subj", NAMESPACE); }
            /// <summary>
            /// Контактные данные
            /// </summary>
            [XmlElement("contactInfo")]
            public TContactInfo ContactInfo { get; set; }
        }
        
            /// <summary>
            /// 
            /// </summary>
            [Serializable]
            [XmlType(Namespace = NAMESPACE)]
            [GeneratedCode("System.Xml", "4.8.4084.0")]
            [DesignerCategory("code")]
            public class TContactInfo
            {
                /// <summary>
                /// Номера телефонов
                /// </summary>
                [XmlElement("phoneNumber")]
                public string PhoneNumber { get; set; }
                /// <summary>
                /// 
                /// </summary>
                [XmlIgnore]
                public bool PhoneNumberSpecified{ get { return !string.IsNullOrWhiteSpace(PhoneNumber); } }
                /// <summary>
                /// Почтовый адрес
                /// </summary>
                [XmlElement("postalAddress")]
                public TAddress_v026.TAddress PostalAddress { get; set; }
                /// <summary>
                /// Адрес электронной почты
                /// </summary>
                [XmlElement("email")]
                public string EMail { get; set; }
                /// <summary>
                /// 
                /// </summary>
                [XmlIgnore]
                public bool EMailSpecified{ get { return !string.IsNullOrWhiteSpace(EMail); } }
            }
        

                /// <summary>
                /// ФИО
                /// </summary>
                [Serializable]
                [XmlType(Namespace = NAMESPACE)]
                [GeneratedCode("System.Xml", "4.8.4084.0")]
                [DesignerCategory("code")]
                public class TFIO
                {
                    /// <summary>
                    /// Фамилия
                    /// </summary>
                    [XmlElement("surname")]
                    public string Surname { get; set; }
                    /// <summary>
                    /// 
                    /// </summary>
                    [XmlIgnore]
                    public bool SurnameSpecified{ get { return !string.IsNullOrWhiteSpace(Surname); } }
                    /// <summary>
                    /// Имя
                    /// </summary>
                    [XmlElement("firstname")]
                    public string Firstname { get; set; }
                    /// <summary>
                    /// 
                    /// </summary>
                    [XmlIgnore]
                    public bool FirstnameSpecified{ get { return !string.IsNullOrWhiteSpace(Firstname); } }
                    /// <summary>
                    /// Отчество
                    /// </summary>
                    [XmlElement("patronymic")]
                    public string Patronymic { get; set; }
                    /// <summary>
                    /// 
                    /// </summary>
                    [XmlIgnore]
                    public bool PatronymicSpecified{ get { return !string.IsNullOrWhiteSpace(Patronymic); } }
                }
        
                /// <summary>
                /// 
                /// </summary>
                [Serializable]
                [XmlType(Namespace = NAMESPACE)]
                [GeneratedCode("System.Xml", "4.8.4084.0")]
                [DesignerCategory("code")]
                [XmlInclude(typeof(TForeignOrgParams))]
                public class TBaseForeignOrgParams
                {
                    /// <summary>
                    /// Код страны регистрации (инкорпорации)
                    /// </summary>
                    [XmlElement("countryCode")]
                    public DCountry_v026.DCountry? CountryCode { get; set; }
                    /// <summary>
                    /// 
                    /// </summary>
                    [XmlIgnore]
                    public bool CountryCodeSpecified{ get { return CountryCode != null; } }
                    /// <summary>
                    /// Дата регистрации
                    /// </summary>
                    [XmlElement("regDate", DataType = "date")]
                    public DateTime? RegDate { get; set; }
                    /// <summary>
                    /// 
                    /// </summary>
                    [XmlIgnore]
                    public bool RegDateSpecified{ get { return RegDate != null; } }
                    /// <summary>
                    /// Регистрационный номер в стране инкорпорации
                    /// </summary>
                    [XmlElement("regNumber")]
                    public string RegNumber { get; set; }
                    /// <summary>
                    /// 
                    /// </summary>
                    [XmlIgnore]
                    public bool RegNumberSpecified{ get { return !string.IsNullOrWhiteSpace(RegNumber); } }
                    /// <summary>
                    /// КИО
                    /// </summary>
                    [XmlElement("kio")]
                    public string Kio { get; set; }
                    /// <summary>
                    /// 
                    /// </summary>
                    [XmlIgnore]
                    public bool KioSpecified{ get { return !string.IsNullOrWhiteSpace(Kio); } }
                }
            
                /// <summary>
                /// 
                /// </summary>
                [Serializable]
                [XmlType(Namespace = NAMESPACE)]
                [GeneratedCode("System.Xml", "4.8.4084.0")]
                [DesignerCategory("code")]
                public class TForeignOrgParams : TBaseForeignOrgParams
                {
                }
            
                /// <summary>
                /// 
                /// </summary>
                [Serializable]
                [XmlType(Namespace = NAMESPACE)]
                [GeneratedCode("System.Xml", "4.8.4084.0")]
                [DesignerCategory("code")]
                public class TNativeOrgParams
                {
                    /// <summary>
                    /// ОГРН
                    /// </summary>
                    [XmlElement("ogrn")]
                    public string OGRN { get; set; }
                    /// <summary>
                    /// 
                    /// </summary>
                    [XmlIgnore]
                    public bool OGRNSpecified{ get { return !string.IsNullOrWhiteSpace(OGRN); } }
                    /// <summary>
                    /// ИНН
                    /// </summary>
                    [XmlElement("inn")]
                    public string INN { get; set; }
                    /// <summary>
                    /// 
                    /// </summary>
                    [XmlIgnore]
                    public bool INNSpecified{ get { return !string.IsNullOrWhiteSpace(INN); } }
                    /// <summary>
                    /// Дата регистрации
                    /// </summary>
                    [XmlElement("regDate", DataType = "date")]
                    public DateTime? RegDate { get; set; }
                    /// <summary>
                    /// 
                    /// </summary>
                    [XmlIgnore]
                    public bool RegDateSpecified{ get { return RegDate != null; } }
                }
            
                /// <summary>
                /// 
                /// </summary>
                [Serializable]
                [XmlType(Namespace = NAMESPACE)]
                [GeneratedCode("System.Xml", "4.8.4084.0")]
                [DesignerCategory("code")]
                [XmlInclude(typeof(TNativeForeignParams))]
                public class TBaseNativeForeignParams
                {
                    /// <summary>
                    /// 
                    /// </summary>
                    [XmlElement("foreignOrgParams", typeof(TBaseForeignOrgParams))]
                    [XmlElement("nativeOrgParams", typeof(TNativeOrgParams))]
                    public object Params{ get; set; }
                }
            
                /// <summary>
                /// 
                /// </summary>
                [Serializable]
                [XmlType(Namespace = NAMESPACE)]
                [GeneratedCode("System.Xml", "4.8.4084.0")]
                [DesignerCategory("code")]
                public class TNativeForeignParams : TBaseNativeForeignParams
                {
                }
            
                /// <summary>
                /// Персональные данные
                /// </summary>
                [Serializable]
                [XmlType(Namespace = NAMESPACE)]
                [GeneratedCode("System.Xml", "4.8.4084.0")]
                [DesignerCategory("code")]
                [XmlInclude(typeof(TInterdepPersonPreviousData))]
                [XmlInclude(typeof(TPersonPreviousData))]
                public class TBasicPersonPreviousData
                {
                    /// <summary>
                    /// ФИО
                    /// </summary>
                    [XmlElement("FIO")]
                    public List<TSubject_v026.TFIO> Fio { get; set; }
                    /// <summary>
                    /// Адрес места жительства
                    /// </summary>
                    [XmlElement("address")]
                    public List<TAddress_v026.TAddress> Address { get; set; }
                    /// <summary>
                    /// ДУЛ
                    /// </summary>
                    [XmlElement("idDocumentRef")]
                    public List<TDocument_v026.TDocumentRefer> IDDocumentRef { get; set; }
                }
            
                /// <summary>
                /// Персональные данные
                /// </summary>
                [Serializable]
                [XmlType(Namespace = NAMESPACE)]
                [GeneratedCode("System.Xml", "4.8.4084.0")]
                [DesignerCategory("code")]
                public class TInterdepPersonPreviousData : TBasicPersonPreviousData
                {
                }
            
                /// <summary>
                /// Персональные данные
                /// </summary>
                [Serializable]
                [XmlType(Namespace = NAMESPACE)]
                [GeneratedCode("System.Xml", "4.8.4084.0")]
                [DesignerCategory("code")]
                public class TPersonPreviousData : TBasicPersonPreviousData
                {
                }
            
                /// <summary>
                /// 
                /// </summary>
                [Serializable]
                [XmlType(Namespace = NAMESPACE)]
                [GeneratedCode("System.Xml", "4.8.4084.0")]
                [DesignerCategory("code")]
                public class TCitizenship
                {
                    /// <summary>
                    /// 
                    /// </summary>
                    [XmlElement("country", typeof(DCountry_v026.DCountry))]
                    [XmlElement("withoutCitizenship", typeof(bool))]
                    public object Item { get; set; }
                }
            
            /// <summary>
            /// 
            /// </summary>
            [Serializable]
            [XmlType(Namespace = NAMESPACE)]
            [GeneratedCode("System.Xml", "4.8.4084.0")]
            [DesignerCategory("code")]
            [XmlInclude(typeof(TEGRNRequestOtherSubjectListCV))]
            [XmlInclude(typeof(TEGRNRequestOtherSubject))]
            [XmlInclude(typeof(TOtherSubject))]
            public class TBasicOtherSubject : TSubject
            {
                /// <summary>
                /// Наименование
                /// </summary>
                [XmlElement("name")]
                public string Name { get; set; }
                /// <summary>
                /// 
                /// </summary>
                [XmlIgnore]
                public bool NameSpecified{ get { return !string.IsNullOrWhiteSpace(Name); } }
                /// <summary>
                /// ИНН
                /// </summary>
                [XmlElement("inn")]
                public string INN { get; set; }
                /// <summary>
                /// 
                /// </summary>
                [XmlIgnore]
                public bool INNSpecified{ get { return !string.IsNullOrWhiteSpace(INN); } }
                /// <summary>
                /// ОГРН
                /// </summary>
                [XmlElement("ogrn")]
                public string OGRN { get; set; }
                /// <summary>
                /// 
                /// </summary>
                [XmlIgnore]
                public bool OGRNSpecified{ get { return !string.IsNullOrWhiteSpace(OGRN); } }
                /// <summary>
                /// КПП
                /// </summary>
                [XmlElement("kpp")]
                public string KPP { get; set; }
                /// <summary>
                /// 
                /// </summary>
                [XmlIgnore]
                public bool KPPSpecified{ get { return !string.IsNullOrWhiteSpace(KPP); } }
                /// <summary>
                /// Дата регистрации
                /// </summary>
                [XmlElement("regDate", DataType = "date")]
                public DateTime? RegDate { get; set; }
                /// <summary>
                /// 
                /// </summary>
                [XmlIgnore]
                public bool RegDateSpecified{ get { return RegDate != null; } }
            }
            
                /// <summary>
                /// 
                /// </summary>
                [Serializable]
                [XmlType(Namespace = NAMESPACE)]
                [GeneratedCode("System.Xml", "4.8.4084.0")]
                [DesignerCategory("code")]
                public class TEGRNRequestOtherSubjectListCV : TBasicOtherSubject
                {
                }
            
                /// <summary>
                /// 
                /// </summary>
                [Serializable]
                [XmlType(Namespace = NAMESPACE)]
                [GeneratedCode("System.Xml", "4.8.4084.0")]
                [DesignerCategory("code")]
                public class TEGRNRequestOtherSubject : TBasicOtherSubject
                {
                }
            
                /// <summary>
                /// 
                /// </summary>
                [Serializable]
                [XmlType(Namespace = NAMESPACE)]
                [GeneratedCode("System.Xml", "4.8.4084.0")]
                [DesignerCategory("code")]
                public class TOtherSubject : TBasicOtherSubject
                {
                }
            
                /// <summary>
                /// 
                /// </summary>
                [Serializable]
                [XmlType(Namespace = NAMESPACE)]
                [GeneratedCode("System.Xml", "4.8.4084.0")]
                [DesignerCategory("code")]
                public class TCity : TSubject
                {
                    /// <summary>
                    /// 
                    /// </summary>
                    [XmlElement("Name")]
                    public string Name { get; set; }
                    /// <summary>
                    /// 
                    /// </summary>
                    [XmlIgnore]
                    public bool NameSpecified{ get { return !string.IsNullOrWhiteSpace(Name); } }
                }
            
                /// <summary>
                /// 
                /// </summary>
                [Serializable]
                [XmlType(Namespace = NAMESPACE)]
                [GeneratedCode("System.Xml", "4.8.4084.0")]
                [DesignerCategory("code")]
                public class TRFSubject : TSubject
                {
                    /// <summary>
                    /// Код субъекта Российской Федерации
                    /// </summary>
                    [XmlElement("subjectCode")]
                    public DRegionsRF_v026.dRegionsRF? SubjectCode { get; set; }
                    /// <summary>
                    /// 
                    /// </summary>
                    [XmlIgnore]
                    public bool SubjectCodeSpecified{ get { return SubjectCode != null; } }
                }
            
                /// <summary>
                /// 
                /// </summary>
                [Serializable]
                [XmlType(Namespace = NAMESPACE)]
                [GeneratedCode("System.Xml", "4.8.4084.0")]
                [DesignerCategory("code")]
                public class TCountry : TSubject
                {
                    /// <summary>
                    /// 
                    /// </summary>
                    [XmlElement("countryCode")]
                    public DCountry_v026.DCountry? CountryCode { get; set; }
                    /// <summary>
                    /// 
                    /// </summary>
                    [XmlIgnore]
                    public bool CountryCodeSpecified{ get { return CountryCode != null; } }
                }
            
            /// <summary>
            /// 
            /// </summary>
            [Serializable]
            [XmlType(Namespace = NAMESPACE)]
            [GeneratedCode("System.Xml", "4.8.4084.0")]
            [DesignerCategory("code")]
            [XmlInclude(typeof(TAppliedDocumentOrganization))]
            [XmlInclude(typeof(TEGRNRequestOrganization))]
            [XmlInclude(typeof(TInterdepOrganization))]
            [XmlInclude(typeof(TOrganizationReturnOfFunds))]
            [XmlInclude(typeof(TOrganization))]
            public class TBasicOrganization : TSubject
            {
                /// <summary>
                /// Наименование
                /// </summary>
                [XmlElement("name")]
                public string Name { get; set; }
                /// <summary>
                /// 
                /// </summary>
                [XmlIgnore]
                public bool NameSpecified{ get { return !string.IsNullOrWhiteSpace(Name); } }
                /// <summary>
                /// КПП
                /// </summary>
                [XmlElement("kpp")]
                public string KPP { get; set; }
                /// <summary>
                /// 
                /// </summary>
                [XmlIgnore]
                public bool KPPSpecified{ get { return !string.IsNullOrWhiteSpace(KPP); } }
                /// <summary>
                /// Сведения для нативной/иностранной организации
                /// </summary>
                [XmlElement("nativeForeignParams")]
                public TBaseNativeForeignParams NativeForeignParams { get; set; }
                /// <summary>
                /// Подтверждение полномочий юридического лица
                /// </summary>
                [XmlElement("regDocument")]
                public TDocument_v026.TDocument RegDocument { get; set; }
                /// <summary>
                /// Адрес
                /// </summary>
                [XmlElement("address")]
                public TAddress_v026.TAddress Address { get; set; }
                /// <summary>
                /// 
                /// </summary>
                [XmlArray("previousData"), XmlArrayItem("name", IsNullable = false)]
                public List<string> PreviousData { get; set; }
            }
            
                /// <summary>
                /// 
                /// </summary>
                [Serializable]
                [XmlType(Namespace = NAMESPACE)]
                [GeneratedCode("System.Xml", "4.8.4084.0")]
                [DesignerCategory("code")]
                public class TAppliedDocumentOrganization : TBasicOrganization
                {
                }
            
                /// <summary>
                /// 
                /// </summary>
                [Serializable]
                [XmlType(Namespace = NAMESPACE)]
                [GeneratedCode("System.Xml", "4.8.4084.0")]
                [DesignerCategory("code")]
                public class TEGRNRequestOrganization : TBasicOrganization
                {
                }
            
                /// <summary>
                /// 
                /// </summary>
                [Serializable]
                [XmlType(Namespace = NAMESPACE)]
                [GeneratedCode("System.Xml", "4.8.4084.0")]
                [DesignerCategory("code")]
                public class TInterdepOrganization : TBasicOrganization
                {
                }
            
                /// <summary>
                /// 
                /// </summary>
                [Serializable]
                [XmlType(Namespace = NAMESPACE)]
                [GeneratedCode("System.Xml", "4.8.4084.0")]
                [DesignerCategory("code")]
                public class TOrganizationReturnOfFunds : TBasicOrganization
                {
                }
            
                /// <summary>
                /// 
                /// </summary>
                [Serializable]
                [XmlType(Namespace = NAMESPACE)]
                [GeneratedCode("System.Xml", "4.8.4084.0")]
                [DesignerCategory("code")]
                public class TOrganization : TBasicOrganization
                {
                }
            
            /// <summary>
            /// 
            /// </summary>
            [Serializable]
            [XmlType(Namespace = NAMESPACE)]
            [GeneratedCode("System.Xml", "4.8.4084.0")]
            [DesignerCategory("code")]
            [XmlInclude(typeof(TBasicRegistrar))]
            [XmlInclude(typeof(TStructRegistrar))]
            [XmlInclude(typeof(TRegistrar))]
            [XmlInclude(typeof(TInterdepPreviligedPerson))]
            [XmlInclude(typeof(TEGRNRequestPreviligedPerson))]
            [XmlInclude(typeof(TAppliedDocumentOwner))]
            [XmlInclude(typeof(TEGRNRequestOwner))]
            [XmlInclude(typeof(TEGRNRequestPerson))]
            [XmlInclude(typeof(TPersonForm2))]
            [XmlInclude(typeof(TPerson))]
            [XmlInclude(typeof(TStrictPerson))]
            [XmlInclude(typeof(TPreviligedPersonForm2))]
            [XmlInclude(typeof(TPreviligedPerson))]
            public class TBasicPerson : TSubject
            {
                /// <summary>
                /// Фамилия
                /// </summary>
                [XmlElement("surname")]
                public string Surname { get; set; }
                /// <summary>
                /// 
                /// </summary>
                [XmlIgnore]
                public bool SurnameSpecified{ get { return !string.IsNullOrWhiteSpace(Surname); } }
                /// <summary>
                /// Имя
                /// </summary>
                [XmlElement("firstname")]
                public string Firstname { get; set; }
                /// <summary>
                /// 
                /// </summary>
                [XmlIgnore]
                public bool FirstnameSpecified{ get { return !string.IsNullOrWhiteSpace(Firstname); } }
                /// <summary>
                /// Отчество
                /// </summary>
                [XmlElement("patronymic")]
                public string Patronymic { get; set; }
                /// <summary>
                /// 
                /// </summary>
                [XmlIgnore]
                public bool PatronymicSpecified{ get { return !string.IsNullOrWhiteSpace(Patronymic); } }
                /// <summary>
                /// Дата рождения
                /// </summary>
                [XmlElement("birthDate", DataType = "date")]
                public DateTime? BirthDate { get; set; }
                /// <summary>
                /// 
                /// </summary>
                [XmlIgnore]
                public bool BirthDateSpecified{ get { return BirthDate != null; } }
                /// <summary>
                /// Место рождения
                /// </summary>
                [XmlElement("birthPlace")]
                public string BirthPlace { get; set; }
                /// <summary>
                /// 
                /// </summary>
                [XmlIgnore]
                public bool BirthPlaceSpecified{ get { return !string.IsNullOrWhiteSpace(BirthPlace); } }
                /// <summary>
                /// Пол
                /// </summary>
                [XmlElement("gender")]
                public Commons_v026.SGender? Gender { get; set; }
                /// <summary>
                /// 
                /// </summary>
                [XmlIgnore]
                public bool GenderSpecified{ get { return Gender != null; } }
                /// <summary>
                /// ДУЛ
                /// </summary>
                [XmlElement("idDocumentRef")]
                public TDocument_v026.TDocumentRefer IDDocumentRef { get; set; }
                /// <summary>
                /// Адрес при регистрации или место жительства за границей
                /// </summary>
                [XmlElement("address")]
                public TPersonAddress Address { get; set; }
                /// <summary>
                /// 
                /// </summary>
                [XmlElement("citizenship")]
                public TCitizenship Citizenship { get; set; }
                /// <summary>
                /// СНИЛС
                /// </summary>
                [XmlElement("snils")]
                public string SNILS { get; set; }
                /// <summary>
                /// 
                /// </summary>
                [XmlIgnore]
                public bool SNILSSpecified{ get { return !string.IsNullOrWhiteSpace(SNILS); } }
                /// <summary>
                /// ИНН
                /// </summary>
                [XmlElement("inn")]
                public string INN { get; set; }
                /// <summary>
                /// 
                /// </summary>
                [XmlIgnore]
                public bool INNSpecified{ get { return !string.IsNullOrWhiteSpace(INN); } }
                /// <summary>
                /// Сведения о предыдущих персональных данных
                /// </summary>
                [XmlElement("previousData")]
                public TBasicPersonPreviousData PreviousData { get; set; }
            }
            
                /// <summary>
                /// 
                /// </summary>
                [Serializable]
                [XmlType(Namespace = NAMESPACE)]
                [GeneratedCode("System.Xml", "4.8.4084.0")]
                [DesignerCategory("code")]
                public class TPersonAddress : TAddress_v026.TAddress
                {
                    /// <summary>
                    /// 
                    /// </summary>
                    [XmlElement("livingAddress")]
                    public bool LivingAddress { get; set; }
                    /// <summary>
                    /// 
                    /// </summary>
                    [XmlIgnore]
                    public bool LivingAddressSpecified{ get { return LivingAddress; } }
                }
            
                /// <summary>
                /// 
                /// </summary>
                [Serializable]
                [XmlType(Namespace = NAMESPACE)]
                [GeneratedCode("System.Xml", "4.8.4084.0")]
                [DesignerCategory("code")]
                [XmlInclude(typeof(TStructRegistrar))]
                [XmlInclude(typeof(TRegistrar))]
                public class TBasicRegistrar : TBasicPerson
                {
                }
            
                /// <summary>
                /// 
                /// </summary>
                [Serializable]
                [XmlType(Namespace = NAMESPACE)]
                [GeneratedCode("System.Xml", "4.8.4084.0")]
                [DesignerCategory("code")]
                [XmlInclude(typeof(TRegistrar))]
                public class TStructRegistrar : TBasicRegistrar
                {
                    /// <summary>
                    /// Логин в информационной системе
                    /// </summary>
                    [XmlElement("login")]
                    public string Login { get; set; }
                    /// <summary>
                    /// 
                    /// </summary>
                    [XmlIgnore]
                    public bool LoginSpecified{ get { return !string.IsNullOrWhiteSpace(Login); } }
                    /// <summary>
                    /// Наименование должности
                    /// </summary>
                    [XmlElement("appointment")]
                    public string Appointment { get; set; }
                    /// <summary>
                    /// 
                    /// </summary>
                    [XmlIgnore]
                    public bool AppointmentSpecified{ get { return !string.IsNullOrWhiteSpace(Appointment); } }
                    /// <summary>
                    /// Наименование филиала организации
                    /// </summary>
                    [XmlElement("department")]
                    public string Department { get; set; }
                    /// <summary>
                    /// 
                    /// </summary>
                    [XmlIgnore]
                    public bool DepartmentSpecified{ get { return !string.IsNullOrWhiteSpace(Department); } }
                    /// <summary>
                    /// 
                    /// </summary>
                    [XmlElement("role")]
                    public DRole? Role { get; set; }
                    /// <summary>
                    /// 
                    /// </summary>
                    [XmlIgnore]
                    public bool RoleSpecified{ get { return Role != null; } }
                }
            
                /// <summary>
                /// 
                /// </summary>
                [Serializable]
                [XmlType(Namespace = NAMESPACE)]
                [GeneratedCode("System.Xml", "4.8.4084.0")]
                [DesignerCategory("code")]
                public class TRegistrar : TStructRegistrar
                {
                }
            
                /// <summary>
                /// 
                /// </summary>
                [Serializable]
                [XmlType(Namespace = NAMESPACE)]
                [GeneratedCode("System.Xml", "4.8.4084.0")]
                [DesignerCategory("code")]
                public class TInterdepPreviligedPerson : TBasicPerson
                {
                }
            
                /// <summary>
                /// 
                /// </summary>
                [Serializable]
                [XmlType(Namespace = NAMESPACE)]
                [GeneratedCode("System.Xml", "4.8.4084.0")]
                [DesignerCategory("code")]
                public class TEGRNRequestPreviligedPerson : TBasicPerson
                {
                }
            
                /// <summary>
                /// 
                /// </summary>
                [Serializable]
                [XmlType(Namespace = NAMESPACE)]
                [GeneratedCode("System.Xml", "4.8.4084.0")]
                [DesignerCategory("code")]
                public class TAppliedDocumentOwner : TBasicPerson
                {
                }
            
                /// <summary>
                /// 
                /// </summary>
                [Serializable]
                [XmlType(Namespace = NAMESPACE)]
                [GeneratedCode("System.Xml", "4.8.4084.0")]
                [DesignerCategory("code")]
                public class TEGRNRequestOwner : TBasicPerson
                {
                }
            
                /// <summary>
                /// 
                /// </summary>
                [Serializable]
                [XmlType(Namespace = NAMESPACE)]
                [GeneratedCode("System.Xml", "4.8.4084.0")]
                [DesignerCategory("code")]
                public class TEGRNRequestPerson : TBasicPerson
                {
                }
            
                /// <summary>
                /// 
                /// </summary>
                [Serializable]
                [XmlType(Namespace = NAMESPACE)]
                [GeneratedCode("System.Xml", "4.8.4084.0")]
                [DesignerCategory("code")]
                public class TPersonForm2 : TBasicPerson
                {
                }
            
                /// <summary>
                /// 
                /// </summary>
                [Serializable]
                [XmlType(Namespace = NAMESPACE)]
                [GeneratedCode("System.Xml", "4.8.4084.0")]
                [DesignerCategory("code")]
                [XmlInclude(typeof(TStrictPerson))]
                public class TPerson : TBasicPerson
                {
                }
            
                /// <summary>
                /// 
                /// </summary>
                [Serializable]
                [XmlType(Namespace = NAMESPACE)]
                [GeneratedCode("System.Xml", "4.8.4084.0")]
                [DesignerCategory("code")]
                public class TStrictPerson : TPerson
                {
                }
            
                /// <summary>
                /// 
                /// </summary>
                [Serializable]
                [XmlType(Namespace = NAMESPACE)]
                [GeneratedCode("System.Xml", "4.8.4084.0")]
                [DesignerCategory("code")]
                public class TPreviligedPersonForm2 : TBasicPerson
                {
                }
            
                /// <summary>
                /// 
                /// </summary>
                [Serializable]
                [XmlType(Namespace = NAMESPACE)]
                [GeneratedCode("System.Xml", "4.8.4084.0")]
                [DesignerCategory("code")]
                public class TPreviligedPerson : TBasicPerson
                {
                }
            
        /// <summary>
        /// 
        /// </summary>
        [Serializable]
        [XmlRoot(IsNullable = true, Namespace = NAMESPACE)]
        [XmlType(Namespace = NAMESPACE)]
        [GeneratedCode("System.Xml", "4.8.4084.0")]
        [DesignerCategory("code")]
        public class TOrganizationPreviousData
        {
            /// <summary>
            /// Наименование
            /// </summary>
            [XmlElement("name")]
            public List<string> Name { get; set; }
        }
        
        /// <summary>
        /// 
        /// </summary>
        [Serializable]
        [XmlRoot(IsNullable = true, Namespace = NAMESPACE)]
        [XmlType(Namespace = NAMESPACE)]
        [GeneratedCode("System.Xml", "4.8.4084.0")]
        [DesignerCategory("code")]
        public class TContractor
        {
            /// <summary>
            /// 
            /// </summary>
            [XmlElement("contractorType")]
            public DContractor_v026.DContractor ContractorType { get; set; }
            /// <summary>
            /// 
            /// </summary>
            [XmlElement("name")]
            public string Name { get; set; }
            /// <summary>
            /// 
            /// </summary>
            [XmlIgnore]
            public bool NameSpecified{ get { return !string.IsNullOrWhiteSpace(Name); } }
        }
        
        /// <summary>
        /// 
        /// </summary>
        [Serializable]
        [XmlRoot(IsNullable = true, Namespace = NAMESPACE)]
        [XmlType(Namespace = NAMESPACE)]
        [GeneratedCode("System.Xml", "4.8.4084.0")]
        [DesignerCategory("code")]
        public class TNotary : INotary
        {
            /// <summary>
            /// 
            /// </summary>
            [XmlElement("surname")]
            public string Surname { get; set; }
            /// <summary>
            /// 
            /// </summary>
            [XmlIgnore]
            public bool SurnameSpecified{ get { return !string.IsNullOrWhiteSpace(Surname); } }
            /// <summary>
            /// 
            /// </summary>
            [XmlElement("firstname")]
            public string Firstname { get; set; }
            /// <summary>
            /// 
            /// </summary>
            [XmlIgnore]
            public bool FirstnameSpecified{ get { return !string.IsNullOrWhiteSpace(Firstname); } }
            /// <summary>
            /// 
            /// </summary>
            [XmlElement("patronymic")]
            public string Patronymic { get; set; }
            /// <summary>
            /// 
            /// </summary>
            [XmlIgnore]
            public bool PatronymicSpecified{ get { return !string.IsNullOrWhiteSpace(Patronymic); } }
            /// <summary>
            /// 
            /// </summary>
            [XmlElement("inn")]
            public string INN { get; set; }
            /// <summary>
            /// 
            /// </summary>
            [XmlIgnore]
            public bool INNSpecified{ get { return !string.IsNullOrWhiteSpace(INN); } }
            /// <summary>
            /// 
            /// </summary>
            [XmlElement("incomingDate", DataType = "date")]
            public DateTime? IncomingDate { get; set; }
            /// <summary>
            /// 
            /// </summary>
            [XmlIgnore]
            public bool IncomingDateSpecified{ get { return IncomingDate != null; } }
        }
        
            /// <summary>
            /// 
            /// </summary>
            [Serializable]
            [XmlRoot(IsNullable = true, Namespace = NAMESPACE)]
            [XmlType(Namespace = NAMESPACE)]
            [GeneratedCode("System.Xml", "4.8.4084.0")]
            [DesignerCategory("code")]
            [XmlInclude(typeof(TInterdepRepresentativeSubject))]
            [XmlInclude(typeof(TStatementForm3RepresentativeSubject))]
            [XmlInclude(typeof(TOrgRepresentativeSubject))]
            [XmlInclude(typeof(TStatementSubjectReturnOfFunds))]
            [XmlInclude(typeof(TStatementSubjectForm2))]
            [XmlInclude(typeof(TEGRNRequestListCVDeclarant))]
            [XmlInclude(typeof(TEGRNRequestDeclarant))]
            [XmlInclude(typeof(TInterdepOnwerlessStatementOwner))]
            [XmlInclude(typeof(TInterdepOwnerlessStatementSubject))]
            [XmlInclude(typeof(TInterdepStatementSubject))]
            [XmlInclude(typeof(TStatementSubjectTechErr))]
            [XmlInclude(typeof(TStatementSubjectAppliedDocuments))]
            [XmlInclude(typeof(TStatementSubjectForm3))]
            [XmlInclude(typeof(TStatementSubject))]
            public class TBasicStatementSubject : IBasicStatementSubject
            {
                /// <summary>
                /// 
                /// </summary>
                [XmlElement("contractor", typeof(TContractor))]
                [XmlElement("country", typeof(TCountry))]
                [XmlElement("organization", typeof(TBasicOrganization))]
                [XmlElement("other", typeof(TBasicOtherSubject))]
                [XmlElement("person", typeof(TBasicPerson))]
                [XmlElement("previligedPerson", typeof(TBasicPerson))]
                [XmlElement("registrar", typeof(TRegistrar))]
                [XmlElement("rfSubject", typeof(TRFSubject))]
                [XmlChoiceIdentifier("SubjectType")]
                public object Subject { get; set; }

                /// <summary>
                /// 
                /// </summary>
                [XmlIgnore]
                public BasicStatementSubjectType SubjectType { get; set; }
                /// <summary>
                /// 
                /// </summary>
                [XmlElement("benefitCategory")]
                public DBenefitCategory_v026.DBenefitCategory? BenefitCategory { get; set; }
                /// <summary>
                /// 
                /// </summary>
                [XmlIgnore]
                public bool BenefitCategorySpecified{ get { return BenefitCategory != null; } }
                /// <summary>
                /// Вид заявителя
                /// </summary>
                [XmlElement("declarantKind")]
                public string DeclarantKind { get; set; }
                /// <summary>
                /// 
                /// </summary>
                [XmlIgnore]
                public bool DeclarantKindSpecified{ get { return !string.IsNullOrWhiteSpace(DeclarantKind); } }
                /// <summary>
                /// 
                /// </summary>
                [XmlElement("representative")]
                public TBasicRepresentative Representative { get; set; }
                /// <summary>
                /// 
                /// </summary>
                [XmlElement("notary")]
                public TNotary Notary { get; set; }
                /// <summary>
                /// 
                /// </summary>
                [XmlElement("representativeDocumentRef")]
                public List<TDocument_v026.TDocumentRefer> RepresentativeDocumentRef { get; set; }
                /// <summary>
                /// 
                /// </summary>
                [XmlAttribute("_id", DataType = "token")]
                public string Id { get; set; }
                /// <summary>
                /// 
                /// </summary>
                [XmlIgnore]
                public bool IdSpecified{ get { return !string.IsNullOrWhiteSpace(Id); } }
            }
            
                /// <summary>
                /// 
                /// </summary>
                [Serializable]
                [XmlType(Namespace = NAMESPACE)]
                [GeneratedCode("System.Xml", "4.8.4084.0")]
                [DesignerCategory("code")]
                [XmlInclude(typeof(TEGRNRequestRepresentative))]
                [XmlInclude(typeof(TInterdepRepresentative))]
                [XmlInclude(typeof(TStatementForm3Representative))]
                [XmlInclude(typeof(TOrganizationRepresentative))]
                [XmlInclude(typeof(TRepresentative))]
                public class TBasicRepresentative
                {
                    /// <summary>
                    /// 
                    /// </summary>
                    [XmlElement("subject")]
                    public TBasicStatementSubject Subject { get; set; }
                    /// <summary>
                    /// 
                    /// </summary>
                    [XmlElement("representativeDocumentRef")]
                    public TDocument_v026.TDocumentRefer RepresentativeDocumentRef { get; set; }
                }
            
                /// <summary>
                /// 
                /// </summary>
                [Serializable]
                [XmlType(Namespace = NAMESPACE)]
                [GeneratedCode("System.Xml", "4.8.4084.0")]
                [DesignerCategory("code")]
                public class TEGRNRequestRepresentative : TBasicRepresentative
                {
                }
            
                /// <summary>
                /// 
                /// </summary>
                [Serializable]
                [XmlType(Namespace = NAMESPACE)]
                [GeneratedCode("System.Xml", "4.8.4084.0")]
                [DesignerCategory("code")]
                public class TInterdepRepresentative : TBasicRepresentative
                {
                }
            
                /// <summary>
                /// 
                /// </summary>
                [Serializable]
                [XmlType(Namespace = NAMESPACE)]
                [GeneratedCode("System.Xml", "4.8.4084.0")]
                [DesignerCategory("code")]
                public class TStatementForm3Representative : TBasicRepresentative
                {
                }
            
                /// <summary>
                /// 
                /// </summary>
                [Serializable]
                [XmlType(Namespace = NAMESPACE)]
                [GeneratedCode("System.Xml", "4.8.4084.0")]
                [DesignerCategory("code")]
                public class TOrganizationRepresentative : TBasicRepresentative
                {
                }
            
                /// <summary>
                /// 
                /// </summary>
                [Serializable]
                [XmlType(Namespace = NAMESPACE)]
                [GeneratedCode("System.Xml", "4.8.4084.0")]
                [DesignerCategory("code")]
                public class TRepresentative : TBasicRepresentative
                {
                }
            
                /// <summary>
                /// 
                /// </summary>
                [Serializable]
                [XmlType(Namespace = NAMESPACE)]
                [GeneratedCode("System.Xml", "4.8.4084.0")]
                [DesignerCategory("code")]
                public class TInterdepRepresentativeSubject : TBasicStatementSubject
                {
                }
            
                /// <summary>
                /// 
                /// </summary>
                [Serializable]
                [XmlType(Namespace = NAMESPACE)]
                [GeneratedCode("System.Xml", "4.8.4084.0")]
                [DesignerCategory("code")]
                public class TStatementForm3RepresentativeSubject : TBasicStatementSubject
                {
                }
            
                /// <summary>
                /// 
                /// </summary>
                [Serializable]
                [XmlType(Namespace = NAMESPACE)]
                [GeneratedCode("System.Xml", "4.8.4084.0")]
                [DesignerCategory("code")]
                public class TOrgRepresentativeSubject : TBasicStatementSubject
                {
                }
            
                /// <summary>
                /// 
                /// </summary>
                [Serializable]
                [XmlType(Namespace = NAMESPACE)]
                [GeneratedCode("System.Xml", "4.8.4084.0")]
                [DesignerCategory("code")]
                public class TStatementSubjectReturnOfFunds : TBasicStatementSubject
                {
                }
            
                /// <summary>
                /// 
                /// </summary>
                [Serializable]
                [XmlType(Namespace = NAMESPACE)]
                [GeneratedCode("System.Xml", "4.8.4084.0")]
                [DesignerCategory("code")]
                public class TStatementSubjectForm2 : TBasicStatementSubject
                {
                }
            
                /// <summary>
                /// 
                /// </summary>
                [Serializable]
                [XmlType(Namespace = NAMESPACE)]
                [GeneratedCode("System.Xml", "4.8.4084.0")]
                [DesignerCategory("code")]
                public class TEGRNRequestListCVDeclarant : TBasicStatementSubject
                {
                }
            
                /// <summary>
                /// 
                /// </summary>
                [Serializable]
                [XmlType(Namespace = NAMESPACE)]
                [GeneratedCode("System.Xml", "4.8.4084.0")]
                [DesignerCategory("code")]
                public class TEGRNRequestDeclarant : TBasicStatementSubject, IEGRNRequestDeclarant
                {
                }
            
                /// <summary>
                /// 
                /// </summary>
                [Serializable]
                [XmlType(Namespace = NAMESPACE)]
                [GeneratedCode("System.Xml", "4.8.4084.0")]
                [DesignerCategory("code")]
                public class TInterdepOnwerlessStatementOwner : TBasicStatementSubject
                {
                }
            
                /// <summary>
                /// 
                /// </summary>
                [Serializable]
                [XmlType(Namespace = NAMESPACE)]
                [GeneratedCode("System.Xml", "4.8.4084.0")]
                [DesignerCategory("code")]
                public class TInterdepOwnerlessStatementSubject : TBasicStatementSubject
                {
                }
            
                /// <summary>
                /// 
                /// </summary>
                [Serializable]
                [XmlType(Namespace = NAMESPACE)]
                [GeneratedCode("System.Xml", "4.8.4084.0")]
                [DesignerCategory("code")]
                public class TInterdepStatementSubject : TBasicStatementSubject
                {
                }
            
                /// <summary>
                /// 
                /// </summary>
                [Serializable]
                [XmlType(Namespace = NAMESPACE)]
                [GeneratedCode("System.Xml", "4.8.4084.0")]
                [DesignerCategory("code")]
                public class TStatementSubjectTechErr : TBasicStatementSubject
                {
                }
            
                /// <summary>
                /// 
                /// </summary>
                [Serializable]
                [XmlType(Namespace = NAMESPACE)]
                [GeneratedCode("System.Xml", "4.8.4084.0")]
                [DesignerCategory("code")]
                public class TStatementSubjectAppliedDocuments : TBasicStatementSubject
                {
                }
            
                /// <summary>
                /// 
                /// </summary>
                [Serializable]
                [XmlType(Namespace = NAMESPACE)]
                [GeneratedCode("System.Xml", "4.8.4084.0")]
                [DesignerCategory("code")]
                public class TStatementSubjectForm3 : TBasicStatementSubject
                {
                }
            
                /// <summary>
                /// 
                /// </summary>
                [Serializable]
                [XmlType(Namespace = NAMESPACE)]
                [GeneratedCode("System.Xml", "4.8.4084.0")]
                [DesignerCategory("code")]
                public class TStatementSubject : TBasicStatementSubject
                {
                }
            
            /// <summary>
            /// 
            /// </summary>
            [Serializable]
            [XmlType(Namespace = NAMESPACE, IncludeInSchema = false)]
            [GeneratedCode("System.Xml", "4.8.4084.0")]
            public enum BasicStatementSubjectType
            {
                /// <summary>
                /// 
                /// </summary>
                [XmlEnum("contractor")]
                Contractor,
                /// <summary>
                /// 
                /// </summary>
                [XmlEnum("country")]
                Country,
                /// <summary>
                /// 
                /// </summary>
                [XmlEnum("organization")]
                Organization,
                /// <summary>
                /// 
                /// </summary>
                [XmlEnum("other")]
                Other,
                /// <summary>
                /// 
                /// </summary>
                [XmlEnum("person")]
                Person,
                /// <summary>
                /// 
                /// </summary>
                [XmlEnum("previligedPerson")]
                PreviligedPerson,
                /// <summary>
                /// 
                /// </summary>
                [XmlEnum("registrar")]
                Registrar,
                /// <summary>
                /// 
                /// </summary>
                [XmlEnum("rfSubject")]
                RfSubject,
            }
            
            /// <summary>
            /// Должность регистратора
            /// </summary>
            [Serializable]
            [XmlType(Namespace = NAMESPACE)]
            [GeneratedCode("System.Xml", "4.8.4084.0")]
            public enum DRole
            {
                /// <summary>
                /// Государственный регистратор прав
                /// </summary>
                [XmlEnum("01")]
                CODE_01,
                /// <summary>
                /// Специалист
                /// </summary>
                [XmlEnum("02")]
                CODE_02,
                /// <summary>
                /// Государственный регистратор прав специального отдела
                /// </summary>
                [XmlEnum("03")]
                CODE_03,
            }
            
            /// <summary>
            /// Ссылка на субъект
            /// </summary>
            [Serializable]
            [XmlRoot(IsNullable = true, Namespace = NAMESPACE)]
            [XmlType(Namespace = NAMESPACE)]
            [GeneratedCode("System.Xml", "4.8.4084.0")]
            [DesignerCategory("code")]
            public class TSubjectRefer
            {
                /// <summary>
                /// 
                /// </summary>
                [XmlAttribute("subjectID")]
                public string SubjectID { get; set; }
            }
        
    }
}
