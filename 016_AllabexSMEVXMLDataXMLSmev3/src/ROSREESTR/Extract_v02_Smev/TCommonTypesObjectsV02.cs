using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Xml.Serialization;
using ExtractV02Smev = Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev.ExtractV02Smev;
using TDictV02 = Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev.TDictV02;
using TRightHolderOutV02 = Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev.TRightHolderOutV02;

namespace Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev
{
    #region UnderlyingDocumentsMain

    public partial class TCommonTypesObjectsV02
    {
        [Serializable]
        [GeneratedCode("System.Xml", "4.8.4084.0")]
        [DesignerCategory("code")]
        [XmlRoot(Namespace = "", IsNullable = true)]
        public class UnderlyingDocumentsMain
        {
            [XmlElement("underlying_document")]
            public System.Collections.Generic.List<TCommonTypesObjectsV02.DocRequisiteMain> UnderlyingDocumentList { get; set; }
        }
    }
    #endregion UnderlyingDocumentsMain

    #region NaturalObjects

    public partial class TCommonTypesObjectsV02
    {
        [Serializable]
        [GeneratedCode("System.Xml", "4.8.4084.0")]
        [DesignerCategory("code")]
        [XmlRoot(Namespace = "", IsNullable = true)]
        public class NaturalObjects
        {
            [XmlElement("forests")]
            public TCommonTypesObjectsV02.Forests Forests { get; set; }
            [XmlElement("waters")]
            public TCommonTypesObjectsV02.Waters Waters { get; set; }
            [XmlElement("other_natural_objects")]
            public TCommonTypesObjectsV02.OtherNaturalObjects OtherNaturalObjects { get; set; }
        }
    }
    #endregion NaturalObjects

    #region OtherNaturalObject

    public partial class TCommonTypesObjectsV02
    {
        [Serializable]
        [GeneratedCode("System.Xml", "4.8.4084.0")]
        [DesignerCategory("code")]
        public class OtherNaturalObject
        {
            [XmlElement("other_object_name")]
            public string OtherObjectName { get; set; }
            [XmlElement("other_object_purpose")]
            public string OtherObjectPurpose { get; set; }
        }
    }
    #endregion OtherNaturalObject

    #region OtherNaturalObjects

    public partial class TCommonTypesObjectsV02
    {
        [Serializable]
        [GeneratedCode("System.Xml", "4.8.4084.0")]
        [DesignerCategory("code")]
        [XmlRoot(Namespace = "", IsNullable = true)]
        public class OtherNaturalObjects
        {
            [XmlElement("other_natural_object")]
            public System.Collections.Generic.List<TCommonTypesObjectsV02.OtherNaturalObject> OtherNaturalObjectList { get; set; }
        }
    }
    #endregion OtherNaturalObjects

    #region Forests

    public partial class TCommonTypesObjectsV02
    {
        [Serializable]
        [GeneratedCode("System.Xml", "4.8.4084.0")]
        [DesignerCategory("code")]
        [XmlRoot(Namespace = "", IsNullable = true)]
        public class Forests
        {
            [XmlElement("forest")]
            public System.Collections.Generic.List<TCommonTypesObjectsV02.Forest> ForestList { get; set; }
        }
    }
    #endregion Forests

    #region Forest

    public partial class TCommonTypesObjectsV02
    {
        [Serializable]
        [GeneratedCode("System.Xml", "4.8.4084.0")]
        [DesignerCategory("code")]
        public class Forest
        {
            [XmlElement("forestry")]
            public string Forestry { get; set; }
            [XmlElement("forest_quarters")]
            public TCommonTypesObjectsV02.ForestQuarters ForestQuarters { get; set; }
            [XmlElement("forest_purpose")]
            public TDictV02.Dict ForestPurpose { get; set; }
            [XmlElement("forest_category")]
            public TDictV02.Dict ForestCategory { get; set; }
        }
    }
    #endregion Forest

    #region ForestQuarter

    public partial class TCommonTypesObjectsV02
    {
        [Serializable]
        [GeneratedCode("System.Xml", "4.8.4084.0")]
        [DesignerCategory("code")]
        public class ForestQuarter
        {
            [XmlElement("number")]
            public string Number { get; set; }
        }
    }
    #endregion ForestQuarter

