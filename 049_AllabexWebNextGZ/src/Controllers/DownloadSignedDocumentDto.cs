/*
 * Plain data holder for a signed-document download that Newtonsoft.Json can bind by property name;
 * only PreviewPrimaryImage has an explicit JSON key, and it may be null.
 */
using Allabex.Core.WebNext.Models;
using Newtonsoft.Json;

namespace Allabex.WebNext.GZ.Controllers
{
    public class DownloadSignedDocumentDto
    {
        /// <summary>
        /// Stays false when the incoming JSON has no fromButton key.
        /// </summary>
        public bool fromButton { get; set; } = false;

        public string docLink { get; set; }
        public string docCode { get; set; }
        public string name { get; set; }
        public string path { get; set; }
        public string link { get; set; }
        public bool preview { get; set; }
        public bool previewForce { get; set; }
        public bool force { get; set; }

        public string org_code { get; set; }
        public string image_id { get; set; }

        /// <summary>
        /// The explicit name binds the camelCase key previewPrimaryImage to this PascalCase
        /// property.
        /// </summary>
        [JsonProperty("previewPrimaryImage")]
        public PreviewPrimaryImage? PreviewPrimaryImage { get; set; }
    }
}
