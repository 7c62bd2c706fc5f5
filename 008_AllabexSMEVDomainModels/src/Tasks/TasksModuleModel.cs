/*
 * Forwards task-module requests to adapter proxies: each call turns a data source into command
 * arguments and passes the DataSet or HtmlResult reply back to the caller. Data group
 * synchronization reads groups from the finder's main data source and imports them into the SMEV
 * data source, which GetSmevDataSource finds by complex id 50. It runs only for a general
 * administrator. User synchronization reads users once from the main source. Then, for each
 * target, it uploads an import procedure, imports the users and drops the procedure, collecting
 * one HTML fragment per outcome. Other members load objects from an Excel sheet and resolve the
 * SMEV main data source from a stored setting.
 */
using System.Data;
using System.Linq.Expressions;

using Allabex.Core;
using Allabex.Core.Data;
using Allabex.DbClient.Interfaces;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects;
using Allabex.Core.Utils;
using Allabex.SMEV.DomainModels.Models;
using Allabex.SMEV.DomainModels.Smev3;
using Allabex.SMEV.DomainModels.Tools;
using Allabex.SMEV.DomainObjects.Adapters;
using Allabex.SMEV.DomainObjects.Data;
using Allabex.SMEV.DomainObjects.Extensions;
using Allabex.SMEV.DomainObjects.Tools;
using Allabex.SMEV.Utils;
using Allabex.SMEV.Utils.Extensions;
using Allabex.SMEV.Utils.Extensions.Data;

namespace Allabex.SMEV.DomainModels.Tasks;

public class TasksModuleModel : BaseModel
{
    /// <summary>
    /// Resolved against the model's own DataSource on each call to read the SMEV main data source
    /// setting.
    /// </summary>
    private readonly ModelProvider<SmevSettingsModel> m_smevSettingsModelProvider;
    /// <summary>
    /// Builds a GetEditOutcome binding for a data source and a dictionary name; here it is only
    /// called with "DICTIONARY_DATASOURCE".
    /// </summary>
    private readonly Func<DataSource, string, GetEditOutcome> m_getEditOutcomeFactory;
    private readonly IProxy<TasksModuleAdapter> m_tasksModuleProxy;
    /// <summary>
    /// Separate proxy, used only by GetXmlProtocol.
    /// </summary>
    private readonly IProxy<XmlProtocolAdapter> m_xmlProtocolAdapter;

    public TasksModuleModel(BaseModelDeps baseModelDeps,
        ModelProvider<SmevSettingsModel> smevSettingsModelProvider,
        Func<DataSource, string, GetEditOutcome> getEditOutcomeFactory,
        IProxy<TasksModuleAdapter> tasksModuleProxy,
        IProxy<XmlProtocolAdapter> xmlProtocolAdapter)
        : base(baseModelDeps)
    {
        m_smevSettingsModelProvider = smevSettingsModelProvider;
        m_getEditOutcomeFactory = getEditOutcomeFactory;
        m_tasksModuleProxy = tasksModuleProxy;
        m_xmlProtocolAdapter = xmlProtocolAdapter;
    }

    #region Получение SOAP запроса
    /// <summary>
    /// Получение SOAP запроса.
    /// </summary>
    /// <param name="dataSource">Источник данных.</param>
    public async Task<HtmlResult> GetHtmlCodeAsync(DataSource dataSource, DataSet data, CancellationToken cancellationToken)
    {
        // Arguments come from the passed dataSource, not from the model's own DataSource, so the
        // HTML is built on the caller's connection.
        var arguments = dataSource.CreateCommandArguments();
        var result = await m_tasksModuleProxy.ExecuteAsync(a => a.GetHtmlCodeAsync(arguments, data, cancellationToken), cancellationToken).ConfigureAwait(false);
        return (HtmlResult)result;
    }
    #endregion

    /// <summary>
    /// Получение XML запроса.
    /// </summary>
    /// <param name="args">Аргументы.</param>
    public async Task<HtmlResult?> GetXmlProtocol(XmlProtArgs args, CancellationToken cancellationToken)
    {
        // Unlike GetHtmlCodeAsync, arguments come from the model's own DataSource property, and a
        // null reply is returned unchanged.
        var arguments = DataSource.CreateCommandArguments();
        var result = await m_xmlProtocolAdapter.ExecuteAsync(a => a.GetXmlProtocolAsync(arguments, args, cancellationToken), cancellationToken).ConfigureAwait(false);
        return result;
    }

    public async Task<HtmlResult> EgrnInfo_ShowObjInfoAsync(int link, CancellationToken cancellationToken)
    {
        var arguments = DataSource.CreateCommandArguments();
        // Also uses the model's DataSource; the object link goes to the adapter as given.
        return await m_tasksModuleProxy.ExecuteAsync(a => a.EgrnInfo_ShowObjInfoAsync(arguments, link, cancellationToken), cancellationToken).ConfigureAwait(false);
    }

