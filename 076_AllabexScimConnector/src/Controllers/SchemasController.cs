/*
 * Returns a fixed description of the user extension attributes. It is built in memory on each
 * call, and no service or stored data is involved.
 */
using Allabex.Authorization;
using Allabex.Authorization.Basic;
using Allabex.Scim.Common.Configuration;
using Allabex.Scim.Common.Dto;
using Allabex.Scim.Connector.Authorization;
using Allabex.Scim.Connector.Filters;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;

namespace Allabex.Scim.Connector.Controllers;

/// <summary>
/// Контроллер для работы со схемой.
/// </summary>
[TypeFilter(typeof(BasicAuthFilter<ScimSettings>))]
[TypeFilter(typeof(OperationCancelledExceptionFilter))]
[ScopeAuthorize(ScimScopeAuthorizationPolicy.Key)]
[Route("api/scim/schemas")]
public class SchemasController : ControllerBase
{
    /// <summary>
    /// Получит описания расширяемых атрибутов.
    /// </summary>
    /// <param name="cancellationToken">Токен отмены запроса.</param>
    /// <returns>Коллекция описаний.</returns>
    [HttpGet]
    [ProducesResponseType(typeof(ResourceDto<SchemaDto>), StatusCodes.Status200OK)]
    public async Task<IActionResult> GetSchemasAsync(CancellationToken cancellationToken)
    {
        // Task.FromResult wraps the static result so the action keeps an async signature. The
        // response lists one schema, urn:ks:user:extension:schema bound to /Users, with two
        // required string attributes, note and certId. This schema urn is the second entry
        // UsersController declares in its list response, and the attribute names match the Note
        // and CertId fields it sends in KsUserData.
        return await Task.FromResult(Ok(new ResourceDto<SchemaDto>()
        {
            Resources = new List<SchemaDto>
            {
                new SchemaDto()
                {
                    // Each attribute carries its own Schema value, equal here to the enclosing
                    // schema's urn.
                    Attributes = new ResourceAttributeDto[]
                    {
                        new ResourceAttributeDto()
                        {
                            Name = "note",
                            Description = "Примечание",
                            Type = ResourceAttributeTypes.String,
                            Required = true,
                            Schema = "urn:ks:user:extension:schema"
                        },
                        new ResourceAttributeDto()
                        {
                            Name = "certId",
                            Description = "Сертификат",
                            Type = ResourceAttributeTypes.String,
                            Required = true,
                            Schema = "urn:ks:user:extension:schema"
                        }
                    },
                    Schema = "urn:ks:user:extension:schema",
                    Endpoint = "/Users"
                }
            }
        }));
    }
}
