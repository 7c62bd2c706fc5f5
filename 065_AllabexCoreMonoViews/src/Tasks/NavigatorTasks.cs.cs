/*
 * Turns navigator menu actions into calls on NavigatorPresenter that create and rename folders,
 * supplying the caption the presenter should use.
 */
using Allabex.Core.DomainControllers.Presenters;
using Allabex.Core.DomainModels;
using Allabex.Core.DomainObjects.Nodes;
using Allabex.Core.Tasks;
using Allabex.Core.Tree;

namespace Allabex.Core.MonoViews.Tasks
{
    public class NavigatorTasks
    {
        [Task("Allabex.Core.Plugins.NavigatorPlugins.CopyNodeName")]
        public static void CopyNodeName(INode<INavigationItem> nodeItem)
        {
            if (nodeItem == null) return;
        }

        [Task("Allabex.Core.Plugins.NavigatorPlugins.CreateFolder")]
        [SupportOffline(false, "Создание каталога")]
        public static void CreateFolder(NavigatorPresenter navigator, string mode)
        {
            // Creating a top-level folder is CreateSubFolder with null for both nodeItem and node,
            // so both creation paths reach the presenter through the same call.
            CreateSubFolder(navigator, null, null, mode);
        }

        [Task("Allabex.Core.Plugins.NavigatorPlugins.CreateSubFolder")]
        [SupportOffline(false, "Создание подкаталога")]
        public static void CreateSubFolder(NavigatorPresenter navigator, INode<INavigationItem> nodeItem, string node, string mode)
        {
            const string caption = "Новый каталог";
            navigator.CreateFolder(nodeItem, node, caption, mode);
        }

        [Task("Allabex.Core.Plugins.NavigatorPlugins.RenameNavigatorNode")]
        [SupportOffline(false, "Переименование узла навигатора")]
        public static void RenameNode(NavigatorPresenter navigator, INode<INavigationItem> nodeItem, string node)
        {
            // nodeItem must not be null here, since its Data.Name is read directly and passed to
            // the presenter as the caption.
            var caption = nodeItem.Data.Name;
            navigator.RenameNode(nodeItem, node, caption);
        }
    }
}
