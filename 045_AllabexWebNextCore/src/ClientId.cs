/*
 * HttpContext and HttpRequest extensions for client identifiers. The permanent ID is delegated to
 * the user principal, while a temporary one is a GUID string kept in the session under the
 * clientId key. GetTempClientId turns a missing value or any session failure into an empty string,
 * and GetOrCreateTempClientId reuses a non-empty stored ID before generating one.
 */
using System;
using Allabex.WebNext.Core.Extensions;
using Microsoft.AspNetCore.Http;

namespace Allabex.WebNext.Core
{
    public static class ClientId
    {
        private const string CLIENT_ID = "clientId";
        
        /// <summary>
        /// Получает ID клиента
        /// </summary>
        public static string GetClientId(this HttpContext context)
        {
            return context.User.GetClientId();
        }

        /// <summary>
        /// Получает ID клиента
        /// </summary>
        public static string GetClientId(this HttpRequest request)
        {
            return request.HttpContext.User.GetClientId();
        }
        
        public static string CreateClientId(this HttpContext context)
        {
            // Always generates a new GUID, overwriting any ID already in the session.
            var clientId = $"{Guid.NewGuid()}";
            context.Session.SetString(CLIENT_ID, clientId);
            return clientId;
        }
        
        public static string GetTempClientId(this HttpContext context)
        {
            try
            {
                return context.Session.GetString(CLIENT_ID) ?? string.Empty;
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        public static string GetOrCreateTempClientId(this HttpContext context)
        {
            var clientId = context.GetTempClientId();
            if (!String.IsNullOrEmpty(clientId))
                return clientId;
            clientId = $"{Guid.NewGuid()}";
            context.Session.SetString(CLIENT_ID, clientId);
            return clientId;
        }
    }
}
