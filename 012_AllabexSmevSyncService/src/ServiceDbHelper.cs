using System.Configuration;
using System.Data.Common;
using System.Data.SqlClient;
using Allabex.Core;
using Allabex.Core.Configuration;
using Allabex.Core.Data;

namespace Allabex.Smev.Sync.Service
{
    /// <summary>
    ///     Вспомогательный класс для работы базой данных
    /// </summary>
    public static class ServiceDbHelper
    {
        /// <summary>
        ///     Таймаут выполнения запросов на сервер базы данных по умолчанию
        /// </summary>
        public static int CommandTimeout = 30;

        /// <summary>
        ///     Таймаут ожидания для установления соединения с базой данных по умолчанию
        /// </summary>
        public static int ConnectionTimeout = 30;

        /// <summary>
        ///     Адрес веб-сервиса
        /// </summary>
        public static string ServiceUrl = "";

        /// <summary>
        ///     Таймаут ожидания ответа с сервера по умолчанию
        /// </summary>
        public static int ServiceTimeout = 30;

        /// <summary>
        ///     Путь к файлу сертификата
        /// </summary>
        public static string ServiceCertificate = "";

        /// <summary>
        ///     Получить настройки подключения к серверу базы данных из конфигурационного файла
        /// </summary>
        /// <returns>Настройки подключения к серверу базы данных</returns>
        public static ConnectionSettings GetConnectionSettings(string connectionName)
        {
            // Only providers whose builder is a SqlConnectionStringBuilder yield settings. Other
            // providers and missing or empty entries give null. For example, "Data
            // Source=srv;Initial Catalog=db;Integrated Security=True" gives srv, db, integrated
            // security on, and an empty user and password.
            var connectionBuilder = GetConnectionStringBuilder(connectionName) as SqlConnectionStringBuilder;

            if (connectionBuilder != null)
            {
                // The static timeout, URL and certificate fields are read at call time, so changes
                // to them apply to settings built afterwards.
                return new ConnectionSettings(
                    DataSourceTypes.MSSQLServer,
                    "AllabexSmevSyncService",
                    connectionBuilder.UserID,
                    connectionBuilder.Password,
                    connectionBuilder.DataSource,
                    connectionBuilder.InitialCatalog,
                    CommandTimeout,
                    ConnectionTimeout,
                    connectionBuilder.IntegratedSecurity,
                    ServiceUrl,
                    ServiceTimeout,
                    ServiceCertificate);
            }
            return null;
        }

        /// <summary>
        ///     Получить экземпляр класса компановщика строки подключения к серверу базы данных по имени
        /// </summary>
        /// <param name="connectionName">Имя, соответствующее элементу configuration/connectionStrings/add/@name</param>
        /// <returns>Экземпляр класса компановщика строки подключения к серверу базы данных</returns>
        private static DbConnectionStringBuilder GetConnectionStringBuilder(string connectionName)
        {
            if (string.IsNullOrEmpty(connectionName))
            {
                throw new System.ArgumentNullException("connectionName");
            }

            // This reads whichever file ConfigurationTools.SetAppConfigFile last selected.
            var connectionSettings = ConfigurationManager.ConnectionStrings[connectionName];

            if (connectionSettings == null)
            {
                return null;
            }

            if (string.IsNullOrEmpty(connectionSettings.ConnectionString) || string.IsNullOrEmpty(connectionSettings.ProviderName))
            {
                return null;
            }

            // GetFactory throws ArgumentException when the provider name is not registered; it
            // does not return null.
            var builder = DbProviderFactories
                .GetFactory(connectionSettings.ProviderName)
                .CreateConnectionStringBuilder();

            if (builder == null)
            {
                return null;
            }

            // Assigning the string parses it, so a malformed connection string throws
            // ArgumentException here.
            builder.ConnectionString = connectionSettings.ConnectionString;

            return builder;
        }
    }
}
