using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_2_2.Dictionary;
using Allabex.SMEV.XML.Extensions;
using Allabex.SMEV.XML.W3C;
using Allabex.SMEV.XML.XML;
using static Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.EgrnRequestEGRN;
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml;
using System.Xml.Serialization;

namespace Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_2_2
{
	/// <summary>
	/// Запрос на получение сведений из ЕГРН
	/// </summary>
	public class RequestEGRN_v026
	{

		public const string NAMESPACE = "http://rosreestr.ru/services/v0.26/TStatementRequestEGRN";

		public static readonly XmlQualifiedName QualifiedName = new XmlQualifiedName("req", "http://rosreestr.ru/services/v0.26/TStatementRequestEGRN");

		public static readonly string XSD = AssemblyResources.GetResourceUri("Resources/XSD/Smev3/ROSREESTR/EGRN/v1_2_2/RequestEGRN_v026.xsd");

		[Serializable()]
		[DesignerCategory("code")]
		[XmlType(Namespace = "http://rosreestr.ru/services/v0.26/TStatementRequestEGRN")]
		[GeneratedCode("System.Xml", "4.8.4084.0")]
		[XmlRoot("EGRNRequest", Namespace = "http://rosreestr.ru/services/v0.26/TStatementRequestEGRN", IsNullable = false)]
		public class TEGRNRequest : Xml, IEGRNRequest
		{
			public TEGRNRequest()
			{
				this.Namespaces.Add(XMLSchemaInstance.QualifiedName);
				this.Namespaces.Add(QualifiedName);
				this.Namespaces.Add(TAddress_v026.QualifiedName);
				this.Namespaces.Add(TDocument_v026.QualifiedName);
				this.Namespaces.Add(TObject_v026.QualifiedName);
				this.Namespaces.Add(TStatementCommons_v026.QualifiedName);
				this.Namespaces.Add(TSubject_v026.QualifiedName);
			}

			[XmlElement("header")]
			public TStatementCommons_v026.TEGRNRequestHeader Header { get; set; }

			[XmlElement("declarant")]
			public TSubject_v026.TEGRNRequestDeclarant Declarant { get; set; }

			[XmlElement("requestDetails")]
			public TEGRNRequestDetails RequestDetails { get; set; }

			[XmlElement("deliveryDetails")]
			public TStatementCommons_v026.TEGRNRequestDeliveryDetails DeliveryDetails { get; set; }

			[XmlElement("statementAgreements")]
			public TStatementCommons_v026.TEGRNRequestAgreements StatementAgreements { get; set; }

			[XmlAttribute("_id", DataType = "token")]
			public string ID { get; set; }

			[XmlIgnore()]
			public bool IDSpecified => !string.IsNullOrWhiteSpace(ID);
		}

		[Serializable()]
		[DesignerCategory("code")]
		[XmlType(Namespace = "http://rosreestr.ru/services/v0.26/TStatementRequestEGRN")]
		[GeneratedCode("System.Xml", "4.8.4084.0")]
		public class TRequestEGRNNotification : IRequestEGRNNotification
		{
			[XmlElement("objectCadastralNumber")]
			public string ObjectCadastralNumber { get; set; }

			[XmlIgnore()]
			public bool ObjectCadastralNumberSpecified => !string.IsNullOrWhiteSpace(ObjectCadastralNumber);
		}

		[Serializable()]
		[DesignerCategory("code")]
		[XmlType(Namespace = "http://rosreestr.ru/services/v0.26/TStatementRequestEGRN")]
		[XmlInclude(typeof(TRequiredSubjectData))]
		[GeneratedCode("System.Xml", "4.8.4084.0")]
		public class TRequiredData : RequiredData
		{
		}

		[Serializable()]
		[DesignerCategory("code")]
		[XmlType(Namespace = "http://rosreestr.ru/services/v0.26/TStatementRequestEGRN")]
		[XmlInclude(typeof(TRequiredSubjectData)), XmlInclude(typeof(TRequiredData))]
		[GeneratedCode("System.Xml", "4.6.1590.0")]
		public abstract class RequiredData : Xml
		{
			protected RequiredData()
			{
				this.Namespaces.Add(QualifiedName);
				this.Namespaces.Add(XMLSchemaInstance.QualifiedName);
				this.Namespaces.Add(TSubject_v026.QualifiedName);
				this.ExtraTypes.Add(typeof(TRequiredSubjectData));
				this.ExtraTypes.Add(typeof(TRequiredData));
			}