    #region ForestQuarters

    public partial class TCommonTypesObjectsV02
    {
        [Serializable]
        [GeneratedCode("System.Xml", "4.8.4084.0")]
        [DesignerCategory("code")]
        [XmlRoot(Namespace = "", IsNullable = true)]
        public class ForestQuarters
        {
            [XmlElement("forest_quarter")]
            public System.Collections.Generic.List<TCommonTypesObjectsV02.ForestQuarter> ForestQuarterList { get; set; }
        }
    }
    #endregion ForestQuarters

    #region Water

    public partial class TCommonTypesObjectsV02
    {
        [Serializable]
        [GeneratedCode("System.Xml", "4.8.4084.0")]
        [DesignerCategory("code")]
        public class Water
        {
            [XmlElement("water_object_type")]
            public TDictV02.Dict WaterObjectType { get; set; }
            [XmlElement("water_object_name")]
            public string WaterObjectName { get; set; }
        }
    }
    #endregion Water

    #region Waters

    public partial class TCommonTypesObjectsV02
    {
        [Serializable]
        [GeneratedCode("System.Xml", "4.8.4084.0")]
        [DesignerCategory("code")]
        [XmlRoot(Namespace = "", IsNullable = true)]
        public class Waters
        {
            [XmlElement("water")]
            public System.Collections.Generic.List<TCommonTypesObjectsV02.Water> WaterList { get; set; }
        }
    }
    #endregion Waters

    #region GovernmentLandSupervision

    public partial class TCommonTypesObjectsV02
    {
        [Serializable]
        [GeneratedCode("System.Xml", "4.8.4084.0")]
        [DesignerCategory("code")]
        [XmlRoot(Namespace = "", IsNullable = true)]
        public class GovernmentLandSupervision
        {
            [XmlElement("supervision_events")]
            public TCommonTypesObjectsV02.SupervisionEvents SupervisionEvents { get; set; }
        }
    }
    #endregion GovernmentLandSupervision

    #region SupervisionEvent

    public partial class TCommonTypesObjectsV02
    {
        [Serializable]
        [GeneratedCode("System.Xml", "4.8.4084.0")]
        [DesignerCategory("code")]
        public class SupervisionEvent
        {
            [XmlElement("agency")]
            public string Agency { get; set; }
            [XmlElement("event_name")]
            public TDictV02.Dict EventName { get; set; }
            [XmlElement("event_form")]
            public TDictV02.Dict EventForm { get; set; }
            [XmlElement("inspection_end", DataType = "date")]
            public System.DateTime InspectionEnd { get; set; }
            [XmlElement("results_event")]
            public TCommonTypesObjectsV02.ResultsEvent ResultsEvent { get; set; }
            [XmlElement("doc_requisites")]
            public TCommonTypesObjectsV02.DocRequisites DocRequisites { get; set; }
            [XmlElement("elimination")]
            public TCommonTypesObjectsV02.EliminationType Elimination { get; set; }
            [XmlElement("elimination_doc_requisites")]
            public TCommonTypesObjectsV02.DocRequisite EliminationDocRequisites { get; set; }
        }
    }
    #endregion SupervisionEvent

    #region SupervisionEvents

    public partial class TCommonTypesObjectsV02
    {
        [Serializable]
        [GeneratedCode("System.Xml", "4.8.4084.0")]
        [DesignerCategory("code")]
        [XmlRoot(Namespace = "", IsNullable = true)]
        public class SupervisionEvents
        {
            [XmlElement("supervision_event")]
            public System.Collections.Generic.List<TCommonTypesObjectsV02.SupervisionEvent> SupervisionEventList { get; set; }
        }
    }
    #endregion SupervisionEvents

    #region ResultsEvent

