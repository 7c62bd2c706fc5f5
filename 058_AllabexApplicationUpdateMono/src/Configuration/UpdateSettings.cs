#region

using System;
using System.ComponentModel;
using System.Configuration;
using System.ServiceModel;
using Allabex.ApplicationUpdate.Mono;
using Allabex.WCF.Common.Configuration;

#endregion

namespace Allabex.ApplicationUpdate.Mono.Configuration
{
    /// <summary>
    /// Настройки модуля обновления.
    /// </summary>
    [TypeConverter(typeof(PropertySorter))]
    public sealed class UpdateSettings : ConfigurationSettingsBase
    {
        #region Fields

        /// <summary>
        /// Category names start with a number so the property grid sorts the "Общие" group before
        /// the update server group.
        /// </summary>
        private const string CATEGORY_APP_UPDATE    = "1. Общие";
        private const string CATEGORY_UPDATE_SERVER = "2. Сервер обновлений";

        /// <summary>
        /// Name of the configuration section that holds these settings; Initialize, Refresh and
        /// TryConvertConfigSettings all read, add or remove the section by this name.
        /// </summary>
        public static readonly string SectionName   = "UpdateSettings";

        /// <summary>
        /// Настройки приложения.
        /// </summary>
        private static UpdateSettings m_current;

        #endregion

        /// <summary>
        /// Создает новый экземпляр класса
        /// <seealso cref="UpdateSettings"/>.
        /// </summary>
        public UpdateSettings()
        {
        }

        #region Properties

        /// <summary>
        /// Информация о приложении.
        /// </summary>
        [DisplayName("Информация о приложении")]
        [Description("Информация о приложении.")]
        [Category(CATEGORY_APP_UPDATE)]
        [Browsable(true)]
        [ReadOnly(true)]
        [PropertyOrder(10)]
        [ConfigurationProperty("AppInfo", DefaultValue = null, Options = ConfigurationPropertyOptions.IsRequired)]
        public AppInfoConfigurationElement AppInfo
        {
            get { return (AppInfoConfigurationElement)this["AppInfo"]; }
            internal set { this["AppInfo"] = value; }
        }
        
        /// <summary>
        /// Способ обновления.
        /// </summary>
        [DisplayName("Режим обновления")]
        [Description("Способ (режим) обновления.")]
        [Category(CATEGORY_APP_UPDATE)]
        [Browsable(true)]
        [PropertyOrder(20)]
        [ConfigurationProperty("Mode", DefaultValue = UpdateMode2.Manual, Options = ConfigurationPropertyOptions.None)]
        public UpdateMode2 Mode
        {
            get { return (UpdateMode2)this["Mode"]; }
            set { this["Mode"] = value; }
        }
        
        /// <summary>
        /// Показывать диалог выбора версии.
        /// </summary>
        [DisplayName("Показывать диалог выбора версии")]
        [Description("Показывать пользователю диалог выбора версии обновления.")]
        [Category(CATEGORY_APP_UPDATE)]
        [Browsable(true)]
        [PropertyOrder(30)]
        [ConfigurationProperty("ShowSelectVersionDialog", DefaultValue = false, Options = ConfigurationPropertyOptions.None)]
        public bool ShowSelectVersionDialog
        {
            get { return (bool)this["ShowSelectVersionDialog"]; }
            set { this["ShowSelectVersionDialog"] = value; }
        }
        
        /// <summary>
        /// Расписание обновления.
        /// </summary>
        [DisplayName("Расписание")]
        [Description("Расписание обновления.")]
        [Category(CATEGORY_APP_UPDATE)]
        [Browsable(true)]
        [ReadOnly(true)]
        [PropertyOrder(40)]
        [ConfigurationProperty("Shedule", DefaultValue = null, Options = ConfigurationPropertyOptions.None)]
        public ScheduleConfigurationElement Schedule
        {
            // The configuration key is spelled "Shedule" while the property is Schedule; renaming
            // the key would stop existing files from being read.
            get { return (ScheduleConfigurationElement)this["Shedule"]; }
            // Mono's configuration writer cannot save a null element, so "no schedule" is kept as a
            // blank element (the same as an absent one when read back).
            internal set { this["Shedule"] = value ?? new ScheduleConfigurationElement(); }
        }