			[XmlElement("subjectData")]
			public TEGRNRequestOwnerParams SubjectData { get; set; }

			[XmlElement("limitedAccess")]
			[DefaultValue(false)]
			public bool? LimitedAccess { get; set; }

			[XmlIgnore()]
			public bool LimitedAccessSpecified => LimitedAccess.HasValue && LimitedAccess.Value;

			[XmlIgnore()]
			public DRequestEGRNAccessAction? DataType { get; set; }

			[XmlAttribute("dataType")]
			public DRequestEGRNAccessAction DataTypeSerializable
			{
				get => DataType.Value;
				set => DataType = value;
			}

			[XmlIgnore()]
			public bool DataTypeSerializableSpecified => DataType.HasValue;
		}

		[Serializable()]
		[DesignerCategory("code")]
		[XmlType(Namespace = "http://rosreestr.ru/services/v0.26/TStatementRequestEGRN")]
		[GeneratedCode("System.Xml", "4.8.4084.0")]
		public class TEGRNRequestOwnerParams
		{
			[XmlElement("city", typeof(TSubject_v026.TCity))]
			[XmlElement("country", typeof(TSubject_v026.TCountry))]
			[XmlElement("organization", typeof(TSubject_v026.TEGRNRequestOrganization))]
			[XmlElement("person", typeof(TSubject_v026.TEGRNRequestOwner))]
			[XmlElement("rfSubject", typeof(TSubject_v026.TRFSubject))]
			public TSubject_v026.TSubject Item { get; set; }
		}

		[Serializable()]
		[DesignerCategory("code")]
		[XmlType(Namespace = "http://rosreestr.ru/services/v0.26/TStatementRequestEGRN")]
		[GeneratedCode("System.Xml", "4.8.4084.0")]
		public class TRequiredSubjectData : TRequiredData
		{
		}

		[Serializable()]
		[DesignerCategory("code")]
		[XmlType(Namespace = "http://rosreestr.ru/services/v0.26/TStatementRequestEGRN")]
		[GeneratedCode("System.Xml", "4.8.4084.0")]
		public class TRequestEGRNAccessAct
		{
			[XmlElement("requiredDataType")]
			public List<TRequiredData> Any { get; set; }
		}

		[Serializable()]
		[DesignerCategory("code")]
		[XmlType(Namespace = "http://rosreestr.ru/services/v0.26/TStatementRequestEGRN")]
		[GeneratedCode("System.Xml", "4.8.4084.0")]
		public class TExtractKSObject
		{
			[XmlElement("object")]
			public TObject_v026.TEGRNRequestObject Object { get; set; }

			[XmlElement("data", DataType = "date")]
			public DateTime? Data { get; set; }

			[XmlIgnore()]
			public bool DataSpecified => Data != null;
		}

		[Serializable()]
		[DesignerCategory("code")]
		[XmlType(Namespace = "http://rosreestr.ru/services/v0.26/TStatementRequestEGRN")]
		[GeneratedCode("System.Xml", "4.8.4084.0")]
		public class TAboutPersons
		{
			[XmlElement("object")]
			public List<TObject_v026.TEGRNRequestObject> Objects { get; set; }

			[XmlElement("period")]
			public TAboutPersonPeriod Period { get; set; }
		}

		[Serializable()]
		[DesignerCategory("code")]
		[XmlType(Namespace = "http://rosreestr.ru/services/v0.26/TStatementRequestEGRN")]
		[GeneratedCode("System.Xml", "4.8.4084.0")]
		public class TAboutPersonPeriod : TBasePeriod, IAboutPersonPeriod<PeriodType>
		{
		}

		[Serializable()]
		[DesignerCategory("code")]
		[XmlType(Namespace = "http://rosreestr.ru/services/v0.26/TStatementRequestEGRN")]
		[XmlInclude(typeof(TAboutPersonPeriod)), XmlInclude(typeof(TPeriod))]
		[GeneratedCode("System.Xml", "4.8.4084.0")]
		public class TBasePeriod : IBasePeriod<PeriodType>
		{
			[XmlElement("Date", typeof(DateTime), DataType = "date")]
			[XmlElement("dateEnd", typeof(DateTime), DataType = "date")]
			[XmlElement("dateStart", typeof(DateTime), DataType = "date")]
			[XmlElement("interval", typeof(TInterval))]
			[XmlChoiceIdentifier("PeriodType")]
			public object Period { get; set; }

