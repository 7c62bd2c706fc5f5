using System.Collections.Generic;
using Allabex.Core.Views.UI.Abstract;

namespace Allabex.Svod.Views.UI.Abstract
{
    /// <summary>
    /// View of the uni dict export screen: the events its presenter handles and what the presenter shows on it.
    /// </summary>
    public interface IUniDictExportView : IBaseDoExportView
    {
        List<int> CheckedLinks { get; }
    }
}
