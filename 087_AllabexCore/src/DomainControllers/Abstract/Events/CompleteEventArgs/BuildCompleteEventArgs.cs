using System;
using Allabex.Core.Multithreading;
using Allabex.Core.Views.ViewStates;

namespace Allabex.Core.DomainControllers.Abstract.Events.CompleteEventArgs
{
    /// <summary>
    /// The end of building a presenter's view: how it ended, the outcome and the state the view is shown with.
    /// </summary>
    public class BuildCompleteEventArgs : EventArgs
    {
        public CompleteState CompleteState { get; set; }

        /// <summary>The outcome (model or viewable outcome info) the view was built on.</summary>
        public object OutcomeInfo { get; set; }

        public IViewState ViewState { get; set; }
    }
}
