using Allabex.Core.Tasks;

namespace Allabex.Core.DomainControllers.Tasks
{
    /// <summary>
    /// The settings screen of a scheduled task, shown by the presenter <typeparamref name="TPresenter"/>;
    /// each task gives its own settings.
    /// </summary>
    public abstract class CustomTaskPresentable<TPresenter> : ICustomTaskPresentable
        where TPresenter : class
    {
        public abstract ICustomTaskSettings Settings { get; set; }
    }
}
