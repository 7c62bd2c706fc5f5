using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.ComponentModel;
using System.CodeDom.Compiler;

namespace Allabex.SMEV.XML.Data.XML.Smev3.ROSTELEKOM.ExtractPropertyRegister
{
    public class ExtractPropertyRegister_v1_0_2
    {
        public const string NAMESPACE = "urn://rostelekom.ru/ExtractPropertyRegister/1.0.2";

        public static readonly string XSD = AssemblyResources.GetResourceUri("Resources/XSD/Smev3/ROSTELEKOM/ExtractPropertyRegister/v1_0_2/ExtractPropertyRegister.xsd");

        [Serializable]
        [GeneratedCode("System.Xml", "4.8.4084.0")]
        [DesignerCategory("code")]
        [XmlType(Namespace = "urn://rostelekom.ru/ExtractPropertyRegister/1.0.2")]
        [XmlRoot("request", Namespace = "urn://rostelekom.ru/ExtractPropertyRegister/1.0.2", IsNullable = false)]
        public class requestType
        {
            [XmlElement("Service")]
            public FormStepServiceType? Service { get; set; }

            [XmlElement("VariantChoice")]
            public VariantChoiceType? VariantChoice { get; set; }

            [XmlElement("DelegateInfo")]
            public sbyte DelegateInfo { get; set; }

            [XmlElement("BusinessmanData", typeof(BusinessmanDataType))]
            [XmlElement("LegalData", typeof(LegalDataType))]
            [XmlElement("RecipientPersonalData", typeof(RecipientPersonalDataType))]
            public object? Item { get; set; }
            [XmlElement("DelegateBusinessmanData", typeof(DelegateBusinessmanDataType))]
            [XmlElement("DelegateLegalData", typeof(DelegateLegalDataType))]
            [XmlElement("DelegatePersonalData", typeof(DelegatePersonalDataType))]
            public object? Item1 { get; set; }

            [XmlElement("CompetentOrganization")]
            public CompetentOrganizationType? CompetentOrganization { get; set; }

            [XmlElement("ObjectRealEstate")]
            public ObjectRealEstateType? ObjectRealEstate { get; set; }

            [XmlElement("ObjectEarth")]
            public ObjectEarthType? ObjectEarth { get; set; }

            [XmlElement("WaterVehicle")]
            public WaterVehicleType? WaterVehicle { get; set; }

            [XmlElement("AirVehicle")]
            public AirVehicleType? AirVehicle { get; set; }

            [XmlElement("InformationStocks")]
            public InformationStocksType? InformationStocks { get; set; }

            [XmlElement("InformationDeposits")]
            public InformationDepositsType? InformationDeposits { get; set; }

            [XmlElement("GroundVehicle")]
            public GroundVehicleType? GroundVehicle { get; set; }

            [XmlElement("ObjectOtherMovableProperty")]
            public ObjectOtherMovablePropertyType? ObjectOtherMovableProperty { get; set; }

            [XmlElement("MunicipalUnitaryEnterprise")]
            public MunicipalUnitaryEnterpriseType? MunicipalUnitaryEnterprise { get; set; }

            [XmlElement("MethodGettingResults")]
            public MethodGettingResultsType? MethodGettingResults { get; set; }

            [XmlElement("AdditionalInformation")]
            public AdditionalInformationType? AdditionalInformation { get; set; }

            [XmlElement("Documents")]
            public DocumentsType? Documents { get; set; }

            [XmlAttribute("oktmo")]
            public string? Oktmo { get; set; }
        }
        /*БЛОК ОБЩИХ ДАННЫХ*/
        [Serializable]
        [GeneratedCode("System.Xml", "4.8.4084.0")]
        [DesignerCategory("code")]
        [XmlType(Namespace = "urn://rostelekom.ru/ExtractPropertyRegister/1.0.2")]
        public class FormStepServiceType
        {
            [XmlElement("currentDate")]
            public string? CurrentDate { get; set; }

            [XmlElement("userType")]
            public userTypeType UserType { get; set; }

            [XmlElement("orderId")]
            public long OrderId { get; set; }

