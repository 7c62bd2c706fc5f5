/*
 * Runs TasksModuleModel against the stored procedures of smev_tasks.sql, which the constructor
 * loads into a fresh SmevDb on top of the base schema. Each test checks the HTML a model call
 * returns: the XML protocol table, the EGRN object info for one response, EGRN objects read from
 * an Excel workbook into a request, and user synchronisation across data sources that cannot be
 * reached. The container is wired the same way as in TasksModuleModelTests. Dispose releases the
 * container, drops the database and deletes the per-instance Excel path.
 */
using System.Data;
using Autofac;
using ClosedXML.Excel;
using Allabex.Core.Data;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects.Abstract.Adapters;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.DomainObjects.DataHelpers;
using Allabex.DbClient;
using Allabex.DbClient.Interfaces;
using Allabex.SMEV.DomainModels.Models;
using Allabex.SMEV.DomainModels.Smev3;
using Allabex.SMEV.DomainModels.Tasks;
using Allabex.SMEV.DomainObjects.Adapters;
using Allabex.SMEV.DomainObjects.Data;
using Xunit;

namespace Allabex.SMEV.DomainObjects.Tests;

/// <summary>
/// The task module's model of 008 (TasksModuleModel) over the procedures of 009_Allabex/sql/smev_tasks.sql:
/// the XML protocol (009's XmlProtocolAdapter), the EGRN object info and the EGRN objects loaded from Excel.
/// </summary>
public sealed class TasksModuleProcedureTests : IDisposable
{
    private readonly SmevDb _db = new();
    private readonly IContainer _container;
    private readonly DataSource _dataSource;
    private readonly TasksModuleModel _model;
    /// <summary>
    /// A unique temp path for each instance. Only the Excel test writes it, and File.Delete in
    /// Dispose does nothing when the file was never created.
    /// </summary>
    private readonly string _excelFile = Path.Combine(Path.GetTempPath(), "egrn_objects_" + Guid.NewGuid().ToString("N") + ".xlsx");

