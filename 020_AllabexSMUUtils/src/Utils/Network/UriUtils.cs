/*
 * Builds a Uri with a given port through UriBuilder. If the string or the port is invalid, it logs
 * the error and returns null instead of throwing, so callers must check for null.
 */
using System;
using Allabex.Core.Logging;

namespace Allabex.SMU.Utils.Utils.Network {
    public static class UriUtils  {

        public static Uri TryCreateUri(string uri, int port) {
            return TryCreateUriInternal(uri, (uriBuilder) => uriBuilder.Port = port);
        }

        private static Uri TryCreateUriInternal(string uri, Action<UriBuilder> configUriBuilder) {
            try {
                // UriBuilder treats a string with no scheme as http.
                var uriBuilder = new UriBuilder(uri);
                // The port setter throws for values outside -1 to 65535, and the catch below
                // handles that as well.
                if (configUriBuilder != null) configUriBuilder(uriBuilder);
                return uriBuilder.Uri;
            } catch (Exception ex) {
                Loggers.Main.Error("Ошибка при создании Uri", ex);
                return null;
            }
        }

    }
}
