/*
 * Builds parts of an EGRN request from a DataSet: each method reads a link id or flag from the
 * named column at cell (0, 0), or from a table's rows, and passes the id to shared lookups such as
 * GetEgrnAddressAsync, GetEgrnDocAsync or GetEGRNRequestOwnerParamsAsync. The lookups receive the
 * same protocol, out data and cancellation token throughout. When a single link column is empty,
 * the method returns null without calling any lookup, which leaves that part of the request unset.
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
using Allabex.SMEV.XML.Data.XML.Commons.Smev2.SMEVTypes.v4_4_1.XSDSMEV;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.RequestEGRN_v0_18;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.TAddress_v0_1;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.TDocument_v0_1;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.TObject_v0_1;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.TSubject_v0_1;

namespace Allabex.SMEV.DomainModels.Smev3.Adapter.Rosreestr.Egrn
{
    public abstract partial class EgrnAdapter<TEgrnStatementXml, TEgrnRequestXml>
    {
        /// <summary>
        /// Fetches the organization address through the generic address lookup, then checks it
        /// against the XSD returned with it, passing null as the first argument.
        /// </summary>
        private async Task<TAddress> GetStatementOrganizationAddressAsync(Protocol parentProtocol, Smev3OutData outData, DataSet data,
            CancellationToken cancellationToken)
        {
            int? linkAddress = data.GetCellValue(0, 0, "link_org_address").To<int?>();
            if (linkAddress == null)
            {
                return null;
            }

            // The cast is reached only after the null check above, so it cannot fail on a missing
            // link.
            Address<TAddress> result = await GetEgrnAddressAsync<TAddress>(parentProtocol, outData, (int)linkAddress, cancellationToken).ConfigureAwait(false);
            CheckAddressByXsd<TAddress>(null, result.Adr, result.XSD);

            return result.Adr;
        }
        
        /// <summary>
        /// Same pattern as the organization address, but the document lookup returns the document
        /// itself, so it is checked by CheckDocByXsd without a separate XSD value.
        /// </summary>
        private async Task<TDocument> GetStatementOrganizationRegDocAsync(Protocol parentProtocol, Smev3OutData outData, DataSet data,
            CancellationToken cancellationToken)
        {
            int? linkRegDoc = data.GetCellValue(0, 0, "link_org_reg_doc").To<int?>();
            if (linkRegDoc == null)
            {
                return null;
            }

            TDocument result = await GetEgrnDocAsync<TDocument>(parentProtocol, outData, (int)linkRegDoc, cancellationToken).ConfigureAwait(false);
            CheckDocByXsd<TDocument>(null, result);

            return result;
        }

        /// <summary>
        /// Unlike the organization address, the result is returned without an XSD check, and the
        /// living_address column may adjust it.
        /// </summary>
        private async Task<TPersonAddress> GetStatementPersonAddressAsync(Protocol parentProtocol, Smev3OutData outData, DataSet data,
            CancellationToken cancellationToken)
        {
            int? linkAddress = data.GetCellValue(0, 0, "link_person_address").To<int?>();
            if (linkAddress == null)
            {
                return null;
            }

            Address<TPersonAddress> result = await GetEgrnAddressAsync<TPersonAddress>(parentProtocol, outData, (int)linkAddress, cancellationToken).ConfigureAwait(false);
            bool? isLiving = data.GetCellValue(0, 0, "living_address").To<bool?>();
            // The flag is set only when the column is true; null or false leaves LivingAddress as
            // the lookup returned it.
            if (isLiving == true)
            {
                result.Adr.LivingAddress = true;
            }

            return result.Adr;
        }

        /// <summary>
        /// Resolves the person's document as a reference, using TIdDocumentRestr as the document
        /// type argument.
        /// </summary>
        private async Task<TDocumentRefer> GetStatementPersonRegDocAsync(Protocol parentProtocol, Smev3OutData outData, DataSet data,
            CancellationToken cancellationToken)
        {
            int? linkDoc = data.GetCellValue(0, 0, "link_person_doc").To<int?>();
            if (linkDoc == null)
            {
                return null;
            }
            
            return await GetDocumentReferAsync<TIdDocumentRestr>(parentProtocol, outData, (int) linkDoc, cancellationToken).ConfigureAwait(false);
        }
        
        private async Task<List<TRequestDocument>> GetSubjectRequestDocDataAsync(Protocol parentProtocol, Smev3OutData outData, DataSet data, int tableIndex,
            CancellationToken cancellationToken)
        {
            // An empty table yields null rather than an empty list, so the caller sees the part as
            // absent.
            if (data.Tables[tableIndex].Rows.Count == 0)
            {
                return null;
            }
            
            // Each row contributes its link_doc value in row order; for example, three rows with
            // ids 5, 7 and 9 give the list [5, 7, 9].
            List<int> linksDocs =
                data.Tables[tableIndex].Rows.Cast<DataRow>().Select(row => row["link_doc"].To<int>()).ToList();

            // The batch lookup returns pairs, and only their values are kept, in the order the
            // lookup yields them.
            return (await GetEgrnDocAsync<TRequestDocument>(parentProtocol, outData, linksDocs, cancellationToken)
                    .ConfigureAwait(false))
                .Select(pair => pair.Value).ToList();
        }
     
        /// <summary>
        /// Creates RequiredData from the access type code, then fills the limited-access flag and
        /// the subject data.
        /// </summary>
        private async Task<RequiredData> GetStatementMainDataAsync(Protocol parentProtocol, Smev3OutData outData, DataSet data,
            CancellationToken cancellationToken)
        {
            string id = data.GetCellValue(0, 0, "req_access_data_type_code").To<string>();
            RequiredData result = CreateRequiredData(id);

            result.LimitedAccess = data.GetCellValue(0, 0, "limited_access").To<bool?>();

            // The numeric subject type is mapped to an owner-params subject type, and that type
            // decides how the credential id is resolved.
            int legalType = data.GetCellValue(0, 0, "access_data_subject_type").To<int>();
            int credentialId = data.GetCellValue(0, 0, "link_access_data_subject").To<int>();
            EGRNRequestOwnerParamsSubjectType credentialType = GetAccessDataSubjectType(legalType);

            result.SubjectData = await GetEGRNRequestOwnerParamsAsync(parentProtocol, outData, credentialType, credentialId, cancellationToken)
                .ConfigureAwait(false);
            return result;
        }

        /// <summary>
        /// The person period is read synchronously from the data, while the applicants need an
        /// awaited lookup; both are combined into one result.
        /// </summary>
        private async Task<TAboutPersons> GetRequestPersonAsync(Protocol parentProtocol, Smev3OutData outData, DataSet data,
            CancellationToken cancellationToken)
        {
            TAboutPersonPeriod personPeriod = GetRequestPersonPeriod(data);
            List<TEGRNRequestObject> applicants = await GetRequestReviewedObjectApplicantsAsync(parentProtocol, outData, data, cancellationToken)
                .ConfigureAwait(false);

            return new TAboutPersons(personPeriod, applicants);
        }
    }
}
