/*
 * Collects the settings for hosting the update service as an IIS application and then applies them
 * to IIS. Open builds an instance that lists the server's sites and, on IIS 6.0 or later, its
 * application pools, and fills in defaults: virtual path "UpdateService", the http scheme and port
 * 80. The caller then sets SelectedWebsite, SelectedAppPool and VirtualPath before calling Save.
 * Save creates the pool if needed and then the application, pointing it at ApplicationPath.
 */
using System;
using System.Collections.Generic;
using System.Configuration.Install;
using System.Diagnostics;
using System.DirectoryServices;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Allabex.UpdateService.Installers.Iis;
using Process = System.Diagnostics.Process;

namespace Allabex.UpdateService.Installers.Iis
{
	public class IisConfig
	{
		private Version _iIsVersion;
		private string _applicationPath;
		private List<SiteInfo> _websites;
		private string _selectedWebsite;
		private string _virtualPath;
		private List<AppPoolInfo> _appPools;
		private string _selectedAppPool;
		public readonly string DefaultAppPoolName = "UpdateService Pool";
		private string _httpScheme;
		private int _httpPort;

        private IisConfig(string appPath)
		{
			ApplicationPath = appPath;
			Websites = new List<SiteInfo>(IIS.Current.GetWebsiteInfos());
			AppPools = new List<AppPoolInfo>();
			// Pools are only read from IIS 6.0 on, so on older versions the list stays empty.
			if (IIS.Current.Version >= IIS.v60) AppPools.AddRange(IIS.Current.GetAppPoolInfos());
			VirtualPath = "UpdateService";
			IIsVersion = IIS.Current.Version;
			HttpScheme = Uri.UriSchemeHttp;
			HttpPort = 80;
		}

		public Version IIsVersion
		{
			get => _iIsVersion;
			private set => _iIsVersion = value;
		}

		public string ApplicationPath
		{
			get => _applicationPath;
			private set => _applicationPath = value;
		}

		public List<SiteInfo> Websites
		{
			get => _websites;
			private set => _websites = value;
		}

		public string SelectedWebsite
		{
			get => _selectedWebsite;
			set => _selectedWebsite = value;
		}

		public string VirtualPath
		{
			get => _virtualPath;
			set => _virtualPath = value;
		}

		public List<AppPoolInfo> AppPools
		{
			get => _appPools;
			private set => _appPools = value;
		}

		public string SelectedAppPool
		{
			get => _selectedAppPool;
			set => _selectedAppPool = value;
		}

		public string HttpScheme
		{
			get => _httpScheme;
			set => _httpScheme = value;
		}

		public int HttpPort
		{
			get => _httpPort;
			set => _httpPort = value;
		}

		public string GetSiteID(string siteName)
		{
			// Sites are matched on their Comment, ignoring case under the current culture.
			// SingleOrDefault returns null when no site matches and throws when two sites share
			// the name.
			var match = Websites.SingleOrDefault(site => site.Comment.Equals(siteName, StringComparison.CurrentCultureIgnoreCase));
			return match == null ? null : match.SiteID;
		}

		/// <summary>
		/// The pool is set to auto-start on .NET v4.0 under the NetworkService identity. It is
		/// created in IIS, and the same object is returned.
		/// </summary>
		public AppPoolInfo CreateAppPool(string appPoolName)
		{
			var appPool = new AppPoolInfo();
			appPool.Name = appPoolName;
			appPool.AutoStart = true;
			appPool.DotNetVersion = "v4.0";
			appPool.IdentityType = ProcessModelIdentityType.NetworkService;
			appPool.PipelineMode = 0;
			IIS.Current.CreateAppPool(appPool);
			return appPool;
		}

		public void Save()
		{
			// The pool is created before the application that refers to it, and this step is
			// skipped on IIS versions below 6.0.
			if (IIS.Current.Version >= IIS.v60 && !IIS.Current.AppPoolExists(SelectedAppPool)) CreateAppPool(SelectedAppPool);
			IIS.Current.CreateApp(SelectedWebsite, VirtualPath, ApplicationPath, SelectedAppPool, "updateservice.ashx");
		}

		public static IisConfig Open(string appPath)
		{
			return new IisConfig(appPath);
		}

		private void RegisterScriptMaps(string siteID, string vdir)
		{
			// run aspnet_regiis.exe -s W3SVC/1/ROOT/home
			var winDir = Environment.GetFolderPath(Environment.SpecialFolder.Windows);
			// For siteID "W3SVC/1" and vdir "home", the arguments become "-s W3SVC/1/ROOT/home".
			// Start returns without waiting for the tool to finish, and its exit code is not read.
			Process
					.Start(
						new ProcessStartInfo()
						{
							FileName =
								Path.Combine(winDir,
									@"Microsoft.NET\Framework\v4.0.30319\aspnet_regiis.exe"),
							Arguments = string.Format(@"-s {0}/ROOT/{1}", siteID, vdir),
							CreateNoWindow = true,
							UseShellExecute = false
						});
		}
	}
}
