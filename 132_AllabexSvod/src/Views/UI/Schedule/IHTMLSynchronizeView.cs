using Allabex.Core.Views.UI.Abstract;
using Allabex.Svod.Views.ViewStates;

namespace Allabex.Svod.Views.UI.Schedule
{
    /// <summary>
    /// View of the HTML synchronize screen: the events its presenter handles and what the presenter shows on it.
    /// </summary>
    public interface IHTMLSynchronizeView : IView
    {
        void Update(HTMLMessageViewState value);
    }
}
