using Allabex.Core.DomainModels;
using Allabex.Core.DomainModels.Abstract;

namespace Allabex.Core.DomainControllers.Abstract.Select
{
    /// <summary>
    /// A pick the presenter <see cref="Owner"/> starts for the relation <see cref="BaseSelectModifyingContext.RelationID"/>:
    /// the values picked come back to it with this context and the value they modify (<see cref="BaseSelectModifyingContext.Current"/>).
    /// </summary>
    public class WinSelectModifyingContext : BaseSelectModifyingContext
    {
        public WinSelectModifyingContext(string relationID, object owner, object current)
        {
            RelationID = relationID;
            Owner = owner;
            Current = current;
        }

        /// <summary>
        /// A pick for the outcome (document) <paramref name="outcomeInfo"/> the owner shows.
        /// </summary>
        public WinSelectModifyingContext(string relationID, object owner, IOutcomeInfo outcomeInfo, object current)
            : this(relationID, owner, current)
        {
            OutcomeInfo = outcomeInfo;
        }

        /// <summary>The presenter that started the pick and takes the picked values.</summary>
        public object Owner { get; private set; }

        /// <summary>The outcome the pick is for (null: none).</summary>
        public IOutcomeInfo OutcomeInfo { get; private set; }
    }
}
