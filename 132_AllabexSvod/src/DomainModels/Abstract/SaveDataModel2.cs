using System.Data;
using System.Data.Common;
using Allabex.Core.Data;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Abstract;
using Allabex.Svod.Utils.Structures;

namespace Allabex.Svod.DomainModels.Abstract
{
    /// <summary>
    /// Saves data through the stored procedure of a <see cref="SaveDataIdentifier2"/>: its integer
    /// and string arguments, and the data set as XML in the argument xData.
    /// </summary>
    public static class SaveDataModel2
    {
        private static readonly Allabex.DbClient.DbAccessProvider s_dbAccessProvider = new Allabex.DbClient.DbAccessProvider();

        /// <summary>
        /// Adds the rows of <paramref name="changed"/> deleted on a screen, which the data set's XML leaves out, to
        /// <paramref name="changes"/> as the table &lt;name&gt;_DELETED with the values they had.
        /// </summary>
        public static void AddDeletedRows(DataSet changes, DataTable changed)
        {
            var deleted = changed.Clone();
            deleted.TableName = changed.TableName + "_DELETED";
            foreach (DataRow row in changed.Rows)
                if (row.RowState == DataRowState.Deleted)
                    deleted.Rows.Add(changed.Columns.Cast<DataColumn>().Select(c => row[c, DataRowVersion.Original]).ToArray());
            if (deleted.Rows.Count > 0)
                changes.Tables.Add(deleted);
        }

        /// <summary>
        /// Calls the procedure as <see cref="SaveDataAsync"/> does, waiting for it (the background
        /// handler of the caller is passed along and may be null).
        /// </summary>
        public static SvodSaveResult SaveData(Allabex.Core.Multithreading.IBackgroundHandler bgHandler, SaveDataIdentifier2 identifier, DataSource dataSource)
        {
            return SaveDataAsync(dataSource, identifier).GetAwaiter().GetResult();
        }

        /// <summary>
        /// Calls the procedure as <see cref="SaveDataAsync"/> does, on the connection of the caller's
        /// session, waiting for it.
        /// </summary>
        public static SvodSaveResult SaveData(Allabex.Core.Multithreading.IBackgroundHandler bgHandler, DataSource dataSource,
            Allabex.DbClient.IDbSessionContext sessionContext, SaveDataIdentifier2 identifier)
        {
            return SaveOnSessionAsync(identifier, sessionContext).GetAwaiter().GetResult();
        }

        /// <summary>
        /// Calls the procedure; the result holds its name and the first table it returns (null when none).
        /// </summary>
        public static Task<SvodSaveResult> SaveDataAsync(DataSource dataSource, SaveDataIdentifier2 identifier, CancellationToken cancellationToken = default)
        {
            return SaveOnSessionAsync(identifier, new CommandArguments(dataSource), cancellationToken);
        }

        /// <summary>
        /// Writes the link of the saved form <paramref name="savedFormLink"/> to its cards in the electronic archive
        /// (dbo.saved_form_earchive_save; <paramref name="isFail"/>: the send to the archive failed), waiting for it.
        /// </summary>
        public static SvodSaveResult SaveEArchiveDocument(Allabex.Core.Multithreading.IBackgroundHandler bgHandler, DataSource dataSource,
            int savedFormLink, string earchiveLink, bool isFail)
        {
            return SaveDataAsync(dataSource, new SaveDataIdentifier2
            {
                EntityID = "SAVE_EARCHIVE_DOCUMENT",
                StoredProcedure = "dbo.saved_form_earchive_save",
                StoredProcedureIntParams = new() { { "link_saved_form", savedFormLink }, { "is_fail", isFail ? 1 : 0 } },
                StoredProcedureStringParams = new() { { "earchive_link", earchiveLink } }
            }).GetAwaiter().GetResult();
        }

        /// <summary>
        /// Brings the tree of budgets and organisations in line with the directories just loaded from the
        /// Electronic Budget's service.
        /// </summary>
        public static Task<SvodSaveResult> SyncBudgetTreeFromEBudgetServiceAsync(DataSource dataSource, CancellationToken cancellationToken = default)
        {
            throw new NotSupportedException("The synchronisation of the budget tree with the Electronic Budget's directories is shown in no part.");
        }

        private static async Task<SvodSaveResult> SaveOnSessionAsync(SaveDataIdentifier2 identifier,
            Allabex.DbClient.IDbSessionContext sessionContext, CancellationToken cancellationToken = default)
        {
            var dbAccess = s_dbAccessProvider.ResolveDbAccess(sessionContext.ConnectionSettings.DataSourceType);
            var parameters = new List<DbParameter>();
            if (identifier.StoredProcedureIntParams != null)
            {
                foreach (var param in identifier.StoredProcedureIntParams)
                    parameters.Add(dbAccess.CreateParameter(param.Key, param.Value.HasValue ? param.Value.Value : DBNull.Value));
            }
            if (identifier.StoredProcedureStringParams != null)
            {
                foreach (var param in identifier.StoredProcedureStringParams)
                    parameters.Add(dbAccess.CreateParameter(param.Key, (object)param.Value ?? DBNull.Value));
            }
            if (identifier.StoredProcedureGuidParams != null)
            {
                foreach (var param in identifier.StoredProcedureGuidParams)
                    parameters.Add(dbAccess.CreateParameter(param.Key, param.Value.HasValue ? param.Value.Value : DBNull.Value));
            }
            if (identifier.SaveData != null)
                parameters.Add(dbAccess.CreateParameter("xData", identifier.SaveData.GetXml()));
            // 1: the procedure may give its result sets as cursors (PostgreSQL reads them in a transaction of the call)
            var data = await dbAccess.ExecuteDataSetAsync(sessionContext.ConnectionSettings, null, CommandType.StoredProcedure, identifier.StoredProcedure, 1,
                cancellationToken, parameters.ToArray()).ConfigureAwait(false);
            return new SvodSaveResult
            {
                StoredProcedureName = identifier.StoredProcedure,
                ReportOutputTable = data.Tables.Count > 0 ? data.Tables[0] : null,
                OutputDataSet = data
            };
        }
    }
}
