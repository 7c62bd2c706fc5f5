/*
 * Declares three small DTOs: session storage info serialized by Newtonsoft.Json under fixed
 * lower-camel keys, an OS platform and name pair, and image upload limits and options.
 */
using Newtonsoft.Json;

namespace Allabex.WebNext.Core
{
    public class SystemInfoSessionStorageDto
    {
        /// <summary>
        /// JsonProperty pins the keys to sqlCache, noSqlCache and name whatever the serializer's
        /// naming settings.
        /// </summary>
        [JsonProperty("sqlCache")]
        public string SqlCache { get; set; }
        [JsonProperty("noSqlCache")]
        public string NoSqlCache { get; set; }
        [JsonProperty("name")]
        public string Name { get; set; }
    }

    public class SystemInfoOSInfoDto
    {
        public string Platform;
        public string Name;
    }

    public class ImagesUploadSettingsDto
    {
        public int FileMaxSize;
        public string FileExtensions;
        public bool SignOnUpload;
        public bool ShowAutoConversionDialog;
        public PreviewPrimaryImage PreviewPrimaryImage;
    }

}