    public async Task<DataSet?> GetCurrentDataGroupsAsync(DataSource dataSource, CancellationToken cancellationToken)
    {
        var arguments = dataSource.CreateCommandArguments();
        var data = await m_tasksModuleProxy.ExecuteAsync(a => a.GetCurrentDataGroupsAsync(arguments, cancellationToken), cancellationToken).ConfigureAwait(false);
        return (DataSet?)data;
    }

    /// <summary>
    /// Returns either the error string or the import's HtmlResult, hence the object return type, so
    /// callers must check which one they got. Both checks run before anything is read from the main
    /// source.
    /// </summary>
    public async Task<object> DataGroupsSynchronization(DataSourceFinder finder, List<string> moLinks, CancellationToken cancellationToken)
    {
        if (!DataGroupsSynchronization_GetSmevDataSource(finder, out var smevDataSource, out var error))
        {
            return error!;
        }

        var mainDataSource = finder.MainDataSource;
        // Groups for the given links are read from the main data source, and the whole DataSet,
        // possibly null, goes to the import on the SMEV source.
        var data = await GetDataGroupsAsync(mainDataSource, moLinks, cancellationToken).ConfigureAwait(false);
        var htmlResult = await ImportDataGroupsAsync(smevDataSource, data, cancellationToken).ConfigureAwait(false);

        return htmlResult;
    }

    /// <summary>
    /// Succeeds only when the SMEV source is found and the main source belongs to a general
    /// administrator. On the admin failure, smevDataSource is still set while error holds the
    /// message.
    /// </summary>
    private bool DataGroupsSynchronization_GetSmevDataSource(DataSourceFinder finder, out DataSource? smevDataSource, out string? error)
    {
        if (!GetSmevDataSource(finder, out smevDataSource, out error))
        {
            return false;
        }

        // The admin check is made on the main data source, not on the SMEV one.
        if (!finder.MainDataSource.IsGeneralAdmin())
        {
            error = "Синхронизировать группы данных может только администратор комплекса.";
            return false;
        }

        return true;
    }

    private async Task<DataSet?> GetDataGroupsAsync(DataSource dataSource, List<string> moLinks, CancellationToken cancellationToken)
    {
        var arguments = dataSource.CreateCommandArguments();
        var data = await m_tasksModuleProxy.ExecuteAsync(a => a.GetDataGroupsAsync(arguments, moLinks, cancellationToken), cancellationToken).ConfigureAwait(false);
        return (DataSet?)data;
    }

    private async Task<HtmlResult> ImportDataGroupsAsync(DataSource dataSource, DataSet? data, CancellationToken cancellationToken)
    {
        var arguments = dataSource.CreateCommandArguments();
        return await m_tasksModuleProxy.ExecuteAsync(a => a.ImportDataGroupsAsync(arguments, data, cancellationToken), cancellationToken).ConfigureAwait(false);
    }

    /// <summary>
    /// The caller fills Id and Name; FindDataSources then sets DataSource and Error. A non-empty
    /// Error makes user synchronization report that entry instead of importing into it.
    /// </summary>
    public class DataSourceInfo
    {
        public int Id { get; set; }

        public string Name { get; set; } = null!;

        public DataSource DataSource { get; set; } = null!;

        public string? Error { get; set; }

        public bool HasError
        {
            get => !string.IsNullOrEmpty(Error);
        }
    }

