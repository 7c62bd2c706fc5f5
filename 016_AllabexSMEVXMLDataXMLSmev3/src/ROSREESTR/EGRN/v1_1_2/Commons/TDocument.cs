using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using Allabex.SMEV.XML.XML;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.Dictionary;

namespace Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons
{
	/// <summary>
	///Тип, описывающий часто встречающиеся документы
	/// </summary>
	public class TDocument_v0_1
	{

		/// <summary>
		/// Пространство имен схемы
		/// </summary>
		public readonly static XmlQualifiedName QualifiedName = new XmlQualifiedName("doc", "http://rosreestr.ru/services/v0.1/commons/Documents");

		/// <summary>
		/// Пространство имен схемы
		/// </summary>
		public const string NAMESPACE = "http://rosreestr.ru/services/v0.1/commons/Documents";

		public static string XSD { get => AssemblyResources.GetResourceUri("Resources/XSD/Smev3/ROSREESTR/EGRN/v1_1_2/Commons/TDocument.xsd"); }

		/// <summary>
		/// Документ с указанием ID другого документа
		/// </summary>
		[GeneratedCode("System.Xml", "4.6.1590.0")]
		[Serializable]
		[DesignerCategory("code")]
		[XmlType(Namespace = "http://rosreestr.ru/services/v0.1/commons/Documents")]
		[XmlRoot(Namespace = "http://rosreestr.ru/services/v0.1/commons/Documents", IsNullable = true)]
		public class TDocumentRefer : EgrnDocument.IDocumentRefer
		{

		/// <summary>
		/// Идентификатор документа, на который идет ссылка
		/// </summary>
		[XmlAttribute("documentID")]
		public string DocumentID { get; set; }

		/// <summary>
		/// Удаляет из сериализации проперть DocumentID в случае, если она null или пустая
		/// </summary>
		[XmlIgnore]
		public bool DocumentIDSpecified { get => !string.IsNullOrWhiteSpace(DocumentID);
		}
		}

		/// <summary>
		/// Базовый тип документа
		/// </summary>
		[GeneratedCode("System.Xml", "4.6.1590.0")]
		[Serializable]
		[DesignerCategory("code")]
		[XmlInclude(typeof(TSomeInterdepDocument))]
		[XmlInclude(typeof(TSomeDocument))]
		[XmlType(Namespace = "http://rosreestr.ru/services/v0.1/commons/Documents")]
		[XmlRoot(Namespace = "http://rosreestr.ru/services/v0.1/commons/Documents", IsNullable = true)]
		public class TBasicSomeDocument
		{

		/// <summary>
		/// Документ
		/// </summary>
		[XmlElement("confirmPrivilege", typeof(TConfirmPrivilege))]

		[XmlElement("document", typeof(TDocument))]

		[XmlElement("idDocument", typeof(TIdDocumentRestr))]

		[XmlElement("interdepDocument", typeof(TInterdepDocument))]

		[XmlElement("legalAct", typeof(TLegalAct))]

		[XmlElement("mapPlanDocument", typeof(TMapPlanDocumentRestr))]

		[XmlElement("otherDocument", typeof(TOtherDocumentRestr))]

		[XmlElement("paymentDocument", typeof(TPaymentDocumentRestr))]

		[XmlElement("powerOfAttorney", typeof(TPowerOfAttorneyRestr))]

		public TDocument Document { get; set; }
		}

		/// <summary>
		/// Документ, удостоверяющий льготу (внеочередной порядок)
		/// </summary>
		[GeneratedCode("System.Xml", "4.6.1590.0")]
		[Serializable]
		[DesignerCategory("code")]
		[XmlType(Namespace = "http://rosreestr.ru/services/v0.1/commons/Documents")]
		public class TConfirmPrivilege : TStrictDocument
		{
		}

		/// <summary>
		/// Строгий документ
		/// </summary>
		[GeneratedCode("System.Xml", "4.6.1590.0")]
		[Serializable]
		[DesignerCategory("code")]
		[XmlInclude(typeof(TConfirmPrivilege))]
		[XmlInclude(typeof(TPowerOfAttorneyRestr))]
		[XmlInclude(typeof(TOtherDocumentRestr))]
		[XmlInclude(typeof(TPaymentDocument))]
		[XmlInclude(typeof(TPaymentDocumentRestr))]
		[XmlInclude(typeof(TDocumentWithNumber))]
		[XmlInclude(typeof(TIdDocumentRestr))]
		[XmlInclude(typeof(TLegalAct))]
		[XmlInclude(typeof(TLegalActRestr))]
		[XmlInclude(typeof(TMapPlanDocumentRestr))]
		[XmlInclude(typeof(TInterdepDocument))]
		[XmlInclude(typeof(TDocumentSeries))]
		[XmlType(Namespace = "http://rosreestr.ru/services/v0.1/commons/Documents")]
		public class TStrictDocument : TBasicStrictDocument
		{
		}

