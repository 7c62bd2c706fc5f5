namespace Allabex.SetupSrv.DbUpdate.Lib.Objects
{
    /// <summary>
    /// Объект настроек резервного копирования
    /// </summary>
    public class BackupSettings
    {
        /// <summary>
        /// Имя архива резервной копии
        /// </summary>
        public string BackupName { get; set; }
        
        /// <summary>
        /// Режим резервного копирования
        /// </summary>
        public UpdateTask.BackupModeEnum BackupMode { get; set; }
        
        /// <summary>
        /// Режим удаления резервной копии
        /// </summary>
        public bool DeleteBackup { get; set; }
        
        /// <summary>
        /// Архивировать резервную копию
        /// </summary>
        public bool CompressBackup { get; set; }
        
        /// <summary>
        /// Восстановить при ошибке
        /// </summary>
        public bool RestoreOnError { get; set; }
        
        /// <summary>
        /// Только текстовая резервная копия
        /// </summary>
        public bool TextBackup { get; set; }

        /// <summary>
        /// Конструктор объекта резервного копирования 
        /// </summary>
        public BackupSettings()
        {
            BackupName = "";
            // A new settings object makes no backup. Compression and restore on error are on by
            // default, so they apply as soon as a backup mode is chosen.
            BackupMode = UpdateTask.BackupModeEnum.NotToDo;
            DeleteBackup = false;
            CompressBackup = true;
            TextBackup = false;
            RestoreOnError = true;
        }
    }
}
