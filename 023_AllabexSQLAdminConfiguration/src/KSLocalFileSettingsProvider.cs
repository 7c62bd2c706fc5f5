/*
 * Serves application settings by handing each read, write, reset, upgrade and previous-version
 * request to one CustomizableFileSettingsProvider instance owned by this provider. The provider
 * reports the Windows Forms product name as its application name and registers under that name. A
 * static property exposes a static value on the inner provider type, so that value is shared by
 * every instance.
 */
using System.Configuration;
using System.Configuration.Provider;


namespace Allabex.SQLAdmin.Configuration
{
    public class KSLocalFileSettingsProvider : SettingsProvider, IApplicationSettingsProvider
    {
        private CustomizableFileSettingsProvider impl = new CustomizableFileSettingsProvider();

        /// <summary>
        /// Reads and writes a static on CustomizableFileSettingsProvider, so a change applies to
        /// every provider instance, not just this one.
        /// </summary>
        public static string LocalSettingsFolder
        {
            get
            {
                return CustomizableFileSettingsProvider.IxterenUserName;
            }
            set
            {
                CustomizableFileSettingsProvider.IxterenUserName = value;
            }
        }

        public override string ApplicationName
        {
            get
            {
                return System.Windows.Forms.Application.ProductName;
            }
            // Assigned values are discarded, so ApplicationName always returns the product name.
            set
            { }
        }

        /// <summary>
        /// The passed name is ignored; the base provider is registered under ApplicationName
        /// instead.
        /// </summary>
        public override void Initialize(string name, System.Collections.Specialized.NameValueCollection col)
        {
            base.Initialize(this.ApplicationName, col);
        }

        public SettingsPropertyValue GetPreviousVersion(System.Configuration.SettingsContext context, System.Configuration.SettingsProperty property)
        {
            return impl.GetPreviousVersion(context, property);
        }

        public override SettingsPropertyValueCollection GetPropertyValues(System.Configuration.SettingsContext context, System.Configuration.SettingsPropertyCollection properties)
        {
            return impl.GetPropertyValues(context, properties);
        }

        public void Reset(System.Configuration.SettingsContext context)
        {
            impl.Reset(context);
        }

        public override void SetPropertyValues(System.Configuration.SettingsContext context, System.Configuration.SettingsPropertyValueCollection values)
        {
            impl.SetPropertyValues(context, values);
        }

        public void Upgrade(System.Configuration.SettingsContext context, System.Configuration.SettingsPropertyCollection properties)
        {
            impl.Upgrade(context, properties);
        }

        private bool IsUserSetting(SettingsProperty prop)
        {
            return false;
        }
    }
}
