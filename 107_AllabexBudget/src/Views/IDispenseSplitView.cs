using Allabex.Core.Views.UI.Abstract;

namespace Allabex.Budget.Views
{
    /// <summary>
    /// The document form that splits an indicator of a dispense into classification codes.
    /// </summary>
    public interface IDispenseSplitView : IBaseView
    {
    }
}
