/*
 * Adds file helpers that create any missing parent directory before creating or moving a file,
 * compute an MD5 hex digest of a file or stream, and open a file in Notepad. The FileInfo hash
 * overload opens the file itself and passes the stream to the stream overload, which does the
 * hashing and formatting.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Allabex.WCF.Common
{
    public static class FileExtensions
    {
        public static void CreateFile(this FileInfo fileInfo)
        {
            if (!fileInfo.Directory.Exists)
                fileInfo.Directory.Create();
            // The stream returned by Create is disposed at once, which leaves an empty file, and
            // an existing file is truncated to zero length.
            using (fileInfo.Create()) { }
        }

        public static void RenameTo(this FileInfo fileInfo, string newFileName)
        {
            var newFi = new FileInfo(newFileName);
            if (!newFi.Directory.Exists)
                newFi.Directory.Create();
            fileInfo.MoveTo(newFileName);
        }

        public static string CalcMD5Hash(this FileInfo fileInfo)
        {
            using (var f = fileInfo.OpenRead())
            {
                // close is false because the using block already disposes the stream.
                return f.CalcMD5Hash(false);
            }
        }

        public static string CalcMD5Hash(this Stream dataStream, bool close)
        {
            try
            {
                StringBuilder sb = new StringBuilder();
                using (MD5 md5 = MD5.Create())
                {
                    // Hashes from the stream's current position to its end. The x2 format turns a
                    // byte such as 0x0A into "0a".
                    byte[] hashBytes = md5.ComputeHash(dataStream);
                    foreach (byte b in hashBytes)
                    {
                        sb.Append(b.ToString("x2"));
                    }
                }
                return sb.ToString();
            }
            finally
            {
                if (close) dataStream.Close();
            }
        }

        public static void OpenFileToNotepad(this FileInfo fileInfo)
        {
            try
            {
                // The path is quoted so that Notepad gets it as one argument even when it contains
                // spaces.
                var fileName = $"\"{fileInfo.FullName}\"";
                var info = new ProcessStartInfo("notepad.exe", fileName);
                using (var process = Process.Start(info)) { }
            }
            catch (Exception ex)
            {
                throw new Exception("Ошибка при открытии файла в редакторе.", ex);
            }
        }
    }
}
