/*
 * Opens two task-settings screens through UiDataRunner on stub views, with null for the other
 * dependencies, and checks what reaches each view. The first stub writes a task list into the
 * settings object of the state it is loaded with. That shows whether presenter and view share one
 * settings object, both when the state starts empty and when it already holds saved settings. The
 * second stub keeps only the entity passed to Init, and its visual schema XML is checked for the
 * periods grid's fields and column order.
 */
using Allabex.Core.DomainControllers.Abstract.Presenters;
using Allabex.Core.DomainModels;
using Allabex.Core.Views.Events;
using Allabex.Core.Views.ViewStates;
using Allabex.Core.Views.ViewStates.TaskScheduler;
using Allabex.Svod.DomainPresenters.Presenters.EOD;
using Allabex.Svod.Utils.Settings.EOD;
using Allabex.Svod.Utils.Structures.Dictionary;
using Allabex.Svod.Views.UI.EOD;
using Allabex.Svod.Views.UI.EOD.SavedForm;
using System.Xml.Linq;
using Xunit;
using ViewContext = Allabex.Core.Views.Abstract.ViewContext.ViewContext;

namespace Allabex.Svod.Tests
{
    public class TaskSettingsPresenterTests
    {
        sealed class SettingsView : IAutoCreateTaskReportView
        {
            public event ViewEH CallHandler { add { } remove { } }
            public ViewContext ViewContext { get; set; }
            public bool IsInitialized { get; set; }
            public IOutcomeInfo OutcomeInfo { get; set; }
            public string Caption { get; set; }
            /// <summary>
            /// The state from the last LoadView call; the test compares its Settings with the
            /// presenter's.
            /// </summary>
            public TaskSettingsViewState Loaded;
            public bool Shown;
            public void Configure() { }
            // the settings view edits the settings object of its state (as the Mono settings views bind to it)
            public void LoadView(IViewState viewState) { Loaded = (TaskSettingsViewState)viewState; ((AutoCreateTaskReportSettings)Loaded.Settings).Tasks = "A; B"; }
            public void ShowView(IViewState viewState) { Shown = true; }
            public void RefreshView(IViewState viewState) { }
            public void CloseView() { }
        }

        [Fact]
        public async Task SettingsScreenEditsTheTaskSettings()
        {
            var view = new SettingsView();
            // The runner gets a factory, not a presenter, so each OpenAndBuildAsync below can
            // build a new presenter on the same stub view.
            var runner = new UiDataRunner<AutoCreateTaskReportPresenter>(() => new AutoCreateTaskReportPresenter(new BasePresenterDeps<IAutoCreateTaskReportView>(view, null, null)));

            // The state carries no settings, so the presenter supplies them. The asserts show the
            // view edited the presenter's own object.
            var presenter = await runner.OpenAndBuildAsync(null, viewState: new TaskSettingsViewState());

            Assert.True(view.Shown);
            Assert.Same(presenter.Settings, view.Loaded.Settings);
            Assert.Equal("A; B", presenter.Settings.Tasks);

            // settings already saved for the task are edited in place
            var saved = new AutoCreateTaskReportSettings { Tasks = "C" };
            // This time the state already has settings with Tasks "C". The presenter takes that
            // very object, so the view's edit overwrites it with "A; B".
            presenter = await runner.OpenAndBuildAsync(null, viewState: new TaskSettingsViewState { Settings = saved });
            Assert.Same(saved, presenter.Settings);
            Assert.Equal("A; B", saved.Tasks);
        }

        sealed class PeriodsView : IEBPlannerLoadReportView
        {
            public event ViewEH CallHandler { add { } remove { } }
            public ViewContext ViewContext { get; set; }
            public bool IsInitialized { get; set; }
            public IOutcomeInfo OutcomeInfo { get; set; }
            public string Caption { get; set; }
            public SvodEntity Entity;
            /// <summary>
            /// Init is the only member here that records anything; the entity it receives carries
            /// the schema parsed below.
            /// </summary>
            public void Init(SvodEntity entity) { Entity = entity; }
            public void Configure() { }
            public void LoadView(IViewState viewState) { }
            public void ShowView(IViewState viewState) { }
            public void RefreshView(IViewState viewState) { }
            public void CloseView() { }
        }

        [Fact]
        public async Task LoadReportsSettingsScreenGetsThePeriodsGrid()
        {
            var view = new PeriodsView();
            var runner = new UiDataRunner<EBPlannerLoadReportPresenter>(() => new EBPlannerLoadReportPresenter(new BasePresenterDeps<IEBPlannerLoadReportView>(view, null, null)));

            await runner.OpenAndBuildAsync(null, viewState: new TaskSettingsViewState());

            // VisualSchema is an XML string: ListHeader lists the grid's field names in order, and
            // GridSettings holds the column order values.
            var schema = XElement.Parse(view.Entity.VisualSchema);
            Assert.Equal(new[] { "CHECKED", "PERIOD_TYPE", "PERIOD_NUMBER", "YEAR" },
                schema.Element("ListHeader").Descendants("Field").Select(f => f.Value));
            // The order values are 0, 1, 3 and 4, not positions 0 to 3, so the check pins the
            // exact numbers the presenter writes.
            Assert.Equal(new[] { "0", "1", "3", "4" }, schema.Element("GridSettings").Descendants("order").Select(o => o.Value));
        }
    }
}
