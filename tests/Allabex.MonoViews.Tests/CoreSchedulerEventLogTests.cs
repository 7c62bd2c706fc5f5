/*
 * Covers two task scheduler views. The first is the event log table and detail view built from
 * event objects. The second is the remote connection dialog, which confirms a host name and
 * records it in a local list file. Private fields are read by reflection through Field. The list
 * file is backed up as bytes and then restored, or deleted if it did not exist, so the user's list
 * is left as it was.
 */
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.MonoGtkEditors;
using Allabex.Core.MonoViews.UI.TaskScheduler;
using Allabex.Core.Tasks;
using Xunit;

namespace Allabex.MonoViews.Tests
{
    // 065's scheduler client: its event log and the choice of the scheduler's computer.
    public class CoreSchedulerEventLogTests
    {
        [Fact]
        public void EventLogAndItsDetailNameTheActionAndTheResult()
        {
            // The list and the detail spell the actions and results differently but show the same words;
            // a result's text follows the result.
            Application.Init();
            // The same event object feeds both the log and the detail view, so their texts can be
            // compared.
            var login = new TaskSchedulerEventObject { TaskName = "Обмен", Action = TaskAction.UserStart, ResultType = TaskResultType.Error, ResultText = "timeout" };
            var events = new List<TaskSchedulerEventObject>
            {
                new TaskSchedulerEventObject { TaskName = "Выгрузка", Action = TaskAction.TASK_END, ResultType = TaskResultType.SUCCESS },
                login,
            };

            // The view's private table has one row for each event, in list order.
            var log = (DataTable)Field(new TaskSchedulerEventLogViewUI(events), "m_eventLog");
            var detail = new TaskSchedulerEventDetailViewUI(login);

            Assert.Equal(new object[] { "Задача завершена", "Выполнено успешно" }, new[] { log.Rows[0]["ACTION"], log.Rows[0]["RESULT"] });
            // An error result joins its label and ResultText with ": ".
            Assert.Equal(new object[] { "Вход в комплекс", "Выполнено с ошибкой: timeout" }, new[] { log.Rows[1]["ACTION"], log.Rows[1]["RESULT"] });
            Assert.Equal("Вход в комплекс", ((MonoTextEditor)Field(detail, "uteAction")).Text);
            Assert.Equal("Выполнено с ошибкой: timeout", ((MonoTextEditor)Field(detail, "uteResult")).Text);
        }

        [Fact]
        public void RemoteConnectionRemembersTheComputerChosen()
        {
            // A remote computer chosen is confirmed in the view state and kept in the list of the
            // computers used; the list file is put back afterwards.
            Application.Init();
            var file = System.IO.Path.Combine(Allabex.Core.Utils.PathHelper.ApplicationDataPath, "LocalTaskSchedulerServices.xml");
            // saved stays null when no list file existed, and finally then deletes the file the
            // dialog created.
            var saved = System.IO.File.Exists(file) ? System.IO.File.ReadAllBytes(file) : null;
            try
            {
                var view = new RemoteConnectionViewUI();
                var state = new Allabex.Core.Views.ViewStates.TaskScheduler.RemoteConnectionViewState { HostName = "srv-sched" };

                // Draw comes before the option is set. CheckedIndex 1 picks the second option, and
                // OK then confirms it into the state.
                view.Draw(state);
                ((MonoOptionSet)Field(view, "ultraOptionSet")).CheckedIndex = 1;
                ((Allabex.Core.MonoControls.Misc.MonoButton)Field(view, "utbOK")).PerformClick();

                Assert.True(state.DialogResult);
                Assert.Equal("srv-sched", state.HostName);
                // A fresh load of the list file shows the host as its first item, which proves OK
                // wrote it.
                Assert.Equal("srv-sched", ((Allabex.Core.DomainObjects.LocalItems.LocalTaskSchedulerServices)new Allabex.Core.DomainObjects.LocalItems.LocalTaskSchedulerServices().Load()).Items[0].Name);
            }
            finally
            {
                if (saved != null)
                    System.IO.File.WriteAllBytes(file, saved);
                else
                    System.IO.File.Delete(file);
            }
        }

        /// <summary>
        /// Looks the field up on the runtime type; a wrong name makes GetField return null and
        /// GetValue throw a NullReferenceException.
        /// </summary>
        private static object Field(object owner, string name)
        {
            return owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }
    }
}
