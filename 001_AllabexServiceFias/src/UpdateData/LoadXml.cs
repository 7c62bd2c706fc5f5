/*
 * Loads XML files of address records into PostgreSQL tables. The directory entry point gathers the
 * root folder and its region subfolders and yields lazy file descriptors. The main overload
 * matches each file to a table structure by a file-name prefix followed by eight digits. A table
 * that is empty or has no primary key gets a binary COPY; otherwise the rows are copied into a
 * temp table and upserted. A full load creates tables, extensions and functions first, and adds
 * keys, indexes and triggers after the data; every load then runs the format's follow-up queries.
 * All steps share one DbClient session, on which statement_timeout is set and reset around long
 * commands.
 */
using System.Data;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.Linq;
using Allabex.ServiceFias.Data;
using Allabex.ServiceFias.Extensions;
using Allabex.ServiceFias.Formats;
using Allabex.ServiceFias.Options;
using Allabex.ServiceFias.Tools;
using Microsoft.Extensions.Logging;
using Npgsql;
using NpgsqlTypes;

namespace Allabex.ServiceFias.UpdateData;

/// <summary>
/// Each instance holds the load switches as mutable properties, and every load it runs reads them,
/// so set them before calling LoadingServerAsync.
/// </summary>
public class LoadXml
{
    private readonly ILogger _logger;
    private readonly ServiceFiasOptions _fiasOptions;

    /// <summary>
    /// Отбирать сведения с идентичным именем файла. В этом случае загрузка сведений будет выполняться не по порядку
    /// </summary>
    public bool GroupByStructure { get; set; } = true;

    public LoadXml(ILogger<LoadXml> logger, ServiceFiasOptions fiasOptions)
    {
        _logger = logger;
        _fiasOptions = fiasOptions;
    }

    /// <summary>
    /// Loads from the root folder and its region subfolders, then deletes the root recursively. The
    /// delete runs only if loading returned normally; an exception skips it and leaves the files on
    /// disk.
    /// </summary>
    public async Task LoadingServerAsync(DbClient dbClient,
        IDataFormat format,
        string filesPath,
        bool fullDb,
        CancellationToken ct)
    {
        var directory = new DirectoryInfo(filesPath);
        // The root comes first in the list, so its own files are enumerated before any region
        // folder's files.
        var directories = new List<DirectoryInfo> { directory };

        // With no configured region codes, only subfolders named by exactly two digits are taken.
        // For example "01" and "77" pass, while "1", "123" and "abc" do not. With codes
        // configured, a folder is taken only if its name equals one of them.
        var directoryRegions = _fiasOptions.CodeRegionsList is { Count: > 0 }
            ? directory.GetDirectories().Where(r => _fiasOptions.CodeRegionsList.Contains(r.Name)).ToList()
            : directory.GetDirectories().Where(r => Regex.IsMatch(r.Name, @"^\d{2}$")).ToList();
        var dirs = directories.Concat(directoryRegions).ToList();
        await LoadingServerAsync(dbClient, format, dirs, fullDb, ct).ConfigureAwait(false);

        directory.Delete(true);
    }

    private async Task LoadingServerAsync(DbClient dbClient,
        IDataFormat format,
        List<DirectoryInfo> directories,
        bool fullDb,
        CancellationToken ct)
    {
        // The directory list is wrapped in a factory, so no folder is listed until the main
        // overload calls it, after table creation has finished.
        await LoadingServerAsync(dbClient, format, () => GetLoadXmlFile(directories), fullDb, ct).ConfigureAwait(false);
    }

    /// <summary> Получить файлы со сведениями для загрузки </summary>
    /// <param name="directories"> Директории где расположены сведения </param>
    private IEnumerable<LoadXmlFile> GetLoadXmlFile(List<DirectoryInfo> directories)
    {
        foreach (var d in directories)
        {
            _logger.LogInformation("Загрузка из папки " + d.FullName);
            var files = d.GetFiles();
            foreach (var file in files)
            {
                var loadXmlFile = new LoadXmlFile
                {
                    FilePath = file.FullName,
                    FileName = file.Name,
                    GetFileStream = () =>
                    {
                        // A fresh FileInfo reads the file length at open time for the size in the
                        // log message.
                        var fileInfo = new FileInfo(file.FullName);
                        _logger.LogInformation(
                            $"Открытие файла из папки [{file.FullName}] " +
                            InfoSizeTools.FormatSize(fileInfo.Length, InfoSizeStandart.GOST, false));
                        return File.OpenRead(file.FullName);
                    }
                };
                yield return loadXmlFile;
            }
        }
    }

    /// <summary> Очищать таблицы от данных при загрузки сведений базы ФИАС </summary>
    public bool ClearDataOnLoadFullDb { get; set; }

