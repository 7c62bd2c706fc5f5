/*
 * Sends any exception that reaches the application domain unhandled to SmevSync.LogError with a
 * fixed message; Init attaches the handler.
 */
using System;

namespace Allabex.Smev.Sync.Service
{
    public static class ExceptionHandler
    {
        /// <summary>
        /// Константа: постфикс сообщения.
        /// </summary>
        private const string UNHANDLED_EXCEPTION = @"Необработанное исключение";

        public static void Init()
        {
            // Removing before adding keeps repeated Init calls from attaching the handler twice,
            // which would log each exception twice.
            AppDomain.CurrentDomain.UnhandledException -= CurrentDomain_UnhandledException;
            AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;
        }

        private static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {   
            // ExceptionObject need not be an Exception; such objects reach LogError as null.
            SmevSync.LogError(e.ExceptionObject as Exception, UNHANDLED_EXCEPTION);
        }
    }
}
