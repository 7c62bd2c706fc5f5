using Allabex.Core.DomainModels;

namespace Allabex.Core.Views.Events
{
    /// <summary>
    /// The view has been deactivated.
    /// </summary>
    public class DeactivatedViewEventArgs : ViewEventArgs
    {
        public DeactivatedViewEventArgs(IOutcomeInfo outcomeInfo)
            : base(outcomeInfo)
        {
        }
    }
}
