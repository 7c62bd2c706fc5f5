using System;
using System.IO;
using Allabex.Core.MonoControls.Utils;

namespace Allabex.Core.MonoViews.Utils
{
    public static class StringExtensions
    {
        /// <summary>
        /// Открывает текст во временном файле в блокноте.
        /// </summary>
        /// <param name="text">Текст для открытия в блокноте.</param>
        /// <returns>Имя временного файла.</returns>
        public static string OpenTextToNotepad(this string text)
        {
            try
            {
                // GetTempFileName creates a new empty file; it is left in place so the editor can
                // still open it.
                string fileName = Path.GetTempFileName();
                File.WriteAllText(fileName, text, System.Text.ASCIIEncoding.UTF8);
                Notepad.Open(fileName);
                return fileName;
            }
            catch (Exception ex)
            {
                // Any failure, including one from writing or from Notepad.Open, is wrapped with a
                // fixed message and the original as inner exception.
                throw new Exception("Ошибка при открытии текста в блокноте.", ex);
            }
        }
    }
}
