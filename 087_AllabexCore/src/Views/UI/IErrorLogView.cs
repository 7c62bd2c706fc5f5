using Allabex.Core.Views.UI.Abstract;

namespace Allabex.Core.Views.UI
{
    /// <summary>
    /// The view of the error log: the log files and settings of the application, archived and
    /// sent to support with the user's message.
    /// </summary>
    public interface IErrorLogView : IBaseView
    {
    }
}
