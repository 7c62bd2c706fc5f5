namespace Allabex.Core.Views.Events
{
    /// <summary>
    /// The view has been closed.
    /// </summary>
    public class ClosedViewEventArgs2 : ViewEventArgs2
    {
        public ClosedViewEventArgs2()
            : base("CLOSED")
        {
        }
    }
}
