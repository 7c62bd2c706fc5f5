/*
 * Declares the asynchronous operations of a dispense provider: opening a document, loading data,
 * dispense results, split schemas and breakdown indicators, editing dispense and corrected tables,
 * preparing a save, and clearing a cached entry. Results come back as request-specific DTOs or as
 * DataTable and DataSet objects. Every method takes a cancellation token.
 */
using System.Data;
using Allabex.Core.DomainObjects;
using Allabex.Core.WebNext.Dto;
using Allabex.Core.WebNext.Dto.Request;
using Allabex.WebNext.Budget.Controllers.Dto;

namespace Allabex.WebNext.Budget.Providers;

public interface IDispenseProvider
{
    Task<GetOpenResultDto> GetDataAsync(DocumentEditRequestDto requestDto, CancellationToken cancellationToken);
    Task<DataTable> LoadDataAsync(DispenseLoadDataRequestDto requestDto, CancellationToken cancellationToken);
    Task<LoadDataDto> LoadDispenseAsync(DispenseLoadRequestDto requestDto, CancellationToken cancellationToken);
    Task<SchemasEditDto> LoadSplitSchemaAsync(DispenseLoadSplitSchemaRequestDto requestDto, CancellationToken cancellationToken);
    /// <summary>
    /// Returns no data, unlike EditDispensedCorrTableAsync, which hands back a DataSet.
    /// </summary>
    Task EditToDispenseTableAsync(EditToDispenseRequestDto requestDto, CancellationToken cancellationToken);
    Task<DataSet> EditDispensedCorrTableAsync(EditDispensedCorrRequestDto requestDto, CancellationToken cancellationToken);
    Task<DataTable> DispenseBreakdownIndicatorLoadAsync(DispenseLoadRequestDto requestDto, CancellationToken cancellationToken);
    Task<DataSet> DispenseBreakdownIndicatorSaveAsync(DispenseBreakdownSaveRequestDto requestDto, CancellationToken cancellationToken);
    /// <summary>
    /// Takes the same request type as EditToDispenseTableAsync.
    /// </summary>
    Task<DocumentEditOutcome> PrepareForSaveAsync(EditToDispenseRequestDto requestDto, CancellationToken cancellationToken);
    /// <summary>
    /// The only member keyed by a plain string instead of a request DTO.
    /// </summary>
    Task ClearCacheAsync(string dispenseKey, CancellationToken cancellationToken);
}
