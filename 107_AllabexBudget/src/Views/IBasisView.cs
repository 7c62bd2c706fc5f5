using Allabex.Core.Views.UI.Abstract;

namespace Allabex.Budget.Views
{
    /// <summary>
    /// The form that edits the table of bases of a document.
    /// </summary>
    public interface IBasisView : IBaseView
    {
    }
}
