using Allabex.Core.Identifiers;

namespace Allabex.Svod.DomainObjects.ModelIdentifiers.DataConvert
{
    /// <summary>
    /// The identifier of a data conversion.
    /// </summary>
    public class SvodDataConvertIdentifier : IOutcomeIdentifier
    {
        /// <summary>What the conversion screen is opened for.</summary>
        public DataConvertMode Mode { get; set; }
    }
}
