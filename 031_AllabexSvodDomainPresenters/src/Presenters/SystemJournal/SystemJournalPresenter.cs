/*
 * Connects a system journal view to paged loading and to the settings dialog.
 * SubscribeToViewEvents and UnsubscribeFromViewEvents cast the given view to ISystemJournalView
 * and attach or detach its LoadPage and OpenSettings handlers. LoadPage copies the view's filter,
 * sort and page values into a SystemJournalIdentifier and starts an outcome update with it.
 * OpenSettings opens the options under the SYSTEM_JOURNAL key.
 */
namespace Allabex.Svod.DomainPresenters.Presenters.SystemJournal
{
    using Core.DomainControllers.Abstract.Presenters;
    using Core.DomainControllers.Models;
    using Core.DomainModels;
    using Core.Views.UI.Abstract;
    using DomainModels.SystemJournal;
    using DomainObjects.ModelIdentifiers.SystemJournal;
    using Views.UI.SystemJournal;

    /// <summary>
    /// Представитель к модели <see cref="SystemJournalModel"/> и виду <see cref="ISystemJournalView"/>
    /// </summary>
    [KnownViewType(typeof(ISystemJournalView))]
    [KnownModelType(typeof(SystemJournalModel))]
    public class SystemJournalPresenter : BaseSvodPresenter<ISystemJournalView>
    {
        #region Constructors and Destructors

        /// <summary>
        /// The entity id is passed unchanged to the base presenter.
        /// </summary>
        public SystemJournalPresenter(string entityID)
            : base(entityID)
        {
        }

        #endregion

        #region Methods

        /// <summary>
        ///   Подписывает представителя на события вида
        /// </summary>
        /// <param name="view"> Ссылка на вид, к которому привязывается представитель </param>
        public override void SubscribeToViewEvents(IView view)
        {
            base.SubscribeToViewEvents(view);

            // The direct cast throws InvalidCastException if the view is not an
            // ISystemJournalView, so this presenter can bind only to that view type.
            ISystemJournalView systemJournalView = (ISystemJournalView)view;
            systemJournalView.LoadPage += this.systemJournalView_LoadPage;
            systemJournalView.OpenSettings += this.systemJournalView_OpenSettings;
        }

        /// <summary>
        ///   Отписывает представителя от событий вида
        /// </summary>
        /// <param name="view"> Ссылка на вид, к которому отвязывается представитель </param>
        public override void UnsubscribeFromViewEvents(IView view)
        {
            // Its own handlers are removed before the base unsubscription, the mirror of the
            // subscribe order.
            ISystemJournalView systemJournalView = (ISystemJournalView)view;
            systemJournalView.LoadPage -= systemJournalView_LoadPage;
            systemJournalView.OpenSettings -= this.systemJournalView_OpenSettings;

            base.UnsubscribeFromViewEvents(view);
        }

        /// <summary>
        ///   Обработчик открытия окна настроек
        /// </summary>
        private void systemJournalView_OpenSettings(ISystemJournalView sender, OpenSystemJournalSettingsEventArgs args)
        {
            // Opening goes through the static SvodOptionsPresenter.OpenSettings with this
            // presenter's DataSource.
            Options.SvodOptionsPresenter.OpenSettings(DataSource, "SYSTEM_JOURNAL");
        }

        /// <summary>
        ///   Обработчик события подгрузки данных журнала
        /// </summary>
        private void systemJournalView_LoadPage(ISystemJournalView sender, SystemJournalPageLoadEventArgs args)
        {
            IOutcomeInfo outcomeInfo = args.OutcomeInfo;
            // The identifier carries every filter from the event args plus Page and Sort, with
            // JournalLinks going into Links. The merge delegate casts both identifiers with as and
            // calls MergeWithBaseIdentifier on the first, passing the second.
            this.BeginUpdateOutcome(
                outcomeInfo,
                new SystemJournalIdentifier
                    {
                        Applications = args.Applications,
                        BeginDate = args.BeginDate,
                        Description = args.Description,
                        EndDate = args.EndDate,
                        Hosts = args.Hosts,
                        ModesAndEvents =  args.ModesAndEvents,
                        Page = args.Page,
                        Sort = args.Sort,
                        LinkLogUsers = args.LinkLogUsers,
                        Links = args.JournalLinks,
                        Users = args.Users
                    },
                (i1, i2) =>
                (i1 as SystemJournalIdentifier).MergeWithBaseIdentifier(i2 as SystemJournalIdentifier));
        }

        #endregion
    }
}
