using System;
using System.IO;
using System.Text;
using Allabex.SMU.Utils.Extensions;

namespace Allabex.SMU.DomainObjects.WS
{
    /// <summary>
    /// Файл в сессии.
    /// </summary>
    public class SessionFile
    {
        /// <summary>
        /// Имя файла.
        /// </summary>
        public string FileName { get; private set; }

        /// <summary>
        /// Тип файла.
        /// </summary>
        public SessionFileType FileType { get; private set; }

        /// <summary>
        /// Данные для бинарного типа.
        /// </summary>
        public byte[] Data { get; private set; }

        /// <summary>
        /// Данные для текстового типа.
        /// </summary>
        public string DataString { get; private set; }

        /// <summary>
        /// Кодировка для текстового типа.
        /// </summary>
        public Encoding Encoding { get; private set; }

        /// <summary>
        /// Конструктор для бинарных файлов.
        /// </summary>
        /// <param name="fileName">Имя файла.</param>
        /// <param name="data">Данные файла.</param>
        public SessionFile(string fileName, byte[] data)
        {
            Initialize(fileName, data);
        }

        /// <summary>
        /// Конструктор для xml и других текстовых файлов.
        /// </summary>
        /// <param name="fileName">Имя файла.</param>
        /// <param name="content">Содержимое файла.</param>
        /// <param name="encoding">Кодировка файла.</param>
        public SessionFile(string fileName, string content, Encoding encoding)
        {
            Initialize(fileName, content, encoding);
        }

        private void Initialize(string fileName, string content, Encoding encoding)
        {
            // Both constructors reject a null or empty name, because the file is later written
            // under a timestamp prefix followed by this name.
            if (string.IsNullOrEmpty(fileName))
                throw new ArgumentNullException(fileName);

            FileType = SessionFileType.Text;
            FileName = fileName;
            DataString = content;
            // A text file without an encoding falls back to EncodingExtension.UTF8, so Write never
            // passes a null encoding.
            Encoding = encoding ?? EncodingExtension.UTF8;
        }

        private void Initialize(string fileName, byte[] data)
        {
            if (string.IsNullOrEmpty(fileName))
                throw new ArgumentNullException(fileName);

            // A null payload becomes an empty array, so Write creates a zero-length file instead
            // of failing.
            if (data == null)
                data = new byte[0];

            FileType = SessionFileType.Bin;
            FileName = fileName;
            Data = data;
        }

        /// <summary>
        /// Записать файл на любое устройство.
        /// </summary>
        /// <param name="path">Полный путь к файлу, включая имя файла.</param>
        public void Write(string path)
        {
            // Only the members for the current FileType are set. Text uses DataString and
            // Encoding, and Bin uses Data.
            switch (FileType)
            {
                case SessionFileType.Text:
                    File.WriteAllText(path, DataString, Encoding);
                    break;
                case SessionFileType.Bin:
                    File.WriteAllBytes(path, Data);
                    break;
                default:
                    // Reached only if FileType holds a value other than the two that the
                    // constructors assign.
                    throw new Exception($"Некорректный тип файла \"{FileType}\".");
            }
        }
    }
}
