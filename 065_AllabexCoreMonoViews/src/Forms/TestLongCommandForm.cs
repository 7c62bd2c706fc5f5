/*
 * Form that starts, cancels and resumes a long-running command through a LongCommandProxy, running
 * each call on its own background handler. The proxy is created on load and disposed on close. Its
 * progress events are routed to the handler stored in the event's CallbackData. Completion and
 * failure callbacks read a LongCommandResult from the handler and set the buttons. Start is
 * enabled when idle, stop is enabled while running, and continue is shown only after an
 * interrupted result.
 */
using System;
using System.ComponentModel;
using System.IO;

using Allabex.Core.Multithreading;
using Allabex.Core.Data;
using Allabex.Core.Utils;
using Allabex.Core.MonoControls;

using Allabex.Webservice.Lib.LongCommands;

using Allabex.Core.DomainObjects;

namespace Allabex.Core.MonoViews.Forms
{
    public partial class TestLongCommandForm : MonoForm
    {
        #region fields

        /// <summary>
        /// Created in OnLoad and disposed in OnFormClosed, so the button handlers depend on it only
        /// between those two events.
        /// </summary>
        LongCommandProxy m_proxy;

        #endregion

        public TestLongCommandForm()
        {
            InitializeComponent();
          
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            m_proxy = new LongCommandProxy();
            // Removing the handler in OnFormClosed works even with a new delegate instance,
            // because delegates for the same method and target compare equal.
            m_proxy.OnProgress += new EventHandler<LongCommandEventArgs>(OnCommandProgress);
            label1.Text = "";
            // Idle state: only start is available, and continue stays hidden until a run reports
            // Interrupted.
            button1.Enabled = true;
            button2.Enabled = false;
            button3.Visible = false;
        }

        protected override void OnFormClosed(MonoFormClosedEventArgs e)
        {
            base.OnFormClosed(e);
            m_proxy.OnProgress -= new EventHandler<LongCommandEventArgs>(OnCommandProgress);
            m_proxy.Dispose();
        }

        void button1_Click(object sender, EventArgs e)
        {
            // RunTest is the work item. Its completion, failure and progress go to this form's
            // callbacks. The key comes from the button's hash code formatted with the invariant
            // culture.
            IBackgroundHandler backgroundHandler = new BackgroundHandlerBuilder(RunTest)
                .OnCompleted(OnCompleted)
                .OnFailed(OnFailed)
                .OnProgress(OnProgress)
                .Build(new BackgroundHandlerContext(), new BackgroundHandlerKey(button1.GetHashCode().ToString(System.Globalization.CultureInfo.InvariantCulture)));
            // Stored on the proxy before the run begins. OnCommandProgress reads a handler back
            // from each event's CallbackData and forwards progress to it.
            m_proxy.CallbackData = backgroundHandler;
            backgroundHandler.ExecuteOperation("Выполняется команда");
            label1.Text = "Запуск";
            button1.Enabled = false;
            button2.Enabled = true;
        }

        void button2_Click(object sender, EventArgs e)
        {
            // If cancelling fails, only stop is re-enabled, so the user can retry the cancel while
            // start stays disabled.
            IBackgroundHandler backgroundHandler = new BackgroundHandlerBuilder(CancelTest)
                .OnCompleted(OnCanceled)
                .OnFailed((s, ex) => { button2.Enabled = true; ErrorHelper.ShowAndLogError("Ошибка при отмене команды", ex); })
                .Build(new BackgroundHandlerContext(), new BackgroundHandlerKey(button2.GetHashCode().ToString(System.Globalization.CultureInfo.InvariantCulture)));
            backgroundHandler.ExecuteOperation("Прерывается выполнение команды");
            label1.Text = "Отмена...";
            button1.Enabled = false;
            // Both buttons stay disabled until OnCanceled runs, which restores the idle state.
            button2.Enabled = false;
            button3.Visible = false;
        }

