using System;

namespace Allabex.ApplicationUpdate.Mono.Logger
{
    /// <summary>
    /// Класс, описывающий фабрику логгеров.
    /// </summary>
    public class LoggerFactory
    {
        #region construct/destruct

        /// <summary>
        /// Конструктор класса по умолчанию.
        /// </summary>
        public LoggerFactory()
        {
        }

        #endregion

        #region public methods

        /// <summary>
        /// Создать логгер.
        /// </summary>
        /// <param name="logInfo">Информация для создания логгера.</param>
        /// <returns>Созданный логгер.</returns>
        /// <remarks>Тип создаваемого логгера определяется генератором информации.</remarks>
        public static BaseLogger CreateLogger(BaseLoggerInfo logInfo)
        {
            // Only the two known info types are recognized; any other subtype or a null argument
            // falls through to the exception.
            if (logInfo is UpdateLoggerInfo)
                return new UpdateLogger((UpdateLoggerInfo)logInfo);
            else if (logInfo is NLogLoggerInfo)
                return new NLogLogger((NLogLoggerInfo)logInfo);
            else
                throw new Exception("Попытка создать неизвестный тип логгера. Предварительно зарегистрируйте логгер командой RegisterLogger.");
        }
        /// <summary>
        /// Зарегистрировать логгер в фабрике.
        /// </summary>
        /// <exception cref="NotImplementedException"></exception>
        public static void RegisterLogger()
        {
            // Calling this always throws, so no new logger types can be added at run time yet.
            throw new NotImplementedException("Метод RegisterLogger() пока не реализован.");
        }

        #endregion
    }
}
