/*
 * Builds the service-request parts of an EGRN request from a DataSet by reading named cells and
 * tables, then resolving integer link columns into nested objects through async helpers. The
 * header reads its scalar fields from cell position 0, 0 and awaits the service-info builder,
 * which may in turn load a legal-act document. Owner parameters come from table 6 and addresses
 * from table 1. Each of these is awaited in turn with the same protocol, output data and
 * cancellation token.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Allabex.SMEV.DomainModels.Tools;
using Allabex.SMEV.Utils.Extensions;
using Allabex.SMEV.Utils.Extensions.Data;
using Allabex.SMEV.XML.Extensions;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.Dictionary.DActionCode_v0_1;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.RequestEGRN_v0_18;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.TAddress_v0_1;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.TDocument_v0_1;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.TStatementCommons_v0_1;

namespace Allabex.SMEV.DomainModels.Smev3.Adapter.Rosreestr.Egrn
{
    public abstract partial class EgrnAdapter<TEgrnStatementXml, TEgrnRequestXml> : EgrnAdapter
        where TEgrnStatementXml : IEgrnStatementXml, new()
        where TEgrnRequestXml : IEgrnRequestXml, new()
    {
        #region Запрос к сервису
        public async Task<TEGRNRequestHeader> GetEGRNRequestHeaderAsync(Protocol parentProtocol,
            Smev3OutData outData, DataSet data, CancellationToken cancellationToken)
        {
            // CreationDate takes the current UTC time. ActionCode is matched through the XML enum
            // value of the text into a nullable DActionCode. The service info is fully awaited
            // before the header object is finished.
            var egrnRequestHeader = new TEGRNRequestHeader
            {
                ActionCode = data.GetCellValue(0, 0, "action_code").To<string>().GetEnumValueByXmlEnumValue<DActionCode?>(),
                StatementType = data.GetCellValue(0, 0, "statement_code").To<string>(),
                CreationDate = DateTime.UtcNow,

                ServiceInfo =  await GetEgrnRequestServiceInfoAsync(parentProtocol, outData, data, cancellationToken).ConfigureAwait(false),

                GenuinenessOfSignature = GetGenuinenessOfSignature(parentProtocol, data),
                AccessKey = data.GetCellValue(0, 0, "access_key").To<string>()
            };

            return egrnRequestHeader;
        }

        private async Task<TEGRNRequestServiceInfo> GetEgrnRequestServiceInfoAsync(Protocol parentProtocol,
            Smev3OutData outData, DataSet data, CancellationToken cancellationToken)
        {
            var requestServiceInfo = new TEGRNRequestServiceInfo
            {
                ServiceName = data.GetCellValue(0, 0, "service_name").To<string>(),
                ServiceCode = data.GetCellValue(0, 0, "service_code").To<string>(),
                RequestCause = data.GetCellValue(0, 0, "request_cause").To<string>(),
                LegalActSection = data.GetCellValue(0, 0, "legal_act_section").To<string>(),
                AnswerDate = data.GetCellValue(0, 0, "answer_date").To<DateTime?>(),
                PaymentFree = data.GetCellValue(0, 0, "payment_free").To<string>(),
                POST = data.GetCellValue(0, 0, "post").To<string>()
            };

            // A null link leaves LegalAct unset. A non-null value is used as the document key and
            // loaded as a TStrictDocument.
            var linkServiceInfoLegalAct = data.GetCellValue(0, 0, "link_srv_info_legal_act").To<int?>();

            if (linkServiceInfoLegalAct != null)
                requestServiceInfo.LegalAct = await GetEgrnDocAsync<TStrictDocument>(parentProtocol, outData, linkServiceInfoLegalAct.Value, cancellationToken).ConfigureAwait(false);

            return requestServiceInfo;
        }

        private async Task<List<TEGRNRequestOwnerParams>> GetEGRNRequestOwnerParamsListAsync(Protocol parentProtocol,
            Smev3OutData outData, DataSet data, CancellationToken cancellationToken)
        {
            // An empty table yields null rather than an empty list, so callers must handle null.
            // Table 6 is addressed by its fixed position in the DataSet.
            if (data.Tables[6].Rows.Count == 0)
                return null;

            var egrnRequestOwnerParamsList = new List<TEGRNRequestOwnerParams>();

            // Rows are awaited one at a time, so the result keeps the table's row order.
            foreach (var row in data.Tables[6].Rows.Cast<DataRow>())
            {
                egrnRequestOwnerParamsList.Add(await GetExtractSubjectOwnerAsync(parentProtocol, outData, row, cancellationToken).ConfigureAwait(false));
            }

            return egrnRequestOwnerParamsList;
        }

        private async Task<TEGRNRequestOwnerParams> GetExtractSubjectOwnerAsync(Protocol parentProtocol,
            Smev3OutData outData, DataRow row, CancellationToken cancellationToken)
        {
            // The owner_type integer selects the subject type, and link_owner is the key passed to
            // the owner loader. Both columns are converted with To<int>.
            return await GetEGRNRequestOwnerParamsAsync(parentProtocol, outData, GetExtractSubjectType(row["owner_type"].To<int>()), row["link_owner"].To<int>(), cancellationToken).ConfigureAwait(false);
        }

        private async Task<List<TAddress>> GetEgrnAddressListAsync(Protocol parentProtocol,
            Smev3OutData outData, DataSet data, CancellationToken cancellationToken)
        {
            if (data.Tables[1].Rows.Count == 0)
                return null;

            // Null and non-positive links are dropped. For example, rows with 5, null, 0 and 7
            // give the list [5, 7]. If every row is dropped, the loader is still called with an
            // empty list.
            var addressLinks = data.Tables[1].Rows.Cast<DataRow>()
                .Select(row => row["link_adr"].To<int?>())
                .Where(i => i.HasValue && i.Value > 0)
                .Select(i => i.Value)
                .ToList();

            var addresses = await GetEgrnAddressAsync<TAddress>(parentProtocol, outData, addressLinks, cancellationToken).ConfigureAwait(false);

            // Only the values of the returned pairs are kept, in the order the result enumerates
            // them.
            return addresses.Select(pair => pair.Value).ToList();
        }

        #endregion
    }
}
