/*
 * Default report extension: it always says the module is unused and returns a newly constructed
 * ButtonStructure.
 */
#region using
using Allabex.Core.WebNext.Models;
using Allabex.Core.WebNext.Services;
#endregion
namespace Allabex.WebNext.Reports.Services;

public class DefaultExtendModuleReportService : IExtendModuleReportService
{
   public bool IsUsedModule() => false;

   public ButtonStructure GetButtonStructure() => new();
}
