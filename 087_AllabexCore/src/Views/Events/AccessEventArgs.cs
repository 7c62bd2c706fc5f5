namespace Allabex.Core.Views.Events
{
    /// <summary>
    /// The user asks for the access of the object shown (or of its toolbar).
    /// </summary>
    public class AccessEventArgs : ViewEventArgs
    {
    }
}