        /// <summary>
        /// Тип источника обновлений.
        /// </summary>
        [DisplayName("Тип источника обновлений")]
        [Description("Тип источника обновлений.")]
        [Category(CATEGORY_APP_UPDATE)]
        [Browsable(true)]
        [PropertyOrder(49)]
        [ConfigurationProperty("DataSource", DefaultValue = UpdateSourceType.UpdateServer, Options = ConfigurationPropertyOptions.None)]
        public UpdateSourceType UpdateSourceType
        {
            get
            {
                // A missing value is replaced with UpdateServer and stored, so a read can change
                // the section before any save.
                if (this["DataSource"] == null) {
                    this["DataSource"] = UpdateSourceType.UpdateServer;
                }

                return (UpdateSourceType)this["DataSource"];
            }
            set { this["DataSource"] = value; }
        }
        /// <summary>
        /// Параметры подключения к серверу обновлений.
        /// </summary>
        [DisplayName("Параметры подключения к серверу обновлений")]
        [Description("Параметры подключения к серверу обновлений.")]
        [Category(CATEGORY_UPDATE_SERVER)]
        [Browsable(true)]
        [ReadOnly(true)]
        [PropertyOrder(50)]
        [ConfigurationProperty("UpdateServer", DefaultValue = null, Options = ConfigurationPropertyOptions.None)]
        public ConnectionSettingsConfigurationElement UpdateServer
        {
            get { return (ConnectionSettingsConfigurationElement)this["UpdateServer"]; }
            internal set { this["UpdateServer"] = value; }
        }
        
        /// <summary>
        /// Параметры подключения к серверу БД с обновлениями.
        /// </summary>
        [DisplayName("Параметры подключения к БД с обновлениями")]
        [Description("Параметры подключения к БД с обновлениями.")]
        [Category(CATEGORY_APP_UPDATE)]
        [Browsable(true)]
        [ReadOnly(true)]
        [PropertyOrder(51)]
        [ConfigurationProperty("DbServer", DefaultValue = null, Options = ConfigurationPropertyOptions.None)]
        public DbServerConfigurationElement DbServer
        {
            get { return (DbServerConfigurationElement)this["DbServer"]; }
            internal set { this["DbServer"] = value; }
        }
        
        /// <summary>
        /// Параметры подключения к файловому серверу с обновлениями.
        /// </summary>
        [DisplayName("Параметры каталога с обновлениями")]
        [Description("Параметры каталога с обновлениями.")]
        [Category(CATEGORY_APP_UPDATE)]
        [Browsable(true)]
        [ReadOnly(true)]
        [PropertyOrder(52)]
        [ConfigurationProperty("FileServer", DefaultValue = null, Options = ConfigurationPropertyOptions.None)]
        public FileServerConfigurationElement FileServer
        {
            get { return (FileServerConfigurationElement)this["FileServer"]; }
            internal set { this["FileServer"] = value; }
        }
        
        /// <summary>
        /// Включить поддержку сжатия при загрузке файлов.
        /// </summary>
        [DisplayName("Включить сжатие")]
        [Description("Сжимать файлы при загрузке с сервера обновлений.")]
        [Category(CATEGORY_APP_UPDATE)]
        [Browsable(true)]
        [PropertyOrder(60)]
        [ConfigurationProperty("ZipDownload", DefaultValue = false, Options = ConfigurationPropertyOptions.None)]
        public bool ZipDownload
        {
            get { return (bool)this["ZipDownload"]; }
            set { this["ZipDownload"] = value; }
        }
        