			[XmlIgnore()]
			public PeriodType PeriodType { get; set; }
		}

		[Serializable()]
		[DesignerCategory("code")]
		[XmlType(Namespace = "http://rosreestr.ru/services/v0.26/TStatementRequestEGRN")]
		[GeneratedCode("System.Xml", "4.8.4084.0")]
		public class TInterval : IInterval
		{
			[XmlElement("dateStart", DataType = "date")]
			public DateTime? DateStart { get; set; }

			[XmlIgnore()]
			public bool DateStartSpecified => DateStart != null;

			[XmlElement("dateEnd", DataType = "date")]
			public DateTime? DateEnd { get; set; }

			[XmlIgnore()]
			public bool DateEndSpecified => DateEnd != null;
		}

		[Serializable()]
		[DesignerCategory("code")]
		[XmlType(Namespace = "http://rosreestr.ru/services/v0.26/TStatementRequestEGRN")]
		[GeneratedCode("System.Xml", "4.8.4084.0")]
		public class TPeriod : TBasePeriod, IPeriod<PeriodType>
		{
		}

		[Serializable()]
		[DesignerCategory("code")]
		[XmlType(Namespace = "http://rosreestr.ru/services/v0.26/TStatementRequestEGRN")]
		[GeneratedCode("System.Xml", "4.8.4084.0")]
		public class TBorder
		{
			[XmlElement("city", typeof(TAddress_v026.TAddressCityBorder))]
			[XmlElement("locality", typeof(TAddress_v026.TAddressLocality))]
			[XmlElement("region", typeof(TAddress_v026.TAddressRegion))]
			public List<TAddress_v026.TAddressCity> Borders { get; set; }

			[XmlElement("boundaryObjectRecordNumber")]
			public string BoundaryObjectRecordNumber { get; set; }

			[XmlIgnore()]
			public bool BoundaryObjectRecordNumberSpecified => !string.IsNullOrWhiteSpace(BoundaryObjectRecordNumber);

			[XmlElement("document")]
			public TDocument_v026.TDocumentSeries Document { get; set; }
		}

		[Serializable()]
		[DesignerCategory("code")]
		[XmlType(Namespace = "http://rosreestr.ru/services/v0.26/TStatementRequestEGRN")]
		[GeneratedCode("System.Xml", "4.8.4084.0")]
		public class TExtractBorderAction
		{
			[XmlElement("border")]
			public TBorder Border { get; set; }
		}

		[Serializable()]
		[DesignerCategory("code")]
		[XmlType(Namespace = "http://rosreestr.ru/services/v0.26/TStatementRequestEGRN")]
		[GeneratedCode("System.Xml", "4.8.4084.0")]
		public class TIndividualDesignation
		{
			[XmlElement("codeZone")]
			public DTerzone_v026.DTerzone? CodeZone { get; set; }

			[XmlIgnore()]
			public bool CodeZoneSpecified => CodeZone != null;

			[XmlElement("codeZoneDoc")]
			public string CodeZoneDoc { get; set; }

			[XmlIgnore()]
			public bool CodeZoneDocSpecified => !string.IsNullOrWhiteSpace(CodeZoneDoc);

			[XmlElement("index")]
			public string Index { get; set; }

			[XmlIgnore()]
			public bool IndexSpecified => !string.IsNullOrWhiteSpace(Index);

			[XmlElement("numberZone")]
			public string NumberZone { get; set; }

			[XmlIgnore()]
			public bool NumberZoneSpecified => !string.IsNullOrWhiteSpace(NumberZone);

			[XmlElement("other")]
			public string Other { get; set; }

			[XmlIgnore()]
			public bool OtherSpecified => !string.IsNullOrWhiteSpace(Other);
		}

		[Serializable()]
		[DesignerCategory("code")]
		[XmlType(Namespace = "http://rosreestr.ru/services/v0.26/TStatementRequestEGRN")]
		[GeneratedCode("System.Xml", "4.8.4084.0")]
		public class TArea
		{
			[XmlElement("number")]
			public string Number { get; set; }

			[XmlIgnore()]
			public bool NumberSpecified => !string.IsNullOrWhiteSpace(Number);

