/*
 * Builds the delivery and request-detail sections of an EGRN request from a DataSet. Scalar
 * settings come from the first row of table 0, and owner rows come from table 6.
 * GetEgrnRequestDetailsAsync chooses one of four request kinds by "req_type", and for data
 * requests GetRequestDataActionItemAsync chooses one of nine actions by "data_type", handing each
 * to its own builder. Small switch helpers map integer codes from the data onto schema enums and
 * throw UnexpectedValueException for codes they do not know. The subject-extract builder logs
 * problems in a child Protocol and returns null instead of a partly filled action.
 */
using System.Data;
using System.Linq;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Allabex.SMEV.DomainModels.Tools;
using Allabex.SMEV.Utils;
using Allabex.SMEV.Utils.Exceptions;
using Allabex.SMEV.Utils.Extensions;
using Allabex.SMEV.Utils.Extensions.Data;
using Allabex.SMEV.XML.Extensions;
using static Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.Commons_v0_1;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.DAccessDataType_v0_1;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.DclMessageType_v1_0;
using static Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.Dictionary.DRequestDocument_v0_1;
using static Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.RequestEGRN_v0_18;
using static Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.TAddress_v0_1;
using static Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.TDocument_v0_1;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.TEGRNRequestAccessCopyAndTransportFiles_v0_1;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.TPerson_v0_1;
using static Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.TStatementCommons_v0_1;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.TStatementRequestAccess_v0_1;

namespace Allabex.SMEV.DomainModels.Smev3.Adapter.Rosreestr.Egrn
{
    public partial class EgrnAdapter_v1_1_2 : EgrnAdapter
    {
        /// <summary>
        /// Reads every delivery setting from row 0 of table 0. The email and postal-address checks
        /// run in that order and write the same two properties, so when both are present the
        /// address wins. For example, email "a@b" together with link_post_address 5 ends as
        /// RegistryAddress, holding the address loaded for id 5. When neither is present, only the
        /// result type code and possibly the receive form are set.
        /// </summary>
        private async Task<TEGRNRequestDeliveryDetails> GetEgrnRequestDeliveryDetailsAsync(Protocol parentProtocol, Smev3OutData outData, DataSet data, CancellationToken cancellationToken)
        {
            TEGRNRequestResultDeliveryMethod resultDeliveryMethod = new TEGRNRequestResultDeliveryMethod
            {
                RecieveResultTypeCode = data.GetCellValue(0, 0, "recieve_result_type_code").To<string>()
            };

            var email = data.GetCellValue(0, 0, "email").To<string>();
            if (!string.IsNullOrWhiteSpace(email))
            {
                resultDeliveryMethod.DeliveryMethodType = BasicResultDeliveryMethodType.RegistryEmailAddress;
                resultDeliveryMethod.DeliveryMethod = email;
            }

            // The "is { }" pattern matches only a non-null value, so a null link skips the address
            // lookup and keeps any email choice made above.
            if (data.GetCellValue(0, 0, "link_post_address").To<int?>() is { } linkPostAddress)
            {
                var address = await GetEgrnAddressAsync<TAddress>(parentProtocol, outData, linkPostAddress, cancellationToken).ConfigureAwait(false);

                resultDeliveryMethod.DeliveryMethodType = BasicResultDeliveryMethodType.RegistryAddress;
                resultDeliveryMethod.DeliveryMethod = address;
            }

            // The receive form is set only when the cell holds a value; 1 or 2 is mapped by
            // GetDataReceiveForm and any other number throws.
            if (data.GetCellValue(0, 0, "data_receive_form").To<int?>() is { } dataReceiveForm)
            {
                resultDeliveryMethod.DataReceiveForm = GetDataReceiveForm(dataReceiveForm);
            }

            var details = new TEGRNRequestDeliveryDetails
            {
                ResultDeliveryMethod = resultDeliveryMethod
            };

            // The request delivery method block is attached only when this flag reads true;
            // otherwise details carries just the result delivery method.
            var enabledRequestDeliveryMethod = data.GetCellValue(0, 0, "enabled_request_delivery_method").To<bool>();
            if (enabledRequestDeliveryMethod)
            {
                TEGRNRequestDeliveryMethod requestDeliveryMethod = new TEGRNRequestDeliveryMethod
                {
                    RegRightAuthority = data.GetCellValue(0, 0, "reg_right_authority").To<string>(),
                    Code = data.GetCellValue(0, 0, "code").To<string>(),
                    SpecialistNote = data.GetCellValue(0, 0, "specialist_note").To<string>()
                };

                var receivingMethodCode = data.GetCellValue(0, 0, "receiving_method_code").To<string>();
                // A blank or whitespace code is not assigned, so the property keeps the value the
                // constructor gave it.
                if (!string.IsNullOrWhiteSpace(receivingMethodCode))
                {
                    requestDeliveryMethod.ReceivingMethodCode = receivingMethodCode;
                }

                details.RequestDeliveryMethod = requestDeliveryMethod;
            }

            return details;
        }

