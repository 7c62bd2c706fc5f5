/*
 * Import request at the end of the chain TmRequestDto, TmIdRequestDto, TmDownloadRequestDto. It
 * adds operation and accept as plain strings.
 */
using Newtonsoft.Json;using System.Collections.Generic;                                                                                                                                       namespace Allabex.WebNext.Reports.Dto.TemplateManager
{
    public class TmImportRequestDto : TmDownloadRequestDto
    {
        [JsonProperty("operation")]
        public string Operation { get; set; }

        [JsonProperty("accept")]
        public string Accept { get; set; }
    }
}
