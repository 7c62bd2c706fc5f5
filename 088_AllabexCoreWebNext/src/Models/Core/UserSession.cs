using Allabex.Core.Data;
using Allabex.Core.Exceptions;
using Allabex.Core.WebNext.Models.Cache;
using Allabex.DbClient;
using Microsoft.Extensions.Logging;

namespace Allabex.Core.WebNext.Models.Core;

/// <summary>
/// Session of a signed-in user of the web client, kept in <see cref="IUserSessionStorage"/> under
/// the client id of the browser that signed in.
/// </summary>
public class UserSession
{
    /// <summary>
    /// Id of the user in the application's database.
    /// </summary>
    public int Id { get; set; }

    /// <summary>
    /// Client id the session is stored under.
    /// </summary>
    public string ClientId { get; set; }

    /// <summary>
    /// Login of the user.
    /// </summary>
    public string Name { get; set; }

    /// <summary>
    /// Name of the user at the OpenID provider; empty when the user signed in with a login.
    /// </summary>
    public string OpenIdName { get; set; }

    /// <summary>
    /// Password the user signed in with.
    /// </summary>
    public string Password { get; set; }

    /// <summary>
    /// The user has passed sign-in.
    /// </summary>
    public bool Authorized { get; set; }

    /// <summary>
    /// The user is an administrator.
    /// </summary>
    public bool IsAdmin { get; set; }

    /// <summary>
    /// Connection of the session to the application's database.
    /// </summary>
    public ConnectionSettings ConnectionSettings { get; set; }

    /// <summary>
    /// Data source the session works with.
    /// </summary>
    public DataSource DataSource { get; set; }

    /// <summary>
    /// Data sources of the other complexes the session is connected to besides its own.
    /// </summary>
    public List<DataSource> AlternativeDataSources { get; set; } = new List<DataSource>();

    /// <summary>
    /// Address of the application as the user's client reaches it (ending with "/"), for links and
    /// redirects back to it.
    /// </summary>
    public string RealServerAddress { get; set; }

    /// <summary>
    /// The complex the user's database belongs to; null before the sign-in read it.
    /// </summary>
    public Allabex.Core.DomainObjects.ProjectClassOutcome ProjectClass { get; set; }

    /// <summary>
    /// Stops an action meant for administrators: a session of a user who is not one throws
    /// <see cref="AuthorizationException"/>.
    /// </summary>
    public void CheckIsAdmin()
    {
        if (!IsAdmin)
            throw new AuthorizationException("Действие доступно только администратору");
    }

    /// <summary>
    /// Stops an action meant for system administrators of the database: a session whose connection
    /// user is not one throws <see cref="AuthorizationException"/>.
    /// </summary>
    public void CheckIsSysAdmin()
    {
        if (ConnectionSettings?.UserIsSysAdmin != true)
            throw new AuthorizationException("Действие доступно только системному администратору");
    }

    /// <summary>
    /// Finds the session stored under the client id. A missing session throws
    /// <see cref="AuthorizationException"/>, or gives null when <paramref name="raiseException"/> is false.
    /// </summary>
    public static async Task<UserSession> GetCurrentUserAsync(string clientId, ILogger logger, IUserSessionStorage userSessionStorage,
        bool raiseException = true, CancellationToken cancellationToken = default)
    {
        var userSession = string.IsNullOrEmpty(clientId) ? null : await userSessionStorage.GetAsync(clientId);
        if (userSession == null)
        {
            logger.LogWarning("Сессия пользователя не найдена: {ClientId}", clientId);
            if (raiseException)
                throw new AuthorizationException();
        }
        return userSession;
    }
}
