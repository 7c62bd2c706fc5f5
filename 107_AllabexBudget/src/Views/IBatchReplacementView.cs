using Allabex.Core.Views.UI.Abstract;

namespace Allabex.Budget.Views
{
    /// <summary>
    /// The form of a batch replacement of values in documents.
    /// </summary>
    public interface IBatchReplacementView : IBaseView
    {
    }
}
