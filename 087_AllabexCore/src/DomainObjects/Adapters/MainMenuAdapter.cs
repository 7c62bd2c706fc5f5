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
    /// The main menu of an application, read from the database (procedure dbo.main_menu_get,
    /// sql/main_menu.sql): its items in their order, a pad holding the items whose parent code is
    /// its code; the tree the main menu and the main toolbar are built from.
    /// </summary>
    public class MainMenuAdapter : BaseAdapter
    {
        public MainMenuAdapter(IAdapterContext context) : base(context)
        {
        }

        /// <summary>
        /// The menu of the identifier on the arguments' connection. With
        /// <see cref="CommandArguments.NeedVerification"/>, a menu not changed since
        /// <see cref="CommandArguments.ModificationTime"/> comes back marked not modified, without
        /// its tree.
        /// </summary>
        public async Task<MainMenuOutcome> LoadOutcomeAsync(CommandArguments arguments, MainMenuIdentifier identifier, CancellationToken cancellationToken = default)
        {
            var dbAccess = GetDbAccess(arguments);
            var data = await dbAccess.ExecuteDataSetAsync(arguments.ConnectionSettings, null, CommandType.StoredProcedure, "dbo.main_menu_get", 0, cancellationToken,
                dbAccess.CreateParameter("cMenuCode", identifier.MenuCode)).ConfigureAwait(false);

            var outcome = new MainMenuOutcome { ModificationTime = DateTime.MinValue };
            foreach (DataRow row in data.Tables[0].Rows)
            {
                var modifyTime = Convert.ToDateTime(row["modify_time"]);
                if (modifyTime > outcome.ModificationTime)
                    outcome.ModificationTime = modifyTime;
            }

            if (arguments.NeedVerification && outcome.ModificationTime <= arguments.ModificationTime)
            {
                outcome.IsNotModified = true;
                outcome.Tree = null;
                return outcome;
            }

            var nodes = new Dictionary<string, Tree.INode<INavigationItem>>();
            foreach (DataRow row in data.Tables[0].Rows)
            {
                var item = new NavigationItem
                {
                    Code = row["code"].ToString(),
                    Name = row["name"] as string,
                    Image = row["image"] as string,
                    HotKey = row["hot_key"] as string,
                    PluginName = row["plugin_name"] as string,
                    PluginParams = row["plugin_params"] as string,
                    NodeStyle = (UINodeStyle)Enum.Parse(typeof(UINodeStyle), row["node_style"].ToString(), true),
                    Mask = (AccessMask)Convert.ToInt32(row["mask"])
                };
                var parentCode = row["parent_code"] as string;
                var parent = parentCode != null && nodes.TryGetValue(parentCode, out var found) ? found : outcome.Tree.Root;
                nodes[item.Code] = parent.AddChild(item);
            }
            return outcome;
        }
    }
}
