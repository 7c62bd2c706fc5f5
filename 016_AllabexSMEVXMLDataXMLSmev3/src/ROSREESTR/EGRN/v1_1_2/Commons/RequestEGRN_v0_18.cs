#nullable disable
namespace Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons
{
    using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.Dictionary;
    using Allabex.SMEV.XML.Extensions;
    using System;
    using System.CodeDom.Compiler;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Xml;
    using System.Xml.Serialization;
    using TAddress = Commons.TAddress_v0_1;
    using TDocument = Commons.TDocument_v0_1;
    using TObject = Commons.TObject_v0_1;
    using TSubject = Commons.TSubject_v0_1;
    using W3C = Allabex.SMEV.XML.W3C;

    public class RequestEGRN_v0_18
    {
        #region Constants and Readonly Fields

        public const string NAMESPACE = @"http://rosreestr.ru/services/v0.18/TStatementRequestEGRN";

        public static readonly XmlQualifiedName QualifiedName = new XmlQualifiedName("req", NAMESPACE);

        public static readonly string XSD = AssemblyResources.GetResourceUri(@"Resources/XSD/Smev3/ROSREESTR/EGRN/v1_1_2/Commons/RequestEGRN_v01.xsd");

        #endregion

        #region Nested Types

        /// <summary>
        ///     Запрос на предоставление сведений из ЕГРН
        /// </summary>
        [Serializable]
        [GeneratedCode("System.Xml", "4.6.1590.0")]
        [DesignerCategory(@"code")]
        [XmlType(Namespace = NAMESPACE)]
        [XmlRoot("EGRNRequest", Namespace = NAMESPACE, IsNullable = false)]
        public class TEGRNRequest
            : Allabex.SMEV.XML.XML.Xml, EgrnRequestEGRN.IEGRNRequest
        {
            #region Constructors

            /// <inheritdoc />
            public TEGRNRequest()
            {
                Namespaces.Add(W3C.XMLSchemaInstance.QualifiedName);
                Namespaces.Add(RequestEGRN_v0_18.QualifiedName);
                Namespaces.Add(TAddress.QualifiedName);
                Namespaces.Add(TDocument.QualifiedName);
                Namespaces.Add(TObject.QualifiedName);
                Namespaces.Add(TStatementCommons_v0_1.QualifiedName);
                Namespaces.Add(TSubject.QualifiedName);
            }

            #endregion

            #region IEGRNRequest Members

            [XmlElement("header")]
            public TStatementCommons_v0_1.TEGRNRequestHeader Header { get; set; }

            [XmlElement("declarant")]
            public TSubject.TEGRNRequestDeclarant Declarant { get; set; }

            [XmlElement("requestDetails")]
            public TEGRNRequestDetails RequestDetails { get; set; }

            [XmlElement("deliveryDetails")]
            public TStatementCommons_v0_1.TEGRNRequestDeliveryDetails DeliveryDetails { get; set; }

            [XmlElement("statementAgreements")]
            public TStatementCommons_v0_1.TEGRNRequestAgreements StatementAgreements { get; set; }

            [XmlAttribute("_id")]
            public string ID { get; set; }

            [XmlIgnore]
            public bool IDSpecified => !string.IsNullOrWhiteSpace(ID);

            #endregion
        }

        /// <summary>
        ///     Запрос на предоставление уведомления
        /// </summary>
        [Serializable]
        [GeneratedCode("System.Xml", "4.6.1590.0")]
        [DesignerCategory(@"code")]
        [XmlType(Namespace = NAMESPACE)]
        public class TRequestEGRNNotification : EgrnRequestEGRN.IRequestEGRNNotification
        {
            #region IRequestEGRNNotification Members

            [XmlElement("objectCadastralNumber")]
            public string ObjectCadastralNumber { get; set; }

            [XmlIgnore]
            public bool ObjectCadastralNumberSpecified => !string.IsNullOrWhiteSpace(ObjectCadastralNumber);

            #endregion
        }

