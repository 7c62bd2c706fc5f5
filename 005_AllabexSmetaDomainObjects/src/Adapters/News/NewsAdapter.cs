/*
 * Runs news reads and updates against the database, for one user or for all users. Each public
 * method opens its own connection and disposes it when done. Most reads call the stored procedure
 * dbo.RI_NEWS_SELECT, choose the query through the tMode parameter, and wrap the reply in a typed
 * result. Saving which news items are actual first copies rows into a temporary table and then
 * calls a stored procedure, so both steps must share one connection.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Data;
using Allabex.Core.DomainObjects.Abstract.Adapters;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.DomainObjects.Results;

namespace Allabex.Smeta.DomainObjects.Adapters.News
{
    public partial class NewsAdapter : BaseAdapter, IAsyncLoadingAdapter<OutcomeIdentifiers.News.NewsIdentifier, RelationalOutcome>
    {
        public NewsAdapter(IAdapterContext context) : base(context)
        {
        }

        /// <summary>
        /// Runs dbo.RI_NEWS_SELECT with tMode 2 and turns its single scalar reply into a
        /// BoolResult.
        /// </summary>
        public async Task<BoolResult> CheckUserNewsAsync(int userLink, byte clientType, bool checkOperative,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            using(var connection = await GetOpenConnectionAsync(cancellationToken).ConfigureAwait(false))
            {
                var prms = new List<DbParameter>
                {
                    Param("tMode", 2),
                    Param("iLINK_USER", userLink),
                    Param("iCLIENT_TYPE", (int)clientType),
                    Param("iCHECK_OPERATIVE", (object)checkOperative),
                };

                // Convert.ToBoolean accepts a boxed bool or a number, so a scalar of 0 gives false
                // and 1 gives true.
                return new BoolResult(
                    Convert.ToBoolean(
                        await ExecuteScalarAsync(connection, null, CommandType.StoredProcedure,
                            "dbo.RI_NEWS_SELECT", cancellationToken, prms.ToArray()).ConfigureAwait(false)));
            }
        }

        /// <summary>
        /// Unlike CheckUserNewsAsync, the caller picks tMode here, so one method serves several
        /// queries; the whole data set is returned inside a DataSetResult.
        /// </summary>
        public async Task<DataSetResult> GetUserNewsAsync(int userLink, byte clientType, bool checkOperative, int mode,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            using(var connection = await GetOpenConnectionAsync(cancellationToken).ConfigureAwait(false))
            {
                var prms = new List<DbParameter>
                {
                    Param("tMode", mode),
                    Param("iLINK_USER", userLink),
                    Param("iCLIENT_TYPE", (int)clientType),
                    Param("iCHECK_OPERATIVE", (object)checkOperative),
                };

                return new DataSetResult(await ExecuteDataSetAsync(connection, CommandType.StoredProcedure, "dbo.RI_NEWS_SELECT", 2, cancellationToken, prms.ToArray()).ConfigureAwait(false));
            }
        }

        /// <summary>
        /// Sends the IS_ACTUAL and IS_OLD flags of each news row in outcome to
        /// dbo.RI_NEWS_SAVE_ACTUAL and returns the count that ExecuteNonQueryAsync reports.
        /// </summary>
        public async Task<IntResult> SetActualNewsAsync(int userLink, RelationalOutcome outcome, CancellationToken cancellationToken = default(CancellationToken))
        {
            using(var connection = await GetOpenConnectionAsync(cancellationToken).ConfigureAwait(false))
            {
                // The temp table exists on this connection, so the insert and the procedure call
                // below must run before the using block disposes it; the insert targets the
                // returned name, not the literal.
                string tableName = await CreateTempTableAsync("#tabNewsUser", connection, null, new[] { "LINK_NEWS INT", "IS_ACTUAL INT", "IS_OLD INT" }, cancellationToken).ConfigureAwait(false);

                // Deleted rows are skipped because reading a field of a deleted DataRow throws;
                // each flag becomes the text 1 or 0, so a row with IS_ACTUAL true and IS_OLD false
                // yields { link, "1", "0" }.
                var values = outcome.ToDataTable().Rows
                    .Cast<DataRow>()
                    .Where(row => row.RowState != DataRowState.Deleted)
                    .Select(row => new string[]
                    {
                        row["LINK_NEWS"].ToString(),
                        Convert.ToBoolean(row["IS_ACTUAL"]) ? "1" : "0",
                        Convert.ToBoolean(row["IS_OLD"]) ? "1" : "0",
                    })
                    .ToList();

                await InsertValuesAsync(tableName, connection, null, "LINK_NEWS,IS_ACTUAL,IS_OLD", values, cancellationToken).ConfigureAwait(false);

                var prms = new List<DbParameter> { Param("iLINK_USER", userLink) };
                return new IntResult(
                    await ExecuteNonQueryAsync(connection, null, CommandType.StoredProcedure, "dbo.RI_NEWS_SAVE_ACTUAL", cancellationToken, prms.ToArray()).ConfigureAwait(false));
            }
        }

        /// <summary>
        /// Reads the DATA column of one news file as a byte array; the cast gives null when the
        /// scalar is a null reference and throws if it is DBNull.
        /// </summary>
        public async Task<ByteArrayResult> GetFileDataAsync(int newsLink, int fileLink, CancellationToken cancellationToken = default(CancellationToken))
        {
            using(var connection = await GetOpenConnectionAsync(cancellationToken).ConfigureAwait(false))
            {
                return new ByteArrayResult(
                    (byte[])await ExecuteScalarAsync(connection, null, CommandType.Text,
                        $"SELECT DATA FROM dbo.R_NEWS_FILE WHERE LINK_NEWS={newsLink} AND LINK_FILE={fileLink}").ConfigureAwait(false));
            }
        }

        /// <summary>
        /// Calls dbo.RI_NEWS_SELECT with tMode 5 and no iLINK_USER parameter, building each
        /// parameter as an explicit input rather than with the short Param form used above.
        /// </summary>
        public async Task<DataSetResult> GetNewsCountForAllUsersAsync(byte clientType, bool checkOperative, CancellationToken cancellationToken = default(CancellationToken))
        {
            using(var connection = await GetOpenConnectionAsync(cancellationToken).ConfigureAwait(false))
            {
                return new DataSetResult(await ExecuteDataSetAsync(connection, CommandType.StoredProcedure, "dbo.RI_NEWS_SELECT", 1, cancellationToken,
                    Param("tMode", ParameterDirection.Input, 5, false),
                    Param("iCLIENT_TYPE", ParameterDirection.Input, clientType, false),
                    Param("iCHECK_OPERATIVE", ParameterDirection.Input, checkOperative, false)).ConfigureAwait(false));
            }
        }
    }
}
