using System.Collections.Generic;
using System.Data;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Data;
using Allabex.Core.DomainObjects.Abstract;
using Allabex.Core.DomainObjects.Abstract.Adapters;
using Allabex.Core.DomainObjects.Nodes;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Allabex.Core.Tree;

namespace Allabex.Core.DomainObjects.Adapters
{
    /// <summary>
    /// The access of users to the buttons of the objects' toolbars (sql/toolbar_access.sql:
    /// dbo.toolbar_access_get/_set): access 1 gives the user the button, 0 (or no access kept) not.
    /// </summary>
    public class ToolbarAccessAdapter : BaseAdapter
    {
        public ToolbarAccessAdapter(IAdapterContext context) : base(context)
        {
        }

        /// <summary>
        /// The buttons of the object's toolbar as a tree (a button of a group under the group's
        /// button), each with the user's access (Access and AccessBase; checked when given).
        /// </summary>
        public async Task<NavigationTreeOutcome> LoadOutcomeAsync(CommandArguments arguments, ToolbarAccessIdentifier identifier, CancellationToken cancellationToken = default)
        {
            var dbAccess = GetDbAccess(arguments);
            var table = await dbAccess.ExecuteDataTableAsync(arguments.ConnectionSettings, null, CommandType.StoredProcedure, "dbo.toolbar_access_get", cancellationToken,
                dbAccess.CreateParameter("nUser", identifier.User), dbAccess.CreateParameter("cObjCode", identifier.ObjectCode)).ConfigureAwait(false);

            var outcome = new NavigationTreeOutcome();
            var nodes = new Dictionary<string, INode<INavigationItem>>();
            foreach (DataRow row in table.Rows)
            {
                var access = System.Convert.ToInt32(row["access"]);
                var item = new NavigationItem
                {
                    Link = row["code"].ToString(),
                    Code = row["code"].ToString(),
                    Name = row["name"].ToString(),
                    Image = row["image"] as string,
                    NodeStyle = UINodeStyle.Check,
                    Access = access,
                    AccessBase = access,
                    Checked = access != 0
                };
                var parentCode = row["parent_code"] as string;
                var parent = parentCode != null && nodes.TryGetValue(parentCode, out var found) ? found : outcome.Tree.Root;
                nodes[item.Code] = parent.AddChild(item);
            }
            return outcome;
        }

        /// <summary>
        /// Saves the user's access (each button's Access) to the changed buttons of the object.
        /// </summary>
        public async Task<ISaveResult> SaveChangesAsync(CommandArguments arguments, ToolbarAccessIdentifier identifier, IEnumerable<INavigationItem> buttons,
            CancellationToken cancellationToken = default)
        {
            var dbAccess = GetDbAccess(arguments);
            foreach (var button in buttons)
                await dbAccess.ExecuteNonQueryAsync(arguments.ConnectionSettings, null, CommandType.StoredProcedure, "dbo.toolbar_access_set", cancellationToken,
                    dbAccess.CreateParameter("nUser", identifier.User), dbAccess.CreateParameter("cObjCode", identifier.ObjectCode),
                    dbAccess.CreateParameter("cCode", button.Code), dbAccess.CreateParameter("nAccess", button.Access)).ConfigureAwait(false);
            return new SaveResult(false);
        }

        /// <summary>
        /// Saves the access of the web administration: the arguments are the changed buttons (their
        /// codes, checked to give the button), the user, the variant and whether from the layout; the
        /// access is kept by the button's code in every object's toolbar that has it
        /// (dbo.toolbar_access_set_code). The access is kept per user and button, so the variant and
        /// the layout flag select nothing.
        /// </summary>
        public async Task<ISaveResult> SaveChangesAsync(CommandArguments arguments, CancellationToken cancellationToken = default)
        {
            var dbAccess = GetDbAccess(arguments);
            foreach (var button in (IEnumerable<INavigationItem>)arguments[0])
                await dbAccess.ExecuteNonQueryAsync(arguments.ConnectionSettings, null, CommandType.StoredProcedure, "dbo.toolbar_access_set_code", cancellationToken,
                    dbAccess.CreateParameter("nUser", arguments[1]), dbAccess.CreateParameter("cCode", button.Code),
                    dbAccess.CreateParameter("nAccess", button is NavigationItem item && item.Checked == true ? 1 : 0)).ConfigureAwait(false);
            return new SaveResult(false);
        }
    }
}
