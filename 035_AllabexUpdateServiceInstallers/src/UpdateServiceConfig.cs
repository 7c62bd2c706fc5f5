/*
 * Loads the update service's storage and authorization settings from a given .exe config file into
 * properties, then writes them back on demand. The constructor reads five appSettings keys and
 * adds a default element for any that is missing. It parses the two credential keys as
 * connection-string style "UserName=...;Password=..." pairs. Save relies on those elements
 * existing and writes the current property values back into the same file.
 */
using System;
using System.Configuration;
using System.Net;

namespace Allabex.UpdateService.Installers
{
	public class UpdateServiceConfig
	{
		System.Configuration.Configuration configuration;
		KeyValueConfigurationCollection appSettings;

		/// <summary>
		/// Missing keys get defaults only in the in-memory collection, so a new file gains them on
		/// disk only when Save runs; until then Save can still look up all five keys.
		/// </summary>
		private UpdateServiceConfig(string configFilePath)
		{
			StorageCredentials = new NetworkCredential();
			AuthorizationCredentials = new NetworkCredential();

			ExeConfigurationFileMap file = 
				new ExeConfigurationFileMap();
							file.ExeConfigFilename = configFilePath;

			configuration = ConfigurationManager.OpenMappedExeConfiguration(file, ConfigurationUserLevel.None);

			appSettings = configuration.AppSettings.Settings;

			KeyValueConfigurationElement setting;
			// One builder is reused; assigning ConnectionString replaces all parsed keys, so
			// storage values cannot carry over into the authorization parse.
			System.Data.Common.DbConnectionStringBuilder cb = 
				new System.Data.Common.DbConnectionStringBuilder();

			setting = appSettings["Storage.Type"];
			if (setting == null)
			{
				setting = new KeyValueConfigurationElement(
					"Storage.Type", "FileSystem");
				appSettings.Add(setting);
			}

			this.StorageType = setting.Value;

			setting = appSettings["Storage.Location"];
			if (setting == null)
			{
				setting = new KeyValueConfigurationElement(
					"Storage.Location", @"App_Data\UPDATES");
				appSettings.Add(setting);
			}

			this.StorageLocation = setting.Value;

			AuthorizationCredentials = new NetworkCredential();

			setting = appSettings["Storage.Credentials"];
			if (setting == null)
			{
				setting = new KeyValueConfigurationElement(
					"Storage.Credentials", @"UserName={domain\user};Password=");
				appSettings.Add(setting);
			}

			cb.ConnectionString = setting.Value;

			if (cb.ContainsKey("UserName"))
				StorageCredentials.UserName = (string)cb["UserName"];

			if (cb.ContainsKey("Password"))
				StorageCredentials.Password = (string)cb["Password"];

			setting = appSettings["Authorization.Basic"];
			if (setting == null)
			{
				setting = new KeyValueConfigurationElement(
					"Authorization.Basic", @"Yes");
				appSettings.Add(setting);
			}

			// Any value outside these tokens leaves AuthorizationBasic at its default false; Save
			// writes "True" or "False", and "True" lowercases to "true" here, so the flag survives
			// a save and reload.
			string asValue = setting.Value.ToLower();
			if (asValue == "1" || asValue == "yes" || asValue == "да" || asValue == "on" || asValue == "true")
				AuthorizationBasic = true;

			setting = appSettings["Authorization.Credentials"];
			if (setting == null)
			{
				setting = new KeyValueConfigurationElement(
					"Authorization.Credentials", @"UserName=;Password=");
				appSettings.Add(setting);
			}

			cb.ConnectionString = setting.Value;

			if (cb.ContainsKey("UserName"))
				AuthorizationCredentials.UserName = (string)cb["UserName"];

			if (cb.ContainsKey("Password"))
				AuthorizationCredentials.Password = (string)cb["Password"];
		}

		private string storageType;

		public string StorageType
		{
            get { return storageType; }
            set { storageType = value; }
        }

		private string storageLocation;

		public string StorageLocation
		{
			get { return storageLocation; }
			set { storageLocation = value; }
		}

		private NetworkCredential storageCredentials;

		public NetworkCredential StorageCredentials
		{
			get { return storageCredentials; }
			set { storageCredentials = value; }
		}
		
		private bool authorizationBasic;

		public bool AuthorizationBasic
		{
			get { return authorizationBasic; }
			set { authorizationBasic = value; }
		}

		private NetworkCredential authorizationCredentials;

		public NetworkCredential AuthorizationCredentials
		{
			get { return authorizationCredentials; }
			set { authorizationCredentials = value; }
		}

		/// <summary>
		/// The indexer lookups assume the constructor added every key; Minimal mode writes only
		/// changed settings.
		/// </summary>
		public void Save()
		{
			KeyValueConfigurationElement setting;

			setting = appSettings["Storage.Type"];
			setting.Value = StorageType;

			setting = appSettings["Storage.Location"];
			setting.Value = StorageLocation;

			setting = appSettings["Storage.Credentials"];
			setting.Value = FormatCredentials(StorageCredentials);

			setting = appSettings["Authorization.Basic"];
			setting.Value = AuthorizationBasic.ToString();

			setting = appSettings["Authorization.Credentials"];
			setting.Value = FormatCredentials(AuthorizationCredentials);

			configuration.Save(ConfigurationSaveMode.Minimal, false);
		}

		/// <summary>
		/// The builder quotes values containing separators such as ';' or '=', so the constructor's
		/// parse reads them back unchanged.
		/// </summary>
		private static string FormatCredentials(NetworkCredential credentials)
		{
			System.Data.Common.DbConnectionStringBuilder cb =
				new System.Data.Common.DbConnectionStringBuilder();
			cb["UserName"] = credentials.UserName;
			cb["Password"] = credentials.Password;
			return cb.ConnectionString;
		}

		/// <summary>
		/// The constructor is private, so instances come only from here, with the file read and
		/// defaults filled immediately.
		/// </summary>
		public static UpdateServiceConfig Open(string configFilePath)
		{
			return new UpdateServiceConfig(configFilePath);
		}
	}
}
