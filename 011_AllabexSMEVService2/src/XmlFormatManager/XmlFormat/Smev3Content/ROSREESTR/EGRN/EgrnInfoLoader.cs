/*
 * Turns one EGRN extract XML element into rows of a DataSet: one object row per call, child rows
 * for old cadastral numbers, and right and restriction records, plus a dictionary of scalar values
 * keyed by column name. The generic loader is parameterized by the deserialized type T. Subclasses
 * supply ExtractType and implement the LoadData(Guid, Dictionary) hook, using the protected Fill
 * helpers to add values to the dictionary. The public LoadData checks support, stores the link,
 * element and DataSet on the instance, deserializes the element, then runs a fixed sequence that
 * ends by writing the cadastral number onto the object row. Right records are turned into
 * ObjectRight instances whose holders and shares are picked by type switches, and any variant not
 * listed there raises UnexpectedValueException.
 */
using System;
using Allabex.SMEV.DomainObjects;
using Allabex.SMEV.Utils.Extensions;
using Allabex.SMEV.Utils.Exceptions;
using System.Xml;
using System.Data;
using Allabex.SMEV.XML.Serialization;
using Allabex.SMEV.Utils.Extensions.Data;
using static Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev.ExtractV02Smev;
using static Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev.TCommonTypesObjectsV02;
using static Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev.TAddressAllV02;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev;
using System.Linq;
using static Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev.TRightHolderOutV02;
using static Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev.TOtherSubjectV02;
using static Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev.TPublicFormationsV02;
using System.Collections.Generic;
using TRightHolderOutV02 = Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev.TRightHolderOutV02;
using TOtherSubjectV02 = Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev.TOtherSubjectV02;
using TPublicFormationsV02 = Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev.TPublicFormationsV02;

namespace Allabex.SMEV.Service2.XmlFormatManager.XmlFormat.Smev3Content.ROSREESTR.EGRN
{
    /// <summary>
    /// Shared loading logic for every extract type; a subclass fixes T to its deserialized root
    /// type and only adds the extract-specific values through the abstract hook.
    /// </summary>
    public abstract class EgrnInfoLoader<T> : EgrnInfoLoader
    {
        /// <summary>
        /// Written as its integer value into the extract_type column of every object row this
        /// loader creates.
        /// </summary>
        protected abstract EgrnInfoLoader.EgrnExtractType ExtractType { get; }

        /// <summary>
        /// The raw element of the most recent successful LoadData call; each call overwrites it.
        /// </summary>
        protected XmlElement XmlElement { get; set; }
        /// <summary>
        /// Deserialized form of XmlElement; the private LoadData tests it for IBaseExtract before
        /// filling status, rights and restrictions.
        /// </summary>
        protected T XmlData { get; set; }

        /// <summary>
        /// Copied into the link_in_resp column of each object row created through the instance
        /// NewObjectRow overload.
        /// </summary>
        protected int LinkInResp { get; set; }

        /// <summary>
        /// Returns false and leaves all instance state unchanged when the element is not supported;
        /// otherwise returns true after the rows have been added. A deserialization failure throws
        /// before any row exists, but an exception in a later step leaves the object row already
        /// added to its table.
        /// </summary>
        public override bool LoadData(int linkInResp, XmlElement element, DataSet data)
        {
            if (!IsSupported(element)) { return false; }
            // These assignments must come before the private LoadData, because NewObjectRow reads
            // LinkInResp and Data and the Fill helpers write into Data.
            LinkInResp = linkInResp;
            XmlElement = element;
            Data = data;
            XmlData = Serializer.DeserializeFromXmlElement<T>(element);
            LoadData();
            return true;
        }

        /// <summary>
        /// Step order matters: the object row is created first so its Guid can serve as parent key
        /// for child rows, and FillCadNum runs last because it reads the cad_num value that the
        /// subclass hook is expected to add.
        /// </summary>
        private void LoadData()
        {
            // Keys are column names; Dictionary.Add throws ArgumentException on a repeated key, so
            // each key may be added by only one helper per object.
            Dictionary<string, object> objectValues = new Dictionary<string, object>();
            DataRow objectRow = NewObjectRow(out Guid objectGuid);
            // Only extracts whose deserialized type implements IBaseExtract get status, right and
            // restriction records; other types go straight to the subclass hook.
            if (XmlData is IBaseExtract baseExtract) { FillBaseExtract(Data, objectGuid, objectValues, baseExtract); }
            // Subclass hook: fills the extract-specific values and may add further child rows
            // keyed by objectGuid.
            LoadData(objectGuid, objectValues);
            FillObjectApp(objectGuid, objectValues);
            // Throws KeyNotFoundException if no step added cad_num, so every subclass must call
            // FillCommonData (directly or through FillObjectCommonData) or add the key itself.
            FillCadNum(objectRow, objectValues);
        }

