using Allabex.Core.Views.UI.Abstract;

namespace Allabex.Svod.Views.UI.Abstract
{
    /// <summary>
    /// View of the user working shedule screen: the events its presenter handles and what the presenter shows on it.
    /// </summary>
    public interface IUserWorkingSheduleView : IView, ISelectedView, IActivateSaveButton
    {
    }
}
