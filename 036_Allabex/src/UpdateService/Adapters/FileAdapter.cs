/*
 * Manages an on-disk store of application updates: each non-hidden subfolder of the updates
 * directory is an application, and each application folder holds versions either as subfolders
 * named by version or as zip files named "{app}_{version}.zip". Lookups go through FindAppDir and
 * then FindVersionDir or FindVersionZip, which match the requested version against the names found
 * on disk by VersionNumber equality rather than by exact text. Most public methods try the folder
 * form first and fall back to the zip; ZipVersion does the reverse. Reads, listings and
 * description parsing translate between zip entry paths carrying a "{version}/" prefix and paths
 * relative to the version folder. The fileLocker collection is shared by LockFiles, UnlockFiles
 * and IsFileLocked, and TempDir takes scratch copies for ReadFilePart.
 */
using System.Collections.Concurrent;
using System.IO.Compression;
using System.Text.Json;
using Allabex.UpdateService.DOM;

namespace Allabex.UpdateService.Adapters;

/// <summary>
/// Every public method receives the updates root as an argument, so one instance can serve several
/// roots; only the temp directory and the lock collection belong to the instance.
/// </summary>
public class FileAdapter : IDisposable
{
    public FileAdapter(DirectoryInfo tempDir)
    {
        TempDir = tempDir;
    }

    /// <summary>
    /// Used only by ReadFilePart, which copies a non-seekable source here under a random name and
    /// deletes the copy when done.
    /// </summary>
    public DirectoryInfo TempDir { get; private set; }

    public List<string> GetAppNames(DirectoryInfo updatesDir)
    {
        var appDirs = updatesDir.GetDirectories();

        // Hidden application folders are skipped, and the final OrderBy sorts by the default
        // string comparer because the parallel query does not keep the directory order.
        return appDirs.AsParallel().Where(appDir => !IsDirectoryHidden(appDir)).Select(appDir => appDir.Name)
            .OrderBy(appName => appName).ToList();
    }

    public List<AppInfo> GetApplications(DirectoryInfo updatesDir)
    {
        var appDirs = updatesDir.GetDirectories();

        // Same filtering and sorting as GetAppNames, with each name wrapped in an AppInfo.
        return appDirs.AsParallel()
            .Where(appDir => !IsDirectoryHidden(appDir))
            .Select(appDir => new AppInfo(appDir.Name)).OrderBy(appInfo => appInfo.AppName).ToList();
    }

    /// <summary>
    /// Returns null when the application folder is missing or hidden; otherwise the AppInfo is
    /// built from the requested name, not from the folder's name on disk.
    /// </summary>
    public AppInfo? GetAppInfo(DirectoryInfo updatesDir, string appName)
    {
        CheckAppName(appName);

        var searchResult = FindAppDir(updatesDir, appName, out var appDir);

        if (!searchResult) return null;

        var appInfo = new AppInfo(appName);

        return appInfo;
    }

    public ImageStream? GetAppImage(DirectoryInfo updatesDir, string appName)
    {
        CheckAppName(appName);

        var searchResult = FindAppDir(updatesDir, appName, out var appDir);

        if (!searchResult) return null;

        // Candidate image files are named after the application and tried in the fixed order png,
        // jpg, jpeg, bmp, gif, ico.
        var pngPath = Path.Combine(appDir!.FullName, string.Format("{0}.png", appName));
        var jpgPath = Path.Combine(appDir.FullName, string.Format("{0}.jpg", appName));
        var jpegPath = Path.Combine(appDir.FullName, string.Format("{0}.jpeg", appName));
        var bmpPath = Path.Combine(appDir.FullName, string.Format("{0}.bmp", appName));
        var gifPath = Path.Combine(appDir.FullName, string.Format("{0}.gif", appName));
        var icoPath = Path.Combine(appDir.FullName, string.Format("{0}.ico", appName));

        // The first existing file wins, so if both App.png and App.ico exist the PNG is returned;
        // null comes back when none exist.
        if (File.Exists(pngPath))
            return new ImageStream(pngPath);
        if (File.Exists(jpgPath))
            return new ImageStream(jpgPath);
        if (File.Exists(jpegPath))
            return new ImageStream(jpegPath);
        if (File.Exists(bmpPath))
            return new ImageStream(bmpPath);
        if (File.Exists(gifPath))
            return new ImageStream(gifPath);
        if (File.Exists(icoPath))
            return new ImageStream(icoPath);

        return null;
    }

