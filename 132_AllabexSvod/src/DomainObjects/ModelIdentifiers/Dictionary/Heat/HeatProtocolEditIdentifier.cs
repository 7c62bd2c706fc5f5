using Allabex.Core.Identifiers;

namespace Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary.Heat
{
    /// <summary>
    /// A protocol of the heat tariffs (<see cref="LinkProtocol"/>); a new one copies <see cref="CopyLink"/>.
    /// </summary>
    public class HeatProtocolEditIdentifier : IOutcomeIdentifier
    {
        public int LinkProtocol { get; set; }

        public int? CopyLink { get; set; }
    }
}
