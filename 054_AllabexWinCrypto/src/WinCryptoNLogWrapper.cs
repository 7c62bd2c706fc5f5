using System;

namespace Allabex.WinCrypto
{
    /// <summary>
    /// Passes the library's log messages on to the host's logger, set once through Initialize;
    /// before that the messages are dropped.
    /// </summary>
    public static class WinCryptoNLogWrapper
    {
        private static Action<bool, string, object[]> m_Log;

        public static bool IsInitialized
        {
            get { return m_Log != null; }
        }

        /// <summary>
        /// Sets the host's logger: it receives an error flag, a format string and its arguments.
        /// </summary>
        public static void Initialize(Action<bool, string, object[]> log)
        {
            m_Log = log;
        }

        public static void InfoFormat(string format, params object[] args)
        {
            var log = m_Log;
            if (log != null)
                log(false, format, args);
        }

        public static void ErrorFormat(string format, params object[] args)
        {
            var log = m_Log;
            if (log != null)
                log(true, format, args);
        }
    }
}
