/*
 * Describes one application for the updater: name, alias, version and base version, install and
 * settings directories, config file, process id, command line, and whether it runs from an archive
 * folder. The public constructor fills these from an .exe or .dll path and its file version
 * resource. GetCurrentApp builds the instance for the running process, taking the version from the
 * folder name when the path lies in the archive folder. Assigning Version also fills BaseVersion
 * once, using BaseAppVersionParts. The AppPath and CommonSettingsPath setters check that the
 * directory exists and check user rights, while the constructors, Clone and GetCurrentApp write
 * those backing fields directly to skip the check.
 */
using System;
using System.Diagnostics;
using System.IO;
using Allabex.WCF.Common;
using Allabex.WCF.UpdateService.Common;

namespace Allabex.ApplicationUpdate.Mono
{
    [Serializable]
    public class AppInfo : ICloneable
    {
        private string m_Name;
        private string m_Alias;
        private string m_Version;
        private string m_BaseVersion;
        private string m_PreviousVersion;
        private string m_AppPath;
        private string m_ExecutablePath;
        private string m_CommonSettingsPath;
        private string m_AppConfigFilePath;
        private bool m_IsArchive;
        private int m_ProcessId;
        private string m_CommandLineArgs;
        private int m_BaseAppVersionParts;
        private int m_BaseArchiveVersionParts;

        /// <summary>
        /// Used by Clone and the public constructor. It defaults the settings path and config file
        /// to the current AppDomain, and both versions to "0.0" from new Version().
        /// </summary>
        internal AppInfo()
        {
            Name = string.Empty;
            Alias = string.Empty;
            // The part counts are set before Version so the Version setter below derives
            // BaseVersion with 3 parts.
            BaseAppVersionParts = 3;
            BaseArchiveVersionParts = 3;

            // Assigns the field directly because the AppPath setter would throw for an empty path,
            // which is never an existing directory.
            m_AppPath = string.Empty;
            ExecutablePath = string.Empty;
            m_CommonSettingsPath = AppDomain.CurrentDomain.BaseDirectory;
            AppConfigFilePath = AppDomain.CurrentDomain.SetupInformation.ConfigurationFile;
            // BaseVersion is still null here, so this assignment derives it from "0.0" if
            // UpdateUtils.BaseVersion succeeds. Later Version assignments leave it alone once it
            // is non-empty.
            Version = new Version().ToString();
            PreviousVersion = new Version().ToString();
            CommandLineArgs = string.Empty;
        }

        public AppInfo(string executablePath)
            : this()
        {
            string extension = Path.GetExtension(executablePath).ToLower();
            // Only the extension is checked, case-insensitively, and the file need not exist. E.g.
            // "App.EXE" passes and "app.config" throws.
            if (extension != ".exe" && extension != ".dll") throw new Exception("Файл не является исполняемым файлом или сборкой.");

            Name = Path.GetFileNameWithoutExtension(executablePath);
            Alias = Name;
            m_AppPath = Path.GetDirectoryName(executablePath);
            ExecutablePath = executablePath;
            // If the file is absent, the version stays "0.0" and the settings path stays the
            // AppDomain base directory.
            if (File.Exists(executablePath))
            {
                FileVersionInfo info = FileVersionInfo.GetVersionInfo(executablePath);
                // The settings path becomes CommonDataPath\CompanyName\Name, using the company
                // from the file's version resource. It is written to the field, so no existence
                // check runs.
                m_CommonSettingsPath = Path.Combine(AppUpdateConstants.CommonDataPath, info.CompanyName + "\\" + Name);
                Version = info.FileVersion;
            }
        }

        public string Name
        {
            get
            {
                return m_Name;
            }
            set
            {
                m_Name = value;
            }
        }

        public string Alias
        {
            get
            {
                return m_Alias;
            }
            set
            {
                m_Alias = value;
            }
        }

        public string Version
        {
            get
            {
                return m_Version;
            }
            set
            {
                m_Version = value;
                try
                {
                    // Fills BaseVersion only while it is empty, so the first successful derivation
                    // sticks. Errors from UpdateUtils.BaseVersion are swallowed and leave
                    // BaseVersion empty.
                    if (string.IsNullOrEmpty(BaseVersion)) BaseVersion = UpdateUtils.BaseVersion(m_Version, BaseAppVersionParts);
                }
                catch
                {
                }
            }
        }

        public string BaseVersion
        {
            get
            {
                return m_BaseVersion;
            }
            set
            {
                m_BaseVersion = value;
            }
        }

        public string PreviousVersion
        {
            get
            {
                return m_PreviousVersion;
            }
            set
            {
                m_PreviousVersion = value;
            }
        }

        public string AppPath
        {
            get
            {
                return m_AppPath;
            }
            set
            {
                m_AppPath = value;
                // Every assignment goes through CheckDirectory, which checks existence and user
                // rights.
                CheckDirectory(value);
            }
        }

        public string ExecutableFileName
        {
            get
            {
                return Path.GetFileName(ExecutablePath);
            }
        }

        public string ExecutablePath
        {
            get
            {
                return m_ExecutablePath;
            }
            internal set
            {
                m_ExecutablePath = value;
            }
        }

        public string CommonSettingsPath
        {
            get
            {
                return m_CommonSettingsPath;
            }
            set
            {
                m_CommonSettingsPath = value;
                CheckDirectory(value);
            }
        }

