using System;

namespace Allabex.DbClient
{
    /// <summary>
    /// Settings of one database connection: where it goes, who connects, how it is licensed, and
    /// what is known of the connected user once logged in.
    /// </summary>
    public class ConnectionSettings : ICloneable
    {
        /// <summary>
        /// Empty settings, to be filled through the properties.
        /// </summary>
        public ConnectionSettings()
        {
        }

        /// <summary>
        /// Settings of a connection to <paramref name="server"/>/<paramref name="dataBase"/>, made
        /// by the application <paramref name="appName"/>, optionally through the web service.
        /// </summary>
        public ConnectionSettings(DataSourceTypes dataSourceType, string appName, string userName, string password,
            string server, string dataBase, int commandTimeout, int connectionTimeout, bool isNtlm,
            string serviceUrl = null, int serviceTimeout = 0, string serviceCertificate = null,
            int clientFromServiceSideTimeout = 0, string cultureName = null, bool assignDbCultureName = false,
            long complexMask = 0L)
        {
            DataSourceType = dataSourceType;
            AppName = appName;
            UserName = userName;
            Password = password;
            Server = server;
            DataBase = dataBase;
            CommandTimeout = commandTimeout;
            ConnectionTimeout = connectionTimeout;
            IsNtlm = isNtlm;
            ServiceUrl = serviceUrl;
            ServiceTimeout = serviceTimeout;
            ServiceCertificate = serviceCertificate;
            ClientFromServiceSideTimeout = clientFromServiceSideTimeout;
            CultureName = cultureName;
            AssignDbCultureName = assignDbCultureName;
            ComplexMask = complexMask;
        }

        #region Сервер и база данных

        /// <summary>
        /// Kind of database server.
        /// </summary>
        public DataSourceTypes DataSourceType { get; set; }

        /// <summary>
        /// Server name or address.
        /// </summary>
        public string Server { get; set; }

        /// <summary>
        /// Database name.
        /// </summary>
        public string DataBase { get; set; }

        /// <summary>
        /// Display title of the connection.
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// Seconds to wait while opening the connection.
        /// </summary>
        public int ConnectionTimeout { get; set; }

        /// <summary>
        /// Seconds to wait for a command; 0 means no limit.
        /// </summary>
        public int CommandTimeout { get; set; }

        /// <summary>
        /// Whether transactions are pooled on this connection.
        /// </summary>
        public bool PoolTransactions { get; set; }

        #endregion

        #region Учетные данные

        /// <summary>
        /// Login name.
        /// </summary>
        public string UserName { get; set; }

        /// <summary>
        /// Login password.
        /// </summary>
        public string Password { get; set; }

        /// <summary>
        /// Whether the login uses Windows (NTLM) authentication instead of the name and password.
        /// </summary>
        public bool IsNtlm { get; set; }

        /// <summary>
        /// The login as shown to the user: the Windows user's name under Windows authentication,
        /// else the login name.
        /// </summary>
        public string DisplayedUserName
        {
            get { return IsNtlm ? Environment.UserDomainName + "\\" + Environment.UserName : UserName; }
        }

        /// <summary>
        /// Account the commands run as, when it differs from the login.
        /// </summary>
        public string ExecutionContextUser { get; set; }

        #endregion

        #region Клиент

        /// <summary>
        /// Name of the application that opens the connection.
        /// </summary>
        public string AppName { get; set; }

        /// <summary>
        /// Id of the client application instance that uses the connection.
        /// </summary>
        public Guid ClientAppId { get; set; }

        /// <summary>
        /// Culture of the client, such as "ru-RU".
        /// </summary>
        public string CultureName { get; set; }

        /// <summary>
        /// Address of the client host.
        /// </summary>
        public string UserHostAddress { get; set; }

        /// <summary>
        /// How the connection takes its licence.
        /// </summary>
        public LicensingMode LicensingMode { get; set; }

        /// <summary>
        /// What the SQL trace records for this connection.
        /// </summary>
        public SniffMode SniffMode { get; set; }

        #endregion

        #region Сервис приложений

        /// <summary>
        /// Whether the database is reached through the application web service rather than
        /// directly.
        /// </summary>
        public bool ByWebService { get; set; }

        /// <summary>
        /// Client id of the web session the connection is made for.
        /// </summary>
        public string ClientId { get; set; }

        /// <summary>
        /// Name of the database role the connection is made with (the connection's user name).
        /// </summary>
        public string DbUserName
        {
            get => UserName;
            set => UserName = value;
        }

        /// <summary>
        /// Password of the database role the connection is made with (the connection's password).
        /// </summary>
        public string DbPassword
        {
            get => Password;
            set => Password = value;
        }

        /// <summary>
        /// Address of the application web service.
        /// </summary>
        public string ServiceUrl { get; set; }

        /// <summary>
        /// Whether the web service exchanges JSON.
        /// </summary>
        public bool UseJsonSerialization { get; set; }

        /// <summary>
        /// Seconds to wait for an answer of the application web service.
        /// </summary>
        public int ServiceTimeout { get; set; }

        /// <summary>
        /// Path of the certificate file for the application web service.
        /// </summary>
        public string ServiceCertificate { get; set; }

        /// <summary>
        /// Seconds the web service side waits for its own database client.
        /// </summary>
        public int ClientFromServiceSideTimeout { get; set; }

        /// <summary>
        /// Whether <see cref="CultureName"/> is given to the database session.
        /// </summary>
        public bool AssignDbCultureName { get; set; }

        #endregion

        #region Пользователь

        /// <summary>
        /// Id of the connected user.
        /// </summary>
        public int UserId { get; set; }

        /// <summary>
        /// Link of the connected user.
        /// </summary>
        public int UserLink { get; set; }

        /// <summary>
        /// Kinds (roles) of the connected user.
        /// </summary>
        public UserTypes UserType { get; set; }

        /// <summary>
        /// Whether the user is a system administrator.
        /// </summary>
        public bool UserIsSysAdmin { get; set; }

        /// <summary>
        /// Whether the user is the general administrator.
        /// </summary>
        public bool UserIsGeneralAdmin { get; set; }

        /// <summary>
        /// Whether the user works in advanced mode.
        /// </summary>
        public bool UserIsAdvanced { get; set; }

        /// <summary>
        /// Version of the database.
        /// </summary>
        public string DbVersion { get; set; }

        /// <summary>
        /// Version of the platform the database was made for.
        /// </summary>
        public string PlatformVersion { get; set; }

        /// <summary>
        /// The complexes the connection gives access to, a bit per complex id (1L &lt;&lt; ComplexId).
        /// </summary>
        public long ComplexMask { get; set; }

        #endregion

        #region Методы

        /// <summary>
        /// Turns licensing off for this connection.
        /// </summary>
        public void DisableLicensing()
        {
            LicensingMode = LicensingMode.None;
        }

        /// <summary>
        /// Returns a copy whose settings can be changed without changing this one.
        /// </summary>
        public object Clone()
        {
            // A field-by-field copy, so setting a property on the copy leaves this instance as it
            // was; the SniffMode object itself is shared by both.
            return MemberwiseClone();
        }

        #endregion
    }
}
