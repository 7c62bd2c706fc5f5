using Allabex.Core.Views.ViewStates;

namespace Allabex.Svod.Views.ViewStates
{
    /// <summary>
    /// The state the report calculations view opens with.
    /// </summary>
    public class ReportCalculationsViewState : IViewState
    {
        public string Protocol { get; set; }
    }
}
