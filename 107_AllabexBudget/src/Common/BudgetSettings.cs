using Allabex.Core.Configuration;

namespace Allabex.Budget.Common
{
    /// <summary>
    /// Settings of the budget applications, with <see cref="BudgetConfigSection"/> as their section.
    /// </summary>
    public class BudgetSettings : CustomSettings<BudgetSettings, BudgetConfigSection>
    {
    }
}
