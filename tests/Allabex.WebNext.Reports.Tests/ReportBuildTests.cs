/*
 * Checks the reports module through ReportsHost. It covers the module's registration and settings,
 * building a print from a DOC_ORDER template, printing a widget layout, and restoring, saving and
 * reloading a report's user settings. Tests seed tables with SQL and resolve providers from a user
 * scope. LoadOrderPrintAsync prepares a PrintOutcome through BasePrintLegacyProvider, and
 * BuildAsync hands it to UtilsReport.ReportGenerateAsync. The tests then check the status, the
 * result paths and the file written. Every test starts its own host.
 */
using System.Data;
using Allabex.Calculator.Functions;
using Allabex.Core.Collections;
using Allabex.Core.Configuration;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Allabex.Core.Exceptions;
using Allabex.Core.ReportGenerator.Base;
using Allabex.Core.WebNext.Models;
using Allabex.DbClient.Interfaces;
using Allabex.Reports.Core.Enums;
using Allabex.Reports.DomainObjects;
using Allabex.Reports.DomainObjects.Adapters;
using Allabex.WebNext.Reports.Configuration;
using Allabex.WebNext.Reports.Providers;
using Allabex.WebNext.Reports.Utils;
using Microsoft.AspNetCore.Mvc.Razor.RuntimeCompilation;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.FileProviders;
using Microsoft.Extensions.Logging.Abstractions;
using Microsoft.Extensions.Options;
using MKS.Drawing.Internal;

namespace Allabex.WebNext.Reports.Tests;

/// <summary>
/// Tests in one xUnit collection run one at a time, not in parallel with each other.
/// </summary>
[Collection("Reports")]
public class ReportBuildTests
{
    /// <summary>
    /// The text between [data] and [/data] repeats per data row with {number} and {sum}, and
    /// {title} comes from the print parameters. {SUM(sum)} totals the column, so rows N-1 and N-2
    /// give 150.5 + 20 = 170.5.
    /// </summary>
    private const string OrderTemplate = "Заказы {title}\n[data]\n{number}\t{sum}\n[/data]\nИтого\t{SUM(sum)}\n";

    /// <summary>
    /// The print of DOC_ORDER with its second template, as the legacy print provider prepares it: the
    /// template, the orders printed and the settings of the object.
    /// </summary>
    private static async Task<PrintOutcome> LoadOrderPrintAsync(ReportsHost host, IServiceProvider services, string template = OrderTemplate)
    {
        // N-3 is inserted but never printed, because the object query keeps only numbers in
        // @links. The template goes in as a parameter, so its braces and quotes need no escaping
        // in the SQL.
        await host.ExecuteAsync("""
            create table orders (number varchar(10), sum numeric);
            insert into orders values ('N-1', 150.5), ('N-2', 20), ('N-3', 7);
            insert into print_templates values (1, 'DOC_ORDER', 'Заказ (кратко)', 'short.txt'), (2, 'DOC_ORDER', 'Заказ', 'order.txt');
            insert into print_template_files values ('short.txt', convert_to('Кратко', 'UTF8')), ('order.txt', convert_to(@template, 'UTF8'));
            insert into print_objects values ('DOC_ORDER', 'select number, sum from orders where number = any(@links) order by number');
            """, new Npgsql.NpgsqlParameter("template", template));
        // linkTemplate 2 picks order.txt, the second DOC_ORDER template, over short.txt; the two
        // links feed @links and the title entry feeds {title}.
        return await services.GetRequiredService<BasePrintLegacyProvider>().GetPrintOutcomeAsync(new ShablonNameArgs { ObjCode = "DOC_ORDER", Title = "Заказы" },
            [["N-1"], ["N-2"]], new SerializableStringDictionary { ["title"] = "№5" }, null, linkTemplate: 2);
    }

    /// <summary>
    /// The generator factory and print config come from the given scope; default is an unset
    /// cancellation token.
    /// </summary>
    private static Task<GeneratorResult> BuildAsync(ReportsHost host, IServiceProvider services, PrintOutcome po) =>
        UtilsReport.ReportGenerateAsync(host.Session, NullLogger.Instance, po, services.GetRequiredService<Func<DataSet, List<IFunctionBase>, Generator>>(),
            services.GetRequiredService<IOptions<PrintConfig>>(), default);

    [Fact]
    public async Task Reports_module_is_registered_with_the_editor_settings_and_its_views()
    {
        await using var host = await ReportsHost.StartAsync();

        // Called explicitly so the hibernation settings and folder checked below are in place.
        ReportStartup.InitHibernation(host.App.Configuration);

        var dx = host.App.Services.GetRequiredService<IOptions<MKSSettings>>().Value;
        var razor = host.App.Services.GetRequiredService<IOptions<MvcRazorRuntimeCompilationOptions>>().Value;
        Assert.Equal((true, TimeSpan.FromMinutes(5)), (dx.EnableHibernation, dx.HibernateTimeout));
        Assert.True(Directory.Exists(Path.Combine(host.Folder, "temp", "MRX")));
        Assert.Contains(razor.FileProviders, provider => provider is EmbeddedFileProvider);
        Assert.True(DXDrawingEngine.IsSkia);
    }

