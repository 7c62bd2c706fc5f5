using System.Collections;
using System.Data;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Data;
using Allabex.Core.DomainObjects.Abstract.Adapters;

namespace Allabex.Core.DomainObjects.Adapters
{
    /// <summary>
    /// The administration of the users (sql: 045/sql/admin_users.sql over the users of users_list.sql): locks of users and of
    /// their logins, the restoring of deleted users, a user's log of changes and card, the export of users. The users come
    /// in the arguments as their links (a list), with the values of each call after them.
    /// </summary>
    public class UsersListAdapter : BaseAdapter
    {
        public UsersListAdapter(IAdapterContext context) : base(context)
        {
        }

        /// <summary>
        /// The user's card as an HTML table of its lines (dbo.admin_user_card); mode is the kind of card the client asks for
        /// (one kind is shown anywhere).
        /// </summary>
        public async Task<HtmlResult> PrintUserAsync(CommandArguments arguments, string link, int mode, CancellationToken cancellationToken = default)
        {
            var table = await QueryAsync(arguments, "select caption, value from dbo.admin_user_card({0})", cancellationToken, ("nLink", int.Parse(link)));
            var html = new StringBuilder("<table>");
            foreach (DataRow row in table.Rows)
                html.Append("<tr><td>").Append(WebUtility.HtmlEncode(row["caption"] as string)).Append("</td><td>").Append(WebUtility.HtmlEncode(row["value"] as string)).Append("</td></tr>");
            return new HtmlResult(html.Append("</table>").ToString());
        }

        /// <summary>
        /// Locks (mode "set") or unlocks ("reset") the users: arguments (links, kind of the lock, mode); the users changed.
        /// </summary>
        public async Task<QueryResult> LockUsersAsync(CommandArguments arguments, CancellationToken cancellationToken = default)
        {
            return await ScalarAsync(arguments, "select dbo.admin_users_lock({0})", cancellationToken,
                ("cLinks", Links(arguments[0])), ("cType", arguments[1]), ("cMode", arguments[2]));
        }

        /// <summary>
        /// Locks (mode "set") or unlocks ("reset") the users' logins: arguments (links, mode); the users changed.
        /// </summary>
        public async Task<QueryResult> LockLoginsAsync(CommandArguments arguments, CancellationToken cancellationToken = default)
        {
            return await ScalarAsync(arguments, "select dbo.admin_logins_lock({0})", cancellationToken,
                ("cLinks", Links(arguments[0])), ("cMode", arguments[1]));
        }

        /// <summary>
        /// The changes made to the user: when, by whom, what (dbo.admin_user_log).
        /// </summary>
        public async Task<DataTable> GetUserLogAsync(CommandArguments arguments, string link, CancellationToken cancellationToken = default)
        {
            return await QueryAsync(arguments, "select changed, author, action from dbo.admin_user_log({0})", cancellationToken, ("nLink", int.Parse(link)));
        }

        /// <summary>
        /// The users as XML in the result's message (dbo.admin_users_export): arguments (links, mode: 1 with their groups, code).
        /// </summary>
        public async Task<QueryResult> ExportUsersAsync(CommandArguments arguments, CancellationToken cancellationToken = default)
        {
            var table = await QueryAsync(arguments, "select dbo.admin_users_export({0})", cancellationToken,
                ("cLinks", Links(arguments[0])), ("nMode", arguments[1]), ("cCode", arguments[2]));
            return new QueryResult(0, table.Rows[0][0] as string);
        }

        /// <summary>
        /// Restores the deleted users of the links: arguments (links); the users restored.
        /// </summary>
        public async Task<QueryResult> RestoreUsersAsync(CommandArguments arguments, CancellationToken cancellationToken = default)
        {
            return await ScalarAsync(arguments, "select dbo.admin_users_restore({0})", cancellationToken, ("cLinks", Links(arguments[0])));
        }

        private static string Links(object links) => links is IEnumerable items and not string ? string.Join(",", items.Cast<object>()) : links?.ToString();

        /// <summary>
        /// Runs the text with the values as its parameters, their placeholders in order put at {0}.
        /// </summary>
        private Task<DataTable> QueryAsync(CommandArguments arguments, string text, CancellationToken cancellationToken, params (string Name, object Value)[] values)
        {
            var dbAccess = GetDbAccess(arguments);
            var parameters = values.Select(value => dbAccess.CreateParameter(value.Name, value.Value)).ToArray();
            return dbAccess.ExecuteDataTableAsync(arguments.ConnectionSettings, null, CommandType.Text,
                string.Format(text, string.Join(", ", parameters.Select(parameter => dbAccess.GetParameterPlaceholder(parameter.ParameterName)))), cancellationToken, parameters);
        }

        private async Task<QueryResult> ScalarAsync(CommandArguments arguments, string text, CancellationToken cancellationToken, params (string Name, object Value)[] values)
        {
            var table = await QueryAsync(arguments, text, cancellationToken, values).ConfigureAwait(false);
            return new QueryResult(System.Convert.ToInt32(table.Rows[0][0]));
        }
    }
}
