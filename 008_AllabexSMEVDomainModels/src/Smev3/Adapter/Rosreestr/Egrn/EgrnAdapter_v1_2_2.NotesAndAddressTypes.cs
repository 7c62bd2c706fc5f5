/*
 * Builds the optional object notes for an EGRN request from values at cell (0, 0) of a DataSet,
 * turns them into XML elements, and supplies this version's address types and address schema.
 * GetObjectNoteListAsync walks the values returned by EnumExtension.GetValues for DObjectNoteType
 * and reads the column tied to each note type. It adds a note only when that value is present.
 * CreateObjectNote builds the note class that GetObjectNoteType maps to the type and stamps the
 * type code on it. GetObjectNoteElementListAsync serializes the finished list. The address
 * overrides map address kinds to the v1.2.2 classes and pass an incoming address on as
 * TAddressCityBase.
 */
using Allabex.SMEV.DomainModels.Tools;
using Allabex.SMEV.Utils.Extensions;
using Allabex.SMEV.Utils.Extensions.Data;
using static Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.EgrnAddress;
using static Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_2_2.Dictionary.DHousingPurpose_v026;
using static Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_2_2.Dictionary.DObjectPurpose_v026;
using static Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_2_2.Dictionary.DRoomPurpose_v026;
using static Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_2_2.Dictionary.DUsageType_v026;
using static Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_2_2.TObject_v026;
using static Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_2_2.TSubject_v026;
using Allabex.SMEV.XML.Extensions;
using Allabex.SMEV.XML.Serialization;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;
using System.Xml.Serialization;
using static Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_2_2.TAddress_v026;

namespace Allabex.SMEV.DomainModels.Smev3.Adapter.Rosreestr.Egrn
{
    public partial class EgrnAdapter_v1_2_2 : EgrnAdapter
    {
        /// <summary>
        /// Each note is serialized on its own with Serializer.SerializeToXmlElement, so the
        /// elements keep the order of the notes, and an empty note list gives an empty element
        /// list.
        /// </summary>
        private async Task<List<XmlElement>> GetObjectNoteElementListAsync(Protocol parentProtocol, Smev3OutData outData, DataSet data, CancellationToken cancellationToken)
        {
            var noteList = await GetObjectNoteListAsync(parentProtocol, outData, data, cancellationToken).ConfigureAwait(false);
            var elementList = noteList.Select(x => Serializer.SerializeToXmlElement(x)).ToList();
            return elementList;
        }

