using System;

namespace Allabex.Core.DomainModels.Events
{
    /// <summary>
    /// Something happened to the outcome (the data) of a presenter.
    /// </summary>
    public class OutcomeEventArgs : EventArgs
    {
        public OutcomeEventArgs(object outcome)
        {
            Outcome = outcome;
        }

        /// <summary>
        /// The outcome <paramref name="outcomeInfo"/> describes (its identifier and data).
        /// </summary>
        public OutcomeEventArgs(IOutcomeInfo outcomeInfo)
        {
            OutcomeInfo = outcomeInfo;
            Outcome = outcomeInfo != null ? outcomeInfo.Outcome : null;
        }

        public object Outcome { get; private set; }

        /// <summary>
        /// The outcome with its identifier; null when only the outcome was given.
        /// </summary>
        public IOutcomeInfo OutcomeInfo { get; private set; }
    }
}
