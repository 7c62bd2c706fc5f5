#region Using Directives

using System;
using System.Xml.Serialization;

#endregion

namespace Allabex.ApplicationUpdate.Mono
{
   /// <summary>
   /// Содержит константы, используемые в модуле обновлений.
   /// </summary>
   public static class AppUpdateConstants
   {
      /// <summary>
      /// Путь к файлам программы для всех пользователей.
      /// </summary>
      public static readonly string CommonDataPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);

      /// <summary>
      /// Путь к файлам программы для текущего пользователя.
      /// </summary>
      public static readonly string LocalDataPath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);

      /// <summary>
      /// Имя папки в системе, в которую загружаются обновления.
      /// </summary>
      public static readonly string UpdateFolderName = "Update";

      /// <summary>
      /// Уточняющее имя для папки, куда будут распаковываться устаревшие файлы.
      /// </summary>
      public static readonly string ArchiveName = "Archive";

      /// <summary>
      /// Относительный путь до папки, куда будут распаковываться устаревшие файлы.
      /// Для построения абсолютного пути необходимо добавить к данному пути путь, 
      /// откуда загружалось обновление.
      /// </summary>
      public static readonly string ArchiveFolderName = UpdateFolderName + System.IO.Path.DirectorySeparatorChar + "Archive";

      /// <summary>
      /// Относительный путь до папки, куда будут складываться запасные копии
      /// файлов на случай срыва операции обновления.
      /// Для построения абсолютного пути необходимо добавить к данному пути путь, 
      /// откуда загружалось обновление.
      /// </summary>
      public static readonly string BackupFolderName = UpdateFolderName + System.IO.Path.DirectorySeparatorChar + "Backup";

      /// <summary>
      /// Относительный путь до папки, куда загружаются обновления для предварительной
      /// проверки.
      /// </summary>
      public static readonly string TempFolderName = UpdateFolderName + System.IO.Path.DirectorySeparatorChar + "Temp";

      /// <summary>
      /// Относительный путь до папки, куда загружаются новые файлы обновлений.
      /// Для построения абсолютного пути необходимо добавить к данному пути путь, 
      /// откуда загружалось обновление.
      /// </summary>
      public static readonly string DownloadFolderName = "Download";

      /// <summary>
      /// Имя программы для запуска после обновления и для проверки обновления.
      /// </summary>
      public static readonly string ReloaderFileName = "Reload.exe";

      /// <summary>
      /// Config file read alongside the reloader executable; the name follows the ".exe.config"
      /// rule, so it must change together with ReloaderFileName.
      /// </summary>
      public static readonly string ReloaderConfigFileName = "Reload.exe.config";

      /// <summary>
      /// Имя файла, в котором хранятся настройки.
      /// </summary>
      public static readonly string DefaultUpdateSettingsFileName = "update.config";

      /// <summary>
      /// Имя файла, в котором хранятся значения свойств на случай, если создание экземпляра класса будет невозможным.
      /// </summary>
      public static readonly string DefaultUpdateLogFileName = "update.log";

      /// <summary>
      /// Имя файла, в котором сохраняется информация о загрузке обновлений.
      /// </summary>
      public static readonly string OperationsFileName = "~fileOperations.xml";

      /// <summary>
      /// Stored user profiles; AppUpdateUtils.GetUserProfiles looks for this name first in the
      /// download folder, then in the application folder.
      /// </summary>
      public static readonly string UserAccountFileName = "~userAccount.xml";
      
      /// <summary>
      /// Scratch file created and deleted by CheckDirectoryUserRights; any existing file of this
      /// name in the checked folder is overwritten and then removed.
      /// </summary>
      public static readonly string TestFileName = "null.null";

      public static readonly string HistoryFileName = Allabex.WCF.UpdateService.Common.CommonConstants.HistoryFileName;
      /// <summary>
      /// Имя bat-файла, в котором сохраняется информация для перерегистрации измененных dll и ocx-файлов.
      /// </summary>
      public static readonly string RegDllFileName = "~regdll.bat";

      /// <summary>
      /// Command-line switches passed to the application; each value must match exactly what the
      /// receiving side compares against.
      /// </summary>
      public static readonly string AppCommandLineArgName_NotUpdateOnStartUp = "/appupdatecommandlinearg:dontupdateonstartup";

      public static readonly string AppCommandLineArgName_UpdateOff = "/appupdatecommandlinearg:updateoff";

      public static readonly string AppCommandLineArgName_KillReloader = "/appupdatecommandlinearg:killreloader";

      /// <summary>
      /// Имя папки в поставке изменения БД, куда складывают sql-скрипты.
      /// </summary>
      public static readonly string DbUpdateScriptsSourceName = "SqlScripts";
      
      /// <summary>
      /// Stored procedure name, already bracketed and schema-qualified, so it can go straight into
      /// SQL text.
      /// </summary>
      public static readonly string DbUpdateAdminSPName = "[dbo].[appupdate_ADMINSP]";

      public static readonly string DefaultUpdateDescriptionMetadataFileName = "~updateDescriptionMetadata.json";

      /// <summary>
      /// Pipe name shared with the reloader; both ends must use the same string.
      /// </summary>
      public static readonly string NamedPipe = "Allabex_Reloader";
   }
}
