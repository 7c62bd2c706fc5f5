using System;
using Allabex.Core.Multithreading;
using Allabex.Core.Views.ViewStates;

namespace Allabex.Core.DomainControllers.Abstract.Events.CompleteEventArgs
{
    /// <summary>
    /// The end of updating a presenter's outcome: how it ended, the outcome and the state of its view.
    /// </summary>
    public class UpdateCompleteEventArgs : EventArgs
    {
        public CompleteState CompleteState { get; set; }

        /// <summary>The outcome (model or viewable outcome info) that was updated.</summary>
        public object OutcomeInfo { get; set; }

        public IViewState ViewState { get; set; }
    }
}