    public partial class TCommonTypesObjectsV02
    {
        [Serializable]
        [GeneratedCode("System.Xml", "4.8.4084.0")]
        [DesignerCategory("code")]
        public class ResultsEvent
        {
            [XmlElement("availability_violations")]
            public bool AvailabilityViolations { get; set; }
            [XmlElement("identified_violations")]
            public TCommonTypesObjectsV02.IdentifiedViolations IdentifiedViolations { get; set; }
        }
    }
    #endregion ResultsEvent

    #region IdentifiedViolations

    public partial class TCommonTypesObjectsV02
    {
        [Serializable]
        [GeneratedCode("System.Xml", "4.8.4084.0")]
        [DesignerCategory("code")]
        public class IdentifiedViolations
        {
            [XmlElement("type_violations")]
            public string TypeViolations { get; set; }
            [XmlElement("sign_violations")]
            public string SignViolations { get; set; }
            [XmlElement("area")]
            public decimal Area { get; set; }
        }
    }
    #endregion IdentifiedViolations

    #region EliminationType

    public partial class TCommonTypesObjectsV02
    {
        [Serializable]
        [GeneratedCode("System.Xml", "4.8.4084.0")]
        [DesignerCategory("code")]
        public class EliminationType
        {
            [XmlElement("elimination_mark")]
            public bool EliminationMark { get; set; }
            [XmlElement("elimination_agency")]
            public string EliminationAgency { get; set; }
        }
    }
    #endregion EliminationType

    #region DocRequisites

    public partial class TCommonTypesObjectsV02
    {
        [Serializable]
        [GeneratedCode("System.Xml", "4.8.4084.0")]
        [DesignerCategory("code")]
        [XmlRoot(Namespace = "", IsNullable = true)]
        public class DocRequisites
        {
            [XmlElement("doc_requisite")]
            public System.Collections.Generic.List<TCommonTypesObjectsV02.DocRequisite> DocRequisiteList { get; set; }
        }
    }
    #endregion DocRequisites

    #region RightRecordsBaseParams

    public partial class TCommonTypesObjectsV02
    {
        [Serializable]
        [GeneratedCode("System.Xml", "4.8.4084.0")]
        [DesignerCategory("code")]
        [XmlRoot(Namespace = "", IsNullable = true)]
        public class RightRecordsBaseParams : ExtractV02Smev.BaseRightRecords<TCommonTypesObjectsV02.RightRecordsBaseParams_RightRecord>
        {
            [XmlElement("right_record")]
            public override System.Collections.Generic.List<TCommonTypesObjectsV02.RightRecordsBaseParams_RightRecord> RightRecordList
            {
                get => base.RightRecordList;
                set => base.RightRecordList = value;
            }
        }

        [Serializable]
        [GeneratedCode("System.Xml", "4.8.4084.0")]
        [DesignerCategory("code")]
        [XmlType(AnonymousType = true)]
        public class RightRecordsBaseParams_RightRecord : ExtractV02Smev.IBaseRightRecord
        {
            [XmlElement("record_info")]
            public TCommonTypesObjectsV02.RegistrationDate RecordInfo { get; set; }
            [XmlElement("right_data")]
            public TCommonTypesObjectsV02.RightDataReinstatement RightData { get; set; }
            [XmlElement("right_holders")]
            public TRightHolderOutV02.RightHoldersOut RightHolders { get; set; }
            [XmlElement("litigations")]
            public TCommonTypesObjectsV02.LitigationsContent Litigations { get; set; }
            [XmlElement("objections")]
            public TCommonTypesObjectsV02.Objections Objections { get; set; }
            [XmlElement("personal_participations")]
            public TCommonTypesObjectsV02.PersonalParticipations PersonalParticipations { get; set; }
            [XmlElement("underlying_documents")]
            public TCommonTypesObjectsV02.UnderlyingDocumentsOutAll UnderlyingDocuments { get; set; }
            [XmlElement("third_party_consents")]
            public TCommonTypesObjectsV02.ThirdPartyConsents ThirdPartyConsents { get; set; }
        }
    }
    #endregion RightRecordsBaseParams

    #region RightRecordsAboutProperty

