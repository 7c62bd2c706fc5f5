/*
 * Drives two views on GTK without a running application. One is the operations tree built from a
 * two-level navigation outcome. The other is a server job's edit view whose schedule dialog is
 * opened and filled from a GLib timer. Field, Find, Widgets and All reach private controls and
 * their GTK widgets by reflection and by walking the widget tree. Find matches the control stored
 * under a widget's "MonoControl" data. Firing the edit tool shows the dialog modally. The timer
 * runs inside that modal loop, records what the dialog shows, edits it and clicks OK. The
 * assertions then check the schedule's DataRow.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using Allabex.Budget.MonoViews.UI;
using Allabex.Core;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Nodes;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.Grid;
using Allabex.Core.MonoControls.Misc;
using Allabex.Core.MonoControls.MonoGtkEditors;
using Allabex.Core.MonoControls.MonoWinTree;
using Allabex.Core.MonoControls.ToolBar;
using Allabex.Core.Views.Objects;
using Allabex.Meta.MonoViews.Forms;
using Allabex.Meta.MonoViews.UI;
using Allabex.Meta.Views.Objects;
using Xunit;
using Application = Allabex.Core.MonoControls.Application;

namespace Allabex.MonoViews.Tests
{
    // 064's tree, option sets, time editors and modal forms as 062's and 072's views use them.
    public class OperationTreeAndScheduleDialogTests
    {
        private class TestContext : ApplicationContext
        {
        }

        /// <summary>
        /// The flags that Field, Widgets and the FireEvent lookup use to reach private instance
        /// members.
        /// </summary>
        private const BindingFlags Flags = BindingFlags.NonPublic | BindingFlags.Instance;

        // The operations tree, built expanded, shows its rows open (064 opened them while the view had no model
        // and before they had children, so none opened).
        [Fact]
        public void OperationTreeBuiltExpandedShowsItsRowsOpen()
        {
            Application.Init();
            var outcome = new NavigationTreeOutcome();
            // AddChild returns the child it added, so each chain nests three levels: A, A1, A11
            // and B, B1, B11.
            foreach (var code in new[] { "A", "B" })
                outcome.Tree.AddChild(new NavigationItem { Code = code, Name = code, Link = code })
                    .AddChild(new NavigationItem { Code = code + "1", Name = code + "1", Link = code + "1" })
                    .AddChild(new NavigationItem { Code = code + "11", Name = code + "11", Link = code + "11" });
            var view = new OperationTreeView { OutcomeInfo = new BaseViewableOutcomeInfo { Outcome = outcome } };

            view.Draw(null);
            // ultraOperationTree holds the MonoTree, whose TreeView field is the GTK tree that
            // reports row expansion.
            var gtkTree = Field<Gtk.TreeView>(Field<MonoTree>(view, "ultraOperationTree"), "TreeView");

            // The paths are A, A1, B and B1, which are every row that has children; the leaves A11
            // and B11 have nothing to expand.
            Assert.All(new[] { "0", "0:0", "1", "1:0" }, p => Assert.True(gtkTree.GetRowExpanded(new Gtk.TreePath(p))));
        }

        // A job's schedule edited in its dialog («Изменить»): the option sets show the stored choices and the
        // time fields the stored time (064 made the designer's option items no radio buttons, read the first
        // one as chosen, and showed a time field's date); a week picked, a day ticked, numbers typed and
        // «каждые:» chosen reach the schedule's row on «ОК» (064 raised no closing events for a dialog a
        // button ended, so the form never wrote back).
        [Fact]
        public void ScheduleDialogShowsTheScheduleAndWritesTheEditsBack()
        {
            Application.Init();
            ApplicationContext.Current = ApplicationContext.Current ?? new TestContext();
            var data = new DataSet();
            // The view gets its data as three tables: "table" with an empty name_db column,
            // "table1" with the job step, and "table2" with the schedules.
            data.Tables.Add("table").Columns.Add("name_db");
            var job = data.Tables.Add("table1");
            job.Columns.Add("step_name");
            job.Columns.Add("database_name");
            job.Rows.Add("nightly", "archive");
            var schedules = data.Tables.Add("table2");
            schedules.Columns.Add("sched_id", typeof(int));
            foreach (var column in new[] { "del", "upd", "enabled", "sched_name", "freq_type", "freq_subday_type", "freq_subday_interval", "freq_interval", "freq_recurrence_factor", "freq_relative_interval", "active_start_date", "active_start_time", "active_end_date", "active_end_time" })
                schedules.Columns.Add(column);
            // One stored schedule. Its active_start_time "93000" is expected to show as "09:30" in
            // the dialog.
            schedules.Rows.Add(1, "0", "0", "1", "daily", "4", "1", "1", "1", "1", "1", "20260301", "93000", "99991231", "235959");
            var view = new ServerJobEditView
            {
                OutcomeInfo = new DocumentEditOutcomeInfo { Outcome = new DocumentEditOutcome { Data = data }, OutcomeIdentifier = new DocumentEditIdentifier { Link = "5" } }
            };
            view.Draw(null);
            var grid = Field<MonoGridControl>(view, "gSchedulers");
            // The first schedule row is made active so that the edit tool acts on it.
            grid.ActiveRow = grid.Rows[0];
            var shown = new List<object>();
            var tries = 0;
            // Polls every 200 ms for up to 25 tries, about 5 seconds, for the modal dialog.
            GLib.Timeout.Add(200, () =>
            {
                var dialogs = Gtk.Window.ListToplevels().Where(w => w.Visible && w.Modal).ToList();
                var form = dialogs.Select(Find<ServerJobSchedulerForm>).FirstOrDefault(f => f != null);
                if (form == null)
                {
                    dialogs.ForEach(w => w.Destroy()); // an error's dialog, or none yet
                    return ++tries < 25;
                }
                try
                {
                    var subDay = Widgets<Gtk.RadioButton>(form, "optFreqSubDayType");
                    // Records the Active state of each radio button of the sub-day option set. The
                    // expected true, false means the stored choice is the first one.
                    shown.AddRange(subDay.Select(r => (object)r.Active));
                    shown.Add(Widgets<Gtk.Entry>(form, "dteActiveStartTime")[0].Text);
                    Field<MonoComboEditor>(form, "cmbFreqType").SelectedIndex = 1; // «Неделя»
                    Widgets<Gtk.CheckButton>(form, "ultraCheckEditor1")[0].Active = true; // «Пн»
                    Widgets<Gtk.Entry>(form, "neFreqWeekInterval")[0].Text = "3";
                    subDay[1].Active = true; // «каждые:»
                    Field<MonoComboEditor>(form, "cmbFreqSubDayType").SelectedIndex = 1; // «мин»
                    Widgets<Gtk.Entry>(form, "neFreqSubDayInterval")[0].Text = "20";
                    Widgets<Gtk.Entry>(form, "dteActiveStartTime2")[0].Text = "08:15";
                    // OK must write the edits back into the schedule row before the dialog closes.
                    Field<MonoButton>(form, "btnOK").PerformClick();
                }
                catch (Exception e)
                {
                    // The exception is kept in shown, so the first assertion fails and displays
                    // it, and the dialogs are destroyed so the modal call returns.
                    shown.Add(e);
                    dialogs.ForEach(w => w.Destroy());
                }
                // Returning false stops the timer after one attempt at the dialog, whether it
                // succeeded or failed.
                return false;
            });
            var edit = ToolbarsManagerOf(view).Tools["btnEdit"];
            // FireEvent is private. The tool click opens the dialog modally and returns only after
            // it closes, so the timer has already run.
            typeof(ToolbarsManager).GetMethod("FireEvent", Flags).Invoke(ToolbarsManagerOf(view), new object[] { ToolbarEventIds.ToolClick, new ToolClickEventArgs(edit) });

            Assert.Equal(new object[] { true, false, "09:30" }, shown);
            // The columns are untyped and hold strings. The typed "08:15" comes back as "81500",
            // in the same form as the stored "93000".
            Assert.Equal(new object[] { "8", "3", "3", "4", "20", "81500" },
                new[] { "freq_type", "freq_interval", "freq_recurrence_factor", "freq_subday_type", "freq_subday_interval", "active_start_time" }.Select(c => schedules.Rows[0][c]).ToArray());
        }

        private static ToolbarsManager ToolbarsManagerOf(ServerJobEditView view) => Field<ToolbarsManager>(view, "ultraToolbarsManager1");

        /// <summary>
        /// Looks the field up on the owner's runtime type. A private field declared on a base class
        /// is not found this way, which is why Widgets reads Bin through typeof(MonoControl).
        /// </summary>
        private static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, Flags).GetValue(owner);
        }

        /// <summary>
        /// Depth first: the widget's own control first, then each child's search in order,
        /// returning the first match or null.
        /// </summary>
        private static T Find<T>(Gtk.Widget widget) where T : class
        {
            return widget.Data["MonoControl"] as T ?? (widget as Gtk.Container)?.Children.Select(Find<T>).FirstOrDefault(c => c != null);
        }

        // The GTK widgets of a form's control, found by the control's field.
        private static List<T> Widgets<T>(MonoForm form, string field) where T : Gtk.Widget
        {
            // MonoControl's private Bin field holds the control's root GTK widget; All collects
            // the matching widgets under it.
            return All<T>((Gtk.Widget)typeof(MonoControl).GetField("Bin", Flags).GetValue(Field<MonoControl>(form, field)));
        }

        /// <summary>
        /// Collects the widget itself when it matches, then its descendants in order.
        /// Non-containers contribute only themselves.
        /// </summary>
        private static List<T> All<T>(Gtk.Widget widget) where T : Gtk.Widget
        {
            var found = new List<T>();
            if (widget is T)
                found.Add((T)widget);
            foreach (var child in (widget as Gtk.Container)?.Children ?? new Gtk.Widget[0])
                found.AddRange(All<T>(child));
            return found;
        }
    }
}
