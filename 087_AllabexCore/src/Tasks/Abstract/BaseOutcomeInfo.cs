using Allabex.Core.Data;
using Allabex.Core.DomainModels;
using Allabex.Core.Identifiers;

namespace Allabex.Core.Tasks.Abstract
{
    /// <summary>
    /// The outcome info a task is given: the outcome, its identifier and its data source.
    /// </summary>
    public class BaseOutcomeInfo : IOutcomeInfo
    {
        public object Outcome { get; set; }

        public IOutcomeIdentifier OutcomeIdentifier { get; set; }

        public DataSource DataSource { get; set; }
    }
}
