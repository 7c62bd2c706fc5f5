/*
 * Wraps a dictionary of analysis-services database properties as an ApplicationSettingsBase so a
 * property grid can show them. The constructor copies five known keys into the settings indexer as
 * strings, and each read-only property casts its indexer entry back to string. LeafProperties
 * returns the object itself through ILeafProperties.
 */
using System.Collections;
using System.ComponentModel;
using System.Configuration;
using Allabex.SqlAdministrator.Views.Interface;

namespace Allabex.SqlAdministrator.Views.SettingsViews
{
    /// <summary>
    /// Read-only property-grid object for the properties of an analysis-services database, filled once from the
    /// dictionary; a missing key shows empty.
    /// </summary>
    public class SsasDatabaseDataView : ApplicationSettingsBase, ILeafProperties
    {
        /// <summary>
        /// Browsable(false) keeps this member out of the grid, so the object does not list itself
        /// among its own properties.
        /// </summary>
        [Browsable(false)]
        public object LeafProperties
        {
            get { return this; }
        }

        /// <summary>
        /// Every key goes through the same test: an absent key or a null value becomes an empty
        /// string, anything else its ToString(); e.g. a DateTime in CreatedTimestamp is stored as
        /// its current-culture text. Each key must match a property declared below, since the
        /// settings indexer looks entries up by property name.
        /// </summary>
        public SsasDatabaseDataView(IDictionary Properties)
        {
            this["Name"] = Properties.Contains("Name") && Properties["Name"] != null ? Properties["Name"].ToString() : "";
            this["Description"] = Properties.Contains("Description") && Properties["Description"] != null ? Properties["Description"].ToString() : "";
            this["CreatedTimestamp"] = Properties.Contains("CreatedTimestamp") && Properties["CreatedTimestamp"] != null ? Properties["CreatedTimestamp"].ToString() : "";
            this["LastProcessed"] = Properties.Contains("LastProcessed") && Properties["LastProcessed"] != null ? Properties["LastProcessed"].ToString() : "";
            this["State"] = Properties.Contains("State") && Properties["State"] != null ? Properties["State"].ToString() : "";
        }

        /// <summary>
        /// ApplicationScopedSetting registers the property with the settings base, which is what
        /// lets the constructor assign it through the indexer; the empty default matches the value
        /// used for a missing key.
        /// </summary>
        [Category("Database")]
        [DisplayName("Имя")]
        [ApplicationScopedSetting()]
        [DefaultSettingValue("")]
        public string Name
        {
            // The cast holds because the constructor only ever stores strings under this key.
            get { return (string) this["Name"]; }
        }

        [Category("Database")]
        [DisplayName("Описание")]
        [ApplicationScopedSetting()]
        [DefaultSettingValue("")]
        public string Description
        {
            get { return (string) this["Description"]; }
        }

        [Category("Database")]
        [DisplayName("Создана")]
        [ApplicationScopedSetting()]
        [DefaultSettingValue("")]
        public string CreatedTimestamp
        {
            get { return (string) this["CreatedTimestamp"]; }
        }

        [Category("Database")]
        [DisplayName("Обработана")]
        [ApplicationScopedSetting()]
        [DefaultSettingValue("")]
        public string LastProcessed
        {
            get { return (string) this["LastProcessed"]; }
        }

        [Category("Database")]
        [DisplayName("Состояние")]
        [ApplicationScopedSetting()]
        [DefaultSettingValue("")]
        public string State
        {
            get { return (string) this["State"]; }
        }
    }
}
