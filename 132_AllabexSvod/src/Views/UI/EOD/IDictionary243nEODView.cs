using System.Collections.Generic;
using System.Data;
using Allabex.Svod.Views.UI.Abstract;
using Allabex.Svod.Views.UI.Dictionary.Abstract;

namespace Allabex.Svod.Views.UI.EOD
{
    /// <summary>
    /// View of the dictionary 243 EOD screen: the events its presenter handles and what the presenter shows on it.
    /// </summary>
    public interface IDictionary243nEODView : IBaseDictionaryView, ISelectedView
    {
        List<DataRow> GetCheckedRows(bool value);
    }
}
