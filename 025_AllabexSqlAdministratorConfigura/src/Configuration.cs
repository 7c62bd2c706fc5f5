using System;
using System.Configuration;
using System.Drawing;
using Allabex.Core.Configuration;
using System.ComponentModel;
using Allabex.Core.Data;
using Allabex.Core.Configuration.Attributes;

namespace Allabex.SqlAdministrator.Configuration
{
    /// <summary>
    /// Перечисление, определяющее тип сервера, к которому осуществляется подключение.
    /// </summary>
    public enum ServerType
    {
        /// <summary>
        /// Тип сервера - SQL Server.
        /// </summary>
        SQLServer = 0,
        /// <summary>
        /// Тип сервера - SSAS.
        /// </summary>
        SSAS = 1,
        /// <summary>
        /// Сервер работает как локальный шлюз (меню узлов учитывает этот режим).
        /// </summary>
        LocalGateway = 2
    }

    /// <summary>
    /// Перечисление, опредеяющее параметры авторизации на SQL Server`е.
    /// </summary>
    public enum ServerAutorization{
        /// <summary>
        /// На sql сервере.
        /// </summary>
        SQLServer = 0,
        /// <summary>
        /// В системе.
        /// </summary>
        Windows = 1
    }


    /// <summary>
    /// Атрибут, с помощью которого определяется видимость данного свойства в окне редактирования свойств в модуле "Сервер".
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class SqlAdminBrowsableAttribute : Attribute
    {
        /// <summary>
        /// This holds the browsable flag. Match compares it, so the attribute matches only another
        /// instance with the same flag.
        /// </summary>
        private readonly bool m_updatable;

        /// <summary>
        /// Конструктор атрибута.
        /// </summary>
        /// <param name="browsable">Булево значение, определяющее видимость.</param>
        public SqlAdminBrowsableAttribute(bool browsable)
        {
            m_updatable = browsable;
        }

        /// <summary>
        /// Метод для проверки совпадения объекта атрибута с текущим.
        /// </summary>
        /// <param name="obj">Объект для сравнения.</param>
        public override bool Match(object obj)
        {
            SqlAdminBrowsableAttribute test = obj as SqlAdminBrowsableAttribute;
            if (test == null)
                return false;
            return m_updatable == test.m_updatable;
        }
    }

    /// <summary>
    /// Класс конфигурации, который осуществляет взаимодействие с разделом настроек <b>SQLAdminConfigurationSection</b>,
    /// и служит для получения или изменения данных, которые хранятся в конфигурационном файле приложения <b><i>(SqlAdmin.exe.config)</i></b>.
    /// </summary>
    public static class SQLAdminSettings
    {
        /// <summary>
        /// Cвойство для получения текущей настроечной секции приложения.
        /// </summary>
        public static SQLAdminConfigurationSection Instance
        {
            // A fresh lookup is done on every access, so callers always see the section currently
            // held by SystemSettings.
            get { return SystemSettings.GetSection<SQLAdminConfigurationSection>(); }
        }

        /// <summary>
        /// Метод, формирующий строку подключения для инициализации подключений и определения идентификативов конкретного пользователя для работы с данными.
        /// </summary>
        /// <param name="sect">Секция данных конфигурации.</param>
        /// <param name="password">Пароль пользователя.</param>
        /// <returns>System.String - Строка подключения для обращения к данным.</returns>
        /// <exception cref="ArgumentNullException">Выбрасывается в случае, если объект <i>sect</i> не инициализирован</exception>
        public static string BuildConnectionString(SQLAdminConfigurationSection sect, String password)
        {
            if (sect == null)
            {
                throw new ArgumentNullException("sect", "Не инициализирована секция настроек");
            }
            
            var res = "";
            // For SSAS only the server name is used: no credentials or timeout are added. For a
            // ServerType value outside the enum, an empty string is returned.
            switch (sect.ServerType)
            {
                case ServerType.SSAS:
                    return String.Format("data source = {0}", sect.SSAServerName);
                case ServerType.SQLServer:
                    // A trusted connection is used only when IsNTLM and IsDirectWorking are both
                    // true. In every other case the SQL login and the given password are put into
                    // the string.
                    if (sect.IsNTLM && sect.IsDirectWorking)
                    {
                        res = String.Format("data source = {0}; Trusted_Connection = yes; Connection Timeout = {1};", sect.Server, sect.ConnectionTimeout);
                    }
                    else
                    {
                        // The password is put into the string as it is, so a value with ';'
                        // changes the meaning of the string. Example: with Server "srv", UserName
                        // "sa", password "p" and timeout 15, the result is "server = srv; uid =
                        // sa; pwd = p; Connection Timeout = 15;".
                        res = String.Format("server = {0}; uid = {1}; pwd = {2}; Connection Timeout = {3};", sect.Server, sect.UserName, password, sect.ConnectionTimeout);
                    }
                    break;
            }
            return res;
        }

