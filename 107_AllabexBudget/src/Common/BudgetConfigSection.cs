using Allabex.Core.Configuration;

namespace Allabex.Budget.Common
{
    /// <summary>
    /// Configuration section of the budget applications; the SMEV and SMU sections derive from it.
    /// Its values are the named settings of the platform section.
    /// </summary>
    public class BudgetConfigSection : PlatformConfigSection
    {
    }
}
