/*
 * Exposes the update engine as a WCF service. Each call gets a new instance, which forwards to one
 * shared engine object: the engine's DefaultInstance unless another is injected. Operations turn
 * the Version argument into a string, call the engine and convert DOM results to contract types
 * with ObjectConverter.ToCOM. Every operation catches all exceptions and logs them through the
 * engine. It then returns null, or nothing for void methods, so clients see failures as empty
 * results rather than faults. Connect and Disconnect keep no session state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using Allabex.WCF.Common;
using Allabex.UpdateService.Configuration;
using Allabex.WCF.Services;
using Allabex.WCF.UpdateService.Common;
using Allabex.UpdateService.DOM;
using ObjectConverter = Allabex.UpdateService.ObjectConverter;

namespace Allabex.WCF.UpdateService
{
	/// <summary>
	/// PerCall with Multiple concurrency means instances are not shared between calls, but the
	/// engine they wrap is reached from many threads at once.
	/// </summary>
	[System.ServiceModel.ServiceBehavior(Name = "UpdateService", Namespace = "http://allabex.ru", InstanceContextMode = System.ServiceModel.InstanceContextMode.PerCall, ConcurrencyMode = System.ServiceModel.ConcurrencyMode.Multiple, UseSynchronizationContext = false, IncludeExceptionDetailInFaults = true)]
	public class UpdateService : IUpdateService, IServiceConnection
	{
		private Allabex.UpdateService.UpdateService service;

		public UpdateService()
			: this(Allabex.UpdateService.UpdateService.DefaultInstance)
		{
		}

		public UpdateService(Allabex.UpdateService.UpdateService service)
		{
			if (service == null) 
				throw new ArgumentNullException("service");

			this.service = service;
		}

		private IConfigFileSettings Settings
		{
			get { return service.Settings; }
		}

		#region Методы сервиса, не требующие подключения и инициализации

		public bool Connect(ClientInfo clientInfo)
		{
			return true;
		}

		public void Disconnect()
		{
		}

		/// <summary>
		/// Информация о сервисе, например имя и версия
		/// </summary>
		public UpdateServiceInfo ServiceInfo()
		{
			try
			{
				return new UpdateServiceInfo
					       {
						       ServiceName = "UpdateService",
						       ServiceVersion = service.GetServiceVersion()
					       };
			}
			catch (Exception error)
			{
				LogError(error);
				return null;
			}
		}

		public List<string> GetApplicationNames()
		{
			try
			{
				return service.GetAppNames();
			}
			catch (Exception error)
			{
				LogError(error);
				return null;
			}
		}

		public List<string> GetAvailableUpdateVersions(string appName)
		{
			try
			{
				return service.GetVersionNames(appName, false);
			}
			catch (Exception error)
			{
				LogError(error);
				return null;
			}
		}

		public VersionHistory GetVersionHistory(string appName, Version version, bool search)
		{
			try
			{
				// Version.ToString prints only the components that are set, so new Version(1, 2,
				// 3) becomes "1.2.3". A null version throws inside the try and yields null.
				return ObjectConverter.ToCOM(service.GetVersionHistory(appName, version.ToString()));
			}
			catch (Exception error)
			{
				LogError(error);
				return null;
			}
		}

		public List<UpdateItemInfo> GetUpdateItems(string appName, Version version)
		{
			try
			{
				// Always asks for checksums, which reads every file; GetUpdateItems2 lets the
				// caller skip that.
				return service.GetFiles(appName, version.ToString(), true).Select(info => ObjectConverter.ToCOM(info)).ToList();
			}
			catch (Exception error)
			{
				LogError(error);
				return null;
			}
		}

		public List<UpdateItemInfo> GetUpdateItems2(string appName, Version version, bool calcChecksum)
		{
			try
			{
				return service.GetFiles(appName, version.ToString(), calcChecksum).Select(info => ObjectConverter.ToCOM(info)).ToList();
			}
			catch (Exception error)
			{
				LogError(error);
				return null;
			}
		}

		/// <summary>
		/// Only the application and version reach the engine, and the files list is not passed on.
		/// UpdateDownloadingEnd makes the matching UnlockFiles call.
		/// </summary>
		public void UpdateDownloadingBegin(string appName, Version version, List<string> files)
		{
			try
			{
				service.LockFiles(appName, version.ToString());
			}
			catch (Exception error)
			{
				LogError(error);
			}
		}

		public void UpdateDownloadingEnd(string appName, Version version, List<string> files)
		{
			try
			{
				service.UnlockFiles(appName, version.ToString());
			}
			catch (Exception error)
			{
				LogError(error);
			}
		}

		public DownloadUpdateFileInfo GetUpdateFile(string appName, Version version, string fileName, bool zip)
		{
			try
			{
				return ObjectConverter.ToCOM(service.GetFile(appName, version.ToString(), fileName, zip));
			}
			catch (Exception error)
			{
				LogError(error);
				return null;
			}
		}

		public byte[] GetFilePart(string appName, Version version, string fileName, long beginByte, long endByte)
		{
			try
			{
				// The engine writes the range from beginByte to endByte into this buffer, which is
				// copied out as the reply, so the whole range sits in memory twice while it is
				// returned.
				using (var stream = new MemoryStream())
				{
					service.ReadFilePart(appName, version.ToString(), fileName, beginByte, endByte, stream);
					return stream.ToArray();
				}
			}
			catch (Exception error)
			{
				LogError(error);
				return null;
			}
		}

		#endregion

		#region Logging

		private void LogTrace(string text)
		{
			service.LogTrace(text);
		}

		private void LogInfo(string text)
		{
			service.LogInfo(text);
		}

		private void LogError(Exception error)
		{
			service.LogError(error);
		}

		private void LogError(string text, Exception error)
		{
			service.LogError(text, error);
		}

		#endregion
	}
}
