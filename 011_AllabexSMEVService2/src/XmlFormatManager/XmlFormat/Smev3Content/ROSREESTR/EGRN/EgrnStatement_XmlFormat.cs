/*
 * Saves an EGRN statement response for one link. The response element is deserialized to the
 * subclass's type, and one egrn_data row is filled from it and from the attachments. That row goes
 * to the database through temp tables and a stored procedure. Each attachment with a distinct
 * content hash is then parsed by EgrnInfoLoader and saved by a second procedure. A byte-array
 * comparer makes that hash deduplication compare contents.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;
using Allabex.SMEV.DomainObjects.Data;
using Allabex.SMEV.DomainObjects.Smev3;
using Allabex.SMEV.Service2.XmlFormatManager.XmlProcessing;
using Allabex.SMEV.Utils.Extensions;
using Allabex.SMEV.Utils.Extensions.Data;
using Allabex.SMEV.XML.Serialization;

namespace Allabex.SMEV.Service2.XmlFormatManager.XmlFormat.Smev3Content.ROSREESTR.EGRN
{
    /// <summary>
    /// Compares byte arrays by content; the default equality for arrays compares references, so
    /// equal hashes held in separate arrays would not group together.
    /// </summary>
    public sealed class ByteArrayEqualityComparer : IEqualityComparer<byte[]>
    {
        public bool Equals(byte[] first, byte[] second)
        {
            if (first == second)
                return true;
                
            // Exactly one null is treated as unequal rather than as an error.
            if (first == null || second == null)
                return false;
                
            if (first.Length != second.Length)
                return false;
                
            for (int i = 0; i < first.Length; i++)
            {
                if (first[i] != second[i])
                    return false;
            }
            
            return true;
        }
        
        public int GetHashCode(byte[] array)
        {
            if (array == null)
                throw new ArgumentNullException(nameof(array));
            
            int hash = 17;
            foreach (var element in array)
            {
                // Each byte is folded in with multiplier 31: bytes 1, 2 give 17, then 528, then
                // 16370. Long arrays overflow int and wrap unless overflow checking is enabled.
                hash = hash * 31 + element;
            }
            return hash;
        }
    }

    /// <summary>
    /// A subclass fixes TResponseType, the info type, and which version-specific egrn_data columns
    /// it writes.
    /// </summary>
    public abstract class EgrnStatement_XmlFormat<TResponseType> : Smev3XmlFormat
    {
        private const string EGRN_DATA = "egrn_data";
        protected abstract Smev3InfoType GetInfoType { get; }

        /// <summary>
        /// Receives a row whose row_id and link_in_resp are already set; the group top requisite
        /// columns are written after it returns.
        /// </summary>
        protected abstract void FillData(int linkInResp, DataRow row, TResponseType response, List<AttachmentData> attachmentXmlDocuments);

        protected EgrnStatement_XmlFormat(
            XmlDocumentProcessing documentProcessing,
            IParentXmlFormat parentFormat,
            XmlElement element,
            Smev3XmlFormatDeps deps)
            : base(documentProcessing, parentFormat, element, deps)
        {
        }

        /// <summary>
        /// The info type is set before the response is deserialized and saved. int.Parse throws
        /// FormatException or OverflowException when the context link is not a decimal int, and
        /// then no response data is saved.
        /// </summary>
        public override async Task<XmlProcessingResult> ProcessingAsync(CancellationToken cancellationToken)
        {
            await Smev3SetInfoTypeAsync(GetInfoType, cancellationToken).ConfigureAwait(false);

            var response = Serializer.DeserializeFromXmlElement<TResponseType>(Element);
            await SaveDataAsync(int.Parse(DocumentProcessing.ProcessingContext.Link), response, cancellationToken).ConfigureAwait(false);

            return XmlProcessingResult.Successful;
        }

        /// <summary>
        /// Attachments are fetched once and shared: FillData searches them for group top
        /// requisites, and LoadEgrnInfoAsync saves their contents after the statement row is
        /// stored.
        /// </summary>
        private async Task SaveDataAsync(int linkInResp, TResponseType response, CancellationToken cancellationToken)
        {
            var attachmentXmlDocuments = await GetAttachmentXmlDocumentsAsync(linkInResp, cancellationToken).ConfigureAwait(false);

            var data = CreateDataSet();
            FillData(linkInResp, data, response, attachmentXmlDocuments);
            await SaveDataAsync(data, cancellationToken).ConfigureAwait(false);

            await LoadEgrnInfoAsync(linkInResp, attachmentXmlDocuments, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// The temp tables and the procedure call share one client, which is disposed when the
        /// block ends.
        /// </summary>
        private async Task SaveDataAsync(DataSet data, CancellationToken cancellationToken)
        {
            using (var client = await GetDbClientAsync(cancellationToken).ConfigureAwait(false))
            {
                await client.CreateTempTableAsync(data).ConfigureAwait(false);
                await client.ExecuteNonQuerySpAsync("dbo.RR_EGRN_STATEMENT_RESP_SAVE").ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Only one egrn_data row is created per response. Top requisites are set after the
        /// subclass fill, so they win over any same-named column it sets.
        /// </summary>
        private void FillData(int linkInResp, DataSet data, TResponseType response, List<AttachmentData> attachmentXmlDocuments)
        {
            var dataRow = NewRow(data, EGRN_DATA, linkInResp, out _);
            FillData(linkInResp, dataRow, response, attachmentXmlDocuments);
            FillGroupTopRequisites(dataRow, attachmentXmlDocuments);
        }

        private static void FillGroupTopRequisites(DataRow row, List<AttachmentData> attachmentXmlDocuments)
        {
            var groupTopRequisites = GetGroupTopRequisites(attachmentXmlDocuments);
            row.SetValue("organ_registr_rights", groupTopRequisites?.OrganRegistrRights);
            row.SetValue("date_formation", groupTopRequisites?.DateFormation);
            row.SetValue("registration_number", groupTopRequisites?.RegistrationNumber);
        }

        /// <summary>
        /// Nothing is loaded for a null or empty list. Duplicates are dropped by content hash,
        /// keeping the first attachment of each hash in original order: hashes A, B, A load two
        /// documents, the first A and then B.
        /// </summary>
        private async Task LoadEgrnInfoAsync(int linkInResp, List<AttachmentData> attachmentXmlDocuments, CancellationToken cancellationToken)
        {
            if (attachmentXmlDocuments == null || attachmentXmlDocuments.Count == 0)
                return;

            attachmentXmlDocuments = attachmentXmlDocuments
                .GroupBy(attachmentData => attachmentData.DataHash, new ByteArrayEqualityComparer())
                .Select(grouping => grouping.First())
                .ToList();

            foreach (var document in attachmentXmlDocuments)
            {
                // A fresh DataSet per attachment keeps one document's rows out of the next save;
                // the procedure runs only when LoadData reports success.
                var data = EgrnInfoLoader.CreateDataSet(null);
                if (EgrnInfoLoader.LoadData(Logger, linkInResp, document, data, out _))
                {
                    await SaveEgrnInfoAsync(data, cancellationToken).ConfigureAwait(false);
                }
            }
        }

        private async Task SaveEgrnInfoAsync(DataSet data, CancellationToken cancellationToken)
        {
            using (var client = await GetDbClientAsync(cancellationToken).ConfigureAwait(false))
            {
                await client.CreateTempTableAsync(data).ConfigureAwait(false);
                await client.ExecuteNonQuerySpAsync("dbo.egrn_info_save").ConfigureAwait(false);
            }
        }

        private class GroupTopRequisites
        {
            public string OrganRegistrRights { get; set; }
            public DateTime? DateFormation { get; set; }
            public string RegistrationNumber { get; set; }

            public override string ToString() => $"RegNum: {RegistrationNumber}, DateFormation: {DateFormation}, OrganRegistrRights: {OrganRegistrRights}";
        }

        /// <summary>
        /// Uses the first attachment whose XML has exactly one group_top_requisites under a
        /// details_statement that is not the root element; attachments with zero or several matches
        /// are skipped. That first match ends the search even if its result is null. No match gives
        /// null.
        /// </summary>
        private static GroupTopRequisites GetGroupTopRequisites(List<AttachmentData> attachmentXmlDocuments)
        {
            foreach (var attachmentData in attachmentXmlDocuments)
            {
                var groupTopRequisitesElement = EgrnInfoLoader.GetXmlElement(attachmentData.DataString);
                if (!(groupTopRequisitesElement.SelectNodes("//*/details_statement/group_top_requisites") is { Count: 1 } list))
                    continue;

                if (list[0] is not XmlElement xmlElement)
                    continue;

                var result = GetGroupTopRequisites(xmlElement);
                return result;
            }

            return null;
        }

        /// <summary>
        /// A missing or unparsable date counts as absent (TryParse uses the current culture). Null
        /// is returned only when both strings are null or blank and the date failed; otherwise
        /// values are kept as read. Example: only registration_number present gives
        /// RegistrationNumber set and the other two null.
        /// </summary>
        private static GroupTopRequisites GetGroupTopRequisites(XmlElement groupTopRequisitesElement)
        {
            var organRegistRights = groupTopRequisitesElement.GetElementByTagName("organ_registr_rights");
            var dateFormation = groupTopRequisitesElement.GetElementByTagName("date_formation");
            var registrationNumber = groupTopRequisitesElement.GetElementByTagName("registration_number");

            var organRegistrRightsValue = organRegistRights?.InnerText;
            var dateFormationSucceed = DateTime.TryParse(dateFormation?.InnerText, out var dateFormationValue);
            var registrationNumberValue = registrationNumber?.InnerText;

            if (string.IsNullOrWhiteSpace(organRegistrRightsValue) &&
                string.IsNullOrWhiteSpace(registrationNumberValue) &&
                !dateFormationSucceed)
                return null;

            var result = new GroupTopRequisites
            {
                OrganRegistrRights = organRegistrRightsValue,
                DateFormation = dateFormationSucceed ? dateFormationValue : null,
                RegistrationNumber = registrationNumberValue,
            };
            return result;
        }

        /// <summary>
        /// Column names must match the SetValue calls here and in subclasses; the response_state
        /// columns are set by the 1.2.2 subclass and not by the 1.1.2 one. row_id and link_in_resp
        /// reject DBNull, and NewRow always sets them.
        /// </summary>
        private static DataTable CreateDataTable()
        {
            var table = new DataTable(EGRN_DATA);

            var rowIdColumn = table.Columns.Add("row_id", typeof(Guid));
            rowIdColumn.AllowDBNull = false;

            var linkInRespColumn = table.Columns.Add("link_in_resp", typeof(int));
            linkInRespColumn.AllowDBNull = false;

            table.Columns.Add("request_number", typeof(string));
            table.Columns.Add("organ_registr_rights", typeof(string));
            table.Columns.Add("date_formation", typeof(DateTime));
            table.Columns.Add("registration_number", typeof(string));
            
            table.Columns.Add("response_state_code", typeof(string));
            table.Columns.Add("response_state_name", typeof(string));
            table.Columns.Add("response_state_descr", typeof(string));
            table.Columns.Add("response_state_params", typeof(string));

            return table;
        }

        /// <summary>
        /// EgrnInfoLoader.CreateDataSet adds its tables to this same DataSet, so the statement save
        /// hands all of them to CreateTempTableAsync.
        /// </summary>
        private static DataSet CreateDataSet()
        {
            var dataSet = new DataSet();
            dataSet.Tables.Add(CreateDataTable());

            EgrnInfoLoader.CreateDataSet(dataSet);
            
            return dataSet;
        }

        private static DataRow NewRow(DataSet data, string tableName, int linkInResp, out Guid rowGuid)
        {
            var table = data.Tables[tableName];
            return NewRow(table, linkInResp, out rowGuid);
        }
        
        /// <summary>
        /// Each row gets a new Guid and is added to the table before being returned, so later
        /// SetValue calls edit a row already in the table.
        /// </summary>
        private static DataRow NewRow(DataTable table, int linkInResp, out Guid rowGuid)
        {
            var row = table.NewRow();
            rowGuid = Guid.NewGuid();
            row["row_id"] = rowGuid;
            row["link_in_resp"] = linkInResp;
            table.Rows.Add(row);

            return row;
        }
    }
}