    /// <summary>
    /// Creating is idempotent: an existing folder is left as is and not checked for the hidden
    /// attribute.
    /// </summary>
    public void CreateAppDirectory(DirectoryInfo updatesDir, string appName)
    {
        if (updatesDir == null)
            throw new ArgumentNullException(nameof(updatesDir));
        if (string.IsNullOrEmpty(appName))
            throw new ArgumentException(nameof(appName));

        var appDir = new DirectoryInfo(Path.Combine(updatesDir.FullName, appName));

        if (!appDir.Exists)
            appDir.Create();
    }

    /// <summary>
    /// Deletes recursively, removing every version folder and zip inside; a missing folder is a
    /// no-op, and unlike FindAppDir a hidden folder is still deleted.
    /// </summary>
    public void DeleteAppDirectory(DirectoryInfo updatesDir, string appName)
    {
        if (updatesDir == null)
            throw new ArgumentNullException(nameof(updatesDir));
        if (string.IsNullOrEmpty(appName))
            throw new ArgumentException(nameof(appName));

        var appDir = new DirectoryInfo(Path.Combine(updatesDir.FullName, appName));

        if (appDir.Exists)
            appDir.Delete(true);
    }

    public List<string> GetVersionNames(DirectoryInfo updatesDir, string appName, bool orderByDescending = false)
    {
        CheckAppName(appName);

        var result = new List<string>();

        // A missing or hidden application folder leaves the list empty rather than throwing.
        if (FindAppDir(updatesDir, appName, out var appDir))
        {
            // Folder and zip versions are merged, so a version stored in both forms appears twice
            // until Distinct runs.
            result.AddRange(GetVersionNamesByDir(appDir!, appName));
            result.AddRange(GetVersionNamesByZip(appDir!, appName));
        }

        // Names are ordered by their System.Version value; a name that System.Version cannot parse
        // maps to null and sorts before all parsed versions in ascending order. Distinct then
        // drops exact duplicate strings, e.g. "1.2" from both a folder and a zip becomes one
        // entry.
        if (orderByDescending)
            return result.OrderByDescending(version => ConvertToVersion(version)).Distinct().ToList();
        return result.OrderBy(version => ConvertToVersion(version)).Distinct().ToList();
    }

    public List<AppVersionInfo> GetVersions(DirectoryInfo updatesDir, string appName, bool orderByDescending = false)
    {
        CheckAppName(appName);

        var result = new List<AppVersionInfo>();

        if (FindAppDir(updatesDir, appName, out var appDir))
        {
            result.AddRange(GetVersionsByDir(appDir!, appName));
            result.AddRange(GetVersionsByZip(appDir!, appName));
        }

        // Ordering and duplicate removal rely on AppVersionInfo's own comparison and equality, so
        // whether a version present as both folder and zip collapses to one entry depends on that
        // type.
        if (orderByDescending)
            return result.OrderByDescending(version => version).Distinct().ToList();
        return result.OrderBy(version => version).Distinct().ToList();
    }

    public AppVersionInfo? GetVersionInfo(DirectoryInfo updatesDir, string appName, string version)
    {
        CheckAppName(appName);
        CheckVersionName(version);

        // The folder form is preferred, so when a version exists as both folder and zip the
        // folder's info is returned.
        if (FindVersionDir(updatesDir, appName, version, out var versionDir))
            return new AppVersionInfo(versionDir!);

        if (FindVersionZip(updatesDir, appName, version, out var versionZip))
            return new AppVersionInfo(version, versionZip!);

        return null;
    }

    public void DeleteVersion(DirectoryInfo updatesDir, string appName, string version)
    {
        CheckAppName(appName);
        CheckVersionName(version);

        // Only one form is removed per call: if both exist the folder is deleted and the zip
        // stays, so a following GetVersionInfo would then report the zip. Nothing happens when
        // neither is found.
        if (FindVersionDir(updatesDir, appName, version, out var versionDir))
        {
            versionDir!.Delete(true);
            return;
        }

        if (FindVersionZip(updatesDir, appName, version, out var zipFile))
        {
            zipFile!.Delete();
            return;
        }
    }

    public bool ZipVersion(DirectoryInfo updatesDir, string appName, string version, Stream outputStream)
    {
        CheckAppName(appName);
        CheckVersionName(version);

        if (outputStream == null)
            throw new ArgumentNullException(nameof(outputStream));

        // A stored zip is copied to the output byte for byte, without rebuilding the archive.
        if (FindVersionZip(updatesDir, appName, version, out var zipFile1))
        {
            using var inputStream = zipFile1!.OpenRead();
            inputStream.CopyTo(outputStream);
            return true;
        }

        if (FindVersionDir(updatesDir, appName, version, out var versionDir))
        {
            // The archive is opened with leaveOpen set so disposing it at the end of the block
            // writes the central directory without closing the caller's stream.
            using var zipArchive = new ZipArchive(outputStream, ZipArchiveMode.Create, true, System.Text.Encoding.UTF8);
            var allFiles = versionDir!.EnumerateFiles("*.*", SearchOption.AllDirectories);
            foreach (var file in allFiles)
            {
                // The entry name is the version plus the path relative to the version folder, e.g.
                // "/u/App/1.0/bin/a.dll" becomes "1.0/bin/a.dll"; on Windows the relative part
                // keeps its backslashes, which GetFileNames and others later normalize.
                var entryName = version + "/" + file.FullName.Replace(versionDir.FullName, "").TrimStart(new[] { '/', '\\' });
                // Entries are stored uncompressed; a false result means neither form was found and
                // nothing was written.
                var _ = zipArchive.CreateEntryFromFile(file.FullName, entryName, CompressionLevel.NoCompression);
            }

            return true;
        }

        return false;
    }