		/// <summary>
		/// Базовый строгий документ
		/// </summary>
		[GeneratedCode("System.Xml", "4.6.1590.0")]
		[Serializable]
		[XmlInclude(typeof(TBasicRequestDocument))]
		[XmlInclude(typeof(TRequestDocument))]
		[XmlInclude(typeof(TStrictDocument))]
		[XmlInclude(typeof(TConfirmPrivilege))]
		[XmlInclude(typeof(TPowerOfAttorneyRestr))]
		[XmlInclude(typeof(TOtherDocumentRestr))]
		[XmlInclude(typeof(TPaymentDocument))]
		[XmlInclude(typeof(TPaymentDocumentRestr))]
		[XmlInclude(typeof(TDocumentWithNumber))]
		[XmlInclude(typeof(TIdDocumentRestr))]
		[XmlInclude(typeof(TLegalAct))]
		[XmlInclude(typeof(TLegalActRestr))]
		[XmlInclude(typeof(TMapPlanDocumentRestr))]
		[XmlInclude(typeof(TInterdepDocument))]
		[XmlInclude(typeof(TDocumentSeries))]
		[DesignerCategory("code")]
		[XmlType(Namespace = "http://rosreestr.ru/services/v0.1/commons/Documents")]
		public class TBasicStrictDocument : TDocument, EgrnDocument.IBasicStrictDocument
		{

		/// <summary>
		/// Серия документа
		/// </summary>
		[XmlElement("series")]
		public string Series { get; set; }

		/// <summary>
		/// Удаляет из сериализации проперть Series в случае, если она null или пустая
		/// </summary>
		[XmlIgnore]
		public bool SeriesSpecified { get => !string.IsNullOrWhiteSpace(Series);
		}

		/// <summary>
		/// Сведения об организации, выдавшей документ
		/// </summary>
		[XmlElement("issuer")]
		public TIssuerInfo Issuer { get; set; }

		/// <summary>
		/// Строка с датой в формате ДД.ММ.ГГГГ
		/// </summary>
		[XmlElement("durationStart", DataType = "date")]
		public DateTime? DurationStart { get; set; }

		/// <summary>
		/// Удаляет из сериализации проперть DurationStart в случае, если она null или пустая
		/// </summary>
		[XmlIgnore]
		public bool DurationStartSpecified { get => DurationStart.HasValue;
		}

		/// <summary>
		/// Строка с датой в формате ДД.ММ.ГГГГ
		/// </summary>
		[XmlElement("durationStop", DataType = "date")]
		public DateTime? DurationStop { get; set; }

		/// <summary>
		/// Удаляет из сериализации проперть DurationStop в случае, если она null или пустая
		/// </summary>
		[XmlIgnore]
		public bool DurationStopSpecified { get => DurationStop.HasValue;
		}

		/// <summary>
		/// Сведения о нотариусе
		/// </summary>
		[XmlElement("notaryInfo")]
		public TNotaryInfo NotaryInfo { get; set; }
		}

		/// <summary>
		/// Тип, описывающий сведения об организации-поставщике информации
		/// </summary>
		[GeneratedCode("System.Xml", "4.6.1590.0")]
		[Serializable]
		[DesignerCategory("code")]
		[XmlType(Namespace = "http://rosreestr.ru/services/v0.1/commons/Documents")]
		public class TIssuerInfo : EgrnDocument.IIssuerInfo
		{

		/// <summary>
		/// Код органа, выдавшего документ (соответствует коду ФНС из государственного информационного ресурса по соответствующим кодам, например, для налоговых органов – по КНО, для органов записи актов гражданского состояния – по ОКОГУ)
		/// </summary>
		[XmlElement("code")]
		public string Code { get; set; }

		/// <summary>
		/// Удаляет из сериализации проперть Code в случае, если она null или пустая
		/// </summary>
		[XmlIgnore]
		public bool CodeSpecified { get => !string.IsNullOrWhiteSpace(Code);
		}

		/// <summary>
		/// Полное наименование организации или ведомства
		/// </summary>
		[XmlElement("name")]
		public string Name { get; set; }

		/// <summary>
		/// Удаляет из сериализации проперть Name в случае, если она null или пустая
		/// </summary>
		[XmlIgnore]
		public bool NameSpecified { get => !string.IsNullOrWhiteSpace(Name);
		}
		}

		/// <summary>
		/// Тип, описывающий сведения о нотариусе
		/// </summary>
		[GeneratedCode("System.Xml", "4.6.1590.0")]
		[Serializable]
		[DesignerCategory("code")]
		[XmlType(Namespace = "http://rosreestr.ru/services/v0.1/commons/Documents")]
		public class TNotaryInfo
		{