        public string AppConfigFilePath
        {
            get
            {
                return m_AppConfigFilePath;
            }
            set
            {
                m_AppConfigFilePath = value;
            }
        }

        public bool IsArchive
        {
            get
            {
                return m_IsArchive;
            }
            set
            {
                m_IsArchive = value;
            }
        }

        public int ProcessId
        {
            get
            {
                return m_ProcessId;
            }
            set
            {
                m_ProcessId = value;
            }
        }

        public string CommandLineArgs
        {
            get
            {
                return m_CommandLineArgs;
            }
            set
            {
                m_CommandLineArgs = value;
            }
        }

        public int BaseAppVersionParts
        {
            get
            {
                return m_BaseAppVersionParts;
            }
            set
            {
                // Allowed range is 1 to 4, the number of components a System.Version can have.
                if (value < 1 || value > 4) throw new Exception("Недопустимое значение свойства. Допустимый диапазон значений от 1 до 4.");
                m_BaseAppVersionParts = value;
            }
        }

        public int BaseArchiveVersionParts
        {
            get
            {
                return m_BaseArchiveVersionParts;
            }
            set
            {
                if (value < 1 || value > 4) throw new Exception("Недопустимое значение свойства. Допустимый диапазон значений от 1 до 4.");
                m_BaseArchiveVersionParts = value;
            }
        }

        #region ICloneable Members
        public virtual object Clone()
        {
            AppInfo info = new AppInfo();
            info.Name = Name;
            info.Alias = Alias;
            // Copies backing fields directly, so no BaseVersion derivation or directory check
            // runs. The copy then matches exactly, even for paths that no longer exist.
            info.m_Version = Version;
            info.m_BaseVersion = BaseVersion;
            info.PreviousVersion = PreviousVersion;
            info.m_AppPath = AppPath;
            info.ExecutablePath = ExecutablePath;
            info.m_CommonSettingsPath = CommonSettingsPath;
            info.AppConfigFilePath = AppConfigFilePath;
            info.IsArchive = IsArchive;
            info.ProcessId = ProcessId;
            info.CommandLineArgs = CommandLineArgs;
            info.BaseAppVersionParts = BaseAppVersionParts;
            info.BaseArchiveVersionParts = BaseArchiveVersionParts;
            return info;
        }
        #endregion

        #region Object Members

        public override string ToString()
        {
            // E.g. Name "App" with Alias "Main" gives App "Main".
            return string.Format("{0} \"{1}\"", Name, Alias);
        }
        #endregion

        /// <summary>
        /// Получить информацию о текущем приложении
        /// </summary>
        /// <returns>Информация о текущем приложении</returns>
        public static AppInfo GetCurrentApp()
        {
            try
            {
                // AppHostInfo supplies the running host's executable path, company name and
                // version.
                var app = new AppInfo(AppHostInfo.ExecutableFile);
                app.ProcessId = Process.GetCurrentProcess().Id;
                app.CommandLineArgs = GetCommandLineArgs();
                // Replaces the constructor's settings path using the company from AppHostInfo, so
                // the path is set even when the file has no version resource.
                app.m_CommonSettingsPath = Path.Combine(AppUpdateConstants.CommonDataPath, AppHostInfo.AppCompany + "\\" + app.Name);
                // Any AppPath that contains the archive folder name as a substring counts as an
                // archive. Its version must then come from the name of the directory that contains
                // it.
                if (app.AppPath.Contains(AppUpdateConstants.ArchiveFolderName))
                {
                    app.IsArchive = true;
                    string ver;
                    if (UpdateUtils.TryParseVersionFromString(new DirectoryInfo(app.AppPath).Name, out ver, false)) app.Version = ver;
                    else throw new Exception("Архив должен находится в каталоге, имеющем имя в виде номера версии.");
                    // BaseVersion is set explicitly because the constructor's Version assignment
                    // already filled it, and the Version setter will not replace a non-empty
                    // value.
                    app.BaseVersion = UpdateUtils.BaseVersion(app.Version, app.BaseArchiveVersionParts);
                }
                else
                {
                    app.IsArchive = false;
                    app.Version = AppHostInfo.ExeVersion;
                    app.BaseVersion = UpdateUtils.BaseVersion(app.Version, app.BaseAppVersionParts);
                }
                return app;
            }
            catch (Exception ex)
            {
                throw new Exception("Ошибка при получении информации о текущем приложении.", ex);
            }
        }

        private void CheckDirectory(string dir)
        {
            if (!Directory.Exists(dir))
                throw new DirectoryNotFoundException(string.Format("Путь \"{0}\" не существует.", dir));
            AppUpdateUtils.CheckDirectoryUserRights(dir);
        }

        private static string GetCommandLineArgs()
        {
            string cmd = Environment.CommandLine;
            // Skips the program name. If the command line starts with a quote, the name ends at
            // the closing quote; otherwise it ends at the first space. E.g. a quoted path followed
            // by /x gives /x, and app.exe alone gives an empty string.
            int num = cmd.StartsWith(@"""") ? cmd.IndexOf(@"""", 1) : cmd.IndexOf(' ');
            if (num < 0) return string.Empty;
            return cmd.Substring(num + 1).Trim();
        }
    }
}
