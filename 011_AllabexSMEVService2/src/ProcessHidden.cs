using Allabex.Utilities;
using Allabex.SMEV.Utils;
using System.Diagnostics;
using System.Text;

namespace Allabex.SMEV.Service2;

/// <summary>
/// Скрытое выполнение процесса.
/// </summary>
public class ProcessHidden : DisposableObject
{
    private Process m_process;

    /// <summary>
    /// Поток вывода.
    /// </summary>
    public StringBuilder OutputData { get; } = new();

    /// <summary>
    /// Поток ошибок.
    /// </summary>
    public StringBuilder ErrorData { get; } = new();

    /// <summary>
    /// Запустить процесс скрыто.
    /// </summary>
    public bool StartAndWaitForExit(ProcessStartInfo psi)
    {
        try
        {
            OutputData.Clear();
            ErrorData.Clear();

            var created = CreateProcess(psi);
            if (!created) return false;

            var started = m_process.Start();
            if (!started) return false;

            m_process.BeginOutputReadLine();
            m_process.BeginErrorReadLine();

            // Waits at most 3000 ms; a process still running then (the restart helper that outlives
            // this one) is left running and true is returned. A process that has exited gets the
            // parameterless wait, which lets the asynchronous output finish.
            if (m_process.WaitForExit((int)new TimeSpan(0, 0, 3).TotalMilliseconds))
                m_process.WaitForExit();

            return true;
        }
        finally
        {
            DisposeProcess();
        }
    }

    #region CreateAndDisposeProcess

    private bool CreateProcess(ProcessStartInfo psi)
    {
        // Refuses a null psi or a second process while one is held; the finally block resets the
        // field, so the next call can start again.
        if (psi == null || m_process != null) return false;

        // Both redirections are required by the Begin…ReadLine calls and are written into the
        // caller's psi.
        psi.RedirectStandardOutput = true;
        psi.RedirectStandardError = true;

        m_process = new Process { StartInfo = psi };
        m_process.OutputDataReceived += Process_OutputDataReceived;
        m_process.ErrorDataReceived += Process_ErrorDataReceived;

        return true;
    }

    private void DisposeProcess()
    {
        if (m_process == null) return;

        m_process.OutputDataReceived -= Process_OutputDataReceived;
        m_process.ErrorDataReceived -= Process_ErrorDataReceived;
        m_process.Dispose();
        m_process = null;
    }

    #endregion CreateAndDisposeProcess

    private void Process_OutputDataReceived(object sender, DataReceivedEventArgs e)
    {
        // At end of stream e.Data is null, which appends one empty line.
        OutputData.AppendLine(e.Data);
    }

    private void Process_ErrorDataReceived(object sender, DataReceivedEventArgs e)
    {
        ErrorData.AppendLine(e.Data);
    }

    /// <summary>
    /// Освобождение управляемых ресурсов.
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
    /// Деструктор.
    /// </summary>
    ~ProcessHidden()
    {
        Dispose(false);
    }
}