        /// <summary>
        /// Режим загрузки файлов.
        /// </summary>
        [DisplayName("Режим загрузки файлов")]
        [Description("Режим загрузки файлов обновления.")]
        [Category(CATEGORY_APP_UPDATE)]
        [Browsable(true)]
        [PropertyOrder(70)]
        [ConfigurationProperty("FileDownloadMode", DefaultValue = null, Options = ConfigurationPropertyOptions.None)]
        public TransferMode FileDownloadMode
        {
            get
            {
                // The attribute declares a null default, so the first read stores Streamed and
                // returns it.
                if (this["FileDownloadMode"] == null) {
                    this["FileDownloadMode"] = TransferMode.Streamed;
                }

                return (TransferMode)this["FileDownloadMode"];
            }
            set { this["FileDownloadMode"] = value; }
        }
        
        /// <summary>
        /// Данные учетной записи пользователя с правами администратора.
        /// </summary>
        [DisplayName("Учетная запись пользователя с правами администратора")]
        [Description("Учетная запись пользователя с правами администратора.")]
        [Category(CATEGORY_APP_UPDATE)]
        [Browsable(true)]
        [ReadOnly(true)]
        [PropertyOrder(80)]
        [ConfigurationProperty("Credentials", DefaultValue = null, Options = ConfigurationPropertyOptions.None)]
        public CredentialsConfigurationElement Credentials
        {
            get { return (CredentialsConfigurationElement)this["Credentials"]; }
            internal set { this["Credentials"] = value; }
        }

        /// <summary>
        /// Настройки модуля обновления инициализированы.
        /// </summary>
        public static bool IsInitialized
        {
            // True only after an Initialize overload has assigned m_current; reading Current
            // initializes on demand.
            get { return m_current != null; }
        }

        /// <summary>
        /// Текущие настройки обновления.
        /// </summary>
        public static UpdateSettings Current
        {
            get
            {
                // Lazy initialization from the default configuration; there is no locking, so two
                // threads reading at once can both run Initialize.
                if (m_current == null) {
                    Initialize();
                }

                return m_current;
            }
        }

        #endregion

        /// <summary>
        /// Сохраняет текущие настройки приложении.
        /// </summary>
        /// <exception cref="InvalidOperationException">Невозможно сохранить настройки (вызов метода <seealso cref="Initialize(System.Configuration.Configuration)"/> не был выполнен).</exception>
        /// <exception cref="Exception">Ошибка при сохранении настроек.</exception>
        public override void Save()
        {
            try {
                base.Save();
            } catch (Exception ex) {
                // Rethrows the same exception object; the stack trace then starts here rather than
                // in base.Save.
                throw ex;
            }
        }

        /// <summary>
        /// Обновляет текущие настройки из конфигурационного файла.
        /// </summary>
        public override void Refresh()
        {
            try {
                // The base class reloads the section first so GetSettingsFromConfiguration below
                // returns the values on disk, not the cached ones.
                base.Refresh(SectionName);

                var settings = (UpdateSettings)GetSettingsFromConfiguration(Configuration, SectionName);

                // Values are copied into this instance rather than replacing it, so holders of
                // Current keep a valid reference.
                settings.CopyTo(this);
            } catch (Exception ex) {
                throw new Exception("Ошибка при обновлении настроек приложения.", ex);
            }
        }

        /// <summary>
        /// Устанавливает настройки в значения по-умолчанию.
        /// </summary>
        public override void Reset()
        {
            try {
                // Defaults come from a new UpdateSettings, so every property takes its
                // ConfigurationProperty default value.
                var settings = (UpdateSettings)GetDefaultValues();

                settings.CopyTo(this);

                // Reset persists immediately; there is no way to reset without writing the file.
                Save();
            } catch (Exception ex) {
                throw new Exception("Ошибка при установке настроек приложения на значения по-умолчанию.", ex);
            }
        }

