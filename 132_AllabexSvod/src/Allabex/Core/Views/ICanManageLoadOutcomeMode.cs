using Allabex.Core.DomainModels.Abstract;

namespace Allabex.Core.Views
{
    /// <summary>
    /// A view that sets how its list's outcome is loaded (at once, or part by part as the user scrolls).
    /// </summary>
    public interface ICanManageLoadOutcomeMode
    {
        LoadOutcomeMode LoadOutcomeMode { get; }
    }
}
