/*
 * Collects the object's EGRN notes from the first row of the first table by walking the values of
 * DObjectNoteType. Each value that has data becomes a typed note. The flag columns pif, mortgage
 * and mortgage_owner produce mark notes only when true. Text and code columns produce notes only
 * when non-blank, and codes are converted to dictionary enums through their XML enum values. The
 * PIK note comes from an async lookup of request objects. Note types with no data, and any enum
 * value without a case, contribute nothing, so the list can be empty; otherwise notes appear in
 * the order GetValues yields the types.
 */
using System.Collections.Generic;
using System.Data;
using System.Threading;
using System.Threading.Tasks;
using Allabex.SMEV.DomainModels.Tools;
using Allabex.SMEV.Utils.Extensions;
using Allabex.SMEV.Utils.Extensions.Data;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.Dictionary.DHousingPurpose_v0_1;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.Dictionary.DObjectPurpose_v0_1;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.Dictionary.DRoomPurpose_v0_1;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.Dictionary.DUsageType_v0_1;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.TObject_v0_1;
using Allabex.SMEV.XML.Extensions;

namespace Allabex.SMEV.DomainModels.Smev3.Adapter.Rosreestr.Egrn
{
    public partial class EgrnAdapter<TEgrnStatementXml, TEgrnRequestXml>
    {
        /// <summary>
        /// Метод возвращает значения типа отметки/характеристики объекта с его значениями при наличии из набора данных
        /// </summary>
        /// <param name="parentProtocol">Родительский протокол</param>
        /// <param name="outData">Выходные данные СМЭВ3</param>
        /// <param name="data">Набор данных</param>
        /// <param name="cancellationToken">Токен отмены операции</param>
        /// <returns>Набор типов отметок и характеристик объекта с их значениями</returns>
        private async Task<List<TSomeObjectNote>> GetObjectNoteListAsync(Protocol parentProtocol, Smev3OutData outData,
            DataSet data, CancellationToken cancellationToken = default)
        {
            // Driving the loop from the enum rather than from the columns gives each note type
            // exactly one pass through the switch.
            var noteTypes = EnumExtension.GetValues<DObjectNoteType>();
            var objectNotes = new List<TSomeObjectNote>();
            foreach (var noteType in noteTypes)
            {
                // An enum value with no matching case falls through the switch and adds nothing.
                switch (noteType)
                {
                    case DObjectNoteType.iskl_egrn:
                        {
                            // A null or false pif leaves out the exclusion mark entirely instead
                            // of emitting a false mark. The two mortgage flags below follow the
                            // same rule.
                            var pifValue = data.GetCellValue(0, 0, "pif").To<bool?>();
                            if (pifValue.HasValue && pifValue.Value)
                            {
                                // CreateObjectNote receives the loop's note type, so each note
                                // carries the type that selected its case.
                                var objectNote = CreateObjectNote<TObjectMarkNote>(noteType);
                                objectNote.Mark = true;
                                objectNotes.Add(objectNote);
                            }
                            break;
                        }
                    case DObjectNoteType.zalog_egrn:
                        {
                            var mortgageValue = data.GetCellValue(0, 0, "mortgage").To<bool?>();
                            if (mortgageValue.HasValue && mortgageValue.Value)
                            {
                                var objectNote = CreateObjectNote<TObjectMarkNote>(noteType);
                                objectNote.Mark = true;
                                objectNotes.Add(objectNote);
                            }
                            break;
                        }
                    case DObjectNoteType.owner_egrn:
                        {
                            var mortgageOwnerValue = data.GetCellValue(0, 0, "mortgage_owner").To<bool?>();
                            if (mortgageOwnerValue.HasValue && mortgageOwnerValue.Value)
                            {
                                var objectNote = CreateObjectNote<TObjectMarkNote>(noteType);
                                objectNote.Mark = true;
                                objectNotes.Add(objectNote);
                            }
                            break;
                        }
                    case DObjectNoteType.zapis_egrn:
                        {
                            // This reads a column with the same name, note, that GetAddressAsync
                            // places on the address.
                            var noteValue = data.GetCellValue(0, 0, "note").To<string>();
                            if (!string.IsNullOrWhiteSpace(noteValue))
                            {
                                var objectNote = CreateObjectNote<TObjectTextNote>(noteType);
                                objectNote.Note = noteValue;
                                objectNotes.Add(objectNote);
                            }
                            break;
                        }
                    case DObjectNoteType.efrsb_xar_obj:
                        {
                            var objectPurposeCode = data.GetCellValue(0, 0, "object_purpose_code").To<string>();
                            var usageTypeCode = data.GetCellValue(0, 0, "usage_type_code").To<string>();

                            // The note is skipped only when both codes are blank. Here, continue
                            // moves on to the next note type, just as break would.
                            if (string.IsNullOrWhiteSpace(objectPurposeCode) && string.IsNullOrWhiteSpace(usageTypeCode))
                                continue;

                            var objectNote = CreateObjectNote<TObjectUsagePurposeNote>(noteType);
                            // Both codes are written to the same Prop. When both are present, the
                            // usage type is assigned last and replaces the object purpose.
                            objectNote.PropertyNote = new TProp();
                            if (!string.IsNullOrWhiteSpace(objectPurposeCode))
                            {
                                objectNote.PropertyNote.Prop =
                                    objectPurposeCode.GetEnumValueByXmlEnumValue<DObjectPurpose?>();
                            }

                            if (!string.IsNullOrWhiteSpace(usageTypeCode))
                            {
                                objectNote.PropertyNote.Prop =
                                    usageTypeCode.GetEnumValueByXmlEnumValue<DUsageType?>();
                            }

                            objectNotes.Add(objectNote);
                            break;
                        }
                    case DObjectNoteType.jilploshad_kod:
                        {
                            // Only blankness is checked. The note is added with whatever the XML
                            // enum conversion returns, since the target is a nullable dictionary
                            // enum; the room purpose case below works the same way.
                            var housingPurposeCode = data.GetCellValue(0, 0, "housing_purpose_code").To<string>();
                            if (string.IsNullOrWhiteSpace(housingPurposeCode))
                                continue;
                            var objectNote = CreateObjectNote<TObjectHousingPurposeNote>(noteType);
                            objectNote.HousingPurpose = housingPurposeCode.GetEnumValueByXmlEnumValue<DHousingPurpose?>();
                            objectNotes.Add(objectNote);
                            break;
                        }
                    case DObjectNoteType.pommesh_kod:
                        {
                            var roomPurposeCode = data.GetCellValue(0, 0, "room_purpose_code").To<string>();
                            if (string.IsNullOrWhiteSpace(roomPurposeCode))
                                continue;
                            var objectNote = CreateObjectNote<TObjectRoomPurposeNote>(noteType);
                            objectNote.RoomPurpose = roomPurposeCode.GetEnumValueByXmlEnumValue<DRoomPurpose?>();
                            objectNotes.Add(objectNote);
                            break;
                        }
                    case DObjectNoteType.mnogo_obj_adr:
                        {
                            // The multi-object definition, inventory number, floor and old
                            // cadastral number are copied through as raw strings, each only when
                            // non-blank.
                            var definitionMp = data.GetCellValue(0, 0, "def_mp").To<string>();
                            if (string.IsNullOrWhiteSpace(definitionMp))
                                continue;
                            var objectNote = CreateObjectNote<TObjectDefinitionMPNote>(noteType);
                            objectNote.DefinitionMp = definitionMp;
                            objectNotes.Add(objectNote);
                            break;
                        }
                    case DObjectNoteType.inv_num_tehuchet:
                        {
                            var invNum = data.GetCellValue(0, 0, "inv_num").To<string>();
                            if (string.IsNullOrWhiteSpace(invNum))
                                continue;
                            var objectNote = CreateObjectNote<TObjectInventoryNumNote>(noteType);
                            objectNote.InventoryNum = invNum;
                            objectNotes.Add(objectNote);
                            break;
                        }
                    case DObjectNoteType.etag:
                        {
                            var floor = data.GetCellValue(0, 0, "floor").To<string>();
                            if (string.IsNullOrWhiteSpace(floor))
                                continue;
                            var objectNote = CreateObjectNote<TObjectFloorNote>(noteType);
                            objectNote.Floor = floor;
                            objectNotes.Add(objectNote);
                            break;
                        }
                    case DObjectNoteType.pik_obj:
                        {
                            // The PIK list comes from a separate async lookup. A null or empty
                            // result adds no note.
                            var pikList =
                                await GetReqObjectsAsync<TPikObject>(parentProtocol, outData, data, 3,
                                    cancellationToken).ConfigureAwait(false);
                            if (pikList == null || pikList.Count == 0)
                                continue;
                            var objectNote = CreateObjectNote<TObjectPikNote>(noteType);
                            objectNote.Pik = pikList;
                            objectNotes.Add(objectNote);
                            break;
                        }
                    case DObjectNoteType.starkadnomer:
                        {
                            var oldCadastralNumber = data.GetCellValue(0, 0, "old_cad_num").To<string>();
                            if (string.IsNullOrWhiteSpace(oldCadastralNumber))
                                continue;
                            var objectNote = CreateObjectNote<TObjectOldCadastralNumberPurposeNote>(noteType);
                            objectNote.OldCadastralNumber = oldCadastralNumber;
                            objectNotes.Add(objectNote);
                            break;
                        }
                }
            }

            // The list may be empty but is never null.
            return objectNotes;
        }
    }
}
