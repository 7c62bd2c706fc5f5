using Allabex.WCF.Common;
using Allabex.WCF.Common.Configuration;
using System;
using System.ComponentModel;
using System.Configuration;
using System.Drawing.Design;
using System.IO;
using System.Linq;

namespace Allabex.WCF.UploadService.Configuration
{
    /// <summary>
    /// Класс настроек сервиса загрузки.
    /// </summary>
    [TypeConverter(typeof(PropertySorter))]
	public class UploadServiceSettings : ConfigurationSettingsBase
	{
        #region Public constants

        /// <summary>
        /// Имя секции с настройками сервиса загрузки в конфигурационном файле.
        /// </summary>
        public static readonly string SectionName = "UploadServiceSettings";

        #endregion

        #region Private fields

        /// <summary>
        /// Cached instance behind Current; it is set once by Initialize and then kept, so later
        /// Initialize calls do nothing until it is null again.
        /// </summary>
        private static UploadServiceSettings m_Current = null;

        /// <summary>
        /// Объект синхронизации для первой инициализации Current.
        /// </summary>
        private static readonly object m_SyncRoot = new object();

        #endregion

        #region Construction

        /// <summary>
        /// Конструктор класса.
        /// </summary>
        public UploadServiceSettings()
		{
		}

		#endregion

		#region Base class overrides

		/// <summary>
		/// Устанавливает значения по умолчанию для настроек.
		/// </summary>
		protected override void Init()
		{
            this.Properties.Add(new ConfigurationProperty("StorageType",
              typeof(StorageType?),
              StorageType.FileSystem,
              null, null, ConfigurationPropertyOptions.None));

            this.Properties.Add(new ConfigurationProperty("UploadsDir",
                typeof(string),
                "",
                null, null, ConfigurationPropertyOptions.None));

            this.Properties.Add(new ConfigurationProperty("ConnectionString",
               typeof(string),
               "",
               null, null, ConfigurationPropertyOptions.None));

            this.Properties.Add(new ConfigurationProperty("ServiceUrl",
               typeof(string),
               "",
               null, null, ConfigurationPropertyOptions.None));

            this.Properties.Add(new ConfigurationProperty("GenerateThumbnail",
               typeof(bool?),
               "",
               null, null, ConfigurationPropertyOptions.None));
		}

        [DisplayName("Тип хранилища")]
        [Description("Тип хранилища документов.")]
        [Browsable(true)]
        [PropertyOrder(10)]
        public StorageType StorageType
        {
            // A missing or null value reads as FileSystem, which matches the default registered in
            // Init.
            get { return (this["StorageType"] != null) ? (StorageType)this["StorageType"] : StorageType.FileSystem; }
        }

        [Editor(typeof(SelectFolderTypeEditor), typeof(UITypeEditor))]
        [Browsable(true)]
        [DisplayName("Каталог с загруженными файлами")]
        [Description("Путь к каталогу с загруженными файлами.")]
        [PropertyOrder(20)]
        public string UploadsDir
        {
            get
            {
                // A null stored value is treated as empty, so an unset folder resolves to the
                // application base directory itself.
                string val = this["UploadsDir"] as string ?? "";
                if (!val.Contains(Path.VolumeSeparatorChar) && !val.StartsWith(@"\\"))
                    // Относительные пути нам не подходят.
                    // Преобразовываем их в абсолютные пути.
                    return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, val);
                else
                    return val;
            }
            set
            {
                // Null is stored as an empty string, so the getter never sees null from this
                // setter.
                if (string.IsNullOrEmpty(value))
                    this["UploadsDir"] = "";
                else
                    this["UploadsDir"] = value;
            }
        }

