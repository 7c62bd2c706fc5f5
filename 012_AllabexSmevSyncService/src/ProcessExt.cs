using System.Diagnostics;
using System.Text;
using Allabex.Core;

namespace Allabex.Smev.Sync.Service
{
    /// <summary>
    ///     Класс, предоставляющий возможности для запуска и ожидания завершения процесса
    /// </summary>
    public class ProcessExt : DisposableObject
    {
        /// <summary>
        /// This field holds the process of the current run only. It is null between runs, which
        /// lets one instance run processes one after another.
        /// </summary>
        private Process _process;

        /// <summary>
        ///     Выводные данные
        /// </summary>
        public StringBuilder OutputData { get; private set; }

        /// <summary>
        ///     Данные об ошибках
        /// </summary>
        public StringBuilder ErrorData { get; private set; }

        /// <summary>
        ///     Конструктор экземпляра класса
        /// </summary>
        public ProcessExt()
        {
            OutputData = new StringBuilder();
            ErrorData = new StringBuilder();
        }

        /// <summary>
        ///     Запустить процесс и дождаться его завершения
        /// </summary>
        /// <param name="psi">Параметры запускаемого процесса</param>
        /// <returns>True, если процесс запустился без ошибок</returns>
        public bool StartAndWaitForExit(ProcessStartInfo psi)
        {
            try
            {
                // Сбросим информацию в буфере
                OutputData.Clear();
                // Clearing first ensures that a failed start leaves empty buffers instead of
                // output from an earlier run.
                ErrorData.Clear();

                // Создадим процесс
                if (!CreateProcess(psi))
                {
                    return false;
                }

                // Если процесс не запустился
                if (!_process.Start())
                {
                    return false;
                }

                // Начать асинхронное чтение потоковых данных
                _process.BeginOutputReadLine();
                // Both streams are read asynchronously. Reading them synchronously one after the
                // other can stall when the child fills the other pipe.
                _process.BeginErrorReadLine();

                // Дождаться завершения
                _process.WaitForExit();

                // The parameterless WaitForExit also waits for the asynchronous readers to reach
                // end of stream, so both buffers are complete here.
                return true;
            }
            finally
            {
                // The process is disposed even when Start throws, for example for a missing
                // executable. The exception still reaches the caller.
                DisposeProcess();
            }
        }

        /// <summary>
        ///     Обработчик события получения выходных данных
        /// </summary>
        /// <param name="sender">Отправитель</param>
        /// <param name="e">Аргументы события</param>
        private void Process_OutputDataReceived(object sender, DataReceivedEventArgs e)
        {
            // e.Data is null at end of stream, so each buffer ends with an extra empty line. The
            // handlers run on thread-pool threads, and each one writes only its own builder.
            OutputData.AppendLine(e.Data);
        }

        /// <summary>
        ///     Обработчик события получения информации об ошибках
        /// </summary>
        /// <param name="sender">Отправитель</param>
        /// <param name="e">Аргументы события</param>
        private void Process_ErrorDataReceived(object sender, DataReceivedEventArgs e)
        {
            ErrorData.AppendLine(e.Data);
        }

        /// <summary>
        ///     Класс подготослвки объекта для запуска процесса и ожидания его завершения
        /// </summary>
        /// <param name="psi">Информация об объекте запуска</param>
        /// <returns>True, если объект запуска процесса подготовлен</returns>
        private bool CreateProcess(ProcessStartInfo psi)
        {
            // A second process is refused while one is still held.
            if (psi == null || _process != null)
            {
                return false;
            }

            // These flags are forced on because BeginOutputReadLine and BeginErrorReadLine throw
            // unless the matching stream is redirected. This modifies the caller's
            // ProcessStartInfo.
            psi.RedirectStandardOutput = true;
            psi.RedirectStandardError = true;

            _process = new Process {StartInfo = psi};

            _process.OutputDataReceived += Process_OutputDataReceived;
            _process.ErrorDataReceived += Process_ErrorDataReceived;

            return true;
        }

        /// <summary>
        ///     Освободить экземпляр класса, предоставляющий возможности для запуска и ожидания завершения процесса
        /// </summary>
        private void DisposeProcess()
        {
            if (_process == null)
            {
                return;
            }

            _process.OutputDataReceived -= Process_OutputDataReceived;
            _process.ErrorDataReceived -= Process_ErrorDataReceived;

            _process.Dispose();
            _process = null;
        }

        /// <summary>
        ///     Освобождение памяти управляемых ресурсов
        /// </summary>
        protected override void CleanUpManagedResources()
        {
            try
            {
                DisposeProcess();
            }
            finally
            {
                base.CleanUpManagedResources();
            }
        }

        /// <summary>
        ///     Деструктор экземпляра класса
        /// </summary>
        ~ProcessExt()
        {
            Dispose(disposing: false);
        }
    }
}
