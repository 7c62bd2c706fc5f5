using Allabex.Core.Exceptions;
using System;
using System.Text;



namespace Allabex.WebNext.Core
{
    /// <summary>
    /// Error payload sent to the client; the lower-case flag names are part of the serialized
    /// contract, so renaming them changes what the client receives.
    /// </summary>
    [Serializable]
    public class ErrorInfo
    {
        public ErrorInfo()
        {
        }

        public bool success { get; set; }

        /// <summary>
        /// Defaults to true so a freshly built instance is reported as an error unless cleared.
        /// </summary>
        public bool isError { get; set; } = true;

        public bool isUnauthorized { get ; set; }
        
        /// <summary>
        /// Ошибка, требующее перезагрузки клиента. В качестве примера: истекла сессия, из-за этого странице нужно перезагрузиться и получить валидное сообщение об ошибке
        /// </summary>
        public bool isClient { get; set; }

        /// <summary>
        /// Ошибка, сообщающая о том, что на другой машине открыт такой же проект с такими же логином / паролем.
        /// Это нужно, чтобы клиент показывал понятное сообщение вместо того, чтобы показывать сообщение об истечении сессии
        /// </summary>
        public bool isSessionAlreadyExists { get; set; }

        public bool isSessionMismatch { get; set; }

        public bool reload { get; set; }

        public bool forceLogout { get;set; }

        public string Text { get; set; }

        public string AddInfo { get; set; }

        public string DetailInfo { get; set; }

        public string MailTo { get; set; }

        public string Recommendations { get; set; }

        /// <summary>
        /// При значении true не выводит модальное окно с ошибкой. Просто пишет в консоль. Например для Jquery ajax hook-а
        /// </summary>
        public bool IsInformative { get; set; }

        /// <summary>
        /// Тип ошибки. "Warn" - подфиолетовая. "Error" - бордовая.
        /// </summary>
        public ExceptionType Type { get; set; }

        /// <summary>
        /// Продукт, в котором появилась ошибка.
        /// </summary>
        public string ProductName { get; set; }

        /// <summary>
        /// Версия продукта, в котором появилась ошибка.
        /// </summary>
        public string ProductVersion { get; set; }

        /// <summary>
        /// Информация о сервисе, выведшем ошибку
        /// </summary>
        public string ServiceInfo { get; set; }

        /// <summary>
        /// Информация об операционной системе, на которой произошла ошибка
        /// </summary>
        public string SysInfo { get; set; }

        /// <summary>
        /// Информация о пользователе, с которого произошла ошибка
        /// </summary>
        public string UserInfo { get; set; }

        /// <summary>
        /// Уникальный идентификатор ошибки
        /// </summary>
        public Guid Id { get; set; }

        public int? StatusCode { get; set; }

        public string StatusText { get; set; }

        public string GetFullEnvironmentInfo(string newLine)
        {
            // Each part ends with newLine even when empty, so the result always has four lines; a
            // null product and version still give a line with a single space.
            var result = new StringBuilder()
            .Append($"{ProductName} {ProductVersion}"+ newLine)
            .Append($"{ServiceInfo}"+ newLine)
            .Append($"{UserInfo}" + newLine)
            .Append($"{SysInfo}" + newLine)
            .ToString();

            return result;
        }

        /// <summary>
        /// Always yields three lines, with empty ones for null parts.
        /// </summary>
        public string GetFullErrorInfo(string newLine = "\n")
        {
            var result = new StringBuilder()
            .Append(Text + newLine)
            .Append(AddInfo + newLine)
            .Append(DetailInfo + newLine)
            .ToString();

            return result;
        }
    }
}
