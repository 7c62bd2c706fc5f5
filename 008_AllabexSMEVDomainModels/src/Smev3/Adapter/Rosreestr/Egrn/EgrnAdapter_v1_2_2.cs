/*
 * Builds the nested request objects for a version 1.2.2 EGRN request from a DataSet of request
 * settings, reading most scalar values by column name at position (0, 0) and owner rows from table
 * 6. Delivery details and request details are assembled separately, and request details branch on
 * integer codes: req_type picks a copy, data, access-act or notification request, and data_type
 * further picks the kind of data extract. Small static switch methods turn integer codes into
 * generated enum values and throw UnexpectedValueException for codes they do not list. The
 * subject-rights extract reports validation problems through a child Protocol and returns null
 * instead of throwing.
 */
using System;
using System.Data;
using System.Linq;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Allabex.SMEV.DomainObjects;
using Allabex.SMEV.DomainModels.Tools;
using Allabex.SMEV.DomainModels.Workflow.Smev2;
using Allabex.SMEV.Utils.Exceptions;
using Allabex.SMEV.Utils.Extensions;
using Allabex.SMEV.Utils.Extensions.Data;
using Allabex.SMEV.XML;
using Allabex.SMEV.XML.Extensions;
using static Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_2_2.Commons_v026;
using static Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_2_2.Dictionary.DRequestDocument_v026;
using static Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_2_2.RequestEGRN_v026;
using static Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_2_2.TAddress_v026;
using static Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_2_2.TDocument_v026;
using static Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_2_2.TStatementCommons_v026;
using Allabex.SMEV.DomainModels.Workflow.Smev3;
using Allabex.SMEV.DomainModels.Workflow.Smev3.Code;