            [XmlElement("orderStatusCode")]
            public string? OrderStatusCode { get; set; }

            [XmlElement("orgBrief")]
            public bool OrgBrief { get; set; }

            [XmlElement("TargetId")]
            public string? TargetId { get; set; }

            [XmlElement("TargetName")]
            public string? TargetName { get; set; }

            [XmlElement("DepartmentId")]
            public string? DepartmentId { get; set; }

            [XmlElement("DepartmentName")]
            public string? DepartmentName { get; set; }

            [XmlElement("okato")]
            public string? Okato { get; set; }
        }
        [Serializable]
        [GeneratedCode("System.Xml", "4.8.4084.0")]
        [DesignerCategory("code")]
        [XmlType(Namespace = "urn://rostelekom.ru/ExtractPropertyRegister/1.0.2")]
        public class DocInfoType
        {
            [XmlElement("CodeDocument")]
            public string? CodeDocument { get; set; }

            [XmlElement("Name")]
            public string? Name { get; set; }

            [XmlElement("URL")]
            public string? URL { get; set; }

            [XmlElement("type")]
            public string? MimeType { get; set; }
        }
        [Serializable]
        [GeneratedCode("System.Xml", "4.8.4084.0")]
        [DesignerCategory("code")]
        [XmlType(Namespace = "urn://rostelekom.ru/ExtractPropertyRegister/1.0.2")]
        public class DocumentsType
        {
            [XmlElement("DelegateLegalDocFile")]
            public List<DocInfoType>? DelegateLegalDocFile { get; set; }

            [XmlElement("DelegateLegalDocSigFile")]
            public List<DocInfoType>? DelegateLegalDocSigFile { get; set; }

            [XmlElement("DelegateDocFile")]
            public List<DocInfoType>? DelegateDocFile { get; set; }

            [XmlElement("DelegateDocSigFile")]
            public List<DocInfoType>? DelegateDocSigFile { get; set; }

