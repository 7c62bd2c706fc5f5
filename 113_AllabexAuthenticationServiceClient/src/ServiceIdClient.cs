/*
 * Wraps one HttpClient whose base address points at the identity service. Each interface method
 * sends its request to a path under "localapi/": all but one are POSTs whose body PostAsync turns
 * into JSON, and GetUserInfoAsync is a GET with its arguments in the query string. Every request
 * goes through SendAsync. SendAsync reads the answer's body as text and turns it into an
 * ItemResponse. The token set by SetBearerToken sits in the client's default headers, so it
 * applies to every call made after it.
 */
using System.Net.Http.Headers;
using System.Text;
using Allabex.AuthenticationService.Common.Dto;
using Allabex.AuthenticationService.Common.Interfaces;
using Allabex.AuthenticationService.Common.Models;
using Allabex.AuthenticationService.Common.Response;
using Newtonsoft.Json;

namespace Allabex.AuthenticationService.Client;

/// <summary>
/// Typed HttpClient of the identity service (base address: the service's address). Requests and
/// results are JSON; an answer other than 2xx becomes an error response with its status code and
/// the text of its body.
/// </summary>
public class ServiceIdClient : ILocalApiMethods, IDisposable
{
    /// <summary>
    /// This path is relative and resolved against the client's base address, so that address should
    /// end in "/" for "localapi/" to be appended rather than replace its last segment.
    /// </summary>
    private const string LOCAL_API = "localapi/";

    private readonly HttpClient m_httpClient;

    public ServiceIdClient(HttpClient httpClient)
    {
        m_httpClient = httpClient;
    }

    /// <summary>
    /// Methods of the local API, called with the bearer token set last.
    /// </summary>
    public ILocalApiMethods LocalApi => this;

    public void SetBearerToken(string token)
    {
        // A null or empty token removes the Authorization header. The header lives on the shared
        // client, so the change affects all later requests, including ones already running on
        // other threads.
        m_httpClient.DefaultRequestHeaders.Authorization = string.IsNullOrEmpty(token) ? null : new AuthenticationHeaderValue("Bearer", token);
    }

    public Task<ItemResponse<List<UserCreateStatusDto>>> CreateUsersAsync(UsersCreateDto dto, CancellationToken cancellationToken = default) =>
        PostAsync<List<UserCreateStatusDto>>("users/create", dto, cancellationToken);

    public Task<ItemResponse<List<UserUpdateStatusDto>>> UpdateUsersAsync(UsersUpdateDto dto, CancellationToken cancellationToken = default) =>
        PostAsync<List<UserUpdateStatusDto>>("users/update", dto, cancellationToken);

    public Task<ItemResponse<List<UserUpdateStatusDto>>> DeleteUsersAsync(UsersDeleteDto dto, CancellationToken cancellationToken = default) =>
        PostAsync<List<UserUpdateStatusDto>>("users/delete", dto, cancellationToken);

    public Task<ItemResponse<List<UserRenameStatusDto>>> RenameUsersAsync(UsersRenameDto dto, CancellationToken cancellationToken = default) =>
        PostAsync<List<UserRenameStatusDto>>("users/rename", dto, cancellationToken);

    public Task<ItemResponse<List<UsersBlockStatusDto>>> BlockUsersAsync(UsersBlockDto dto, CancellationToken cancellationToken = default) =>
        PostAsync<List<UsersBlockStatusDto>>("users/block", dto, cancellationToken);

    /// <summary>
    /// Null names and e-mails are sent as empty values, and id is always sent. For example,
    /// userName "a b", id 0 and email null give "users/info?userName=a%20b&amp;id=0&amp;email=".
    /// </summary>
    public Task<ItemResponse<User>> GetUserInfoAsync(string userName, int id, string email, CancellationToken cancellationToken = default) =>
        SendAsync<User>(new HttpRequestMessage(HttpMethod.Get,
            $"{LOCAL_API}users/info?userName={Uri.EscapeDataString(userName ?? "")}&id={id}&email={Uri.EscapeDataString(email ?? "")}"), cancellationToken);

    public Task<ItemResponse<bool>> CheckPasswordAsync(PasswordDto dto, CancellationToken cancellationToken = default) =>
        PostAsync<bool>("password/check", dto, cancellationToken);

    public Task<ItemResponse<string>> ChangePasswordAsync(PasswordDto dto, CancellationToken cancellationToken = default) =>
        PostAsync<string>("password/change", dto, cancellationToken);

    public Task<ItemResponse<string>> CreatePasswordAsync(BaseUserDto dto, CancellationToken cancellationToken = default) =>
        PostAsync<string>("password/create", dto, cancellationToken);

    public Task<ItemResponse<string>> UpdateExpiredPasswordAsync(UpdateExpiredPasswordDto dto, CancellationToken cancellationToken = default) =>
        PostAsync<string>("password/expired", dto, cancellationToken);

    public Task<ItemResponse<string>> SetServiceSettingsAsync(ServiceSettings settings, CancellationToken cancellationToken = default) =>
        PostAsync<string>("settings", settings, cancellationToken);

    private Task<ItemResponse<T>> PostAsync<T>(string method, object body, CancellationToken cancellationToken)
    {
        // The body goes through Newtonsoft's default settings, so a null body is sent as the JSON
        // text null.
        return SendAsync<T>(new HttpRequestMessage(HttpMethod.Post, LOCAL_API + method)
        {
            Content = new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json")
        }, cancellationToken);
    }

    private async Task<ItemResponse<T>> SendAsync<T>(HttpRequestMessage request, CancellationToken cancellationToken)
    {
        // The request is disposed once the answer arrives, so a request message cannot be reused
        // after this call.
        using (request)
        using (var response = await m_httpClient.SendAsync(request, cancellationToken))
        {
            var text = await response.Content.ReadAsStringAsync(cancellationToken);
            if (!response.IsSuccessStatusCode)
            {
                // When the error body is empty, the reason phrase is used. For example, a 409 with
                // no body gives IsError true, Code 409 and Message "Conflict".
                return new ItemResponse<T>((int)response.StatusCode, string.IsNullOrEmpty(text) ? response.ReasonPhrase : text);
            }

            // On success, Code holds the actual 2xx status, such as 200 or 201, and IsError stays
            // false.
            return new ItemResponse<T>(JsonConvert.DeserializeObject<T>(text)) { Code = (int)response.StatusCode };
        }
    }

    public void Dispose()
    {
        // Disposes the HttpClient passed to the constructor, so that client must not be used
        // elsewhere after this.
        m_httpClient.Dispose();
    }
}