			[XmlElement("borderType")]
			public TAreaBorderType? BorderType { get; set; }

			[XmlIgnore()]
			public bool BorderTypeSpecified => BorderType != null;

			[XmlElement("individualDesignation")]
			public TIndividualDesignation IndividualDesignation { get; set; }

			[XmlElement("legalAct")]
			public TDocument_v026.TDecisionAuthority LegalAct { get; set; }
		}

		[Serializable()]
		[DesignerCategory("code")]
		[XmlType(Namespace = "http://rosreestr.ru/services/v0.26/TStatementRequestEGRN")]
		[GeneratedCode("System.Xml", "4.8.4084.0")]
		public class TExtractAreaAction
		{
			[XmlElement("area")]
			public TArea Area { get; set; }
		}

		[Serializable()]
		[DesignerCategory("code")]
		[XmlType(Namespace = "http://rosreestr.ru/services/v0.26/TStatementRequestEGRN")]
		[GeneratedCode("System.Xml", "4.8.4084.0")]
		public class TExtractCadastralPlanTerritoryAction
		{
			[XmlElement("cadastralBlock")]
			public TObject_v026.TEGRNRequestCadastralBlock CadastralBlock { get; set; }
		}

		[Serializable()]
		[DesignerCategory("code")]
		[XmlType(Namespace = "http://rosreestr.ru/services/v0.26/TStatementRequestEGRN")]
		[GeneratedCode("System.Xml", "4.8.4084.0")]
		public class TTerritory
		{
			[XmlElement("regions", typeof(TTerritoryRegions))]
			[XmlElement("territoryRussia", typeof(bool))]
			public object Item { get; set; }
		}

		[Serializable()]
		[DesignerCategory("code")]
		[XmlType(AnonymousType = true, Namespace = "http://rosreestr.ru/services/v0.26/TStatementRequestEGRN")]
		[GeneratedCode("System.Xml", "4.8.4084.0")]
		public class TTerritoryRegions
		{
			[XmlElement("region")]
			public List<DRegionsRF_v026.dRegionsRF> Regions { get; set; }
		}

		[Serializable()]
		[DesignerCategory("code")]
		[XmlType(Namespace = "http://rosreestr.ru/services/v0.26/TStatementRequestEGRN")]
		[GeneratedCode("System.Xml", "4.8.4084.0")]
		public class TRealtyOther
		{
			[XmlElement("notes", typeof(string))]
			[XmlElement("objectType", typeof(TRealtyOtherObjectType))]
			public object Item { get; set; }

			[XmlIgnore()]
			public bool ItemSpecified => Item is string val ? !string.IsNullOrWhiteSpace(val) : Item != null;
		}

		[Serializable()]
		[DesignerCategory("code")]
		[XmlType(Namespace = "http://rosreestr.ru/services/v0.26/TStatementRequestEGRN")]
		[GeneratedCode("System.Xml", "4.8.4084.0")]
		public class TRealtyRoom
		{
			[XmlElement("isFlat")]
			[XmlElement("isNondomestic")]
			[XmlElement("isRoom")]
			[XmlChoiceIdentifier("RealtyRoomType")]
			public bool? RealtyRoom { get; set; }

			[XmlIgnore()]
			public bool RealtyRoomSpecified => RealtyRoom.HasValue && RealtyRoom.Value;

			[XmlIgnore()]
			public RealtyRoomType RealtyRoomType { get; set; }
		}

		[Serializable()]
		[DesignerCategory("code")]
		[XmlType(Namespace = "http://rosreestr.ru/services/v0.26/TStatementRequestEGRN")]
		[XmlRoot(Namespace = "http://rosreestr.ru/services/v0.26/TStatementRequestEGRN", IsNullable = true)]
		[GeneratedCode("System.Xml", "4.8.4084.0")]
		public class TRealtyBuilding
		{
			[XmlElement("purpose")]
			public List<DObjectPurpose_v026.DObjectPurpose> Purpose { get; set; }
		}

		[Serializable()]
		[DesignerCategory("code")]
		[XmlType(Namespace = "http://rosreestr.ru/services/v0.26/TStatementRequestEGRN")]
		[GeneratedCode("System.Xml", "4.8.4084.0")]
		public class TRealtyParcel
		{
			[XmlElement("category")]
			public List<DLandCategory_v026.DLandCategory> Category { get; set; }