            [XmlElement("AdditionalDocument")]
            public List<DocInfoType>? AdditionalDocument { get; set; }
        }
        [Serializable]
        [GeneratedCode("System.Xml", "4.8.4084.0")]
        [DesignerCategory("code")]
        [XmlType(Namespace = "urn://rostelekom.ru/ExtractPropertyRegister/1.0.2")]
        public class MethodGettingResultsType
        {
            [XmlElement("IsPaperDocumentRequired")]
            public bool IsPaperDocumentRequired { get; set; }
            [XmlElement("FieldRadio")]
            public sbyte FieldRadio { get; set; }
        }
        /*РАСШИРЕНИЯ*/
        /*Предприятие, основанное на праве хозяйственного ведения (муниципальное унитарное предприятие)*/
        [Serializable]
        [GeneratedCode("System.Xml", "4.8.4084.0")]
        [DesignerCategory("code")]
        [XmlType(Namespace = "urn://rostelekom.ru/ExtractPropertyRegister/1.0.2")]
        public class MunicipalUnitaryEnterpriseBlockType
        {
            [XmlElement("Name")]
            public string? Name { get; set; }
            [XmlElement("INN")]
            public string? INN { get; set; }
        }
        [Serializable]
        [GeneratedCode("System.Xml", "4.8.4084.0")]
        [DesignerCategory("code")]
        [XmlType(Namespace = "urn://rostelekom.ru/ExtractPropertyRegister/1.0.2")]
        public class ObjectOtherMovablePropertyBlockType
        {
            [XmlElement("Name")]
            public string? Name { get; set; }
            [XmlElement("ReestrNumber")]
            public string? ReestrNumber { get; set; }
            [XmlElement("OtherSpecifications")]
            public string? OtherSpecifications { get; set; }
        }
        [Serializable]
        [GeneratedCode("System.Xml", "4.8.4084.0")]
        [DesignerCategory("code")]
        [XmlType(Namespace = "urn://rostelekom.ru/ExtractPropertyRegister/1.0.2")]
        public class GroundVehicleBlockType
        {
            [XmlElement("Name")]
            public string? Name { get; set; }
            [XmlElement("Brand")]
            public string? Brand { get; set; }
            [XmlElement("StateRegistrationNumber")]
            public string? StateRegistrationNumber { get; set; }
            [XmlElement("ReestrNumber")]
            public string? ReestrNumber { get; set; }
            [XmlElement("PassportNumber")]
            public string? PassportNumber { get; set; }
            [XmlElement("OtherSpecifications")]
            public string? OtherSpecifications { get; set; }
        }
        [Serializable]
        [GeneratedCode("System.Xml", "4.8.4084.0")]
        [DesignerCategory("code")]
        [XmlType(Namespace = "urn://rostelekom.ru/ExtractPropertyRegister/1.0.2")]
        public class InformationDepositsBlockType
        {
            [XmlElement("Name")]
            public string? Name { get; set; }
            [XmlElement("INN")]
            public string? INN { get; set; }
        }
        [Serializable]
        [GeneratedCode("System.Xml", "4.8.4084.0")]
        [DesignerCategory("code")]
        [XmlType(Namespace = "urn://rostelekom.ru/ExtractPropertyRegister/1.0.2")]
        public class InformationStocksBlockType
        {
            [XmlElement("Name")]
            public string? Name { get; set; }
            [XmlElement("INN")]
            public string? INN { get; set; }
        }
        [Serializable]
        [GeneratedCode("System.Xml", "4.8.4084.0")]
        [DesignerCategory("code")]
        [XmlType(Namespace = "urn://rostelekom.ru/ExtractPropertyRegister/1.0.2")]
        public class AirVehicleBlockType
        {
            [XmlElement("Name")]
            public string? Name { get; set; }
            [XmlElement("Brand")]
            public string? Brand { get; set; }
            [XmlElement("IdentificationNumber")]
            public string? IdentificationNumber { get; set; }
            [XmlElement("ReestrNumber")]
            public string? ReestrNumber { get; set; }
            [XmlElement("PassportNumber")]
            public string? PassportNumber { get; set; }
            [XmlElement("OtherSpecifications")]
            public string? OtherSpecifications { get; set; }
        }
        [Serializable]
        [GeneratedCode("System.Xml", "4.8.4084.0")]
        [DesignerCategory("code")]
        [XmlType(Namespace = "urn://rostelekom.ru/ExtractPropertyRegister/1.0.2")]
        public class WaterVehicleBlockType
        {
            [XmlElement("Name")]
            public string? Name { get; set; }
            [XmlElement("Brand")]
            public string? Brand { get; set; }
            [XmlElement("IdentificationNumber")]
            public string? IdentificationNumber { get; set; }
            [XmlElement("ReestrNumber")]
            public string? ReestrNumber { get; set; }
            [XmlElement("PassportNumber")]
            public string? PassportNumber { get; set; }
            [XmlElement("OtherSpecifications")]
            public string? OtherSpecifications { get; set; }
        }
        [Serializable]
        [GeneratedCode("System.Xml", "4.8.4084.0")]
        [DesignerCategory("code")]
        [XmlType(Namespace = "urn://rostelekom.ru/ExtractPropertyRegister/1.0.2")]
        public class ObjectEarthBlockType
        {
            [XmlElement("IsAddress")]
            public bool IsAddress { get; set; }
            [XmlElement("FIASAddressLocations.fias_full_code")]
            public string? FIASAddressLocationsFiasFullCode { get; set; }
            [XmlElement("FIASAddressLocations")]
            public string? FIASAddressLocations { get; set; }
            [XmlElement("AddressLocations")]
            public string? AddressLocations { get; set; }
            [XmlElement("ObjectCadastralNumber")]
            public string? ObjectCadastralNumber { get; set; }
            [XmlElement("IsConditionalNumber")]
            public bool IsConditionalNumber { get; set; }
            [XmlElement("ReestrNumber")]
            public string? ReestrNumber { get; set; }
            [XmlElement("PermissionKind")]
            public string? PermissionKind { get; set; }
            [XmlElement("GroundCategory")]
            public string? GroundCategory { get; set; }
            [XmlElement("OtherSpecifications")]
            public string? OtherSpecifications { get; set; }
        }
        [Serializable]
        [GeneratedCode("System.Xml", "4.8.4084.0")]
        [DesignerCategory("code")]
        [XmlType(Namespace = "urn://rostelekom.ru/ExtractPropertyRegister/1.0.2")]
        public class ObjectRealEstateBlockType
        {
            [XmlElement("IsAddress")]
            public bool IsAddress { get; set; }
            [XmlElement("FIASAddressLocations.fias_full_code")]
            public string? FIASAddressLocationsFiasFullCode { get; set; }
            [XmlElement("FIASAddressLocations")]
            public string? FIASAddressLocations { get; set; }
            [XmlElement("AddressLocations")]
            public string? AddressLocations { get; set; }
            [XmlElement("ObjectCadastralNumber")]
            public string? ObjectCadastralNumber { get; set; }
            [XmlElement("IsConditionalNumber")]
            public bool IsConditionalNumber { get; set; }
            [XmlElement("ReestrNumber")]
            public string? ReestrNumber { get; set; }
            [XmlElement("Name")]
            public string? Name { get; set; }
            [XmlElement("Square")]
            public string? Square { get; set; }
            [XmlElement("OtherSpecifications")]
            public string? OtherSpecifications { get; set; }
        }
        [Serializable]
        [GeneratedCode("System.Xml", "4.8.4084.0")]
        [DesignerCategory("code")]
        [XmlType(Namespace = "urn://rostelekom.ru/ExtractPropertyRegister/1.0.2")]
        public class CompetentOrganizationType
        {
            [XmlElement("OrganizationID")]
            public string? OrganizationID { get; set; }
            [XmlElement("Name")]
            public string? Name { get; set; }
        }
        /*РАСШИРЕНИЯ: Данные заявителя ФЛ: Представитель ФЛ*/
        [Serializable]
        [GeneratedCode("System.Xml", "4.8.4084.0")]
        [DesignerCategory("code")]
        [XmlType(Namespace = "urn://rostelekom.ru/ExtractPropertyRegister/1.0.2")]
        public class DelegatePersonalDataType
        {
            [XmlElement("fullfio")]
            public string? FullFio { get; set; }

