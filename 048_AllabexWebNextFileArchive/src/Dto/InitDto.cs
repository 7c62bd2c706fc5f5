/*
 * Reports init state: a finished flag, archive and additional flags, a data source id and name,
 * and error information. Newtonsoft.Json writes and reads each property under the lowercase or
 * camelCase key named in its attribute.
 */
using Newtonsoft.Json;

using Allabex.Core.WebNext.Models.Error;
namespace Allabex.WebNext.FileArchive.Dto
{
    public class InitDto
    {
        [JsonProperty("finished")]
        public bool Finished { get; set; }
        [JsonProperty("isArchive")]
        public bool IsArchive { get; set; }
        [JsonProperty("isAdditional")]
        public bool IsAdditional { get; set; }
        [JsonProperty("dataSourceId")]
        public string DataSourceId { get; set; }
        [JsonProperty("dataSourceName")]
        public string DataSourceName { get; set; }
        [JsonProperty("errorInfo")]
        public ErrorInformation ErrorInfo { get; set; }
    }
}
