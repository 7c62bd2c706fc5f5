using System;

namespace Allabex.Core.Security
{
    /// <summary>
    /// The reversible cipher of passwords kept in document fields (the form macros EncryptPassword and
    /// DecryptPassword write and read them). The values are shared by every client that opens the
    /// document, so the cipher needs the application's own key; no part shows that key or the
    /// algorithm, so both calls are refused rather than run with a key of our own making.
    /// </summary>
    public static class CryptoManager
    {
        private const string UnknownCipher = "Шифр паролей приложения не задан: его алгоритм и ключ неизвестны";

        /// <summary>The password in the form stored in a document field; refused (see the class).</summary>
        public static string Encrypt(string text)
        {
            throw new NotSupportedException(UnknownCipher);
        }

        /// <summary>The password back from its stored form; refused (see the class).</summary>
        public static string Decrypt(string text)
        {
            throw new NotSupportedException(UnknownCipher);
        }
    }
}
