using Allabex.Core.Views.UI.Abstract;

namespace Allabex.Budget.Views
{
    /// <summary>
    /// The edit form of a dispense document.
    /// </summary>
    public interface IDispenseEditView : IBaseView
    {
    }
}