    public void UnzipVersion(DirectoryInfo updatesDir, string appName, string version, FileInfo zipFile,
        bool overwrite)
    {
        CheckAppName(appName);
        CheckVersionName(version);

        if (zipFile == null)
            throw new ArgumentNullException(nameof(zipFile));

        // The file handle is held only for the duration of the delegated call and closed when this
        // method returns.
        using var zipStream = zipFile.OpenRead();
        UnzipVersion(updatesDir, appName, version, zipStream, overwrite);
    }

    public void UnzipVersion(DirectoryInfo updatesDir, string appName, string version, Stream zipStream,
        bool overwrite)
    {
        CheckAppName(appName);
        CheckVersionName(version);

        if (zipStream == null)
            throw new ArgumentNullException(nameof(zipStream));

        // Extraction targets the application folder, so the archive entries are expected to carry
        // the version prefix that ZipVersion writes, e.g. "1.0/bin/a.dll" lands in
        // "{app}/1.0/bin/a.dll".
        if (!FindAppDir(updatesDir, appName, out var appDir))
            throw new DirectoryNotFoundException(string.Format("Каталог приложения {0} не найден или не существует.",
                appName));

        // An existing version folder is removed first when overwriting, so files absent from the
        // new archive do not survive; without overwrite the call throws before touching anything.
        // A zip form of the same version is left alone.
        if (FindVersionDir(updatesDir, appName, version, out var versionDir))
        {
            if (!overwrite)
                throw new InvalidOperationException(string.Format("Каталог с версией {0} уже существует.", version));
            versionDir!.Delete(true);
        }

        using var zipArchive = new ZipArchive(zipStream, ZipArchiveMode.Read, true, System.Text.Encoding.UTF8);
        // The true argument lets extraction overwrite files that already exist at the target
        // paths.
        zipArchive.ExtractToDirectory(appDir!.FullName, true);
    }

    /// <summary>
    /// Stores the incoming bytes as the version's zip file without checking that they form a valid
    /// archive, and returns the file's full path.
    /// </summary>
    public string SaveVersion(DirectoryInfo updatesDir, string appName, string version, Stream inputStream,
        bool overwrite)
    {
        CheckAppName(appName);
        CheckVersionName(version);

        if (inputStream == null)
            throw new ArgumentNullException(nameof(inputStream));

        if (!FindAppDir(updatesDir, appName, out var appDir))
            throw new DirectoryNotFoundException(string.Format("Каталог приложения {0} не найден или не существует.",
                appName));

        // The file name uses the version text exactly as passed, with no normalization.
        var zipFileName = Path.Combine(updatesDir.FullName, appName, string.Format("{0}_{1}.zip", appName, version));
        var zipFileInfo = new FileInfo(zipFileName);

        if (zipFileInfo.Exists)
        {
            if (!overwrite)
                throw new InvalidOperationException(string.Format("Zip файл с версией {0} уже существует.", version));
            // Deleting before writing matters because OpenWrite does not truncate; a shorter new
            // stream written over an older file would otherwise leave its trailing bytes.
            zipFileInfo.Delete();
        }

        using (var zipStream = zipFileInfo.OpenWrite())
        {
            inputStream.CopyTo(zipStream);
        }

        return zipFileInfo.FullName;
    }

    public bool IsFileLocked(DirectoryInfo updatesDir, string appName, string version, string fileName)
    {
        CheckAppName(appName);
        CheckVersionName(version);
        CheckFileName(fileName);

        // In folder form the specific file's path is checked; in zip form the zip's own path is
        // checked whatever fileName is, because LockFiles locks the zip as a whole.
        if (FindVersionDir(updatesDir, appName, version, out var versionDir))
        {
            var filePath = Path.Combine(versionDir.FullName, fileName);

            // The lock collection's indexer yields non-null for a path it currently holds.
            return fileLocker[filePath] != null;
        }

        if (FindVersionZip(updatesDir, appName, version, out var zipFile))
        {
            return fileLocker[zipFile.FullName] != null;
        }

        return false;
    }