        protected abstract void LoadData(Guid objectGuid, Dictionary<string, object> objectValues);

        /// <summary>
        /// Static and given the DataSet explicitly, so it does not depend on instance state; a null
        /// extract adds nothing, including no status key.
        /// </summary>
        protected static void FillBaseExtract(DataSet data, Guid objectGuid, Dictionary<string, object> objectValues, IBaseExtract baseExtract)
        {
            if (baseExtract == null) { return; }
            objectValues.Add("status", baseExtract.Status);
            // Rights are filled before restrictions, so their rows are handed to FillObjectRight
            // in that order.
            FillRightRecords(data, objectGuid, baseExtract.RightRecords);
            FillRestrictRecords(data, objectGuid, baseExtract.RestrictRecords);
        }

        /// <summary>
        /// Instance method because the old-number rows go to Data through FillCadLinks; adds
        /// special_notes, registration dates and cost_value for the given record.
        /// </summary>
        protected void FillBaseObjectRecord(Guid objectGuid, Dictionary<string, object> objectValues, IBaseObjectRecord objectRecord)
        {
            if (objectRecord == null) { return; }
            objectValues.Add("special_notes", objectRecord.SpecialNotes);
            // Passed on without a null check, unlike Cost and CadLinks.
            FillRecordInfo(objectValues, objectRecord.RecordInfo);
            FillCost(objectValues, objectRecord.Cost);
            FillCadLinks(objectGuid, objectRecord.CadLinks);
        }

        /// <summary>
        /// Only the old-numbers part of the cadastral links is stored; a null links object adds no
        /// rows.
        /// </summary>
        private void FillCadLinks(Guid objectGuid, ICadLinks cadLinks)
        {
            if (cadLinks == null) { return; }
            FillOldNumbers(objectGuid, cadLinks.OldNumbers);
        }

        protected static void FillParamsComplex(Dictionary<string, object> objectValues, ParamsComplex paramsComplex)
        {
            if (paramsComplex == null) { return; }
            objectValues.Add("name", paramsComplex.Name);
            objectValues.Add("purpose", paramsComplex.Purpose);
        }

        /// <summary>
        /// Blank names and null entries are dropped before joining, e.g. names "A", null, "" and
        /// "B" give "A, B"; when nothing remains the stored value is an empty string.
        /// </summary>
        protected static void FillPermittedUses(Dictionary<string, object> objectValues, PermittedUses permittedUses)
        {
            if (permittedUses == null) { return; }
            List<string> permittedUseList = permittedUses.PermittedUseList
                .Where(use => !string.IsNullOrEmpty(use?.Name))
                .Select(use => use.Name)
                .ToList();
            objectValues.Add("permitted_uses", string.Join(", ", permittedUseList));
        }

        /// <summary>
        /// Requires cad_num to be present in the dictionary; the full number and its two parsed
        /// parts are written straight to the object row, not kept in the dictionary.
        /// </summary>
        protected static void FillCadNum(DataRow objectRow, Dictionary<string, object> objectValues)
        {
            string cadNum = objectValues["cad_num"].ToString();
            // The two out values fill cad_num_kv and cad_num_end respectively.
            CadNumTools.ParseCadNum(cadNum, out string kvCadNum, out string endCadNum);
            objectRow.SetValue("cad_num", cadNum);
            objectRow.SetValue("cad_num_kv", kvCadNum);
            objectRow.SetValue("cad_num_end", endCadNum);
        }

        /// <summary>
        /// The unit enum is stored as its integer value, not its name.
        /// </summary>
        protected static void FillArea(Dictionary<string, object> objectValues, decimal area, AreaUnit areaUnit)
        {
            objectValues.Add("area_value", area);
            objectValues.Add("area_unit", (int)areaUnit);
        }

