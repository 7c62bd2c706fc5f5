using System;
using Microsoft.AspNetCore.Http;

namespace Allabex.UploadService.MVC
{
    public static class HttpRequestExtensions
    {
        /// <summary>
        /// A user agent starting with "Mozilla/" or "Opera/" is a browser; an empty one never is.
        /// </summary>
        public static bool IsBrowserRequest(this HttpRequest request)
        {
            string userAgent = request.Headers.UserAgent.ToString();
            if (String.IsNullOrWhiteSpace(userAgent))
                return false;
            return userAgent.StartsWith("Mozilla/") || userAgent.StartsWith("Opera/");
        }
    }
}
