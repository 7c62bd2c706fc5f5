using System;
using System.Data;
using System.Threading;
using Allabex.Core.Data.DataSchema;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.Multithreading;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Dictionary.Abstract;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Abstract;
using Allabex.Utilities.Serialization;

namespace Allabex.Svod.DomainModels.Admin
{
    /// <summary>
    /// The model of the system monitor: its modes (the records of its entity: CODE, TEMPLATE, the
    /// print template of the mode) and the log of the mode picked over a period
    /// (dbo.svod_monitor_get, svod_monitor.sql), held as the local outcome.
    /// </summary>
    public class SvodMonitorModel : BaseDictionaryModel
    {
        private readonly LoadDataProxy m_loadDataProxy;

        public SvodMonitorModel(BaseModelDeps baseModelDeps, LoadDataProxy loadDataProxy)
            : base(baseModelDeps, loadDataProxy)
        {
            m_loadDataProxy = loadDataProxy;
        }

        /// <summary>The modes of the monitor.</summary>
        public DataTable Tree => Data;

        /// <summary>The log of the mode last loaded (null: none).</summary>
        public new SchemableRelationalOutcome LocalDbOutcome
        {
            get => base.LocalDbOutcome;
            set => base.LocalDbOutcome = value;
        }

        /// <summary>Loads the log of the mode <paramref name="code"/> over the period into <see cref="LocalDbOutcome"/>.</summary>
        public void LoadData(IBackgroundHandler backgroundHandler, string code, DateTime? beginDate, DateTime? endDate)
        {
            LocalDbOutcome = LoadLocalDBOutcome(backgroundHandler, code, beginDate, endDate, false);
        }

        /// <summary>The log of the mode <paramref name="code"/> over the period (<paramref name="forPrint"/>: read for a print, not kept).</summary>
        public SchemableRelationalOutcome LoadLocalDBOutcome(IBackgroundHandler backgroundHandler, string code, DateTime? beginDate, DateTime? endDate, bool forPrint)
        {
            var data = m_loadDataProxy.GetDataSetAsync(DictionaryDataSource, new LoadDataIdentifier
            {
                EntityID = "SVOD_MONITOR",
                StoredProcedure = "dbo.svod_monitor_get",
                StoredProcedureStringParams = new SerializableDictionary<string, string>
                {
                    { "code", code },
                    { "begin_date", beginDate?.ToString("s") },
                    { "end_date", endDate?.ToString("s") }
                }
            }, CancellationToken.None).GetAwaiter().GetResult();
            return new SchemableRelationalOutcome { Data = data, AllRowsCount = data.Tables.Count > 0 ? data.Tables[0].Rows.Count : 0 };
        }
    }
}