        /// <summary>
        /// Adds cad_num, which FillCadNum later requires, and the object type through the OBJ_TYPE
        /// dictionary lookup.
        /// </summary>
        protected static void FillCommonData(Dictionary<string, object> objectValues, ICommonData commonData)
        {
            if (commonData == null) { return; }
            objectValues.Add("cad_num", commonData.CadNumber);
            FillDict(objectValues, DictType.OBJ_TYPE, commonData.Type);
        }

        protected static void FillObjectCommonData(Dictionary<string, object> objectValues, IObjectCommonData objectCommonData)
        {
            if (objectCommonData == null) { return; }
            FillCommonData(objectValues, objectCommonData.CommonData);
        }

        protected static void FillRecordInfo(Dictionary<string, object> objectValues, RecordInfo recordInfo)
        {
            objectValues.Add("reg_date", recordInfo.RegistrationDate);
            objectValues.Add("cancel_date", recordInfo.CancelDate);
        }

        /// <summary>
        /// Adds cost_value just as FillCostAllType does, so calling both for one object throws on
        /// the duplicate key.
        /// </summary>
        protected static void FillCost(Dictionary<string, object> objectValues, Cost cost)
        {
            if (cost == null) { return; }
            objectValues.Add("cost_value", cost.Value);
        }

        /// <summary>
        /// Every date is added even when null, so all five keys appear whenever a cost element
        /// exists.
        /// </summary>
        protected static void FillCostAllType(Dictionary<string, object> objectValues, CostAllType cost)
        {
            if (cost == null) { return; }
            objectValues.Add("cost_value", cost.Value);
            objectValues.Add("cost_approvement_date", cost.ApprovementDate);
            objectValues.Add("cost_determination_date", cost.DeterminationDate);
            objectValues.Add("cost_registration_date", cost.RegistrationDate);
            objectValues.Add("cost_application_date", cost.ApplicationDate);
        }

        /// <summary>
        /// Adds the address type and the main address fields; unlike FillAddressOksLocation it adds
        /// no position description.
        /// </summary>
        protected static void FillAddressLocationConstruction(Dictionary<string, object> objectValues, AddressLocationConstruction address)
        {
            if (address == null) { return; }
            FillAdressType(objectValues, address);
            FillAddressMain(objectValues, address.Address);
        }

        protected static void FillAddressOksLocation(Dictionary<string, object> objectValues, AddressOksLocation address)
        {
            if (address == null) { return; }
            FillAdressType(objectValues, address);
            FillAddressMain(objectValues, address.Address);
            FillLocationOks(objectValues, address.Location);
        }

        /// <summary>
        /// Three keys: the address assembled from its structured parts, the free-text note and the
        /// readable address as delivered.
        /// </summary>
        protected static void FillAddressMain(Dictionary<string, object> objectValues, AddressMain address)
        {
            if (address == null) { return; }
            // GetAddressText returns null for a missing structured address, so the key is still
            // added with a null value.
            objectValues.Add("address_fias", GetAddressText(address.AddressFias));
            objectValues.Add("address_note", address.Note);
            objectValues.Add("address_text", address.ReadableAddress);
        }

        protected static void FillLocationByARefPoint(Dictionary<string, object> objectValues, LocationByARefPoint locationByARefPoint)
        {
            if (locationByARefPoint == null) { return; }
            objectValues.Add("address_ref_point", locationByARefPoint.RefPointName);
            objectValues.Add("address_ref_point_location_desc", locationByARefPoint.LocationDescription);
        }

        protected static void FillLocationOks(Dictionary<string, object> objectValues, LocationOks locationOks)
        {
            if (locationOks == null) { return; }
            objectValues.Add("address_position_desc", locationOks.PositionDescription);
        }

        /// <summary>
        /// Joins the settlement text and the detailed text with ", ". String.Join writes null parts
        /// as empty strings, so with region "R" and street "st Main" the result is "R, st Main"
        /// only when every other part is filled; missing parts leave their separators in place.
        /// </summary>
        private static string GetAddressText(Address address)
        {
            if (address == null) { return null; }
            List<string> parts = new List<string>
            {
                GetAddressCityText(address.LevelSettlement),
                GetDetailedLevelText(address.DetailedLevel)
            };
            return string.Join(", ", parts);
        }

