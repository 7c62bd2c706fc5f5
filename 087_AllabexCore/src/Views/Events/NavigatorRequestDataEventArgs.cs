namespace Allabex.Core.Views.Events
{
    /// <summary>
    /// The navigator asks its presenter for data.
    /// </summary>
    public class NavigatorRequestDataEventArgs : ViewEventArgs
    {
    }
}
