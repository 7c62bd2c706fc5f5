namespace Allabex.SMEV.XML.Data.XML.Smev3.PFR.ExtractSnilsByAdditionalData_v1_0_9;

using System.Xml.Serialization;
using System;
using Allabex.SMEV.XML;
using System.ComponentModel;


public class ExtractSnilsByAdditionalData_v1_0_9
{
    public const string NAMESPACE = "urn://ecp-nsud-ru/extractsnilsbyadditionaldata/1.0.9";

    public static readonly string XSD = AssemblyResources.GetResourceUri("Resources/XSD/Smev3/PFR/ExtractSnilsByAdditionalData_v1_0_9/extractsnilsbyadditionaldata-1.0.9.xsd");

    public static readonly string XSL = AssemblyResources.GetResourceUri("Resources/XSL/Smev3/PFR/ExtractSnilsByAdditionalData_v1_0_9.xsl");

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="urn://ecp-nsud-ru/extractsnilsbyadditionaldata/1.0.9")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="urn://ecp-nsud-ru/extractsnilsbyadditionaldata/1.0.9", IsNullable=false)]
    public partial class SnilsByAdditionalDataRequest : Allabex.SMEV.XML.XML.Xml
    {
        public SnilsByAdditionalDataRequest()
        {
            base.Namespaces.Add("req", ExtractSnilsByAdditionalData_v1_0_9.NAMESPACE);
            base.Namespaces.Add("ecpsmev", "urn://ecp-nsud-ru/x-artefacts-smev-gov-ru/supplementary/commons/1.0.9");
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("FamilyName", Namespace="urn://ecp-nsud-ru/x-artefacts-smev-gov-ru/supplementary/commons/1.0.9", Order=0)]
        public string FamilyName
        {
            get;
            set;
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("FirstName", Namespace="urn://ecp-nsud-ru/x-artefacts-smev-gov-ru/supplementary/commons/1.0.9", Order=1)]
        public string FirstName
        {
            get;
            set;
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("Patronymic", Namespace="urn://ecp-nsud-ru/x-artefacts-smev-gov-ru/supplementary/commons/1.0.9", Order=2)]
        public string Patronymic
        {
            get;
            set;
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("BirthDate", Namespace="urn://ecp-nsud-ru/x-artefacts-smev-gov-ru/supplementary/commons/1.0.9", DataType="date", Order=3)]
        public System.DateTime BirthDate
        {
            get;
            set;
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("SpecialBirthDate", Namespace="urn://ecp-nsud-ru/x-artefacts-smev-gov-ru/supplementary/commons/1.0.9", Order=4)]
        public Allabex.SMEV.XML.Data.XML.Smev3.PFR.EcpSmevSupplementaryCommons_v1_0_9.SpecialBirthDateType SpecialBirthDate
        {
            get;
            set;
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("Gender", Order=5)]
        public Allabex.SMEV.XML.Data.XML.Smev3.PFR.EcpSmevSupplementaryCommons_v1_0_9.GenderType Gender
        {
            get;
            set;
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("BirthPlace", Order=6)]
        public BirthPlaceType BirthPlace
        {
            get;
            set;
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("PfrIdentificationDocument", typeof(Allabex.SMEV.XML.Data.XML.Smev3.PFR.EcpSmevSupplementaryCommons_v1_0_9.IdentificationDocumentType), Order=7)]
        [System.Xml.Serialization.XmlElementAttribute("BirthCertificate", typeof(Allabex.SMEV.XML.Data.XML.Smev3.PFR.EcpSmevSupplementaryCommons_v1_0_9.BirthCertType), Namespace="urn://ecp-nsud-ru/x-artefacts-smev-gov-ru/supplementary/commons/1.0.9", Order=7)]
        [System.Xml.Serialization.XmlElementAttribute("DrivingLicenseRF", typeof(Allabex.SMEV.XML.Data.XML.Smev3.PFR.EcpSmevSupplementaryCommons_v1_0_9.DrivingLicenseRFType), Namespace="urn://ecp-nsud-ru/x-artefacts-smev-gov-ru/supplementary/commons/1.0.9", Order=7)]
        [System.Xml.Serialization.XmlElementAttribute("ForeignPassport", typeof(Allabex.SMEV.XML.Data.XML.Smev3.PFR.EcpSmevSupplementaryCommons_v1_0_9.NotRestrictedDocumentType), Namespace="urn://ecp-nsud-ru/x-artefacts-smev-gov-ru/supplementary/commons/1.0.9", Order=7)]
        [System.Xml.Serialization.XmlElementAttribute("Form9Certificate", typeof(Allabex.SMEV.XML.Data.XML.Smev3.PFR.EcpSmevSupplementaryCommons_v1_0_9.NotRestrictedDocumentType), Namespace="urn://ecp-nsud-ru/x-artefacts-smev-gov-ru/supplementary/commons/1.0.9", Order=7)]
        [System.Xml.Serialization.XmlElementAttribute("InternationalPassportRF", typeof(Allabex.SMEV.XML.Data.XML.Smev3.PFR.EcpSmevSupplementaryCommons_v1_0_9.InternationalPassportRFType), Namespace="urn://ecp-nsud-ru/x-artefacts-smev-gov-ru/supplementary/commons/1.0.9", Order=7)]
        [System.Xml.Serialization.XmlElementAttribute("MilitaryPassport", typeof(Allabex.SMEV.XML.Data.XML.Smev3.PFR.EcpSmevSupplementaryCommons_v1_0_9.MilitaryPassportDocumentType), Namespace="urn://ecp-nsud-ru/x-artefacts-smev-gov-ru/supplementary/commons/1.0.9", Order=7)]
        [System.Xml.Serialization.XmlElementAttribute("PassportLossCertificate", typeof(Allabex.SMEV.XML.Data.XML.Smev3.PFR.EcpSmevSupplementaryCommons_v1_0_9.NotRestrictedDocumentType), Namespace="urn://ecp-nsud-ru/x-artefacts-smev-gov-ru/supplementary/commons/1.0.9", Order=7)]
        [System.Xml.Serialization.XmlElementAttribute("PassportRF", typeof(Allabex.SMEV.XML.Data.XML.Smev3.PFR.EcpSmevSupplementaryCommons_v1_0_9.PassportRFType), Namespace="urn://ecp-nsud-ru/x-artefacts-smev-gov-ru/supplementary/commons/1.0.9", Order=7)]
        [System.Xml.Serialization.XmlElementAttribute("ReleaseCertificate", typeof(Allabex.SMEV.XML.Data.XML.Smev3.PFR.EcpSmevSupplementaryCommons_v1_0_9.NotRestrictedDocumentType), Namespace="urn://ecp-nsud-ru/x-artefacts-smev-gov-ru/supplementary/commons/1.0.9", Order=7)]
        [System.Xml.Serialization.XmlElementAttribute("ResidencePermitRF", typeof(Allabex.SMEV.XML.Data.XML.Smev3.PFR.EcpSmevSupplementaryCommons_v1_0_9.InternationalPassportRFType), Namespace="urn://ecp-nsud-ru/x-artefacts-smev-gov-ru/supplementary/commons/1.0.9", Order=7)]
        [System.Xml.Serialization.XmlElementAttribute("SailorPassport", typeof(Allabex.SMEV.XML.Data.XML.Smev3.PFR.EcpSmevSupplementaryCommons_v1_0_9.SailorPassportDocumentType), Namespace="urn://ecp-nsud-ru/x-artefacts-smev-gov-ru/supplementary/commons/1.0.9", Order=7)]
        [System.Xml.Serialization.XmlElementAttribute("SovietPassport", typeof(Allabex.SMEV.XML.Data.XML.Smev3.PFR.EcpSmevSupplementaryCommons_v1_0_9.SovietPassportType), Namespace="urn://ecp-nsud-ru/x-artefacts-smev-gov-ru/supplementary/commons/1.0.9", Order=7)]
        [System.Xml.Serialization.XmlElementAttribute("TemporaryIdentityCardRF", typeof(Allabex.SMEV.XML.Data.XML.Smev3.PFR.EcpSmevSupplementaryCommons_v1_0_9.NotRestrictedDocumentType), Namespace="urn://ecp-nsud-ru/x-artefacts-smev-gov-ru/supplementary/commons/1.0.9", Order=7)]
        [System.Xml.Serialization.XmlChoiceIdentifierAttribute("ItemType")]
        public object Item
        {
            get;
            set;
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public RequestPDocType ItemType
        {
            get;
            set;
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="urn://ecp-nsud-ru/extractsnilsbyadditionaldata/1.0.9")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="urn://ecp-nsud-ru/extractsnilsbyadditionaldata/1.0.9", IsNullable=false)]
    public partial class SnilsByAdditionalDataResponse
    {
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("УВЕДОШ", typeof(ExtractSnilsByAdditionalData_v1_0_9.SnilsByAdditionalDataResponseУВЕДОШ))]
        [System.Xml.Serialization.XmlElementAttribute("FamilyName", typeof(string), Namespace="urn://ecp-nsud-ru/x-artefacts-smev-gov-ru/supplementary/commons/1.0.9")]
        [System.Xml.Serialization.XmlElementAttribute("FirstName", typeof(string), Namespace="urn://ecp-nsud-ru/x-artefacts-smev-gov-ru/supplementary/commons/1.0.9")]
        [System.Xml.Serialization.XmlElementAttribute("Patronymic", typeof(string), Namespace="urn://ecp-nsud-ru/x-artefacts-smev-gov-ru/supplementary/commons/1.0.9")]
        [System.Xml.Serialization.XmlElementAttribute("BirthDate", typeof(System.DateTime), Namespace="urn://ecp-nsud-ru/x-artefacts-smev-gov-ru/supplementary/commons/1.0.9", DataType="date")]
        [System.Xml.Serialization.XmlElementAttribute("SpecialBirthDate", typeof(Allabex.SMEV.XML.Data.XML.Smev3.PFR.EcpSmevSupplementaryCommons_v1_0_9.SpecialBirthDateType), Namespace="urn://ecp-nsud-ru/x-artefacts-smev-gov-ru/supplementary/commons/1.0.9")]
        [System.Xml.Serialization.XmlElementAttribute("BirthPlace", typeof(ExtractSnilsByAdditionalData_v1_0_9.BirthPlaceType))]
        [System.Xml.Serialization.XmlElementAttribute("Gender", typeof(Allabex.SMEV.XML.Data.XML.Smev3.PFR.EcpSmevSupplementaryCommons_v1_0_9.GenderType))]
        [System.Xml.Serialization.XmlElementAttribute("Snils", typeof(string))]
        [System.Xml.Serialization.XmlElementAttribute("PfrIdentificationDocument", typeof(Allabex.SMEV.XML.Data.XML.Smev3.PFR.EcpSmevSupplementaryCommons_v1_0_9.IdentificationDocumentType))]
        [System.Xml.Serialization.XmlElementAttribute("PassportRF", typeof(Allabex.SMEV.XML.Data.XML.Smev3.PFR.EcpSmevSupplementaryCommons_v1_0_9.PassportRFType), Namespace="urn://ecp-nsud-ru/x-artefacts-smev-gov-ru/supplementary/commons/1.0.9")]
        [System.Xml.Serialization.XmlElementAttribute("ForeignPassport", typeof(Allabex.SMEV.XML.Data.XML.Smev3.PFR.EcpSmevSupplementaryCommons_v1_0_9.NotRestrictedDocumentType), Namespace="urn://ecp-nsud-ru/x-artefacts-smev-gov-ru/supplementary/commons/1.0.9")]
        [System.Xml.Serialization.XmlElementAttribute("InternationalPassportRF", typeof(Allabex.SMEV.XML.Data.XML.Smev3.PFR.EcpSmevSupplementaryCommons_v1_0_9.InternationalPassportRFType), Namespace="urn://ecp-nsud-ru/x-artefacts-smev-gov-ru/supplementary/commons/1.0.9")]
        [System.Xml.Serialization.XmlElementAttribute("MilitaryPassport", typeof(Allabex.SMEV.XML.Data.XML.Smev3.PFR.EcpSmevSupplementaryCommons_v1_0_9.MilitaryPassportDocumentType), Namespace="urn://ecp-nsud-ru/x-artefacts-smev-gov-ru/supplementary/commons/1.0.9")]
        [System.Xml.Serialization.XmlElementAttribute("SailorPassport", typeof(Allabex.SMEV.XML.Data.XML.Smev3.PFR.EcpSmevSupplementaryCommons_v1_0_9.SailorPassportDocumentType), Namespace="urn://ecp-nsud-ru/x-artefacts-smev-gov-ru/supplementary/commons/1.0.9")]
        [System.Xml.Serialization.XmlElementAttribute("SovietPassport", typeof(Allabex.SMEV.XML.Data.XML.Smev3.PFR.EcpSmevSupplementaryCommons_v1_0_9.SovietPassportType), Namespace="urn://ecp-nsud-ru/x-artefacts-smev-gov-ru/supplementary/commons/1.0.9")]
        [System.Xml.Serialization.XmlElementAttribute("BirthCertificate", typeof(Allabex.SMEV.XML.Data.XML.Smev3.PFR.EcpSmevSupplementaryCommons_v1_0_9.BirthCertType), Namespace="urn://ecp-nsud-ru/x-artefacts-smev-gov-ru/supplementary/commons/1.0.9")]
        [System.Xml.Serialization.XmlElementAttribute("Form9Certificate", typeof(Allabex.SMEV.XML.Data.XML.Smev3.PFR.EcpSmevSupplementaryCommons_v1_0_9.NotRestrictedDocumentType), Namespace="urn://ecp-nsud-ru/x-artefacts-smev-gov-ru/supplementary/commons/1.0.9")]
        [System.Xml.Serialization.XmlElementAttribute("PassportLossCertificate", typeof(Allabex.SMEV.XML.Data.XML.Smev3.PFR.EcpSmevSupplementaryCommons_v1_0_9.NotRestrictedDocumentType), Namespace="urn://ecp-nsud-ru/x-artefacts-smev-gov-ru/supplementary/commons/1.0.9")]
        [System.Xml.Serialization.XmlElementAttribute("ReleaseCertificate", typeof(Allabex.SMEV.XML.Data.XML.Smev3.PFR.EcpSmevSupplementaryCommons_v1_0_9.NotRestrictedDocumentType), Namespace="urn://ecp-nsud-ru/x-artefacts-smev-gov-ru/supplementary/commons/1.0.9")]
        [System.Xml.Serialization.XmlElementAttribute("DrivingLicenseRF", typeof(Allabex.SMEV.XML.Data.XML.Smev3.PFR.EcpSmevSupplementaryCommons_v1_0_9.DrivingLicenseRFType), Namespace="urn://ecp-nsud-ru/x-artefacts-smev-gov-ru/supplementary/commons/1.0.9")]
        [System.Xml.Serialization.XmlElementAttribute("ResidencePermitRF", typeof(Allabex.SMEV.XML.Data.XML.Smev3.PFR.EcpSmevSupplementaryCommons_v1_0_9.InternationalPassportRFType), Namespace="urn://ecp-nsud-ru/x-artefacts-smev-gov-ru/supplementary/commons/1.0.9")]
        [System.Xml.Serialization.XmlElementAttribute("TemporaryIdentityCardRF", typeof(Allabex.SMEV.XML.Data.XML.Smev3.PFR.EcpSmevSupplementaryCommons_v1_0_9.NotRestrictedDocumentType), Namespace="urn://ecp-nsud-ru/x-artefacts-smev-gov-ru/supplementary/commons/1.0.9")]
        [System.Xml.Serialization.XmlChoiceIdentifierAttribute("ItemsType")]
        public object[] Items
        {
            get;
            set;
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public ResponsePDocType[] ItemsType
        {
            get;
            set;
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn://ecp-nsud-ru/extractsnilsbyadditionaldata/1.0.9")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="urn://ecp-nsud-ru/extractsnilsbyadditionaldata/1.0.9", IsNullable=true)]
    public partial class BirthPlaceType
    {
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("PlaceType")]
        public string PlaceType
        {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool PlaceTypeSpecified
        {
            get => !string.IsNullOrWhiteSpace(PlaceType);
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("Settlement")]
        public string Settlement
        {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool SettlementSpecified
        {
            get => !string.IsNullOrWhiteSpace(Settlement);
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("District")]
        public string District
        {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DistrictSpecified
        {
            get => !string.IsNullOrWhiteSpace(District);
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("Region")]
        public string Region
        {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool RegionSpecified
        {
            get => !string.IsNullOrWhiteSpace(Region);
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("Country")]
        public string Country
        {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CountrySpecified
        {
            get => !string.IsNullOrWhiteSpace(Country);
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="urn://ecp-nsud-ru/extractsnilsbyadditionaldata/1.0.9")]
    public partial class SnilsByAdditionalDataResponseУВЕДОШ
    {
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("Error")]
        public Allabex.SMEV.XML.Data.XML.Smev3.PFR.EcpSmevSupplementaryCommons_v1_0_9.Error Error
        {
            get;
            set;
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("Description")]
        public string Description
        {
            get;
            set;
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn://ecp-nsud-ru/extractsnilsbyadditionaldata/1.0.9", IncludeInSchema=false)]
    public enum RequestPDocType
    {
        
        /// <remarks/>
        PfrIdentificationDocument,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("urn://ecp-nsud-ru/x-artefacts-smev-gov-ru/supplementary/commons/1.0.9:BirthCertificate")]
        BirthCertificate,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("urn://ecp-nsud-ru/x-artefacts-smev-gov-ru/supplementary/commons/1.0.9:DrivingLicenseRF")]
        DrivingLicenseRF,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("urn://ecp-nsud-ru/x-artefacts-smev-gov-ru/supplementary/commons/1.0.9:ForeignPassport")]
        ForeignPassport,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("urn://ecp-nsud-ru/x-artefacts-smev-gov-ru/supplementary/commons/1.0.9:Form9Certificate")]
        Form9Certificate,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("urn://ecp-nsud-ru/x-artefacts-smev-gov-ru/supplementary/commons/1.0.9:InternationalPassportRF")]
        InternationalPassportRF,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("urn://ecp-nsud-ru/x-artefacts-smev-gov-ru/supplementary/commons/1.0.9:MilitaryPassport")]
        MilitaryPassport,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("urn://ecp-nsud-ru/x-artefacts-smev-gov-ru/supplementary/commons/1.0.9:PassportLossCertificate")]
        PassportLossCertificate,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("urn://ecp-nsud-ru/x-artefacts-smev-gov-ru/supplementary/commons/1.0.9:PassportRF")]
        PassportRF,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("urn://ecp-nsud-ru/x-artefacts-smev-gov-ru/supplementary/commons/1.0.9:ReleaseCertificate")]
        ReleaseCertificate,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("urn://ecp-nsud-ru/x-artefacts-smev-gov-ru/supplementary/commons/1.0.9:ResidencePermitRF")]
        ResidencePermitRF,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("urn://ecp-nsud-ru/x-artefacts-smev-gov-ru/supplementary/commons/1.0.9:SailorPassport")]
        SailorPassport,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("urn://ecp-nsud-ru/x-artefacts-smev-gov-ru/supplementary/commons/1.0.9:SovietPassport")]
        SovietPassport,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("urn://ecp-nsud-ru/x-artefacts-smev-gov-ru/supplementary/commons/1.0.9:TemporaryIdentityCardRF")]
        TemporaryIdentityCardRF,
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn://ecp-nsud-ru/extractsnilsbyadditionaldata/1.0.9", IncludeInSchema=false)]
    public enum ResponsePDocType
    {
        
        /// <remarks/>
        BirthPlace,
        
        /// <remarks/>
        Gender,
        
        /// <remarks/>
        PfrIdentificationDocument,
        
        /// <remarks/>
        Snils,
        
        /// <remarks/>
        УВЕДОШ,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("urn://ecp-nsud-ru/x-artefacts-smev-gov-ru/supplementary/commons/1.0.9:BirthCertificate")]
        BirthCertificate,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("urn://ecp-nsud-ru/x-artefacts-smev-gov-ru/supplementary/commons/1.0.9:BirthDate")]
        BirthDate,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("urn://ecp-nsud-ru/x-artefacts-smev-gov-ru/supplementary/commons/1.0.9:DrivingLicenseRF")]
        DrivingLicenseRF,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("urn://ecp-nsud-ru/x-artefacts-smev-gov-ru/supplementary/commons/1.0.9:FamilyName")]
        FamilyName,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("urn://ecp-nsud-ru/x-artefacts-smev-gov-ru/supplementary/commons/1.0.9:FirstName")]
        FirstName,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("urn://ecp-nsud-ru/x-artefacts-smev-gov-ru/supplementary/commons/1.0.9:ForeignPassport")]
        ForeignPassport,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("urn://ecp-nsud-ru/x-artefacts-smev-gov-ru/supplementary/commons/1.0.9:Form9Certificate")]
        Form9Certificate,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("urn://ecp-nsud-ru/x-artefacts-smev-gov-ru/supplementary/commons/1.0.9:InternationalPassportRF")]
        InternationalPassportRF,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("urn://ecp-nsud-ru/x-artefacts-smev-gov-ru/supplementary/commons/1.0.9:MilitaryPassport")]
        MilitaryPassport,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("urn://ecp-nsud-ru/x-artefacts-smev-gov-ru/supplementary/commons/1.0.9:PassportLossCertificate")]
        PassportLossCertificate,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("urn://ecp-nsud-ru/x-artefacts-smev-gov-ru/supplementary/commons/1.0.9:PassportRF")]
        PassportRF,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("urn://ecp-nsud-ru/x-artefacts-smev-gov-ru/supplementary/commons/1.0.9:Patronymic")]
        Patronymic,

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("urn://ecp-nsud-ru/x-artefacts-smev-gov-ru/supplementary/commons/1.0.9:ReleaseCertificate")]
        ReleaseCertificate,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("urn://ecp-nsud-ru/x-artefacts-smev-gov-ru/supplementary/commons/1.0.9:ResidencePermitRF")]
        ResidencePermitRF,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("urn://ecp-nsud-ru/x-artefacts-smev-gov-ru/supplementary/commons/1.0.9:SailorPassport")]
        SailorPassport,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("urn://ecp-nsud-ru/x-artefacts-smev-gov-ru/supplementary/commons/1.0.9:SovietPassport")]
        SovietPassport,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("urn://ecp-nsud-ru/x-artefacts-smev-gov-ru/supplementary/commons/1.0.9:SpecialBirthDate")]
        SpecialBirthDate,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("urn://ecp-nsud-ru/x-artefacts-smev-gov-ru/supplementary/commons/1.0.9:TemporaryIdentityCardRF")]
        TemporaryIdentityCardRF,
    }
}
