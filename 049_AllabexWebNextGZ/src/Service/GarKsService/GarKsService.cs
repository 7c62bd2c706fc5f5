/*
 * Sends address queries to the GarKs service through GarKsHttpClientWrapper. The hint and
 * item-list lookups POST a JSON body built from an anonymous object. The id, guid and levels
 * lookups issue GETs whose query strings come from QueryHelpers. Each reply is deserialized into a
 * GarKsOutcome with its own payload type. A non-success status comes back as the exception thrown
 * by the wrapper, not as an outcome.
 */
using Microsoft.AspNetCore.WebUtilities;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Allabex.WebNext.GZ.Service.HttpClientWrapper;

namespace Allabex.WebNext.GZ.Service.GarKsService
{
    public class GarKsService
    {
        private readonly IHttpClientWrapper m_httpClient;

        public GarKsService(GarKsHttpClientWrapper httpClient)
        {
            m_httpClient = httpClient;
        }

        public async Task<GarKsOutcome<List<object>>> GetAddressHintAsync(string searchString, int addressType, CancellationToken cancellationToken)
        {
            // Newtonsoft writes the anonymous property names verbatim, so they form the wire
            // contract; ("Main", 1) becomes {"search_string":"Main","address_type":1}.
            var data = new { search_string = searchString, address_type = addressType };

            string json = JsonConvert.SerializeObject(data);

            // The using scope disposes the content only after the awaited post finishes, so the
            // body is still intact while it is being sent.
            using var content = new StringContent(json, Encoding.UTF8, "application/json");
            return await m_httpClient.PostAsync<GarKsOutcome<List<object>>>("addresshint", content, cancellationToken);
        }

        public async Task<GarKsOutcome<List<object>>> GetAddressItemsAsync(int addressLevel, int addressType, string namePart, string path, CancellationToken cancellationToken)
        {
            // A null namePart or path is still written as a JSON null key, because Newtonsoft
            // includes null members by default.
            var data = new { level = addressLevel, address_type = addressType, name_part = namePart, path_element = path };

            string json = JsonConvert.SerializeObject(data);

            using var content = new StringContent(json, Encoding.UTF8, "application/json");
            return await m_httpClient.PostAsync<GarKsOutcome<List<object>>>("getaddressitems", content, cancellationToken);
        }

        public async Task<GarKsOutcome<object>> GetAddressItemByIdAsync(string objectId, int addressType, CancellationToken cancellationToken)
        {
            var queryParams = new Dictionary<string, string>
            {
                ["address_type"] = addressType.ToString(),
                ["object_id"] = objectId,
            };

            // AddQueryString URL-encodes each value, so objectId "12" with type 2 yields
            // "GetAddressItemById?address_type=2&object_id=12", which resolves relative to the
            // base address.
            var fullUrl = QueryHelpers.AddQueryString("GetAddressItemById", queryParams);

            return await m_httpClient.GetAsync<GarKsOutcome<object>>(fullUrl, cancellationToken);
        }

        public async Task<GarKsOutcome<object>> GetAddressItemByGuidAsync(string guid, int addressType, CancellationToken cancellationToken)
        {
            var queryParams = new Dictionary<string, string>
            {
                ["address_type"] = addressType.ToString(),
                ["guid"] = guid,
            };

            // Unlike GarService, this lookup sends the identifier under the "guid" key to the
            // "address" path.
            var fullUrl = QueryHelpers.AddQueryString("address", queryParams);

            return await m_httpClient.GetAsync<GarKsOutcome<object>>(fullUrl, cancellationToken);
        }

        /// <summary>
        /// Here objectId is an int, converted to text for the query, and the payload is a list of
        /// ints rather than raw objects.
        /// </summary>
        public async Task<GarKsOutcome<List<int>>> GetLevelsAsync(int objectId, int addressType, CancellationToken cancellationToken)
        {
            var queryParams = new Dictionary<string, string>
            {
                ["object_id"] = objectId.ToString(),
                ["address_type"] = addressType.ToString(),
            };

            var fullUrl = QueryHelpers.AddQueryString("levels", queryParams);

            return await m_httpClient.GetAsync<GarKsOutcome<List<int>>>(fullUrl, cancellationToken);
        }
    }
}
