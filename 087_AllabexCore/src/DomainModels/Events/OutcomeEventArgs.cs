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

        public object Outcome { get; private set; }
    }
}
