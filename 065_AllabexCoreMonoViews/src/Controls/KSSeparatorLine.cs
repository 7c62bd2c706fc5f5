/*
 * Control that draws a single line with a default-width pen in StyleManager.LINE_COLOR. The line
 * runs along the top edge across the full width when the control is horizontal, or down the left
 * edge across the full height when it is vertical. Setting Orientation repaints only when the
 * value actually changes.
 */
using System.ComponentModel;
using Allabex.Core.Views.Controls;
using Allabex.Core.MonoViews.Utils;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.Utils;
using System.Drawing;

namespace Allabex.Core.MonoViews.Controls
{
    /// <summary>
    /// Allabex разделительная линия.
    /// </summary>
    public class KSSeparatorLine : MonoUserControl
    {
        /// <summary>
        /// Конструктор.
        /// </summary>
        public KSSeparatorLine()
        {
            // Keeps keyboard focus from stopping on the line when the user tabs through a form.
            this.TabStop = false;
        }

        /// <summary>
        /// Стиль.
        /// </summary>
        [Description("Стиль"), DefaultValue(true)]
        public bool UseAppStyling
        {
            get;
            set;
        }

        /// <summary>
        /// Ориентация.
        /// </summary>
        [Category("Appearance")]
        public MonoOrientation Orientation
        {
            get
            {
                return this.m_orientationValue;
            }
            set
            {
                // Changing the orientation triggers a repaint so the new line shows at once.
                if (this.m_orientationValue != value)
                {
                    this.m_orientationValue = value;
                    this.Invalidate();
                }
            }
        }

        /// <summary>
        /// Ориентация линии.
        /// </summary>
        private MonoOrientation m_orientationValue = MonoOrientation.Horizontal;

        /// <summary>
        /// Creates a new pen on every paint, and the using block disposes it.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            using (Pen pen = new Pen(StyleManager.LINE_COLOR))
            {
                if (this.m_orientationValue == MonoOrientation.Horizontal)
                {
                    // Example: a control 200 wide draws from (0,0) to (200,0), along its top pixel
                    // row.
                    e.Graphics.DrawLine(pen, 0, 0, this.Width, 0);
                }
                else
                {
                    // Example: a control 30 high draws from (0,0) to (0,30), along its left pixel
                    // column.
                    e.Graphics.DrawLine(pen, 0, 0, 0, this.Height);
                }
            }
        }
    }
}
