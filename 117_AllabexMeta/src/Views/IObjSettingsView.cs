using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Nodes;
using Allabex.Core.Tree;
using Allabex.Core.Utils.PropertyBag;
using Allabex.Core.Views.Events;
using Allabex.Core.Views.UI.Abstract;
using Allabex.Meta.Views.Events;

namespace Allabex.Meta.Views
{
    /// <summary>
    /// The settings of objects: the tree of the objects, the settings of the open one in a property
    /// grid, for the user chosen.
    /// </summary>
    public interface IObjSettingsView : IView
    {
        event ViewEventHandler<IObjSettingsView, PropertySpecCancelEventArgs> BeforeSetValue;

        /// <summary>A node of the tree is opened: its settings are to be loaded.</summary>
        event ViewEventHandler<IObjSettingsView, NavigatorNodeOpenEventArgs> NodeOpen;

        event ViewEventHandler<IObjSettingsView, NavigatorBeforeExpandEventArgs> BeforeExpand;

        /// <summary>The changed settings are to be saved; then the node given is opened (null: the view closes).</summary>
        event ViewEventHandler<IObjSettingsView, NavigatorNodeItemEventArgs> PropertiesSave;

        event ViewEventHandler<IObjSettingsView, ObjSettingsEventArgs> ReferClear;

        event ViewEventHandler<IObjSettingsView, ObjSettingsEventArgs> PropertyReset;

        event ViewEventHandler<IObjSettingsView, ObjSettingsEventArgs> PropertyResetAll;

        event ViewEventHandler<IObjSettingsView, ObjSettingsEventArgs> PropertySetUsers;

        string SetNodeText(string nodeId, string prefix, string text);

        void AppendBranch(IEnumerableCollectionPair<INavigationItem> children, string nodeId);

        /// <summary>Shows the settings the model holds now.</summary>
        void UpdateProperties();

        void OnOutcomeSaved(INode<INavigationItem> node, SaveResult result);

        INode<INavigationItem> GetActiveNode();

        void SetValue(PropertySpec property, object value);
    }
}