        /// <summary>
        /// Street, building levels, apartment and the free-form Other field, in that order, each
        /// rendered by GetAddressPartText except Other, which is used as is.
        /// </summary>
        private static string GetDetailedLevelText(DetailedLevel detailedLevel)
        {
            if (detailedLevel == null) { return null; }
            List<string> parts = new List<string>
            {
                GetAddressPartText(detailedLevel.Street),
                GetAddressPartText(detailedLevel.Level1),
                GetAddressPartText(detailedLevel.Level2),
                GetAddressPartText(detailedLevel.Level3),
                GetAddressPartText(detailedLevel.Apartment),
                detailedLevel.Other
            };
            return string.Join(", ", parts);
        }

        /// <summary>
        /// Region uses its Value directly; the district, city, urban district, village council and
        /// locality parts are rendered as type and name.
        /// </summary>
        private static string GetAddressCityText(AddressCity addressCity)
        {
            if (addressCity == null) { return null; }
            List<string> parts = new List<string>
            {
                addressCity.Region?.Value,
                GetAddressPartText(addressCity.District),
                GetAddressPartText(addressCity.City),
                GetAddressPartText(addressCity.UrbanDistrict),
                GetAddressPartText(addressCity.SovietVillage),
                GetAddressPartText(addressCity.Locality),
            };
            return string.Join(", ", parts);
        }

        /// <summary>
        /// Puts the type before the name and trims the result, e.g. type "st" and name "Main" give
        /// "st Main", and a null type gives just "Main".
        /// </summary>
        private static string GetAddressPartText(IAddressPart addressPart)
        {
            return addressPart == null ? null : $"{addressPart.Type} {addressPart.Name}".Trim();
        }

        /// <summary>
        /// Looks the address type up through the ADDRESS_TYPE dictionary.
        /// </summary>
        protected static void FillAdressType(Dictionary<string, object> objectValues, IAddressType addressType)
        {
            if (addressType == null) { return; }
            FillDict(objectValues, DictType.ADDRESS_TYPE, addressType.AddressType);
        }

        /// <summary>
        /// Nothing is added when the records container or its list is null.
        /// </summary>
        protected static void FillRestrictRecords(DataSet data, Guid objectGuid, IBaseRestrictRecords restrictRecords)
        {
            if (restrictRecords?.RestrictRecordList == null) { return; }
            List<ObjectRight> restrictions = GetObjectRestrictions(restrictRecords.RestrictRecordList);
            FillObjectRight(data, objectGuid, restrictions);
        }

        /// <summary>
        /// Select maps each record through GetObjectRestriction, so a null record yields a null
        /// entry in the list passed on to FillObjectRight.
        /// </summary>
        private static List<ObjectRight> GetObjectRestrictions(List<IBaseRestrictRecord> restrictRecordList)
        {
            if (restrictRecordList == null) { return null; }
            List<ObjectRight> restrictions = restrictRecordList.Select(GetObjectRestriction).ToList();
            return restrictions;
        }

        /// <summary>
        /// Every field is null-propagated, so missing record info or encumbrance data leaves the
        /// matching property null instead of throwing.
        /// </summary>
        private static ObjectRight GetObjectRestriction(IBaseRestrictRecord restrictRecord)
        {
            if (restrictRecord == null) { return null; }
            ObjectRight restriction = new ObjectRight
            {
                Type = ObjectRightType.Restriction,
                RegDate = restrictRecord.RecordInfo?.Date,
                RegNum = restrictRecord.RestrictionsEncumbrancesData?.RestrictionEncumbranceNumber,
                RegTypeCode = restrictRecord.RestrictionsEncumbrancesData?.RestrictionEncumbranceType?.Code,
                RegTypeName = restrictRecord.RestrictionsEncumbrancesData?.RestrictionEncumbranceType?.Value
            };
            return restriction;
        }

        /// <summary>
        /// Mirrors FillRestrictRecords, but with right records, which also carry shares and right
        /// holders.
        /// </summary>
        protected static void FillRightRecords(DataSet data, Guid objectGuid, IBaseRightRecords baseRightRecords)
        {
            if (baseRightRecords?.RightRecordList == null) { return; }
            List<ObjectRight> rights = GetObjectRights(baseRightRecords.RightRecordList);
            FillObjectRight(data, objectGuid, rights);
        }