    public TasksModuleProcedureTests()
    {
        // Adds the task procedures to the database whose base schema SmevDb has already applied.
        _db.Run(_db.Settings.DataBase, File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "smev_tasks.sql")));
        _dataSource = new DataSource(_db.Settings);
        var builder = new ContainerBuilder();
        builder.RegisterModule<SmevDomainObjectsModule>();
        builder.RegisterGeneric(typeof(AdapterProxy<>)).As(typeof(IProxy<>));
        builder.RegisterGeneric(typeof(ModelProvider<>));
        builder.RegisterType<BaseModelDeps>();
        builder.Register<IAdapterContext>(c => new AdapterContext(_dataSource, c.Resolve<DbAccessProvider>()));
        builder.RegisterType<SettingsAdapter>();
        builder.RegisterType<HtmlReportAdapter>();
        builder.RegisterType<ObjSettingsAdapter>();
        builder.RegisterType<BaseDataAdapter>();
        builder.RegisterType<XmlProtocolAdapter>();
        builder.RegisterType<GetEditOutcome>();
        builder.RegisterType<SmevSettingsModel>();
        builder.RegisterType<TasksModuleModel>();
        _container = builder.Build();
        _model = _container.Resolve<ModelProvider<TasksModuleModel>>().ResolveModel(_dataSource);
    }

    public void Dispose()
    {
        _container.Dispose();
        _db.Dispose();
        File.Delete(_excelFile);
    }

    [Fact]
    public async Task XmlProtocol_ShowsTheValuesOfTheRowsUnderTheColumnHeaders()
    {
        var data = new XmlProtData();
        // The note key has no entry in Columns, so its value must not appear. The state value
        // carries an ampersand to show that values are HTML-encoded.
        var row = new XmlProtRow { ["num"] = "7", ["state"] = "принят & учтён", ["note"] = "не показан" };
        data.Rows.Add(row);
        var args = new XmlProtArgs
        {
            Header = "Загрузка файла",
            HeaderData = "objects.xml",
            Result = 0,
            Columns = new Dictionary<string, string> { ["num"] = "Номер", ["state"] = "Состояние" },
            Data = data
        };

        var result = await _model.GetXmlProtocol(args, default);

        // The header, header data and result cells come first, followed by each column title next
        // to its row value, in the order asserted here.
        Assert.Contains("<td>Загрузка файла</td><td>objects.xml</td><td>0</td><td>1</td><td>Номер</td><td>7</td>", result!.HtmlCode);
        Assert.Contains("<td>Состояние</td><td>принят &amp; учтён</td>", result.HtmlCode);
        Assert.DoesNotContain("не показан", result.HtmlCode);
    }

    [Fact]
    public async Task EgrnInfo_ShowsTheObjectsOfTheResponseWithTheirValuesAndRights()
    {
        // Inserts two objects on different responses, link_in_resp 5 and 6. Only the first gets a
        // parameter, a right and a right holder, chained through row_id_up and row_id_right. The
        // output for response 5 can then be checked for every part and for the absence of the
        // other object.
        _db.Run(_db.Settings.DataBase, """
            insert into dbo.egrn_object (row_id, link_in_resp, extract_type, cad_num)
            values ('00000000-0000-0000-0000-000000000001', 5, 1, '50:01:0000001:10'),
                   ('00000000-0000-0000-0000-000000000002', 6, 1, '50:01:0000001:99');
            insert into dbo.egrn_object_app (row_id, row_id_up, param_code, val_decimal)
            values ('00000000-0000-0000-0000-000000000011', '00000000-0000-0000-0000-000000000001', 'area', 120.5);
            insert into dbo.egrn_object_right (row_id, row_id_up, reg_num, right_type_name)
            values ('00000000-0000-0000-0000-000000000021', '00000000-0000-0000-0000-000000000001', '50-50/001-1', 'Собственность');
            insert into dbo.egrn_object_right_holder (row_id, row_id_right, type, name)
            values ('00000000-0000-0000-0000-000000000031', '00000000-0000-0000-0000-000000000021', 1, 'Иванов И. И.');
            """);

        var result = await _model.EgrnInfo_ShowObjInfoAsync(5, default);

        // For one response, the returned data is expected to be a DataSet of five tables.
        Assert.Equal(5, ((DataSet)result.Data).Tables.Count);
        Assert.Contains("<td>50:01:0000001:10</td>", result.HtmlCode);
        Assert.Contains("<td>area</td>", result.HtmlCode);
        Assert.Contains("<td>Собственность</td>", result.HtmlCode);
        Assert.Contains("<td>Иванов И. И.</td>", result.HtmlCode);
        Assert.DoesNotContain("50:01:0000001:99", result.HtmlCode);
    }

    [Fact]
    public async Task EgrnObjectsFromExcel_AreAddedToTheRequest()
    {
        // The workbook has a header row, one object on row 2, an empty row 3 and a second object
        // on row 4. Both objects must still reach the result past the blank row.
        using (var workbook = new XLWorkbook())
        {
            var sheet = workbook.AddWorksheet("Объекты");
            sheet.Cell(1, 1).Value = "Номер";
            sheet.Cell(1, 2).Value = "Вид номера";
            sheet.Cell(1, 3).Value = "Вид объекта";
            sheet.Cell(2, 1).Value = "50:01:0000001:10";
            sheet.Cell(2, 2).Value = "Кадастровый номер";
            sheet.Cell(2, 3).Value = "Земельный участок";
            sheet.Cell(4, 1).Value = "50:01:0000001:11";
            sheet.Cell(4, 2).Value = "Кадастровый номер";
            sheet.Cell(4, 3).Value = "Здание";
            workbook.SaveAs(_excelFile);
        }

        // 3 is the request link the objects are added to. The count below looks for rows with
        // link_egrn_req 3.
        var result = await _model.LoadEgrnObjFromExcel(_excelFile, 3, default);

        Assert.Contains("<td>50:01:0000001:10</td><td>Кадастровый номер</td><td>Земельный участок</td>", result.HtmlCode);
        Assert.Contains("<td>50:01:0000001:11</td><td>Кадастровый номер</td><td>Здание</td>", result.HtmlCode);
        // Npgsql returns count(*) as a long, hence 2L.
        Assert.Equal(2L, _db.Run(_db.Settings.DataBase, "select count(*) from dbo.egrn_statement_req_obj where link_egrn_req = 3"));
    }

    // UsersSynchronizationAsync: a target that cannot be reached is reported, and the next target is still gone through.
    [Fact]
    public async Task UsersSynchronization_ReportsEveryUnreachableSource()
    {
        // Creates a smev_users_get that returns no rows in the test database, which is the main
        // data source of the finder below.
        _db.Run(_db.Settings.DataBase, "create function dbo.smev_users_get(v_rid uuid) returns table (uid text) language sql as $$ select null::text where false $$;");
        var sources = new List<TasksModuleModel.DataSourceInfo> { new() { Id = 11, Name = "первый" }, new() { Id = 12, Name = "второй" } };
        // Each target becomes a Ready alternative with its id, pointed at port 1 on the loopback,
        // where a connection is not expected to succeed.
        var unreachable = sources.Select(s => new DataSource(new ConnectionSettings { DataSourceType = DataSourceTypes.PostgreSql, Server = "127.0.0.1:1", DataBase = "none" })
            { Id = s.Id, ComplexId = 1, State = DataSourceState.Ready });
        var finder = new Allabex.SMEV.DomainModels.Tools.DataSourceFinder(new Allabex.SMEV.DomainModels.Tools.DataSourcesInfo
            { MainDataSource = _dataSource, AlternativeDataSources = new(unreachable) });

        // Both names in the HTML show that the failure on the first target was reported and the
        // loop went on to the second.
        var result = await _model.UsersSynchronizationAsync(finder, sources, new List<string>(), default);

        Assert.Contains("первый", result.HtmlCode);
        Assert.Contains("второй", result.HtmlCode);
    }
}
