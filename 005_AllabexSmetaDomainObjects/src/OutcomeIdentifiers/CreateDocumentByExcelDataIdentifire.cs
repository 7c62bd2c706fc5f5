/*
 * Document identifier that also carries a DataSet and a Mode string; the DataSet is written to and
 * read from JSON through JsonDataSetConverter.
 */
using System.Data;
using Allabex.Core.Serialization;
using Allabex.Core.Serialization.Json;
using Allabex.Meta.DomainObjects.OutcomeIdentifiers;
using Newtonsoft.Json;

namespace Allabex.Smeta.DomainObjects.OutcomeIdentifiers
{
    [System.Serializable]
    [GenerateXmlSerializer]
    [JsonSerializable]
    public class CreateDocumentByExcelDataIdentifire: DocumentIdentifier
    {
        [JsonConverter(typeof(JsonDataSetConverter))]
        public DataSet Data { get; set; }

        public string Mode { get; set; }
    }
}
