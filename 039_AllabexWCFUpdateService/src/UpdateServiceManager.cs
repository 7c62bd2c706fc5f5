/*
 * Serves an update store kept on disk: under the configured updates directory each application has
 * a folder, optionally with a ClickOnce subfolder, holding one subfolder per version. Every public
 * operation first resolves the application folder with FindAppUpdatesDir, then the version folder
 * with FindAppVersionDir, and only then reads, writes or locks files there. Paths built from
 * caller input go through IsInsideDir so they cannot leave the folder they were combined with.
 * File locks live in the shared UpdateService.LockedFiles collection: downloads lock a whole
 * version folder at the start and unlock it by path prefix at the end. Most public methods wrap
 * failures in an Exception whose message names the application and version.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.ServiceModel;
using System.Xml.Serialization;
using System.IO.Compression;
using ICSharpCode.SharpZipLib.Zip;

using Allabex.ApplicationUpdate;
using Allabex.WCF.Common;
using Allabex.WCF.Common.Synchronization;
using Allabex.WCF.UpdateService.Common;

namespace Allabex.WCF.UpdateService
{
	/// <summary>
	/// Holds no state of its own besides the owning service; settings, the lock list and the file
	/// cache are all reached through static members of UpdateService.
	/// </summary>
	public class UpdateServiceManager
	{
		private UpdateService _service;
		public UpdateServiceManager(UpdateService service)
		{
			this.Service = service;
		}

		public UpdateService Service
		{
			get { return _service; }
			private set { _service = value; }
		}

		public string[] GetApplicationList()
		{
			string[] retVal;
			string updatesDir;
			try
			{
				updatesDir = UpdateService.ServiceSettings.CommonParams.UpdatesDir;
				retVal = Directory.GetDirectories(updatesDir).Select(dir => UpdateUtils.GetDirectoryInfo(dir).Name).ToArray();
			}
			catch (Exception error)
			{
				throw new Exception(string.Format("Ошибка при формировании списка доступных приложений."), error);
			}
			return retVal;
		}

		public ApplicationInfo GetApplicationInfo(string appName)
		{
			try
			{
				ApplicationInfo ret = new ApplicationInfo(appName);

				string appUpdatesDir;
				// получаю каталог приложения
				if (FindAppUpdatesDir(appName, out appUpdatesDir))
				{
					ret = new ApplicationInfo(appName);
					// ищу файл значка приложения
					string[] appDirs = Directory.GetFiles(appUpdatesDir, CommonConstants.AppFaviconFileName + ".*");
					if (appDirs.Length > 0)
					{
						string imagePath = Path.Combine(appUpdatesDir, appDirs[0]);
						ret.Image = File.ReadAllBytes(imagePath);
						ret.ImageName = Path.GetFileName(imagePath);
					}
					else
					{
						appDirs = Directory.GetFiles(appUpdatesDir, appName + ".*");
						if (appDirs.Length > 0)
						{
							string imagePath = Path.Combine(appUpdatesDir, appDirs[0]);
							ret.Image = File.ReadAllBytes(imagePath);
							ret.ImageName = Path.GetFileName(imagePath);
						}
					}
				}
				return ret;
			}
			catch (Exception error)
			{
				throw new Exception(string.Format("Ошибка при формировании информации о приложении '{0}'.", appName), error);
			}
		}

		/// <summary>
		/// Returns null when the application or version is not found. The loop does not stop at a
		/// match, so if two folder names convert to the same version, the later one in the listing
		/// supplies the items.
		/// </summary>
		public List<UpdateItemInfo> GetUpdateItems(string appName, Version version)
		{
			try
			{
				List<UpdateItemInfo> updateItems = null;

				string appUpdatesDir;
				// получаю каталог приложения
				if (FindAppUpdatesDir(appName, out appUpdatesDir))
				{
					string[] appVersionDirs = Directory.GetDirectories(appUpdatesDir);
					string verStr;
					foreach (string verDir in appVersionDirs)
					{
						// Folder names that do not parse as a version are skipped, so stray
						// folders next to the version folders are ignored.
						if (UpdateUtils.TryParseVersionFromString(
							UpdateUtils.GetDirectoryInfo(verDir).Name, out verStr, false))
						{
							if (UpdateUtils.ConvertToVersion(verStr) == version)
							{
								// сканирую список файлов каталога версии приложения
								updateItems = UpdateUtils.ScanUpdateDir(verDir);
								foreach (UpdateItemInfo ui in updateItems)
								{
									ui.IsExternal = true;
								}
							}
						}
					}
				}
				return updateItems;
			}
			catch (Exception error)
			{
				throw new Exception(string.Format("Ошибка при формировании списка файлов, входящих в обновление версии {0} приложения '{1}'.",
					version, appName), error);
			}
		}

		/// <summary>
		/// Returns null when the application or version is missing, and also when the version
		/// folder has the Hidden attribute, so hiding a folder withdraws that version without
		/// deleting it.
		/// </summary>
		public UpdateInfo2 GetUpdateInfo(string appName, Version version)
		{
			try
			{
				string appVersionDir;
				// получаю каталог версии приложения
				if (FindAppVersionDir(appName, version, out appVersionDir))
				{
					DirectoryInfo di = new DirectoryInfo(appVersionDir);
					if ((di.Attributes & FileAttributes.Hidden) != FileAttributes.Hidden)
					{
						// сканирую каталог обновления
						UpdateInfo2 ui2 = UpdateInfo2.CreateFromDir(appVersionDir);
						ui2.VersionDir = UpdateUtils.GetDirectoryInfo(appVersionDir).Name;
						foreach (UpdateItemInfo ui in ui2.Items)
						{
							ui.IsExternal = true;
						}

						return ui2;
					}
					else
						return null;
				}
				else
					return null;
			}
			catch (Exception error)
			{
				throw new Exception(string.Format("Ошибка при подготовке информации об обновлении версии {0} приложения '{1}'.",
					version, appName), error);
			}
		}

		/// <summary>
		/// Relies on GetAvailableUpdateVersions returning versions in ascending order, so the last
		/// entry is the highest; with no versions LastOrDefault gives null and the method returns
		/// null.
		/// </summary>
		public UpdateInfo2 GetLastUpdateInfo(string appName)
		{
			List<string> verDirs = GetAvailableUpdateVersions(appName);
			string lastVersion = verDirs.LastOrDefault();
			Version version = lastVersion != null ? new Version(lastVersion) : null;
			if (version != null)
				return GetUpdateInfo(appName, version);
			else
				return null;
		}

		/// <summary>
		/// Yields an empty list, not null, when the application is unknown; hidden folders and
		/// folders whose names do not parse as versions are left out.
		/// </summary>
		public List<string> GetAvailableUpdateVersions(string appName)
		{
			try
			{
				List<string> dirs = new List<string>();

				string appUpdatesDir;
				// получаю каталог приложения
				if (FindAppUpdatesDir(appName, out appUpdatesDir))
				{
					// формирую список версий
					string[] verDirs = Directory.GetDirectories(appUpdatesDir);
					foreach (string vDir in verDirs)
					{
						DirectoryInfo di = new DirectoryInfo(vDir);
						if ((di.Attributes & FileAttributes.Hidden) != FileAttributes.Hidden)
						{
							string verStr;
							if (UpdateUtils.TryParseVersionFromString(new DirectoryInfo(vDir).Name, out verStr, false))
								dirs.Add(verStr);
						}
					}
					// Sorting uses the converted version values rather than the strings, so the
					// order follows ConvertToVersion's comparison and not text order.
					dirs = dirs.OrderBy(ver => UpdateUtils.ConvertToVersion(ver)).ToList();
				}
				return dirs;
			}
			catch (Exception error)
			{
				throw new Exception(string.Format("Ошибка при формировании списка доступных версий приложения '{0}'.", appName), error);
			}
		}

		/// <summary>
		/// Looks for the history file in the requested version's folder first. When that folder has
		/// none, or the version does not exist, it falls back to the highest version that has one,
		/// but only if search is true; otherwise the result is null.
		/// </summary>
		public VersionHistory GetVersionHistory(string appName, Version version, bool search)
		{
			try
			{
				VersionHistory ret = null;

				string appUpdatesDir;
				if (FindAppUpdatesDir(appName, out appUpdatesDir))
				{
					string appVersionDir;
					if (FindAppVersionDir(appName, version, out appVersionDir))
					{
						ret = GetHistoryFromDir(appVersionDir);
						if (ret == null)
						{
							if (search)
								ret = GetHistoryFromTopDir(appUpdatesDir);
						}
					}
					else
					{
						if (search)
							ret = GetHistoryFromTopDir(appUpdatesDir);
					}
				}
				return ret;
			}
			catch (Exception error)
			{
				throw new Exception(string.Format("Ошибка при подготовке истории версий приложения '{0}'.", appName), error);
			}
		}

		/// <summary>
		/// Called when a client starts downloading a version: every file in the version folder,
		/// including those in nested subfolders, is added to the shared lock list.
		/// </summary>
		public void UpdateDownloadingBegin(string appName, Version version, List<string> files)
		{
			// получаю каталог версии приложения
			string appUpdatesDir;
			if (FindAppUpdatesDir(appName, out appUpdatesDir))
			{
				string appVersionDir;
				if (FindAppVersionDir(appName, version, out appVersionDir))
				{
					string[] allFiles = Directory.GetFiles(appVersionDir, "*.*", SearchOption.AllDirectories);
					foreach (string f in allFiles)
					{
						try
						{
							// A failure to lock one file is reported through OnError and does not
							// stop the loop, so the other files still get locked.
							UpdateService.LockedFiles.LockFile(f);
						}
						catch (Exception error)
						{
							UpdateService.OnError(null, error);
						}
					}
				}
			}
		}

		/// <summary>
		/// Counterpart of UpdateDownloadingBegin: releases every lock whose path starts with the
		/// version folder, compared case-insensitively.
		/// </summary>
		public void UpdateDownloadingEnd(string appName, Version version, List<string> files)
		{
			// получаю каталог версии приложения
			string appUpdatesDir;
			if (FindAppUpdatesDir(appName, out appUpdatesDir))
			{
				string appVersionDir;
				if (FindAppVersionDir(appName, version, out appVersionDir))
				{
					// ToList takes a snapshot first, because UnlockFile changes LockedFiles and
					// enumerating a collection while changing it would throw.
					List<LockedFile> lockedFiles = UpdateService.LockedFiles.Where(file => file.FilePath.StartsWith(appVersionDir, StringComparison.CurrentCultureIgnoreCase)).ToList();
					foreach (LockedFile file in lockedFiles)
					{
						try
						{
							UpdateService.LockedFiles.UnlockFile(file);
						}
						catch (Exception error)
						{
							UpdateService.OnError(null, error);
						}
					}
				}
			}
		}

		/// <summary>
		/// Returns an empty string when the upload may go ahead, otherwise a message. If both
		/// checks fail, the size message overwrites the "already exists" message.
		/// </summary>
		public string CheckBeforeFileUpload(UploadFileInfo fileInfo)
		{
			try
			{
				string retVal = string.Empty;
				if (File.Exists(fileInfo.FileName))
					retVal = string.Format("Файл \"{0}\" уже существует на сервере.", Path.GetFileName(fileInfo.FileName));

				// MaxRequestLength is given in kilobytes, hence the factor 1024; with 4096 the
				// limit is 4194304 bytes, and a 4194305-byte file is rejected.
				int maxSize = UpdateService.WebSettings.Params.HttpRuntime.MaxRequestLength;
				if (fileInfo.Size > maxSize * 1024)
					retVal = string.Format("Превышен максимально допустимый размер файла: {0} Кбайт.", maxSize);

				return retVal;
			}
			catch (Exception error)
			{
				throw error;
			}

		}

		/// <summary>
		/// Returns null when the application, the version or the file is missing, or when fileName
		/// points outside the version folder. Otherwise the whole file, zipped if requested, is
		/// loaded into Content as a byte array.
		/// </summary>
		public DownloadUpdateFileInfo GetUpdateFile(string appName, Version version, string fileName, bool zip)
		{
			try
			{
				DownloadUpdateFileInfo updateFile = null;

				string appUpdatesDir;
				// получаю каталог приложения
				if (FindAppUpdatesDir(appName, out appUpdatesDir))
				{
					string appVersionDir;
					// получаю каталог версии приложения
					if (FindAppVersionDir(appName, version, out appVersionDir))
					{
						string fullName = Path.Combine(appVersionDir, fileName);
						if (IsInsideDir(appVersionDir, fullName) && File.Exists(fullName))
						{
							UpdateItemInfo ui = new UpdateItemInfo(fullName, false);
							ui.BaseDir = appVersionDir;
							ui.IsExternal = true;
							updateFile = new DownloadUpdateFileInfo();
							updateFile.Info = ui;
							updateFile.Zipped = zip;
							// The cache may hand back either a MemoryStream or a FileStream. Each
							// is turned into a byte array separately; for a FileStream a single
							// Read must return the full length, or the method throws.
							using (Stream fs = UpdateService.FileCacheManager.GetFile(fullName, zip, zip))
							{
								fs.Position = 0;

								if (fs is MemoryStream)
								{
									MemoryStream ms = (MemoryStream)fs;
									updateFile.Content = ms.ToArray();
								}
								else if (fs is FileStream)
								{
									FileStream fileStream = (FileStream)fs;
									byte[] readBuffer = new byte[fileStream.Length];
									int bytesRead = fileStream.Read(readBuffer, 0, readBuffer.Length);
									if (bytesRead != readBuffer.Length)
									{
										string error = string.Format("Ошибка при чтении файла: \"{0}\".", fullName) + Environment.NewLine +
											string.Format("Размер считанных данных ({0} байт) не соответстует размеру файла ({1} байт).", bytesRead, readBuffer.Length);
										throw new Exception(error);
									}
									updateFile.Content = readBuffer;
								}
								// The checksum is taken over the bytes actually placed in Content,
								// so when zip is true it covers the compressed form.
								updateFile.Info.Checksum = ServiceUtils.CalcMD5Hash(updateFile.Content);
							}
						}
					}
				}
				return updateFile;
			}
			catch (Exception error)
			{
				throw new Exception(string.Format("Ошибка при формировании файла обновления версии {0} приложения '{1}'.",
					version, appName), error);
			}
		}

		/// <summary>
		/// Streaming variant: instead of copying into an array it hands the cache stream to the
		/// response, rewound to position 0 with its length recorded. updateFile stays null under
		/// the same conditions as in the byte-array overload.
		/// </summary>
		public void GetUpdateFile(out DownloadUpdateFileResponse updateFile, string appName, Version version, string fileName, bool zip)
		{
			try
			{
				updateFile = null;
				string appUpdatesDir;
				// получаю каталог приложения
				if (FindAppUpdatesDir(appName, out appUpdatesDir))
				{
					string appVersionDir;
					// получаю каталог версии приложения
					if (FindAppVersionDir(appName, version, out appVersionDir))
					{
						string fullName = Path.Combine(appVersionDir, fileName);
						if (IsInsideDir(appVersionDir, fullName) && File.Exists(fullName))
						{
							UpdateItemInfo ui = new UpdateItemInfo(fullName);
							ui.BaseDir = appVersionDir;
							ui.IsExternal = true;
							updateFile = new DownloadUpdateFileResponse();
							updateFile.Zipped = zip;
							updateFile.UpdateFileInfo = ui;
							updateFile.Content = UpdateService.FileCacheManager.GetFile(fullName, zip, zip);
							updateFile.Content.Position = 0;
							updateFile.FileLength = updateFile.Content.Length;
						}
					}
				}
			}
			catch (Exception error)
			{
				throw new Exception(string.Format("Ошибка при формировании файла обновления версии {0} приложения '{1}'.",
					version, appName), error);
			}
		}

		/// <summary>
		/// Stores one uploaded file under the version folder at the item's relative name and
		/// returns the full path. Unlike the read methods, a missing application or version throws
		/// instead of returning quietly.
		/// </summary>
		public string SaveFile(string appName, Version version, UpdateItemInfo updateItem, byte[] content, bool zipped, bool rewrite)
		{
			string filePath = "";
			try
			{
				string appUpdatesDir;
				// получаю каталог приложения
				if (FindAppUpdatesDir(appName, out appUpdatesDir))
				{
					string appVersionDir;
					// получаю каталог версии приложения
					if (FindAppVersionDir(appName, version, out appVersionDir))
					{
						filePath = Path.Combine(appVersionDir, updateItem.RelativeName);
						// Rejects relative names such as "..\x" that would resolve outside the
						// version folder.
						if (!IsInsideDir(appVersionDir, filePath))
							throw new Exception(string.Format("Недопустимое имя файла \"{0}\".", updateItem.RelativeName));

						{
							// An existing file is overwritten only when rewrite is true; otherwise
							// the method throws.
							if ((!File.Exists(filePath)) || rewrite)
							{
								string dir = Path.GetDirectoryName(filePath);
								if (!Directory.Exists(dir))
									Directory.CreateDirectory(dir);

								if (zipped)
								{
									using (MemoryStream memStr = new MemoryStream(content))
									{
										using (GZipStream gzipStr = new GZipStream(memStr, CompressionMode.Decompress, false))
										{
											// The target size comes from updateItem.Size. The loop
											// keeps reading because one GZipStream.Read may return
											// fewer bytes than requested; it stops when the buffer
											// is full or the stream reports 0.
											byte[] buff = new byte[updateItem.Size];
											int readed = 0, readNow;
											while (readed < buff.Length && (readNow = gzipStr.Read(buff, readed, buff.Length - readed)) > 0)
												readed += readNow;
											using (FileStream streamOut = File.Create(filePath))
											{
												streamOut.Write(buff, 0, buff.Length);
											}
										}
									}
								}
								else
								{
									using (FileStream streamOut = File.Create(filePath))
									{
										streamOut.Write(content, 0, content.Length);
									}
								}
							}
							else
							{
								throw new Exception(string.Format("Файл \"{0}\" уже существует на сервере.", filePath));
							}
						}
					}
					else
					{
						throw new Exception(string.Format("Версия {0} приложения '{1}' на сервере не найдена.",
							version, appName));
					}
				}
				else
				{
					throw new Exception(string.Format("Приложение '{0}' на сервере не найдено.", appName));
				}
				return filePath;
			}
			catch (Exception error)
			{
				throw new Exception(string.Format("Ошибка при сохранении файла обновления версии {0} приложения '{1}'.",
					version, appName), error);
			}
		}

		/// <summary>
		/// Same write rules as the overload above, but the caller supplies the target path and no
		/// containment check is made here. The unpacked size comes from fileInfo.Size.
		/// </summary>
		public void SaveFile(UploadFileInfo fileInfo, byte[] content, string filePath, bool zipped, bool rewrite)
		{
			if ((!File.Exists(filePath)) || rewrite)
			{
				string dir = Path.GetDirectoryName(filePath);
				if (!Directory.Exists(dir))
					Directory.CreateDirectory(dir);
				if (zipped)
				{
					using (MemoryStream memStr = new MemoryStream(content))
					{
						using (GZipStream gzipStr = new GZipStream(memStr, CompressionMode.Decompress, false))
						{
							byte[] buff = new byte[fileInfo.Size];
							int readed = 0, readNow;
							while (readed < buff.Length && (readNow = gzipStr.Read(buff, readed, buff.Length - readed)) > 0)
								readed += readNow;
							using (FileStream streamOut = File.Create(filePath))
							{
								streamOut.Write(buff, 0, buff.Length);
							}
						}
					}
				}
				else
				{
					using (FileStream streamOut = File.Create(filePath))
					{
						streamOut.Write(content, 0, content.Length);
					}
				}
			}
			else
			{
				throw new Exception(string.Format("Файл \"{0}\" уже существует на сервере.", filePath));
			}
		}

		/// <summary>
		/// Stream overload. Zipped input is decompressed into a buffer of fileInfo.Size bytes.
		/// Plain input is copied in chunks of DownloadBufferSize until Read returns 0, so the size
		/// is not needed in advance.
		/// </summary>
		public void SaveFile(UploadFileInfo fileInfo, Stream content, string filePath, bool zipped, bool rewrite)
		{
			if ((!File.Exists(filePath)) || rewrite)
			{
				string dir = Path.GetDirectoryName(filePath);
				if (!Directory.Exists(dir))
					Directory.CreateDirectory(dir);
				if (zipped)
				{
					// Disposing the GZipStream with leaveOpen false also closes the caller's
					// content stream.
					using (GZipStream gzipStr = new GZipStream(content, CompressionMode.Decompress, false))
					{
						byte[] buff = new byte[fileInfo.Size];
						int readed = 0, readNow;
						while (readed < buff.Length && (readNow = gzipStr.Read(buff, readed, buff.Length - readed)) > 0)
							readed += readNow;
						using (FileStream streamOut = File.Create(filePath))
						{
							streamOut.Write(buff, 0, buff.Length);
						}
					}
				}
				else
				{
					using (FileStream streamOut = File.Create(filePath))
					{
						long total = 0;
						int bufSize = CommonConstants.DownloadBufferSize;
						while (true)
						{
							byte[] buff = new byte[bufSize];
							int read = content.Read(buff, 0, bufSize);
							if (read == 0)
							{
								break;
							}
							total += read;
							streamOut.Write(buff, 0, read);
						}
					}
				}
			}
			else
			{
				throw new Exception(string.Format("Файл \"{0}\" уже существует на сервере.", filePath));
			}
		}

		/// <summary>
		/// Throws if the path is neither an existing file nor an existing directory. For a
		/// directory only the files directly inside it are locked, not those in subfolders, unlike
		/// UpdateDownloadingBegin.
		/// </summary>
		public void LockPath(string path)
		{
			try
			{
				FileInfo fi = new FileInfo(path);
				DirectoryInfo di = new DirectoryInfo(path);
				bool isFile = false, isDir = false;
				if (fi.Exists)
					isFile = true;
				else if (di.Exists)
					isDir = true;

				if (!isFile && !isDir)
					throw new Exception(string.Format("Пути \"{0}\" на сервере не существует.", path));

				if (isFile)
				{
					UpdateService.LockedFiles.LockFile(path);
				}
				else if (isDir)
				{
					string[] files = Directory.GetFiles(path);
					foreach (string file in files)
					{
						UpdateService.LockedFiles.LockFile(file);
					}
				}
			}
			catch (Exception error)
			{
				throw error;
			}
		}

		/// <summary>
		/// Mirrors LockPath: for a directory only its top-level files are handled. A file with no
		/// lock entry is skipped silently.
		/// </summary>
		public void UnlockPath(string path)
		{
			try
			{
				FileInfo fi = new FileInfo(path);
				DirectoryInfo di = new DirectoryInfo(path);
				bool isFile = false, isDir = false;
				if (fi.Exists)
					isFile = true;
				else if (di.Exists)
					isDir = true;

				if (!isFile && !isDir)
					throw new Exception(string.Format("Пути \"{0}\" на сервере не существует.", path));

				if (isFile)
				{
					LockedFile lfile = UpdateService.LockedFiles[path];
					if (lfile != null)
					{
						// The lock is disposed before the entry is removed from the shared
						// collection. The cast is needed because Remove is called on
						// ThreadSafeCollection.
						lfile.Dispose();
						((ThreadSafeCollection<LockedFile>)UpdateService.LockedFiles).Remove(lfile);
					}
				}
				else if (isDir)
				{
					string[] files = Directory.GetFiles(path);
					foreach (string file in files)
					{
						LockedFile lfile = UpdateService.LockedFiles[file];
						if (lfile != null)
						{
							lfile.Dispose();
							((ThreadSafeCollection<LockedFile>)UpdateService.LockedFiles).Remove(lfile);
						}
					}
				}
			}
			catch (Exception error)
			{
				throw error;
			}
		}

		/// <summary>
		/// For a file the answer is an exact lookup in the lock list. For a directory it is true
		/// when any locked path starts with the directory path, compared case-insensitively, which
		/// includes files in nested subfolders.
		/// </summary>
		public bool PathLocked(string path)
		{
			try
			{
				FileInfo fi = new FileInfo(path);
				DirectoryInfo di = new DirectoryInfo(path);
				bool isFile = false, isDir = false;
				if (fi.Exists)
					isFile = true;
				else if (di.Exists)
					isDir = true;

				if (!isFile && !isDir)
					throw new Exception(string.Format("Пути \"{0}\" на сервере не существует.", path));

				if (isFile)
				{
					return UpdateService.LockedFiles.Contains(path);
				}
				else
				{
					LockedFile lockedFile = UpdateService.LockedFiles.Where(file => file.FilePath.StartsWith(path, StringComparison.CurrentCultureIgnoreCase)).FirstOrDefault();
					if (lockedFile != null)
						return true;
					return false;
				}
			}
			catch (Exception error)
			{
				throw error;
			}
		}

		/// <summary>
		/// Returns the locked paths under dir with the dir prefix and leading separators removed.
		/// For example, dir "D:\Upd\App\1.0" and locked file "D:\Upd\App\1.0\bin\a.dll" give
		/// "bin\a.dll".
		/// </summary>
		public string[] GetLockedFiles(string dir)
		{
			try
			{
				return UpdateService.LockedFiles.Where(file => file.FilePath.StartsWith(dir, StringComparison.CurrentCultureIgnoreCase)).Select(file => file.FilePath.Replace(dir, "").Trim(new char[]{'\\', Path.DirectorySeparatorChar})).ToArray();
			}
			catch (Exception error)
			{
				throw error;
			}
		}


		/// <summary>
		/// Resolves the application folder under the configured updates directory and returns false
		/// when it is missing. If the folder has a ClickOnce updates subfolder, that subfolder
		/// becomes the place where version folders are looked up.
		/// </summary>
		private bool FindAppUpdatesDir(string appName, out string appUpdatesDir)
		{
			appUpdatesDir = null;

			string updatesDir = UpdateService.ServiceSettings.CommonParams.UpdatesDir;
			string appDir = Path.Combine(updatesDir, appName);
			// The containment check rejects names that escape the updates directory. With updates
			// dir "D:\Upd", the name "..\Other" resolves to "D:\Other" and fails. An empty name
			// resolves to "D:\Upd" itself, which also fails because the base ends with a
			// separator.
			if (IsInsideDir(updatesDir, appDir) && Directory.Exists(appDir))
			{
				// Проверяю наличие каталога обновлений ClickOnce-приложений
				appUpdatesDir = Path.Combine(appDir, CommonConstants.ClickOnceApplicationUpdatesDir);
				if (!Directory.Exists(appUpdatesDir)) appUpdatesDir = appDir;
				return true;
			}
			else
				return false;
		}

		/// <summary>
		/// Both paths are made absolute, and the base gets exactly one trailing separator. This way
		/// "D:\Upd2\x" is not taken as inside "D:\Upd", and the base folder itself does not count
		/// as inside. Empty input stands for the current directory, and the comparison ignores
		/// case.
		/// </summary>
		private static bool IsInsideDir(string baseDir, string path)
		{
			string basePath = Path.GetFullPath(string.IsNullOrEmpty(baseDir) ? "." : baseDir)
				.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
			string fullPath = Path.GetFullPath(string.IsNullOrEmpty(path) ? "." : path);
			return fullPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>
		/// Finds the first version folder whose parsed name converts to a version equal to the
		/// requested one. Unlike GetAvailableUpdateVersions it does not skip hidden folders.
		/// </summary>
		private bool FindAppVersionDir(string appName, Version version, out string appVersionDir)
		{
			appVersionDir = null;
			bool ret = false;
			string appUpdatesDir;
			if (FindAppUpdatesDir(appName, out appUpdatesDir))
			{
				// сканирую список версий приложения
				string[] appVersionDirs = Directory.GetDirectories(appUpdatesDir);
				string verStr;
				foreach (string verDir in appVersionDirs)
				{
					if (UpdateUtils.TryParseVersionFromString(
						new DirectoryInfo(verDir).Name, out verStr, false))
					{
						if (UpdateUtils.ConvertToVersion(verStr) == version)
						{
							appVersionDir = verDir;
							ret = true;
							break;
						}
					}
				}
			}
			return ret;
		}

		/// <summary>
		/// Only visible folders with names that parse as versions are considered, highest version
		/// first. The first folder that yields a history file wins, so a newer version without
		/// history falls through to the next lower one.
		/// </summary>
		private VersionHistory GetHistoryFromTopDir(string topDir)
		{// взять файл истории из каталога с самой высокой версией
			VersionHistory ret = null;

			List<string> ordDirs = new List<string>();
			string[] dirs = Directory.GetDirectories(topDir);
			foreach (string dir in dirs)
			{
				DirectoryInfo di = new DirectoryInfo(dir);
				if ((di.Attributes & FileAttributes.Hidden) != FileAttributes.Hidden)
				{
					// сканирую список версий приложения
					string verStr;
					if (UpdateUtils.TryParseVersionFromString(new DirectoryInfo(dir).Name, out verStr, false))
						ordDirs.Add(dir);
				}
			}
			ordDirs = ordDirs.OrderByDescending(dir => UpdateUtils.ConvertToVersion(new DirectoryInfo(dir).Name)).ToList();
			foreach (string dir in ordDirs)
			{
				ret = GetHistoryFromDir(dir);
				if (ret != null) break;
			}
			return ret;
		}

		/// <summary>
		/// Prefers the exact history file name. Failing that, it takes any file with the same base
		/// name and another extension, whichever GetFiles lists first. Returns null when neither
		/// exists.
		/// </summary>
		private VersionHistory GetHistoryFromDir(string dir)
		{
			VersionHistory ret = null;

			string file1 = Path.Combine(dir, CommonConstants.HistoryFileName);
			if (File.Exists(file1))
			{
				ret = new VersionHistory();
				ret.FileName = Path.GetFileName(file1);
				ret.FileContent = File.ReadAllBytes(file1);
			}
			else
			{
				string[] file2 = Directory.GetFiles(dir, Path.GetFileNameWithoutExtension(file1) + ".*");
				if (file2.Length > 0)
				{
					file1 = file2[0];
					ret = new VersionHistory();
					ret.FileName = Path.GetFileName(file1);
					ret.FileContent = File.ReadAllBytes(file1);
				}
			}
			return ret;
		}

		/// <summary>
		/// Adds a directory entry for every level of relativeDir under parentDir. For example, with
		/// parent "P" and relative "a\b" it adds "P\a\" and then "P\a\b\", each ending with a
		/// separator. Empty segments from doubled or trailing separators are dropped.
		/// </summary>
		private void AddSubDirs(ZipFile zip, string parentDir, string relativeDir)
		{
			List<string> subDirs = new List<string>();
			string path = string.Empty;
			string[] dirParts = relativeDir.Split(new char[] { Path.DirectorySeparatorChar }, StringSplitOptions.RemoveEmptyEntries);
			foreach (string s in dirParts)
			{
				path += s + Path.DirectorySeparatorChar;
				subDirs.Add(Path.Combine(parentDir, path));
			}

			foreach (string s in subDirs)
			{
				zip.AddDirectory(s);
			}
		}
	}
}
