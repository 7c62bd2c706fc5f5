using System;

namespace Allabex.SMU.DomainObjects.Web.Utils
{
    public static class UriUtils
    {
        public static Uri GetHostUri(this Uri uri)
        {
            if (uri == null)
                return null;

            var uriBuilder = new UriBuilder(uri) { Path = string.Empty, Query = string.Empty, Fragment = string.Empty, Port = -1 };

            return uriBuilder.Uri;
        }
    }
}
