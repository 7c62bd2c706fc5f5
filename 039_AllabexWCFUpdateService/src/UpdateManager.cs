/*
 * Reads update packages from a folder tree on disk. GetAvailableUpdates builds one UpdateInfo per
 * version subfolder under the application's updates folder, with its file list.
 * GetUpdateFileInfoList and GetUpdate pick the entry whose version matches; the first returns its
 * file list, the second packs the requested files and the application manifest into an in-memory
 * zip. The three query methods wrap any failure in an Exception naming the application and
 * version. Every path starts from the updates root in the static UpdateService settings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

using Allabex.WCF.UpdateService.Common;

using ICSharpCode.SharpZipLib.Zip;
using ICSharpCode.SharpZipLib.Core;

namespace Allabex.WCF.UpdateService
{
    public class UpdateManager
    {
        #region Fields

        private UpdateService m_Service;

        #endregion

        #region Constructors
        public UpdateManager(UpdateService service)
        {
            Service = service;
        }
        #endregion

        #region Properties
        public UpdateService Service
        {
            get { return m_Service; }
            private set { m_Service = value; }
        }
        #endregion

        #region Methods

        public List<UpdateFileInfo> GetUpdateFileInfoList(string appName, Version version)
        {
            try
            {
                List<UpdateInfo> updates = GetAvailableUpdates(appName);
                // SingleOrDefault gives null when no folder matches and throws when two folders
                // share a version, which the catch then wraps.
                UpdateInfo updateInfo = updates.Where(ui => ui.Version == version).SingleOrDefault();
                if (updateInfo != null)
                    return updateInfo.UpdateFileInfoList;
                return null;
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("Ошибка при формировании списка файлов, входящих в обновление версии {0} для приложения '{1}'.", version, appName), ex);
            }
        }
        public Update GetUpdate(string appName, Version version, List<UpdateFileInfo> updateFiles)
        {
            try
            {
                Update update = null;

                List<UpdateInfo> updates = GetAvailableUpdates(appName);
                // Same lookup as in GetUpdateFileInfoList; no match makes the method return null
                // instead of an Update.
                UpdateInfo updateInfo = updates.Where(ui => ui.Version == version).SingleOrDefault();
                if (updateInfo != null)
                {
                    update = new Update();

                    string updateDir = GetUpdateDir(updateInfo);

                    string updatesDir = GetAppUpdatesDir(appName);
                    // If several manifests match appName*.application the first one returned is
                    // used; with none, the update has no manifest.
                    string[] manifests = Directory.GetFiles(updatesDir, appName + "*.application");
                    if (manifests.Length > 0)
                    {
                        string path = manifests[0];
                        update.AppManifestFileName = Path.GetFileName(path);
                        update.AppManifestFile = File.ReadAllBytes(path);
                    }

                    // MemoryStream.ToArray still works after the stream is closed, so the bytes
                    // can be read once the using block has ended.
                    MemoryStream ms = new MemoryStream();
                    using (ZipFile zip = new ZipFile(ms))
                    {
                        zip.BeginUpdate();
                        zip.SetComment(string.Format("Приложение: '{0}', Версия обновления: {1}", appName, version));
                        // The name transform strips updateDir from entry names, so a file at
                        // updateDir\bin\a.dll is stored under bin/a.dll, relative to the version
                        // folder.
                        zip.NameTransform = new ZipNameTransform(updateDir);
                        foreach (UpdateFileInfo fi in updateFiles)
                        {
                            string filePath = Path.Combine(updateDir, fi.Name);
                            // A name such as ..\other\x that resolves outside the version folder
                            // is rejected before the file is read.
                            if (!IsPathInsideDir(updateDir, filePath))
                                throw new Exception(string.Format("Файл '{0}' не входит в каталог обновления.", fi.Name));
                            // GetAttributes throws for a missing path, which fails the whole
                            // request through the catch below.
                            FileAttributes fa = File.GetAttributes(filePath);
                            if ((fa & FileAttributes.Directory) == FileAttributes.Directory)
                            {
                                // A requested directory adds only its folder entries, not the
                                // files inside it.
                                string relativePath = fi.Name;
                                AddSubDirs(zip, updateDir, relativePath);
                            }
                            else
                            {
                                string dirName = Path.GetDirectoryName(filePath);
                                // Each enclosing folder of a file gets an entry first; for dirName
                                // updateDir\bin\x, Replace leaves \bin\x, and AddSubDirs adds bin
                                // and bin\x.
                                if (!dirName.Equals(updateDir, StringComparison.CurrentCultureIgnoreCase))
                                {
                                    string relativePath = dirName.Replace(updateDir, string.Empty);
                                    AddSubDirs(zip, updateDir, relativePath);
                                }
                                zip.Add(filePath);
                            }
                        }
                        // CommitUpdate writes the archive into ms; before it the added entries are
                        // only pending.
                        zip.CommitUpdate();
                    }

                    update.UpdateInfo = updateInfo;
                    update.ZipFiles = ms.ToArray();
                }

                return update;
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("Ошибка при получении обновления версии {0} для приложения '{1}'. ", version, appName), ex);
            }
        }
        public List<UpdateInfo> GetAvailableUpdates(string appName)
        {
            try
            {
                List<UpdateInfo> updates = new List<UpdateInfo>();

                string dir = GetAppUpdatesDir(appName);
                // Each immediate subfolder of the updates folder is treated as one version.
                string[] restoredUpdateDirs = Directory.GetDirectories(dir);

                if(restoredUpdateDirs.Length > 0)
                {
                    foreach(string s in restoredUpdateDirs)
                    {
                        UpdateInfo update = new UpdateInfo();
                        update.Exists = true;
                        update.AppName = appName;
                        update.VersionDir = new DirectoryInfo(s).Name;
                        if (!update.TryGetVersionFromVersionDir())
                        {
                        }

                        #region filling the info about files
                        ListAppFiles listAppFiles = new ListAppFiles(s);
                        // UpdateFileInfoList stays unset when the folder lists no files.
                        if (listAppFiles != null && listAppFiles.List.Count > 0)
                            update.UpdateFileInfoList = listAppFiles.List;
                        #endregion

                        updates.Add(update);
                    }
                    if (updates.Count > 1)
                        updates.Sort();
                }

                return updates;
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("Ошибка при формировании списка обновлений для приложения '{0}'.", appName), ex);
            }
        }
        /// <summary>
        /// Uses the defaultApplicationUpdatesDir subfolder of root\appName when it exists,
        /// otherwise root\appName itself; a missing root\appName throws.
        /// </summary>
        private string GetAppUpdatesDir(string appName)
        {
            string updatesRootDir = UpdateService.ServiceSettings.CommonParams.UpdatesDir;

            string appUpdatesDir = Path.Combine(updatesRootDir, appName);
            if (Directory.Exists(appUpdatesDir))
            {
                string updatesDir = Path.Combine(appUpdatesDir, Update.defaultApplicationUpdatesDir);
                if (!Directory.Exists(updatesDir))
                    updatesDir = appUpdatesDir;

                return updatesDir;
            }
            else
                throw new Exception(string.Format("Каталог с обновлениями для приложения '{0}' не найден.", appName));
        }
        /// <summary>
        /// Unlike the query methods, errors here reach the caller unwrapped.
        /// </summary>
        public string GetUpdateDir(UpdateInfo updateInfo)
        {
            string appUpdatesDir = GetAppUpdatesDir(updateInfo.AppName);
            return Path.Combine(appUpdatesDir, updateInfo.VersionDir);
        }
        private static bool IsPathInsideDir(string baseDir, string path)
        {
            string fullBase = Path.GetFullPath(baseDir).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
            string fullPath = Path.GetFullPath(path).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
            return fullPath.StartsWith(fullBase + Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase);
        }
        /// <summary>
        /// Adds one directory entry for each prefix of relativeDir, outermost first; bin\x gives
        /// parentDir\bin\ and then parentDir\bin\x\. Only the platform separator splits parts.
        /// </summary>
        private void AddSubDirs(ZipFile zip, string parentDir, string relativeDir)
        {
            List<string> dirs = new List<string>();

            string checkString = string.Empty;
            string[] parts = relativeDir.Split(new char[] { Path.DirectorySeparatorChar }, StringSplitOptions.RemoveEmptyEntries);
            foreach (string s in parts)
            {
                checkString += s + Path.DirectorySeparatorChar;
                dirs.Add(Path.Combine(parentDir, checkString));
            }
            foreach (string dir in dirs)
            {
                zip.AddDirectory(dir);
            }
        }

        #endregion

    }
}
