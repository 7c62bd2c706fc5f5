/*
 * Sends one SOAP 1.1 GetEgrul call per search and turns the answer into a string-typed DataTable
 * named "Egrul". The request is posted as UTF-8 text/xml with the GetEgrul SOAPAction header. A
 * SOAP fault in the answer becomes a SoftException carrying its faultstring. Otherwise the HTTP
 * status is checked, and every Organization element found anywhere in the answer becomes one row.
 */
using System.Data;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using Allabex.Core.Collections;
using Allabex.Core.Exceptions;
using Allabex.Webservice.Client;

namespace Allabex.Core.Addins.Egrul
{
    /// <summary>
    /// Loads register records from the register's SOAP 1.1 service (namespace urn:egrul): the
    /// request GetEgrul with the search code, the answer GetEgrulResponse with an Organization element
    /// per entity, whose child elements become the columns of the table.
    /// </summary>
    public class EgrulSoapDataLoader : IEgrulDataLoader
    {
        private static readonly XNamespace Soap = "http://schemas.xmlsoap.org/soap/envelope/";
        private static readonly XNamespace Egrul = "urn:egrul";

        private readonly HttpClient m_client;
        private readonly string m_url;

        public EgrulSoapDataLoader(HttpClient client, string url)
        {
            m_client = client;
            m_url = url;
        }

        public async Task<DataTable> LoadAsync(string searchCode, SerializableStringDictionary parameters, CancellationToken cancellationToken = default)
        {
            // A null search code is sent as an empty SearchCode element, not left out of the
            // request.
            var request = new XDocument(new XElement(Soap + "Envelope", new XAttribute(XNamespace.Xmlns + "soap", Soap),
                new XElement(Soap + "Body", new XElement(Egrul + "GetEgrul", new XElement(Egrul + "SearchCode", searchCode ?? string.Empty)))));
            using var content = new StringContent(request.ToString(), Encoding.UTF8, "text/xml");
            // The SOAPAction value keeps its quotes, as SOAP 1.1 writes it.
            content.Headers.Add("SOAPAction", "\"urn:egrul/GetEgrul\"");
            using var response = await m_client.PostAsync(m_url, content, cancellationToken).ConfigureAwait(false);
            var answer = XDocument.Parse(await response.Content.ReadAsStringAsync(cancellationToken).ConfigureAwait(false));

            // The fault check comes before EnsureSuccessStatusCode. SOAP 1.1 services send faults
            // with HTTP 500, so checking the status first would hide the service's faultstring
            // behind a generic HTTP error. An answer that is not XML makes XDocument.Parse throw
            // before either check.
            var fault = answer.Descendants(Soap + "Fault").FirstOrDefault();
            if (fault != null)
                throw new SoftException("Ошибка сервиса ЕГРЮЛ: " + fault.Element("faultstring")?.Value);
            response.EnsureSuccessStatusCode();

            var table = new DataTable("Egrul");
            foreach (var organization in answer.Descendants(Egrul + "Organization"))
            {
                // Columns grow as new child names appear. If the first Organization has INN and
                // NAME and the second adds OGRN, the first row holds DBNull under OGRN. An answer
                // with no Organization gives a table with no columns and no rows.
                foreach (var field in organization.Elements().Where(e => !table.Columns.Contains(e.Name.LocalName)))
                    table.Columns.Add(field.Name.LocalName, typeof(string));
                var row = table.NewRow();
                // When one Organization repeats a child name, the later element's value overwrites
                // the earlier one in the row.
                foreach (var field in organization.Elements())
                    row[field.Name.LocalName] = field.Value;
                table.Rows.Add(row);
            }
            return table;
        }
    }
}
