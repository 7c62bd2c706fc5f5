using Allabex.Core.DomainModels;

namespace Allabex.Core.Views.Events
{
    /// <summary>
    /// The view asks its presenter to save what it shows (the outcome info).
    /// </summary>
    public class SavingViewEventArgs : ViewEventArgs
    {
        public SavingViewEventArgs(IOutcomeInfo outcomeInfo)
            : base(outcomeInfo)
        {
        }
    }
}
