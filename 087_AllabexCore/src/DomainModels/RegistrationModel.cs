using System;
using System.Collections.Generic;
using System.Data;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Configuration;
using Allabex.Core.Data;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects;
using Allabex.Core.Exceptions;
using Allabex.Core.Security;
using Allabex.DbClient;

namespace Allabex.Core.DomainModels
{
    /// <summary>
    /// Registration of the users' work with a database: the sign-in (dbo.register_login, which also
    /// keeps the time of the previous one), the signed-in user (dbo.user_info), the service accounts
    /// of the user (dbo.user_accounts) and the sign-out (dbo.register_logout).
    /// </summary>
    public class RegistrationModel : BaseModel
    {
        private readonly DbAccessProvider m_dbAccessProvider;

        public RegistrationModel(BaseModelDeps baseModelDeps, DbAccessProvider dbAccessProvider) : base(baseModelDeps)
        {
            m_dbAccessProvider = dbAccessProvider;
        }

        /// <summary>
        /// Signs the user of the data source in to its database (in the given language) and returns
        /// who the user is.
        /// </summary>
        public async Task<UserInfo> LoginAsync(DataSource dataSource, string locale, CancellationToken cancellationToken = default)
        {
            var dbAccess = m_dbAccessProvider.ResolveDbAccess(dataSource.DataSourceType);
            var cLocale = dbAccess.CreateParameter("cLocale", locale);
            var table = await dbAccess.ExecuteDataTableAsync(dataSource.ConnectionSettings, null, CommandType.Text,
                "select * from dbo.register_login(" + dbAccess.GetParameterPlaceholder(cLocale.ParameterName) + ")", cancellationToken, cLocale).ConfigureAwait(false);
            return ReadUserInfo(table);
        }

        /// <summary>
        /// Who the user of the data source is, without registering a sign-in.
        /// </summary>
        public async Task<UserInfo> GetUserTypeAsync(DataSource dataSource, CancellationToken cancellationToken = default)
        {
            var dbAccess = m_dbAccessProvider.ResolveDbAccess(dataSource.DataSourceType);
            var table = await dbAccess.ExecuteDataTableAsync(dataSource.ConnectionSettings, null, CommandType.Text,
                "select * from dbo.user_info()", cancellationToken).ConfigureAwait(false);
            return ReadUserInfo(table);
        }

        /// <summary>
        /// The service accounts the user of the model's data source may work as.
        /// </summary>
        public async Task<AccountsDto> GetAccountsAsync(CancellationToken cancellationToken = default)
        {
            var dbAccess = m_dbAccessProvider.ResolveDbAccess(DataSource.DataSourceType);
            var table = await dbAccess.ExecuteDataTableAsync(DataSource.ConnectionSettings, null, CommandType.Text,
                "select name, description from dbo.user_accounts() order by name", cancellationToken).ConfigureAwait(false);
            var accounts = new List<Account>();
            foreach (DataRow row in table.Rows)
                accounts.Add(new Account { Name = row["name"] as string, Description = row["description"] as string });
            return new AccountsDto { Accounts = accounts.ToArray() };
        }

        /// <summary>
        /// Registers the sign-out of the user from the model's database and from the alternative
        /// ones (with licensing this frees the user's licence seats).
        /// </summary>
        public void Disconnect(bool useLicensing, IEnumerable<DataSource> alternativeDataSources)
        {
            Logout(DataSource, useLicensing);
            if (alternativeDataSources == null)
                return;
            foreach (var dataSource in alternativeDataSources)
                Logout(dataSource, useLicensing);
        }

        /// <summary>
        /// The correspondent (organisation) of the user of the model's data source (dbo.user_corr: link,
        /// name); no row when the user has none.
        /// </summary>
        public async Task<RelationalOutcome> GetUserCorrAsync(CancellationToken cancellationToken = default)
        {
            var dbAccess = m_dbAccessProvider.ResolveDbAccess(DataSource.DataSourceType);
            var data = await dbAccess.ExecuteDataSetAsync(DataSource.ConnectionSettings, null, CommandType.Text,
                "select link, name from dbo.user_corr()", 0, cancellationToken).ConfigureAwait(false);
            return new RelationalOutcome { Data = data };
        }

        /// <summary>
        /// The complex of the model's database as the user may work with it (sql: 045/sql/complex.sql): its
        /// name (dbo.project_class), its items (dbo.complex_items: id, the item's bit in a mask, and name) and
        /// the mask to work with, the user's remembered choice (dbo.complex_user) or else all items.
        /// </summary>
        public async Task<Complex> GetComplexAsync(CommandArguments arguments, CancellationToken cancellationToken = default)
        {
            var dbAccess = m_dbAccessProvider.ResolveDbAccess(arguments.ConnectionSettings.DataSourceType);
            var data = await dbAccess.ExecuteDataSetAsync(arguments.ConnectionSettings, null, CommandType.Text,
                "select * from dbo.complex_get(); select id, name from dbo.complex_items order by id", 0, cancellationToken).ConfigureAwait(false);
            var complex = new Complex();
            if (data.Tables[0].Rows.Count > 0)
            {
                var row = data.Tables[0].Rows[0];
                complex.Name = row["complex_name"] as string;
                complex.Mask = Convert.ToInt64(row["complex_mask"]);
                complex.RememberSelection = row["remember"] is true;
            }
            foreach (DataRow row in data.Tables[1].Rows)
                complex.Items.Add(new ComplexItem { Id = Convert.ToInt32(row["id"]), Name = row["name"] as string });
            return complex;
        }