        /// <summary>
        /// Notes come out in the order the enum values are enumerated. An enum value with no case
        /// here adds nothing, and a note type whose source value is missing is skipped rather than
        /// written empty.
        /// </summary>
        private async Task<List<TSomeObjectNote>> GetObjectNoteListAsync(Protocol parentProtocol, Smev3OutData outData, DataSet data, CancellationToken cancellationToken)
        {
            var noteTypes = EnumExtension.GetValues<DObjectNoteType>();
            var objectNoteList = new List<TSomeObjectNote>();
            foreach (var noteType in noteTypes)
            {
                switch (noteType)
                {
                    case DObjectNoteType._1:
                        // The flag is read as bool?, so a missing or null cell and a false value
                        // both skip the note. Only true adds a mark note, and its Mark is then
                        // always true.
                        var mark = data.GetCellValue(0, 0, "pif").To<bool?>();
                        if (mark.HasValue && mark.Value)
                        {
                            var note = CreateObjectNote<TObjectMarkNote>(noteType);
                            note.Mark = true;
                            objectNoteList.Add(note);
                        }
                        break;
                    case DObjectNoteType._2:
                        // mark is declared in the _1 section. All sections of a switch share one
                        // scope, so it is reused here and assigned before it is read.
                        mark = data.GetCellValue(0, 0, "mortgage").To<bool?>();
                        if (mark.HasValue && mark.Value)
                        {
                            var note = CreateObjectNote<TObjectMarkNote>(noteType);
                            note.Mark = true;
                            objectNoteList.Add(note);
                        }
                        break;
                    case DObjectNoteType._3:
                        mark = data.GetCellValue(0, 0, "mortgage_owner").To<bool?>();
                        if (mark.HasValue && mark.Value)
                        {
                            var note = CreateObjectNote<TObjectMarkNote>(noteType);
                            note.Mark = true;
                            objectNoteList.Add(note);
                        }
                        break;
                    case DObjectNoteType._4:
                        // Empty or whitespace-only text counts as absent, so it never produces an
                        // empty text note.
                        var noteText = data.GetCellValue(0, 0, "note").To<string>();
                        if (!string.IsNullOrWhiteSpace(noteText))
                        {
                            var note = CreateObjectNote<TObjectTextNote>(noteType);
                            note.Note = noteText;
                            objectNoteList.Add(note);
                        }
                        break;
                    case DObjectNoteType._5:
                        string objectPurposeCode = data.GetCellValue(0, 0, "object_purpose_code").To<string>();
                        string usageTypeCode = data.GetCellValue(0, 0, "usage_type_code").To<string>();
                        // One note is created if either code is present, and the missing one stays
                        // unset on TProp. For example, object_purpose_code "x" with an empty
                        // usage_type_code gives a PropertyNote with only ObjectPurpose filled.
                        if (!string.IsNullOrWhiteSpace(objectPurposeCode) || !string.IsNullOrWhiteSpace(usageTypeCode))
                        {
                            var note = CreateObjectNote<TObjectUsagePurposeNote>(noteType);
                            note.PropertyNote = new TProp();
                            if (!string.IsNullOrWhiteSpace(objectPurposeCode))
                                note.PropertyNote.ObjectPurpose = objectPurposeCode.GetEnumValueByXmlEnumValue<DObjectPurpose?>();
                            if (!string.IsNullOrWhiteSpace(usageTypeCode))
                                note.PropertyNote.UsageType = usageTypeCode.GetEnumValueByXmlEnumValue<DUsageType?>();
                            objectNoteList.Add(note);
                        }
                        break;
                    case DObjectNoteType._6:
                        string housingPurposeCode = data.GetCellValue(0, 0, "housing_purpose_code").To<string>();
                        if (!string.IsNullOrWhiteSpace(housingPurposeCode))
                        {
                            var note = CreateObjectNote<TObjectHousingPurposeNote>(noteType);
                            // The housing purpose code is matched through the XML enum value of
                            // DHousingPurpose, the same way as the purpose and usage codes above.
                            note.HousingPurpose = housingPurposeCode.GetEnumValueByXmlEnumValue<DHousingPurpose?>();
                            objectNoteList.Add(note);
                        }
                        break;
                    case DObjectNoteType._7:
                        string roomPurposeCode = data.GetCellValue(0, 0, "room_purpose_code").To<string>();
                        if (!string.IsNullOrWhiteSpace(roomPurposeCode))
                        {
                            var note = CreateObjectNote<TObjectRoomPurposeNote>(noteType);
                            // The room purpose code is matched the same way, through the XML enum
                            // value of DRoomPurpose.
                            note.RoomPurpose = roomPurposeCode.GetEnumValueByXmlEnumValue<DRoomPurpose?>();
                            objectNoteList.Add(note);
                        }
                        break;
                    case DObjectNoteType._8:
                        string defMp = data.GetCellValue(0, 0, "def_mp").To<string>();
                        if (!string.IsNullOrWhiteSpace(defMp))
                        {
                            var note = CreateObjectNote<TObjectDefinitionMPNote>(noteType);
                            note.DefinitionMp = defMp;
                            objectNoteList.Add(note);
                        }
                        break;
                    case DObjectNoteType._9:
                        string invNum = data.GetCellValue(0, 0, "inv_num").To<string>();
                        if (!string.IsNullOrWhiteSpace(invNum))
                        {
                            var note = CreateObjectNote<TObjectInventoryNumNote>(noteType);
                            note.InventoryNum = invNum;
                            objectNoteList.Add(note);
                        }
                        break;
                    case DObjectNoteType._10:
                        string floor = data.GetCellValue(0, 0, "floor").To<string>();
                        if (!string.IsNullOrWhiteSpace(floor))
                        {
                            var note = CreateObjectNote<TObjectFloorNote>(noteType);
                            note.Floor = floor;
                            objectNoteList.Add(note);
                        }
                        break;
                    case DObjectNoteType._11:
                        // This is the only note whose data does not come from a single cell. The
                        // Pik objects are loaded through GetReqObjectsAsync, and a null or empty
                        // result adds no note.
                        var pikObjects = await GetReqObjectsAsync<TPikObject>(parentProtocol, outData, data, 3, cancellationToken).ConfigureAwait(false);
                        if (pikObjects != null && pikObjects.Count > 0)
                        {
                            var objectPikNote = CreateObjectNote<TObjectPikNote>(noteType);
                            objectPikNote.Pik = pikObjects;
                            objectNoteList.Add(objectPikNote);
                        }
                        break;
                    case DObjectNoteType._12:
                        string oldCadNum = data.GetCellValue(0, 0, "old_cad_num").To<string>();
                        if (!string.IsNullOrWhiteSpace(oldCadNum))
                        {
                            var note = CreateObjectNote<TObjectOldCadastralNumberPurposeNote>(noteType);
                            note.OldCadastralNumber = oldCadNum;
                            objectNoteList.Add(note);
                        }
                        break;
                }
            }
            return objectNoteList;
        }