			[XmlElement("usageType")]
			public List<DUsageType_v026.DUsageType> UsageType { get; set; }
		}

		[Serializable()]
		[DesignerCategory("code")]
		[XmlType(Namespace = "http://rosreestr.ru/services/v0.26/TStatementRequestEGRN")]
		[GeneratedCode("System.Xml", "4.8.4084.0")]
		public class TRealtyType
		{
			[XmlElement("building", typeof(TRealtyBuilding))]
			[XmlElement("other", typeof(TRealtyOther))]
			[XmlElement("parcel", typeof(TRealtyParcel))]
			[XmlElement("room", typeof(TRealtyRoom))]
			public object Item { get; set; }
		}

		[Serializable()]
		[DesignerCategory("code")]
		[XmlType(Namespace = "http://rosreestr.ru/services/v0.26/TStatementRequestEGRN")]
		[GeneratedCode("System.Xml", "4.8.4084.0")]
		public class TRealtyTypes
		{
			[XmlElement("realtyType", typeof(List<TRealtyType>))]
			[XmlElement("realtyTypeAll", typeof(bool))]
			public object Item { get; set; }
		}

		[Serializable()]
		[DesignerCategory("code")]
		[XmlType(Namespace = "http://rosreestr.ru/services/v0.26/TStatementRequestEGRN")]
		[GeneratedCode("System.Xml", "4.8.4084.0")]
		public class TExtractSubjectAction
		{
			[XmlElement("owner")]
			public List<TEGRNRequestOwnerParams> Owner { get; set; }

			[XmlElement("period")]
			public TPeriod Period { get; set; }

			[XmlElement("realtyTypes")]
			public TRealtyTypes RealtyTypes { get; set; }

			[XmlElement("territory")]
			public TTerritory Territory { get; set; }

			[XmlElement("uptodateData")]
			public bool? UptodateData { get; set; }

			[XmlIgnore()]
			public bool UptodateDataSpecified => UptodateData.HasValue && UptodateData.Value;
		}

		[Serializable()]
		[DesignerCategory("code")]
		[XmlType(Namespace = "http://rosreestr.ru/services/v0.26/TStatementRequestEGRN")]
		[GeneratedCode("System.Xml", "4.8.4084.0")]
		public class TExtractDocumentAction
		{
			[XmlElement("document")]
			public TDocument_v026.TDocumentSeries Document { get; set; }

			[XmlElement("object")]
			public List<TObject_v026.TEGRNRequestObject> Object { get; set; }

			[XmlElement("describeContract")]
			public string DescribeContract { get; set; }

			[XmlIgnore()]
			public bool DescribeContractSpecified => !string.IsNullOrWhiteSpace(DescribeContract);

			[XmlElement("informationTitle")]
			public TExtractDocumentActionInformationTitle InformationTitle { get; set; }

			[XmlElement("person")]
			public TSubject_v026.TEGRNRequestPerson Person { get; set; }
		}

		[Serializable()]
		[DesignerCategory("code")]
		[XmlType(AnonymousType = true, Namespace = "http://rosreestr.ru/services/v0.26/TStatementRequestEGRN")]
		[GeneratedCode("System.Xml", "4.8.4084.0")]
		public class TExtractDocumentActionInformationTitle
		{
			[XmlElement("basisPurchased")]
			[XmlElement("basisTransferRight")]
			[XmlChoiceIdentifier("InformationTitleType")]
			public bool Item { get; set; }

			[XmlIgnore()]
			public TExtractDocumentActionInformationTitleType InformationTitleType { get; set; }
		}

		[Serializable()]
		[DesignerCategory("code")]
		[XmlType(Namespace = "http://rosreestr.ru/services/v0.26/TStatementRequestEGRN")]
		[XmlRoot(Namespace = "http://rosreestr.ru/services/v0.26/TStatementRequestEGRN", IsNullable = true)]
		[GeneratedCode("System.Xml", "4.8.4084.0")]
		public class TExtractIncapacityAction
		{
			[XmlElement("incapacityOwner")]
			public List<TSubject_v026.TEGRNRequestOwner> IncapacityOwner { get; set; }
		}

		[Serializable()]
		[DesignerCategory("code")]
		[XmlType(Namespace = "http://rosreestr.ru/services/v0.26/TStatementRequestEGRN")]
		[GeneratedCode("System.Xml", "4.8.4084.0")]
		public class TExtractDataAction
		{
			[XmlElement("object")]
			public List<TObject_v026.TEGRNRequestObject> Object { get; set; }

