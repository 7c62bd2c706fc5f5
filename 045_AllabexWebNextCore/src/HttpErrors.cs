/*
 * Turns an HttpException into a CustomHttpError for display, using a fixed Russian title and
 * recommendation text. GetHttpError splits the exception message into lines and reads the request,
 * the status line and a body from fixed positions. It passes the status line through
 * TranslateHttpErrorMessage, which swaps a recognised status code for a Russian description.
 */
using System;
using System.Linq;
using System.Text;
using Allabex.UploadService.Client;

namespace Allabex.WebNext.Core
{
    public static class HttpErrors
    {
        public static CustomHttpError GetHttpError(HttpException exception)
        {
            string title = "Сервер или шлюз сети сообщил об ошибке транспорта!";
            string recommendations = "Ознакомтесь с содержимым ответа и исправьте проблему, либо обратитесь к администратору узла";
            // The message must have at least three lines: index 1 is read as the request and index
            // 2 as the status line, so a shorter message throws IndexOutOfRangeException.
            string[] httpInnerErrors = exception.Message.Split('\n');
            // Splitting on '\n' leaves a trailing '\r' from CRLF line endings, and that is
            // replaced with a space here.
            string request = httpInnerErrors[1].Replace('\n', ' ').Replace('\r',' ');
            string httpError = httpInnerErrors[2].Replace('\n', ' ').Replace('\r',' ');
            StringBuilder text = new StringBuilder();
            // The body starts at index 3. Lines are joined with no separator, and the loop stops
            // after the first line containing "</html>", which is kept. Anything after it is
            // dropped.
            for (int i = 3; i < httpInnerErrors.Length; i++)
            {
                text.Append(httpInnerErrors[i]);
                if (httpInnerErrors[i].Contains("</html>", StringComparison.InvariantCultureIgnoreCase))
                {
                    break;
                }
            }
            return new CustomHttpError
            {
                Title = title,
                Recommendations = recommendations,
                HttpError = TranslateHttpErrorMessage(httpError),
                Request = request,
                Text = text.ToString(),
                Error = null
            };
        }

        /// <summary>
        /// Checks codes in a fixed order by substring, so the first match wins. "Response status
        /// code 404 (Not Found)" returns the 404 text, and a string holding both "500" and "400"
        /// gets the 400 text. Codes not listed, such as 406 or 501, return the input unchanged.
        /// </summary>
        public static string TranslateHttpErrorMessage(string messageCode)
            {
                if (messageCode.Contains("400", StringComparison.InvariantCultureIgnoreCase))
                    return "400 - Запрос некорректен";
                else if (messageCode.Contains("401", StringComparison.InvariantCultureIgnoreCase))
                    return "401 - Необходима авторизация";
                else if (messageCode.Contains("402", StringComparison.InvariantCultureIgnoreCase))
                    return "402 - Необходима оплата";
                else if (messageCode.Contains("403", StringComparison.InvariantCultureIgnoreCase))
                    return "403 - Отправка данного запроса (файла) запрещена";
                else if (messageCode.Contains("404", StringComparison.InvariantCultureIgnoreCase))
                    return "404 - Не найден ресурс. Возможно удален или запрос некорректен";
                else if (messageCode.Contains("405", StringComparison.InvariantCultureIgnoreCase))
                    return "405 - Данный метод не поддерживается, либо контроль его не разрешает";
                else if (messageCode.Contains("407", StringComparison.InvariantCultureIgnoreCase))
                    return "407 - Требуется авторизация на прокси-сервере";
                else if (messageCode.Contains("408", StringComparison.InvariantCultureIgnoreCase))
                    return "408 - Время запроса истекло. Уменьшите запрос или увеличьте таймаут";
                else if (messageCode.Contains("500", StringComparison.InvariantCultureIgnoreCase))
                    return "500 - Внутренняя ошибка сервера";
                else if (messageCode.Contains("502", StringComparison.InvariantCultureIgnoreCase))
                    return "502 - Шлюз (промежуточный узел) не может подключиться к серверу";
                else if (messageCode.Contains("503", StringComparison.InvariantCultureIgnoreCase))
                    return "503 - Сервис временно недоступен";
                else if (messageCode.Contains("504", StringComparison.InvariantCultureIgnoreCase))
                    return "504 - Таймаут шлюза (промежуточного узла)";
                else 
                    return messageCode;
            }
    }
}
