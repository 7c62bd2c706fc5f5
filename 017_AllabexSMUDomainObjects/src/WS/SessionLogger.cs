using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;
using Allabex.Core.Chips.Archivers;
using Allabex.Core.Logging;
using Allabex.Core.Utils;
using SevenZip;

#pragma warning disable RECS0165 // Asynchronous methods should return a Task instead of void

namespace Allabex.SMU.DomainObjects.WS
{
    /// <summary>
    /// Логгер для сессии.
    /// Сохраняет лог, запросы, ответы и исключения в файлы в структурированном виде.
    /// [LogStorePath]/
    ///   [yyyy]/
    ///     [MM]/
    ///       [dd]/
    ///         [hh]/
    ///           [yyyy].[MM].[dd]_[hh].[mm].[ss].[fffffff]_[Guid]_Log/
    ///             [yyyy].[MM].[dd]_[hh].[mm].[ss].[fffffff]_Log.log
    ///             [yyyy].[MM].[dd]_[hh].[mm].[ss].[fffffff]_[fileName]
    ///           [yyyy].[MM].[dd]_[hh].[mm].[ss].[fffffff]_[Guid]_Log.7z
    /// 
    /// Файл лога сохраняется в кодировке WIN-1251.
    /// </summary>
    public class SessionLogger
    {
        /// <summary>
        /// Every request and response gets these fixed names. The per-record timestamp prefix keeps
        /// repeated ones apart unless two records share the same timestamp.
        /// </summary>
        private const string RequestFileName = "Request.xml";
        private const string ResponseFileName = "Response.xml";

        /// <summary>
        /// Конструктор.
        /// </summary>
        /// <param name="logStorePath">Каталог, где хранятся логи.</param>
        public SessionLogger(string logStorePath)
        {
            // Saving is on by default. Only SaveIfEnable checks this flag; Save ignores it.
            SaveEnable = true;
            LogStorePath = logStorePath;
        }

        /// <summary>
        /// Уникальный номер сессии.
        /// </summary>
        public readonly Guid Guid = Guid.NewGuid();

        /// <summary>
        /// Каталог, где хранятся логи.
        /// </summary>
        public string LogStorePath { get; }

        /// <summary>
        /// Логи сессии в виде строк.
        /// </summary>
        public readonly List<SessionLog> Logs = new List<SessionLog>();

        #region NewLine
        /// <summary>
        /// Вставляет пустую строку в лог.
        /// </summary>
        public void NewLine()
        {
            Logs.Add(new SessionLog());
        }
        #endregion

        #region Reset
        /// <summary>
        /// Очищает лог и разрешает его сохранение.
        /// </summary>
        public void Reset()
        {
            // The Guid stays the same, so a later save goes to a different folder only because its
            // first record has a different timestamp.
            Logs.Clear();
            SaveEnable = true;
        }
        #endregion

        #region Info
        /// <summary>
        /// Вставляет информационную строку в лог.
        /// </summary>
        /// <param name="text">Текст.</param>
        public void Info(string text)
        {
            Logs.Add(new SessionLog(SessionLogType.Info, text));
        }

        #endregion
        #region Error
        /// <summary>
        /// Вставляет cтроку в лог с информацией об ошибке.
        /// </summary>
        /// <param name="text">Текст.</param>
        public void Error(string text)
        {
            Logs.Add(new SessionLog(SessionLogType.Error, text));
        }

        /// <summary>
        /// Вставляет cтроку в лог с информацией об ошибке и exception файлом.
        /// </summary>
        /// <param name="text">Текст.</param>
        /// <param name="exception">Ошибка.</param>
        public void Error(string text, Exception exception)
        {
            Logs.Add(new SessionLog(text, exception));
        }

        #endregion
        #region File
        /// <summary>
        /// Вставляет строку в лог с любым файлом.
        /// </summary>
        /// <param name="text">Текст.</param>
        /// <param name="fileName">Имя файла.</param>
        /// <param name="fileContent">Содержимое файла.</param>
        /// <param name="fileEncoding">Кодировка файла.</param>
        public void File(string text, string fileName, string fileContent, Encoding fileEncoding)
        {
            Logs.Add(
                new SessionLog(
                    SessionLogType.Info, text, fileName, fileContent, fileEncoding));
        }

