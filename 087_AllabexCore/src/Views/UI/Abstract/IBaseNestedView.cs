using Allabex.Core.Views.Abstract.Frame.FrameInfo;

namespace Allabex.Core.Views.UI.Abstract
{
    /// <summary>
    /// A view that can be nested in the host container of a frame and takes the frame's info.
    /// </summary>
    public interface IBaseNestedView : IBaseView
    {
        void ApplyFrameInfo(FrameInfo frameInfo);
    }
}
