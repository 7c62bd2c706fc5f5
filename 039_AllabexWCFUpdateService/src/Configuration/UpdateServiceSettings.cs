/*
 * Holds the update service's configuration section, made of three child elements (common, download
 * and administrator settings) that Init registers and typed properties expose for a property-grid
 * editor. Current builds one process-wide instance lazily. Initialize reads the section from a
 * Configuration; when none exists it creates a default instance and, unless the file is a
 * Web.config, writes it into the file. Refresh and Reset copy reloaded or default values into the
 * existing object through CopyTo, so callers holding this instance see the new values without
 * getting a new reference.
 */
using System;
using System.Xml.Serialization;
using System.Configuration;
using System.ComponentModel;
using System.Collections.Generic;
using System.IO;

using Allabex.WCF.Common.Configuration;

namespace Allabex.WCF.UpdateService.Configuration
{
    [TypeConverter(typeof(PropertySorter))]
    public class UpdateServiceSettings : ConfigurationSettingsBase
    {
        /// <summary>
        /// Name under which the section is read from and added to the configuration file;
        /// Initialize, Refresh and InitDefaultSettings all use it.
        /// </summary>
        public static readonly string SectionName = "UpdateServiceSettings";

        private const string CategoryParams = "Параметры";

        public UpdateServiceSettings()
        { }

        /// <summary>
        /// Registers the three child elements with no default value, converter, validator or
        /// options; these keys must match the indexer strings used by the properties below.
        /// </summary>
        protected override void Init()
        {
            this.Properties.Add(
                new ConfigurationProperty("CommonParams", typeof(CommonSettingsConfigurationElement), null, null, null, ConfigurationPropertyOptions.None));
            this.Properties.Add(
                new ConfigurationProperty("DownloadParams", typeof(DownloadSettingsConfigurationElement), null, null, null, ConfigurationPropertyOptions.None));
            this.Properties.Add(
                new ConfigurationProperty("Administrator", typeof(CredentialsConfigurationElement), null, null, null, ConfigurationPropertyOptions.None));
        }

        [DisplayName("1. Общие"),
        Category(CategoryParams),
        Description("Настройки для обновления клиентов и для обновления с сервера."),
        PropertyOrder(10),
        Browsable(true)]
        public CommonSettingsConfigurationElement CommonParams
        {
            get { return (CommonSettingsConfigurationElement)this["CommonParams"]; }
            // Setters are internal, so code outside this assembly changes the elements through
            // their own members or CopyTo rather than replacing them.
            internal set { this["CommonParams"] = value; }
        }
        [DisplayName("2. Обновления с сервера"),
        Category(CategoryParams),
        Description("Настройки для загрузки обновлений с Download сервера."),
        PropertyOrder(20),
        Browsable(true)]
        public DownloadSettingsConfigurationElement DownloadParams
        {
            get { return (DownloadSettingsConfigurationElement)this["DownloadParams"]; }
            internal set { this["DownloadParams"] = value; }
        }
        [DisplayName("Администратор"),
        Category(CategoryParams),
        Description("Данные об администраторе сервиса обновлений."),
        PropertyOrder(30),
        Browsable(true)]
        public CredentialsConfigurationElement Administrator
        {
            get { return (CredentialsConfigurationElement)this["Administrator"]; }
            internal set { this["Administrator"] = value; }
        }

        #region Overriden Methods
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
        public override void Refresh()
        {
            try
            {
                // The base refresh runs first, then the section is read again from Configuration
                // and copied into this instance, so the object callers already hold carries the
                // reloaded values.
                base.Refresh(SectionName);
                UpdateServiceSettings settings = (UpdateServiceSettings)GetSettingsFromConfiguration(this.Configuration, SectionName);
                settings.CopyTo(this);
            }
            catch (Exception ex)
            {
                throw new Exception("Ошибка при обновлении настроек сервиса.", ex);
            }
        }
        public override void Reset()
        {
            try
            {
                // GetDefaultValues is just a new instance, so the defaults are whatever freshly
                // constructed child elements hold; they overwrite the current values and are then
                // written to the file.
                UpdateServiceSettings settings = (UpdateServiceSettings)GetDefaultValues();
                settings.CopyTo(this);
                Save();
            }
            catch (Exception ex)
            {
                throw new Exception("Ошибка при установке настроек сервиса на значения по умолчанию.", ex);
            }
        }

