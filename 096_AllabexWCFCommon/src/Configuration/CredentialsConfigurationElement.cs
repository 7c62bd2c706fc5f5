/*
 * Keeps an account's user name and password as configuration attributes, both defaulting to an
 * empty string. PasswordPropertyText masks the password in a property grid. Copy builds a new
 * element and fills it through CopyTo. ToString returns only the user name, so the element's text
 * shows the account and not its password.
 */
using System;
using System.ComponentModel;
using System.Configuration;

namespace Allabex.WCF.Common.Configuration
{
    /// <summary>
    /// A user name and password kept in the settings (for example the service's administrator).
    /// </summary>
    [TypeConverter(typeof(PropertySorter))]
    public sealed class CredentialsConfigurationElement : ConfigurationElementBase
    {
        [PropertyOrder(10)]
        [DisplayName("Имя учетной записи")]
        [ConfigurationProperty("UserName", DefaultValue = "", IsRequired = false)]
        public string UserName
        {
            get { return (string)this["UserName"]; }
            set { this["UserName"] = value; }
        }

        [PropertyOrder(20)]
        [DisplayName("Пароль учетной записи")]
        [PasswordPropertyText(true)]
        [ConfigurationProperty("Password", DefaultValue = "", IsRequired = false)]
        public string Password
        {
            get { return (string)this["Password"]; }
            set { this["Password"] = value; }
        }

        /// <summary>
        /// Unlike the other elements' CopyTo, this one checks the type with as. A null target and a
        /// target of another type both raise ArgumentException naming settings, and no base CopyTo
        /// is called.
        /// </summary>
        public override void CopyTo(ConfigurationElementBase settings)
        {
            var target = settings as CredentialsConfigurationElement;
            if (target == null)
                throw new ArgumentException("Параметр должен иметь тип 'CredentialsConfigurationElement'.", "settings");
            target.UserName = UserName;
            target.Password = Password;
        }

        public override ConfigurationElementBase Copy()
        {
            var copy = new CredentialsConfigurationElement();
            CopyTo(copy);
            return copy;
        }

        public override string ToString()
        {
            return UserName;
        }
    }
}
