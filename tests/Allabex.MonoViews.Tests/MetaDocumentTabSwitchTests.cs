/*
 * Registers a static method as a task, builds an edit form with two tab pages, subscribes the task
 * to the second page's SelectedTabChanged event, then switches to that page and back to the first.
 * TabTaskRuns collects the page argument of each run. It is cleared after Draw, so runs caused by
 * drawing do not count. Expecting exactly one "page2" shows that the task runs for the page it is
 * subscribed to and that switching back to the first page does not run it again.
 */
using System.Collections.Generic;
using System.Data;
using Allabex.Core;
using Allabex.Core.DomainObjects;
using Allabex.Core.MonoControls;
using Allabex.Core.Tasks;
using Allabex.Meta.DomainObjects;
using Allabex.Meta.MonoViews.KSControls;
using Allabex.Meta.MonoViews.UI;
using Allabex.Meta.Views;
using Allabex.Meta.Views.Objects;
using Xunit;
using ControlSchema2 = Allabex.Meta.DomainObjects.ControlSchema2;
using ControlSchemasDictionary = Allabex.Meta.DomainObjects.ControlSchemasDictionary;

namespace Allabex.MonoViews.Tests
{
    // 072's document edit form on 064's tab control, which now reports a tab switch.
    public class MetaDocumentTabSwitchTests
    {
        private class TestContext : ApplicationContext
        {
        }

        /// <summary>
        /// Static because the task method is static and gets no test instance to write to.
        /// </summary>
        public static List<string> TabTaskRuns = new List<string>();

        /// <summary>
        /// The subscription below refers to the task by this exact name.
        /// </summary>
        [Task("Test.MetaDocumentTabSwitch.TabShown")]
        public static void TabShown(string page)
        {
            TabTaskRuns.Add(page);
        }

        // A task subscribed to a tab page's SelectedTabChanged runs when that page is switched to, not another.
        [Fact]
        public void SwitchingToATabPageRunsTheTaskSubscribedToIt()
        {
            Application.Init();
            ApplicationContext.Current = ApplicationContext.Current ?? new TestContext();
            // Makes TabShown callable by its task name; without it the subscription has no task to
            // run.
            TaskProvider.RegisterTasks(typeof(MetaDocumentTabSwitchTests));
            var data = new DataSet();
            data.Tables.Add("HEAD").Rows.Add();
            var outcomeInfo = new DocumentEditOutcomeInfo
            {
                Outcome = new DocumentEditOutcome { Data = data },
                DocumentSchema = new DocumentSchemaOutcome2
                {
                    ControlSchemas = new ControlSchemasDictionary
                    {
                        { "page1", new ControlSchema2 { ObjectCode = "page1", Type = ControlType.TabPage, Title = "Главная" } },
                        { "page2", new ControlSchema2 { ObjectCode = "page2", Type = ControlType.TabPage, Title = "Суммы" } },
                    },
                },
                DocumentSettings = new DocumentSettingsOutcome(),
            };
            var view = new DocumentEditView { OutcomeInfo = outcomeInfo };
            outcomeInfo.View = view;
            view.Draw(new Allabex.Core.Views.ViewStates.DataSetViewState());
            TabTaskRuns.Clear();
            // The dictionary supplies the value for TabShown's page parameter; Assert.True checks
            // that the view accepted the subscription for the code "page2".
            Assert.True(view.SubscribeToViewEvents(new ViewEventDescription("page2", ViewEvents.SelectedTabChanged, "Test.MetaDocumentTabSwitch.TabShown", new Dictionary<string, object> { { "page", "page2" } })));
            // The pages are hosted by one tab control that is looked up under its fixed code.
            var tabs = (KSTabControl2)view.GetControlByCode(KSTabControl2.TAB_CONTROL_CODE);

            // Switching to the second page must run the task once; switching back to the first
            // must add nothing.
            tabs.ActiveTab = tabs.Tabs[1];
            tabs.ActiveTab = tabs.Tabs[0];

            Assert.Equal(new[] { "page2" }, TabTaskRuns);
        }
    }
}
