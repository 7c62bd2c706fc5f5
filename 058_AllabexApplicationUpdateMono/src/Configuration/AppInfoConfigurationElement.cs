/*
 * Holds the identity of an application as four string attributes kept through the base element's
 * indexer: a required name plus an optional alias, current version and previous version. Init lets
 * the base set its defaults first and then overwrites all four with what AppInfo.GetCurrentApp()
 * reports, so a fresh element describes the running application. Copy builds a new element and
 * fills it through CopyTo, which copies the four strings one by one. Equals compares the same four
 * strings, and ToString shows only the name.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.ComponentModel;
using Allabex.WCF.Common.Configuration;

namespace Allabex.ApplicationUpdate.Mono.Configuration
{
    /// <summary>
    /// Элемент настроек: информации о приложении.
    /// </summary>
    [TypeConverter(typeof(PropertySorter))]
    public sealed class AppInfoConfigurationElement: ConfigurationElementBase
    {

        /// <summary>
        /// Конструктор.
        /// </summary>
        public AppInfoConfigurationElement()
        {
        }

        /// <summary>
        /// Название приложения.
        /// </summary>
        [Browsable(true)]
        [PropertyOrder(10)]
        [DisplayName("Имя приложения")]
        [Description("Название приложения.")]
        [ConfigurationProperty("Name", DefaultValue = null, IsRequired = true, IsKey = false)]
        public string Name
        {
            get { return (string)this["Name"]; }
            set { this["Name"] = value; }
        }

        /// <summary>
        /// Псевдоним приложения.
        /// </summary>
        [Browsable(true)]
        [PropertyOrder(20)]
        [DisplayName("Псевдоним приложения")]
        [Description("Псевдоним приложения.")]
        [ConfigurationProperty("Alias", DefaultValue = null, IsRequired = false, IsKey = false)]
        public string Alias
        {
            get { return (string)this["Alias"]; }
            set { this["Alias"] = value; }
        }

        /// <summary>
        /// Версия приложения.
        /// </summary>
        [Browsable(true)]
        [PropertyOrder(30)]
        [DisplayName("Версия приложения")]
        [Description("Версия приложения.")]
        [ConfigurationProperty("Version", DefaultValue = null, IsRequired = false, IsKey = false)]
        public string Version
        {
            get { return (string)this["Version"]; }
            set { this["Version"] = value; }
        }

        /// <summary>
        /// Предыдущая версия приложения.
        /// </summary>
        [Browsable(true)]
        [PropertyOrder(40)]
        [DisplayName("Предыдущая версия приложения")]
        [Description("Предыдущая версия приложения.")]
        [ConfigurationProperty("PreviousVersion", DefaultValue = null, IsRequired = false, IsKey = false)]
        public string PreviousVersion
        {
            get { return (string)this["PreviousVersion"]; }
            set { this["PreviousVersion"] = value; }
        }

        /// <summary>
        /// Задает значения по умолчанию.
        /// </summary>
        protected override void Init()
        {
            // The base initialization runs before the assignments, so whatever defaults it sets,
            // the element holds the current application's values when Init returns.
            base.Init();
            // Each value is taken from the result as it is, including nulls; nothing is checked or
            // trimmed here.
            AppInfo info = AppInfo.GetCurrentApp();
            this.Name = info.Name;
            this.Alias = info.Alias;
            this.Version = info.Version;
            this.PreviousVersion = info.PreviousVersion;
        }

        #region Members: IConfigurationElement

        /// <summary>
        /// Копирует настройки в указанный объект. 
        /// </summary>
        /// <param name="settings">Конфигурационный элемент, в который копируются настройки.</param>
        /// <exception cref="System.ArgumentException">Указанный объект не имеет тип AppInfoConfigurationElement.</exception>
        public override void CopyTo(ConfigurationElementBase settings)
        {
            try
            {
                if ((object)settings == null)
                    settings = new AppInfoConfigurationElement();

                // Only another AppInfoConfigurationElement is accepted; any other
                // ConfigurationElementBase subtype goes to the else branch.
                if (settings is AppInfoConfigurationElement)
                {
                    // Strings cannot change once created, so assigning the references is enough to
                    // make the target independent of this element afterwards.
                    AppInfoConfigurationElement config = (settings as AppInfoConfigurationElement);
                    config.Name = this.Name;
                    config.Alias = this.Alias;
                    config.Version = this.Version;
                    config.PreviousVersion = this.PreviousVersion;
                }
                else
                {
                    throw new System.ArgumentException("Параметр должен иметь тип 'AppInfoConfigurationElement'.", "settings");
                }
            }
            catch (System.Exception ex)
            {
                // Every failure, including the type-mismatch ArgumentException above, reaches the
                // caller as a plain System.Exception with the original as InnerException.
                throw new System.Exception("Ошибка при копировании настроек информации о приложении.", ex);
            }
        }

        /// <summary>
        /// Создает копию настроек. 
        /// </summary>
        /// <returns>Созданнная копия настроек.</returns>
        public override ConfigurationElementBase Copy()
        {
            // Copy depends on CopyTo writing every property, so a property added to this class
            // must also be added to CopyTo, or copies will lose it.
            AppInfoConfigurationElement settings = new AppInfoConfigurationElement();
            this.CopyTo(settings);
            return settings;
        }

        /// <summary>
        /// Определяет эквивалентность настроек.
        /// </summary>
        /// <param name="settings">Сравниваемая объект.</param>
        /// <returns>Результат операции сравнения.</returns>
        public override bool Equals(object settings)
        {
            // Null and other types are never equal; when the base comparison already reports
            // equality, the property comparison below is skipped.
            if (settings == null)
                return false;
            else if (!(settings is AppInfoConfigurationElement))
                return false;
            else if (base.Equals(settings))
                return true;

            AppInfoConfigurationElement config = (settings as AppInfoConfigurationElement);

            // All four strings are compared in the current culture ignoring case, so "MyApp" and
            // "myapp" match; two nulls match each other, while null and "" do not.
            if (!(string.Equals(config.Name, this.Name, System.StringComparison.CurrentCultureIgnoreCase)
                && string.Equals(config.Alias, this.Alias, System.StringComparison.CurrentCultureIgnoreCase)
                && string.Equals(config.Version, this.Version, System.StringComparison.CurrentCultureIgnoreCase)
                && string.Equals(config.PreviousVersion, this.PreviousVersion, System.StringComparison.CurrentCultureIgnoreCase)))
                return false;

            return true;
        }

        /// <summary>
        /// Возвращает хэш-код этого экземпляра.
        /// </summary>
        /// <returns>Хэш-код для текущего экземпляра.</returns>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Преобразует значение текущего экземпляра в описывающую его строку.
        /// </summary>
        /// <returns>Текущее значение в строковом представлении.</returns>
        public override string ToString()
        {
            // Only the name is shown, so two elements that differ just in version print the same
            // text, and a null name gives null.
            return this.Name;
        }

        #endregion

    }

}
