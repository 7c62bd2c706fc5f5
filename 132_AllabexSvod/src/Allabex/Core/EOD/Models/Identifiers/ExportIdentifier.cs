using Allabex.Core.Identifiers;

namespace Allabex.Core.EOD.Models.Identifiers
{
    /// <summary>
    /// The identifier of an export run by script.
    /// </summary>
    public class ExportIdentifier : IOutcomeIdentifier
    {
    }
}
