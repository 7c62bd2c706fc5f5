/*
 * Runs a dictionary merge comparison through stored procedures and returns the rows as a
 * DocumentEditOutcome. StartCompareAsync opens a connection and, if a link list is supplied, hands
 * it to InsertSysLinksAsync under a new GUID. It then calls dbo.X_DICTION_MERGE with that GUID on
 * the same connection and calls DeleteSysLinksAsync in a finally block. LoadOutcomeAsync runs
 * DICTION_MERGE_INFO on its own connection and renames the first table so callers can find it by
 * the HEAD name. Each call opens and disposes its own connection, and nothing is kept between
 * calls.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Data;
using Allabex.Core.DomainObjects.Abstract.Adapters;
using Allabex.Meta.DomainObjects;
using Allabex.Meta.DomainObjects.Adapters;
using Allabex.Smeta.DomainObjects.OutcomeIdentifiers;
using Allabex.Smeta.DomainObjects.Outcomes;
using Allabex.Smeta.DomainObjects.Utils;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.DomainObjects.DataHelpers;
using Allabex.DbClient;
using System.Data;
using System.Data.Common;

namespace Allabex.Smeta.DomainObjects.Adapters
{
	/// <summary>
	/// Adds dictionary merge operations to DocumentAdapter, and is registered as the async loader
	/// for DictionMergeIdentifier outcomes.
	/// </summary>
	public class DictionMergeAdapter : DocumentAdapter, IAsyncLoadingAdapter<DictionMergeIdentifier, DocumentEditOutcome>
	{
		public DictionMergeAdapter(IAdapterContext context, SettingsAdapter settingsAdapter,
			HtmlReportHelper htmlReportHelper, RegistrationAdapter registrationAdapter,
			DocumentSettingsAdapter documentSettingsAdapter, ObjectsAdapter objectsAdapter, ServiceModuleAdapter serviceModuleAdapter)
			: base(context, settingsAdapter, htmlReportHelper, registrationAdapter, documentSettingsAdapter, objectsAdapter, serviceModuleAdapter)
		{ }

        /// <summary>
        /// Сравнение объектов
        /// </summary>
        /// <param name="arguments">depLinkL, depLinkR, dictObjCode, links</param>
        /// <param name="cancellationToken">The token to monitor cancellation requests</param>
        /// <returns>Отчет сравнения</returns>
        public async Task<DocumentEditOutcome> StartCompareAsync(CommandArguments arguments, CancellationToken cancellationToken = default(CancellationToken))
        {
            // The count of 4 matches the four positional values cast below; a wrong runtime type
            // in any slot throws InvalidCastException at its cast.
            AdapterUtils.CheckArguments(arguments, 4);
            var deplinkL = (string)arguments[0];
            var deplinkR = (string)arguments[1];
            var dictObjCode = (string)arguments[2];
            // A null or empty list skips both the link insert and the cleanup in finally, and pRid
            // is then passed to the procedure as null.
            var links = (List<string>)arguments[3];

            var documentEdit = new DocumentEditOutcome();
            var dbAccess = GetDbAccess(arguments);

            using (var connection = await dbAccess.GetOpenConnectionAsync(arguments.ConnectionSettings, cancellationToken).ConfigureAwait(false))
            {
                DbParameter pRid = null;
                try
                {
                    if (links != null && links.Count > 0)
                    {
                        // The GUID is made once per call and goes both to InsertSysLinksAsync and,
                        // as RID, to the procedure, so both use the same key for this run's links.
                        pRid = dbAccess.CreateParameter("RID", System.Data.ParameterDirection.Input, Guid.NewGuid());
                        await InsertSysLinksAsync(arguments, connection, pRid, links, cancellationToken).ConfigureAwait(false);
                    }

                    // Executes on the connection opened above, the same one used for the link
                    // insert.
                    using (var dataReader = await dbAccess.ExecuteDataReaderAsync(arguments.ConnectionSettings, connection, CommandType.StoredProcedure,
                                             "dbo.X_DICTION_MERGE", 2, cancellationToken,
                                             dbAccess.CreateParameter("iDEP_LINK_L", deplinkL),
                                             dbAccess.CreateParameter("iDEP_LINK_R", deplinkR),
                                             dbAccess.CreateParameter("cDICT_OBJECT", dictObjCode),
                                             pRid).ConfigureAwait(false))
                    {

                        // Reads synchronously from the reader here, while LoadOutcomeAsync uses
                        // ReadAsync.
                        documentEdit.Read(dataReader);
                    }

                }
                finally
                {
                    // Uses the same test as the insert, so cleanup runs only when an insert was
                    // attempted. It runs even if the procedure or Read throws, and also if the
                    // insert itself failed partway.
                    if (links != null && links.Count > 0)
                    {                        
                        await DeleteSysLinksAsync(arguments.ConnectionSettings, connection, pRid, cancellationToken).ConfigureAwait(false);
                    }
                }
            }
            // Returned after the connection is disposed; the outcome holds data already read into
            // it.
            return documentEdit;
        }

        /// <summary>
        /// Получить отчёт о сравнении объектов
        /// </summary>
        /// <param name="arguments">Аргументы команды</param>    
        /// <param name="identifier">Идентификатор диалога сравнения</param>
        /// <param name="cancellationToken">The token to monitor cancellation requests</param>
        /// <returns>Outcome</returns>
        public async Task<DocumentEditOutcome> LoadOutcomeAsync(CommandArguments arguments, DictionMergeIdentifier identifier, CancellationToken cancellationToken = default(CancellationToken))
		{
			var documentEdit = new DocumentEditOutcome();

            var dbAccess = GetDbAccess(arguments);

            using (var connection = await dbAccess.GetOpenConnectionAsync(arguments.ConnectionSettings, cancellationToken).ConfigureAwait(false))
            {
                // The procedure takes no parameters, so the DictionMergeIdentifier argument plays
                // no part in what is returned.
                using (var dataReader = await dbAccess.ExecuteDataReaderAsync(arguments.ConnectionSettings, connection, CommandType.StoredProcedure, "DICTION_MERGE_INFO", 3, cancellationToken).ConfigureAwait(false))
                {
                    await documentEdit.ReadAsync(dataReader, null, cancellationToken).ConfigureAwait(false);
                    // Gives both the first schema entry and the first data table the TABLE_HEAD
                    // name, so they can be looked up by that constant. This assumes the procedure
                    // returned at least one table; otherwise indexing [0] throws.
                    documentEdit.DataSchema[0].TableName = documentEdit.Data.Tables[0].TableName = DictionMergeIdentifier.TABLE_HEAD;
                }
            }
			return documentEdit;
		}
    }
}
