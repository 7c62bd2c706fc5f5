using Allabex.Core.DomainModels;

namespace Allabex.Core.Views.Events
{
    /// <summary>
    /// The view asks its presenter to load again what it shows (the outcome info).
    /// </summary>
    public class ReloadingViewEventArgs : ViewEventArgs
    {
        public ReloadingViewEventArgs(IOutcomeInfo outcomeInfo)
            : base(outcomeInfo)
        {
        }
    }
}
