using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Data;
using Allabex.Core.Data.DataSchema;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects.Abstract;
using Allabex.Core.Identifiers;
using Allabex.Core.Multithreading;
using Allabex.Core.Views;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Abstract;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary.SystemDictions;
using Allabex.Svod.DomainObjects.SelectContexts;
using Allabex.Svod.Utils.Structures.Dictionary;
using Allabex.Svod.Views.UI.Dictionary.Abstract;
using Allabex.Utilities.Serialization;

namespace Allabex.Svod.DomainModels.Dictionary.Abstract
{
    /// <summary>
    /// The list of the records of an entity (a system dictionary; the model's entity, else the
    /// code it was opened with): its description
    /// (dbo.svod_entity_get) and its records as of the identifier's date (dbo.base_dictionary_get),
    /// written back through dbo.base_dictionary_save (the changed records as XML, table
    /// tabBaseDictionary). The grid's marks, totals and filter values are worked out on the records.
    /// </summary>
    public class BaseDictionaryModel : BaseModel, IDictionaryModel
    {
        /// <summary>The column a record's mark is kept in.</summary>
        public const string CHECKED_COLUMN = "CHECKED";

        private readonly LoadDataProxy m_loadDataProxy;
        private BaseDictionaryIdentifier m_identifier;

        public BaseDictionaryModel(BaseModelDeps baseModelDeps, LoadDataProxy loadDataProxy)
            : base(baseModelDeps)
        {
            m_loadDataProxy = loadDataProxy;
        }

        public event EventHandler SchemasLoaded;

        public event EventHandler DataLoading;

        public event EventHandler DataLoaded;

        public event EventHandler<BatchReadProgressEventArgs> BatchReadProgress;

        public new BaseDictionaryIdentifier Identifier => m_identifier ?? base.Identifier as BaseDictionaryIdentifier;

        /// <summary>Replaces the identifier (the next reload works with the new one).</summary>
        public virtual void ModifyOutcomeIdentifier(IOutcomeIdentifier identifier)
        {
            m_identifier = (BaseDictionaryIdentifier)identifier;
        }

        public BaseDictionaryIdentifier OutcomeIdentifier => Identifier;

        IOutcomeIdentifier IAsyncModel.OutcomeIdentifier => Identifier;

        public SvodEntity EntityDescription { get; protected set; }

        public DataSource DictionaryDataSource => DataSource;

        public DataTable Data => LocalDbOutcome?.Data != null && LocalDbOutcome.Data.Tables.Count > 0 ? LocalDbOutcome.Data.Tables[0] : null;

        /// <summary>The records read (all the tables of the last load).</summary>
        public DataSet DataSet => LocalDbOutcome?.Data;

        /// <summary>Loads the list on the calling thread (a background job's handler) with the identifier it was opened with.</summary>
        public void Build(IBackgroundHandler backgroundHandler)
        {
            ReloadAsync(Identifier).GetAwaiter().GetResult();
        }

        public SchemableRelationalOutcome LocalDbOutcome { get; protected set; }

        /// <summary>Whether the entity's records are loaded through the local database (the entity's description says so).</summary>
        public bool LoadByLocalDb => EntityDescription != null && EntityDescription.LoadByLocalDb;

        public object DataLoader { get; protected set; }

        public Guid LoadCommandIdentifier { get; protected set; }

        public CancellationTokenSource BatchLoadCancellationTokenSource { get; protected set; }

        public bool? InProgress { get; protected set; }

        public bool IsClosed { get; set; }

        /// <summary>The title of the dictionary (its entity's, after the list is loaded).</summary>
        public string Title => EntityDescription?.Title;

        /// <summary>The text added to the list's title (e.g. the parameters it is opened with).</summary>
        public string AdditionalTitle { get; set; }