		/// <summary>
		/// Наименование реестра
		/// </summary>
		[XmlElement("register")]
		public string Register { get; set; }

		/// <summary>
		/// Удаляет из сериализации проперть Register в случае, если она null или пустая
		/// </summary>
		[XmlIgnore]
		public bool RegisterSpecified { get => !string.IsNullOrWhiteSpace(Register);
		}

		/// <summary>
		/// Номер в реестре
		/// </summary>
		[XmlElement("registryNumber")]
		public string RegistryNumber { get; set; }

		/// <summary>
		/// Удаляет из сериализации проперть RegistryNumber в случае, если она null или пустая
		/// </summary>
		[XmlIgnore]
		public bool RegistryNumberSpecified { get => !string.IsNullOrWhiteSpace(RegistryNumber);
		}

		/// <summary>
		/// Строка с датой в формате ДД.ММ.ГГГГ
		/// </summary>
		[XmlElement("dateOfCertification", DataType = "date")]
		public DateTime? DateOfCertification { get; set; }

		/// <summary>
		/// Удаляет из сериализации проперть DateOfCertification в случае, если она null или пустая
		/// </summary>
		[XmlIgnore]
		public bool DateOfCertificationSpecified { get => DateOfCertification.HasValue;
		}
		}

		/// <summary>
		/// Базовый тип документа
		/// </summary>
		[GeneratedCode("System.Xml", "4.6.1590.0")]
		[Serializable]
		[XmlInclude(typeof(TDecisionAuthority))]
		[XmlInclude(typeof(TBasicStrictDocument))]
		[XmlInclude(typeof(TBasicRequestDocument))]
		[XmlInclude(typeof(TRequestDocument))]
		[XmlInclude(typeof(TStrictDocument))]
		[XmlInclude(typeof(TConfirmPrivilege))]
		[XmlInclude(typeof(TPowerOfAttorneyRestr))]
		[XmlInclude(typeof(TOtherDocumentRestr))]
		[XmlInclude(typeof(TPaymentDocument))]
		[XmlInclude(typeof(TPaymentDocumentRestr))]
		[XmlInclude(typeof(TDocumentWithNumber))]
		[XmlInclude(typeof(TIdDocumentRestr))]
		[XmlInclude(typeof(TLegalAct))]
		[XmlInclude(typeof(TLegalActRestr))]
		[XmlInclude(typeof(TMapPlanDocumentRestr))]
		[XmlInclude(typeof(TInterdepDocument))]
		[XmlInclude(typeof(TDocumentSeries))]
		[DesignerCategory("code")]
		[XmlType(Namespace = "http://rosreestr.ru/services/v0.1/commons/Documents")]
		public class TDocument : Xml, EgrnDocument.IDocument
		{

		/// <summary>
		/// Конструктор
		/// </summary>
		public TDocument()
		{
		Namespaces.Add("doc", NAMESPACE);
		}

		/// <summary>
		/// Типы данных, которые хранятся в документе. 
		/// </summary>
		[XmlElement("documentTypes")]
		public List<DocumentTypes> DocumentTypes { get; set; }

		/// <summary>
		/// Название документа
		/// </summary>
		[XmlElement("name")]
		public string Name { get; set; }

		/// <summary>
		/// Удаляет из сериализации проперть Name в случае, если она null или пустая
		/// </summary>
		[XmlIgnore]
		public bool NameSpecified { get => !string.IsNullOrWhiteSpace(Name);
		}

		/// <summary>
		/// Номер документа
		/// </summary>
		[XmlElement("number")]
		public string Number { get; set; }

		/// <summary>
		/// Удаляет из сериализации проперть Number в случае, если она null или пустая
		/// </summary>
		[XmlIgnore]
		public bool NumberSpecified { get => !string.IsNullOrWhiteSpace(Number);
		}

		/// <summary>
		/// Строка с датой в формате ДД.ММ.ГГГГ
		/// </summary>
		[XmlElement("issueDate", DataType = "date")]
		public DateTime? IssueDate { get; set; }

		/// <summary>
		/// Удаляет из сериализации проперть IssueDate в случае, если она null или пустая
		/// </summary>
		[XmlIgnore]
		public bool IssueDateSpecified { get => IssueDate.HasValue;
		}

		/// <summary>
		/// Описание вложения
		/// </summary>
		[XmlElement("attachment")]
		public TAttachment Attachment { get; set; }

		/// <summary>
		/// Список примечаний для документа
		/// </summary>
		[XmlElement("notes")]
		public List<Commons_v0_1.TNote> Notes { get; set; }

