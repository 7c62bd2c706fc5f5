using System;
using System.Configuration;
using System.Data.SqlClient;
using Allabex.Core.Configuration;
using Allabex.Core.Data;

namespace Allabex.SMEV.Service
{
    /// <summary>
    /// Вспмогательный класс работы с БД.
    /// </summary>
    public class ServiceDbHelper
    {
        /// <summary>
        /// Время ожидания выполнения команды в доменном слое. Сек.
        /// </summary>
        public static int CommandTimeout = 30;

        /// <summary>
        /// Превышение времени ожидания при подключении. Сек.
        /// </summary>
        public static int ConnectionTimeout = 30;

        /// <summary>
        /// Адрес сервиса.
        /// </summary>
        public static string ServiceUrl = string.Empty;

        /// <summary>
        /// Время ожидания ответа от сервиса в клиентском слое. Сек.
        /// </summary>
        public static int ServiceTimeout = 30;

        /// <summary>
        /// Сертификат.
        /// </summary>
        public static string ServiceCertificate = string.Empty;

        /// <summary>
        /// Время ожидания запроса на стороне сервиса в клиентском слое. Сек.
        /// </summary>
        public static int ClientFromServiceSideTimeout = 30;

        /// <summary>
        /// Имя культуры.
        /// </summary>
        public static string CultureName = null;

        /// <summary>
        /// Имя культуры вводится в настойках сервиса.
        /// </summary>
        public static bool AssignDbCultureName = false;

        /// <summary>
        /// Получение настроек подключения к БД.
        /// </summary>
        /// <param name="connectionName">Имя строки подключения.</param>
        /// <returns>Настройки подключения.</returns>
        public static ConnectionSettings GetConnectionSettings(string connectionName)
        {
            var builder = GetConnectionStringBuilder(connectionName);
            switch (builder)
            {
                case SqlConnectionStringBuilder sqlBuilder:
                    // The static fields are read at the time of the call, so they must be assigned
                    // before settings are requested.
                    return new ConnectionSettings(DataSourceTypes.SqlServer, "AllabexSmevService", sqlBuilder.UserID, sqlBuilder.Password, sqlBuilder.DataSource, sqlBuilder.InitialCatalog, CommandTimeout, ConnectionTimeout, sqlBuilder.IntegratedSecurity, ServiceUrl, ServiceTimeout, ServiceCertificate, ClientFromServiceSideTimeout, CultureName, AssignDbCultureName);
                default:
                    return null;
            }
        }

        private static System.Data.Common.DbConnectionStringBuilder GetConnectionStringBuilder(string connectionName)
        {
            // A missing or empty name throws, whereas a name that is not configured returns null.
            if (string.IsNullOrEmpty(connectionName)) throw new ArgumentNullException(nameof(connectionName));
            var settings = ConfigurationManager.ConnectionStrings[connectionName];
            if (null == settings) return null;

            if (string.IsNullOrEmpty(settings.ConnectionString)) return null;
            if (string.IsNullOrEmpty(settings.ProviderName))     return null;

            // GetFactory throws for a provider name that is not registered.
            var factory = System.Data.Common.DbProviderFactories.GetFactory(settings.ProviderName);
            var builder = factory.CreateConnectionStringBuilder();

            if (null == builder) return null;

            builder.ConnectionString = settings.ConnectionString;
            return builder;
        }
    }
}
