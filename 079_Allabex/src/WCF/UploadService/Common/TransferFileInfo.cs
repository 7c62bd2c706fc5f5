/*
 * Captures a file's path, size, version, attributes and timestamps, with an optional MD5 checksum,
 * and saves that snapshot as JSON in a hidden file. LoadFromFile reads the snapshot back through
 * the public setters, so the cached FileInfo stays null and CalcFileChecksum rebuilds it from
 * FileName when needed.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text.Json;
using Allabex.WCF.Common;

namespace Allabex.WCF.UploadService.Common
{
    [Serializable]
    public class TransferFileInfo
    {
        /// <summary>
        /// This is a cached handle for checksum work and isn't part of the saved state, because the
        /// JSON serializer writes only public properties.
        /// </summary>
        [NonSerialized]
        private FileInfo fileInfo;

        private string m_FileName = "";

        public TransferFileInfo()
        {
        }

        public TransferFileInfo(string filePath, bool calcChecksum)
        {
            fileInfo = new FileInfo(filePath);

            FileName = fileInfo.FullName;
            Size = fileInfo.Length;

            // Reading or parsing the version can fail, for example on a version string the Version
            // constructor rejects. Any failure leaves Version null.
            try
            {
                var fvi = FileVersionInfo.GetVersionInfo(filePath);
                if (!string.IsNullOrEmpty(fvi.FileVersion))
                    Version = new Version(fvi.FileVersion);
            }
            catch
            {
            }

            Attributes = fileInfo.Attributes;
            LastWriteTime = fileInfo.LastWriteTime;
            CreationTime = fileInfo.CreationTime;
            LastAccessTime = fileInfo.LastAccessTime;

            if (calcChecksum)
                CalcFileChecksum();
        }

        public string FileName { get => m_FileName; set { m_FileName = value; } }
        public Version Version { get; set; }
        public string Checksum { get; set; }
        public FileAttributes Attributes { get; set; }
        public long Size { get; set; }
        public DateTime CreationTime { get; set; }
        public DateTime LastWriteTime { get; set; }
        public DateTime LastAccessTime { get; set; }
        public bool LoadCompleted { get; set; }

        public void CalcFileChecksum()
        {
            if (fileInfo == null)
                fileInfo = new FileInfo(FileName);

            try
            {
                Checksum = fileInfo.CalcMD5Hash();
            }
            catch (Exception ex)
            {
                throw new Exception($"Ошибка при вычислении контрольной суммы файла \"{fileInfo.FullName}\".", ex);
            }
        }

        public void SaveToHiddenFile(string filePath)
        {
            // A hidden file must lose its Hidden attribute first, because File.Create throws
            // UnauthorizedAccessException when it overwrites a hidden file.
            if (File.Exists(filePath))
                File.SetAttributes(filePath, File.GetAttributes(filePath) & ~FileAttributes.Hidden);
            using (FileStream fs = File.Create(filePath))
            {
                JsonSerializer.Serialize(fs, this);
            }
            var ifi = new FileInfo(filePath);
            // Hidden is applied through Add only after the stream is closed, once the content has
            // been written.
            ifi.Attributes = ifi.Attributes.Add(FileAttributes.Hidden);
        }

        public override string ToString()
        {
            return FileName;
        }

        public static TransferFileInfo LoadFromFile(string filePath)
        {
            using (FileStream fs = File.OpenRead(filePath))
            {
                return JsonSerializer.Deserialize<TransferFileInfo>(fs);
            }
        }
    }
}
