/*
 * Routes the WinCrypto wrapper's logging to the main logger. InitializeLog registers Log once, and
 * Log sends errors to ErrorFormat and the rest to InfoFormat.
 */
using Allabex.Core.Logging;

namespace Allabex.SMEV.WS.Cryptography
{
    public static class WinCryptoLog
    {
        private static readonly object m_lock = new object();

        public static void InitializeLog()
        {
            // The lock makes the check and the registration one step, so concurrent callers cannot
            // register twice.
            lock (m_lock)
            {
                if (Allabex.WinCrypto.WinCryptoNLogWrapper.IsInitialized)
                    return;

                Allabex.WinCrypto.WinCryptoNLogWrapper.Initialize(Log);
            }
        }

        public static void Log(bool isError, string message, object[] parameters)
        {
            if (isError)
            {
                Loggers.Main.ErrorFormat(message, parameters);
            }
            else
            {
                Loggers.Main.InfoFormat(message, parameters);
            }
        }
    }
}
