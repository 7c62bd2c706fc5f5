using System;
using Allabex.Core.DomainObjects.Abstract;
using Allabex.Core.Multithreading;
using Allabex.Core.Views.ViewStates;

namespace Allabex.Core.DomainControllers.Abstract.Events.CompleteEventArgs
{
    /// <summary>
    /// The end of saving a presenter's outcome: how it ended, the outcome and the state of its view.
    /// </summary>
    public class SaveCompleteEventArgs : EventArgs
    {
        public CompleteState CompleteState { get; set; }

        /// <summary>The outcome (model or viewable outcome info) that was saved.</summary>
        public object OutcomeInfo { get; set; }

        public IViewState ViewState { get; set; }

        /// <summary>What the model answered to the save.</summary>
        public ISaveResult SaveResult { get; set; }
    }
}
