/*
 * Groups four small enums under one outer class, so callers write names such as
 * AdminToolsEnum.FileAttribute. Every member has an explicit value starting at 0, so stored
 * numbers stay fixed if members are reordered.
 */
namespace Allabex.ApplicationUpdate.Mono
{
    public class AdminToolsEnum
    {
        /// <summary>
        /// Характеристика папки или файла
        /// </summary>
        public enum FileAttribute
        {
            Directory = 0,
            File = 1,
            HiddenDirectory = 2
        }

        public enum OperationsType
        { 
            Restore = 0,
            DontBackup = 1,
            Delete = 2,
            DeleteOfTheMask = 3
        }

        public enum PathConfig
        {
            AllUsers = 0,
            User = 1,
            StartPath = 2
        } 

        public enum StartApp
        {
            Install = 0,
            Archive = 1
        }
    }
}
