using Allabex.Core.Views.UI.Abstract;

namespace Allabex.Core.Views.UI
{
    /// <summary>
    /// The view of a list of objects to choose from: a grid of the rows with a check column, with
    /// OK and cancel buttons.
    /// </summary>
    public interface IListItemsView : IBaseView
    {
        /// <summary>
        /// Marks the rows whose value in the column <paramref name="closeCode"/> is one of
        /// <paramref name="checkedLinks"/>.
        /// </summary>
        void SetCheckedLinks(string closeCode, string[] checkedLinks);
    }
}
