using Allabex.Core.Identifiers;

namespace Allabex.Core.EOD.Models.Identifiers
{
    /// <summary>
    /// The identifier of an import run by script.
    /// </summary>
    public class ImportIdentifier : IOutcomeIdentifier
    {
    }
}
