using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using AutoMapper;

using Ionic.Zip;

using Allabex.UpdateService.Adapters;
using Allabex.UpdateService.Configuration;
using Allabex.UpdateService.DOM;

using Allabex.WCF.UpdateService.Common;

namespace Allabex.UpdateService
{
	/// <summary>
	/// Сервис обновлений.
	/// </summary>
	public sealed class UpdateService : IDisposable
	{
		#region Поля
		/// <summary>
		/// Static and settable without locking. Whoever sets it owns the start and stop.
		/// </summary>
		private static UpdateService defaultInstance;
		private bool disposed = false;

		private FileAdapter fileAdapter;

		private IServiceConfig config;

		private DirectoryInfo updatesDir;
		#endregion

		#region Свойства
		/// <summary>
		/// Экземпляр сервиса для локального использования.
		/// </summary>
		public static UpdateService DefaultInstance
		{
			get { return defaultInstance; }
			set { defaultInstance = value; }
		}

		/// <summary>
		/// Конфигурация сервиса
		/// </summary>
		public IServiceConfig Config
		{
			// Throws until BeginConfiguration has supplied a config.
			get
			{
				if (config == null)
					throw new ApplicationException("Сервис не сконфигурирован.");

				return config;
			}
		}

		/// <summary>
		/// Параметры сервиса.
		/// </summary>
		public IConfigFileSettings Settings
		{
			get { return Config.ConfigFileSettings; }
		}

		/// <summary>
		/// Каталог Updates
		/// </summary>
		private DirectoryInfo UpdatesDir
		{
			get
			{
				// Built once from StorageLocation and cached. A later change to the setting is not
				// picked up.
				if (updatesDir == null)
					updatesDir = new DirectoryInfo(Settings.StorageLocation);

				return updatesDir;
			}
		}
		#endregion

		#region Конструкторы
		/// <summary>
		/// Сервис обновлений.
		/// </summary>
		public UpdateService() { }
		#endregion

		#region Методы

		/// <summary>
		/// Returns the existing config while it is not yet complete, so a repeated call before
		/// completion ignores the new settings. Throws once configuration is complete.
		/// </summary>
		public IServiceConfig BeginConfiguration(IConfigFileSettings settings)
		{
			if (settings == null)
				throw new ArgumentNullException("settings");
			if (config != null && config.IsConfigured)
				throw new InvalidOperationException("Сервис уже сконфигурирован.");
			if (config == null)
				config = new ServiceConfig(settings);

			return config;
		}

		/// <summary>
		/// Запустить сервис обновлений.
		/// </summary>
		public void Start()
		{
			var tempDir = new DirectoryInfo(Config.TempDir);
			if (!tempDir.Exists)
			{
				tempDir.Create();
			}
			else
			{
				// Existing temp contents are removed on every start. A failure on one entry is
				// only traced, so leftovers never stop the start.
				foreach (var item in tempDir.EnumerateFileSystemInfos("*.*", SearchOption.AllDirectories))
				{
					try
					{
						if (item is DirectoryInfo)
							((DirectoryInfo)item).Delete(true);
						else if (item is FileInfo)
							item.Delete();
					}
					catch (Exception ex)
					{
						System.Diagnostics.Trace.WriteLine(ex);
					}
				}
			}

			// Until Start runs, fileAdapter is null, and every storage method fails.
			if (fileAdapter != null)
				fileAdapter.Dispose();
			disposed = false;
			fileAdapter = new FileAdapter(tempDir);

			// A path starting with two backslashes is a network share. The connection is opened
			// with the configured credentials. This needs fileAdapter, so it must follow its
			// creation.
			if (UpdatesDir.FullName.StartsWith(@"\\"))
				fileAdapter.OpenNetworkConnection(UpdatesDir.FullName, Settings.StorageCredentials);
		}

		/// <summary>
		/// Остановить сервис обновлений.
		/// </summary>
		public void Stop()
		{
			// Stopping disposes the file adapter and with it any network connection it holds.
			Dispose();
		}

		/// <summary>
		/// Возвращает текущее локальное дата-время сервера.
		/// </summary>
		/// <returns>Текущее дата-время сервера.</returns>
		public DateTime GetServerDateTime()
		{
			// Local server time, not UTC.
			return DateTime.Now;
		}

		/// <summary>
		/// Текущая версия сервиса обновлений.
		/// </summary>
		/// <returns>Версия сервиса обновлений.</returns>
		public string GetServiceVersion()
		{
			return ServiceVersion.Current.Version;
		}
		#endregion

