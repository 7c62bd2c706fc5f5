using Allabex.Core.Views.UI.Abstract;

namespace Allabex.Svod.Views.UI.Schedule
{
    /// <summary>
    /// The list of reminder templates; it asks for its HTML editor with "LOAD_HTML_EDITOR" (host, text,
    /// middle-screen flag) through CallHandler.
    /// </summary>
    public interface IReminderTemplatesView : IView
    {
    }
}
