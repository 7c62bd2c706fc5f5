/*
 * Exposes one action that loads Egrul records for an object, document and search code through a
 * dictionary-from-service model resolved for the current data source. It returns the first table
 * of the outcome. The injected service helper, certificate validator and loader provider are
 * passed to the model unchanged.
 */
namespace Allabex.WebNext.GZ.Controllers;

using System.Data;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.DomainModels;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainModels.Dictionary;
using Allabex.WebNext.Core;
using Allabex.WebNext.Core.Controllers;
using Allabex.WebNext.GZ.Dto.Request;
using Allabex.Services.Common.SslPolicy;
using Allabex.Webservice.Client;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;

public class GZEgrulController : BaseController<GZEgrulController>
{
    private readonly ModelProvider<GetDictionaryFromServiceModel> m_getDictionaryFromServiceModelProvider;
    private readonly IEgrulDataLoaderProvider m_egrulDataLoaderProvider;

    /// <summary>
    /// Both dependencies are stored through a single tuple assignment.
    /// </summary>
    public GZEgrulController(
        ILoggerFactory loggerFactory, 
        IUserSessionAccessor userSessionAccessor,
        ModelProvider<GetDictionaryFromServiceModel> getDictionaryFromServiceModelProvider,
        IEgrulDataLoaderProvider egrulDataLoaderProvider) 
        : base(loggerFactory, userSessionAccessor) =>
        (m_egrulDataLoaderProvider, m_getDictionaryFromServiceModelProvider) =
        (egrulDataLoaderProvider, getDictionaryFromServiceModelProvider);

    /// <summary>
    /// Метод для получения информации по сведениям ЕГРЮЛ.
    /// </summary>
    /// <param name="request">Параметры выполнения.</param>
    /// <param name="serviceHelper">Хелпер.</param>
    /// <param name="serverCertificateValidator">Валидатор.</param>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    public async Task<DataTable> LoadEgrulByField([FromBody] EgrulServiceRequestDto request,
        [FromServices] ServiceHelper serviceHelper,
        [FromServices] IServerCertificateValidator serverCertificateValidator, 
        CancellationToken cancellationToken)
    {
        // The model is resolved for the session's DataSource on every call.
        var result = await m_getDictionaryFromServiceModelProvider
            .ResolveModel(DataSource)
            .GetOutcomeFromServiceAsync(request.ObjectCode, request.DocCode, request.SearchCode, 
                request.ObjectParameters, serviceHelper, serverCertificateValidator, m_egrulDataLoaderProvider, 
                cancellationToken);

        // A null result or null Data yields an empty DataTable, so callers get a table in those
        // cases. A non-null Data with no tables throws.
        return result?.Data?.Tables[0] ?? new DataTable();
    }
}
