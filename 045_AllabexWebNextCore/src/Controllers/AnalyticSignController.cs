using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Data;
using Allabex.Core.DomainModels;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Allabex.Core.WorkingMachine;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;

namespace Allabex.WebNext.Core.Controllers;

/// <summary>
/// Reads and sets analytic signs for the data source of the current session.
/// </summary>
public class AnalyticSignController : BaseController
{
    private readonly ModelProvider<AnalyticSignsModel> m_modelProvider;

    public AnalyticSignController(
        ILoggerFactory         loggerFactory,
        IUserSessionAccessor userSessionAccessor,
        ModelProvider<AnalyticSignsModel> modelProvider) : base(loggerFactory, userSessionAccessor)
    {
        m_modelProvider = modelProvider;
    }
    
    /// <summary>
    /// Запросить список аналитических признаков по данным идентификатора
    /// </summary>
    /// <param name="requestIdentifierDto"> Объект с идентификатором запроса </param>
    /// <param name="cancellationToken"> Объект отмены операции </param>
    /// <returns> Данные аналитических признаков </returns>
    public async Task<object> GetAnalitics(AnalyticSignRequestIdentifierDto requestIdentifierDto, CancellationToken cancellationToken = default)
    {
        // Check whether the request is valid and return an array of erors
        if (!ModelState.IsValid)
        {
            return ModelStateError();
        }
        
        // call the backend service request
        var model = m_modelProvider.ResolveModel(DataSource, requestIdentifierDto.identifier, cancellationToken);
        return await model.GetDataAsync(null, cancellationToken); 
    }
    
    /// <summary>
    /// Body for SetAnalitic. Only objCode is required; links, signs and note may be null and are
    /// passed on unchanged.
    /// </summary>
    public class AnalyticSignRequestDto
    {
        [Required] [JsonProperty] public string        objCode { get; set; }
        [JsonProperty] public List<string>      links   { get; set; }
        [JsonProperty] public int               mode    { get; set; }
        [JsonProperty] public string[]          signs   { get; set; }
        [JsonProperty] public string            note    { get; set; }
    }

    public class AnalyticSignRequestIdentifierDto
    {
        [JsonProperty] public AnalyticSignsIdentifier identifier { get; set; }
    }

    public async Task<ActionResult<AnalyticSignsResult>> SetAnalitic([FromBody]AnalyticSignRequestDto request, CancellationToken cancellationToken)
    {
        // Check whether the request is valid and return an array of erors
        if (!ModelState.IsValid)
        {
            return ModelStateError();
        }

        // call the backend service request
        var model = m_modelProvider.ResolveModel(DataSource, null, null, cancellationToken);
        // The model is resolved without an identifier, because all targets travel in the request
        // body.
        var res = await model.SetAnalyticAsync(request.objCode, request.links, request.mode, request.signs, request.note, cancellationToken);
        return res;
    }
}
