namespace Allabex.Core.MonoControls.ExplorerBar
{
    /// <summary>
    /// Contains information about cancelable expanding event <see cref="MonoNavigationPane.Expanding"/>
    /// </summary>
    public class MonoNavigationPaneExpandingEventArgs : MonoNavigationPaneExpandedStateChangingEventArgsBase
    {
        /// <summary>
        /// Initializes a new instance of <see cref="MonoNavigationPaneExpandingEventArgs"/>
        /// </summary>
        /// <param name="preferredWidth"></param>
        public MonoNavigationPaneExpandingEventArgs(int preferredWidth)
            : base(preferredWidth)
        {
        }
    }
}
