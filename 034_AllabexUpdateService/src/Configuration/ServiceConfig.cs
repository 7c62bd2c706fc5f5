using System;
using System.IO;
using Allabex.UpdateService.Caching;
using Allabex.UpdateService.Logging;

namespace Allabex.UpdateService.Configuration
{
	/// <summary>
	/// Configuration of the update service, built by BeginConfiguration and closed by
	/// EndConfigure. The temporary folder is App_Data/TEMP under the application base directory.
	/// </summary>
	public sealed class ServiceConfig : IServiceConfig
	{
		public ServiceConfig(IConfigFileSettings settings)
		{
			if (settings == null)
				throw new ArgumentNullException("settings");

			ConfigFileSettings = settings;
			TempDir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "App_Data", "TEMP");
		}

		public bool IsConfigured { get; private set; }
		public IConfigFileSettings ConfigFileSettings { get; private set; }
		public ILogger Logger { get; private set; }
		public IServiceCache Cache { get; private set; }
		public string TempDir { get; private set; }

		public IServiceConfig DefineLogger(ILogger logger)
		{
			Logger = logger;
			return this;
		}

		public IServiceConfig DefineCache(IServiceCache cache)
		{
			Cache = cache;
			return this;
		}

		public void EndConfigure()
		{
			IsConfigured = true;
		}
	}
}
