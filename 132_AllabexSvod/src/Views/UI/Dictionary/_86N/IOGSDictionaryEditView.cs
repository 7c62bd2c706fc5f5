using Allabex.Svod.Views.UI.Abstract;
using Allabex.Svod.Views.UI.Dictionary.Abstract;

namespace Allabex.Svod.Views.UI.Dictionary._86N
{
    /// <summary>
    /// View of the OGS dictionary edit screen: the events its presenter handles and what the presenter shows on it.
    /// </summary>
    public interface IOGSDictionaryEditView : IBaseDictionaryView, ISelectedView
    {
    }
}
