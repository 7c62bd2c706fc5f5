/*
 * Tests build the old-generation host's container, with ModuleRegistrationsCore on top of the
 * session storage registrations, and drive the list engine through its controllers. The fixed
 * adapter below replaces the database's document list. Init loads that list, keeps it in the cache
 * and returns its cache key (idCache). Load, the tree controllers, the certificate actions and the
 * BPMS refresh then all reach the kept list only by that key. Host moves the process working
 * directory into the test's data folder and back, so it must be disposed before another test
 * starts.
 */
using System.Data;
using Allabex.Core.Data;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.DomainObjects.Adapters.BPMS;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Allabex.DbClient;
using Allabex.WebNext.Core.BPMN;
using Allabex.WebNext.Core.Controllers;
using Allabex.WebNext.Core.Dto.Request;
using Allabex.WebNext.Core.FileServiceds;
using Allabex.WebNext.Core.List;
using Allabex.WebNext.Core.Models.Providers.MailProviders;
using Allabex.WebNext.Core.ServicesLong;
using Allabex.WebNext.Core.WebStartup;
using Autofac;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging.Abstractions;
using Xunit;

using TreeRequestDto = Allabex.Core.WebNext.Dto.Request.TreeRequestDto;

namespace Allabex.WebNext.Core.Tests;

/// <summary>
/// Jobs: the container of the old-generation host (ModuleRegistrationsCore) and the list engine
/// (list controller, list provider, 050's cache on SQLite).
/// </summary>
public class ModuleRegistrationsTests
{
    /// <summary>
    /// The list of the database: five documents (link, num, name, checked); in cache mode only links.
    /// </summary>
    private class DocsAdapter : BPMSDocumentListAdapter
    {
        /// <summary>
        /// Builds the list from nothing but the identifier: one link column in CACHE mode,
        /// otherwise link, num, name and checked. Rows 1 to 5 are filtered by IntLinks; a null
        /// IntLinks makes the comparison null != false, which is true, so every row is kept. With
        /// IntLinks {2, 4} only two rows come back.
        /// </summary>
        public override Task<DocumentListOutcome> LoadOutcomeAsync(DocumentListIdentifier identifier, CancellationToken cancellationToken = default)
        {
            var table = new DataTable("docs");
            table.Columns.Add("link", typeof(int));
            // Cache mode asks only for the keys, so the other columns are left out.
            if (identifier.FilterData.Mode != Allabex.Core.DomainModels.Documents.DocumentListModes.CACHE)
            {
                table.Columns.Add("num", typeof(int));
                table.Columns.Add("name", typeof(string));
                table.Columns.Add("checked", typeof(int));
            }
            // The row shape follows the column count, so row 3 is {3} in cache mode and {3, 103,
            // "doc 3", 0} otherwise.
            for (var i = 1; i <= 5; i++)
                if (identifier.IntLinks?.Contains(i) != false)
                    table.Rows.Add(table.Columns.Count == 1 ? new object[] { i } : new object[] { i, 100 + i, "doc " + i, 0 });
            return Task.FromResult(new DocumentListOutcome { Data = new DataSet { Tables = { table } } });
        }
    }

    /// <summary>
    /// A list controller of the documents (the core list controllers in the build, ErrorLogList,
    /// read the error log cache instead).
    /// </summary>
    private class DocsListController(ListProvider<DocumentListAdapter, DocumentListIdentifier, DocumentListOutcome> listProvider, IUserSessionAccessor accessor)
        : ListBaseController<DocumentListAdapter, DocumentListIdentifier, DocumentListOutcome>(listProvider, NullLoggerFactory.Instance, accessor);

    /// <summary>
    /// Owns one test's container and session: it sets up the working directory and session, and
    /// Dispose tears them down in the reverse order.
    /// </summary>
    private sealed class Host : IDisposable
    {
        /// <summary>
        /// Captured as a field initializer, so it holds the working directory from before the
        /// constructor body moves it.
        /// </summary>
        private readonly string m_cwd = Directory.GetCurrentDirectory();
        public readonly TestEnvironment Environment = new();
        public readonly IContainer Container;
        public readonly TestUserSessionAccessor Accessor = new() { SourceDocument = "core" };

