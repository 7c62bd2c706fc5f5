using Allabex.Core.Views.UI.Abstract;

namespace Allabex.Budget.Views
{
    /// <summary>
    /// The form that edits the checked rows of a document's table at once.
    /// </summary>
    public interface IEditDSCheckedView : IBaseView
    {
    }
}
