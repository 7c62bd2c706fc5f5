using Allabex.Core.Views.Controls;

namespace Allabex.Meta.DomainControllers
{
    /// <summary>
    /// The downloads of documents' files; their progress is shown on the status bar the
    /// application hands over at start-up.
    /// </summary>
    public static class DownloadManager
    {
        private static IStatusBarManager s_statusBarManager;

        public static void Initialize(IStatusBarManager statusBarManager)
        {
            s_statusBarManager = statusBarManager;
        }
    }
}