        private static string _connectionString;

        /// <summary>
        /// Свойство для возвращения или установки строки подключения с текущими настройками.
        /// </summary>
        public static string ConnectionString
        {
            get { return _connectionString; }
            set { _connectionString = value; }
        }

        /// <summary>
        /// Метод для сборки строки подключения с помощню набора текущих настроек и пароля пользователя.
        /// </summary>
        public static void BuildConnectionString()
        {
            // The cached string is rebuilt from the current section and the stored password. It
            // has to be called again after either of them changes.
            ConnectionString = BuildConnectionString(Instance, AppConnectionSettings.Instance.Password);
        }
    }

    /// <summary>
    /// Класс, описывающий секцию
    /// </summary>
    [Serializable]
    public class SQLAdminConfigurationSection : PlatformConfigSection
    {
        /// <summary>
        /// Свойство, определяющее стиль приложения SqlAdministrator.
        /// </summary>
        [SqlAdminBrowsable(true),
         Category("Внешний вид"),
         TypeConverter(typeof(EnumTypeConverter<StylingFormat>)),
         DisplayName("Стиль"),
         Description("Cтиль приложения"),
         Browsable(true),
         DefaultValue(default(StylingFormat))]
        public override StylingFormat AppStyling
        {
            get
            {
                return base.AppStyling;
            }
            set
            {
                base.AppStyling = value;
            }
        }

        /// <summary>
        /// Свойство, определяющее стиль шрифта, используемый в приложении.
        /// </summary>
        [DefaultValue(typeof(Font), "Arial, 9pt"),
         Description("Шрифт, используемый при построении документов, навигатора"),
         Category("Внешний вид"),
         TypeConverter(typeof(FontConverter)),
         Browsable(true),
         SqlAdminBrowsable(true),
        DisplayName("Шрифт")]
        public override Font Font
        {
            get
            {
                // The font is stored as an invariant string so it reads back the same under any
                // culture. "Arial, 9pt" is used when nothing is stored.
                var str = SettingsSection.Get("Font", "Arial, 9pt");
                return (Font)new FontConverter().ConvertFromInvariantString(str);
            }
            set
            {
                SettingsSection.Set("Font", new FontConverter().ConvertToInvariantString(value));
            }
        }

        /// <summary>
        /// Свойство, определяющее, запущено ли придожение SQL Administrator на текущем рабочем месте.
        /// </summary>
        [KSAttribute(Visible = false)]
        public override bool IsOffline
        {
            get { return base.IsOffline; }
            set { base.IsOffline = value; }
        }

        /// <summary>
        /// Свойство, определяющее имя веб-сервиса 
        /// </summary>
        [KSProfile(true)]
        [KSAttribute(Visible = false)]
        public override string DataBase
        {
            get
            {
                return base.DataBase;
            }
            set
            {
                base.DataBase = value;
            }
        }

        /// <summary>
        /// Свойство, определяющее, кешируются ли удаленные десериализованные объекты.
        /// </summary>
        [KSProfile(true)]
        [KSAttribute(Visible = false)]
        public override bool IsCaching
        {
            get { return base.IsCaching; }
            set { base.IsCaching = value; }
        }

        /// <summary>
        /// Свойство для получения или установки типа сервера.
        /// </summary>
        [Category("Настройки соединения"),
         DisplayName("Тип сервера"),
         DefaultValue(ServerType.SQLServer),
         KSProfile(true),
         TypeConverter(typeof(EnumTypeConverter<ServerType>)),
         Description("Тип сервера")]
        public ServerType ServerType
        {
            get
            {
                // When no value is stored, the server type is SQLServer. A stored value that is
                // not a ServerType name makes Enum.Parse throw.
                var st = SettingsSection.Get("ServerType", null);
                if (st == null)
                    return ServerType.SQLServer;
                return (ServerType)Enum.Parse(typeof(ServerType), st);
            }
            set { SettingsSection.Set("ServerType", value.ToString()); }
        }

        /// <summary>
        /// Свойство для получения или установки типа авторизации на сервере.
        /// </summary>
        [Category("Настройки соединения"),
         TypeConverter(typeof(EnumTypeConverter<ServerAutorization>)),
         DefaultValue(ServerAutorization.SQLServer),
         KSProfile(true),
         Description("Тип авторизации"),
         DisplayName("Тип авторизации")]
        public ServerAutorization ServerAutorization
        {
            get {
                // When no value is stored, the sign-in mode is SQLServer. An unknown stored value
                // makes Enum.Parse throw.
                var st = SettingsSection.Get("ServerAutorization", null);
                if (st == null)
                    return ServerAutorization.SQLServer;
                return (ServerAutorization)Enum.Parse(typeof(ServerAutorization), st);
            }
            set { SettingsSection.Set("ServerAutorization", value.ToString()); }
        }

