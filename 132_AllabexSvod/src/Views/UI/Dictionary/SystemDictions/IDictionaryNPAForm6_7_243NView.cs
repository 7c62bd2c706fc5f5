using System.Collections.Generic;
using System.Data;
using Allabex.Svod.Views.UI.Dictionary;

namespace Allabex.Svod.Views.UI.Dictionary.SystemDictions
{
    /// <summary>
    /// View of the dictionary NPA form 6 7 243 N screen: the events its presenter handles and what the presenter shows on it.
    /// </summary>
    public interface IDictionaryNPAForm6_7_243NView : IBaseDictionaryView2
    {
        List<DataRow> GetCheckedRows(bool value);
    }
}
