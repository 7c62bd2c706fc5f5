using Allabex.Core.Identifiers;

namespace Allabex.Svod.DomainObjects.ModelIdentifiers.CalculateOptions
{
    /// <summary>
    /// The calculation settings of the form <see cref="FormLink"/>, edited (<see cref="EditMode"/>)
    /// or made anew.
    /// </summary>
    public class CalculateFormOptSettingsIdentifier : IOutcomeIdentifier
    {
        public int FormLink { get; set; }

        public bool EditMode { get; set; }
    }
}
