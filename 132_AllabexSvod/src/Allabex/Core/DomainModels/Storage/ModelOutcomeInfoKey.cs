using Allabex.Core.Identifiers;

namespace Allabex.Core.DomainModels.Storage
{
    /// <summary>
    /// The key of an outcome a model holds: the identifier of the outcome.
    /// </summary>
    public class ModelOutcomeInfoKey
    {
        public ModelOutcomeInfoKey(IOutcomeIdentifier outcomeID)
        {
            OutcomeID = outcomeID;
        }

        public IOutcomeIdentifier OutcomeID { get; private set; }
    }
}
