using Allabex.Core.WebNext.Models.Cache;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;

namespace Allabex.Core.WebNext.Models.Core;

/// <summary>
/// Finds the session of the request by the client id claim of its sign-in. The session is looked up
/// once per request; a request without a stored session has none (null).
/// </summary>
public class UserSessionAccessor : IUserSessionAccessor
{
    /// <summary>
    /// Claim of the sign-in that holds the client id.
    /// </summary>
    public const string CLIENT_ID_CLAIM = "clientId";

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
                var clientId = GetClientId(HttpContext);
                m_userSession = Stamp(string.IsNullOrEmpty(clientId) ? null : m_userSessionStorage.Get(clientId));
                if (m_userSession == null)
                    m_logger.LogDebug("Запрос без сессии пользователя: {ClientId}", clientId);
            }
            return m_userSession;
        }
        set
        {
            m_loaded = true;
            m_userSession = Stamp(value);
        }
    }

    /// <summary>
    /// A session met in a request learns the address its client reaches the application by
    /// (scheme, host and path base, ending with "/"), for links and redirects back to it.
    /// </summary>
    private UserSession Stamp(UserSession session)
    {
        if (session != null && HttpContext != null && string.IsNullOrEmpty(session.RealServerAddress))
            session.RealServerAddress = $"{HttpContext.Request.Scheme}://{HttpContext.Request.Host}{HttpContext.Request.PathBase}/";
        return session;
    }

    /// <summary>
    /// Client id the request carries in its sign-in; null when it carries none.
    /// </summary>
    public static string GetClientId(HttpContext context)
    {
        return context?.User.FindFirst(CLIENT_ID_CLAIM)?.Value;
    }
}