		#region Управление приложениями

		#region Список приложений
		/// <summary>
		/// Список имен каталогов, которые содержатся в каталоге обновлений.
		/// </summary>
		/// <returns>Список имен приложений.</returns>
		public List<string> GetAppNames()
		{
			return fileAdapter.GetAppNames(UpdatesDir);
		}

		/// <summary>
		/// Список приложений, которые содержатся в каталоге обновлений.
		/// </summary>
		/// <returns>Список имен приложений.</returns>
		public List<AppInfo> GetApplications()
		{
			var result = fileAdapter.GetApplications(UpdatesDir);
			// Each parallel step writes only to its own app, so no locking is needed. The list
			// order is unchanged.
			result.AsParallel().ForAll(app => app.Versions = fileAdapter.GetVersions(UpdatesDir, app.AppName, false).Select(v => ObjectConverter.ToJSO(v)).ToList());
			return result;
		}

		public AppInfo GetAppInfo(string appName)
		{
			var result = fileAdapter.GetAppInfo(UpdatesDir, appName);
			result.Versions = fileAdapter.GetVersions(UpdatesDir, appName, false).Select(v => ObjectConverter.ToJSO(v)).ToList();
			return result;
		}

		/// <summary>
		/// Возвращает картинку приложения.
		/// </summary>
		/// <param name="appName">Имя приложения.</param>
		/// <returns>Картинка приложения.</returns>
		public ImageStream GetAppImage(string appName)
		{
			return fileAdapter.GetAppImage(UpdatesDir, appName);
		}

		/// <summary>
		/// Создает новый каталог с займеем <paramref name="appName"/> в каталоге обновлений.
		/// </summary>
		/// <param name="appName">Имя добавляемого каталога</param>
		public void CreateApp(string appName)
		{
			fileAdapter.CreateAppDirectory(UpdatesDir, appName);
		}

		/// <summary>
		/// Удаляет каталог с именем <paramref name="appName"/> из каталога обновлений.
		/// </summary>
		/// <param name="appName">Имя удаляемого каталога</param>
		public void DeleteApp(string appName)
		{
			fileAdapter.DeleteAppDirectory(UpdatesDir, appName);
		}
		#endregion

		#region Управление версиями
		/// <summary>
		/// Возвращает список номеров версий, обновления по которым содержатся в каталоге обновлений.
		/// </summary>
		/// <returns>Список номеров версий.</returns>
		public List<string> GetVersionNames(string appName, bool orderByDescending = false)
		{
			return fileAdapter.GetVersionNames(UpdatesDir, appName, orderByDescending);
		}

		/// <summary>
		/// Возвращает список версий обновлений, которые содержатся в каталоге обновлений.
		/// </summary>
		/// <returns>Список версий.</returns>
		public List<AppVersionInfo> GetVersions(string appName, bool orderByDescending = false)
		{
			return fileAdapter.GetVersions(UpdatesDir, appName, orderByDescending);
		}

		/// <summary>
		/// Возвращает информацию об указанной версии обновления
		/// </summary>
		/// <param name="appName">Имя приложения</param>
		/// <param name="version">Номер версии.</param>
		public AppVersionInfo GetVersionInfo(string appName, string version)
		{
			return fileAdapter.GetVersionInfo(UpdatesDir, appName, version);
		}

		/// <summary>
		/// Удаляет каталог с именем <paramref name="version"/> из каталога обновлений.
		/// </summary>
		/// <param name="version">Имя удаляемого каталога</param>
		public void DeleteVersion(string appName, string version)
		{
			fileAdapter.DeleteVersion(UpdatesDir, appName, version);
		}
		#endregion

		#region История
		/// <summary>
		/// Возвращает содержимое и имя файла истории.
		/// </summary>
		/// <param name="version">Версия.</param>
		/// <returns>Возвращает содержимое и имя файла истории.</returns>
		public VersionHistory GetVersionHistory(string appName, string version)
		{
			var fileName = CommonConstants.HistoryFileName;
			using (var stream = new MemoryStream())
			{
				// A missing history file gives null, not an exception. The content is read
				// unpacked.
				if(!fileAdapter.ReadFile(UpdatesDir, appName, version, fileName, false, stream))
					return null;

				stream.Position = 0;
				return new VersionHistory
				{
					FileName = fileName,
					FileContent = stream.ToArray()
				};
			}
		}
		#endregion

