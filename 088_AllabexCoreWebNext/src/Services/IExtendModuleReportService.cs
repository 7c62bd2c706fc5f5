using Allabex.Core.WebNext.Models;

namespace Allabex.Core.WebNext.Services;

/// <summary>
/// Optional report extension module; check IsUsedModule before using the button structure.
/// </summary>
public interface IExtendModuleReportService
{
    bool IsUsedModule();

    ButtonStructure GetButtonStructure();
}
