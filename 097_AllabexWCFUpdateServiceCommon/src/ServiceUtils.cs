using System.Linq;
using System.Security.Cryptography;

namespace Allabex.WCF.UpdateService.Common
{
    public static class ServiceUtils
    {
        /// <summary>
        /// The MD5 of the bytes, 32 lowercase hex characters (as the checksums of update items).
        /// </summary>
        public static string CalcMD5Hash(byte[] data)
        {
            using (var md5 = MD5.Create())
                return string.Concat(md5.ComputeHash(data).Select(b => b.ToString("x2")).ToArray());
        }
    }
}