    public void LockFiles(DirectoryInfo updatesDir, string appName, string version)
    {
        CheckAppName(appName);
        CheckVersionName(version);

        // Folder versions lock every file in the tree one by one, zip versions lock the single
        // archive file, and an unknown version throws.
        if (FindVersionDir(updatesDir, appName, version, out var versionDir))
        {
            // Lock all files in version directory.
            var allFiles = versionDir.GetFiles("*.*", SearchOption.AllDirectories).Select(file => file.FullName)
                .ToList();

            foreach (var filePath in allFiles)
                fileLocker.LockFile(filePath);
        }
        else if (FindVersionZip(updatesDir, appName, version, out var zipFile))
        {
            fileLocker.LockFile(zipFile.FullName);
        }
        else
        {
            throw new InvalidOperationException(string.Format("Версия {{{0}}} приложения \"{1}\" не найдена.",
                version, appName));
        }
    }

    public void UnlockFiles(DirectoryInfo updatesDir, string appName, string version)
    {
        CheckAppName(appName);
        CheckVersionName(version);

        // Mirrors LockFiles: it re-enumerates the version's files or zip and passes each path to
        // UnlockFile, throwing when the version is not found.
        if (FindVersionDir(updatesDir, appName, version, out var versionDir))
        {
            // Unlock all files in version directory.
            var allFiles = versionDir.GetFiles("*.*", SearchOption.AllDirectories).Select(file => file.FullName)
                .ToList();

            foreach (var filePath in allFiles)
                fileLocker.UnlockFile(filePath);
        }
        else if (FindVersionZip(updatesDir, appName, version, out var zipFile))
        {
            fileLocker.UnlockFile(zipFile.FullName);
        }
        else
        {
            throw new InvalidOperationException(string.Format("Версия {{{0}}} приложения \"{1}\" не найдена.",
                version, appName));
        }
    }

    public List<string> GetFileNames(DirectoryInfo updatesDir, string appName, string version)
    {
        CheckAppName(appName);
        CheckVersionName(version);

        var relativeFilePaths = new List<string>();

        if (FindVersionDir(updatesDir, appName, version, out var versionDir))
        {
            // Get file list in version directory.
            var allFiles = versionDir!.GetFiles("*.*", SearchOption.AllDirectories);
            // Replace strips the version folder path and TrimStart removes the leading separator,
            // e.g. "/u/App/1.0/bin/a.dll" gives "bin/a.dll".
            relativeFilePaths = allFiles
                .Select(file => file.FullName.Replace(versionDir.FullName, "").TrimStart(new[] { '\\', '/' })).ToList();
        }
        else if (FindVersionZip(updatesDir, appName, version, out var zipFile))
        {
            // Get file list in version zip archive.
            var versionNumber = new VersionNumber(GetVersionFromZip(appName, zipFile.Name));
            // The version prefix comes from the zip file's name, which GetVersionFromZip
            // lowercases.
            using (var zipArchive = ZipFile.OpenRead(zipFile.FullName))
            {
                // Entries ending in "/" are directory entries and carry no file data, so they are
                // skipped.
                var scopedFiles = zipArchive.Entries.Where(entry => !entry.FullName.EndsWith("/")).ToList();
                // Removes every occurrence of "{version}/", e.g. "1.0/lib/x.dll" becomes
                // "lib/x.dll".
                relativeFilePaths = scopedFiles.Select(file => file.FullName.Replace(versionNumber.String + "/", ""))
                    .ToList();
                // Converts each name to the platform separator so zip listings match the names
                // produced for folder versions.
                for (var i = 0; i < relativeFilePaths.Count; i++)
                {
                    var fileName = relativeFilePaths[i];
                    NormalizeToFileSystemName(ref fileName);
                    relativeFilePaths[i] = fileName;
                }
            }
        }

        // The result is sorted by the default string comparer whichever form supplied it.
        var result = relativeFilePaths.OrderBy(fileName => fileName).ToList();

        return result;
    }