        /// <summary>
        /// The generic T must be a class that the note type's mapped Type can be cast to. Asking
        /// for TObjectTextNote with DObjectNoteType._1, for instance, makes the cast fail.
        /// </summary>
        private static T CreateObjectNote<T>(DObjectNoteType objectNoteType)
            where T : TSomeObjectNote
        {
            var type = GetObjectNoteType(objectNoteType);
            var instance = (T)CreateInstance(type);
            // NoteType is set here, so callers fill in only the payload fields. Three different
            // note types share the mark class and are told apart only by this value.
            instance.NoteType = objectNoteType;
            return instance;
        }

        private static Type GetObjectNoteType(DObjectNoteType objectNoteType)
        {
            // The map is rebuilt on every call. _1, _2 and _3 all map to TObjectMarkNote, and each
            // other type has its own class.
            var typesDict = new Dictionary<DObjectNoteType, Type>
            {
                { DObjectNoteType._1, typeof(TObjectMarkNote) },
                { DObjectNoteType._2, typeof(TObjectMarkNote) },
                { DObjectNoteType._3, typeof(TObjectMarkNote) },
                { DObjectNoteType._4, typeof(TObjectTextNote) },
                { DObjectNoteType._5, typeof(TObjectUsagePurposeNote) },
                { DObjectNoteType._6, typeof(TObjectHousingPurposeNote) },
                { DObjectNoteType._7, typeof(TObjectRoomPurposeNote) },
                { DObjectNoteType._8, typeof(TObjectDefinitionMPNote) },
                { DObjectNoteType._9, typeof(TObjectInventoryNumNote) },
                { DObjectNoteType._10, typeof(TObjectFloorNote) },
                { DObjectNoteType._11, typeof(TObjectPikNote) },
                { DObjectNoteType._12, typeof(TObjectOldCadastralNumberPurposeNote) }
            };
            if (typesDict.TryGetValue(objectNoteType, out var type))
                return type;
            // A note type missing from the map throws instead of returning null, so
            // CreateObjectNote never passes a null type on.
            throw GetUnknownObjectNoteTypeException(objectNoteType);
        }

        private static Exception GetUnknownObjectNoteTypeException(DObjectNoteType type)
            => new Exception($"Неизвестный тип дополнительных сведений {type}.");

        /// <summary>
        /// Points the base adapter at the address schema of the v1.2.2 TAddress_v026 definitions.
        /// </summary>
        protected override string ADDRESS_XSD => Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_2_2.TAddress_v026.XSD;

        /// <summary>
        /// Gives the base class the v1.2.2 class for each address kind. A new dictionary is
        /// returned on every call, so changing it does not affect later calls.
        /// </summary>
        protected override Dictionary<XmlAddressType, Type> GetAddressTypesDict()
            => new Dictionary<XmlAddressType, Type>
            {
                { XmlAddressType.AddressCity, typeof(TAddressCity) },
                { XmlAddressType.Address, typeof(TAddress) },
                { XmlAddressType.AddressCityBorder, typeof(TAddressCityBorder) },
                { XmlAddressType.AddressLocality, typeof(TAddressLocality) },
                { XmlAddressType.AddressRegion, typeof(TAddressRegion) },
                { XmlAddressType.PersonAddress, typeof(TPersonAddress) }
            };

        /// <summary>
        /// The cast throws InvalidCastException when the address is not a TAddressCityBase. The
        /// call below then goes to the FillEgrnAddress overload that takes TAddressCityBase.
        /// </summary>
        protected override void FillEgrnAddress(DataSet data, IAddress address, IEnumerable<AdrComponent> adrComponents)
        {
            var v1_2_2_Address = (TAddressCityBase)address;
            FillEgrnAddress(data, v1_2_2_Address, adrComponents);
        }
    }
}