    /// <summary>
    /// Runs the whole load in a fixed order, and each step depends on the one before it. Tables
    /// must exist before COPY. Rows are written before primary keys and indexes are added. Triggers
    /// are created only after the data is in place. The follow-up queries run last, for both full
    /// and update loads.
    /// </summary>
    public async Task LoadingServerAsync(DbClient dbClient,
        IDataFormat format,
        Func<IEnumerable<LoadXmlFile>> getFiles,
        bool fullDb,
        CancellationToken ct)
    {
        _logger.LogInformation(fullDb ? "Загрузка сведений в базу данных" : "Загрузка обновлений в базу данных");
        // The dictionary keys are file-name prefixes that are used as regex fragments, and the
        // values describe the target table, its columns, key and indexes.
        var structures = format.GetStructure();

        if (fullDb)
        {
            _logger.LogInformation("Создание таблиц");
            await CreateTablesAsync(dbClient, structures.Values, ct).ConfigureAwait(false);

            _logger.LogInformation("Создание расширений");
            await dbClient.ExecuteNonQueryTextAsync(format.GetExtentions(), ct).ConfigureAwait(false);

            _logger.LogInformation("Выполнение функций");
            await dbClient.ExecuteNonQueryTextAsync(format.GetFunctions(), ct).ConfigureAwait(false);
        }

        // Clearing drops indexes and the primary key and truncates each table. As a result, every
        // table then reads as empty and keyless, and UseUploadAsync picks plain COPY for all of
        // them.
        if (fullDb && ClearDataOnLoadFullDb)
        {
            await ClearTablesAsync(dbClient, structures.Values, ct).ConfigureAwait(false);
        }

        // The file sequence is created exactly once here. The finally block hands it to
        // DisposableHelper.TryDispose even when loading throws.
        var enumerableFiles = getFiles();
        try
        {
            await LoadingServerAsync(dbClient, structures, enumerableFiles, ct).ConfigureAwait(false);
        }
        finally
        {
            await DisposableHelper.TryDispose(enumerableFiles).ConfigureAwait(false);
        }

        if (fullDb)
        {
            _logger.LogInformation("Добавление первичных ключей и индексов");
            await dbClient.AddLogDbAsync("Начало добавления первичных ключей и индексов", ct: ct).ConfigureAwait(false);
            await CreateConstraintsAndIndexesAsync(dbClient, structures.Values, ct).ConfigureAwait(false);
            await dbClient.AddLogDbAsync("Конец добавления первичных ключей и индексов", ct: ct).ConfigureAwait(false);

            _logger.LogInformation("Выполнение триггеров");
            await dbClient.ExecuteNonQueryTextAsync(format.GetTriggers(), ct).ConfigureAwait(false);
        }

        _logger.LogInformation("Выполнение запросов после вставки данных");
        // Failures in these queries are logged per query and not rethrown, so one failing query
        // does not stop the ones after it or fail the load.
        await ExecuteQueryAfterInsertAsync(dbClient, format, ct).ConfigureAwait(false);

        _logger.LogInformation("Выполнение запросов после обновления");
        await ExecuteQueryAfterUpdateAsync(dbClient, format, ct).ConfigureAwait(false);
    }

    /// <summary>
    /// Matches files to structures. A file whose name matches no key is silently skipped. When
    /// several keys match, the first pair in dictionary enumeration order wins.
    /// </summary>
    private async Task LoadingServerAsync(DbClient dbClient,
        Dictionary<string, StructureFile>? structures,
        IEnumerable<LoadXmlFile> enumerableFiles,
        CancellationToken ct)
    {
        if (GroupByStructure)
        {
            // Two structures count as one group when their table names are equal ignoring case. So
            // different file kinds that target the same table share one group, keyed by the first
            // structure seen.
            var comparerStructure = EqualityComparer<StructureFile>.Create(
                (file1, file2) => string.Equals(file1.TableName, file2.TableName, StringComparison.OrdinalIgnoreCase),
                file => file.TableName.GetHashCode());

            // GroupBy reads the whole file sequence before yielding the first group, but only
            // descriptors are buffered; no stream is opened yet. Groups come out in order of each
            // table's first file.
            var groupByFiles = enumerableFiles
                .Select(file =>
                {
                    var structure = structures?
                        .AsEnumerable()
                        .Where(pair => Regex.IsMatch(file.FileName, @"^" + pair.Key + @"\d{8}"))
                        .ToList();
                    return (File: file, Structure: structure is { Count: > 0 } ? structure[0].Value : null);
                })
                .Where(tuple => tuple.Structure != null)
                .GroupBy(fileStru => fileStru.Structure!, fileStru => fileStru.File,
                    comparerStructure);
            foreach (var fileGroup in groupByFiles)
            {
                await LoadingServerAsync(dbClient, fileGroup.Key, fileGroup, ct).ConfigureAwait(false);
            }
        }
        else
        {
            // Without grouping, each file gets its own COPY or upsert pass, in enumeration order,
            // so a table with several files is checked and loaded once per file.
            foreach (var file in enumerableFiles)
            {
                var structure = structures?
                    .Where(r => Regex.IsMatch(file.FileName, @"^" + r.Key + @"\d{8}"))
                    .ToList();
                if (structure != null && structure.Count != 0)
                {
                    var struc = structure[0].Value;
                    _logger.LogInformation("Загрузка файла " + file.FilePath);
                    var list = new List<LoadXmlFile> { file };
                    await LoadingServerAsync(dbClient, struc, list, ct).ConfigureAwait(false);
                }
            }
        }
    }