    public Task<List<AppFileInfo>> GetFiles(DirectoryInfo updatesDir, string appName, string version,
        bool calcChecksum, CancellationToken cancellation = default)
    {
        CheckAppName(appName);
        CheckVersionName(version);

        // The work runs on the thread pool; the token is passed only to Task.Run, so it can stop
        // the work only before it starts.
        return Task.Run(() =>
        {
            // A ConcurrentBag is used because ForAll adds from several threads at once; the order
            // it loses is restored by the final OrderBy.
            var result = new ConcurrentBag<AppFileInfo>();

            if (FindVersionDir(updatesDir, appName, version, out var versionDir))
            {
                // Get file list in version directory.
                var allFiles = versionDir!.GetFiles("*.*", SearchOption.AllDirectories);
                // Each file's AppFileInfo, including any checksum, is built in parallel.
                allFiles.AsParallel().ForAll((file) =>
                {
                    var relativeFileName = file.FullName.Replace(versionDir.FullName, "").TrimStart(new[] { '\\', '/' });
                    result.Add(new AppFileInfo(file, relativeFileName, calcChecksum));
                });
            }
            else if (FindVersionZip(updatesDir, appName, version, out var versionZip))
            {
                // Get file list in version zip archive.
                var versionNumber = new VersionNumber(GetVersionFromZip(appName, versionZip.Name));
                using (var zipArchive = ZipFile.OpenRead(versionZip.FullName))
                {
                    var scopedFiles = zipArchive.Entries.Where(entry => !entry.FullName.EndsWith("/")).ToList();
                    scopedFiles.AsParallel().ForAll((file) =>
                    {
                        var relativeFileName = file.FullName.Replace(versionNumber.String + "/", "");
                        NormalizeToFileSystemName(ref relativeFileName);

                        if (calcChecksum)
                        {
                            // With checksums, each worker opens its own copy of the archive, since
                            // a ZipArchive is not safe to read from several threads at once and
                            // entry data must be streamed.
                            using (var zipChecksumArchive = ZipFile.OpenRead(versionZip.FullName))
                            {
                                // The entry is looked up by the same full name it had in the
                                // shared archive, so it is found in the private copy.
                                var zipEntry = zipChecksumArchive.GetEntry(file.FullName)!;
                                result.Add(new AppFileInfo(zipEntry, relativeFileName, calcChecksum));
                            }
                        }
                        else
                        {
                            // Without checksums only entry metadata is needed, so the shared
                            // archive's entry is used directly.
                            var appFileInfo = new AppFileInfo(file, relativeFileName, calcChecksum);
                            result.Add(appFileInfo);
                        }
                    });
                }
            }

            var resultList = result.OrderBy(file => file.RelativeName).ToList();

            return resultList;
        }, cancellation);
    }

    public AppFileInfo? GetFileInfo(DirectoryInfo updatesDir, string appName, string version, string fileName,
        bool calcChecksum)
    {
        if (updatesDir == null)
            throw new ArgumentNullException(nameof(updatesDir));

        CheckAppName(appName);
        CheckVersionName(version);
        CheckFileName(fileName);

        // Folder lookups normalize to platform separators, while zip lookups convert to forward
        // slashes, so callers may pass either separator style.
        if (FindVersionDir(updatesDir, appName, version, out var versionDir))
        {
            NormalizeToFileSystemName(ref fileName);
            var filePath = Path.Combine(versionDir.FullName, fileName);
            var fileInfo = new FileInfo(filePath);
            if (fileInfo.Exists)
                return new AppFileInfo(fileInfo, fileName, calcChecksum);
        }
        else if (FindVersionZip(updatesDir, appName, version, out var zipFile))
        {
            var versionNumber = new VersionNumber(GetVersionFromZip(appName, zipFile.Name));
            using (var zipArchive = ZipFile.OpenRead(zipFile.FullName))
            {
                NormalizeToZipEntryName(ref fileName);
                // GetEntry matches the name exactly, including case, unlike ReadFile and
                // ReadFilePart, which compare case-insensitively.
                var zipEntry = zipArchive.GetEntry(versionNumber.String + "/" + fileName);
                if (zipEntry != null)
                {
                    // The returned relative name is rebuilt from the entry's stored name, so it
                    // uses the archive's spelling rather than the caller's.
                    fileName = zipEntry.FullName.Replace(versionNumber.String + "/", "");
                    NormalizeToFileSystemName(ref fileName);
                    return new AppFileInfo(zipEntry, fileName, calcChecksum);
                }
            }
        }

        return null;
    }

