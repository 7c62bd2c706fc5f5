/*
 * Calls the GarKs upstream through GarKsHttpClient and returns each reply deserialized into a
 * GarKsOutcome envelope. Hint and item searches are POSTed as JSON bodies built from anonymous
 * objects; item lookups and levels are GETs with query strings built by QueryHelpers. Non-success
 * HTTP statuses throw from the client, while an upstream success=false arrives inside the
 * envelope.
 */
using Allabex.GarKs.Connector.Dto;
using Microsoft.AspNetCore.WebUtilities;
using Newtonsoft.Json;
using System.Text;

namespace Allabex.GarKs.Connector.Service.GarKs
{
    public class GarKsService
    {
        private readonly GarKsHttpClient m_httpClient;

        public GarKsService(GarKsHttpClient ksHttpClient)
        {
            m_httpClient = ksHttpClient;
        }

        public async Task<GarKsOutcome<List<object>>> GetAddressHintAsync(
            string searchString, int addressType, CancellationToken cancellationToken)
        {
            var reqParam = new { searchString = searchString, addressType = addressType };
            // Key names follow the anonymous properties, e.g.
            // {"searchString":"main","addressType":1}.
            var sbBody = JsonConvert.SerializeObject(reqParam);
            var content = new StringContent(sbBody, Encoding.UTF8, "application/json");

            // The relative path "addresshint" resolves against the base address, which
            // AddHttpService always ends with a slash.
            var data = await m_httpClient.PostAsync<GarKsOutcome<List<object>>>(
                "addresshint", content, cancellationToken);
            return data;
        }

        public async Task<GarKsOutcome<List<object>>> GetAddressItemsAsync(int addressLevel, int addressType, string namePart, string path, CancellationToken cancellationToken)
        {
            var reqParam = new { addressLevel = addressLevel, addressType = addressType, namePart = namePart, path = path };
            // A null namePart or path is still written, as "namePart":null, since Newtonsoft
            // includes nulls by default.
            var sbBody = JsonConvert.SerializeObject(reqParam);
            var content = new StringContent(sbBody, Encoding.UTF8, "application/json");
            var data = await m_httpClient.PostAsync<GarKsOutcome<List<object>>>(
                "getaddressitems", content, cancellationToken);
            return data;
        }

        public async Task<GarKsOutcome<object>> GetAddressItemByIdAsync(
            string objectId, int addressType, CancellationToken cancellationToken)
        {
            // address_type is listed first, so type 1 and id 12 give the path
            // GetAddressItemById?address_type=1&object_id=12.
            var queryHolder = new Dictionary<string, string>
            {
                { "address_type", addressType.ToString() },
                { "object_id", objectId },
            };

            var path = QueryHelpers.AddQueryString("GetAddressItemById", queryHolder);
            var data = await m_httpClient.GetAsync<GarKsOutcome<object>>(path, cancellationToken);
            return data;
        }

        public async Task<GarKsOutcome<object>> GetAddressItemByGuidAsync(
            string guid, int addressType, CancellationToken cancellationToken)
        {
            // The guid lookup goes to the "address" path with a guid key, e.g.
            // address?address_type=1&guid=, unlike the Gar upstream's GetAddressItemByGuid.
            var queryHolder = new Dictionary<string, string>
            {
                { "address_type", addressType.ToString() },
                { "guid", guid }
            };

            var path = QueryHelpers.AddQueryString("address", queryHolder);
            var data = await m_httpClient.GetAsync<GarKsOutcome<object>>(path, cancellationToken);
            return data;
        }

        public async Task<GarKsOutcome<List<int>>> GetLevelsAsync(
            int objectId, int addressType,
            CancellationToken cancellationToken)
        {
            // The int objectId is formatted with ToString, and Data is read as a list of integers.
            var queryHolder = new Dictionary<string, string>
            {
                { "object_id", objectId.ToString() },
                { "address_type", addressType.ToString() }
            };

            var path = QueryHelpers.AddQueryString("levels", queryHolder);
            var data = await m_httpClient.GetAsync<GarKsOutcome<List<int>>>(path, cancellationToken);
            return data;
        }
    }
}
