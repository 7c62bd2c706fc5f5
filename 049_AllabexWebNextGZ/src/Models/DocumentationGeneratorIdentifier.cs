/*
 * Request shape read and written by Newtonsoft.Json. The JsonProperty attributes fix the
 * camel-case keys on the wire, so renaming a C# field does not change its JSON key.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Allabex.WebNext.GZ.Models
{
    public class DocumentationGeneratorIdentifier
    {
        [JsonProperty("fileName")]
        public string FileName;

        [JsonProperty("physFileName")]
        public string PhysFileName;

        [JsonProperty("linkList")]
        public List<int> LinkList;

        [JsonProperty("codeFile")]
        public string CodeFile;

        [JsonProperty("extension")]
        public string Extension;

        [JsonProperty("documentCode")]
        public string DocumentCode;

        [JsonProperty("generateMode")]
        public string GenerateMode;

        [JsonProperty("templateLink")]
        public int TemplateLink;

        /// <summary>
        /// ParamNames and ParamValues have no JsonProperty attribute, so Newtonsoft uses the field
        /// names themselves as keys.
        /// </summary>
        public string ParamNames;
        public string ParamValues;
    }
}