			[XmlElement("requestType")]
			public DRequestDataType? RequestType { get; set; }

			[XmlIgnore()]
			public bool RequestTypeSpecified => RequestType != null;

			[XmlElement("isDepositary")]
			public bool? IsDepositary { get; set; }

			[XmlIgnore()]
			public bool IsDepositarySpecified => IsDepositary != null;
		}

		[Serializable()]
		[DesignerCategory("code")]
		[XmlType(Namespace = "http://rosreestr.ru/services/v0.26/TStatementRequestEGRN")]
		[GeneratedCode("System.Xml", "4.8.4084.0")]
		public class TRequestDataAction
		{
			[XmlElement("aboutPersons", typeof(TAboutPersons))]
			[XmlElement("area", typeof(TExtractAreaAction))]
			[XmlElement("border", typeof(TExtractBorderAction))]
			[XmlElement("cadastralPlanTerritory", typeof(TExtractCadastralPlanTerritoryAction))]
			[XmlElement("extractDataAction", typeof(TExtractDataAction))]
			[XmlElement("extractDocument", typeof(TExtractDocumentAction))]
			[XmlElement("extractIncapacity", typeof(TExtractIncapacityAction))]
			[XmlElement("extractKSObject", typeof(TExtractKSObject))]
			[XmlElement("extractSubject", typeof(TExtractSubjectAction))]
			public object Item { get; set; }

			[XmlElement("signature")]
			public bool? Signature { get; set; }

			[XmlIgnore()]
			public bool SignatureSpecified => Signature.HasValue;
		}

		[Serializable()]
		[DesignerCategory("code")]
		[XmlType(Namespace = "http://rosreestr.ru/services/v0.26/TStatementRequestEGRN")]
		[GeneratedCode("System.Xml", "4.8.4084.0")]
		public class TCopyActionObject : ICopyActionObject<CopyActionObjectNumType>
		{
			[XmlElement("boundaryObjectRecordNumber")]
			[XmlElement("objectCadastralNumber")]
			[XmlChoiceIdentifier("NumberType")]
			public string Number { get; set; }

			[XmlIgnore()]
			public bool NumberSpecified => !string.IsNullOrWhiteSpace(Number);

			[XmlIgnore()]
			public CopyActionObjectNumType NumberType { get; set; }
		}

		[Serializable()]
		[DesignerCategory("code")]
		[XmlType(Namespace = "http://rosreestr.ru/services/v0.26/TStatementRequestEGRN")]
		[GeneratedCode("System.Xml", "4.8.4084.0")]
		public class TEGRNRequestCopyAction
		{
			[XmlElement("document")]
			public List<TDocument_v026.TRequestDocument> Document { get; set; }

			[XmlElement("object")]
			public TCopyActionObject Object { get; set; }
		}

		[Serializable()]
		[DesignerCategory("code")]
		[XmlType(Namespace = "http://rosreestr.ru/services/v0.26/TStatementRequestEGRN")]
		[GeneratedCode("System.Xml", "4.8.4084.0")]
		public class TEGRNRequestDetails
		{
			[XmlElement("requestCopyAction", typeof(TEGRNRequestCopyAction))]
			[XmlElement("requestEGRNAccessAction", typeof(TRequestEGRNAccessAct))]
			[XmlElement("requestEGRNDataAction", typeof(TRequestDataAction))]
			[XmlElement("requestEGRNNotification", typeof(TRequestEGRNNotification))]
			public object Item { get; set; }

			[XmlElement("note")]
			public List<Commons_v026.TNote> Note { get; set; }
		}

		[Serializable()]
		[DesignerCategory("code")]
		[XmlType(Namespace = "http://rosreestr.ru/services/v0.26/TStatementRequestEGRN")]
		[XmlRoot("EGRNRequestListCV", Namespace = "http://rosreestr.ru/services/v0.26/TStatementRequestEGRN", IsNullable = false)]
		[GeneratedCode("System.Xml", "4.8.4084.0")]
		public class EGRNRequestListCVType
		{
			[XmlElement("header")]
			public TStatementCommons_v026.TEGRNRequestListCVHeader Header { get; set; }

			[XmlElement("declarant")]
			public TSubject_v026.TEGRNRequestListCVDeclarant Declarant { get; set; }

