/*
 * Base for SMEV 3 worker threads. It stores the operating mode, adds it to the thread key and to
 * the log header, and provides an FTP client factory. The factory reads the mode's FTP settings,
 * applies the configured proxy if any, and returns the client already connected and logged in.
 */
using System;
using BytesRoad.Net.Ftp;
using Allabex.Core;
using Allabex.Core.Configuration;
using Allabex.Core.Data;
using Allabex.Core.DomainModels.Abstract;
using Allabex.SMU.DomainModels.Models;
using Allabex.SMU.DomainObjects.Data.Smev.v3;
using Allabex.SMU.Utils.Extensions;
using System.Net;

namespace Allabex.Smev.Sync.Service.V3
{
	public abstract class Smev3ThreadBase : SmevThreadBase
	{
		protected Smev3Mode Mode { get; }
		/// <summary>
		/// Combining the type name with the mode gives threads of one class but different modes
		/// distinct keys.
		/// </summary>
		public override string Key => $"{GetType().Name}; {Mode}";

		protected Smev3ThreadBase(Smev3Mode mode, string name) : base(name)
		{
			Mode = mode;
		}

		protected override void InitNewlogging()
		{
			base.InitNewlogging();
			LogSb.AppendLine($"Режим работы в СМЭВ 3: {Mode}");
		}

		/// <summary>
		/// Возвращает настроенный FTP-клиент
		/// </summary>
		/// <param name="mode">Режим работы</param>
		/// <returns></returns>
		protected static FtpClient GetFtpClient(Smev3Mode mode)
		{
			var ca = new CommandArguments(ApplicationContext.Current.ConnectionSettings) { Arguments = new object[] { mode } };
			var result = SimpleModelProvider
				.ResolveModel<AdapterAdapterModel>(new DataSource(ApplicationContext.Current.ConnectionSettings))
				.GetSmev3Nastr(ca);
			// No FTP address configured means no client, and callers receive null.
			if (string.IsNullOrEmpty(result.Result.FtpAdr))
			{
				return null;
			}
			var retVal = new FtpClient
			{
				PassiveMode = true,
			};
			if (CustomSettings<SystemSettings, PlatformConfigSection>.Config.UseProxy)
			{
				// The proxy is either the system default for the FTP address or the configured
				// ProxyServer, and the credentials follow the same choice.
				var proxy = CustomSettings<SystemSettings, PlatformConfigSection>.Config.UseDefaultProxy
					? WebRequest.DefaultWebProxy.GetProxy(new Uri(result.Result.FtpAdr))
					: new Uri(CustomSettings<SystemSettings, PlatformConfigSection>.Config.ProxyServer);
				var proxyInfo = new FtpProxyInfo
				{
					Type = FtpProxyType.User_at_Host_Port,
					Server = proxy.Host,
					Port = proxy.Port,
					User = CustomSettings<SystemSettings, PlatformConfigSection>.Config.UseDefaultProxy
						? CredentialCache.DefaultNetworkCredentials.UserName
						: CustomSettings<SystemSettings, PlatformConfigSection>.Config.ProxyLogin,
					Password = CustomSettings<SystemSettings, PlatformConfigSection>.Config.UseDefaultProxy
						? CredentialCache.DefaultNetworkCredentials.Password
						: CustomSettings<SystemSettings, PlatformConfigSection>.Config.ProxyPassword,
				};
				retVal.ProxyInfo = proxyInfo;
			}
			var uri = new Uri(result.Result.FtpAdr);
			try
			{
				// Connect and Login each get the same 60000 timeout argument.
				retVal.Connect(60000, uri.Host, uri.Port);
				retVal.Login(60000, result.Result.FtpLogin, result.Result.FtpPassword);
			}
			catch
			{
				// On a failed connect or login the client is disposed before rethrowing, so the
				// caller owns a client only on success.
				retVal.Dispose();
				throw;
			}
			return retVal;
		}
	}
}
