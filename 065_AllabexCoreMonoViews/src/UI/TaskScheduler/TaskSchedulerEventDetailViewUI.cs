/*
 * Shows one task scheduler event in read-only fields, filled once in the constructor from the
 * event object. Each label and editor gets the font from the platform settings. The action and
 * result enum values are mapped to fixed display texts, and any extra result text is appended
 * after a colon.
 */
using System;
using System.Drawing;
using Allabex.Core.Tasks;
using Allabex.Core.MonoControls.MonoGtkEditors;
using Allabex.Core.Configuration;
using Allabex.Core.MonoViews.Forms;

namespace Allabex.Core.MonoViews.UI.TaskScheduler
{
    public partial class TaskSchedulerEventDetailViewUI : BaseForm
    {
        public TaskSchedulerEventDetailViewUI(TaskSchedulerEventObject eventObject)
        {
            InitializeComponent();

            Initialize();

            // The chained assignment gives all eight listed controls the same configured font.
            ultraLabel1.Font = 
            uteResult.Font = 
            uteAction.Font =
            udteDate.Font =
            uteTask.Font =
            ultraLabel4.Font =
            ultraLabel3.Font = 
            ultraLabel2.Font = CustomSettings<SystemSettings, PlatformConfigSection>.Config.Font;

            uteTask.Text = eventObject.TaskName;
            udteDate.Value = eventObject.Date;

            // Any action other than these four leaves the action box with its designer text, which
            // is not set.
            switch(eventObject.Action)
            {
                case Allabex.Core.Tasks.TaskAction.TaskStart: 
                    uteAction.Text = "Задача запущена"; 
                    break;
                case Allabex.Core.Tasks.TaskAction.TaskStop: 
                    uteAction.Text = "Задача завершена"; 
                    break;
                case Allabex.Core.Tasks.TaskAction.UserStart: 
                    uteAction.Text = "Вход в комплекс"; 
                    break;
                case Allabex.Core.Tasks.TaskAction.UserStop: 
                    uteAction.Text = "Выход из комплекса"; 
                    break;
            }

            switch (eventObject.ResultType)
            {
                case Allabex.Core.Tasks.TaskResultType.Success: 
                    uteResult.Text = "Выполнено успешно";
                    break;
                case Allabex.Core.Tasks.TaskResultType.Error:
                    uteResult.Text = "Выполнено с ошибкой";
                    break;
                case Allabex.Core.Tasks.TaskResultType.PartialySuccess:
                    uteResult.Text = "Выполнено с ограничениями";
                    break;
            }

            // With Error and ResultText "timeout", the box reads "Выполнено с ошибкой: timeout".
            // With an unlisted result type, it reads ": timeout".
            if (!string.IsNullOrEmpty(eventObject.ResultText))
                uteResult.Text += string.Format(": {0}", eventObject.ResultText);

        }
    }
}
