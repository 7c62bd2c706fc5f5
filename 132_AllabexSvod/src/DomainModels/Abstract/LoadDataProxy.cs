using System.Collections.Concurrent;
using System.Data;
using System.Data.Common;
using Allabex.Core.Data;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Abstract;

namespace Allabex.Svod.DomainModels.Abstract
{
    /// <summary>
    /// Промежуточный класс загрузки моделей: what presenters load through the models, here the progress
    /// messages of the long operations (by the operation's guid, on its data source).
    /// </summary>
    public class LoadDataProxy
    {
        private readonly ConcurrentDictionary<(string, Guid), string> m_progressMessages = new ConcurrentDictionary<(string, Guid), string>();

        private readonly Allabex.DbClient.DbAccessProvider m_dbAccessProvider;

        public LoadDataProxy()
            : this(new Allabex.DbClient.DbAccessProvider())
        {
        }

        public LoadDataProxy(Allabex.DbClient.DbAccessProvider dbAccessProvider)
        {
            m_dbAccessProvider = dbAccessProvider;
        }

        /// <summary>
        /// The result sets of the stored procedure of <paramref name="identifier"/>, called with its
        /// integer and string arguments (an empty argument is passed as null).
        /// </summary>
        public async Task<DataSet> GetDataSetAsync(DataSource dataSource, LoadDataIdentifier identifier, CancellationToken cancellationToken = default)
        {
            var arguments = new CommandArguments(dataSource);
            var dbAccess = m_dbAccessProvider.ResolveDbAccess(arguments.DataSourceType);
            var parameters = new List<DbParameter>();
            if (identifier.StoredProcedureIntParams != null)
            {
                foreach (var param in identifier.StoredProcedureIntParams)
                    parameters.Add(dbAccess.CreateParameter(param.Key, param.Value.HasValue ? (object)param.Value.Value : DBNull.Value));
            }
            if (identifier.StoredProcedureStringParams != null)
            {
                foreach (var param in identifier.StoredProcedureStringParams)
                    parameters.Add(dbAccess.CreateParameter(param.Key, (object)param.Value ?? DBNull.Value));
            }
            return await dbAccess.ExecuteDataSetAsync(arguments.ConnectionSettings, null, CommandType.StoredProcedure, identifier.StoredProcedure, 0,
                cancellationToken, parameters.ToArray()).ConfigureAwait(false);
        }

        /// <summary>
        /// The first result set of the stored procedure of <paramref name="identifier"/> (an empty
        /// table when it returns none). The proxy keeps no cache of what it loads, so the data is
        /// read anew whether or not <paramref name="noCache"/> is set.
        /// </summary>
        public async Task<DataTable> GetDataTableAsync(DataSource dataSource, LoadDataIdentifier identifier, CancellationToken cancellationToken = default, bool noCache = false)
        {
            var data = await GetDataSetAsync(dataSource, identifier, cancellationToken).ConfigureAwait(false);
            return data.Tables.Count > 0 ? data.Tables[0] : new DataTable();
        }

        /// <summary>
        /// The operation <paramref name="guid"/> tells how far it is.
        /// </summary>
        public void SetStrProgressMessage(DataSource dataSource, Guid guid, string message)
        {
            m_progressMessages[(dataSource?.ToString(), guid)] = message;
        }

        /// <summary>
        /// The last progress message of the operation <paramref name="guid"/>; empty when it told none.
        /// </summary>
        public string GetStrProgressMessage(DataSource dataSource, Guid guid)
        {
            return m_progressMessages.TryGetValue((dataSource?.ToString(), guid), out string message) ? message : string.Empty;
        }
    }
}
