namespace Allabex.Core.DomainModels.Events
{
    /// <summary>
    /// A presenter has opened its outcome.
    /// </summary>
    public class OutcomeOpenedEventArgs : OutcomeEventArgs
    {
        public OutcomeOpenedEventArgs(object outcome)
            : base(outcome)
        {
        }
    }
}
