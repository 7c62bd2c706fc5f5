/*
 * Manages users on a remote identity service through its local API: it creates, updates, renames,
 * blocks, deletes and looks up users, sets and checks passwords, and pushes service settings.
 * Every public method except ChangePasswordAsync first calls SetKsIdAccessTokenAsync. That method
 * fetches a client-credentials token, caches it in fields shared by all calls behind a one-slot
 * semaphore, and sets it as the bearer token on the shared ServiceIdClient. ChangePasswordAsync
 * instead trades the caller's token for a delegation token and sends its requests through a
 * separate client that it builds and disposes itself. Methods that inspect a status list keep only
 * its first entry and pass its status to RaiseExceptionIfNotSuccess.
 */
using Allabex.AuthenticationService.Client;
using Allabex.AuthenticationService.Common.Dto;
using Allabex.AuthenticationService.Common.Enums;
using Allabex.AuthenticationService.Common.Interfaces;
using Allabex.AuthenticationService.Common.Models;
using Allabex.AuthenticationService.Common.Response;
using Allabex.IdentityModel;
using Allabex.IDM.Exceptions;
using Allabex.IDM.Models.Entities;
using Microsoft.Extensions.Http;
using System.Net;
using System.Net.Http;

namespace Allabex.IDM.Services;

public class AuthenticationProvider : IAuthenticationProvider
{
    /// <summary>
    /// Shared client for every service-credential call; its bearer token is whatever
    /// SetKsIdAccessTokenAsync last set on it.
    /// </summary>
    private readonly ServiceIdClient m_serviceIdClient;
    private readonly IIdentityClient m_identityClient;

    /// <summary>
    /// Both factories are used only by GetDelegationServiceIdClient to build per-call clients that
    /// carry a user's delegation token.
    /// </summary>
    private readonly ITypedHttpClientFactory<ServiceIdClient> m_serviceIdClientFactory;
    private readonly IHttpClientFactory m_httpClientFactory;

    /// <summary>
    /// One slot, so at most one caller at a time re-checks and refreshes the cached token.
    /// </summary>
    private readonly SemaphoreSlim m_tokenSemaphore = new(1, 1);
    /// <summary>
    /// Cached service token, null until the first successful fetch and reset to null when a fetch
    /// fails; m_ksIdTokenExpiration is compared against DateTime.UtcNow.
    /// </summary>
    private string m_ksIdToken;
    private DateTime m_ksIdTokenExpiration;

    public AuthenticationProvider(
        ServiceIdClient mServiceIdClient,
        IIdentityClient mIdentityClient,
        ITypedHttpClientFactory<ServiceIdClient> mServiceIdClientFactory,
        IHttpClientFactory mHttpClientFactory)
    {
        m_serviceIdClient = mServiceIdClient;
        m_identityClient = mIdentityClient;
        m_serviceIdClientFactory = mServiceIdClientFactory;
        m_httpClientFactory = mHttpClientFactory;
    }

    /// <summary>
    /// Returns false only if the identity service reports success with an empty token; an error
    /// from the service surfaces as IdmException, not as false.
    /// </summary>
    public async Task<bool> CheckConnection(CancellationToken cancellationToken)
    {
        string token = await SetKsIdAccessTokenAsync(cancellationToken);
        return !string.IsNullOrEmpty(token);
    }

