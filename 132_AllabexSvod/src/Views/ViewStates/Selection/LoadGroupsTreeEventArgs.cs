using Allabex.Core.Tree;

namespace Allabex.Svod.Views.ViewStates.Selection
{
    /// <summary>
    /// Data of the view's load groups tree request.
    /// </summary>
    public class LoadGroupsTreeEventArgs : EventArgs
    {
        /// <summary>The loaded hierarchy of report groups.</summary>
        public ITree<Allabex.Svod.DomainObjects.ReportGroup> Tree { get; set; }
    }
}