    [Fact]
    public async Task Report_is_built_from_its_template_with_the_data_of_the_documents_printed()
    {
        await using var host = await ReportsHost.StartAsync();
        await using var scope = host.UserScope();
        var po = await LoadOrderPrintAsync(host, scope.ServiceProvider);
        po.TaskArguments.ReportBaseParameters.VariantName = "Заказы/май";

        var result = await BuildAsync(host, scope.ServiceProvider, po);

        // The slash in the variant name becomes an underscore in the file name. Result holds the
        // disk path and ResultForSave the same file under /RepGen.
        var file = Path.Combine(PathProvider.RepGenRoot, "7", "Заказы_май.txt");
        Assert.Equal((GenerateStatusEnum.Ok, file, "/RepGen/7/Заказы_май.txt"), (result.Status, result.Result.Single(), result.ResultForSave.Single()));
        Assert.Equal("Заказы №5\nN-1\t150.5\nN-2\t20\nИтого\t170.5\n", await File.ReadAllTextAsync(file));
    }

    [Fact]
    public async Task Report_whose_data_failed_to_load_gives_back_its_template_unbuilt()
    {
        await using var host = await ReportsHost.StartAsync();
        await using var scope = host.UserScope();
        // The template row holds RTF text, and the outcome's first template is also renamed to
        // .rtf and given that text.
        var po = await LoadOrderPrintAsync(host, scope.ServiceProvider, "{\\rtf1 {number}}");
        po.Templates[0].Name = "order.rtf";
        po.Templates[0].TemplateRTF = "{\\rtf1 {number}}";
        // A status given on the input arguments; the test expects it back as the result status,
        // with the template text written unbuilt.
        po.TaskArguments.InputGenerateStatusCode = GenerateStatusEnum.WarningErrMsg;

        var result = await BuildAsync(host, scope.ServiceProvider, po);

        Assert.Equal(GenerateStatusEnum.WarningErrMsg, result.Status);
        Assert.Equal("{\\rtf1 {number}}", await File.ReadAllTextAsync(result.Result.Single()));
    }

    /// <summary>
    /// First case: summing the text column number ('N-1' and so on) ends in status Exception with a
    /// FormatException and no protocol. Second: an empty PrintOutcome with no template gives Error
    /// and a single protocol line.
    /// </summary>
    [Theory]
    [InlineData("Итого\t{SUM(number)}", true, GenerateStatusEnum.Exception, null)]
    [InlineData(OrderTemplate, false, GenerateStatusEnum.Error, "Не задан шаблон печати")]
    public async Task Report_that_cannot_be_built_says_why(string template, bool prepared, GenerateStatusEnum status, string protocol)
    {
        await using var host = await ReportsHost.StartAsync();
        await using var scope = host.UserScope();
        var po = prepared ? await LoadOrderPrintAsync(host, scope.ServiceProvider, template) : new PrintOutcome();

        var result = await BuildAsync(host, scope.ServiceProvider, po);

        Assert.Equal(status, result.Status);
        Assert.Equal(protocol, result.Protocol?.Single());
        // The exception is checked to be a FormatException only in the Exception case, and to be
        // anything else otherwise.
        Assert.Equal(status == GenerateStatusEnum.Exception, result.exception is FormatException);
    }

    [Fact]
    public async Task Layout_of_a_widget_is_printed_with_its_parameters_for_the_business_period()
    {
        await using var host = await ReportsHost.StartAsync();
        await using var scope = host.UserScope();
        // @params arrives as "region=77", so split_part yields 77. @begin_date comes from
        // BUSINESS_PERIOD BEGIN_DATE for user 7 and formats as 01.04.2024. There is no newline
        // after [/data], so the output ends at "77\t10".
        await host.ExecuteAsync("""
            insert into print_templates values (5, 'MAKET_SALES', 'Продажи', 'sales.txt');
            insert into print_template_files values ('sales.txt', convert_to(E'Продажи ({cParams}) с {begin}\n[data]\n{region}\t{sum}\n[/data]', 'UTF8'));
            insert into print_objects values ('MAKET_SALES', 'select split_part(@params, ''='', 2) as region, 10 as sum, to_char(@begin_date, ''DD.MM.YYYY'') as begin');
            insert into dbo.sys_obj_settings values ('BUSINESS_PERIOD', 'BEGIN_DATE', 7, '2024-04-01');
            """);

        // Result holds only the file name; the file itself is written in folder 7 under
        // RepGenRoot.
        var result = await scope.ServiceProvider.GetRequiredService<PrintLegacyProvider>().PrintMaketAsync("MAKET_SALES", 3, [new WidgetParams { Name = "region", Value = "77" }]);

        Assert.Equal((GenerateStatusEnum.Ok, "sales.txt"), (result.Status, result.Result.Single()));
        Assert.Equal("Продажи (region=77) с 01.04.2024\n77\t10", await File.ReadAllTextAsync(Path.Combine(PathProvider.RepGenRoot, "7", "sales.txt")));
    }