		/// <summary>
		/// Атрибут с идентификатором участника предоставляет возможность ссылаться в документе на других участников
		/// </summary>
		[XmlAttribute("_id", DataType = "token")]
		public string ID { get; set; }

		/// <summary>
		/// Удаляет из сериализации проперть ID в случае, если она null или пустая
		/// </summary>
		[XmlIgnore]
		public bool IDSpecified { get => !string.IsNullOrWhiteSpace(ID);
		}
		}

		/// <summary>
		/// Типы данных, которые хранятся в документе. 
		/// </summary>
		[GeneratedCode("System.Xml", "4.6.1590.0")]
		[Serializable]
		[DesignerCategory("code")]
		[XmlType(Namespace = "http://rosreestr.ru/services/v0.1/commons/Documents")]
		public class DocumentTypes
		{

		/// <summary>
		/// Код типа документа из справочника "Типы документов"
		/// </summary>
		[XmlElement("documentTypeCode", typeof(DDocument_v0_1.DDocument?))]
		[XmlElement("representativeDocTypeCode", typeof(DDocument_v0_1.DDocument?))]
		[XmlChoiceIdentifier("DocumentCodeType")]
		public DDocument_v0_1.DDocument? DocumentCode { get; set; }

		/// <summary>
		/// Удаляет из сериализации проперть DocumentCode в случае, если она null или пустая
		/// </summary>
		[XmlIgnore]
		public bool DocumentCodeSpecified { get => DocumentCode.HasValue;
		}

		[XmlIgnore]
		public DocumentCodeType DocumentCodeType { get; set; }
		}

		/// <summary>
		/// Типы, которые хранятся в документе
		/// </summary>
		[GeneratedCode("System.Xml", "4.6.1590.0")]
		[Serializable]
		[XmlType(Namespace = "http://rosreestr.ru/services/v0.1/commons/Documents", IncludeInSchema = false)]
		public enum DocumentCodeType
		{

		/// <remarks/>
		[XmlEnum("documentTypeCode")]
		DocumentTypeCode,

		/// <remarks/>
		[XmlEnum("representativeDocTypeCode")]
		RepresentativeDocTypeCode,
		}

		/// <summary>
		/// Описание вложения
		/// </summary>
		[GeneratedCode("System.Xml", "4.6.1590.0")]
		[Serializable]
		[DesignerCategory("code")]
		[XmlType(Namespace = "http://rosreestr.ru/services/v0.1/commons/Documents")]
		public class TAttachment : EgrnDocument.IAttachment<TFileDesc, TAttachmentFile, TReceivedInPaper, TQuantity>
		{

		/// <summary>
		/// Описание вложения
		/// </summary>
		[XmlElement("desc")]
		public string Desc { get; set; }

		/// <summary>
		/// Удаляет из сериализации проперть Desc в случае, если она null или пустая
		/// </summary>
		[XmlIgnore]
		public bool DescSpecified { get => !string.IsNullOrWhiteSpace(Desc);
		}

		/// <summary>
		/// Сведения о файле
		/// </summary>
		[XmlElement("fileDesc")]
		public TFileDesc FileDesc { get; set; }

		/// <summary>
		/// Сведения о документах на бумажном носителе, по объему или комплектации не соответствующих электронному документу, передаваемому ведомству 
		/// </summary>
		[XmlElement("receivedInPaper")]
		public TReceivedInPaper ReceivedInPaper { get; set; }
		}

		/// <summary>
		/// Сведения о файле
		/// </summary>
		[GeneratedCode("System.Xml", "4.6.1590.0")]
		[Serializable]
		[DesignerCategory("code")]
		[XmlType(Namespace = "http://rosreestr.ru/services/v0.1/commons/Documents")]
		public class TFileDesc : EgrnDocument.IFileDesc<TAttachmentFile>
		{

		/// <summary>
		/// Описание файла
		/// </summary>
		[XmlElement("file")]
		public TAttachmentFile File { get; set; }

		/// <summary>
		/// Электронные подписи к файлу
		/// </summary>
		[XmlElement("signature")]
		public List<TAttachmentFile> Signature { get; set; }
		}

		/// <summary>
		/// Описание файла
		/// </summary>
		[GeneratedCode("System.Xml", "4.6.1590.0")]
		[Serializable]
		[DesignerCategory("code")]
		[XmlType(Namespace = "http://rosreestr.ru/services/v0.1/commons/Documents")]
		public class TAttachmentFile : EgrnDocument.IAttachmentFile
		{

		/// <summary>
		/// URI файла в транспортном контейнере
		/// </summary>
		[XmlElement("fileURI")]
		public string FileURI { get; set; }

