namespace Allabex.Core.Tasks
{
    /// <summary>
    /// The own settings of a scheduled task, edited on the task's settings screen (its
    /// <see cref="Allabex.Core.DomainControllers.Tasks.ICustomTaskPresentable"/>).
    /// </summary>
    public interface ICustomTaskSettings
    {
    }
}
