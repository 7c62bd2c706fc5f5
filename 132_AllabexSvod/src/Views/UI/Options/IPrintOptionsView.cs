using Allabex.Core.Views.Events;
using Allabex.Core.Views.UI.Abstract;

namespace Allabex.Svod.Views.UI.Options
{
    /// <summary>
    /// View of the print options screen: the events its presenter handles and what the presenter shows on it.
    /// </summary>
    public interface IPrintOptionsView : IView
    {
        event ViewEventHandler<IPrintOptionsView, ViewEventArgs> DeleteDefaultOptions;
        event ViewEventHandler<IPrintOptionsView, LoadPrintOptionsEventArgs> LoadOptions;

        object AfterDeleteDefaultOptions();
        object AfterLoadOptions();
    }
}
