using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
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
    /// The access of users to the objects of the complex (sql/obj_access.sql): the rights an object
    /// may be given (dbo.access_options_get), the tree of the objects with a user's access to each
    /// (dbo.obj_access_get) and the saving of it (dbo.obj_access_set); a part's adapter may read and save
    /// them through its own procedures (LoadDataSetAsync, SaveAccessAsync).
    /// </summary>
    public class ObjAccessAdapter : BaseAdapter
    {
        public ObjAccessAdapter(IAdapterContext context) : base(context)
        {
        }

        /// <summary>
        /// An access adapter of a part, with the adapter of the objects' settings.
        /// </summary>
        public ObjAccessAdapter(IAdapterContext context, BaseObjSettingsAdapter settingsAdapter) : base(context)
        {
            SettingsAdapter = settingsAdapter;
        }

        protected BaseObjSettingsAdapter SettingsAdapter { get; }

        /// <summary>
        /// The rights an object may be given, in their order.
        /// </summary>
        public async Task<AccessOptions> GetOptionsAsync(CommandArguments arguments, CancellationToken cancellationToken = default)
        {
            var dbAccess = GetDbAccess(arguments);
            var table = await dbAccess.ExecuteDataTableAsync(arguments.ConnectionSettings, null, CommandType.StoredProcedure, "dbo.access_options_get", cancellationToken).ConfigureAwait(false);
            var options = new AccessOptions();
            foreach (DataRow row in table.Rows)
                options.Items.Add(new AccessOptions.Option { Name = row["name"].ToString(), Value = Convert.ToInt32(row["value"]), Inv = Convert.ToInt32(row["inv"]) });
            return options;
        }

        /// <summary>
        /// The objects as a tree (an object under the one its self link names), each with the
        /// identifier's user's access (Access; AccessBase: the rights the object
        /// allows) and the object whose access it shares (HotKey).
        /// </summary>
        public async Task<AccessOutcome> LoadOutcomeAsync(CommandArguments arguments, ObjAccessIdentifier identifier, CancellationToken cancellationToken = default)
        {
            var table = (await LoadDataSetAsync(identifier, cancellationToken).ConfigureAwait(false)).Tables[0];

            var outcome = new AccessOutcome();
            var nodes = new Dictionary<string, INode<INavigationItem>>();
            foreach (DataRow row in table.Rows)
            {
                var item = new NavigationItem
                {
                    Link = row["link"].ToString(),
                    SelfLink = row["self_link"] as string,
                    NodeId = row["link"].ToString(),
                    Code = row["code"].ToString(),
                    Name = row["name"].ToString(),
                    Image = row["image"] as string,
                    AccessBase = Convert.ToInt32(row["access_base"]),
                    HotKey = row["hot_key"] as string,
                    ObjectLink = Convert.ToInt32(row["link"]),
                    Access = Convert.ToInt32(row["access"])
                };
                var parent = item.SelfLink != null && nodes.TryGetValue(item.SelfLink, out var found) ? found : outcome.TreeObjects.Root;
                nodes[item.Link] = parent.AddChild(item);
            }
            return outcome;
        }

        /// <summary>
        /// Saves the identifier's user's access (each object's Access) to the objects given.
        /// </summary>
        public async Task<ISaveResult> SaveChangesAsync(CommandArguments arguments, ObjAccessIdentifier identifier, IEnumerable<INavigationItem> objects,
            CancellationToken cancellationToken = default)
        {
            using (var connection = await GetOpenConnectionAsync(cancellationToken).ConfigureAwait(false))
            {
                foreach (var item in objects)
                    await SaveAccessAsync(connection, new[] { Convert.ToInt32(item.Link), item.Access }, identifier.User, cancellationToken).ConfigureAwait(false);
            }
            return new SaveResult(false);
        }

        /// <summary>
        /// Saves the access the client gives: arguments (data: the objects' pairs of link and access value, as
        /// <see cref="SaveAccessAsync"/> takes them; uid: the user, or group, it is set for).
        /// </summary>
        public async Task<ISaveResult> SaveChangesAsync(CommandArguments arguments, CancellationToken cancellationToken = default)
        {
            var dbAccess = GetDbAccess(arguments);
            var user = Convert.ToInt32(arguments[1]);
            foreach (var pair in ((System.Collections.IEnumerable)arguments[0]).Cast<object>()
                         .Select(item => ((System.Collections.IEnumerable)item).Cast<object>().Select(Convert.ToInt32).ToArray()))
                await dbAccess.ExecuteNonQueryAsync(arguments.ConnectionSettings, null, CommandType.StoredProcedure, "dbo.obj_access_set", cancellationToken,
                    dbAccess.CreateParameter("nUser", user), dbAccess.CreateParameter("nLink", pair[0]), dbAccess.CreateParameter("nAccess", pair[1])).ConfigureAwait(false);
            return new SaveResult(false);
        }

        /// <summary>
        /// The objects with the user's access to each (link, self_link, code, name, image, access_base,
        /// hot_key, access), in the first table.
        /// </summary>
        protected virtual Task<DataSet> LoadDataSetAsync(ObjAccessIdentifier identifier, CancellationToken cancellationToken)
        {
            return ExecuteDataSetAsync(null, CommandType.StoredProcedure, "dbo.obj_access_get", 0, cancellationToken, Param("nUser", identifier.User));
        }

        /// <summary>
        /// Saves one object's access: arr holds the object at index 0 and the access value at index 1;
        /// link is the user (or whom) the access is set for.
        /// </summary>
        protected virtual Task SaveAccessAsync(System.Data.Common.DbConnection connection, int[] arr, int link, CancellationToken cancellationToken)
        {
            return ExecuteNonQueryAsync(connection, CommandType.StoredProcedure, "dbo.obj_access_set", cancellationToken,
                Param("nUser", link), Param("nLink", arr[0]), Param("nAccess", arr[1]));
        }
    }
}