        /// <summary>
        /// Вставляет строку в лог с любым файлом.
        /// </summary>
        /// <param name="text">Текст.</param>
        /// <param name="fileName">Имя файла.</param>
        /// <param name="fileData">Данные файла.</param>
        public void File(string text, string fileName, byte[] fileData)
        {
            Logs.Add(
                new SessionLog(
                    SessionLogType.Info, text, fileName, fileData));
        }

        #endregion
        #region Request
        /// <summary>
        /// Вставляет строку в лог и запрос.
        /// </summary>
        /// <param name="text">Текст.</param>
        /// <param name="requestContent">Запрос xml.</param>
        public void Request(string text, string requestContent)
        {
            // The encoding is taken from the XML declaration, or UTF-8 if there is none or the
            // text does not parse. It only decides how the file is written; the string is not
            // changed.
            var encoding = GetEncoding(requestContent) ?? Encoding.UTF8;

            Request(text, requestContent, encoding);
        }

        /// <summary>
        /// Вставляет строку в лог и запрос.
        /// </summary>
        /// <param name="text">Текст.</param>
        /// <param name="requestContent">Запрос xml.</param>
        public void Request(string text, XmlDocument requestContent)
        {
            // Unlike the string overload, an unrecognised encoding name in the declaration throws
            // here.
            var encoding = GetEncoding(requestContent) ?? Encoding.UTF8;

            // InnerXml includes the declaration, so the written file still names its encoding.
            Request(text, requestContent.InnerXml, encoding);
        }

        /// <summary>
        /// Вставляет строку в лог и запрос.
        /// </summary>
        /// <param name="text">Текст.</param>
        /// <param name="requestData">Запрос md, md.gz или двоичный.</param>
        public void Request(string text, byte[] requestData)
        {
            // Binary payloads are stored under Request.xml whatever their actual format.
            Logs.Add(
                new SessionLog(
                    SessionLogType.Info, text, RequestFileName, requestData));
        }

        /// <summary>
        /// Вставляет строку в лог и запрос.
        /// </summary>
        /// <param name="text">Текст.</param>
        /// <param name="requestContent">Запрос xml.</param>
        /// <param name="requestEncoding">Кодировка запроса при открытии его в текстовом редакторе.</param>
        public void Request(string text, string requestContent, Encoding requestEncoding)
        {
            Logs.Add(
                new SessionLog(
                    SessionLogType.Info, text, RequestFileName, requestContent, requestEncoding));
        }

        #endregion
        #region Response
        /// <summary>
        /// Вставляет строку в лог и ответ.
        /// </summary>
        /// <param name="text">Текст.</param>
        /// <param name="responseContent">Ответ xml.</param>
        public void Response(string text, string responseContent)
        {
            // Same encoding rules as the string overload of Request.
            var encoding = GetEncoding(responseContent) ?? Encoding.UTF8;

            Response(text, responseContent, encoding);
        }

        /// <summary>
        /// Вставляет строку в лог и ответ.
        /// </summary>
        /// <param name="text">Текст.</param>
        /// <param name="responseContent">Ответ xml.</param>
        public void Response(string text, XmlDocument responseContent)
        {
            // An unrecognised declared encoding throws here, as it does in Request.
            var encoding = GetEncoding(responseContent) ?? Encoding.UTF8;

            Response(text, responseContent.InnerXml, encoding);
        }

        /// <summary>
        /// Вставляет строку в лог и ответ.
        /// </summary>
        /// <param name="text">Текст.</param>
        /// <param name="responseData">Ответ md, md.gz или двоичный.</param>
        public void Response(string text, byte[] responseData)
        {
            Logs.Add(
                new SessionLog(
                    SessionLogType.Info, text, ResponseFileName, responseData));
        }

        /// <summary>
        /// Вставляет строку в лог и ответ.
        /// </summary>
        /// <param name="text">Текст.</param>
        /// <param name="responseContent">Ответ xml.</param>
        /// <param name="responseEncoding">Кодировка ответа при открытии его в текстовом редакторе.</param>
        public void Response(string text, string responseContent, Encoding responseEncoding)
        {
            Logs.Add(
                new SessionLog(
                    SessionLogType.Info, text, ResponseFileName, responseContent, responseEncoding));
        }

