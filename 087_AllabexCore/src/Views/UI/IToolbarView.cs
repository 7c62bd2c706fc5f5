using System;
using Allabex.Core.DomainObjects.Nodes;
using Allabex.Core.Nodes;
using Allabex.Core.Views.Events;
using Allabex.Core.Views.UI.Abstract;

namespace Allabex.Core.Views.UI
{
    /// <summary>
    /// The toolbar of a view, embedded in its host view (<see cref="IToolbarHostView"/>): it tells
    /// the clicks on its tools, keeps its per-object profile and gives its tools as a menu.
    /// </summary>
    public interface IToolbarView : IBaseView, IMessageBoxHost, IDisposable
    {
        event EventHandler<ToolbarEventArgs> ToolClick;

        /// <summary>Loads the toolbar's profile kept for the object.</summary>
        void LoadProfile(string objCode);

        /// <summary>The tools of the toolbar as a tree of menu leaves.</summary>
        TreeStructure<LeafBase> GetMenuModel();

        /// <summary>Tells a click on the tool of the node, as one on the toolbar does.</summary>
        void FireToolClick(ToolbarNode node, bool toolChecked);
    }
}
