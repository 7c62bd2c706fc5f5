/*
 * Calls the Gar upstream through GarHttpClient: a hint search posted as JSON and two lookups sent
 * as GET query strings, each deserialized into object, so JSON objects and arrays come back as
 * JToken values.
 */
using Microsoft.AspNetCore.WebUtilities;
using Newtonsoft.Json;
using System.Text;

namespace Allabex.GarKs.Connector.Service.Gar
{
    public class GarService
    {
        private readonly GarHttpClient m_httpClient;

        public GarService(GarHttpClient httpClient)
        {
            m_httpClient = httpClient;
        }

        public async Task<object> GetAddressHintsAsync(string searchString, int addressType, CancellationToken cancellationToken)
        {
            var reqParam = new { searchString = searchString, addressType = addressType };
            // Anonymous property names become the JSON keys: searchString "main" and addressType 1
            // give {"searchString":"main","addressType":1}.
            var sbBody = JsonConvert.SerializeObject(reqParam);
            var content = new StringContent(sbBody, Encoding.UTF8, "application/json");

            var result = await m_httpClient.PostAsync<object>("GetAddressHint", content, cancellationToken);
            return result;
        }

        public async Task<object> GetAddressItemByIdAsync(string objectId, int addressType, CancellationToken cancellationToken)
        {
            var queryHolder = new Dictionary<string, string>
            {
                { "object_id", objectId },
                { "address_type", addressType.ToString() }
            };

            // QueryHelpers URL-encodes the values and appends them in dictionary order, e.g.
            // objectId "12" and addressType 1 give
            // "GetAddressItemById?object_id=12&address_type=1".
            var path = QueryHelpers.AddQueryString("GetAddressItemById", queryHolder);
            var result = await m_httpClient.GetAsync<object>(path, cancellationToken);
            return result;
        }

        public async Task<object> GetAddressItemByGuidAsync(string guid, int addressType, CancellationToken cancellationToken)
        {
            var queryHolder = new Dictionary<string, string>
            {
                { "object_guid", guid },
                { "address_type", addressType.ToString() }
            };

            // Same pattern with object_guid as the key, resolved against the client's base
            // address.
            var path = QueryHelpers.AddQueryString("GetAddressItemByGuid", queryHolder);
            var result = await m_httpClient.GetAsync<object>(path, cancellationToken);
            return result;
        }
    }
}
