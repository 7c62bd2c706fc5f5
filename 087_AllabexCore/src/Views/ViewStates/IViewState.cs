namespace Allabex.Core.Views.ViewStates
{
    /// <summary>
    /// The state a presenter gives its view to draw or refresh itself with (what to show, which
    /// item to select ...); each kind of view has its own.
    /// </summary>
    public interface IViewState
    {
    }
}
