namespace Allabex.Smeta.DomainObjects.OutcomeIdentifiers;

using System.Data;

using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Allabex.Core.Serialization;
using Allabex.Json.Converters.Dataset;

using Newtonsoft.Json;

/// <summary>
/// Represents the identifier for create document from excel data.
/// </summary>
[GenerateXmlSerializer]
[Serializable]
public class CreateDocumentByExcelDataIdentifier : DocumentIdentifier
{
    /// <summary>
    /// Gets or sets Data.
    /// </summary>
    [JsonConverter(typeof(JsonDataSetConverter))]
    public DataSet Data { get; set; }

    /// <summary>
    /// Gets or sets rest or prov mode for global document.
    /// </summary>
    public string Mode { get; set; }
}