    public partial class TCommonTypesObjectsV02
    {
        [Serializable]
        [GeneratedCode("System.Xml", "4.8.4084.0")]
        [DesignerCategory("code")]
        [XmlRoot(Namespace = "", IsNullable = true)]
        public class RightRecordsAboutProperty : ExtractV02Smev.BaseRightRecords<TCommonTypesObjectsV02.RightRecordsAboutProperty_RightRecord>
        {
            [XmlElement("right_record")]
            public override System.Collections.Generic.List<TCommonTypesObjectsV02.RightRecordsAboutProperty_RightRecord> RightRecordList
            {
                get => base.RightRecordList;
                set => base.RightRecordList = value;
            }
        }

        [Serializable]
        [GeneratedCode("System.Xml", "4.8.4084.0")]
        [DesignerCategory("code")]
        [XmlType(AnonymousType = true)]
        public class RightRecordsAboutProperty_RightRecord : ExtractV02Smev.IBaseRightRecord
        {
            [XmlElement("record_info")]
            public TCommonTypesObjectsV02.RegistrationDate RecordInfo { get; set; }
            [XmlElement("right_data")]
            public TCommonTypesObjectsV02.RightDataReinstatement RightData { get; set; }
            [XmlElement("right_holders")]
            public TRightHolderOutV02.RightHoldersOut RightHolders { get; set; }
            [XmlElement("litigations")]
            public TCommonTypesObjectsV02.LitigationsContent Litigations { get; set; }
            [XmlElement("objections")]
            public TCommonTypesObjectsV02.Objections Objections { get; set; }
            [XmlElement("personal_participations")]
            public TCommonTypesObjectsV02.PersonalParticipations PersonalParticipations { get; set; }
            [XmlElement("third_party_consents")]
            public TCommonTypesObjectsV02.ThirdPartyConsents ThirdPartyConsents { get; set; }
        }
    }
    #endregion RightRecordsAboutProperty

    #region RightData

    public partial class TCommonTypesObjectsV02
    {
        [Serializable]
        [GeneratedCode("System.Xml", "4.8.4084.0")]
        [DesignerCategory("code")]
        [XmlRoot(Namespace = "", IsNullable = true)]
        public class RightData
        {
            [XmlElement("right_type")]
            public TDictV02.Dict RightType { get; set; }
            [XmlElement("right_number")]
            public string RightNumber { get; set; }
            [XmlElement("shares")]
            public TCommonTypesObjectsV02.Shares Shares { get; set; }
            [XmlElement("share_description")]
            public string ShareDescription { get; set; }
        }

        [Serializable]
        [GeneratedCode("System.Xml", "4.8.4084.0")]
        [DesignerCategory("code")]
        public class RightDataReinstatement
        {
            [XmlElement("right_type")]
            public TDictV02.Dict RightType { get; set; }
            [XmlElement("right_number")]
            public string RightNumber { get; set; }
            [XmlElement("shares")]
            public TCommonTypesObjectsV02.Shares Shares { get; set; }
            [XmlElement("share_description")]
            public string ShareDescription { get; set; }
            [XmlElement("reinstatement")]
            public TCommonTypesObjectsV02.ReinstatementDate Reinstatement { get; set; }
        }

        [Serializable]
        [GeneratedCode("System.Xml", "4.8.4084.0")]
        [DesignerCategory("code")]
        public class RightDataAndCancel
        {
            [XmlElement("right_type")]
            public TDictV02.Dict RightType { get; set; }
            [XmlElement("right_number")]
            public string RightNumber { get; set; }
            [XmlElement("shares")]
            public TCommonTypesObjectsV02.Shares Shares { get; set; }
            [XmlElement("share_description")]
            public string ShareDescription { get; set; }
            [XmlElement("cancel_right_number")]
            public string CancelRightNumber { get; set; }
            [XmlElement("new_arose_right_numbers")]
            public TCommonTypesObjectsV02.NewAroseRightNumbers NewAroseRightNumbers { get; set; }
            [XmlElement("reinstatement")]
            public TCommonTypesObjectsV02.ReinstatementDate Reinstatement { get; set; }
        }
    }
    #endregion RightData

    #region NewAroseRightNumbers

