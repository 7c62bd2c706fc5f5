/*
 * Exposes one POST action that validates the bound identifier, resolves an agreement-registry
 * model for the session's data source and returns that model's path-update result as the response.
 */
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Data;
using Allabex.Core.DomainModels;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Allabex.Core.WorkingMachine;

using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;

namespace Allabex.WebNext.Core.Controllers;

public class AgreementRegistryAppsController : BaseController
{
    private readonly ModelProvider<AgreementRegistryAppsModel> m_modelProvider;

    public AgreementRegistryAppsController(
        ILoggerFactory         loggerFactory,
        IUserSessionAccessor userSessionAccessor,
        ModelProvider<AgreementRegistryAppsModel> modelProvider) : base(loggerFactory, userSessionAccessor)
    {
        m_modelProvider = modelProvider;
    }

    [HttpPost]
    public async Task<ActionResult<QueryResult>> UpdateFilePath([FromBody] AgreementRegistryAppsIdentifier identifier,
                                                                CancellationToken cancellationToken)
    {
        // Check whether the request is valid and return an array of erors
        if (!ModelState.IsValid)
            return UnprocessableEntity(ModelState);
        
        // call the backend service request
        var model = m_modelProvider.ResolveModel(DataSource, null, null, cancellationToken);
        // The model is resolved with only the data source and the cancellation token, so the
        // identifier reaches the backend solely through UpdatePathAsync. An invalid model state
        // never gets here because it returns 422 first.
        var res = await model.UpdatePathAsync(identifier, cancellationToken);
        return res;
    }
}