        /// <summary>
        /// Копирует текущие настройки в другой экземпляр класса
        /// <seealso cref="UpdateSettings"/>.
        /// </summary>
        /// <param name="settings">Экземпляр
        /// <seealso cref="UpdateSettings"/>.
        /// </param>
        public override void CopyTo(ConfigurationSettingsBase settings)
        {
            try {
                if (settings is UpdateSettings) {
                    var newSettings = settings as UpdateSettings;

                    newSettings.Mode                    = Mode;
                    newSettings.ZipDownload             = ZipDownload;
                    newSettings.ShowSelectVersionDialog = ShowSelectVersionDialog;
                    // Credentials is first assigned by reference here and then, below, either
                    // copied element-wise into itself or set to null.
                    newSettings.Credentials             = Credentials;
                    
                    // AppInfo and Schedule are copied into the target's existing elements; the
                    // target's elements are not checked for null here.
                    if (this.AppInfo != null) {
                        this.AppInfo.CopyTo(newSettings.AppInfo);
                    } else {
                        newSettings.AppInfo = null;
                    }

                    if (Schedule != null) {
                        Schedule.CopyTo(newSettings.Schedule);
                    } else {
                        newSettings.Schedule = null;
                    }

                    newSettings.UpdateSourceType = this.UpdateSourceType;

                    // Nested elements are copied only if both sides have one; if either is null
                    // the target's element is cleared.
                    if (UpdateServer != null && newSettings.UpdateServer != null) {
                        UpdateServer.CopyTo(newSettings.UpdateServer);
                    } else {
                        newSettings.UpdateServer = null;
                    }

                    if (DbServer != null && newSettings.DbServer != null) {
                        DbServer.CopyTo(newSettings.DbServer);
                    } else {
                        newSettings.DbServer = null;
                    }

                    if (FileServer != null && newSettings.FileServer != null) {
                        FileServer.CopyTo(newSettings.FileServer);
                    } else {
                        newSettings.FileServer = null;
                    }

                    if (Credentials != null && newSettings.Credentials != null) {
                        Credentials.CopyTo(newSettings.Credentials);
                    } else {
                        newSettings.Credentials = null;
                    }
                } else {
                    throw new ArgumentException("Параметр должен иметь тип 'UpdateSettings'.", "settings");
                }
            } catch (Exception ex) {
                // Every failure, including the type mismatch above, comes out wrapped in a general
                // Exception with the original as inner.
                throw new Exception("Ошибка при копировании настроек приложения.", ex);
            }
        }

        /// <summary>
        /// Создает копию текущей структуры класса
        /// <seealso cref="UpdateSettings"/>.
        /// </summary>
        /// <returns></returns>
        public override ConfigurationSettingsBase Copy()
        {
            // Copy depends on CopyTo, so the copy has the same null rules for nested elements.
            var newSettings = new UpdateSettings();

            this.CopyTo(newSettings);

            return newSettings;
        }

        /// <summary>
        /// Создает экземпляр структуры класса
        /// <seealso cref="UpdateSettings"/>.
        /// с значениями по-умолчанию.
        /// </summary>
        /// <returns>
        /// Экземпляр структуры класса
        /// <seealso cref="UpdateSettings"/>.
        /// </returns>
        public override ConfigurationSettingsBase GetDefaultValues()
        {
            return new UpdateSettings();
        }

        /// <summary>
        /// Возвращает пустую строку.
        /// </summary>
        /// <returns>Пустая строка.</returns>
        public override string ToString()
        {
            // Returns an empty string so the property grid shows no text for the object itself.
            return string.Empty;
        }

        #region Initialize

        /// <summary>
        /// Инициализирует настройки модуля обновления из конфигурационного файла.
        /// </summary>
        /// <exception cref="Exception">Ошибка при загрузке настроек.</exception>
        public static void Initialize()
        {
            Initialize(GetDefaultConfiguration());
        }

        /// <summary>
        /// Инициализирует настройки модуля обновления из указанного конфигурационного файла.
        /// </summary>
        /// <param name="configFile">Полный путь к конфигурационному файлу.</param>
        /// <exception cref="Exception">Ошибка при загрузке настроек.</exception>
        public static void Initialize(string configFile)
        {
            Initialize(GetExeConfiguration(configFile));
        }

