using System;
using System.Security.Cryptography;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;

namespace Allabex.WebNext.Core.Extensions;

/// <summary>
/// The ids a session signed in through the authentication service keeps for the licence protection module
/// (<see cref="UserSession.XpksId"/>, <see cref="UserSession.Rsa"/>): the client's id and the session's own key pair.
/// Neither is a licence: the licence is the licence server's alone (RegistrationModel.TryConnectAsync asks it).
/// </summary>
public static class LicenceProtectionExtensions
{
    /// <summary>
    /// A new id of the client at the licence protection module, logged with the client's address.
    /// </summary>
    public static string CreateXpksId(this HttpContext httpContext, ILogger logger)
    {
        var xpksId = Guid.NewGuid().ToString("N");
        logger.LogDebug("Клиент {Address}: идентификатор модуля защиты {XpksId}", httpContext.Connection.RemoteIpAddress, xpksId);
        return xpksId;
    }

    /// <summary>
    /// A new RSA key pair of the session (as XML with its private part, which the session keeps on the server).
    /// </summary>
    public static string GetRsa(this HttpContext httpContext)
    {
        using var rsa = RSA.Create(2048);
        return rsa.ToXmlString(true);
    }
}