            [XmlElement("lastname")]
            public string? LastName { get; set; }

            [XmlElement("firstname")]
            public string? FirstName { get; set; }

            [XmlElement("middlename")]
            public string? MiddleName { get; set; }

            [XmlElement("snils")]
            public string? Snils { get; set; }

            [XmlElement("gender")]
            public sbyte Gender { get; set; }

            [XmlElement("dateBirth")]
            public string? DateBirth { get; set; }

            [XmlElement("citizenship")]
            public string? Citizenship { get; set; }

            [XmlElement("regAddress")]
            public string? RegAddress { get; set; }

            [XmlElement("factAddress")]
            public string? FactAddress { get; set; }

            [XmlElement("DocumentPersonal")]
            public DocumentPersonalType? DocumentPersonal { get; set; }
        }

        [Serializable]
        [GeneratedCode("System.Xml", "4.8.4084.0")]
        [DesignerCategory("code")]
        [XmlType(Namespace = "urn://rostelekom.ru/ExtractPropertyRegister/1.0.2")]
        public class DocumentPersonalType
        {
            [XmlElement("typeDoc")]
            public string? TypeDoc { get; set; }

            [XmlElement("nameDoc")]
            public string? NameDoc { get; set; }

            [XmlElement("docseries")]
            public string? DocSeries { get; set; }

            [XmlElement("docnumber")]
            public string? DocNumber { get; set; }

            [XmlElement("issuedate")]
            public string? IssueDate { get; set; }

            [XmlElement("issueorg")]
            public string? IssueOrg { get; set; }

            [XmlElement("validate")]
            public string? Validate { get; set; }

            [XmlElement("issueidPassportRF")]
            public string? IssueIdPassportRF { get; set; }
        }

        [Serializable]
        [GeneratedCode("System.Xml", "4.8.4084.0")]
        [DesignerCategory("code")]
        [XmlType(Namespace = "urn://rostelekom.ru/ExtractPropertyRegister/1.0.2")]
        public class DelegateBusinessmanDataType
        {
            [XmlElement("orgFullname")]
            public string? OrgFullname { get; set; }

