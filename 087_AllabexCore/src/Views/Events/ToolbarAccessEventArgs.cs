using Allabex.Core.DomainModels;
using Allabex.Core.DomainObjects.Nodes;

namespace Allabex.Core.Views.Events
{
    /// <summary>
    /// The user asks for the access to the toolbar of an object.
    /// </summary>
    public class ToolbarAccessEventArgs : ViewEventArgs
    {
        public ToolbarAccessEventArgs(IOutcomeInfo outcomeInfo, INavigationItem item) : base(outcomeInfo)
        {
            Item = item;
        }

        /// <summary>The object whose toolbar it is.</summary>
        public INavigationItem Item { get; private set; }
    }
}