        /// <summary>
        ///     Запрос на ознакомление с делом
        /// </summary>
        [Serializable]
        [GeneratedCode("System.Xml", "4.6.1590.0")]
        [DesignerCategory(@"code")]
        [XmlType(Namespace = NAMESPACE)]
        public class TRequestEGRNAccessAct
        {
            #region Constructors

            /// <inheritdoc />
            public TRequestEGRNAccessAct()
            {
            }

            #endregion

            #region Properties

            [XmlElement("requiredDataType")]
            public List<RequiredData> Any { get; set; }

            #endregion
        }

        /// <summary>
        ///     Запрос об объекте недвижимости
        /// </summary>
        [Serializable]
        [GeneratedCode("System.Xml", "4.6.1590.0")]
        [DesignerCategory(@"code")]
        [XmlType(Namespace = NAMESPACE)]
        public class TExtractKSObject
        {
            #region Properties

            [XmlElement("object")]
            public TObject.TEGRNRequestObject Object { get; set; }

            [XmlElement("data", DataType = "date")]
            public DateTime? Data { get; set; }

            [XmlIgnore]
            public bool DataSpecified => Data.HasValue;

            #endregion
        }

        /// <summary>
        ///     Запрос о лицах
        /// </summary>
        [Serializable]
        [GeneratedCode("System.Xml", "4.6.1590.0")]
        [DesignerCategory(@"code")]
        [XmlType(Namespace = NAMESPACE)]
        public class TAboutPersons
        {
            #region Properties

            [XmlElement("object")]
            public List<TObject.TEGRNRequestObject> Object { get; set; }

            [XmlElement("period")]
            public TAboutPersonPeriod Period { get; set; }

            #endregion
        }

        /// <summary>
        ///     Запрос выписки о лицах
        /// </summary>
        [Serializable]
        [GeneratedCode("System.Xml", "4.6.1590.0")]
        [DesignerCategory(@"code")]
        [XmlType(Namespace = NAMESPACE)]
        public class TAboutPersonPeriod
            : TBasePeriod, EgrnRequestEGRN.IAboutPersonPeriod<PeriodType>
        {
        }

        /// <summary>
        ///     Базовый период
        /// </summary>
        [Serializable]
        [GeneratedCode("System.Xml", "4.6.1590.0")]
        [DesignerCategory(@"code")]
        [XmlType(Namespace = NAMESPACE)]
        [XmlInclude(typeof(TAboutPersonPeriod))]
        [XmlInclude(typeof(TPeriod))]
        public class TBasePeriod : EgrnRequestEGRN.IBasePeriod<PeriodType>
        {
            #region IBasePeriod<PeriodType> Members

            [XmlElement("Date", typeof(DateTime), DataType = "date")]
            [XmlElement("dateEnd", typeof(DateTime), DataType = "date")]
            [XmlElement("dateStart", typeof(DateTime), DataType = "date")]
            [XmlElement("interval", typeof(TInterval))]
            [XmlChoiceIdentifier(nameof(PeriodType))]
            public object Period { get; set; }

            [XmlIgnore]
            public PeriodType PeriodType { get; set; }

            #endregion
        }

        [Serializable]
        [GeneratedCode("System.Xml", "4.6.1590.0")]
        [DesignerCategory(@"code")]
        [XmlType(Namespace = NAMESPACE)]
        public class TInterval : EgrnRequestEGRN.IInterval
        {
            #region IInterval Members

            [XmlElement("dateStart", DataType = "date")]
            public DateTime? DateStart { get; set; }

            [XmlIgnore]
            public bool DateStartSpecified => DateStart.HasValue;

            [XmlElement("dateEnd", DataType = "date")]
            public DateTime? DateEnd { get; set; }

            [XmlIgnore]
            public bool DateEndSpecified => DateEnd.HasValue;

            #endregion
        }

        [Serializable]
        [GeneratedCode("System.Xml", "4.6.1590.0")]
        [DesignerCategory(@"code")]
        [XmlType(Namespace = NAMESPACE)]
        public class TPeriod
            : TBasePeriod, EgrnRequestEGRN.IPeriod<PeriodType>
        {
        }

