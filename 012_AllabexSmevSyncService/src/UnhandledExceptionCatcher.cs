using System;
using Allabex.Smev.Sync.Service.Platform;

namespace Allabex.Smev.Sync.Service
{
    /// <summary>
    ///     Класс перехвата необработанных исключений
    /// </summary>
    public static class UnhandledExceptionCatcher
    {
        #region Методы

        /// <summary>
        ///     Начать перехват необработанных исключений
        /// </summary>
        public static void Begin()
        {
            // Removing the handler first keeps exactly one subscription, so calling Begin
            // repeatedly still logs each exception once.
            AppDomain.CurrentDomain.UnhandledException -= CurrentDomain_UnhandledException;
            AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;
        }

        /// <summary>
        ///     Завершить перехват необработанных исключений
        /// </summary>
        public static void End()
        {
            AppDomain.CurrentDomain.UnhandledException -= CurrentDomain_UnhandledException;
        }
        
        /// <summary>
        ///     Обработчик события необработанного исключения
        /// </summary>
        /// <param name="sender">Источник</param>
        /// <param name="e">Аргумент</param>
        private static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            var exceptionObject = (Exception)e.ExceptionObject;

            // The handler only logs. Subscribing to UnhandledException does not keep the process
            // from terminating.
            PlatformLogger.LogError(exceptionObject, "Необработанное исключение");
        }

        #endregion
    }
}