    /// <summary>
    /// Returns a service token, fetching a new one when the cache is empty or near expiry. A failed
    /// fetch throws IdmException, and the semaphore is still released.
    /// </summary>
    private async Task<string> SetKsIdAccessTokenAsync(CancellationToken cancellationToken)
    {
        // Fast path without the lock: any cached token whose expiration is still in the future is
        // returned as is (the token's expiration is in UTC).
        if (m_ksIdToken != null && m_ksIdTokenExpiration > DateTime.UtcNow)
        {
            return m_ksIdToken;
        }

        // After the wait, the cache is checked again, because another caller may have refreshed
        // the token while this one was blocked.
        await m_tokenSemaphore.WaitAsync(cancellationToken);

        try
        {
            if (m_ksIdToken != null)
            {
                // Subtracting one minute from a DateTime less than one minute past
                // DateTime.MinValue throws ArgumentOutOfRangeException. This guard skips that
                // case, such as the default expiration before any fetch, and goes straight to
                // fetching.
                if (m_ksIdTokenExpiration.Ticks > TimeSpan.FromMinutes(1).Ticks)
                {
                    // Inside the lock a token counts only with more than a minute left. Example:
                    // expiration 12:00:30 UTC and now 12:00:00 gives 11:59:30, which is not later
                    // than now, so a new token is fetched, although the fast path above would have
                    // returned it.
                    if (m_ksIdTokenExpiration.Subtract(TimeSpan.FromMinutes(1)) > DateTime.UtcNow)
                    {
                        return m_ksIdToken;
                    }
                }
            }

            // Requests a client-credentials token for the scopes listed in this string.
            var tokenResult = await m_identityClient.GetClientCredentialsTokenAsync("service_id_api service_id_idm", cancellationToken);

            if (tokenResult.IsError)
            {
                // Dropping the old token means later callers cannot take the unlocked fast path
                // and will try to fetch again.
                m_ksIdToken = null;
                throw new IdmException($"Ошибка при получении токена сервиса идентификации: Error:'{tokenResult.Message}'");
            }

            m_ksIdToken = tokenResult.AccessToken;
            m_ksIdTokenExpiration = tokenResult.ValidTo;
        }
        finally
        {
            // Released in finally so that a throwing fetch or a cancelled request cannot leave the
            // semaphore held, which would block every later caller.
            m_tokenSemaphore.Release();
        }

        // Reached only after a fetch; both early returns leave the client's current bearer token
        // in place.
        m_serviceIdClient.SetBearerToken(m_ksIdToken);

        return m_ksIdToken;
    }

    /// <summary>
    /// Builds a new client from the named HttpClient "ServiceIdClient" and gives it the supplied
    /// token. The caller owns the result and must dispose it, as ChangePasswordAsync does with
    /// using.
    /// </summary>
    private ServiceIdClient GetDelegationServiceIdClient(string accessToken)
    {
        HttpClient httpClient = m_httpClientFactory.CreateClient("ServiceIdClient");

        ServiceIdClient serviceIdClient = m_serviceIdClientFactory.CreateClient(httpClient);
        serviceIdClient.SetBearerToken(accessToken);

        return serviceIdClient;
    }

    /// <summary>
    /// Exchanges a user's access token for a delegation token with the same scopes as the service
    /// token. Nothing is cached, so each call makes a new request, and an error throws
    /// IdmException.
    /// </summary>
    private async Task<string> GetDelegationTokenAsync(string accessToken, CancellationToken cancellationToken)
    {
        var tokenResult = await m_identityClient.GetDelegationTokenAsync(accessToken, "service_id_api service_id_idm", cancellationToken);

        if (tokenResult.IsError)
        {
            throw new IdmException($"Ошибка при получении токена сервиса идентификации: Error:'{tokenResult.Message}'");
        }

        return tokenResult.AccessToken;
    }

    public async Task<ItemResponse<List<UserCreateStatusDto>>> CreateUserAsync(User ksIdUser, CancellationToken cancellationToken)
    {
        // A user is created activated only when a password is supplied; a null or empty password
        // creates the account inactive.
        var usersCreateDto = new UsersCreateDto
        {
            Activate = !string.IsNullOrEmpty(ksIdUser.Password),
            Users = new List<User> { ksIdUser }
        };

        await SetKsIdAccessTokenAsync(cancellationToken);

        // The response is returned without checking IsError, so callers must inspect it.
        var response = await m_serviceIdClient.LocalApi.CreateUsersAsync(usersCreateDto, cancellationToken);
        return response;
    }

    public async Task<PasswordChangeResult> ChangePasswordAsync(
        string token,
        string loginName,
        string oldPassword,
        string newPassword,
        CancellationToken cancellationToken)
    {
        // The token exchange comes first, so a failed exchange throws before any client is
        // created.
        string accessToken = await GetDelegationTokenAsync(token, cancellationToken);

        ServiceIdClient serviceIdClient = GetDelegationServiceIdClient(accessToken);

        using (serviceIdClient)
        {
            // The old password is verified with the user's delegated rights. A wrong one returns a
            // failed result without attempting the change.
            var correctOldPassword = await CheckPassword(serviceIdClient, loginName, oldPassword, cancellationToken);
            if (!correctOldPassword) return new PasswordChangeResult(false);

            var result = await ChangePasswordAsync(serviceIdClient, loginName, newPassword, cancellationToken);

            if (result.IsError)
            {
                // A 406 or 409 from the change request means a password-policy rejection, and the
                // service message is returned as a result. Any other error code throws.
                if (new[]
                    {
                        (int) HttpStatusCode.NotAcceptable,
                        (int) HttpStatusCode.Conflict
                    }.Contains(result.Code))
                {
                    return new PasswordChangeResult(new PasswordPoliciesCheckResult(result.Message));
                }

                throw new IdmException($"{result.Code}: {result.Message}");
            }

            return new PasswordChangeResult(true);
        }
    }

