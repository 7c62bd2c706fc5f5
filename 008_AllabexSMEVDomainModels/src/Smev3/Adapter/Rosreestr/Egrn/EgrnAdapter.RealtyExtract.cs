/*
 * Builds the action blocks of EGRN extract requests from a DataSet. Row 0 of table 0 holds the
 * scalar fields and link ids, and other tables hold repeated items. Each method turns linked ids
 * into documents, objects or subjects through the adapter's shared async lookups, passing along
 * the parent protocol, the output data and the cancellation token, then fills one action object.
 * The subject extract method gathers its errors in a child protocol and returns null instead of a
 * partial action when any are found.
 */
using System;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Allabex.SMEV.DomainModels.Tools;
using Allabex.SMEV.Utils.Extensions;
using Allabex.SMEV.Utils.Extensions.Data;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.RequestEGRN_v0_18;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.TDocument_v0_1;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.TObject_v0_1;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.TSubject_v0_1;

namespace Allabex.SMEV.DomainModels.Smev3.Adapter.Rosreestr.Egrn
{
    /// <summary>
    /// Абстрактный класс адаптера для сервиса "5.1. Получение выписки из ЕГРН, версия 2.1
    /// </summary>
    /// <typeparam name="TEgrnStatementXml"></typeparam>
    /// <typeparam name="TEgrnRequestXml"></typeparam>
    public abstract partial class EgrnAdapter<TEgrnStatementXml, TEgrnRequestXml> : EgrnAdapter
        where TEgrnStatementXml : IEgrnStatementXml, new()
        where TEgrnRequestXml : IEgrnRequestXml, new()
    {
        #region Большая выписка об объекте недвижимости

        /// <summary>
        /// получить блок с реквизитами запроса
        /// </summary>
        /// <param name="data"></param>
        /// <param name="parentProtocol"></param>
        /// <returns></returns>
        private async Task<TExtractDocumentAction>
            GetExtractDocumentActionAsync(Protocol parentProtocol, DataSet data, Smev3OutData outData, CancellationToken cancellationToken)
        {
            // The document is loaded by the id stored in column link_extract_doc of row 0 in table
            // 0.
            var docSeries = (await GetEgrnDocAsync<TDocumentSeries>(parentProtocol, outData,
                    data.GetCellValue(0, 0, "link_extract_doc").To<int>(), cancellationToken).ConfigureAwait(false));
            // Requested objects are read from table 3 of the data set, the index passed as the
            // fourth argument.
            var objects = (await GetReqObjectsAsync<TEGRNRequestObject>(parentProtocol, outData, data, 3, cancellationToken).ConfigureAwait(false));
            var action = new TExtractDocumentAction
            {
                Document = docSeries,
                Object = objects,
                DescribeContract = data.GetCellValue(0, 0, "describe_contract").To<string>(),
                InformationTitle = GetInformationTitle(data)
            };
            // A null link means the request names no person, so Person stays unset and no subject
            // lookup is made.
            var linkPsn = data.GetCellValue(0, 0, "link_extract_person").To<int?>();
            if (linkPsn.HasValue)
            {
                action.Person = await GetEgrnSubjectAsync<TEGRNRequestPerson>(parentProtocol, outData,
                    linkPsn.Value, cancellationToken).ConfigureAwait(false);
            }

            return action;
        }
        #endregion Большая выписка об объекте недвижимости

        /// <summary>
        /// Get действие с правообладателями, признанными недееспособными
        /// </summary>
        /// <param name="data"></param>
        /// <param name="parentProtocol"></param>
        /// <returns></returns>
        private async Task<TExtractIncapacityAction>
            GetExtractObjectRightActionAsync(Protocol parentProtocol, DataSet data, Smev3OutData outData, CancellationToken cancellationToken)
        {
            // Each row of table 5 contributes one link_owner id. The lookup returns id/subject
            // pairs, and only the subjects are kept, in the order the lookup yields them.
            var owners = (await GetEgrnSubjectAsync<TEGRNRequestOwner>(parentProtocol, outData,
                    data.Tables[5].Rows.Cast<DataRow>().Select(row => row["link_owner"].To<int>()).ToList(), cancellationToken).ConfigureAwait(false))
                .Select(pair => pair.Value).ToList();
            return new TExtractIncapacityAction()
            { IncapacityOwner = owners };
        }

        /// <summary>
        /// Get действие с объектом недвижимости на дату
        /// </summary>
        /// <param name="data"></param>
        /// <param name="parentProtocol"></param>
        /// <returns></returns>
        private async Task<TExtractKSObject>
            GetExtractKSObjectActionAsync(Protocol parentProtocol, DataSet data, Smev3OutData outData, CancellationToken cancellationToken)
        {
            // The object id comes from link_extract_ks_object in the first row of table 0.
            var reqObject = await GetEgrnObjectAsync<TEGRNRequestObject>(parentProtocol, outData,
                data.GetCellValue(0, 0, "link_extract_ks_object").To<int>(), cancellationToken).ConfigureAwait(false);

            // The extract date is read as a nullable value, so an empty cell leaves Data null
            // instead of supplying a date.
            return new TExtractKSObject()
            {
                Data = data.GetCellValue(0, 0, "extract_ks_object_date").To<DateTime?>(),
                Object = reqObject
            };
        }

        /// <summary>
        /// Get действие "Выписка о правах отдельного лица на имеющиеся объекты недвижимости"
        /// </summary>
        /// <param name="data"></param>
        /// <param name="parentProtocol"></param>
        /// <returns></returns>
        private async Task<TExtractSubjectAction>
            GetExtractSubjectActionAsync(Protocol parentProtocol, DataSet data, Smev3OutData outData, CancellationToken cancellationToken)
        {
            // Errors for this action are collected in a child protocol under parentProtocol, so
            // the HasErrors checks below see only what was logged for this action.
            var protocol =
                new Protocol(parentProtocol, "Выписка из ЕГРН о правах отдельного лица на имевшиеся/имеющиеся у него объекты недвижимости");

            var statementType = GetExtractSubjectPeriodType(data);
            var pxml = new EgrnPeriodXml_v1_1_2();
            // The statement type decides which columns GetPeriod reads. The single-date column is
            // passed for three parameters, and the last two name the begin and end columns.
            var period = pxml.GetPeriod<TPeriod>(protocol, data, statementType, "extract_subject_period_date",
                      "extract_subject_period_date",
                      "extract_subject_period_date", "extract_subject_period_date_begin", "extract_subject_period_date_end");

            if (period == null)
            {
                // The generic message is added only when GetPeriod logged nothing, so a more
                // specific error from it is not joined by a second, vaguer one.
                if (!protocol.HasErrors)
                    protocol.Errors.Add("Не указан период получения данных");

                return null;
            }

            var types = GetRealtyTypes();

            var territory = GetTerritory();

            // Owners are looked up against parentProtocol rather than the child protocol created
            // above.
            var owners = await GetExtractSubjectOwnerAsync(parentProtocol, outData, data, cancellationToken).ConfigureAwait(false);
            // Both a null result and an empty list stop the build, because the action is
            // meaningless without at least one subject.
            if (owners == null || owners.Count == 0)
            {
                protocol.Errors.Add("Не указаны субъекты для получения данных");
                return null;
            }

            var action = new TExtractSubjectAction()
            {
                Period = period,
                RealtyTypes = types,
                Territory = territory,
                UptodateData = data.GetCellValue(0, 0, "uptodate_data").To<bool>(),
                Owner = owners
            };
            // Any error in the child protocol, including ones GetPeriod logged while still
            // returning a period, discards the fully built action and yields null.
            return protocol.HasErrors ? null : action;
        }
    }
}