        /// <summary>
        ///     Требуемая граница
        /// </summary>
        [Serializable]
        [GeneratedCode("System.Xml", "4.6.1590.0")]
        [DesignerCategory(@"code")]
        [XmlType(Namespace = NAMESPACE)]
        public class TBorder
        {
            [XmlElement("city", typeof(TAddress.TAddressCityBorder))]
            [XmlElement("locality", typeof(TAddress.TAddressLocality))]
            [XmlElement("region", typeof(TAddress.TAddressRegion))]
            public List<TAddress.TAddressCity> Borders { get; set; }

            [XmlElement("boundaryObjectRecordNumber")]
            public string BoundaryObjectRecordNumber { get; set; }

            [XmlIgnore]
            public bool BoundaryObjectRecordNumberSpecified => !string.IsNullOrWhiteSpace(BoundaryObjectRecordNumber);

            [XmlElement("document")]
            public TDocument.TDocumentSeries Document { get; set; }
        }

        /// <summary>
        ///     Запрос ЕГРН: выписка о границе между субъектами Российской Федерации
        /// </summary>
        [Serializable]
        [GeneratedCode("System.Xml", "4.6.1590.0")]
        [DesignerCategory(@"code")]
        [XmlType(Namespace = NAMESPACE)]
        public class TExtractBorderAction
        {
            [XmlElement("border")]
            public TBorder Border { get; set; }
        }

        /// <summary>
        ///     Индивидуальное обозначение объекта
        /// </summary>
        [Serializable]
        [GeneratedCode("System.Xml", "4.6.1590.0")]
        [DesignerCategory(@"code")]
        [XmlType(Namespace = NAMESPACE)]
        public class TIndividualDesignation
        {
            #region Properties

            [XmlElement("codeZone")]
            public DTerzone_v0_1.DTerzone? CodeZone { get; set; }

            [XmlIgnore]
            public bool CodeZoneSpecified => CodeZone.HasValue;

            [XmlElement("codeZoneDoc")]
            public string CodeZoneDoc { get; set; }

            [XmlIgnore]
            public bool CodeZoneDocSpecified => !string.IsNullOrWhiteSpace(CodeZoneDoc);

            [XmlElement("index")]
            public string Index { get; set; }

            [XmlIgnore]
            public bool IndexSpecified => !string.IsNullOrWhiteSpace(Index);

            [XmlElement("numberZone")]
            public string NumberZone { get; set; }

            [XmlIgnore]
            public bool NumberZoneSpecified => !string.IsNullOrWhiteSpace(NumberZone);

            [XmlElement("other")]
            public string Other { get; set; }

            [XmlIgnore]
            public bool OtherSpecified => !string.IsNullOrWhiteSpace(Other);

            #endregion
        }

        /// <summary>
        ///     Описание территории
        /// </summary>
        [Serializable]
        [GeneratedCode("System.Xml", "4.6.1590.0")]
        [DesignerCategory(@"code")]
        [XmlType(Namespace = NAMESPACE)]
        public class TArea
        {
            [XmlElement("number")]
            public string Number { get; set; }

            [XmlIgnore]
            public bool NumberSpecified => !string.IsNullOrWhiteSpace(Number);

            [XmlElement("borderType")]
            public TAreaBorderType? BorderType { get; set; }

            [XmlIgnore]
            public bool BorderTypeSpecified => BorderType.HasValue;

            [XmlElement("individualDesignation")]
            public TIndividualDesignation IndividualDesignation { get; set; }

            [XmlElement("legalAct")]
            public TDocument.TDecisionAuthority LegalAct { get; set; }
        }

        /// <summary>
        ///     Выписка о территории
        /// </summary>
        [Serializable]
        [GeneratedCode("System.Xml", "4.6.1590.0")]
        [DesignerCategory(@"code")]
        [XmlType(Namespace = NAMESPACE)]
        public class TExtractAreaAction
        {
            #region Properties

