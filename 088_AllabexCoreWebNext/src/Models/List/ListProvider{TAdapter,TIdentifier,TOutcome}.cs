using System.Data;
using Allabex.Core.Data.DataSchema;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Allabex.Core.Exceptions;
using Allabex.Core.WebNext.Models.Cache;
using Allabex.Core.WebNext.Models.Core;
using Allabex.DbClient.Interfaces;

namespace Allabex.Core.WebNext.Models.List;

/// <summary>
/// Lists of documents of one kind (adapter, identifier, outcome) for the client: a list is loaded once by
/// the adapter and kept in the session storage of the client under its key (the client's list id or the
/// request id); pages are then read from the kept rows.
/// </summary>
public class ListProvider<TAdapter, TIdentifier, TOutcome>
    where TAdapter : DocumentListAdapter<TIdentifier, TOutcome>
    where TIdentifier : DocumentListIdentifier
    where TOutcome : DocumentListOutcome, new()
{
    /// <summary>Rows of the first page given with an opened list.</summary>
    public const int PAGE_SIZE = 100;

    private const string EXCEPTION_RECOMMENDATION = "Откройте список заново.";

    /// <summary>Column of the kept list that marks checked rows.</summary>
    private const string CHECKED_COLUMN = "checked";

    private readonly IProxy<TAdapter> m_adapterProxy;
    private readonly ISessionStorage m_sessionStorage;
    private readonly UserSession m_userSession;

    public ListProvider(IUserSessionAccessor userSessionAccessor, IProxy<TAdapter> adapterProxy, ISessionStorage sessionStorage)
    {
        m_adapterProxy = adapterProxy;
        m_sessionStorage = sessionStorage;
        m_userSession = userSessionAccessor.UserSession;
    }

    /// <summary>
    /// Loads the list of the identifier, keeps its rows under the key clientListId and gives the key,
    /// the counts and the first page. Progress texts go to progressMessage.
    /// </summary>
    public async Task<ListResult> Init(TIdentifier identifier, string clientListId, CancellationToken cancellationToken = default, IProgress<string> progressMessage = null)
    {
        progressMessage?.Report("Загрузка списка");
        var outcome = await m_adapterProxy.ExecuteAsync(adapter => adapter.LoadOutcomeAsync(identifier, cancellationToken), cancellationToken).ConfigureAwait(false);
        var table = outcome?.Data?.Tables.Count > 0 ? outcome.Data.Tables[0] : new DataTable();

        await m_sessionStorage.PutAsync(m_userSession.ClientId, clientListId, table, cancellationToken).ConfigureAwait(false);
        progressMessage?.Report($"Загружено записей: {table.Rows.Count}");

        return new ListResult
        {
            idCache = clientListId,
            recordsCount = table.Rows.Count,
            totalCount = table.Rows.Count,
            Identifier = identifier,
            ListOutcome = new DocumentListOutcome { Data = Page(table, 0, PAGE_SIZE).Data, AllRowsCount = table.Rows.Count }
        };
    }

    /// <summary>
    /// Loads the list of the identifier as <see cref="Init(TIdentifier,string,CancellationToken,IProgress{string})"/> does,
    /// then keeps only the rows of the client's filters (JSON [{property, value, operator}]: "like" finds the value in
    /// the column's text, else the text equals it; joined by "or" when filtersUnion says so, else by "and"), orders them
    /// by sort and marks in the column "checked" (which the checked rows are read from) the rows whose columns equal
    /// an object of checkedOnClient (JSON [{"link":"5"}]). addInitParams and rou go with the request; the plain load
    /// takes none of them.
    /// </summary>
    public async Task<ListResult> Init(TIdentifier identifier, string clientListId, Dictionary<string, object> addInitParams, string checkedOnClient,
        string rou, string filters, string filtersUnion, DocumentListSorter[] sort, CancellationToken cancellationToken = default,
        IProgress<string> progressMessage = null)
    {
        progressMessage?.Report("Загрузка списка");
        var outcome = await m_adapterProxy.ExecuteAsync(adapter => adapter.LoadOutcomeAsync(identifier, cancellationToken), cancellationToken).ConfigureAwait(false);
        var table = outcome?.Data?.Tables.Count > 0 ? outcome.Data.Tables[0] : new DataTable();

        if (!string.IsNullOrEmpty(filters))
        {
            var conditions = Newtonsoft.Json.JsonConvert.DeserializeObject<List<Dictionary<string, string>>>(filters);
            bool Matches(DataRow row, Dictionary<string, string> filter)
            {
                var text = Convert.ToString(row[filter["property"]]);
                var value = filter.GetValueOrDefault("value") ?? "";
                return filter.GetValueOrDefault("operator") == "like"
                    ? text.Contains(value, StringComparison.OrdinalIgnoreCase)
                    : text == value;
            }
            var any = string.Equals(filtersUnion, "or", StringComparison.OrdinalIgnoreCase);
            foreach (var row in table.Rows.Cast<DataRow>().ToList())
                if (conditions.Count > 0 && !(any ? conditions.Any(filter => Matches(row, filter)) : conditions.All(filter => Matches(row, filter))))
                    table.Rows.Remove(row);
        }

        if (sort?.Length > 0)
        {
            var view = new DataView(table)
            {
                Sort = string.Join(", ", sort.Select(sorter => $"[{sorter.property}] {(string.Equals(sorter.direction, "DESC", StringComparison.OrdinalIgnoreCase) ? "DESC" : "ASC")}"))
            };
            table = view.ToTable();
        }

        if (!string.IsNullOrEmpty(checkedOnClient))
        {
            var checkedRows = Newtonsoft.Json.JsonConvert.DeserializeObject<List<Dictionary<string, string>>>(checkedOnClient);
            var columnChecked = CHECKED_COLUMN;
            if (!table.Columns.Contains(columnChecked))
                table.Columns.Add(columnChecked, typeof(bool)).DefaultValue = false;
            foreach (DataRow row in table.Rows)
                row[columnChecked] = checkedRows.Any(values => values.All(pair => Convert.ToString(row[pair.Key]) == pair.Value));
        }

        await m_sessionStorage.PutAsync(m_userSession.ClientId, clientListId, table, cancellationToken).ConfigureAwait(false);
        progressMessage?.Report($"Загружено записей: {table.Rows.Count}");

        return new ListResult
        {
            idCache = clientListId,
            recordsCount = table.Rows.Count,
            totalCount = table.Rows.Count,
            Identifier = identifier,
            ListOutcome = new DocumentListOutcome { Data = Page(table, 0, PAGE_SIZE).Data, AllRowsCount = table.Rows.Count }
        };
    }

    /// <summary>
    /// Rows of the kept list from start (limit rows; all for -1).
    /// </summary>
    public virtual async Task<SchemableRelationalOutcome> GetData(string cache, long start = 0, int limit = -1, CancellationToken cancellationToken = default)
    {
        return Page(await GetTableAsync(cache, cancellationToken).ConfigureAwait(false), start, limit);
    }

    /// <summary>
    /// A page of the kept list (from start, limit rows; the whole list for -1) with the list's counts.
    /// </summary>
    public async Task<DocumentListRefreshDto> RefreshRecords(string cache, TIdentifier identifier, long start = -1, int limit = -1, CancellationToken cancellationToken = default)
    {
        var table = await GetTableAsync(cache, cancellationToken).ConfigureAwait(false);
        return new DocumentListRefreshDto
        {
            records = [Page(table, Math.Max(start, 0), limit)],
            totalCount = table.Rows.Count,
            recordsCount = table.Rows.Count
        };
    }

    /// <summary>
    /// Marks the rows of the kept list with the record numbers (row positions) of checkedOnClient as
    /// checked and those of uncheckedOnClient as not checked (column "checked") and keeps the list again.
    /// recId, markerType and checkedSum go with the request; the kept list takes none of them.
    /// </summary>
    public async Task CheckRecords(string cache, long[] checkedOnClient, long[] uncheckedOnClient, long recId = -1, string markerType = null,
        bool checkedSum = true, CancellationToken cancellationToken = default)
    {
        var table = await GetTableAsync(cache, cancellationToken).ConfigureAwait(false);
        if (!table.Columns.Contains(CHECKED_COLUMN))
            table.Columns.Add(CHECKED_COLUMN, typeof(bool)).DefaultValue = false;
        foreach (var id in uncheckedOnClient ?? [])
            table.Rows[(int)id][CHECKED_COLUMN] = false;
        foreach (var id in checkedOnClient ?? [])
            table.Rows[(int)id][CHECKED_COLUMN] = true;
        await m_sessionStorage.PutAsync(m_userSession.ClientId, cache, table, cancellationToken).ConfigureAwait(false);
    }

    /// <summary>
    /// The checked rows of the kept list.
    /// </summary>
    public virtual async Task<SchemableRelationalOutcome> GetCheckRecords(string cache, CancellationToken cancellationToken = default)
    {
        var table = await GetTableAsync(cache, cancellationToken).ConfigureAwait(false);
        var page = table.Clone();
        if (table.Columns.Contains(CHECKED_COLUMN))
            foreach (var row in table.Rows.Cast<DataRow>().Where(row => row[CHECKED_COLUMN] is true))
                page.ImportRow(row);

        var data = new DataSet();
        data.Tables.Add(page);
        return new SchemableRelationalOutcome { Data = data, AllRowsCount = page.Rows.Count };
    }

    /// <summary>
    /// The links (column "link") of the checked rows of the kept list.
    /// </summary>
    public async Task<List<string>> GetCheckedLinks(string cache, CancellationToken cancellationToken = default)
    {
        var outcome = await GetCheckRecords(cache, cancellationToken).ConfigureAwait(false);
        return outcome.Data.Tables[0].Rows.Cast<DataRow>().Select(row => Convert.ToString(row["link"])).ToList();
    }

    private async Task<DataTable> GetTableAsync(string cache, CancellationToken cancellationToken)
    {
        return await m_sessionStorage.GetAsync<DataTable>(m_userSession.ClientId, cache, cancellationToken).ConfigureAwait(false)
            ?? throw new SoftException($"Список [{cache}] не найден: кеш очищен или превышен период неактивности", EXCEPTION_RECOMMENDATION);
    }

    private static SchemableRelationalOutcome Page(DataTable table, long start, int limit)
    {
        var page = table.Clone();
        var end = limit < 0 ? table.Rows.Count : Math.Min(table.Rows.Count, start + limit);
        for (var index = start; index < end; index++)
            page.ImportRow(table.Rows[(int)index]);

        var data = new DataSet();
        data.Tables.Add(page);
        return new SchemableRelationalOutcome { Data = data, AllRowsCount = table.Rows.Count };
    }
}
