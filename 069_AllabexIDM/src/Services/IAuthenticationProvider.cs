/*
 * Contract through which IdmService reaches the identity service: CheckConnection gates start-up,
 * pool processing and SyncWithIdAsync; the create, update, disable and delete calls carry out pool
 * events; SendUsersWithExpiredPwdAsync passes on the users found with expired passwords.
 */
using Allabex.AuthenticationService.Common.Dto;
using Allabex.AuthenticationService.Common.Enums;
using Allabex.AuthenticationService.Common.Models;
using Allabex.AuthenticationService.Common.Response;
using Allabex.IDM.Models.Entities;

namespace Allabex.IDM.Services;

/// <summary>
/// Accounts of the application at the identity service.
/// </summary>
public interface IAuthenticationProvider
{
    /// <summary>
    /// True when the service token can be had.
    /// </summary>
    Task<bool> CheckConnection(CancellationToken cancellationToken);

    /// <summary>
    /// IdmService reads IsError and Code of the response (409 Conflict meaning the user exists) and
    /// the status of only the first result item.
    /// </summary>
    Task<ItemResponse<List<UserCreateStatusDto>>> CreateUserAsync(User ksIdUser, CancellationToken cancellationToken);

    /// <summary>
    /// Changes the password acting as the user whose access token is given.
    /// </summary>
    Task<PasswordChangeResult> ChangePasswordAsync(string token, string loginName, string oldPassword, string newPassword, CancellationToken cancellationToken);

    Task<ItemResponse<string>> CreatePasswordAsync(string login, string password, CancellationToken cancellationToken);

    /// <summary>
    /// IdmService passes UpdateType.UserData for update_user events and does not inspect the
    /// returned status.
    /// </summary>
    Task<UserUpdateStatusDto> UpdateUserAsync(User ksIdUser, UpdateType updateType, CancellationToken cancellationToken);

    Task<ItemResponse<User>> GetUserInfo(string login, string email = "", CancellationToken cancellationToken = default);

    Task<UserRenameStatusDto> RenameUsersAsync(string login, string newLogin, CancellationToken cancellationToken);

    /// <summary>
    /// IdmService passes true for block_user events and false for unblock_user.
    /// </summary>
    Task<UsersBlockStatusDto> DisableUserAsync(string ksIdUser, bool isBlocked, CancellationToken cancellationToken);

    Task<UsersBlockStatusDto> TemporarilyBlockUserAsync(string ksIdUser, TimeSpan blockDuration, DateTime? blockBegin, CancellationToken cancellationToken);

    Task<UsersBlockStatusDto> SetAccountExpirationDateAsync(string ksIdUser, DateTime? expirationDate, CancellationToken cancellationToken);

    /// <summary>
    /// IdmService calls this only with a non-empty list.
    /// </summary>
    Task SendUsersWithExpiredPwdAsync(List<User> users, CancellationToken cancellationToken = default);

    Task UpdateSettingsAsync(ServiceSettings settings, CancellationToken cancellationToken = default);

    Task<ExpiredPasswordChangeResult> UpdateExpiredPasswordAsync(string code, string password, CancellationToken cancellationToken = default);

    Task<UserUpdateStatusDto> DeleteUserAsync(string userName, CancellationToken cancellationToken = default);
}