        /// <summary>
        /// Copies from this instance into the argument, one child element at a time. Anything that
        /// is not an UpdateServiceSettings, null included, raises ArgumentException, which the
        /// catch then wraps in a general Exception.
        /// </summary>
        public override void CopyTo(ConfigurationSettingsBase settings)
        {
            try
            {
                if (settings is UpdateServiceSettings)
                {
                    UpdateServiceSettings typedSettings = settings as UpdateServiceSettings;
                    this.CommonParams.CopyTo(typedSettings.CommonParams);
                    this.DownloadParams.CopyTo(typedSettings.DownloadParams);
                    this.Administrator.CopyTo(typedSettings.Administrator);
                }
                else
                {
                    throw new ArgumentException("Параметр должен иметь тип 'UpdateServiceSettings'.", "settings");
                }
            }
            catch (Exception ex)
            {
                throw new Exception("Ошибка при копировании настроек.", ex);
            }
        }
        public override ConfigurationSettingsBase Copy()
        {
            UpdateServiceSettings settings = new UpdateServiceSettings();
            this.CopyTo(settings);
            return settings;
        }

        public override ConfigurationSettingsBase GetDefaultValues()
        {
            return new UpdateServiceSettings();
        }

        /// <summary>
        /// Null or a different type gives false, and a base comparison that reports equality
        /// returns true at once. Otherwise the two are equal when both CommonParams and
        /// DownloadParams compare equal.
        /// </summary>
        public override bool Equals(object settings)
        {
            if (settings == null)
                return false;
            if (!(settings is UpdateServiceSettings))
                return false;
            if (base.Equals(settings))
                return true;
            
            UpdateServiceSettings typedSettings = settings as UpdateServiceSettings;
            if (!this.CommonParams.Equals(typedSettings.CommonParams) ||
                !this.DownloadParams.Equals(typedSettings.DownloadParams))
                return false;
            return true;
        }
        public override string ToString()
        {
            return "";
        }

        #endregion

        /// <summary>
        /// Shared instance behind Current; only Initialize and InitDefaultSettings assign it, and
        /// nothing here resets it.
        /// </summary>
        private static UpdateServiceSettings m_Current;
        public static UpdateServiceSettings Current
        {
            get
            {
                // The first access triggers Initialize with the default configuration. Any
                // Initialize(configuration) call meant to pick a different file must therefore
                // come before the first read of Current.
                if (m_Current == null)
                    Initialize();
                return m_Current;
            }
        }
        public static void Initialize()
        {
            Initialize(GetConfiguration());
        }
        public static void Initialize(System.Configuration.Configuration configuration)
        {
            // Once an instance exists, later calls return without looking at the argument, even a
            // null one.
            if (m_Current == null)
            {
                if (configuration == null)
                    throw new ArgumentNullException("configuration", "Не задана конфигурация.");

                try
                {
                    // GetSection gives null when the section is absent from the file;
                    // InitDefaultSettings then supplies a default instance.
                    m_Current = (UpdateServiceSettings)configuration.GetSection(SectionName);
                    // a section read from the file saves and refreshes through the same configuration
                    if (m_Current != null)
                        m_Current.Configuration = configuration;
                    InitDefaultSettings(configuration);
                }
                catch (Exception ex)
                {
                    // On a read failure a default instance is still created before the original
                    // exception is rethrown, so the next read of Current does not repeat the
                    // failed load.
                    InitDefaultSettings(configuration);
                    throw ex;
                }
            }
        }
        public static System.Configuration.Configuration GetConfiguration()
        {
            return ConfigurationSettingsBase.GetDefaultConfiguration();
        }
        /// <summary>
        /// Does nothing if a section was loaded. Otherwise a new default instance is bound to the
        /// configuration. For any file not named Web.config (compared ignoring case), it is added
        /// as a section and saved in full so the next start finds it. Save errors are wrapped with
        /// the file path, but m_Current is already assigned by then.
        /// </summary>
        private static void InitDefaultSettings(System.Configuration.Configuration configuration)
        {
            if (m_Current == null)
            {
                m_Current = new UpdateServiceSettings();
                m_Current.Configuration = configuration;
                if (!Path.GetFileName(configuration.FilePath).Equals("Web.config", StringComparison.CurrentCultureIgnoreCase))
                {
                    try
                    {
                        configuration.Sections.Add(SectionName, m_Current);
                        configuration.Save(ConfigurationSaveMode.Full, false);
                    }
                    catch (Exception ex)
                    {
                        throw new Exception(string.Format("Ошибка при создании настроек в конфигурационном файле \"{0}\".", configuration.FilePath), ex);
                    }
                }
            }
        }
    }
}