		/// <summary>
		/// Удаляет из сериализации проперть FileURI в случае, если она null или пустая
		/// </summary>
		[XmlIgnore]
		public bool FileURISpecified { get => !string.IsNullOrWhiteSpace(FileURI);
		}

		/// <summary>
		/// Контроля целостности переданных неизменяемых данных
		/// </summary>
		[XmlElement("md5sum")]
		public string MD5Sum { get; set; }

		/// <summary>
		/// Удаляет из сериализации проперть MD5Sum в случае, если она null или пустая
		/// </summary>
		[XmlIgnore]
		public bool MD5SumSpecified { get => !string.IsNullOrWhiteSpace(MD5Sum);
		}

		/// <summary>
		/// Размер файла (байт)
		/// </summary>
		[XmlElement("fileSize", DataType = "integer")]
		public string FileSize { get; set; }

		/// <summary>
		/// Удаляет из сериализации проперть FileSize в случае, если она null или пустая
		/// </summary>
		[XmlIgnore]
		public bool FileSizeSpecified { get => !string.IsNullOrEmpty(FileSize);
		}

		/// <summary>
		/// Строка с датой в формате ДД.ММ.ГГГГ (атрибут типа file)
		/// </summary>
		[XmlElement("fileCreationDate", DataType = "date")]
		public DateTime? FileCreationDate { get; set; }

		/// <summary>
		/// Удаляет из сериализации проперть FileCreationDate в случае, если она null или пустая
		/// </summary>
		[XmlIgnore]
		public bool FileCreationDateSpecified { get => FileCreationDate.HasValue;
		}
		}

		/// <summary>
		/// Сведения о документах на бумажном носителе, по объему или комплектации не соответствующих электронному документу, передаваемому ведомству 
		/// </summary>
		[GeneratedCode("System.Xml", "4.6.1590.0")]
		[Serializable]
		[DesignerCategory("code")]
		[XmlType(Namespace = "http://rosreestr.ru/services/v0.1/commons/Documents")]
		public class TReceivedInPaper : EgrnDocument.IReceivedInPaper<TQuantity>
		{

		/// <summary>
		/// Количество страниц, документов в оригинале
		/// </summary>
		[XmlElement("original")]
		public TQuantity Original { get; set; }

		/// <summary>
		/// Количество страниц, документов в копиях
		/// </summary>
		[XmlElement("copy")]
		public TQuantity Copy { get; set; }
		}

		/// <summary>
		/// Тип, описывающий количество страниц или документов в оригинале или копии
		/// </summary>
		[GeneratedCode("System.Xml", "4.6.1590.0")]
		[Serializable]
		[DesignerCategory("code")]
		[XmlType(Namespace = "http://rosreestr.ru/services/v0.1/commons/Documents")]
		public class TQuantity : EgrnDocument.IQuantity
		{

		/// <summary>
		/// Количество страниц (в форматах PDF и TIFF будет соответствовать общему количеству страниц) 
		/// </summary>
		[XmlElement("pageCount")]
		public int PageCount { get; set; }

		/// <summary>
		/// Количество документов в пакете и контейнере (условное бумажное количество - для присоединенной подписи, если файл в формате отличном от XML)
		/// </summary>
		[XmlElement("docCount")]
		public int DocCount { get; set; }
		}

		/// <summary>
		/// Документ-основание
		/// </summary>
		[GeneratedCode("System.Xml", "4.6.1590.0")]
		[Serializable]
		[DesignerCategory("code")]
		[XmlType(Namespace = "http://rosreestr.ru/services/v0.1/commons/Documents")]
		public class TDecisionAuthority : TDocument
		{

		/// <summary>
		/// Серия
		/// </summary>
		[XmlElement("series")]
		public string Series { get; set; }

		/// <summary>
		/// Удаляет из сериализации проперть Series в случае, если она null или пустая
		/// </summary>
		[XmlIgnore]
		public bool SeriesSpecified { get => !string.IsNullOrWhiteSpace(Series);
		}

		/// <summary>
		/// Сведения об организации, выдавшей документ
		/// </summary>
		[XmlElement("issuer")]
		public TIssuerInfo Issuer { get; set; }
		}

		/// <summary>
		/// Документ запроса выписки
		/// </summary>
		[GeneratedCode("System.Xml", "4.6.1590.0")]
		[Serializable]
		[DesignerCategory("code")]
		[XmlInclude(typeof(TRequestDocument))]
		[XmlType(Namespace = "http://rosreestr.ru/services/v0.1/commons/Documents")]
		public class TBasicRequestDocument : TBasicStrictDocument, EgrnDocument.IBasicRequestDocument
		{
		}

