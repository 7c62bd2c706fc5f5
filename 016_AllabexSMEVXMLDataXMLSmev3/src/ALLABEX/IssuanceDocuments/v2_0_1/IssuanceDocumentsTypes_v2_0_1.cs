namespace Allabex.SMEV.XML.Data.XML.Smev3.ALLABEX.IssuanceDocuments.v2_0_1;

public class IssuanceDocumentsTypes_v2_0_1
{
    public const string NAMESPACE = "urn://x-artefacts-allabex-ru/issuance-documents/types/2.0.1";

    [System.Serializable]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "urn://x-artefacts-allabex-ru/issuance-documents/types/2.0.1")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "urn://x-artefacts-allabex-ru/issuance-documents/types/2.0.1", IsNullable = true)]
    public class TRepresentativeUL
    {
        [System.Xml.Serialization.XmlElementAttribute("Name")]
        public string Name { get; set; } = default!;

        [System.Xml.Serialization.XmlElementAttribute("INN", DataType = "normalizedString")]
        public string? INN { get; set; } = default!;

        [System.Xml.Serialization.XmlElementAttribute("OGRN", DataType = "normalizedString")]
        public string? OGRN { get; set; } = default!;

        [System.Xml.Serialization.XmlElementAttribute("KPP", DataType = "normalizedString")]
        public string? KPP { get; set; } = default!;

        [System.Xml.Serialization.XmlElementAttribute("Phone")]
        public string Phone { get; set; } = default!;

        [System.Xml.Serialization.XmlElementAttribute("EMail")]
        public string EMail { get; set; } = default!;

        [System.Xml.Serialization.XmlElementAttribute("LegalAddress", DataType = "normalizedString")]
        public string? LegalAddress { get; set; } = default!;

        [System.Xml.Serialization.XmlElementAttribute("PostalAddress", DataType = "normalizedString")]
        public string? PostalAddress { get; set; }

        [System.Xml.Serialization.XmlElementAttribute("RepresentativeDocuments")]
        public TRepresentativeDocuments? RepresentativeDocuments { get; set; } = default!;

        [System.Xml.Serialization.XmlElementAttribute("DeclarantFL")]
        public TDeclarantFL DeclarantFL { get; set; } = default!;
    }

    [System.Serializable]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "urn://x-artefacts-allabex-ru/issuance-documents/types/2.0.1")]
    public class TRepresentativeDocuments
    {
        [System.Xml.Serialization.XmlElementAttribute("AgencyContract")]
        public TAgencyContract? AgencyContract { get; set; }

        [System.Xml.Serialization.XmlElementAttribute("PowerOfAttorney")]
        public TPowerOfAttorney? PowerOfAttorney { get; set; }

        [System.Xml.Serialization.XmlElementAttribute("RepresentativeDocument")]
        public List<TRepresentativeDocument> RepresentativeDocument { get; set; }
    }

    [System.Serializable]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "urn://x-artefacts-allabex-ru/issuance-documents/types/2.0.1")]
    public class TAgencyContract
    {
        [System.Xml.Serialization.XmlElementAttribute("Number")]
        public string? Number { get; set; } = default!;

        [System.Xml.Serialization.XmlElementAttribute("Date", DataType = "date")]
        public DateTime? Date { get; set; } = default!;

        [System.Xml.Serialization.XmlElementAttribute("Attachment")]
        public TFileSign? Attachment { get; set; } = default!;
    }

    [System.Serializable]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "urn://x-artefacts-allabex-ru/issuance-documents/types/2.0.1")]
    public class TFileSign
    {
        [System.Xml.Serialization.XmlElementAttribute("File")]
        public TFile? File { get; set; } = default!;

        [System.Xml.Serialization.XmlElementAttribute("Sign")]
        public TFile? Sign { get; set; } = default!;
    }

    [System.Serializable]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "urn://x-artefacts-allabex-ru/issuance-documents/types/2.0.1")]
    public class TFile
    {
        [System.Xml.Serialization.XmlElementAttribute("FileName")]
        public string? FileName { get; set; }
    }

    [System.Serializable]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "urn://x-artefacts-allabex-ru/issuance-documents/types/2.0.1")]
    public class TIdentityDocumentType
    {
        [System.Xml.Serialization.XmlAttributeAttribute("Code", DataType = "normalizedString")]
        public string? Code { get; set; } = default!;

        [System.Xml.Serialization.XmlAttributeAttribute("Name")]
        public string? Name { get; set; } = default!;
    }

    [System.Serializable]
    [System.Xml.Serialization.XmlInclude(typeof(TDDB_IdentityDocument))]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "urn://x-artefacts-allabex-ru/issuance-documents/types/2.0.1")]
    public class TIdentityDocument : IDocumentBase
    {
        [System.Xml.Serialization.XmlElementAttribute("DocumentType")]
        public TIdentityDocumentType? DocumentType { get; set; } = default!;

        [System.Xml.Serialization.XmlElementAttribute("Series")]
        public string Series { get; set; } = default!;

        [System.Xml.Serialization.XmlElementAttribute("Number")]
        public string Number { get; set; } = default!;

        [System.Xml.Serialization.XmlElementAttribute("IssueDate", DataType = "date")]
        public DateTime? IssueDate { get; set; } = default!;

        [System.Xml.Serialization.XmlElementAttribute("Issuer")]
        public string? Issuer { get; set; }

        [System.Xml.Serialization.XmlElementAttribute("IssuerCode")]
        public string? IssuerCode { get; set; }
    }

    [System.Serializable]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "urn://x-artefacts-allabex-ru/issuance-documents/types/2.0.1")]
    public class TDDB_IdentityDocument : TIdentityDocument
    {
    }

    [System.Serializable]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "urn://x-artefacts-allabex-ru/issuance-documents/types/2.0.1")]
    public class TFIO
    {
        [System.Xml.Serialization.XmlAttributeAttribute("FM", DataType = "normalizedString")]
        public string? FM { get; set; } = default!;

        [System.Xml.Serialization.XmlAttributeAttribute("IM", DataType = "normalizedString")]
        public string? IM { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute("OT", DataType = "normalizedString")]
        public string? OT { get; set; }
    }

    [System.Serializable]
    [System.Xml.Serialization.XmlInclude(typeof(TRepresentativeFL))]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "urn://x-artefacts-allabex-ru/issuance-documents/types/2.0.1")]
    public class TDeclarantFL
    {
        [System.Xml.Serialization.XmlElementAttribute("FIO")]
        public TFIO FIO { get; set; } = default!;

        [System.Xml.Serialization.XmlElementAttribute("Birthdate", DataType = "date")]
        public DateTime? Birthdate { get; set; }

        [System.Xml.Serialization.XmlElementAttribute("Snils", DataType = "normalizedString")]
        public string? Snils { get; set; } = default!;

        [System.Xml.Serialization.XmlElementAttribute("Phone")]
        public string? Phone { get; set; } = default!;

        [System.Xml.Serialization.XmlElementAttribute("EMail")]
        public string? EMail { get; set; } = default!;

        [System.Xml.Serialization.XmlElementAttribute("IdentityDocument")]
        public TIdentityDocument IdentityDocument { get; set; } = default!;
    }

    [System.Serializable]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "urn://x-artefacts-allabex-ru/issuance-documents/types/2.0.1")]
    public class TRepresentativeFL : TDeclarantFL
    {
        [System.Xml.Serialization.XmlElementAttribute("RepresentativeDocuments")]
        public TRepresentativeDocuments RepresentativeDocuments { get; set; } = default!;

        [System.Xml.Serialization.XmlElementAttribute("DeclarantFL")]
        public TDeclarantFL DeclarantFL { get; set; } = default!;
    }

    [System.Serializable]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "urn://x-artefacts-allabex-ru/issuance-documents/types/2.0.1")]
    public class TRepresentativeDocument : IDocumentBase
    {
        [System.Xml.Serialization.XmlElementAttribute("DocumentType")]
        public RepresentativeDocumentType DocumentType { get; set; } = default!;

        [System.Xml.Serialization.XmlElementAttribute("Series")]
        public string? Series { get; set; } = default!;

        [System.Xml.Serialization.XmlElementAttribute("Number")]
        public string Number { get; set; } = default!;

        [System.Xml.Serialization.XmlElementAttribute("IssueDate", DataType = "date")]
        public DateTime? IssueDate { get; set; }

        [System.Xml.Serialization.XmlElementAttribute("Issuer")]
        public string? Issuer { get; set; }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public string? IssuerCode { get; set; }

        [System.Xml.Serialization.XmlElementAttribute("Comment")]
        public string? Comment { get; set; }

        [System.Xml.Serialization.XmlElementAttribute("Attachment")]
        public TFile Attachment { get; set; } = default!;
    }

    [System.Serializable]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "urn://x-artefacts-allabex-ru/issuance-documents/types/2.0.1")]
    public class TPowerOfAttorney
    {
        [System.Xml.Serialization.XmlElementAttribute("Number")]
        public string Number { get; set; } = default!;

        [System.Xml.Serialization.XmlElementAttribute("Date", DataType = "date")]
        public DateTime? Date { get; set; } = default!;

        [System.Xml.Serialization.XmlElementAttribute("Attachment")]
        public TFileSign Attachment { get; set; } = default!;
    }

    [System.Serializable]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "urn://x-artefacts-allabex-ru/issuance-documents/types/2.0.1")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "urn://x-artefacts-allabex-ru/issuance-documents/types/2.0.1", IsNullable = true)]
    public class TRequestDocument
    {
        [System.Xml.Serialization.XmlElementAttribute("DocumentType")]
        public TRequestDocumentType DocumentType { get; set; } = default!;

        [System.Xml.Serialization.XmlArrayAttribute("DocumentDataBlocks")]
        [System.Xml.Serialization.XmlArrayItemAttribute("DocumentDataBlock", IsNullable = false)]
        public List<TDocumentDataBlock> DocumentDataBlocks { get; set; } = default!;
    }

    [System.Serializable]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "urn://x-artefacts-allabex-ru/issuance-documents/types/2.0.1")]
    public class TRequestDocumentType
    {
        [System.Xml.Serialization.XmlAttributeAttribute("Code")]
        public string? Code { get; set; } = default!;

        [System.Xml.Serialization.XmlAttributeAttribute("Name")]
        public string? Name { get; set; } = default!;
    }

    [System.Serializable]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "urn://x-artefacts-allabex-ru/issuance-documents/types/2.0.1")]
    public class TDocumentDataBlock
    {
        [System.Xml.Serialization.XmlElementAttribute("DocumentDataBlockType")]
        public TDocumentDataBlockType DocumentDataBlockType { get; set; } = default!;

        [System.Xml.Serialization.XmlElementAttribute("Address", typeof(TDDB_Address))]
        [System.Xml.Serialization.XmlElementAttribute("Building", typeof(TDDB_Building))]
        [System.Xml.Serialization.XmlElementAttribute("DeathPersonInfo", typeof(TDDB_DeathPersonInfo))]
        [System.Xml.Serialization.XmlElementAttribute("Document", typeof(TDDB_Document))]
        [System.Xml.Serialization.XmlElementAttribute("Documents", typeof(TDDB_Documents))]
        [System.Xml.Serialization.XmlElementAttribute("EstateObject", typeof(TDDB_EstateObject))]
        [System.Xml.Serialization.XmlElementAttribute("IdentityDocument", typeof(TDDB_IdentityDocument))]
        [System.Xml.Serialization.XmlElementAttribute("Land", typeof(TDDB_Land))]
        [System.Xml.Serialization.XmlElementAttribute("PersonAddress", typeof(TDDB_PersonAddress))]
        [System.Xml.Serialization.XmlElementAttribute("PersonInfo", typeof(TDDB_PersonInfo))]
        [System.Xml.Serialization.XmlElementAttribute("PersonInfoBase", typeof(TDDB_PersonInfoBase))]
        [System.Xml.Serialization.XmlElementAttribute("PersonInfoDocs", typeof(TDDB_PersonInfoDocs))]
        [System.Xml.Serialization.XmlElementAttribute("Room", typeof(TDDB_Room))]
        public object Block { get; set; } = default!;

    }

    [System.Serializable]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "urn://x-artefacts-allabex-ru/issuance-documents/types/2.0.1")]
    public class TDocumentDataBlockType
    {
        [System.Xml.Serialization.XmlAttributeAttribute("Code")]
        public string? Code { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute("Type")]
        public DocumentDataBlockType Type { get; set; } = default!;

        [System.Xml.Serialization.XmlAttributeAttribute("Name")]
        public string? Name { get; set; }
    }

    [System.Serializable]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "urn://x-artefacts-allabex-ru/issuance-documents/types/2.0.1")]
    public class TDDB_Address : TAddress
    {
    }

    [System.Serializable]
    [System.Xml.Serialization.XmlInclude(typeof(TDDB_Address))]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "urn://x-artefacts-allabex-ru/issuance-documents/types/2.0.1")]
    public class TAddress
    {
        [System.Xml.Serialization.XmlElementAttribute("FullAddress", DataType = "normalizedString")]
        public string? FullAddress { get; set; }

        [System.Xml.Serialization.XmlElementAttribute("Index", DataType = "normalizedString")]
        public string? Index { get; set; }

        [System.Xml.Serialization.XmlElementAttribute("Region")]
        public TAddressElement? Region { get; set; }

        [System.Xml.Serialization.XmlElementAttribute("Area")]
        public TAddressElement? Area { get; set; }

        [System.Xml.Serialization.XmlElementAttribute("City")]
        public TAddressElement? City { get; set; }

        [System.Xml.Serialization.XmlElementAttribute("Place")]
        public TAddressElement? Place { get; set; }

        [System.Xml.Serialization.XmlElementAttribute("Street")]
        public TAddressElement? Street { get; set; }

        [System.Xml.Serialization.XmlElementAttribute("AdditionalArea")]
        public TAddressElement? AdditionalArea { get; set; }

        [System.Xml.Serialization.XmlElementAttribute("AdditionalStreet")]
        public TAddressElement? AdditionalStreet { get; set; }

        [System.Xml.Serialization.XmlElementAttribute("House")]
        public string? House { get; set; }

        [System.Xml.Serialization.XmlElementAttribute("Building1")]
        public string? Building1 { get; set; }

        [System.Xml.Serialization.XmlElementAttribute("Building2")]
        public string? Building2 { get; set; }

        [System.Xml.Serialization.XmlElementAttribute("Apartment")]
        public string? Apartment { get; set; }
    }

    [System.Serializable]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "urn://x-artefacts-allabex-ru/issuance-documents/types/2.0.1")]
    public class TAddressElement
    {
        [System.Xml.Serialization.XmlAttributeAttribute("AOGuid")]
        public string? AOGuid { get; set; } = default!;

        [System.Xml.Serialization.XmlAttributeAttribute("Type")]
        public string? Type { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute("Name")]
        public string? Name { get; set; } = default!;
    }

    [System.Serializable]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "urn://x-artefacts-allabex-ru/issuance-documents/types/2.0.1")]
    public class TDDB_Building : TDDB_BasicObject, IObjectBase
    {
        [System.Xml.Serialization.XmlElementAttribute("CadNum", DataType = "normalizedString")]
        public string? CadNum { get; set; } = default!;

        [System.Xml.Serialization.XmlElementAttribute("Address")]
        public TDDB_Address Address { get; set; } = default!;
    }

    [System.Serializable]
    [System.Xml.Serialization.XmlInclude(typeof(TDDB_Land))]
    [System.Xml.Serialization.XmlInclude(typeof(TDDB_Room))]
    [System.Xml.Serialization.XmlInclude(typeof(TDDB_Building))]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "urn://x-artefacts-allabex-ru/issuance-documents/types/2.0.1")]
    public abstract class TDDB_BasicObject
    {
        [System.Xml.Serialization.XmlElementAttribute("Comment")]
        public string? Comment { get; set; } = default!;
    }

    [System.Serializable]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "urn://x-artefacts-allabex-ru/issuance-documents/types/2.0.1")]
    public class TDDB_Land : TDDB_BasicObject, IObjectBase
    {
        [System.Xml.Serialization.XmlElementAttribute("CadNum", DataType = "normalizedString")]
        public string? CadNum { get; set; } = default!;

        [System.Xml.Serialization.XmlElementAttribute("Address")]
        public TDDB_Address Address { get; set; } = default!;
    }

    [System.Serializable]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "urn://x-artefacts-allabex-ru/issuance-documents/types/2.0.1")]
    public class TDDB_Room : TDDB_BasicObject, IObjectBase
    {
        [System.Xml.Serialization.XmlElementAttribute("CadNum", DataType = "normalizedString")]
        public string? CadNum { get; set; } = default!;

        [System.Xml.Serialization.XmlElementAttribute("Address")]
        public TDDB_Address Address { get; set; } = default!;
    }

    [System.Serializable]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "urn://x-artefacts-allabex-ru/issuance-documents/types/2.0.1")]
    public class TDDB_DeathPersonInfo : TDDB_PersonInfoBase
    {
        [System.Xml.Serialization.XmlElementAttribute("Deathdate", DataType = "date")]
        public DateTime? Deathdate { get; set; } = default!;

        [System.Xml.Serialization.XmlElementAttribute("RegAddress")]
        public TDDB_Address? RegAddress { get; set; } = default!;
    }

    [System.Serializable]
    [System.Xml.Serialization.XmlInclude(typeof(TDDB_PersonInfo))]
    [System.Xml.Serialization.XmlInclude(typeof(TDDB_PersonInfoDocs))]
    [System.Xml.Serialization.XmlInclude(typeof(TDDB_DeathPersonInfo))]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "urn://x-artefacts-allabex-ru/issuance-documents/types/2.0.1")]
    public class TDDB_PersonInfoBase
    {
        [System.Xml.Serialization.XmlElementAttribute("FIO")]
        public TFIO FIO { get; set; } = default;

        [System.Xml.Serialization.XmlElementAttribute("Birthdate", DataType = "date")]
        public DateTime? Birthdate { get; set; }
    }

    [System.Serializable]
    [System.Xml.Serialization.XmlInclude(typeof(TDDB_PersonInfoDocs))]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "urn://x-artefacts-allabex-ru/issuance-documents/types/2.0.1")]
    public class TDDB_PersonInfo : TDDB_PersonInfoBase
    {
        [System.Xml.Serialization.XmlElementAttribute("IdentityDocument")]
        public TDDB_IdentityDocument IdentityDocument { get; set; } = default!;
    }

    [System.Serializable]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "urn://x-artefacts-allabex-ru/issuance-documents/types/2.0.1")]
    public class TDDB_PersonInfoDocs : TDDB_PersonInfo
    {
        [System.Xml.Serialization.XmlArrayAttribute("Documents")]
        [System.Xml.Serialization.XmlArrayItemAttribute("Document", IsNullable = false)]
        public List<TDDB_Document>? Documents { get; set; } = default!;
    }

    [System.Serializable]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "urn://x-artefacts-allabex-ru/issuance-documents/types/2.0.1")]
    public class TDDB_Document : IDocumentBase
    {
        [System.Xml.Serialization.XmlElementAttribute("DocumentTypeName")]
        public string DocumentTypeName { get; set; } = default!;

        [System.Xml.Serialization.XmlElementAttribute("Series")]
        public string? Series { get; set; } = default!;

        [System.Xml.Serialization.XmlElementAttribute("Number")]
        public string? Number { get; set; } = default!;

        [System.Xml.Serialization.XmlElementAttribute("IssueDate", DataType = "date")]
        public DateTime? IssueDate { get; set; } = default!;

        [System.Xml.Serialization.XmlElementAttribute("Issuer")]
        public string? Issuer { get; set; } = default!;

        [System.Xml.Serialization.XmlElementAttribute("IssuerCode")]
        public string? IssuerCode { get; set; } = default!;

        [System.Xml.Serialization.XmlElementAttribute("Comment")]
        public string? Comment { get; set; } = default!;

        [System.Xml.Serialization.XmlElementAttribute("Attachment")]
        public TFile? Attachment { get; set; } = default!;
    }

    [System.Serializable]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "urn://x-artefacts-allabex-ru/issuance-documents/types/2.0.1")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "urn://x-artefacts-allabex-ru/issuance-documents/types/2.0.1", IsNullable = true)]
    public class TDDB_Documents
    {
        [System.Xml.Serialization.XmlElementAttribute("Document")]
        public List<TDDB_Document>? Document { get; set; } = default!;
    }

    [System.Serializable]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "urn://x-artefacts-allabex-ru/issuance-documents/types/2.0.1")]
    public class TDDB_EstateObject
    {
        [System.Xml.Serialization.XmlElementAttribute("Building", typeof(TDDB_Building))]
        [System.Xml.Serialization.XmlElementAttribute("Land", typeof(TDDB_Land))]
        [System.Xml.Serialization.XmlElementAttribute("Room", typeof(TDDB_Room))]
        public TDDB_BasicObject Object { get; set; } = default!;
    }

    [System.Serializable]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "urn://x-artefacts-allabex-ru/issuance-documents/types/2.0.1")]
    public class TDDB_PersonAddress
    {
        [System.Xml.Serialization.XmlElementAttribute("RegDate", DataType = "date")]
        public DateTime? RegDate { get; set; } = default!;

        [System.Xml.Serialization.XmlElementAttribute("RegAddress")]
        public TDDB_Address RegAddress { get; set; } = default!;
    }

    [System.Serializable]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "urn://x-artefacts-allabex-ru/issuance-documents/types/2.0.1")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "urn://x-artefacts-allabex-ru/issuance-documents/types/2.0.1", IsNullable = true)]
    public class TRequestDocumentDataBlocks
    {
        [System.Xml.Serialization.XmlElementAttribute("DocumentDataBlock")]
        public List<TDocumentDataBlock> DocumentDataBlock { get; set; } = default!;
    }

    [System.Serializable]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "urn://x-artefacts-allabex-ru/issuance-documents/types/2.0.1")]
    public enum DocumentDataBlockType
    {

        [System.Xml.Serialization.XmlEnumAttribute("1")]
        CODE_1 = 1,

        [System.Xml.Serialization.XmlEnumAttribute("2")]
        CODE_2 = 2,

        [System.Xml.Serialization.XmlEnumAttribute("3")]
        CODE_3 = 3,

        [System.Xml.Serialization.XmlEnumAttribute("4")]
        CODE_4 = 4,

        [System.Xml.Serialization.XmlEnumAttribute("5")]
        CODE_5 = 5,

        [System.Xml.Serialization.XmlEnumAttribute("6")]
        CODE_6 = 6,

        [System.Xml.Serialization.XmlEnumAttribute("7")]
        CODE_7 = 7,

        [System.Xml.Serialization.XmlEnumAttribute("8")]
        CODE_8 = 8,

        [System.Xml.Serialization.XmlEnumAttribute("9")]
        CODE_9 = 9,

        [System.Xml.Serialization.XmlEnumAttribute("10")]
        CODE_10 = 10,

        [System.Xml.Serialization.XmlEnumAttribute("11")]
        CODE_11 = 11,

        [System.Xml.Serialization.XmlEnumAttribute("12")]
        CODE_12 = 12,

        [System.Xml.Serialization.XmlEnumAttribute("13")]
        CODE_13 = 13,
    }

    public interface IDocumentBase
    {
        string Series { get; }
        string Number { get; }
        DateTime? IssueDate { get; }
        string Issuer { get; }
        string IssuerCode { get; }
    }

    public interface IObjectBase
    {
        string Comment { get; }
        string CadNum { get; }
        TDDB_Address Address { get; }
    }

    [System.Serializable]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "urn://x-artefacts-allabex-ru/issuance-documents/types/2.0.1")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "urn://x-artefacts-allabex-ru/issuance-documents/types/2.0.1", IsNullable = false)]
    public enum IdentityDocumentType
    {

        [System.Xml.Serialization.XmlEnumAttribute("01")]
        CODE_01,

        [System.Xml.Serialization.XmlEnumAttribute("02")]
        CODE_02,

        [System.Xml.Serialization.XmlEnumAttribute("03")]
        CODE_03,

        [System.Xml.Serialization.XmlEnumAttribute("04")]
        CODE_04,

        [System.Xml.Serialization.XmlEnumAttribute("05")]
        CODE_05,

        [System.Xml.Serialization.XmlEnumAttribute("06")]
        CODE_06,

        [System.Xml.Serialization.XmlEnumAttribute("07")]
        CODE_07,

        [System.Xml.Serialization.XmlEnumAttribute("08")]
        CODE_08,

        [System.Xml.Serialization.XmlEnumAttribute("09")]
        CODE_09,

        [System.Xml.Serialization.XmlEnumAttribute("10")]
        CODE_10,

        [System.Xml.Serialization.XmlEnumAttribute("11")]
        CODE_11,

        [System.Xml.Serialization.XmlEnumAttribute("12")]
        CODE_12,

        [System.Xml.Serialization.XmlEnumAttribute("13")]
        CODE_13,

        [System.Xml.Serialization.XmlEnumAttribute("14")]
        CODE_14,

        [System.Xml.Serialization.XmlEnumAttribute("15")]
        CODE_15,

        [System.Xml.Serialization.XmlEnumAttribute("18")]
        CODE_18,

        [System.Xml.Serialization.XmlEnumAttribute("21")]
        CODE_21,

        [System.Xml.Serialization.XmlEnumAttribute("22")]
        CODE_22,

        [System.Xml.Serialization.XmlEnumAttribute("23")]
        CODE_23,

        [System.Xml.Serialization.XmlEnumAttribute("24")]
        CODE_24,

        [System.Xml.Serialization.XmlEnumAttribute("26")]
        CODE_26,

        [System.Xml.Serialization.XmlEnumAttribute("27")]
        CODE_27,

        [System.Xml.Serialization.XmlEnumAttribute("61")]
        CODE_61,

        [System.Xml.Serialization.XmlEnumAttribute("62")]
        CODE_62,

        [System.Xml.Serialization.XmlEnumAttribute("81")]
        CODE_81,

        [System.Xml.Serialization.XmlEnumAttribute("91")]
        CODE_91,
    }

    [System.Serializable]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "urn://x-artefacts-allabex-ru/issuance-documents/types/2.0.1")]
    public enum RepresentativeDocumentType
    {

        [System.Xml.Serialization.XmlEnumAttribute("1")]
        CODE_1 = 1,

        [System.Xml.Serialization.XmlEnumAttribute("2")]
        CODE_2 = 2,

        [System.Xml.Serialization.XmlEnumAttribute("3")]
        CODE_3 = 3,

        [System.Xml.Serialization.XmlEnumAttribute("4")]
        CODE_4 = 4,
    }
}
