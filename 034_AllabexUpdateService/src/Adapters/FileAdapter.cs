/*
 * Stores and serves application update packages on disk. Each application is a folder under an
 * updates root, and each version is either a subfolder named by a version number or a zip named
 * "<app>_<version>.zip" in that folder. Public methods check the app, version and file names, then
 * resolve a version through FindVersionDir and FindVersionZip. Most of them try the folder first,
 * while ZipVersion tries the zip first. File reads stream from the folder, or from the zip entry
 * stored under a "<version>/" prefix. Lock state lives in one LockedFileStreamCollection for the
 * adapter's lifetime, and network connections opened through it are closed on Dispose.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using Allabex.UpdateService.DOM;
using Ionic.Zip;
using Newtonsoft.Json;

namespace Allabex.UpdateService.Adapters
{
	/// <summary>
	/// Disposing closes the network connections opened through OpenNetworkConnection; the finalizer
	/// only marks the instance disposed.
	/// </summary>
	public class FileAdapter : IDisposable
	{
		#region Properties

		/// <summary>
		/// Scratch folder used by ReadFilePart to buffer zip entries that cannot seek.
		/// </summary>
		private DirectoryInfo tempDir;

		/// <summary>
		/// Every connection opened through this adapter is kept here so CloseNetworkConnections and
		/// Dispose can release it.
		/// </summary>
		private List<NetworkConnection> networkConnections = new List<NetworkConnection>();
		/// <summary>
		/// Keyed by full file path; IsFileLocked treats any non-null indexer result as locked.
		/// </summary>
		private LockedFileStreamCollection fileLocker = new LockedFileStreamCollection();

		public DirectoryInfo TempDir
		{
			get { return tempDir; }
			private set { tempDir = value; }
		}

		private bool disposed = false;

		#endregion

		#region Constructor, Destructor, Dispose

		/// <summary>
		/// The folder is neither created nor checked here; ReadFilePart writes random-named files
		/// into it.
		/// </summary>
		public FileAdapter(DirectoryInfo tempDir)
		{
			TempDir = tempDir;
		}

		/// <summary>
		/// Each call appends a new connection, so opening the same path twice keeps two entries
		/// that are both disposed later.
		/// </summary>
		public void OpenNetworkConnection(string networkPath, NetworkCredential credentials)
		{
			networkConnections.Add(NetworkConnection.Open(networkPath, credentials));
		}

		public void CloseNetworkConnections()
		{
			// A failure disposing one connection is swallowed so the others are still disposed and
			// the list is always cleared.
			networkConnections.ForEach(conn =>
			{
				try
				{
					conn.Dispose();
				}
				catch { }
			});
			networkConnections.Clear();
		}

		#endregion

		#region Application

		/// <summary>
		/// Lists only direct, non-hidden subfolders; OrderBy after AsParallel restores a sorted
		/// order whatever order the parallel workers produce.
		/// </summary>
		public List<string> GetAppNames(DirectoryInfo updatesDir)
		{
			var appDirs = updatesDir.GetDirectories();

			var result = appDirs
						.AsParallel()
						.Where(appDir => !IsDirectoryHidden(appDir))
						.Select(appDir => appDir.Name)
						.OrderBy(appName => appName)
						.ToList();

			return result;
		}

		public List<AppInfo> GetApplications(DirectoryInfo updatesDir)
		{
			var appDirs = updatesDir.GetDirectories();

			var result = appDirs
						.AsParallel()
						.Where(appDir => !IsDirectoryHidden(appDir))
						.Select(appDir => new AppInfo(appDir.Name))
						.OrderBy(appInfo => appInfo.AppName)
						.ToList();

			return result;
		}

		/// <summary>
		/// Returns null when the app folder is missing, hidden or outside updatesDir; throws when
		/// appName is empty or holds an invalid path character.
		/// </summary>
		public AppInfo GetAppInfo(DirectoryInfo updatesDir, string appName)
		{
			CheckAppName(appName);

			DirectoryInfo appDir;
			if(!FindAppDir(updatesDir, appName, out appDir))
				return null;

			return new AppInfo(appName);
		}

		/// <summary>
		/// Extensions are tried in a fixed order: png, jpg, jpeg, bmp, gif, ico. The first existing
		/// file wins, so with both Foo.png and Foo.ico only the png is returned. Returns null when
		/// none exist.
		/// </summary>
		public ImageStream GetAppImage(DirectoryInfo updatesDir, string appName)
		{
			CheckAppName(appName);

			DirectoryInfo appDir;
			if(!FindAppDir(updatesDir, appName, out appDir))
				return null;

			string pngPath = Path.Combine(appDir.FullName, string.Format("{0}.png", appName));
			string jpgPath = Path.Combine(appDir.FullName, string.Format("{0}.jpg", appName));
			string jpegPath = Path.Combine(appDir.FullName, string.Format("{0}.jpeg", appName));
			string bmpPath = Path.Combine(appDir.FullName, string.Format("{0}.bmp", appName));
			string gifPath = Path.Combine(appDir.FullName, string.Format("{0}.gif", appName));
			string icoPath = Path.Combine(appDir.FullName, string.Format("{0}.ico", appName));

			if(File.Exists(pngPath))
				return new ImageStream(pngPath);
			else if(File.Exists(jpgPath))
				return new ImageStream(jpgPath);
			else if(File.Exists(jpegPath))
				return new ImageStream(jpegPath);
			else if(File.Exists(bmpPath))
				return new ImageStream(bmpPath);
			else if(File.Exists(gifPath))
				return new ImageStream(gifPath);
			else if(File.Exists(icoPath))
				return new ImageStream(icoPath);
			else
				return null;
		}

		/// <summary>
		/// The containment check rejects names that climb out of updatesDir; "..\\x" resolves
		/// outside it and throws. An existing folder is left as it is.
		/// </summary>
		public void CreateAppDirectory(DirectoryInfo updatesDir, string appName)
		{
			if(updatesDir == null)
				throw new ArgumentNullException("updatesDir");
			if(string.IsNullOrEmpty(appName))
				throw new ArgumentException("appName");

			var appDir = new DirectoryInfo(Path.Combine(updatesDir.FullName, appName));

			if(!IsPathInsideDirectory(updatesDir, appDir.FullName))
				throw new ArgumentException("appName");

			if(!appDir.Exists)
				appDir.Create();
		}

		/// <summary>
		/// Removes the whole app tree, including every version folder and zip, after the same
		/// containment check as CreateAppDirectory.
		/// </summary>
		public void DeleteAppDirectory(DirectoryInfo updatesDir, string appName)
		{
			if(updatesDir == null)
				throw new ArgumentNullException("updatesDir");
			if(string.IsNullOrEmpty(appName))
				throw new ArgumentException("appName");

			var appDir = new DirectoryInfo(Path.Combine(updatesDir.FullName, appName));

			if(!IsPathInsideDirectory(updatesDir, appDir.FullName))
				throw new ArgumentException("appName");

			if(appDir.Exists)
				appDir.Delete(recursive: true);
		}

		#endregion

		#region Version

		/// <summary>
		/// Collects folder names and zip-derived names, sorts them as System.Version, then drops
		/// identical strings. A name Version.TryParse rejects becomes null and sorts first in
		/// ascending order. A version present both as a folder "1.0" and as a zip "1.0" appears
		/// once.
		/// </summary>
		public List<string> GetVersionNames(DirectoryInfo updatesDir, string appName, bool orderByDescending = false)
		{
			CheckAppName(appName);

			var result = new List<string>();

			DirectoryInfo appDir;
			if(FindAppDir(updatesDir, appName, out appDir))
			{
				result.AddRange(GetVersionNamesByDir(appDir, appName));
				result.AddRange(GetVersionNamesByZip(appDir, appName));
			}

			if(orderByDescending)
				return result.OrderByDescending(version => ConvertToVersion(version)).Distinct().ToList();
			else
				return result.OrderBy(version => ConvertToVersion(version)).Distinct().ToList();
		}

		/// <summary>
		/// Sorting and Distinct rely on AppVersionInfo's own comparison and equality, so whether a
		/// folder and a zip of the same version merge depends on that type.
		/// </summary>
		public List<AppVersionInfo> GetVersions(DirectoryInfo updatesDir, string appName, bool orderByDescending = false)
		{
			CheckAppName(appName);

			var result = new List<AppVersionInfo>();

			DirectoryInfo appDir;
			if(FindAppDir(updatesDir, appName, out appDir))
			{
				result.AddRange(GetVersionsByDir(appDir, appName));
				result.AddRange(GetVersionsByZip(appDir, appName));
			}

			if(orderByDescending)
				return result.OrderByDescending(version => version).Distinct().ToList();
			else
				return result.OrderBy(version => version).Distinct().ToList();
		}

		/// <summary>
		/// The folder is checked first, so when both forms exist the result describes the folder.
		/// </summary>
		public AppVersionInfo GetVersionInfo(DirectoryInfo updatesDir, string appName, string version)
		{
			CheckAppName(appName);
			CheckVersionName(version);

			DirectoryInfo versionDir;
			if(FindVersionDir(updatesDir, appName, version, out versionDir))
				return new AppVersionInfo(versionDir);

			FileInfo versionZip;
			if(FindVersionZip(updatesDir, appName, version, out versionZip))
				return new AppVersionInfo(version, versionZip);

			return null;
		}

		/// <summary>
		/// Only one form is removed per call: when both a folder and a zip exist, only the folder
		/// is deleted.
		/// </summary>
		public void DeleteVersion(DirectoryInfo updatesDir, string appName, string version)
		{
			CheckAppName(appName);
			CheckVersionName(version);

			DirectoryInfo versionDir;
			if(FindVersionDir(updatesDir, appName, version, out versionDir))
			{
				versionDir.Delete(recursive: true);
				return;
			}

			FileInfo versionZip;
			if(FindVersionZip(updatesDir, appName, version, out versionZip))
			{
				versionZip.Delete();
			}
		}

		/// <summary>
		/// A stored zip is copied byte for byte. Otherwise the folder is packed on the fly into
		/// outputStream. Returns false when neither form exists.
		/// </summary>
		public bool ZipVersion(DirectoryInfo updatesDir, string appName, string version, Stream outputStream)
		{
			CheckAppName(appName);
			CheckVersionName(version);

			if(outputStream == null)
				throw new ArgumentNullException("outputStream");

			DirectoryInfo versionDir;
			FileInfo versionZip;

			if(FindVersionZip(updatesDir, appName, version, out versionZip))
			{
				using(var fileStream = versionZip.OpenRead())
				{
					fileStream.CopyTo(outputStream);
				}
				return true;
			}
			else if(FindVersionDir(updatesDir, appName, version, out versionDir))
			{
				using(var zip = new ZipFile())
				{
					// Entry names are written in UTF-8 only when they need characters beyond the
					// default encoding.
					zip.AlternateEncoding = System.Text.Encoding.UTF8;
					zip.AlternateEncodingUsage = ZipOption.AsNecessary;
					// Files are stored without compression.
					zip.CompressionLevel = Ionic.Zlib.CompressionLevel.None;
					zip.AddSelectedFiles("*", versionDir.FullName, version, recurseDirectories: true);
					zip.Save(outputStream);
				}
				return true;
			}

			return false;
		}

		/// <summary>
		/// Opens the file and hands its stream to the stream overload; the file is closed once
		/// extraction ends or throws.
		/// </summary>
		public void UnzipVersion(DirectoryInfo updatesDir, string appName, string version, FileInfo zipFile, bool overwrite)
		{
			CheckAppName(appName);
			CheckVersionName(version);

			if(zipFile == null)
				throw new ArgumentNullException("zipFile");

			using(var fileStream = zipFile.OpenRead())
			{
				UnzipVersion(updatesDir, appName, version, fileStream, overwrite);
			}
		}

		/// <summary>
		/// The app folder must exist. An existing version folder is deleted only when overwrite is
		/// true; otherwise the call throws. Entries are extracted at their own archive paths under
		/// the app folder, so the archive's top-level folder decides where the version lands.
		/// </summary>
		public void UnzipVersion(DirectoryInfo updatesDir, string appName, string version, Stream zipStream, bool overwrite)
		{
			CheckAppName(appName);
			CheckVersionName(version);

			if(zipStream == null)
				throw new ArgumentNullException("zipStream");

			DirectoryInfo appDir;
			if(!FindAppDir(updatesDir, appName, out appDir))
				throw new DirectoryNotFoundException(string.Format("Каталог приложения {0} не найден или не существует.", appName));

			DirectoryInfo versionDir;
			if(FindVersionDir(updatesDir, appName, version, out versionDir))
			{
				if(!overwrite)
					throw new InvalidOperationException(string.Format("Каталог с версией {0} уже существует.", version));

				versionDir.Delete(recursive: true);
			}

			using(var zip = ZipFile.Read(zipStream))
			{
				zip.ExtractAll(appDir.FullName);
			}
		}

		/// <summary>
		/// Writes the upload as "&lt;app&gt;_&lt;version&gt;.zip" in the app folder and returns its
		/// full path. The containment check rejects a version such as "..\\..\\x" that would place
		/// the zip elsewhere.
		/// </summary>
		public String SaveVersion(DirectoryInfo updatesDir, String appName, String version, Stream inputStream, Boolean overwrite)
		{
			CheckAppName(appName);
			CheckVersionName(version);

			if(inputStream == null)
				throw new ArgumentNullException("inputStream");

			DirectoryInfo appDir;
			if(!FindAppDir(updatesDir, appName, out appDir))
				throw new DirectoryNotFoundException(string.Format("Каталог приложения {0} не найден или не существует.", appName));

			var versionZipPath = Path.Combine(updatesDir.FullName, appName, string.Format("{0}_{1}.zip", appName, version));
			if(!IsPathInsideDirectory(appDir, versionZipPath))
				throw new ArgumentException("version");
			var versionZip = new FileInfo(versionZipPath);

			if(versionZip.Exists)
			{
				if(!overwrite)
					throw new InvalidOperationException(string.Format("Zip файл с версией {0} уже существует.", version));

				// Deleting first matters because OpenWrite does not truncate: a shorter upload
				// over an existing file would keep the old file's trailing bytes.
				versionZip.Delete();
			}

			using(var fileStream = versionZip.OpenWrite())
			{
				inputStream.CopyTo(fileStream);
			}

			return versionZip.FullName;
		}

		#endregion

		#region Versin Files

		/// <summary>
		/// For a folder version the named file's own path is checked. For a zip version the whole
		/// zip is one lock, and fileName only goes through the name check. A path that escapes the
		/// version folder reports false.
		/// </summary>
		public bool IsFileLocked(DirectoryInfo updatesDir, string appName, string version, string fileName)
		{
			CheckAppName(appName);
			CheckVersionName(version);
			CheckFileName(fileName);

			DirectoryInfo versionDir;
			if(FindVersionDir(updatesDir, appName, version, out versionDir))
			{
				var filePath = Path.Combine(versionDir.FullName, fileName);
				if(!IsPathInsideDirectory(versionDir, filePath))
					return false;
				return fileLocker[filePath] == null ? false : true;
			}

			FileInfo versionZip;
			if(FindVersionZip(updatesDir, appName, version, out versionZip))
			{
				return fileLocker[versionZip.FullName] == null ? false : true;
			}

			return false;
		}

		/// <summary>
		/// Locks every file in the version folder recursively, or the single zip file; throws when
		/// neither form exists. Files added after this call are not locked.
		/// </summary>
		public void LockFiles(DirectoryInfo updatesDir, string appName, string version)
		{
			CheckAppName(appName);
			CheckVersionName(version);

			DirectoryInfo versionDir;
			FileInfo versionZip;

			if(FindVersionDir(updatesDir, appName, version, out versionDir))
			{
				var versionFullPaths = versionDir
									  .GetFiles("*.*", SearchOption.AllDirectories)
									  .Select(file => file.FullName)
									  .ToList();

				foreach(var fileFullPath in versionFullPaths)
					fileLocker.LockFile(fileFullPath);
			}
			else if(FindVersionZip(updatesDir, appName, version, out versionZip))
			{
				fileLocker.LockFile(versionZip.FullName);
			}
			else
			{
				throw new InvalidOperationException(string.Format("Версия {{{0}}} приложения \"{1}\" не найдена.", version, appName));
			}
		}

		/// <summary>
		/// Finds the same set of paths as LockFiles by rescanning the folder, so locking and
		/// unlocking apply to matching keys.
		/// </summary>
		public void UnlockFiles(DirectoryInfo updatesDir, string appName, string version)
		{
			CheckAppName(appName);
			CheckVersionName(version);

			DirectoryInfo versionDir;
			FileInfo versionZip;

			if(FindVersionDir(updatesDir, appName, version, out versionDir))
			{
				var versionFullPaths = versionDir
									  .GetFiles("*.*", SearchOption.AllDirectories)
									  .Select(file => file.FullName)
									  .ToList();

				foreach(var fileFullPath in versionFullPaths)
					fileLocker.UnlockFile(fileFullPath);
			}
			else if(FindVersionZip(updatesDir, appName, version, out versionZip))
			{
				fileLocker.UnlockFile(versionZip.FullName);
			}
			else
			{
				throw new InvalidOperationException(string.Format("Версия {{{0}}} приложения \"{1}\" не найдена.", version, appName));
			}
		}

		#endregion

		#region File

		public List<String> GetFileNames(DirectoryInfo updatesDir, String appName, String version)
		{
			CheckAppName(appName);
			CheckVersionName(version);

			List<String> result = new List<String>();

			DirectoryInfo versionDir;
			if(FindVersionDir(updatesDir, appName, version, out versionDir))
			{
				result = versionDir
						 .GetFiles("*.*", SearchOption.AllDirectories)
						 .Select(file => file.FullName.Replace(versionDir.FullName, "").TrimStart('\\', '/'))
						 .ToList();
			}
			else
			{
				ZipFile versionZip;
				if(FindVersionZip(updatesDir, appName, version, out versionZip))
				{
					// The prefix removed from entry names comes from the version parsed out of the
					// zip's file name, not from the version argument.
					var appVersionNumber = new VersionNumber(GetVersionFromZip(appName, versionZip.Name));

					using(var zip = versionZip)
					{
						result = zip.Entries
								.Where(entry => !entry.IsDirectory)
								.Select(entry => entry.FileName.Replace(string.Format("{0}/", appVersionNumber.String), ""))
								.ToList();

						result = result.Select(fileName => { NormalizeToFileSystemName(ref fileName); return fileName; }).ToList();
					}
				}
			}

			var orderedResult = result.OrderBy(fileName => fileName).ToList();

			return orderedResult;
		}

		/// <summary>
		/// Builds descriptors in parallel into a ConcurrentBag and sorts them by relative name
		/// afterwards, since the bag has no order. Checksums are computed only when calcChecksum is
		/// true.
		/// </summary>
		public List<AppFileInfo> GetFiles(DirectoryInfo updatesDir, String appName, String version, Boolean calcChecksum)
		{
			CheckAppName(appName);
			CheckVersionName(version);

			var result = new ConcurrentBag<AppFileInfo>();

			DirectoryInfo versionDir;
			if(FindVersionDir(updatesDir, appName, version, out versionDir))
			{
				versionDir.GetFiles("*.*", SearchOption.AllDirectories)
							.AsParallel()
							.ForAll(file =>
							{
								var fileName = file.FullName.Replace(versionDir.FullName, "").TrimStart('\\', '/');
								result.Add(new AppFileInfo(file, fileName, calcChecksum));
							});
			}
			else
			{
				ZipFile versionZip;
				if(FindVersionZip(updatesDir, appName, version, out versionZip))
				{
					var appVersionNumber = new VersionNumber(GetVersionFromZip(appName, versionZip.Name));

					using(versionZip)
					{
						versionZip.Entries
								.Where(entry => !entry.IsDirectory)
								.AsParallel()
								.ForAll(file =>
								{
									// Each parallel worker reopens the archive from the path the
									// shared instance was read from, so every worker reads through
									// its own ZipFile instance.
									using(var zip = ZipFile.Read(versionZip.Name))
									{
										var fileName = file.FileName.Replace(string.Format("{0}/", appVersionNumber.String), "");
										// Matching ignores case; SingleOrDefault throws if two
										// entries differ only in case.
										var zipFile = zip.Entries.SingleOrDefault(e => e.FileName.Equals(string.Format("{0}/{1}", appVersionNumber.String, fileName), StringComparison.InvariantCultureIgnoreCase));
										if(zipFile != null)
										{
											NormalizeToFileSystemName(ref fileName);
											result.Add(new AppFileInfo(zipFile, fileName, calcChecksum));
										}

									}
								});
					}
				}
			}

			var orderedResult = result.OrderBy(file => file.RelativeName).ToList();

			return orderedResult;
		}

		/// <summary>
		/// Finds the file in the version folder, where it must exist and stay inside, or in the
		/// zip, matched case-insensitively under "&lt;version&gt;/". Returns null when nothing
		/// matches.
		/// </summary>
		public AppFileInfo GetFileInfo(DirectoryInfo updatesDir, string appName, string version, string fileName, bool calcChecksum)
		{
			if(updatesDir == null)
				throw new ArgumentNullException("updatesDir");

			CheckAppName(appName);
			CheckVersionName(version);
			CheckFileName(fileName);

			DirectoryInfo versionDir;
			if(FindVersionDir(updatesDir, appName, version, out versionDir))
			{
				NormalizeToFileSystemName(ref fileName);

				var filePath = Path.Combine(versionDir.FullName, fileName);
				var file = new FileInfo(filePath);
				if(IsPathInsideDirectory(versionDir, filePath) && file.Exists)
				{
					var result = new AppFileInfo(file, fileName, calcChecksum);
					return result;
				}
			}
			else
			{
				ZipFile versionZip;
				if(FindVersionZip(updatesDir, appName, version, out versionZip))
				{
					var appVersionNumber = new VersionNumber(GetVersionFromZip(appName, versionZip.Name));
					using(var zip = versionZip)
					{
						// Zip entry names use '/', so backslashes from the caller are turned into
						// slashes before comparing.
						NormalizeToZipEntryName(ref fileName);

						var entry = versionZip.Entries
								.Where(e => !e.IsDirectory)
								.SingleOrDefault(file => file.FileName.Equals(string.Format("{0}/{1}", appVersionNumber.String, fileName), StringComparison.InvariantCultureIgnoreCase));
						if(entry != null)
						{
							// The returned name is rebuilt from the stored entry, so it keeps the
							// archive's casing rather than the caller's.
							fileName = entry.FileName.Replace(string.Format("{0}/", appVersionNumber.String), "");
							NormalizeToFileSystemName(ref fileName);

							var result = new AppFileInfo(entry, fileName, calcChecksum);
							return result;
						}
					}
				}
			}

			return null;
		}

		/// <summary>
		/// Returns false when the file is not found. With zip true the bytes are gzip-compressed
		/// into outputStream. The finally block closes the source stream and the opened archive on
		/// every path, including the early false return.
		/// </summary>
		public Boolean ReadFile(DirectoryInfo updatesDir, String appName, String version, String fileName, Boolean zip, Stream outputStream)
		{
			if(updatesDir == null)
				throw new ArgumentNullException("updatesDir");
			if(outputStream == null)
				throw new ArgumentNullException("outputStream");

			CheckAppName(appName);
			CheckVersionName(version);
			CheckFileName(fileName);

			ZipFile versionZip = null;
			Stream reader = null;

			DirectoryInfo versionDir;
			if(FindVersionDir(updatesDir, appName, version, out versionDir))
			{
				NormalizeToFileSystemName(ref fileName);

				var filePath = Path.Combine(versionDir.FullName, fileName);
				if(IsPathInsideDirectory(versionDir, filePath) && File.Exists(filePath))
					reader = File.OpenRead(filePath);
			}
			else
			{
				if(FindVersionZip(updatesDir, appName, version, out versionZip))
				{
					var appVersionNumber = new VersionNumber(GetVersionFromZip(appName, versionZip.Name));

					NormalizeToZipEntryName(ref fileName);

					var entryCollection = versionZip.Entries.Where(entry => !entry.IsDirectory).ToList();
					var entry = entryCollection.SingleOrDefault(
						                  delegate (ZipEntry entryZip)
						{
							return entryZip.FileName.Equals(string.Format("{0}/{1}", appVersionNumber.String, fileName), StringComparison.InvariantCultureIgnoreCase);
						});
					if(entry != null)
						reader = entry.OpenReader();
				}
			}

			try
			{
				if(reader == null)
					return false;

				if(zip)
				{
					// Disposing the gzip stream at the end of this block writes its trailer;
					// leaveOpen keeps the caller's outputStream usable afterwards.
					using(var gzipStream = new GZipStream(outputStream, CompressionMode.Compress, leaveOpen: true))
					{
						reader.CopyTo(gzipStream);
					}
				}
				else
				{
					reader.CopyTo(outputStream);
				}

				return true;
			}
			finally
			{
				if(reader != null)
					reader.Close();
				if(versionZip != null)
					versionZip.Dispose();
			}
		}

		/// <summary>
		/// Copies an inclusive byte range: beginByte 0 and endByte 99 read 100 bytes. Only the
		/// count Read returns is written, so for a 50-byte file, range 40–99 allocates 60 bytes and
		/// writes 10.
		/// </summary>
		public Boolean ReadFilePart(DirectoryInfo updatesDir, String appName, String version, String fileName, Int64 beginByte, Int64 endByte, Stream outputStream)
		{
			if(updatesDir == null)
				throw new ArgumentNullException("updatesDir");
			if(outputStream == null)
				throw new ArgumentNullException("outputStream");

			CheckAppName(appName);
			CheckVersionName(version);
			CheckFileName(fileName);

			ZipFile versionZip = null;
			Stream reader = null;
			String tempFileName = null;

			DirectoryInfo versionDir;
			if(FindVersionDir(updatesDir, appName, version, out versionDir))
			{
				NormalizeToFileSystemName(ref fileName);

				var filePath = Path.Combine(versionDir.FullName, fileName);
				if(IsPathInsideDirectory(versionDir, filePath) && File.Exists(filePath))
					reader = File.OpenRead(filePath);
			}
			else
			{
				if(FindVersionZip(updatesDir, appName, version, out versionZip))
				{
					var appVersionNumber = new VersionNumber(GetVersionFromZip(appName, versionZip.Name));

					NormalizeToZipEntryName(ref fileName);

					var entryCollection = versionZip.Entries.Where(entry => !entry.IsDirectory).ToList();
					var entry = entryCollection.SingleOrDefault(entryZip => entryZip.FileName.Equals(string.Format("{0}/{1}", appVersionNumber.String, fileName), StringComparison.InvariantCultureIgnoreCase));
					if(entry != null)
						reader = entry.OpenReader();
				}
			}

			try
			{
				if(reader == null)
					return false;

				// Zip entry streams cannot seek, so the entry is first copied to a temp file that
				// can be positioned.
				if(!reader.CanSeek)
				{
					tempFileName = Path.Combine(TempDir.FullName, Path.GetRandomFileName());

					using(var tempFileStream = File.OpenWrite(tempFileName))
					{
						reader.CopyTo(tempFileStream);
					}

					// The entry reader is closed before the variable is replaced, so the finally
					// block does not need to track it.
					reader.Close();

					reader = File.OpenRead(tempFileName);
				}

				// The buffer is sized from the requested range, not from the file length.
				var readCount = (endByte - beginByte) + 1;
				var buffer = new Byte[readCount];

				reader.Position = beginByte;
				var bytesRead = reader.Read(buffer, 0, buffer.Length);

				outputStream.Write(buffer, 0, bytesRead);

				return true;
			}
			finally
			{
				// The temp file is deleted only after its reader is closed; a failed delete is
				// ignored so it cannot replace the method's result or exception.
				if(reader != null)
				{
					reader.Close();
					if(tempFileName != null)
					{
						try
						{
							File.Delete(tempFileName);
						}
						catch { }
					}
				}
				if(versionZip != null)
					versionZip.Dispose();
			}
		}

		#endregion

		#region Update Description

		/// <summary>
		/// Reads a JSON list of description items from descriptionFile in the version folder or the
		/// zip. A missing file or empty text yields an empty list. In the zip the entry name is
		/// built from the version argument, not from the zip's file name.
		/// </summary>
		public List<UpdateDescriptionItem> GetUpdateDescription(DirectoryInfo updatesDir, string appName, string version, string descriptionFile)
		{
			var description = "";

			DirectoryInfo versionDir;
			ZipFile versionZip;

			if(FindVersionDir(updatesDir, appName, version, out versionDir))
			{
				var descriptionFilePath = Path.Combine(versionDir.FullName, descriptionFile);
				if(File.Exists(descriptionFilePath))
				{
					using(var reader = File.OpenText(descriptionFilePath))
					{
						description = reader.ReadToEnd();
					}
				}
			}
			else if(FindVersionZip(updatesDir, appName, version, out versionZip))
			{
				using(var zip = versionZip)
				{
					var entryName = string.Format("{0}/{1}", version, descriptionFile);
					NormalizeToZipEntryName(ref entryName);
					var entry = versionZip[entryName];
					if(entry != null)
					{
						using(var reader = new StreamReader(entry.OpenReader()))
						{
							description = reader.ReadToEnd();
						}
					}
				}
			}

			var result = new List<UpdateDescriptionItem>();

			if(!string.IsNullOrEmpty(description))
				result = JsonConvert.DeserializeObject<List<UpdateDescriptionItem>>(description);

			return result;
		}

		#endregion

		#region Validation

		/// <summary>
		/// Any is used only to visit characters: the predicate throws on the first invalid path
		/// character and otherwise returns false, so every character is checked. Separators are not
		/// rejected here; containment is checked where paths are built.
		/// </summary>
		private void CheckAppName(string appName)
		{
			if(string.IsNullOrEmpty(appName))
				throw new ArgumentException("appName");

			char[] invalidPathChars = Path.GetInvalidPathChars();
			appName
			.Any(c =>
			{
				if(invalidPathChars.Contains(c))
					throw new ArgumentException(string.Format("Некорректный символ '{0}' в имени приложения \"{1}\".", c, appName), "appName");

				return false;
			});
		}

		/// <summary>
		/// Applies the same character scan as CheckAppName to the version string.
		/// </summary>
		private void CheckVersionName(string version)
		{
			if(string.IsNullOrEmpty(version))
				throw new ArgumentException("version");

			char[] invalidPathChars = Path.GetInvalidPathChars();
			version
			.Any(c =>
			{
				if(invalidPathChars.Contains(c))
					throw new ArgumentException(string.Format("Некорректный символ '{0}' в номере версии \"{1}\".", c, version), "version");

				return false;
			});
		}

		/// <summary>
		/// The directory part is checked against invalid path characters and the file part against
		/// invalid file-name characters. For "bin\\a?b.dll", "bin" passes and '?' in "a?b.dll"
		/// throws. Reassigning fileName changes only this method's copy.
		/// </summary>
		private void CheckFileName(string fileName)
		{
			if(string.IsNullOrEmpty(fileName))
				throw new ArgumentException("fileName");

			string directoryName = Path.GetDirectoryName(fileName);

			var invalidPathChars = Path.GetInvalidPathChars();
			directoryName
			.Any(c =>
			{
				if(invalidPathChars.Contains(c))
					throw new ArgumentException(string.Format("Некорректный символ '{0}' в имени файла \"{1}\".", c, fileName), "fileName");

				return false;
			});

			fileName = Path.GetFileName(fileName);

			var invalidFileNameChars = Path.GetInvalidFileNameChars();
			fileName
			.Any(c =>
			{
				if(invalidFileNameChars.Contains(c))
					throw new ArgumentException(string.Format("Некорректный символ '{0}' в имени файла \"{1}\".", c, fileName), "fileName");

				return false;
			});
		}

		#endregion

		#region Normalize

		/// <summary>
		/// Turns both slash kinds into the platform separator, so "bin/x.dll" becomes "bin\\x.dll"
		/// on Windows.
		/// </summary>
		private void NormalizeToFileSystemName(ref string fileName)
		{
			fileName = fileName.Replace('/', Path.DirectorySeparatorChar).Replace('\\', Path.DirectorySeparatorChar);
		}

		/// <summary>
		/// Zip entries are stored with '/', so backslashes are converted before entry names are
		/// compared.
		/// </summary>
		private void NormalizeToZipEntryName(ref string fileName)
		{
			fileName = fileName.Replace('\\', '/');
		}

		#endregion

		#region Private Methods

		private bool IsDirectoryHidden(DirectoryInfo dir)
		{
			return (dir.Attributes & FileAttributes.Hidden) == FileAttributes.Hidden;
		}

		private bool IsFileHidden(System.IO.FileInfo file)
		{
			return (file.Attributes & FileAttributes.Hidden) == FileAttributes.Hidden;
		}

		private bool IsPathInsideDirectory(DirectoryInfo dir, string path)
		{
			var basePath = dir.FullName.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
			var fullPath = Path.GetFullPath(path);
			return fullPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>
		/// appDir is assigned even when false is returned; callers only use it on true.
		/// </summary>
		private bool FindAppDir(DirectoryInfo updatesDir, string appName, out DirectoryInfo appDir)
		{
			appDir = new DirectoryInfo(Path.Combine(updatesDir.FullName, appName));
			if(!appDir.Exists || !IsPathInsideDirectory(updatesDir, appDir.FullName))
				return false;

			if(IsDirectoryHidden(appDir))
				return false;

			return true;
		}

		/// <summary>
		/// The match uses VersionNumber equality, and the returned path uses the folder name found
		/// on disk rather than the caller's string.
		/// </summary>
		private bool FindVersionDir(DirectoryInfo updatesDir, string appName, string version, out DirectoryInfo versionDir)
		{
			versionDir = null;

			if(!IsVersionFormat(version))
				return false;

			DirectoryInfo appDir;
			if(!FindAppDir(updatesDir, appName, out appDir))
				return false;

			var appVersionNumber = new VersionNumber(version);
			var appVersionNumbers = GetVersionNamesByDir(appDir, appName).Select(ver => new VersionNumber(ver)).ToList();
			var versionDirNumber = appVersionNumbers.FirstOrDefault(ver => ver.Equals(appVersionNumber));
			if(versionDirNumber == null)
				return false;

			versionDir = new DirectoryInfo(Path.Combine(appDir.FullName, versionDirNumber.String));
			return true;
		}

		/// <summary>
		/// Opens the archive; the caller owns the returned ZipFile and must dispose it.
		/// </summary>
		private bool FindVersionZip(DirectoryInfo updatesDir, string appName, string version, out ZipFile versionZip)
		{
			versionZip = null;
			FileInfo versionZipFile;
			if(!FindVersionZip(updatesDir, appName, version, out versionZipFile))
				return false;

			versionZip = ZipFile.Read(versionZipFile.FullName);
			return true;
		}

		/// <summary>
		/// The zip's path is rebuilt from appName and the matched version string, not taken from
		/// the file listing.
		/// </summary>
		private bool FindVersionZip(DirectoryInfo updatesDir, string appName, string version, out FileInfo versionZip)
		{
			versionZip = null;

			if(!IsVersionFormat(version))
				return false;

			DirectoryInfo appDir;
			if(!FindAppDir(updatesDir, appName, out appDir))
				return false;

			var appVersionNumber = new VersionNumber(version);
			var appVersionNumbers = GetVersionNamesByZip(appDir, appName).Select(ver => new VersionNumber(ver)).ToList();
			var versionZipNumber = appVersionNumbers.FirstOrDefault(ver => ver.Equals(appVersionNumber));
			if(versionZipNumber == null)
				return false;

			versionZip = new FileInfo(Path.Combine(appDir.FullName, string.Format("{0}_{1}.zip", appName, versionZipNumber.String)));
			return true;
		}

		private List<string> GetVersionNamesByDir(DirectoryInfo appDir, string appName)
		{
			var verDirs = appDir.GetDirectories();

			// Only non-hidden folders whose names pass the version-format check count as versions.
			var result = verDirs
						.AsParallel()
						.Where(verDir => !IsDirectoryHidden(verDir) && IsVersionFormat(verDir.Name))
						.Select(verDir => verDir.Name)
						.ToList();

			return result;
		}

		private List<string> GetVersionNamesByZip(DirectoryInfo appDir, string appName)
		{
			// Only files named "<app>_*.zip" are considered; the part after the prefix must also
			// pass the version-format check.
			var verZips = appDir.GetFiles(string.Format("{0}_*.zip", appName));

			var result = verZips
						.AsParallel()
						.Where(verZip => !IsFileHidden(verZip) && IsVersionFormat(GetVersionFromZip(appName, verZip)))
						.Select(verZip => GetVersionFromZip(appName, verZip))
						.ToList();

			return result;
		}

		private List<AppVersionInfo> GetVersionsByDir(DirectoryInfo appDir, string appName)
		{
			var verDirs = appDir.GetDirectories();

			var result = verDirs
						.AsParallel()
						.Where(verDir => !IsDirectoryHidden(verDir) && IsVersionFormat(verDir.Name))
						.Select(verDir => new AppVersionInfo(verDir))
						.ToList();

			return result;
		}

		private List<AppVersionInfo> GetVersionsByZip(DirectoryInfo appDir, string appName)
		{
			var verZips = appDir.GetFiles(string.Format("{0}_*.zip", appName));

			var result = verZips
						.AsParallel()
						.Where(verZip => !IsFileHidden(verZip) && IsVersionFormat(GetVersionFromZip(appName, verZip)))
						.Select(verZip => new AppVersionInfo(GetVersionFromZip(appName, verZip), verZip))
						.ToList();

			return result;
		}

		private string GetVersionFromZip(string appName, System.IO.FileInfo versionZip)
		{
			return GetVersionFromZip(appName, versionZip.Name);
		}

		/// <summary>
		/// Lowercases the name without extension and removes every occurrence of "&lt;app&gt;_", so
		/// "MyApp_1.2.3.zip" gives "1.2.3".
		/// </summary>
		private string GetVersionFromZip(string appName, string zipFileName)
		{
			var result = System.IO.Path.GetFileNameWithoutExtension(zipFileName).ToLower().Replace(string.Format("{0}_", appName).ToLower(), "");
			return result;
		}

		private bool IsVersionFormat(string version)
		{
			return VersionNumber.IsVersionFormat(version);
		}

		/// <summary>
		/// Returns null when the string is not a System.Version, which OrderBy and
		/// OrderByDescending place ahead of or after parsed values.
		/// </summary>
		private Version ConvertToVersion(string version)
		{
			Version result;
			if(Version.TryParse(version, out result))
				return result;

			return null;
		}

		#endregion

		#region IDisposable Members

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// The disposed flag makes repeated calls do nothing. Connections are closed only on an
		/// explicit Dispose, never from the finalizer.
		/// </summary>
		private void Dispose(bool disposing)
		{
			if(disposed)
				return;

			if(disposing)
			{
				CloseNetworkConnections();
			}

			disposed = true;
		}

		~FileAdapter()
		{
			// Passes false so the finalizer does not touch the connection objects, which may
			// already have been finalized.
			Dispose(false);
		}

		#endregion
	}
}
