/*
 * Context menu controller whose items come from SqlAdminMainMenuModel.GetTypeItems for the node
 * type held in NodeType. The children of the returned leaf are copied into m_tree, which becomes
 * the Model. ExecuteDefault then walks that same tree, so GetMenu must run first. Otherwise m_tree
 * is null and the loop throws NullReferenceException.
 */
using Allabex.Core.Data;
using Allabex.Core.DomainControllers.UI;
using Allabex.Core.DomainObjects.Nodes;
using Allabex.Core.Nodes;
using Allabex.Core.Plugins;
using Allabex.Core.Views;
using Allabex.Core.Views.UI;
using Allabex.SqlAdministrator.Configuration;
using Allabex.SqlAdministrator.DomainObjects;

namespace Allabex.SqlAdministrator.DomainControllers.UI
{
    public class PropertiesContextMenuController : ContextMenuController<ILeaf>
    {
        public SqlAdminNodeType NodeType { get; set; }

        public PropertiesContextMenuController(IContextMenuView<ILeaf> contextMenuViewUI, object contextMenuComponent, ArgumentValueGetter argumentValueGetter)            :base(contextMenuViewUI, contextMenuComponent, argumentValueGetter)
        {
        }
        /// <summary>
        /// The clicked leaf and the arguments are ignored. The menu depends only on NodeType, with
        /// an empty database name.
        /// </summary>
        public override void GetMenu(ILeaf subjLeaf, CommandArguments arguments)
        {
            GetMenu(NodeType, "");
        }

        public void GetMenu(SqlAdminNodeType itemType, string dbName)
        {
            {
                // Unlike the main menu controller, the static GetTypeItems is called here, and the
                // database name is passed through unchanged.
                ILeaf leaf = SqlAdminMainMenuModel.GetTypeItems(itemType, dbName);

                m_tree = new Allabex.Core.DomainObjects.Nodes.TreeStructure();
                foreach (var l  in leaf.Items)
                {
                    m_tree.Items.Add(l);
                }

                // The model is replaced on every call, so items from an earlier node type do not
                // accumulate.
                Model = m_tree;
            }
        }

        public void ExecuteDefault()
        {
            MenuLeaf leaf;
            // Only MenuLeaf items can be defaults. The first one with DefaultItem set is invoked
            // and the loop stops, so later defaults are never run.
            foreach (ILeaf item in m_tree.Items)
            {
                leaf = item as MenuLeaf;
                if(leaf!=null && leaf.DefaultItem)
                {
                    CallMenuItem(item);
                    break;
                }
            }

        }
        private ITreeStruct<ILeaf> m_tree;
    }


}
