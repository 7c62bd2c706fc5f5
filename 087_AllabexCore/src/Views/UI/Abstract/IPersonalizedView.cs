using Allabex.Core.Views.Abstract.Frame;

namespace Allabex.Core.Views.UI.Abstract
{
    /// <summary>
    /// A view that keeps the layout of its frame (size, position) per user, under a key of its own.
    /// </summary>
    public interface IPersonalizedView
    {
        /// <summary>
        /// The key the layout of the frame <paramref name="frameKey"/> is kept under.
        /// </summary>
        string CreateProfileKey(FrameKey frameKey);

        void LoadFrameProfile(string profileKey);

        void SaveFrameProfile(string profileKey);
    }
}
