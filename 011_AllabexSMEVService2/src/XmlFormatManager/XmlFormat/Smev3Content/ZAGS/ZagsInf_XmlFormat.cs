/*
 * Shared base for the ZAGS response formats. It turns any IZagsInfResponse into a two-table
 * DataSet and passes it to the stored procedure dbo.ZagsInfResponseSave. The protected
 * ZagsInfResponseSaveAsync parses the processing context Link as the integer key. It then opens a
 * database client, fills the DataSet, creates temp tables from it, and runs the procedure on the
 * same client. The main table gets one header row. The data table gets one row per item of
 * СведОтветАГССписок, and every row shares the same link_in_resp.
 */
using System.Data;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;
using Allabex.SMEV.DomainObjects.Data;
using Allabex.SMEV.Service2.XmlFormatManager.XmlProcessing;
using static Allabex.SMEV.XML.Data.XML.Smev3.ZAGS.ZagsInf;

namespace Allabex.SMEV.Service2.XmlFormatManager.XmlFormat.Smev3Content.ZAGS;

public abstract class ZagsInf_XmlFormat : Smev3XmlFormat
{
    private const string TABLE_MAIN = "zags_inf_response";
    private const string TABLE_DATA = "zags_inf_response_data";

    protected ZagsInf_XmlFormat(XmlDocumentProcessing documentProcessing, IParentXmlFormat parentFormat, XmlElement element, Smev3XmlFormatDeps deps) : base(documentProcessing, parentFormat, element, deps)
    {
    }

    protected async Task ZagsInfResponseSaveAsync(IZagsInfResponse response, CancellationToken ct)
    {
        // int.Parse throws if Link is null or is not an integer, and this happens before any
        // database client is opened.
        await ZagsInfResponseSaveAsync(int.Parse(DocumentProcessing.ProcessingContext.Link), response, ct).ConfigureAwait(false);
    }

    private async Task ZagsInfResponseSaveAsync(int linkInResp, IZagsInfResponse response, CancellationToken ct)
    {
        using (var client = await GetDbClientAsync(ct).ConfigureAwait(false))
        {
            var data = FillDataSet(linkInResp, response);

            // ExecuteNonQuerySpAsync is given no parameters, so the data reaches the procedure
            // only through the temp tables created first on this same client.
            await client.CreateTempTableAsync(data).ConfigureAwait(false);
            await client.ExecuteNonQuerySpAsync("dbo.ZagsInfResponseSave").ConfigureAwait(false);
        }
    }

    private static DataSet FillDataSet(int linkInResp, IZagsInfResponse response)
    {
        var data = CreateDataSet();
        var dr = NewRow(data.Tables[TABLE_MAIN]);
        dr["link_in_resp"] = linkInResp;
        dr["req_id"] = response.ИдЗапрос;
        dr["data_date"] = response.ДатаСвед;
        dr["doc_count"] = response.КолДок;
        // A DataRow cell needs DBNull.Value rather than null, so a missing ТипАГСЗапросЧисл is
        // stored as DBNull.
        dr["ags_type"] = (response.ТипАГСЗапросЧисл != null) ? response.ТипАГСЗапросЧисл : System.DBNull.Value;

        if (response.СведОтветАГССписок != null)
        {
            foreach (var info in response.СведОтветАГССписок)
            {
                dr = NewRow(data.Tables[TABLE_DATA]);
                dr["link_in_resp"] = linkInResp;
                dr["doc_id"] = info.ИдДок;
                dr["result_code"] = info.РезОбрабЧисл;
            }
        }

        return data;
    }

    private static DataSet CreateDataSet()
    {
        var ds = new DataSet();

        var table = new DataTable(TABLE_MAIN);
        ds.Tables.Add(table);

        table.Columns.Add("link_in_resp", typeof(int));

        table.Columns.Add("req_id", typeof(string));
        table.Columns.Add("data_date", typeof(System.DateTime));
        table.Columns.Add("doc_count", typeof(int));
        table.Columns.Add("ags_type", typeof(int));

        table = new DataTable(TABLE_DATA);
        ds.Tables.Add(table);

        table.Columns.Add("link_in_resp", typeof(int));
        table.Columns.Add("doc_id", typeof(string));
        table.Columns.Add("result_code", typeof(int));

        return ds;
    }
}