			[XmlElement("requestDetails")]
			public TEGRNRequestListCVDetails RequestDetails { get; set; }

			[XmlElement("deliveryDetails")]
			public TStatementCommons_v026.TEGRNRequestDeliveryDetails DeliveryDetails { get; set; }

			[XmlElement("statementAgreements")]
			public TStatementCommons_v026.TEGRNRequestAgreements StatementAgreements { get; set; }

			[XmlAttribute("_id", DataType = "token")]
			public string Id { get; set; }
		}

		[Serializable()]
		[DesignerCategory("code")]
		[XmlType(Namespace = "http://rosreestr.ru/services/v0.26/TStatementRequestEGRN")]
		[GeneratedCode("System.Xml", "4.8.4084.0")]
		public class TEGRNRequestListCVDetails
		{
			[XmlElement("requestListInfo")]
			public TRequestListInfo RequestListInfo { get; set; }
		}

		[Serializable()]
		[DesignerCategory("code")]
		[XmlType(Namespace = "http://rosreestr.ru/services/v0.26/TStatementRequestEGRN")]
		[GeneratedCode("System.Xml", "4.8.4084.0")]
		public class TRequestListInfo
		{
			[XmlElement("region")]
			public TAddress_v026.TAddressRegion Region { get; set; }

			[XmlElement("city")]
			public List<TAddress_v026.TAddressCity> City { get; set; }

			[XmlElement("objectTypes")]
			public TObjectTypes ObjectTypes { get; set; }

			[XmlElement("date", DataType = "date")]
			public DateTime Date { get; set; }
		}

		[Serializable()]
		[DesignerCategory("code")]
		[XmlType(Namespace = "http://rosreestr.ru/services/v0.26/TStatementRequestEGRN")]
		[GeneratedCode("System.Xml", "4.8.4084.0")]
		public class TObjectTypes
		{
			[XmlElement("objectType")]
			public List<TRealtyOtherObjectType> ObjectType { get; set; }

			[XmlElement("parcel")]
			public TObjectTypesParcel Parcel { get; set; }
		}

		[Serializable()]
		[DesignerCategory("code")]
		[XmlType(AnonymousType = true, Namespace = "http://rosreestr.ru/services/v0.26/TStatementRequestEGRN")]
		[GeneratedCode("System.Xml", "4.8.4084.0")]
		public class TObjectTypesParcel : TRealtyParcel
		{
		}

		[Serializable()]
		[XmlType(Namespace = "http://rosreestr.ru/services/v0.26/TStatementRequestEGRN", IncludeInSchema = false)]
		[GeneratedCode("System.Xml", "4.8.4084.0")]
		public enum CopyActionObjectNumType
		{
			[XmlEnum("boundaryObjectRecordNumber")]
			BoundaryObjectRecordNumber,

			[XmlEnum("objectCadastralNumber")]
			ObjectCadastralNumber
		}

		[Serializable()]
		[XmlType(Namespace = "http://rosreestr.ru/services/v0.26/TStatementRequestEGRN")]
		[GeneratedCode("System.Xml", "4.8.4084.0")]
		public enum DRequestDataType
		{
			[XmlEnum("extractRealty")]
			ExtractRealty,

			[XmlEnum("extractRealtyList")]
			ExtractRealtyList,

			[XmlEnum("extractEquityConstructionContract")]
			ExtractEquityConstructionContract,

			[XmlEnum("extractObjectMainFeaturesRights")]
			ExtractObjectMainFeaturesRights,

			[XmlEnum("extractStatementReceiptDate")]
			ExtractStatementReceiptDate,
		}

		[Serializable()]
		[XmlType(Namespace = "http://rosreestr.ru/services/v0.26/TStatementRequestEGRN")]
		[GeneratedCode("System.Xml", "4.8.4084.0")]
		public enum DRequestEGRNAccessAction
		{
			[XmlEnum("requiredDataRealty")]
			RequiredDataRealty,

			[XmlEnum("requiredArea")]
			RequiredArea,

			[XmlEnum("requiredBorder")]
			RequiredBorder,

			[XmlEnum("requiredRealtyList")]
			RequiredRealtyList,

			[XmlEnum("requiredDataIncapacity")]
			RequiredDataIncapacity,

			[XmlEnum("requiredDataSubject")]
			RequiredDataSubject,
		}

