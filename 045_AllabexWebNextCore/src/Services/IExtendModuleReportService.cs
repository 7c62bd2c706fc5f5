/*
 * Reports whether a module is in use and gives its button structure.
 */
using Allabex.WebNext.Core.Models;

namespace Allabex.WebNext.Core.Services;

public interface IExtendModuleReportService
{
    bool IsUsedModule();
    ButtonStructure GetButtonStructure();
}