            [XmlElement("orgShortname")]
            public string? OrgShortname { get; set; }

            [XmlElement("orgOgrn")]
            public string? OrgOgrn { get; set; }

            [XmlElement("orgInn")]
            public string? OrgInn { get; set; }

            [XmlElement("snils")]
            public string? Snils { get; set; }

            [XmlElement("orgLegalform")]
            public string? OrgLegalForm { get; set; }

            [XmlElement("orgLegalform.text_value")]
            public string? OrgLegalFormTextValue { get; set; }

            [XmlElement("PostAddress")]
            public string? PostAddress { get; set; }

            [XmlElement("citizenship")]
            public string? Citizenship { get; set; }

            [XmlElement("DocumentPersonal")]
            public DocumentPersonalType? DocumentPersonal { get; set; }
        }

        [Serializable]
        [GeneratedCode("System.Xml", "4.8.4084.0")]
        [DesignerCategory("code")]
        [XmlType(Namespace = "urn://rostelekom.ru/ExtractPropertyRegister/1.0.2")]
        public class DelegateLegalDataType
        {
            [XmlElement("orgFullname")]
            public string? OrgFullname { get; set; }

            [XmlElement("orgShortname")]
            public string? OrgShortname { get; set; }

            [XmlElement("orgOgrn")]
            public string? OrgOgrn { get; set; }

            [XmlElement("orgInn")]
            public string? OrgInn { get; set; }

            [XmlElement("orgKpp")]
            public string? OrgKpp { get; set; }

            [XmlElement("orgLegalform")]
            public string? OrgLegalForm { get; set; }

            [XmlElement("orgLegalform.text_value")]
            public string? OrgLegalFormTextValue { get; set; }

            [XmlElement("RegAddress")]
            public string? RegAddress { get; set; }

            [XmlElement("PostAddress")]
            public string? PostAddress { get; set; }
        }

        [Serializable]
        [GeneratedCode("System.Xml", "4.8.4084.0")]
        [DesignerCategory("code")]
        [XmlType(Namespace = "urn://rostelekom.ru/ExtractPropertyRegister/1.0.2")]
        public class RecipientPersonalDataType
        {
            [XmlElement("fullfio")]
            public string? FullFio { get; set; }

            [XmlElement("lastname")]
            public string? LastName { get; set; }

            [XmlElement("firstname")]
            public string? FirstName { get; set; }

            [XmlElement("middlename")]
            public string? MiddleName { get; set; }

            [XmlElement("snils")]
            public string? Snils { get; set; }

            [XmlElement("gender")]
            public sbyte Gender { get; set; }

            [XmlElement("dateBirth")]
            public string? DateBirth { get; set; }

            [XmlElement("citizenship")]
            public string? Citizenship { get; set; }

            [XmlElement("Phone")]
            public string? Phone { get; set; }

            [XmlElement("Email")]
            public string? Email { get; set; }

            [XmlElement("regAddress")]
            public string? RegAddress { get; set; }

            [XmlElement("factAddress")]
            public string? FactAddress { get; set; }

            [XmlElement("DocumentPersonal")]
            public DocumentPersonalType? DocumentPersonal { get; set; }
        }

        [Serializable]
        [GeneratedCode("System.Xml", "4.8.4084.0")]
        [DesignerCategory("code")]
        [XmlType(Namespace = "urn://rostelekom.ru/ExtractPropertyRegister/1.0.2")]
        public class BusinessmanDataType
        {
            [XmlElement("orgFullname")]
            public string? OrgFullname { get; set; }

            [XmlElement("orgShortname")]
            public string? OrgShortname { get; set; }

            [XmlElement("orgOgrn")]
            public string? OrgOgrn { get; set; }

            [XmlElement("orgInn")]
            public string? OrgInn { get; set; }

            [XmlElement("snils")]
            public string? Snils { get; set; }

            [XmlElement("orgLegalform")]
            public string? OrgLegalForm { get; set; }

            [XmlElement("orgLegalform.text_value")]
            public string? OrgLegalFormTextValue { get; set; }

