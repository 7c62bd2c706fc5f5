using System.Data;
using System.Globalization;
using System.Net.Http;
using System.Text;
using System.Xml.Linq;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Options;

namespace Allabex.Svod.DomainModels.Dictionary.SystemDictions
{
    /// <summary>
    /// The dictionary of the legal-entity register (EGRUL): the register's records of an INN, read from
    /// the register's SOAP 1.1 service (namespace urn:egrul, request GetEgrul with the search code,
    /// an Organization element per record) at the address of the option EGRUL_SERVICE_URL. The
    /// child elements of a record become the columns of the table (besides DATE_REG, DATE_END, NAME
    /// and SNAME, which every table has); the DATE_* fields are dates.
    /// </summary>
    public class EgrulDictionaryModel : BaseModel
    {
        private static readonly XNamespace Soap = "http://schemas.xmlsoap.org/soap/envelope/";
        private static readonly XNamespace Egrul = "urn:egrul";

        private readonly OptionsLoader m_optionsLoader;
        private readonly HttpClient m_httpClient;

        public EgrulDictionaryModel(BaseModelDeps baseModelDeps, OptionsLoader optionsLoader, HttpClient httpClient)
            : base(baseModelDeps)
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
    }
}
