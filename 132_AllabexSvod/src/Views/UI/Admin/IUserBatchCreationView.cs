using Allabex.Svod.Views.UI.Dictionary.Abstract;

namespace Allabex.Svod.Views.UI.Admin
{
    /// <summary>
    /// View of the screen that creates users in a batch (from an Excel list): a dictionary list
    /// whose events its presenter handles.
    /// </summary>
    public interface IUserBatchCreationView : IBaseDictionaryView
    {
    }
}
