using System;
using System.IO;
using System.IO.Pipes;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading;
using Allabex.ApplicationUpdate.Mono;
using Allabex.ApplicationUpdate.Mono.Components.FilesCopier;
using Allabex.Core.MonoControls.Threading;
using Allabex.WCF.Common;

namespace Allabex.Reload
{
    /// <summary>
    /// Модуль обновления: получает параметры из именованного канала, копирует файлы новой версии
    /// в каталог приложения и откатывает копирование при ошибке.
    /// Код возврата: больше нуля - успех, ноль - отмена, меньше нуля - ошибка (описана в reloaderexception.bin).
    /// </summary>
    public static class Program
    {
        public const string ExceptionFileName = "reloaderexception.bin";

        public static int Main(string[] args)
        {
            // No GTK main loop runs here: the copier's events are raised inline.
            GtkSynchronizationContext.MainThreadSynchronizationContext = new SynchronizationContext();
            try
            {
                ReloaderParams parameters;
                using (var pipe = new NamedPipeClientStream(".", AppUpdateConstants.NamedPipe, PipeDirection.In))
                {
                    pipe.Connect(30000);
                    parameters = (ReloaderParams)new BinaryFormatter().Deserialize(pipe);
                }
                return Reload(parameters);
            }
            catch (Exception err)
            {
                // The exception is saved next to the reloader, in the folder UpdateWorker reads it from.
                err.SaveExceptionTo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ExceptionFileName));
                return -1;
            }
        }

        /// <summary>
        /// Копирует файлы обновления в каталог приложения; при ошибке возвращает скопированное назад.
        /// </summary>
        public static int Reload(ReloaderParams parameters)
        {
            // The copier's rollback deletes every file it wrote, replaced ones too, so the files the
            // version replaces are first saved to the backup folder and put back after a rollback.
            string backup = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, AppUpdateConstants.BackupFolderName);
            if (Directory.Exists(backup))
                Directory.Delete(backup, true);
            foreach (string file in Directory.GetFiles(parameters.UpdateFilesDir, "*", SearchOption.AllDirectories))
                Copy(parameters.AppInfo.AppPath, backup, file.Substring(parameters.UpdateFilesDir.TrimEnd(Path.DirectorySeparatorChar).Length + 1));

            var copier = new FilesCopier(parameters.UpdateFilesDir, parameters.AppInfo.AppPath);
            // Empty listeners; the copier raises only the events that have one.
            copier.BeforeStarted += (sender, e) => { };
            copier.Started += (sender, e) => { };
            copier.BeforeFileStarted += (sender, e) => { };
            copier.Progress += (sender, e) => { };
            copier.Finished += (sender, e) => { };

            CopierResult result = copier.Copy("*.*", true);
            switch (result.Code)
            {
                case CopierResultCode.OK:
                    return 1;
                case CopierResultCode.Cancelled:
                    copier.Rollback();
                    Restore(backup, parameters.AppInfo.AppPath);
                    return 0;
                default:
                    copier.Rollback();
                    Restore(backup, parameters.AppInfo.AppPath);
                    throw new Exception(string.Format("Ошибка копирования файлов версии {0}.", parameters.UpdateVersion), result.Error);
            }
        }

        private static void Restore(string backup, string appPath)
        {
            if (Directory.Exists(backup))
                foreach (string file in Directory.GetFiles(backup, "*", SearchOption.AllDirectories))
                    Copy(backup, appPath, file.Substring(backup.Length + 1));
        }

        private static void Copy(string fromDir, string toDir, string relativeName)
        {
            string from = Path.Combine(fromDir, relativeName), to = Path.Combine(toDir, relativeName);
            if (!File.Exists(from))
                return;
            Directory.CreateDirectory(Path.GetDirectoryName(to));
            File.Copy(from, to, true);
        }
    }
}
