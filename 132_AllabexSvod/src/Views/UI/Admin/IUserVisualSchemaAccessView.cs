using Allabex.Svod.Views.UI.Dictionary.Abstract;

namespace Allabex.Svod.Views.UI.Admin
{
    /// <summary>
    /// View of the user visual schema access screen: the events its presenter handles and what the presenter shows on it.
    /// </summary>
    public interface IUserVisualSchemaAccessView : IBaseDictionaryView
    {
    }
}
