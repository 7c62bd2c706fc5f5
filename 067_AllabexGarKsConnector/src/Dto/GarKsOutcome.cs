/*
 * Envelope returned by the GarKs upstream and deserialized by BaseHttpClient: a success flag,
 * message, version and a payload of type T.
 */
using System.Text.Json.Serialization;

namespace Allabex.GarKs.Connector.Dto
{
    public class GarKsOutcome<T>
    {
        [JsonPropertyName("success")]
        public bool Success { get; set; }

        [JsonPropertyName("message")]
        public string Message { get; set; }

        [JsonPropertyName("version")]
        public string Version { get; set; }

        [JsonPropertyName("data")]
        public T Data { get; set; }
    }
}
