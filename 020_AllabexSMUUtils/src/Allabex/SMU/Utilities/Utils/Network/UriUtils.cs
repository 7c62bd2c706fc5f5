/*
 * Builds a Uri from a string, with the port forced through UriBuilder. Any exception from parsing
 * or from setting the port is logged to the main logger and gives null, so callers must check the
 * result.
 */
using Allabex.Core.Logging;
using System;

namespace Allabex.SMU.Utilities.Utils.Network
{
    public static class UriUtils
    {
        public static Uri TryCreateUri(string uri, int port)
        {
            return TryCreateUriInternal(uri, uriBuilder => uriBuilder.Port = port);
        }

        private static Uri TryCreateUriInternal(string uri, Action<UriBuilder> configUriBuilder)
        {
            try
            {
                var uriBuilder = new UriBuilder(uri);

                configUriBuilder?.Invoke(uriBuilder);

                return uriBuilder.Uri;
            }
            catch(Exception ex)
            {
                Loggers.Main.Error("Ошибка при создании Uri", ex);
                return null;
            }
        }
    }
}
