/*
 * Serializable nested types and interfaces used when reading extracts, each property bound to an
 * XML element name for XmlSerializer. Record types wrap registration dates, costs, former
 * cadastral numbers and restriction entries. Restriction records derive from generic bases on
 * ExtractV02Smev and override their list and data properties only to attach element names, while
 * forwarding storage to the base. The interfaces gather variants with the same members (the twelve
 * CadLinks classes, the two building parameter classes, the two land objects), so callers read
 * them without knowing which variant was deserialized. Classes with no members accept their
 * element but keep none of its content.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

#pragma warning disable 1591

namespace Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev
{
    // Nested types of the extract schemas that the generated set names but does not hold.
    // Each carries the members the set and its readers use.
    public partial class TCommonTypesObjectsV02
    {
        #region Interfaces

        /// <summary>
        /// All twelve CadLinks classes below have exactly this one old_numbers member. Through this
        /// interface, former numbers can be read from whichever variant an extract produced.
        /// </summary>
        public interface ICadLinks
        {
            OldNumbers OldNumbers { get; set; }
        }

        public interface ICommonData
        {
            string CadNumber { get; set; }
            TDictV02.Dict Type { get; set; }
        }

        public interface IObjectCommonData
        {
            /// <summary>
            /// ObjectLand and ObjectLandAndWithdrawal implement this, so common_data is reachable
            /// from either land object through one type.
            /// </summary>
            CommonData CommonData { get; set; }
        }

        public interface IDataObject
        {
            ObjectType Object { get; set; }
        }

        /// <summary>
        /// It declares no members, so implementing it adds no obligations; it can serve only as a
        /// type to test or constrain against.
        /// </summary>
        public interface ILevel
        {
        }

        /// <summary>
        /// The land object both land extracts carry (its common data through IObjectCommonData).
        /// </summary>
        public interface IObjectLand
        {
            TDictV02.Dict Subtype { get; set; }
        }

        /// <summary>
        /// The building parameters both building extracts carry.
        /// </summary>
        public interface IParamsBuild
        {
            /// <summary>
            /// Floors and UndergroundFloors are kept as text and are not parsed as numbers. Area is
            /// a non-nullable decimal, so an absent area element reads as 0, which cannot be told
            /// apart from a real zero.
            /// </summary>
            string Floors { get; set; }
            string UndergroundFloors { get; set; }
            string Name { get; set; }
            decimal Area { get; set; }
            PermittedUses PermittedUses { get; set; }
            TDictV02.Dict Purpose { get; set; }
        }

        #endregion Interfaces

        #region Records

        [Serializable]
        public class RecordInfo
        {
            /// <summary>
            /// Both dates are nullable, so an absent element leaves null rather than
            /// DateTime.MinValue.
            /// </summary>
            [XmlElement("registration_date")]
            public DateTime? RegistrationDate { get; set; }

            [XmlElement("cancel_date")]
            public DateTime? CancelDate { get; set; }
        }

        [Serializable]
        public class RegistrationDate
        {
            /// <summary>
            /// This maps the same registration_date element as RecordInfo, but under the name Date.
            /// The restriction records below use it for record_info, so a cancel_date inside
            /// record_info is not read there.
            /// </summary>
            [XmlElement("registration_date")]
            public DateTime? Date { get; set; }
        }

        [Serializable]
        public class Cost
        {
            /// <summary>
            /// A non-nullable decimal, so a missing value element deserializes as 0, and
            /// serialization always writes the element.
            /// </summary>
            [XmlElement("value")]
            public decimal Value { get; set; }
        }

        [Serializable]
        public class CostValue
        {
            /// <summary>
            /// Paired with CostInfo, the XML
            /// &lt;cost&gt;&lt;value&gt;1250.50&lt;/value&gt;&lt;/cost&gt; ends up as
            /// CostInfo.Cost.CostVal = 1250.50. The property name differs from the element name
            /// value.
            /// </summary>
            [XmlElement("value")]
            public decimal CostVal { get; set; }
        }

        [Serializable]
        public class CostInfo
        {
            [XmlElement("cost")]
            public CostValue Cost { get; set; }
        }

        [Serializable]
        public class CostAllType
        {
            [XmlElement("value")]
            public decimal Value { get; set; }

            /// <summary>
            /// The four dates are independent and nullable, and each one is null when its element
            /// is missing.
            /// </summary>
            [XmlElement("approvement_date")]
            public DateTime? ApprovementDate { get; set; }

            [XmlElement("determination_date")]
            public DateTime? DeterminationDate { get; set; }

            [XmlElement("registration_date")]
            public DateTime? RegistrationDate { get; set; }

            [XmlElement("application_date")]
            public DateTime? ApplicationDate { get; set; }
        }

        [Serializable]
        public class OldNumbers
        {
            /// <summary>
            /// XmlElement on a list makes each old_number element a direct child of old_numbers,
            /// with no extra wrapper, and items are kept in document order. Two old_number elements
            /// give a list of 2.
            /// </summary>
            [XmlElement("old_number")]
            public List<OldNumber> OldNumberList { get; set; }
        }

        [Serializable]
        public class OldNumber
        {
            [XmlElement("number_type")]
            public TDictV02.Dict NumberType { get; set; }

            [XmlElement("number")]
            public string Number { get; set; }

            [XmlElement("assignment_date")]
            public DateTime? AssignmentDate { get; set; }

            [XmlElement("assigner")]
            public string Assigner { get; set; }
        }

        [Serializable]
        public class CadLinks : ICadLinks
        {
            /// <summary>
            /// Every CadLinks variant repeats this identical mapping. A change to the element name
            /// has to be made in all twelve, or the variants will read different XML.
            /// </summary>
            [XmlElement("old_numbers")]
            public OldNumbers OldNumbers { get; set; }
        }

        [Serializable]
        public class CadLinksAll : ICadLinks
        {
            [XmlElement("old_numbers")]
            public OldNumbers OldNumbers { get; set; }
        }

        [Serializable]
        public class CadLinksCarParkingSpace : ICadLinks
        {
            [XmlElement("old_numbers")]
            public OldNumbers OldNumbers { get; set; }
        }

        [Serializable]
        public class CadLinksCarParkingSpaceBase : ICadLinks
        {
            [XmlElement("old_numbers")]
            public OldNumbers OldNumbers { get; set; }
        }

        [Serializable]
        public class CadLinksComplex : ICadLinks
        {
            [XmlElement("old_numbers")]
            public OldNumbers OldNumbers { get; set; }
        }

        [Serializable]
        public class CadLinksRoom : ICadLinks
        {
            [XmlElement("old_numbers")]
            public OldNumbers OldNumbers { get; set; }
        }

        [Serializable]
        public class CadLinksLandOld : ICadLinks
        {
            [XmlElement("old_numbers")]
            public OldNumbers OldNumbers { get; set; }
        }

        [Serializable]
        public class CadLinksRealEstateBase : ICadLinks
        {
            [XmlElement("old_numbers")]
            public OldNumbers OldNumbers { get; set; }
        }

        [Serializable]
        public class CadLinksLandAll : ICadLinks
        {
            [XmlElement("old_numbers")]
            public OldNumbers OldNumbers { get; set; }
        }

        [Serializable]
        public class CadLinksRoomAll : ICadLinks
        {
            [XmlElement("old_numbers")]
            public OldNumbers OldNumbers { get; set; }
        }

        [Serializable]
        public class CadLinksUnderConstruction : ICadLinks
        {
            [XmlElement("old_numbers")]
            public OldNumbers OldNumbers { get; set; }
        }

        [Serializable]
        public class CadLinksRealEstateAbout : ICadLinks
        {
            [XmlElement("old_numbers")]
            public OldNumbers OldNumbers { get; set; }
        }

        [Serializable]
        public class Area
        {
            /// <summary>
            /// The value sits in a child element that is also named area, so wherever this class is
            /// bound to an area element, the XML nests area inside area.
            /// </summary>
            [XmlElement("area")]
            public decimal AreaValue { get; set; }
        }

        [Serializable]
        public class PermittedUses
        {
            /// <summary>
            /// Each permitted_use element is a direct child, with no further wrapper, added to the
            /// list in document order.
            /// </summary>
            [XmlElement("permitted_use")]
            public List<PermittedUse> PermittedUseList { get; set; }
        }

        [Serializable]
        public class PermittedUse
        {
            [XmlElement("name")]
            public string Name { get; set; }
        }

        /// <summary>
        /// This class and ParamsBuildWithoutMaterials have the same members and element names. Both
        /// implement IParamsBuild, so callers read floors, area and purpose from either one the
        /// same way.
        /// </summary>
        [Serializable]
        public class ParamsBuildAboutType : IParamsBuild
        {
            [XmlElement("area")]
            public decimal Area { get; set; }

            [XmlElement("floors")]
            public string Floors { get; set; }

            [XmlElement("underground_floors")]
            public string UndergroundFloors { get; set; }

            [XmlElement("name")]
            public string Name { get; set; }

            [XmlElement("purpose")]
            public TDictV02.Dict Purpose { get; set; }

            [XmlElement("permitted_uses")]
            public PermittedUses PermittedUses { get; set; }
        }

        [Serializable]
        public class ParamsBuildWithoutMaterials : IParamsBuild
        {
            [XmlElement("area")]
            public decimal Area { get; set; }

            [XmlElement("floors")]
            public string Floors { get; set; }

            [XmlElement("underground_floors")]
            public string UndergroundFloors { get; set; }

            [XmlElement("name")]
            public string Name { get; set; }

            [XmlElement("purpose")]
            public TDictV02.Dict Purpose { get; set; }

            [XmlElement("permitted_uses")]
            public PermittedUses PermittedUses { get; set; }
        }

        [Serializable]
        public class ParamsRoomObject
        {
            /// <summary>
            /// Each repeated room_record element becomes one list item directly, with no wrapper
            /// element.
            /// </summary>
            [XmlElement("room_record")]
            public List<ParamsRoomObject_RoomRecord> RoomRecordList { get; set; }
        }

        [Serializable]
        public class Plans
        {
            [XmlElement("plan")]
            public List<Plan> PlanList { get; set; }
        }

        [Serializable]
        public class RestrictRecordsBaseParams : ExtractV02Smev.BaseRestrictRecords<RestrictRecordType, RestrictionsEncumbrancesData>
        {
            /// <summary>
            /// The override exists only to attach the restrict_record element name. Its getter and
            /// setter forward to the base property, so the list that deserialization assigns is the
            /// one the base class holds and works with.
            /// </summary>
            [XmlElement("restrict_record")]
            public override List<RestrictRecordType> RestrictRecordList
            {
                get => base.RestrictRecordList;
                set => base.RestrictRecordList = value;
            }
        }

        [Serializable]
        public class RestrictRecordType : ExtractV02Smev.BaseRestrictRecord<RestrictionsEncumbrancesData>
        {
            /// <summary>
            /// Unlike the forwarding properties beside it, this override is an auto-property with
            /// its own storage. Its type, RegistrationDate, means only registration_date is read
            /// from record_info.
            /// </summary>
            [XmlElement("record_info")]
            public override RegistrationDate RecordInfo { get; set; }

            [XmlElement("restrictions_encumbrances_data")]
            public override RestrictionsEncumbrancesData RestrictionsEncumbrancesData
            {
                get => base.RestrictionsEncumbrancesData;
                set => base.RestrictionsEncumbrancesData = value;
            }
        }

        [Serializable]
        public class RestrictionsEncumbrancesData : ExtractV02Smev.BaseRestrictionsEncumbrancesData
        {
            [XmlElement("restriction_encumbrance_number")]
            public override string RestrictionEncumbranceNumber { get; set; }

            [XmlElement("restriction_encumbrance_type")]
            public override TDictV02.Dict RestrictionEncumbranceType { get; set; }
        }

        /// <summary>
        /// It has the same two elements as RestrictionsEncumbrancesData but no base class, so it
        /// cannot be used where ExtractV02Smev.BaseRestrictionsEncumbrancesData is expected.
        /// </summary>
        [Serializable]
        public class RestrictionsEncumbrancesDataMain
        {
            [XmlElement("restriction_encumbrance_number")]
            public string RestrictionEncumbranceNumber { get; set; }

            [XmlElement("restriction_encumbrance_type")]
            public TDictV02.Dict RestrictionEncumbranceType { get; set; }
        }

        /// <summary>
        /// This is the land twin of RestrictRecordsBaseParams, with the same element names. Its
        /// distinct generic arguments make land restriction records deserialize into the
        /// land-specific record and data types.
        /// </summary>
        [Serializable]
        public class RestrictRecordsBaseParamsLand : ExtractV02Smev.BaseRestrictRecords<RestrictRecordLandType, RestrictionsEncumbrancesDataLand>
        {
            [XmlElement("restrict_record")]
            public override List<RestrictRecordLandType> RestrictRecordList
            {
                get => base.RestrictRecordList;
                set => base.RestrictRecordList = value;
            }
        }

        [Serializable]
        public class RestrictRecordLandType : ExtractV02Smev.BaseRestrictRecord<RestrictionsEncumbrancesDataLand>
        {
            [XmlElement("record_info")]
            public override RegistrationDate RecordInfo { get; set; }

            [XmlElement("restrictions_encumbrances_data")]
            public override RestrictionsEncumbrancesDataLand RestrictionsEncumbrancesData
            {
                get => base.RestrictionsEncumbrancesData;
                set => base.RestrictionsEncumbrancesData = value;
            }
        }

        [Serializable]
        public class RestrictionsEncumbrancesDataLand : ExtractV02Smev.BaseRestrictionsEncumbrancesData
        {
            [XmlElement("restriction_encumbrance_number")]
            public override string RestrictionEncumbranceNumber { get; set; }

            [XmlElement("restriction_encumbrance_type")]
            public override TDictV02.Dict RestrictionEncumbranceType { get; set; }
        }

        #endregion Records

        #region Objects

        /// <summary>
        /// Element names of BaseData.Data (XmlChoiceIdentifier).
        /// </summary>
        [Serializable]
        [XmlType(IncludeInSchema = false)]
        public enum BaseDataDataType
        {
            /// <summary>
            /// XmlChoiceIdentifier matches element names to these member names exactly. Renaming a
            /// member changes which element is written or accepted for the choice, while member
            /// order does not matter. IncludeInSchema = false keeps the enum out of any generated
            /// schema.
            /// </summary>
            build_record,
            car_parking_space_record,
            construction_record,
            land_record,
            object_under_construction_record,
            property_complex_record,
            room_record,
            unified_real_estate_complex_record,
        }

        /// <summary>
        /// Element names of BaseDataNotice.Data (XmlChoiceIdentifier).
        /// </summary>
        [Serializable]
        [XmlType(IncludeInSchema = false)]
        public enum BaseDataNoticeType
        {
            /// <summary>
            /// These are the same eight names as BaseDataDataType, declared as a separate enum, so
            /// adding or renaming a record element means editing both.
            /// </summary>
            build_record,
            car_parking_space_record,
            construction_record,
            land_record,
            object_under_construction_record,
            property_complex_record,
            room_record,
            unified_real_estate_complex_record,
        }

        [Serializable]
        public class BuildRecord
        {
            /// <summary>
            /// BuildRecord, LandRecord and RoomRecord have identical shape; only the class differs,
            /// which gives each record element its own type.
            /// </summary>
            [XmlElement("object")]
            public ObjectType Object { get; set; }
        }

        [Serializable]
        public class LandRecord
        {
            [XmlElement("object")]
            public ObjectType Object { get; set; }
        }

        [Serializable]
        public class RoomRecord
        {
            [XmlElement("object")]
            public ObjectType Object { get; set; }
        }

        [Serializable]
        public class DataObjectBuild : DataObjectBase
        {
            /// <summary>
            /// Each DataObject class overrides Object from DataObjectBase only to bind it to the
            /// object element.
            /// </summary>
            [XmlElement("object")]
            public override ObjectType Object { get; set; }
        }

        [Serializable]
        public class DataObjectLand : DataObjectBase
        {
            [XmlElement("object")]
            public override ObjectType Object { get; set; }
        }

        [Serializable]
        public class DataObjectRoom : DataObjectBase
        {
            [XmlElement("object")]
            public override ObjectType Object { get; set; }
        }

        #endregion Objects

        #region Not read by the set

        /// <summary>
        /// Classes in this region have no members or only a few. XmlSerializer creates an instance
        /// for the element and drops any child it does not map, so adding a property with an
        /// XmlElement attribute is enough to start reading that child.
        /// </summary>
        [Serializable]
        public class AdditionalContourLocationOut
        {
        }

        [Serializable]
        public class BuildPartsProperty
        {
        }

        [Serializable]
        public class CadWorks
        {
        }

        [Serializable]
        public class CarParkingSpaceLocationInBuild
        {
        }

        [Serializable]
        public class ClaimRecordsOut
        {
        }

        [Serializable]
        public class ConstructionPartsProperty
        {
        }

        [Serializable]
        public class ContoursOKSOut
        {
        }

        [Serializable]
        public class CulturalHeritage
        {
        }

        [Serializable]
        public class DealRecordsType
        {
        }

        [Serializable]
        public class DocRequisite
        {
        }

        [Serializable]
        public class DocRequisiteMain
        {
        }

        [Serializable]
        public class DocumentsType
        {
        }

        [Serializable]
        public class LitigationsContent
        {
        }

        [Serializable]
        public class LocationInBuild
        {
        }

        [Serializable]
        public class Objections
        {
        }

        [Serializable]
        public class PersonalParticipations
        {
        }

        [Serializable]
        public class RestrictRecordsIndivid
        {
        }

        [Serializable]
        public class RestrictRecordsIndividNoPart
        {
        }

        [Serializable]
        public class RestrictionsEncumbrances
        {
        }

        [Serializable]
        public class RestrictionsEncumbrancesNoPart
        {
        }

        [Serializable]
        public class RightRecordsAboutProperty_ChildrenRecords_Right
        {
        }

        [Serializable]
        public class RoomLocationInBuild
        {
        }

        [Serializable]
        public class SpecificLocation
        {
        }

        [Serializable]
        public class ThirdPartyConsent
        {
        }

        [Serializable]
        public class ThirdPartyConsents
        {
        }

        [Serializable]
        public class UnderlyingDocumentsOutAll
        {
        }

        [Serializable]
        public class BuildRecordsContoursLocation
        {
        }

        [Serializable]
        public class CancelDate
        {
        }

        [Serializable]
        public class ConstructionRecordsContoursLocation
        {
        }

        [Serializable]
        public class DealRecordsShareHoldings
        {
        }

        [Serializable]
        public class IncapacityIndividual
        {
        }

        [Serializable]
        public class LandRecordApartmentBuilding
        {
        }

        [Serializable]
        public class LandRecordsContoursLocation
        {
        }

        [Serializable]
        public class ParamsRoomBase
        {
            /// <summary>
            /// This has the building parameters without the floor counts, and it does not implement
            /// IParamsBuild, so it cannot be read through that interface.
            /// </summary>
            [XmlElement("name")]
            public string Name { get; set; }

            [XmlElement("area")]
            public decimal Area { get; set; }

            [XmlElement("purpose")]
            public TDictV02.Dict Purpose { get; set; }

            [XmlElement("permitted_uses")]
            public PermittedUses PermittedUses { get; set; }
        }

        [Serializable]
        public class RoomPartsProperty
        {
        }

        [Serializable]
        public class AllowedUse
        {
            /// <summary>
            /// Permitted land use is reached as
            /// ParamsLandCategoryUses.PermittedUse.PermittedUseEstablished.LandUse, reading
            /// &lt;permitted_use&gt;&lt;permitted_use_established&gt;&lt;land_use&gt;.
            /// </summary>
            [XmlElement("permitted_use_established")]
            public PermittedUseEstablished PermittedUseEstablished { get; set; }
        }

        [Serializable]
        public class PermittedUseEstablished
        {
            [XmlElement("by_document")]
            public string ByDocument { get; set; }

            [XmlElement("land_use")]
            public TDictV02.Dict LandUse { get; set; }

            [XmlElement("land_use_mer")]
            public TDictV02.Dict LandUseMer { get; set; }
        }

        [Serializable]
        public class ApartmentBuildingUse
        {
        }

        [Serializable]
        public class AreaQuarter
        {
        }

        [Serializable]
        public class BoundContoursLocationOut
        {
        }

        [Serializable]
        public class BuildRecordsContoursAdditional
        {
        }

        [Serializable]
        public class CoastlineBoundariesType
        {
        }

        [Serializable]
        public class ConstructionRecordsContoursAdditional
        {
        }

        [Serializable]
        public class ContoursLocationBorders
        {
        }

        [Serializable]
        public class ContoursZUOut
        {
        }

        [Serializable]
        public class FormingParcelsNumberContours
        {
        }

        [Serializable]
        public class IncludedParcels
        {
        }

        [Serializable]
        public class InformationFund
        {
        }

        [Serializable]
        public class InhabitedLocalityBoundariesType
        {
        }

        [Serializable]
        public class LandArea
        {
            [XmlElement("value")]
            public decimal Value { get; set; }

            /// <summary>
            /// Inaccuracy is nullable, so an absent element reads as null, while a missing value
            /// reads as 0.
            /// </summary>
            [XmlElement("inaccuracy")]
            public decimal? Inaccuracy { get; set; }

            [XmlElement("type")]
            public TDictV02.Dict Type { get; set; }
        }

        [Serializable]
        public class LandPartsProperty
        {
        }

        [Serializable]
        public class MunicipalBoundariesType
        {
        }

        [Serializable]
        public class NeighbourRegions
        {
        }

        [Serializable]
        public class NonRegistrabilitys
        {
        }

        [Serializable]
        public class OMSPoints
        {
        }

        [Serializable]
        public class ObjectLand : IObjectLand, IObjectCommonData
        {
            /// <summary>
            /// ObjectLandAndWithdrawal has exactly these two members, so the two land objects
            /// deserialize identically.
            /// </summary>
            [XmlElement("common_data")]
            public CommonData CommonData { get; set; }

            [XmlElement("subtype")]
            public TDictV02.Dict Subtype { get; set; }
        }

        [Serializable]
        public class ObjectLandAndWithdrawal : IObjectLand, IObjectCommonData
        {
            [XmlElement("common_data")]
            public CommonData CommonData { get; set; }

            [XmlElement("subtype")]
            public TDictV02.Dict Subtype { get; set; }
        }

        [Serializable]
        public class ParamsLandCategoryUses
        {
            [XmlElement("category")]
            public ParamsLandCategoryUsesCategory Category { get; set; }

            /// <summary>
            /// This is typed AllowedUse, not the PermittedUse class with the same element name used
            /// in PermittedUses.
            /// </summary>
            [XmlElement("permitted_use")]
            public AllowedUse PermittedUse { get; set; }

            /// <summary>
            /// This is typed LandArea (value, inaccuracy, type), not the simpler Area class.
            /// </summary>
            [XmlElement("area")]
            public LandArea Area { get; set; }
        }

        [Serializable]
        public class ParamsLandCategoryUsesCategory
        {
            [XmlElement("type")]
            public TDictV02.Dict Type { get; set; }
        }

        [Serializable]
        public class RecordData
        {
        }

        [Serializable]
        public class RecordInfoAllDates
        {
        }

        [Serializable]
        public class SpatialDataType
        {
        }

        [Serializable]
        public class SubjectBoundariesType
        {
        }

        [Serializable]
        public class SurveyBoundaries
        {
        }

        [Serializable]
        public class SurveyingProjectType
        {
        }

        [Serializable]
        public class ZonePermittedUses
        {
        }

        [Serializable]
        public class ZonesAndBoundaries
        {
        }

        [Serializable]
        public class ZonesAndTerritoriesBoundariesType
        {
        }

        #endregion Not read by the set
    }
}
