using System.Threading.Tasks;
using ViewContext = Allabex.Core.Views.Abstract.ViewContext.ViewContext;

namespace Allabex.Core.Views.Multithreading
{
    /// <summary>
    /// Runs the operations of <see cref="TaskBuilder"/> in a view's context: the context shows the
    /// operation's title while it runs, and its former text again after.
    /// </summary>
    public static class TaskBuilderViewContextExtensions
    {
        /// <summary>
        /// The status bar of the main window the operations run with <see cref="RunInStatusBar(ViewContextTask, string)"/>
        /// show in (the host sets it; null: none is shown).
        /// </summary>
        public static Allabex.Core.Views.Controls.IStatusBarManager StatusBarManager { get; set; }

        /// <summary>
        /// Runs the operation with its title in the progress panel of the main window's status bar (hidden again after).
        /// </summary>
        public static async Task RunInStatusBar(this ViewContextTask task, string title)
        {
            var statusBar = StatusBarManager;
            statusBar?.ShowProgressPanel(title);
            try
            {
                await task.RunAsync();
            }
            finally
            {
                statusBar?.HideProgressPanel();
            }
        }

        /// <summary>
        /// Runs the operation as <see cref="RunInStatusBar(ViewContextTask, string)"/> does; its result.
        /// </summary>
        public static async Task<TResult> RunInStatusBar<TResult>(this ViewContextTask<TResult> task, string title)
        {
            var statusBar = StatusBarManager;
            statusBar?.ShowProgressPanel(title);
            try
            {
                return await task.RunAsync();
            }
            finally
            {
                statusBar?.HideProgressPanel();
            }
        }

        public static async Task RunInViewContext(this ViewContextTask task, ViewContext viewContext, string title = null)
        {
            var oldText = viewContext?.Text;
            var running = true;
            if (viewContext != null)
            {
                viewContext.Text = title;
                // the steps the operation tells show in the context while it runs
                task.Progress ??= new System.Progress<Allabex.Core.Multithreading.ProgressInfo>(p => { if (running) viewContext.Text = p.Text; });
            }
            try
            {
                await task.RunAsync();
            }
            finally
            {
                running = false;
                if (viewContext != null)
                    viewContext.Text = oldText;
            }
        }

        public static async Task<TResult> RunInViewContext<TResult>(this ViewContextTask<TResult> task, ViewContext viewContext, string title = null)
        {
            var oldText = viewContext?.Text;
            var running = true;
            if (viewContext != null)
            {
                viewContext.Text = title;
                // the steps the operation tells show in the context while it runs
                task.Progress ??= new System.Progress<Allabex.Core.Multithreading.ProgressInfo>(p => { if (running) viewContext.Text = p.Text; });
            }
            try
            {
                return await task.RunAsync();
            }
            finally
            {
                running = false;
                if (viewContext != null)
                    viewContext.Text = oldText;
            }
        }
        /// <summary>
        /// Runs the task as <see cref="RunInViewContext(ViewContextTask, ViewContext, string)"/> does, the view's
        /// context first changed by <paramref name="viewContextOverride"/> (null: as it is). What a step given as
        /// <paramref name="continuation"/> is for is shown in no part, so one given is refused.
        /// </summary>
        public static Task RunInViewContext(this ViewContextTask task, ViewContext viewContext, string title,
            Allabex.Core.Views.Abstract.ViewContext.ViewContextOverride viewContextOverride, System.Func<Task> continuation)
        {
            if (continuation != null)
                throw new System.NotSupportedException("What the step run with an operation in a view's context does is shown in no part.");
            if (viewContext != null)
                viewContextOverride?.ApplyTo(viewContext);
            return task.RunInViewContext(viewContext, title);
        }

        /// <summary>
        /// Runs the task as <see cref="RunInViewContext{TResult}(ViewContextTask{TResult}, ViewContext, string)"/> does,
        /// the view's context first changed by <paramref name="viewContextOverride"/> (null: as it is). What a step
        /// given as <paramref name="continuation"/> is for is shown in no part, so one given is refused.
        /// </summary>
        public static Task<TResult> RunInViewContext<TResult>(this ViewContextTask<TResult> task, ViewContext viewContext, string title,
            Allabex.Core.Views.Abstract.ViewContext.ViewContextOverride viewContextOverride, System.Func<Task> continuation)
        {
            if (continuation != null)
                throw new System.NotSupportedException("What the step run with an operation in a view's context does is shown in no part.");
            if (viewContext != null)
                viewContextOverride?.ApplyTo(viewContext);
            return task.RunInViewContext(viewContext, title);
        }
    }
}