            [XmlElement("area")]
            public TArea Area { get; set; }

            #endregion
        }

        /// <summary>
        ///     Запрос ЕГРН: выписка о кадастровом плане территории
        /// </summary>
        [Serializable]
        [GeneratedCode("System.Xml", "4.6.1590.0")]
        [DesignerCategory(@"code")]
        [XmlType(Namespace = NAMESPACE)]
        public class TExtractCadastralPlanTerritoryAction
        {
            #region Properties

            [XmlElement("cadastralBlock")]
            public TObject.TEGRNRequestCadastralBlock CadastralBlock { get; set; }

            #endregion
        }

        /// <summary>
        ///     Территория регионов
        /// </summary>
        [Serializable]
        [GeneratedCode("System.Xml", "4.6.1590.0")]
        [DesignerCategory(@"code")]
        [XmlType(Namespace = NAMESPACE)]
        public class TTerritory
        {
            #region Properties

            [XmlElement("regions", typeof(TTerritoryRegions))]
            [XmlElement("territoryRussia", typeof(bool))]
            public object Item { get; set; }

            #endregion
        }

        /// <summary>
        ///     Коллекция сведений о регионах
        /// </summary>
        [Serializable]
        [GeneratedCode("System.Xml", "4.6.1590.0")]
        [DesignerCategory(@"code")]
        [XmlType(AnonymousType = true, Namespace = NAMESPACE)]
        public class TTerritoryRegions
        {
            #region Properties

            [XmlElement("region")]
            public List<DRegionsRF_v0_1.dRegionsRF> Region { get; set; }

            #endregion
        }

        /// <summary>
        ///     Другое
        /// </summary>
        [Serializable]
        [GeneratedCode("System.Xml", "4.6.1590.0")]
        [DesignerCategory(@"code")]
        [XmlType(Namespace = NAMESPACE)]
        public class TRealtyOther
        {
            #region Properties

            [XmlElement("notes", typeof(string))]
            [XmlElement("objectType", typeof(TRealtyOtherObjectType))]
            public object Item { get; set; }

            [XmlIgnore]
            public bool ItemSpecified
            {
                get
                {
                    switch (Item)
                    {
                        case string item:
                            return !string.IsNullOrWhiteSpace(item);
                        default:
                            return Item != null;
                    }
                }
            }

            #endregion
        }

        /// <summary>
        ///     Помещения
        /// </summary>
        [Serializable]
        [GeneratedCode("System.Xml", "4.6.1590.0")]
        [DesignerCategory(@"code")]
        [XmlType(Namespace = NAMESPACE)]
        public class TRealtyRoom
        {
            #region Properties

            [XmlElement("isFlat")]
            [XmlElement("isNondomestic")]
            [XmlElement("isRoom")]
            [XmlChoiceIdentifier(nameof(RealtyRoomType))]
            public bool? RealtyRoom { get; set; }

            [XmlIgnore]
            public RealtyRoomType RealtyRoomType { get; set; }

            [XmlIgnore]
            public bool RealtyRoomSpecified => RealtyRoom.HasValue && RealtyRoom.Value;

            #endregion
        }

        [Serializable]
        [GeneratedCode("System.Xml", "4.6.1590.0")]
        [DesignerCategory(@"code")]
        [XmlType(Namespace = NAMESPACE)]
        [XmlRoot(Namespace = NAMESPACE, IsNullable = true)]
        public class TRealtyBuilding
        {
            #region Properties

            [XmlElement("purpose")]
            public List<DObjectPurpose_v0_1.DObjectPurpose> Purpose { get; set; }

            #endregion
        }

        /// <summary>
        ///     Земельный участок
        /// </summary>
        [Serializable]
        [GeneratedCode("System.Xml", "4.6.1590.0")]
        [DesignerCategory(@"code")]
        [XmlType(Namespace = NAMESPACE)]
        public class TRealtyParcel
        {
            #region Properties

            [XmlElement("category")]
            public List<DLandCategory_v0_1.DLandCategory> Category { get; set; }

