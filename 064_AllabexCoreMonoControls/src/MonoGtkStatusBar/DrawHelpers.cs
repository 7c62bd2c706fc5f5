/*
 * Carries status bar panel events: one argument type lets handlers cancel an action on a panel
 * through the inherited Cancel flag, the other adds the clicked panel to mouse button, click count
 * and position.
 */
using System.Drawing.Drawing2D;

using Allabex.Core.MonoControls.Shared;

namespace Allabex.Core.MonoControls.MonoGtkStatusBar
{
    public class CancelablePanelEventArgs : System.ComponentModel.CancelEventArgs
    {

        private MonoStatusPanel _panel;
        public MonoStatusPanel Panel
        {
            get { return this._panel; }
            private set { this._panel = value; }
        }
        public CancelablePanelEventArgs(MonoStatusPanel panel)
        {
            this.Panel = panel;
        }
    }  // CancelablePanelEventArgs


	public class PanelClickEventArgs : MonoMouseEventArgs
	{

		private MonoStatusPanel _panel;
		public MonoStatusPanel Panel
		{
			get { return this._panel; }
			private set { this._panel = value; }
		}

		/// <summary>
		/// Passes zero as the last base argument; Panel is set only here, so it stays fixed after
		/// construction.
		/// </summary>
		public PanelClickEventArgs(MonoStatusPanel panel, MonoMouseButtons button, int clicks, int x, int y): base(button, clicks, x, y, 0)
		{
			this.Panel = panel;
		}
	}  // PanelClickEventArgs
}