        /// <summary>Loads the description of the entity and its records (as of the identifier's date).</summary>
        public virtual async Task ReloadAsync(IOutcomeIdentifier outcomeIdentifier, CancellationToken cancellationToken = default)
        {
            if (outcomeIdentifier is BaseDictionaryIdentifier identifier)
                m_identifier = identifier;
            // A list opened by its entity's code (the outcome name, else the first of the identifier's object codes, as the
            // navigator hands the code to the screens several codes share) reads that entity.
            if (EntityID == null && !string.IsNullOrEmpty(OutcomeName))
                EntityID = new EntityIdentifier(OutcomeName);
            else if (EntityID == null && Identifier?.ObjectCodes?.Count > 0)
                EntityID = new EntityIdentifier(Identifier.ObjectCodes[0]);
            BatchLoadCancellationTokenSource?.Dispose();
            BatchLoadCancellationTokenSource = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken);
            var token = BatchLoadCancellationTokenSource.Token;
            LoadCommandIdentifier = Guid.NewGuid();
            InProgress = true;
            try
            {
                EntityDescription = Identifier?.Entity ?? await LoadEntityDescriptionAsync(token).ConfigureAwait(false);
                SchemasLoaded?.Invoke(this, EventArgs.Empty);
                DataLoading?.Invoke(this, EventArgs.Empty);
                var data = await m_loadDataProxy.GetDataSetAsync(DictionaryDataSource, CreateLoadIdentifier(null), token).ConfigureAwait(false);
                LocalDbOutcome = new SchemableRelationalOutcome { Data = data, AllRowsCount = data.Tables.Count > 0 ? data.Tables[0].Rows.Count : 0 };
                Outcome = LocalDbOutcome;
                BatchReadProgress?.Invoke(this, new BatchReadProgressEventArgs { PercentProgress = 100 });
                DataLoaded?.Invoke(this, EventArgs.Empty);
            }
            finally
            {
                InProgress = false;
            }
        }

        /// <summary>The identifier of the read of the records (of the links given, else all).</summary>
        protected virtual LoadDataIdentifier CreateLoadIdentifier(IEnumerable<int> links)
        {
            return new LoadDataIdentifier
            {
                EntityID = EntityID?.Value,
                StoredProcedure = "dbo.base_dictionary_get",
                StoredProcedureStringParams = new SerializableDictionary<string, string>
                {
                    { "v_entity_id", EntityID?.Value },
                    { "v_date", Identifier?.Date?.ToString("s") },
                    { "v_links", links == null ? null : string.Join(",", links) }
                }
            };
        }

        private async Task<SvodEntity> LoadEntityDescriptionAsync(CancellationToken cancellationToken)
        {
            var table = await m_loadDataProxy.GetDataTableAsync(DictionaryDataSource, new LoadDataIdentifier
            {
                EntityID = EntityID?.Value,
                StoredProcedure = "dbo.svod_entity_get",
                StoredProcedureStringParams = new SerializableDictionary<string, string> { { "v_entity_id", EntityID?.Value } }
            }, cancellationToken).ConfigureAwait(false);
            if (table.Rows.Count == 0)
                return new SvodEntity();
            var row = table.Rows[0];
            return new SvodEntity
            {
                Title = row["title"] as string,
                CloseCode = row["close_code"] as string,
                TimeStamp = Convert.ToString(row["time_stamp"]),
                LoadByLocalDb = row["load_by_local_db"] is bool local && local,
                SupportProgressBar = row["support_progress_bar"] is bool progress && progress,
                VisualSchema = row["visual_schema"] as string
            };
        }

        public ISaveResult Save(object saveParameters)
        {
            return SaveAsync(saveParameters).GetAwaiter().GetResult();
        }

        /// <summary>Writes the changed records (dbo.base_dictionary_save).</summary>
        public virtual async Task<ISaveResult> SaveAsync(object saveParameters, CancellationToken cancellationToken = default)
        {
            var changes = Data?.GetChanges();
            if (changes == null)
                return new Allabex.Svod.Utils.Structures.SvodSaveResult(); // the Svod presenters read a save's result as SvodSaveResult
            var result = await SaveRecordsAsync(changes, cancellationToken).ConfigureAwait(false);
            if (result.ErrorID == 0)
                Data.AcceptChanges();
            return result;
        }

        /// <summary>The procedure the changed records are written through (the records of a dictionary with columns of its own: its own).</summary>
        protected virtual string SaveProcedure => "dbo.base_dictionary_save";

