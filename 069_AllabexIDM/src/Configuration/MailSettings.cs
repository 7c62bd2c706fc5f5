using System;

using MailKit.Security;

#pragma warning disable CS8618

namespace Allabex.IDM.Configuration
{
    /// <summary>
    /// Настройки почтового сервиса
    /// </summary>
    [Serializable]
    public class MailSettings
    {
        /// <summary>
        /// логин аутентификации на SMTP-сервере
        /// </summary>
        public string Login { get; set; }

        /// <summary>
        /// пароль аутентификации на SMTP-сервере (если Authenticate = true)
        /// </summary>
        public string Password { get; set; } = "";

        /// <summary>
        /// хост (адрес) SMTP-сервера, через который нужно отправлять письма (например, 127.0.0.1)
        /// </summary>
        public string Host { get; set; }

        /// <summary>
        /// порт, на котором ожидает соединений SMTP-сервер (например, 587 - smtp over submission port)
        /// </summary>
        public int Port { get; set; }

        /// <summary>
        /// флаг для аутентификации (для GMail нужно обязательно)
        /// </summary>
        public bool Authenticate { get; set; }

        /// <summary>
        /// имя отправителя сообщения по умолчанию (например, "Центр управления")
        /// </summary>
        public string MailName { get; set; } = "";

        /// <summary>
        /// адрес почты, с которого будут рассылаться сообщения
        /// </summary>
        public string MailFrom { get; set; } = "";

        /// <summary>
        /// Вариант обеспечения безопасности подключения (скорее всего, то же самое, что и ssl)
        /// </summary>
        public SecureSocketOptions SecureSocketOptions { get; set; }

        /// <summary>
        /// параметры прокси-сервера
        /// </summary>
        public ProxySettings ProxySettings { get; set; } = new ProxySettings();

        /// <summary>
        /// проверять корректность серверного сертификата
        /// (true - валидация обязательна, отказ от сертификата, если он невалидный, false - валидация не обязательна, сертификат может не приниматься)
        /// </summary>
        public bool ValidateServerCertificate { get; set; } = true;

        /// <summary>
        /// флаг для включения использования прокси-сервера
        /// </summary>
        public bool UseProxy { get; set; }
    }
}
