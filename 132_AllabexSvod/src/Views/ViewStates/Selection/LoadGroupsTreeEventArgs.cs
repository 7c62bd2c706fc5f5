using Allabex.Core.Tree;

namespace Allabex.Svod.Views.ViewStates.Selection
{
    /// <summary>
    /// Data of the view's load groups tree request.
    /// </summary>
    public class LoadGroupsTreeEventArgs : EventArgs
    {
    }
}
