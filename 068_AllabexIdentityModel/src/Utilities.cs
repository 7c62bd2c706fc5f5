/*
 * Decodes base64url text by padding it to a multiple of four and mapping '_' and '-' back to '/'
 * and '+'.
 */
using System;

namespace Allabex.IdentityModel {
    public static class Utilities {

        public static byte[] FromBase64Url(this string base64Url)
        {
            // Example: a 6-character input leaves remainder 2, so "==" is appended.
            var padded = base64Url.Length % 4 == 0
                ? base64Url : base64Url + "====".Substring(base64Url.Length % 4);
            var base64 = padded.Replace("_", "/")
                                    .Replace("-", "+");
            return Convert.FromBase64String(base64);
        }

    }
}
