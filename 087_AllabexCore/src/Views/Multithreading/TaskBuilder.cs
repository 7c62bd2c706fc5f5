using System;
using System.Threading;
using System.Threading.Tasks;

namespace Allabex.Core.Views.Multithreading
{
    /// <summary>
    /// Builds an operation of a presenter to run in its view's context
    /// (<see cref="TaskBuilderViewContextExtensions.RunInViewContext(ViewContextTask, Allabex.Core.Views.Abstract.ViewContext.ViewContext, string)"/>).
    /// </summary>
    public static class TaskBuilder
    {
        public static ViewContextTask FromAsync(Func<CancellationToken, Task> func)
        {
            return new ViewContextTask(func);
        }

        /// <summary>An operation that tells its progress (<see cref="ViewContextTask.Progress"/>).</summary>
        public static ViewContextTask FromAsync(Func<IProgress<Allabex.Core.Multithreading.ProgressInfo>, CancellationToken, Task> func)
        {
            ViewContextTask task = null;
            // the progress is the task's when it runs (none listens without one)
            task = new ViewContextTask(token => func(task.Progress ?? new Progress<Allabex.Core.Multithreading.ProgressInfo>(), token));
            return task;
        }

        public static ViewContextTask<TResult> FromAsync<TResult>(Func<CancellationToken, Task<TResult>> func)
        {
            return new ViewContextTask<TResult>(func);
        }

        /// <summary>An operation with a result that tells its progress (<see cref="ViewContextTask{TResult}.Progress"/>).</summary>
        public static ViewContextTask<TResult> FromAsync<TResult>(Func<IProgress<Allabex.Core.Multithreading.ProgressInfo>, CancellationToken, Task<TResult>> func)
        {
            ViewContextTask<TResult> task = null;
            // the progress is the task's when it runs (none listens without one)
            task = new ViewContextTask<TResult>(token => func(task.Progress ?? new Progress<Allabex.Core.Multithreading.ProgressInfo>(), token));
            return task;
        }

        /// <summary>An operation whose result is what <paramref name="func"/> returns; it runs on a pool thread.</summary>
        public static ViewContextTask<TResult> FromFunc<TResult>(Func<CancellationToken, TResult> func)
        {
            return new ViewContextTask<TResult>(token => Task.Run(() => func(token), token));
        }

        /// <summary>An operation whose result is the result of the task <paramref name="func"/> returns.</summary>
        public static ViewContextTask<TResult> FromFunc<TResult>(Func<CancellationToken, Task<TResult>> func)
        {
            return new ViewContextTask<TResult>(func);
        }

        public static ViewContextTask FromAction(Action<CancellationToken> action)
        {
            return new ViewContextTask(token =>
            {
                action(token);
                return Task.CompletedTask;
            });
        }
    }
}
