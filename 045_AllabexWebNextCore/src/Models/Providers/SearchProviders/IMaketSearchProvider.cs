/*
 * Handles maket data for reports. It reads a maket object and runs a variant operation from the
 * same request DTO, and it loads maket settings for a report or maket settings identifier together
 * with a document list identifier.
 */
using Allabex.Core.Data;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Allabex.Core.DomainObjects.Report;
using Allabex.WebNext.Core.Dto.Maket;
using System.Threading;
using System.Threading.Tasks;
namespace Allabex.WebNext.Core.Models.Providers.SearchProviders;
public interface IMaketSearchProvider
{
    /// <summary>
    /// GetReportMaketObjectAsync and OperationMaketVariantAsync both take
    /// MaketOperationVariantRequestDto, so a single request type drives both reading and the
    /// operation.
    /// </summary>
    Task<ReportMaketObject> GetReportMaketObjectAsync(
        MaketOperationVariantRequestDto requestDto,
        CancellationToken cancellationToken = default(CancellationToken));

    Task<object> OperationMaketVariantAsync(MaketOperationVariantRequestDto requestDto, CancellationToken cancellationToken = default(CancellationToken));

    Task<MaketSettingsOutcome> GetMaketSettingsOutcomeAsync(ReportIdentifier identifier, DocumentListIdentifier listIdentifier, CancellationToken cancellationToken = default(CancellationToken));

    /// <summary>
    /// Unlike GetMaketSettingsOutcomeAsync, this method also receives explicit CommandArguments.
    /// </summary>
    Task<MaketSettingsOutcome> LoadMaketSearchAsync(MaketSettingsIdentifier identifier, DocumentListIdentifier listIdentifier, CommandArguments commandArguments, CancellationToken cancellationToken = default(CancellationToken));
}
