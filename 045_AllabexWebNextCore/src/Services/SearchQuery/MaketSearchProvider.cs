/*
 * Every operation ends in ManageAsync, which calls the dbo.maket_manage table function with four
 * parameters and returns its rows as a DataTable. OperationMaketVariantAsync first copies the
 * request into a ReportMaketObject, then passes the request's operation string through unchanged.
 * The load path passes null settings data. Connection settings come from the session's command
 * arguments, or from the caller in LoadMaketSearchAsync.
 */
using System.Data;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Data;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Allabex.Core.DomainObjects.Report;
using Allabex.DbClient;
using Allabex.WebNext.Core.Dto.Maket;
using Allabex.WebNext.Core.Models.Providers.SearchProviders;

namespace Allabex.WebNext.Core.Services.SearchQuery;

/// <summary>
/// Variants of the layout (maket) search settings of reports, kept by the user's database:
/// dbo.maket_manage(operation, report, variant, settings) saves ("save") or deletes ("delete") a
/// variant of the user and lists ("load") the variants of a report.
/// </summary>
public class MaketSearchProvider : IMaketSearchProvider
{
    private readonly DbAccessProvider m_dbAccessProvider;
    private readonly UserSession m_userSession;

    public MaketSearchProvider(DbAccessProvider dbAccessProvider, IUserSessionAccessor userSessionAccessor)
    {
        m_dbAccessProvider = dbAccessProvider;
        // The session is read once, when the provider is built, so every call uses the session of
        // the scope that created it.
        m_userSession = userSessionAccessor.UserSession;
    }

    /// <summary>
    /// Only copies the request's report code, variant name and data; it does not touch the
    /// database.
    /// </summary>
    public Task<ReportMaketObject> GetReportMaketObjectAsync(MaketOperationVariantRequestDto requestDto, CancellationToken cancellationToken = default)
    {
        return Task.FromResult(new ReportMaketObject { ReportCode = requestDto.reportCode, VariantName = requestDto.variantName, Data = requestDto.data });
    }

    /// <summary>
    /// Runs the operation of the request on its variant and gives the variants of the report
    /// left after it.
    /// </summary>
    public async Task<object> OperationMaketVariantAsync(MaketOperationVariantRequestDto requestDto, CancellationToken cancellationToken = default)
    {
        var maket = await GetReportMaketObjectAsync(requestDto, cancellationToken);
        return await ManageAsync(m_userSession.CreateCommandArguments(), requestDto.operation, maket.ReportCode, maket.VariantName, maket.Data, cancellationToken);
    }

    public Task<MaketSettingsOutcome> GetMaketSettingsOutcomeAsync(ReportIdentifier identifier, DocumentListIdentifier listIdentifier, CancellationToken cancellationToken = default)
    {
        // Only the report code is taken from the identifier, so the load runs with no variant
        // name.
        return LoadMaketSearchAsync(new MaketSettingsIdentifier { ReportCode = identifier.ReportCode }, listIdentifier, m_userSession.CreateCommandArguments(), cancellationToken);
    }

    public async Task<MaketSettingsOutcome> LoadMaketSearchAsync(MaketSettingsIdentifier identifier, DocumentListIdentifier listIdentifier, CommandArguments commandArguments, CancellationToken cancellationToken = default)
    {
        // Data is null here because loading sends no settings.
        var variants = await ManageAsync(commandArguments, "load", identifier.ReportCode, identifier.VariantName, null, cancellationToken);
        return new MaketSettingsOutcome { ReportCode = identifier.ReportCode, Variants = variants };
    }

    private async Task<DataTable> ManageAsync(CommandArguments arguments, string operation, string reportCode, string variantName, string data, CancellationToken cancellationToken)
    {
        // The database access is chosen by the data source type, so parameters and placeholders
        // match that kind of database.
        var dbAccess = m_dbAccessProvider.ResolveDbAccess(arguments.ConnectionSettings.DataSourceType);
        var parameters = new[]
        {
            dbAccess.CreateParameter("cOper", operation),
            dbAccess.CreateParameter("cReport", reportCode),
            dbAccess.CreateParameter("cVariant", variantName),
            dbAccess.CreateParameter("cData", data)
        };
        // The function is called positionally, so the parameter array must stay in the order
        // cOper, cReport, cVariant, cData. Values travel as parameters; only their placeholders go
        // into the text.
        var text = "select * from dbo.maket_manage(" + string.Join(", ", System.Array.ConvertAll(parameters, p => dbAccess.GetParameterPlaceholder(p.ParameterName))) + ")";
        return await dbAccess.ExecuteDataTableAsync(arguments.ConnectionSettings, null, CommandType.Text, text, cancellationToken, parameters);
    }
}
