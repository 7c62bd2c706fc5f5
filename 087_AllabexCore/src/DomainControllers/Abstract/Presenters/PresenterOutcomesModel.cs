using System.Collections.Generic;
using System.Linq;
using Allabex.Core.Data;
using Allabex.Core.DomainModels;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.Identifiers;

namespace Allabex.Core.DomainControllers.Abstract.Presenters
{
    /// <summary>
    /// The outcomes a presenter of the older kind shows (<see cref="Presenter.Outcomes"/>), as its model when it has none of its
    /// own: each outcome by its identifier.
    /// </summary>
    public class PresenterOutcomesModel : IBaseModel
    {
        private readonly Presenter m_presenter;

        public PresenterOutcomesModel(Presenter presenter)
        {
            m_presenter = presenter;
        }

        public DataSource DataSource
        {
            get { return m_presenter.DataSource; }
        }

        /// <summary>None: the outcomes are each the presenter's own.</summary>
        public IOutcome Outcome
        {
            get { return null; }
        }

        public EntityIdentifier EntityID
        {
            get { return m_presenter.EntityID == null ? null : new EntityIdentifier(m_presenter.EntityID); }
        }

        /// <summary>The identifiers of the outcomes the presenter shows, the first opened first.</summary>
        public IEnumerable<IOutcomeIdentifier> OutcomeIdentifiers
        {
            get { return m_presenter.Outcomes.Select(outcome => outcome.OutcomeIdentifier).ToArray(); }
        }

        /// <summary>The outcome the presenter shows for <paramref name="outcomeIdentifier"/>; null when it shows none.</summary>
        public IOutcomeInfo this[IOutcomeIdentifier outcomeIdentifier]
        {
            get { return m_presenter.Outcomes.FirstOrDefault(outcome => Equals(outcome.OutcomeIdentifier, outcomeIdentifier)); }
        }
    }
}
