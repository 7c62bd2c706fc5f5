using Allabex.Core.Identifiers;

namespace Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary.Heat
{
    /// <summary>
    /// An order of the heat tariffs (<see cref="LinkPrikaz"/>); a new one copies <see cref="CopyLink"/>.
    /// </summary>
    public class HeatPrikazIdentifier : IOutcomeIdentifier
    {
        public int LinkPrikaz { get; set; }

        public int? CopyLink { get; set; }
    }
}