    /// <summary>
    /// Chooses the load path per table. The COPY path always removes duplicates afterwards. The
    /// upsert path removes them from the staging table only when the structure's IsDuplicate flag
    /// is set.
    /// </summary>
    private async Task LoadingServerAsync(DbClient dbClient,
        StructureFile structureFile,
        IEnumerable<LoadXmlFile> files,
        CancellationToken ct)
    {
        var useUpload = await UseUploadAsync(dbClient, structureFile, ct).ConfigureAwait(false);
        if (useUpload)
        {
            await UploadAsync(dbClient, structureFile, files, null, true, ct).ConfigureAwait(false);
        }
        else
        {
            await UpdateAsync(dbClient, structureFile, files, ct).ConfigureAwait(false);
        }
    }

    /// <summary>
    /// Проверка необходимости использования загрузки COPY. Если нет первичного ключа и есть записи, то необходимо
    /// использование обычной загрузки по SQL.
    /// </summary>
    private static async Task<bool> UseUploadAsync(DbClient dbClient, StructureFile structure, CancellationToken ct)
    {
        var emptyTable = await CheckEmptyTableAsync(dbClient, structure, ct).ConfigureAwait(false);
        var existsPrimaryKey = await CheckExistsPrimaryKeyAsync(dbClient, structure, ct).ConfigureAwait(false);
        return emptyTable || !existsPrimaryKey;
    }

    private static async Task<bool> CheckExistsPrimaryKeyAsync(DbClient dbClient, StructureFile structure,
        CancellationToken ct)
    {
        // The table name is bound as a query parameter, and paramName receives its placeholder.
        // The lookup filters only by constraint type and table name, so a same-named table in any
        // schema counts.
        dbClient.AddParameter("tableName", structure.TableName, out var paramName);
        var scriptCheckPrimaryKey = $"""

                                     select exists (
                                         select constraint_name
                                         from information_schema.table_constraints
                                         where (constraint_type = 'PRIMARY KEY')
                                           and (table_name = {paramName}));
                                     """;
        var existsPrimaryKey = await dbClient.ExecuteScalarAsync<bool>(null, CommandType.Text,
                scriptCheckPrimaryKey, ct)
            .ConfigureAwait(false);
        return existsPrimaryKey;
    }

    private static async Task<bool> CheckEmptyTableAsync(DbClient dbClient, StructureFile structure,
        CancellationToken ct)
    {
        // "not exists" yields true when the table has no rows, so true here means empty.
        var scriptCheckEmpty = $"select not exists (select 1 from {structure.TableName});";
        var emptyTable =
            await dbClient.ExecuteScalarAsync<bool>(null, CommandType.Text, scriptCheckEmpty, ct).ConfigureAwait(false);
        return emptyTable;
    }

    private async Task ExecuteQueryAfterUpdateAsync(DbClient dbClient, IDataFormat format,
        CancellationToken ct)
    {
        var queries = format.GetQueryAfterUpdate();
        foreach (var query in queries)
        {
            _logger.LogInformation("Выполнение запроса\n" + query);
            await ExecuteNonQueryInfiniteSafeAsync(dbClient, query, ct).ConfigureAwait(false);
        }
    }

    private async Task ExecuteQueryAfterInsertAsync(DbClient dbClient, IDataFormat format,
        CancellationToken ct)
    {
        var queries = format.GetQueryAfterInsert();
        foreach (var query in queries)
        {
            _logger.LogInformation("Выполнение запроса\n" + query);
            await ExecuteNonQueryInfiniteSafeAsync(dbClient, query, ct).ConfigureAwait(false);
        }

        // The parameter tables are the ГАР format's (ФИАС has none).
        if (format.FormatType == FiasType.Gar)
            await ClearParamsTablesAsync(dbClient, ct).ConfigureAwait(false);
    }

    /// <summary>
    /// Deletes orphaned parameter rows whose objectid no longer has a matching row in the base
    /// table. Example: a houses_params row with objectid 5 is removed when houses has no row with
    /// objectid 5.
    /// </summary>
    private async Task ClearParamsTablesAsync(DbClient dbClient, CancellationToken ct)
    {
        var tableNames = new List<string>
        {
            "addr_obj",
            "apartaments",
            "carplaces",
            "houses",
            "rooms",
            "steads",
        };
        foreach (var tableName in tableNames)
        {
            _logger.LogInformation("Очистка таблицы " + tableName + "_params");
            var scriptClearParams = $"""

                                     delete from {tableName}_params as p
                                     where not exists (select 1 from {tableName} as t where t.objectid = p.objectid);
                                     """;
            await ExecuteNonQueryInfiniteSafeAsync(dbClient, scriptClearParams, ct).ConfigureAwait(false);
        }
    }