        /// <summary>
        /// Makes the connection work with the chosen items of the complex.
        /// </summary>
        public static void SetComplex(ComplexSelection complexSelection, ConnectionSettings connectionSettings)
        {
            connectionSettings.ComplexMask = complexSelection.Mask;
        }

        /// <summary>
        /// Connects the user of the data source for work with the items of the mask: with licensing the licence
        /// server (<see cref="LicenceClient"/>) is asked for the application's licence first, and its refusal
        /// throws <see cref="SessionConnectionException"/> with the server's reason; then the choice is kept
        /// for the user when it is to be remembered, else forgotten (dbo.complex_connect). Gives the dates of
        /// the last updates of the chosen items.
        /// </summary>
        public async Task<ComplexDates> TryConnectAsync(bool useLicensing, long mask, bool remember, AuthorizationType authorizationType, DataSource dataSource,
            CancellationToken cancellationToken = default)
        {
            if (useLicensing)
            {
                var context = ApplicationContext.Current;
                var reply = await Task.Run(() => LicenceClient.Check((ApplicationContextState.ProjectNumbers)(int)context.ProjectNumber, context.ApplicationVersion), cancellationToken).ConfigureAwait(false);
                if (!reply.Granted)
                    throw new SessionConnectionException(reply.Message);
            }
            var dbAccess = m_dbAccessProvider.ResolveDbAccess(dataSource.DataSourceType);
            var nMask = dbAccess.CreateParameter("nMask", mask);
            var bRemember = dbAccess.CreateParameter("bRemember", remember);
            var table = await dbAccess.ExecuteDataTableAsync(dataSource.ConnectionSettings, null, CommandType.Text,
                "select * from dbo.complex_connect(" + dbAccess.GetParameterPlaceholder(nMask.ParameterName) + ", " + dbAccess.GetParameterPlaceholder(bRemember.ParameterName) + ")",
                cancellationToken, nMask, bRemember).ConfigureAwait(false);
            var dates = new ComplexDates();
            foreach (DataRow row in table.Rows)
                if (row["updated"] is DateTime updated)
                    dates.ItemUpdates[Convert.ToInt32(row["id"])] = updated;
            return dates;
        }

        /// <summary>
        /// Registers the user's sign-in to the data source's database (in the connection's language) and gives
        /// the time of the user's previous one.
        /// </summary>
        public async Task<DateTime> RegisterLoginAsync(DataSource dataSource, CancellationToken cancellationToken = default)
        {
            return (await LoginAsync(dataSource, dataSource.ConnectionSettings.CultureName, cancellationToken).ConfigureAwait(false)).LastEntry;
        }

        /// <summary>
        /// Why the model's database refuses connections of the clients of the kind (e.g. "web") now, as the
        /// database tells it (dbo.connect_error); null when it takes them.
        /// </summary>
        public async Task<string> GetErrorConnectAsync(string clientKind, CancellationToken cancellationToken = default)
        {
            var dbAccess = m_dbAccessProvider.ResolveDbAccess(DataSource.DataSourceType);
            var cKind = dbAccess.CreateParameter("cKind", clientKind);
            var table = await dbAccess.ExecuteDataTableAsync(DataSource.ConnectionSettings, null, CommandType.Text,
                "select dbo.connect_error(" + dbAccess.GetParameterPlaceholder(cKind.ParameterName) + ")", cancellationToken, cKind).ConfigureAwait(false);
            return table.Rows.Count == 0 ? null : table.Rows[0][0] as string;
        }

        private void Logout(DataSource dataSource, bool useLicensing)
        {
            var dbAccess = m_dbAccessProvider.ResolveDbAccess(dataSource.DataSourceType);
            var bLicensing = dbAccess.CreateParameter("bLicensing", useLicensing);
            dbAccess.ExecuteNonQuery(dataSource.ConnectionSettings, null, null, CommandType.Text,
                "select dbo.register_logout(" + dbAccess.GetParameterPlaceholder(bLicensing.ParameterName) + ")", bLicensing);
        }

        private static UserInfo ReadUserInfo(DataTable table)
        {
            // A role the database does not know as a user (no row) is a user without a kind, whom the
            // sign-in refuses as not registered in the database.
            if (table.Rows.Count == 0)
                return new UserInfo();
            var row = table.Rows[0];
            return new UserInfo
            {
                Id = Convert.ToInt32(row["id"]),
                Link = Convert.ToInt32(row["link"]),
                Name = row["name"] as string,
                FullName = row["full_name"] as string,
                UserType = (UserTypes)Convert.ToInt32(row["user_type"]),
                IsSysAdmin = row["is_sys_admin"] is true,
                IsGeneralAdmin = row["is_general_admin"] is true,
                IsAdvanced = row["is_advanced"] is true,
                LastEntry = row["last_entry"] is DateTime lastEntry ? lastEntry : default,
                DbVersion = row["db_version"] as string,
                PlatformVersion = row["platform_version"] as string
            };
        }
    }
}