		[Serializable()]
		[XmlType(Namespace = "http://rosreestr.ru/services/v0.26/TStatementRequestEGRN")]
		[XmlRoot(Namespace = "http://rosreestr.ru/services/v0.26/TStatementRequestEGRN", IsNullable = false)]
		[GeneratedCode("System.Xml", "4.8.4084.0")]
		public enum DRequestEGRNReceivingMethod
		{
			[XmlEnum("regRightAuthority")]
			RegRightAuthority,

			[XmlEnum("mfc")]
			Mfc,

			[XmlEnum("postalDelivery")]
			PostalDelivery,

			[XmlEnum("electronically")]
			Electronically,
		}

		[Serializable()]
		[XmlType(Namespace = "http://rosreestr.ru/services/v0.26/TStatementRequestEGRN")]
		[XmlRoot(Namespace = "http://rosreestr.ru/services/v0.26/TStatementRequestEGRN", IsNullable = false)]
		[GeneratedCode("System.Xml", "4.8.4084.0")]
		public enum DRequestEGRNRecieveResultType
		{
			[XmlEnum("regRightAuthority")]
			RegRightAuthority,

			[XmlEnum("mfc")]
			Mfc,

			[XmlEnum("postMail")]
			PostMail,

			[XmlEnum("webService")]
			WebService,

			[XmlEnum("eMail")]
			EMail,
		}

		[Serializable()]
		[XmlType(Namespace = "http://rosreestr.ru/services/v0.26/TStatementRequestEGRN", IncludeInSchema = false)]
		[GeneratedCode("System.Xml", "4.8.4084.0")]
		public enum PeriodType
		{
			[XmlEnum("Date")]
			Date = 1,

			[XmlEnum("dateEnd")]
			DateEnd,

			[XmlEnum("dateStart")]
			DateStart,

			[XmlEnum("interval")]
			Interval,
		}

		[Serializable()]
		[XmlType(Namespace = "http://rosreestr.ru/services/v0.26/TStatementRequestEGRN", IncludeInSchema = false)]
		[GeneratedCode("System.Xml", "4.8.4084.0")]
		public enum RealtyRoomType
		{
			[XmlEnum("isFlat")]
			IsFlat,

			[XmlEnum("isNondomestic")]
			IsNondomestic,

			[XmlEnum("isRoom")]
			IsRoom,
		}

		[Serializable()]
		[XmlType(Namespace = "http://rosreestr.ru/services/v0.26/commons/directories/borderObjectType")]
		[GeneratedCode("System.Xml", "4.8.4084.0")]
		public enum TAreaBorderType
		{
			[XmlEnum("5")]
			CODE_5,

			[XmlEnum("6")]
			CODE_6,

			[XmlEnum("7")]
			CODE_7,

			[XmlEnum("8")]
			CODE_8,

			[XmlEnum("9")]
			CODE_9,

			[XmlEnum("10")]
			CODE_10,

			[XmlEnum("11")]
			CODE_11,

			[XmlEnum("12")]
			CODE_12,

			[XmlEnum("13")]
			CODE_13,

			[XmlEnum("14")]
			CODE_14,

			[XmlEnum("15")]
			CODE_15,

			[XmlEnum("17")]
			CODE_17,

			[XmlEnum("18")]
			CODE_18
		}

		[Serializable()]
		[XmlType(Namespace = "http://rosreestr.ru/services/v0.26/TStatementRequestEGRN", IncludeInSchema = false)]
		[GeneratedCode("System.Xml", "4.8.4084.0")]
		public enum TExtractDocumentActionInformationTitleType
		{
			[XmlEnum("basisPurchased")]
			BasisPurchased,

			[XmlEnum("basisTransferRight")]
			BasisTransferRight
		}

		[Serializable()]
		[XmlType(Namespace = "http://rosreestr.ru/services/v0.26/commons/directories/objectType")]
		[GeneratedCode("System.Xml", "4.8.4084.0")]
		public enum TRealtyOtherObjectType
		{
			[XmlEnum("002001004000")]
			CODE_002001004000,

			[XmlEnum("002001005000")]
			CODE_002001005000,

			[XmlEnum("002001006000")]
			CODE_002001006000,

			[XmlEnum("002001008000")]
			CODE_002001008000,

			[XmlEnum("002001009000")]
			CODE_002001009000,

			[XmlEnum("002001010000")]
			CODE_002001010000
		}
	}
}
