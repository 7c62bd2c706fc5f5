/*
 * Queries the Gar address service through GarHttpClientWrapper. A hint search POSTs a JSON body;
 * lookups by id or guid send GETs with encoded query strings. Results are deserialized as plain
 * object, so callers receive Newtonsoft JObject or JArray trees without a typed envelope.
 */
using Microsoft.AspNetCore.WebUtilities;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Allabex.WebNext.GZ.Service.HttpClientWrapper;


namespace Allabex.WebNext.GZ.Service.GarService
{
    public class GarService
    {
        private readonly IHttpClientWrapper m_httpClient;

        public GarService(GarHttpClientWrapper httpClient)
        {
            m_httpClient = httpClient;
        }

        public async Task<object> GetAddressHintAsync(string searchString, int addressType, CancellationToken cancellationToken)
        {
            var data = new { search_string = searchString, address_type = addressType };

            string json = JsonConvert.SerializeObject(data);

            using var content = new StringContent(json, Encoding.UTF8, "application/json");
            // Deserializing to object returns the raw JSON token tree as the result; no success
            // flag is checked here.
            return await m_httpClient.PostAsync<object>("GetAddressHint", content, cancellationToken);
        }

        public async Task<object> GetAddressItemByIdAsync(string objectId, int addressType, CancellationToken cancellationToken)
        {
            var queryParams = new Dictionary<string, string>
            {
                ["object_id"] = objectId,
                ["address_type"] = addressType.ToString()
            };

            // Both values are URL-encoded, so an objectId holding '&' or spaces cannot break the
            // query string.
            var fullUrl = QueryHelpers.AddQueryString("GetAddressItemById", queryParams);

            return await m_httpClient.GetAsync<object>(fullUrl, cancellationToken);
        }

        public async Task<object> GetAddressItemByGuidAsync(string guid, int addressType, CancellationToken cancellationToken)
        {
            var queryParams = new Dictionary<string, string>
            {
                ["object_guid"] = guid,
                ["address_type"] = addressType.ToString()
            };

            // This service expects the key "object_guid", whereas GarKsService sends "guid".
            var fullUrl = QueryHelpers.AddQueryString("GetAddressItemByGuid", queryParams);

            return await m_httpClient.GetAsync<object>(fullUrl, cancellationToken);
        }
    }
}
