using Allabex.Core.DomainModels;

namespace Allabex.Core.Views.Events
{
    /// <summary>
    /// The view has been closed.
    /// </summary>
    public class ClosedViewEventArgs : ViewEventArgs
    {
        public ClosedViewEventArgs(IOutcomeInfo outcomeInfo)
            : base(outcomeInfo)
        {
        }
    }
}
