/*
 * Extends byte arrays with an MD5 digest as text: each hash byte is written in order as two
 * lowercase hex digits, so the 16-byte digest becomes a 32-character string.
 */
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace Allabex.WCF.Common
{
    public static class ArrayExtensions
    {
        public static string CalcMD5Hash(this byte[] data)
        {
            try
            {
                StringBuilder sb = new StringBuilder();
                using (MD5 md5 = MD5.Create())
                {
                    byte[] hashBytes = md5.ComputeHash(data);
                    foreach (byte b in hashBytes)
                    {
                        sb.Append(b.ToString("x2"));
                    }
                }
                return sb.ToString();
            }
            catch (Exception ex)
            {
                // Any failure is rethrown as a plain Exception that keeps the original as its
                // inner exception.
                throw new Exception("Ошибка при вычислении хэш кода.", ex);
            }
        }
    }
}