        /// <summary>Writes the records of the table (<see cref="SaveProcedure"/>, table tabBaseDictionary).</summary>
        protected async Task<ISaveResult> SaveRecordsAsync(DataTable records, CancellationToken cancellationToken = default)
        {
            records.TableName = "tabBaseDictionary";
            // a record added on the screen belongs to the dictionary's entity (the procedure reads it from the record)
            var entityColumn = records.Columns.Cast<DataColumn>().FirstOrDefault(c => string.Equals(c.ColumnName, "entity_id", StringComparison.OrdinalIgnoreCase));
            if (entityColumn != null && EntityID != null)
                foreach (DataRow row in records.Rows)
                    if (row.RowState != DataRowState.Deleted && row.IsNull(entityColumn))
                        row[entityColumn] = EntityID.Value;
            var result = await SaveDataModel2.SaveDataAsync(DictionaryDataSource, new SaveDataIdentifier2
            {
                EntityID = EntityID?.Value,
                StoredProcedure = SaveProcedure,
                SaveData = new DataSet { Tables = { records } }
            }, cancellationToken).ConfigureAwait(false);
            // the records of the entity deleted on the screen, which the data set's XML leaves out (dbo.base_dictionary_delete)
            var key = GetKeyColumn(records);
            var deleted = key == null ? null : string.Join(",", records.Rows.Cast<DataRow>().Where(r => r.RowState == DataRowState.Deleted)
                .Select(r => int.TryParse(Convert.ToString(r[key, DataRowVersion.Original]), out var link) ? link : 0).Where(l => l > 0));
            if (!string.IsNullOrEmpty(deleted))
                await SaveDataModel2.SaveDataAsync(DictionaryDataSource, new SaveDataIdentifier2
                {
                    EntityID = EntityID?.Value,
                    StoredProcedure = "dbo.base_dictionary_delete",
                    StoredProcedureStringParams = new SerializableDictionary<string, string> { { "entity_id", EntityID?.Value }, { "links", deleted } }
                }, cancellationToken).ConfigureAwait(false);
            return result;
        }

        /// <summary>Writes the records of the table now (the caller waits).</summary>
        protected void SaveRecords(DataTable records)
        {
            SaveRecordsAsync(records).GetAwaiter().GetResult();
        }

        /// <summary>The record of the link in the list's records (see <see cref="GetRecord(int, string)"/>).</summary>
        public DataRow GetRecord(int link)
        {
            return GetRecord(link, null);
        }

        /// <summary>The record of the link: by the table's key, else by its "link" column.</summary>
        public virtual DataRow GetRecord(int link, string tableName)
        {
            var table = string.IsNullOrEmpty(tableName) || LocalDbOutcome?.Data == null || !LocalDbOutcome.Data.Tables.Contains(tableName)
                ? Data
                : LocalDbOutcome.Data.Tables[tableName];
            if (table == null)
                return null;
            var keyColumn = table.PrimaryKey.Length == 1 ? table.PrimaryKey[0].ColumnName
                : table.Columns.Contains("link") ? "link" : null;
            if (keyColumn == null)
                return null;
            return table.Rows.Cast<DataRow>().FirstOrDefault(r => r.RowState != DataRowState.Deleted && Equals(Convert.ToString(r[keyColumn]), link.ToString()));
        }

        /// <summary>
        /// The record of the link in <paramref name="table"/> (by the table's key, else by its "link" column) that also meets
        /// <paramref name="filter"/> (a further condition of DataTable.Select beginning with " AND "; empty: none); null when none does.
        /// </summary>
        public DataRow GetRecord(DataTable table, int link, string filter)
        {
            if (table == null)
                return null;
            var keyColumn = GetKeyColumn(table);
            if (keyColumn == null)
                return null;
            return table.Select("[" + keyColumn + "] = " + link + (filter ?? string.Empty)).FirstOrDefault();
        }

        /// <summary>The column of a record's link: the entity's code column, else the table's key.</summary>
        public string CloseCode => !string.IsNullOrEmpty(EntityDescription?.CloseCode) ? EntityDescription.CloseCode
            : Data == null ? null : GetKeyColumn(Data);

