using Allabex.Core.DomainModels;

namespace Allabex.Core.Views.Events
{
    /// <summary>
    /// The view has been activated.
    /// </summary>
    public class ActivatedViewEventArgs : ViewEventArgs
    {
        public ActivatedViewEventArgs(IOutcomeInfo outcomeInfo)
            : base(outcomeInfo)
        {
        }
    }
}
