using System;
using Allabex.Core.DomainModels;

namespace Allabex.Core.Views.Events
{
    /// <summary>
    /// An event a view raises about what it shows (drawn, opened, activated, closed, selected ...).
    /// </summary>
    public class ViewEventArgs : EventArgs
    {
        public ViewEventArgs()
        {
        }

        public ViewEventArgs(IOutcomeInfo outcomeInfo)
        {
            OutcomeInfo = outcomeInfo;
        }

        public IOutcomeInfo OutcomeInfo { get; private set; }
    }
}