    /// <summary>
    /// The delegation client is passed here as ILocalApiMethods, so this request carries the user's
    /// delegated token and not the shared service token.
    /// </summary>
    private async Task<ItemResponse<string>> ChangePasswordAsync(ILocalApiMethods localApiMethods, string userName, string password, CancellationToken cancellationToken)
    {
        var passwordDto = new PasswordDto
        {
            UserName = userName,
            Password = password
        };

        return await localApiMethods.ChangePasswordAsync(passwordDto, cancellationToken);
    }

    /// <summary>
    /// Sets a password for an existing login; as with CreateUserAsync, the response is returned
    /// unchecked.
    /// </summary>
    public async Task<ItemResponse<string>> CreatePasswordAsync(string login, string password, CancellationToken cancellationToken)
    {
        var userDto = new BaseUserDto
        {
            UserName = login,
            Password = password
        };

        await SetKsIdAccessTokenAsync(cancellationToken);

        var response = await m_serviceIdClient.LocalApi.CreatePasswordAsync(userDto, cancellationToken);
        return response;
    }

    /// <summary>
    /// Updates one user. A transport or service error throws with the message alone, an empty or
    /// null status list throws "Incorrect data", and otherwise the first entry's status decides.
    /// </summary>
    public async Task<UserUpdateStatusDto> UpdateUserAsync(User ksIdUser, UpdateType updateType, CancellationToken cancellationToken)
    {
        var usersUpdateDto = new UsersUpdateDto
        {
            UpdateType = updateType,
            Users = new List<User> { ksIdUser }
        };

        await SetKsIdAccessTokenAsync(cancellationToken);

        var userStatusResponse = await m_serviceIdClient.LocalApi.UpdateUsersAsync(usersUpdateDto, cancellationToken);

        if (userStatusResponse.IsError)
        {
            throw new IdmException(userStatusResponse.Message);
        }

        if (userStatusResponse.Result == null || userStatusResponse.Result.Count == 0)
        {
            throw new IdmException("Incorrect data");
        }

        UserUpdateStatusDto updateStatus = userStatusResponse.Result[0];

        RaiseExceptionIfNotSuccess(
            updateStatus.Status,
            updateStatus.UserName);

        return updateStatus;
    }

    /// <summary>
    /// The email defaults to empty, so a lookup can be made by login alone. The response, error or
    /// not, goes back to the caller unchecked.
    /// </summary>
    public async Task<ItemResponse<User>> GetUserInfo(string login, string email = "", CancellationToken cancellationToken = default)
    {
        await SetKsIdAccessTokenAsync(cancellationToken);

        var response = await m_serviceIdClient.LocalApi.GetUserInfoAsync(login, 0, email, cancellationToken);

        return response;
    }

    /// <summary>
    /// 409 is tested before IsError, so a rejected password yields false instead of an exception.
    /// Other error codes throw, and a success returns the service's boolean.
    /// </summary>
    private async Task<bool> CheckPassword(ILocalApiMethods localApiMethods, string login, string password, CancellationToken cancellationToken = default)
    {
        var dto = new PasswordDto
        {
            UserName = login,
            Password = password
        };

        var response = await localApiMethods.CheckPasswordAsync(dto, cancellationToken);

        if (response.Code == (int)HttpStatusCode.Conflict)
        {
            return false;
        }

        if (response.IsError)
        {
            throw new IdmException($"{response.Code}: {response.Message}");
        }

        return response.Result;
    }

