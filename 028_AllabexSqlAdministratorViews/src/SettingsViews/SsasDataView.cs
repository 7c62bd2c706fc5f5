/*
 * Shows an analysis server's settings in a property grid. The constructor copies seven dictionary
 * entries as text into the ApplicationSettingsBase indexer, and read-only properties under the
 * Directories and Server categories read them back. LeafProperties returns the object itself, so
 * the grid shows these attributed properties, and KeyAllowsEnable allows every key.
 */
using System.Collections;
using System.ComponentModel;
using System.Configuration;
using Allabex.SqlAdministrator.Views.Interface;

namespace Allabex.SqlAdministrator.Views.SettingsViews
{
	public class SsasDataView : ApplicationSettingsBase, ILeafProperties
	{
		#region ILeafProperties Members

		[Browsable(false)]
		public object LeafProperties
		{
			get { return this; }
		}

		public bool KeyAllowsEnable(string key)
		{
			return true;
		}
		#endregion

		/// <summary>
		/// There is no Count check, so all seven keys must be present; a missing one yields null,
		/// and ToString then throws NullReferenceException.
		/// </summary>
		public SsasDataView(IDictionary Properties)
		{
			this["Version"] = Properties["Version"].ToString();
			this["Name"] = Properties["Name"].ToString();
			this["Product"] = Properties["Product"].ToString();
			this["Collation"] = Properties["Collation"].ToString();
			this["DataDir"] = Properties["DataDir"].ToString();
			this["LogDir"] = Properties["LogDir"].ToString();
			this["BackupDir"] = Properties["BackupDir"].ToString();
		}
		[Category("Directories")]
		[DisplayName("Data")]
		[ApplicationScopedSetting()]
		[DefaultSettingValue("English")]
		public string DataDir
		{
			get { return (string) this["DataDir"]; }
		}
		[Category("Directories")]
		[DisplayName("Log")]
		[ApplicationScopedSetting()]
		[DefaultSettingValue("")]
		public string LogDir
		{
			get { return (string) this["LogDir"]; }
		}
		[Category("Directories")]
		[DisplayName("Backup")]
		[ApplicationScopedSetting()]
		[DefaultSettingValue("")]
		public string BackupDir
		{
			get { return (string) this["BackupDir"]; }
		}
		[Category("Server")]
		[DisplayName("Version")]
		[ApplicationScopedSetting()]
		[DefaultSettingValue("")]
		public string Version
		{
			get { return (string) this["Version"]; }
		}
		[Category("Server")]
		[DisplayName("Name")]
		[ApplicationScopedSetting()]
		[DefaultSettingValue("")]
		public string Name
		{
			get { return (string) this["Name"]; }
		}
		[Category("Server")]
		[DisplayName("Product")]
		[ApplicationScopedSetting()]
		[DefaultSettingValue("")]
		public string Product
		{
			get { return (string) this["Product"]; }
		}
		[Category("Server")]
		[DisplayName("Collation")]
		[ApplicationScopedSetting()]
		[DefaultSettingValue("")]
		public string Collation
		{
			get { return (string) this["Collation"]; }
		}
	}
}