		#region Пакеты обновлений
		/// <summary>
		/// Возвращает пакет обновления, как поток.
		/// </summary>
		/// <param name="appName">Имя приложения.</param>
		/// <param name="version">Версия обновления.</param>
		/// <param name="outputStream">Выходной поток.</param>
		public bool GetVersionPackage(string appName, string version, Stream outputStream)
		{
			// Returns the adapter's result so callers can tell whether anything was written.
			return fileAdapter.ZipVersion(UpdatesDir, appName, version, outputStream);
		}

		/// <summary>
		/// Записывает пакет обновлений на сервер.
		/// </summary>
		/// <param name="appName">Имя приложения.</param>
		/// <param name="version">Версия обновления.</param>
		/// <param name="inputStream">Входной поток.</param>
		public void SetupVersionPackage(string appName, string version, Stream inputStream)
		{
			// The package is first saved as a temporary zip and only then unpacked. Unpacking
			// reads that file, so the order cannot be swapped; the zip is removed after it, so the
			// version stands as its folder alone and a deleted version is gone.
			var tempZipFileName = fileAdapter.SaveVersion(UpdatesDir, appName, version, inputStream, true);
			fileAdapter.UnzipVersion(UpdatesDir, appName, version, new FileInfo(tempZipFileName), true);
			File.Delete(tempZipFileName);
		}

		/// <summary>
		/// Блокирует все файлы от записи.
		/// </summary>
		/// <param name="appName">Имя приложения.</param>
		/// <param name="version">Версия обновления.</param>
		public void LockFiles(string appName, string version)
		{
			fileAdapter.LockFiles(UpdatesDir, appName, version);
		}

		public void UnlockFiles(string appName, string version)
		{
			fileAdapter.UnlockFiles(UpdatesDir, appName, version);
		}

		public bool IsFileLocked(string appName, string version, string fileName)
		{
			return fileAdapter.IsFileLocked(UpdatesDir, appName, version, fileName);
		}
		#endregion

		#region Файлы
		/// <summary>
		/// Возвращает имена файлов указанной версии обновлений, которые есть на сервере.
		/// </summary>
		/// <param name="appName">Имя приложения.</param>
		/// <param name="version">Номер версии.</param>
		/// <returns>Имена файлов согласно указанной версии с сервера.</returns>
		public List<string> GetFileNames(string appName, string version)
		{
			return fileAdapter.GetFileNames(UpdatesDir, appName, version);
		}

		/// <summary>
		/// Возвращает информацию о файлах указанной версии обновления, которые есть на сервере.
		/// </summary>
		/// <param name="appName">Имя приложения.</param>
		/// <param name="version">Номер версии.</param>		
		/// <param name="calcChecksum">Если <c>true</c>, то рассчитывает контрольные суммы файлов.</param>
		/// <returns>Информация о файлах указанной версии на сервере.</returns>
		public List<AppFileInfo> GetFiles(string appName, string version, bool calcChecksum)
		{
			var result = fileAdapter.GetFiles(UpdatesDir, appName, version, calcChecksum);

			// When checking is on, any mismatch aborts the call, and no file list is returned.
			if (Config.ConfigFileSettings.UpdateDescriptionEnabled)
			{
				var errors = new List<Exception>();
				var descriptionFile = Config.ConfigFileSettings.UpdateDescriptionFile;
				var descriptionItems = fileAdapter.GetUpdateDescription(UpdatesDir, appName, version, descriptionFile);

				// The description file itself is not expected to list itself, so it is skipped
				// here. Names are matched case-insensitively. SingleOrDefault throws if the
				// description has two entries differing only in case.
				foreach (var appFileInfo in result.Where(fileInfo => !fileInfo.RelativeName.Equals(descriptionFile, StringComparison.InvariantCultureIgnoreCase)))
				{
					var descriptionItem = descriptionItems.SingleOrDefault(item => item.RelativeName.Equals(appFileInfo.RelativeName, StringComparison.InvariantCultureIgnoreCase));
					if (descriptionItem == null)
					{
						var error = new InvalidOperationException(string.Format("Файл \"{0}\" отсутствует в описании обновления.", appFileInfo.RelativeName));
						errors.Add(error);
					}
					else if (calcChecksum && !appFileInfo.Checksum.Equals(descriptionItem.Checksum, StringComparison.InvariantCultureIgnoreCase))
					{
						var error = new InvalidOperationException(string.Format("Контрольная сумма файла \"{0}\" не совпадает с контрольной суммой в файле описания.", appFileInfo.RelativeName));
						errors.Add(error);
					}
				}

				// Reverse check: every description entry must exist among the delivered files.
				foreach (var descriptionItem in descriptionItems)
				{
					var fileInfo = result.SingleOrDefault(fi => fi.RelativeName.Equals(descriptionItem.RelativeName, StringComparison.InvariantCultureIgnoreCase));
					if (fileInfo == null)
					{
						var error = new InvalidOperationException(string.Format("Файл \"{0}\" из описания отсутствует в обновлении.", descriptionItem.RelativeName));
						errors.Add(error);
					}
				}

				// All mismatches are gathered first, so one AggregateException reports every
				// problem at once.
				if (errors.Count > 0)
					throw new AggregateException(string.Format("Файлы в обновлении и файлы в описании не соответствуют друг другу.", descriptionFile), errors);
			}

			return result;
		}

