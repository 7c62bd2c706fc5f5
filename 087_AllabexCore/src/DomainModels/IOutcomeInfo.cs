using Allabex.Core.Data;
using Allabex.Core.Identifiers;

namespace Allabex.Core.DomainModels
{
    /// <summary>
    /// What a view shows: the outcome a model loaded, the identifier it was loaded for and the data
    /// source it came from.
    /// </summary>
    public interface IOutcomeInfo
    {
        object Outcome { get; set; }

        IOutcomeIdentifier OutcomeIdentifier { get; set; }

        DataSource DataSource { get; set; }
    }
}
