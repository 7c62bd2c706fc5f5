using Allabex.Meta.Views.Controls;

namespace Allabex.Meta.Views
{
    /// <summary>
    /// A form that adds a title of its own to what a control of it exports (the control's caption).
    /// </summary>
    public interface IHaveAddTitle
    {
        string GetAddTitle(IKSControl control);
    }
}
