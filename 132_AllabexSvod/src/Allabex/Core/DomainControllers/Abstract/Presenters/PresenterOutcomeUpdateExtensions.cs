using System;
using Allabex.Core.DomainControllers.Abstract.Events.CompleteEventArgs;
using Allabex.Core.DomainModels;
using Allabex.Core.Identifiers;
using Allabex.Core.Multithreading;
using Allabex.Core.Utils;
using Allabex.Core.Views.Objects;

namespace Allabex.Core.DomainControllers.Abstract.Presenters
{
    /// <summary>
    /// Updates the outcomes of the presenters of the older kind (<see cref="Presenter"/>).
    /// </summary>
    public static class PresenterOutcomeUpdateExtensions
    {
        /// <summary>
        /// Updates the outcome <paramref name="outcomeInfo"/> for <paramref name="outcomeIdentifier"/>: the outcome takes the identifier
        /// <paramref name="merge"/> makes of that one and its own (new, current), its view is refreshed, and the presenter is told how
        /// it went (<see cref="Presenter.OnOutcomeUpdated"/>).
        /// </summary>
        public static void BeginUpdateOutcome(this Presenter presenter, IOutcomeInfo outcomeInfo, IOutcomeIdentifier outcomeIdentifier,
            Func<IOutcomeIdentifier, IOutcomeIdentifier, IOutcomeIdentifier> merge)
        {
            var args = new UpdateCompleteEventArgs { OutcomeInfo = outcomeInfo };
            try
            {
                outcomeInfo.OutcomeIdentifier = merge(outcomeIdentifier, outcomeInfo.OutcomeIdentifier);
                var viewable = outcomeInfo as BaseViewableOutcomeInfo;
                if (viewable != null && viewable.View != null)
                    viewable.View.RefreshView(null);
                args.CompleteState = CompleteState.Success;
            }
            catch (Exception e)
            {
                args.CompleteState = CompleteState.Failed;
                ErrorHelper.LogError("Ошибка при обновлении представления", e);
            }
            presenter.OnOutcomeUpdated(presenter, args);
        }
    }
}