        /// <summary>
        /// Null records in the input become null entries in the result, in the same positions.
        /// </summary>
        private static List<ObjectRight> GetObjectRights(List<IBaseRightRecord> rightRecords)
        {
            if (rightRecords == null) { return null; }
            List<ObjectRight> rights = rightRecords.Select(GetObjectRight).ToList();
            return rights;
        }

        private static ObjectRight GetObjectRight(IBaseRightRecord rightRecord)
        {
            if (rightRecord == null) { return null; }
            // Same null propagation as for restrictions; ShareDesc is copied as text, while
            // FillShare sets the typed share fields.
            ObjectRight right = new ObjectRight
            {
                Type = ObjectRightType.Right,
                RegDate = rightRecord.RecordInfo?.Date,
                RegNum = rightRecord.RightData?.RightNumber,
                RegTypeCode = rightRecord.RightData?.RightType?.Code,
                RegTypeName = rightRecord.RightData?.RightType?.Value,
                ShareDesc = rightRecord.RightData?.ShareDescription
            };
            // Share and holders are filled after construction because each needs a switch over the
            // variant type.
            FillShare(right, rightRecord.RightData?.Shares);
            FillRightHolders(right, rightRecord.RightHolders);
            return right;
        }

        /// <summary>
        /// A null or empty holder list leaves RightHolders untouched.
        /// </summary>
        private static void FillRightHolders(ObjectRight right, RightHoldersOut rightHolders)
        {
            if (rightHolders?.RightHolder == null || rightHolders.RightHolder.Count == 0) { return; }
            foreach (RightHolderOut rightHolderOut in rightHolders.RightHolder)
            {
                FillRightHolder(right, rightHolderOut);
            }
        }

        /// <summary>
        /// Holders with no Item are skipped, but a null returned by one of the Get helpers is still
        /// added to the list.
        /// </summary>
        private static void FillRightHolder(ObjectRight right, RightHolderOut rightHolderOut)
        {
            if (rightHolderOut?.Item == null) { return; }
            ObjectRightHolder rightHolder = GetObjectRightHolder(rightHolderOut);
            right.RightHolders.Add(rightHolder);
        }

        /// <summary>
        /// Selects the holder type from the runtime type of Item; public servitudes and undefined
        /// holders carry only a text, which becomes Name.
        /// </summary>
        private static ObjectRightHolder GetObjectRightHolder(RightHolderOut rightHolderOut)
        {
            switch (rightHolderOut.Item)
            {
                case TRightHolderOutV02.AnotherRight anotherRight:
                    return GetAnotherRight(anotherRight);
                case TRightHolderOutV02.IndividualOut individualOut:
                    return GetIndividualOut(individualOut);
                case TRightHolderOutV02.LegalEntityOut legalEntityOut:
                    return GetLegalEntityOut(legalEntityOut);
                // Public formations are matched against a type nested in TPublicFormationsV02,
                // unlike the other cases, which come from TRightHolderOutV02.
                case TPublicFormationsV02.PublicFormations publicFormations:
                    return GetPublicFormations(publicFormations);
                case TRightHolderOutV02.PublicServitude publicServitude:
                    return new ObjectRightHolder
                    {
                        Type = ObjectRightHolderType.PublicServitude,
                        Name = publicServitude.Public
                    };
                case TRightHolderOutV02.RightHolderOutUndefined rightHolderOutUndefined:
                    return new ObjectRightHolder
                    {
                        Type = ObjectRightHolderType.RightHolderOutUndefined,
                        Name = rightHolderOutUndefined.Undefined
                    };
                default:
                    // The message embeds Item through its ToString, so it shows the unexpected
                    // runtime value.
                    throw new UnexpectedValueException($"Неожиданный тип правообладателя \"{rightHolderOut.Item}\".");
            }
        }

