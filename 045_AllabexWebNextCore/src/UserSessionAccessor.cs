using Allabex.WebNext.Core.Cache;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;

namespace Allabex.WebNext.Core;

/// <summary>
/// The user session of the current request: the session stored under the client id of the
/// request's sign-in, read once per request; null when the request has no client id or no session.
/// It serves the modules written on the web core (Allabex.Core.WebNext) too, with the same session.
/// </summary>
public class UserSessionAccessor : IUserSessionAccessor, Allabex.Core.WebNext.Models.Core.IUserSessionAccessor
{
    private readonly IUserSessionStorage m_userSessionStorage;
    private readonly ILogger<UserSessionAccessor> m_logger;
    private UserSession m_userSession;
    private bool m_loaded;

    public UserSessionAccessor(IHttpContextAccessor httpContextAccessor, IUserSessionStorage userSessionStorage, ILogger<UserSessionAccessor> logger)
    {
        HttpContext = httpContextAccessor.HttpContext;
        m_userSessionStorage = userSessionStorage;
        m_logger = logger;
    }

    public HttpContext HttpContext { get; set; }

    public string SourceDocument { get; set; }

    public UserSession UserSession
    {
        get
        {
            if (!m_loaded)
            {
                m_loaded = true;
                var clientId = HttpContext?.GetClientId();
                m_userSession = string.IsNullOrEmpty(clientId) ? null : m_userSessionStorage.Get(clientId);
                if (m_userSession == null)
                    m_logger.LogDebug("Запрос без сессии пользователя: {ClientId}", clientId);
            }
            return m_userSession;
        }
        set
        {
            m_loaded = true;
            m_userSession = value;
        }
    }

    /// <summary>
    /// The session as the web core names it; a session set through it must be this host's
    /// <see cref="Allabex.WebNext.Core.UserSession"/>.
    /// </summary>
    Allabex.Core.WebNext.Models.Core.UserSession Allabex.Core.WebNext.Models.Core.IUserSessionAccessor.UserSession
    {
        get => UserSession;
        set => UserSession = (UserSession)value;
    }
}