            [XmlElement("orgPhone")]
            public string? OrgPhone { get; set; }

            [XmlElement("orgEmail")]
            public string? OrgEmail { get; set; }

            [XmlElement("PostAddress")]
            public string? PostAddress { get; set; }

            [XmlElement("DocumentPersonal")]
            public DocumentPersonalType? DocumentPersonal { get; set; }
        }

        [Serializable]
        [GeneratedCode("System.Xml", "4.8.4084.0")]
        [DesignerCategory("code")]
        [XmlType(Namespace = "urn://rostelekom.ru/ExtractPropertyRegister/1.0.2")]
        public class RepresentativeInfoType
        {
            [XmlElement("category")]
            public sbyte Category { get; set; }

            [XmlElement("fullfio")]
            public string? FullFio { get; set; }

            [XmlElement("lastname")]
            public string? LastName { get; set; }

            [XmlElement("firstname")]
            public string? FirstName { get; set; }

            [XmlElement("middlename")]
            public string? MiddleName { get; set; }

            [XmlElement("snils")]
            public string? Snils { get; set; }

            [XmlElement("citizenship")]
            public string? Citizenship { get; set; }

            [XmlElement("Phone")]
            public string? Phone { get; set; }

            [XmlElement("Email")]
            public string? Email { get; set; }

            [XmlElement("DocumentPersonal")]
            public DocumentPersonalType? DocumentPersonal { get; set; }
        }

        [Serializable]
        [GeneratedCode("System.Xml", "4.8.4084.0")]
        [DesignerCategory("code")]
        [XmlType(Namespace = "urn://rostelekom.ru/ExtractPropertyRegister/1.0.2")]
        public class LegalDataType
        {
            [XmlElement("orgFullname")]
            public string? OrgFullname { get; set; }

            [XmlElement("orgShortname")]
            public string? OrgShortname { get; set; }

            [XmlElement("orgOgrn")]
            public string? OrgOgrn { get; set; }

            [XmlElement("orgInn")]
            public string? OrgInn { get; set; }

            [XmlElement("orgKpp")]
            public string? OrgKpp { get; set; }

            [XmlElement("orgLegalform")]
            public string? OrgLegalForm { get; set; }

            [XmlElement("orgLegalform.text_value")]
            public string? OrgLegalFormTextValue { get; set; }

            [XmlElement("orgPhone")]
            public string? OrgPhone { get; set; }

            [XmlElement("orgEmail")]
            public string? OrgEmail { get; set; }

            [XmlElement("RegAddress")]
            public string? RegAddress { get; set; }

            [XmlElement("PostAddress")]
            public string? PostAddress { get; set; }

            [XmlElement("RepresentativeInfo")]
            public RepresentativeInfoType? RepresentativeInfo { get; set; }
        }

        [Serializable]
        [GeneratedCode("System.Xml", "4.8.4084.0")]
        [DesignerCategory("code")]
        [XmlType(Namespace = "urn://rostelekom.ru/ExtractPropertyRegister/1.0.2")]
        public class VariantChoiceType
        {
            [XmlElement("KP_OA_03")]
            public sbyte KpOa03 { get; set; }

            [XmlElement("KP_OA_04")]
            public sbyte KpOa04 { get; set; }

            [XmlElement("KP_OA_05")]
            public sbyte KpOa05 { get; set; }

            [XmlElement("KP_OA_06")]
            public sbyte KpOa06 { get; set; }
        }

        [Serializable]
        [GeneratedCode("System.Xml", "4.8.4084.0")]
        [DesignerCategory("code")]
        [XmlType(Namespace = "urn://rostelekom.ru/ExtractPropertyRegister/1.0.2")]
        [XmlRoot(Namespace = "urn://rostelekom.ru/ExtractPropertyRegister/1.0.2", IsNullable = true)]
        public class ObjectRealEstateType
        {
            [XmlElement("ObjectRealEstateBlock")]
            public List<ObjectRealEstateBlockType>? ObjectRealEstateBlock { get; set; }
        }

