using System;
using System.Data;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.DomainObjects.Abstract.Adapters;
using Allabex.DbClient;

namespace Allabex.Core.DomainObjects.Adapters
{
    /// <summary>
    /// Adapter of the registration of users' work with a database, that the document adapters and
    /// the sign-in take on their data source.
    /// </summary>
    public class RegistrationAdapter : BaseAdapter
    {
        public RegistrationAdapter(IAdapterContext context) : base(context)
        {
        }

        /// <summary>
        /// The id of the application's user of the login in the database of the connection (dbo.user_id, sql:
        /// 045/sql/login.sql); null when the login is no user of it.
        /// </summary>
        public async Task<int?> GetUserIdAsync(ConnectionSettings connectionSettings, string login, CancellationToken cancellationToken = default)
        {
            var dbAccess = Context.DbAccessProvider.ResolveDbAccess(connectionSettings.DataSourceType);
            var cLogin = dbAccess.CreateParameter("cLogin", login);
            var table = await dbAccess.ExecuteDataTableAsync(connectionSettings, null, CommandType.Text,
                "select dbo.user_id(" + dbAccess.GetParameterPlaceholder(cLogin.ParameterName) + ")", cancellationToken, cLogin).ConfigureAwait(false);
            return table.Rows.Count == 0 || table.Rows[0][0] == DBNull.Value ? null : Convert.ToInt32(table.Rows[0][0]);
        }
    }
}
