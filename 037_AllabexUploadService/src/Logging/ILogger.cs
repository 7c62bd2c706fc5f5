using System;

namespace Allabex.UploadService.Logging
{
    /// <summary>
    /// Logging interface; LogTrace and LogInfo differ only in level.
    /// </summary>
    public interface ILogger
    {
        /// <summary>
        /// Записывает с трассировку
        /// </summary>
        /// <param name="text"></param>
        void LogTrace(string text);

        /// <summary>
        /// Записывает с трассировку
        /// </summary>
        /// <param name="text"></param>
        void LogInfo(string text);
        
        /// <summary>
        /// Записывает ошибку
        /// </summary>
        /// <param name="error"></param>
        void LogError(Exception error);

        /// <summary>
        /// Записывает ошибку
        /// </summary>
        /// <param name="text"></param>
        /// <param name="error"></param>
        void LogError(string text, Exception error);

        /// <summary>
        /// Стирает лог
        /// </summary>
        void ClearLog();
    }
}
