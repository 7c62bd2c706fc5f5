namespace Allabex.Core.MonoControls.ExplorerBar
{
    /// <summary>
    /// Contains information about cancelable collapsing event <see cref="MonoNavigationPane.Collapsing"/>
    /// </summary>
    public class MonoNavigationPaneCollapsingEventArgs : MonoNavigationPaneExpandedStateChangingEventArgsBase
    {
        /// <summary>
        /// Initializes a new instance of <see cref="MonoNavigationPaneCollapsingEventArgs"/>
        /// </summary>
        /// <param name="preferredWidth"></param>
        public MonoNavigationPaneCollapsingEventArgs(int preferredWidth)
            : base(preferredWidth)
        {
        }
    }
}
