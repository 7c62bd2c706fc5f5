using Allabex.Core.Views.Events;
using Allabex.Core.Views.UI.Abstract;
using Allabex.Svod.Views.UI.Dictionary.Abstract;

namespace Allabex.Svod.Views.UI.Admin
{
    /// <summary>
    /// View of the form SF access screen: the events its presenter handles and what the presenter shows on it.
    /// </summary>
    public interface IFormSFAccessView : IView
    {
        event AsyncViewEventHandler<IFormSFAccessView, ObjectGroupOperationEventArgs> BackgroundOperationAsync;

        void AfterBackgroundOperation(ObjectGroupOperationEventArgs args);
    }
}
