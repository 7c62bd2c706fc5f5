using Allabex.Core.Views.UI.Abstract;

namespace Allabex.Svod.Views.UI.Task
{
    /// <summary>
    /// The progress of a running task; it sends its commands through CallHandler.
    /// </summary>
    public interface ITaskProgressView : IView
    {
    }
}
