using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Allabex.UpdateService.Adapters;
using Allabex.UpdateService.Configuration;
using Allabex.UpdateService.DOM;

namespace Allabex.UpdateService
{
	/// <summary>
	/// Сервис обновлений: приложения и их версии в каталоге обновлений файловой системы
	/// (<see cref="FileAdapter"/>).
	/// </summary>
	public sealed class UpdateService : IUpdateService, IDisposable
	{
		/// <summary>
		/// Имя файла истории версии.
		/// </summary>
		public const string HistoryFileName = "~history.txt";

		private bool disposed = false;
		private FileAdapter fileAdapter;
		private IServiceConfig config;
		private DirectoryInfo updatesDir;

		/// <summary>
		/// Конфигурация сервиса; до BeginConfiguration обращение к ней бросает исключение.
		/// </summary>
		public IServiceConfig Config
		{
			get
			{
				if (config == null)
					throw new ApplicationException("Сервис не сконфигурирован.");

				return config;
			}
		}

		public IConfigFileSettings Settings
		{
			get { return Config.ConfigFileSettings; }
		}

		/// <summary>
		/// Каталог обновлений; строится один раз из StorageLocation.
		/// </summary>
		private DirectoryInfo UpdatesDir
		{
			get
			{
				if (updatesDir == null)
					updatesDir = new DirectoryInfo(Settings.StorageLocation);

				return updatesDir;
			}
		}

		/// <summary>
		/// A repeated call before EndConfigure returns the config already begun; after it, throws.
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
		/// Запустить сервис: очистить временный каталог и открыть файловое хранилище.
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
				// A failure on one leftover entry is only traced, so leftovers never stop the start.
				foreach (var item in tempDir.EnumerateFileSystemInfos())
				{
					try
					{
						if (item is DirectoryInfo)
							((DirectoryInfo)item).Delete(true);
						else
							item.Delete();
					}
					catch (Exception ex)
					{
						System.Diagnostics.Trace.WriteLine(ex);
					}
				}
			}