    [Fact]
    public async Task Layout_without_a_data_query_is_not_built_and_says_why()
    {
        await using var host = await ReportsHost.StartAsync();
        await using var scope = host.UserScope();
        // No print_objects row is inserted for MAKET_SALES, so the layout has no data query.
        await host.ExecuteAsync("insert into print_templates values (5, 'MAKET_SALES', 'Продажи', 'sales.txt'); insert into print_template_files values ('sales.txt', '')");

        var result = await scope.ServiceProvider.GetRequiredService<PrintLegacyProvider>().PrintMaketAsync("MAKET_SALES", 3, null);

        // Status CriticalErrMsg, a message naming the object, and a null Result.
        Assert.Equal((GenerateStatusEnum.CriticalErrMsg, "Не задан запрос данных печати объекта MAKET_SALES", null), (result.Status, result.Message, result.Result));
    }

    [Fact]
    public async Task Report_settings_the_user_changed_are_restored_saved_and_loaded_again()
    {
        await using var host = await ReportsHost.StartAsync();
        await using var scope = host.UserScope();
        // PERIOD defaults to 2023 and ACCOUNT has no value; BEGIN_DATE is a system control whose
        // value comes from BUSINESS_PERIOD for user 7.
        await host.ExecuteAsync("""
            insert into reports values ('REP_SALES', 'Продажи');
            insert into report_controls values ('REP_SALES', 'PERIOD', 'common', null, '2023', 1), ('REP_SALES', 'ACCOUNT', 'common', 'accounts', null, 2),
                ('REP_SALES', 'BEGIN_DATE', 'system', null, null, 3);
            insert into dbo.sys_obj_settings values ('BUSINESS_PERIOD', 'BEGIN_DATE', 7, '2024-04-01');
            """);
        var data = scope.ServiceProvider.GetRequiredService<BasePrintDataProvider>();
        var identifier = new ReportIdentifier { ObjectCode = "REP_SALES" };
        var edited = await data.GetSqueryObjectsAsync(identifier);
        edited.ReportControls.ListCommonControls[0].Value = "2024";
        // Set to 12 so the test can show that restoring replaces it: 7 is expected after
        // RestoreOutcomeAsync.
        edited.ReportControls.SaveUser = 12;

        var restored = await data.RestoreOutcomeAsync(edited, identifier);
        await UtilsReport.SaveAsync(scope.ServiceProvider.GetRequiredService<IProxy<ReportAdapter>>(), restored, host.Session);
        // Reloaded with a fresh identifier after the save, so the values come back from the
        // database.
        var loaded = await data.GetSqueryObjectsAsync(new ReportIdentifier { ObjectCode = "REP_SALES" });

        Assert.Equal(7, restored.ReportControls.SaveUser);
        // Expected trace: the edited 2024 for PERIOD, an empty ACCOUNT, and BEGIN_DATE taken from
        // the business period.
        Assert.Equal("PERIOD=2024,ACCOUNT=,BEGIN_DATE=2024-04-01", string.Join(",", loaded.ReportControls.ListCommonControls.Concat(loaded.ReportControls.ListSystemControls).Select(c => $"{c.Code}={c.Value}")));
        // One report_settings row per control, all under user 7, joined in control-code order with
        // null values shown as empty.
        Assert.Equal("7:ACCOUNT=|7:BEGIN_DATE=2024-04-01|7:PERIOD=2024", await host.ScalarAsync("select string_agg(user_id || ':' || control_code || '=' || coalesce(value, ''), '|' order by control_code) from report_settings"));
    }

    [Fact]
    public async Task Unknown_report_cannot_be_restored()
    {
        await using var host = await ReportsHost.StartAsync();
        await using var scope = host.UserScope();

        // An object code with no row in reports makes RestoreOutcomeAsync throw SoftException.
        var error = await Assert.ThrowsAsync<SoftException>(() => scope.ServiceProvider.GetRequiredService<BasePrintDataProvider>().RestoreOutcomeAsync(new ReportOutcome(), new ReportIdentifier { ObjectCode = "REP_NONE" }));

        Assert.Equal("Отчет REP_NONE не найден", error.Message);
    }
}
