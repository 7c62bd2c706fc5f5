using System;

namespace Allabex.Core.DomainModels.Events
{
    /// <summary>
    /// An outcome of a presenter is about to be processed (saved).
    /// </summary>
    public class OutcomeProcessingEventArgs : EventArgs
    {
        public OutcomeProcessingEventArgs(IOutcomeInfo outcomeInfo)
        {
            OutcomeInfo = outcomeInfo;
        }

        /// <summary>The outcome with its identifier and data.</summary>
        public IOutcomeInfo OutcomeInfo { get; private set; }
    }
}
