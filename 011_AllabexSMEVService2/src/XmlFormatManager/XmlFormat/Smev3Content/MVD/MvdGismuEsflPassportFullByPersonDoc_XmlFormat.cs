/*
 * Handles a passport-by-person-document response element. It records the processing type,
 * deserializes the element and, unless the response matches a fixed set of test values, saves one
 * summary row to the database. The row is built in an in-memory DataSet with a single table whose
 * columns come from CreateHeadTable, and FillResponseData sets the link and rejection fields. The
 * private ResponseDataSaveAsync then sends the DataSet as a temporary table and calls a stored
 * procedure with the same link. The companion known-format class ties the response element name
 * and namespace to this handler.
 */
using Allabex.IdentityModel;
using Allabex.SMEV.DomainObjects.Data;
using Allabex.SMEV.DomainObjects.Smev3;
using Allabex.SMEV.Service2.XmlFormatManager.XmlProcessing;
using static Allabex.SMEV.XML.Data.XML.Smev3.MVD.GISMU_ESFL.commons.EsflCommonTypes_v1_0_0;
using static Allabex.SMEV.XML.Data.XML.Smev3.MVD.GISMU_ESFL.MvdGismuEsflPassportFullByPersonDoc_v1_0_0;
using Allabex.SMEV.XML.Extensions;
using Allabex.SMEV.XML.Serialization;
using System;
using System.Data;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;

namespace Allabex.SMEV.Service2.XmlFormatManager.XmlFormat.Smev3Content.MVD
{
    public class MvdGismuEsflPassportFullByPersonDoc_XmlFormat : Smev3XmlFormat
    {
        #region Ctor

        public MvdGismuEsflPassportFullByPersonDoc_XmlFormat(XmlDocumentProcessing documentProcessing, IParentXmlFormat parentFormat, XmlElement element, Smev3XmlFormatDeps deps)
            : base(documentProcessing, parentFormat, element, deps)
        {
        }

        #endregion Ctor

        /// <summary>
        /// The info type is set before deserializing, so it is recorded even when the response is a
        /// test response and nothing is saved.
        /// </summary>
        public override async Task<XmlProcessingResult> ProcessingAsync(CancellationToken cancellationToken)
        {
            // Установка типа обработки (для подтверждения входящего сообщения)
            await Smev3SetInfoTypeAsync(Smev3InfoType.ИДЕНТИФ, cancellationToken).ConfigureAwait(false);

            PassportFullByPersonDocResponse response = Serializer.DeserializeFromXmlElement<PassportFullByPersonDocResponse>(Element);
            // A test response ends processing as successful without any database write.
            if (IsTestResponse(response))
                return XmlProcessingResult.Successful;

            // int.Parse throws a FormatException if the context link is not numeric, so in that
            // case nothing is saved.
            await ResponseDataSaveAsync(int.Parse(DocumentProcessing.ProcessingContext.Link), response, cancellationToken).ConfigureAwait(false);

            return XmlProcessingResult.Successful;
        }

        private static bool IsTestResponse(PassportFullByPersonDocResponse response)
        {
            // Matches only when the payload is a PersonPassportFull whose PersonID equals the
            // fixed value and which holds exactly one passport entry that also matches. A
            // rejection payload, or zero or several entries, gives false.
            return response.Response is PersonPassportFull data && Equals("213574669700170832", data.PersonID) && data.PassportFull is { Count: 1 } && IsTestPassportFull(data.PassportFull[0]);
        }

        private static bool IsTestPassportFull(PassportFull passportFull)
        {
            if (passportFull is null)
                return false;
            // Null-conditional access passes a missing PersonDataDoc to the callees as null, and
            // they treat null as not a test.
            return IsTestPersonData(passportFull.PersonDataDoc?.PersonData) && IsTestDocument(passportFull.PersonDataDoc?.Document);
        }

        private static bool IsTestPersonData(PersonDataType personData)
        {
            if (personData is null)
                return false;
            return Equals("76679429583", personData.SNILS) && Equals("277647632497", personData.INN);
        }

        private static bool IsTestDocument(Document document)
        {
            if (document is null)
                return false;

            // Only a PassportRF document can match; any other document kind gives false.
            return document.Doc is PassportRF passportRF && IsTestPassportRF(passportRF);
        }