    public bool ReadFile(DirectoryInfo updatesDir, string appName, string version, string fileName, bool zip,
        Stream outputStream)
    {
        if (updatesDir == null)
            throw new ArgumentNullException(nameof(updatesDir));

        if (outputStream == null)
            throw new ArgumentNullException(nameof(outputStream));

        CheckAppName(appName);
        CheckVersionName(version);
        CheckFileName(fileName);

        // Both resources are opened before the try block and released in its finally block; the
        // entry stream is closed before the archive that owns it is disposed.
        ZipArchive? zipArchive = null;
        Stream? inputStream = null;

        if (FindVersionDir(updatesDir, appName, version, out var versionDir))
        {
            NormalizeToFileSystemName(ref fileName);
            var filePath = Path.Combine(versionDir.FullName, fileName);

            if (File.Exists(filePath))
                inputStream = File.OpenRead(filePath);
        }
        else if (FindVersionZip(updatesDir, appName, version, out var zipFile))
        {
            var versionNumber = new VersionNumber(GetVersionFromZip(appName, zipFile.Name));
            zipArchive = ZipFile.OpenRead(zipFile.FullName);
            NormalizeToZipEntryName(ref fileName);
            var scopedFiles = zipArchive.Entries.Where(entry => !entry.FullName.EndsWith("/")).ToList();
            // Matching ignores case; SingleOrDefault throws if two entries differ only by case.
            var zipEntry = scopedFiles.SingleOrDefault(entry => entry.FullName.Equals(versionNumber.String + "/" + fileName, StringComparison.InvariantCultureIgnoreCase));
            
            if (zipEntry != null)
                inputStream = zipEntry.Open();
        }

        try
        {
            // A missing file or entry yields false with nothing written.
            if (inputStream == null)
                return false;

            if (zip)
            {
                // The GZip wrapper leaves the caller's stream open and is disposed before
                // returning so its trailer is flushed into the output.
                using (var gzStream = new GZipStream(outputStream, CompressionMode.Compress, true))
                {
                    inputStream!.CopyTo(gzStream);
                }
            }
            else
            {
                inputStream!.CopyTo(outputStream);
            }

            return true;
        }
        finally
        {
            if (inputStream != null)
                inputStream.Close();
            if (zipArchive != null)
                zipArchive.Dispose();
        }
    }

    /// <summary>
    /// The byte range is inclusive at both ends: beginByte 10 and endByte 19 read 10 bytes.
    /// </summary>
    public bool ReadFilePart(DirectoryInfo updatesDir, string appName, string version, string fileName, long beginByte,
        long endByte, Stream outputStream)
    {
        if (updatesDir == null)
            throw new ArgumentNullException(nameof(updatesDir));

        if (outputStream == null)
            throw new ArgumentNullException(nameof(outputStream));

        CheckAppName(appName);
        CheckVersionName(version);
        CheckFileName(fileName);

        ZipArchive? zipArchive = null;
        Stream? inputStream = null;
        string? tempFile = null;

        if (FindVersionDir(updatesDir, appName, version, out var versionDir))
        {
            NormalizeToFileSystemName(ref fileName);
            var filePath = Path.Combine(versionDir.FullName, fileName);

            if (File.Exists(filePath))
                inputStream = File.OpenRead(filePath);
        }
        else if (FindVersionZip(updatesDir, appName, version, out var zipFile))
        {
            var versionNumber = new VersionNumber(GetVersionFromZip(appName, zipFile.Name));
            zipArchive = ZipFile.OpenRead(zipFile.FullName);
            NormalizeToZipEntryName(ref fileName);
            var scopedFiles = zipArchive.Entries.Where(entry => !entry.FullName.EndsWith("/")).ToList();
            var zipEntry = scopedFiles.SingleOrDefault(entry => entry.FullName.Equals(versionNumber.String + "/" + fileName, StringComparison.InvariantCultureIgnoreCase));
            
            if (zipEntry != null)
                inputStream = zipEntry.Open();
        }

        try
        {
            if (inputStream == null)
                return false;

            // Zip entry streams cannot seek, so the whole entry is copied to a temp file, the
            // entry stream is closed, and the temp file is reopened to allow positioning.
            if (!inputStream.CanSeek)
            {
                tempFile = Path.Combine(TempDir.FullName, Path.GetRandomFileName());
                using (var tempStream = File.OpenWrite(tempFile))
                {
                    inputStream.CopyTo(tempStream);
                }

                inputStream.Close();

                inputStream = File.OpenRead(tempFile);
            }

            // The whole range is held in one buffer sized endByte - beginByte + 1.
            var readBytes = endByte - beginByte + 1;
            byte[] buffer = new byte[readBytes];
            inputStream.Position = beginByte;
            // A single Read may return fewer bytes than asked, for instance when the range runs
            // past the end of the file; only the bytes actually read are written, and the result
            // is true even if none were.
            int count = inputStream.Read(buffer, 0, buffer.Length);
            outputStream.Write(buffer, 0, count);

            return true;
        }
        finally
        {
            if (inputStream != null)
            {
                inputStream.Close();

                // The temp file is deleted only after the stream holding it open is closed;
                // failures to delete are swallowed.
                if (tempFile != null)
                {
                    try
                    {
                        File.Delete(tempFile);
                    }
                    catch
                    {
                        // Ignore errors with deleting temp file.
                    }
                }
            }

            if (zipArchive != null)
                zipArchive.Dispose();
        }
    }