        [DisplayName("Каталог временных файлов")]
        [Description("Путь к каталогу временных файлов.")]
        [Browsable(true)]
        [PropertyOrder(25)]
        public string TempDir
        {
            get
            {
                // The temp folder is not read from configuration; it is always built under the
                // base directory from two ServerConstants names and ignores UploadsDir.
                string val = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ServerConstants.DefaultUploadsDirName);
                val = Path.Combine(val, ServerConstants.DefaultTempDirName);
                return val;
            }
        }

        [DisplayName("Строка подключения к БД")]
        [Description("Строка подключения к БД с хранилищем документов.")]
        [Browsable(true)]
        [PropertyOrder(30)]
        public string ConnectionString
        {
            get
            {
                var val = this["ConnectionString"] as string;
                return val;
            }
            set
            {
                this["ConnectionString"] = value;
            }
        }

        [DisplayName("Адрес сервиса")]
        [Description("Адрес сервиса для переадресации.")]
        [Browsable(true)]
        [PropertyOrder(40)]
        public string ServiceUrl
        {
            get
            {
                var val = this["ServiceUrl"] as string;
                return val;
            }
            set
            {
                this["ServiceUrl"] = value;
            }
        }

        [DisplayName("Генерировать миниатюру")]
        [Description("Генерировать миниатюру.")]
        [Browsable(true)]
        [PropertyOrder(50)]
        public bool GenerateThumbnail
        {
            get
            {
                // When the value is absent or null, thumbnails default to on.
                bool val = this["GenerateThumbnail"] != null ? (bool)this["GenerateThumbnail"] : true;
                return val;
            }
            set
            {
                this["GenerateThumbnail"] = value;
            }

        }

		/// <summary>
		/// Записывает текущие настройки в конфигурационный файл.
		/// </summary>
		public override void Save()
		{
			try
			{
				base.Save();
			}
			catch (Exception ex)
			{
				throw ex;
			}
        }

		/// <summary>
		/// Обновляет текущие значения настроек (подгружает их из конфигурационного файла).
		/// </summary>
        public override void Refresh()
		{
			try
			{
				base.Refresh(SectionName);
				// Reloads the section after the base refresh and copies it into this instance, so
				// existing references to this object see the new values.
				UploadServiceSettings updatedSettings = (UploadServiceSettings)this.GetSettingsFromConfiguration(this.Configuration, SectionName);
				// CopyTo copies every setting, so this instance takes all refreshed values.
				updatedSettings.CopyTo(this);
			}
			catch (Exception ex)
			{
				throw new Exception("Ошибка при обновлении настроек сервиса.", ex);
			}
        }

        /// <summary>
        /// Устанавливает значения по умолчанию для текущих настроек и записывает их в конфигурационный файл.
        /// </summary>
        public override void Reset()
        {
            try
            {
                UploadServiceSettings defaultSettings = (UploadServiceSettings)this.GetDefaultValues();
                // Defaults come from a fresh instance, and only what CopyTo copies is applied
                // before saving.
                defaultSettings.CopyTo(this);
                this.Save();
            }
            catch (Exception ex)
            {
                throw new Exception("Ошибка при установке настроек сервиса на значения по умолчанию.", ex);
            }
        }

        /// <summary>
        /// Копирует текущие настройки в параметр <paramref name="settings"/> типа UploadServiceSettings.
        /// </summary>
        /// <param name="settings">Настройки, в которые копируются текущие настройки.</param>
        public override void CopyTo(ConfigurationSettingsBase settings)
		{
			try
			{
				// Only UploadServiceSettings targets are accepted; any other type raises
				// ArgumentException, which the catch then wraps in a general Exception.
				if (settings is UploadServiceSettings)
				{
					UploadServiceSettings resultSettings = settings as UploadServiceSettings;
                    resultSettings.UploadsDir = this.UploadsDir;
                    resultSettings["StorageType"] = this["StorageType"];
                    resultSettings.ConnectionString = this.ConnectionString;
                    resultSettings.ServiceUrl = this.ServiceUrl;
                    resultSettings.GenerateThumbnail = this.GenerateThumbnail;
				}
				else
					throw new ArgumentException("Параметр должен иметь тип 'UpdateServiceSettings'.", "settings");
			}
			catch (Exception ex)
			{
				throw new Exception("Ошибка при копировании настроек.", ex);
			}
		}

		/// <summary>
		/// Возвращает копию текущих настроек.
		/// </summary>
		/// <returns>Копия текущих настроек.</returns>
        public override ConfigurationSettingsBase Copy()
        {
            // The copy is a new instance that receives what CopyTo copies.
            UploadServiceSettings settings = new UploadServiceSettings();
            CopyTo(settings);
            return settings;
        }

        /// <summary>
        /// Возвращает значения настроек по умолчанию.
        /// </summary>
        /// <returns>Значения настроек по умолчанию.</returns>
        public override ConfigurationSettingsBase GetDefaultValues()
        {
            return new UploadServiceSettings();
        }

		/// <summary>
		/// Сравнивает текущие настройки с заданными.
		/// </summary>
		/// <param name="settings">Настройки сервиса загрузки для сравнения.</param>
		/// <returns>true, если текущие настройки совпадают с settings.</returns>
		public override bool Equals(object settings)
		{
			if (settings == null)
				return false;

            if (!(settings is UploadServiceSettings))
				return false;

            // The same instance is always equal to itself.
            if (ReferenceEquals(this, settings))
				return true;

            UploadServiceSettings realSettings = settings as UploadServiceSettings;
            // UploadsDir is compared ignoring case under the current culture; the other
            // properties are compared exactly.
            if (!realSettings.UploadsDir.Equals(this.UploadsDir, StringComparison.CurrentCultureIgnoreCase))
                return false;
            if (realSettings.StorageType != this.StorageType)
                return false;
            if (!string.Equals(realSettings.ConnectionString, this.ConnectionString))
                return false;
            if (!string.Equals(realSettings.ServiceUrl, this.ServiceUrl))
                return false;
            if (realSettings.GenerateThumbnail != this.GenerateThumbnail)
                return false;

			return true;
		}

		/// <summary>
		/// Возвращает строковое представление объекта.
		/// </summary>
		/// <returns>Строковое представление объекта.</returns>
		public override string ToString()
		{
			return "";
		}

		#endregion

		#region Статические элементы

		/// <summary>
		/// Возвращает текущие настройки сервиса загрузки.
		/// </summary>
        public static UploadServiceSettings Current
		{
			get
			{
				// Lazy initialization under a lock, so concurrent first access runs Initialize once.
				lock (m_SyncRoot)
				{
					if (m_Current == null)
						Initialize();

					return m_Current;
				}
			}
		}

		/// <summary>
		/// Инициализирует параметры сервиса загрузки.
		/// </summary>
		public static void Initialize()
		{
			Initialize(GetConfiguration());
		}

		/// <summary>
		/// Инициализирует параметры сервиса загрузки.
		/// </summary>
		/// <param name="configuration">Конфигурация, в которой содержится раздел (секция) настроек.</param>
		/// <remarks>
		/// Имя раздела кофигурации определяется статическим свойством <see cref="SectionName"/>.
		/// Раздел должен иметь тип <see cref="UploadServiceSettings"/>.
		/// В зависимости от содержимого <paramref name="configuration"/>, могут быть солданы новые настройки с именем <see cref="SectionName"/>, без сохранения в конфигурационный файл!
		/// Получить конфигурацию в текущем домене приложения можно через метод <see cref="GetConfiguration"/>.
		/// </remarks>
		public static void Initialize(System.Configuration.Configuration configuration)
		{
			if (m_Current == null)
			{
				if (configuration == null)
					throw new ArgumentNullException("configuration", "Не задана конфигурация.");

				try
				{
                    // GetSection may return null when the section is absent; InitDefaultSettings
                    // then creates it.
                    m_Current = (UploadServiceSettings)configuration.GetSection(SectionName);
                    // a section read from the file saves and refreshes through the same configuration
                    if (m_Current != null)
                        m_Current.Configuration = configuration;

					// Создаем, если не существует, раздел настроек для сервиса загрузки
					InitDefaultSettings(configuration);
				}
				catch (Exception ex)
				{
                    // Создаем, если не существует, раздел настроек для сервиса загрузки
					InitDefaultSettings(configuration);

					// Выводим ошибку
					throw ex;
				}
			}
		}

		/// <summary>
		/// Возвращает конфигурацию, в которой содержится раздел (секция) настроек.
		/// </summary>
		/// <returns>Конфигурация.</returns>
		/// <remarks>
		/// Если приложение выполняется в домене, на который у процесса, выполняющегося в приложения, отсутствуют права доступа.
		/// Имя раздела кофигурации определяется статическим свойством <see cref="SectionName"/>.
		/// Раздел должен иметь тип <see cref="UploadServiceSettings"/>.
		/// </remarks>
		public static System.Configuration.Configuration GetConfiguration()
		{
            System.Configuration.Configuration config = ConfigurationSettingsBase.GetDefaultConfiguration();
            return config;
		}

		/// <summary>
		/// Создает, если не существует, раздел настроек для сервиса загрузки.
		/// </summary>
		/// <param name="configuration">Конфигурация, в которой будет создан раздел настроек.</param>
		private static void InitDefaultSettings(System.Configuration.Configuration configuration)
		{
			// Runs only when no section was loaded, so an existing section is never overwritten.
			if (m_Current == null)
			{
				// Создаем объект кастомной секции типа UploadServiceSettings
                m_Current = new UploadServiceSettings();
				// The new instance keeps the configuration so that later Save and Refresh calls
				// act on the same file.
				m_Current.Configuration = configuration;
				
				// Если конфигурация - это web.config, то конфигурацию не меняем
				if (!Path.GetFileName(configuration.FilePath).Equals("Web.config", StringComparison.CurrentCultureIgnoreCase))
				{
					// Создаем в конфигурации секцию с кастомными настройками
					try
					{
						// Добавляем в конфигурацию секцию с кастомными настройками и сохраняем.
						configuration.Sections.Add(SectionName, m_Current);
                        // Full mode writes every property, defaults included, into the file; the
                        // false argument keeps sections that were not modified from being forced
                        // into the save.
                        configuration.Save(ConfigurationSaveMode.Full, false);
					}
					catch (Exception ex)
					{
						throw new Exception(string.Format("Ошибка при создании настроек в конфигурационном файле \"{0}\".", configuration.FilePath), ex);
					}
				}
			}
		}

		#endregion
	}
}
