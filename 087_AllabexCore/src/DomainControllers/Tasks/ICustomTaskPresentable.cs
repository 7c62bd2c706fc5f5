using Allabex.Core.Tasks;

namespace Allabex.Core.DomainControllers.Tasks
{
    /// <summary>
    /// The settings screen of a scheduled task (the task attribute's custom task type): the task's
    /// own settings it edits.
    /// </summary>
    public interface ICustomTaskPresentable
    {
        ICustomTaskSettings Settings { get; set; }
    }
}