        public Host(Action<ContainerBuilder> register = null)
        {
            // Makes relative paths, such as temp/db below, land inside the test's own data folder.
            Directory.SetCurrentDirectory(Environment.DataPath);
            Directory.CreateDirectory(Path.Combine("temp", "db"));
            var connection = new ConnectionSettings { DataSourceType = DataSourceTypes.PostgreSql, Server = "appsrv", DataBase = "appdb", UserName = "tester" };
            // Default session; the certificate test swaps in one that points at its scratch
            // database.
            Accessor.UserSession = new UserSession { ClientId = "client", ConnectionSettings = connection, DataSource = new DataSource(connection) };
            // The test's own registrations come after the module's, and Autofac resolves the last
            // registration of a service. This lets DocsAdapter, and anything passed in register,
            // replace the module's defaults.
            Container = Environment.BuildContainer(builder =>
            {
                new ModuleRegistrationsCore(Environment.Configuration, builder).Init();
                builder.RegisterInstance<IUserSessionAccessor>(Accessor);
                builder.RegisterType<DocsAdapter>().As<DocumentListAdapter>();
                register?.Invoke(builder);
            });
        }

        /// <summary>
        /// Each call builds a new controller over the shared list provider, so a cache key from one
        /// controller still works on another.
        /// </summary>
        public DocsListController Controller() =>
            new(Container.Resolve<ListProvider<DocumentListAdapter, DocumentListIdentifier, DocumentListOutcome>>(), Accessor);

        /// <summary>
        /// The container goes first, then the working directory is restored, and only then is the
        /// data folder that was current deleted.
        /// </summary>
        public void Dispose()
        {
            Container.Dispose();
            Directory.SetCurrentDirectory(m_cwd);
            Environment.Dispose();
        }
    }

    [Fact]
    public async Task List_opened_through_the_controller_is_paged_from_the_cache()
    {
        using var host = new Host();
        var controller = host.Controller();
        var identifier = new DocumentListIdentifier
        {
            FilterData = new DocumentListFilterData { CloseCode = "link", Columns = new[] { "link", "num", "name" } }
        };

        // Init sorts by num descending, so the kept list is docs 5, 4, 3, 2, 1; totalCount counts
        // all five.
        var list = (await controller.Init(new ListInitRequestDto { identifier = identifier, sort = new[] { new DocumentListSorter { property = "num", direction = "DESC" } } }, default)).Value;
        // Paging works on the kept sorted list: start 2 and limit 2 take the third and fourth
        // rows, num 103 and 102, that is "doc 3" and "doc 2".
        var page = await controller.Load(new ListLoadRequestDto { cache = list.idCache, start = 2, limit = 2 }, default);

        Assert.Equal(5, list.totalCount);
        Assert.True(page.success);
        Assert.Equal(5, page.total);
        Assert.Equal(new object[] { "doc 3", "doc 2" }, page.rows.Select(r => r["name"]));
    }

    [Fact]
    public async Task Page_of_a_list_not_open_is_an_error()
    {
        using var host = new Host();

        // "gone" was never opened, so Load returns an unsuccessful page instead of throwing.
        var page = await host.Controller().Load(new ListLoadRequestDto { cache = "gone", start = 0, limit = 10 }, default);

        Assert.False(page.success);
        // The error text names the client id and the missing cache key in brackets.
        Assert.Contains("[client][gone]", page.errorInfo.AddInfo);
    }

    /// <summary>
    /// The list shown as a tree (TreeList, and UsersTreeList for users and groups): the top branch of
    /// the open list (rows whose parent key names no row); a branch of a list not open is an error result.
    /// </summary>
    [Fact]
    public async Task List_is_shown_as_a_tree()
    {
        using var host = new Host();
        // The tree adapter is supplied through a proxy that builds a new ListTreeAdapter.
        var controller = new TreeListController(host.Container.Resolve<ListProvider<DocumentListAdapter, DocumentListIdentifier, DocumentListOutcome>>(), NullLoggerFactory.Instance,
            host.Accessor, new AdapterProxy<ListTreeAdapter>(() => new ListTreeAdapter()));
        var identifier = new DocumentListIdentifier
        {
            RelKey = "link", RelUp = "num",
            FilterData = new DocumentListFilterData { CloseCode = "link", Columns = new[] { "link", "num", "name" } }
        };
        var list = (await controller.Init(new ListInitRequestDto { identifier = identifier }, default)).Value;

        // rkey is the row key and rup the parent key. The num values 101 to 105 match no link 1 to
        // 5, so every row is a top-branch node.
        TreeRequestDto Branch(string cache) => new() { cache = cache, rkey = "link", rup = "num", shownColumnName = "name", linkSelf = "0" };
        var tree = (await controller.GetData(Branch(list.idCache), default)).Value;

        // The text is sorted before comparing because the test does not rely on the order of the
        // nodes.
        Assert.Equal(new[] { "doc 1", "doc 2", "doc 3", "doc 4", "doc 5" }, tree.rows.Select(n => ((TreeNavigation.WebAccessNode)n).text).OrderBy(t => t));
        // A branch request for a cache key that is not open gives an error result with success
        // false, not an exception.
        Assert.False((await controller.GetData(Branch("gone"), default)).Value.success);

        // The same list as the users' tree (UsersTreeList: link, link_up, name of its rows).
        var users = new UsersTreeListController(host.Container.Resolve<ListProvider<DocumentListAdapter, DocumentListIdentifier, DocumentListOutcome>>(), NullLoggerFactory.Instance,
            host.Accessor, null, new AdapterProxy<UsersGroupsTreeAdapter>(() => new UsersGroupsTreeAdapter()));
        // This controller returns the tree as JSON text in a ContentResult, so the text is parsed
        // and each node's "text" is read.
        var usersTree = Newtonsoft.Json.Linq.JArray.Parse(((ContentResult)await users.GetData(new TreeDataRequestDto { cache = list.idCache, linkSelf = "0" }, default)).Content);
        Assert.Equal(new[] { "doc 1", "doc 2", "doc 3", "doc 4", "doc 5" }, usersTree.Select(n => (string)n["text"]).OrderBy(t => t));
    }

