/*
 * Builds the action part of an EGRN request from a DataSet whose scalar fields are read with
 * GetCellValue(0, 0, column) and whose repeating parts come from tables 3, 5 and 7.
 * GetTRequestDataActionAsync wraps whatever GetRequestDataActionItemAsync returns, and that method
 * picks one of nine builders from the integer in the data_type column. Each builder turns column
 * values into the generated XML classes, translating small integer codes into enum values and
 * throwing a plain Exception for any code it does not map. Delivery details, notes and the
 * notification object are assembled by separate helpers that read the same DataSet.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Allabex.SMEV.Common.WS;
using Allabex.SMEV.Utils.Extensions;
using Allabex.SMEV.DomainModels.Db.Objects;
using Allabex.SMEV.DomainModels.Smev3.Smev.Adapter;
using Allabex.SMEV.DomainModels.Tools;
using Allabex.SMEV.Utils.Extensions.Data;
using Allabex.SMEV.XML.Data.XML.Smev3;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.RequestEGRN_v0_18;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.RosreestrTypesCommons_v0_1;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.TAddress_v0_1;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.TCATTributesType_v0_1;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.TObject_v0_1;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.TStatementCommons_v0_1;
using TCadastralOperationType = Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.TStatementCommons_v0_1.TCadastralOperationType;
using DDataReceiveForm = Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.TStatementCommons_v0_1.DDataReceiveForm;
using TNote = Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.Commons_v0_1.TNote;
using Allabex.Core;

namespace Allabex.SMEV.DomainModels.Smev3.Adapter.Rosreestr.Egrn
{
    public abstract partial class EgrnAdapter<TEgrnStatementXml, TEgrnRequestXml> : EgrnAdapter
        where TEgrnStatementXml : IEgrnStatementXml, new()
        where TEgrnRequestXml : IEgrnRequestXml, new()
    {
        #region DataAction

        /// <summary>
        /// Wraps the chosen action in an EGRNRequestsParams and names the choice RequestEGRNAction
        /// in ItemsElementName, so the serializer knows which element the single item stands for.
        /// </summary>
        private async Task<TRequestDataAction> GetTRequestDataActionAsync(Protocol parentProtocol, Smev3OutData outData, DataSet data, CancellationToken cancellationToken = default)
        {
            var requestData = outData.xml_data.XmlDeserialize<TEgrnStatementXml>();
            // The cast below only succeeds when the object returned for the current data_type is
            // assignable to TRequestEGRNAction; otherwise it throws InvalidCastException.
            return new TRequestDataAction
            {
                RequestEGRN = new EGRNRequestsParams()
                {
                    RequestEGRNAction = (TRequestEGRNAction)await GetRequestDataActionItemAsync(parentProtocol, outData, data, cancellationToken).ConfigureAwait(false),
                },
                ItemsElementName = new[] { ItemsChoiceType2.RequestEGRNAction },
            };
        }

        /// <summary>
        /// Dispatches on data_type, codes 1 to 9, and returns the built action as object so that
        /// every branch can have its own type. All branches except code 5 are awaited; code 5
        /// builds its result synchronously from the DataSet alone.
        /// </summary>
        private async Task<object> GetRequestDataActionItemAsync(Protocol parentProtocol, Smev3OutData outData, DataSet data, CancellationToken cancellationToken = default)
        {
            // The value is converted with To<int>(), so the switch sees an integer, for example 6,
            // which selects the area extract.
            var itemsChoiceType = data.GetCellValue(0, 0, "data_type").To<int>();
            switch (itemsChoiceType)
            {
                case 1:
                    // Extract Data
                    return await GetTExtractDataActionAsync(parentProtocol, outData, data, cancellationToken).ConfigureAwait(false);
                case 2:
                    // Extract Incapacity
                    return await GetTExtractIncapacityActionAsync(parentProtocol, outData, data, cancellationToken).ConfigureAwait(false);
                case 3:
                    // Extract Document
                    return await GetTExtractDocumentActionAsync(parentProtocol, outData, data, cancellationToken).ConfigureAwait(false);
                case 4:
                    // Extract Subject
                    return await GetTExtractSubjectActionAsync(parentProtocol, outData, data, cancellationToken).ConfigureAwait(false);
                case 5:
                    // Extract Cadastral Plan Territory
                    return GetTExtractCadastralPlanTerritoryAction(data);
                case 6:
                    // Extract Area
                    return await GetTExtractAreaActionAsync(parentProtocol, outData, data, cancellationToken).ConfigureAwait(false);
                case 7:
                    // Extract Border
                    return await GetTExtractBorderActionAsync(parentProtocol, outData, data, cancellationToken).ConfigureAwait(false);
                case 8:
                    // Extract About Persons
                    return await GetTAboutPersonsAsync(parentProtocol, outData, data, cancellationToken).ConfigureAwait(false);
                case 9:
                    // Extract KS object
                    return await GetTExtractKSObjectAsync(parentProtocol, outData, data, cancellationToken).ConfigureAwait(false);
                // Any data_type outside 1 to 9, such as 0 or 10, ends the whole request build with
                // an exception, since no builder matches.
                default:
                    throw new Exception();
            }
        }

        #region TExtractSubjectAction

        /// <summary>
        /// Combines the owners from table 5, the optional period type and the notes from table 7,
        /// and always asks for territory data as the required data.
        /// </summary>
        private async Task<TExtractSubjectAction> GetTExtractSubjectActionAsync(Protocol parentProtocol, Smev3OutData outData, DataSet data, CancellationToken cancellationToken = default)
        {
            return new TExtractSubjectAction
            {
                Owner = await GetExtractSubjectOwnerAsync(parentProtocol, outData, data, cancellationToken).ConfigureAwait(false),
                PeriodType = GetExtractSubjectPeriodType(data),
                Note = GetEgrnRequestDetailsNote(data),
                RequiredData = EgrnRequiredData.Items.TERRITORY,
            };
        }

        /// <summary>
        /// Builds one owner entry per row of table 5, in row order; a table with no rows gives an
        /// empty list, not null.
        /// </summary>
        private async Task<List<TEGRNRequestOwnerParams>> GetExtractSubjectOwnerAsync(Protocol parentProtocol, Smev3OutData outData, DataSet data, CancellationToken cancellationToken = default)
        {
            var rows = data.Tables[5].Rows.Cast<DataRow>();
            var result = new List<TEGRNRequestOwnerParams>(rows.Count());
            // Rows are awaited one after another, so the list order matches the table order and an
            // exception in one row stops the remaining rows.
            foreach (var row in rows)
                result.Add(await GetExtractSubjectOwnerAsync(parentProtocol, outData, row, cancellationToken));
            return result;
        }

        /// <summary>
        /// Maps a single owner row column by column. subject_id and right_id go through Guid.Parse,
        /// so a value that is not GUID text throws and fails the entire owner list.
        /// </summary>
        private async Task<TEGRNRequestOwnerParams> GetExtractSubjectOwnerAsync(Protocol parentProtocol, Smev3OutData outData, DataRow row, CancellationToken cancellationToken = default)
        {
            // subject_type is read as a byte and widened to int for GetExtractSubjectType, for
            // example 2 gives TEGRNRequestOrganization.
            return new TEGRNRequestOwnerParams
            {
                SubjectId = Guid.Parse(TypeConvert.ToString(row["subject_id"])),
                SubjectType = GetExtractSubjectType(TypeConvert.To<byte>(row["subject_type"])),
                OrganizationName = TypeConvert.To<string>(row["org_name"]),
                KPP = TypeConvert.To<string>(row["kpp"]),
                OGSRN = TypeConvert.To<string>(row["ogsrn"]),
                INN = TypeConvert.To<string>(row["inn"]),
                Country = TypeConvert.To<string>(row["country"]),
                RFCode = TypeConvert.To<string>(row["RFCode"]),
                Settlement = TypeConvert.To<string>(row["settlement"]),
                Surname = TypeConvert.To<string>(row["surname"]),
                FirstName = TypeConvert.To<string>(row["first_name"]),
                Patronymic = TypeConvert.To<string>(row["patronymic"]),
                RightID = Guid.Parse(TypeConvert.ToString(row["right_id"])),
                SHARE = TypeConvert.To<string>(row["share"]),
            };
        }

        /// <summary>
        /// Translates the subject type code: 1 owner, 2 organization, 3 country, 4 RF subject, 5
        /// city.
        /// </summary>
        private static EGRNRequestOwnerParamsSubjectType GetExtractSubjectType(int i)
        {
            switch (i)
            {
                case 1:
                    return EGRNRequestOwnerParamsSubjectType.TEGRNRequestOwner;
                case 2:
                    return EGRNRequestOwnerParamsSubjectType.TEGRNRequestOrganization;
                case 3:
                    return EGRNRequestOwnerParamsSubjectType.TCountry;
                case 4:
                    return EGRNRequestOwnerParamsSubjectType.TRFSubject;
                case 5:
                    return EGRNRequestOwnerParamsSubjectType.TCity;
                // Codes other than 1 to 5 throw, which aborts the owner row being built.
                default:
                    throw new Exception();
            }
        }

        /// <summary>
        /// Returns a territory choice whose Item is set to true, shared by the border and area
        /// extract builders.
        /// </summary>
        private static TTerritory GetTerritory()
        {
            return new TTerritory
            {
                Item = true,
            };
        }

        /// <summary>
        /// Returns a realty-types choice with Item set to true; used only by the area extract
        /// builder.
        /// </summary>
        private static TRealtyTypes GetRealtyTypes()
        {
            return new TRealtyTypes
            {
                Item = true,
            };
        }

        /// <summary>
        /// Reads the optional subject period code and maps 1 last period, 2 total period from
        /// appointment, 3 ownership period, 4 interval.
        /// </summary>
        private static EgrnRequestEGRN.PeriodType? GetExtractSubjectPeriodType(DataSet data)
        {
            var periodType = data.GetCellValue(0, 0, "extract_subject_period_type").To<int?>();

            // An empty cell converts to null here, and the period type is then left out instead of
            // throwing.
            if (periodType is null)
                return null;

            switch (periodType)
            {
                case 1:
                    return EgrnRequestEGRN.PeriodType.LastPeriod;
                case 2:
                    return EgrnRequestEGRN.PeriodType.TotalPeriodFromAppointment;
                case 3:
                    return EgrnRequestEGRN.PeriodType.OwnershipPeriod;
                case 4:
                    return EgrnRequestEGRN.PeriodType.Interval;
            }

            // Unlike the other code maps, an unknown code such as 7 also yields null rather than
            // an exception.
            return null;
        }
        #endregion TExtractSubjectAction

        #region TExtractKSObjectAction

        /// <summary>
        /// Builds the KS object extract purely from scalar columns: the coordinate system, the area
        /// position, the offset direction and the measured position.
        /// </summary>
        private async Task<TExtractKSObject> GetTExtractKSObjectAsync(Protocol parentProtocol, Smev3OutData outData, DataSet data,
            CancellationToken cancellationToken = default)
        {
            // AreaPosition and PosMPos are read as nullable decimals, so empty cells leave them
            // null while the nested TPosition and TPosOffset objects are still created.
            var cadastralPlanKsObject = new TExtractKSObject
            {
                KSObjectCoordSys = data.GetCellValue(0, 0, "ks_object_coord_sys").To<string>(),
                Position = new TPosition()
                {
                    AreaPosition = data.GetCellValue(0, 0, "area_position").To<decimal?>(),
                    PosOffset = new TPosOffset
                    {
                        OffDirect = data.GetCellValue(0, 0, "off_direct").To<string>(),
                        PosMeas = new TRequestedParcelPosMeas{
                            PosMPos = data.GetCellValue(0, 0, "pos_pos").To<decimal?>()
                        }
                    }
                }
            };
            return cadastralPlanKsObject;
        }

        #endregion TExtractKSObjectAction

        #region TExtractIncapacityAction

        /// <summary>
        /// Builds the incapacity extract around a cadastral block made from cad_block_num,
        /// cad_block_token and orient.
        /// </summary>
        private async Task<TExtractIncapacityAction> GetTExtractIncapacityActionAsync(Protocol parentProtocol, Smev3OutData outData, DataSet data, CancellationToken cancellationToken = default)
        {
            // The block number is produced by CadastralNumberXml_v1_1_2.GetCadastralNumber with
            // the Block type from the cad_block_num column;
            // GetTExtractCadastralPlanTerritoryAction builds the same block the same way, so
            // changes to these columns must be made in both places.
            var cadCommens = new CadastralNumberXml_v1_1_2();
            var cadastralBlock = cadCommens.GetCadastralNumber<TCadastralNumberBlock>(Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.EgrnObject.CadastralNumberType.Block, data, "cad_block_num");
            // ID comes from cad_block_token converted first to a nullable Guid and then to string.
            var cadastralBlockExtract = new TExtractIncapacityAction
            {
                CadastralBlock = new TEGRNRequestCadastralBlock
                {
                    ID = data.GetCellValue(0, 0, "cad_block_token").To<Guid?>().To<string>(),
                    Orient = data.GetCellValue(0, 0, "orient").To<string>(),
                    Number = cadastralBlock
                }
            };
            return cadastralBlockExtract;
        }

        #endregion TExtractIncapacityAction

        #region TExtractDocumentAction

        /// <summary>
        /// Builds the document extract: the title from extract_type, the disposed-part flag from
        /// including_disposed_part, with all data required and ownership requested in every case.
        /// </summary>
        private async Task<TExtractDocumentAction> GetTExtractDocumentActionAsync(Protocol parentProtocol, Smev3OutData outData, DataSet data, CancellationToken cancellationToken = default)
        {
            var cadastralBlockDocument = new TExtractDocumentAction
            {
                InformationTitle = GetInformationTitle(data),
                IncludingDisposedPart = data.GetCellValue(0, 0, "including_disposed_part").To<bool>(),
                RequiredData = new[] { EgrnRequiredData.Items.ALL },
                RequiresOwnership = true
            };
            return cadastralBlockDocument;
        }

        /// <summary>
        /// Converts extract_type to an int and wraps the matching title type in a title whose Item
        /// is true.
        /// </summary>
        private static TExtractDocumentActionInformationTitle GetInformationTitle(DataSet data)
        {
            var i = data.GetCellValue(0, 0, "extract_type").To<int>();
            return new TExtractDocumentActionInformationTitle
            {
                Item = true,
                InformationTitleType = GetInformationTitleType(i),
            };
        }

        /// <summary>
        /// Maps 1 to the public extract and 2 to the standard extract; any other code throws.
        /// </summary>
        private static TExtractDocumentActionInformationTitleType GetInformationTitleType(int i)
        {
            switch (i)
            {
                case 1:
                    return TExtractDocumentActionInformationTitleType.TPublicExtract;
                case 2:
                    return TExtractDocumentActionInformationTitleType.TStandartExtract;
                default:
                    throw new Exception();
            }
        }

        #endregion TExtractDocumentAction

        #region TExtractDataAction

        /// <summary>
        /// Reuses the cadastral block from GetTExtractCadastralPlanTerritoryAction and switches on
        /// every extract flag, so the only input it reads is the block columns.
        /// </summary>
        private async Task<TExtractDataAction> GetTExtractDataActionAsync(Protocol parentProtocol, Smev3OutData outData, DataSet data, CancellationToken cancellationToken = default)
        {
            // TypeExtract is fixed to ExtEGRNCompleteFirst; no column influences it.
            return new TExtractDataAction
            {
                CadastralBlock = GetTExtractCadastralPlanTerritoryAction(data).CadastralBlock,
                ExtractArea = true,
                ExtractAreaDocument = true,
                ExtractBorder = true,
                ExtractBorderDocument = true,
                ExtractCadastralPlanTerritorySheme = true,
                ExtractCadastralPlanTerritoryTextPart = true,
                ExtractTerritorialZone = true,
                LastKPT = true,
                TypeExtract = TExtractDataActionTypeExtract.ExtEGRNCompleteFirst,
            };
        }

        /// <summary>
        /// Static and synchronous because it only reads the block columns; it backs both data_type
        /// 5 directly and data_type 1 through GetTExtractDataActionAsync.
        /// </summary>
        private static TExtractCadastralPlanTerritoryAction GetTExtractCadastralPlanTerritoryAction(DataSet data)
        {
            var cadCommens = new CadastralNumberXml_v1_1_2();
            var cadastralBlock = cadCommens.GetCadastralNumber<TCadastralNumberBlock>(Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.EgrnObject.CadastralNumberType.Block, data, "cad_block_num");
            // Same block layout as the incapacity extract: token, orientation and the parsed block
            // number.
            var cadastralBlockExtract = new TEGRNRequestCadastralBlock
            {
                ID = data.GetCellValue(0, 0, "cad_block_token").To<Guid?>().To<string>(),
                Orient = data.GetCellValue(0, 0, "orient").To<string>(),
                Number = cadastralBlock
            };

            return new TExtractCadastralPlanTerritoryAction
            {
                CadastralBlock = cadastralBlockExtract
            };
        }

        #endregion TExtractDataAction

        #region TExtractBorderAction

        /// <summary>
        /// Builds the border extract from border_cad_number, the shared territory choice and one
        /// city per row of table 3.
        /// </summary>
        private async Task<TExtractBorderAction> GetTExtractBorderActionAsync(Protocol parentProtocol, Smev3OutData outData, DataSet data, CancellationToken cancellationToken = default)
        {
            var addressCitys = await GetBordersAsync(parentProtocol, outData, data, cancellationToken).ConfigureAwait(false);

            return new TExtractBorderAction
            {
                BorderCadastralNumber = data.GetCellValue(0, 0, "border_cad_number").To<string>(),
                Territory = GetTerritory(),
                City = addressCitys,
            };
        }

        /// <summary>
        /// Creates one TAddressCity for each row of table 3, in row order; an empty table gives an
        /// empty list.
        /// </summary>
        private async Task<List<TAddressCity>> GetBordersAsync(Protocol parentProtocol, Smev3OutData outData, DataSet data, CancellationToken cancellationToken = default)
        {
            // Columns code, ins_down, type and city_name are read from each row, with code as int
            // and type as long.
            var boundaries = data.Tables[3].Rows.Cast<DataRow>();
            var result = new List<TAddressCity>(boundaries.Count());
            foreach (var item in boundaries)
            {
                result.Add(new TAddressCity()
                {
                    Code = item["code"].To<int>(),
                    INSDown = item["ins_down"].To<string>(),
                    Type = item["type"].To<long>(),
                    CityName = item["city_name"].To<string>(),
                    Code2 = item["code"].To<int>(),
                    INSDown2 = item["ins_down"].To<string>(),
                    Type2 = item["type"].To<long>(),
                    CityName2 = item["city_name"].To<string>(),
                    Code3 = item["code"].To<int>(),
                    INSDown3 = item["ins_down"].To<string>(),
                    Type3 = item["type"].To<long>(),
                    CityName3 = item["city_name"].To<string>(),
                    Code4 = item["code"].To<int>(),
                    INSDown4 = item["ins_down"].To<string>(),
                    Type4 = item["type"].To<long>(),
                    CityName4 = item["city_name"].To<string>(),
                    Code5 = item["code"].To<int>(),
                    INSDown5 = item["ins_down"].To<string>(),
                    Type5 = item["type"].To<long>(),
                    CityName5 = item["city_name"].To<string>(),
                });
            }
            return result;
        }

        #endregion TExtractBorderAction

        #region TExtractAreaAction

        /// <summary>
        /// The area extract reads nothing from the DataSet; it always carries the territory choice
        /// and the realty-types choice, both set to true.
        /// </summary>
        private async Task<TExtractAreaAction> GetTExtractAreaActionAsync(Protocol parentProtocol, Smev3OutData outData, DataSet data, CancellationToken cancellationToken = default)
        {
            return new TExtractAreaAction
            {
                Territory = GetTerritory(),
                RealtyTypes = GetRealtyTypes(),
            };
        }

        #endregion TExtractAreaAction

        #region TAboutPersons

        /// <summary>
        /// Builds the about-persons request from scalar columns; person_id must be GUID text or
        /// Guid.Parse throws, while both registration dates may be empty and stay null.
        /// </summary>
        private async Task<TAboutPersons> GetTAboutPersonsAsync(Protocol parentProtocol, Smev3OutData outData, DataSet data, CancellationToken cancellationToken = default)
        {
            return new TAboutPersons
            {
                PersonID = Guid.Parse(TypeConvert.To<string>(data.GetCellValue(0, 0, "person_id"))),
                PeriodType = GetAboutPersonPeriodType(data),
                RegistrationDateEndValue = TypeConvert.To<DateTime?>(data.GetCellValue(0, 0, "registration_date_end_value")),
                RegistrationDateStartValue = TypeConvert.To<DateTime?>(data.GetCellValue(0, 0, "registration_date_start_value")),
                PersonFullName = TypeConvert.To<string>(data.GetCellValue(0, 0, "person_full_name")),
            };
        }

        /// <summary>
        /// This code table differs from the subject period map: here 1 means total period from
        /// appointment and 2 means interval, whereas for the subject extract 2 means total period
        /// from appointment. Any other value, including an empty cell converted to 0, throws.
        /// </summary>
        private static EgrnRequestEGRN.PeriodType GetAboutPersonPeriodType(DataSet data)
        {
            switch (data.GetCellValue(0, 0, "about_person_period_type").To<int>())
            {
                case 1:
                    return EgrnRequestEGRN.PeriodType.TotalPeriodFromAppointment;
                case 2:
                    return EgrnRequestEGRN.PeriodType.Interval;
                default:
                    throw new Exception();
            }
        }

        #endregion  TAboutPersons

        #endregion DataAction


        #region RequestAction

        /// <summary>
        /// Creates a notification request carrying only the object cadastral number, read from the
        /// upper-case NOTIFICATION_CAD_NUM column.
        /// </summary>
        private static TRequestEGRNNotification GetTRequestEGRNNotification(DataSet data)
        {
            return new TRequestEGRNNotification
            {
                ObjectCadastralNumber = data.GetCellValue(0, 0, "NOTIFICATION_CAD_NUM").To<string>()
            };
        }

        #endregion RequestAction

        #region Request

        /// <summary>
        /// Turns each row of table 7 into a note with its code and text, keeping row order.
        /// </summary>
        private static List<TNote> GetEgrnRequestDetailsNote(DataSet data)
        {
            // With no rows the method returns null, not an empty list, so callers see no note
            // collection at all.
            if (data.Tables[7].Rows.Count == 0)
                return null;

            return data.Tables[7].Rows.Cast<DataRow>()
                .Select(row => new TNote()
                {
                    Code = row["code"].To<string>(),
                    Text = row["text"].To<string>(),
                })
                .ToList();
        }

        /// <summary>
        /// Fills delivery details from scalar columns: the receive form code plus email, fax, paper
        /// mail address and phone as strings.
        /// </summary>
        private async Task<TEGRNRequestDeliveryDetails> GetEgrnRequestDeliveryDetailsAsync(Protocol parentProtocol, Smev3OutData outData, DataSet data,
            CancellationToken cancellationToken = default)
        {
            return new TEGRNRequestDeliveryDetails
            {
                DataReceiveForm = GetDataReceiveForm(TypeConvert.To<byte>(data.GetCellValue(0, 0, "data_receive_form"))),
                EMail = data.GetCellValue(0, 0, "e_mail").To<string>(),
                Fax = data.GetCellValue(0, 0, "fax").To<string>(),
                PaperMail = data.GetCellValue(0, 0, "paper_mail").To<string>(),
                PersonPhone = data.GetCellValue(0, 0, "person_phone").To<string>()
            };
        }

        /// <summary>
        /// Maps the receive form code: 1 paper, 2 online.
        /// </summary>
        private static DDataReceiveForm GetDataReceiveForm(int i)
        {
            switch (i)
            {
                case 1:
                    return DDataReceiveForm.Paper;
                case 2:
                    return DDataReceiveForm.Online;
            }

            // Every other code, for example 0 from an empty column, ends here with an exception.
            throw new Exception();
        }
        #endregion Request
    }
}