        void button3_Click(object sender, EventArgs e)
        {
            // Resuming runs BeginTest2 instead of BeginTest but uses the same callbacks, so
            // OnCompleted handles its result in the same way.
            IBackgroundHandler backgroundHandler = new BackgroundHandlerBuilder(RunTest2)
                .OnCompleted(OnCompleted)
                .OnFailed(OnFailed)
                .OnProgress(OnProgress)
                .Build(new BackgroundHandlerContext(), new BackgroundHandlerKey(button1.GetHashCode().ToString(System.Globalization.CultureInfo.InvariantCulture)));
            m_proxy.CallbackData = backgroundHandler;
            backgroundHandler.ExecuteOperation("Продолжается выполнение команды");
            label1.Text = "Продолжение выполнения";
            button1.Enabled = false;
            button2.Enabled = true;
            button3.Visible = false;
        }


        void OnCommandProgress(object sender, LongCommandEventArgs e)
        {
            IBackgroundHandler backgroundHandler = (IBackgroundHandler)e.CallbackData;
            // Null CallbackData, for example after OnCompleted has cleared the proxy's handler,
            // means the progress event is ignored.
            if(backgroundHandler != null)
            {
                // The whole state is passed as user state; OnProgress casts it back to
                // LongCommandResult to show its message.
                backgroundHandler.ReportProgress(e.State.ProgressPercentage, e.State);
            }
        }

        bool RunTest(IBackgroundHandler bghandler, out object result, object[] arguments)
        {
            CommandArguments commandArguments = CommandArgumentsBuilder.Create();
            // The call's return value becomes the handler's Result, which OnCompleted and OnFailed
            // cast to LongCommandResult.
            result = m_proxy.ExecuteLongCommand<QueryResult>(bghandler.CancelToken, new DomainCommand<QueryResult>(new TestLongCommand().BeginTest), commandArguments);
          
            return true;
        }

        bool RunTest2(IBackgroundHandler bghandler, out object result, object[] arguments)
        {
            CommandArguments commandArguments = CommandArgumentsBuilder.Create();
            result = m_proxy.ExecuteLongCommand<QueryResult>(bghandler.CancelToken, new DomainCommand<QueryResult>(new TestLongCommand().BeginTest2), commandArguments);

            return true;
        }

        void OnCompleted(object sender, CompleteState completestate)
        {
            LongCommandResult commandResult = (LongCommandResult)((IBackgroundHandler)sender).Result;
            // Cleared so that later progress events for this run find no handler and are ignored.
            m_proxy.CallbackData = null;
            label1.Text = commandResult.Message;
            button3.Visible = false;

            // Failed shows the error and then falls through to the idle state. Interrupted keeps
            // stop enabled, shows continue, and returns before the idle reset. Any other state
            // goes straight to idle.
            switch(commandResult.State)
            {
                case LongCommandResult.States.Failed:
                    ErrorHelper.ShowAndLogError("", commandResult.Result as Exception);
                    break;
                case LongCommandResult.States.Interrupted:
                    button1.Enabled = false;
                    button2.Enabled = true;
                    button3.Visible = true;
                    return;
            }
            button1.Enabled = true;
            button2.Enabled = false;
        }

        void OnProgress(object sender, ProgressChangedEventArgs e)
        {
            LongCommandResult commandResult = (LongCommandResult)e.UserState;
            // Any progress report hides continue, since the command is running again.
            button3.Visible = false;
            label1.Text = commandResult.Message;
        }

        void OnFailed(object sender, Exception error)
        {
            LongCommandResult commandResult = (LongCommandResult)((IBackgroundHandler)sender).Result;
            button1.Enabled = true;
            button2.Enabled = false;
            button3.Visible = false;
            // The result can be null if the run failed before producing one; the label then keeps
            // its previous text.
            if(commandResult != null)
            {
                label1.Text = commandResult.Message;
            }
            ErrorHelper.ShowAndLogError("Ошибка при выполнении команды", error);
        }



        bool CancelTest(IBackgroundHandler bghandler, out object result, object[] arguments)
        {
            CommandArguments commandArguments = CommandArgumentsBuilder.Create();
            // Cancellation runs on its own background handler, separate from the running command.
            // Its result is shown by OnCanceled.
            result = m_proxy.CancelExecution(commandArguments);
            return true;
        }

        void OnCanceled(object sender, CompleteState completestate)
        {
            // Whatever state the cancel result carries, the form returns to idle.
            LongCommandResult commandResult = (LongCommandResult)((IBackgroundHandler)sender).Result;
            label1.Text = commandResult.Message;
            button1.Enabled = true;
            button2.Enabled = false;
            button3.Visible = false;
        }
    }
}