        [Serializable]
        [GeneratedCode("System.Xml", "4.8.4084.0")]
        [DesignerCategory("code")]
        [XmlType(Namespace = "urn://rostelekom.ru/ExtractPropertyRegister/1.0.2")]
        [XmlRoot(Namespace = "urn://rostelekom.ru/ExtractPropertyRegister/1.0.2", IsNullable = true)]
        public class ObjectEarthType
        {
            [XmlElement("ObjectEarthBlock")]
            public List<ObjectEarthBlockType>? ObjectEarthBlock { get; set; }
        }

        [Serializable]
        [GeneratedCode("System.Xml", "4.8.4084.0")]
        [DesignerCategory("code")]
        [XmlType(Namespace = "urn://rostelekom.ru/ExtractPropertyRegister/1.0.2")]
        [XmlRoot(Namespace = "urn://rostelekom.ru/ExtractPropertyRegister/1.0.2", IsNullable = true)]
        public class WaterVehicleType
        {
            [XmlElement("WaterVehicleBlock")]
            public List<WaterVehicleBlockType>? WaterVehicleBlock { get; set; }
        }

        [Serializable]
        [GeneratedCode("System.Xml", "4.8.4084.0")]
        [DesignerCategory("code")]
        [XmlType(Namespace = "urn://rostelekom.ru/ExtractPropertyRegister/1.0.2")]
        [XmlRoot(Namespace = "urn://rostelekom.ru/ExtractPropertyRegister/1.0.2", IsNullable = true)]
        public class AirVehicleType
        {
            [XmlElement("AirVehicleBlock")]
            public List<AirVehicleBlockType>? AirVehicleBlock { get; set; }
        }

        [Serializable]
        [GeneratedCode("System.Xml", "4.8.4084.0")]
        [DesignerCategory("code")]
        [XmlType(Namespace = "urn://rostelekom.ru/ExtractPropertyRegister/1.0.2")]
        [XmlRoot(Namespace = "urn://rostelekom.ru/ExtractPropertyRegister/1.0.2", IsNullable = true)]
        public class InformationStocksType
        {
            [XmlElement("InformationStocksBlock")]
            public List<InformationStocksBlockType>? InformationStocksBlock { get; set; }
        }

        [Serializable]
        [GeneratedCode("System.Xml", "4.8.4084.0")]
        [DesignerCategory("code")]
        [XmlType(Namespace = "urn://rostelekom.ru/ExtractPropertyRegister/1.0.2")]
        [XmlRoot(Namespace = "urn://rostelekom.ru/ExtractPropertyRegister/1.0.2", IsNullable = true)]
        public class InformationDepositsType
        {
            [XmlElement("InformationDepositsBlock")]
            public List<InformationDepositsBlockType>? InformationDepositsBlock { get; set; }
        }

        [Serializable]
        [GeneratedCode("System.Xml", "4.8.4084.0")]
        [DesignerCategory("code")]
        [XmlType(Namespace = "urn://rostelekom.ru/ExtractPropertyRegister/1.0.2")]
        [XmlRoot(Namespace = "urn://rostelekom.ru/ExtractPropertyRegister/1.0.2", IsNullable = true)]
        public class GroundVehicleType
        {
            [XmlElement("GroundVehicleBlock")]
            public List<GroundVehicleBlockType>? GroundVehicleBlock { get; set; }
        }

        [Serializable]
        [GeneratedCode("System.Xml", "4.8.4084.0")]
        [DesignerCategory("code")]
        [XmlType(Namespace = "urn://rostelekom.ru/ExtractPropertyRegister/1.0.2")]
        [XmlRoot(Namespace = "urn://rostelekom.ru/ExtractPropertyRegister/1.0.2", IsNullable = true)]
        public class ObjectOtherMovablePropertyType
        {
            [XmlElement("ObjectOtherMovablePropertyBlock")]
            public List<ObjectOtherMovablePropertyBlockType>? ObjectOtherMovablePropertyBlock { get; set; }
        }

