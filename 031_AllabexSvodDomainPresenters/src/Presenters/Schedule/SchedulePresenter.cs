namespace Allabex.Svod.DomainPresenters.Presenters.Schedule
{
    using Allabex.Core.DomainControllers.Abstract.Presenters;
    using Allabex.Core.DomainModels;
    using Allabex.Core.Identifiers;
    using Allabex.Core.Views;
    using Allabex.Core.Views.Abstract;
    using Allabex.Core.Views.Events;
    using Allabex.Core.Views.Objects;
    using Allabex.Svod.DomainModels.Schedule;
    using Allabex.Svod.DomainObjects.ModelIdentifiers.Schedule;
    using Allabex.Svod.Views.UI.Schedule;
    using Allabex.Core.DomainControllers.Abstract;
    using Allabex.Svod.Utils;
    using Allabex.Core.DomainControllers.Models;
    using Allabex.Core.Views.Abstract.ViewContext;

    /// <summary>
    /// Представление "Календарь сдачи отчетности"
    /// </summary>
    [KnownViewType(typeof(IScheduleView))]
    [KnownModelType(typeof(ScheduleModel))]
    public class SchedulePresenter : Presenter
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SchedulePresenter"/> class.
        /// </summary>
        /// <param name="entityID">The entity id.</param>
        public SchedulePresenter(string entityID)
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
                // открытие редактора периода
                case "LOAD_PLAN":
                    // The first item must be the report-group link as a boxed int. Unlike in the
                    // planner list, no row is passed, so the editor opens from the identifier
                    // alone.
                    var planReportGroup = (int)e.Data[0];
                    using (var planEditPresenter = this.ResolvePresenter<PlanEditPresenter>())
                    {
                        planEditPresenter.BeginOpen(
                            new FrameContext(Allabex.Core.Views.Abstract.Frame.FrameType.MDIChild),
                            new PlanEditIdentifier
                            {
                                Link = planReportGroup
                            });
                    }

                    break;

                // перерисовка календаря.
                case "REFRESH":
                    // The first item must be the outcome info of the calendar being redrawn. The
                    // year and period type follow as boxed ints in the second and third items.
                    var viewInfo = (BaseViewableOutcomeInfo)e.Data[0];
                    // The outcome is reloaded in place with a new identifier. Its organization
                    // is kept from the calendar's identifier, so an organization's calendar stays
                    // that organization's.
                    this.BeginReloadOutcome(
                        viewInfo,
                        new ScheduleIdentifier
                        {
                            Year = (int)e.Data[1],
                            PeriodType = (int)e.Data[2],
                            OrganizationLink = ((ScheduleIdentifier)viewInfo.OutcomeIdentifier).OrganizationLink,
                            OrganizationName = ((ScheduleIdentifier)viewInfo.OutcomeIdentifier).OrganizationName
                        });
                    break;

                default:
                    base.DefaultViewUICallHandler(sender, e);
                    break;
            }
        }

        /// <summary>
        /// Overridden to return cusom text for the forms.
        /// </summary>
        /// <param name="outcomeIdentifier">The OutcomeIdentifier.</param>
        /// <param name="viewContextID">The ContextIntent.</param>
        /// <returns></returns>
        public override ViewContext.OverrideProperties GetViewContextOverride(
            IOutcomeIdentifier outcomeIdentifier, ViewContextIdentifier viewContextID)
        {
            // This cast assumes the outcome identifier is always a ScheduleIdentifier; any other
            // identifier type throws.
            var scheduleId = (ScheduleIdentifier)outcomeIdentifier;
            var key = this.MakeFrameKey(outcomeIdentifier, viewContextID);
            var frameInfo = FrameProvider.ResolveFrameInfo<IScheduleView>(key);
            // A null OrganizationLink means the general calendar; otherwise the organization name
            // is quoted in the window title.
            frameInfo.Text = scheduleId.OrganizationLink == null
                ? "Общий календарь сдачи"
                : string.Format("Календарь сдачи организации \"{0}\"", scheduleId.OrganizationName);
            return new ViewContext.OverrideProperties
            {
                FrameInfo = frameInfo
            };
        }
    }
}
