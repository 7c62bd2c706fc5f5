using System.Collections.Generic;
using System.Data;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.DomainObjects.Abstract;
using Allabex.Core.DomainObjects.Abstract.Adapters;
using Allabex.Core.DomainObjects.Nodes;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Allabex.Core.Tree;

namespace Allabex.Core.DomainObjects.Adapters
{
    /// <summary>
    /// The toolbar of an object's list or form, read from the database (procedure dbo.toolbar_get,
    /// sql/toolbar.sql): the buttons in their order, a group holding the buttons whose parent code is
    /// its code.
    /// </summary>
    public class ToolbarAdapter : BaseAdapter
    {
        public ToolbarAdapter(IAdapterContext context) : base(context)
        {
        }

        /// <summary>
        /// The toolbar of the object with the buttons of the identifier's flags: the table of the
        /// buttons (Data) and the same buttons as a tree (TreeOutcome).
        /// </summary>
        public async Task<ToolbarOutcome> LoadOutcomeAsync(ToolbarIdentifier identifier, CancellationToken cancellationToken = default)
        {
            var data = await ExecuteDataSetAsync(CommandType.StoredProcedure, "dbo.toolbar_get", 0, cancellationToken,
                Param("cObjCode", identifier.ObjectCode), Param("nVisible", identifier.Visible)).ConfigureAwait(false);

            var tree = NodeTree<INavigationItem>.Provider.NewTree();
            var nodes = new Dictionary<string, INode<INavigationItem>>();
            foreach (DataRow row in data.Tables[0].Rows)
            {
                var item = new NavigationItem
                {
                    Code = row["code"].ToString(),
                    Name = row["name"].ToString(),
                    Image = row["image"] as string,
                    HotKey = row["hot_key"] as string,
                    PluginName = row["plugin_name"] as string,
                    PluginParams = row["plugin_params"] as string
                };
                var parentCode = row["parent_code"] as string;
                var parent = parentCode != null && nodes.TryGetValue(parentCode, out var found) ? found : tree.Root;
                nodes[item.Code] = parent.AddChild(item);
            }

            return new ToolbarOutcome { Data = data, TreeOutcome = new TreeOutcome<INavigationItem> { Tree = tree } };
        }
    }
}
