/*
 * Reads a user's navigator from the database into a tree, and creates or renames its folder nodes.
 * LoadOutcomeAsync runs dbo.navigator_get with the identifier's mask and user name. It turns each
 * row into a NavigatorNode and hangs it under the node whose link equals its self link.
 * CreateFolderAsync builds the new folder's node locally from the link the procedure returns, and
 * RenameNodeAsync only sends the new name. Every method runs on the arguments' connection
 * settings, passing no open connection.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Data;
using Allabex.Core.DomainObjects.Abstract.Adapters;
using Allabex.Core.DomainObjects.Nodes;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;

namespace Allabex.Core.DomainObjects.Adapters
{
    /// <summary>
    /// The navigator of a user, read from the database (procedure dbo.navigator_get,
    /// sql/navigator.sql): the nodes he has a right to, in their order, a folder holding the nodes
    /// whose self link is its link.
    /// </summary>
    public class NavigatorAdapter : BaseAdapter
    {
        public NavigatorAdapter(IAdapterContext context) : base(context)
        {
        }

        /// <summary>
        /// The navigator of the identifier on the arguments' connection; its nodes come from the
        /// arguments' data source.
        /// </summary>
        public async Task<NavigationTreeOutcome> LoadOutcomeAsync(CommandArguments arguments, NavigatorIdentifier identifier, CancellationToken cancellationToken = default)
        {
            var dbAccess = GetDbAccess(arguments);
            var data = await dbAccess.ExecuteDataSetAsync(arguments.ConnectionSettings, null, CommandType.StoredProcedure, "dbo.navigator_get", 0, cancellationToken,
                dbAccess.CreateParameter("nComplexMask", identifier.ComplexMask),
                dbAccess.CreateParameter("cUserName", identifier.UserName)).ConfigureAwait(false);

            var outcome = new NavigationTreeOutcome();
            // Maps each link read so far to its node in the tree, so that later rows can find
            // their parent.
            var nodes = new Dictionary<string, Tree.INode<INavigationItem>>();
            foreach (DataRow row in data.Tables[0].Rows)
            {
                // Link, RelID and NodeId all take the link column. A null node_stype becomes an
                // empty string, and every node carries the arguments' data source.
                var node = new NavigatorNode
                {
                    Link = row["link"].ToString(),
                    SelfLink = row["self_link"] as string,
                    RelID = row["link"].ToString(),
                    NodeId = row["link"].ToString(),
                    Code = row["code"].ToString(),
                    Name = row["name"] as string,
                    NodeSType = row["node_stype"] as string ?? string.Empty,
                    Image = row["image"] as string,
                    SelectedImage = row["selected_image"] as string,
                    IsFold = Convert.ToBoolean(row["is_fold"]),
                    Color = row["color"] as string,
                    TextBold = Convert.ToBoolean(row["text_bold"]),
                    PluginName = row["plugin_name"] as string,
                    PluginParams = row["plugin_params"] as string,
                    Access = Convert.ToInt32(row["access"]),
                    DataSource = arguments.DataSource
                };
                // A parent is found only if its row came earlier, so the result depends on row
                // order. For example, a row with self_link "7" read before the row with link "7"
                // goes under the root, as does a row whose self link matches no row.
                var parent = node.SelfLink != null && nodes.TryGetValue(node.SelfLink, out var found) ? found : outcome.Tree.Root;
                // On a duplicate link, the map keeps the newer node, so later children attach to
                // it while the earlier node stays in the tree.
                nodes[node.Link] = parent.AddChild(node);
            }
            return outcome;
        }
    

        /// <summary>
        /// Makes a folder named <paramref name="name"/> under the node <paramref name="parentLink"/>
        /// (null: at the top) that <paramref name="userName"/> is given (dbo.navigator_folder_create,
        /// sql/navigator_folders.sql); gives its node.
        /// </summary>
        public async Task<NavigatorNode> CreateFolderAsync(CommandArguments arguments, string parentLink, string name, string userName, CancellationToken cancellationToken = default)
        {
            var dbAccess = GetDbAccess(arguments);
            // A null parentLink is sent as DBNull.Value, so the procedure gets an SQL null for a
            // top-level folder.
            var table = await dbAccess.ExecuteDataTableAsync(arguments.ConnectionSettings, null, CommandType.StoredProcedure, "dbo.navigator_folder_create", cancellationToken,
                dbAccess.CreateParameter("cParentLink", (object)parentLink ?? DBNull.Value),
                dbAccess.CreateParameter("cName", name),
                dbAccess.CreateParameter("cUserName", userName)).ConfigureAwait(false);
            // The new link comes from the first row of the procedure's result; an empty result
            // would throw here.
            var link = table.Rows[0]["link"].ToString();
            // The node is built from the inputs rather than reread. Code is set to the link,
            // SelfLink to the given parent, and Access is fixed at 1 with IsFold true.
            return new NavigatorNode
            {
                Link = link,
                SelfLink = parentLink,
                RelID = link,
                NodeId = link,
                Code = link,
                Name = name,
                NodeSType = "NODE_FOLDER",
                IsFold = true,
                Access = 1,
                DataSource = arguments.DataSource
            };
        }

        /// <summary>
        /// Renames the node <paramref name="link"/> (dbo.navigator_node_rename, sql/navigator_folders.sql).
        /// </summary>
        public async Task RenameNodeAsync(CommandArguments arguments, string link, string name, CancellationToken cancellationToken = default)
        {
            var dbAccess = GetDbAccess(arguments);
            // No result is read back; the caller keeps the name it passed if it needs to update
            // its own node.
            await dbAccess.ExecuteNonQueryAsync(arguments.ConnectionSettings, null, CommandType.StoredProcedure, "dbo.navigator_node_rename", cancellationToken,
                dbAccess.CreateParameter("cLink", link),
                dbAccess.CreateParameter("cName", name)).ConfigureAwait(false);
        }
    }
}
