/*
 * Holds the general settings of the update service as a configuration element: the updates folder,
 * the file cache folder, whether events are logged and how many log entries are kept. Init
 * registers the four properties with their defaults, and the typed properties read and write them
 * through the element's indexer. Both folder getters turn an empty value into the default folder
 * name and resolve a value without a drive separator against the application's base directory.
 * CopyTo, Copy and Equals all go through these getters, so copies and comparisons work on resolved
 * folders rather than on the stored text.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Configuration;
using System.IO;

using Allabex.WCF.UpdateService.Common;
using Allabex.WCF.Common.Configuration;

namespace Allabex.WCF.UpdateService.Configuration
{
    [TypeConverter(typeof(PropertySorter))]
    public sealed class CommonSettingsConfigurationElement : ConfigurationElementBase
    {
        public CommonSettingsConfigurationElement() : base() { }

        protected override void Init()
        {
            // Both folder defaults are bare names, which the getters below combine with the base
            // directory when read.
            Properties.Add(new ConfigurationProperty("UpdatesDir", typeof(string), CommonConstants.DefaultUpdatesDirName, null, null, ConfigurationPropertyOptions.None));
            Properties.Add(new ConfigurationProperty("CacheDir", typeof(string), CommonConstants.DefaultCacheDirName, null, null, ConfigurationPropertyOptions.None));
            // Logging is on by default and the log keeps 500 entries unless configured otherwise.
            Properties.Add(new ConfigurationProperty("LogEventsEnable", typeof(bool), true, null, null, ConfigurationPropertyOptions.None));
            Properties.Add(new ConfigurationProperty("MaxLogEvents", typeof(int), 500, null, null, ConfigurationPropertyOptions.None));
        }

        [DisplayName("Каталог с обновлениями"), Description("Путь к каталогу с обновлениями."), Browsable(true)]
        [PropertyOrder(10), Editor(typeof(SelectFolderTypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public string UpdatesDir
        {
            get
            {
                string value = (string)this["UpdatesDir"];
                if (string.IsNullOrEmpty((string)value))
                    value = CommonConstants.DefaultUpdatesDirName;
                // A path containing the volume separator, such as D:\Updates, is kept as is, while
                // a value such as Updates becomes BaseDirectory\Updates. A UNC or slash-rooted
                // path has no volume separator and goes to Path.Combine, which returns a rooted
                // second argument unchanged.
                if (!value.Contains(Path.VolumeSeparatorChar))
                    value = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, value);
                return value;
            }
            set
            {
                // Setting an empty value restores the default name instead of storing an empty
                // string, and the getter resolves that name on read.
                if (string.IsNullOrEmpty((string)value))
                    this["UpdatesDir"] = CommonConstants.DefaultUpdatesDirName;
                else
                    this["UpdatesDir"] = value;
            }
        }

        [DisplayName("Каталог с кэшем файлов"), Description("Путь к каталогу с кэшем файлов обновлений."), Browsable(true)]
        [PropertyOrder(20), Editor(typeof(SelectFolderTypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public string CacheDir
        {
            get
            {
                string value = (string)this["CacheDir"];
                if (string.IsNullOrEmpty((string)value))
                    value = CommonConstants.DefaultCacheDirName;
                // Resolved the same way as UpdatesDir: a value such as Cache becomes
                // BaseDirectory\Cache.
                if (!value.Contains(Path.VolumeSeparatorChar))
                    value = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, value);
                return value;
            }
            set
            {
                if (string.IsNullOrEmpty((string)value))
                    this["CacheDir"] = CommonConstants.DefaultCacheDirName;
                else
                    this["CacheDir"] = value;
            }
        }

        [DisplayName("Протоколировать события"), Description("Включение/отключение протоколирования событий."), Browsable(true)]
        [PropertyOrder(30), TypeConverter(typeof(BooleanYesNoTypeConverter))]
        public bool LogEventsEnable
        {
            get
            {
                return (bool)this["LogEventsEnable"];
            }
            set
            {
                this["LogEventsEnable"] = value;
            }
        }

        /// <summary>
        /// The limit is read as an int, and this class puts no range on it, so zero or a negative
        /// value is stored as given.
        /// </summary>
        [DisplayName("Максимальное число записей в протоколе"), Browsable(true)]
        [Description("После превышения заданного значения, первые записи будут утеряны.")]
        [PropertyOrder(40)]
        public int MaxLogEvents
        {
            get
            {
                return (int)this["MaxLogEvents"];
            }
            set
            {
                this["MaxLogEvents"] = value;
            }
        }

        #region Overrides

        /// <summary>
        /// Copies the four values into an existing element of the same type. Because the folder
        /// getters return resolved paths, the target receives absolute folders even when this
        /// element stores bare names. Any failure, including a target of the wrong type, reaches
        /// the caller as a general Exception whose inner exception holds the cause.
        /// </summary>
        public override void CopyTo(ConfigurationElementBase settings)
        {
            try
            {
                if (settings == null)
                    settings = new CommonSettingsConfigurationElement();
                if (settings is CommonSettingsConfigurationElement)
                {
                    CommonSettingsConfigurationElement s = settings as CommonSettingsConfigurationElement;
                    s.UpdatesDir = this.UpdatesDir;
                    s.CacheDir = this.CacheDir;
                    s.LogEventsEnable = this.LogEventsEnable;
                    s.MaxLogEvents = this.MaxLogEvents;
                }
                else
                {
                    throw new ArgumentException("Параметр должен иметь тип 'CommonSettingsConfigurationElement'.", "settings");
                }
            }
            catch (Exception ex)
            {
                throw new Exception("Ошибка при копировании настроек.", ex);
            }
        }

        /// <summary>
        /// Returns a new element filled through CopyTo, so the copy carries the resolved folder
        /// paths.
        /// </summary>
        public override ConfigurationElementBase Copy()
        {
            CommonSettingsConfigurationElement result = new CommonSettingsConfigurationElement();
            this.CopyTo(result);
            return result;
        }

        /// <summary>
        /// Two elements are equal when the update and cache folders match ignoring case and the
        /// log switch and limit match.
        /// </summary>
        public override bool Equals(object settings)
        {
            // Null and other types are never equal, and when the base comparison already reports
            // equality the field checks are skipped.
            if (settings == null)
                return false;
            else if (!(settings is CommonSettingsConfigurationElement))
                return false;
            else if (base.Equals(settings))
                return true;

            CommonSettingsConfigurationElement s = settings as CommonSettingsConfigurationElement;
            // The folders are compared after resolution, so a stored Updates and a stored
            // BaseDirectory\Updates compare equal, and letter case is ignored under the current
            // culture.
            if (!s.UpdatesDir.Equals(this.UpdatesDir, StringComparison.CurrentCultureIgnoreCase)
                || !s.CacheDir.Equals(this.CacheDir, StringComparison.CurrentCultureIgnoreCase)
                || s.LogEventsEnable != this.LogEventsEnable
                || s.MaxLogEvents != this.MaxLogEvents)
                return false;
            else
                return true;
        }

        /// <summary>
        /// Shows the resolved updates folder, not the stored text.
        /// </summary>
        public override string ToString()
        {
            return this.UpdatesDir;
        }

        #endregion
    }
}
