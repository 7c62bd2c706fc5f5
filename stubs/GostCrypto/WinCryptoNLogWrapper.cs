// Stands in for the logging hook of the WinCrypto library (Allabex.WinCrypto.WinCryptoNLogWrapper): the library
// writes its messages through the callback it is given.
namespace Allabex.WinCrypto
{
    public delegate void WinCryptoLogCallback(bool isError, string message, object[] parameters);

    public static class WinCryptoNLogWrapper
    {
        private static WinCryptoLogCallback s_log;

        public static bool IsInitialized => s_log != null;

        public static void Initialize(WinCryptoLogCallback log)
        {
            s_log = log;
        }

        /// <summary>
        /// Writes a message of the library through the callback, when there is one.
        /// </summary>
        public static void Log(bool isError, string message, params object[] parameters)
        {
            s_log?.Invoke(isError, message, parameters);
        }
    }
}
