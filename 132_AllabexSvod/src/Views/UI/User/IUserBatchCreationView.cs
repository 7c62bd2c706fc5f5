using Allabex.Core.Views.UI.Abstract;
using Allabex.Svod.Views.UI.Dictionary.Abstract;

namespace Allabex.Svod.Views.UI.User
{
    /// <summary>
    /// View of the user batch creation screen: the events its presenter handles and what the presenter shows on it.
    /// </summary>
    public interface IUserBatchCreationView : IBaseDictionaryView
    {
    }
}