        /// <summary>
        /// Maps the stored form code: 1 gives Paper and 2 gives Electronical. Any other value,
        /// including 0, throws UnexpectedValueException carrying the bad number.
        /// </summary>
        private static DDataReceiveForm GetDataReceiveForm(int i)
        {
            return i switch
            {
                1 => DDataReceiveForm.Paper,
                2 => DDataReceiveForm.Electronical,
                _ => throw new UnexpectedValueException(i)
            };
        }

        /// <summary>
        /// Pairs the item chosen by req_type with the note read from the same DataSet. The item is
        /// awaited first, so an unknown req_type throws before the note is read.
        /// </summary>
        private async Task<TEGRNRequestDetails> GetEgrnRequestDetailsAsync(Protocol parentProtocol, Smev3OutData outData, DataSet data, CancellationToken cancellationToken)
        {
            var requestDetailsItem = await GetEgrnRequestDetailsItemAsync(parentProtocol, outData, data, cancellationToken).ConfigureAwait(false);
            var egrnRequestDetailsNote = GetEgrnRequestDetailsNote<TNote>(data);

            var details = new TEGRNRequestDetails
            {
                Item = requestDetailsItem,
                Note = egrnRequestDetailsNote
            };

            return details;
        }

        /// <summary>
        /// The result is typed object because the details item can hold one of several unrelated
        /// schema types. Types 1 to 3 are built asynchronously, while type 4 (notification) is
        /// built synchronously from the data alone. Any other req_type throws
        /// UnexpectedValueException.
        /// </summary>
        private async Task<object> GetEgrnRequestDetailsItemAsync(Protocol parentProtocol, Smev3OutData outData, DataSet data, CancellationToken cancellationToken)
        {
            var reqType = data.GetCellValue(0, 0, "req_type").To<int>();

            return reqType switch
            {
                1 => await GetTEGRNRequestCopyActionAsync(parentProtocol, outData, data, cancellationToken).ConfigureAwait(false),
                2 => await GetTRequestDataActionAsync(parentProtocol, outData, data, cancellationToken).ConfigureAwait(false),
                3 => await GetTRequestEGRNAccessActAsync(parentProtocol, outData, data, cancellationToken).ConfigureAwait(false),
                4 => GetTRequestEGRNNotification<TRequestEGRNNotification>(data),
                _ => throw new UnexpectedValueException(reqType)
            };
        }

        /// <summary>
        /// Builds a copy request from the copy number and its number type, both read from row 0,
        /// plus the request documents loaded for the same data. An unknown copy_num_type throws
        /// before any documents are loaded.
        /// </summary>
        private async Task<TEGRNRequestCopyAction> GetTEGRNRequestCopyActionAsync(Protocol parentProtocol, Smev3OutData outData, DataSet data, CancellationToken cancellationToken)
        {
            var copyNumType = data.GetCellValue(0, 0, "copy_num_type").To<int>();

            var actionObject = new TCopyActionObject
            {
                Number = data.GetCellValue(0, 0, "copy_num").To<string>(),
                NumberType = GetCopyActionObjectNumType(copyNumType)
            };

            var documents = await GetRequestDocumentsAsync<TRequestDocument, DRequestDocument>(parentProtocol, outData, data, 1, cancellationToken).ConfigureAwait(false);

            var action = new TEGRNRequestCopyAction
            {
                Document = documents,
                Object = actionObject
            };

            return action;
        }

        /// <summary>
        /// Maps 1 to EGRP and 2 to ReceptionAuthority; any other value throws.
        /// </summary>
        private static CopyActionObjectNumType GetCopyActionObjectNumType(int i)
        {
            return i switch
            {
                1 => CopyActionObjectNumType.EGRP,
                2 => CopyActionObjectNumType.ReceptionAuthority,
                _ => throw new UnexpectedValueException(i)
            };
        }

