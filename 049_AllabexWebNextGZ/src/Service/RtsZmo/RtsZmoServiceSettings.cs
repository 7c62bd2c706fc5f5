/*
 * Holds the endpoint Url and ClientId, bound from the configuration section NAME.
 */
namespace Allabex.WebNext.GZ.Service.RtsZmo
{
    public class RtsZmoServiceSettings
    {
        public const string NAME = "RtsZmoServiceSettings";

        public string Url { get; init; }

        public string ClientId { get; init; }
    }
}
