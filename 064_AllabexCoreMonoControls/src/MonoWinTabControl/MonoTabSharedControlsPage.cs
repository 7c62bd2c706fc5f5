#if !MONO_STUB_CODE
#endif

namespace Allabex.Core.MonoControls.MonoWinTabControl
{
    /// <summary>
    /// Used by the tab control to store any controls that are shared between pages.
    /// </summary>
    public class MonoTabSharedControlsPage : MonoTabPageControl 
    {
        #region Constructor
        /// <summary>
        /// Initializes a new <see cref="MonoTabSharedControlsPage"/>
        /// </summary>
        public MonoTabSharedControlsPage()
        {
        }
        #endregion //Constructor
    }
}
