// Stands in for Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea (Infragistics WinForms, commercial, not
// available here): the strip at one edge of a form where the toolbars of a manager are docked; a real Panel
// docked at that edge, sized to the ToolStrips it holds.
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinToolbars
{
    public class UltraToolbarsDockArea : Panel
    {
        private DockedPosition m_dockedPosition;
        private UltraToolbarsManager m_manager;

        public UltraToolbarsDockArea()
        {
            Dock = DockStyle.Top;
        }

        public DockedPosition DockedPosition
        {
            get { return m_dockedPosition; }
            set
            {
                m_dockedPosition = value;
                Dock = value == DockedPosition.Bottom ? DockStyle.Bottom : value == DockedPosition.Left ? DockStyle.Left : value == DockedPosition.Right ? DockStyle.Right : DockStyle.Top;
            }
        }

        public UltraToolbarsManager ToolbarsManager
        {
            get { return m_manager; }
            set
            {
                if (m_manager != null)
                    m_manager.RemoveDockArea(this);
                m_manager = value;
                if (value != null)
                    value.AddDockArea(this);
            }
        }

        /// <summary>Fits the area to the toolbars it holds (zero when it holds none).</summary>
        internal void FitToStrips()
        {
            int size = 0;
            foreach (Control control in Controls)
            {
                if (!control.Visible && control.Parent != null && control.Parent.Visible)
                    continue;
                if (!((ToolStrip)control).Visible)
                    continue;
                var preferred = control.GetPreferredSize(System.Drawing.Size.Empty);
                size += Dock == DockStyle.Left || Dock == DockStyle.Right ? preferred.Width : preferred.Height;
            }
            if (Dock == DockStyle.Left || Dock == DockStyle.Right)
                Width = size;
            else
                Height = size;
        }
    }
}
