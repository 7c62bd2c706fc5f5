using System.Drawing;

namespace Allabex.Core.MonoControls
{
    /// <summary>
    /// A monitor of the display (the GTK counterpart of System.Windows.Forms.Screen): its bounds and
    /// the area windows are placed in.
    /// </summary>
    public class MonoScreen
    {
        private readonly int m_monitor;

        private MonoScreen(int monitor)
        {
            m_monitor = monitor;
        }

        /// <summary>The monitor the display calls primary (the first one).</summary>
        public static MonoScreen PrimaryScreen
        {
            get { return new MonoScreen(0); }
        }

        /// <summary>The monitor that holds the point (the nearest one when none does).</summary>
        public static MonoScreen FromPoint(Point point)
        {
            return new MonoScreen(Gdk.Screen.Default.GetMonitorAtPoint(point.X, point.Y));
        }

        public Rectangle Bounds
        {
            get
            {
                Gdk.Rectangle geometry = Gdk.Screen.Default.GetMonitorGeometry(m_monitor);
                return new Rectangle(geometry.X, geometry.Y, geometry.Width, geometry.Height);
            }
        }

        /// <summary>The area of the monitor windows are placed in (GTK 2 gives no panels apart: the whole monitor).</summary>
        public Rectangle WorkingArea
        {
            get { return Bounds; }
        }
    }
}
