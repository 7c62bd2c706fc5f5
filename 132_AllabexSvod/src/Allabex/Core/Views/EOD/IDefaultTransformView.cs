using Allabex.Core.Views.UI.Abstract;

namespace Allabex.Core.Views.EOD
{
    /// <summary>
    /// The window of the step of the transform of the documents of an import or export script; the step's presenter drives it through the base view.
    /// </summary>
    public interface IDefaultTransformView : IView
    {
    }
}