			fileAdapter = new FileAdapter(tempDir);
		}

		public void Stop()
		{
			Dispose();
		}

		/// <summary>
		/// Local server time, not UTC.
		/// </summary>
		public DateTime GetServerDateTime()
		{
			return DateTime.Now;
		}

		public string GetServiceVersion()
		{
			return ServiceVersion.Current.Version;
		}

		#region Приложения

		public List<string> GetAppNames()
		{
			return fileAdapter.GetAppNames(UpdatesDir);
		}

		public List<AppInfo> GetApplications()
		{
			var result = fileAdapter.GetApplications(UpdatesDir);
			// Each parallel step writes only to its own app; the list order is unchanged.
			result.AsParallel().ForAll(app => app.Versions = fileAdapter.GetVersions(UpdatesDir, app.AppName, false).Select(v => v.ToJSO()).ToList());
			return result;
		}

		/// <summary>
		/// Null when the application is not found.
		/// </summary>
		public AppInfo GetAppInfo(string appName)
		{
			var result = fileAdapter.GetAppInfo(UpdatesDir, appName);
			if (result != null)
				result.Versions = fileAdapter.GetVersions(UpdatesDir, appName, false).Select(v => v.ToJSO()).ToList();
			return result;
		}

		public ImageStream GetAppImage(string appName)
		{
			return fileAdapter.GetAppImage(UpdatesDir, appName);
		}

		public void CreateApp(string appName)
		{
			fileAdapter.CreateAppDirectory(UpdatesDir, appName);
		}

		public void DeleteApp(string appName)
		{
			fileAdapter.DeleteAppDirectory(UpdatesDir, appName);
		}

		#endregion

		#region Версии

		public List<string> GetVersionNames(string appName, bool orderByDescending = false)
		{
			return fileAdapter.GetVersionNames(UpdatesDir, appName, orderByDescending);
		}

		public List<AppVersionInfo> GetVersions(string appName, bool orderByDescending = false)
		{
			return fileAdapter.GetVersions(UpdatesDir, appName, orderByDescending);
		}

		public AppVersionInfo GetVersionInfo(string appName, string version)
		{
			return fileAdapter.GetVersionInfo(UpdatesDir, appName, version);
		}

		public void DeleteVersion(string appName, string version)
		{
			fileAdapter.DeleteVersion(UpdatesDir, appName, version);
		}

		/// <summary>
		/// The history file of the version, read unpacked; null when the version has none.
		/// </summary>
		public VersionHistory GetVersionHistory(string appName, string version)
		{
			using (var stream = new MemoryStream())
			{
				if (!fileAdapter.ReadFile(UpdatesDir, appName, version, HistoryFileName, false, stream))
					return null;

				return new VersionHistory
				{
					FileName = HistoryFileName,
					FileContent = stream.ToArray()
				};
			}
		}

		#endregion

		#region Пакеты и файлы

		public bool GetVersionPackage(string appName, string version, Stream outputStream)
		{
			return fileAdapter.ZipVersion(UpdatesDir, appName, version, outputStream);
		}

		/// <summary>
		/// The package is first saved as a temporary zip, unpacked from that file, then removed, so
		/// the version stands as its folder alone and a deleted version is gone.
		/// </summary>
		public void SetupVersionPackage(string appName, string version, Stream inputStream)
		{
			var zipFileName = fileAdapter.SaveVersion(UpdatesDir, appName, version, inputStream, true);
			fileAdapter.UnzipVersion(UpdatesDir, appName, version, new FileInfo(zipFileName), true);
			File.Delete(zipFileName);
		}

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

		public List<string> GetFileNames(string appName, string version)
		{
			return fileAdapter.GetFileNames(UpdatesDir, appName, version);
		}

		/// <summary>
		/// With UpdateDescription.Enabled the files are checked against the version's description
		/// file (names ignoring case; checksums when calculated): every mismatch is gathered into one
		/// AggregateException, and no list is returned.
		/// </summary>
		public async Task<List<AppFileInfo>> GetFilesAsync(string appName, string version, bool calcChecksum, CancellationToken cancellation = default)
		{
			var result = await fileAdapter.GetFiles(UpdatesDir, appName, version, calcChecksum, cancellation);

			if (Settings.UpdateDescriptionEnabled)
			{
				var errors = new List<Exception>();
				var descriptionFile = Settings.UpdateDescriptionFile;
				var descriptionItems = fileAdapter.GetUpdateDescription(UpdatesDir, appName, version, descriptionFile);

				// The description file does not list itself.
				foreach (var appFileInfo in result.Where(fileInfo => !fileInfo.RelativeName.Equals(descriptionFile, StringComparison.InvariantCultureIgnoreCase)))
				{
					var descriptionItem = descriptionItems.SingleOrDefault(item => item.RelativeName.Equals(appFileInfo.RelativeName, StringComparison.InvariantCultureIgnoreCase));
					if (descriptionItem == null)
						errors.Add(new InvalidOperationException(string.Format("Файл \"{0}\" отсутствует в описании обновления.", appFileInfo.RelativeName)));
					else if (calcChecksum && !appFileInfo.Checksum.Equals(descriptionItem.Checksum, StringComparison.InvariantCultureIgnoreCase))
						errors.Add(new InvalidOperationException(string.Format("Контрольная сумма файла \"{0}\" не совпадает с контрольной суммой в файле описания.", appFileInfo.RelativeName)));
				}

				foreach (var descriptionItem in descriptionItems)
				{
					if (!result.Any(fileInfo => fileInfo.RelativeName.Equals(descriptionItem.RelativeName, StringComparison.InvariantCultureIgnoreCase)))
						errors.Add(new InvalidOperationException(string.Format("Файл \"{0}\" из описания отсутствует в обновлении.", descriptionItem.RelativeName)));
				}

				if (errors.Count > 0)
					throw new AggregateException("Файлы в обновлении и файлы в описании не соответствуют друг другу.", errors);
			}

			return result;
		}

		public AppFileInfo GetFileInfo(string appName, string version, string fileName, bool calcChecksum)
		{
			return fileAdapter.GetFileInfo(UpdatesDir, appName, version, fileName, calcChecksum);
		}

		/// <summary>
		/// The file's content (packed or not) with its info and checksum; null when it is missing.
		/// </summary>
		public DownloadFileInfo GetFile(string appName, string version, string fileName, bool zip)
		{
			using (var memoryStream = new MemoryStream())
			{
				if (!fileAdapter.ReadFile(UpdatesDir, appName, version, fileName, zip, memoryStream))
					return null;

				var appFileInfo = fileAdapter.GetFileInfo(UpdatesDir, appName, version, fileName, true);
				if (appFileInfo == null)
					return null;

				return new DownloadFileInfo(appFileInfo)
				{
					Zipped = zip,
					Content = memoryStream.ToArray()
				};
			}
		}

		public bool ReadFile(string appName, string version, string fileName, bool zip, Stream outputStream)
		{
			return fileAdapter.ReadFile(UpdatesDir, appName, version, fileName, zip, outputStream);
		}

		public bool ReadFilePart(string appName, string version, string fileName, long beginByte, long endByte, Stream outputStream)
		{
			return fileAdapter.ReadFilePart(UpdatesDir, appName, version, fileName, beginByte, endByte, outputStream);
		}

		#endregion

		#region Журнал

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

		#endregion

		public void Dispose()
		{
			if (disposed)
				return;

			if (fileAdapter != null)
				fileAdapter.Dispose();

			disposed = true;
		}
	}
}
