using Allabex.Core.Views.UI.Abstract;

namespace Allabex.Core.Views.EOD
{
    /// <summary>
    /// The window of the step of the loading and check of the documents of an import script; the step's presenter drives it through the base view.
    /// </summary>
    public interface ILoadAndCheckView : IView
    {
    }
}