            [XmlElement("usageType")]
            public List<DUsageType_v0_1.DUsageType> UsageType { get; set; }

            #endregion
        }

        /// <summary>
        ///     Тип имущества
        /// </summary>
        [Serializable]
        [GeneratedCode("System.Xml", "4.6.1590.0")]
        [DesignerCategory(@"code")]
        [XmlType(Namespace = NAMESPACE)]
        public class TRealtyType
        {
            #region Properties

            [XmlElement("building", typeof(TRealtyBuilding))]
            [XmlElement("other", typeof(TRealtyOther))]
            [XmlElement("parcel", typeof(TRealtyParcel))]
            [XmlElement("room", typeof(TRealtyRoom))]
            public object Item { get; set; }

            #endregion
        }

        /// <summary>
        ///     Типы объектов
        /// </summary>
        [Serializable]
        [GeneratedCode("System.Xml", "4.6.1590.0")]
        [DesignerCategory(@"code")]
        [XmlType(Namespace = NAMESPACE)]
        public class TRealtyTypes
        {
            #region Properties

            [XmlElement("realtyType", typeof(List<TRealtyType>))]
            [XmlElement("realtyTypeAll", typeof(bool))]
            public object Item { get; set; }

            #endregion
        }

        /// <summary>
        ///     Собственник
        /// </summary>
        [Serializable]
        [GeneratedCode("System.Xml", "4.6.1590.0")]
        [DesignerCategory(@"code")]
        [XmlType(Namespace = NAMESPACE)]
        public class TEGRNRequestOwnerParams
        {
            [XmlElement("city", typeof(TSubject.TCity))]
            [XmlElement("country", typeof(TSubject.TCountry))]
            [XmlElement("organization", typeof(TSubject.TEGRNRequestOrganization))]
            [XmlElement("person", typeof(TSubject.TEGRNRequestOwner))]
            [XmlElement("rfSubject", typeof(TSubject.TRFSubject))]
            public TSubject.TSubject Item { get; set; }
        }

        /// <summary>
        ///     Запрос выписки по объекту недвижимости
        /// </summary>
        [Serializable]
        [GeneratedCode("System.Xml", "4.6.1590.0")]
        [DesignerCategory(@"code")]
        [XmlType(Namespace = NAMESPACE)]
        public class TExtractSubjectAction
        {
            #region Properties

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

            [XmlIgnore]
            public bool UptodateDataSpecified => UptodateData.HasValue && UptodateData.Value;

            #endregion
        }

        [Serializable]
        [GeneratedCode("System.Xml", "4.6.1590.0")]
        [DesignerCategory(@"code")]
        [XmlType(Namespace = NAMESPACE)]
        public class TExtractDocumentAction
        {
            #region Properties

            [XmlElement("document")]
            public TDocument.TDocumentSeries Document { get; set; }

            [XmlElement("object")]
            public List<TObject.TEGRNRequestObject> Object { get; set; }

            [XmlElement("describeContract")]
            public string DescribeContract { get; set; }

            [XmlIgnore]
            public bool DescribeContractSpecified => !string.IsNullOrWhiteSpace(DescribeContract);

            [XmlElement("informationTitle")]
            public TExtractDocumentActionInformationTitle InformationTitle { get; set; }

            [XmlElement("person")]
            public TSubject.TEGRNRequestPerson Person { get; set; }

            #endregion
        }

        [Serializable]
        [GeneratedCode("System.Xml", "4.6.1590.0")]
        [DesignerCategory(@"code")]
        [XmlType(AnonymousType = true, Namespace = NAMESPACE)]
        public class TExtractDocumentActionInformationTitle
        {
            #region Properties

            [XmlElement("basisPurchased")]
            [XmlElement("basisTransferRight")]
            [XmlChoiceIdentifier(nameof(InformationTitleType))]
            public bool Item { get; set; }

            [XmlIgnore]
            public TExtractDocumentActionInformationTitleType InformationTitleType { get; set; }