    /// <summary>
    /// Reads a JSON array of UpdateDescriptionItem from a file inside the version; a missing or
    /// empty file gives an empty list.
    /// </summary>
    public List<UpdateDescriptionItem> GetUpdateDescription(DirectoryInfo updatesDir, string appName, string version,
        string descriptionFile)
    {
        var desctiptionContent = "";

        if (FindVersionDir(updatesDir, appName, version, out var versionDir))
        {
            // For folders the description path is joined as given, without separator
            // normalization.
            var filePath = Path.Combine(versionDir!.FullName, descriptionFile);

            if (File.Exists(filePath))
            {
                using var sr = File.OpenText(filePath);
                desctiptionContent = sr.ReadToEnd();
            }
        }
        else if (FindVersionZip(updatesDir, appName, version, out var zipFile))
        {
            using var zipArchive = ZipFile.OpenRead(zipFile.FullName);
            // The entry path uses the version text as passed by the caller, not the matched name,
            // with backslashes turned into forward slashes.
            var entryPath = version + "/" + descriptionFile;
            NormalizeToZipEntryName(ref entryPath);
            var zipEntry = zipArchive.GetEntry(entryPath);

            if (zipEntry != null)
            {
                using var sr = new StreamReader(zipEntry.Open());
                desctiptionContent = sr.ReadToEnd();
            }
        }

        var result = new List<UpdateDescriptionItem>();

        // JSON holding only the literal null makes Deserialize return null, which is passed on to
        // the caller as is.
        if (!string.IsNullOrEmpty(desctiptionContent))
            result = JsonSerializer.Deserialize<List<UpdateDescriptionItem>>(desctiptionContent);

        return result!;
    }

    private void CheckAppName(string appName)
    {
    }

    private void CheckVersionName(string version)
    {
    }

    private void CheckFileName(string fileName)
    {
    }

    /// <summary>
    /// Both separators become the platform separator, e.g. "a/b\c" becomes "a\b\c" on Windows and
    /// "a/b/c" on Linux.
    /// </summary>
    private void NormalizeToFileSystemName(ref string fileName)
    {
        fileName = fileName.Replace('/', Path.DirectorySeparatorChar).Replace('\\', Path.DirectorySeparatorChar);
    }

    /// <summary>
    /// Only backslashes change, giving zip-style forward-slash names.
    /// </summary>
    private void NormalizeToZipEntryName(ref string fileName)
    {
        fileName = fileName.Replace('\\', '/');
    }

    /// <summary>
    /// Shared by LockFiles, UnlockFiles and IsFileLocked, keyed by full file path.
    /// </summary>
    private LockedFileStreamCollection fileLocker = new LockedFileStreamCollection();

    private bool IsDirectoryHidden(DirectoryInfo dir)
    {
        return (dir.Attributes & FileAttributes.Hidden) == FileAttributes.Hidden;
    }

    private bool IsFileHidden(FileInfo file)
    {
        return (file.Attributes & FileAttributes.Hidden) == FileAttributes.Hidden;
    }

    /// <summary>
    /// The out folder is set even when false is returned, and a hidden folder counts as absent.
    /// </summary>
    private bool FindAppDir(DirectoryInfo updatesDir, string appName, out DirectoryInfo? appDir)
    {
        appDir = new DirectoryInfo(Path.Combine(updatesDir.FullName, appName));

        if (!appDir.Exists)
            return false;

        if (IsDirectoryHidden(appDir))
            return false;

        return true;
    }

    /// <summary>
    /// A name that fails IsVersionFormat is rejected before touching the disk. Matching uses
    /// VersionNumber equality, so the requested text may differ from the folder name as long as
    /// VersionNumber treats the two as equal.
    /// </summary>
    private bool FindVersionDir(DirectoryInfo updatesDir, string appName, string version,
        out DirectoryInfo? versionDir)
    {
        VersionNumber? versionNumber;
        versionDir = null;

        if (!IsVersionFormat(version)) return false;

        if (!FindAppDir(updatesDir, appName, out var appDir))
            return false;

        versionNumber = new VersionNumber(version!);
        var versionNumbers = GetVersionNamesByDir(appDir!, appName).Select(ver => new VersionNumber(ver)).ToList();
        // If several folders compare equal, the first one yielded by the parallel query is used,
        // and that query's order is not defined.
        var foundVersionNumber = versionNumbers.FirstOrDefault(ver => ver.Equals(versionNumber));

        if (foundVersionNumber == null)
            return false;

        // The path is built from the name found on disk, not from the caller's text.
        version = foundVersionNumber.String;
        versionDir = new DirectoryInfo(Path.Combine(appDir!.FullName, version));

        return true;
    }

