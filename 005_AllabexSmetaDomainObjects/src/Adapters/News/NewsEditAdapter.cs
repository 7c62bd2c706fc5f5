/*
 * Loads one news item for editing, saves edits back, and returns a user list. Loading calls
 * dbo.RI_NEWS_SELECT with tMode 1 for the given news link. Saving hands the changed DataSet to
 * AdapterUtils.SaveAsync, together with the RI_NEWS_SAVE procedure and a map of temporary tables.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Data;
using Allabex.Core.DomainObjects.Abstract;
using Allabex.Core.DomainObjects.Abstract.Adapters;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.DomainObjects.Results;
using Allabex.DbClient;
using Allabex.Smeta.DomainObjects.Utils;

namespace Allabex.Smeta.DomainObjects.Adapters.News
{
    public class NewsEditAdapter : BaseAdapter, IAsyncLoadingAdapter<OutcomeIdentifiers.News.NewsEditIdentifier, RelationalOutcome>
    {
        public NewsEditAdapter(IAdapterContext context) : base(context)
        {
        }

        public async Task<RelationalOutcome> LoadOutcomeAsync(OutcomeIdentifiers.News.NewsEditIdentifier identifier,
            CancellationToken cancellationToken)
        {
            int lnkNews = identifier.NewsLink;

            DataSet ds = null;

            var prms = new List<DbParameter>
            {
                Param("tMode", ParameterDirection.Input, 1, false),
                Param("iLINK_NEWS", ParameterDirection.Input, lnkNews, false),
            };

            // A null connection is passed here, whereas the other methods open one in a using
            // block.
            ds = await ExecuteDataSetAsync(null, CommandType.StoredProcedure, "dbo.RI_NEWS_SELECT", 4, cancellationToken, prms.ToArray()).ConfigureAwait(false);

            return new RelationalOutcome { Data = ds };
        }

        public async Task<ISaveResult> SaveChangesAsync(RelationalOutcome changes,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            // Keys come from DbUtilities.GetDbTempTableName, so each name depends on
            // DataSource.DataSourceType; tabNewsUser and tabNewsFile also pass column name lists
            // to ServerTable, while tabNews and tabNewsSchedule do not.
            var tables = new Dictionary<string, ServerTable>
            {
                { DbUtilities.GetDbTempTableName("tabNews", DataSource.DataSourceType), new ServerTable(true) },
                { DbUtilities.GetDbTempTableName("tabNewsUser", DataSource.DataSourceType), new ServerTable(new[] { "USER_NAME", "TYPE_NAME", "USER_TYPE", "NOTE", "FIO" }, true) },
                { DbUtilities.GetDbTempTableName("tabNewsFile", DataSource.DataSourceType), new ServerTable(new[] { "SIZE_TEXT" }, true) },
                { DbUtilities.GetDbTempTableName("tabNewsSchedule", DataSource.DataSourceType), new ServerTable(null, true) }
            };

            // Only the DataSet inside changes is passed on, together with the current DbSession.
            return await AdapterUtils.SaveAsync(DbSession, changes.Data, "RI_NEWS_SAVE", tables, cancellationToken);
        }

        /// <summary>
        /// Returns the result of dbo.RI_USER_SELECT, called with no parameters, on a connection
        /// that is disposed when the call ends.
        /// </summary>
        public async Task<DataSetResult> GetUsersDictionaryAsync(CancellationToken cancellationToken = default(CancellationToken))
        {
            using (var connection = await GetOpenConnectionAsync(cancellationToken).ConfigureAwait(false))
            {
                return new DataSetResult(await ExecuteDataSetAsync(connection, CommandType.StoredProcedure, "dbo.RI_USER_SELECT", 1, cancellationToken).ConfigureAwait(false));
            }
        }
    }
}
