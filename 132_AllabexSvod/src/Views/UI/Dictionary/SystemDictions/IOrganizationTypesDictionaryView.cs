using Allabex.Svod.Views.UI.Dictionary;

namespace Allabex.Svod.Views.UI.Dictionary.SystemDictions
{
    /// <summary>
    /// View of the organization types dictionary screen: the events its presenter handles and what the presenter shows on it.
    /// </summary>
    public interface IOrganizationTypesDictionaryView : IBaseDictionaryView2
    {
    }
}
