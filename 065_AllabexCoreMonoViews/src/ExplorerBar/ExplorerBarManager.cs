/*
 * Holds the two explorer bars as static instances, each created on first read with its key
 * constant and reused afterwards.
 */
namespace Allabex.Core.MonoViews.ExplorerBar
{
    /// <summary>
    /// Панели обозревателя
    /// </summary>
    public class ExplorerBarManager
    {
        /// <summary>
        /// These strings match the literal keys DesktopExplorerBar uses to index dock areas.
        /// </summary>
        public const string MAIN_EXPLORERBAR_KEY = "MainExplorerBar";
        public const string DESKTOP_EXPLORERBAR_KEY = "DesktopExplorerBar";


        #region private static

        private static MainExplorerBar m_mainExplorerBar;
        private static DesktopExplorerBar m_desktopExplorerBar;
        #endregion


        #region public static
        /// <summary>
        /// Главная панель навигации
        /// </summary>
        public static MainExplorerBar MainExplorerBar
        {
            // First read creates the bar; later reads return the same one.
            get { return m_mainExplorerBar ?? (m_mainExplorerBar = new MainExplorerBar(MAIN_EXPLORERBAR_KEY)); }

        }

        /// <summary>
        /// Панель рабочего стола
        /// </summary>
        public static DesktopExplorerBar DesktopExplorerBar
        {
            get { return m_desktopExplorerBar ?? (m_desktopExplorerBar = new DesktopExplorerBar(DESKTOP_EXPLORERBAR_KEY)); }
        }
        #endregion
    }
}
