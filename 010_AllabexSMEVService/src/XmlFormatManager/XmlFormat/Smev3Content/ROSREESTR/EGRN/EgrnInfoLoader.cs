/*
 * Turns one EGRN extract XML element into rows of a DataSet: one object row, child rows for old
 * numbers, and rights and restrictions passed on to FillObjectRight. The public LoadData checks
 * support, stores the link, element and DataSet, deserializes the element into T, and runs a fixed
 * pipeline. The pipeline creates the object row, fills base extract data, lets the subclass
 * collect its own values, then writes the collected values and the cadastral number. Scalar fields
 * gather in a per-object dictionary whose keys must each be added once. Right holders and shares
 * are chosen by matching the runtime type of XML choice items, and any unknown type throws.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Xml;
using Allabex.SMEV.DomainObjects;
using Allabex.SMEV.Utils.Exceptions;
using Allabex.SMEV.Utils.Extensions;
using Allabex.SMEV.Utils.Extensions.Data;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev.ExtractV02Smev;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev.Extract_CadastralBlock;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev.Extract_on_Property_Equipment;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev.Extract_on_Property_Land;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev.Extract_on_Property_RealEstateProperty;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev.TAddressAllV02;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev.TCommonTypesObjectsV02;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev.TOKSObjectsV02;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev.TObjectsEZP;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev.TOtherSubjectV02;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev.TPublicFormationsV02;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev.TRightHolderOutV02;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev.TSubjectBussinesV02;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev.TSubjectRightV02;
using Allabex.SMEV.XML.Serialization;


namespace Allabex.SMEV.Service.XmlFormatManager.XmlFormat.Smev3Content.ROSREESTR.EGRN
{
  /// <summary>
  /// Base for loaders bound to one deserialized XML type T; subclasses supply the extract type and
  /// the type-specific part of filling the object values.
  /// </summary>
  public abstract class EgrnInfoLoader<T> : EgrnInfoLoader    
  {
    /// <summary>
    /// Тип выписки
    /// </summary>
    protected abstract EgrnExtractType ExtractType { get; }

    /// <summary>
    /// Загрузить данные об объекте недвижимости
    /// </summary>
    protected abstract void LoadData(Guid objectGuid, Dictionary<string, object> objectValues);

    /// <summary>
    /// XML-элемент обрабатываемый данным загрузчиком
    /// </summary>
    protected XmlElement XmlElement { get; set; }

    /// <summary>
    /// Данные XML-элемента
    /// </summary>
    protected T XmlData { get; set; }

    /// <summary>
    /// Ссылка на объект запроса выписки
    /// </summary>
    protected int LinkInResp { get; set; }

    /// <summary>
    /// Загрузить данные об объекте недвижимости из XML-элемента
    /// </summary>
    public override bool LoadData(int linkInResp, XmlElement element, System.Data.DataSet data)
    {
      // An unsupported element returns false before any state is changed, so the caller can offer
      // the element to another loader.
      if (!IsSupported(element))
        return false;
      // These assignments must come before the private LoadData, because NewObjectRow reads
      // LinkInResp and Data, and subclasses read XmlData.
      LinkInResp = linkInResp;
      XmlElement = element;
      Data = data;
      XmlData = Serializer.DeserializeFromXmlElement<T>(element);
      LoadData();
      return true;
    }

    /// <summary>
    /// The order matters: the object row must exist first so its Guid can link child rows, and
    /// FillCadNum runs last because it reads the "cad_num" value that an earlier step must have
    /// added.
    /// </summary>
    private void LoadData()
    {
      var objectValues = new Dictionary<string, object>();
      // The row is added to the table at once, so it stays in the DataSet even if a later step
      // throws.
      var objectRow = NewObjectRow(out var objectGuid);
      // Only extracts that implement IBaseExtract carry status, rights and restrictions; other T
      // types skip this step.
      if (XmlData is IBaseExtract baseExtract)
        FillBaseExtract(Data, objectGuid, objectValues, baseExtract);
      // Calls the abstract overload, where the subclass adds its own keys; reusing a key already
      // added here, such as "status", makes Dictionary.Add throw ArgumentException.
      LoadData(objectGuid, objectValues);
      FillObjectApp(objectGuid, objectValues);
      FillCadNum(objectRow, objectValues);
    }

    #region Of Smev3.ROSREESTR.Extract_v02_Smev.ExtractV02Smev

    /// <summary>
    /// Static so it depends only on its arguments; right and restriction records go straight into
    /// the DataSet, while status goes into the value dictionary.
    /// </summary>
    protected static void FillBaseExtract(DataSet data, Guid objectGuid, Dictionary<string, object> objectValues, IBaseExtract baseExtract)
    {
      if (baseExtract == null)
        return;
      objectValues.Add("status", baseExtract.Status);
      FillRightRecords(data, objectGuid, baseExtract.RightRecords);
      FillRestrictRecords(data, objectGuid, baseExtract.RestrictRecords);
    }

    /// <summary>
    /// An instance method, unlike most helpers here, because the old-number path needs the Data
    /// property.
    /// </summary>
    protected void FillBaseObjectRecord(Guid objectGuid, Dictionary<string, object> objectValues, IBaseObjectRecord objectRecord)
    {
      if (objectRecord == null)
        return;
      objectValues.Add("special_notes", objectRecord.SpecialNotes);
      FillRecordInfo(objectValues, objectRecord.RecordInfo);
      FillCost(objectValues, objectRecord.Cost);
      FillCadLinks(objectGuid, objectRecord.CadLinks);
    }

    private void FillCadLinks(Guid objectGuid, ICadLinks cadLinks)
    {
      if (cadLinks == null)
        return;
      FillOldNumbers(objectGuid, cadLinks.OldNumbers);
    }

    #endregion

    #region Of Smev3.ROSREESTR.Extract_v02_Smev.TCommonTypesObjectsV02

    protected static void FillParamsComplex(Dictionary<string, object> objectValues, ParamsComplex paramsComplex)
    {
      if (paramsComplex == null)
        return;
      objectValues.Add("name", paramsComplex.Name);
      objectValues.Add("purpose", paramsComplex.Purpose);
    }

    protected static void FillPermittedUses(Dictionary<string, object> objectValues, PermittedUses permittedUses)
    {
      if (permittedUses == null)
        return;
      // Skips null entries and null or empty names, so uses named "A", null and "" followed by "B"
      // give "A, B".
      var permittedUseNameList = permittedUses.PermittedUseList.Where(use => !string.IsNullOrEmpty(use?.Name)).Select(use => use.Name).ToList();
      objectValues.Add("permitted_uses", string.Join(", ", permittedUseNameList));
    }

    /// <summary>
    /// Requires a "cad_num" entry; if no step added it, the indexer throws KeyNotFoundException,
    /// and a null value makes ToString throw.
    /// </summary>
    protected static void FillCadNum(DataRow objectRow, Dictionary<string, object> objectValues)
    {
      var cadNum = objectValues["cad_num"].ToString();
      // Splits the full number into the two parts written to the cad_num_kv and cad_num_end
      // columns next to it.
      CadNumTools.ParseCadNum(cadNum, out var cadNumKv, out var cadNumEnd);
      objectRow.SetValue("cad_num", cadNum);
      objectRow.SetValue("cad_num_kv", cadNumKv);
      objectRow.SetValue("cad_num_end", cadNumEnd);
    }

    protected static void FillArea(Dictionary<string, object> objectValues, decimal area, AreaUnit areaUnit)
    {
      objectValues.Add("area_value", area);
      // The enum is stored as its integer value.
      objectValues.Add("area_unit", (int)areaUnit);
    }

    /// <summary>
    /// This is the usual source of the "cad_num" key that FillCadNum later needs.
    /// </summary>
    protected static void FillCommonData(Dictionary<string, object> objectValues, ICommonData commonData)
    {
      if (commonData == null)
        return;
      objectValues.Add("cad_num", commonData.CadNumber);
      FillDict(objectValues, DictType.OBJ_TYPE, commonData.Type);
    }

    protected static void FillObjectCommonData(Dictionary<string, object> objectValues, IObjectCommonData objectCommonData)
    {
      if (objectCommonData == null)
        return;
      FillCommonData(objectValues, objectCommonData.CommonData);
    }

    /// <summary>
    /// Unlike its siblings this has no null guard, so the caller must pass a non-null RecordInfo.
    /// </summary>
    protected static void FillRecordInfo(Dictionary<string, object> objectValues, RecordInfo recordInfo)
    {
      objectValues.Add("reg_date", recordInfo.RegistrationDate);
      objectValues.Add("cancel_date", recordInfo.CancelDate);
    }

    /// <summary>
    /// Adds only the value; FillCostAllType adds the same "cost_value" key, so at most one of the
    /// two may run for an object.
    /// </summary>
    protected static void FillCost(Dictionary<string, object> objectValues, Cost cost)
    {
      if (cost == null)
        return;
      objectValues.Add("cost_value", cost.Value);
    }

    protected static void FillCostAllType(Dictionary<string, object> objectValues, CostAllType cost)
    {
      if (cost == null)
        return;
      objectValues.Add("cost_value", cost.Value);
      objectValues.Add("cost_approvement_date", cost.ApprovementDate);
      objectValues.Add("cost_determination_date", cost.DeterminationDate);
      objectValues.Add("cost_registration_date", cost.RegistrationDate);
      objectValues.Add("cost_application_date", cost.ApplicationDate);
    }

    /// <summary>
    /// Both address variants add the address type and main address keys, so only one address fill
    /// can run per object.
    /// </summary>
    protected static void FillAddressLocationConstruction(Dictionary<string, object> objectValues, AddressLocationConstruction address)
    {
      if (address == null)
        return;
      FillAdressType(objectValues, address);
      FillAddressMain(objectValues, address.Address);
    }

    protected static void FillAddressOksLocation(Dictionary<string, object> objectValues, AddressOksLocation address)
    {
      if (address == null)
        return;
      FillAdressType(objectValues, address);
      FillAddressMain(objectValues, address.Address);
      FillLocationOks(objectValues, address.Location);
    }

    /// <summary>
    /// The FIAS part is built into a single string from its structured parts, while the note and
    /// readable address are copied as they are.
    /// </summary>
    protected static void FillAddressMain(Dictionary<string, object> objectValues, AddressMain address)
    {
      if (address == null)
        return;
      objectValues.Add("address_fias", GetAddressText(address.AddressFias));
      objectValues.Add("address_note", address.Note);
      objectValues.Add("address_text", address.ReadableAddress);
    }

    protected static void FillLocationByARefPoint(Dictionary<string, object> objectValues, LocationByARefPoint locationByARefPoint)
    {
      if (locationByARefPoint == null)
        return;
      objectValues.Add("address_ref_point", locationByARefPoint.RefPointName);
      objectValues.Add("address_ref_point_location_desc", locationByARefPoint.LocationDescription);
    }

    protected static void FillLocationOks(Dictionary<string, object> objectValues, LocationOks locationOks)
    {
      if (locationOks == null)
        return;
      objectValues.Add("address_position_desc", locationOks.PositionDescription);
    }

    /// <summary>
    /// Joins the settlement part and the detailed part with ", "; string.Join treats a null element
    /// as empty, so a missing detailed level leaves a trailing ", ".
    /// </summary>
    private static string GetAddressText(Address address)
    {
      if (address == null) return null;

      var addressStringList = new List<string>
      {
        GetAddressCityText(address.LevelSettlement),
        GetDetailedLevelText(address.DetailedLevel)
      };
      return string.Join(", ", addressStringList);
    }

    private static string GetDetailedLevelText(DetailedLevel detailedLevel)
    {
      if (detailedLevel == null) return null;

      // Parts run from street down to apartment, then free-text Other; absent parts stay as empty
      // slots between separators.
      var detailedLevelStringList = new List<string>
      {
        GetAddressPartText(detailedLevel.Street),
        GetAddressPartText(detailedLevel.Level1),
        GetAddressPartText(detailedLevel.Level2),
        GetAddressPartText(detailedLevel.Level3),
        GetAddressPartText(detailedLevel.Apartment),
        detailedLevel.Other
      };
      return string.Join(", ", detailedLevelStringList);
    }

    private static string GetAddressCityText(AddressCity addressCity)
    {
      if (addressCity == null) return null;

      // Region contributes only its Value, without a type prefix, unlike the other levels.
      var addressCityStringList = new List<string>
      {
        addressCity.Region?.Value,
        GetAddressPartText(addressCity.District),
        GetAddressPartText(addressCity.City),
        GetAddressPartText(addressCity.UrbanDistrict),
        GetAddressPartText(addressCity.SovietVillage),
        GetAddressPartText(addressCity.Locality)
      };
      return string.Join(", ", addressCityStringList);
    }

    private static string GetAddressPartText(IAddressPart addressPart)
    {
      // Type and name are joined by a space and trimmed, so a null type gives just the name and a
      // part with both null gives an empty string.
      return addressPart == null ? null : (addressPart.Type + " " + addressPart.Name).Trim();
    }

    protected static void FillAdressType(Dictionary<string, object> objectValues, IAddressType addressType)
    {
      if (addressType == null)
        return;
      FillDict(objectValues, DictType.ADDRESS_TYPE, addressType.AddressType);
    }

    #endregion

    #region Of Smev3.ROSREESTR.Extract_v02_Smev.TCommonTypesObjectsV02.RigthRecord

    /// <summary>
    /// Restrictions use the same ObjectRight shape and output path as rights, told apart only by
    /// their Type.
    /// </summary>
    protected static void FillRestrictRecords(DataSet data, Guid objectGuid, IBaseRestrictRecords restrictRecords)
    {
      if (restrictRecords?.RestrictRecordList == null)
        return;

      var objectRights = GetObjectRestrictions(restrictRecords.RestrictRecordList);
      FillObjectRight(data, objectGuid, objectRights);
    }

    private static List<ObjectRight> GetObjectRestrictions(List<IBaseRestrictRecord> restrictRecordList)
    {
      // A null record in the list becomes a null entry in the result, which is then passed on to
      // FillObjectRight.
      if (restrictRecordList == null) return null;

      var objectRights = restrictRecordList
        .Select(GetObjectRestriction)
        .ToList();
      return objectRights;
    }

    private static ObjectRight GetObjectRestriction(IBaseRestrictRecord restrictRecord)
    {
      if (restrictRecord == null) return null;

      // Restrictions carry no share or holders, so only the date, number and type code and name
      // are set.
      var objectRight = new ObjectRight
      {
        Type = ObjectRightType.Restriction,
        RegDate = restrictRecord.RecordInfo?.Date,
        RegNum = restrictRecord.RestrictionsEncumbrancesData?.RestrictionEncumbranceNumber,
        RegTypeCode = restrictRecord.RestrictionsEncumbrancesData?.RestrictionEncumbranceType?.Code,
        RegTypeName = restrictRecord.RestrictionsEncumbrancesData?.RestrictionEncumbranceType?.Value
      };
      return objectRight;
    }

    /// <summary>
    /// Заполнить данные о правах на объект
    /// </summary>
    protected static void FillRightRecords(DataSet data, Guid objectGuid, IBaseRightRecords baseRightRecords)
    {
      // A missing container or a missing list both mean no right rows are written for the object.
      if (baseRightRecords?.RightRecordList == null)
        return;

      var objectRights = GetObjectRights(baseRightRecords.RightRecordList);
      FillObjectRight(data, objectGuid, objectRights);
    }

    private static List<ObjectRight> GetObjectRights(List<IBaseRightRecord> rightRecords)
    {
      if(rightRecords == null) return null;

      var objectRights = rightRecords
        .Select(GetObjectRight)
        .ToList();
      return objectRights;
    }

    private static ObjectRight GetObjectRight(IBaseRightRecord rightRecord)
    {
      if (rightRecord == null) return null;

      // Each optional part is read through null-conditional access, so a missing RightData leaves
      // number, type and share description null instead of throwing.
      var objectRight = new ObjectRight
      {
        Type = ObjectRightType.Right,
        RegDate = rightRecord.RecordInfo?.Date,
        RegNum = rightRecord.RightData?.RightNumber,
        RegTypeCode = rightRecord.RightData?.RightType?.Code,
        RegTypeName = rightRecord.RightData?.RightType?.Value,
        ShareDesc = rightRecord.RightData?.ShareDescription
      };
      // Share and holders are filled after the object is built, because both helpers write into
      // it.
      FillShare(objectRight, rightRecord.RightData?.Shares);
      FillRightHolders(objectRight, rightRecord.RightHolders);
      return objectRight;
    }

    private static void FillRightHolders(ObjectRight right, RightHoldersOut rightHolders)
    {
      if(rightHolders?.RightHolder == null || rightHolders.RightHolder.Count == 0)
        return;

      foreach (var rightHolderOut in rightHolders.RightHolder)
      {
        FillRightHolder(right, rightHolderOut);
      }
    }

    private static void FillRightHolder(ObjectRight right, RightHolderOut rightHolderOut)
    {
      // A holder with no choice item is skipped without adding an entry.
      if (rightHolderOut?.Item == null)
        return;

      var rightHolder = GetObjectRightHolder(rightHolderOut);
      // The helpers can return null when an inner choice is missing, and that null is added to the
      // list as it is.
      right.RightHolders.Add(rightHolder);
    }

    private static ObjectRightHolder GetObjectRightHolder(RightHolderOut rightHolderOut)
    {
      // The holder kind is picked by the runtime type of the XML choice item; an unknown type
      // throws UnexpectedValueException, which ends the whole element's load.
      switch (rightHolderOut.Item)
      {
        case AnotherRight anotherRight:
          return GetAnotherRight(anotherRight);
        case IndividualOut individualOut:
          return GetIndividualOut(individualOut);
        case LegalEntityOut legalEntityOut:
          return GetLegalEntityOut(legalEntityOut);
        case PublicFormations publicFormations:
          return GetPublicFormations(publicFormations);
        case PublicServitude publicServitude:
          // Public servitude and undefined holders have no nested structure, so their single text
          // field becomes the name.
          return new ObjectRightHolder() { Type = ObjectRightHolderType.PublicServitude, Name = publicServitude.Public };
        case RightHolderOutUndefined rightHolderOutUndefined:
          return new ObjectRightHolder() { Type = ObjectRightHolderType.RightHolderOutUndefined, Name = rightHolderOutUndefined.Undefined };
        default:
          throw new UnexpectedValueException($"Неожиданный тип правообладателя \"{rightHolderOut.Item}\".");
      }
    }

    private static ObjectRightHolder GetAnotherRight(AnotherRight anotherRight)
    {
      // Returns null when the nested choice is missing, which makes FillRightHolder add a null
      // entry.
      if (anotherRight?.AnotherType?.Item == null) return null;

      // Each "another right" subtype keeps a different text field as its name; Partnership alone
      // is built from a list of participants.
      switch (anotherRight.AnotherType.Item)
      {
        case AparthouseOwners aparthouseOwners:
          return new ObjectRightHolder
          {
            Type = ObjectRightHolderType.AnotherRight_AparthouseOwners,
            Name = aparthouseOwners.AparthouseOwnersName
          };
        case BondsHoldersOut bondsHoldersOut:
          return new ObjectRightHolder
          {
            Type = ObjectRightHolderType.AnotherRight_BondsHoldersOut,
            Name = bondsHoldersOut.BondsNumber
          };
        case CertificatesHoldersOut certificatesHoldersOut:
          return new ObjectRightHolder
          {
            Type = ObjectRightHolderType.AnotherRight_CertificatesHoldersOut,
            Name = certificatesHoldersOut.CertificateName
          };
        case AnotherTypeRightEquityParticipantsInfo equityParticipantsInfo:
          return new ObjectRightHolder
          {
            Type = ObjectRightHolderType.AnotherRight_EquityParticipantsInfo,
            Name = equityParticipantsInfo.EquityParticipants
          };
        case InvestmentUnitOwnerOut unitOwnerOut:
          return new ObjectRightHolder
          {
            Type = ObjectRightHolderType.AnotherRight_InvestmentUnitOwnerOut,
            Name = unitOwnerOut.InvestmentUnitName
          };
        case AnotherTypeRightNotEquityParticipantsInfo participantsInfo:
          return new ObjectRightHolder
          {
            Type = ObjectRightHolderType.AnotherRight_NotEquityParticipantsInfo,
            Name = participantsInfo.NotEquityParticipants
          };
        case OtherSubject otherSubject:
          return new ObjectRightHolder
          {
            Type = ObjectRightHolderType.AnotherRight_OtherSubject,
            Name = otherSubject.Name
          };
        case Partnership partnership:
          return GetPartnership(partnership);
        default:
          throw new UnexpectedValueException($"Неожиданный тип иного субъекта права \"{anotherRight.AnotherType.Item}\".");
      }
    }

    private static ObjectRightHolder GetPartnership(Partnership partnership)
    {
      // Participant names are joined with ", " by the project's Join extension.
      var names = partnership.PartnershipParticipants
        .Select(GetPartnershipParticipantName)
        .Join(", ");
      return new ObjectRightHolder() { Type = ObjectRightHolderType.AnotherRight_Partnership, Name = names };
    }

    private static string GetPartnershipParticipantName(PartnershipParticipant partnershipParticipant)
    {
      // Only the legal-entity branch of a participant is read; a participant without one gives
      // null.
      if (partnershipParticipant?.LegalEntity?.Entity?.Item == null) return null;
      switch (partnershipParticipant.LegalEntity.Entity.Item)
      {
        case NotResidentOut notResidentOut:
          return notResidentOut.Name;
        case ResidentOut residentOut:
          return residentOut.Name;
        default:
          throw new UnexpectedValueException($"Неожиданный тип юридического лица \"{partnershipParticipant.LegalEntity.Entity.Item}\".");
      }
    }

    private static ObjectRightHolder GetIndividualOut(IndividualOut individualOut)
    {
      // Surname, name and patronymic are joined by spaces and then trimmed, so a null patronymic
      // gives "Surname Name", but a null middle part leaves two spaces inside.
      return new ObjectRightHolder
      {
        Type = ObjectRightHolderType.IndividualOut,
        Name = (individualOut.Surname + " " + individualOut.Name + " " + individualOut.Patronymic).Trim()
      };
    }

    private static ObjectRightHolder GetLegalEntityOut(LegalEntityOut legalEntityOut)
    {
      // Government bodies keep FullName, while resident and non-resident entities keep Name.
      if (legalEntityOut?.Entity?.Item == null) return null;
      switch (legalEntityOut.Entity.Item)
      {
        case GovementEntity govementEntity:
          return new ObjectRightHolder
          {
            Type = ObjectRightHolderType.LegalEntityOut_GovementEntity,
            Name = govementEntity.FullName
          };
        case NotResidentOut notResidentOut:
          return new ObjectRightHolder
          {
            Type = ObjectRightHolderType.LegalEntityOut_NotResidentOut,
            Name = notResidentOut.Name
          };
        case ResidentOut residentOut:
          return new ObjectRightHolder
          {
            Type = ObjectRightHolderType.LegalEntityOut_ResidentOut,
            Name = residentOut.Name
          };
        default:
          throw new UnexpectedValueException($"Неожиданный тип юридического лица, органа власти \"{legalEntityOut.Entity.Item}\".");
      }
    }

    private static ObjectRightHolder GetPublicFormations(PublicFormations publicFormations)
    {
      // Returns null if the formation type is missing, so the switch below always receives a
      // non-null item.
      if (publicFormations?.PublicFormationType?.Type == null) return null;
      switch (publicFormations.PublicFormationType?.Type)
      {
        // Foreign states, Russia and subjects of the federation keep a nested name's Value, while
        // municipalities and the union state keep a plain string.
        case ForeignPublic foreignPublic:
          return new ObjectRightHolder
          {
            Type = ObjectRightHolderType.PublicFormations_ForeignPublic,
            Name = foreignPublic.Name.Value
          };
        case Municipality municipality:
          return new ObjectRightHolder
          {
            Type = ObjectRightHolderType.PublicFormations_Municipality,
            Name = municipality.Name
          };
        case Russia russia:
          return new ObjectRightHolder
          {
            Type = ObjectRightHolderType.PublicFormations_Russia,
            Name = russia.Name.Value
          };
        case SubjectOfRf subjectOfRf:
          return new ObjectRightHolder
          {
            Type = ObjectRightHolderType.PublicFormations_SubjectOfRf,
            Name = subjectOfRf.Name.Value
          };
        case UnionState unionState:
          return new ObjectRightHolder
          {
            Type = ObjectRightHolderType.PublicFormations_UnionState,
            Name = unionState.Name
          };

        default:
          throw new UnexpectedValueException($"Неожиданный тип публично-правового образования \"{publicFormations.PublicFormationType?.Type}\".");
      }
    }

    private static void FillShare(ObjectRight right, Shares shares)
    {
      if (shares?.Share == null)
        return;

      // Each share kind sets both ShareType and a text ShareValue; an unknown kind throws
      // UnexpectedValueException.
      switch (shares.Share)
      {
        case BuilderShare builderShare:
          right.ShareType = ShareType.BuilderShare;
          right.ShareValue = builderShare.BuilderShareInfo;
          break;
        case BuilderShareWithObject builderShareWithObject:
          right.ShareType = ShareType.BuilderShareWithObject;
          // The object's cadastral numbers are joined with ", " and appended to the description
          // under a fixed label.
          right.ShareValue = GetShareValue(builderShareWithObject.BuilderShareWithObjectInfo, "Сведения о помещениях, машино-местах", builderShareWithObject.InfoObjects?.InfoObjectList?.Select(number => number.CadNum).Join(", "));
          break;
        case RoomOwnersShare roomOwnersShare:
          right.ShareType = ShareType.RoomOwnersShare;
          right.ShareValue = roomOwnersShare.RoomOwnersShareInfo;
          break;
        case Share share:
          right.ShareType = ShareType.Share;
          // A numerator of 1 and denominator of 3 give "1/3".
          right.ShareValue = $"{share.Numerator}/{share.Denominator}";
          break;
        case ShareBalHectare shareBalHectare:
          right.ShareType = ShareType.ShareBalHectare;
          // InvariantCulture keeps "." as the decimal separator whatever the thread culture is, so
          // 2.5 is written as "2.5".
          right.ShareValue = shareBalHectare.BalHectare.ToString(CultureInfo.InvariantCulture);
          break;
        case ShareHectare shareHectare:
          right.ShareType = ShareType.ShareHectare;
          right.ShareValue = shareHectare.Hectare.ToString(CultureInfo.InvariantCulture);
          break;
        case ShareUnknown shareUnknown:
          right.ShareType = ShareType.ShareUnknown;
          right.ShareValue = GetShareValue(shareUnknown.ShareDescription, "Кадастровый номер для расчета пропорций", shareUnknown.ProportionCadNumber);
          break;
        default:
          throw new UnexpectedValueException($"Неожиданный тип права {shares.Share}.");
      }
    }

    /// <summary>
    /// Appends a labelled second value to a description; with value2 blank, value1 is returned
    /// unchanged.
    /// </summary>
    private static string GetShareValue(string value1, string value2Name, string value2)
    {
      if(string.IsNullOrWhiteSpace(value2)) return value1;

      var value2String = value2Name + ": " + value2 + ".";
      // Ensures a single period ends the first part: "Part" and "Part." both become "Part."
      // followed by " Label: value2.".
      if (!value1.EndsWith(".", StringComparison.OrdinalIgnoreCase))
      {
        value1 += ".";
      }
      return value1 + " " + value2String;
    }

    #endregion

    #region Of Smev3.ROSREESTR.Extract_v02_Smev.TCommonTypesObjectsV02.OldNumbers

    /// <summary>
    /// Заполнить старые номера объекта
    /// </summary>
    private void FillOldNumbers(Guid objectGuid, OldNumbers oldNumbers)
    {
      // Passes the loader's DataSet to the static overload, so it works only after the public
      // LoadData has set Data.
      FillOldNumbers(Data, objectGuid, oldNumbers);
    }

    /// <summary>
    /// Заполнить старые номера объекта
    /// </summary>
    private static void FillOldNumbers(DataSet data, Guid objectGuid, OldNumbers oldNumbers)
    {
      if (oldNumbers?.OldNumberList == null)
        return;
      var table = data.Tables[EGRN_OBJECT_OLD_NUM];
      // Each old number becomes its own child row of EGRN_OBJECT_OLD_NUM, linked to the object.
      foreach (var number in oldNumbers.OldNumberList)
      {
        var row = table.NewRow();
        FillOldNumber(row, objectGuid, number);
        table.Rows.Add(row);
      }
    }

    /// <summary>
    /// Заполнить старый номер на объекте
    /// </summary>
    private static void FillOldNumber(DataRow row, Guid objectGuid, OldNumber number)
    {
      // A new row_id identifies the child row, and row_id_up holds the parent object's Guid, which
      // is the link back to the object row.
      row["row_id"] = Guid.NewGuid();
      row["row_id_up"] = objectGuid;
      // Without a number type, the type code and name columns stay unset.
      if (number.NumberType != null)
      {
        row.SetValue("num_type_code", number.NumberType.Code);
        row.SetValue("num_type_name", number.NumberType.Value);
      }
      row.SetValue("num", number.Number);
      row.SetValue("num_date", number.AssignmentDate);
      row.SetValue("assigner", number.Assigner);
    }

    #endregion

    #region Utils

    protected DataRow NewObjectRow(out Guid rowGuid)
    {
      // Uses the state set in the public LoadData, so it is valid only after that call has begun.
      return NewObjectRow(LinkInResp, Data, ExtractType, out rowGuid);
    }

    private static DataRow NewObjectRow(int linkInResp, DataSet data, EgrnExtractType extractType, out Guid rowGuid)
    {
      // Only the key, response link and extract type are set here; the cadastral number columns
      // are written later by FillCadNum on the returned row.
      var table = data.Tables[EGRN_OBJECT];
      var row = table.NewRow();
      rowGuid = Guid.NewGuid();
      row["row_id"] = rowGuid;
      row["link_in_resp"] = linkInResp;
      // The extract type is stored as its integer value.
      row["extract_type"] = (int)extractType;
      table.Rows.Add(row);
      return row;
    }

    #endregion
  }
}
