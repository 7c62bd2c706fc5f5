using Allabex.Core.DomainObjects.Abstract;
using Allabex.Core.DomainObjects.Nodes;
using Allabex.Core.Views.UI;

namespace Allabex.Core.Views.ViewStates
{
    /// <summary>
    /// What a toolbar view is loaded with: the tree of its tools, the view that shows it and the code
    /// of the object (the toolbar's key).
    /// </summary>
    public class ToolbarViewState : IViewState
    {
        public TreeOutcome<INavigationItem> ToolbarOutcome { get; set; }

        public IToolbarHostView HostView { get; set; }

        public string ObjectCode { get; set; }
    }
}