        /// <summary>The record of the link (null: none).</summary>
        public DataRow GetRowByLink(int link)
        {
            return GetRecord(link, null);
        }

        /// <summary>
        /// A copy of the record added to the list under a new (negative: not saved yet) link; the
        /// base list has no rows filled automatically, so <paramref name="withAutoFillRows"/> changes nothing here.
        /// </summary>
        public virtual DataRow CopyItem(DataRow row, bool withAutoFillRows = true)
        {
            var copy = Data.NewRow();
            copy.ItemArray = row.ItemArray;
            var key = CloseCode;
            if (key != null)
            {
                var min = Data.Rows.Cast<DataRow>().Where(r => r.RowState != DataRowState.Deleted && r[key] != DBNull.Value)
                    .Select(r => Convert.ToInt32(r[key])).DefaultIfEmpty(0).Min();
                copy[key] = Math.Min(min, 0) - 1;
            }
            Data.Rows.Add(copy);
            return copy;
        }

        /// <summary>Shows only the records the tag names (its links, its plain filter).</summary>
        public void TryApplyViewStateFilter(BaseDictionaryViewStateTag tag)
        {
            if (Data == null || tag == null)
                return;
            var filters = new List<string>();
            if (tag.Links != null && tag.Links.Count > 0 && GetKeyColumn(Data) is string key)
                filters.Add(string.Format("[{0}] IN ({1})", key, string.Join(",", tag.Links)));
            if (!string.IsNullOrEmpty(tag.PlainFilter))
                filters.Add("(" + tag.PlainFilter + ")");
            Data.DefaultView.RowFilter = string.Join(" AND ", filters);
        }

        private static string GetKeyColumn(DataTable table)
        {
            return table.PrimaryKey.Length == 1 ? table.PrimaryKey[0].ColumnName : table.Columns.Contains("link") ? "link" : null;
        }

        /// <summary>Stops the batch read of the command (its cancellation).</summary>
        public void AbortBatchReadOutcome(object dataLoader, Guid loadCommandIdentifier, DataSource dataSource)
        {
            if (loadCommandIdentifier == LoadCommandIdentifier && BatchLoadCancellationTokenSource != null && !BatchLoadCancellationTokenSource.IsCancellationRequested)
                BatchLoadCancellationTokenSource.Cancel();
        }

        public void UpdateListFromServer(IBackgroundHandler backgroundHandler, List<object> objectsForUpdate)
        {
            UpdateListFromServerAsync(objectsForUpdate, CancellationToken.None).GetAwaiter().GetResult();
        }

        /// <summary>Reads the records of the links anew and puts them in place of the ones held.</summary>
        public virtual async Task UpdateListFromServerAsync<T>(List<T> objectsForUpdate, CancellationToken cancellationToken)
        {
            if (Data == null || objectsForUpdate == null || objectsForUpdate.Count == 0)
                return;
            var links = objectsForUpdate.Select(o => Convert.ToInt32(o)).ToList();
            var fresh = await m_loadDataProxy.GetDataTableAsync(DictionaryDataSource, CreateLoadIdentifier(links), cancellationToken).ConfigureAwait(false);
            var key = GetKeyColumn(Data);
            if (key == null)
                return;
            foreach (var link in links)
                GetRecord(link, null)?.Delete();
            foreach (DataRow row in fresh.Rows)
                Data.ImportRow(row);
            Data.AcceptChanges();
        }

        public LoadingDataFromExcelResult LoadDataFromExcel(IBackgroundHandler backgroundHandler, object data, Dictionary<string, object> additional)
        {
            return LoadDataFromExcelAsync(data, additional, CancellationToken.None).GetAwaiter().GetResult();
        }

        public virtual Task<LoadingDataFromExcelResult> LoadDataFromExcelAsync(object data, Dictionary<string, object> additional, CancellationToken cancellationToken)
        {
            throw new NotSupportedException("The layout of a dictionary's Excel form is not known");
        }

        /// <summary>Puts the status of each loaded record on its row (its error text).</summary>
        public void RefreshLocalDbFromLoadResult(DataTable sourceData, Dictionary<int, string> statuses)
        {
            if (statuses == null)
                return;
            foreach (var status in statuses)
            {
                var row = GetRecord(status.Key, null);
                if (row != null)
                    row.RowError = status.Value ?? string.Empty;
            }
        }