    /// <summary>
    /// TimeSpan.Zero becomes statement_timeout 0, which PostgreSQL treats as no limit.
    /// </summary>
    private async Task ExecuteNonQueryInfiniteSafeAsync(DbClient dbClient, string query, CancellationToken ct)
    {
        await ExecuteNonQueryTimeoutSafeAsync(dbClient, query, TimeSpan.Zero, ct).ConfigureAwait(false);
    }

    /// <summary>
    /// Logs the exception and the query text, then swallows the exception, so callers continue with
    /// their next step.
    /// </summary>
    private async Task ExecuteNonQueryTimeoutSafeAsync(DbClient dbClient, string query, TimeSpan timeout,
        CancellationToken ct)
    {
        try
        {
            await ExecuteWithTimeoutAsync(dbClient, timeout,
                async () => { await dbClient.ExecuteNonQueryAsync(null, CommandType.Text, query, ct).ConfigureAwait(false); },
                ct).ConfigureAwait(false);
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "Ошибка при выполнении скрипта\n" + query);
        }
    }

    /// <summary>
    /// The timeout is set on the session before the action. The finally block resets it even when
    /// the action throws, so later commands on the same DbClient go back to the session default.
    /// </summary>
    private static async Task ExecuteWithTimeoutAsync(DbClient dbClient, TimeSpan timeout,
        Func<Task> actionAsync, CancellationToken ct)
    {
        try
        {
            await SetStatementTimeout(dbClient, timeout, ct).ConfigureAwait(false);
            await actionAsync().ConfigureAwait(false);
        }
        finally
        {
            await ResetStatementTimeout(dbClient, ct).ConfigureAwait(false);
        }
    }

    private static async Task SetStatementTimeout(DbClient dbClient, TimeSpan timeout, CancellationToken ct)
    {
        var timeoutString = GetPgTimeoutString(timeout);
        var queryCommand = "set statement_timeout = "+ timeoutString + ";";
        await dbClient.ExecuteNonQueryAsync(null, CommandType.Text, queryCommand, ct).ConfigureAwait(false);
    }

    /// <summary>
    /// Converts TimeSpan to string compatible with PostgreSQL
    /// </summary>
    private static string GetPgTimeoutString(TimeSpan timeSpan)
    {
        // Zero, negative values (including InfiniteTimeSpan, which is -1 ms) and MaxValue all map
        // to the unquoted "0", meaning no limit.
        if (timeSpan <= TimeSpan.Zero ||
            timeSpan == TimeSpan.MaxValue ||
            timeSpan == Timeout.InfiniteTimeSpan)
        {
            return "0";
        }
        if ((timeSpan.Ticks % TimeSpan.TicksPerHour) == 0 )
        {
            return $"'{(long)timeSpan.TotalHours}h'";
        }
        if ((timeSpan.Ticks % TimeSpan.TicksPerMinute) == 0 )
        {
            return $"'{(long)timeSpan.TotalMinutes}min'";
        }
        if ((timeSpan.Ticks % TimeSpan.TicksPerSecond) == 0 )
        {
            return $"'{(long)timeSpan.TotalSeconds}s'";
        }
        var ms = (long)Math.Ceiling(timeSpan.TotalMilliseconds);
        return $"'{ms}ms'";
    }
    private static async Task ResetStatementTimeout(DbClient dbClient, CancellationToken ct)
    {
        // Returns statement_timeout to its default for this session.
        const string queryCommand = "reset statement_timeout;";
        await dbClient.ExecuteNonQueryAsync(null, CommandType.Text, queryCommand, ct).ConfigureAwait(false);
    }


    /// <summary>
    /// Bulk-loads the files with COPY, then optionally deletes duplicate keys. A null or blank
    /// tableName falls back to the structure's own table; UpdateAsync passes its temp table name
    /// instead.
    /// </summary>
    private async Task UploadAsync(DbClient dbClient,
        StructureFile structureFile,
        IEnumerable<LoadXmlFile> files,
        string? tableName,
        bool clearDuplicate,
        CancellationToken ct)
    {
        if (string.IsNullOrWhiteSpace(tableName))
        {
            tableName = structureFile.TableName;
        }

        _logger.LogInformation("");
        _logger.LogInformation("Загрузка таблицы \"" + tableName + "\"");
        var stopwatch = Stopwatch.StartNew();
        await ImportTableAsync(dbClient, structureFile, files, tableName, ct).ConfigureAwait(false);
        stopwatch.Stop();
        _logger.LogInformation($"Время загрузки таблицы \"{tableName}\": {stopwatch.Elapsed}");

        if (clearDuplicate)
        {
            _logger.LogInformation("Очистка таблицы \"" + tableName + "\" от дубликатов");
            stopwatch.Restart();
            await ClearDuplicateAsync(dbClient, structureFile, tableName, ct).ConfigureAwait(false);
            stopwatch.Stop();
            _logger.LogInformation($"Время очистки таблицы \"{tableName}\" от дубликатов: {stopwatch.Elapsed}");
        }
    }

    /// <summary> Загрузка только актуальных сведений </summary>
    public bool LoadOnlyActual { get; set; }

    /// <summary> Загрузка только сведений действующих на текущий момент </summary>
    public bool LoadOnlyActive { get; set; }

    /// <summary>
    /// Streams XML elements straight into a binary COPY. The cast requires dbClient to be an
    /// NpgsqlClient, or it throws InvalidCastException. Values are written in Attributes order,
    /// which is also the column order in GetCopyScript, so the two line up one to one.
    /// </summary>
    private async Task ImportTableAsync(
        DbClient dbClient,
        StructureFile structureFile,
        IEnumerable<LoadXmlFile> files,
        string? tableName,
        CancellationToken ct)
    {
        // The isactual and isactive filters apply only when the structure declares that column;
        // otherwise every row is kept regardless of the switches.
        var existsIsActual = structureFile.Attributes.Any(attr => "isactual".EqualsOIC(attr.NameAttribute));
        var existsIsActive = structureFile.Attributes.Any(attr => "isactive".EqualsOIC(attr.NameAttribute));

        var scriptCopy = GetCopyScript(structureFile, tableName);
        var writer = await ((NpgsqlClient)dbClient)
            .BeginBinaryImportAsync(scriptCopy, ct)
            .ConfigureAwait(false);

        try
        {
            long skipNoActualRows = 0;
            long skipNoActiveRows = 0;

            await foreach (var element in XmlElementsAsync(structureFile.Node, files, ct))
            {
                // A missing attribute gives StringToBool(null), which is false, so with the switch
                // on, an element lacking the attribute is skipped and counted like one marked "0".
                if (LoadOnlyActual && existsIsActual
                    && !StringToBool(element.AttributeOIC("isactual")?.Value))
                {
                    skipNoActualRows++;
                    continue;
                }

                if (LoadOnlyActive && existsIsActive
                    && !StringToBool(element.AttributeOIC("isactive")?.Value))
                {
                    skipNoActiveRows++;
                    continue;
                }

                await writer.StartRowAsync(ct).ConfigureAwait(false);
                foreach (var attribute in structureFile.Attributes)
                {
                    // An attribute absent from the element is written as a database NULL for that
                    // column.
                    var strValue = element.AttributeOIC(attribute.NameAttribute)?.Value;
                    if (strValue == null)
                    {
                        await writer.WriteNullAsync(ct).ConfigureAwait(false);
                        continue;
                    }

                    switch (attribute.NpgsqlType)
                    {
                        case NpgsqlDbType.Bigint:
                        {
                            // The numeric and date conversions use the current culture. Text that
                            // cannot be parsed throws FormatException, which ends the COPY through
                            // the finally block.
                            await writer.WriteAsync(Convert.ToInt64(strValue), NpgsqlDbType.Bigint, ct).ConfigureAwait(false);
                            break;
                        }
                        case NpgsqlDbType.Integer:
                        {
                            await writer.WriteAsync(Convert.ToInt32(strValue), NpgsqlDbType.Integer, ct).ConfigureAwait(false);
                            break;
                        }
                        case NpgsqlDbType.Date:
                        {
                            await writer.WriteAsync(Convert.ToDateTime(strValue), NpgsqlDbType.Date, ct).ConfigureAwait(false);
                            break;
                        }
                        case NpgsqlDbType.Boolean:
                        {
                            var value = StringToBool(strValue);
                            await writer.WriteAsync(value, NpgsqlDbType.Boolean, ct).ConfigureAwait(false);
                            break;
                        }
                        // Text-search vector columns always receive NULL here, whatever the XML
                        // holds.
                        case NpgsqlDbType.TsVector:
                        {
                            await writer.WriteNullAsync(ct).ConfigureAwait(false);
                            break;
                        }
                        case NpgsqlDbType.Uuid:
                        {
                            await writer.WriteAsync(Guid.Parse(strValue), NpgsqlDbType.Uuid, ct).ConfigureAwait(false);
                            break;
                        }
                        case NpgsqlDbType.Unknown:
                        {
                            // Unknown type: the raw text is written and Npgsql infers the wire
                            // type from the string.
                            await writer.WriteAsync(strValue, ct).ConfigureAwait(false);
                            break;
                        }
                    }
                }
            }

            // CompleteAsync commits the imported rows; without it, disposing the importer cancels
            // the COPY.
            await writer.CompleteAsync(ct).ConfigureAwait(false);
            await writer.CloseAsync(ct).ConfigureAwait(false);

            if (LoadOnlyActual && existsIsActual)
            {
                _logger.LogInformation($"Пропущено неактуальных строк: {skipNoActualRows:N0}");
            }
            if (LoadOnlyActive && existsIsActive)
            {
                _logger.LogInformation($"Пропущено недействующий строк: {skipNoActiveRows:N0}");
            }
        }
        finally
        {
            // If anything threw before CompleteAsync, this dispose aborts the COPY, so no rows
            // from this call remain in the table.
            if (writer is not null)
                await writer.DisposeAsync();
        }
    }

    /// <summary>
    /// Получение данных из файлов (сведения об улице, адресном объекте и тд)
    /// </summary>
    /// <remarks> Возвращает поток </remarks>
    private async IAsyncEnumerable<XElement> XmlElementsAsync(string? nodeName,
        IEnumerable<LoadXmlFile> files,
        [EnumeratorCancellation] CancellationToken ct)
    {
        foreach (var file in files)
        {
            await foreach (var el in XmlElementsAsync(nodeName, file, ct))
            {
                yield return el;
            }
        }
    }

    /// <summary>
    /// Yields the matching child elements of the document root, one element in memory at a time.
    /// The stream and reader are disposed when the file is finished or enumeration stops early.
    /// </summary>
    private async IAsyncEnumerable<XElement> XmlElementsAsync(string nodeName,
        LoadXmlFile file,
        [EnumeratorCancellation] CancellationToken ct)
    {
        _logger.LogInformation("Загрузка файла " + file.FilePath);
        await using var stream = file.GetFileStream();
        var xmlSettings = new XmlReaderSettings { Async = true };
        using var xmlReader = XmlReader.Create(stream, xmlSettings);
        // MoveToContent lands on the root element, and Read steps to its first child. For an empty
        // root such as <ROOT/>, this reaches EOF and the loop never runs.
        await xmlReader.MoveToContentAsync().ConfigureAwait(false);
        await xmlReader.ReadAsync().ConfigureAwait(false);

        while (!xmlReader.EOF && xmlReader.NodeType != XmlNodeType.EndElement)
        {
            if (xmlReader.NodeType != XmlNodeType.Element || !xmlReader.Name.EqualsOIC(nodeName))
            {
                // Non-element nodes such as whitespace, and elements with other names, are skipped
                // together with their whole subtree.
                await xmlReader.SkipAsync().ConfigureAwait(false);
                continue;
            }
            // ReadFromAsync consumes the element and leaves the reader on the next sibling, so no
            // extra Read is needed before the loop tests again.
            var read = await XNode.ReadFromAsync(xmlReader, ct).ConfigureAwait(false);
            if (read is XElement element)
            {
                yield return element;
            }
        }
    }

    /// <summary>
    /// Builds a COPY command listing the columns in Attributes order, e.g. "copy houses
    /// (\n\tid,\n\tobjectid\n) from stdin(format binary)".
    /// </summary>
    private static string GetCopyScript(StructureFile structureFile, string tableName)
    {
        var sb = new StringBuilder();
        var columns = string.Join(",\n\t", structureFile.Attributes.Select(s => s.NameColumn));
        sb.AppendLine($"copy {tableName} (")
            .AppendLine($"\t{columns}")
            .AppendLine($") from stdin(format binary)");
        var script = sb.ToString();
        return script;
    }

    /// <summary>
    /// Очистка дубликатов в таблице
    /// </summary>
    /// <remarks>
    /// Причина дублирования таблиц в том, что в одну и туже таблицу может загружаться данные из нескольких видов файлов.
    /// (например: adm_hierarchy.xml и mun_hierarchy.xml)
    /// </remarks>
    private static async Task ClearDuplicateAsync(DbClient dbClient, StructureFile structureFile, string tableName,
        CancellationToken ct)
    {
        var script = $"""

                      begin;
                          set local lock_timeout = '10s';

                          lock table {tableName} in share row exclusive mode;

                          delete from {tableName} as t1
                          using {tableName} as t2
                          where (t1.{structureFile.PrimaryKey} = t2.{structureFile.PrimaryKey})
                            and (t1.ctid < t2.ctid);
                      commit;
                      """;
        await dbClient.ExecuteNonQueryAsync(null, CommandType.Text, script, ct).ConfigureAwait(false);
    }

    /// <summary> Обновление сведений в таблице ( сопоставление по первичному ключу) </summary>
    private async Task UpdateAsync(DbClient dbClient,
        StructureFile structureFile,
        IEnumerable<LoadXmlFile> files,
        CancellationToken ct)
    {
        var tempTableName = "temp_" + structureFile.TableName;
        var scriptCreateTable = GetCreateTempTableScript(structureFile, tempTableName);
        await dbClient.ExecuteNonQueryTextAsync(scriptCreateTable, ct).ConfigureAwait(false);
        await UploadAsync(dbClient, structureFile, files, tempTableName, structureFile.IsDuplicate, ct)
            .ConfigureAwait(false);

        var count = await dbClient.ExecuteScalarAsync<long>(null, CommandType.Text,
                                "select count(*) from " + tempTableName, ct)
            .ConfigureAwait(false);
        _logger.LogInformation($"Количество строк в таблице \"{tempTableName}\": {count:N0}");
        _logger.LogInformation("Обновление данных в таблице \"" + structureFile.TableName + "\"");
        var stopwatch = Stopwatch.StartNew();
        var updateScript = GetUpdateScript(structureFile, tempTableName);
        // The upsert runs with statement_timeout 0, so it is never cut off by the session timeout.
        // The timeout is reset afterwards.
        await ExecuteWithTimeoutAsync(dbClient, TimeSpan.Zero,
                async () =>
                {
                    await dbClient.ExecuteNonQueryTextAsync(updateScript, ct).ConfigureAwait(false);
                }, ct).ConfigureAwait(false);
        stopwatch.Stop();
        _logger.LogInformation(
            $"Время обновления данных в таблице \"{structureFile.TableName}\": {stopwatch.Elapsed}");
    }

    /// <summary>
    /// Builds an upsert from the temp table. It inserts every column, and on a key conflict it
    /// overwrites all non-key columns from excluded. PrimaryKey must be set, because it is used
    /// without a null check.
    /// </summary>
    private static string GetUpdateScript(StructureFile structureFile, string tempTableName)
    {
        var sb = new StringBuilder();
        var columns = string.Join(",\n\t", structureFile.Attributes.Select(s => s.NameColumn));
        var colUpdate = structureFile.Attributes
            .Where(a => !string.Equals(structureFile.PrimaryKey, a.NameColumn, StringComparison.OrdinalIgnoreCase))
            .ToList();
        var colUpdateInsert = string.Join(",\n\t", colUpdate.Select(a => a.NameColumn + " = excluded." + a.NameColumn));

        var whereIgnoredColumns = new List<string>
        {
            structureFile.PrimaryKey!, "searchtext",
        };
        // The key and searchtext are left out of the change check, so a row that differs only in
        // searchtext is not rewritten.
        var whereNotDistinct = structureFile.Attributes
            .Where(a => !whereIgnoredColumns.Contains(a.NameColumn, StringComparer.OrdinalIgnoreCase))
            .ToList();
        var whereMain = string.Join(", ", whereNotDistinct.Select(a => "main." + a.NameColumn));
        var whereExcluded = string.Join(", ", whereNotDistinct.Select(a => "excluded." + a.NameColumn));
        sb.AppendLine($"insert into public.{structureFile.TableName} as main (")
            .AppendLine($"\t{columns}")
            .AppendLine($")")
            .AppendLine($"select")
            .AppendLine($"\t{columns}")
            .AppendLine($"from {tempTableName}")
            .AppendLine($"on conflict ({structureFile.PrimaryKey}) do update set")
            .AppendLine($"\t{colUpdateInsert}")
            .AppendLine($"where (({whereMain}) is distinct from ({whereExcluded}));");
        var script = sb.ToString();
        return script;
    }

    /// <summary>
    /// The temp table has the same columns and types but no key or indexes. Dropping it first gives
    /// a repeat load in the same session an empty table.
    /// </summary>
    private static string GetCreateTempTableScript(StructureFile structureFile, string tableName)
    {
        var sb = new StringBuilder();
        var columns = string.Join(",\n\t", structureFile.Attributes.Select(s => s.NameColumn + " " + s.DBType));
        sb
            .AppendLine($"drop table if exists {tableName}; ")
            .AppendLine($"create temp table {tableName} (")
            .AppendLine($"\t{columns}")
            .AppendLine($");");
        var script = sb.ToString();
        return script;
    }

    /// <summary> Добавить первичный ключ и индексы </summary>
    private async Task CreateConstraintsAndIndexesAsync(DbClient dbClient, IEnumerable<StructureFile> structures,
        CancellationToken ct)
    {
        string? script = null;
        try
        {
            foreach (var struc in structures)
            {
                script = GetCreateConstraintsAndIndexesScript(struc);
                await dbClient.ExecuteNonQueryTextAsync(script, ct).ConfigureAwait(false);
            }
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "Ошибка при добавлении первичных ключей и индексов");
            _logger.LogInformation(script);
            var exErrorDetails = ExceptionExtension.GetExtendedExceptionDetails(ex);
            await dbClient.AddLogDbAsync("Ошибка при добавлении первичных ключей и индексов", null, exErrorDetails, ct)
                .ConfigureAwait(false);
        }
    }

    /// <summary>
    /// Emits the key script first, then each index on its own line. When Indexes is null, only the
    /// key is created.
    /// </summary>
    private static string GetCreateConstraintsAndIndexesScript(StructureFile structure)
    {
        var sb = new StringBuilder();
        sb.AppendLine(GetCreatePrimaryKeyScript(structure)).AppendLine();
        if (structure.Indexes != null)
        {
            foreach (var index in structure.Indexes)
            {
                sb.AppendLine(GetCreateIndexScript(structure.TableName, index));
            }
        }

        var script = sb.ToString();
        return script;
    }

    private async Task ClearTablesAsync(DbClient dbClient, IEnumerable<StructureFile> structures, CancellationToken ct)
    {
        _logger.LogInformation("Очистка данных в таблицах, удаление первичных ключей, индексов");
        foreach (var structure in structures)
        {
            _logger.LogInformation("Очистка таблицы \"" + structure.TableName + "\"");
            var script = GetClearTableScript(structure);
            await dbClient.ExecuteNonQueryTextAsync(script, ct).ConfigureAwait(false);
        }
    }

    /// <summary>
    /// Drops the indexes, then the key, then truncates. As a result, a full reload starts with an
    /// empty table that has no constraints.
    /// </summary>
    private static string GetClearTableScript(StructureFile structure)
    {
        var sb = new StringBuilder();
        if (structure.Indexes != null)
        {
            foreach (var index in structure.Indexes)
            {
                sb.AppendLine(GetDropIndexScript(index));
            }
        }

        sb.AppendLine().AppendLine(GetDropPrimaryKeyScript(structure));
        sb.AppendLine().AppendLine($"truncate table public.{structure.TableName};");
        return sb.ToString();
    }

    private static async Task CreateTablesAsync(DbClient dbClient, IEnumerable<StructureFile> structures,
        CancellationToken ct)
    {
        foreach (var structureFile in structures)
        {
            var script = GetCreateTableScript(structureFile);
            await dbClient.ExecuteNonQueryTextAsync(script, ct).ConfigureAwait(false);
        }
    }

    private static string GetCreateTableScript(StructureFile structureFile)
    {
        var columns = string.Join(",\n\t", structureFile.Attributes.Select(s => s.NameColumn + " " + s.DBType));
        // "if not exists" leaves an existing table untouched, even when its columns differ from
        // the structure.
        var script = $"create table if not exists public.{structureFile.TableName} (\n\t{columns});";
        return script;
    }

    /// <summary>
    /// A "rum" type gives "using rum(cols rum_tsvector_ops)", where the operator class attaches
    /// only to the last listed column. Any other type gives a plain column list, which uses
    /// PostgreSQL's default btree method.
    /// </summary>
    private static string GetCreateIndexScript(string tableName, StructureIndex index)
    {
        var columns = string.Join(", ", index.Columns);
        var indexType = "rum".EqualsOIC(index.Type)
            ? $"using rum({columns} rum_tsvector_ops)"
            : $"({columns})";
        return $"create index if not exists {index.NameIndex} on public.{tableName} {indexType};";
    }

    private static string GetDropIndexScript(StructureIndex index)
    {
        var script = $"drop index if exists {index.NameIndex};";
        return script;
    }

    /// <summary>
    /// Dropping pk_{table} first lets a rerun add the key again without a name clash. Example for
    /// table houses and key id: "...drop constraint if exists pk_houses;" then "...add constraint
    /// pk_houses primary key (id);". Adding fails if duplicate or NULL keys remain.
    /// </summary>
    private static string GetCreatePrimaryKeyScript(StructureFile structure)
    {
        var sb = new StringBuilder();
        sb.AppendLine(GetDropPrimaryKeyScript(structure));
        sb.Append($"alter table public.{structure.TableName} " +
                  $"add constraint pk_{structure.TableName} primary key ({structure.PrimaryKey});");
        return sb.ToString();
    }

    private static string GetDropPrimaryKeyScript(StructureFile structure)
    {
        var script = $"alter table public.{structure.TableName} " +
                     $"drop constraint if exists pk_{structure.TableName};";
        return script;
    }

    /// <summary>
    /// "0" and "1" go through Int16, and anything else goes to Convert.ToBoolean, which accepts
    /// "true" or "false" in any case. Examples: "1" gives true, "False" gives false, null gives
    /// false, and "2" throws FormatException.
    /// </summary>
    internal static bool StringToBool(string? value)
    {
        var simpleDiscriminant = value == "0" || value == "1";
        var disc = !simpleDiscriminant
            ? Convert.ToBoolean(value)
            : Convert.ToBoolean(Convert.ToInt16(value));

        return disc;
    }

    /// <summary> Файл со сведениями для загрузки в базу данных  </summary>
    public class LoadXmlFile
    {
        /// <summary> Полный путь к файлу </summary>
        public string FilePath { get; set; }

        /// <summary> Имя файла </summary>
        public string FileName { get; set; }

        /// <summary> Открыть поток для чтения данных из файла </summary>
        public Func<Stream> GetFileStream { get; set; }

        /// <inheritdoc />
        public override string ToString()
        {
            // Makes logging or debugging a descriptor show its full path.
            return FilePath;
        }
    }
}
