/*
 * Adds journal clearing to the generic dictionary presenter. When the view raises
 * CleanSystemJournal, the records between the start and end dates carried in the event arguments
 * are deleted on a background thread through LoadDataModel2.CleanSystemJournal. On success the
 * view reloads its outcome information; on failure the error is saved and shown.
 */
namespace Allabex.Svod.DomainPresenters.Presenters.SystemJournal
{
    using Allabex.Core.Collections;
    using Allabex.Core.DomainControllers.Abstract.Multithreading;
    using Allabex.Core.DomainControllers.Abstract.Select;
    using Allabex.Core.Multithreading;
    using Allabex.Core.Utils;
    using Allabex.Core.Views.Events;
    using Allabex.Svod.DomainModels.ReportStruct;
    using Allabex.Svod.DomainModels.SystemJournal;
    using Allabex.Svod.DomainModels.Tasks;
    using Allabex.Svod.DomainPresenters.Presenters.Dictionary.Abstract;
    using Allabex.Svod.Utils;
    using Allabex.Svod.Views.UI.Dictionary.Abstract;
    using Allabex.Svod.Views.UI.SystemJournal;

    /// <summary>
    /// Просмотр журнала событий
    /// </summary>
    public class SystemJournalViewPresenter :
        BaseDictionaryPresenterTemplate<ISystemJournalViewView, SystemJournalViewModel>
    {
        #region Public methods

        public override void SubscribeToViewEvents()
        {
            base.SubscribeToViewEvents();
            this.View.CleanSystemJournal += this.ViewOnCleanSystemJournal;
        }

        public override void UnsubscribeFromViewEvents()
        {
            base.UnsubscribeFromViewEvents();
            this.View.CleanSystemJournal -= this.ViewOnCleanSystemJournal;
        }

        #endregion

        #region Private methods

        private void ViewOnCleanSystemJournal(ISystemJournalViewView sender, CleanSystemJournalEventArgs args)
        {
            this.BeginBackgroundCommand(
                "Очистка журнала событий...",
                BghInViewContextBuilder.FromBackgroundCommand(
                    (IBackgroundHandler bgHandler, out object result, object[] parameters) =>
                    {
                        result = null;
                        // The date range is passed straight from the event arguments, and the
                        // context wraps this presenter's DataSource, so the deletion runs against
                        // that same source.
                        Allabex.Svod.DomainModels.Abstract.LoadDataModel2.CleanSystemJournal(
                            bgHandler,
                            args.StartDate,
                            args.EndDate,
                            new Allabex.Svod.DomainModels.Abstract.LoadDataContext2(this.DataSource, false));
                        return true;
                    })
                    .OnCompleted((s2, e2) => this.View.OnReloadOutcomeInfo())
                    .OnFailed((s3, e3) =>
                    {
                        Tasks.SaveAndShowSvodError(e3.Message, e3);
                    }),
                null);
        }
        #endregion
    }
}
