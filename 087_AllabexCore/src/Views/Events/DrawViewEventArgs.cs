using Allabex.Core.DomainModels;

namespace Allabex.Core.Views.Events
{
    /// <summary>
    /// The view is drawn.
    /// </summary>
    public class DrawViewEventArgs : ViewEventArgs
    {
        public DrawViewEventArgs(IOutcomeInfo outcomeInfo)
            : base(outcomeInfo)
        {
        }
    }
}