		/// <summary>
		/// Справка о состоянии расчетов по взносам на капитальный ремонт
		/// </summary>
		[GeneratedCode("System.Xml", "4.6.1590.0")]
		[Serializable]
		[DesignerCategory("code")]
		[XmlType(Namespace = "http://rosreestr.ru/services/v0.1/commons/Documents")]
		public class TRequestDocument : TBasicRequestDocument, EgrnDocument.IRequestDocument<Dictionary.DRequestDocument_v0_1.DRequestDocument>
		{

		/// <summary>
		/// Тип документа запроса
		/// </summary>
		[XmlElement("requestDocumentType")]
		public Dictionary.DRequestDocument_v0_1.DRequestDocument RequestDocumentType { get; set; }
		}

		/// <summary>
		/// Доверенность
		/// </summary>
		[GeneratedCode("System.Xml", "4.6.1590.0")]
		[Serializable]
		[DesignerCategory("code")]
		[XmlType(Namespace = "http://rosreestr.ru/services/v0.1/commons/Documents")]
		public class TPowerOfAttorneyRestr : TStrictDocument
		{
		}

		/// <summary>
		/// Прочий документ
		/// </summary>
		[GeneratedCode("System.Xml", "4.6.1590.0")]
		[Serializable]
		[DesignerCategory("code")]
		[XmlType(Namespace = "http://rosreestr.ru/services/v0.1/commons/Documents")]
		public class TOtherDocumentRestr : TStrictDocument
		{
		}

		/// <summary>
		/// Платежный документ
		/// </summary>
		[GeneratedCode("System.Xml", "4.6.1590.0")]
		[Serializable]
		[DesignerCategory("code")]
		[XmlInclude(typeof(TPaymentDocumentRestr))]
		[XmlType(Namespace = "http://rosreestr.ru/services/v0.1/commons/Documents")]
		public class TPaymentDocument : TStrictDocument
		{

		/// <summary>
		/// УИП
		/// </summary>
		[XmlElement("supplierBillId")]
		public string SupplierBillId { get; set; }

		/// <summary>
		/// Удаляет из сериализации проперть SupplierBillId в случае, если она null или пустая
		/// </summary>
		[XmlIgnore]
		public bool SupplierBillIdSpecified { get => !string.IsNullOrWhiteSpace(SupplierBillId);
		}

		/// <summary>
		/// Целая часть суммы платежа в копейках
		/// </summary>
		[XmlElement("amount")]
		public long Amount { get; set; }

		/// <summary>
		/// ОКТМО администратора платежа
		/// </summary>
		[XmlElement("OKTMO")]
		public string OKTMO { get; set; }

		/// <summary>
		/// Удаляет из сериализации проперть OKTMO в случае, если она null или пустая
		/// </summary>
		[XmlIgnore]
		public bool OKTMOSpecified { get => !string.IsNullOrWhiteSpace(OKTMO);
		}

		/// <summary>
		/// БИК банка
		/// </summary>
		[XmlElement("BIC")]
		public string BIC { get; set; }

		/// <summary>
		/// Удаляет из сериализации проперть BIC в случае, если она null или пустая
		/// </summary>
		[XmlIgnore]
		public bool BICSpecified { get => !string.IsNullOrWhiteSpace(BIC);
		}

		/// <summary>
		/// Наименование банка
		/// </summary>
		[XmlElement("bankName")]
		public string BankName { get; set; }

		/// <summary>
		/// Удаляет из сериализации проперть BankName в случае, если она null или пустая
		/// </summary>
		[XmlIgnore]
		public bool BankNameSpecified { get => !string.IsNullOrWhiteSpace(BankName);
		}

		/// <summary>
		/// Номер счета
		/// </summary>
		[XmlElement("settlementAccount")]
		public string SettlementAccount { get; set; }

		/// <summary>
		/// Удаляет из сериализации проперть SettlementAccount в случае, если она null или пустая
		/// </summary>
		[XmlIgnore]
		public bool SettlementAccountSpecified { get => !string.IsNullOrWhiteSpace(SettlementAccount);
		}

		[XmlElement("payerFullName")]
		public string PayerFullName { get; set; }

		/// <summary>
		/// Удаляет из сериализации проперть PayerFullName в случае, если она null или пустая
		/// </summary>
		[XmlIgnore]
		public bool PayerFullNameSpecified { get => !string.IsNullOrWhiteSpace(PayerFullName);
		}


		/// <summary>
		/// Список id плательщиков. Используется, если платежные реквизиты актуальны для нескольких плательщиков.
		/// </summary>
		[XmlArray("idPayers")]
		[XmlArrayItem("idPayer", IsNullable = false)]
		public List<string> IDPayers { get; set; }

		/// <summary>
		/// Информация об оффлайн-платеже
		/// </summary>
		[XmlElement("offline")]
		public TOffline Offline { get; set; }
		}

