/*
 * Separate typed client so AddHttpClient gives the GarKs upstream its own configuration.
 */
using Allabex.GarKs.Connector.Client;

namespace Allabex.GarKs.Connector.Service.GarKs
{
    public class GarKsHttpClient : BaseHttpClient
    {
        public GarKsHttpClient(HttpClient httpClient) : base(httpClient)
        {
        }
    }
}