    public partial class TCommonTypesObjectsV02
    {
        [Serializable]
        [GeneratedCode("System.Xml", "4.8.4084.0")]
        [DesignerCategory("code")]
        [XmlRoot(Namespace = "", IsNullable = true)]
        public class NewAroseRightNumbers
        {
            [XmlElement("new_arose_right_number")]
            public System.Collections.Generic.List<TRecordNumberV02.RightRecordNumber> NewAroseRightNumber { get; set; }
        }
    }
    #endregion NewAroseRightNumbers

    #region RightRecordsTransfer

    public partial class TCommonTypesObjectsV02
    {
        [Serializable]
        [GeneratedCode("System.Xml", "4.8.4084.0")]
        [DesignerCategory("code")]
        [XmlRoot(Namespace = "", IsNullable = true)]
        public class RightRecordsTransfer
        {
            [XmlElement("right_record")]
            public System.Collections.Generic.List<TCommonTypesObjectsV02.RightRecordsTransfer_RightRecord> RightRecord { get; set; }
        }
    }
    #endregion RightRecordsTransfer

    #region RightRecordsTransfer_RightRecord

    public partial class TCommonTypesObjectsV02
    {
        [Serializable]
        [GeneratedCode("System.Xml", "4.8.4084.0")]
        [DesignerCategory("code")]
        [XmlType(AnonymousType = true)]
        public class RightRecordsTransfer_RightRecord
        {
            [XmlElement("record_info")]
            public TCommonTypesObjectsV02.RecordInfo RecordInfo { get; set; }
            [XmlElement("right_data")]
            public TCommonTypesObjectsV02.RightDataAndCancel RightData { get; set; }
            [XmlElement("right_holders")]
            public TRightHolderOutV02.RightHoldersOut RightHolders { get; set; }
            [XmlElement("underlying_documents")]
            public TCommonTypesObjectsV02.DocumentsType UnderlyingDocuments { get; set; }
            [XmlArrayItem("third_party_consent", IsNullable = false)]
            [XmlArray("third_party_consents")]
            public System.Collections.Generic.List<TCommonTypesObjectsV02.ThirdPartyConsent> ThirdPartyConsents { get; set; }
            [XmlElement("changes")]
            public TCommonTypesObjectsV02.Changes Changes { get; set; }
        }
    }
    #endregion RightRecordsTransfer_RightRecord

    #region Changes

    public partial class TCommonTypesObjectsV02
    {
        [Serializable]
        [GeneratedCode("System.Xml", "4.8.4084.0")]
        [DesignerCategory("code")]
        public class Changes
        {
            [XmlElement("change_record_number")]
            public string ChangeRecordNumber { get; set; }
            [XmlElement("fixed_at")]
            public System.DateTime FixedAt { get; set; }
            [XmlElement("underlying_documents")]
            public TCommonTypesObjectsV02.UnderlyingDocumentsMain UnderlyingDocuments { get; set; }
        }
    }
    #endregion Changes

    #region RightRecordIndivid

    public partial class TCommonTypesObjectsV02
    {
        [Serializable]
        [GeneratedCode("System.Xml", "4.8.4084.0")]
        [DesignerCategory("code")]
        public class RightRecordIndivid
        {
            [XmlElement("record_info")]
            public TCommonTypesObjectsV02.RecordInfo RecordInfo { get; set; }
            [XmlElement("right_data")]
            public TCommonTypesObjectsV02.RightDataAndCancel RightData { get; set; }
            [XmlElement("underlying_documents")]
            public TCommonTypesObjectsV02.UnderlyingDocumentsOutAll UnderlyingDocuments { get; set; }
        }
    }
    #endregion RightRecordIndivid

    #region ReinstatementDate

    public partial class TCommonTypesObjectsV02
    {
        [Serializable]
        [GeneratedCode("System.Xml", "4.8.4084.0")]
        [DesignerCategory("code")]
        public class ReinstatementDate
        {
            [XmlElement("prev_registration_date")]
            public System.DateTime PrevRegistrationDate { get; set; }
        }
    }
    #endregion ReinstatementDate

    #region OwnerlessRightRecordOut

