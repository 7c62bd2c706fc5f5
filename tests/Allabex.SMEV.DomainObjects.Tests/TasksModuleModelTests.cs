/*
 * Resolves TasksModuleModel from an Autofac container over a fresh SmevDb, wired the way the SMEV
 * models are. It then checks two features that need no stored procedures: rendering a DataSet as
 * an HTML table, and picking the SMEV data source from the main and alternative sources. The model
 * comes from ModelProvider, bound to the test data source. Dispose tears down the container before
 * dropping the database.
 */
using System.Collections.Concurrent;
using System.Data;
using Autofac;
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
using Allabex.SMEV.DomainModels.Tools;
using Allabex.SMEV.DomainObjects.Adapters;
using Allabex.SMEV.DomainObjects.Data;
using Xunit;

namespace Allabex.SMEV.DomainObjects.Tests;

/// <summary>
/// The task module's model of 008 (TasksModuleModel) resolved from a container as the SMEV models are, over
/// PostgreSQL: its HTML code report, and the search of the SMEV data source among the complexes (DataSourceFinder).
/// The EGRN object info, the EGRN objects from Excel and the XML protocol are in TasksModuleProcedureTests; the data-group and
/// user sync call procedures no SQL file ships (dbo.SMEV_DATA_GROUPS_*, dbo.SMEV_USERS_GET/IMPORT).
/// </summary>
public sealed class TasksModuleModelTests : IDisposable
{
    private readonly SmevDb _db = new();
    private readonly IContainer _container;
    private readonly DataSource _dataSource;
    private readonly TasksModuleModel _model;

    public TasksModuleModelTests()
    {
        _dataSource = new DataSource(_db.Settings);
        var builder = new ContainerBuilder();
        builder.RegisterModule<SmevDomainObjectsModule>();
        builder.RegisterGeneric(typeof(AdapterProxy<>)).As(typeof(IProxy<>));
        builder.RegisterGeneric(typeof(ModelProvider<>));
        builder.RegisterType<BaseModelDeps>();
        // The adapter context is registered as a factory over this instance's DataSource, so every
        // adapter the container builds talks to this test's database.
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
        // ResolveModel binds the model to _dataSource. Every test in the class calls this one
        // instance.
        _model = _container.Resolve<ModelProvider<TasksModuleModel>>().ResolveModel(_dataSource);
    }

    public void Dispose()
    {
        _container.Dispose();
        _db.Dispose();
    }

    [Fact]
    public async Task HtmlCode_ShowsTheTablesOfTheData()
    {
        var data = new DataSet();
        var table = data.Tables.Add("report");
        table.Columns.Add("Номер");
        table.Columns.Add("Итог");
        // The cell holds angle brackets so the assertions can show that cell text is HTML-encoded
        // while the column names appear as written.
        table.Rows.Add("1", "принято <ok>");

        var result = await _model.GetHtmlCodeAsync(_dataSource, data, default);

        Assert.Contains("<th>Номер</th><th>Итог</th>", result.HtmlCode);
        Assert.Contains("<td>1</td><td>принято &lt;ok&gt;</td>", result.HtmlCode);
    }

    [Fact]
    public void SmevDataSource_IsTheOneReadyComplexOfTheSmev()
    {
        // A local factory for alternatives on the same test settings that differ only in id,
        // complex and state.
        DataSource Alternative(int id, int? complexId, DataSourceState state) => new(_db.Settings) { Id = id, ComplexId = complexId, State = state };
        var info = new DataSourcesInfo
        {
            MainDataSource = new DataSource(_db.Settings) { Id = 1, ComplexId = 10 },
            AlternativeDataSources = new ConcurrentBag<DataSource>
            {
                Alternative(2, 50, DataSourceState.Ready), Alternative(3, 50, DataSourceState.None), Alternative(4, 20, DataSourceState.Ready)
            }
        };

        // The expected pick is id 2. Id 3 shares its complex 50 but is not Ready, and id 4 sits in
        // complex 20.
        Assert.True(_model.GetSmevDataSource(new DataSourceFinder(info), out var smev, out var error));
        Assert.Equal(2, smev!.Id);
        Assert.Null(error);

        // A second Ready source in complex 50 makes the choice ambiguous. The lookup must then
        // return false with a null source and the error text asserted below.
        info.AlternativeDataSources.Add(Alternative(5, 50, DataSourceState.Ready));
        Assert.False(_model.GetSmevDataSource(new DataSourceFinder(info), out smev, out error));
        Assert.Null(smev);
        Assert.Equal("Найдено несколько комплексов СМЭВ.", error);
    }
}
