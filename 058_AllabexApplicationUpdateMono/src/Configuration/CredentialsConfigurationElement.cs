/*
 * Stores the account for a child instance: a flag for using the administrator account, plus a user
 * name and password, all kept as attributes through the base element's indexer. No Init is
 * defined, so a new element starts with the attribute defaults, false for the flag. Copy creates
 * an empty element and fills it through CopyTo, and Equals compares the three values exactly. No
 * ToString override is given, so the inherited text is used.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.ComponentModel;
using Allabex.WCF.Common.Configuration;

namespace Allabex.ApplicationUpdate.Mono.Configuration
{
    /// <summary>
    /// Параметры подключения для дочернего экземпляра.
    /// </summary>
    public sealed class CredentialsConfigurationElement: ConfigurationElementBase
    {

        /// <summary>
        /// Конструктор.
        /// </summary>
        public CredentialsConfigurationElement()
        {
        }

        /// <summary>
        /// Использовать учетную запись с правами администратора.
        /// </summary>
        [Browsable(true)]
        [PropertyOrder(10)]
        [DisplayName("Использовать учетную запись с правами администратора")]
        [Description("Использовать учетную запись с правами администратора.")]
        [ConfigurationProperty("Enabled", DefaultValue = false, IsRequired = false, IsKey = false)]
        public bool Enabled
        {
            // With the declared default of false, an element whose Enabled attribute is absent
            // reports false.
            get { return (bool)this["Enabled"]; }
            set { this["Enabled"] = value; }
        }

        /// <summary>
        /// Имя пользователя.
        /// </summary>
        [Browsable(true)]
        [PropertyOrder(10)]
        [DisplayName("Имя учетной записи")]
        [Description("Имя учетной записи.")]
        [ConfigurationProperty("UserName", DefaultValue = null, IsRequired = false, IsKey = false)]
        public string UserName
        {
            get { return (string)this["UserName"]; }
            set { this["UserName"] = value; }
        }

        /// <summary>
        /// Пароль пользователя.
        /// </summary>
        [Browsable(true)]
        [PropertyOrder(10)]
        [DisplayName("Пароль учетной записи")]
        [Description("Пароль учетной записи.")]
        [ConfigurationProperty("UserPassword", DefaultValue = null, IsRequired = false, IsKey = false)]
        public string UserPassword
        {
            get {return (string)this["UserPassword"]; }
            set { this["UserPassword"] = value; }
        }

        #region Members: IConfigurationElement

        /// <summary>
        /// Копирует настройки в указанный объект. 
        /// </summary>
        /// <param name="settings">Настраиваемый объект, в который копируются настройки.</param>
        /// <exception cref="System.ArgumentException">Указанный объект не имеет тип CredentialsConfigurationElement.</exception>
        public override void CopyTo(ConfigurationElementBase settings)
        {
            try
            {
                if ((object)settings == null)
                    settings = new CredentialsConfigurationElement();

                // Only another CredentialsConfigurationElement is accepted; any other
                // ConfigurationElementBase subtype falls to the else branch and throws.
                if (settings is CredentialsConfigurationElement)
                {
                    CredentialsConfigurationElement config = (settings as CredentialsConfigurationElement);
                    // The bool is copied by value and the strings by reference, which is enough
                    // because strings cannot be changed in place.
                    config.Enabled = this.Enabled;
                    config.UserName = this.UserName;
                    config.UserPassword = this.UserPassword;
                }
                else
                {
                    throw new System.ArgumentException("Параметр должен иметь тип 'CredentialsConfigurationElement'.", "settings");
                }
            }
            catch (System.Exception ex)
            {
                // Any failure, including the type-mismatch ArgumentException above, reaches the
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
            // The copy is only as complete as CopyTo, so a new property must be copied there as
            // well.
            CredentialsConfigurationElement config = new CredentialsConfigurationElement();
            this.CopyTo(config);
            return config;
        }

        /// <summary>
        /// Определяет эквивалентность настроек.
        /// </summary>
        /// <param name="settings">Сравниваемая объект.</param>
        /// <returns>Результат операции сравнения.</returns>
        public override bool Equals(object settings)
        {
            // Null and other types are unequal; if the base comparison already reports equality,
            // the property checks are skipped.
            if (settings == null)
                return false;
            else if (!(settings is CredentialsConfigurationElement))
                return false;
            else if (base.Equals(settings))
                return true;

            CredentialsConfigurationElement config = (settings as CredentialsConfigurationElement);

            // Unlike the application-info element, these strings are compared ordinally and
            // case-sensitively, so "Admin" and "admin" make two elements unequal; null equals only
            // null, and null differs from "".
            if (!(config.Enabled == this.Enabled
                && config.UserName == this.UserName
                && config.UserPassword == this.UserPassword))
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

        #endregion

    }

}
