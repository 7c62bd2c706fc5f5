/*
 * Runs web core controllers and models against a scratch PostgreSQL database. Each test first
 * loads schema scripts from the source tree, or defines small SQL functions under the names the
 * adapters call, and then inserts the rows it needs. The Session helper points the user session's
 * connection and main data source at that database. Each controller gets an AdapterProxy whose
 * factory builds its adapter on demand with a fresh AdapterContext, and reaches the data through
 * the session accessor. The results are checked as data sets, HTML bodies, JSON trees or status
 * results.
 */
using Allabex.Core.Data;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.DomainObjects.Adapters.Desktop;
using Allabex.Core.WebNext.Dto.Request;
using Allabex.DbClient;
using Allabex.WebNext.Core.Controllers;
using Allabex.WebNext.Core.Dto.Request;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging.Abstractions;
using Xunit;

namespace Allabex.WebNext.Core.Tests;

/// <summary>
/// Controllers of the web core over the user's database (a scratch PostgreSQL database): the
/// desktop widget and the registration log report of the service modules.
/// </summary>
public class WebControllersTests
{
    /// <summary>
    /// Builds PostgreSQL connection settings from the scratch database's connection string and sets
    /// the session's main data source from them. Adapters that query through the accessor then hit
    /// that database. The client id "c1" only has to be non-empty.
    /// </summary>
    private static TestUserSessionAccessor Session(ScratchPostgres db)
    {
        var session = new UserSession { ClientId = "c1", ConnectionSettings = new DbAccessProvider().ResolveDbAccess(DataSourceTypes.PostgreSql).BuildConnectionSettings(db.ConnectionString) };
        session.SetMainDataSource();
        return new TestUserSessionAccessor { UserSession = session };
    }

    /// <summary>
    /// Each adapter factory calls this, so every adapter that is built gets its own context and
    /// DbAccessProvider.
    /// </summary>
    private static AdapterContext Context() => new(null, new DbAccessProvider());