        /// <summary>
        /// Инициализирует настройки модуля обновления из указанного конфигурационного файла и заполняет конфигурационный раздел указанными значениями.
        /// </summary>
        /// <param name="configFile">Полный путь к конфигурационному файлу.</param>
        /// <param name="values">Значения по-умолчанию конфигурационного раздела.</param>
        /// <exception cref="Exception">Ошибка при загрузке настроек.</exception>
        public static void Initialize(string configFile, UpdateSettings values)
        {
            Initialize(GetExeConfiguration(configFile), values);
        }

        /// <summary>
        /// Инициализирует настройки модуля обновления из указанной конфигурации.
        /// </summary>
        /// <param name="configuration">Конфигурация модуля обновления.</param>
        /// <exception cref="ArgumentNullException">Не заданы входные данные.</exception>
        /// <exception cref="Exception">Ошибка при загрузке настроек.</exception>
        public static void Initialize(System.Configuration.Configuration configuration)
        {
            Initialize(configuration, new UpdateSettings());
        }

        /// <summary>
        /// Инициализирует настройки модуля обновления из указанной конфигурации и заполняет конфигурационный раздел указанными значениями.
        /// </summary>
        /// <param name="configuration">Конфигурация модуля обновления.</param>
        /// <param name="values">Значения по-умолчанию конфигурационного раздела.</param>
        /// <exception cref="ArgumentNullException">Не заданы входные данные.</exception>
        /// <exception cref="Exception">Ошибка при загрузке настроек.</exception>
        public static void Initialize(System.Configuration.Configuration configuration, UpdateSettings values)
        {
            if (configuration == null) {
                throw new ArgumentNullException("configuration", "Не задана конфигурация.");
            }

            if (values == null) {
                throw new ArgumentNullException("values", "Не заданы значения настроек.");
            }


            try {
                // GetSection throws when the stored section cannot be read into this type, for
                // example an older layout; that case goes to conversion.
                m_current = (UpdateSettings)configuration.GetSection(SectionName);
            } catch (Exception ex) {
                // On a read failure the old section is replaced by the supplied values; only if
                // that also fails is the error rethrown.
                if (!TryConvertConfigSettings(configuration, values)) {
                    string exMessage =
                        string.Format(@"Ошибка при чтении настроек модуля обновления из конфигурационного файла ""{0}"".", configuration.FilePath) + Environment.NewLine + @"Ошибка при конвертации настроек.";

                    throw new Exception(exMessage, ex);
                }
            }

            try {
                // A missing section is created from values and written at once, so the first run
                // creates it in the file.
                if (m_current == null) {
                    m_current = values;

                    configuration.Sections.Add(SectionName, m_current);
                    // Full mode writes every property, including ones equal to their defaults.
                    configuration.Save(ConfigurationSaveMode.Full, false);
                }
            } catch (Exception ex) {
                throw new
                    Exception(string.Format(@"Ошибка при создании настроек модуля обновления в конфигурационном файле ""{0}"".",
                                            configuration.FilePath), ex);
            }
            
            // Stored so Save and Refresh on the instance work on the same configuration file it
            // was loaded from.
            m_current.Configuration = configuration;
        }

        /// <summary>
        /// Попытка конвертации старого конфигурационного раздела в новый формат.
        /// </summary>
        /// <param name="configuration">Конфигурация модуля обновления.</param>
        /// <param name="newValues">Значения по-умолчанию конфигурационного раздела.</param>
        /// <returns>Результат операции (true - успешно конвертированно).</returns>
        private static bool TryConvertConfigSettings(System.Configuration.Configuration configuration, UpdateSettings newValues)
        {
            // Always true; failures in removal or saving surface as exceptions rather than as
            // false.
            bool result = true;

            // The old section is removed and saved before the new one is added so the file never
            // holds two sections with this name.
            configuration.Sections.Remove(SectionName);
            configuration.Save(ConfigurationSaveMode.Full, false);

            m_current = newValues;

            configuration.Sections.Add(SectionName, m_current);
            configuration.Save(ConfigurationSaveMode.Full, false);

            return result;
        }

        #endregion
    }
}