        /// <summary>
        /// Returns null when the other-subject variant is absent; each known variant becomes its
        /// own AnotherRight_ holder type with its identifying text as Name.
        /// </summary>
        private static ObjectRightHolder GetAnotherRight(TRightHolderOutV02.AnotherRight anotherRight)
        {
            if (anotherRight?.AnotherType?.Item == null) { return null; }
            switch (anotherRight.AnotherType.Item)
            {
                case TRightHolderOutV02.AparthouseOwners aparthouseOwners:
                    return new ObjectRightHolder
                    {
                        Type = ObjectRightHolderType.AnotherRight_AparthouseOwners,
                        Name = aparthouseOwners.AparthouseOwnersName
                    };
                case TRightHolderOutV02.BondsHoldersOut bondsHoldersOut:
                    return new ObjectRightHolder
                    {
                        Type = ObjectRightHolderType.AnotherRight_BondsHoldersOut,
                        Name = bondsHoldersOut.BondsNumber
                    };
                case TRightHolderOutV02.CertificatesHoldersOut certificatesHoldersOut:
                    return new ObjectRightHolder
                    {
                        Type = ObjectRightHolderType.AnotherRight_CertificatesHoldersOut,
                        Name = certificatesHoldersOut.CertificateName
                    };
                case TRightHolderOutV02.AnotherTypeRightEquityParticipantsInfo anotherTypeRightEquityParticipantsInfo:
                    return new ObjectRightHolder
                    {
                        Type = ObjectRightHolderType.AnotherRight_EquityParticipantsInfo,
                        Name = anotherTypeRightEquityParticipantsInfo.EquityParticipants
                    };
                case TRightHolderOutV02.InvestmentUnitOwnerOut investmentUnitOwnerOut:
                    return new ObjectRightHolder
                    {
                        Type = ObjectRightHolderType.AnotherRight_InvestmentUnitOwnerOut,
                        Name = investmentUnitOwnerOut.InvestmentUnitName
                    };
                case TRightHolderOutV02.AnotherTypeRightNotEquityParticipantsInfo anotherTypeRightNotEquityParticipantsInfo:
                    return new ObjectRightHolder
                    {
                        Type = ObjectRightHolderType.AnotherRight_NotEquityParticipantsInfo,
                        Name = anotherTypeRightNotEquityParticipantsInfo.NotEquityParticipants
                    };
                case TOtherSubjectV02.OtherSubject otherSubject:
                    return new ObjectRightHolder
                    {
                        Type = ObjectRightHolderType.AnotherRight_OtherSubject,
                        Name = otherSubject.Name
                    };
                case TRightHolderOutV02.Partnership partnership:
                    return GetPartnership(partnership);
                default:
                    throw new UnexpectedValueException($"Неожиданный тип иного субъекта права \"{anotherRight.AnotherType.Item}\".");
            }
        }

        /// <summary>
        /// The participant names are joined with ", " into one holder Name, e.g. participants "A"
        /// and "B" give "A, B".
        /// </summary>
        private static ObjectRightHolder GetPartnership(TRightHolderOutV02.Partnership partnership)
        {
            string name = partnership.PartnershipParticipants
                .Select(GetPartnershipParticipantName)
                .Join(", ");
            return new ObjectRightHolder
            {
                Type = ObjectRightHolderType.AnotherRight_Partnership,
                Name = name
            };
        }

        /// <summary>
        /// Participants without a legal entity item give null; resident and non-resident entities
        /// both supply their Name, and other types throw.
        /// </summary>
        private static string GetPartnershipParticipantName(TRightHolderOutV02.PartnershipParticipant partnershipParticipant)
        {
            if (partnershipParticipant?.LegalEntity?.Entity?.Item == null) { return null; }
            switch (partnershipParticipant.LegalEntity.Entity.Item)
            {
                case TRightHolderOutV02.NotResidentOut notResidentOut:
                    return notResidentOut.Name;
                case TRightHolderOutV02.ResidentOut residentOut:
                    return residentOut.Name;
                default:
                    throw new UnexpectedValueException($"Неожиданный тип юридического лица \"{partnershipParticipant.LegalEntity.Entity.Item}\".");
            }
        }

        /// <summary>
        /// Joins surname, name and patronymic with spaces and trims, e.g. "Ivanov Ivan " with no
        /// patronymic becomes "Ivanov Ivan".
        /// </summary>
        private static ObjectRightHolder GetIndividualOut(TRightHolderOutV02.IndividualOut individualOut)
        {
            return new ObjectRightHolder
            {
                Type = ObjectRightHolderType.IndividualOut,
                Name = $"{individualOut.Surname} {individualOut.Name} {individualOut.Patronymic}".Trim()
            };
        }

