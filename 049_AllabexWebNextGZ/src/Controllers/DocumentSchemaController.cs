/*
 * Serves a document's edit schema to a client that may already hold a copy. GetSchema asks
 * DocumentSchemaService for settings using the object code and the client's modificationTime. When
 * those settings report IsNotModified, it answers HTTP 304 with no body and never builds the
 * schema. Otherwise it loads the edit schema and returns it together with its ModificationTime and
 * the settings.
 */
using Allabex.Core.WebNext.Controllers;
using Allabex.WebNext.GZ.Service.Document;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Allabex.Core.WebNext.Controllers.Core;
using Allabex.Core.WebNext.Dto.Request;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Allabex.WebNext.GZ.Controllers
{
    public class DocumentSchemaController : BaseController
    {
        private readonly DocumentSchemaService _documentSchemaService;

        public DocumentSchemaController(DocumentSchemaService documentSchemaService, BaseControllerDeps deps) : base(deps)
        {
            _documentSchemaService = documentSchemaService;
        }

        public async Task<ActionResult> GetSchema([FromBody] SchemaIdentifierRequestDto requestDto, CancellationToken cancellationToken = default)
        {
            if (!ModelState.IsValid)
            {
                return ModelStateError();
            }
            var identifier = requestDto.identifier;
            var modificationTime = requestDto.modificationTime;
            
            var settings = await _documentSchemaService.GetSettingsAsync(identifier.ObjectCode, modificationTime, cancellationToken);
            
            if (settings.IsNotModified)
            {
                return StatusCode(304);
            }

            var controls = await _documentSchemaService.GetEditSchemaAsync(identifier, modificationTime, cancellationToken);

            return ActionResult(new
            {
                schema = controls,
                time = controls.ModificationTime,
                settings,
            });
        }
    }
}
