/*
 * Panel whose client area is pushed to the panel's current client rectangle after every bounds
 * change. It does this through a delegate bound by name.
 */
using System;
using System.Drawing;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.Misc;
using Allabex.Core.Reflection;

namespace Allabex.Core.MonoViews.Controls
{
    public class UltraPanel2 : MonoPanel
    {
        /// <summary>
        /// Resolved once for the type by method name; all instances share this invoker.
        /// </summary>
        private static readonly Action<MonoPanelClientArea, Rectangle> m_setBounds =
            DynamicDelegateUtils.GetInstanceInvoker<Action<MonoPanelClientArea, Rectangle>>(
                typeof(MonoPanelClientArea), "InternalSetBounds");

        public UltraPanel2() { }

        protected override void SetBoundsCore(
            Int32 x, Int32 y, Int32 width, Int32 height, MonoBoundsSpecified specified)
        {
            base.SetBoundsCore(x, y, width, height, specified);
            // Runs after base.SetBoundsCore, so ClientRectangle already reflects the new size when
            // it is handed to the client area.
            m_setBounds(ClientArea, ClientRectangle);
        }
    }
}
