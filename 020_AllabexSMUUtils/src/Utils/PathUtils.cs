using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Security.AccessControl;
using System.Text.RegularExpressions;
using Allabex.Core.Utils;
using Allabex.SMU.Utils.Extensions;

namespace Allabex.SMU.Utils.Utils
{
    /// <summary>
    /// Методы для работы с путями.
    /// </summary>
    public static class PathUtils
    {
        #region Путь

        // Регулярное выражение для проверки пути.
        private const string REGEX_VALID_PATH = @"^(([a-zA-Z]\:)|(\\))(\\{1}|((\\{1})[^\\]([^/:*?<>""|]*))+)$";

        // Проверка пути.
        private static readonly Regex RegexValidPath = new Regex(REGEX_VALID_PATH, RegexOptions.Compiled | RegexOptions.IgnoreCase);

        /// <summary>
        /// Проверка полного пути на корректность.
        /// </summary>
        /// <param name="path">Полный путь.</param>
        /// <returns><see langword="True"/> - путь указан корректно.</returns>
        public static bool IsValidPath(String path)
        {
            // Accepts only paths that start with a drive letter such as "C:" or with a backslash,
            // so relative paths fail. A null path makes Regex throw.
            return RegexValidPath.IsMatch(path);
        }

        #endregion

        #region Удаление

        /// <summary>
        /// Рекурсивное удаление каталога.
        /// </summary>
        /// <param name="dirPath">Полный путь каталога.</param>
        public static void DeleteDirectory(string dirPath)
        {
            if (String.IsNullOrWhiteSpace(dirPath))
                return;
            if (!Directory.Exists(dirPath))
                return;
            // Read-only attributes are cleared on every file first, because Directory.Delete fails
            // on read-only files.
            Directory.GetFiles(dirPath, "*", SearchOption.AllDirectories).ForEach(DeleteFile);
            Directory.Delete(dirPath, true);
        }

        /// <summary>
        /// Удаление файла с учетом свойств.
        /// </summary>
        /// <param name="filePath">Путь к существующему файлу, который следует удалить.</param>
        public static void DeleteFile(string filePath)
        {
            if (String.IsNullOrWhiteSpace(filePath))
                return;
            if (!File.Exists(filePath))
                return;
            // The read-only flag is removed first, since File.Delete throws on read-only files.
            SetReadOnlyAttribute(filePath, false);
            File.Delete(filePath);
        }

        /// <summary>
        /// Установка атрибута файла, устанавливающего доступность файла
        /// только для чтения.
        /// </summary>
        /// <param name="filePath">Полный путь к файлу.</param>
        /// <param name="readOnly">Признак доступности файла только для чтения.</param>
        public static void SetReadOnlyAttribute(string filePath, bool readOnly)
        {
            var attr = File.GetAttributes(filePath);
            // The attributes are written only when the flag really changes.
            if (readOnly == attr.IsFlagSet(FileAttributes.ReadOnly))
                return;
            attr = attr.SetFlags(FileAttributes.ReadOnly, readOnly);
            File.SetAttributes(filePath, attr);
        }

        /// <summary>
        /// Удаление неверных символов в имени файла или в отдельном каталоге из пути к файлу.
        /// </summary>
        /// <param name="path">Путь к файлу или к каталогу.</param>
        /// <returns>Корректный путь.</returns>
        public static string RemoveInvalidChars(string path)
        {
            // Both the file name and the path sets are removed, so separators such as '\' and ':'
            // are stripped too; use this on single names, not on whole paths.
            string unsetChars = new string(Path.GetInvalidFileNameChars()) + new string(Path.GetInvalidPathChars());

            // Escape is needed because the set can contain characters that have meaning inside a
            // regex character class.
            var r = new Regex(string.Format("[{0}]", Regex.Escape(unsetChars)));
            return r.Replace(path, String.Empty);
        }

        #endregion

        #region Рабочие каталоги

        /// <summary>
        /// Получение полного пути <see cref="Path.GetTempPath"/> и создание временного каталога.
        /// </summary>
        /// <returns>Возвращает полный путь до директории, в котором могут храниться временные файлы, обновленный с рабочим каталогом.</returns>
        public static string GetWorkPath()
        {
            // A new Guid gives each call its own empty folder.
            return GetWorkPath(Guid.NewGuid());
        }

        /// <summary>
        /// Получение полного пути <see cref="Path.GetTempPath"/>, создание вспомогательного с пользовательским
        /// именем <paramref name="guid"/> и рабочей коллекции в нем.
        /// </summary>
        /// <param name="guid">Пользовательское имя рабочей директории для приложения SMU.</param>
        /// <returns>Возвращает полный путь до директории, в котором могут храниться рабочие файлы, обновленные с учетом пользовательского guid.</returns>
        public static string GetWorkPath(Guid guid)
        {
            // Laid out as <temp>\Allabex\<guid>. A folder that already exists is deleted with all
            // its contents, so the caller always gets an empty folder.
            var workPath = Path.Combine(Path.GetTempPath(), "Allabex", guid.ToString());
            if (Directory.Exists(workPath))
                Directory.Delete(workPath, true);
            Directory.CreateDirectory(workPath);
            return workPath;
        }

        #endregion

        /// <summary>
        /// Переместить файлы в указанную директорию.
        /// </summary>
        /// <param name="files">Файлы источника.</param>
        /// <param name="destPath">Каталог назначения.</param>
        public static void Move(IEnumerable<string> files, string destPath)
        {
            PathHelper.CreateDirectory(destPath);
            foreach (var sourcePath in files)
            {
                // Only the file name is kept, so two sources with the same name end up at the same
                // target, and the later one replaces the earlier.
                var destFileName = Path.Combine(destPath, Path.GetFileName(sourcePath) ?? String.Empty);
                Move(sourcePath, destFileName);
            }
        }

        /// <summary>
        /// Переместить файл в указанную директорию.
        /// </summary>
        /// <param name="sourceFileName">Файл источника.</param>
        /// <param name="destFileName">Каталог назначения.</param>
        public static void Move(string sourceFileName, string destFileName)
        {
            // The target folder is created if needed, and an existing target file is deleted
            // first, since File.Move does not overwrite.
            PathHelper.CreateDirectory(Path.GetDirectoryName(destFileName));
            if (File.Exists(destFileName))
                File.Delete(destFileName);
            File.Move(sourceFileName, destFileName);
        }

        /// <summary>
        /// Открытие директории.
        /// </summary>
        /// <param name="path">Путь.</param>
        public static void OpenDirectory(string path)
        {
            if (String.IsNullOrEmpty(path))
                return;
            // For a file path, the folder that contains it is opened.
            if (!IsDirectory(path))
                path = Path.GetDirectoryName(path) ?? String.Empty;

            ProcessStartInfo info = new ProcessStartInfo
            {
                FileName = path
            };
            // The process handle is released at once; the folder window is not tracked.
            // Process.Start may return null here, which using allows.
            using (Process.Start(info))
            {
            }
        }

        /// <summary>
        /// Признак того, что указанный путь указывает на директорию.
        /// </summary>
        public static bool IsDirectory(string path)
        {
            // Throws when the path does not exist.
            var attr = File.GetAttributes(path);
            return attr.HasFlag(FileAttributes.Directory);
        }
    }
}
