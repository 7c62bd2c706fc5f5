using System.Drawing;

namespace Allabex.Core.MonoControls.Mdi
{
    /// <summary>
    /// Specialized extension of a <see cref="MonoSystemTabControl"/> that hosts mdi child form(s) in tab pages.
    /// </summary>
    /// <remarks>
    /// <p class="body">This control is used by an instance of <see cref="MonoTabbedMdiManager"/> to 
    /// display child forms in tabs.</p>
    /// </remarks>
    public class MonoMdiTabControl : MonoSystemTabControl
    {
        #region MonoMdiTabControl

        private MonoTabbedMdiManager m_manager = null;

        /// <summary>
        /// Initializes a new <see cref="MonoMdiTabControl"/>.
        /// </summary>
        public MonoMdiTabControl(MonoTabbedMdiManager manager)
        {
            m_manager = manager;
            // The AppWorkspace system colour gives the empty tab area the same background as a
            // standard MDI client area.
            BackColor = SystemColors.AppWorkspace;
        }

        #endregion MonoMdiTabControl
    }
}