            #endregion
        }

        /// <summary>
        ///     Запрос информации о сделках с объектом недвижимости, ограничивающих дееспособность
        /// </summary>
        [Serializable]
        [GeneratedCode("System.Xml", "4.6.1590.0")]
        [DesignerCategory(@"code")]
        [XmlType(Namespace = NAMESPACE)]
        [XmlRoot(Namespace = NAMESPACE, IsNullable = true)]
        public class TExtractIncapacityAction
        {
            #region Properties

            [XmlElement("incapacityOwner")]
            public List<TSubject.TEGRNRequestOwner> IncapacityOwner { get; set; }

            #endregion
        }

        /// <summary>
        ///     Запрос ЕГРН: Обрабатываемый запрос ЕГРН
        /// </summary>
        [Serializable]
        [GeneratedCode("System.Xml", "4.6.1590.0")]
        [DesignerCategory(@"code")]
        [XmlType(Namespace = NAMESPACE)]
        public class TExtractDataAction
        {
            #region Properties

            [XmlElement("object")]
            public List<TObject.TEGRNRequestObject> Object { get; set; }

            [XmlElement("requestType")]
            public DRequestDataType? RequestType { get; set; }

            [XmlIgnore]
            public bool RequestTypeSpecified => RequestType.HasValue;

            #endregion
        }

        /// <summary>
        ///     Запрос информации об объекте недвижимости
        /// </summary>
        [Serializable]
        [GeneratedCode("System.Xml", "4.6.1590.0")]
        [DesignerCategory(@"code")]
        [XmlType(Namespace = NAMESPACE)]
        public class TRequestDataAction
        {
            #region Properties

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

            [XmlElement("signature"), DefaultValue(true)]
            public bool? Signature { get; set; }

            [XmlIgnore]
            public bool SignatureSpecified => Signature.HasValue;

            #endregion
        }

        /// <summary>
        ///     Заявка на получение копии
        /// </summary>
        [Serializable]
        [GeneratedCode("System.Xml", "4.6.1590.0")]
        [DesignerCategory(@"code")]
        [XmlType(Namespace = NAMESPACE)]
        public class TCopyActionObject
            : EgrnRequestEGRN.ICopyActionObject<CopyActionObjectNumType>
        {
            [XmlElement("boundaryObjectRecordNumber")]
            [XmlElement("objectCadastralNumber")]
            [XmlChoiceIdentifier(nameof(NumberType))]
            public string Number { get; set; }

            [XmlIgnore]
            public bool NumberSpecified => !string.IsNullOrWhiteSpace(Number);

            [XmlIgnore]
            public CopyActionObjectNumType NumberType { get; set; }
        }

        /// <summary>
        ///     Заявка на получение копии
        /// </summary>
        [Serializable]
        [GeneratedCode("System.Xml", "4.6.1590.0")]
        [DesignerCategory(@"code")]
        [XmlType(Namespace = NAMESPACE)]
        public class TEGRNRequestCopyAction
        {
            #region Properties

            [XmlElement("document")]
            public List<TDocument.TRequestDocument> Document { get; set; }

            [XmlElement("object")]
            public TCopyActionObject Object { get; set; }

            #endregion
        }

        /// <summary>
        ///     Детали запроса
        /// </summary>
        [Serializable]
        [GeneratedCode("System.Xml", "4.6.1590.0")]
        [DesignerCategory(@"code")]
        [XmlType(Namespace = NAMESPACE)]
        public class TEGRNRequestDetails
        {
            #region Properties

            /// <summary>
            ///     Обязательное поле
            /// </summary>
            [XmlElement("requestEGRNDataAction", typeof(TRequestDataAction))]
            [XmlElement("requestCopyAction", typeof(TEGRNRequestCopyAction))]
            [XmlElement("requestEGRNAccessAction", typeof(TRequestEGRNAccessAct))]
            [XmlElement("requestEGRNNotification", typeof(TRequestEGRNNotification))]
            public object Item { get; set; }

