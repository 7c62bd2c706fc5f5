using Allabex.Core.Identifiers;
using Allabex.Core.EOD.Models;

namespace Allabex.Core.EOD.Models.Identifiers
{
    /// <summary>
    /// The identifier of a script step: the direction of the script and the identifier of the
    /// import or export it belongs to.
    /// </summary>
    public class BrickIdentifier : IOutcomeIdentifier
    {
        public TransformDirection Direction { get; set; }

        public IOutcomeIdentifier ImportIdentifier { get; set; }
    }
}