		/// <summary>
		/// Тип для описания платежа, авторизованного вне Системы
		/// </summary>
		[GeneratedCode("System.Xml", "4.6.1590.0")]
		[Serializable]
		[DesignerCategory("code")]
		[XmlType(Namespace = "http://rosreestr.ru/services/v0.1/commons/Documents")]
		public class TOffline
		{

		/// <summary>
		/// Стандартное поле PaymentId в поручении
		/// </summary>
		[XmlElement("offlineUIN")]
		public bool OfflineUIN { get; set; }

		/// <summary>
		/// ЕПД, назначение платежа или др. поле для передачи ИНН и ОКТМО плательщика
		/// </summary>
		[XmlElement("altPayerIdentifier", typeof(string))]

		[XmlElement("unifiedPayerIdentifier", typeof(string))]
		[XmlChoiceIdentifier("PayerIdentifierType")]
		public string PayerIdentifier { get; set; }

		/// <summary>
		/// Удаляет из сериализации проперть PayerIdentifier в случае, если она null или пустая
		/// </summary>
		[XmlIgnore]
		public bool PayerIdentifierSpecified { get => !string.IsNullOrWhiteSpace(PayerIdentifier);
		}

		[XmlIgnore]
		public PayerIdentifierType PayerIdentifierType { get; set; }
		}

		/// <summary>
		/// Типы, которые хранятся в документе
		/// </summary>
		[GeneratedCode("System.Xml", "4.6.1590.0")]
		[Serializable]
		[XmlType(Namespace = "http://rosreestr.ru/services/v0.1/commons/Documents", IncludeInSchema = false)]
		public enum PayerIdentifierType
		{

		/// <remarks/>
		[XmlEnum("altPayerIdentifier")]
		AltPayerIdentifier,

		/// <remarks/>
		[XmlEnum("unifiedPayerIdentifier")]
		UnifiedPayerIdentifier,
		}

		/// <summary>
		/// Платежный документ
		/// </summary>
		[GeneratedCode("System.Xml", "4.6.1590.0")]
		[Serializable]
		[DesignerCategory("code")]
		[XmlType(Namespace = "http://rosreestr.ru/services/v0.1/commons/Documents")]
		public class TPaymentDocumentRestr : TPaymentDocument
		{
		}

		/// <summary>
		/// Документ, удостоверяющий личность
		/// </summary>
		[GeneratedCode("System.Xml", "4.6.1590.0")]
		[Serializable]
		[DesignerCategory("code")]
		[XmlInclude(typeof(TIdDocumentRestr))]
		[XmlInclude(typeof(TLegalAct))]
		[XmlInclude(typeof(TLegalActRestr))]
		[XmlInclude(typeof(TMapPlanDocumentRestr))]
		[XmlInclude(typeof(TInterdepDocument))]
		[XmlType(Namespace = "http://rosreestr.ru/services/v0.1/commons/Documents")]
		public class TDocumentWithNumber : TStrictDocument
		{
		}

		/// <summary>
		/// Документ, удостоверяющий личность
		/// </summary>
		[GeneratedCode("System.Xml", "4.6.1590.0")]
		[Serializable]
		[DesignerCategory("code")]
		[XmlType(Namespace = "http://rosreestr.ru/services/v0.1/commons/Documents")]
		public class TIdDocumentRestr : TDocumentWithNumber
		{
		}

		/// <summary>
		/// Правовой акт
		/// </summary>
		[GeneratedCode("System.Xml", "4.6.1590.0")]
		[Serializable]
		[DesignerCategory("code")]
		[XmlInclude(typeof(TLegalActRestr))]
		[XmlInclude(typeof(TMapPlanDocumentRestr))]
		[XmlInclude(typeof(TInterdepDocument))]
		[XmlType(Namespace = "http://rosreestr.ru/services/v0.1/commons/Documents")]
		public class TLegalAct : TDocumentWithNumber
		{

		/// <summary>
		/// Источник официального опубликования
		/// </summary>
		[XmlElement("officialPublicationSource")]
		public string OfficialPublicationSource { get; set; }

		/// <summary>
		/// Удаляет из сериализации проперть OfficialPublicationSource в случае, если она null или пустая
		/// </summary>
		[XmlIgnore]
		public bool OfficialPublicationSourceSpecified { get => !string.IsNullOrWhiteSpace(OfficialPublicationSource);
		}
		}

		/// <summary>
		/// Правовой акт
		/// </summary>
		[GeneratedCode("System.Xml", "4.6.1590.0")]
		[Serializable]
		[DesignerCategory("code")]
		[XmlType(Namespace = "http://rosreestr.ru/services/v0.1/commons/Documents")]
		public class TLegalActRestr : TLegalAct
		{
		}