        /// <summary>
        /// Marks records: all of them (DoingAll), none (ClearingAll), else the ones selected get the
        /// active row's value.
        /// </summary>
        public void MarkDataTable(string tableName, string checkedColumn, List<int> selectedIds, CheckingMode mode, int activeRowCheckedValue, bool isSorted)
        {
            var table = string.IsNullOrEmpty(tableName) || !LocalDbOutcome.Data.Tables.Contains(tableName) ? Data : LocalDbOutcome.Data.Tables[tableName];
            var column = string.IsNullOrEmpty(checkedColumn) ? CHECKED_COLUMN : checkedColumn;
            if (table == null)
                return;
            if (!table.Columns.Contains(column))
                table.Columns.Add(column, typeof(int));
            var key = GetKeyColumn(table);
            foreach (DataRow row in table.Rows)
            {
                if (row.RowState == DataRowState.Deleted)
                    continue;
                if (mode == CheckingMode.DoingAll)
                    row[column] = 1;
                else if (mode == CheckingMode.ClearingAll)
                    row[column] = 0;
                else if (key != null && selectedIds != null && selectedIds.Contains(Convert.ToInt32(row[key])))
                    row[column] = activeRowCheckedValue;
            }
        }

        /// <summary>The number of marked records.</summary>
        public int CalculateCheckedRowsCount(object bandKey, object checkedColumn)
        {
            var table = bandKey is string band && LocalDbOutcome?.Data != null && LocalDbOutcome.Data.Tables.Contains(band) ? LocalDbOutcome.Data.Tables[band] : Data;
            var column = checkedColumn as string ?? CHECKED_COLUMN;
            if (table == null || !table.Columns.Contains(column))
                return 0;
            return table.Rows.Cast<DataRow>().Count(r => r.RowState != DataRowState.Deleted && r[column] != DBNull.Value && Convert.ToInt32(r[column]) != 0);
        }

        /// <summary>
        /// The total (sum, count, min, max or avg, as the summary type names it) of a column, of the
        /// marked records when a mark column is given.
        /// </summary>
        public Task<object> GetSummaryValueAsync(SummaryValueRequestedEventArgs e, CancellationToken cancellationToken)
        {
            var table = !string.IsNullOrEmpty(e.TableName) && LocalDbOutcome?.Data != null && LocalDbOutcome.Data.Tables.Contains(e.TableName) ? LocalDbOutcome.Data.Tables[e.TableName] : Data;
            var column = Convert.ToString(e.SourceColumn);
            var filter = e.CheckedColumn is string checkedColumn && table.Columns.Contains(checkedColumn) ? string.Format("[{0}] <> 0", checkedColumn) : string.Empty;
            var function = Convert.ToString(e.SummaryType);
            return Task.FromResult(table.Compute(string.Format("{0}([{1}])", function, column), filter));
        }

        /// <summary>The distinct values of a column (of the rows the filter keeps when filtering is allowed).</summary>
        public Task<List<object>> GetDistinctValuesAsync(object bandKey, object column, bool allowFilter, object filter, object filterValues, CancellationToken cancellationToken)
        {
            var table = bandKey is string band && LocalDbOutcome?.Data != null && LocalDbOutcome.Data.Tables.Contains(band) ? LocalDbOutcome.Data.Tables[band] : Data;
            var name = Convert.ToString(column);
            if (table == null || !table.Columns.Contains(name))
                return Task.FromResult(new List<object>());
            var rows = allowFilter && filter is string expression && !string.IsNullOrEmpty(expression) ? table.Select(expression) : table.Select();
            return Task.FromResult(rows.Select(r => r[name]).Where(v => v != DBNull.Value).Distinct().OrderBy(v => v).ToList());
        }

        public void CleanUpManagedResources()
        {
            BatchLoadCancellationTokenSource?.Dispose();
            BatchLoadCancellationTokenSource = null;
            LocalDbOutcome?.Data?.Dispose();
        }
    }
}
