using System;
using System.IO;
using System.Linq;
using Allabex.UpdateService.DOM;

namespace Allabex.UpdateService
{
    /// <summary>
    /// Checks the application name, version and file name a request names. Each check trims the
    /// value it is given (callers go on with the trimmed value) and returns true with a null error,
    /// or false with an ArgumentException in error.
    /// </summary>
    public static class UpdateValidator
    {
        public static bool ValidateAppName(ref string appName, out Exception error)
        {
            error = null;
            appName = appName?.Trim() ?? "";
            // An application is one folder of the storage, so its name is a plain folder name.
            if (string.IsNullOrEmpty(appName))
                error = new ArgumentException("Не задано имя приложения.", nameof(appName));
            else if (appName.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0 || appName.Contains('\\') || appName.Trim('.').Length == 0)
                error = new ArgumentException(string.Format("Недопустимое имя приложения \"{0}\".", appName), nameof(appName));

            return error == null;
        }

        public static bool ValidateVersion(ref string version, out Exception error)
        {
            error = null;
            version = version?.Trim() ?? "";
            if (string.IsNullOrEmpty(version))
                error = new ArgumentException("Не задан номер версии.", nameof(version));
            else if (!VersionNumber.IsVersionFormat(version))
                error = new ArgumentException(string.Format("Неверный формат номера версии \"{0}\".", version), nameof(version));

            return error == null;
        }

        public static bool ValidateFileName(ref string fileName, out Exception error)
        {
            error = null;
            fileName = fileName?.Trim() ?? "";
            // A file name is a path relative to the version; it may not climb out of it.
            var parts = fileName.Split('/', '\\');
            if (string.IsNullOrEmpty(fileName))
                error = new ArgumentException("Не задано имя файла.", nameof(fileName));
            else if (Path.IsPathRooted(fileName) || fileName.Contains(':') || parts.Any(part => part.Length == 0 || part == ".." || part.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0))
                error = new ArgumentException(string.Format("Недопустимое имя файла \"{0}\".", fileName), nameof(fileName));

            return error == null;
        }
    }
}