namespace Allabex.SMEV.DomainModels.Smev3.Adapter.Rosreestr.Egrn
{
    public partial class EgrnAdapter_v1_2_2
        : EgrnAdapter
    {
        #region НаборРеквизитов

        #region Доставка

        /// <summary>
        /// Builds the result delivery method first, then wraps it in the details object and
        /// optionally adds a request delivery method. Each value comes from position (0, 0), so one
        /// settings row describes the whole delivery.
        /// </summary>
        private async Task<TEGRNRequestDeliveryDetails> GetEgrnRequestDeliveryDetailsAsync(Protocol parentProtocol, Smev3OutData outData, DataSet data, CancellationToken cancellationToken)
        {
            var resultDeliveryMethod = new TEGRNRequestResultDeliveryMethod
            {
                RecieveResultTypeCode = data.GetCellValue(0, 0, "recieve_result_type_code").To<string>()
            };
            var email = data.GetCellValue(0, 0, "email").To<string>();
            if (!string.IsNullOrWhiteSpace(email))
            {
                // Email delivery is set first. It can be replaced by the postal block below.
                resultDeliveryMethod.DeliveryMethodType = BasicResultDeliveryMethodType.StandardEmail;
                resultDeliveryMethod.DeliveryMethod = email;
            }
            var linkPostAddress = data.GetCellValue(0, 0, "link_post_address").To<int?>();
            // Because this check runs after the email one, postal delivery wins when both are
            // present. For example, email "x@y" with link_post_address 5 ends as StandardPostal
            // carrying the address loaded for 5.
            if (linkPostAddress != null)
            {
                // The integer is a link that is resolved into a TAddress through the adapter's
                // address loader. The parent protocol and token are passed along so that lookup
                // shares error reporting and cancellation.
                var address = await this.GetEgrnAddressAsync<TAddress>(parentProtocol, outData, linkPostAddress.Value, cancellationToken).ConfigureAwait(false);
                resultDeliveryMethod.DeliveryMethodType = BasicResultDeliveryMethodType.StandardPostal;
                resultDeliveryMethod.DeliveryMethod = address;
            }
            var dataReceiveForm = data.GetCellValue(0, 0, "data_receive_form").To<int?>();
            // A null cell leaves DataReceiveForm unassigned. Any non-null value outside 1 and 2
            // throws from GetDataReceiveForm.
            if (dataReceiveForm != null)
                resultDeliveryMethod.DataReceiveForm = GetDataReceiveForm(dataReceiveForm.Value);

            var details = new TEGRNRequestDeliveryDetails
            {
                ResultDeliveryMethod = resultDeliveryMethod
            };
            var enabledRequestDeliveryMethod = data.GetCellValue(0, 0, "enabled_request_delivery_method").To<bool>();
            // When the flag is false, RequestDeliveryMethod is never assigned, so only the result
            // delivery method is sent.
            if (enabledRequestDeliveryMethod)
            {
                var requestDeliveryMethod = new TEGRNRequestDeliveryMethod
                {
                    RegRightAuthority = data.GetCellValue(0, 0, "reg_right_authority").To<string>(),
                    Code = data.GetCellValue(0, 0, "code").To<string>(),
                    SpecialistNote = data.GetCellValue(0, 0, "specialist_note").To<string>()
                };
                var receivingMethodCode = data.GetCellValue(0, 0, "receiving_method_code").To<string>();
                // A blank or whitespace code leaves ReceivingMethodCode at its default rather than
                // sending an empty value.
                if (!string.IsNullOrWhiteSpace(receivingMethodCode))
                    requestDeliveryMethod.ReceivingMethodCode = receivingMethodCode;
                details.RequestDeliveryMethod = requestDeliveryMethod;
            }
            return details;
        }
        /// <summary>
        /// Maps 1 to OnlyNew and 2 to NewOrHistorical. Every other code throws
        /// UnexpectedValueException.
        /// </summary>
        private static DDataReceiveForm GetDataReceiveForm(int i)
        {
            switch (i)
            {
                case 1:
                    return DDataReceiveForm.OnlyNew;
                case 2:
                    return DDataReceiveForm.NewOrHistorical;
                default:
                    throw new UnexpectedValueException(i);
            }
        }

        #endregion

        #region Запрос

        /// <summary>
        /// Combines the request item chosen by req_type with the note built by the base EgrnAdapter
        /// helper from the same DataSet.
        /// </summary>
        private async Task<TEGRNRequestDetails> GetEgrnRequestDetailsAsync(Protocol parentProtocol, Smev3OutData outData, DataSet data, CancellationToken cancellationToken)
        {
            var requestDetailsItem = await GetEgrnRequestDetailsItemAsync(parentProtocol, outData, data, cancellationToken).ConfigureAwait(false);
            var egrnRequestDetailsNote = EgrnAdapter.GetEgrnRequestDetailsNote<TNote>(data);
            var details = new TEGRNRequestDetails
            {
                Item = requestDetailsItem,
                Note = egrnRequestDetailsNote
            };
            return details;
        }
        /// <summary>
        /// Returns object because the chosen item type depends on req_type. Codes 1 to 3 need async
        /// lookups, while 4 is built synchronously from the data. Any other code throws
        /// UnexpectedValueException.
        /// </summary>
        private async Task<object> GetEgrnRequestDetailsItemAsync(Protocol parentProtocol, Smev3OutData outData, DataSet data, CancellationToken cancellationToken)
        {
            var reqType = data.GetCellValue(0, 0, "req_type").To<int>();
            switch (reqType)
            {
                case 1:
                    return await GetTEGRNRequestCopyActionAsync(parentProtocol, outData, data, cancellationToken).ConfigureAwait(false);
                case 2:
                    return await GetTRequestDataActionAsync(parentProtocol, outData, data, cancellationToken).ConfigureAwait(false);
                case 3:
                    return await GetTRequestEGRNAccessActAsync(parentProtocol, outData, data, cancellationToken).ConfigureAwait(false);
                case 4:
                    return EgrnAdapter.GetTRequestEGRNNotification<TRequestEGRNNotification>(data);
                default:
                    throw new UnexpectedValueException(reqType);
            }
        }

        #region Прав документа

        /// <summary>
        /// The copy number type is mapped inside the initializer before documents are fetched, so
        /// an invalid copy_num_type throws before any document lookup runs.
        /// </summary>
        private async Task<TEGRNRequestCopyAction> GetTEGRNRequestCopyActionAsync(Protocol parentProtocol, Smev3OutData outData, DataSet data, CancellationToken cancellationToken)
        {
            var copyNumType = data.GetCellValue(0, 0, "copy_num_type").To<int>();
            var actionObject = new TCopyActionObject
            {
                Number = data.GetCellValue(0, 0, "copy_num").To<string>(),
                NumberType = GetCopyActionObjectNumType(copyNumType),
            };
            // The documents list and the copy object are built independently and joined into one
            // action below.
            var documents = await this.GetRequestDocumentsAsync<TRequestDocument, DRequestDocument>(parentProtocol, outData, data, 1, cancellationToken).ConfigureAwait(false);

            var action = new TEGRNRequestCopyAction
            {
                Document = documents,
                Object = actionObject
            };
            return action;
        }
        /// <summary>
        /// Maps 1 to ТолькоКопии and 2 to ВкючаяИстории. Other codes throw
        /// UnexpectedValueException.
        /// </summary>
        private static CopyActionObjectNumType GetCopyActionObjectNumType(int i)
        {
            switch (i)
            {
                case 1:
                    return CopyActionObjectNumType.ТолькоКопии;
                case 2:
                    return CopyActionObjectNumType.ВкючаяИстории;
                default:
                    throw new UnexpectedValueException(i);
            }
        }

        #endregion

        #region Запрос выписки

        /// <summary>
        /// Builds exactly one TRequiredData and wraps it in a one-element list for the Any
        /// property.
        /// </summary>
        private async Task<TRequestEGRNAccessAct> GetTRequestEGRNAccessActAsync(Protocol parentProtocol, Smev3OutData outData, DataSet data, CancellationToken cancellationToken)
        {
            var requiredData = await GetRequiredDataAsync(parentProtocol, outData, data, cancellationToken).ConfigureAwait(false);
            var act = new TRequestEGRNAccessAct
            {
                Any = new List<TRequiredData> { requiredData }
            };
            return act;
        }
        /// <summary>
        /// The data type code picks the concrete TRequiredData class first. Limited access and the
        /// subject lookup are then filled into that instance.
        /// </summary>
        private async Task<TRequiredData> GetRequiredDataAsync(Protocol parentProtocol, Smev3OutData outData, DataSet data, CancellationToken cancellationToken)
        {
            var dataTypeCode = data.GetCellValue(0, 0, "req_access_data_type_code").To<string>();
            TRequiredData requiredData = CreateRequiredData(dataTypeCode);
            // Read as a nullable bool, unlike the two subject columns below, which are read as
            // plain ints.
            requiredData.LimitedAccess = data.GetCellValue(0, 0, "limited_access").To<bool?>();
            var accessDataSubjectType = data.GetCellValue(0, 0, "access_data_subject_type").To<int>();
            var linkAccessDataSubject = data.GetCellValue(0, 0, "link_access_data_subject").To<int>();
            var subjectType = GetAccessDataSubjectType(accessDataSubjectType);
            // Uses the same owner-parameter loader as the subject-rights extract, here driven by
            // access_data_subject_type and link_access_data_subject.
            requiredData.SubjectData = await GetEGRNRequestOwnerParamsAsync(parentProtocol, outData, subjectType, linkAccessDataSubject, cancellationToken).ConfigureAwait(false);
            return requiredData;
        }
        /// <summary>
        /// Maps 1 to owner, 2 to organization, 3 to country, 4 to RF subject and 5 to city. Any
        /// other value throws UnexpectedValueException.
        /// </summary>
        private static EGRNRequestOwnerParamsSubjectType GetAccessDataSubjectType(int i)
        {
            switch (i)
            {
                case 1: return EGRNRequestOwnerParamsSubjectType.EGRNRequestOwner;
                case 2: return EGRNRequestOwnerParamsSubjectType.EGRNRequestOrganization;
                case 3: return EGRNRequestOwnerParamsSubjectType.Country;
                case 4: return EGRNRequestOwnerParamsSubjectType.RFSubject;
                case 5: return EGRNRequestOwnerParamsSubjectType.City;
                default:
                    throw new UnexpectedValueException(i);
            }
        }
        private static TRequiredData CreateRequiredData(string dataTypeCode)
        {
            // The enum value is looked up by its XML enum string and kept nullable.
            var dataType = dataTypeCode.GetEnumValueByXmlEnumValue<DRequestEGRNAccessAction?>();
            // Only ДанныеОСубъектеЕГРН yields the derived TRequiredSubjectData. A lifted
            // comparison with a null dataType is false, so a null result also yields the base
            // TRequiredData.
            TRequiredData requiredData = (dataType == DRequestEGRNAccessAction.ДанныеОСубъектеЕГРН)
                ? new TRequiredSubjectData()
                : new TRequiredData();
            requiredData.DataType = dataType;
            return requiredData;
        }

        #endregion

        #region Запрос данных

        /// <summary>
        /// Signature is read as a nullable bool, and Item comes from the data_type dispatch. Item
        /// is awaited inside the initializer before the object is assigned.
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
        /// Codes 1 to 9 select an extract builder, and only code 5 is built synchronously. Any
        /// other code throws a plain Exception.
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

        #region Выписка о правах отдельного лица

        private async Task<TExtractSubjectAction> GetTExtractSubjectActionAsync(Protocol parentProtocol, Smev3OutData outData, DataSet data, CancellationToken cancellationToken)
        {
            // A child protocol under the parent collects this extract's errors, so its HasErrors
            // reflects only work done for this extract.
            var protocol = new Protocol(parentProtocol, "Выписка из ЕГРН о правах отдельного лица на имевшиеся/имеющиеся у него объекты недвижимости");
            var extractSubjectPeriodType = GetExtractSubjectPeriodType(data);
            var period = this.GetPeriod<TPeriod, PeriodType, TInterval>(protocol, data, extractSubjectPeriodType, "extract_subject_period_date", "extract_subject_period_date", "extract_subject_period_date", "extract_subject_period_date_begin", "extract_subject_period_date_end");
            // A null period ends the build. The generic "period not set" message is added only
            // when GetPeriod recorded no error of its own, so an existing, more specific message
            // is not joined by a second one.
            if (period == null)
            {
                if (!protocol.HasErrors)
                    protocol.Errors.Add("Не указан период получения данных");
                return null;
            }

            var realtyTypes = GetRealtyTypes();
            var territory = GetTerritory();
            // Owners are loaded with the nested protocol, so owner-level errors land in this
            // extract's protocol and affect the check below.
            var owner = await GetExtractSubjectOwnerAsync(protocol, outData, data, cancellationToken).ConfigureAwait(false);
            // GetExtractSubjectOwnerAsync returns null when table 6 has no rows, so null and an
            // empty list are both reported as "no subjects".
            if ((owner == null) || (owner.Count == 0))
            {
                protocol.Errors.Add("Не указаны субъекты для получения данных");
                return null;
            }
            var action = new TExtractSubjectAction
            {
                Period = period,
                RealtyTypes = realtyTypes,
                Territory = territory,
                UptodateData = data.GetCellValue(0, 0, "uptodate_data").To<bool>(),
                Owner = owner
            };
            // Even after every part is built, any error already in the protocol, such as one from
            // an owner lookup, makes the method return null instead of the action.
            return protocol.HasErrors ? null : action;
        }
        /// <summary>
        /// Owners come from table 6, one per row, kept in row order. An empty table returns null
        /// rather than an empty list.
        /// </summary>
        private async Task<List<TEGRNRequestOwnerParams>> GetExtractSubjectOwnerAsync(Protocol parentProtocol, Smev3OutData outData, DataSet data, CancellationToken cancellationToken)
        {
            if (data.Tables[6].Rows.Count == 0)
                return null;

            List<TEGRNRequestOwnerParams> list = new List<TEGRNRequestOwnerParams>();
            // Rows are processed one at a time, and each row's lookup is awaited before the next
            // starts.
            foreach (DataRow row in data.Tables[6].Rows.Cast<DataRow>())
            {
                var ownerParams = await GetExtractSubjectOwnerAsync(parentProtocol, outData, row, cancellationToken).ConfigureAwait(false);
                list.Add(ownerParams);
            }
            return list;
        }
        /// <summary>
        /// Per-row overload. The owner_type code is mapped to a subject type by
        /// GetExtractSubjectType, and link_owner names the linked record passed to the shared
        /// owner-parameter loader.
        /// </summary>
        private async Task<TEGRNRequestOwnerParams> GetExtractSubjectOwnerAsync(Protocol parentProtocol, Smev3OutData outData, DataRow row, CancellationToken cancellationToken)
        {
            var ownerType = row["owner_type"].To<int>();
            var subjectType = GetExtractSubjectType(ownerType);
            var linkOwner = row["link_owner"].To<int>();
            return await GetEGRNRequestOwnerParamsAsync(parentProtocol, outData, subjectType, linkOwner, cancellationToken).ConfigureAwait(false);
        }

        #endregion

        #endregion

        #endregion

        #endregion
    }
}
