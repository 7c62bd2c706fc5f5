/*
 * Worker context that adds a logging flag and a dotnet path to the base log store path, and
 * includes both in the key set returned by GetIdKeys.
 */
using System.Collections.Generic;

namespace Allabex.SMEV.Service2.SmevWorkers.MaintenanceService
{
  public class TerminateWorkerContext : WorkerContext
  {
    public bool EnableLogging { get; }

    public string DotnetPath { get; }

    public TerminateWorkerContext(string logStorePath, bool enableLogging, string dotnetPath) : base(logStorePath)
    {
      EnableLogging = enableLogging;
      DotnetPath = dotnetPath;
    }
    public override Dictionary<string, object> GetIdKeys()
    {
      var idKeys = base.GetIdKeys();
      // Dictionary.Add throws if the base set already holds a key of the same name, so these two
      // names must stay distinct from the base keys.
      idKeys.Add("EnableLogging", EnableLogging);
      idKeys.Add("DotnetPath", DotnetPath);

      return idKeys;
    }
  }
}
