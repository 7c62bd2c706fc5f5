using Allabex.Core.Data;
using Allabex.Core.Identifiers;

namespace Allabex.Core.DomainModels.Abstract
{
    /// <summary>
    /// A model: the business logic of one kind of object, working on a data source.
    /// </summary>
    public interface IBaseModel
    {
        DataSource DataSource { get; }

        /// <summary>
        /// What the model has loaded; null before it loads anything.
        /// </summary>
        IOutcome Outcome { get; }

        /// <summary>
        /// The entity (kind of object) the model works on; null when not given.
        /// </summary>
        EntityIdentifier EntityID { get; }

        /// <summary>
        /// The outcome the model holds for <paramref name="outcomeIdentifier"/>; null when it holds none.
        /// </summary>
        IOutcomeInfo this[IOutcomeIdentifier outcomeIdentifier] { get; }
    }
}
