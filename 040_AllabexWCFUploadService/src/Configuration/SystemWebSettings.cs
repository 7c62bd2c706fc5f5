/*
 * Exposes the "system.web" section group of the default configuration through one lazily created
 * shared instance. Params reads the group again on every access from
 * ConfigurationSettingsBase.GetDefaultConfiguration, so it reflects the configuration as loaded at
 * that moment. The attributes describe Params for a property grid, with PropertySorter ordering it
 * by PropertyOrder. UploadService.Start takes the identity credentials for a network upload folder
 * from here.
 */
using System.Web.Configuration;
using System.Configuration;
using System.ComponentModel;
using Allabex.WCF.Common.Configuration;

namespace Allabex.WCF.UploadService.Configuration
{
    [TypeConverter(typeof(PropertySorter))]
    public class SystemWebSettings
    {
        public static readonly string SectionName = "system.web";
        private const string CategoryParams = "system.web";

        public SystemWebSettings() { }

        private static SystemWebSettings m_Current;
        public static SystemWebSettings Current
        {
            get
            {
                if (m_Current == null)
                    m_Current = new SystemWebSettings();
                return m_Current;
            }
        }

        /// <summary>Настройки секции "system.web".</summary>
        [Description("Настройки секции \"system.web\".")]
        [Browsable(true)]
        [Category(CategoryParams)]
        [DisplayName("1. Секция \"system.web\"")]
        [PropertyOrder(10)]
        public SystemWebSectionGroup Params
        {
            get
            {                
                System.Configuration.Configuration config = ConfigurationSettingsBase.GetDefaultConfiguration();
                SystemWebSectionGroup webSection = (SystemWebSectionGroup)config.GetSectionGroup(SectionName);
                // A missing group gives an empty SystemWebSectionGroup, so callers such as
                // Params.Identity never start from null.
                if (webSection == null)
                    webSection = new SystemWebSectionGroup();
                return webSection;
            }
        }

        public override string ToString()
        {
            // An empty string keeps a grid from showing the type name as the object's text.
            return "";
        }

    }
}