        /// <summary>
        /// Свойство для получения или установки имени SQL Server`а.
        /// </summary>
        [Category("Настройки соединения"),
         KSProfile(true),
         Browsable(false),
         DisplayName("Название SQL сервера"),
         Description("Название SQL сервера")]
        public string SqlServerName
        {
            get { return SettingsSection.Get("SqlServerName", ""); }
            set
            {
                // The value is also copied into base.Server, which BuildConnectionString reads for
                // the relational server.
                SettingsSection.Set("SqlServerName", value);
                base.Server = value;
            }
        }

        /// <summary>
        /// Свойство для получения или установки имени SSAS сервера.
        /// </summary>
        [Category("Настройки соединения"),
         Description("Название SSAS сервера"),
         DisplayName("Название SSAS сервера"),
         Browsable(false),
         KSProfile(true)]
        public string SSAServerName
        {
            get { return SettingsSection.Get("SSAServerName", ""); }
            set { SettingsSection.Set("SSAServerName", value); }
        }

        /// <summary>
        /// Свойство для скрытия/отображения системных таблиц
        /// </summary>
        [TypeConverter(typeof(BooleanTypeConverter)),
         DefaultValue(true),
         Description("Скрывать системные таблицы"),
         DisplayName("Скрывать системные таблицы"),
         Category("Настройки соединения"),
         Browsable(false)]
        public bool HideSystemTables
        {
            get { return SettingsSection.Get("HideSystemTables", true); }
            set { SettingsSection.Set("HideSystemTables", value); }
        }

        /// <summary>
        /// Получает или устанавливает значение, определяющее следует ли отображать <see cref="T:Janus.Windows.UI.Dock.UIExplorerBar"/> в состоя     ¬
        /// развернутом состояни. Это вляет только в том случае, если выведен на экран <see cref="P:Janus.Windows.UI.Dock.UIExplorerBar.Visible">ExplorerBar.Visible</see> = <b>True</b>.М
        /// </summary>
        /// <value>True, если требуется ExplorerBar; иначе, False.</value>
        [Browsable(false),
        Category("Внешний вид")]
        public override bool UseExplorerBar
        {
            get
            {
                // This value is fixed and has no setter, so the explorer bar is always used.
                return true;
            }
        }

        /// <summary>
        /// Получает или устанавливает значение, определяющее, будет ли отображаться <b>Caption (заголовок)</b> в <see cref="T:Janus.Windows.UI.Dock.UIExplorerBar"/> в состоянии максимизации.
        /// </summary>
        /// <value>True, если требуется отображение; иначе, False.</value>
        [Category("Внешний вид"),
        Browsable(false)]
        public override bool ExplorerBarShowCaption
        {
            get { return false; }
        }

        /// <summary>
        /// Получает или устанавливает значение, определяющее будет ли <see cref="T:Janus.Windows.UI.Dock.UIExplorerBar"/> в состоянии максимизации. Это влияет только если выведен на экран <see cref="P:Janus.Windows.UI.Dock.UIExplorerBar.Visible">ExplorerBar.Visible</see> = <b>True</b>.М
        /// </summary>
        /// <value>True, если требуется отоброжение кнопок максимизации/минимизации; иначе, False.</value>
        [Browsable(false),
        Category("Внешний вид")]
        public override bool UseAdvancedButtons
        {
            get { return false; }
        }

        /// <summary>
        /// Метод, модифицирующий данные в секции. Устанавливает необходимые данные для секции регашивания данных, подключения и авторизации.
        /// </summary>
        /// <param name="serverType">Тип сервера</param>
        /// <param name="ntlm">Использовать ли авторизацию или авторизацию на sql сервере.</param>
        /// <param name="server">Название сервера</param>
        public void Accept(ServerType serverType, bool ntlm, string server)
        {
            ServerType = serverType;
            ServerAutorization = ntlm ? ServerAutorization.Windows : ServerAutorization.SQLServer;
            // This branch checks the ServerType of the application-wide section, not the
            // ServerType set just above on this instance. When the two differ, the server name
            // goes to the other field.
            if (SQLAdminSettings.Instance.ServerType == ServerType.SQLServer)
            {
                // SqlServerName also copies the value into base.Server.
                SqlServerName = server;
            }
            else
            {
                SSAServerName = server;
            }
        }
    }

}
