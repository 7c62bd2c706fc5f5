/*
 * Adds the isNewVersionDb flag to TmRequestDto's template name and id. TmDownloadRequestDto, and
 * through it TmImportRequestDto, inherit it.
 */
using Allabex.WebNext.Reports;using Allabex.WebNext.Core;using Newtonsoft.Json;                                                                                                                                       namespace Allabex.WebNext.Reports.Dto.TemplateManager
{
    public class TmIdRequestDto: TmRequestDto
    {
        [JsonProperty("isNewVersionDb")]
        public bool IsNewVersionDb { get; set; }
    }
}
