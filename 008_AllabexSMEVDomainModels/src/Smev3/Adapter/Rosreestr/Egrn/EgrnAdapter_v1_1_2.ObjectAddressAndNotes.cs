/*
 * Builds the object-level parts of a version 1.1.2 EGRN extract from a DataSet: the object's
 * addresses, its list of notes, and the table linking each physical value kind to its XML type.
 * Addresses come from the link_adr column of table index 1 and are resolved through
 * GetEgrnAddressAsync. Notes are built by walking every DObjectNoteType value, reading a named
 * cell through GetCellValue(0, 0, ...) or, for pik, loading requested objects. A typed note is
 * created only when its value is present. The notes are then serialized one by one into
 * XmlElements and wrapped in a single TObjectNotes group. Both entry points return null instead of
 * an empty container when there is nothing to emit.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;
using Allabex.SMEV.DomainModels.Tools;
using Allabex.SMEV.Utils.Extensions;
using Allabex.SMEV.Utils.Extensions.Data;
using static Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.Dictionary.DUsageType_v0_1;
using static Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.TAddress_v0_1;
using static Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.TObject_v0_1;
using Allabex.SMEV.XML.Extensions;
using Allabex.SMEV.XML.Serialization;
using static Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.EgrnObject;
using static Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.Dictionary.DHousingPurpose_v0_1;
using static Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.Dictionary.DObjectPurpose_v0_1;
using static Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.Dictionary.DRoomPurpose_v0_1;

namespace Allabex.SMEV.DomainModels.Smev3.Adapter.Rosreestr.Egrn;

public partial class EgrnAdapter_v1_1_2 : EgrnAdapter
{
    /// <inheritdoc/>
    protected override Dictionary<PhysicalValueType, Type> GetPhysicalValueObjTypeDict()
    {
        // A new dictionary is built on each call, so callers may change it without affecting later
        // calls. Both area kinds share one XML type, and perimeter, diameter, depth and structure
        // perimeter share another.
        var dict = new Dictionary<PhysicalValueType, Type>
        {
            { PhysicalValueType.Square, typeof(XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.TObject_v0_1.TAreaPhysicalValue) },
            { PhysicalValueType.StructureSquare, typeof(XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.TObject_v0_1.TAreaPhysicalValue) },
            { PhysicalValueType.Perimeter, typeof(XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.TObject_v0_1.TLengthPhysicalValue) },
            { PhysicalValueType.StructurePerimeter, typeof(XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.TObject_v0_1.TLengthPhysicalValue) },
            { PhysicalValueType.Height, typeof(XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.TObject_v0_1.TPhysicalValue) },
            { PhysicalValueType.Diameter, typeof(XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.TObject_v0_1.TLengthPhysicalValue) },
            { PhysicalValueType.Depth, typeof(XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.TObject_v0_1.TLengthPhysicalValue) },
            { PhysicalValueType.Cost, typeof(XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.TObject_v0_1.TMoneyPhysicalValue) },
        };
        return dict;
    }

    /// <summary>
    /// Возвращает адреса объекта
    /// </summary>
    /// <param name="parentProtocol">Выписка с объектом, которой принадлежит текущий файл или null</param>
    /// <param name="outData">Файл данных</param>
    /// <param name="data">Таблица из файла данных</param>
    /// <param name="cancellationToken">Токен</param>
    private async Task<List<XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.TAddress_v0_1.TAddress>> GetObjectAddressAsync(Protocol parentProtocol, Smev3OutData outData, DataSet data, CancellationToken cancellationToken)
    {
        // Only the row count of table index 1 is checked. An empty table gives null, not an empty
        // list, so callers must handle null. A DataSet with fewer than two tables makes the
        // indexer throw before this check.
        if (data.Tables[1].Rows.Count == 0)
            return null;

        // Each link_adr is converted to a nullable int, and nulls, zeros and negatives are
        // dropped. For example, the values 12, null, 0 and 12 give [12, 12]. Duplicates are not
        // removed here.
        List<int> addressIdList = data.Tables[1].Rows.Cast<DataRow>().Select(row => row["link_adr"].To<int?>()).Where(i => i.HasValue && i.Value > 0).Select(i => i.Value).ToList();
        // The addresses come back as a dictionary keyed by string, so any merging of repeated ids
        // happens inside GetEgrnAddressAsync.
        Dictionary<string, XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.TAddress_v0_1.TAddress> dict = await GetEgrnAddressAsync<XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.TAddress_v0_1.TAddress>(parentProtocol, outData, addressIdList, cancellationToken).ConfigureAwait(false);

        // The keys are discarded. The list follows the dictionary's enumeration order, not the
        // order of the rows.
        return dict.Select(pair => pair.Value).ToList();
    }

    /// <summary>
    /// Получение примечаний объекта
    /// </summary>
    /// <param name="parentProtocol">Выписка с объектом, которой принадлежит текущий файл или null</param>
    /// <param name="outData">Файл данных</param>
    /// <param name="data">Таблица из файла данных</param>
    /// <param name="cancellationToken">Токен</param>
    private async Task<TObjectNotes> GetObjectNotesAsync(Protocol parentProtocol, Smev3OutData outData, DataSet data, CancellationToken cancellationToken)
    {
        // The chain runs GetObjectNoteListAsync, then serialization of each note, then wrapping
        // here. Each note kind is read from the data exactly once per call.
        List<XmlElement> notes = await GetObjectNoteElementListAsync(parentProtocol, outData, data, cancellationToken).ConfigureAwait(false);
        // When no note kind has a value, null is returned instead of a TObjectNotes with an empty
        // group.
        if (notes.Count == 0) return null;
        
        // All serialized notes go into the Any list of one note group. The list from the previous
        // step is assigned as is, without a copy.
        var objectNotes = new TObjectNotes
        {
            NoteGroup = new TObjectNotesNoteGroup
            {
                Any = notes
            }
        };

        return objectNotes;
    }

    /// <summary>
    /// Возвращает список примечаний к составу объекта
    /// </summary>
    /// <param name="parentProtocol">Выписка с объектом, которой принадлежит текущий файл или null</param>
    /// <param name="outData">Файл данных</param>
    /// <param name="data">Таблица из файла данных</param>
    /// <param name="cancellationToken">Токен</param>
    private async Task<List<XmlElement>> GetObjectNoteElementListAsync(Protocol parentProtocol, Smev3OutData outData, DataSet data, CancellationToken cancellationToken)
    {
        List<TSomeObjectNote> noteList = await GetObjectNoteListAsync(parentProtocol, outData, data, cancellationToken).ConfigureAwait(false);
        // Each typed note is serialized on its own, so notes of different concrete types can sit
        // side by side in one untyped list. The element order matches noteList.
        var elementList = noteList.Select(note => Serializer.SerializeToXmlElement(note)).ToList();
        return elementList;
    }

    /// <summary>
    /// Возвращает список примечаний к составу объекта
    /// </summary>
    /// <param name="parentProtocol">Выписка с объектом, которой принадлежит текущий файл или null</param>
    /// <param name="outData">Файл данных</param>
    /// <param name="data">Таблица из файла данных</param>
    /// <param name="cancellationToken">Токен</param>
    private async Task<List<TSomeObjectNote>> GetObjectNoteListAsync(Protocol parentProtocol, Smev3OutData outData, DataSet data, CancellationToken cancellationToken)
    {
        // The order of the notes follows the order that GetValues returns for DObjectNoteType. Any
        // enum member without a case in the switch below adds nothing.
        var noteTypes = EnumExtension.GetValues<DObjectNoteType>();
        var list = new List<TSomeObjectNote>();
        foreach (DObjectNoteType noteType in noteTypes)
        {
            switch (noteType)
            {
                case DObjectNoteType.object_in_etro:
                    // The flag is read as a nullable bool. Only true creates a note, while false
                    // and null are both skipped. That is why Mark is always set to true.
                    bool? pif = data.GetCellValue(0, 0, "pif").To<bool?>();
                    if (pif is true)
                    {
                        TObjectMarkNote? note = CreateObjectNote<TObjectMarkNote>(noteType);
                        note.Mark = true;
                        list.Add(note);
                    }

                    break;
                // The mortgage and mortgage_owner cases follow the same rule as object_in_etro,
                // each with its own column.
                case DObjectNoteType.mortgage:
                    bool? mortgage = data.GetCellValue(0, 0, "mortgage").To<bool?>();
                    if (mortgage is true)
                    {
                        TObjectMarkNote? note = CreateObjectNote<TObjectMarkNote>(noteType);
                        note.Mark = true;
                        list.Add(note);
                    }

                    break;
                case DObjectNoteType.mortgage_owner:
                    bool? mortgageOwner = data.GetCellValue(0, 0, "mortgage_owner").To<bool?>();
                    if (mortgageOwner is true)
                    {
                        TObjectMarkNote? note = CreateObjectNote<TObjectMarkNote>(noteType);
                        note.Mark = true;
                        list.Add(note);
                    }

                    break;
                case DObjectNoteType.note:
                    string? noteText = data.GetCellValue(0, 0, "note").To<string>();
                    // Whitespace-only text counts as absent, so a cell holding only spaces
                    // produces no note.
                    if (!string.IsNullOrWhiteSpace(noteText))
                    {
                        TObjectTextNote? note = CreateObjectNote<TObjectTextNote>(noteType);
                        note.Note = noteText;
                        list.Add(note);
                    }

                    break;
                case DObjectNoteType.object_purpose:
                    string? objectPurposeCode = data.GetCellValue(0, 0, "object_purpose_code").To<string>();
                    string? usageTypeCode = data.GetCellValue(0, 0, "usage_type_code").To<string>();
                    // One note is created when either code is present. Its PropertyNote is filled
                    // from whichever codes are non-blank.
                    if (!string.IsNullOrWhiteSpace(objectPurposeCode) || !string.IsNullOrWhiteSpace(usageTypeCode))
                    {
                        TObjectUsagePurposeNote? note = CreateObjectNote<TObjectUsagePurposeNote>(noteType);
                        note.PropertyNote = new TProp();
                        if (!string.IsNullOrWhiteSpace(objectPurposeCode))
                        {
                            // The code is matched against the XML enum values of DObjectPurpose,
                            // not against the enum member names.
                            note.PropertyNote.Prop = objectPurposeCode.GetEnumValueByXmlEnumValue<DObjectPurpose?>();
                        }

                        if (!string.IsNullOrWhiteSpace(usageTypeCode))
                        {
                            // This runs after the object purpose branch and writes the same Prop.
                            // When both columns hold codes, the usage type value replaces the
                            // object purpose value, so only the usage type reaches the note.
                            note.PropertyNote.Prop = usageTypeCode.GetEnumValueByXmlEnumValue<DUsageType?>();
                        }

                        list.Add(note);
                    }

                    break;
                case DObjectNoteType.housing_purpose:
                    string? housingPurposeCode = data.GetCellValue(0, 0, "housing_purpose_code").To<string>();
                    if (!string.IsNullOrWhiteSpace(housingPurposeCode))
                    {
                        TObjectHousingPurposeNote? note = CreateObjectNote<TObjectHousingPurposeNote>(noteType);
                        // The housing code is matched by its XML enum value into DHousingPurpose,
                        // in the same way as the room purpose code below.
                        note.HousingPurpose = housingPurposeCode.GetEnumValueByXmlEnumValue<DHousingPurpose?>();
                        list.Add(note);
                    }

                    break;
                case DObjectNoteType.room_purpose:
                    string? roomPurposeCode = data.GetCellValue(0, 0, "room_purpose_code").To<string>();
                    if (!string.IsNullOrWhiteSpace(roomPurposeCode))
                    {
                        TObjectRoomPurposeNote? note = CreateObjectNote<TObjectRoomPurposeNote>(noteType);
                        note.RoomPurpose = roomPurposeCode.GetEnumValueByXmlEnumValue<DRoomPurpose?>();
                        list.Add(note);
                    }

                    break;
                case DObjectNoteType.def_mp:
                    string? defMp = data.GetCellValue(0, 0, "def_mp").To<string>();
                    if (!string.IsNullOrWhiteSpace(defMp))
                    {
                        TObjectDefinitionMPNote? note = CreateObjectNote<TObjectDefinitionMPNote>(noteType);
                        // The def_mp text is copied into DefinitionMp unchanged, after the same
                        // blank check used by the other text notes.
                        note.DefinitionMp = defMp;
                        list.Add(note);
                    }

                    break;
                case DObjectNoteType.inv_num:
                    string? invNum = data.GetCellValue(0, 0, "inv_num").To<string>();
                    if (!string.IsNullOrWhiteSpace(invNum))
                    {
                        TObjectInventoryNumNote? note = CreateObjectNote<TObjectInventoryNumNote>(noteType);
                        note.InventoryNum = invNum;
                        list.Add(note);
                    }

                    break;
                case DObjectNoteType.floor:
                    string? floor = data.GetCellValue(0, 0, "floor").To<string>();
                    if (!string.IsNullOrWhiteSpace(floor))
                    {
                        TObjectFloorNote? note = CreateObjectNote<TObjectFloorNote>(noteType);
                        note.Floor = floor;
                        list.Add(note);
                    }

                    break;
                case DObjectNoteType.pik:
                    // This is the only case that awaits another loader. It passes the DataSet and
                    // the value 3 to GetReqObjectsAsync. A null result and an empty list are both
                    // treated as no pik data.
                    List<TPikObject> pikObjects = await GetReqObjectsAsync<TPikObject>(parentProtocol, outData, data, 3, cancellationToken).ConfigureAwait(false);
                    if (pikObjects != null && pikObjects.Count > 0)
                    {
                        TObjectPikNote? objectPikNote = CreateObjectNote<TObjectPikNote>(noteType);
                        objectPikNote.Pik = pikObjects;
                        list.Add(objectPikNote);
                    }

                    break;
                case DObjectNoteType.old_number:
                    // The old cadastral number is stored as the raw string from the old_cad_num
                    // column, with no format check.
                    string? oldCadNum = data.GetCellValue(0, 0, "old_cad_num").To<string>();
                    if (!string.IsNullOrWhiteSpace(oldCadNum))
                    {
                        TObjectOldCadastralNumberPurposeNote? note = CreateObjectNote<TObjectOldCadastralNumberPurposeNote>(noteType);
                        note.OldCadastralNumber = oldCadNum;
                        list.Add(note);
                    }

                    break;
            }
        }

        // An empty list is returned when no column has a value. GetObjectNotesAsync then turns
        // that case into null.
        return list;
    }

    /// <summary>
    /// Asks GetObjectNoteType for the concrete runtime type of the note kind, builds it through
    /// CreateInstance and casts it to T. If the mapped type is not T or a subclass of T, the cast
    /// throws InvalidCastException. NoteType is set here, so every note carries the enum kind it
    /// was created for.
    /// </summary>
    private static T CreateObjectNote<T>(DObjectNoteType objectNoteType) where T : TSomeObjectNote
    {
        Type? type = GetObjectNoteType(objectNoteType);
        var obj = (T)CreateInstance(type);
        obj.NoteType = objectNoteType;

        return obj;
    }
}