            [XmlElement("note")]
            public List<Commons_v0_1.TNote> Note { get; set; }

            #endregion
        }

        /// <summary>
        ///     Требуемые объекты
        /// </summary>
        [Serializable]
        [GeneratedCode("System.Xml", "4.6.1590.0")]
        [DesignerCategory(@"code")]
        [XmlType(Namespace = NAMESPACE)]
        [XmlRoot("requiredDataType", Namespace = NAMESPACE, IsNullable = true)]
        public class TRequiredSubjectData
            : TRequiredData
        {
        }

        /// <summary>
        ///     Требуемые объекты
        /// </summary>
        [Serializable]
        [GeneratedCode("System.Xml", "4.6.1590.0")]
        [DesignerCategory(@"code")]
        [XmlType(Namespace = NAMESPACE)]
        [XmlRoot("requiredDataType", Namespace = NAMESPACE, IsNullable = true)]
        public class TRequiredData : RequiredData
        {
        }

        /// <summary>
        ///     Требуемые объекты
        /// </summary>
        [Serializable]
        [GeneratedCode("System.Xml", "4.6.1590.0")]
        [DesignerCategory(@"code")]
        [XmlType(Namespace = NAMESPACE)]
        [XmlInclude(typeof(TRequiredSubjectData))]
        [XmlInclude(typeof(TRequiredData))]
        public abstract class RequiredData : Allabex.SMEV.XML.XML.Xml
        {
            #region Constructors

            protected RequiredData() : base()
            {
                Namespaces.Add(RequestEGRN_v0_18.QualifiedName);
                Namespaces.Add(W3C.XMLSchemaInstance.QualifiedName);
                Namespaces.Add(TSubject.QualifiedName);

                ExtraTypes.Add(typeof(TRequiredSubjectData));
                ExtraTypes.Add(typeof(TRequiredData));
            }

            #endregion

            #region Properties

            [XmlElement("subjectData")]
            public TEGRNRequestOwnerParams SubjectData { get; set; }

            [XmlElement("limitedAccess"), DefaultValue(false)]
            public bool? LimitedAccess { get; set; }

            [XmlIgnore]
            public bool LimitedAccessSpecified => LimitedAccess.HasValue && LimitedAccess.Value;

            [XmlIgnore]
            public DRequestEGRNAccessAction? DataType { get; set; }

            [XmlAttribute("dataType")]
            public DRequestEGRNAccessAction DataTypeSerializable
            {
                get => DataType.Value;
                set => DataType = value;
            }

            [XmlIgnore]
            public bool DataTypeSerializableSpecified => DataType.HasValue;

            #endregion
        }

        /// <summary>
        ///     3.2 Тип действия на предоставление выписки, сведения из которой относятся к определенным субъектам недвижимости.
        /// </summary>
        [Serializable]
        [GeneratedCode("System.Xml", "4.6.1590.0")]
        [XmlType(Namespace = NAMESPACE)]
        public enum DRequestDataType
        {
            /// <summary>
            ///     6.1.1. Вид запрашиваемой выписки: "Выписка об объекте недвижимости".
            /// </summary>
            [XmlEnum("extractRealty")]
            ExtractRealty,

            [XmlEnum("extractRealtyList")]
            ExtractRealtyList,

            /// <summary>
            ///     6.1.3. Вид запрашиваемой выписки: "Выписка об объекте долевого строительства".
            /// </summary>
            [XmlEnum("extractEquityConstructionContract")]
            ExtractEquityConstructionContract,

            /// <summary>
            ///     6.1.4. Вид запрашиваемой выписки: "Выписка об основных характеристиках и зарегистрированных правах".
            /// </summary>
            [XmlEnum("extractObjectMainFeaturesRights")]
            ExtractObjectMainFeaturesRights,

            /// <summary>
            ///     6.1.5. Вид запрашиваемой выписки: "Выписка о дате получения заявления".
            /// </summary>
            [XmlEnum("extractStatementReceiptDate")]
            ExtractStatementReceiptDate,
        }

