using Allabex.Svod.Views.UI.Abstract;
using Allabex.Svod.Views.UI.Dictionary.Abstract;

namespace Allabex.Svod.Views.UI.Admin
{
    /// <summary>
    /// View of the user cert import screen: the events its presenter handles and what the presenter shows on it.
    /// </summary>
    public interface IUserCertImportView : IBaseDictionaryView, ISelectedView
    {
        void UpdateGridStatusBar();
    }
}
