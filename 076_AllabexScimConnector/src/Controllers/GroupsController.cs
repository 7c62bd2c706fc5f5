/*
 * Serves read-only group queries over HTTP: a list that takes an optional filter string, and a
 * lookup by id. Both call the injected groups service and project each Group into a GroupDto. Each
 * action's catch skips OperationCanceledException, so cancellation reaches
 * OperationCancelledExceptionFilter. Any other failure is logged and returned as a 400 problem
 * response whose type field holds the exception's type name.
 */
using Allabex.Authorization;
using Allabex.Authorization.Basic;
using Allabex.Scim.Common;
using Allabex.Scim.Common.Configuration;
using Allabex.Scim.Common.Dto;
using Allabex.Scim.Connector.Authorization;
using Allabex.Scim.Connector.Filters;
using Allabex.Scim.Services;
using Allabex.Scim.Utils;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;

namespace Allabex.Scim.Connector.Controllers;

/// <summary>
/// Контроллер для работы с Группами.
/// </summary>
[TypeFilter(typeof(BasicAuthFilter<ScimSettings>))]
[TypeFilter(typeof(OperationCancelledExceptionFilter))]
[ScopeAuthorize(ScimScopeAuthorizationPolicy.Key)]
[Route("api/scim/groups")]
public class GroupsController : ControllerBase
{
    private readonly IGroupsService m_groupsService;
    private readonly ILogger<GroupsController> m_logger;

    /// <summary>
    /// Создание экземпляра класса.
    /// </summary>
    /// <param name="groupsService">Сервис для работы с группами.</param>
    /// <param name="logger">Журнал.</param>
    public GroupsController(IGroupsService groupsService, ILogger<GroupsController> logger)
    {
        m_groupsService = groupsService;
        m_logger = logger;
    }

    /// <summary>
    /// Получить все группы.
    /// </summary>
    /// <param name="filter">Строка фильтра.</param>
    /// <param name="cancellationToken">Токен отмены запроса.</param>
    [HttpGet]
    [ProducesResponseType(typeof(ResourceDto<GroupDto>), StatusCodes.Status200OK)]
    public async Task<IActionResult> GetGroups(string? filter, CancellationToken cancellationToken)
    {
        try
        {
            // The list response declares the core schema even when no groups are returned.
            var resource = new ResourceDto<GroupDto>
            {
                Schemas = ["urn:scim:schemas:core:1.0"]
            };
            // ParseFilter runs inside the try, so any exception it raises ends in the catch below
            // as a 400.
            var filterDescriptor = filter.ParseFilter();
            var groups = await m_groupsService.GetGroupsAsync(filterDescriptor, cancellationToken);
            // A null result from the service is sent as an empty list with 200 rather than as an
            // error.
            if (groups == null)
            {
                resource.Resources = [];
                return Ok(resource);
            }
            resource.Resources = groups.Select(ToDto);
            return Ok(resource);
        }
        catch (Exception ex) when (ex is not OperationCanceledException)
        {
            m_logger.LogError(ex, "GetGroups ({Filter})", filter);
            return Problem(ex.Message, null, 400, "GetGroups", ex.GetType().ToString());
        }
    }

    /// <summary>
    /// Получить группу по ID.
    /// </summary>
    /// <param name="id">ID группы.</param>
    /// <param name="cancellationToken">Токен отмены запроса.</param>
    [HttpGet("{id}")]
    [ProducesResponseType(typeof(GroupDto), StatusCodes.Status200OK)]
    public async Task<IActionResult> GetGroup(string id, CancellationToken cancellationToken)
    {
        try
        {
            // The lookup reuses the list query with an Id equality filter. SingleOrDefault gives
            // null for no match or a null result, and throws when several groups match, which the
            // catch turns into a 400.
            var group = (await m_groupsService.GetGroupsAsync(
                new FilterDescriptor(id, AttributeType.Id, Operator.Eq), cancellationToken))?.SingleOrDefault();

            // No match still returns Ok, carrying a null value instead of a GroupDto.
            return Ok(group != null ? ToDto(group) : null);
        }
        catch (Exception ex) when (ex is not OperationCanceledException)
        {
            m_logger.LogError(ex, "GetGroup ({Id})", id);
            return Problem(ex.Message, null, 400, "GetGroup", ex.GetType().ToString());
        }
    }

    /// <summary>
    /// Code becomes the SCIM id and Name the display name; no other Group fields reach the client.
    /// </summary>
    private GroupDto ToDto(Group group)
    {
        return new GroupDto
        {
            Id = group.Code,
            DisplayName = group.Name
        };
    }
}