        /// <summary>
        ///     Тип необходимой информации
        /// </summary>
        [Serializable]
        [GeneratedCode("System.Xml", "4.6.1590.0")]
        [XmlType(Namespace = NAMESPACE)]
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

        [Serializable]
        [GeneratedCode("System.Xml", "4.6.1590.0")]
        [XmlType(Namespace = NAMESPACE)]
        [XmlRoot(Namespace = NAMESPACE, IsNullable = false)]
        public enum DRequestEGRNReceivingMethod
        {
            [XmlEnum("regRightAuthority")]
            RegRightAuthority,

            [XmlEnum("mfc")]
            MFC,

            [XmlEnum("postalDelivery")]
            PostalDelivery,

            [XmlEnum("electronically")]
            Electronically,
        }

        [Serializable]
        [GeneratedCode("System.Xml", "4.6.1590.0")]
        [XmlType(Namespace = NAMESPACE)]
        [XmlRoot(Namespace = NAMESPACE, IsNullable = false)]
        public enum DRequestEGRNRecieveResultType
        {
            [XmlEnum("regRightAuthority")]
            RegRightAuthority,

            [XmlEnum("mfc")]
            MFC,

            [XmlEnum("postMail")]
            POSTMail,

            [XmlEnum("webService")]
            WebService,

            /// <summary>
            ///     2.1.12. В форме электронного документа, направленных по указанному в запросе адресу электронной почты
            /// </summary>
            [XmlEnum("eMail")]
            EMail
        }

        [Serializable]
        [GeneratedCode("System.Xml", "4.6.1590.0")]
        [XmlType(Namespace = NAMESPACE, IncludeInSchema = false)]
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

        [Serializable]
        public enum CopyActionObjectNumType
        {
            [XmlEnum("boundaryObjectRecordNumber")]
            BoundaryObjectRecordNumber,

            [XmlEnum("objectCadastralNumber")]
            ObjectCadastralNumber,
        }

        [Serializable]
        [GeneratedCode("System.Xml", "4.6.1590.0")]
        [XmlType(Namespace = NAMESPACE, IncludeInSchema = false)]
        public enum RealtyRoomType
        {
            [XmlEnum("isFlat")]
            IsFlat,

            [XmlEnum("isNondomestic")]
            IsNondomestic,

            [XmlEnum("isRoom")]
            IsRoom,
        }

        /// <summary>
        ///     тип описания территории в запросе по территориям
        /// </summary>
        [Serializable]
        [GeneratedCode("System.Xml", "4.6.1590.0")]
        [XmlType(Namespace = @"http://rosreestr.ru/services/v0.1/commons/directories/borderObjectType")]
        public enum TAreaBorderType
        {
            [XmlEnum("1")]
            CODE_1,

            [XmlEnum("2")]
            CODE_2,

            [XmlEnum("3")]
            CODE_3,

            [XmlEnum("4")]
            CODE_4,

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

            [XmlEnum("16")]
            CODE_16,

            [XmlEnum("17")]
            CODE_17,
        }

        [Serializable]
        [GeneratedCode("System.Xml", "4.6.1590.0")]
        [XmlType(Namespace = NAMESPACE, IncludeInSchema = false)]
        public enum TExtractDocumentActionInformationTitleType
        {
            [XmlEnum("basisPurchased")]
            BasisPurchased,

            [XmlEnum("basisTransferRight")]
            BasisTransferRight,
        }

        /// <summary>
        ///     тип описания
        /// </summary>
        [Serializable]
        [GeneratedCode("System.Xml", "4.6.1590.0")]
        [XmlType(Namespace = @"http://rosreestr.ru/services/v0.1/commons/directories/objectType")]
        public enum TRealtyOtherObjectType
        {
            [XmlEnum("002001001000")]
            CODE_002001001000,

            [XmlEnum("002001002000")]
            CODE_002001002000,

            [XmlEnum("002001003000")]
            CODE_002001003000,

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
            CODE_002001010000,
        }

        #endregion
    }
}
