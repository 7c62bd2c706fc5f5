/*
 * Holds internet connection options as a configuration section. Each property reads and writes a
 * named entry in the inherited Settings store through ConfigurationUtils, and the getter's
 * fallback is used when the entry is absent. The attributes drive the property editor, and the
 * class-level PropertySorter orders properties by PropertyOrder. The proxy password goes through a
 * ProtectValueExt bound to the same store, so the property shows only a mask while
 * GetInternetProxyPassword yields the decrypted text. Through ISmevInternetProxyConfig, code can
 * read these options without knowing the section type.
 */
using Allabex.Budget.Common;
using Allabex.Core;
using Allabex.Core.Configuration;
using Allabex.Core.Configuration.Attributes;
using Allabex.Core.Utils.TypeConverters;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace Allabex.SMEV.Common.Configuration
    {
    /// <summary>
    /// PropertySorter orders by ascending PropertyOrder, then by ordinal name, and properties
    /// without the attribute count as 0. So IgnoreCertificateErrors (0) sorts before UseAppSrvInet
    /// (0), since 'I' precedes 'U', and both come before UseInternetProxy (1).
    /// </summary>
    [TypeConverter(typeof(PropertySorter))]
    public class SmuConfigurationSection : BudgetConfigSection, ISmevInternetProxyConfig
        {
        /// <summary>
        /// Конструктор
        /// </summary>
        public SmuConfigurationSection()
            {
            // The lambdas read Settings on each call rather than at construction, so the password
            // follows whatever store the section holds when accessed. The entry under this key
            // receives only the protected text written by ProtectValueBase.SetValue.
            m_internetProxyPassword = new ProtectValueExt(
                () => ConfigurationUtils.Get(Settings, @"InternetProxyPassword", (string)null),
                value => ConfigurationUtils.Set(Settings, @"InternetProxyPassword", value));
            }

        #region Настройки соединения с интернетом (настройки прокси)

        [Category(CATEGORY_INTERNET_CONNECTION_SETTINGS)]
        [Display(
            Name = @"Использовать сервис приложения для доступа в интернет",
            Description = @"Использовать сервис приложения для доступа в интернет",
            GroupName = @"Настройки соединения с интернетом")]
        [DisplayName(@"Использовать сервис приложения для доступа в интернет")]
        [Description(@"Использовать сервис приложения для доступа в интернет")]
        [PropertyOrder(0)]
        [Browsable(true)]
        [DefaultValue(false)]
        [TypeConverter(typeof(BooleanTypeConverter))]
        [KSCategory("Дополнительно")]
        [KSUpdateBrowsable(true)]
        public bool UseAppSrvInet
            {
            // Reads as false when the key is absent. The DefaultValue attribute repeats that
            // value, and the two must be changed together, here and on every property below.
            get => ConfigurationUtils.Get(Settings, "UseAppSrvInet", false);
            set => ConfigurationUtils.Set(Settings, "UseAppSrvInet", value);
            }

        [Category(CATEGORY_INTERNET_CONNECTION_SETTINGS)]
        [Display(
            Name = @"Использовать прокси сервер для доступа в интернет",
            Description = @"Использовать прокси сервер для доступа в интернет",
            GroupName = @"Настройки соединения с интернетом")]
        [DisplayName(@"Использовать прокси сервер для доступа в интернет")]
        [Description(@"Использовать прокси сервер для доступа в интернет")]
        [PropertyOrder(1)]
        [Browsable(true)]
        [DefaultValue(false)]
        [TypeConverter(typeof(BooleanTypeConverter))]
        [KSCategory("Дополнительно")]
        [KSUpdateBrowsable(true)]
        public bool UseInternetProxy
            {
            // Stored under the key literal, not the property name, so renaming the property leaves
            // existing entries readable.
            get => ConfigurationUtils.Get(Settings, @"UseInternetProxy", false);
            set => ConfigurationUtils.Set(Settings, @"UseInternetProxy", value);
            }

        [Category(CATEGORY_INTERNET_CONNECTION_SETTINGS)]
        [Display(
            Name = @"Использовать прокси сервер сервиса приложения и для интернета",
            Description = @"Использовать прокси сервер, используемый для подключения к сервису приложения, и для доступа в интернет",
            GroupName = @"Настройки соединения с интернетом")]
        [DisplayName(@"Использовать прокси сервер сервиса приложения и для интернета")]
        [Description(@"Использовать прокси сервер, используемый для подключения к сервису приложения, и для доступа в интернет")]
        [PropertyOrder(2)]
        [Browsable(true)]
        [DefaultValue(true)]
        [TypeConverter(typeof(BooleanTypeConverter))]
        [KSCategory("Дополнительно")]
        [KSUpdateBrowsable(true)]
        public bool UseWebAppProxyAsInternetProxy
            {
            // Unlike most neighbours this defaults to true, both in the getter fallback and in
            // DefaultValue. A store with no entry therefore reports that the application service
            // proxy is reused for the internet.
            get => ConfigurationUtils.Get(Settings, "UseWebAppProxyAsInternetProxy", true);
            set => ConfigurationUtils.Set(Settings, "UseWebAppProxyAsInternetProxy", value);
            }

        [Category(CATEGORY_INTERNET_CONNECTION_SETTINGS)]
        [Display(
            Name = @"Использовать системные настройки прокси для доступа в интернет",
            Description = @"Использовать системные настройки прокси сервера для доступа в интернет",
            GroupName = @"Настройки соединения с интернетом")]
        [DisplayName(@"Использовать системные настройки прокси для доступа в интернет")]
        [Description(@"Использовать системные настройки прокси сервера для доступа в интернет")]
        [PropertyOrder(3)]
        [Browsable(true)]
        [DefaultValue(false)]
        [TypeConverter(typeof(BooleanTypeConverter))]
        [KSCategory("Дополнительно")]
        [KSUpdateBrowsable(true)]
        public bool UseDefaultInternetProxy
            {
            // Reads as false when absent, matching DefaultValue.
            get => ConfigurationUtils.Get(Settings, "UseDefaultInternetProxy", false);
            set => ConfigurationUtils.Set(Settings, "UseDefaultInternetProxy", value);
            }

        [Category(CATEGORY_INTERNET_CONNECTION_SETTINGS)]
        [Display(
            Name = @"Адрес прокси сервера для доступа в интернет",
            Description = @"Адрес прокси сервера для доступа в интернет",
            GroupName = @"Настройки соединения с интернетом")]
        [DisplayName(@"Адрес прокси сервера для доступа в интернет")]
        [Description(@"Адрес прокси сервера для доступа в интернет")]
        [PropertyOrder(4)]
        [Browsable(true)]
        [KSCategory("Дополнительно")]
        [KSUpdateBrowsable(true)]
        public string InternetProxyServer
            {
            // Has no DefaultValue attribute, so the editor offers no reset value. The getter
            // returns an empty string when the key is absent, and the address is stored without
            // any format check.
            get => ConfigurationUtils.Get(Settings, "InternetProxyServer", "");
            set => ConfigurationUtils.Set(Settings, "InternetProxyServer", value);
            }

        [Category(CATEGORY_INTERNET_CONNECTION_SETTINGS)]
        [Display(
            Name = @"Порт прокси сервера для доступа в интернет",
            Description = @"Порт прокси сервера для доступа в интернет",
            GroupName = @"Настройки соединения с интернетом")]
        [DisplayName(@"Порт прокси сервера для доступа в интернет")]
        [Description(@"Порт прокси сервера для доступа в интернет")]
        [PropertyOrder(5)]
        [Browsable(true)]
        [DefaultValue(3128)]
        [KSCategory("Дополнительно")]
        [KSUpdateBrowsable(true)]
        public int InternetProxyPort
            {
            // Stored as given with no range check; an absent key yields 3128, matching
            // DefaultValue.
            get => ConfigurationUtils.Get(Settings, "InternetProxyPort", 3128);
            set => ConfigurationUtils.Set(Settings, "InternetProxyPort", value);
            }

        [Category(CATEGORY_INTERNET_CONNECTION_SETTINGS)]
        [Display(
            Name = @"Использовать учетные данные по умолчанию для прокси сервера",
            Description = @"Использовать учетные данные по умолчанию для прокси сервера",
            GroupName = @"Настройки соединения с интернетом")]
        [DisplayName(@"Использовать учетные данные по умолчанию для прокси сервера")]
        [Description(@"Использовать учетные данные по умолчанию для прокси сервера")]
        [PropertyOrder(6)]
        [Browsable(true)]
        [DefaultValue(true)]
        [TypeConverter(typeof(BooleanTypeConverter))]
        [KSCategory("Дополнительно")]
        [KSUpdateBrowsable(true)]
        public bool UseDefaultInternetCredentials
            {
            // Defaults to true in both the getter fallback and DefaultValue.
            get => ConfigurationUtils.Get(Settings, "UseDefaultInternetCredentials", true);
            set => ConfigurationUtils.Set(Settings, "UseDefaultInternetCredentials", value);
            }

        [Category(CATEGORY_INTERNET_CONNECTION_SETTINGS)]
        [Display(
            Name = @"Имя пользователя прокси сервера для доступа в интернет",
            Description = @"Имя пользователя прокси сервера для доступа в интернет",
            GroupName = @"Настройки соединения с интернетом")]
        [DisplayName(@"Имя пользователя прокси сервера для доступа в интернет")]
        [Description(@"Имя пользователя прокси сервера для доступа в интернет")]
        [PropertyOrder(7)]
        [Browsable(true)]
        [KSCategory("Дополнительно")]
        [KSUpdateBrowsable(true)]
        public string InternetProxyLogin
            {
            // Falls back to an empty string when absent and has no DefaultValue attribute.
            get => ConfigurationUtils.Get(Settings, "InternetProxyLogin", "");
            set => ConfigurationUtils.Set(Settings, "InternetProxyLogin", value);
            }

        [Category(CATEGORY_INTERNET_CONNECTION_SETTINGS)]
        [Display(
            Name = @"Пароль пользователя прокси сервера для доступа в интернет",
            Description = @"Пароль пользователя прокси сервера для доступа в интернет",
            GroupName = @"Настройки соединения с интернетом")]
        [DisplayName(@"Пароль пользователя прокси сервера для доступа в интернет")]
        [Description(@"Пароль пользователя прокси сервера для доступа в интернет")]
        [PropertyOrder(8)]
        [Browsable(true)]
        [DefaultValue("*******")]
        [PasswordPropertyText(true)]
        [KSCategory("Дополнительно")]
        [KSUpdateBrowsable(true)]
        public string InternetProxyPassword
            {
            // The getter always returns the seven-asterisk mask, equal to DefaultValue, so the
            // editor never receives the real password. The setter protects the text before it
            // reaches the store, and a protection failure surfaces as an exception.
            get => m_internetProxyPassword.GetValue();
            set => m_internetProxyPassword.SetValue(value);
            }

        /// <summary>
        /// Получить распакованный пароль.
        /// </summary>
        /// <returns></returns>
        public string GetInternetProxyPassword()
            {
            // Returns the decrypted password, or null when reading or unprotecting the stored
            // entry fails, since ProtectValueBase swallows any exception there.
            return m_internetProxyPassword.GetUnprotectValue();
            }

        [Category("9. Разное")]
        [DisplayName("Игнорировать ошибки сертификатов")]
        [Description("Игнорировать ошибки сертификатов. Не безопасно!")]
        [Browsable(true)]
        [DefaultValue(false)]
        [TypeConverter(typeof(BooleanTypeConverter))]
        [KSCategory("Дополнительно")]
        [KSUpdateBrowsable(true)]
        public bool IgnoreCertificateErrors
            {
            // Has no PropertyOrder, so the sorter treats it as 0. Its category is an inline
            // literal shared with the next two properties rather than a constant.
            get => ConfigurationUtils.Get(Settings, "IgnoreCertificateErrors", false);
            set => ConfigurationUtils.Set(Settings, "IgnoreCertificateErrors", value);
            }

        [Browsable(true)]
        [Category("9. Разное")]
        [DisplayName("Игнорировать ошибки проверки при анализе HTTP")]
        [Description("Включить в случае появления ошибки \"Сервер нарушил протокол\"")]
        [DefaultValue(false)]
        [TypeConverter(typeof(BooleanTypeConverter))]
        [KSCategory("Дополнительно")]
        [KSUpdateBrowsable(true)]
        public virtual bool UseUnsafeHeaderParsing
            {
            // Declared virtual, so a derived section can override it to replace its attributes, as
            // SmevConfigurationSection does for UseLargeImagesOnToolbar.
            get => ConfigurationUtils.Get(Settings, "UseUnsafeHeaderParsing", false);
            set => ConfigurationUtils.Set(Settings, "UseUnsafeHeaderParsing", value);
            }

        [Category("9. Разное")]
        [DisplayName("Интервал между запросами к вебсерверу")]
        [Description("Интервал между запросами к вебсерверу для избежания бана из-за частых запросов")]
        [Browsable(false)]
        [DefaultValue(150)]
        [KSCategory("Дополнительно")]
        [KSUpdateBrowsable(true)]
        public int QueryInterval
            {
            // Browsable(false) hides it from the editor, but it is still stored and read. It falls
            // back to 150 when absent and accepts any integer.
            get => ConfigurationUtils.Get(Settings, "QueryInterval", 150);
            set => ConfigurationUtils.Set(Settings, "QueryInterval", value);
            }

        #endregion Настройки соединения с интернетом (настройки прокси)

        #region Consts

        /// <summary>
        /// Feeds the Category attributes of the first nine properties. The Display GroupName values
        /// repeat the same text as separate literals, so changing this constant alone splits the
        /// two groupings.
        /// </summary>
        private const string CATEGORY_INTERNET_CONNECTION_SETTINGS = "Настройки соединения с интернетом";

        #endregion Consts

        #region Sttributes

        /// <summary>
        /// Set once in the constructor; it is the only path by which the password is read or
        /// written.
        /// </summary>
        private readonly ProtectValueBase m_internetProxyPassword;

        #endregion
    }
}
