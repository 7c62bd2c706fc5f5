using System;
using System.IO;

namespace Allabex.Core.Utils
{
    /// <summary>
    /// Helpers for addresses.
    /// </summary>
    public static class UriHelper
    {
        /// <summary>
        /// The address without the user name and password of its user info.
        /// </summary>
        public static string GetUriWithoutUserNameAndPassword(UriBuilder address)
        {
            var builder = new UriBuilder(address.Uri) { UserName = string.Empty, Password = string.Empty };
            return builder.Uri.ToString();
        }

        /// <summary>
        /// The file: address of a file name.
        /// </summary>
        public static string ConvertFileNameToUri(string fileName)
        {
            return new Uri(Path.GetFullPath(fileName)).AbsoluteUri;
        }
    }
}
