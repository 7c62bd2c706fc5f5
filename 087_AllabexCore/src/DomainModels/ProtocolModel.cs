using Allabex.Core.Data;
using Allabex.Core.Identifiers;

namespace Allabex.Core.DomainModels
{
    /// <summary>
    /// A protocol to show (its <see cref="Outcome"/> the HTML of the protocol) under its title.
    /// </summary>
    public class ProtocolModel : IOutcomeInfo
    {
        public object Outcome { get; set; }

        public IOutcomeIdentifier OutcomeIdentifier { get; set; }

        public DataSource DataSource { get; set; }

        public string Title { get; set; }
    }
}