    [Fact]
    public async Task WidgetOfAccountsShowsTheCountOfSelectedAccounts()
    {
        await using var db = await ScratchPostgres.CreateAsync();
        // The widgets script is found by walking five folders up from the test binaries into the
        // web core project's sql folder. Widget 7 gets a variant, a data row and two accounts;
        // widget 8 gets no variant.
        await db.RunAsync(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "../../../../../045_AllabexWebNextCore/sql/widgets.sql")) + """
            insert into dbo.wi_widgets values (7, 'Accounts'), (8, 'No variant');
            insert into dbo.wi_variants values (7, 1);
            insert into dbo.wi_data values (7, 'dateBegin', '2026-01-01');
            insert into dbo.wi_accounts values (7, '40101'), (7, '40102');
            """);
        var controller = new WidgetController(new AdapterProxy<DesktopTreeAdapter>(() => new DesktopTreeAdapter(Context())), NullLoggerFactory.Instance, Session(db));

        // Link carries the widget id as text. For widget 7 the title gets the count of its rows in
        // wi_accounts appended: 2 here, from the two accounts inserted above.
        var result = (await controller.LoadOutcome(new WidgetSqueryRequestDto { widgetSquery = new WidgetSquery { Link = "7" } }, default)).Value;

        Assert.Equal("Accounts (Отобрано счетов: 2)", ((System.Data.DataSet)result.Data).Tables[0].Rows[0]["Title"]);
        // A widget without a variant row answers with a message in HtmlBody instead of data. A
        // request without widgetSquery gives BadRequestResult in place of a value.
        Assert.Equal("Вариант не найден", (await controller.LoadOutcome(new WidgetSqueryRequestDto { widgetSquery = new WidgetSquery { Link = "8" } }, default)).Value.HtmlBody);
        Assert.IsType<BadRequestResult>((await controller.LoadOutcome(new WidgetSqueryRequestDto(), default)).Result);
    }

    /// <summary>
    /// The report joins the protocols of the modules shown by their object's xslt template; a
    /// module with no protocol (or a link that is no number) fails the whole report.
    /// </summary>
    [Theory]
    [InlineData("1", "<p>start</p>")]
    [InlineData("1,2", null)]
    [InlineData("x", null)]
    public async Task RegistrationLogReportOfServiceModules(string links, string html)
    {
        await using var db = await ScratchPostgres.CreateAsync();
        // The log script gets one protocol row for module 1 of object code "sm", and an xslt for
        // "sm" that turns the /log element into a paragraph holding its event.
        await db.RunAsync(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "../../../../../087_AllabexCore/sql/nrd_log.sql")) + """
            insert into dbo.nrd_log values ('sm', 1, '<log><event>start</event></log>');
            insert into dbo.nrd_xslt values ('sm', '<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform"><xsl:output method="html"/><xsl:template match="/log"><p><xsl:value-of select="event"/></p></xsl:template></xsl:stylesheet>');
            """);
        var controller = new NrdLogController(new AdapterProxy<NrdLogAdapter>(() => new NrdLogAdapter(Context())), NullLoggerFactory.Instance, Session(db));

        // Links is a comma-separated list of module numbers. "1" transforms to "<p>start</p>".
        // "1,2" fails as a whole because module 2 has no protocol row. "x" fails because it is not
        // a number.
        var result = (await controller.ServiceModule(new NrdServiceModuleRequestDto { Links = links, ObjCode = "sm" }, default)).Value;
        // The action's value is an anonymous object, so its error and result properties are read
        // by reflection.
        object Field(string name) => result.GetType().GetProperty(name).GetValue(result);

        Assert.Equal(html == null, Field("error"));
        if (html != null)
            Assert.Equal(html, ((HtmlResult)Field("result")).HtmlBody.Trim());
    }

    /// <summary>
    /// The users' tree: each user under its group; a user other than the signed-in one and a
    /// disabled user are left out.
    /// </summary>
    [Fact]
    public async Task UsersAreShownUnderTheirGroups()
    {
        await using var db = await ScratchPostgres.CreateAsync();
        // Users 2, 3 and 4 sit under group 1; user 4 is marked disabled.
        await db.RunAsync(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "../../../../../087_AllabexCore/sql/objects.sql")) + """
            insert into dbo.users (link, link_up, name, is_group, disabled) values
              (1, null, 'Admins', true, false), (2, 1, 'Ivanov', false, false), (3, 1, 'Petrov', false, false), (4, 1, 'Sidorov', false, true);
            """);
        var accessor = Session(db);
        // The signed-in user is user 2; the tree should keep only that user under its group.
        accessor.UserSession.Id = 2;
        var controller = new UsersGroupsController(null, new AdapterProxy<UsersGroupsAdapter>(() => new UsersGroupsAdapter(Context())), NullLoggerFactory.Instance, accessor,
            new AdapterProxy<UsersGroupsTreeAdapter>(() => new UsersGroupsTreeAdapter()));

        // The action returns a JsonResult whose value is an OkResponseDto holding the list of tree
        // nodes.
        var json = Assert.IsType<JsonResult>(await controller.GetUsersTree(new ObjectCodeModeRequestDto { mode = "UsersGroupCollapsed" }, default));

        var group = Assert.Single(((Allabex.WebNext.Core.Dto.Response.OkResponseDto<List<TreeNavigation.WebAccessNode>>)json.Value).data);
        // Exactly one group with exactly one child: user 3 is dropped as another user and user 4
        // as disabled.
        Assert.Equal(("Admins", "Ivanov"), (group.text, Assert.Single(group.children).text));
    }

    /// <summary>
    /// Document utilities: the payment and tax of a sum under a budget classification code, and the
    /// stamp of a record.
    /// </summary>
    [Fact]
    public async Task PayAndTaxAndStampOfDocument()
    {
        await using var db = await ScratchPostgres.CreateAsync();
        // The functions make pay 87% and tax 13% of the sum, and build the stamp as the object
        // code, " #" and the link.
        await db.RunAsync("""
            create schema dbo;
            create function dbo.get_pay_and_tax(v_cbk text, v_nsumma numeric) returns table(bk text, pay numeric, tax numeric) language sql as
              $$ select v_cbk, v_nsumma * 0.87, v_nsumma * 0.13 $$;
            create function dbo.get_stamp(v_clink text, v_cobjcode text) returns text language sql as $$ select v_cobjcode || ' #' || v_clink $$;
            """);
        var controller = new DocumentUtilController(new AdapterProxy<DocumentEditAdapter>(() => new DocumentEditAdapter(Context(), null)), NullLoggerFactory.Instance, Session(db));

        // The sum goes in as the text "1000", so pay is 1000 × 0.87 = 870 and tax is 1000 × 0.13 =
        // 130. Convert.ToDecimal accepts whatever numeric type the data set column holds.
        var pay = (await controller.GetPayAndTax(default, "18210102010011000110", "1000")).Value.Data.Tables[0].Rows[0];

        Assert.Equal((870m, 130m), (Convert.ToDecimal(pay["pay"]), Convert.ToDecimal(pay["tax"])));
        // Link "5" and code "payment" come back through get_stamp as "payment #5".
        Assert.Equal("payment #5", (await controller.GetStamp("5", "payment", default)).Value.Value);
    }

    /// <summary>
    /// Selecting records for a document (dbo.bind_ds): an empty list of links goes as none, and a
    /// grouping variant goes as its settings' XML from &lt;nastrs&gt; on.
    /// </summary>
    [Fact]
    public async Task BindDsRunsTheSelectionWithTheGroupingVariant()
    {
        await using var db = await ScratchPostgres.CreateAsync();
        // This bind_ds echoes its document code, links and variant XML as one row, so the test
        // sees exactly what the adapter passed in.
        await db.RunAsync("""
            create schema dbo;
            create function dbo.bind_ds(v__cDocCode text, v__cMode text, v__cLinks text default null, v__cValues text default null,
                v__cVariantXml text default null, v__cTableAliases text default null) returns table (doc text, links text, variant text)
                language sql as $$ select v__cDocCode, v__cLinks, v__cVariantXml $$;
            """);
        var controller = new BindDsController(new AdapterProxy<Allabex.Core.DomainObjects.Adapters.MacroAdapters.BindDSAdapter>(
            () => new Allabex.Core.DomainObjects.Adapters.MacroAdapters.BindDSAdapter(Context())), NullLoggerFactory.Instance, Session(db));
        // An empty Links list; the row below shows it reached the function as NULL rather than as
        // an empty string.
        var identifier = new Allabex.Core.DomainObjects.OutcomeIdentifiers.MacroIdentifiers.BindDSIdentifier { Mode = "M", Links = new List<string>() };
        identifier.FilterData.DocCode = "PAY";

        // ReportObjectValue is the JSON of a grouping variant with code R and one parameter p = 1.
        // Its parameters reach bind_ds as XML starting with a nastrs element.
        var outcome = (DocumentEditOutcome)await controller.Get(new BindDsController.BindDsRequestDto
        {
            identifier = identifier,
            ReportObjectValue = """{"Code":"R","Parameters":{"p":"1"}}"""
        });

        var row = outcome.Data.Tables[0].Rows[0];
        Assert.Equal(("PAY", DBNull.Value), (row["doc"], row["links"]));
        // StartsWith, because the variant XML can go on after the nastr element for p.
        Assert.StartsWith("<nastrs><nastr code=\"p\" value=\"1\" />", (string)row["variant"]);
    }

    /// <summary>
    /// The main menu "smart" as the client's tree (its pads with their commands); asked again with
    /// the time of the last change, it comes back unchanged without a tree.
    /// </summary>
    [Fact]
    public async Task MainMenuIsBuiltAndNotSentAgainWhenUnchanged()
    {
        await using var db = await ScratchPostgres.CreateAsync();
        // The main menu script is the only schema this test needs. Current is set only when no
        // earlier test has set it.
        await db.RunAsync(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "../../../../../087_AllabexCore/sql/main_menu.sql")));
        WebApplicationContext.Current ??= new WebApplicationContext();
        var proxy = new AdapterProxy<MainMenuAdapter>(() => new MainMenuAdapter(Context()));
        var session = Session(db).UserSession;

        // The first call passes no time and gets the whole tree with its ModificationTime. The
        // second call passes that time back; with nothing changed it gets IsNotModified and no
        // tree.
        var menu = await Allabex.WebNext.Core.Models.MainMenuModel.GetMainMenu(null, session, proxy, default);
        var again = await Allabex.WebNext.Core.Models.MainMenuModel.GetMainMenu(menu.ModificationTime, session, proxy, default);

        // Three top pads are expected in this order; the second one holds four commands.
        Assert.Equal(new[] { "Файл", "Окна", "Справка" }, menu.Tree.Select(n => n.text));
        Assert.Equal(4, menu.Tree[1].children.Count);
        Assert.True(again.IsNotModified);
        Assert.Null(again.Tree);
    }

    /// <summary>
    /// The navigator's emblem: the image of the emblem setting with the name of the user's organisation (045/sql/user_corr.sql);
    /// nothing for a user with no organisation.
    /// </summary>
    [Fact]
    public async Task NavigatorEmblemGivesTheImageWithTheUsersOrganisation()
    {
        await using var db = await ScratchPostgres.CreateAsync();
        var sql = Path.Combine(AppContext.BaseDirectory, "../../../../../045_AllabexWebNextCore/sql/");
        // The three scripts are joined with ";" into one batch. The sys_users row is for
        // session_user, so the test's own database login is the signed-in user. set_val stores the
        // emblem setting as an image element.
        await db.RunAsync(File.ReadAllText(sql + "login.sql") + ";" + File.ReadAllText(sql + "user_settings.sql") + ";" + File.ReadAllText(sql + "user_corr.sql")
            + "; insert into dbo.sys_users (login) values (session_user); select dbo.set_val('NASTR_EDS_GROUP', 'FIELD_EDS_EMBLEM', '<image data=\"AQI=\" filename=\"emblem.png\"/>')");
        var session = Session(db).UserSession;
        var loader = new NavigatorEmblemLoader(session, new AdapterProxy<SettingsAdapter>(() => new SettingsAdapter(Context())),
            new Allabex.Core.DomainModels.Abstract.ModelProvider<Allabex.Core.DomainModels.RegistrationModel>(
                () => new Allabex.Core.DomainModels.RegistrationModel(new Allabex.Core.DomainModels.Abstract.BaseModelDeps(), new DbAccessProvider())));

        // Asked before the login has an organisation row in sys_user_corr, the loader gives null.
        var none = await loader.GetEmblemInfoAsync(default);
        // Links the current login to organisation 5 and its name, which the second call reads back
        // as OrgName.
        await db.RunAsync("insert into dbo.sys_user_corr values (session_user, 5, 'Банк Север')");
        var info = await loader.GetEmblemInfoAsync(default);

        Assert.Null(none);
        Assert.Equal("Банк Север", info.OrgName);
        // The image element comes back as JSON with its data and file name, and a file type taken
        // from the name's extension ("png" from "emblem.png").
        Assert.Equal("{\"Data\":\"AQI=\",\"FileName\":\"emblem.png\",\"FileType\":\"png\"}", info.EmblemSettingsPropertyValue);
    }
}