        [Serializable]
        [GeneratedCode("System.Xml", "4.8.4084.0")]
        [DesignerCategory("code")]
        [XmlType(Namespace = "urn://rostelekom.ru/ExtractPropertyRegister/1.0.2")]
        [XmlRoot(Namespace = "urn://rostelekom.ru/ExtractPropertyRegister/1.0.2", IsNullable = true)]
        public class MunicipalUnitaryEnterpriseType
        {
            [XmlElement("MunicipalUnitaryEnterpriseBlock")]
            public List<MunicipalUnitaryEnterpriseBlockType>? MunicipalUnitaryEnterpriseBlock { get; set; }
        }

        [Serializable]
        [GeneratedCode("System.Xml", "4.8.4084.0")]
        [DesignerCategory("code")]
        [XmlType(Namespace = "urn://rostelekom.ru/ExtractPropertyRegister/1.0.2")]
        [XmlRoot(Namespace = "urn://rostelekom.ru/ExtractPropertyRegister/1.0.2", IsNullable = true)]
        public class AdditionalInformationType
        {
            [XmlElement("Information")]
            public List<string>? Information { get; set; }
        }
        [Serializable]
        [GeneratedCode("System.Xml", "4.8.4084.0")]
        [DesignerCategory("code")]
        [XmlType(Namespace = "urn://rostelekom.ru/ExtractPropertyRegister/1.0.2")]
        [XmlRoot("FormResponse", Namespace = "urn://rostelekom.ru/ExtractPropertyRegister/1.0.2", IsNullable = false)]
        public class FormResponseType : Allabex.SMEV.XML.XML.Xml
        {
            [XmlElement("changeOrderInfo")]
            public changeOrderInfoType? ChangeOrderInfo { get; set; }
        }

        [Serializable]
        [GeneratedCode("System.Xml", "4.8.4084.0")]
        [DesignerCategory("code")]
        [XmlType(Namespace = "urn://rostelekom.ru/ExtractPropertyRegister/1.0.2")]
        public class changeOrderInfoType
        {
            [XmlElement("orderId")]
            public orderIdType? OrderId { get; set; }

            [XmlElement("statusCode")]
            public statusCodeType? StatusCode { get; set; }

            [XmlElement("comment")]
            public string? Comment { get; set; }

            [XmlElement("cancelAllowed")]
            public bool CancelAllowed { get; set; }

            [XmlElement("sendMessageAllowed")]
            public bool SendMessageAllowed { get; set; }
        }

        [Serializable]
        [GeneratedCode("System.Xml", "4.8.4084.0")]
        [DesignerCategory("code")]
        [XmlType(Namespace = "urn://rostelekom.ru/ExtractPropertyRegister/1.0.2")]
        public class orderIdType
        {
            [XmlElement("pguId")]
            public long PguId { get; set; }
        }

        [Serializable]
        [GeneratedCode("System.Xml", "4.8.4084.0")]
        [DesignerCategory("code")]
        [XmlType(Namespace = "urn://rostelekom.ru/ExtractPropertyRegister/1.0.2")]
        public class statusCodeType
        {
            [XmlElement("orgCode")]
            [XmlElement("techCode")]
            [XmlChoiceIdentifier(nameof(CodeType))]
            public string? Code { get; set; }
            [XmlIgnore]
            public StatusCodeChoiceType CodeType { get; set; }
        }

        [Serializable]
        [GeneratedCode("System.Xml", "4.8.4084.0")]
        [XmlType(Namespace = "urn://rostelekom.ru/ExtractPropertyRegister/1.0.2", IncludeInSchema = false)]
        public enum StatusCodeChoiceType
        {
            [XmlEnum("orgCode")]
            OrgCode,

            [XmlEnum("techCode")]
            TechCode,
        }

        [Serializable]
        [GeneratedCode("System.Xml", "4.8.4084.0")]
        [XmlType(Namespace = "urn://rostelekom.ru/ExtractPropertyRegister/1.0.2")]
        public enum userTypeType
        {
            [XmlEnum("PERSON_RF")]
            PERSON_RF = 1,

            [XmlEnum("BUSINESSMAN")]
            BUSINESSMAN = 2,

            [XmlEnum("EMPLOYEE")]
            EMPLOYEE = 3,
        }
    }    
}
