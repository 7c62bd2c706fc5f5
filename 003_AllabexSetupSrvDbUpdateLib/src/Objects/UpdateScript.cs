using System.Collections.Generic;

namespace Allabex.SetupSrv.DbUpdate.Lib.Objects
{
    /// <summary>
    /// Класс объекта для обработки скриптов
    /// </summary>
    public class UpdateScript
    {
        /// <summary>
        /// Объект "Скрипт"
        /// </summary>
        public UpdateScript()
        {
            // LastError starts empty rather than null so callers can concatenate or test its
            // length without a null check; the copy constructor below resets it the same way.
            LastError = "";
            FileName = "unknown";
            Title = "unknown";
            Condition = "";
            ConditionResult = "";
            SlaveCode = "";
            ScriptHash = "";
            SkipErrors = false;
            FullExec = false;
            Enabled = true;
            // UnknownScript has no explicit value, so it takes the next number after Container, 6.
            ScriptType = ScriptTypes.UnknownScript;
            Utf8 = false;
        }

        /// <summary>
        /// Конструктор объекта "Скрипт"
        /// </summary>
        /// <param name="inScript">Объект "Скрипт"</param>
        public UpdateScript(UpdateScript inScript)
        {
            // A copy never inherits the source's last error: it starts clean even when the source
            // script failed.
            LastError = "";
            FileName = inScript.FileName;
            Title = inScript.Title;
            SkipErrors = inScript.SkipErrors;
            ScriptType = inScript.ScriptType;
            ScriptHash = inScript.ScriptHash;
            FullExec = inScript.FullExec;
            Enabled = inScript.Enabled;
            Condition = inScript.Condition;
            ConditionResult = inScript.ConditionResult;
            SlaveCode = inScript.SlaveCode;
            // Presence is not copied, so a copy always starts with Presence false whatever the
            // source had.
            Utf8 = inScript.Utf8;
        }

        /// <summary>
        /// Получить информацию об объекте в текстовом формате
        /// </summary>
        /// <returns></returns>
        public List<string> GetInfo()
        {
            // The encoding line shows Windows-1251 whenever Utf8 is false, so the default of a new
            // script reports Windows-1251.
            return new List<string>() { "Заголовок:\t" + Title, "Имя файла:\t" + FileName, $"Тип файла:\t{ScriptType}", "Хеш:\t" + ScriptHash, "Пропуск ошибок:\t" + (SkipErrors ? "yes" : "no"), "Выполнение с начала:\t" + (FullExec ? "yes" : "no"), "Кодировка:\t" + (Utf8 ? "UTF8" : "Windows-1251")}; 
        }
        
        /// <summary>
        /// The argument is opened as a file path, not a folder. The stream is returned open and the
        /// caller owns it and must dispose it; FileMode.Open throws if the file does not exist.
        /// </summary>
        public System.IO.FileStream GetScriptStream(string destinationFolder)
        {
            System.IO.FileStream streamCheckMeta = new System.IO.FileStream(destinationFolder, System.IO.FileMode.Open);
            return streamCheckMeta;
        }
        
        public byte[] GetScriptData(string destinationFolder)
        {
            // The stream here is disposed when reading ends, so the file handle is released.
            using (System.IO.FileStream streamCheckMeta = new System.IO.FileStream(destinationFolder, System.IO.FileMode.Open))
            {
                byte[] data = new byte[streamCheckMeta.Length];
                // A single Read call may return fewer bytes than requested, so Read is repeated
                // until the array is full or the stream ends.
                int offset = 0;
                while (offset < data.Length)
                {
                    int read = streamCheckMeta.Read(data, offset, data.Length - offset);
                    if (read == 0)
                        break;
                    offset += read;
                }
                return data;
            }
        }

        // название файла
        public string Title { get; set; }

        // имя файла
        public string FileName { get; set; }

        // последняя ошибка
        public string LastError { get; set; }

        // Условие выполнения скрипта
        public string Condition { get; set; }

        // Значение при котором выполняется скрипт
        public string ConditionResult { get; set; }

        // Код сохранения
        public string SlaveCode { get; set; }

        // Признак ошибки при выполнении скрипта
        public bool SkipErrors { get; set; }

        // Выполнять сначала
        public bool FullExec { get; set; }

        // Выполнять скрипт (мастер)
        public bool Enabled { get; set; }

        // Скрипт в кодировке UTF8
        public bool Utf8 { get; set; }

        // Скрипт в сборке
        public bool Presence { get; set; }

        // Тип скрипта
        public ScriptTypes ScriptType { get; set; }

        // Хеш скрипта
        public string ScriptHash { get; set; }

        /// <summary>
        /// Статусы скрипта
        /// </summary>
        public enum ScriptStatus
        {
            ScriptStatusError = -1,
            ScriptInstalled = 0,
            ScriptInstallingStarted = 1,
            ScriptInstallError = 2,
            ScriptSkipped = 3,
            ScriptNotInstalled = 4
        }

        /// <summary>
        /// Типы скриптов
        /// </summary>
        public enum ScriptTypes
        {
            ConditionScript = 0,
            MetaScript = 1,
            DataScript = 2,
            CheckScript = 3,
            Client = 4,
            Container = 5,
            UnknownScript
        }
    }
}
