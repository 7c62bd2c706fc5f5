/*
 * Compares the cache version kept in dictionary storage with the actual version returned by the
 * load-data proxy. When the two differ, it clears the Svod cache and then stores the new version
 * under the same key. Any exception is caught and reported against the data source. A failed run
 * therefore leaves the stored version unchanged.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.DomainModels.TaskScheduler;
using Allabex.Core.DomainModels.Triggers;
using Allabex.Core.DomainObjects;
using Allabex.Core.Utils;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Storage;
using Allabex.Svod.DomainPresenters.Tasks;
using Allabex.Svod.Utils.Utils;
using Allabex.TaskSchedulerService.Common;

namespace Allabex.Svod.DomainPresenters.Tasks
{
    [TaskScheduler("CheckCache", "Проверка кэша", "Проверка кэша",
        new[] { typeof(StartTrigger) }, null, false, null, false, true)]
    public class CheckCacheTask : SchedulerTask<TaskSchedulerServiceSettings>
    {
        private readonly IDictionaryStorage m_dictionaryStorage;
        private readonly LoadDataProxy m_loadDataProxy;
        private readonly Tasks m_tasks;

        public CheckCacheTask(SchedulerTaskDeps<TaskSchedulerServiceSettings> deps, IDictionaryStorage dictionaryStorage, LoadDataProxy loadDataProxy, Tasks tasks)
            : base(deps)
        {
            m_dictionaryStorage = dictionaryStorage;
            m_loadDataProxy = loadDataProxy;
            m_tasks = tasks;
        }

        public override async Task RunAsync(CancellationToken cancellationToken)
        {
            // Stays "-" when storage returns no table, row or column, so the comparison below
            // fails for any actual version other than "-" and the cache is cleared.
            var currentCacheVersion = "-";
            try
            {
                // The same key is used for the read and for the write below, so the next run reads
                // back the version this run stored.
                var dictionaryKey = new StampedDictionaryKey("CLIENT_CACHE_ACTUAL_VERSION", string.Empty);

                var currentVersion = await m_dictionaryStorage.GetAsync(dictionaryKey, cancellationToken);
                if (currentVersion != null && currentVersion.Tables.Count > 0 && currentVersion.Tables[0].Rows.Count > 0 && currentVersion.Tables[0].Columns.Count > 0)
                {
                    // Only the first cell of the first table is read; the DataSet written below
                    // has exactly one column and one row, matching this shape.
                    currentCacheVersion = currentVersion.Tables[0].Rows[0][0].ToString();
                }

                var actualCacheVersion = await m_loadDataProxy.GetActualCacheVersionAsync(DataSource, cancellationToken);

                if (!string.Equals(currentCacheVersion, actualCacheVersion))
                {
                    ErrorHelper.LogError($"Несовпадение версий кэша: {currentCacheVersion} - {actualCacheVersion}. Запускаем очистку кэша");
                    // Clearing comes before storing the version: if the clear throws, PutAsync is
                    // skipped, the old version stays, and the next run finds the mismatch again
                    // and retries.
                    await m_tasks.ClearSvodCacheInternalAsync(cancellationToken);
                    // Rebuilds the one-table, one-column, one-row shape the read above expects;
                    // AcceptChanges marks the added row as unchanged before the set is stored.
                    var storageData = new System.Data.DataSet();
                    var table = storageData.Tables.Add();
                    table.Columns.Add("COL");
                    table.Rows.Add(actualCacheVersion);
                    storageData.AcceptChanges();
                    
                    await m_dictionaryStorage.PutAsync(dictionaryKey, storageData, cancellationToken);
                }
            }
            catch (Exception ex)
            {
                ExceptionUtils.SaveAndShowError(DataSource, ex.Message, ex);
            }
        }
    }
}
