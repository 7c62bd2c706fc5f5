/*
 * Stores FNS IDERN 1.0.0 responses, which pair document ids with ИдЕРН values. ProcessingAsync
 * records the message type and deserializes the root element. It then builds a two-table DataSet:
 * one header row for the response, plus one row for each usable result entry. The DataSet is
 * loaded with CreateTempTableAsync, and then dbo.fns_idern_resp_save runs on the same client.
 */
using Allabex.SMEV.DomainObjects.Data;
using Allabex.SMEV.DomainObjects.Smev3;
using Allabex.SMEV.Service2.XmlFormatManager.XmlProcessing;
using Allabex.SMEV.XML.Serialization;
using System.Data;

namespace Allabex.SMEV.Service2.XmlFormatManager.XmlFormat.Smev3Content.FNS.IDERN
{
    using XML = Allabex.SMEV.XML.Data.XML.Smev3.FNS.IDERN.v1_0_0.IdErn_v1_0_0;

    public class IdErn_v1_0_0_XmlFormat : Smev3XmlFormat
    {
        private const string TABLE_MAIN = "idern_response";
        private const string TABLE_DATA = "idern_data";

        public IdErn_v1_0_0_XmlFormat(XmlDocumentProcessing documentProcessing, IParentXmlFormat parentFormat, System.Xml.XmlElement element, Smev3XmlFormatDeps deps) : base(documentProcessing, parentFormat, element, deps)
        {
        }

        public override async Task<XmlProcessingResult> ProcessingAsync(CancellationToken cancellationToken)
        {
            await Smev3SetInfoTypeAsync(Smev3InfoType.FNS_IDERN, cancellationToken).ConfigureAwait(false);

            var response = Serializer.DeserializeFromXmlElement<XML.IDERNResponse>(Element);

            await ResponseSaveAsync(linkInResp: int.Parse(DocumentProcessing.ProcessingContext.Link), response, cancellationToken).ConfigureAwait(false);

            return XmlProcessingResult.Successful;
        }

        private async Task ResponseSaveAsync(int linkInResp, XML.IDERNResponse response, CancellationToken ct)
        {
            DataSet data = FillDataSet(linkInResp, response);

            using KsDbClientAsync client = await GetDbClientAsync(ct).ConfigureAwait(false);
            await client.CreateTempTableAsync(data).ConfigureAwait(false);
            // The procedure call takes no parameters, so its input can only be the data loaded
            // just above on this client. The two calls must stay in this order.
            await client.ExecuteNonQuerySpAsync("dbo.fns_idern_resp_save").ConfigureAwait(false);
        }

        private static DataSet FillDataSet(int linkInResp, XML.IDERNResponse response)
        {
            var ds = CreateDataSet();

            var row = NewRow(ds, TABLE_MAIN);
            row["link_in_resp"] = linkInResp;
            row["resp_id"] = response.ИдОтвет;
            row["resp_date"] = response.ДатаОтвет;
            // РезЗапрос is dereferenced here without a null check, so a response that lacks it
            // throws NullReferenceException.
            row["req_id"] = response.РезЗапрос.ИдСвед;

            // If there are no result entries, the DataSet still holds the header row and an empty
            // idern_data table.
            if (response.РезЗапрос.РезОбраб == null) { return ds; }

            foreach (var item in response.РезЗапрос.РезОбраб)
            {
                XML.ОтветРезЗапросРезОбраб resp = item as XML.ОтветРезЗапросРезОбраб;

                // An entry is skipped without error if it is of another type, has a blank ИдДок,
                // or has a missing СведФЛ or blank ИдЕРН. For example, three entries where one
                // lacks СведФЛ give two data rows.
                if (resp == null
                    || string.IsNullOrWhiteSpace(resp.ИдДок)
                    || string.IsNullOrWhiteSpace(resp.СведФЛ?.ИдЕРН))
                { continue; }

                // Each kept entry becomes a row with the same link_in_resp value as the header
                // row.
                row = NewRow(ds, TABLE_DATA);
                row["link_in_resp"] = linkInResp;
                row["doc_id"] = resp.ИдДок;
                row["ern_id"] = resp.СведФЛ.ИдЕРН;
            }

            return ds;
        }

        private static DataSet CreateDataSet()
        {
            var ds = new DataSet();

            DataTable dataTable = new(TABLE_MAIN);
            ds.Tables.Add(dataTable);
            dataTable.Columns.Add("link_in_resp", typeof(int));
            dataTable.Columns.Add("resp_id", typeof(string));
            dataTable.Columns.Add("resp_date", typeof(DateTime));
            dataTable.Columns.Add("req_id", typeof(string));

            dataTable = new(TABLE_DATA);
            ds.Tables.Add(dataTable);
            dataTable.Columns.Add("link_in_resp", typeof(int));
            dataTable.Columns.Add("doc_id", typeof(string));
            dataTable.Columns.Add("ern_id", typeof(string));

            return ds;
        }
    }
}
