using Allabex.Core.Views.UI.Abstract;

namespace Allabex.Core.Views.UI
{
    /// <summary>
    /// The sample view of the toolkit's controls (the test application's main view).
    /// </summary>
    public interface ITestView : IBaseView
    {
    }
}
