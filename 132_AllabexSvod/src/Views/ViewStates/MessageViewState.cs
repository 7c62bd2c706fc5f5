using Allabex.Core.Views.ViewStates;

namespace Allabex.Svod.Views.ViewStates
{
    /// <summary>
    /// The state the message view opens with.
    /// </summary>
    public class MessageViewState : IViewState
    {
    }
}