        /// <summary>
        /// Wraps the single RequiredData built from the data into the act's Any list, so the list
        /// always holds exactly one entry.
        /// </summary>
        private async Task<TRequestEGRNAccessAct> GetTRequestEGRNAccessActAsync(Protocol parentProtocol, Smev3OutData outData, DataSet data, CancellationToken cancellationToken)
        {
            var requiredData = await GetRequiredDataAsync(parentProtocol, outData, data, cancellationToken).ConfigureAwait(false);

            var act = new TRequestEGRNAccessAct
            {
                Any = new List<RequiredData>
                {
                    requiredData
                }
            };

            return act;
        }

        /// <summary>
        /// The data type code decides which concrete class is created, and the subject type code
        /// and link id decide whose parameters fill SubjectData. Both subject cells are read as
        /// non-nullable ints, and the subject type is validated by GetAccessDataSubjectType before
        /// the owner lookup is awaited.
        /// </summary>
        private async Task<RequiredData> GetRequiredDataAsync(Protocol parentProtocol, Smev3OutData outData, DataSet data, CancellationToken cancellationToken)
        {
            var dataTypeCode = data.GetCellValue(0, 0, "req_access_data_type_code").To<string>();

            var requiredData = CreateRequiredData(dataTypeCode);

            requiredData.LimitedAccess = data.GetCellValue(0, 0, "limited_access").To<bool?>();

            var accessDataSubjectType = data.GetCellValue(0, 0, "access_data_subject_type").To<int>();
            var linkAccessDataSubject = data.GetCellValue(0, 0, "link_access_data_subject").To<int>();

            var subjectType = GetAccessDataSubjectType(accessDataSubjectType);

            requiredData.SubjectData = await GetEGRNRequestOwnerParamsAsync(parentProtocol, outData, subjectType, linkAccessDataSubject, cancellationToken).ConfigureAwait(false);

            return requiredData;
        }

        /// <summary>
        /// Maps 1 to 5, in order, to owner, organization, country, RF subject and city. Values
        /// outside 1 to 5 throw UnexpectedValueException.
        /// </summary>
        private static EGRNRequestOwnerParamsSubjectType GetAccessDataSubjectType(int i)
        {
            return i switch
            {
                1 => EGRNRequestOwnerParamsSubjectType.EGRNRequestOwner,
                2 => EGRNRequestOwnerParamsSubjectType.EGRNRequestOrganization,
                3 => EGRNRequestOwnerParamsSubjectType.Country,
                4 => EGRNRequestOwnerParamsSubjectType.RFSubject,
                5 => EGRNRequestOwnerParamsSubjectType.City,
                _ => throw new UnexpectedValueException(i)
            };
        }

        /// <summary>
        /// The code string is matched against the enum's XML values and yields a nullable enum.
        /// Only Item5 gets the TRequiredSubjectData subclass; every other value, including null,
        /// gets a plain TRequiredData. DataType is then set on whichever object was created.
        /// </summary>
        private static TRequiredData CreateRequiredData(string dataTypeCode)
        {
            var dataType = dataTypeCode.GetEnumValueByXmlEnumValue<DRequestEGRNAccessAction?>();

            var requiredData = dataType != DRequestEGRNAccessAction.Item5 ? new TRequiredData() : new TRequiredSubjectData();
            requiredData.DataType = dataType;

            return requiredData;
        }

        /// <summary>
        /// Signature is nullable, so an empty cell leaves it unset. Item holds whichever extract
        /// action data_type selects.
        /// </summary>
        private async Task<TRequestDataAction> GetTRequestDataActionAsync(Protocol parentProtocol, Smev3OutData outData, DataSet data, CancellationToken cancellationToken)
        {
            var action = new TRequestDataAction
            {
                Signature = data.GetCellValue(0, 0, "signature").To<bool?>(),
                Item = await GetRequestDataActionItemAsync(parentProtocol, outData, data, cancellationToken).ConfigureAwait(false)
            };

            return action;
        }