    /// <summary>
    /// The same user DataSet is imported into every target. A failure for one target becomes an
    /// HTML fragment and does not stop the loop. An empty dataSourceIds list gives empty HTML.
    /// </summary>
    public async Task<HtmlResult> UsersSynchronizationAsync(DataSourceFinder finder, List<DataSourceInfo> dataSourceIds, List<string> userIds, CancellationToken cancellationToken)
    {
        var mainDataSource = finder.MainDataSource;
        // Users are read before the targets are looked up, so an exception here leaves the method
        // without producing any fragment.
        var data = await GetUsersAsync(mainDataSource, userIds, cancellationToken);

        // Updates the caller's DataSourceInfo objects in place.
        FindDataSources(finder, dataSourceIds);

        var results = new List<HtmlResult>();

        foreach (var dataSource in dataSourceIds)
        {
            // Entries whose lookup failed get only an error fragment; no procedure is uploaded or
            // dropped for them.
            if (dataSource.HasError)
            {
                var caption = $"Ошибка при сихронизации пользователей с источником данных \"{dataSource.Name}\".";
                var result = HtmlReportTools.GetHtmlResult(caption, dataSource.Error!, default(FilterResult));
                results.Add(result);
            }
            else
            {
                try
                {
                    // The procedure text is read from the main source and created on the target
                    // before the import. If the main source returns no text, the import still runs
                    // without creating it.
                    await UploadImportUsersProcedure(mainDataSource, dataSource.DataSource).ConfigureAwait(false);

                    var result = await ImportUsersAsync(dataSource.DataSource, data, cancellationToken).ConfigureAwait(false);
                    results.Add(result);
                }
                catch (Exception exc)
                {
                    var caption = $"Ошибка при сихронизации пользователей с источником данных \"{dataSource.Name}\".";
                    ErrorHelper.LogError(caption, exc);
                    var result = HtmlReportTools.GetHtmlResult(caption, exc.Message, default(FilterResult));
                    results.Add(result);
                }
                finally
                {
                    // The drop runs even when the upload or the import failed. A failure of the
                    // drop adds a second fragment for the same target instead of escaping the
                    // finally block.
                    try
                    {
                        await DropImportUsersProcedure(dataSource.DataSource).ConfigureAwait(false);
                    }
                    catch (Exception exc)
                    {
                        var caption = $"Ошибка при сихронизации пользователей с источником данных \"{dataSource.Name}\".";
                        ErrorHelper.LogError(caption, exc);
                        results.Add(HtmlReportTools.GetHtmlResult(caption, exc.Message, default(FilterResult)));
                    }
                }
            }
        }

        // Fragments follow the order of dataSourceIds, with a drop fragment placed after that
        // target's result. Example: A succeeds and B failed its lookup, giving A's import HTML,
        // then "<br/>", then B's error.
        var html = results.Select(result => result.HtmlCode).Join("<br/>");

        return new HtmlResult(html, default(FilterResult));
    }

    /// <summary>
    /// Получить адаптеры источников данных, которые необходимы для синхронизации данных о пользователях.
    /// </summary>
    private static void FindDataSources(DataSourceFinder finder, List<DataSourceInfo> dataSourceIds)
    {
        foreach (var item in dataSourceIds)
        {
            var result = finder.GetDataSourceById(item.Id, item.Name);
            item.DataSource = result.DataSource;
            item.Error = result.ErrorMessage;
        }
    }

    private async Task<DataSet?> GetUsersAsync(DataSource dataSource, List<string> uids, CancellationToken cancellationToken)
    {
        var arguments = dataSource.CreateCommandArguments();
        var data = await m_tasksModuleProxy.ExecuteAsync(a => a.GetUsersAsync(arguments, uids, cancellationToken), cancellationToken).ConfigureAwait(false);
        return (DataSet?)data;
    }

    private async Task<HtmlResult> ImportUsersAsync(DataSource dataSource, DataSet? data, CancellationToken cancellationToken)
    {
        var arguments = dataSource.CreateCommandArguments();
        return await m_tasksModuleProxy.ExecuteAsync(a => a.ImportUsersAsync(arguments, data, cancellationToken), cancellationToken).ConfigureAwait(false);
    }

    /// <summary>
    /// Does nothing when the main source returns no procedure text, leaving the target unchanged.
    /// </summary>
    private async Task UploadImportUsersProcedure(DataSource mainDataSource, DataSource targetDataSource)
    {
        var importUsersProcedureText = await GetImportUsersProcedureText(mainDataSource).ConfigureAwait(false);

        if (importUsersProcedureText is null)
        {
            return;
        }

        await CreateImportUsersProcedure(targetDataSource, importUsersProcedureText).ConfigureAwait(false);
    }

    private async Task<SqlProcedureText?> GetImportUsersProcedureText(DataSource dataSource)
    {
        var arguments = dataSource.CreateCommandArguments();
        // The ExecuteAsync overload without a token is used and the adapter gets
        // CancellationToken.None, so the caller cannot cancel the create and drop steps.
        return await m_tasksModuleProxy.ExecuteAsync(a => a.GetImportUsersProcedureText(arguments, CancellationToken.None)).ConfigureAwait(false);
    }

    private async Task CreateImportUsersProcedure(DataSource dataSource, SqlProcedureText sqlProcedureText)
    {
        var arguments = dataSource.CreateCommandArguments();
        await m_tasksModuleProxy.ExecuteAsync(a => a.CreateImportUsersProcedure(arguments, sqlProcedureText, CancellationToken.None)).ConfigureAwait(false);
    }

    private async Task DropImportUsersProcedure(DataSource dataSource)
    {
        var arguments = dataSource.CreateCommandArguments();
        await m_tasksModuleProxy.ExecuteAsync(a => a.DropImportUsersProcedure(arguments, CancellationToken.None)).ConfigureAwait(false);
    }

