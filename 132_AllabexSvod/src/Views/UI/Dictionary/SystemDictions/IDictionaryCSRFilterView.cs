using System.Data;
using Allabex.Svod.Views.UI.Abstract;
using Allabex.Svod.Views.UI.Dictionary.Abstract;

namespace Allabex.Svod.Views.UI.Dictionary.SystemDictions
{
    /// <summary>
    /// View of the dictionary CSR filter screen: the events its presenter handles and what the presenter shows on it.
    /// </summary>
    public interface IDictionaryCSRFilterView : IBaseDictionaryView, ISelectedView
    {
        IEnumerable<DataRow> GetCheckedRows(bool value);
    }
}
