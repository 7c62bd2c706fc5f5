using System.Collections.Generic;
using Allabex.Core.Views.UI.Abstract;
using Allabex.Svod.Views.UI.Abstract;

namespace Allabex.Svod.Views.UI.EOD
{
    /// <summary>
    /// View of the dictionary news export screen: the events its presenter handles and what the presenter shows on it.
    /// </summary>
    public interface IDictionaryNewsExportView : IBaseDoExportView
    {
        List<int> CheckedLinks { get; }
    }
}
