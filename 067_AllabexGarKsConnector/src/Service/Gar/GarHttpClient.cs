/*
 * Separate typed client so AddHttpClient gives the Gar upstream its own configuration.
 */
using Allabex.GarKs.Connector.Client;

namespace Allabex.GarKs.Connector.Service.Gar
{
    public class GarHttpClient : BaseHttpClient
    {
        public GarHttpClient(HttpClient httpClient) : base(httpClient)
        {
        }
    }
}
