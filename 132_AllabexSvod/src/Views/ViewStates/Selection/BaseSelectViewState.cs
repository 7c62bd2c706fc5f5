using Allabex.Core.Views.ViewStates;

namespace Allabex.Svod.Views.ViewStates.Selection
{
    /// <summary>
    /// The state the base select view opens with.
    /// </summary>
    public class BaseSelectViewState : IViewState
    {
        public int? GroupLink { get; set; }
    }
}