    /// <summary>
    /// Reads the sheet, renames and prunes its columns, then sends the table to the adapter using
    /// the model's DataSource. The caller's token reaches only the proxy call; the adapter method
    /// itself gets CancellationToken.None.
    /// </summary>
    public async Task<HtmlResult> LoadEgrnObjFromExcel(string fileName, int linkEgrnReq, CancellationToken cancellationToken)
    {
        var excelData = GetEgrnObjExcelData(fileName);
        FixEgrnObjData(excelData);
        var arguments = DataSource.CreateCommandArguments();
        var result = await m_tasksModuleProxy.ExecuteAsync(a => a.LoadEgrnObjFromExcel(arguments, linkEgrnReq, new DataTableResult(excelData), CancellationToken.None), cancellationToken).ConfigureAwait(false);
        return result;
    }

    private static DataTable GetEgrnObjExcelData(string fileName)
    {
        // The adapter is disposed when the method returns, after GetData has produced the table.
        using var adapter = new ExcelAdapter();
        adapter.Open(fileName);

        var data = adapter.GetData(0, 1, int.MaxValue, 0, 2);
        return data;
    }

    /// <summary>
    /// Requires at least three columns: Columns[2] throws IndexOutOfRangeException on a narrower
    /// sheet.
    /// </summary>
    private static void FixEgrnObjData(DataTable data)
    {
        // The renaming must come before the Select below, whose filter uses the new column names.
        data.TableName = "egrn_add_objects";
        data.Columns[0].ColumnName = "num";
        data.Columns[1].ColumnName = "num_type_name";
        data.Columns[2].ColumnName = "obj_type_name";

        // Select collects the matching rows first and they are removed afterwards, since removing
        // rows while enumerating data.Rows would change the collection. Only rows where all three
        // cells are null are dropped.
        var emptyRows = data.Select("(num is null) and (num_type_name is null) and (obj_type_name is null)");
        foreach (var row in emptyRows)
        {
            data.Rows.Remove(row);
        }
    }

    /// <summary>
    /// A missing setting or a setting without a complex id gives a NotFount result rather than an
    /// exception. Otherwise the finder resolves the data source by that id and name.
    /// </summary>
    public async Task<GetDataSource> GetSmevMainDataSourceAsync(DataSourceFinder finder, CancellationToken cancellationToken)
    {
        var complex = await GetSmevMainDataSourceComplexAsync(cancellationToken).ConfigureAwait(false);

        if (complex is null || !complex.ComplexId.HasValue)
        {
            return new GetDataSource() { Error = GetDataSourceError.NotFount, ErrorMessage = "Нет значения настройки основного источника данных СМЭВ." };
        }

        return finder.GetDataSourceByComplexId(complex.ComplexId.Value, complex.ComplexName);
    }

    private class ComplexInfo
    {
        public int? ComplexId { get; set; }
        public string? ComplexName { get; set; }
    }

    /// <summary>
    /// Takes the first setting link for the current connection user, loads that dictionary record
    /// and reads complexid and complexname from row 0 of table 0. Returns null when the user has no
    /// link.
    /// </summary>
    private async Task<ComplexInfo?> GetSmevMainDataSourceComplexAsync(CancellationToken cancellationToken)
    {
        var model = m_smevSettingsModelProvider.ResolveModel(DataSource);
        var links = await model.GetReferAsync("NASTR_SMEV", "NASTR_SMEV_MAIN_DATASOURCE", DataSource.Connection.UserId, cancellationToken).ConfigureAwait(false);

        if (links.Count == 0)
        {
            return null;
        }

        // Only links[0] is used. Example: links [17] loads the dictionary record with parameters
        // "17".
        var data = await GetSmevMainDataSourceData(links[0].To<int>(), cancellationToken);

        var complexId = data.GetCellValue(0, 0, "complexid");
        var complexName = data.GetCellValue(0, 0, "complexname");

        // The id is converted to int?, and the name stays null when its cell is null.
        return new ComplexInfo { ComplexId = complexId.To<int?>(), ComplexName = complexName?.ToString() };
    }

    private async Task<DataSet?> GetSmevMainDataSourceData(int link, CancellationToken cancellationToken)
    {
        // A new binding is created for each call.
        var binding = m_getEditOutcomeFactory(DataSource, "DICTIONARY_DATASOURCE");
        var parameters = link.ToString();
        var data = await binding.GetDataAsync(parameters, cancellationToken).ConfigureAwait(false);
        return data;
    }

    /// <summary>
    /// Looks up the SMEV data source by the fixed complex id 50 and the name shown. Returns the
    /// finder's Success flag, with its DataSource and ErrorMessage assigned to the out parameters.
    /// </summary>
    public bool GetSmevDataSource(DataSourceFinder finder, out DataSource? smevDataSource, out string? error)
    {
        var idResult = finder.GetDataSourceByComplexId(50, "СМЭВ");
        smevDataSource = idResult.DataSource;
        error = idResult.ErrorMessage;

        return idResult.Success;
    }
}
