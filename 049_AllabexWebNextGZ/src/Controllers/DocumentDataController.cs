/*
 * Exposes document data actions, each of which rejects an invalid model state through
 * ModelStateError and otherwise hands the request identifier to DocumentDataService. ControlData,
 * GetData and SaveData return what the service produces, and GetData also passes the current
 * UserSession. SaveDataFinally returns an empty JSON object once the service call completes.
 * SaveData clears the finalize and all-scripts switches on the identifier before saving.
 */
using System.Threading.Tasks;
using Allabex.Core.DomainObjects;
using Allabex.Core.WebNext.Controllers;
using Allabex.Core.WebNext.Controllers.Core;
using Allabex.WebNext.GZ.Service.Document;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using KSJson = Allabex.Json;
using System;
using System.Data.Common;
using System.Threading;
using Allabex.Core.WebNext.Dto.Request;

namespace Allabex.WebNext.GZ.Controllers
{
    public class DocumentDataController : BaseController
    {
        private readonly DocumentDataService _documentDataService;

        public DocumentDataController(BaseControllerDeps deps, DocumentDataService documentDataService) : base(deps)
        {
            _documentDataService = documentDataService;
        }
        
        /// <summary>
        /// Проверка данных перед отправкой на сервер
        /// </summary>
        public async Task<ActionResult<HtmlResult?>> ControlData([FromBody] SaveDocumentRequestDto requestDto, CancellationToken cancellationToken = default)
        {
            if (!ModelState.IsValid)
            {
                return ModelStateError();
            }

            var htmlResult = await _documentDataService.ControlDataAsync(requestDto.documentSaveIdentifier, cancellationToken);
            return htmlResult;
        }
        
        
        public async Task<ActionResult<DocumentEditOutcome>> GetData([FromBody] DocumentEditRequestDto requestDto, CancellationToken cancellationToken)
        {
            if (!ModelState.IsValid)
            {
                return ModelStateError();
            }

            var result = await _documentDataService.GetDataAsync(UserSession, requestDto.identifier, cancellationToken);

            return result;
        }
        
        public async Task<ActionResult<HtmlResult?>> SaveData([FromBody] SaveDocumentRequestDto requestDto, CancellationToken cancellationToken = default)
        {
            if (!ModelState.IsValid)
            {
                return ModelStateError();
            }
            // The identifier from the request body is changed in place, so a regular save always
            // reaches the service with ToFinalize and UseAllScripts false, whatever the client
            // sent.
            requestDto.documentSaveIdentifier.ToFinalize = false;
            requestDto.documentSaveIdentifier.UseAllScripts = false;
            // A missing noControl is passed on as false.
            var noControl = requestDto.noControl ?? false;
            var htmlResult = await _documentDataService.SaveDataAsync(requestDto.documentSaveIdentifier, noControl, cancellationToken);
            return htmlResult;
        }

        public async Task<ActionResult> SaveDataFinally([FromBody] SaveDocumentRequestDto requestDto, CancellationToken cancellationToken)
        {
            if (!ModelState.IsValid)
            {
                return ModelStateError();
            }
            
            await _documentDataService.SaveDataFinallyAsync(requestDto.documentSaveIdentifier, cancellationToken);
            
            // Any exception from the service propagates instead of producing this empty body.
            return Ok(new {});
        }
    }
}
