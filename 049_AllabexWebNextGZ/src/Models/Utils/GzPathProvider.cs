/*
 * Returns the per-user folder temp/UserCommon/<user name> under the application's physical path,
 * creating it if it does not exist.
 */
using Allabex.Core.WebNext.Models;
using Allabex.Core.WebNext.Models.Core;

namespace Allabex.WebNext.GZ.Models.Utils
{
    public static class GzPathProvider
    {
        public static string UserCommon(UserSession userSession)
        {
            string path = Path.Combine(PathProvider.PhysicalPath, "temp", "UserCommon", userSession.Name);
            // CreateDirectory also creates any missing parent folders, so temp and UserCommon do
            // not have to exist beforehand.
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }

            return path;
        }
    }
}