    public partial class TCommonTypesObjectsV02
    {
        [Serializable]
        [GeneratedCode("System.Xml", "4.8.4084.0")]
        [DesignerCategory("code")]
        [XmlRoot(Namespace = "", IsNullable = true)]
        public class OwnerlessRightRecordOut
        {
            [XmlElement("record_info")]
            public TCommonTypesObjectsV02.RegistrationDate RecordInfo { get; set; }
            [XmlElement("ownerless_right_data")]
            public TCommonTypesObjectsV02.OwnerlessRight OwnerlessRightData { get; set; }
        }
    }
    #endregion OwnerlessRightRecordOut

    #region OwnerlessRight

    public partial class TCommonTypesObjectsV02
    {
        [Serializable]
        [GeneratedCode("System.Xml", "4.8.4084.0")]
        [DesignerCategory("code")]
        public class OwnerlessRight
        {
            [XmlElement("ownerless_right_number")]
            public string OwnerlessRightNumber { get; set; }
            [XmlElement("authority_name")]
            public string AuthorityName { get; set; }
        }
    }
    #endregion OwnerlessRight

    #region Shares

    public partial class TCommonTypesObjectsV02
    {
        [Serializable]
        [GeneratedCode("System.Xml", "4.8.4084.0")]
        [DesignerCategory("code")]
        public class Shares
        {
            [XmlElement("builder_share", typeof(BuilderShare))]
            [XmlElement("builder_share_with_object", typeof(BuilderShareWithObject))]
            [XmlElement("room_owners_share", typeof(RoomOwnersShare))]
            [XmlElement("share", typeof(Share))]
            [XmlElement("share_bal_hectare", typeof(ShareBalHectare))]
            [XmlElement("share_hectare", typeof(ShareHectare))]
            [XmlElement("share_unknown", typeof(ShareUnknown))]
            public object Share { get; set; }
        }
    }
    #endregion Shares

    #region Share

    public partial class TCommonTypesObjectsV02
    {
        [Serializable]
        [GeneratedCode("System.Xml", "4.8.4084.0")]
        [DesignerCategory("code")]
        public class Share
        {
            [XmlElement("numerator", DataType = "integer")]
            public string Numerator { get; set; }
            [XmlElement("denominator", DataType = "integer")]
            public string Denominator { get; set; }
        }
    }
    #endregion Share

    #region ShareBalHectare

    public partial class TCommonTypesObjectsV02
    {
        [Serializable]
        [GeneratedCode("System.Xml", "4.8.4084.0")]
        [DesignerCategory("code")]
        public class ShareBalHectare
        {
            [XmlElement("bal_hectare")]
            public decimal BalHectare { get; set; }
        }
    }
    #endregion ShareBalHectare

    #region ShareHectare

    public partial class TCommonTypesObjectsV02
    {
        [Serializable]
        [GeneratedCode("System.Xml", "4.8.4084.0")]
        [DesignerCategory("code")]
        public class ShareHectare
        {
            [XmlElement("hectare")]
            public decimal Hectare { get; set; }
        }
    }
    #endregion ShareHectare

    #region ShareUnknown

    public partial class TCommonTypesObjectsV02
    {
        [Serializable]
        [GeneratedCode("System.Xml", "4.8.4084.0")]
        [DesignerCategory("code")]
        public class ShareUnknown
        {
            [XmlElement("share_description")]
            public string ShareDescription { get; set; }
            [XmlElement("proportion_cad_number")]
            public string ProportionCadNumber { get; set; }
        }
    }
    #endregion ShareUnknown

    #region BuilderShare

    public partial class TCommonTypesObjectsV02
    {
        [Serializable]
        [GeneratedCode("System.Xml", "4.8.4084.0")]
        [DesignerCategory("code")]
        public class BuilderShare
        {
            [XmlElement("builder_share_info")]
            public string BuilderShareInfo { get; set; }
        }
    }
    #endregion BuilderShare

    #region BuilderShareWithObject