        /// <summary>
        /// Returns null when the entity variant is absent; government bodies use FullName, and
        /// resident and non-resident entities use Name.
        /// </summary>
        private static ObjectRightHolder GetLegalEntityOut(TRightHolderOutV02.LegalEntityOut legalEntityOut)
        {
            if (legalEntityOut?.Entity?.Item == null) { return null; }
            switch (legalEntityOut.Entity.Item)
            {
                case TRightHolderOutV02.GovementEntity govementEntity:
                    return new ObjectRightHolder
                    {
                        Type = ObjectRightHolderType.LegalEntityOut_GovementEntity,
                        Name = govementEntity.FullName
                    };
                case TRightHolderOutV02.NotResidentOut notResidentOut:
                    return new ObjectRightHolder
                    {
                        Type = ObjectRightHolderType.LegalEntityOut_NotResidentOut,
                        Name = notResidentOut.Name
                    };
                case TRightHolderOutV02.ResidentOut residentOut:
                    return new ObjectRightHolder
                    {
                        Type = ObjectRightHolderType.LegalEntityOut_ResidentOut,
                        Name = residentOut.Name
                    };
                default:
                    throw new UnexpectedValueException($"Неожиданный тип юридического лица, органа власти \"{legalEntityOut.Entity.Item}\".");
            }
        }

        /// <summary>
        /// Foreign public entities, Russia and subjects of the Russian Federation take Name.Value,
        /// while municipalities and the union state take Name directly.
        /// </summary>
        private static ObjectRightHolder GetPublicFormations(TPublicFormationsV02.PublicFormations publicFormations)
        {
            if (publicFormations?.PublicFormationType?.Type == null) { return null; }
            switch (publicFormations.PublicFormationType?.Type)
            {
                case TPublicFormationsV02.ForeignPublic foreignPublic:
                    return new ObjectRightHolder
                    {
                        Type = ObjectRightHolderType.PublicFormations_ForeignPublic,
                        Name = foreignPublic.Name.Value
                    };
                case TPublicFormationsV02.Municipality municipality:
                    return new ObjectRightHolder
                    {
                        Type = ObjectRightHolderType.PublicFormations_Municipality,
                        Name = municipality.Name
                    };
                case TPublicFormationsV02.Russia russia:
                    return new ObjectRightHolder
                    {
                        Type = ObjectRightHolderType.PublicFormations_Russia,
                        Name = russia.Name.Value
                    };
                case TPublicFormationsV02.SubjectOfRf subjectOfRf:
                    return new ObjectRightHolder
                    {
                        Type = ObjectRightHolderType.PublicFormations_SubjectOfRf,
                        Name = subjectOfRf.Name.Value
                    };
                case TPublicFormationsV02.UnionState unionState:
                    return new ObjectRightHolder
                    {
                        Type = ObjectRightHolderType.PublicFormations_UnionState,
                        Name = unionState.Name
                    };
                default:
                    throw new UnexpectedValueException($"Неожиданный тип публично-правового образования \"{publicFormations.PublicFormationType?.Type}\".");
            }
        }

        /// <summary>
        /// Sets ShareType and a text ShareValue from the runtime share variant; with no share, both
        /// keep their existing values.
        /// </summary>
        private static void FillShare(ObjectRight right, Shares shares)
        {
            if (shares?.Share == null) { return; }
            switch (shares.Share)
            {
                case BuilderShare builderShare:
                    right.ShareType = ShareType.BuilderShare;
                    right.ShareValue = builderShare.BuilderShareInfo;
                    break;
                case BuilderShareWithObject builderShareWithObject:
                    right.ShareType = ShareType.BuilderShareWithObject;
                    // The text is extended with the listed cadastral numbers joined by ", " when
                    // there are any, through GetShareValue.
                    right.ShareValue = GetShareValue(
                        builderShareWithObject.BuilderShareWithObjectInfo,
                        "Сведения о помещениях, машино-местах",
                        builderShareWithObject.InfoObjects?.InfoObjectList?.Select(number => number.CadNum).Join(", ")
                    );
                    break;
                case RoomOwnersShare roomOwnersShare:
                    right.ShareType = ShareType.RoomOwnersShare;
                    right.ShareValue = roomOwnersShare.RoomOwnersShareInfo;
                    break;
                case Share share:
                    right.ShareType = ShareType.Share;
                    // A simple fraction is stored as numerator and denominator, e.g. 1 and 3 give
                    // "1/3".
                    right.ShareValue = $"{share.Numerator}/{share.Denominator}";
                    break;
                case ShareBalHectare shareBalHectare:
                    right.ShareType = ShareType.ShareBalHectare;
                    // InvariantCulture keeps the decimal separator a period whatever the thread
                    // culture, e.g. "2.5" instead of "2,5".
                    right.ShareValue = shareBalHectare.BalHectare.ToString(System.Globalization.CultureInfo.InvariantCulture);
                    break;
                case ShareHectare shareHectare:
                    right.ShareType = ShareType.ShareHectare;
                    right.ShareValue = shareHectare.Hectare.ToString(System.Globalization.CultureInfo.InvariantCulture);
                    break;
                case ShareUnknown shareUnknown:
                    right.ShareType = ShareType.ShareUnknown;
                    // The description is extended with the cadastral number used for proportions
                    // when one is given.
                    right.ShareValue = GetShareValue(
                        shareUnknown.ShareDescription,
                        "Кадастровый номер для расчета пропорций",
                        shareUnknown.ProportionCadNumber
                    );
                    break;
                default:
                    throw new UnexpectedValueException($"Неожиданный тип права {shares.Share}.");
            }
        }