    /// <summary>
    /// Renames one user. Unlike the other status checks, a failure message names the caller's
    /// current login, not the name the service returns.
    /// </summary>
    public async Task<UserRenameStatusDto> RenameUsersAsync(string login, string newLogin, CancellationToken cancellationToken)
    {
        await SetKsIdAccessTokenAsync(cancellationToken);

        var dto = new RenameDto
        {
            CurrentName = login,
            NewName = newLogin
        };

        var usersDto = new UsersRenameDto
        {
            Users = new List<RenameDto> { dto }
        };

        var response = await m_serviceIdClient.LocalApi.RenameUsersAsync(usersDto, cancellationToken);

        if (response.IsError)
        {
            throw new IdmException($"{response.Code}: {response.Message}");
        }

        if (response.Result == null || response.Result.Count == 0)
        {
            throw new IdmException("Incorrect data");
        }

        UserRenameStatusDto updateStatus = response.Result[0];

        RaiseExceptionIfNotSuccess(updateStatus.Status, login);

        return updateStatus;
    }

    /// <summary>
    /// The permanent-block request is built, then Blocked is overwritten with isBlocked, so passing
    /// false sends an unblock through the same request.
    /// </summary>
    public async Task<UsersBlockStatusDto> DisableUserAsync(string ksIdUser, bool isBlocked, CancellationToken cancellationToken)
    {
        var usersBlock = UsersBlockDto.BlockPermanent(new[] { ksIdUser });
        usersBlock.Blocked = isBlocked;

        await SetKsIdAccessTokenAsync(cancellationToken);

        var response = await m_serviceIdClient.LocalApi.BlockUsersAsync(usersBlock, cancellationToken);

        if (response.IsError)
        {
            throw new IdmException($"{response.Code}: {response.Message}");
        }

        if (response.Result == null || response.Result.Count == 0)
        {
            throw new IdmException("Incorrect data");
        }

        UsersBlockStatusDto updateStatus = response.Result[0];

        RaiseExceptionIfNotSuccess(updateStatus.Status, updateStatus.UserName);

        return updateStatus;
    }

    public async Task<UsersBlockStatusDto> TemporarilyBlockUserAsync(string ksIdUser, TimeSpan blockDuration, DateTime? blockBegin, CancellationToken cancellationToken)
    {
        // A given blockBegin is converted to UTC, and DateTime values of unspecified kind are
        // treated as local time. A null blockBegin is passed on as null.
        var usersBlock = UsersBlockDto.BlockTemporarily(new[] { ksIdUser }, blockDuration, blockBegin?.ToUniversalTime());

        await SetKsIdAccessTokenAsync(cancellationToken);

        var response = await m_serviceIdClient.LocalApi.BlockUsersAsync(usersBlock, cancellationToken);

        if (response.IsError)
        {
            throw new IdmException($"{response.Code}: {response.Message}");
        }

        if (response.Result == null || response.Result.Count == 0)
        {
            throw new IdmException("Incorrect data");
        }

        UsersBlockStatusDto updateStatus = response.Result[0];

        RaiseExceptionIfNotSuccess(updateStatus.Status, updateStatus.UserName);

        return updateStatus;
    }

    public async Task<UsersBlockStatusDto> SetAccountExpirationDateAsync(string ksIdUser, DateTime? expirationDate, CancellationToken cancellationToken)
    {
        // A null expirationDate is sent as DateTime.MinValue with Blocked set to false below; a
        // given date is converted to UTC first.
        var usersBlock = UsersBlockDto.BlockExpiration(new[] { ksIdUser }, expirationDate?.ToUniversalTime() ?? DateTime.MinValue);

        if (expirationDate == null)
        {
            usersBlock.Blocked = false;
        }

        await SetKsIdAccessTokenAsync(cancellationToken);

        var response = await m_serviceIdClient.LocalApi.BlockUsersAsync(usersBlock, cancellationToken);

        if (response.IsError)
        {
            throw new IdmException($"{response.Code}: {response.Message}");
        }

        if (response.Result == null || response.Result.Count == 0)
        {
            throw new IdmException("Incorrect data");
        }

        UsersBlockStatusDto updateStatus = response.Result[0];

        RaiseExceptionIfNotSuccess(updateStatus.Status, updateStatus.UserName);

        return updateStatus;
    }

