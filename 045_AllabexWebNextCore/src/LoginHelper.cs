/*
 * Works out the client IP of an HTTP request and decides whether it may reach a protected node.
 * GetRemoteIP starts from the connection address mapped to IPv4, may replace it with
 * X-Forwarded-For, and lets a configured custom header override both. AllowIP builds on it, logs
 * each attempt, admits loopback on non-Unix hosts, then matches the address against the
 * AdminCPAllowedIP masks. GetUserHostAddress instead passes the connection address and forwarded
 * header to a safe-list service.
 */
using System;
using System.Linq;
using System.Net;
using Allabex.Core;
using Allabex.Core.Configuration;
using Allabex.SafeListFilter.Interfaces;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Primitives;

namespace Allabex.WebNext.Core
{
    public static class LoginHelper
    {
        public static string GetRemoteIP(HttpContext httpContext, bool strict = false)
        {
            IPAddress ipAddress = httpContext.Features.Get<Microsoft.AspNetCore.Http.Features.IHttpConnectionFeature>()?.RemoteIpAddress;
            string remoteAddress = ipAddress?.MapToIPv4().ToString() ?? "";
            // Without strict the forwarded header is used whenever present; with strict only on
            // Unix when the direct peer is loopback, such as 127.0.0.1.
            if ((!strict || (OSEnvironment.Platform.IsUnix && ipAddress != null &&
                             (IPAddress.IsLoopback(ipAddress) || IPAddress.IsLoopback(ipAddress.MapToIPv4())))) &&
                httpContext.Request.Headers.TryGetValue("X-Forwarded-For", out var value))
                remoteAddress = (string)value;
            string customHeader = CustomSettings<SystemSettings, PlatformConfigSection>.Config.CustomClientIPHeader;
            // A configured custom header name always wins; if that header is missing the cast
            // yields null.
            if (!string.IsNullOrEmpty(customHeader))
                remoteAddress = (string)httpContext.Request.Headers[customHeader];

            return remoteAddress;
        }

        public static bool AllowIP(HttpContext httpContext, bool strict = false, ILogger logger = null)
        {
            string ip = GetRemoteIP(httpContext, strict);

            bool forwarded = httpContext.Request.Headers.ContainsKey("X-Forwarded-For");
            string forwardedFor = "";
            if (forwarded)
                forwardedFor = httpContext.Request.Headers["X-Forwarded-For"].ToString();
            // A present but empty X-Forwarded-For counts as not forwarded.
            forwarded = forwarded && !string.IsNullOrEmpty(forwardedFor);

            logger?.LogWarning($"Попытка входа на узел усиленной защиты с {ip} (X-Forwarded-For: [{forwardedFor}])");

            // Loopback skips the mask check only on non-Unix hosts and only without a forwarded
            // header.
            if (!OSEnvironment.Platform.IsUnix && !forwarded)
                if (ip is "127.0.0.1" or "0.0.0.1" or "::1")
                    return true;
            string ipMasks = CustomSettings<SystemSettings, PlatformConfigSection>.Config.Settings["AdminCPAllowedIP"];

            // With no masks configured, strict mode denies and non-strict mode allows.
            if (string.IsNullOrEmpty(ipMasks))
                return !strict;
            // Masks may be split by commas or semicolons with spaces, so "m1; m2" becomes the
            // entries m1 and m2.
            ipMasks = ipMasks.Replace(';', ',');
            ipMasks = ipMasks.Replace(" ", "");
            string[] arrIpMasks = ipMasks.Split(',');
            try
            {
                return arrIpMasks.Any(ipMask => Utils.IsInRange(ip, ipMask));
            }
            catch
            {
                // Any exception while matching masks denies access.
                return false;
            }
        }

        public static string GetUserHostAddress(HttpContext context, ISafeListService safeListService, ILogger logger)
        {
            StringValues h = context.Request.Headers["X-Forwarded-For"];
            string remoteAddrs = context.Connection.RemoteIpAddress?.ToString() ?? "[:NULL:]";

            try
            {
                // isFake only triggers a warning; the returned address is still used.
                string getHostAddress = safeListService.GetRemoteIpAddress(remoteAddrs, h, out var isFake);
                if (isFake)
                {
                    logger.LogWarning("GetRemoteIpAddress: {Addresses}, {UserHostAddress}", h, remoteAddrs);
                }

                return getHostAddress;
            }
            catch (Exception ex)
            {
                logger.LogError(ex, "GetRemoteIpAddress: {Addresses}, {UserHostAddress}", h, remoteAddrs);
                // On failure the raw connection address is returned, which is the literal [:NULL:]
                // when none exists.
                return remoteAddrs;
            }
        }
    }
}
