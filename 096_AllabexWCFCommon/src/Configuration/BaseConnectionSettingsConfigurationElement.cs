/*
 * A configuration element with three optional string attributes (address, login and password),
 * each empty when it is missing. The property grid shows them under Russian names in the order of
 * PropertyOrder (10, 20, 30) and masks the password. CopyTo writes the three values into another
 * element, and Copy builds a new element through CopyTo.
 */
using System.ComponentModel;
using System.Configuration;

namespace Allabex.WCF.Common.Configuration
{
    /// <summary>
    /// The address of a server with its login and password.
    /// </summary>
    [TypeConverter(typeof(PropertySorter))]
    public class BaseConnectionSettingsConfigurationElement : ConfigurationElementBase
    {
        [PropertyOrder(10)]
        [DisplayName("Адрес")]
        [ConfigurationProperty("Address", DefaultValue = "", IsRequired = false)]
        public string Address
        {
            // The indexer returns the value stored by the configuration system, or the declared
            // default "" when the attribute is absent.
            get { return (string)this["Address"]; }
            set { this["Address"] = value; }
        }

        [PropertyOrder(20)]
        [DisplayName("Пользователь")]
        [ConfigurationProperty("Login", DefaultValue = "", IsRequired = false)]
        public string Login
        {
            get { return (string)this["Login"]; }
            set { this["Login"] = value; }
        }

        [PropertyOrder(30)]
        [DisplayName("Пароль")]
        [PasswordPropertyText(true)]
        [ConfigurationProperty("Password", DefaultValue = "", IsRequired = false)]
        public string Password
        {
            get { return (string)this["Password"]; }
            set { this["Password"] = value; }
        }

        public override void CopyTo(ConfigurationElementBase settings)
        {
            // The cast throws InvalidCastException unless the target is this element type or
            // derives from it.
            var target = (BaseConnectionSettingsConfigurationElement)settings;
            target.Address = Address;
            target.Login = Login;
            target.Password = Password;
        }

        public override ConfigurationElementBase Copy()
        {
            var copy = new BaseConnectionSettingsConfigurationElement();
            CopyTo(copy);
            return copy;
        }

        public override string ToString()
        {
            // Shows the address alone, so a list of elements displays neither login nor password.
            return Address;
        }
    }
}
