using System;
using System.Collections.Generic;
using System.Data;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Data;
using Allabex.Core.Data.DataSchema;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.Identifiers;
using Allabex.Core.Multithreading;
using Allabex.Core.Views;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary.SystemDictions;
using Allabex.Svod.DomainObjects.SelectContexts;
using Allabex.Svod.Utils.Structures.Dictionary;
using Allabex.Svod.Views.UI.Dictionary.Abstract;

namespace Allabex.Svod.DomainModels.Dictionary.Abstract
{
    /// <summary>
    /// The model of a dictionary list, as both presenter generations use it: the records of its
    /// entity (<see cref="Data"/>), their copy in the local database (<see cref="LocalDbOutcome"/>)
    /// the grid pages, sorts and filters, its batch loading with progress and abort, marking records,
    /// totals and filter values, loading records from the Excel form.
    /// </summary>
    public interface IDictionaryModel : ISimpleModel, IAsyncModel
    {
        new DataSource DataSource { get; }

        new EntityIdentifier EntityID { get; }

        /// <summary>The identifier the list was opened with (old presenters).</summary>
        BaseDictionaryIdentifier Identifier { get; }

        /// <summary>The identifier the list was opened with.</summary>
        new BaseDictionaryIdentifier OutcomeIdentifier { get; }

        /// <summary>The description of the entity of the list.</summary>
        SvodEntity EntityDescription { get; }

        /// <summary>The data source the records are read from (the main one or the entity's own).</summary>
        DataSource DictionaryDataSource { get; }

        /// <summary>The records of the list.</summary>
        DataTable Data { get; }

        /// <summary>The records in the local database (paging, sorting, filtering).</summary>
        SchemableRelationalOutcome LocalDbOutcome { get; }

        /// <summary>Whether the entity's records are loaded through the local database.</summary>
        bool LoadByLocalDb { get; }

        /// <summary>The loader of the current batch read and its command's identifier (empty: none).</summary>
        object DataLoader { get; }

        Guid LoadCommandIdentifier { get; }

        CancellationTokenSource BatchLoadCancellationTokenSource { get; }

        /// <summary>Whether a batch read runs.</summary>
        bool? InProgress { get; }

        bool IsClosed { get; set; }

        event EventHandler SchemasLoaded;

        event EventHandler DataLoading;

        event EventHandler DataLoaded;

        event EventHandler<BatchReadProgressEventArgs> BatchReadProgress;

        /// <summary>The record of the link (null: none).</summary>
        DataRow GetRecord(int link, string tableName);

        void TryApplyViewStateFilter(BaseDictionaryViewStateTag tag);

        void AbortBatchReadOutcome(object dataLoader, Guid loadCommandIdentifier, DataSource dataSource);

        void UpdateListFromServer(IBackgroundHandler backgroundHandler, List<object> objectsForUpdate);

        Task UpdateListFromServerAsync<T>(List<T> objectsForUpdate, CancellationToken cancellationToken);

        LoadingDataFromExcelResult LoadDataFromExcel(IBackgroundHandler backgroundHandler, object data, Dictionary<string, object> additional);

        Task<LoadingDataFromExcelResult> LoadDataFromExcelAsync(object data, Dictionary<string, object> additional, CancellationToken cancellationToken);

        /// <summary>Puts the statuses of a load from Excel on the records of the local database.</summary>
        void RefreshLocalDbFromLoadResult(DataTable sourceData, Dictionary<int, string> statuses);

        void MarkDataTable(string tableName, string checkedColumn, List<int> selectedIds, CheckingMode mode, int activeRowCheckedValue, bool isSorted);

        int CalculateCheckedRowsCount(object bandKey, object checkedColumn);

        Task<object> GetSummaryValueAsync(SummaryValueRequestedEventArgs e, CancellationToken cancellationToken);

        Task<List<object>> GetDistinctValuesAsync(object bandKey, object column, bool allowFilter, object filter, object filterValues, CancellationToken cancellationToken);

        void CleanUpManagedResources();
    }
}
