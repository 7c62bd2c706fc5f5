using System.Drawing;
using System.ComponentModel;

namespace Allabex.Core.MonoControls.ExplorerBar
{
    /// <summary>
    /// Contains information about the event <see cref="MonoNavigationPane.FlyoutDisplaying"/>
    /// </summary>
    public class MonoNavigationPaneFlyoutDisplayingEventArgs : CancelEventArgs
    {
        /// <summary>
        /// Size and Point are structs, so Width, Height, Left and Top below change these fields in
        /// place; a field left unset stays zero.
        /// </summary>
        private Size m_preferredSize = Size.Empty;

        private Point m_preferredLocation = Point.Empty;

        #region .ctors

        /// <summary>
        /// Initializes a new instance of <see cref="MonoNavigationPaneFlyoutDisplayingEventArgs"/> class
        /// </summary>
        public MonoNavigationPaneFlyoutDisplayingEventArgs()
        { }

        /// <summary>
        /// Initializes a new instance of <see cref="MonoNavigationPaneFlyoutDisplayingEventArgs"/> class with
        /// specified bounds of the flyout window.
        /// </summary>
        /// <param name="bounds"></param>
        public MonoNavigationPaneFlyoutDisplayingEventArgs(Rectangle bounds)
        {
            // Splits the rectangle into location and size, e.g. bounds (10, 20, 300, 400) gives
            // Left 10, Top 20, Width 300, Height 400.
            m_preferredLocation = bounds.Location;
            m_preferredSize = bounds.Size;
        }

        /// <summary>
        /// Initializes a new instance of <see cref="MonoNavigationPaneFlyoutDisplayingEventArgs"/> class with
        /// specified size of the groups window 
        /// </summary>
        /// <param name="size"></param>
        public MonoNavigationPaneFlyoutDisplayingEventArgs(Size size)
        {
            // Only the size is set; the location stays at 0, 0.
            m_preferredSize = size;
        }

        /// <summary>
        /// Initializes a new instance of <see cref="MonoNavigationPaneFlyoutDisplayingEventArgs"/> class with
        /// specified location of the flyout window
        /// </summary>
        /// <param name="location"></param>
        public MonoNavigationPaneFlyoutDisplayingEventArgs(Point location)
        {
            // Only the location is set; the size stays 0 by 0.
            m_preferredLocation = location;
        }

        #endregion

        #region public properties

        /// <summary>
        /// Gets or sets the preferred width of the flyout window.
        /// </summary>
        public int Width
        {
            get
            {
                return m_preferredSize.Width;
            }
            // Changes only the width and keeps the height, e.g. size 300 by 400 with Width set to
            // 250 becomes 250 by 400.
            set
            {
                m_preferredSize.Width = value;
            }
        }

        /// <summary>
        /// Gets or sets the preferred height of the flyout window.
        /// </summary>
        public int Height
        {
            get
            {
                return m_preferredSize.Height;
            }
            set
            {
                m_preferredSize.Height = value;
            }
        }

        /// <summary>
        /// Gets or sets the preferred size of the flayout window
        /// </summary>
        public Size PreferredSize
        {
            // Returns a copy of the struct, so changing its members does not affect these args;
            // set the property or use Width and Height instead.
            get
            {
                return m_preferredSize;
            }
            // Replaces both width and height at once; negative values are not rejected.
            set
            {
                m_preferredSize = value;
            }
        }

        /// <summary>
        /// Gets or sets the preferred left edge coordinate of the flyout windows
        /// </summary>
        public int Left
        {
            get
            {
                return m_preferredLocation.X;
            }
            set
            {
                m_preferredLocation.X = value;
            }
        }

        /// <summary>
        /// Gets or sets the preeferred top edge coordinate of the flyout windows.
        /// </summary>
        public int Top
        {
            get
            {
                return m_preferredLocation.Y;
            }
            set
            {
                m_preferredLocation.Y = value;
            }
        }

        /// <summary>
        /// Gets or sets the preferred location of the flyout window.
        /// </summary>
        public Point PreferredLocation
        {
            // Returns a copy of the struct; use Left, Top or the setter to change the stored
            // location.
            get
            {
                return m_preferredLocation;
            }
            set
            {
                m_preferredLocation = value;
            }
        }
 
        #endregion
    }
}
