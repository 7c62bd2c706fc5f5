using System;

namespace Allabex.Core.DomainModels.Events
{
    /// <summary>
    /// An outcome of a presenter has been processed (saved).
    /// </summary>
    public class OutcomeProcessedEventArgs : EventArgs
    {
        public OutcomeProcessedEventArgs(IOutcomeInfo outcomeInfo)
        {
            OutcomeInfo = outcomeInfo;
        }

        /// <summary>The outcome with its identifier and data.</summary>
        public IOutcomeInfo OutcomeInfo { get; private set; }
    }
}