        private static bool IsTestPassportRF(PassportRF passportRF)
        {
            if (passportRF is null)
                return false;
            // This overload takes the wrapper type. It delegates the series and number check to
            // the overload for the inner type and also requires the issuer index to match.
            return IsTestPassportRF(passportRF.PassportRF1) && Equals("001-002", passportRF.IssuerIndex);
        }

        private static bool IsTestPassportRF(XML.Data.XML.Smev3.SmevSupplementaryCommons_v1_0_1.PassportRFType passportRF)
        {
            if (passportRF is null)
                return false;
            return Equals("4512", passportRF.Series) && Equals("123456", passportRF.Number);
        }

        /// <summary>
        /// Hides object.Equals(object, object) inside this class, so every comparison above is
        /// case-insensitive and culture-invariant. Two nulls compare equal, and null against a
        /// non-null string compares unequal.
        /// </summary>
        private static bool Equals(string a, string b)
        {
            return string.Equals(a, b, StringComparison.InvariantCultureIgnoreCase);
        }

        /// <summary>
        /// Protected so that derived handlers can reuse it. It builds the DataSet, fills its single
        /// row and passes it to the private overload that writes to the database.
        /// </summary>
        protected async Task ResponseDataSaveAsync(int linkInResp, PassportFullByPersonDocResponse response, CancellationToken ct)
        {
            var data = CreateDataSet();
            FillResponseData(linkInResp, data, response);
            await ResponseDataSaveAsync(linkInResp, data, ct).ConfigureAwait(false);
        }

        private static void FillResponseData(int linkInResp, DataSet data, PassportFullByPersonDocResponse response)
        {
            DataRow row = NewRow(data.Tables[0]);
            row["link_in_resp"] = linkInResp;
            // is_rejection starts as false, so a non-rejection response still produces a row with
            // only link_in_resp and this flag set, and the rejection columns are left unset.
            row["is_rejection"] = false;

            if (response.Response is RejectionType rejection)
            {
                row["is_rejection"] = true;
                // The rejection code enum is turned into a string to fit the string column.
                row["rejection_code"] = rejection.Code.GetXmlEnumValueByEnumValue();
                row["rejection_desc"] = rejection.Description;
            }
        }

        private static DataSet CreateDataSet()
        {
            var dataSet = new DataSet();
            dataSet.Tables.Add(CreateHeadTable());
            return dataSet;
        }

        /// <summary>
        /// Name of the DataSet's only table, which CreateTempTableAsync receives with the data.
        /// </summary>
        private const string HEAD_TABLE = "passport_full_by_person_doc";

        private static DataTable CreateHeadTable()
        {
            var table = new DataTable(HEAD_TABLE);
            // Column names and types must match what FillResponseData writes. A column name that
            // does not exist makes the DataRow indexer throw ArgumentException at run time.
            table.Columns.Add("link_in_resp", typeof(int));
            table.Columns.Add("is_rejection", typeof(bool));
            table.Columns.Add("rejection_code", typeof(string));
            table.Columns.Add("rejection_desc", typeof(string));
            return table;
        }

        private async Task ResponseDataSaveAsync(int linkInResp, DataSet data, CancellationToken ct)
        {
            // The client is disposed when the method returns, after the stored procedure has
            // finished.
            using var client = await GetDbClientAsync(ct).ConfigureAwait(false);
            // The temp table is created on the same client before the procedure call, so that it
            // exists when the procedure runs.
            await client.CreateTempTableAsync(data).ConfigureAwait(false);
            client.AddParameter("LinkInResp", linkInResp);
            await client.ExecuteNonQuerySpAsync("dbo.MvdPassportFullByPersonDocResponseSave").ConfigureAwait(false);
        }
    }

    /// <summary>
    /// Associates this handler with one element name plus namespace.
    /// </summary>
    public class KxfMvdGismuEsflPassportFullByPersonDoc : KnownXmlFormat<MvdGismuEsflPassportFullByPersonDoc_XmlFormat>
    {
        public KxfMvdGismuEsflPassportFullByPersonDoc()
            : base()
        {
            XmlElements.Add("PassportFullByPersonDocResponse", "urn://mvd/gismu/esfl/passport-full-by-person-doc-root/1.0.0");
        }
    }
}
