/*
 * Finalizes a cache session, optionally serialized against other callers by a PostgreSQL advisory
 * lock. In concurrent mode a second connection opens a transaction and takes a transaction-scoped
 * lock keyed from the cache info. The session is then finalized on the outer connection, and the
 * lock transaction is committed. In optimistic mode no lock, inner connection or transaction is
 * created. Resources are disposed in reverse order of acquisition through nested finally blocks.
 */
using Allabex.Core.Data;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.DomainObjects.Caching;
using Allabex.Core.DomainObjects.Results;
using Allabex.DbClient;
using System;
using System.Data;
using System.Data.Common;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Threading.Tasks;

namespace Allabex.WebNext.ListCache.DbAccess
{
    public partial class ListCacheAdapter : BaseAdapter, ICacheAdapter
    {
        /// <summary>
        /// The concurrent flag selects locked or optimistic mode; any failure from locking,
        /// finalizing or committing propagates to the caller.
        /// </summary>
        private async Task<EmptyResult> UpsertListsInternalAsync(CommandArguments arguments, CacheInfo cacheInfo, string sessionId, bool concurrent, CancellationToken cancellationToken)
        {
            var dbAccess = GetDbAccess(arguments);

            // The outer connection is opened in both modes and is the one FinalizeSessionAsync
            // works on.
            var conOpenOuter = await dbAccess.GetOpenConnectionAsync(arguments, cancellationToken).ConfigureAwait(false);
            try
            {
                DbConnection conOpenInner;
                if (concurrent)
                {
                    // A separate connection carries only the lock transaction, so the lock lives
                    // apart from the finalize work.
                    conOpenInner = await dbAccess.GetOpenConnectionAsync(arguments, cancellationToken).ConfigureAwait(false);
                }
                else
                {
                    conOpenInner = null;
                }
                try
                {
                    DbTransaction transactionInner;
                    if (concurrent)
                    {
                        transactionInner = await dbAccess.BeginTransactionAsync(arguments, conOpenInner, cancellationToken).ConfigureAwait(false);
                    }
                    else
                    {
                        transactionInner = null;
                    }
                    try
                    {
                        // The failure is held here so rollback can finish before it is rethrown.
                        Exception exceptionCaught = null;
                        if (concurrent)
                        {
                            try
                            {
                                // lock by session, if concurrent mode
                                var (lockKey1, lockKey2) = GetLock(LockMode.Session, cacheInfo);
                                // pg_advisory_xact_lock waits until the key pair is free, then
                                // holds it until this transaction ends, so callers with the same
                                // keys run one at a time.
                                await dbAccess.ExecuteNonQueryAsync(arguments, conOpenInner, transactionInner, CommandType.Text,
                                    $"select pg_advisory_xact_lock({lockKey1}, {lockKey2});",
                                    cancellationToken).ConfigureAwait(false);

                                // This runs on the outer connection, outside the inner
                                // transaction; the lock only brackets it in time.
                                await FinalizeSessionAsync(
                                        arguments, conOpenOuter, cacheInfo.DbSchema, sessionId, cancellationToken)
                                    .ConfigureAwait(false);

                                // Committing ends the transaction, which also releases the
                                // advisory lock.
                                await dbAccess.CommitTransactionAsync(arguments, transactionInner, cancellationToken)
                                    .ConfigureAwait(false);
                            }
                            catch (Exception e)
                            {
                                // Rolling back ends the transaction and releases the lock when
                                // locking or finalizing fails.
                                await dbAccess.RollbackTransactionAsync(arguments, transactionInner, cancellationToken).ConfigureAwait(false);
                                exceptionCaught = e;
                            }
                        }
                        else
                        {
                            // optimistic mode - do not lock
                            await FinalizeSessionAsync(
                                    arguments, conOpenOuter, cacheInfo.DbSchema, sessionId, cancellationToken)
                                .ConfigureAwait(false);

                        }
                        if (exceptionCaught != null)
                        {
                            // Rethrowing through ExceptionDispatchInfo keeps the original stack
                            // trace; the finally blocks below still dispose the transaction and
                            // connections.
                            ExceptionDispatchInfo.Capture(exceptionCaught).Throw();
                        }
                    }
                    finally
                    {
                        // This is null in optimistic mode.
                        if (transactionInner != null)
                        {
                            await transactionInner.DisposeAsync();
                        }
                    }
                }
                finally
                {
                    // This is null in optimistic mode.
                    if (conOpenInner != null)
                    {
                        await conOpenInner.DisposeAsync();
                    }
                }
            }
            finally
            {
                // The outer connection is disposed last, after the inner transaction and
                // connection.
                await conOpenOuter.DisposeAsync();
            }

            return new EmptyResult();
        }
    }
}
