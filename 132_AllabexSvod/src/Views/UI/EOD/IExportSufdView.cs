using Allabex.Core.Views.UI.Abstract;
using Allabex.Svod.Views.UI.Abstract;

namespace Allabex.Svod.Views.UI.EOD
{
    /// <summary>
    /// View of the export sufd screen: the events its presenter handles and what the presenter shows on it.
    /// </summary>
    public interface IExportSufdView : IBaseDoExportView
    {
        int Link { get; }
    }
}