    /// <summary>
    /// Certificates administration over the user's database (dbo.certificate_operation approves the
    /// certificate of a link): ApproveCert checks the request's record in the open list by its link and
    /// approves the checked records (no authorization service set); ApproveGetCert approves the given records.
    /// </summary>
    [Fact]
    public async Task Certificates_are_approved_by_the_checked_records_and_by_the_given_records()
    {
        // Sets up the scratch schema. get_val reads an empty settings table. certificate_operation
        // sets a certificate's state and returns "user_name - mode", which the assertion expects
        // as "ivanov - Approve".
        await using var db = await ScratchPostgres.CreateAsync();
        await db.RunAsync("""
            create schema dbo;
            create table dbo.sys_obj_settings (obj_code text, prop_code text, user_id integer, value text);
            create function dbo.get_val(v_cobj text, v_cprop text, v_nuser integer default -1) returns text language sql as
                $$ select value from dbo.sys_obj_settings where obj_code = v_cobj and prop_code = v_cprop $$;
            create table dbo.user_certificates (link integer, user_name text, state text default 'new');
            insert into dbo.user_certificates (link, user_name) values (2, 'ivanov'), (3, 'petrov');
            create function dbo.certificate_operation(v_link text, v_mode text) returns text language sql as
                $$ update dbo.user_certificates set state = v_mode where link = v_link::integer returning user_name || ' - ' || v_mode $$;
            """);
        using var host = new Host();
        // Moves the session from the default connection to the scratch database, so the
        // controller's SQL runs there.
        var connection = new DbAccessProvider().ResolveDbAccess(DataSourceTypes.PostgreSql).BuildConnectionSettings(db.ConnectionString);
        host.Accessor.UserSession = new UserSession { ClientId = "client", ConnectionSettings = connection, DataSource = new DataSource(connection) };
        var controller = new AdministrationCertificateController(host.Container.Resolve<ListProvider<DocumentListAdapter, DocumentListIdentifier, DocumentListOutcome>>(),
            host.Container.Resolve<Allabex.Core.DomainModels.Abstract.ModelProvider<Allabex.Core.DomainModels.AdministrationCertificateModel>>(), NullLoggerFactory.Instance,
            host.Accessor, new Allabex.Webservice.Client.ServiceHelper(new Allabex.Services.Common.SslPolicy.ServerCertificateValidator()));
        // The list is opened with ColumnChecked set, so ApproveCert has a column in which to mark
        // the request's record.
        var list = (await host.Controller().Init(new ListInitRequestDto
        {
            identifier = new DocumentListIdentifier { FilterData = new DocumentListFilterData { CloseCode = "link", ColumnChecked = "checked", Columns = new[] { "link", "num", "name", "checked" } } }
        }, default)).Value;

        // Id 2 is looked up by link in the kept list and marked, and the marked record is
        // approved, which updates ivanov's certificate (link 2).
        var approved = (HtmlResult)((JsonResult)await controller.ApproveCert(new() { Id = 2, CacheList = list.idCache }, default)).Value;
        // Approves the record given directly by the pair "USER_CERT", "3", which is petrov (link
        // 3), with no list involved.
        var given = (await controller.ApproveGetCert(new Allabex.Core.WebNext.Dto.Request.ListLinksRequestDto { values = [["USER_CERT", "3"]] }, default)).Value;

        Assert.Equal(("<br>ivanov - Approve", "<br>petrov - Approve"), (approved.HtmlBody, given.HtmlBody));
    }

