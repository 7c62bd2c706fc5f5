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
            if (viewContext != null)
                viewContext.Text = title;
            try
            {
                return await task.RunAsync();
            }
            finally
            {
                if (viewContext != null)
                    viewContext.Text = oldText;
            }
        }
    }
}
