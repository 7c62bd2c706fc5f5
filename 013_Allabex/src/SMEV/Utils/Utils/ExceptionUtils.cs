using System;
using System.Linq;
using System.Net;
using Allabex.Core.Utils;

namespace Allabex.Smev.Utils.Utils
{
    /// <summary>
    /// Logic errors are recognised only by marker text in the exception message: #MSG# for errors
    /// shown to the user, #NO_COME# for ones that must not reach processing.
    /// </summary>
    public static class ExceptionUtils
    {
        private const string MSG = "#MSG#";
        private const string NO_COME = "#NO_COME#";

        /// <summary>
        /// Получить сообщение ошибки логического исключения.
        /// </summary>
        /// <param name="exception"></param>
        /// <returns>Сообщение ошибки.</returns>
        public static String GetMessageOfLogicError(this Exception exception)
        {
            return GetMessageOfLogicError(exception.Message);
        }

        /// <summary>
        /// Получить сообщение ошибки логического исключения.
        /// </summary>
        /// <param name="message"></param>
        /// <returns>Сообщение ошибки.</returns>
        public static String GetMessageOfLogicError(this String message)
        {
            // #MSG# is cut first, then #NO_COME#, each at its first occurrence. For example,
            // "Fault #MSG#Record not found\n at X" becomes "Record not found".
            var index = message.IndexOf(MSG);
            if (index != -1)
            {
                message = message.Substring(index + MSG.Length);
            }

            index = message.IndexOf(NO_COME);
            if (index != -1)
            {
                message = message.Substring(index + NO_COME.Length);
            }

            // Only the first line is kept. With "\r\n" endings the cut lands on "\n", and Trim
            // removes the leftover "\r".
            index = message.IndexOf("\n");
            if (index == -1)
                index = message.IndexOf("\r\n");

            if (index != -1)
            {
                message = message.Substring(0, index);
            }

            return message.Trim();
        }

        /// <summary>
        /// Определить является ли исключение логическим.
        /// </summary>
        /// <param name="exception"></param>
        /// <returns>True - логическое исключение.</returns>
        public static Boolean IsExceptionOfLogic(this Exception exception)
        {
            return exception.Message.Contains(MSG);
        }

        /// <summary>
        /// Логическое исключения не должно дойти до обработки.
        /// </summary>
        /// <param name="exception"></param>
        /// <returns></returns>
        public static Boolean IsNoComeException(this Exception exception)
        {
            return exception.Message.Contains(NO_COME);
        }

        /// <summary>
        /// Определить является ли сообщение ошибки для логического исключения.
        /// </summary>
        /// <param name="message">Сообщение об ошибки.</param>
        /// <returns>True - логическое исключение.</returns>
        public static Boolean IsExceptionOfLogic(this String message)
        {
            return message.Contains(MSG);
        }

        /// <summary>
        /// Показать ошибку.
        /// </summary>
        /// <param name="exception"></param>
        public static void Show(this Exception exception)
        {
            Show(exception, null);
        }

        /// <summary>
        /// Показать ошибку.
        /// </summary>
        /// <param name="exception"></param>
        /// <param name="caption"></param>
        public static void Show(this Exception exception, string caption)
        {
            Show(exception, caption, null);
        }

        /// <summary>
        /// Показать ошибку.
        /// </summary>
        /// <param name="exception"></param>
        /// <param name="caption"></param>
        /// <param name="message"></param>
        public static void Show(this Exception exception, string caption,
            string message)
        {
            // A null exception shows and logs nothing.
            if (exception == null)
                return;

            // Logic errors are shown as warnings without logging. WebExceptions are logged and
            // then shown. Everything else goes to ErrorHelper, which is not given the message
            // argument.
            if (IsExceptionOfLogic(exception))
            {
                // An explicit message replaces the text extracted from the exception.
                ChooseBox.Show(message ?? GetMessageOfLogicError(exception), caption,
                    ChooseBoxButtons.OK, ChooseIcons.IconExclamation);
            }
            else if (exception is WebException)
            {
                exception.Log(message);

                ChooseBox.Show(message ?? exception.Message, caption,
                    ChooseBoxButtons.OK, ChooseIcons.IconExclamation);
            }
            else
            {
                ErrorHelper.ShowAndLogError(caption, exception.Message, exception);
            }
        }

        /// <summary>
        /// Записать ошибку в лог.
        /// </summary>
        /// <param name="exception"></param>
        /// <param name="message"></param>
        public static void Log(this Exception exception, String message)
        {
            // A null exception is ignored. The message may be null.
            if (exception != null)
            {
                Allabex.Core.Utils.ErrorHelper.LogError(message, exception);
            }
        }
    }
}
