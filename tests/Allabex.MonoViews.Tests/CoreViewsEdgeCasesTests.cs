/*
 * Each test builds a view outside any running window, drives it through Draw, private fields read
 * by reflection and button clicks, and then checks the model or the control text it leaves behind.
 * Application.Init comes first in every test. The Field and Trees helpers reach the parts of a
 * view that have no public accessor. State a test creates, such as a view or a settings file under
 * the application data folder, is disposed or restored in a finally block, so a failed assertion
 * does not leave it behind for later tests.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using Allabex.Core.DomainControllers.Presenters;
using Allabex.Core.DomainModels;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Abstract;
using Allabex.Core.DomainObjects.Nodes;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.Grid;
using Allabex.Core.MonoControls.Misc;
using Allabex.Core.MonoControls.MonoGtkEditors;
using Allabex.Core.MonoControls.MonoWinTree;
using Allabex.Core.MonoViews.Forms;
using Allabex.Core.MonoViews.UI;
using Allabex.Core.MonoViews.UI.TaskScheduler;
using Allabex.Core.MonoViews.Utils;
using Allabex.Core.Tree;
using Allabex.Core.Views.Abstract;
using Allabex.Core.Views.Events;
using Allabex.Core.Views.Objects;
using Allabex.Core.Views.UI;
using Allabex.Core.Views.ViewStates.TaskScheduler;
using Allabex.DbClient;
using Xunit;
using Application = Allabex.Core.MonoControls.Application;

namespace Allabex.MonoViews.Tests
{
    // 065's views in edge cases: the navigator's count of new items, task settings pages drawn twice, a users
    // group left half-checked, a restricted total and the in-process scheduler confirmed unchanged.
    public class CoreViewsEdgeCasesTests
    {
        /// <summary>
        /// The lookup runs on the runtime type, so a private field declared only on a base class is
        /// not found. A missing name makes GetValue throw a null reference, and a field of another
        /// type fails the cast.
        /// </summary>
        private static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        /// <summary>
        /// Depth-first: a MonoTree is returned as it is and its own children are not searched
        /// further, while any other control is searched recursively.
        /// </summary>
        private static IEnumerable<MonoTree> Trees(MonoControl control)
        {
            return control.Controls.Cast<MonoControl>().SelectMany(c => c is MonoTree ? new[] { (MonoTree)c } : Trees(c));
        }

        /// <summary>
        /// Gives UsersGroupsView the tree outcome and the outcome identifier it reads, with nothing
        /// else implemented.
        /// </summary>
        private class UsersModel : BaseViewableOutcomeInfo, IUsersGroupsModel
        {
            public string Title { get; set; }

            public NavigationTreeOutcome TreeOutcome { get; set; }
        }

        // A node named like a word of the blue marker still adds its new items to its folder.
        [Fact]
        public void NewItemsOfANodeNamedBlueAreSummedIntoTheFolder()
        {
            Application.Init();
            var branch = NodeTree<INavigationItem>.Provider.NewTree();
            // The folder node is the one whose text is checked, not the document node under it.
            var folder = branch.AddChild(new NavigatorNode { Code = "INBOX", Name = "Входящие", IsFold = true, NodeSType = "NODE_FOLDER" });
            folder.AddChild(new NavigatorNode { Code = "BLUE", Name = "Blue", NodeSType = "NODE_DOC" });
            var presenter = NavigatorPresenter.GetInstance();
            // The branch goes into the presenter's shared tree, which the model on the form's
            // OutcomeInfo then hands to the form.
            presenter.AppendBranch(null, branch);
            // Without registering the views, ResolveView has no implementation to return for
            // INavigatorView.
            ViewProvider.RegisterViews(typeof(NavigatorView).Assembly);
            var form = Assert.IsType<NavigatorView>(ViewProvider.ResolveView<INavigatorView>());
            form.OutcomeInfo = new NavigatorModel { Outcome = new TreeOutcome<INavigationItem> { Tree = presenter.Tree } };
            try
            {
                form.Draw(null);
                form.AppendNodeTextAction("BLUE", "3");

                // Single also asserts that the form holds exactly one tree and exactly one top
                // node with code INBOX.
                var top = Trees(form).Single().Nodes.Cast<MonoTreeNode>().Single(n => ((INode<INavigationItem>)n.Tag).Data.Code == "INBOX");
                // The child's name is the same word as the colour in the count markup, yet the
                // count "3" appears only once, on the folder.
                Assert.Equal("<b>Входящие</b><font color=\"Blue\"> (3)</font>", top.Text);
            }
            finally
            {
                form.Dispose();
            }
        }

        // Both settings pages drawn again for other settings edit the new settings.
        [Fact]
        public void SettingsPagesDrawnTwiceEditTheLastSettings()
        {
            Application.Init();
            var job = new ServerJobSettings { ConnectionSettings = new ConnectionSettings() };
            var messaging = new RemoteMessagingSettings { ConnectionSettings = new ConnectionSettings() };
            using (var jobView = new ServerJobSettingsView())
            using (var messagingView = new RemoteMessagingSettingsView())
            {
                // The first Draw binds settings that are then thrown away, so the edits below show
                // whether the second Draw rebinds the editors or they stay tied to the first
                // object.
                jobView.Draw(new TaskSettingsViewState { Settings = new ServerJobSettings { ConnectionSettings = new ConnectionSettings() } });
                jobView.Draw(new TaskSettingsViewState { Settings = job });
                messagingView.Draw(new TaskSettingsViewState { Settings = new RemoteMessagingSettings { ConnectionSettings = new ConnectionSettings() } });
                messagingView.Draw(new TaskSettingsViewState { Settings = messaging });
                // Setting Text is expected to write straight into ConnectionSettings.Server, with
                // no save step in between.
                Field<MonoTextEditor>(jobView, "uteServer").Text = "db1";
                Field<MonoTextEditor>(messagingView, "uteServer").Text = "db2";

                Assert.Equal("db1", job.ConnectionSettings.Server);
                Assert.Equal("db2", messaging.ConnectionSettings.Server);
            }
        }

        // A member unchecked in a checked group leaves the group half-checked, so only the member
        // still checked is chosen.
        [Fact]
        public void MemberUncheckedInACheckedGroupLeavesOnlyTheOtherMember()
        {
            Application.Init();
            var outcome = new NavigationTreeOutcome();
            // Group UID 10 and members 11 and 12: the group's own UID must not appear among the
            // chosen ones.
            var group = outcome.Tree.AddChild(new UsersGroupsItem { NodeId = "g1", Name = "Бухгалтерия", UID = "10", DefaultName = "Бухгалтерия", Note = "", Type = "G" });
            group.AddChild(new UsersGroupsItem { NodeId = "u1", Name = "Иванов", UID = "11", DefaultName = "ivanov", Note = "", Type = "U" });
            group.AddChild(new UsersGroupsItem { NodeId = "u2", Name = "Петров", UID = "12", DefaultName = "petrov", Note = "", Type = "U" });
            var view = new UsersGroupsView
            {
                OutcomeInfo = new UsersModel { TreeOutcome = outcome, OutcomeIdentifier = new UsersGroupsIdentifier { MultiSelect = true } }
            };
            // The cast yields null for any other kind of event args, so a wrong event fails at the
            // Rows access below.
            SelectedViewEventArgs selected = null;
            view.ViewOutcomeEvent += (sender, e) => selected = e as SelectedViewEventArgs;
            try
            {
                view.Draw(null);
                view.CreateControl();
                var groupNode = view.MainTree.Nodes[0];
                // The order matters: checking the group first checks both members, and unchecking
                // member 12 afterwards moves the group to Indeterminate.
                groupNode.CheckedState = CheckState.Checked;
                groupNode.Nodes[1].CheckedState = CheckState.Unchecked;
                Field<MonoButton>(view, "btnOK").PerformClick();

                Assert.Equal(CheckState.Indeterminate, groupNode.CheckedState);
                // The chosen users are read as the keys of the "uids" dictionary in the first row,
                // so only 11 is expected.
                Assert.Equal(new[] { 11 }, ((Dictionary<int, string[]>)selected.Rows[0]["uids"]).Keys.ToArray());
            }
            finally
            {
                view.Dispose();
            }
        }

        // A restricted total read back with no filter shows no filter message.
        [Fact]
        public void RestrictedTotalIsNotTakenForAFilter()
        {
            Application.Init();
            var table = new DataTable();
            table.Columns.Add("NAME");
            table.Rows.Add("а");
            table.Rows.Add("б");
            var bar = new SearchForm("Поиск", "");
            var grid = new MonoGridControl { DataSource = table };
            // The third argument marks the total as restricted; the second call, without it, must
            // keep that mark and must not show its result as a filter.
            bar.SetFilterStatusBar(grid, true, true);
            bar.SetFilterStatusBar(grid, false);

            // Two rows, so the count is 2, still followed by the restricted suffix.
            Assert.Equal("Количество записей: 2 (ограничено)", StatusBarExtender.TotalRecordsStatusPanel(bar).Text);
            Assert.Equal(string.Empty, StatusBarExtender.FilteredRecordsStatusPanel(bar).Text);
        }

        // A scheduler running in this process stays so when the choice is confirmed unchanged.
        [Fact]
        public void InProcessSchedulerConfirmedStaysInProcess()
        {
            Application.Init();
            // Confirming the dialog may write this file, so its bytes are kept and put back
            // afterwards.
            var file = System.IO.Path.Combine(Allabex.Core.Utils.PathHelper.ApplicationDataPath, "LocalTaskSchedulerServices.xml");
            var saved = System.IO.File.Exists(file) ? System.IO.File.ReadAllBytes(file) : null;
            try
            {
                var view = new RemoteConnectionViewUI();
                // An empty host name stands for the scheduler in this process; the test expects it
                // to stay empty after OK.
                var state = new RemoteConnectionViewState { HostName = "" };
                view.Draw(state);
                Field<MonoButton>(view, "utbOK").PerformClick();

                Assert.True(state.DialogResult);
                Assert.Equal("", state.HostName);
            }
            finally
            {
                // With no file before the test, any file the click created is deleted.
                if (saved != null)
                    System.IO.File.WriteAllBytes(file, saved);
                else
                    System.IO.File.Delete(file);
            }
        }
    }
}