    /// <summary>
    /// A list through the business processes (BPMSList): a refresh with no record checked changes no
    /// record and gives the counts; without the list's key it is refused.
    /// </summary>
    [Fact]
    public async Task Bpms_list_is_refreshed()
    {
        // The BPMS list provider resolves BPMSDocumentListAdapter, so the test registers the fixed
        // adapter for that service as well.
        using var host = new Host(builder => builder.RegisterType<DocsAdapter>().As<BPMSDocumentListAdapter>());
        var provider = host.Container.Resolve<ListProvider<BPMSDocumentListAdapter, DocumentListIdentifier, DocumentListOutcome>>();
        var controller = new BPMSListController(provider, host.Accessor, NullLoggerFactory.Instance);
        DocumentListIdentifier Identifier() => new() { FilterData = new DocumentListFilterData { CloseCode = "link", Columns = new[] { "link", "num", "name" } } };
        var list = ((ActionResult<ListResult>)await controller.Init(new ListInitRequestDto { identifier = Identifier() }, default)).Value;

        // Refresh needs both the cache key and the identifier of the open list.
        var refreshed = (DocumentListRefreshDto)await controller.Refresh(new ListRefreshRequestDto { cache = list.idCache, identifier = Identifier() }, default);

        // No record is checked, so the first two record slots come back null while the total is
        // still 5.
        Assert.Equal(new object[] { null, null, 5 }, new object[] { refreshed.records[0], refreshed.records[1], refreshed.totalCount });
        // Without a cache key the refresh throws SoftException instead of returning a result.
        await Assert.ThrowsAsync<Allabex.Core.Exceptions.SoftException>(() => controller.Refresh(new ListRefreshRequestDto { identifier = Identifier() }, default));
    }

    [Fact]
    public void Core_services_resolve_from_the_module_registrations()
    {
        using var host = new Host();
        // Services are resolved in a child scope that is disposed before the host.
        using var scope = host.Container.BeginLifetimeScope();

        Assert.IsType<LongTaskRunner>(scope.Resolve<ILongTaskRunner>());
        Assert.IsType<MailProvider>(scope.Resolve<IMailProvider>());
        Assert.NotNull(scope.Resolve<IFileService>());
        Assert.NotNull(scope.Resolve<BPMNImportTaskModel>());
        // the adapters of the bind-ds controller and the main menu
        Assert.NotNull(scope.Resolve<Allabex.Core.DomainObjects.Adapters.MacroAdapters.BindDSAdapter>());
        Assert.NotNull(scope.Resolve<Allabex.DbClient.Interfaces.IProxy<MainMenuAdapter>>());
        Assert.NotNull(scope.Resolve<MainMenuAdapter>());
        // the condition check of the Any controller
        Assert.NotNull(scope.Resolve<Allabex.Core.DomainModels.Utils.LogicalAnalyzer>());
        Assert.NotNull(scope.Resolve<Allabex.Core.DomainModels.Abstract.ModelProvider<Allabex.Core.DomainModels.Documents.DocumentModel>>().ResolveModel());
    }

    /// <summary>
    /// Each row gives a file name, size and attachment count and the expected message, where null
    /// means accepted. The settings allow 2 files of up to 1000 bytes, .pdf only. So count 2 hits
    /// the file limit, 2000 bytes exceeds the size limit and .exe is not an allowed extension.
    /// </summary>
    [Theory]
    [InlineData("a.pdf", 10, 0, null)]
    [InlineData("a.pdf", 10, 2, "Превышено количество вложений (2)")]
    [InlineData("a.pdf", 2000, 0, "Файл a.pdf больше допустимого размера (1000 байт)")]
    [InlineData("a.exe", 10, 0, "Недопустимый тип файла a.exe")]
    public async Task Mail_attachment_is_checked_against_the_limits(string fileName, int size, int number, string expected)
    {
        var settings = new MailSettings { MaxFilesCount = 2, MaxFileSize = 1000, AllowedExtensions = new[] { ".pdf" } };

        // The check needs only the settings and the arguments, so the provider is built with null.
        Assert.Equal(expected, await new MailProvider(null).FileValidateAsync(settings, fileName, size, number));
    }
}
