/*
 * Runs an external program to completion, gathering its standard output and error lines into two
 * builders that are cleared at the start of each run; the process object lives only for one run
 * and is released in a finally block.
 */
using System.Diagnostics;
using System.Text;

namespace Allabex.SMEV.Service
{
  public class ProcessExt : Core.DisposableObject
  {
    private Process _process;

    public StringBuilder OutputData { get; }

    public StringBuilder ErrorData { get; }

    public ProcessExt()
    {
      OutputData = new StringBuilder();
      ErrorData = new StringBuilder();
    }

    public bool StartAndWaitForExit(ProcessStartInfo psi)
    {
      try
      {
        OutputData.Clear();
        ErrorData.Clear();
        bool created = CreateProcess(psi);
        if (!created)
          return false;
        bool started = _process.Start();
        if (!started)
          return false;
        _process.BeginOutputReadLine();
        _process.BeginErrorReadLine();
        // The parameterless wait also waits for both redirected streams to end, so the builders
        // are complete on return.
        _process.WaitForExit();
        return true;
      }
      finally
      {
        DisposeProcess();
      }
    }

    private void Process_OutputDataReceived(object sender, DataReceivedEventArgs e)
    {
      // At end of stream Data is null, so one empty line ends each builder.
      OutputData.AppendLine(e.Data);
    }

    private void Process_ErrorDataReceived(object sender, DataReceivedEventArgs e)
    {
      ErrorData.AppendLine(e.Data);
    }

    private bool CreateProcess(ProcessStartInfo psi)
    {
      // Fails for a null start info, or while an earlier process is still held.
      if (psi == null || _process != null)
        return false;
      psi.RedirectStandardOutput = true;
      psi.RedirectStandardError = true;
      _process = new Process
      {
        StartInfo = psi
      };
      _process.OutputDataReceived += Process_OutputDataReceived;
      _process.ErrorDataReceived += Process_ErrorDataReceived;
      return true;
    }

    private void DisposeProcess()
    {
      if (_process == null)
        return;
      _process.OutputDataReceived -= Process_OutputDataReceived;
      _process.ErrorDataReceived -= Process_ErrorDataReceived;
      _process.Dispose();
      // Clearing the field lets CreateProcess accept the next run.
      _process = null;
    }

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

    ~ProcessExt()
    {
      Dispose(false);
    }
  }
}
