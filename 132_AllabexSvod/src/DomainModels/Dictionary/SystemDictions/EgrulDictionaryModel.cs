using System.Data;
using System.Globalization;
using System.Net.Http;
using System.Text;
using System.Xml.Linq;
using Allabex.Core.DomainControllers.Abstract;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Dictionary.Abstract;
using Allabex.Svod.DomainModels.Options;

namespace Allabex.Svod.DomainModels.Dictionary.SystemDictions
{
    /// <summary>
    /// The dictionary of the legal-entity register (EGRUL): the register's records of an INN, read from
    /// the register's SOAP 1.1 service (namespace urn:egrul, request GetEgrul with the search code,
    /// an Organization element per record) at the address of the option EGRUL_SERVICE_URL. The
    /// child elements of a record become the columns of the table (besides DATE_REG, DATE_END, NAME
    /// and SNAME, which every table has); the DATE_* fields are dates. As the list of the dictionary
    /// (entity DICTIONARY_EGRUL) it keeps the register's records of the INNs synchronised.
    /// </summary>
    [KnownEntityID("DICTIONARY_EGRUL")]
    public class EgrulDictionaryModel : BaseDictionaryModel
    {
        private static readonly XNamespace Soap = "http://schemas.xmlsoap.org/soap/envelope/";
        private static readonly XNamespace Egrul = "urn:egrul";

        private readonly OptionsLoader m_optionsLoader;
        private readonly HttpClient m_httpClient;

        public EgrulDictionaryModel(BaseModelDeps baseModelDeps, OptionsLoader optionsLoader, HttpClient httpClient)
            : this(baseModelDeps, new LoadDataProxy(), optionsLoader, httpClient)
        {
        }

        public EgrulDictionaryModel(BaseModelDeps baseModelDeps, LoadDataProxy loadDataProxy, OptionsLoader optionsLoader, HttpClient httpClient)
            : base(baseModelDeps, loadDataProxy)
        {
            m_optionsLoader = optionsLoader;
            m_httpClient = httpClient;
        }

        /// <summary>
        /// The register's records of <paramref name="inn"/>. Unless <paramref name="ignoreDateEnd"/> is
        /// set, records that ended (DATE_END before today) are left out. A fault of the service comes
        /// back as the error message with no table.
        /// </summary>
        public async Task<(DataTable EgrulDataTable, string ErrorMessage)> GetDataFromEGRULAsync(string inn, bool ignoreDateEnd, CancellationToken cancellationToken = default)
        {
            var options = await m_optionsLoader.GetOptionsAsync(DataSource, "EGRUL_SERVICE_URL").ConfigureAwait(false);
            var url = options.GetString("EGRUL_SERVICE_URL", string.Empty);
            if (string.IsNullOrEmpty(url))
                return (null, "Не задан адрес сервиса ЕГРЮЛ (EGRUL_SERVICE_URL)");

            var request = new XDocument(new XElement(Soap + "Envelope", new XAttribute(XNamespace.Xmlns + "soap", Soap),
                new XElement(Soap + "Body", new XElement(Egrul + "GetEgrul", new XElement(Egrul + "SearchCode", inn ?? string.Empty)))));
            using var content = new StringContent(request.ToString(), Encoding.UTF8, "text/xml");
            content.Headers.Add("SOAPAction", "\"urn:egrul/GetEgrul\"");
            using var response = await m_httpClient.PostAsync(url, content, cancellationToken).ConfigureAwait(false);
            var answer = XDocument.Parse(await response.Content.ReadAsStringAsync(cancellationToken).ConfigureAwait(false));

            var fault = answer.Descendants(Soap + "Fault").FirstOrDefault();
            if (fault != null)
                return (null, fault.Element("faultstring")?.Value);
            response.EnsureSuccessStatusCode();

            // the columns every record has (dates of registration and of ending, full and short name)
            var table = new DataTable("EGRUL") { Columns = { { "DATE_REG", typeof(DateTime) }, { "DATE_END", typeof(DateTime) }, { "NAME", typeof(string) }, { "SNAME", typeof(string) } } };
            foreach (var record in answer.Descendants(Egrul + "Organization"))
            {
                foreach (var field in record.Elements().Where(e => !table.Columns.Contains(e.Name.LocalName)))
                    table.Columns.Add(field.Name.LocalName, field.Name.LocalName.StartsWith("DATE_", StringComparison.OrdinalIgnoreCase) ? typeof(DateTime) : typeof(string));
                var row = table.NewRow();
                foreach (var field in record.Elements().Where(e => !string.IsNullOrEmpty(e.Value)))
                {
                    row[field.Name.LocalName] = table.Columns[field.Name.LocalName].DataType == typeof(DateTime)
                        ? DateTime.Parse(field.Value, CultureInfo.InvariantCulture)
                        : field.Value;
                }
                if (ignoreDateEnd || row["DATE_END"] is DBNull || (DateTime)row["DATE_END"] >= DateTime.Today)
                    table.Rows.Add(row);
            }
            return (table, null);
        }
        /// <summary>
        /// Synchronises the records of the INN with the register: its current records are written
        /// to the dictionary (the INN as the code, the name, the dates of registration and ending,
        /// dbo.base_dictionary_save); the protocol gets a line (the INN, the result): the service's
        /// fault, no data, or the number of records loaded.
        /// </summary>
        public async Task SyncWithEGRULAsync(string inn, DataTable protocol, CancellationToken cancellationToken = default)
        {
            var egrulData = await GetDataFromEGRULAsync(inn, false, cancellationToken).ConfigureAwait(false);
            if (!string.IsNullOrEmpty(egrulData.ErrorMessage))
            {
                protocol.Rows.Add(inn, $"Сервис ЕГРЮЛ: {egrulData.ErrorMessage}");
                return;
            }
            if (egrulData.EgrulDataTable == null || egrulData.EgrulDataTable.Rows.Count == 0)
            {
                protocol.Rows.Add(inn, string.Format("Нет данных для инн = {0}", inn));
                return;
            }
            var records = new DataTable();
            records.Columns.Add("entity_id", typeof(string));
            records.Columns.Add("code", typeof(string));
            records.Columns.Add("name", typeof(string));
            records.Columns.Add("date_begin", typeof(DateTime));
            records.Columns.Add("date_end", typeof(DateTime));
            foreach (DataRow row in egrulData.EgrulDataTable.Rows)
                records.Rows.Add(EntityID?.Value, inn, row["NAME"], row["DATE_REG"], row["DATE_END"]);
            await SaveRecordsAsync(records, cancellationToken).ConfigureAwait(false);
            protocol.Rows.Add(inn, string.Format("Загружено записей: {0}", records.Rows.Count));
        }
    }
}