		/// <summary>
		/// Возвращает информацию о файле конкретной версии обновления, который есть на сервере.
		/// </summary>
		/// <param name="appName">Имя приложения.</param>
		/// <param name="version">Версия обновления.</param>
		/// <param name="fileName">Имя файла обновления.</param>
		/// <param name="calcChecksum">Рассчитать контрольную сумму файла, если <c>true</c>.</param>
		/// <returns>Информация о файле.</returns>
		public AppFileInfo GetFileInfo(string appName, string version, string fileName, bool calcChecksum)
		{
			return fileAdapter.GetFileInfo(UpdatesDir, appName, version, fileName, calcChecksum);
		}

		/// <summary>
		/// Возвращает упакованный или не упакованный файл версии обновления, с информацией о нем.
		/// </summary>
		/// <param name="appName">Имя приложения.</param>
		/// <param name="version">Версия обновления.</param>
		/// <param name="fileName">Имя файла обновления.</param>
		/// <param name="zip">Упаковывать файл или нет.</param>
		/// <returns>Информация о файле.</returns>
		public DownloadFileInfo GetFile(string appName, string version, string fileName, bool zip)
		{
			using (var memoryStream = new MemoryStream())
			{
				// The content is read first and the file info after. The checksum is always
				// computed. A missing file at either step gives null.
				if (!fileAdapter.ReadFile(UpdatesDir, appName, version, fileName, zip, memoryStream))
					return null;

				var appFileInfo = fileAdapter.GetFileInfo(UpdatesDir, appName, version, fileName, true);

				if (appFileInfo == null)
					return null;

				var downloadFile = new DownloadFileInfo(appFileInfo)
				{
					Zipped = zip,
					Content = memoryStream.ToArray()
				};

				return downloadFile;
			}
		}

		/// <summary>
		/// Записывает содержимое указанного файла заданной версии обновления в иходной поток.
		/// </summary>
		/// <param name="appName">Имя приложения.</param>
		/// <param name="version">Версия обновления.</param>
		/// <param name="fileName">Имя файла обновления.</param>
		/// <param name="zip">Упаковывать файл или нет.</param>
		/// <param name="outputStream">Выходной поток.</param>
		public bool ReadFile(string appName, string version, string fileName, bool zip, Stream outputStream)
		{
			return fileAdapter.ReadFile(UpdatesDir, appName, version, fileName, zip, outputStream);
		}

		/// <summary>
		/// Записывает содержимое указанного файла заданной версии обновления в иходной поток.
		/// </summary>
		/// <param name="appName">Имя приложения.</param>
		/// <param name="version">Версия обновления.</param>
		/// <param name="fileName">Имя файла обновления.</param>
		/// <param name="outputStream">Выходной поток.</param>
		public bool ReadFilePart(string appName, string version, string fileName, long beginByte, long endByte, Stream outputStream)
		{
			return fileAdapter.ReadFilePart(UpdatesDir, appName, version, fileName, beginByte, endByte, outputStream);
		}
		#endregion

		#endregion

		public void LogTrace(string text)
		{
			Config.Logger.LogTrace(text);
		}

		public void LogInfo(string text)
		{
			Config.Logger.LogInfo(text);
		}

		public void LogError(Exception error)
		{
			Config.Logger.LogError(error);
		}

		public void LogError(string text, Exception error)
		{
			Config.Logger.LogError(text, error);
		}

		#region Реализация IDisposable
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Only the managed adapter is released, and only when called from Dispose. The finalizer
		/// just marks the object disposed.
		/// </summary>
		private void Dispose(bool disposing)
		{
			if (disposed)
				return;

			if (disposing)
			{
				if (fileAdapter != null)
					fileAdapter.Dispose();
				fileAdapter = null;
			}

			disposed = true;
		}

		~UpdateService()
		{
			Dispose(false);
		}
		#endregion
	}
}
