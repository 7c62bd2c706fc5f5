/*
 * Resolves desktop views through ViewProvider after registering two view assemblies. Each test
 * feeds a view hand-made outcome data and reads its private controls by reflection. A recording
 * chooser stands in for message boxes and answers every prompt with a set button number. The views
 * covered are the locked-day detail settings, the file-watch import settings, a user's
 * correspondent filters and the events log; the automat FPO view is built directly. Tests that
 * install the chooser or open a form undo that in finally.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using Allabex.Budget.DomainObjects;
using Allabex.Budget.DomainObjects.Items;
using Allabex.Budget.DomainObjects.OutcomeIdentifiers;
using Allabex.Budget.MonoViews.UI;
using Allabex.Budget.Views;
using Allabex.Budget.Views.Events;
using Allabex.Budget.Views.Objects;
using Allabex.Budget.Views.ViewStates;
using Allabex.Core;
using Allabex.Core.Data;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Abstract;
using Allabex.Core.DomainObjects.Nodes;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.Grid;
using Allabex.Core.MonoControls.Misc;
using Allabex.Core.MonoControls.MonoGtkEditors;
using Allabex.Core.Tree;
using Allabex.Core.Utils;
using Allabex.Core.Views.Abstract;
using Allabex.Core.Views.Events;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Core.Views.Objects;
using Allabex.Core.Views.ViewStates;
using Allabex.Core.Views.ViewStates.TaskScheduler;
using Allabex.Meta.DomainObjects;
using Allabex.Meta.DomainObjects.Items;
using Allabex.Meta.MonoViews.KSControls;
using Allabex.Meta.MonoViews.UI;
using Allabex.Meta.Views;
using Allabex.Meta.Views.Objects;
using Xunit;
using ControlSchema2 = Allabex.Meta.DomainObjects.ControlSchema2;
using ControlSchemasDictionary = Allabex.Meta.DomainObjects.ControlSchemasDictionary;

namespace Allabex.MonoViews.Tests
{
    // Desktop jobs of 062 and 072 no other test runs, each view found by its contract as the add-ins' start registers them.
    public class BudgetRegisteredViewsTests
    {
        /// <summary>
        /// An empty context type, so the events log test has a current ApplicationContext when none
        /// is set.
        /// </summary>
        private class TestContext : ApplicationContext
        {
        }

        private class RecordingChooseBox : IChooseBox
        {
            public readonly List<string> Texts = new List<string>();
            /// <summary>
            /// Both overloads return this number whatever the buttons are; the events log test sets
            /// 2 to refuse its prompt.
            /// </summary>
            public int Answer = 1;

            public int Show(string text, string caption, ChooseIcons icon, string defaultButton, params string[] arrayButtons)
            {
                Texts.Add(text);
                return Answer;
            }

            public int Show(string text, string caption, ChooseIcons icon, string buttons, int defaultButton)
            {
                Texts.Add(text);
                return Answer;
            }
        }

        /// <summary>
        /// Typed read of a private field; a field of another type makes the cast throw.
        /// </summary>
        private static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        /// <summary>
        /// Application.Init and both registrations run on every call, before the contract is
        /// resolved.
        /// </summary>
        private static TView Resolve<TView>() where TView : class
        {
            Application.Init();
            ViewProvider.RegisterViews(typeof(CheckDocILView).Assembly);
            ViewProvider.RegisterViews(typeof(EventsLogView).Assembly);
            return ViewProvider.ResolveView<TView>();
        }

        // The detail setting of closed days: OK is on only once the other option is chosen; confirmed, it hands
        // back the new setting and the listed days (date, account, levels, budget account).
        [Fact]
        public void LockedDayDetalizationSavesTheOtherOptionWithTheDays()
        {
            var view = Resolve<ILockedDayDetalizationSettingsView>();
            var days = new DataTable();
            // The column order here is DATE, BACCOUNT, CBACCOUNT, LEVELS; the saved change comes
            // back in a different order.
            foreach (var column in new[] { "DATE", "BACCOUNT", "CBACCOUNT", "LEVELS" })
                days.Columns.Add(column);
            days.Rows.Add("01.03.2025", "7", "40101", "2");
            var data = new DataSet();
            data.Tables.Add(days);
            var form = (LockedDayDetalizationSettingsView)view;
            // The form gets its context and outcome before Draw, which reads them.
            form.ViewContext = new ViewContext();
            form.OutcomeInfo = new BaseViewableOutcomeInfo { Outcome = new RelationalOutcome { Data = data } };
            var chooser = new RecordingChooseBox();
            ChooseBox.InitChooseBox(chooser);
            LockedDaySaveDetalizationSettingsEventArgs saved = null;
            view.SaveChanges += (sender, e) => saved = e;
            try
            {
                view.Draw(new LockedDayDetalizationSettingsViewState { Enabled = true });
                var ok = Field<MonoButton>(form, "utbOK");
                // Read before any option is chosen; the test expects it off.
                var offAtFirst = ok.Enabled;
                // Index 1 is the other option; the state was drawn with Enabled true, so the saved
                // args must carry false.
                Field<MonoOptionSet>(form, "ultraOptionSet").CheckedIndex = 1;
                ok.PerformClick();

                Assert.False(offAtFirst);
                // One row in the table gives a day count of 1 in the status bar.
                Assert.Equal("Количество дней - 1", Field<MonoControl>(form, "ultraStatusBar").Text);
                // OK raises exactly one prompt; the chooser answers 1 and the save still goes
                // through.
                Assert.Single(chooser.Texts);
                Assert.False(saved.Enabled);
                // The row ("01.03.2025","7","40101","2") is saved as
                // ("01.03.2025","7","2","40101"), with LEVELS before CBACCOUNT.
                Assert.Equal(new object[] { "01.03.2025", "7", "2", "40101" }, saved.Changes.Single());
            }
            finally
            {
                ChooseBox.InitChooseBox(null);
                form.Close();
            }
        }

        // The file-watch receiver's settings: ticking "by description file" unlocks the file mask, and both edits go
        // into the task's settings.
        [Fact]
        public void ImportFileWatchSettingsEditTheTaskSettings()
        {
            var view = Resolve<IImportFileWatchSettingsView>();
            // The settings object is edited in place by the view; the assertions read it back
            // after the edits.
            var settings = new ImportFileWatchSettings { FileMask = "*.xml" };

            view.Draw(new TaskSettingsViewState { Settings = settings });
            var group = Field<MonoControl>(view, "ultraGroupBox");
            // The group is expected to start disabled while import by description file is
            // unticked.
            var lockedAtFirst = !group.Enabled;
            Field<MonoCheckEditor>(view, "uceImportByDescriptionFile").Checked = true;
            var mask = Field<MonoTextEditor>(view, "uteFileMask");
            // The mask text drawn from the settings is read before it is edited.
            var shown = mask.Text;
            mask.Text = "*.txt";

            Assert.True(lockedAtFirst);
            Assert.Equal("*.xml", shown);
            Assert.True(group.Enabled);
            Assert.True(settings.ImportByDescriptionFile);
            Assert.Equal("*.txt", settings.FileMask);
        }

        // A user's correspondent filters: once shown, both grids show only read, write and note; «Сохранить» asks
        // the presenter to save.
        [Fact]
        public void UserCorrSelectionsShowTheFiltersAndSave()
        {
            var view = Resolve<IUserCorrSelectionsView>();
            // Builds a new DataSet on every call, because one DataTable cannot belong to two
            // DataSets, and Corrs and Accounts each need their own.
            System.Func<DataSet> selections = () =>
            {
                var table = new DataTable();
                foreach (var column in new[] { "LINK", "CNAME", "SEL", "INS", "CNOTE" })
                    table.Columns.Add(column, column == "SEL" || column == "INS" ? typeof(bool) : typeof(string));
                table.Rows.Add("1", "40101", true, false, "");
                var set = new DataSet();
                set.Tables.Add(table);
                return set;
            };
            var form = (UserCorrSelectionsView)view;
            form.ViewContext = new ViewContext();
            form.OutcomeInfo = new BaseViewableOutcomeInfo
            {
                Outcome = new UserCorrSelectionsOutcome { Corrs = selections(), Accounts = selections() },
                OutcomeIdentifier = new UserCorrSelectionsIdentifier { UserName = "ivanov" },
            };
            ViewEventArgs saving = null;
            form.ViewOutcomeEvent += (sender, e) => saving = e;
            try
            {
                view.Draw(null);
                form.Show();
                // A deferred LINQ query: the visible captions are read only when Assert.Equal
                // enumerates them, after the save click. Of the five table columns, three are
                // expected to stay visible.
                var columns = Field<MonoGridControl>(form, "corrAccGrid").Columns.Cast<MonoGridColumn>().Where(c => !c.Hidden).Select(c => c.Header.Caption);
                Field<MonoButton>(form, "btnSave").PerformClick();

                // The caption is built from the identifier's UserName.
                Assert.Equal("Отборы пользователя ivanov", form.Caption);
                Assert.Equal(new[] { "Чтение", "Запись", "Примечание" }, columns);
                Assert.IsType<SavingViewEventArgs>(saving);
            }
            finally
            {
                form.Close();
            }
        }

        // The events log: the EOD category cannot be switched off (put back at once, nobody asked); switching another
        // off asks and, refused, is put back; a double-clicked row opens the category's list.
        [Fact]
        public void EventsLogKeepsTheEodCategoryOnAndAsksForOthers()
        {
            var view = Resolve<IEventsLogView>();
            // Keeps an existing context, or installs the empty test one.
            ApplicationContext.Current = ApplicationContext.Current ?? new TestContext();
            var events = new DataTable("EVENTS");
            events.Columns.Add("OBJ_CODE");
            events.Columns.Add("ENABLED", typeof(int));
            // Two categories, both on; row 0 is the EOD one, the one that cannot be switched off.
            events.Rows.Add("DOCUMENTS_SYS_EVENTS_EOD", 1);
            events.Rows.Add("PP", 1);
            var data = new DataSet();
            data.Tables.Add(events);
            var aliases = new ObjectAliases();
            aliases.Aliases.Add(new ObjectAliases.Alias { Order = 1, Name = "EVENTS" });
            var form = (EventsLogView)view;
            form.OutcomeInfo = new DocumentEditOutcomeInfo
            {
                Outcome = new DocumentEditOutcome { Data = data },
                DocumentSchema = new DocumentSchemaOutcome2 { ControlSchemas = new ControlSchemasDictionary { { "grid", new ControlSchema2 { ObjectCode = "grid", Type = ControlType.Grid, TableName = "EVENTS" } } } },
                DocumentSettings = new DocumentSettingsOutcome { ObjectAliases = aliases },
                View = form,
            };
            // Answer 2 refuses the prompt shown for switching off an ordinary category.
            var chooser = new RecordingChooseBox { Answer = 2 };
            ChooseBox.InitChooseBox(chooser);
            ViewEventArgs opened = null;
            view.EventsLogListOpen += (sender, e) => opened = e;
            try
            {
                view.Draw(new DataSetViewState());
                var grid = ((KSGrid2)form.GetControlByCode("grid")).MonoGrid;
                // a cell edited in the grid, as its check-box renderer reports it
                System.Action<int> switchOff = row =>
                {
                    var cell = grid.Rows[row].Cells["ENABLED"];
                    cell.Value = 0;
                    grid.ActiveCell = cell;
                    typeof(MonoGridControl).GetMethod("OnCellChange", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(grid, new object[] { new MonoCellEventArgs(cell) });
                };
                switchOff(0);
                // Count taken after the EOD change; the test expects no prompt for it.
                var askedForEod = chooser.Texts.Count;
                switchOff(1);
                // A double-click on row 1, passed to the protected handler, should raise
                // EventsLogListOpen.
                typeof(MonoGridControl).GetMethod("OnDoubleClickRow", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(grid, new object[] { new MonoDoubleClickRowEventArgs(grid.Rows[1], MonoRowArea.Cell) });

                Assert.Equal(0, askedForEod);
                // Both values are back to 1: EOD at once without asking, PP after the refused
                // prompt.
                Assert.Equal(new object[] { 1, 1 }, events.Rows.Cast<DataRow>().Select(r => r["ENABLED"]));
                Assert.Equal(new[] { "Выключить ведение событий для данной категории?" }, chooser.Texts);
                Assert.IsType<SelectingViewEventArgs>(opened);
            }
            finally
            {
                ChooseBox.InitChooseBox(null);
                form.Close();
            }
        }

        // The FPO format of an automat, shown: its tree gets its search panel and a ticked node goes to the
        // presenter (both set up when the window's handle is made, which 064 never reported: mended).
        [Fact]
        public void AutomatFpoViewShowsAndReportsATickedNode()
        {
            Application.Init();
            var data = new DataSet();
            var fpo = data.Tables.Add("fpo");
            // The fpo table gets eight string, three bool and two int columns, matching the
            // thirteen values of the row below.
            foreach (var column in new[] { "name", "delimiter", "pref_str", "post_str", "pref_grp", "post_grp", "txt01", "txt02" })
                fpo.Columns.Add(column, typeof(string));
            foreach (var column in new[] { "chk01", "chk02", "chk03" })
                fpo.Columns.Add(column, typeof(bool));
            fpo.Columns.Add("obj01", typeof(int));
            fpo.Columns.Add("obj02", typeof(int));
            fpo.Rows.Add("Платёжка", ";", "", "", "", "", "", "", false, false, false, 1, 1);
            var grp = data.Tables.Add("grp");
            foreach (var column in new[] { "chk1", "chk2", "chk3", "chk4", "chk5" })
                grp.Columns.Add(column, typeof(bool));
            foreach (var column in new[] { "pref", "post", "ftxt" })
                grp.Columns.Add(column, typeof(string));
            var tree = NodeTree<INavigationItem>.Provider.NewTree();
            // A single child node, backed by one grp row with every check off.
            tree.AddChild(new AutomatTreeItem { NodeId = "r1", Name = "Счет", Object = "5", DataRow = grp.Rows.Add(false, false, false, false, false, "", "", "") });
            var view = new AutomatFPOView
            {
                OutcomeInfo = new AutomatFPOInfo
                {
                    Outcome = new DocumentEditOutcome { Data = data },
                    TreeOutcome = new TreeOutcome<INavigationItem> { Tree = tree },
                    ValuesInn = new Dictionary<int, string> { { 1, "ИНН плательщика" } },
                    ValuesCpp = new Dictionary<int, string> { { 1, "КПП плательщика" } },
                    MenuTree = new AccStateLeaf(),
                },
            };
            AutomatAfterCheckEventArgs ticked = null;
            view.AfterCheck += (sender, e) => ticked = e;
            try
            {
                // Fills the view from its outcome before the handle is made.
                view.RefreshView(null);
                view.CreateControl(); // as showing it does (an error while shown would stop GTK's realize)
                // Ticking the node must raise AfterCheck with the CHECKED state.
                view.MainTree.Nodes[0].CheckedState = CheckState.Checked;

                // SearchToolbar is non-public; a non-null value means the search panel was created
                // along with the handle.
                Assert.NotNull(typeof(AutomatFPOView).GetProperty("SearchToolbar", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(view));
                Assert.Equal(AutomatAfterCheckEventArgs.CheckState.CHECKED, ticked.State);
            }
            finally
            {
                view.Close();
            }
        }
    }
}