        /// <summary>
        /// Each value from 1 to 9 selects one extract builder. Only case 5, the cadastral plan
        /// territory, is built synchronously. Any other value falls to the default branch and
        /// throws.
        /// </summary>
        private async Task<object> GetRequestDataActionItemAsync(Protocol parentProtocol, Smev3OutData outData, DataSet data, CancellationToken cancellationToken)
        {
            var dataType = data.GetCellValue(0, 0, "data_type").To<int>();

            switch (dataType)
            {
                case 1:
                    return await GetTExtractDataActionAsync(parentProtocol, outData, data, cancellationToken).ConfigureAwait(false);
                case 2:
                    return await GetTExtractIncapacityActionAsync(parentProtocol, outData, data, cancellationToken).ConfigureAwait(false);
                case 3:
                    return await GetTExtractDocumentActionAsync(parentProtocol, outData, data, cancellationToken).ConfigureAwait(false);
                case 4:
                    return await GetTExtractSubjectActionAsync(parentProtocol, outData, data, cancellationToken).ConfigureAwait(false);
                case 5:
                    return GetTExtractCadastralPlanTerritoryAction(data);
                case 6:
                    return await GetTExtractAreaActionAsync(parentProtocol, outData, data, cancellationToken).ConfigureAwait(false);
                case 7:
                    return await GetTExtractBorderActionAsync(parentProtocol, outData, data, cancellationToken).ConfigureAwait(false);
                case 8:
                    return await GetTAboutPersonsAsync(parentProtocol, outData, data, cancellationToken).ConfigureAwait(false);
                case 9:
                    return await GetTExtractKSObjectAsync(parentProtocol, outData, data, cancellationToken).ConfigureAwait(false);
                default:
                    throw new Exception();
            }
        }

        /// <summary>
        /// All messages go to a child protocol titled for this extract, so errors stay grouped
        /// under it within the parent protocol.
        /// </summary>
        private async Task<TExtractSubjectAction> GetTExtractSubjectActionAsync(Protocol parentProtocol, Smev3OutData outData, DataSet data, CancellationToken cancellationToken)
        {
            var protocol = new Protocol(parentProtocol, "Выписка из ЕГРН о правах отдельного лица на имевшиеся/имеющиеся у него объекты недвижимости");

            var extractSubjectPeriodType = GetExtractSubjectPeriodType(data);
            // The period is read from the "extract_subject_period_*" cells according to the period
            // type chosen from the data.
            var period = GetPeriod<TPeriod, PeriodType, TInterval>(protocol, data, extractSubjectPeriodType, "extract_subject_period_date", "extract_subject_period_date", "extract_subject_period_date", "extract_subject_period_date_begin", "extract_subject_period_date_end");
            // A null period with no errors logged gets a generic "period not given" message, so
            // the caller always sees a reason for the null result.
            if (period == null)
            {
                if (!protocol.HasErrors)
                {
                    protocol.Errors.Add("Не указан период получения данных");
                }
                return null;
            }

            var realtyTypes = GetRealtyTypes();

            var territory = GetTerritory();

            // Owners are loaded with the child protocol, so their errors are reflected by
            // protocol.HasErrors below.
            var owner = await GetExtractSubjectOwnerAsync(protocol, outData, data, cancellationToken).ConfigureAwait(false);
            // A null list, which means table 6 has no rows, and an empty list are both reported as
            // "no subjects given", and the method returns null.
            if (owner == null || owner.Count == 0)
            {
                protocol.Errors.Add("Не указаны субъекты для получения данных");

                return null;
            }

            TExtractSubjectAction action = new TExtractSubjectAction
            {
                Period = period,
                RealtyTypes = realtyTypes,
                Territory = territory,
                UptodateData = data.GetCellValue(0, 0, "uptodate_data").To<bool>(),
                Owner = owner
            };

            // Errors logged while reading the period or loading owners turn a fully built action
            // into null, so callers never receive an action that has errors recorded against it.
            return protocol.HasErrors ? null : action;
        }

        /// <summary>
        /// Table 6 holds one row per subject. An empty table returns null rather than an empty
        /// list, and the caller treats that as missing subjects.
        /// </summary>
        private async Task<List<TEGRNRequestOwnerParams>> GetExtractSubjectOwnerAsync(Protocol parentProtocol, Smev3OutData outData, DataSet data, CancellationToken cancellationToken)
        {
            if (data.Tables[6].Rows.Count == 0)
            {
                return null;
            }

            var list = new List<TEGRNRequestOwnerParams>();

            // Rows are awaited one at a time, so owners keep the table's row order and each row's
            // lookup finishes before the next begins.
            foreach (var row in data.Tables[6].Rows.Cast<DataRow>())
            {
                var ownerParams = await GetExtractSubjectOwnerAsync(parentProtocol, outData, row, cancellationToken).ConfigureAwait(false);

                list.Add(ownerParams);
            }

            return list;
        }
    }
}
