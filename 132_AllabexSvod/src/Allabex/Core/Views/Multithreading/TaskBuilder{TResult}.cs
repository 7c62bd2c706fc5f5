using System;
using System.Threading;
using System.Threading.Tasks;

namespace Allabex.Core.Views.Multithreading
{
    /// <summary>
    /// A task of a presenter made from the function that gives its result (<paramref name="fn"/>), run in a view
    /// context with <see cref="TaskBuilderViewContextExtensions.RunInViewContext{TResult}"/> like the tasks
    /// <see cref="TaskBuilder"/> makes.
    /// </summary>
    public class TaskBuilder<TResult> : ViewContextTask<TResult>
    {
        public TaskBuilder(Func<CancellationToken, Task<TResult>> fn)
            : base(fn)
        {
        }
    }
}