        #endregion

        #region SaveEnable
        /// <summary>
        /// Позволяет определить будет ли лог сохранен.
        /// </summary>
        public bool SaveEnable { get; set; }

        #endregion
        #region Save
        /// <summary>
        /// Сохраняет лог.
        /// </summary>
        /// <param name="logger">Логгер для логгирования создания логов.</param>
        /// <param name="compress">Определяет будет ли архив создан.</param>
        public void SaveIfEnable(ILogger logger, bool compress)
        {
            // When SaveEnable is false nothing is written and Logs is left as is.
            if (SaveEnable)
                Save(logger, compress);
        }

        /// <summary>
        /// Сохраняет лог.
        /// </summary>
        /// <param name="logger">Логгер для логгирования создания логов.</param>
        /// <param name="compress">Определяет будет ли архив создан.</param>
        public void Save(ILogger logger, bool compress)
        {
            logger.InfoFormat("LogStorePath: {0}", Path.GetFullPath(LogStorePath));

            // All names come from the first record's time, so a long session is filed under the
            // hour it started. An empty log uses the current time.
            var dateTime = Logs.Count == 0 ? DateTime.Now : Logs[0].DateTime;

            // The parts are zero-padded and the hour is 24-hour: month 3, day 7, hour 9 give
            // folders 03, 07 and 09 under the year.
            string datePath = Path.Combine(
                LogStorePath,
                dateTime.Year.ToString("0000"),
                dateTime.Month.ToString("00"),
                dateTime.Day.ToString("00"),
                dateTime.Hour.ToString("00"));

            logger.InfoFormat("DatePath: {0}", Path.GetFullPath(datePath));

            // The D format writes the Guid as 32 hex digits with hyphens. The fffffff part gives
            // tick precision.
            var logName = string.Format("{0:yyyy.MM.dd_HH.mm.ss.fffffff}_{1:D}_Log", dateTime, Guid);

            var logPath = Path.Combine(datePath, logName);
            logger.InfoFormat("LogPath: {0}", Path.GetFullPath(logPath));

            // With compress true, the folder is deleted unless compression ran and failed on both
            // attempts. This includes the case where writing the files throws.
            var deleteLog = compress;

            try
            {
                // CreateDirectory also creates any missing year, month, day and hour folders.
                if (!Directory.Exists(logPath))
                    Directory.CreateDirectory(logPath);

                WriteLogs(logger, logPath, dateTime);

                if (compress)
                    deleteLog = Compress(logger, logPath, logName, datePath);
            }
            finally
            {
                if (deleteLog)
                    PathHelper.DeleteDirectory(logPath);

                // Runs even on failure and separates this save's lines in the main log.
                logger.Info(Environment.NewLine);
            }
        }

        private void WriteLogs(ILogger logger, string logPath, DateTime dateTime)
        {
            var builder = new StringBuilder();
            // Each record becomes one line: an invariant-culture timestamp, the type name and the
            // text, plus " (Файл: name)" when a file is attached.
            foreach (var log in Logs)
                if (log.Type == SessionLogType.NewLine)
                {
                    builder.AppendLine();
                }
                else
                {
                    builder.AppendFormat("{0} {1} {2}",
                        log.DateTime.ToString("yyyy-MM-dd HH:mm:ss.fffffff", CultureInfo.InvariantCulture),
                        // ReSharper disable once RECS0021
                        log.Type,
                        log.Text);

                    if (log.HasFile)
                    {
                        // An attached file is named with the record's timestamp plus its own name,
                        // for example "..._Request.xml".
                        var fileName =
                            string.Format("{0:yyyy.MM.dd_HH.mm.ss.fffffff}_{1}",
                                log.DateTime,
                                log.File.FileName);

                        var filePath = Path.Combine(logPath, fileName);
                        logger.InfoFormat("FilePath: {0}", Path.GetFullPath(filePath));
                        // Attached files are written while the text is built, so a write failure
                        // stops the save before the main log file exists.
                        log.File.Write(filePath);

                        builder.AppendFormat(" (Файл: {0})", fileName);
                    }

                    builder.AppendLine();
                }

            var filelName =
                Path.Combine(
                    logPath, dateTime.ToString("yyyy.MM.dd_HH.mm.ss.fffffff") + "_Log.log");

            logger.InfoFormat("LogFile: {0}", Path.GetFullPath(filelName));
            // The main log is written last, in Windows-1251. Characters outside that code page are
            // replaced.
            System.IO.File.WriteAllText(filelName, builder.ToString(), Encoding.GetEncoding(1251));
        }