		/// <summary>
		/// Акт об изменении в части сведений об определении местоположения
		/// </summary>
		[GeneratedCode("System.Xml", "4.6.1590.0")]
		[Serializable]
		[DesignerCategory("code")]
		[XmlType(Namespace = "http://rosreestr.ru/services/v0.1/commons/Documents")]
		public class TMapPlanDocumentRestr : TLegalAct
		{
		}

		/// <summary>
		/// Межведомственный документ
		/// </summary>
		[GeneratedCode("System.Xml", "4.6.1590.0")]
		[Serializable]
		[DesignerCategory("code")]
		[XmlType(Namespace = "http://rosreestr.ru/services/v0.1/commons/Documents")]
		public class TInterdepDocument : TLegalAct
		{

		/// <summary>
		/// № счета налогоплательщика
		/// </summary>
		[XmlElement("accountNumber")]
		public string AccountNumber { get; set; }

		/// <summary>
		/// Удаляет из сериализации проперть AccountNumber в случае, если она null или пустая
		/// </summary>
		[XmlIgnore]
		public bool AccountNumberSpecified { get => !string.IsNullOrWhiteSpace(AccountNumber);
		}
		}

		/// <summary>
		/// Документ, удостоверяющий личность
		/// </summary>
		[GeneratedCode("System.Xml", "4.6.1590.0")]
		[Serializable]
		[DesignerCategory("code")]
		[XmlType(Namespace = "http://rosreestr.ru/services/v0.1/commons/Documents")]
		public class TDocumentSeries : TStrictDocument
		{
		}

		/// <summary>
		/// Межведомственные документы
		/// </summary>
		[GeneratedCode("System.Xml", "4.6.1590.0")]
		[Serializable]
		[DesignerCategory("code")]
		[XmlType(Namespace = "http://rosreestr.ru/services/v0.1/commons/Documents")]
		public class TSomeInterdepDocument : TBasicSomeDocument
		{
		}

		/// <summary>
		/// Прочие документы
		/// </summary>
		[GeneratedCode("System.Xml", "4.6.1590.0")]
		[Serializable]
		[DesignerCategory("code")]
		[XmlType(Namespace = "http://rosreestr.ru/services/v0.1/commons/Documents")]
		public class TSomeDocument : TBasicSomeDocument
		{
		}

		/// <summary>
		/// Тип, описывающий документы представителей
		/// </summary>
		[GeneratedCode("System.Xml", "4.6.1590.0")]
		[Serializable]
		[DesignerCategory("code")]
		[XmlType(Namespace = "http://rosreestr.ru/services/v0.1/commons/Documents")]
		[XmlRoot(Namespace = "http://rosreestr.ru/services/v0.1/commons/Documents", IsNullable = true)]
		public class TSomeRepresentativeDocument
		{

		/// <summary>
		/// Документ
		/// </summary>
		[XmlElement("document", typeof(TStrictDocument))]
		[XmlElement("legalAct", typeof(TLegalAct))]
		[XmlElement("powerOfAttorney", typeof(TStrictDocument))]
		[XmlChoiceIdentifier("DocumentType")]
		public TStrictDocument Document { get; set; }

		[XmlIgnore]
		public SomeRepresentativeDocumentType DocumentType { get; set; }
		}

		/// <summary>
		/// Типы, которые хранятся в документе
		/// </summary>
		[GeneratedCode("System.Xml", "4.6.1590.0")]
		[Serializable]
		[XmlType(Namespace = "http://rosreestr.ru/services/v0.1/commons/Documents", IncludeInSchema = false)]
		public enum SomeRepresentativeDocumentType
		{

		/// <remarks/>
		[XmlEnum("document")]
		Document,

		/// <remarks/>
		[XmlEnum("legalAct")]
		LegalAct,

		/// <remarks/>
		[XmlEnum("powerOfAttorney")]
		PowerOfAttorney,
		}

		/// <summary>
		/// Перечень идентификаторов плательщика.Используется, если платежные реквизиты актуальны для нескольких плательщиков.
		/// </summary>
		[GeneratedCode("System.Xml", "4.6.1590.0")]
		[Serializable]
		[DesignerCategory("code")]
		[XmlType(Namespace = "http://rosreestr.ru/services/v0.1/commons/Documents")]
		[XmlRoot(Namespace = "http://rosreestr.ru/services/v0.1/commons/Documents", IsNullable = true)]
		public class idPayersType
		{

		/// <summary>
		/// Идентификатор плательщика в формате “&lt;ИНН плательщика&gt;|&lt;КБК&gt;|&lt;ОКТМО плательщика&gt;”; при отсутствии данных в полях – два символа “|”, максимальное количество символов – 100.
		/// </summary>
		[XmlElement("idPayer")]
		public List<string> IDPayer { get; set; }
		}
	}
}