    public partial class TCommonTypesObjectsV02
    {
        [Serializable]
        [GeneratedCode("System.Xml", "4.8.4084.0")]
        [DesignerCategory("code")]
        public class BuilderShareWithObject
        {
            [XmlElement("builder_share_with_object_info")]
            public string BuilderShareWithObjectInfo { get; set; }
            [XmlElement("info_objects")]
            public TCommonTypesObjectsV02.InfoObjects InfoObjects { get; set; }
        }
    }
    #endregion BuilderShareWithObject

    #region RoomOwnersShare

    public partial class TCommonTypesObjectsV02
    {
        [Serializable]
        [GeneratedCode("System.Xml", "4.8.4084.0")]
        [DesignerCategory("code")]
        public class RoomOwnersShare
        {
            [XmlElement("room_owners_share_info")]
            public string RoomOwnersShareInfo { get; set; }
        }
    }
    #endregion RoomOwnersShare

    #region InfoObjects

    public partial class TCommonTypesObjectsV02
    {
        [Serializable]
        [GeneratedCode("System.Xml", "4.8.4084.0")]
        [DesignerCategory("code")]
        [XmlRoot(Namespace = "", IsNullable = true)]
        public class InfoObjects
        {
            [XmlElement("info_object")]
            public System.Collections.Generic.List<TCadNumberV02.CadNumber> InfoObjectList { get; set; }
        }
    }
    #endregion InfoObjects

    #region RightRecordsLitigationsObjections

    public partial class TCommonTypesObjectsV02
    {
        [Serializable]
        [GeneratedCode("System.Xml", "4.8.4084.0")]
        [DesignerCategory("code")]
        [XmlRoot(Namespace = "", IsNullable = true)]
        public class RightRecordsLitigationsObjections
        {
            [XmlElement("right_record")]
            public System.Collections.Generic.List<TCommonTypesObjectsV02.RightRecordsLitigationsObjections_RightRecord> RightRecordList { get; set; }
        }

        [Serializable]
        [GeneratedCode("System.Xml", "4.8.4084.0")]
        [DesignerCategory("code")]
        [XmlType(AnonymousType = true)]
        public class RightRecordsLitigationsObjections_RightRecord
        {
            [XmlElement("record_info")]
            public TCommonTypesObjectsV02.RegistrationDate RecordInfo { get; set; }
            [XmlElement("right_data")]
            public TCommonTypesObjectsV02.RightDataReinstatement RightData { get; set; }
            [XmlElement("right_holders")]
            public TRightHolderOutV02.RightHoldersOut RightHolders { get; set; }
            [XmlElement("litigations")]
            public TCommonTypesObjectsV02.LitigationsContent Litigations { get; set; }
            [XmlElement("objections")]
            public TCommonTypesObjectsV02.Objections Objections { get; set; }
        }
    }
    #endregion RightRecordsLitigationsObjections

    #region RestrictRecordsMain

    public partial class TCommonTypesObjectsV02
    {
        [Serializable]
        [GeneratedCode("System.Xml", "4.8.4084.0")]
        [DesignerCategory("code")]
        [XmlRoot(Namespace = "", IsNullable = true)]
        public class RestrictRecordsMain
        {
            [XmlElement("restrict_record")]
            public System.Collections.Generic.List<TCommonTypesObjectsV02.RestrictRecordMain> RestrictRecordList { get; set; }
        }
    }
    #endregion RestrictRecordsMain

    #region RestrictRecordMain

    public partial class TCommonTypesObjectsV02
    {
        [Serializable]
        [GeneratedCode("System.Xml", "4.8.4084.0")]
        [DesignerCategory("code")]
        public class RestrictRecordMain
        {
            [XmlElement("record_info")]
            public TCommonTypesObjectsV02.RegistrationDate RecordInfo { get; set; }
            [XmlElement("restrictions_encumbrances_data")]
            public TCommonTypesObjectsV02.RestrictionsEncumbrancesDataMain RestrictionsEncumbrancesData { get; set; }
            [XmlElement("right_holders")]
            public TRightHolderOutV02.RightHoldersOut RightHolders { get; set; }
            [XmlElement("underlying_documents")]
            public TCommonTypesObjectsV02.UnderlyingDocumentsOutAll UnderlyingDocuments { get; set; }
        }
    }
    #endregion RestrictRecordMain
}
