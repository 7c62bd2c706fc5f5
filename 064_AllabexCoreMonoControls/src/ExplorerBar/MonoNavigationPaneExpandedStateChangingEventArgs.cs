using System.ComponentModel;

namespace Allabex.Core.MonoControls.ExplorerBar
{
    /// <summary>
    /// Represents the base class for <see cref="MonoNavigationPane.Collapsing"/> and <see cref="MonoNavigationPane.Expanding"/> events.
    /// </summary>
    public abstract class MonoNavigationPaneExpandedStateChangingEventArgsBase : CancelEventArgs
    {
        /// <summary>
        /// Initializes a new instance of <see cref="MonoNavigationPaneExpandedStateChangingEventArgsBase"/> class
        /// </summary>
        /// <param name="preferredWidth"></param>
        protected MonoNavigationPaneExpandedStateChangingEventArgsBase(int preferredWidth)
        {
            // Handlers may change PreferredWidth as well as cancel; the raiser reads the final
            // value afterwards.
            PreferredWidth = preferredWidth;
        }

        /// <summary>
        /// Gets or sets the preferred pane width while expanding
        /// </summary>
        public int PreferredWidth { get; set; }
    }
}
