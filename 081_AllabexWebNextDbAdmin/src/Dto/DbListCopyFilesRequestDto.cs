/*
 * Wraps the file-name-to-size map; the JsonProperty attribute marks it for Newtonsoft.Json
 * serialization.
 */
namespace Allabex.WebNext.DbAdmin.Dto
{
    using Newtonsoft.Json;

    public class DbListCopyFilesRequestDto
    {
        [JsonProperty]
        public CopyDbFilesDto files { get; set; }        
    }
}
