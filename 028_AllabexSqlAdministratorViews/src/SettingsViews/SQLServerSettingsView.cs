/*
 * Shows an SQL server's name, version, edition and collation in a property grid. The constructor
 * copies the four dictionary entries as strings into the settings store through the base class
 * indexer, and each property reads its value back from there. The properties have only getters, so
 * the grid lists them read-only under the Server category with their display names.
 */
using System.Collections;
using System.ComponentModel;
using System.Configuration;
using Allabex.SqlAdministrator.Views.Interface;

namespace Allabex.SqlAdministrator.Views.SettingsViews
{
    /// <summary>
    /// Read-only property-grid object for the properties of an SQL server, filled once from the
    /// dictionary; a missing key shows empty.
    /// </summary>
    public class SQLServerSettingsView : ApplicationSettingsBase, ILeafProperties
    {
        /// <summary>
        /// Browsable(false) keeps this member out of the grid's own list; it only returns the
        /// object itself as the leaf properties of ILeafProperties.
        /// </summary>
        [Browsable(false)]
        public object LeafProperties
        {
            get { return this; }
        }

        /// <summary>
        /// The dictionary is read only here, so later changes to it are not seen. A key that is
        /// absent or holds null gives an empty string: with only Name in the dictionary, Version,
        /// Edition and Collation show blank.
        /// </summary>
        public SQLServerSettingsView(IDictionary Properties)
        {
            this["Name"] = Properties.Contains("Name") && Properties["Name"] != null ? Properties["Name"].ToString() : "";
            this["Version"] = Properties.Contains("Version") && Properties["Version"] != null ? Properties["Version"].ToString() : "";
            this["Edition"] = Properties.Contains("Edition") && Properties["Edition"] != null ? Properties["Edition"].ToString() : "";
            this["Collation"] = Properties.Contains("Collation") && Properties["Collation"] != null ? Properties["Collation"].ToString() : "";
        }

        [Category("Server")]
        [DisplayName("Имя")]
        [ApplicationScopedSetting()]
        [DefaultSettingValue("")]
        public string Name
        {
            // The cast holds because the constructor stored a string under each of the four keys.
            get { return (string) this["Name"]; }
        }

        [Category("Server")]
        [DisplayName("Версия")]
        [ApplicationScopedSetting()]
        [DefaultSettingValue("")]
        public string Version
        {
            get { return (string) this["Version"]; }
        }

        [Category("Server")]
        [DisplayName("Редакция")]
        [ApplicationScopedSetting()]
        [DefaultSettingValue("")]
        public string Edition
        {
            get { return (string) this["Edition"]; }
        }

        [Category("Server")]
        [DisplayName("Сортировка")]
        [ApplicationScopedSetting()]
        [DefaultSettingValue("")]
        public string Collation
        {
            get { return (string) this["Collation"]; }
        }
    }
}
