using System.Data;
using Allabex.Core.Data;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Abstract;

namespace Allabex.Svod.DomainModels.Abstract
{
    /// <summary>
    /// Промежуточный класс сохранения: what the jobs write to the data base through the models.
    /// </summary>
    public class SaveDataProxy
    {
        /// <summary>
        /// Writes the protocol of the synchronisation of the organisations with the legal-entity
        /// register (EGRUL): a table of the codes of the organisations and their results
        /// (dbo.save_egrul_sync_result, the data set as XML).
        /// </summary>
        public Task SaveEGRULSyncResultAsync(DataSource dataSource, DataSet protocol, CancellationToken cancellationToken = default)
        {
            return SaveDataModel2.SaveDataAsync(dataSource, new SaveDataIdentifier2
            {
                EntityID = "SAVE_EGRUL_SYNC_RESULT",
                StoredProcedure = "dbo.save_egrul_sync_result",
                SaveData = protocol
            }, cancellationToken);
        }

        /// <summary>
        /// Creates the notices of the reports the schedules ask for that are past their date and
        /// not created (dbo.save_notice_auto, notice_auto.sql).
        /// </summary>
        public Task SaveNoticeAutoAsync(DataSource dataSource, CancellationToken cancellationToken = default)
        {
            return SaveDataModel2.SaveDataAsync(dataSource, new SaveDataIdentifier2
            {
                EntityID = "SAVE_NOTICE_AUTO",
                StoredProcedure = "dbo.save_notice_auto"
            }, cancellationToken);
        }
    }
}
