using Allabex.AuthenticationService.Common.Dto;
using Allabex.AuthenticationService.Common.Models;
using Allabex.AuthenticationService.Common.Response;

namespace Allabex.AuthenticationService.Common.Interfaces;

/// <summary>
/// Local API of the identity service: management of the application's accounts.
/// </summary>
public interface ILocalApiMethods
{
    Task<ItemResponse<List<UserCreateStatusDto>>> CreateUsersAsync(UsersCreateDto dto, CancellationToken cancellationToken = default);

    Task<ItemResponse<List<UserUpdateStatusDto>>> UpdateUsersAsync(UsersUpdateDto dto, CancellationToken cancellationToken = default);

    Task<ItemResponse<List<UserUpdateStatusDto>>> DeleteUsersAsync(UsersDeleteDto dto, CancellationToken cancellationToken = default);

    Task<ItemResponse<List<UserRenameStatusDto>>> RenameUsersAsync(UsersRenameDto dto, CancellationToken cancellationToken = default);

    Task<ItemResponse<List<UsersBlockStatusDto>>> BlockUsersAsync(UsersBlockDto dto, CancellationToken cancellationToken = default);

    /// <summary>
    /// The account found by login, else by id (when not 0), else by e-mail.
    /// </summary>
    Task<ItemResponse<User>> GetUserInfoAsync(string userName, int id, string email, CancellationToken cancellationToken = default);

    /// <summary>
    /// True when the password is the account's; a wrong one gives Conflict (409).
    /// </summary>
    Task<ItemResponse<bool>> CheckPasswordAsync(PasswordDto dto, CancellationToken cancellationToken = default);

    Task<ItemResponse<string>> ChangePasswordAsync(PasswordDto dto, CancellationToken cancellationToken = default);

    Task<ItemResponse<string>> CreatePasswordAsync(BaseUserDto dto, CancellationToken cancellationToken = default);

    /// <summary>
    /// Sets a new password by the code of an expired one; the result is the address to send the
    /// user to.
    /// </summary>
    Task<ItemResponse<string>> UpdateExpiredPasswordAsync(UpdateExpiredPasswordDto dto, CancellationToken cancellationToken = default);

    Task<ItemResponse<string>> SetServiceSettingsAsync(ServiceSettings settings, CancellationToken cancellationToken = default);
}
