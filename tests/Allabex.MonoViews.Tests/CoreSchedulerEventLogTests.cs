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
    // 065's scheduler event log.
    public class CoreSchedulerEventLogTests
    {
        [Fact]
        public void EventLogAndItsDetailNameTheActionAndTheResult()
        {
            // The list and the detail spell the actions and results differently but show the same words;
            // a result's text follows the result.
            Application.Init();
            var login = new TaskSchedulerEventObject { TaskName = "Обмен", Action = TaskAction.UserStart, ResultType = TaskResultType.Error, ResultText = "timeout" };
            var events = new List<TaskSchedulerEventObject>
            {
                new TaskSchedulerEventObject { TaskName = "Выгрузка", Action = TaskAction.TASK_END, ResultType = TaskResultType.SUCCESS },
                login,
            };

            var log = (DataTable)Field(new TaskSchedulerEventLogViewUI(events), "m_eventLog");
            var detail = new TaskSchedulerEventDetailViewUI(login);

            Assert.Equal(new object[] { "Задача завершена", "Выполнено успешно" }, new[] { log.Rows[0]["ACTION"], log.Rows[0]["RESULT"] });
            Assert.Equal(new object[] { "Вход в комплекс", "Выполнено с ошибкой: timeout" }, new[] { log.Rows[1]["ACTION"], log.Rows[1]["RESULT"] });
            Assert.Equal("Вход в комплекс", ((MonoTextEditor)Field(detail, "uteAction")).Text);
            Assert.Equal("Выполнено с ошибкой: timeout", ((MonoTextEditor)Field(detail, "uteResult")).Text);
        }

        private static object Field(object owner, string name)
        {
            return owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }
    }
}
