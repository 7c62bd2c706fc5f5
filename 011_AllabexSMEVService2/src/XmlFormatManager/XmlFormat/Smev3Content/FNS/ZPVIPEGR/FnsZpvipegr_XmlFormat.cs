/*
 * Stores the FNS ZPVIPEGR 4.0.1 response. ProcessingAsync tags the message type, deserializes the
 * root element into ZPVIPEGRResponse, and passes it with the integer link to ResponseSaveAsync.
 * That method builds a DataSet with one table and one row, loads it with CreateTempTableAsync, and
 * then runs dbo.FNS_ZPVIPEGR_RESP_SAVE on the same client.
 */
using Allabex.DbClient;
using Allabex.SMEV.DomainObjects.Data;
using Allabex.SMEV.DomainObjects.Smev3;
using Allabex.SMEV.Service2.XmlFormatManager.XmlProcessing;
using Allabex.SMEV.Utils.Extensions;
using Allabex.SMEV.XML.Extensions;
using Allabex.SMEV.XML.Serialization;
using System.Data;
using System.Xml;
using ZPVIPEGRResponse = Allabex.SMEV.XML.Data.XML.Smev3.FNS.ZPVIPEGR.v4_0_1.FnsZpvipegr_v4_0_1.ZPVIPEGRResponse;

namespace Allabex.SMEV.Service2.XmlFormatManager.XmlFormat.Smev3Content.FNS.ZPVIPEGR
{
    /// <summary>
    /// Формат XML ФНС м/в "Запрос на предоставление выписки в отношении индивидуального предпринимателя и ответ на него".
    /// </summary>
    public class FnsZpvipegr_XmlFormat : Smev3XmlFormat
    {
        private const string TABLE_MAIN = "zpvipegr_response";

        /// <inheritdoc/>
        public FnsZpvipegr_XmlFormat(XmlDocumentProcessing documentProcessing, IParentXmlFormat parentFormat, XmlElement element, Smev3XmlFormatDeps deps) : base(documentProcessing, parentFormat, element, deps)
        {
        }

        /// <inheritdoc/>
        public override async Task<XmlProcessingResult> ProcessingAsync(CancellationToken cancellationToken)
        {
            await Smev3SetInfoTypeAsync(Smev3InfoType.FNS_ZPVIPEGR, cancellationToken).ConfigureAwait(false);

            var response = Serializer.DeserializeFromXmlElement<ZPVIPEGRResponse>(Element);
            // A non-numeric Link makes int.Parse throw FormatException before any database work
            // starts.
            await ResponseSaveAsync(linkInResp: int.Parse(DocumentProcessing.ProcessingContext.Link), response, cancellationToken).ConfigureAwait(false);

            return XmlProcessingResult.Successful;
        }

        private async Task ResponseSaveAsync(int linkInResp, ZPVIPEGRResponse response, CancellationToken ct)
        {
            var data = FillDataSet(linkInResp, response);

            using KsDbClientAsync client = await GetDbClientAsync(ct).ConfigureAwait(false);
            await client.CreateTempTableAsync(data).ConfigureAwait(false);
            // The procedure takes no parameters. Its input is the table created just above on the
            // same client, so the order of these calls matters.
            await client.ExecuteNonQuerySpAsync("dbo.FNS_ZPVIPEGR_RESP_SAVE").ConfigureAwait(false);
        }

        private static DataSet FillDataSet(int linkInResp, ZPVIPEGRResponse response)
        {
            var ds = CreateDataSet();

            var row = NewRow(ds, TABLE_MAIN);
            row["link_in_resp"] = linkInResp;
            row["doc_id"] = response.ИдЗапрос;
            // ВидДок is mapped through GetXmlEnumValueByEnumValue, and ConvertExtension.To<int>
            // then converts the result for the int doc_type column.
            row["doc_type"] = ConvertExtension.To<int>(response.ВидДок.GetXmlEnumValueByEnumValue());

            return ds;
        }

        private static DataSet CreateDataSet()
        {
            var ds = new DataSet();

            DataTable dataTable = new(TABLE_MAIN);
            ds.Tables.Add(dataTable);
            dataTable.Columns.Add("link_in_resp", typeof(int));
            dataTable.Columns.Add("doc_id", typeof(string));
            dataTable.Columns.Add("doc_type", typeof(int));

            return ds;
        }
    }
}