    /// <summary>
    /// Sends the whole list as one PasswordChange update. Only the overall IsError is checked; the
    /// per-user statuses in the response are not examined.
    /// </summary>
    public async Task SendUsersWithExpiredPwdAsync(List<User> users, CancellationToken cancellationToken = default)
    {
        var usersUpdateDto = new UsersUpdateDto
        {
            UpdateType = UpdateType.PasswordChange,
            Users = users
        };

        await SetKsIdAccessTokenAsync(cancellationToken);

        var userStatusResponse = await m_serviceIdClient.LocalApi.UpdateUsersAsync(usersUpdateDto, cancellationToken);

        if (userStatusResponse.IsError)
        {
            throw new IdmException(userStatusResponse.Message);
        }
    }

    /// <summary>
    /// Forwards the settings unchanged; a service error throws with its message alone.
    /// </summary>
    public async Task UpdateSettingsAsync(ServiceSettings settings, CancellationToken cancellationToken = default)
    {
        await SetKsIdAccessTokenAsync(cancellationToken);

        var response = await m_serviceIdClient.LocalApi.SetServiceSettingsAsync(settings, cancellationToken);

        if (response.IsError)
        {
            throw new IdmException(response.Message);
        }
    }

    /// <summary>
    /// Only 406 counts as a policy rejection here, unlike the password change, which also accepts
    /// 409. On success the returned string becomes RedirectUrl.
    /// </summary>
    public async Task<ExpiredPasswordChangeResult> UpdateExpiredPasswordAsync(string code, string password, CancellationToken cancellationToken = default)
    {
        await SetKsIdAccessTokenAsync(cancellationToken);

        var dto = new UpdateExpiredPasswordDto(code, password);

        var response = await m_serviceIdClient.LocalApi.UpdateExpiredPasswordAsync(dto, cancellationToken);

        if (response.IsError)
        {
            if (new[]
                {
                    (int) HttpStatusCode.NotAcceptable,
                }.Contains(response.Code))
            {
                return new ExpiredPasswordChangeResult(new PasswordPoliciesCheckResult(response.Message));
            }
            throw new IdmException($"{response.Code}: {response.Message}");
        }

        return new ExpiredPasswordChangeResult { RedirectUrl = response.Result };
    }

    /// <summary>
    /// Deletes one user by name, and the reply goes through the same error, empty-list and
    /// first-status checks as the update methods.
    /// </summary>
    public async Task<UserUpdateStatusDto> DeleteUserAsync(string userName, CancellationToken cancellationToken = default)
    {
        await SetKsIdAccessTokenAsync(cancellationToken);

        var usersDeleteDto = new UsersDeleteDto()
        {
            Users = new List<BaseUserDto> { new() { UserName = userName } },
        };

        var userStatusResponse = await m_serviceIdClient.LocalApi.DeleteUsersAsync(usersDeleteDto, cancellationToken);

        if (userStatusResponse.IsError)
        {
            throw new IdmException($"{userStatusResponse.Code}: {userStatusResponse.Message}");
        }

        if (userStatusResponse.Result == null || userStatusResponse.Result.Count == 0)
        {
            throw new IdmException("Incorrect data");
        }

        UserUpdateStatusDto updateStatus = userStatusResponse.Result[0];

        RaiseExceptionIfNotSuccess(updateStatus.Status, updateStatus.UserName);

        return updateStatus;
    }

    /// <summary>
    /// NotFound and Reserved each get their own localized message, and any other status except
    /// Success throws a generic update error. userName is substituted into whichever resource
    /// string is used. A Success status returns normally.
    /// </summary>
    private void RaiseExceptionIfNotSuccess(UserUpdateStatus status, string userName)
    {
        switch (status)
        {
            case UserUpdateStatus.NotFound:
                throw new IdmException(string.Format(LocalizableResources.IdmService_KsIdChangePasswordAsync_Не_удалось_найти_пользователя_в_KSID, userName));
            case UserUpdateStatus.Reserved:
                throw new IdmException(string.Format(LocalizableResources.IdmService_KsIdChangePasswordAsync_Пользователь_зарезервирован_, userName));
            default:
                {
                    if (status != UserUpdateStatus.Success)
                        throw new IdmException(string.Format(LocalizableResources.AuthenticationProvider_UpdateUserAsync_Ошибка_при_обновление_данных_пользователя__0__на_сервисе_KSID, userName));
                    break;
                }
        }
    }
}