    /// <summary>
    /// The caller takes ownership of the opened archive and must dispose it.
    /// </summary>
    private bool FindVersionZip(DirectoryInfo updatesDir, string appName, string version,
        out ZipArchive? versionZip, out FileInfo? zipFile)
    {
        versionZip = null;

        if (!FindVersionZip(updatesDir, appName, version, out zipFile)) return false;

        versionZip = ZipFile.OpenRead(zipFile!.FullName);

        return true;
    }

    /// <summary>
    /// Works like FindVersionDir over zip names; the returned path is rebuilt from appName and the
    /// matched version, which GetVersionFromZip has lowercased.
    /// </summary>
    private bool FindVersionZip(DirectoryInfo updatesDir, string appName, string version, out FileInfo? versionZip)
    {
        VersionNumber? versionNumber;
        versionZip = null;

        if (!IsVersionFormat(version)) return false;

        if (!FindAppDir(updatesDir, appName, out var appDir))
            return false;

        versionNumber = new VersionNumber(version!);
        var versionNumbers = GetVersionNamesByZip(appDir!, appName).Select(ver => new VersionNumber(ver)).ToList();
        var foundVersionNumber = versionNumbers.FirstOrDefault(ver => ver.Equals(versionNumber));

        if (foundVersionNumber == null)
            return false;

        version = foundVersionNumber.String;
        versionZip = new FileInfo(Path.Combine(appDir!.FullName, string.Format("{0}_{1}.zip", appName, version)));

        return true;
    }

    private List<string> GetVersionNamesByDir(DirectoryInfo appDir, string appName)
    {
        var verDirs = appDir.GetDirectories();

        // Only non-hidden subfolders whose names pass IsVersionFormat count as versions.
        return verDirs.AsParallel()
            .Where(verDir => !IsDirectoryHidden(verDir) && IsVersionFormat(verDir.Name))
            .Select(verDir => verDir.Name)
            .ToList();
    }

    private List<string> GetVersionNamesByZip(DirectoryInfo appDir, string appName)
    {
        // Only files named "{app}_*.zip" are considered; the extracted version must still pass
        // IsVersionFormat.
        var verZips = appDir.GetFiles(string.Format("{0}_*.zip", appName));

        return verZips.AsParallel()
            .Where(verZip => !IsFileHidden(verZip) && IsVersionFormat(GetVersionFromZip(appName, verZip)))
            .Select(verZip => GetVersionFromZip(appName, verZip))
            .ToList();
    }

    private List<AppVersionInfo> GetVersionsByDir(DirectoryInfo appDir, string appName)
    {
        var verDirs = appDir.GetDirectories();

        return verDirs.AsParallel()
            .Where(verDir => !IsDirectoryHidden(verDir) && IsVersionFormat(verDir.Name))
            .Select(verDir => new AppVersionInfo(verDir))
            .ToList();
    }

    private List<AppVersionInfo> GetVersionsByZip(DirectoryInfo appDir, string appName)
    {
        var verZips = appDir.GetFiles(string.Format("{0}_*.zip", appName));

        return verZips.AsParallel()
            .Where(verZip => !IsFileHidden(verZip) && IsVersionFormat(GetVersionFromZip(appName, verZip)))
            .Select(verZip => new AppVersionInfo(GetVersionFromZip(appName, verZip), verZip))
            .ToList();
    }

    private string GetVersionFromZip(string appName, FileInfo versionZip)
    {
        return GetVersionFromZip(appName, versionZip.Name);
    }

    private string GetVersionFromZip(string appName, string zipFileName)
    {
        // Example: "MyApp_1.2.3.zip" with appName "MyApp" gives "myapp_1.2.3" and then "1.2.3".
        // Every occurrence of the prefix is removed, not just the leading one.
        return Path.GetFileNameWithoutExtension(zipFileName).ToLower().Replace(string.Format("{0}_", appName).ToLower(),
            "");
    }

    private bool IsVersionFormat(string version)
    {
        return VersionNumber.IsVersionFormat(version);
    }

    /// <summary>
    /// Returns null instead of throwing when parsing fails, e.g. "1.2.3" gives Version 1.2.3 and
    /// "abc" gives null.
    /// </summary>
    private System.Version? ConvertToVersion(string version)
    {
        System.Version? ver;

        if (System.Version.TryParse(version, out ver))
            return ver;
        return null;
    }

    #region IDisposable

    /// <summary>
    /// Disposal only sets this flag; repeated Dispose calls return early.
    /// </summary>
    private bool disposed = false;

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    private void Dispose(bool disposing)
    {
        if (disposed)
            return;

        disposed = true;
    }

    /// <summary>
    /// Runs only if Dispose was never called, since Dispose suppresses finalization.
    /// </summary>
    ~FileAdapter()
    {
        Dispose(false);
    }

    #endregion
}
