/*
 * Maps SCIM user requests onto the injected users service: list with an optional filter, lookup,
 * create, update, delete and setting a password hash. Before each write, ToDao converts the
 * incoming UserDto to the User model, and ToDto converts the returned User for the response. As a
 * result, a user's Login serves as both its SCIM id and its userName. Every action catches all
 * exceptions except OperationCanceledException, logs them with the request key and returns a 400
 * problem response. Cancellation is left to OperationCancelledExceptionFilter, which the class
 * attributes register alongside basic authentication and the scim scope check.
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
/// Контроллер для работы с пользователями.
/// </summary>
[TypeFilter(typeof(BasicAuthFilter<ScimSettings>))]
[TypeFilter(typeof(OperationCancelledExceptionFilter))]
[ScopeAuthorize(ScimScopeAuthorizationPolicy.Key)]
[Route("api/scim/users")]
public class UsersController : ControllerBase
{
    private IUsersService m_usersService;
    private ILogger<UsersController> m_logger;

    /// <summary>
    /// Создание экземпляра класса.
    /// </summary>
    /// <param name="usersService">Сервис для работы с пользователями.</param>
    /// <param name="logger">Журнал.</param>
    public UsersController(IUsersService usersService, ILogger<UsersController> logger)
    {
        m_usersService = usersService;
        m_logger = logger;
    }

    /// <summary>
    /// Получить всех пользователей.
    /// </summary>
    /// <param name="filter">Строка фильтра.</param>
    /// <param name="cancellationToken">Токен отмены запроса.</param>
    [HttpGet]
    [ProducesResponseType(typeof(ResourceDto<UserDto>), StatusCodes.Status200OK)]
    public async Task<IActionResult> GetUsersAsync(string? filter, CancellationToken cancellationToken)
    {
        try
        {
            // Both the core schema and the extension schema are declared because each UserDto
            // carries a KsUserData block.
            var resource = new ResourceDto<UserDto>
            {
                Schemas = ["urn:scim:schemas:core:1.0", "urn:ks:user:extension:schema"]
            };
            var filterDescriptor = filter.ParseFilter();
            var users = await m_usersService.GetUsersAsync(filterDescriptor, cancellationToken);
            // A null service result is sent as an empty list with 200.
            if (users == null)
            {
                resource.Resources = [];
                return Ok(resource);
            }
            resource.Resources = users.Select(ToDto);
            return Ok(resource);
        }
        catch (Exception ex) when (ex is not OperationCanceledException)
        {
            m_logger.LogError(ex, "GetUsers ({Filter})", filter);
            return Problem(ex.Message, null, 400, "GetUsers", ex.GetType().ToString());
        }
    }

    /// <summary>
    /// Получить пользователя по ID.
    /// </summary>
    /// <param name="id">ID пользователя.</param>
    /// <param name="cancellationToken">Токен отмены запроса,</param>
    [HttpGet("{id}")]
    [ProducesResponseType(typeof(UserDto), StatusCodes.Status200OK)]
    public async Task<IActionResult> GetUserAsync(string id, CancellationToken cancellationToken)
    {
        try
        {
            // The route id is matched against UserName, not Id, because ToDto publishes Login as
            // the id. SingleOrDefault gives null for no match and throws for several matches,
            // which then becomes a 400.
            var user = (await m_usersService.GetUsersAsync(
                new FilterDescriptor(id, AttributeType.UserName, Operator.Eq), cancellationToken))?.SingleOrDefault();
            // A missing user still yields Ok, with a null value.
            return Ok(user != null ? ToDto(user) : null);
        }
        catch (Exception ex) when (ex is not OperationCanceledException)
        {
            m_logger.LogError(ex, "GetUser ({Id})", id);
            return Problem(ex.Message, null, 400, "GetUser", ex.GetType().ToString());
        }
    }

    /// <summary>
    /// Создать пользователя.
    /// </summary>
    /// <param name="user">Данные пользователя.</param>
    /// <param name="cancellationToken">Токен отмены запроса.</param>
    [HttpPost]
    [ProducesResponseType(typeof(UserDto), StatusCodes.Status201Created)]
    public async Task<IActionResult> CreateUserAsync([FromBody]UserDto user, CancellationToken cancellationToken)
    {
        try
        {
            var result = await m_usersService.CreateUserAsync(ToDao(user), cancellationToken);
            // The location points at the GetUser action, which resolves to GetUserAsync through
            // MVC's default removal of the Async suffix. The created user's Login is used as the
            // id.
            return CreatedAtAction("GetUser", new { id = result.Login }, ToDto(result));
        }
        catch (Exception ex) when (ex is not OperationCanceledException)
        {
            // If the body fails to bind, user may be null, so the login is read conditionally
            // here.
            m_logger.LogError(ex, "CreateUser ({Login})", user?.UserName);
            return Problem(ex.Message, null, 400, "CreateUser", ex.GetType().ToString());
        }
    }

    /// <summary>
    /// Обновить данные пользователя.
    /// </summary>
    /// <param name="id">ID пользователя.</param>
    /// <param name="user">Данные пользователя.</param>
    /// <param name="cancellationToken">Токен отмены запроса.</param>
    [HttpPut("{id}")]
    [ProducesResponseType(typeof(UserDto), StatusCodes.Status200OK)]
    public async Task<IActionResult> UpdateUserAsync(
        string id, [FromBody]UserDto user, CancellationToken cancellationToken)
    {
        try
        {
            // The route id selects the user to change, while the whole body is converted. Any
            // member the body leaves out reaches the service as null or its default.
            var result = await m_usersService.UpdateUserAsync(id, ToDao(user), cancellationToken);
            return Ok(ToDto(result));
        }
        catch (Exception ex) when (ex is not OperationCanceledException)
        {
            m_logger.LogError(ex, "UpdateUser ({Login})", user?.UserName);
            return Problem(ex.Message, null, 400, "UpdateUser", ex.GetType().ToString());
        }
    }

    /// <summary>
    /// Удалить пользователя.
    /// </summary>
    /// <param name="id">ID пользователя.</param>
    /// <param name="cancellationToken">Токен отмены запроса.</param>
    [HttpDelete("{id}")]
    [ProducesResponseType(StatusCodes.Status204NoContent)]
    [ProducesResponseType(StatusCodes.Status404NotFound)]
    public async Task<IActionResult> DeleteAsync(string id, CancellationToken cancellationToken)
    {
        try
        {
            var result = await m_usersService.DeleteUserAsync(id, cancellationToken);
            // False from the service maps to 404, and true is returned as 200 with true in the
            // body.
            return !result ? NotFound() : Ok(result);
        }
        catch (Exception ex) when (ex is not OperationCanceledException)
        {
            m_logger.LogError(ex, "DeleteUser ({Id})", id);
            return Problem(ex.Message, null, 400, "DeleteUser", ex.GetType().ToString());
        }
    }

    /// <summary>
    /// Установить хэш пароля для пользователя.
    /// </summary>
    /// <param name="id">ID пользователя.</param>
    /// <param name="hash">Хэш пароля.</param>
    /// <param name="cancellationToken">Токен отмены запроса.</param>
    [HttpPut("PwdHash/{id}")]
    [ProducesResponseType(typeof(UserDto), StatusCodes.Status200OK)]
    public async Task<IActionResult> SetUserPwdHashAsync(string id, [FromBody]string hash, CancellationToken cancellationToken)
    {
        try
        {
            // The hash arrives as the entire request body rather than inside a UserDto.
            var result = await m_usersService.SetUserPwdHashAsync(id, hash, cancellationToken);
            // Same mapping as delete: false gives 404, and true gives 200 with true in the body.
            return !result ? NotFound() : Ok(result);
        }
        catch (Exception ex) when (ex is not OperationCanceledException)
        {
            m_logger.LogError(ex, "SetUserPwdHash ({Id})", id);
            return Problem(ex.Message, null, 400, "SetUserPwdHash", ex.GetType().ToString());
        }
    }

    /// <summary>
    /// Optional SCIM parts stay null when the source is empty: Name when FIO is empty, PhoneNumbers
    /// and Emails when Phone or Email is empty, and Groups when user.Groups is null. KsUserData is
    /// always created. For example, Phone "123" with no Email gives PhoneNumbers [{Value "123"}]
    /// and Emails null, and an email is sent as its only entry with Primary true. Active is the
    /// inverse of IsLocked, and only PasswordHash goes out, never Password.
    /// </summary>
    private UserDto ToDto(User user)
    {
        var dto = new UserDto
        {
            Id = user.Login,
            IdAccountName = user.IdAccountName,
            UserName = user.Login,
            PasswordHash = user.PasswordHash,
            Name = string.IsNullOrEmpty(user.FIO) ? null : new NameDto { Formatted = user.FIO },
            Active = !user.IsLocked,
            Title = user.Post,
            PhoneNumbers = !string.IsNullOrEmpty(user.Phone) ?
                new List<PhoneNumberDto> { new() { Value = user.Phone } }.ToArray() : null,
            Emails = !string.IsNullOrEmpty(user.Email) ?
                new List<EmailDto> { new() { Value = user.Email, Primary = true } }.ToArray() : null,
            Groups = user.Groups?.Select(group => new UserGroupDto
            {
                Value = group.Code,
                Display = group.Name
            }).ToArray(),
            Avatar = user.Avatar,
            KsUserData = new KsUserDataDto
            {
                Note = user.Note,
                CertId = user.CertId,
                CertIssuer = user.CertIssuer
            }
        };
        return dto;
    }

    /// <summary>
    /// Only the first phone number and the first email are kept, and a null or empty array gives
    /// null; for example, PhoneNumbers [a, b] yields Phone a. Groups keep only Value as Code and
    /// stay a deferred LINQ sequence that runs when the service enumerates it. ApplicationId goes
    /// into ComplexId, and a missing KsUserData leaves Note, CertId and CertIssuer null.
    /// </summary>
    private User ToDao(UserDto user)
    {
        return new User
        {
            Id = user.Id,
            IdAccountName = user.IdAccountName,
            Login = user.UserName,
            Password = user.Password,
            PasswordHash = user.PasswordHash,
            FIO = user.Name?.Formatted,
            IsLocked = !user.Active,
            Post = user.Title,
            Phone = user.PhoneNumbers?.Length > 0 ? user.PhoneNumbers[0].Value : null,
            Email = user.Emails?.Length > 0 ? user.Emails[0].Value : null,
            Groups = user.Groups?.Select(group => new Group
            {
                Code = group.Value
            }),
            Note = user.KsUserData?.Note,
            CertId = user.KsUserData?.CertId,
            CertIssuer = user.KsUserData?.CertIssuer,
            ComplexId = user.ApplicationId,
            Avatar = user.Avatar
        };
    }
}
