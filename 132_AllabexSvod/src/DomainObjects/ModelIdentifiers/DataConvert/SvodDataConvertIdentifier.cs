using Allabex.Core.Identifiers;

namespace Allabex.Svod.DomainObjects.ModelIdentifiers.DataConvert
{
    /// <summary>
    /// The identifier of a data conversion.
    /// </summary>
    public class SvodDataConvertIdentifier : IOutcomeIdentifier
    {
    }
}
