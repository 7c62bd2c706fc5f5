/*
 * Handles calls from the reporting calendar view. "LOAD_PLAN" opens the general calendar with no
 * organization, and "LOAD_ENTITY" hosts a dictionary presenter inside a container supplied by the
 * view. Once that dictionary has opened, its view's calls are routed to View_CallHandler, where a
 * double click opens the calendar for the chosen organization. So per-organization calendars can
 * be opened only after "LOAD_ENTITY" has run and the dictionary's OutcomeOpened has fired. Any
 * other event falls through to the base handler.
 */
namespace Allabex.Svod.DomainPresenters.Presenters.Schedule
{
    using Allabex.Core.DomainControllers.Abstract.Presenters;
    using Allabex.Core.Views;
    using Allabex.Core.Views.Events;
    using Allabex.Svod.DomainObjects.ModelIdentifiers.Schedule;
    using Allabex.Svod.Views.ViewStates;
    using Allabex.Svod.Views.UI.Schedule;
    using Allabex.Core.DomainModels;
    using Allabex.Svod.DomainPresenters.Presenters.Dictionary;
    using Allabex.Core.DomainControllers.Abstract;
    using Allabex.Core.Views.Abstract;
    using Allabex.Core.DomainModels.Events;

    /// <summary>
    /// Обработчик вызовов от представления "Календарь сдачи отчетности"
    /// </summary>
    [KnownViewType(typeof(IScheduleOrganizationView))]
    [KnownEntityID("SCHEDULE")]
    public class ScheduleOrganizationPresenter : Presenter
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ScheduleOrganizationPresenter"/> class.
        /// </summary>
        /// <param name="entityID">The entity id.</param>
        public ScheduleOrganizationPresenter(string entityID)
            : base(entityID)
        {
        }

        /// <summary>
        /// Общий обработчик вызовов.
        /// </summary>
        /// <param name="sender">Представление.</param>
        /// <param name="e">Аргументы.</param>
        protected override void DefaultViewUICallHandler(object sender, ViewEventArgs2 e)
        {
            switch (e.Event)
            {
                // Вызов планировщика.
                case "LOAD_PLAN":
                    // The using block disposes the presenter as soon as BeginOpen returns.
                    using (var schedulePresenter = this.ResolvePresenter<SchedulePresenter>())
                    {
                        // A null OrganizationLink is what SchedulePresenter treats as the general
                        // calendar when it builds the frame title.
                        schedulePresenter.BeginOpen(new ScheduleIdentifier
                        {
                            OrganizationLink = null,
                            OrganizationName = string.Empty
                        });
                    }

                    break;
                //Заполнение данных
                case "LOAD_ENTITY":
                    // The view must pass an IHostContainer as its second data item, so the
                    // dictionary is shown inside it rather than in a separate frame.
                    var currentView = (IHostContainer)e.Data[1];
                    var dictionaryPresenter = this.ResolveSimplePresenter<DictionaryPresenter>(
                        "DICTIONARY_UCHR",
                        new HostContainerContext(currentView));

                    // Removing the handler before adding it leaves a single subscription if the
                    // same presenter instance comes back on a repeated load.
                    dictionaryPresenter.OutcomeOpened -= this.dictionaryPresenter_OutcomeOpened;
                    dictionaryPresenter.OutcomeOpened += this.dictionaryPresenter_OutcomeOpened;
                    // The event name itself becomes the nested view state handed to the
                    // dictionary.
                    dictionaryPresenter.BeginOpen(new NestedViewState(e.Event));
                    break;

                default:
                    base.DefaultViewUICallHandler(sender, e);
                    break;
            }
        }

        /// <summary>
        /// Вызов из представления
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="Allabex.Core.Views.Events.ViewEventArgs2"/> instance containing the event data.</param>
        private void View_CallHandler(object sender, ViewEventArgs2 e)
        {
            // Only "DOUBLE_CLICK" is acted on; other calls from the dictionary view are ignored
            // here, with no base fallback.
            switch (e.Event)
            {
                // двойной клик на записи - вызвать календарь для организации.
                case "DOUBLE_CLICK":
                    // The view sends the organization id as an int and its name as a string; any
                    // other types make these casts throw.
                    var organizationId = (int)e.Data[0];
                    var organizationName = (string)e.Data[1];
                    using (var schedulePresenter = this.ResolvePresenter<SchedulePresenter>())
                    {
                        schedulePresenter.BeginOpen(new ScheduleIdentifier
                        {
                            OrganizationLink = organizationId,
                            OrganizationName = organizationName
                        });
                    }

                    break;
            }
        }

        /// <summary>
        /// Обработчик открытия справочника
        /// </summary>
        /// <param name="sender">Объект вызова</param>
        /// <param name="eventArgs">Параметры события</param>
        private void dictionaryPresenter_OutcomeOpened(object sender, OutcomeEventArgs eventArgs)
        {
            // The same remove-then-add pattern keeps one double-click subscription, so a double
            // click opens one calendar rather than several.
            var dictionaryPresenter = sender as DictionaryPresenter;
            if (dictionaryPresenter != null)
            {
                ((IView)dictionaryPresenter.View).CallHandler -= this.View_CallHandler;
                ((IView)dictionaryPresenter.View).CallHandler += this.View_CallHandler;
            }
        }
    }
}
