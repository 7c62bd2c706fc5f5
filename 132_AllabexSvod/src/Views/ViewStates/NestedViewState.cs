using Allabex.Core.Views.ViewStates;

namespace Allabex.Svod.Views.ViewStates
{
    /// <summary>
    /// The state the nested view opens with.
    /// </summary>
    public class NestedViewState : IViewState
    {
        public NestedViewState(object @event)
        {
            Event = @event;
        }

        public object Event { get; set; }
    }
}
