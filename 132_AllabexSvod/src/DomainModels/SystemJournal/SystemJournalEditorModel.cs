/*
 * Build loads three journal tables from the database and keeps them as public tables for editing.
 * Save gathers only their changed rows into one DataSet and sends its XML to
 * dbo.system_journal_editor_save. Each read and write blocks on the proxy's async calls. Build has
 * to run first: until then the three properties are null, and Save finds nothing to write and
 * returns at once.
 */
using System.Data;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects.Abstract;
using Allabex.Core.Multithreading;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Abstract;
using Allabex.Svod.Utils.Structures;
using Allabex.Utilities.Serialization;

namespace Allabex.Svod.DomainModels.SystemJournal
{
    /// <summary>
    /// The editor of the system journal's modes, events and bands (dbo.system_journal_mode_get,
    /// dbo.system_journal_event_get, dbo.system_journal_band_get); the changed rows are written back
    /// through dbo.system_journal_editor_save (the changes as XML).
    /// </summary>
    public class SystemJournalEditorModel : BaseModel, ISimpleModel
    {
        private readonly LoadDataProxy m_loadDataProxy;

        public SystemJournalEditorModel(BaseModelDeps baseModelDeps, LoadDataProxy loadDataProxy)
            : base(baseModelDeps)
        {
            m_loadDataProxy = loadDataProxy;
        }

        public DataTable Modes { get; private set; }

        public DataTable Events { get; private set; }

        public DataTable Bands { get; private set; }

        /// <summary>Reads the modes, the events and the bands.</summary>
        public void Build(IBackgroundHandler backgroundHandler)
        {
            // The three table names must differ, because Save adds the changed copies of these
            // tables to one DataSet, and a DataSet refuses two tables with the same name.
            Modes = Read("dbo.system_journal_mode_get", "tabModes");
            Events = Read("dbo.system_journal_event_get", "tabEvents");
            Bands = Read("dbo.system_journal_band_get", "tabBands");
        }

        private DataTable Read(string procedure, string tableName)
        {
            var table = m_loadDataProxy.GetDataTableAsync(DataSource, new LoadDataIdentifier { StoredProcedure = procedure }, default, true)
                .GetAwaiter().GetResult();
            // The name is kept by the copy GetChanges makes, so it becomes the element name of
            // that table's rows in the XML passed as v_xdata.
            table.TableName = tableName;
            return table;
        }

        /// <summary>Writes the changed modes, events and bands.</summary>
        public ISaveResult Save(object saveParameters = null)
        {
            var changes = new DataSet("SystemJournal");
            foreach (var table in new[] { Modes, Events, Bands })
            {
                // GetChanges returns null when a table has no added, modified or deleted rows. The
                // null-conditional also skips any table Build never read.
                var changed = table?.GetChanges();
                if (changed != null)
                    changes.Tables.Add(changed);
            }
            // When nothing has changed, the database is not called at all.
            if (changes.Tables.Count == 0)
                return new SvodSaveResult();
            m_loadDataProxy.GetDataSetAsync(DataSource, new LoadDataIdentifier
            {
                StoredProcedure = "dbo.system_journal_editor_save",
                StoredProcedureStringParams = new SerializableDictionary<string, string> { { "v_xdata", changes.GetXml() } }
            }).GetAwaiter().GetResult();
            // Changes are accepted only after the save call returns. If the call throws, the rows
            // stay pending, and the next Save sends them again.
            foreach (var table in new[] { Modes, Events, Bands })
                table?.AcceptChanges();
            return new SvodSaveResult();
        }
    }
}