        /// <summary>
        /// Returns value1 alone when value2 is blank; otherwise makes sure value1 ends with a
        /// period and appends "name: value2.", e.g. "Part", "N" and "11:22" give "Part. N: 11:22."
        /// </summary>
        private static string GetShareValue(string value1, string value2Name, string value2)
        {
            if (string.IsNullOrWhiteSpace(value2)) { return value1; }
            string data2 = value2Name + ": " + value2 + ".";
            if (!value1.EndsWith(".", StringComparison.OrdinalIgnoreCase))
            {
                value1 += ".";
            }
            return value1 + " " + data2;
        }

        /// <summary>
        /// Binds the instance's Data so FillCadLinks can stay an instance method while the row
        /// logic remains static.
        /// </summary>
        private void FillOldNumbers(Guid objectGuid, OldNumbers oldNumbers)
        {
            FillOldNumbers(Data, objectGuid, oldNumbers);
        }

        /// <summary>
        /// Adds one child row per old number, each linked to the object row through objectGuid.
        /// </summary>
        private static void FillOldNumbers(DataSet data, Guid objectGuid, OldNumbers oldNumbers)
        {
            if (oldNumbers?.OldNumberList == null) { return; }
            DataTable table = data.Tables[EGRN_OBJECT_OLD_NUM];
            foreach (OldNumber number in oldNumbers.OldNumberList)
            {
                DataRow row = table.NewRow();
                FillOldNumber(row, objectGuid, number);
                table.Rows.Add(row);
            }
        }

        /// <summary>
        /// row_id gets a fresh Guid and row_id_up holds the parent object's Guid; the number type
        /// columns are left unset when no type is given.
        /// </summary>
        private static void FillOldNumber(DataRow row, Guid objectGuid, OldNumber number)
        {
            row["row_id"] = Guid.NewGuid();
            row["row_id_up"] = objectGuid;
            if(number.NumberType != null)
            {
                row.SetValue("num_type_code", number.NumberType.Code);
                row.SetValue("num_type_name", number.NumberType.Value);
            }
            row.SetValue("num", number.Number);
            row.SetValue("num_date", number.AssignmentDate);
            row.SetValue("assigner", number.Assigner);
        }

        /// <summary>
        /// Uses the stored LinkInResp, Data and the subclass ExtractType, so it is only meaningful
        /// after the public LoadData has set that state.
        /// </summary>
        protected DataRow NewObjectRow(out Guid rowGuid)
        {
            return NewObjectRow(LinkInResp, Data, ExtractType, out rowGuid);
        }

        /// <summary>
        /// The row is added to the table at once, with only its key, link and extract type; further
        /// columns such as the cadastral number are written into it later. The Guid returned
        /// through rowGuid is the parent key for all child rows.
        /// </summary>
        private static DataRow NewObjectRow(int linkInResp, DataSet data, EgrnInfoLoader.EgrnExtractType extractType, out Guid rowGuid)
        {
            DataTable table = data.Tables[EGRN_OBJECT];
            DataRow row = table.NewRow();
            rowGuid = Guid.NewGuid();
            row["row_id"] = rowGuid;
            row["link_in_resp"] = linkInResp;
            row["extract_type"] = (int)extractType;
            table.Rows.Add(row);
            return row;
        }
    }
}
