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
            var copier = new FilesCopier(parameters.UpdateFilesDir, parameters.AppInfo.AppPath);
            // The copier raises its events unchecked, so every one of them has a listener.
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
                    return 0;
                default:
                    copier.Rollback();
                    throw new Exception(string.Format("Ошибка копирования файлов версии {0}.", parameters.UpdateVersion), result.Error);
            }
        }
    }
}
