using Allabex.Svod.Views.UI.Abstract;
using Allabex.Svod.Views.UI.Dictionary;
using Allabex.Svod.Views.UI.Dictionary.Abstract;

namespace Allabex.Svod.Views.UI.Dictionary.SystemDictions
{
    /// <summary>
    /// View of the organizations dictionary screen: the events its presenter handles and what the presenter shows on it.
    /// </summary>
    public interface IOrganizationsDictionaryView : IBaseDictionaryView, IBaseDictionaryView2, ISelectedView
    {
    }
}
