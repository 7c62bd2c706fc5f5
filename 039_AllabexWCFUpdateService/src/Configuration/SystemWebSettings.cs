/*
 * Exposes the application's system.web configuration section group as an object for a property
 * grid, with one shared instance created on first use of Current. Params reads the section group
 * from the default configuration on every get, so it reflects the current configuration file
 * rather than a cached copy.
 */
using System.ComponentModel;
using System.Configuration;


using System.Web.Configuration;

using Allabex.WCF.Common.Configuration;

using Generic = System.Collections.Generic;


namespace Allabex.WCF.UpdateService.Configuration
{
    [TypeConverter(typeof(PropertySorter))]
    public class SystemWebSettings
    {
        private const string CategoryParams = "system.web";
        public static readonly string SectionName = "system.web";
        static SystemWebSettings m_Current;

        public SystemWebSettings()
        {
        }

        #region Properties
        [PropertyOrder(10)]
        [Browsable(true)]
        [Description("Настройки секции \"system.web\".")]
        [DisplayName("1. Секция \"system.web\"")]
        [Category(CategoryParams)]
        public SystemWebSectionGroup Params
        {
            get
            {
                System.Configuration.Configuration cfg = ConfigurationSettingsBase.GetDefaultConfiguration();
                SystemWebSectionGroup settings = (SystemWebSectionGroup)cfg.GetSectionGroup(SectionName);
                // A configuration without the section yields a new empty group instead of null, so
                // callers of Params never need a null check.
                if (settings == null) settings = new SystemWebSectionGroup();
                return settings;
            }
        }
        #endregion

        public override string ToString()
        {
            // The empty string keeps the type name out of the text a grid shows for the object.
            return "";
        }

        #region Static

        public static SystemWebSettings Current
        {
            get
            {
                if (m_Current == null) m_Current = new SystemWebSettings();
                return m_Current;
            }
        }
        #endregion

    }
}
