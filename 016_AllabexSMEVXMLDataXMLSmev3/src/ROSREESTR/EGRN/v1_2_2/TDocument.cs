using System;
using System.Collections.Generic;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_2_2;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_2_2.Dictionary;
using Allabex.SMEV.XML.XML;

namespace Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_2_2;

public class TDocument_v026
{
    public const string NAMESPACE = "http://rosreestr.ru/services/v0.26/commons/Documents";
    public static string? XSD => AssemblyResources.GetResourceUri("Resources/XSD/Smev3/ROSREESTR/EGRN/v1_2_2/TDocument.xsd");

    public static readonly System.Xml.XmlQualifiedName QualifiedName = new("doc", NAMESPACE);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = NAMESPACE)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = NAMESPACE, IsNullable = true)]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class TDocumentRefer : EgrnDocument.IDocumentRefer
    {
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute("documentID", DataType = "token")]
        public string DocumentID { get; set; } = default!;

        [System.Xml.Serialization.XmlIgnore]
        public bool DocumentIDSpecified => !string.IsNullOrWhiteSpace(DocumentID);
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TSomeAppliedDocuments))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TSomeInterdepDocument))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TSomeDocument))]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = NAMESPACE)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = NAMESPACE, IsNullable = true)]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class TBasicSomeDocument
    {
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("confirmPrivilege", typeof(TConfirmPrivilege))]
        [System.Xml.Serialization.XmlElementAttribute("document", typeof(TDocument))]
        [System.Xml.Serialization.XmlElementAttribute("idDocument", typeof(TIdDocumentRestr))]
        [System.Xml.Serialization.XmlElementAttribute("interdepDocument", typeof(TInterdepDocument))]
        [System.Xml.Serialization.XmlElementAttribute("legalAct", typeof(TLegalAct))]
        [System.Xml.Serialization.XmlElementAttribute("mapPlanDocument", typeof(TMapPlanDocumentRestr))]
        [System.Xml.Serialization.XmlElementAttribute("otherDocument", typeof(TOtherDocumentRestr))]
        [System.Xml.Serialization.XmlElementAttribute("paymentDocument", typeof(TPaymentDocumentRestr))]
        [System.Xml.Serialization.XmlElementAttribute("powerOfAttorney", typeof(TPowerOfAttorneyRestr))]
        public TDocument Document { get; set; } = default!;
    }

    #region TConfirmPrivilege
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TConfirmPrivilegeApplied))]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = NAMESPACE)]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class TConfirmPrivilege : TStrictDocument
    {
    }
    #endregion TConfirmPrivilege

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TConfirmPrivilege))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TConfirmPrivilegeApplied))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TPowerOfAttorney))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TPowerOfAttorneyRestr))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TPowerOfAttorneyApplied))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TOtherDocumentRestr))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TOtherAppliedDocument))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TPaymentDocument))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TPaymentDocumentRestr))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TDocumentWithNumber))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TIdDocumentRestr))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TIdAppliedDocument))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TLegalAct))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TLegalActMIV))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TLegalActRestr))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TLegalActApplied))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TMapPlanDocumentRestr))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TMapPlanDocumentApplied))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TInterdepDocument))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TInterdepDocumentApplied))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TDocumentSeries))]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = NAMESPACE)]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class TStrictDocument : TBasicStrictDocument
    {
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TBasicRequestDocument))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TRequestDocument))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TStrictDocument))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TConfirmPrivilege))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TConfirmPrivilegeApplied))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TPowerOfAttorney))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TPowerOfAttorneyRestr))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TPowerOfAttorneyApplied))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TOtherDocumentRestr))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TOtherAppliedDocument))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TPaymentDocument))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TPaymentDocumentRestr))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TDocumentWithNumber))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TIdDocumentRestr))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TIdAppliedDocument))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TLegalAct))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TLegalActMIV))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TLegalActRestr))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TLegalActApplied))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TMapPlanDocumentRestr))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TMapPlanDocumentApplied))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TInterdepDocument))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TInterdepDocumentApplied))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TDocumentSeries))]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = NAMESPACE)]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class TBasicStrictDocument : TDocument, EgrnDocument.IBasicStrictDocument
    {
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("series")]
        public string Series { get; set; } = default!;

        [System.Xml.Serialization.XmlIgnore]
        public bool SeriesSpecified => !string.IsNullOrWhiteSpace(Series);

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("issuer")]
        public TIssuerInfo Issuer { get; set; } = default!;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("durationStart", DataType = "date")]
        public DateTime? DurationStart { get; set; } = default!;

        [System.Xml.Serialization.XmlIgnore]
        public bool DurationStartSpecified => DurationStart.HasValue;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("durationStop", DataType = "date")]
        public DateTime? DurationStop { get; set; } = default!;

        [System.Xml.Serialization.XmlIgnore]
        public bool DurationStopSpecified => DurationStop.HasValue;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("notaryInfo")]
        public TNotaryInfo NotaryInfo { get; set; } = default!;
    }

    #region TIssuerInfo

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = NAMESPACE)]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class TIssuerInfo : EgrnDocument.IIssuerInfo
    {

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("code")]
        public string Code { get; set; } = default!;

        [System.Xml.Serialization.XmlIgnore]
        public bool CodeSpecified => !string.IsNullOrWhiteSpace(Code);

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("name")]
        public string Name { get; set; } = default!;

        [System.Xml.Serialization.XmlIgnore]
        public bool NameSpecified => !string.IsNullOrWhiteSpace(Name);
    }
    #endregion TIssuerInfo

    #region TNotaryInfo

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = NAMESPACE)]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class TNotaryInfo
    {
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("register")]
        public TSubject_v026.TFIO Register { get; set; } = default!;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("registryNumber")]
        public string RegistryNumber { get; set; } = default!;

        [System.Xml.Serialization.XmlIgnore]
        public bool RegistryNumberSpecified => !string.IsNullOrWhiteSpace(RegistryNumber);

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("dateOfCertification", DataType = "date")]
        public DateTime? DateOfCertification { get; set; } = default!;

        [System.Xml.Serialization.XmlIgnore]
        public bool DateOfCertificationSpecified => DateOfCertification.HasValue;
    }
    #endregion

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TDecisionAuthority))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TBasicStrictDocument))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TBasicRequestDocument))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TRequestDocument))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TStrictDocument))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TConfirmPrivilege))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TConfirmPrivilegeApplied))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TPowerOfAttorney))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TPowerOfAttorneyRestr))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TPowerOfAttorneyApplied))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TOtherDocumentRestr))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TOtherAppliedDocument))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TPaymentDocument))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TPaymentDocumentRestr))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TDocumentWithNumber))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TIdDocumentRestr))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TIdAppliedDocument))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TLegalAct))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TLegalActMIV))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TLegalActRestr))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TLegalActApplied))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TMapPlanDocumentRestr))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TMapPlanDocumentApplied))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TInterdepDocument))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TInterdepDocumentApplied))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TDocumentSeries))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TAppliedDocument))]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = NAMESPACE)]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class TDocument : Xml, EgrnDocument.IDocument
    {
        public TDocument() => Namespaces.Add("doc", NAMESPACE);

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("documentTypes")]
        public List<DocumentTypes> DocumentTypes { get; set; } = default!;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("name")]
        public string Name { get; set; } = default!;

        [System.Xml.Serialization.XmlIgnore]
        public bool NameSpecified => !string.IsNullOrWhiteSpace(Name);

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("number")]
        public string Number { get; set; } = default!;

        [System.Xml.Serialization.XmlIgnore]
        public bool NumberSpecified => !string.IsNullOrWhiteSpace(Number);

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("issueDate", DataType = "date")]
        public DateTime? IssueDate { get; set; } = default!;

        [System.Xml.Serialization.XmlIgnore]
        public bool IssueDateSpecified => IssueDate.HasValue;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("attachment")]
        public TAttachment Attachment { get; set; } = default!;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("notes")]
        public List<Commons_v026.TNote> Notes { get; set; } = default!;

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute("_id", DataType = "token")]
        public string ID { get; set; } = default!;

        [System.Xml.Serialization.XmlIgnore]
        public bool IDSpecified => !String.IsNullOrWhiteSpace(ID);

    }
    #region DocumentTypes

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(AppliedConfirmPrivilegeDocumentTypes))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(AppliedLegalActDocumentMIVTypes))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(AppliedLegalActDocumentTypes))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(AppliedMapPlanDocumentTypes))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(AppliedPowerOfAttorneyDocumentTypes))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(AppliedIdDocumentTypes))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(AppliedPaymentDocumentTypes))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(AppliedOtherDocumentTypes))]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = NAMESPACE)]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class DocumentTypes
    {
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("documentTypeCode", typeof(DDocument_v026.DDocument?))]
        [System.Xml.Serialization.XmlElementAttribute("representativeDocTypeCode", typeof(DDocument_v026.DDocument?))]
        [System.Xml.Serialization.XmlChoiceIdentifierAttribute("DocumentCodeType")]
        public DDocument_v026.DDocument? DocumentCode { get; set; } = default!;

        [System.Xml.Serialization.XmlIgnore]
        public bool DocumentCodeSpecified => DocumentCode.HasValue;

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public DocumentCodeType DocumentCodeType { get; set; }
    }

    #region DocumentCodeType
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = NAMESPACE, IncludeInSchema = false)]
    public enum DocumentCodeType
    {

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("documentTypeCode")]
        DocumentTypeCode,

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("representativeDocTypeCode")]
        RepresentativeDocTypeCode,
    }
    #endregion DocumentCodeType
    #region AppliedDocumentTypes
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = NAMESPACE)]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class AppliedConfirmPrivilegeDocumentTypes : DocumentTypes
    {
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = NAMESPACE)]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class AppliedLegalActDocumentMIVTypes : DocumentTypes
    {
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = NAMESPACE)]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class AppliedLegalActDocumentTypes : DocumentTypes
    {
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = NAMESPACE)]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class AppliedMapPlanDocumentTypes : DocumentTypes
    {
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = NAMESPACE)]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class AppliedPowerOfAttorneyDocumentTypes : DocumentTypes
    {
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = NAMESPACE)]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class AppliedIdDocumentTypes : DocumentTypes
    {
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = NAMESPACE)]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class AppliedPaymentDocumentTypes : DocumentTypes
    {
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = NAMESPACE)]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class AppliedOtherDocumentTypes : DocumentTypes
    {
    }

    #endregion
    #endregion DocumentTypes

    #region TAttachment

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = NAMESPACE)]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class TAttachment : EgrnDocument.IAttachment<TFileDesc, TAttachmentFile, TReceivedInPaper, TQuantity>
    {
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("desc")]
        public string Desc { get; set; } = default!;

        [System.Xml.Serialization.XmlIgnore]
        public bool DescSpecified => !String.IsNullOrWhiteSpace(Desc);

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("fileDesc")]
        public TFileDesc FileDesc { get; set; } = default!;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("receivedInPaper")]
        public TReceivedInPaper ReceivedInPaper { get; set; } = default!;
    }
    #region TFileDesc
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = NAMESPACE)]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class TFileDesc : EgrnDocument.IFileDesc<TAttachmentFile>
    {
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("file")]
        public TAttachmentFile File { get; set; } = default!;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("signature")]
        public List<TAttachmentFile> Signature { get; set; } = default!;
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = NAMESPACE)]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class TAttachmentFile : EgrnDocument.IAttachmentFile
    {

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("fileURI")]
        public string FileURI { get; set; } = default!;

        [System.Xml.Serialization.XmlIgnore]
        public bool FileURISpecified => !string.IsNullOrWhiteSpace(FileURI);

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("md5sum")]
        public string MD5Sum { get; set; } = default!;

        [System.Xml.Serialization.XmlIgnore]
        public bool MD5SumSpecified => !string.IsNullOrWhiteSpace(MD5Sum);

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("fileSize", DataType = "integer")]
        public string FileSize { get; set; } = default!;

        [System.Xml.Serialization.XmlIgnore]
        public bool FileSizeSpecified => !string.IsNullOrEmpty(FileSize);

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("fileCreationDate")]
        public DateTime? FileCreationDate { get; set; } = default!;

        [System.Xml.Serialization.XmlIgnore]
        public bool FileCreationDateSpecified => FileCreationDate.HasValue;
    }
    #endregion TFileDesc

    #region TReceivedInPaper
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = NAMESPACE)]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class TReceivedInPaper : EgrnDocument.IReceivedInPaper<TQuantity>
    {
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("original")]
        public TQuantity Original { get; set; } = default!;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("copy")]
        public TQuantity Copy { get; set; } = default!;
    }
    #endregion TReceivedInPaper

    #region TQuantity
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = NAMESPACE)]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class TQuantity : EgrnDocument.IQuantity
    {
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("pageCount")]
        public int PageCount { get; set; } = default!;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("docCount")]
        public int DocCount { get; set; } = default!;
    }
    #endregion TQuantity
    #endregion TAttachment

    #region TDecisionAuthority

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = NAMESPACE)]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class TDecisionAuthority : TDocument
    {
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("series")]
        public string Series { get; set; } = default!;

        [System.Xml.Serialization.XmlIgnore]
        public bool SeriesSpecified => !string.IsNullOrWhiteSpace(Series);

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("issuer")]
        public TIssuerInfo Issuer { get; set; } = default!;
    }
    #endregion

    #region TAppliedDocument
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = NAMESPACE)]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class TAppliedDocument : TDocument
    {
    }
    #endregion TAppliedDocument

    #region TBasicRequestDocument

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TRequestDocument))]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = NAMESPACE)]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class TBasicRequestDocument : TBasicStrictDocument, EgrnDocument.IBasicRequestDocument
    {
    }
    #endregion TBasicRequestDocument

    #region TRequestDocument

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = NAMESPACE)]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class TRequestDocument : TBasicRequestDocument, EgrnDocument.IRequestDocument<DRequestDocument_v026.DRequestDocument>
    {
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("requestDocumentType")]
        public DRequestDocument_v026.DRequestDocument RequestDocumentType { get; set; } = default!;
    }
    #endregion TRequestDocument

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TPowerOfAttorneyRestr))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TPowerOfAttorneyApplied))]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = NAMESPACE)]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class TPowerOfAttorney : TStrictDocument
    {
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TPowerOfAttorneyApplied))]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = NAMESPACE)]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class TPowerOfAttorneyRestr : TPowerOfAttorney
    {
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = NAMESPACE)]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class TPowerOfAttorneyApplied : TPowerOfAttorneyRestr
    {
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TOtherAppliedDocument))]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = NAMESPACE)]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class TOtherDocumentRestr : TStrictDocument
    {
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = NAMESPACE)]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class TOtherAppliedDocument : TOtherDocumentRestr
    {
    }

    #region TPaymentDocument
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TPaymentDocumentRestr))]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = NAMESPACE)]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class TPaymentDocument : TStrictDocument
    {
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("supplierBillId")]
        public string SupplierBillId { get; set; } = default!;

        [System.Xml.Serialization.XmlIgnore]
        public bool SupplierBillIdSpecified => !string.IsNullOrWhiteSpace(SupplierBillId);

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("amount")]
        public long Amount { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("OKTMO")]
        public string OKTMO { get; set; } = default!;

        [System.Xml.Serialization.XmlIgnore]
        public bool OKTMOSpecified => !string.IsNullOrWhiteSpace(OKTMO);

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("BIC")]
        public string BIC { get; set; } = default!;

        [System.Xml.Serialization.XmlIgnore]
        public bool BICSpecified => !string.IsNullOrWhiteSpace(BIC);

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("bankName")]
        public string BankName { get; set; } = default!;

        [System.Xml.Serialization.XmlIgnore]
        public bool BankNameSpecified => !string.IsNullOrWhiteSpace(BankName);

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("settlementAccount")]
        public string SettlementAccount { get; set; } = default!;

        [System.Xml.Serialization.XmlIgnore]
        public bool SettlementAccountSpecified => !string.IsNullOrWhiteSpace(SettlementAccount);

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("payerFullName")]
        public string PayerFullName { get; set; } = default!;

        [System.Xml.Serialization.XmlIgnore]
        public bool PayerFullNameSpecified => !string.IsNullOrWhiteSpace(PayerFullName);

        /// <remarks/>
        [System.Xml.Serialization.XmlArrayAttribute("idPayers")]
        [System.Xml.Serialization.XmlArrayItemAttribute("idPayer", IsNullable = false)]
        public List<string> IDPayers { get; set; } = default!;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("offline")]
        public TOffline Offline { get; set; } = default!;
    }

    #region TOffline
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = NAMESPACE)]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class TOffline
    {
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("offlineUIN")]
        public bool OfflineUIN { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("altPayerIdentifier")]
        [System.Xml.Serialization.XmlElementAttribute("unifiedPayerIdentifier")]
        [System.Xml.Serialization.XmlChoiceIdentifierAttribute("PayerIdentifierType")]
        public string PayerIdentifier { get; set; } = default!;

        [System.Xml.Serialization.XmlIgnore]
        public bool PayerIdentifierSpecified => !string.IsNullOrWhiteSpace(PayerIdentifier);

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public PayerIdentifierType PayerIdentifierType { get; set; }
    }

    #region PayerIdentifierType
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = NAMESPACE, IncludeInSchema = false)]
    public enum PayerIdentifierType
    {

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("altPayerIdentifier")]
        AltPayerIdentifier,

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("unifiedPayerIdentifier")]
        UnifiedPayerIdentifier,
    }

    #endregion
    #endregion TOffline

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = NAMESPACE)]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class TPaymentDocumentRestr : TPaymentDocument
    {
    }
    #endregion TPaymentDocument

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TIdDocumentRestr))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TIdAppliedDocument))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TLegalAct))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TLegalActMIV))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TLegalActRestr))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TLegalActApplied))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TMapPlanDocumentRestr))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TMapPlanDocumentApplied))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TInterdepDocument))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TInterdepDocumentApplied))]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = NAMESPACE)]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class TDocumentWithNumber : TStrictDocument
    {
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TIdAppliedDocument))]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = NAMESPACE)]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class TIdDocumentRestr : TDocumentWithNumber
    {
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = NAMESPACE)]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class TIdAppliedDocument : TIdDocumentRestr
    {
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TLegalActMIV))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TLegalActRestr))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TLegalActApplied))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TMapPlanDocumentRestr))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TMapPlanDocumentApplied))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TInterdepDocument))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TInterdepDocumentApplied))]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = NAMESPACE)]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class TLegalAct : TDocumentWithNumber
    {
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("officialPublicationSource")]
        public string OfficialPublicationSource { get; set; } = default!;

        [System.Xml.Serialization.XmlIgnore]
        public bool OfficialPublicationSourceSpecified => !string.IsNullOrWhiteSpace(OfficialPublicationSource);
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = NAMESPACE)]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class TLegalActMIV : TLegalAct
    {
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TLegalActApplied))]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = NAMESPACE)]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class TLegalActRestr : TLegalAct
    {
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = NAMESPACE)]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class TLegalActApplied : TLegalActRestr
    {
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TMapPlanDocumentApplied))]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = NAMESPACE)]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class TMapPlanDocumentRestr : TLegalAct
    {
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = NAMESPACE)]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class TMapPlanDocumentApplied : TMapPlanDocumentRestr
    {
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TInterdepDocumentApplied))]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = NAMESPACE)]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class TInterdepDocument : TLegalAct
    {
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("accountNumber")]
        public string AccountNumber { get; set; } = default!;

        [System.Xml.Serialization.XmlIgnore]
        public bool AccountNumberSpecified => !string.IsNullOrWhiteSpace(AccountNumber);
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = NAMESPACE)]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class TInterdepDocumentApplied : TInterdepDocument
    {
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = NAMESPACE)]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class TDocumentSeries : TStrictDocument
    {
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = NAMESPACE)]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class TConfirmPrivilegeApplied : TConfirmPrivilege
    {
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = NAMESPACE)]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class TSomeAppliedDocuments : TBasicSomeDocument
    {
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = NAMESPACE)]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class TSomeInterdepDocument : TBasicSomeDocument
    {
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = NAMESPACE)]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class TSomeDocument : TBasicSomeDocument
    {
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = NAMESPACE)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = NAMESPACE, IsNullable = true)]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class TSomeRepresentativeDocument
    {
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("document", typeof(TStrictDocument))]
        [System.Xml.Serialization.XmlElementAttribute("legalAct", typeof(TLegalAct))]
        [System.Xml.Serialization.XmlElementAttribute("powerOfAttorney", typeof(TPowerOfAttorney))]
        public TStrictDocument Document { get; set; } = default!;
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = NAMESPACE)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = NAMESPACE, IsNullable = true)]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class idPayersType
    {
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("idPayer")]
        public List<string> IdPayer { get; set; } = default!;
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = NAMESPACE)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = NAMESPACE, IsNullable = true)]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class TIdentificationCodePayment
    {
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("number")]
        public string Number { get; set; } = default!;

        [System.Xml.Serialization.XmlIgnore]
        public bool NumberSpecified => !String.IsNullOrWhiteSpace(Number);

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("date", DataType = "date")]
        public DateTime? Date { get; set; } = default!;

        [System.Xml.Serialization.XmlIgnore]
        public bool DateSpecified => Date.HasValue && Date.HasValue;
    }

    #region TBankDetails
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = NAMESPACE)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = NAMESPACE, IsNullable = true)]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class TBankDetails
    {
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("settlementAccount")]
        public string SettlementAccount { get; set; } = default!;

        [System.Xml.Serialization.XmlIgnore]
        public bool SettlementAccountSpecified => !string.IsNullOrWhiteSpace(SettlementAccount);

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("roomOffice")]
        public string RoomOffice { get; set; } = default!;

        [System.Xml.Serialization.XmlIgnore]
        public bool RoomOfficeSpecified => !string.IsNullOrWhiteSpace(RoomOffice);

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("bankName")]
        public string BankName { get; set; } = default!;

        [System.Xml.Serialization.XmlIgnore]
        public bool BankNameSpecified => !string.IsNullOrWhiteSpace(BankName);

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("address")]
        public TAddress_v026.TAddress Address { get; set; } = default!;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("BIC")]
        public string BIC { get; set; } = default!;

        [System.Xml.Serialization.XmlIgnore]
        public bool BICSpecified => !string.IsNullOrWhiteSpace(BIC);

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("correspondentAccount", DataType = "positiveInteger")]
        public string CorrespondentAccount { get; set; } = default!;

        [System.Xml.Serialization.XmlIgnore]
        public bool CorrespondentAccountSpecified => !string.IsNullOrWhiteSpace(CorrespondentAccount);

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("INN")]
        public string INN { get; set; } = default!;

        [System.Xml.Serialization.XmlIgnore]
        public bool INNSpecified => !string.IsNullOrWhiteSpace(INN);
    }
    #endregion TBankDetails

    #region TSizeExcessivelyPaidAmount
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = NAMESPACE)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = NAMESPACE, IsNullable = true)]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class TSizeExcessivelyPaidAmount
    {
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("amount")]
        public long Amount { get; set; } = default!;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("amountWords")]
        public string AmountWords { get; set; } = default!;

        [System.Xml.Serialization.XmlIgnore]
        public bool AmountWordsSpecified => !string.IsNullOrWhiteSpace(AmountWords);
    }
    #endregion
}