        private static bool Compress(ILogger logger, string logPath, string logName, string datePath)
        {
            // The archive takes the log folder's name plus .7z and is placed beside the folder, in
            // the hour folder.
            var arcFileName = logName + ".7z";
            logger.InfoFormat("ArchFileName: {0}", Path.GetFullPath(arcFileName));

            var arcFile = Path.Combine(datePath, arcFileName);
            logger.InfoFormat("ArchFile: {0}", Path.GetFullPath(arcFile));

            return Compress(logger, logPath, arcFile);
        }

        private static bool Compress(ILogger logger, string directory, string archiveFileName)
        {
            // Runs SevenZipArchiver's static setup before the first compressor is created.
            SevenZipLib.Initialize();

            // Depth counts attempts and starts at 1.
            return Compress(logger, 1, directory, archiveFileName);
        }

        private static bool Compress(ILogger logger, short depth, string directory, string archiveFileName)
        {
            try
            {
                new SevenZipCompressor
                {
                    ArchiveFormat = OutArchiveFormat.SevenZip,
                    CompressionLevel = CompressionLevel.Normal,
                    CompressionMethod = CompressionMethod.Lzma,
                }.CompressDirectory(directory, archiveFileName, true);

                return true;
            }
            catch (Exception ex)
            {
                logger.Error($"Ошибка при архивации логов. Попытка {depth}.", ex);

                // There are at most two attempts and each failure is logged. A failure at depth 1
                // retries once; a failure at depth 2 returns false.
                if (depth >= 2)
                    return false;

                depth++;
                return Compress(logger, depth, directory, archiveFileName);
            }
        }
        #endregion

        #region Хелперы
        /// <summary>
        /// Создает объект Encoding по XmlDeclaration в документе XML.
        /// </summary>
        /// <param name="xml">XML документ.</param>
        /// <returns></returns>
        public static Encoding GetEncoding(string xml)
        {
            // Any parse error or unrecognised encoding name returns null, which callers replace
            // with UTF-8.
            try
            {
                var document = new XmlDocument();
                document.LoadXml(xml);

                return GetEncoding(document);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Создает объект Encoding по XmlDeclaration в документе XML.
        /// </summary>
        /// <param name="document">XML документ.</param>
        /// <returns></returns>
        public static Encoding GetEncoding(XmlDocument document)
        {
            var encodingStr = GetEncodingStr(document);

            // Encoding.GetEncoding throws for a name the platform does not recognise.
            return string.IsNullOrEmpty(encodingStr)
                ? null
                : Encoding.GetEncoding(encodingStr);
        }

        /// <summary>
        /// Получает строковое представление XmlDeclaration Encoding.
        /// </summary>
        /// <param name="document">XmlDocument.</param>
        /// <returns>Кодировка.</returns>
        public static string GetEncodingStr(XmlDocument document)
        {
            return GetXmlDeclaration(document)?.Encoding;
        }

        /// <summary>
        /// Возвращает документ XmlDeclaration.
        /// </summary>
        /// <param name="document">XmlDocument.</param>
        /// <returns>Кодировка.</returns>
        public static XmlDeclaration GetXmlDeclaration(XmlDocument document)
        {
            XmlDeclaration xmlDeclaration = null;
            // Only a declaration that is the document's first node counts.
            if (document.HasChildNodes && document.FirstChild is XmlDeclaration)
                xmlDeclaration = (XmlDeclaration)document.FirstChild;

            return xmlDeclaration;
        }
        #endregion
    }
}
